using System;
using System.Linq;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.Core
{
	/// <summary>
	/// The code a formula (event handler) runs: a class named in the handler's ClassName.
	/// </summary>
	public interface IEventCode
	{
		/// <summary>Runs the formula on <paramref name="args"/>; its value goes in <paramref name="value"/>.</summary>
		Result Invoke(IAccessUser user, ref object value, object[] args);
	}

	/// <summary>A formula attached to an event of a component (status check formula, index calculation, ...).</summary>
	public interface IEventHandler : IComponent
	{
		/// <summary>The key.</summary>
		int HandlerKey { get; set; }
		/// <summary>The name users see.</summary>
		string HandlerDisplayName { get; set; }
		/// <summary>The full name of the component the handler belongs to.</summary>
		string Owner { get; set; }
		/// <summary>The full name of the class (implementing <see cref="IEventCode"/>) that runs it.</summary>
		string ClassName { get; set; }
		/// <summary>The event it handles.</summary>
		IWelririxEvent Event { get; set; }
		/// <summary>Loads the owner's handler with that display name. NoDataFound when none.</summary>
		Result LoadByDisplayName(string owner, string displayName);
	}

	/// <summary>An event of a component ("Welririx.WorkManagement" + "StatusCheck" + "CheckSCFormula").</summary>
	public interface IWelririxEvent : IComponent
	{
		/// <summary>The key.</summary>
		int EventKey { get; set; }
		/// <summary>The product family (namespace) of the component.</summary>
		string ProductFamilyName { get; set; }
		/// <summary>The component's class name.</summary>
		string BusinessObjectName { get; set; }
		/// <summary>The event's name.</summary>
		string Name { get; set; }
		/// <summary>The handlers of the event.</summary>
		EventHandlerCollection AssociatedEvents { get; }
	}

	/// <summary>A formula attached to an event (table CORE.EVENTHANDLER).</summary>
	[Serializable]
	public class EventHandler : Component, IEventHandler
	{
		/// <summary>The key.</summary>
		[Key]
		public int HandlerKey { get; set; }
		/// <summary>The name users see.</summary>
		[ID]
		public string HandlerDisplayName { get; set; }
		/// <summary>The full name of the owning component.</summary>
		[ID]
		public string Owner { get; set; }
		/// <summary>The class that runs the formula.</summary>
		public string ClassName { get; set; }

		/// <summary>The event handled.</summary>
		public IWelririxEvent Event
		{
			get { return GetReference<IWelririxEvent>("Event"); }
			set { SetReference("Event", value); }
		}

		/// <summary>Loads the owner's handler with that display name (or handling the event of that name).</summary>
		public Result LoadByDisplayName(string owner, string displayName)
		{
			EventHandlerCollection col = new EventHandlerCollection();
			col.UserInfo = UserInfo;
			Result r = col.Load<IEventHandler>(h => h.Owner == owner && (h.HandlerDisplayName == displayName || h.Event.Name == displayName));
			if (r.HasFailed || r.IsNoDataFound) return r;
			HandlerKey = col[0].HandlerKey;
			return LoadByKey();
		}

		/// <summary>Runs the handler's class on the arguments.</summary>
		public Result Invoke(IAccessUser user, ref object value, object[] args)
		{
			Type t = Welririx.Core.Data.Mapping.MapRegistry.FindType(ClassName);
			IEventCode code = t == null ? null : Activator.CreateInstance(t) as IEventCode;
			if (code == null)
				return new Result(this, 5001, ResultSeverity.Error, "Formula " + HandlerDisplayName + " has no code class (" + ClassName + ")");
			return code.Invoke(user, ref value, args);
		}
	}

	/// <summary>Event handlers, filtered by event.</summary>
	[Serializable]
	public class EventHandlerCollection : ComponentCollection<IEventHandler>
	{
		/// <summary>Filter: the event's key.</summary>
		public int Event { get; set; }
		/// <summary>Filter: the owning component.</summary>
		public string Owner { get; set; }
	}

	/// <summary>An event of a component (table CORE.WELRIRIXEVENT).</summary>
	[Serializable]
	public class WelririxEvent : Component, IWelririxEvent
	{
		/// <summary>The key.</summary>
		[Key]
		public int EventKey { get; set; }
		/// <summary>The product family.</summary>
		[ID]
		public string ProductFamilyName { get; set; }
		/// <summary>The component's class name.</summary>
		[ID]
		public string BusinessObjectName { get; set; }
		/// <summary>The event's name.</summary>
		[ID]
		public string Name { get; set; }

		/// <summary>The handlers of the event.</summary>
		public EventHandlerCollection AssociatedEvents
		{
			get { return GetCollection<EventHandlerCollection>("AssociatedEvents", "Event"); }
		}
	}
}

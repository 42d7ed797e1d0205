// STAND-INS for the event maintenance screens that the first commit opens by moniker:
// Welririx.EventMaintenance.FormulaPopupApplet (pick the formula of an event for a detail page)
// and CodeEventApplet (code a calculation of an event). The real ones are the event maintenance
// module's editors. The picker shows the shared lookup view (stubs/StandIns/LookupStandIn.cs) over
// the event's handlers in the database (Welririx.Core.EventHandler); the editor is the shared form
// (stubs/StandIns/Form.ascx): its Save adds or updates the event's handler (display name and the
// class that runs it).
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.EventMaintenance
{
	/// <summary>Finds the event of a component's moniker and event name (made when missing).</summary>
	internal static class EventOf
	{
		/// <summary>Loads the event; with create, adds it when the database has none.</summary>
		public static Result Load(IWelririxEvent evt, string moniker, string eventName, bool create)
		{
			evt.ProductFamilyName = Moniker.GetFamilyName(moniker ?? "");
			evt.BusinessObjectName = Moniker.GetCompName(moniker ?? "");
			evt.Name = eventName ?? "";
			Result result = evt.Load();
			return result.IsNoDataFound && create ? evt.Add() : result;
		}
	}

	/// <summary>The formulas of the component's event; Select returns the handler key and its name.</summary>
	public class FormulaPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Core"; } }
		protected override string Component { get { return "EventHandler"; } }
		protected override string[] Columns { get { return new[] { "EventHandler.HandlerKey", "EventHandler.HandlerDisplayName", "EventHandler.ClassName" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>
		/// Opens on the handlers of the event of the moniker's component (the current key, title and
		/// the other values are the real screen's).
		/// </summary>
		public Result InitView(bool modal, string moniker, string eventName, int key, int a, string title, int b, int c, int d)
		{
			IWelririxEvent evt = (IWelririxEvent)NewComponent("Welririx.Core.WelririxEvent");
			Result result = EventOf.Load(evt, moniker, eventName, false);
			if (!result.IsSuccess)
			{
				return result;
			}
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "EventHandler.Event.EventKey", ComparisonOperator.Equal, result.IsNoDataFound ? 0 : evt.EventKey));
			return OpenLookup(null, wheres);
		}

		/// <summary>The caller takes the handler key (and its name).</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(state.SelectedKey), Convert.ToString(Cell(state, 1)));
		}
	}

	/// <summary>
	/// A calculation of the owner's event: its display name and the class that runs it (an
	/// IEventCode); Save adds the handler, or updates the one of the name the caller edits.
	/// </summary>
	public class CodeEventApplet : FormStandIn
	{
		/// <summary>The form's fields.</summary>
		protected override string[] Fields { get { return new[] { "Name", "Code class" }; } }

		/// <summary>Opens the form for a new calculation of the event.</summary>
		public Result InitView(string owner, string eventName, string kind)
		{
			return InitView(owner, eventName, kind, "", "");
		}

		/// <summary>Opens the form on the calculation of the name (empty: a new one).</summary>
		public Result InitView(string owner, string eventName, string kind, string code, string methodName)
		{
			SaveStateValue("EventOwner", owner ?? "");
			SaveStateValue("EventName", eventName ?? "");
			string className = "";
			IEventHandler handler = (IEventHandler)NewComponent("Welririx.Core.EventHandler");
			if (!String.IsNullOrEmpty(methodName) && handler.LoadByDisplayName(owner, methodName).IsSuccess)
			{
				className = handler.ClassName;
			}
			SaveStateValue("EventHandlerName", methodName ?? "");
			return OpenForm("Calculation of " + owner + " " + eventName, methodName ?? "", className ?? "");
		}

		/// <summary>Adds or updates the handler of the event.</summary>
		protected override Result Saved(string[] values)
		{
			if (values[0].Length == 0 || values[1].Length == 0)
			{
				return OpenMessageBox("Enter the name and the code class.");
			}
			string owner = GetStateValue<string>("EventOwner");
			IWelririxEvent evt = (IWelririxEvent)NewComponent("Welririx.Core.WelririxEvent");
			Result result = EventOf.Load(evt, owner, GetStateValue<string>("EventName"), true);
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			IEventHandler handler = (IEventHandler)NewComponent("Welririx.Core.EventHandler");
			string editing = GetStateValue<string>("EventHandlerName") ?? "";
			bool exists = editing.Length > 0 && handler.LoadByDisplayName(owner, editing).IsSuccess && handler.HandlerKey > 1;
			handler.HandlerDisplayName = values[0];
			handler.ClassName = values[1];
			handler.Owner = owner;
			handler.Event = evt;
			result = exists ? handler.Update() : handler.Add();
			return result.IsSuccess ? CloseModalView(handler.HandlerKey) : OpenErrorBox(result);
		}
	}
}

using System;

namespace Welririx.UI.Web.Rules
{
	/// <summary>The control events a server rule can be tied to.</summary>
	public enum ServerRuleEvent
	{
		/// <summary>The control's value is checked (client check first, when named).</summary>
		OnValidate = 0,
		/// <summary>A tab page is about to show: the rule fills it.</summary>
		OnBeforeTabPageActivate = 1,
		/// <summary>A tab page has shown.</summary>
		OnAfterTabPageActivate = 2,
		/// <summary>The control was clicked.</summary>
		OnClick = 3
	}

	/// <summary>Whether the rule runs before or after the control's own handling of the event.</summary>
	public enum ServerRuleSequence
	{
		/// <summary>Before the control's handling.</summary>
		Pre = 0,
		/// <summary>After the control's handling.</summary>
		Post = 1
	}

	/// <summary>
	/// Ties an applet rule (the method it marks) to an event of a control of its page: a tab page
	/// activation fills the tab, a validation checks a field (clientFunction names the page's
	/// script check that runs first). The page runs the marked rules when the control raises the
	/// event (Page.FireControlEvent).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public sealed class ServerRuleAttribute : Attribute
	{
		/// <summary>A validation rule of the control with a script check.</summary>
		public ServerRuleAttribute(string controlID, string clientFunction, bool enabled)
		{
			ControlID = controlID;
			ClientFunction = clientFunction;
			Enabled = enabled;
			Event = ServerRuleEvent.OnValidate;
			Sequence = ServerRuleSequence.Post;
		}

		/// <summary>A rule of the control's event.</summary>
		public ServerRuleAttribute(string controlID, ServerRuleEvent ruleEvent, ServerRuleSequence sequence, bool enabled)
		{
			ControlID = controlID;
			Event = ruleEvent;
			Sequence = sequence;
			Enabled = enabled;
		}

		/// <summary>The control whose event runs the rule.</summary>
		public string ControlID { get; private set; }

		/// <summary>The page's script check that runs before the rule, if any.</summary>
		public string ClientFunction { get; private set; }

		/// <summary>The event.</summary>
		public ServerRuleEvent Event { get; private set; }

		/// <summary>Before or after the control's handling.</summary>
		public ServerRuleSequence Sequence { get; private set; }

		/// <summary>True when the rule is active.</summary>
		public bool Enabled { get; private set; }
	}
}

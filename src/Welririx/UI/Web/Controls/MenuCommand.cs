using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A menu entry: its text and the applet rule it fires. In the markup it renders as a link
	/// that posts back and fires the rule; in code it is an entry of a MenuCommandCollection
	/// (tree context menus, to-do list actions).
	/// </summary>
	public class MenuCommand : WelririxControl, IPostBackEventHandler
	{
		/// <summary>Creates an empty menu command (markup).</summary>
		public MenuCommand()
		{
		}

		/// <summary>Creates a menu command with its text and rule.</summary>
		public MenuCommand(string text, string rule)
		{
			Text = text;
			Rule = rule;
		}

		/// <summary>The text shown.</summary>
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>The applet rule fired (ObjectRule and ClickRuleId name the same).</summary>
		public string Rule
		{
			get
			{
				string rule = (string)ViewState["Rule"];
				return string.IsNullOrEmpty(rule) ? ObjectRule : rule;
			}
			set { ViewState["Rule"] = value; }
		}

		/// <summary>Same as Rule.</summary>
		public string ClickRuleId
		{
			get { return Rule; }
			set { Rule = value; }
		}

		/// <summary>Fires the rule.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (IsEnabled)
				FireRule(Rule);
		}

		/// <summary>Writes the link.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (IsEnabled && Rule.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref(""));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.WriteEncodedText(Text);
				writer.RenderEndTag();
			}
			else
				writer.WriteEncodedText(Text);
		}
	}

	/// <summary>A list of menu commands.</summary>
	public class MenuCommandCollection : IEnumerable
	{
		private readonly List<MenuCommand> m_Commands = new List<MenuCommand>();

		/// <summary>Adds the command at the end.</summary>
		public void Add(MenuCommand command)
		{
			m_Commands.Add(command);
		}

		/// <summary>Adds every command of the other list.</summary>
		public void AddRange(MenuCommandCollection commands)
		{
			if (commands != null)
				m_Commands.AddRange(commands.m_Commands);
		}

		/// <summary>Removes every command.</summary>
		public void Clear()
		{
			m_Commands.Clear();
		}

		/// <summary>Number of commands.</summary>
		public int Count { get { return m_Commands.Count; } }

		/// <summary>The command at the position.</summary>
		public MenuCommand this[int index] { get { return m_Commands[index]; } }

		/// <summary>Enumerates the commands.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Commands.GetEnumerator();
		}
	}
}

#region Using
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
#endregion

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A change an applet asks for on its page's controls (Page.AddCommand). The page applies the
	/// queued commands before it renders. Commands reach the controls through their public
	/// properties and methods by name, as listed on each command.
	/// </summary>
	public abstract class Command
	{
		/// <summary>Applies the command to the controls of the page.</summary>
		public abstract Result Execute(Page page);

		/// <summary>How often the command waited for a page that holds its control.</summary>
		public int Deferrals { get; set; }

		/// <summary>True once the command was applied ahead of the page's render (it is not applied again).</summary>
		public bool IsDone { get; protected set; }

		/// <summary>Marks the command applied (what it does was done another way).</summary>
		internal void MarkDone()
		{
			IsDone = true;
		}

		/// <summary>The live page the command was queued for, if any.</summary>
		internal Page Target { get; set; }

		/// <summary>A missing control once the command has waited for it: a failure that the page shows.</summary>
		protected Result Final(Result result)
		{
			if (result.IsNoDataFound && Deferrals >= 1)
			{
				return Result.Failure(result.Description);
			}
			return result;
		}

		/// <summary>Keeps the view loaded into the container in the applet, so the page loads it again on later postbacks.</summary>
		protected static void KeepView(Page page, string containerID, string url)
		{
			if (page != null && page.Applet != null && !String.IsNullOrEmpty(containerID))
			{
				page.Applet.ContainerViews[containerID] = new string[] { page.Applet.AppletID, url };
			}
		}

		#region Helpers
		/// <summary>Sets a public property (case-insensitive name) of the object, converting the value; false when it has none.</summary>
		protected static bool SetProperty(object target, string name, object value)
		{
			if (target == null || String.IsNullOrEmpty(name))
			{
				return false;
			}
			PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (prop == null || !prop.CanWrite)
			{
				return false;
			}
			prop.SetValue(target, ConvertTo(value, prop.PropertyType), null);
			return true;
		}

		/// <summary>Calls a public method of the object by name with the arguments; false when it has none that fits.</summary>
		protected static bool CallMethod(object target, string name, params object[] args)
		{
			if (target == null)
			{
				return false;
			}
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != name || m.GetParameters().Length != args.Length)
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				object[] call = new object[args.Length];
				bool fits = true;
				for (int i = 0; i < args.Length && fits; i++)
				{
					try
					{
						call[i] = ConvertTo(args[i], ps[i].ParameterType);
					}
					catch (Exception)
					{
						fits = false;
					}
				}
				if (fits)
				{
					m.Invoke(target, call);
					return true;
				}
			}
			return false;
		}

		/// <summary>Converts the value to the type ("true" to bool, numbers, enums by name).</summary>
		protected static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsEnum)
			{
				return Enum.Parse(target, value.ToString(), true);
			}
			TypeConverter converter = TypeDescriptor.GetConverter(target);
			if (converter != null && converter.CanConvertFrom(value.GetType()))
			{
				return converter.ConvertFrom(value);
			}
			return System.Convert.ChangeType(value, target);
		}

		/// <summary>The control of the page with the name, or a failure result through the out value.</summary>
		protected static Control Find(Page page, string name)
		{
			return page == null ? null : page.FindAppletControl(name);
		}

		/// <summary>A failure saying the control is missing.</summary>
		protected static Result Missing(string name)
		{
			return new Result(null, Result.NoDataFoundCode, ResultSeverity.Information, "No control " + name + " on the page");
		}
		#endregion
	}

	#region Messages
	/// <summary>
	/// Shows a validation message at a control (its ValidationMessage property), or at a grid
	/// column for "gridId!columnId" (the grid's SetValidationMessage(column, message)); without such a
	/// control the message goes to the page's message area.
	/// </summary>
	public class CmdSetValidationMsg : Command
	{
		/// <summary>Builds the command for the control's decorated name and the message.</summary>
		public CmdSetValidationMsg(string controlName, string message)
		{
			ControlName = controlName;
			Message = message;
		}

		/// <summary>The control (decorated name, or "gridId!columnId").</summary>
		public string ControlName { get; private set; }

		/// <summary>The message; empty clears it.</summary>
		public string Message { get; private set; }

		/// <summary>Sets the message on the control.</summary>
		public override Result Execute(Page page)
		{
			string name = ControlName ?? "";
			string column = null;
			int bang = name.IndexOf('!');
			if (bang >= 0)
			{
				column = name.Substring(bang + 1);
				name = name.Substring(0, bang);
			}
			Control control = Find(page, name);
			bool shown = false;
			if (control != null)
			{
				shown = column != null
					? CallMethod(control, "SetValidationMessage", column, Message)
					: SetProperty(control, "ValidationMessage", Message);
			}
			if (!shown && !String.IsNullOrEmpty(Message))
			{
				page.AddMessage(Message);
			}
			return Result.Success;
		}
	}

	/// <summary>Shows a message in the page's message area (success true marks it as a confirmation).</summary>
	public class CmdSetPageLevelMsg : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetPageLevelMsg(string controlName, string message, bool success)
		{
			ControlName = controlName;
			Message = message;
			IsSuccessMessage = success;
		}

		/// <summary>The control the message belongs to (may be empty).</summary>
		public string ControlName { get; private set; }

		/// <summary>The message.</summary>
		public string Message { get; private set; }

		/// <summary>True for a confirmation, false for a problem.</summary>
		public bool IsSuccessMessage { get; private set; }

		/// <summary>Adds the message to the page.</summary>
		public override Result Execute(Page page)
		{
			if (!String.IsNullOrEmpty(Message))
			{
				page.AddMessage(Message);
			}
			return Result.Success;
		}
	}

	/// <summary>Tells the user the record was saved.</summary>
	public class CmdUpdateRecordSuccess : Command
	{
		/// <summary>Adds the confirmation to the page.</summary>
		public override Result Execute(Page page)
		{
			page.AddMessage("The record was saved.");
			return Result.Success;
		}
	}

	/// <summary>Marks the page as saved (true) or as holding unsaved edits (false): the page's IsSaved.</summary>
	public class CmdSetPageState : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetPageState(bool saved)
		{
			Saved = saved;
		}

		/// <summary>True when the page's values are saved.</summary>
		public bool Saved { get; private set; }

		/// <summary>Sets the page's state.</summary>
		public override Result Execute(Page page)
		{
			page.IsSaved = Saved;
			return Result.Success;
		}
	}

	/// <summary>
	/// A message box: a message, or a question whose answer ("Yes", "No", "Ok", "Cancel") runs the
	/// applet's callback. The page shows it with its answer buttons.
	/// </summary>
	public class CmdShowMessageBox : Command
	{
		/// <summary>The kinds of message box.</summary>
		public enum MessageBoxType
		{
			/// <summary>Information with OK.</summary>
			Information, MessageBoxInformation, Ok, OK, OKOnly, MBOk,
			/// <summary>Warning with OK.</summary>
			Warning, WARNING, Exclamation, Exclaim,
			/// <summary>Error with OK.</summary>
			Error, MessageBoxError,
			/// <summary>A question answered Yes or No.</summary>
			YesNo, Question,
			/// <summary>A question answered OK or Cancel.</summary>
			OkCancel, OKCancelHelp
		}

		/// <summary>The answer buttons.</summary>
		public enum MessageBoxButton
		{
			/// <summary>The box's first button.</summary>
			DefaultButton, Yes, No, OK, Ok, Cancel, YesNo, YesNoCancel
		}

		/// <summary>Builds the box.</summary>
		public CmdShowMessageBox(string message, MessageBoxType type, Welririx.UI.Web.Events.EventDelegate callback, MessageBoxButton defaultButton)
		{
			Message = message;
			Type = type;
			Callback = callback;
			DefaultButton = defaultButton;
		}

		/// <summary>Builds the box whose answers are the buttons given (Yes, No, Ok, Cancel, YesNo, YesNoCancel).</summary>
		public CmdShowMessageBox(string message, MessageBoxType type, Welririx.UI.Web.Events.EventDelegate callback, MessageBoxButton[] buttons)
			: this(message, type, callback, buttons != null && buttons.Length > 0 ? buttons[0] : MessageBoxButton.DefaultButton)
		{
			Buttons = buttons;
		}

		/// <summary>The buttons asked for (null: those of the box's type).</summary>
		public MessageBoxButton[] Buttons { get; private set; }

		/// <summary>The message or question.</summary>
		public string Message { get; private set; }
		/// <summary>The kind of box.</summary>
		public MessageBoxType Type { get; private set; }
		/// <summary>The applet's method that takes the answer.</summary>
		public Welririx.UI.Web.Events.EventDelegate Callback { get; private set; }
		/// <summary>The button chosen by default.</summary>
		public MessageBoxButton DefaultButton { get; private set; }

		/// <summary>
		/// The answers the box offers: those of the buttons given, else those of the box's type (a
		/// single plain button, such as No for a Yes/No question, names the default button only).
		/// </summary>
		public string[] Answers
		{
			get
			{
				bool onlyDefault = Buttons != null && Buttons.Length == 1 && Buttons[0] != MessageBoxButton.YesNo && Buttons[0] != MessageBoxButton.YesNoCancel;
				if (Buttons != null && Buttons.Length > 0 && !onlyDefault)
				{
					System.Collections.Generic.List<string> answers = new System.Collections.Generic.List<string>();
					foreach (MessageBoxButton button in Buttons)
					{
						switch (button)
						{
							case MessageBoxButton.YesNo:
								answers.AddRange(new string[] { "Yes", "No" });
								break;
							case MessageBoxButton.YesNoCancel:
								answers.AddRange(new string[] { "Yes", "No", "Cancel" });
								break;
							case MessageBoxButton.Yes:
								answers.Add("Yes");
								break;
							case MessageBoxButton.No:
								answers.Add("No");
								break;
							case MessageBoxButton.Cancel:
								answers.Add("Cancel");
								break;
							case MessageBoxButton.OK:
							case MessageBoxButton.Ok:
								answers.Add("Ok");
								break;
						}
					}
					if (answers.Count > 0)
					{
						return answers.ToArray();
					}
				}
				switch (Type)
				{
					case MessageBoxType.YesNo:
					case MessageBoxType.Question:
						return new string[] { "Yes", "No" };
					case MessageBoxType.OkCancel:
					case MessageBoxType.OKCancelHelp:
						return new string[] { "Ok", "Cancel" };
					default:
						return new string[] { "Ok" };
				}
			}
		}

		/// <summary>Shows the box on the page.</summary>
		public override Result Execute(Page page)
		{
			page.ShowQuestion(this);
			return Result.Success;
		}
	}
	#endregion

	#region Control state
	/// <summary>Sets a public property of a control (Enabled, Visible, Required...), or its HTML attribute when it has no such property.</summary>
	public class CmdSetControlAttribute : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetControlAttribute(string controlName, string attribute, object value)
		{
			ControlName = controlName;
			Attribute = attribute;
			Value = value;
		}

		/// <summary>The control.</summary>
		public string ControlName { get; private set; }

		/// <summary>The property or attribute name.</summary>
		public string Attribute { get; private set; }

		/// <summary>The value.</summary>
		public object Value { get; private set; }

		/// <summary>Sets the property.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ControlName);
			if (control == null)
			{
				return Missing(ControlName);
			}
			if (!SetProperty(control, Attribute, Value))
			{
				IAttributeAccessor attributes = control as IAttributeAccessor;
				if (attributes == null)
				{
					return Result.Failure("The control " + ControlName + " has no " + Attribute);
				}
				attributes.SetAttribute(Attribute, Convert.ToString(Value));
			}
			return Result.Success;
		}
	}

	/// <summary>Disables or enables a button inside a control (a grid's or a navigation bar's button): its Enabled.</summary>
	public class CmdSetInternalButtonDisabled : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetInternalButtonDisabled(string buttonName, bool disabled)
		{
			ButtonName = buttonName;
			Disabled = disabled;
		}

		/// <summary>The button.</summary>
		public string ButtonName { get; private set; }

		/// <summary>True to disable.</summary>
		public bool Disabled { get; private set; }

		/// <summary>Sets the button's Enabled.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ButtonName);
			if (control == null)
			{
				return Missing(ButtonName);
			}
			SetProperty(control, "Enabled", !Disabled);
			return Result.Success;
		}
	}

	/// <summary>Shows or hides a button inside a control: its Visible.</summary>
	public class CmdSetInternalButtonVisible : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetInternalButtonVisible(string buttonName, bool visible)
		{
			ButtonName = buttonName;
			IsVisible = visible;
		}

		/// <summary>The button.</summary>
		public string ButtonName { get; private set; }

		/// <summary>True to show.</summary>
		public bool IsVisible { get; private set; }

		/// <summary>Sets the button's Visible.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ButtonName);
			if (control == null)
			{
				return Missing(ButtonName);
			}
			control.Visible = IsVisible;
			return Result.Success;
		}
	}

	/// <summary>Puts the input focus on a control.</summary>
	public class CmdSetFocus : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetFocus(string controlName)
		{
			ControlName = controlName;
		}

		/// <summary>The control.</summary>
		public string ControlName { get; private set; }

		/// <summary>Focuses the control.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ControlName);
			if (control == null)
			{
				return Missing(ControlName);
			}
			control.Focus();
			return Result.Success;
		}
	}
	#endregion

	#region Drop-down boxes
	/// <summary>Adds an item (text, value) to a drop-down box: its AddItem(text, value).</summary>
	public class CmdAddDropDownSelection : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdAddDropDownSelection(string controlName, string text, string value)
		{
			ControlName = controlName;
			Text = text;
			Value = value;
		}

		/// <summary>The drop-down box.</summary>
		public string ControlName { get; private set; }

		/// <summary>The item's text.</summary>
		public string Text { get; private set; }

		/// <summary>The item's value.</summary>
		public string Value { get; private set; }

		/// <summary>Adds the item.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ControlName);
			if (control == null)
			{
				return Missing(ControlName);
			}
			System.Web.UI.WebControls.ListControl list = control as System.Web.UI.WebControls.ListControl;
			if (list != null)
			{
				list.Items.Add(new System.Web.UI.WebControls.ListItem(Text, Value));
			}
			else if (!CallMethod(control, "AddItem", Text, Value))
			{
				return Result.Failure("The control " + ControlName + " takes no items");
			}
			return Result.Success;
		}
	}

	/// <summary>Empties a drop-down box: its ClearItems().</summary>
	public class CmdClearDropDownBox : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdClearDropDownBox(string controlName)
		{
			ControlName = controlName;
		}

		/// <summary>The drop-down box.</summary>
		public string ControlName { get; private set; }

		/// <summary>Empties it.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ControlName);
			if (control == null)
			{
				return Missing(ControlName);
			}
			System.Web.UI.WebControls.ListControl list = control as System.Web.UI.WebControls.ListControl;
			if (list != null)
			{
				list.Items.Clear();
			}
			else if (!CallMethod(control, "ClearItems"))
			{
				return Result.Failure("The control " + ControlName + " takes no items");
			}
			return Result.Success;
		}
	}

	/// <summary>Selects a value of a drop-down box: its SelectedValue.</summary>
	public class CmdSetDropDownBoxSelectedValue : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetDropDownBoxSelectedValue(string controlName, string value)
		{
			ControlName = controlName;
			Value = value;
		}

		/// <summary>The drop-down box.</summary>
		public string ControlName { get; private set; }

		/// <summary>The value to select.</summary>
		public string Value { get; private set; }

		/// <summary>Selects it.</summary>
		public override Result Execute(Page page)
		{
			Control control = Find(page, ControlName);
			if (control == null)
			{
				return Missing(ControlName);
			}
			if (!SetProperty(control, "SelectedValue", Value))
			{
				return Result.Failure("The control " + ControlName + " has no selection");
			}
			return Result.Success;
		}
	}
	#endregion

	#region Views and tabs
	/// <summary>
	/// Loads a user control (.ascx) into a container of the page in place of its content; Content
	/// is the loaded control.
	/// </summary>
	public class CmdSwapView : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSwapView(string containerID, string url)
		{
			ContainerID = containerID;
			Url = url;
			DisposePreviousContent = true;
		}

		/// <summary>The container.</summary>
		public string ContainerID { get; private set; }

		/// <summary>The user control.</summary>
		public string Url { get; private set; }

		/// <summary>True to drop the container's previous content.</summary>
		public bool DisposePreviousContent { get; set; }

		/// <summary>The loaded control, once applied.</summary>
		public Control Content { get; private set; }

		/// <summary>Loads the control into the container.</summary>
		public override Result Execute(Page page)
		{
			Control content;
			Result result = Final(page.LoadViewInto(ContainerID, Url, DisposePreviousContent, out content));
			Content = content;
			if (result.IsSuccess)
			{
				KeepView(page, ContainerID, Url);
			}
			return result;
		}
	}

	/// <summary>Loads a user control into a tab page of a tab pane.</summary>
	public class CmdFillTab : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdFillTab(string tabPaneID, string tabPageID, string url, bool refresh, string title)
		{
			TabPaneID = tabPaneID;
			TabPageID = tabPageID;
			Url = url;
			Refresh = refresh;
			Title = title;
		}

		/// <summary>The tab pane.</summary>
		public string TabPaneID { get; private set; }

		/// <summary>The tab page.</summary>
		public string TabPageID { get; private set; }

		/// <summary>The user control.</summary>
		public string Url { get; private set; }

		/// <summary>True to reload content already there.</summary>
		public bool Refresh { get; private set; }

		/// <summary>A new title for the tab (empty keeps it).</summary>
		public string Title { get; private set; }

		/// <summary>
		/// Loads the tab's content now, on the page the command was queued for, so that the rule can
		/// reach its controls (FindControl) at once; the command is then not applied again.
		/// </summary>
		public Result PreloadChildControls()
		{
			if (Target == null || !Target.IsLive)
			{
				return Result.Failure("The tab " + TabPageID + " can only be preloaded on the page being shown");
			}
			Result result = Execute(Target);
			IsDone = result.IsSuccess && !result.IsNoDataFound;
			return result;
		}

		/// <summary>Loads the control into the tab page.</summary>
		public override Result Execute(Page page)
		{
			Control content;
			Result result = Final(page.LoadViewInto(TabPageID, Url, true, out content));
			if (result.IsSuccess)
			{
				KeepView(page, TabPageID, Url);
			}
			if (!String.IsNullOrEmpty(Title))
			{
				SetProperty(Find(page, TabPageID), "Title", Title);
			}
			return result;
		}
	}

	/// <summary>Adds a tab page to a tab pane (TabPane.Pages); selecting it runs the applet's method.</summary>
	public class CmdAddTab : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdAddTab(string tabPaneID, string title, string icon, int position, string appletID, string moniker, string method)
		{
			TabPaneID = tabPaneID;
			Title = title;
			Icon = icon;
			Position = position;
			AppletID = appletID;
			Moniker = moniker;
			Method = method;
		}

		/// <summary>The tab pane.</summary>
		public string TabPaneID { get; private set; }
		/// <summary>The tab's title.</summary>
		public string Title { get; private set; }
		/// <summary>The tab's icon.</summary>
		public string Icon { get; private set; }
		/// <summary>Where the tab goes (0: at the end).</summary>
		public int Position { get; private set; }
		/// <summary>The applet that fills the tab.</summary>
		public string AppletID { get; private set; }
		/// <summary>The applet's moniker.</summary>
		public string Moniker { get; private set; }
		/// <summary>The applet's rule that fills the tab.</summary>
		public string Method { get; private set; }

		/// <summary>Adds the tab page.</summary>
		public override Result Execute(Page page)
		{
			TabPane pane = Find(page, TabPaneID) as TabPane;
			if (pane == null)
			{
				return Missing(TabPaneID);
			}
			TabPage tab = new TabPage();
			tab.ID = (Method ?? Title ?? "tab").Replace(" ", "");
			tab.TabId = tab.ID;
			tab.Title = Title;
			tab.Icon = Icon;
			tab.AppletId = AppletID;
			tab.Moniker = Moniker;
			tab.Method = Method;
			if (Position > 0 && Position <= pane.Pages.Count)
			{
				pane.Pages.Insert(Position - 1, tab);
			}
			else
			{
				pane.Pages.Add(tab);
			}
			return Result.Success;
		}
	}

	/// <summary>Selects a tab page of a tab pane: the pane's CurrentTab.</summary>
	public class CmdSetCurrentTab : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdSetCurrentTab(string tabPaneID, string tabPageID)
		{
			TabPaneID = tabPaneID;
			TabPageID = tabPageID;
		}

		/// <summary>The tab pane.</summary>
		public string TabPaneID { get; private set; }

		/// <summary>The tab page to select.</summary>
		public string TabPageID { get; private set; }

		/// <summary>Selects the tab.</summary>
		public override Result Execute(Page page)
		{
			Control pane = Find(page, TabPaneID);
			if (pane == null)
			{
				return Missing(TabPaneID);
			}
			if (!SetProperty(pane, "CurrentTab", TabPageID))
			{
				return Result.Failure("The control " + TabPaneID + " has no tabs");
			}
			return Result.Success;
		}
	}

	/// <summary>Shows or hides a tab page of a tab pane.</summary>
	public class CmdShowTab : Command
	{
		/// <summary>Builds the command.</summary>
		public CmdShowTab(string tabPaneID, string tabPageID, bool show)
		{
			TabPaneID = tabPaneID;
			TabPageID = tabPageID;
			Show = show;
		}

		/// <summary>The tab pane.</summary>
		public string TabPaneID { get; private set; }
		/// <summary>The tab page.</summary>
		public string TabPageID { get; private set; }
		/// <summary>True to show.</summary>
		public bool Show { get; private set; }

		/// <summary>Sets the tab page's Visible.</summary>
		public override Result Execute(Page page)
		{
			Control tab = Find(page, TabPageID);
			if (tab == null)
			{
				return Missing(TabPageID);
			}
			tab.Visible = Show;
			return Result.Success;
		}
	}
	#endregion

	#region Trees
	/// <summary>Base of the tree commands: finds the tree and calls its method.</summary>
	public abstract class TreeCommand : Command
	{
		/// <summary>Builds the command for the tree and node.</summary>
		protected TreeCommand(string treeID, string nodeID)
		{
			TreeID = treeID;
			NodeID = nodeID;
		}

		/// <summary>The tree.</summary>
		public string TreeID { get; private set; }

		/// <summary>The node.</summary>
		public string NodeID { get; private set; }

		/// <summary>Calls the tree's method with the arguments.</summary>
		protected Result CallTree(Page page, string method, params object[] args)
		{
			Control tree = Find(page, TreeID);
			if (tree == null)
			{
				return Missing(TreeID);
			}
			if (!CallMethod(tree, method, args))
			{
				return Result.Failure("The tree " + TreeID + " has no " + method);
			}
			return Result.Success;
		}
	}

	/// <summary>Adds a node under a node of the tree: Tree.AddNode(parentNodeID, node).</summary>
	public class CmdAddTreeNode : TreeCommand
	{
		/// <summary>Builds the command.</summary>
		public CmdAddTreeNode(string treeID, string parentNodeID, object node) : base(treeID, parentNodeID)
		{
			Node = node;
		}

		/// <summary>The node to add.</summary>
		public object Node { get; private set; }

		/// <summary>Adds the node.</summary>
		public override Result Execute(Page page)
		{
			return CallTree(page, "AddNode", NodeID, Node);
		}
	}

	/// <summary>Marks a node as having all its children: Tree.SetNoMoreNodes(nodeID).</summary>
	public class CmdNoMoreTreeNodes : TreeCommand
	{
		/// <summary>Builds the command.</summary>
		public CmdNoMoreTreeNodes(string treeID, string nodeID) : base(treeID, nodeID)
		{
		}

		/// <summary>Marks the node.</summary>
		public override Result Execute(Page page)
		{
			return CallTree(page, "SetNoMoreNodes", NodeID);
		}
	}

	/// <summary>Drops the children of a node so they load again: Tree.ResetNode(nodeID).</summary>
	public class CmdResetNode : TreeCommand
	{
		/// <summary>Builds the command.</summary>
		public CmdResetNode(string treeID, string nodeID) : base(treeID, nodeID)
		{
		}

		/// <summary>Resets the node.</summary>
		public override Result Execute(Page page)
		{
			return CallTree(page, "ResetNode", NodeID);
		}
	}

	/// <summary>Selects a node of the tree: Tree.SelectNode(nodeID).</summary>
	public class CmdTreeSelectNode : TreeCommand
	{
		/// <summary>Builds the command.</summary>
		public CmdTreeSelectNode(string treeID, string nodeID) : base(treeID, nodeID)
		{
		}

		/// <summary>Selects the node.</summary>
		public override Result Execute(Page page)
		{
			return CallTree(page, "SelectNode", NodeID);
		}
	}

	/// <summary>Gives a node its context menu: Tree.AddContextMenuCommands(nodeID, replace, commands).</summary>
	public class CmdAddTreeContextMenuCommands : TreeCommand
	{
		/// <summary>Builds the command.</summary>
		public CmdAddTreeContextMenuCommands(string treeID, string nodeID, bool replace, object commands) : base(treeID, nodeID)
		{
			Replace = replace;
			Commands = commands;
		}

		/// <summary>True to replace the node's menu.</summary>
		public bool Replace { get; private set; }

		/// <summary>The menu commands (MenuCommandCollection).</summary>
		public object Commands { get; private set; }

		/// <summary>Sets the menu.</summary>
		public override Result Execute(Page page)
		{
			return CallTree(page, "AddContextMenuCommands", NodeID, Replace, Commands);
		}
	}
	#endregion
}

#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
#endregion

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		#region Fields
		private readonly Hashtable m_PendingValues = new Hashtable();
		private readonly Dictionary<string, ArrayList> m_ShownListItems = new Dictionary<string, ArrayList>();
		private readonly Dictionary<string, string> m_ShownBindings = new Dictionary<string, string>();
		private readonly List<Command> m_Commands = new List<Command>();
		private readonly List<string> m_Messages = new List<string>();
		private bool m_ValidationFailed;
		private CmdShowMessageBox m_Question;
		#endregion

		#region Commands and messages
		/// <summary>Queues a command for the controls of the applet's page; the page applies it before it renders.</summary>
		public void QueueCommand(Command command)
		{
			if (command != null)
			{
				if (Page != null && Page.IsLive)
				{
					command.Target = Page;
				}
				m_Commands.Add(command);
				if (command is CmdSetValidationMsg && !String.IsNullOrEmpty(((CmdSetValidationMsg)command).Message))
				{
					m_ValidationFailed = true;
				}
			}
		}

		/// <summary>Takes the queued commands (the page calls it before it renders).</summary>
		public IList<Command> TakeCommands()
		{
			List<Command> list = new List<Command>(m_Commands);
			m_Commands.Clear();
			return list;
		}

		/// <summary>Takes the messages that OpenMessageBox and OpenErrorBox asked to show.</summary>
		public IList<string> TakeMessages()
		{
			List<string> list = new List<string>(m_Messages);
			m_Messages.Clear();
			return list;
		}

		/// <summary>Takes the control values set while the control was not on a live page.</summary>
		public Hashtable TakePendingValues()
		{
			Hashtable copy = new Hashtable(m_PendingValues);
			m_PendingValues.Clear();
			return copy;
		}

		/// <summary>Queues a command for the controls of the applet's page (applied before it renders).</summary>
		protected Result AddCommand(Command command)
		{
			QueueCommand(command);
			return Result.Success;
		}

		/// <summary>Keeps a message of the page for the applet's next page (the browser is sent there).</summary>
		internal void KeepMessage(string message)
		{
			if (!String.IsNullOrEmpty(message) && !m_Messages.Contains(message))
			{
				m_Messages.Add(message);
			}
		}

		/// <summary>Shows the text in the page's message area.</summary>
		protected Result OpenMessageBox(string message)
		{
			if (!String.IsNullOrEmpty(message))
			{
				m_Messages.Add(message);
			}
			return Result.Success;
		}

		/// <summary>Shows the text as a message box of the type (information, warning, error).</summary>
		protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
		{
			return OpenMessageBox(message);
		}

		/// <summary>
		/// Asks the question (YesNo, OkCancel... type); the user's answer ("Yes", "No", "Ok",
		/// "Cancel") goes to the callback as its first value.
		/// </summary>
		protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, EventDelegate callback, CmdShowMessageBox.MessageBoxButton defaultButton = CmdShowMessageBox.MessageBoxButton.DefaultButton)
		{
			m_Question = new CmdShowMessageBox(message, type, callback, defaultButton);
			return Result.Success;
		}

		/// <summary>
		/// Asks the question with the answers of the button set (YesNo, OkCancel...); the user's
		/// answer goes to the callback as its first value.
		/// </summary>
		protected Result OpenMessageBox(string message, EventDelegate callback, CmdShowMessageBox.MessageBoxButton buttons)
		{
			m_Question = new CmdShowMessageBox(message, CmdShowMessageBox.MessageBoxType.Question, callback, buttons);
			return Result.Success;
		}

		/// <summary>
		/// Asks the question with the answers of the buttons given (Yes, No, YesNo...); the user's
		/// answer goes to the callback as its first value.
		/// </summary>
		protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, EventDelegate callback, params CmdShowMessageBox.MessageBoxButton[] buttons)
		{
			m_Question = new CmdShowMessageBox(message, type, callback, buttons);
			return Result.Success;
		}

		/// <summary>The question waiting for the user's answer, or null.</summary>
		public CmdShowMessageBox PendingQuestion
		{
			get { return m_Question; }
		}

		/// <summary>Runs the question's callback with the user's answer.</summary>
		public Result AnswerQuestion(string answer)
		{
			CmdShowMessageBox question = m_Question;
			m_Question = null;
			if (question == null || question.Callback == null)
			{
				return Result.Success;
			}
			try
			{
				return question.Callback(answer);
			}
			catch (ResultException ex)
			{
				return ex.Result ?? Result.FromException(this, ex);
			}
		}

		/// <summary>Shows the error's message in the page's message area.</summary>
		protected Result OpenErrorBox(Exception error)
		{
			Result result = Result.FromException(this, error);
			OpenMessageBox(error == null ? "Error" : error.Message);
			return result;
		}

		/// <summary>Shows the failed result's description in the page's message area.</summary>
		protected Result OpenErrorBox(Result error)
		{
			if (error != null)
			{
				OpenMessageBox(error.Description);
			}
			return error ?? Result.Success;
		}

		/// <summary>Shows the message at the control (decorated name, or "gridId!columnId" for a grid cell).</summary>
		protected Result SetValidationMessage(string controlName, string message)
		{
			QueueCommand(new CmdSetValidationMsg(controlName, message));
			return Result.Success;
		}
		#endregion

		/// <summary>
		/// The items of the page's drop-down boxes as the page last showed them (by ClientID): a
		/// view shown again after a popup closed lists them again.
		/// </summary>
		internal IDictionary<string, ArrayList> ShownListItems
		{
			get { return m_ShownListItems; }
		}

		/// <summary>
		/// The bindings that the applet gave the page's controls by code (Bind), by ClientID: a view
		/// shown again after a popup closed binds them again.
		/// </summary>
		internal IDictionary<string, string> ShownBindings
		{
			get { return m_ShownBindings; }
		}

		#region Control lookup
		/// <summary>
		/// The control of the applet's page with that name: its ID, its ClientID, or a ClientID
		/// ending with "_" + name; null when the page does not hold it.
		/// </summary>
		protected Control FindControl(string name)
		{
			Welririx.UI.Web.Controls.Page page = Page;
			if (page == null || !page.IsLive)
			{
				return null;
			}
			return page.FindAppletControl(name);
		}

		/// <summary>The control of the applet's page with that name as a T, or null when there is none of that type.</summary>
		protected T FindControl<T>(string name) where T : Control
		{
			return FindControl(name) as T;
		}

		/// <summary>The control of the applet's page with that id (as FindControl).</summary>
		protected Control GetByID(string id)
		{
			return FindControl(id);
		}

		/// <summary>
		/// The full name (ClientID) of the control of the page named name, as the posted control
		/// values key it; name itself when no control matches.
		/// </summary>
		protected string GetDecoratedName(string name)
		{
			if (String.IsNullOrEmpty(name))
			{
				return name;
			}
			Hashtable values = ControlValues;
			if (values.ContainsKey(name))
			{
				return name;
			}
			foreach (object key in values.Keys)
			{
				string k = key.ToString();
				if (k.EndsWith("_" + name, StringComparison.Ordinal) || k.EndsWith("$" + name, StringComparison.Ordinal))
				{
					return k;
				}
			}
			Control control = FindControl(name);
			return control != null ? control.ClientID : name;
		}

		#endregion

		#region Control values
		/// <summary>
		/// The value of the control (posted, or read from the live control; a date box gives its
		/// date, NullDefault.DateTimeDefault when it is empty or holds no date), or of the grid
		/// cell "gridId!columnId" of the grid's editor row; null when unknown.
		/// </summary>
		protected object GetControlValue(string name)
		{
			if (String.IsNullOrEmpty(name))
			{
				return null;
			}
			Welririx.UI.Web.Controls.Grid cellGrid;
			string cellColumn;
			if (IsGridCell(name, out cellGrid, out cellColumn))
			{
				return cellGrid == null ? null : EditorCellValue(cellGrid.State, cellColumn);
			}
			Control control = FindControl(name);
			EditBox dateBox = control as EditBox;
			if (dateBox != null && dateBox.IsDate)
			{
				return dateBox.DateValue;
			}
			IValueControl valueControl = control as IValueControl;
			if (valueControl != null)
			{
				return valueControl.Value;
			}
			Hashtable values = ControlValues;
			if (values.ContainsKey(name))
			{
				return values[name];
			}
			string decorated = GetDecoratedName(name);
			return values.ContainsKey(decorated) ? values[decorated] : null;
		}

		/// <summary>The value of the control converted to T.</summary>
		protected T GetControlValue<T>(string name)
		{
			return ConvertValue<T>(GetControlValue(name));
		}

		/// <summary>The value of the first control whose decorated name contains the text.</summary>
		protected object GetControlValueContaining(string part)
		{
			string key = FindKeyContaining(part);
			return key == null ? GetControlValue(part) : GetControlValue(key);
		}

		/// <summary>The value of the first control whose decorated name contains the text, converted to T.</summary>
		protected T GetControlValueContaining<T>(string part)
		{
			return ConvertValue<T>(GetControlValueContaining(part));
		}

		/// <summary>Same as GetControlValueContaining.</summary>
		protected object GetControlValContaining(string part)
		{
			return GetControlValueContaining(part);
		}

		/// <summary>Same as GetControlValueContaining&lt;T&gt;.</summary>
		protected T GetControlValContaining<T>(string part)
		{
			return GetControlValueContaining<T>(part);
		}

		/// <summary>The grid state of the grid control.</summary>
		protected object GetDataGridControlValue(string name)
		{
			return GetControlValueContaining(name);
		}

		/// <summary>
		/// Sets the value of the control: on the live page at once; otherwise the value waits until
		/// the control's page shows again (a parent's control set from a child's close callback).
		/// "gridId!columnId" sets the cell of the grid's editor row.
		/// </summary>
		protected Result SetControlValue(string name, object value)
		{
			if (String.IsNullOrEmpty(name))
			{
				return Result.Failure("No control name");
			}
			Welririx.UI.Web.Controls.Grid cellGrid;
			string cellColumn;
			if (IsGridCell(name, out cellGrid, out cellColumn))
			{
				if (cellGrid != null)
				{
					return cellGrid.SetCellData(GridState.EditorRecordKey, cellColumn, value);
				}
				// the grid of the applet's page that shows again later (set from a child's close
				// callback): its kept state takes the cell
				GridState kept = GetControlValueContaining(name.Substring(0, name.IndexOf('!'))) as GridState;
				return kept == null ? Result.Failure("No grid " + name.Substring(0, name.IndexOf('!')) + " on the page") : kept.SetCellData(GridState.EditorRecordKey, cellColumn, value);
			}
			Control control = FindControl(name);
			IValueControl valueControl = control as IValueControl;
			if (valueControl != null)
			{
				valueControl.Value = value;
				ControlValues[control.ClientID] = value;
				NoteSetControl(control);
				return Result.Success;
			}
			ControlValues[GetDecoratedName(name)] = value;
			m_PendingValues[name] = value;
			return Result.Success;
		}

		/// <summary>Sets the value of the first control whose decorated name contains the text.</summary>
		protected Result SetControlValueContaining(string part, object value)
		{
			if (part != null && part.IndexOf('!') > 0)
			{
				return SetControlValue(part, value);
			}
			string key = FindKeyContaining(part);
			return SetControlValue(key ?? part, value);
		}

		/// <summary>Sets an attribute (a public property, e.g. Enabled, Visible, Required) of the control before render.</summary>
		protected Result SetControlAttribute(string name, string attribute, object value)
		{
			QueueCommand(new CmdSetControlAttribute(name, attribute, value));
			return Result.Success;
		}

		/// <summary>
		/// Lines up the controls in the container (a group box): each captioned control gets the
		/// caption width labelWidth (in em) and spacing pixels below it.
		/// </summary>
		protected Result AlignChildControls(string containerName, int labelWidth, int spacing)
		{
			Control container = FindControl(containerName);
			if (container == null)
			{
				return Result.NoDataFound;
			}
			foreach (Control child in container.Controls)
			{
				WelririxControl control = child as WelririxControl;
				if (control == null || control is Welririx.UI.Web.Controls.Grid)
				{
					continue;
				}
				control.LabelWidth = System.Web.UI.WebControls.Unit.Parse(labelWidth.ToString(System.Globalization.CultureInfo.InvariantCulture) + "em", System.Globalization.CultureInfo.InvariantCulture);
				control.Style[System.Web.UI.HtmlTextWriterStyle.MarginBottom] = spacing.ToString(System.Globalization.CultureInfo.InvariantCulture) + "px";
			}
			return Result.Success;
		}

		/// <summary>Enables or disables the control.</summary>
		protected Result EnableControl(string name, bool enabled)
		{
			return SetControlAttribute(name, "Enabled", enabled);
		}

		/// <summary>
		/// True for a grid cell name "gridId!columnId" (the cell of the grid's editor row: the row
		/// being edited, else the last one added); grid is the grid of the page, or null.
		/// </summary>
		private bool IsGridCell(string name, out Welririx.UI.Web.Controls.Grid grid, out string column)
		{
			grid = null;
			column = null;
			int bang = name.IndexOf('!');
			if (bang <= 0 || bang == name.Length - 1)
			{
				return false;
			}
			column = name.Substring(bang + 1);
			string gridName = name.Substring(0, bang);
			grid = FindControl(gridName) as Welririx.UI.Web.Controls.Grid;
			return true;
		}

		private static object EditorCellValue(GridState state, string column)
		{
			object key = state.EditorKey;
			if (key == null)
			{
				GridUpdatedCollection added = state.AddedRows;
				key = added.Count > 0 ? added[added.Count - 1].Key : null;
			}
			GridState.GridRow row = key == null ? null : state.FindRow(key);
			GridState.GridCell cell = row == null ? null : row.Cells[column];
			return cell == null ? null : cell.Value;
		}

		private string FindKeyContaining(string part)
		{
			if (String.IsNullOrEmpty(part))
			{
				return null;
			}
			Hashtable values = ControlValues;
			if (values.ContainsKey(part))
			{
				return part;
			}
			// a control named exactly so (its decorated name ends with the text after a separator)
			// before one whose name merely holds it (ebContractor before ebContractorTotalCost); one
			// on the live page before one of a view shown earlier (two views with an ebContractor)
			string contained = null;
			string earlier = null;
			foreach (object key in values.Keys)
			{
				string name = key.ToString();
				int at = name.LastIndexOf(part, StringComparison.Ordinal);
				if (at < 0)
				{
					continue;
				}
				if (at + part.Length == name.Length && (at == 0 || !Char.IsLetterOrDigit(name[at - 1])))
				{
					if (Page == null || !Page.IsLive || FindControl(name) != null)
					{
						return name;
					}
					if (earlier == null)
					{
						earlier = name;
					}
					continue;
				}
				if (contained == null)
				{
					contained = name;
				}
			}
			return earlier ?? contained;
		}

		private static T ConvertValue<T>(object value)
		{
			if (value == null || (value is string && ((string)value).Length == 0 && typeof(T) != typeof(string)))
			{
				return default(T);
			}
			if (value is T)
			{
				return (T)value;
			}
			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (target == typeof(string))
			{
				return (T)(object)value.ToString();
			}
			return (T)System.Convert.ChangeType(value, target);
		}
		#endregion

		#region Validation
		/// <summary>
		/// Checks the controls of the page: each validator's rule and each control marked Required
		/// that holds no value; every failure shows its message at the control. False when one
		/// failed or a validation message was set in this request.
		/// </summary>
		protected bool ValidatePageControls()
		{
			bool valid = !m_ValidationFailed;
			Welririx.UI.Web.Controls.Page page = Page;
			if (page != null && page.IsLive)
			{
				if (page.ValidateControls(m_ValidationMode == PageValidationMode.ValidateOnCustomControlOnly).Count > 0)
				{
					valid = false;
				}
			}
			return valid;
		}

		/// <summary>Resets the validation state at the start of a request.</summary>
		public void ResetValidation()
		{
			m_ValidationFailed = false;
		}
		#endregion
	}
}

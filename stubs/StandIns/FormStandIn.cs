// STAND-IN base for the other modules' small editors that the first commit opens by moniker
// (use applications, service request resolution, detail page setup, event code). The real ones
// are those modules' edit screens. Every editor derived from this base shows the one plain form
// stubs/StandIns/Form.ascx (copied by the build to ~/StandIns/): a title, up to three text fields
// named by the editor, Save and Cancel; Save hands the typed values to the editor, which writes
// them to the database or returns them to its caller.
#region Using
using System;
using Welririx.Core;
using Welririx.UI.Web;
#endregion

namespace Welririx.StandIns
{
	/// <summary>The shared form of the editors: a title and up to three fields.</summary>
	public abstract class FormStandIn : ChildVisualApplet
	{
		/// <summary>The shared form.</summary>
		public const string FormView = "~/StandIns/Form.ascx";

		private static readonly string[] FieldIDs = { "ebField1", "ebField2", "ebField3" };

		/// <summary>The captions of the fields (one to three).</summary>
		protected abstract string[] Fields { get; }

		/// <summary>An editor opens from the screen that names what it edits.</summary>
		public override Result InitView()
		{
			return Result.Failure(GetType().FullName + " opens from the screen whose record it edits");
		}

		/// <summary>Opens the form with the title and the fields' first values.</summary>
		protected Result OpenForm(string title, params string[] values)
		{
			SaveStateValue("FormTitle", title ?? "");
			SaveStateValue("FormValues", values ?? new string[0]);
			return OpenModalWindow(FormView, title);
		}

		/// <summary>The form shows the title, the captions and the first values; unused fields are hidden.</summary>
		protected override Result InitialLoad()
		{
			Result result = SetControlValue("lblTitle", GetStateValue<string>("FormTitle"));
			string[] values = GetStateValue("FormValues") as string[] ?? new string[0];
			for (int i = 0; i < FieldIDs.Length; i++)
			{
				if (i < Fields.Length)
				{
					result += SetControlAttribute(FieldIDs[i], "LabelCaption", Fields[i]);
					result += SetControlValue(FieldIDs[i], i < values.Length ? values[i] : "");
				}
				else
				{
					result += SetControlAttribute(FieldIDs[i], "Visible", false);
				}
			}
			return result;
		}

		/// <summary>The Save button: the typed values (trimmed) go to the editor.</summary>
		public Result Save()
		{
			string[] values = new string[Fields.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = Convert.ToString(GetControlValue(FieldIDs[i]) ?? "").Trim();
			}
			return Saved(values);
		}

		/// <summary>Writes or returns the typed values (one per field).</summary>
		protected abstract Result Saved(string[] values);

		/// <summary>The Cancel button: back to the caller, nothing saved.</summary>
		public Result Cancel()
		{
			return CloseView();
		}
	}
}

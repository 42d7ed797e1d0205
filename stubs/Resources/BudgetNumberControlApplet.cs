// STAND-IN for Welririx.Resources.BudgetNumberControlApplet, the Resources module's budget number
// field that the cost screens and the create screen show in their budget containers
// (uccSourceBudgetNum, uccDestBudgetNum). The real control is the Resources module's own. This one
// shows a box and a "..." (stubs/Resources/BudgetNumberControl.ascx, copied to ~/StandIns/) for the
// budget number component its caller gives (AddChildAppletEx(..., container, ..., budget)): a typed
// or picked number is looked up in the database and fills that component (its BudgetNumberKey > 1
// is what the callers save); ClearBudgetNumber empties it.
#region Using
using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
#endregion

namespace Welririx.Resources
{
	/// <summary>The budget number field of a caller's budget number component.</summary>
	public class BudgetNumberControlApplet : ContainedVisualApplet
	{
		/// <summary>The view, shared by every budget container.</summary>
		protected override string PageUrl
		{
			get { return "~/StandIns/BudgetNumberControl.ascx"; }
		}

		/// <summary>The CompList id of the entry shown at the container (its box binds to it).</summary>
		public static string EntryID(string anchorID)
		{
			return "BudgetEntry_" + anchorID;
		}

		/// <summary>The ClientID of the container the field shows in.</summary>
		private string Container
		{
			get { return GetStateValue<string>("BudgetContainer") ?? Anchor ?? ""; }
		}

		private BudgetNumberEntry Entry
		{
			get { return CompList.GetObject(EntryID(Container)) as BudgetNumberEntry; }
		}

		/// <summary>Shows the field for the caller's budget number component at the container.</summary>
		public override Result InitViewEx(object budget, string anchorID)
		{
			IBudgetNumber component = budget as IBudgetNumber;
			if (component == null)
			{
				return Result.Failure("The budget number field needs the budget number of its caller");
			}
			Control container = Page != null && Page.IsLive ? Page.FindAppletControl(anchorID) : null;
			SaveStateValue("BudgetContainer", container != null ? container.ClientID : anchorID);
			CompList.Add(new BudgetNumberEntry(component), EntryID(Container));
			return base.InitViewEx(budget, anchorID);
		}

		/// <summary>Empties the caller's budget number (the caller's ClearBudgetNumbers).</summary>
		public Result ClearBudgetNumber()
		{
			BudgetNumberEntry entry = Entry;
			if (entry != null)
			{
				entry.Code = "";
			}
			return Result.Success;
		}

		/// <summary>
		/// The "..." of a budget field: the budget number popup for the field whose container holds
		/// the button (the page hands the rule to the first budget field it finds).
		/// </summary>
		public Result FindBudgetNumber()
		{
			BudgetNumberControlApplet owner = this;
			VisualApplet parent = GetApplet(ParentDelegate);
			string source = VContext.SourceID ?? "";
			if (parent != null && !source.StartsWith(Container, StringComparison.Ordinal))
			{
				foreach (VisualDelegate link in parent.ChildDelegates)
				{
					BudgetNumberControlApplet sibling = GetApplet(link) as BudgetNumberControlApplet;
					if (sibling != null && sibling.Container.Length > 0 && source.StartsWith(sibling.Container, StringComparison.Ordinal))
					{
						owner = sibling;
						owner.VContext.Page = Page;
						break;
					}
				}
			}
			return owner.OpenPopup();
		}

		private Result OpenPopup()
		{
			BudgetNumberEntry entry = Entry;
			return CallChildApplet("Welririx.Resources.BudgetNumberPopupApplet", new EventDelegate(BudgetNumberPicked), entry == null ? "" : entry.Code);
		}

		/// <summary>The popup's pick (cell 1 is the budget number) fills the caller's budget number.</summary>
		public Result BudgetNumberPicked(params object[] values)
		{
			GridState state = values != null && values.Length > 0 ? values[0] as GridState : null;
			BudgetNumberEntry entry = Entry;
			if (state == null || state.SelectedRows.Count == 0 || entry == null)
			{
				return Result.Success;
			}
			entry.Code = Convert.ToString(state.SelectedRows[0].Cells[1].Value);
			return Result.Success;
		}
	}

	/// <summary>
	/// The value of a budget number field: setting the number loads the budget number of that code
	/// into the caller's component (key 0 when there is none).
	/// </summary>
	[Serializable]
	public class BudgetNumberEntry
	{
		private readonly IBudgetNumber m_Budget;

		/// <summary>An entry over the caller's budget number component.</summary>
		public BudgetNumberEntry(IBudgetNumber budget)
		{
			m_Budget = budget;
		}

		/// <summary>The budget number as typed; setting it loads the budget number of that code.</summary>
		public string Code
		{
			get { return m_Budget.Code; }
			set
			{
				string code = (value ?? "").Trim();
				if (code == (m_Budget.Code ?? "").Trim() && (code.Length == 0 || m_Budget.BudgetNumberKey > 1))
				{
					return;
				}
				m_Budget.Clear();
				m_Budget.Code = code;
				if (code.Length > 0 && !m_Budget.LoadByID().IsSuccess)
				{
					m_Budget.BudgetNumberKey = 0;
				}
			}
		}
	}

	/// <summary>The view of a budget number field: its box binds to the entry of its own container.</summary>
	public class BudgetNumberControl : UserControl
	{
		/// <summary>The budget number box.</summary>
		protected EditBox ebBudgetNumber;

		/// <summary>Binds the box to the entry of the container the view is loaded into.</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (Parent != null)
			{
				ebBudgetNumber.DataMember = BudgetNumberControlApplet.EntryID(Parent.ClientID);
			}
		}
	}
}

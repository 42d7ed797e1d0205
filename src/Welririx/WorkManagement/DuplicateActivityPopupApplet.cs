namespace Welririx.WorkManagement
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// The popup that asks for the new code, description and category of a copy of the activity
	/// selected in the activity tree, and which of its parts to copy. It closes with the values
	/// ActivityDefinitionApplet.DuplicateActivityPopupClose reads: the new activity, its category,
	/// then the flags for asset types, tasks, detail types, constraints, milestones and status checks.
	/// </summary>
	public class DuplicateActivityPopupApplet : ChildVisualApplet
	{
		#region Constants
		private const string bo_Activity = "ActivityDefinition";
		private const string m_csDefaultPage = "/DuplicateActivityPopup.aspx";
		private static readonly string[] m_PartBoxes = { "cbAssetTypes", "cbTasks", "cbDetailTypes", "cbConstraints", "cbMilestones", "cbStatusChecks" };
		#endregion

		#region Properties
		/// <summary>The page of the popup.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_csDefaultPage; }
		}
		#endregion

		#region Controller Rules
		/// <summary>Registers the blank activity that takes the new code and description.</summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				IActivityDefinition activity = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				activity.AutoLoad = false;
				CompList.Add(activity, bo_Activity);
			}
			return result;
		}

		/// <summary>Opens the popup.</summary>
		public override Result InitView()
		{
			string caption = "Duplicate Activity";
			LoadLocalString(ref caption, "DuplicateActivity");
			return OpenModalWindow(PageUrl, 450, 400, caption);
		}

		/// <summary>Fills the category list (the root first) and ticks every part to copy.</summary>
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			DropDownBox categories = FindControl("ddCategory") as DropDownBox;
			if (categories != null)
			{
				IActivityCategoryCollection all = (IActivityCategoryCollection)NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
				all.SetOrderBy("CategoryName", OrderByDirection.Ascending);
				result += all.Load();
				categories.Items.Clear();
				foreach (IActivityCategory category in all)
					if (category.CategoryKey == 1)
						categories.AddItem(category.CategoryName, "1");
				foreach (IActivityCategory category in all)
					if (category.CategoryKey != 1)
						categories.AddItem(category.CategoryName, category.CategoryKey.ToString());
			}
			foreach (string box in m_PartBoxes)
			{
				CheckBox check = FindControl(box) as CheckBox;
				if (check != null)
					check.Checked = true;
			}
			return result;
		}
		#endregion

		#region Interactive Rules
		/// <summary>
		/// Closes the popup with the new activity, the chosen category and the six part flags, once
		/// the page's required fields are filled.
		/// </summary>
		public Result OnDuplicateActivity()
		{
			if (!ValidatePageControls())
				return Result.Failure("The page holds invalid values");

			IActivityDefinition activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			activity.ActivityCode = (activity.ActivityCode ?? "").Trim();

			IActivityCategory category = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory");
			int categoryKey = Converter.CastToInt(GetControlValue("ddCategory"));
			category.CategoryKey = categoryKey > 0 ? categoryKey : 1;
			Result result = category.LoadByKey();
			if (result.HasFailed)
				return result;

			object[] values = new object[2 + m_PartBoxes.Length];
			values[0] = activity;
			values[1] = category;
			for (int i = 0; i < m_PartBoxes.Length; i++)
				values[2 + i] = IsTicked(GetControlValue(m_PartBoxes[i]));
			return CloseModalView(values);
		}

		/// <summary>Closes the popup without copying.</summary>
		public Result OnCancelDuplicate()
		{
			return CloseView(false);
		}
		#endregion

		#region Methods
		private static bool IsTicked(object value)
		{
			if (value is bool)
				return (bool)value;
			string text = Convert.ToString(value);
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "Y", StringComparison.OrdinalIgnoreCase);
		}
		#endregion
	}
}

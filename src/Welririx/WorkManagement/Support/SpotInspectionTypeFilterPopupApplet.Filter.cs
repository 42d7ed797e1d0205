using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public partial class SpotInspectionTypeFilterPopupApplet
	{
		#region Filter

		/// <summary>
		/// Loads the popup's spot inspection types (bo_SpotInspectionTypes) whose code and
		/// description contain the texts searched for and, when "effective only" is checked, that
		/// have not expired (no expire date, or one from today on). On the first load
		/// (<paramref name="initialLoad"/>) the code is the one the popup was opened with and the
		/// check box is as the page sets it; later the boxes' posted values are used. Empty texts
		/// do not filter.
		/// </summary>
		private Result LoadFilterCode(bool initialLoad)
		{
			ISpotInspectionTypeCollection types = CompList.GetById<ISpotInspectionTypeCollection>(bo_SpotInspectionTypes);
			if (types == null)
			{
				return Result.Success;
			}

			string code = initialLoad ? InitialCode : Convert.ToString(GetControlValue(ebCodeControl));
			string description = initialLoad ? string.Empty : Convert.ToString(GetControlValue(ebDesc));
			bool effectiveOnly;
			if (initialLoad)
			{
				CheckBox check = FindControl<CheckBox>(cbEffectiveOnly);
				effectiveOnly = check != null && check.Checked;
			}
			else
			{
				object checkValue = GetControlValue(cbEffectiveOnly);
				effectiveOnly = checkValue is bool && (bool)checkValue;
			}

			DBOperativeCollection where = new DBOperativeCollection();
			if (!string.IsNullOrWhiteSpace(code))
			{
				where.Add(new IDOperativeByCommonID(ProductFamily, "SpotInspectionType.Code", ComparisonOperator.IncludingText, code.Trim()));
			}
			if (!string.IsNullOrWhiteSpace(description))
			{
				where.Add(new IDOperativeByCommonID(ProductFamily, "SpotInspectionType.Description", ComparisonOperator.IncludingText, description.Trim()));
			}
			if (effectiveOnly)
			{
				DBOperativeCollection dates = new DBOperativeCollection();
				dates.Add(new IDOperativeByCommonID(ProductFamily, "SpotInspectionType.ExpireDate", ComparisonOperator.IsNull, "null"));
				dates.Add(new IDOperativeByCommonID(ProductFamily, "SpotInspectionType.ExpireDate", ComparisonOperator.MoreOrEqual, ServerApplication.GetDateToday()));
				where.Add(new IDOpNestCollection(dates, Concatinator.Or, Concatinator.And));
			}

			types.Clear();
			Result result = types.Load(where);
			// A search that finds nothing is not an error: the grid shows no rows.
			if (result.IsNoDataFound)
			{
				result = Result.Success;
			}
			return result;
		}

		#endregion
	}
}

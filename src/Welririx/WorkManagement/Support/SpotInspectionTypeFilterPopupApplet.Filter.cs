using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
	public partial class SpotInspectionTypeFilterPopupApplet : ChildVisualApplet
	{
		#region Filter

		// Ids this part reads; they are those of the applet's page and state (ebCode, ebDesc,
		// InitialCode) and of its component list (SpotInspectionTypes).
		private const string filterTypesId = "SpotInspectionTypes";
		private const string filterCodeBox = "ebCode";
		private const string filterDescriptionBox = "ebDesc";
		private const string filterInitialCodeState = "InitialCode";
		private const string filterModule = "WorkManagement";

		/// <summary>
		/// Loads the popup's spot inspection types (component SpotInspectionTypes) whose code and
		/// description contain the texts searched for. On the first load
		/// (<paramref name="initialLoad"/>) the code is the one the popup was opened with; later
		/// the code and description boxes' posted values are used. Empty texts do not filter.
		/// </summary>
		private Result LoadFilterCode(bool initialLoad)
		{
			ISpotInspectionTypeCollection types = CompList.GetById<ISpotInspectionTypeCollection>(filterTypesId);
			if (types == null)
			{
				return Result.Success;
			}

			string code = initialLoad ? Convert.ToString(GetStateValue(filterInitialCodeState)) : Convert.ToString(GetControlValue(filterCodeBox));
			string description = initialLoad ? string.Empty : Convert.ToString(GetControlValue(filterDescriptionBox));

			DBOperativeCollection where = new DBOperativeCollection();
			if (!string.IsNullOrWhiteSpace(code))
			{
				where.Add(new IDOperativeByCommonID(filterModule, "SpotInspectionType.Code", ComparisonOperator.IncludingText, code.Trim()));
			}
			if (!string.IsNullOrWhiteSpace(description))
			{
				where.Add(new IDOperativeByCommonID(filterModule, "SpotInspectionType.Description", ComparisonOperator.IncludingText, description.Trim()));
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

/*
 * Approval type lookup that can limit results to types that have not expired, and keeps the user's
 * choice of that filter in Preferences under EffectiveLookupPref. InitialLoad copies the saved
 * choice into the cbEffOnly checkbox, defaulting to checked. PerformSearch reads the checkbox
 * back, adds the expiry condition to the criteria when it is set, saves the choice again and then
 * runs the base search.
 */
namespace Welririx.WorkManagement
{
    using Core;
    using Core.Data;
    using Search;

    /// <summary>
    /// Summary description for ApprovalTypeLookupApplet.
    /// </summary>
    public class ApprovalTypeLookupApplet : SearchApplet
    {
        protected override string PageUrl
        {
            get { return PagePath + "/ApprovalType/ApprovalTypeLookup.ascx"; }
        }

        public override Result InitView()
        {
            return InitView(false, PageUrl);
        }

        protected override Result InitialLoad()
        {
            // Defaults to true, so the effective-only box starts checked when no preference has
            // been saved yet.
            bool effPref = true;
            if(this.Preferences["EffectiveLookupPref"] != null) {
                effPref = (bool)this.Preferences["EffectiveLookupPref"];
            }
            Welririx.UI.Web.Controls.CheckBox effCheck = (Welririx.UI.Web.Controls.CheckBox)
                this.FindControl("SearchCheck_cbEffOnly");
            if(effCheck != null) {
                effCheck.Checked = effPref;
            }
            return base.InitialLoad();
        }

        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result searchResult = Result.Success;
            bool eff = false;
            // A null value leaves the filter off here, unlike InitialLoad, where a missing
            // preference turns it on.
            object eeffVal = this.GetControlValueContaining("cbEffOnly");
            if(eeffVal != null) 
                eff = (bool)eeffVal;

            if (eff)
            {
                // The caller may pass no criteria; a fresh collection is created so the expiry
                // condition can still be added.
                if (wheres == null) wheres = new DBOperativeCollection();
                DBOperativeCollection embDates = new DBOperativeCollection();
                embDates.Add(new IDOperativeByCommonID("WorkManagement", "WOApprovalType.ExpireDate",
                    ComparisonOperator.IsNull, "null"));
                embDates.Add(new IDOperativeByCommonID("WorkManagement", "WOApprovalType.ExpireDate",
                    ComparisonOperator.MoreOrEqual, ServerApplication.GetDateToday()));
                // Both expiry tests go into one nested group, so a type passes when ExpireDate is
                // null or falls on or after today, e.g. one expiring today is kept and one that
                // expired yesterday is dropped.
                wheres.Add(new IDOpNestCollection(embDates, Concatinator.Or, Concatinator.And));
            }
            // Saved on every search, including when the box is cleared, so the next InitialLoad
            // restores the last state used.
            this.Preferences["EffectiveLookupPref"] = eff;
            searchResult = base.PerformSearch(wheres, substitute);

            return searchResult;
        }

    }
}

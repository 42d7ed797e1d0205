/*
 * Chooses which global work-order detail pages are offered when several work orders are edited at
 * once. The constructor records the distinct activity codes, asset types and unit types found
 * across the selected work orders. GetActivePages then loads only the global pages flagged as bulk
 * updatable, in display order. It keeps a page only when its activity, asset type and unit type
 * criteria each fit the whole selection and the base class reports the page effective. An empty
 * criterion on a page matches any selection, while a set criterion matches only when every
 * selected work order carries that same single value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.WorkManagement.Utilities.DetailPagesLoading
{
    class WorkOrderBulkUpdateDetailPages : UI.Web.DetailPages.DetailPageLoadBase
    {
        IWorkOrderCollection _selectedWorkOrders;
        
        HashSet<string> _ActivityTypes = new HashSet<string>();
        HashSet<int> _AssetTypes = new HashSet<int>();
        HashSet<string> _UnitTypes = new HashSet<string>();

        internal WorkOrderBulkUpdateDetailPages(VisualApplet applet, IWorkOrderCollection selectedWorkOrders)
            : base(applet)
        {
            _selectedWorkOrders = selectedWorkOrders;
            foreach (IWorkOrder wo in _selectedWorkOrders)
            {
                GetUniqueValues(_ActivityTypes, wo.Activity.ActivityCode);
                GetUniqueValues(_AssetTypes, wo.AssetType.AssetType);
                GetUniqueValues(_UnitTypes, wo.Asset.UnitType);
            }
        }

        /// <summary>
        /// Empty values are folded into default(T) before adding, so that all blank values share
        /// one set entry; for example, two work orders without a unit type add only one entry to
        /// _UnitTypes.
        /// </summary>
        private void GetUniqueValues<T>(HashSet<T> collection, T value)
        {
            if (NullDefault.IsNullDefault(value))
                value = default(T);
                    
            if (!collection.Contains(value))
                collection.Add(value);
        }

        /// <summary>
        /// Returns false because pages are chosen from the selection gathered in the constructor;
        /// GetActivePages never reads its parentComponent argument.
        /// </summary>
        protected override bool IsParentComponentUsed
        {
            get
            {
                return false;
            }
        }

        protected override Result GetActivePages<T>(IComponent parentComponent, out List<IComponent> activeDetailPages)
        {
            Result result = Result.Success;

            activeDetailPages = new List<IComponent>();

            // The only page result is work-order

            T globalDetails = ServerApplication.NewComponent<T>();
            globalDetails.SetOrderBy("DisplayOrder", System.Web.UI.WebControls.SortDirection.Ascending);

            DBOperativeCollection dbo = new DBOperativeCollection();

            // Only load the pages that are flagged as bulk updatable
            dbo.Add(new IDOperativeByCommonID("WorkManagement", "GlobalWODetailPage.IsBulkUpdatable", ComparisonOperator.Equal, "Y"));

            result = globalDetails.Load(dbo);

            if (result.IsSuccess)
            {
                foreach (IGlobalWODetailPage globalDetailPage in globalDetails)
                {
                    // A page that fails the selection match is skipped before IsEffective is
                    // called. result is overwritten for each visible page, so it ends up holding
                    // the outcome of the last IsEffective check.
                    if (IsVisible(globalDetailPage))
                    {
                        bool isEffective;
                        result = base.IsEffective(globalDetailPage, out isEffective);
                        if (isEffective)
                            activeDetailPages.Add(globalDetailPage);
                    }
                }
            }
            return result;
        }

        private bool IsVisible(IGlobalWODetailPage detailPage)
        {
            bool result = false;            
            result = (IsMatch(_ActivityTypes, detailPage.Activity.ActivityCode)
                      && IsMatch(_AssetTypes, detailPage.AssetType.AssetType == 1 ? 0 : detailPage.AssetType.AssetType) // 1 means "Any"
                      && IsMatch(_UnitTypes, detailPage.UnitType));

            return result;
        }

        /// <summary>
        /// Returns true when value is empty, and otherwise only when the set holds exactly that one
        /// value. For example, selection types {5} against page 5 gives true, but {5, 7} against
        /// page 5 gives false, because the page would not fit every work order.
        /// </summary>
        private bool IsMatch<T>(HashSet<T> collection, T value)
        {
            bool isMatch = true;
            if (!NullDefault.IsNullDefault(value))
            {
                isMatch = false;
                T firstCollection = collection.FirstOrDefault();
                // The Count check comes first, so an empty set, whose FirstOrDefault is
                // default(T), never matches a non-empty value.
                if (collection.Count == 1 && EqualityComparer<T>.Default.Equals(firstCollection, value))
                {
                    isMatch = true;
                }
            }
            return isMatch;
        }
    }
}

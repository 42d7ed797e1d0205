/*
 * Builds the ordered list of detail pages for a single work order, with activity-specific pages
 * first and global pages after them. Activity pages are queried only when the work order's
 * activity has detail types. They are kept when their add-on condition formula evaluates as
 * visible and the base class reports them effective. Global pages pass through the same two
 * checks, but use their display formula. Pages flagged as bulk updatable are never added here,
 * because their formula is skipped and isVisible stays false.
 */
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.WorkManagement.Utilities.DetailPagesLoading
{
    class WorkOrderDetailPages : UI.Web.DetailPages.DetailPageLoadBase
    {
        internal WorkOrderDetailPages(VisualApplet applet) :
            base(applet)
        {
           
        }

        /// <summary>
        /// parentComponent must be an IWorkOrder, since both helpers read its Activity. The global
        /// pages are added only if loading the activity pages succeeded.
        /// </summary>
        protected override Result GetActivePages<T>(IComponent parentComponent, out List<IComponent> activeDetailPages)
        {
            activeDetailPages = new List<IComponent>();
            Result result = AddActivityDetailPages(parentComponent as IWorkOrder, activeDetailPages);
            if (result.IsSuccess)
                result = AddGlobalDetailPages(parentComponent as IWorkOrder, activeDetailPages);
            
            return result;
        }

        private Result AddActivityDetailPages(IWorkOrder workOrder, List<IComponent> activeDetailPages)
        {
            Result result = Result.Success;

            // Skips the query entirely when the activity has no detail types, returning success
            // with nothing added.
            if (workOrder.Activity.ACDetailTypes.Count > 0)
            {
                IActivityDetailTypeCollection activityDetailPages = ServerApplication.NewComponent<IActivityDetailTypeCollection>();
                // The collection is limited to the work order's activity definition key and sorted
                // by DisplayOrder, so pages are appended in that order.
                activityDetailPages.Activity = workOrder.Activity.ActivityDefinitionKey;
                activityDetailPages.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

                result = activityDetailPages.Load();
                if (result.IsSuccess)
                {
                    foreach (IActivityDetailType activityDetailPage in activityDetailPages)
                    {
                        bool isVisible = false;

                        // Evalute the Add On Condition Formula
                        result = IsFormulaVisible(workOrder, activityDetailPage, "AddOnConditionFormula", out isVisible);
                        // result is reassigned for every page, so a formula failure only skips
                        // that page and the loop goes on. The method returns whatever the last
                        // evaluation produced.
                        if (isVisible && result.IsSuccess)
                        {
                            bool isEffective;
                            result = base.IsEffective(activityDetailPage, out isEffective);
                            if (result.IsSuccess)
                            {
                                if (isEffective)
                                    activeDetailPages.Add(activityDetailPage);
                            }
                        }
                    }
                }
            }
            return result;
        }

        private Result AddGlobalDetailPages(IWorkOrder workOrder, List<IComponent> activeDetailPages)
        {
            Result result = Result.Success;

            IGlobalWODetailPageCollection globalDetailPages = ServerApplication.NewComponent<IGlobalWODetailPageCollection>();
            globalDetailPages.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

            result = globalDetailPages.Load();
            if (result.IsSuccess)
            {
                foreach (IGlobalWODetailPage globalDetailPage in globalDetailPages)
                {
                    bool isVisible = false;

                    // Evalute the Display Formula (unless the detail page is flagged for bulk update only)
                    if (!globalDetailPage.IsBulkUpdatable)
                        result = IsFormulaVisible(workOrder, globalDetailPage, "DisplayFormula", out isVisible);

                    // isVisible starts false and is set only by IsFormulaVisible, so a
                    // bulk-updatable page never reaches the IsEffective check.
                    if (isVisible && result.IsSuccess)
                    {
                        bool isEffective;
                        result = base.IsEffective(globalDetailPage, out isEffective);
                        if (result.IsSuccess)
                        {
                            if (isEffective)
                                activeDetailPages.Add(globalDetailPage);
                        }
                    }
                }
            }
            return result;
        }
    }
}

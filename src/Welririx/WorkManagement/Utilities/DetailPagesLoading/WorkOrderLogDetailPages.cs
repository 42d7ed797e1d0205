/*
 * Adds a log-type rule on top of the base visibility check for detail pages attached to a
 * work-order log.
 */
using System;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.WorkManagement.Utilities.DetailPagesLoading
{
    class WorkOrderLogDetailPages : UI.Web.DetailPages.DetailPageLoadBase
    {
        internal WorkOrderLogDetailPages(VisualApplet applet) :
            base(applet)
        {
           
        }

        /// <summary>
        /// A page the base check hid stays hidden. A visible page stays visible when its trimmed
        /// log type code is empty, and otherwise only when that code equals the log's trimmed code.
        /// For example, page "INSP" shows for log type "INSP " but not for "REPR".
        /// </summary>
        protected override bool AfterValidateVisiblity(IComponent parentComponent, IComponent detailPage, bool currentVisibility)
        {
            bool result = currentVisibility;

            IWorkOrderLog workOrderLog = parentComponent as IWorkOrderLog;
            IGlobalWOLogDetailPage globalWorkOrderLog = detailPage as IGlobalWOLogDetailPage;

            if (currentVisibility)
            {
                string detailLogType = globalWorkOrderLog.LogType.Code.Trim();
                string workOrderLogType = workOrderLog.LogType.Code.Trim();
                if (!string.IsNullOrEmpty(detailLogType))
                {
                    result = workOrderLogType == detailLogType;
                }
            }
            return result;
        }
    }
}

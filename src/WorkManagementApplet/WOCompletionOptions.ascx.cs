/*
 * Code-behind for a user control that only declares the fields bound to its markup. These include
 * edit boxes for the activity, initiation, scheduling and due dates, people, project, source,
 * maintenance type, problem, priority, request, authorization, assignment, responsibility and
 * plan. Further boxes cover start and completion, completer, hours, down time, result, condition
 * and quantity. There are also two group boxes, and a label with a container for a source budget
 * number.
 */
using System;

namespace WorkManagementApplet {
    public class WOCompletionOptions : System.Web.UI.UserControl {
        protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
        protected Welririx.UI.Web.Controls.EditBox ebActivityDescription;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebInitiatedDateTime;
        protected Welririx.UI.Web.Controls.EditBox ebScheduleStart;
        protected Welririx.UI.Web.Controls.EditBox ebDue;
        protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
        protected Welririx.UI.Web.Controls.EditBox ebProject;
        protected Welririx.UI.Web.Controls.Label lblBudgetNum;
        protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
        protected Welririx.UI.Web.Controls.EditBox ebSource;
        protected Welririx.UI.Web.Controls.EditBox ebMaintType;
        protected Welririx.UI.Web.Controls.EditBox ebProblem;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
        protected Welririx.UI.Web.Controls.EditBox ebAuthorization;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
        protected Welririx.UI.Web.Controls.EditBox ebPlanID;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebStartDate;
        protected Welririx.UI.Web.Controls.EditBox ebCompletedDateTime;
        protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
        protected Welririx.UI.Web.Controls.EditBox ebHours;
        protected Welririx.UI.Web.Controls.EditBox ebDownTime;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebCondition;
        protected Welririx.UI.Web.Controls.EditBox ebQuantity;
        protected Welririx.UI.Web.Controls.EditBox EditBox1;

        /// <summary>
        /// Empty handler; nothing in this class reads or writes the declared fields.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
        }
    }
}

/*
 * Asks the user to confirm deleting a task definition in a modal popup, then hands the task
 * definition back to the caller with the user's choice. InitView(key) stores the key under the
 * component ID "TaskDefinition" and opens the popup page, whose PageUrl is the same page.
 * InitialLoad reads that stored component to build the confirmation text. onClickOK and
 * onClickCancel read it again and close the modal view with it, so it must have been stored before
 * either button is handled.
 */
using System;
using Welririx.Core ;
using Welririx.Core.Applet;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business ;
using Welririx.Core.Validation;
using Welririx.Core.AccessControl ;
using Welririx.Core.EventLog ;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for MilestoneTaskConfirmApplet.
	/// </summary>
	public class MilestoneTaskConfirmApplet : ChildVisualApplet
	{
		
		#region Protected Members



		#endregion


		#region Public Methods

		/// <summary>
		/// Inits the view.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Welririx.Core.Result</returns>
        public override Result InitView(object key)
        {
            ITaskDefinition oTaskDefinition = NewComponent("Welririx.WorkManagement.TaskDefinition") as ITaskDefinition;
            // The created component is replaced by the key; a key that is not an ITaskDefinition
            // yields null here, and that is what gets stored.
            oTaskDefinition = key as ITaskDefinition;
            base.CompList.Add(oTaskDefinition, "TaskDefinition");
            // The popup size is 380 by 216, and the page path must match PageUrl below.
            Result oResult = OpenModalWindow(PagePath + "/MilestoneTaskPopupConfirm.aspx", 380, 216, "Confirm Activity Task Deletion");
            return oResult;
        }

        /// <summary>
        /// Opens the same popup without storing a task definition, so InitialLoad and the button
        /// handlers use whatever is already stored under "TaskDefinition".
        /// </summary>
        public override Result InitView()
        {
            Result oResult = OpenModalWindow(PagePath + "/MilestoneTaskPopupConfirm.aspx", 380, 216, "Confirm Activity Task Deletion");
            return oResult;
        }
		#endregion

		#region Protected Methods


		/// <summary>
		/// Gets the name of the aspx page.
		/// </summary>
		/// <value>The name of the aspx page.</value>
		override protected string PageUrl
		{
			get
			{
				return PagePath + "/MilestoneTaskPopupConfirm.aspx";
			}
		}		

		/// <summary>
		/// Initialized the members that need to be at the start of the applet lifetime.
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;
			Label lblDeleteMessage = (Label)FindControl("lblDeleteMessage");
			// This ID string must match the control's ID in the page markup character for
			// character, or FindControl finds nothing.
			SubProcessBox ConfirmDelete = (SubProcessBox)FindControl("ConfrimDeleteSubProcessBox");

            ITaskDefinition oTaskDefinition = (ITaskDefinition)CompList.GetByID("TaskDefinition");
			// With no stored task definition, the sub-process box keeps the text it already has.
			if (oTaskDefinition != null)
			{
                string sTask = oTaskDefinition.TaskCode;

				// The English text is only a default passed by ref; a localized "ConfirmDelete"
				// string may replace it, and any {0} in that string becomes the task code.
				string sLocalValue = "Delete Milestone Tasks and Activity Tasks";
				LoadLocalString(ref sLocalValue,"ConfirmDelete");
				sLocalValue = String.Format(sLocalValue,sTask);
				ConfirmDelete.Inner = sLocalValue;
			}

			return base.InitialLoad();
		}

		
		/// <summary>
		/// Cleans up state properties that are no longer needed.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}

		#endregion

		#region Public Methods
		public Result onClickOK ()
		{
            ITaskDefinition oTaskDefinition = (ITaskDefinition)CompList.GetByID("TaskDefinition");
			// The last argument is true for OK and false in onClickCancel, which is how the caller
			// tells confirmation from cancellation.
			return CloseModalView(true,oTaskDefinition ,true );
		}

        public Result onClickCancel()
        {
            ITaskDefinition oTaskDefinition = (ITaskDefinition)CompList.GetByID("TaskDefinition");
            return CloseModalView(true, oTaskDefinition, false);
        }	
		#endregion
	}
}

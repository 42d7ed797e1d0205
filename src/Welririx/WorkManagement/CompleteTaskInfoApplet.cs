namespace Welririx.WorkManagement
{
	using System.Collections;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
			
	/// <summary>
	/// Modal applet that marks every estimated task whose key was passed to InitView as complete,
	/// all inside one transaction.
	/// </summary>
	public class CompleteTaskInfoApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string bo_TASK = "EstimatedTask";

		protected override string PageUrl
		{
			get { return this.PagePath + "/CompleteTaskInfo.aspx"; }
		}

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			res = base.SetDefaultValues();
			if (res.IsSuccess)
			{
				res = this.CompList.Clear();
				if (res.IsSuccess)
				{
					// This task object is never saved; it only holds the completed-by, date and
					// comments entered on the page, which OnSave copies to each real task.
					IEstimatedTask myTask = (IEstimatedTask)this.NewComponent("Welririx.WorkManagement.EstimatedTask");
					this.CompList.Add(myTask, CompleteTaskInfoApplet.bo_TASK);
				}
			}
			return res;
		}

		public override Result InitView(object obj)
		{
			Result res = Result.Success;

			// Get EstimatedTaskKey parameter and save to state
			ArrayList myKeys = (ArrayList)obj;
			// The keys are kept in state because OnSave runs on a later request; the cast assumes
			// the caller passed an ArrayList of ints.
			SaveStateValue("ESTTASKKEYS", myKeys);
			string title = "CompleteTasksTitle";
			this.LoadLocalString(ref title, title);
			res = this.OpenModalWindow(this.PageUrl, 600, 436, title);
			return res;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			this.ClearStateValue("ESTTASKKEYS");
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			IEstimatedTask myTask = (IEstimatedTask)this.CompList.GetByID(CompleteTaskInfoApplet.bo_TASK);

			if (myTask != null)
			{
				// Set Employee and Date values
				myTask.CompletedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
				// Defaults the form to the current user and the server date, not the client clock.
				myTask.CompletedDate = ServerApplication.GetDateNow();
				res = myTask.Load();
			}
			return res;
		}

		public Result OnSave()
		{
			Result res = Result.Success;
			if (this.ValidatePageControls())
			{
				ArrayList myKeys = (ArrayList)this.GetStateValue("ESTTASKKEYS");

	    		//get Estimated Task BO
				IEstimatedTask myTask = (IEstimatedTask)this.CompList.GetByID(CompleteTaskInfoApplet.bo_TASK);

				//start transaction. If transaction is in process it will just use the same instance.
				CurrentUser.BeginTransaction();

				//Loop thru each EstTaskKey and update record. Exit loop if fails.
				foreach (int key in myKeys)
				{
					//Get EstimatedTask BO
					IEstimatedTask myEstTask = (IEstimatedTask)this.NewComponent("Welririx.WorkManagement.EstimatedTask");

					//load
					myEstTask.EstimatedTaskKey = key;
					// A key with no row gives IsNoDataFound rather than a failure, so missing
					// tasks are skipped without ending the loop.
					res = myEstTask.LoadByKey();
					if (!res.IsSuccess)
						break;

					//if load is success, then update
					if (res.IsSuccess && !res.IsNoDataFound && myEstTask.CompletedDate == NullDefault.DateTimeDefault)
					{
						//set completed activity properties
						myEstTask.CompletedDate = myTask.CompletedDate;
						// Tasks that already have a completed date are left as they are, so
						// running this twice on the same keys does not overwrite the first
						// completion.
						myEstTask.CompletedBy = myTask.CompletedBy;
						myEstTask.CompletedComments = myTask.CompletedComments;

						//update. exit loop if false
						res = myEstTask.Update();
						// The first failed update stops the loop so res still carries the failure
						// and the whole batch is rolled back below.
						if (!res.IsSuccess)
							break;
					}
				}

				//check for success, then commit or rollback transaction
				if (res.IsSuccess)
				{
					this.CurrentUser.CommitTransaction();
				}
				else
				{
					// Rolling back on any failure means either every eligible task is completed or
					// none is.
					this.CurrentUser.RollBackTransaction();
				}

				//if all is successful, close window
				if (res.IsSuccess)
				{
					// The window stays open on failure so the user can see the error and retry.
					this.OnClose();
				}
			}
			return res;
		}

		public Result OnClose()
		{
			Result res = Result.Success;
			res = this.CloseModalView(false);
			return res;
		}
	}
}

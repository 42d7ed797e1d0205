using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{

	/// <summary>
	/// The Applet for the WorkOrderStatus Popup
	/// </summary>
	public class WorkOrderStatusApplet: Welririx.UI.Web.ChildVisualApplet
	{		
        #region Overridden Methods
        /// <summary>
        /// get the url for the WorkOrderStatus popup teplate
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // Modal page that lists the statuses, opened by InitView.
                return PagePath + "/WorkOrderStatusPopup.aspx";
            }
        }

		/// <summary>
		/// Used to add components to the name-space for the Applet
		/// </summary>
		/// <returns>A Welririx.Core.Result object</returns>
		protected override Result  SetDefaultValues()
		{
			// Both components are registered under ids that the other methods look up with
			// GetByID. The ids must stay "WorkOrderStatuses" and "WorkOrderStatus".
			Result ret = base.SetDefaultValues();
			
			if (ret.IsSuccess  )
			{
				IWorkOrderStatusCollection WorkOrderStatusCollection = (IWorkOrderStatusCollection)NewComponent("Welririx.WorkManagement.WorkOrderStatusCollection");
				CompList.Add(WorkOrderStatusCollection, "WorkOrderStatuses");
				
				IWorkOrderStatus WorkOrderStatus = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");
				CompList.Add(WorkOrderStatus, "WorkOrderStatus");
			}
			
			return ret;
		}

		/// <summary>
		/// Make the initial load of data for the Applet and the opening of the initial Template object
		/// </summary>
		/// <returns>A Welririx.Core.Result object</returns>
		public override Result  InitView()
		{
			// Load the main collection
			IWorkOrderStatusCollection WorkOrderStatusCollection = (IWorkOrderStatusCollection)CompList.GetByID("WorkOrderStatuses");
			if (WorkOrderStatusCollection!=null)
				WorkOrderStatusCollection.Load();
			
			// The title is localized from the "StatusTitle" key, and the same key is used by the
			// settings window.
			string lbl_StatusTitle = "StatusTitle";LoadLocalString(ref lbl_StatusTitle, lbl_StatusTitle);
            
            // Open the template
			return OpenModalWindow(PageUrl, 386, 386, lbl_StatusTitle);
		}

		#endregion


		#region User Public Methods

		/// <summary>
		/// Invoked when the user selects a Status record to pass back on save
		/// </summary>
		/// <returns>A Welririx.Core.Result object</returns>
		public Result SelectRecord()
		{
            // Always returns Success. A missing or too-low selection just leaves the window open.
            Result ret = Result.Success;
			
			// if valid grid selection is found, close the modal view
			GridState gridState = (GridState)GetControlValue("gWorkOrderStatus");

			if (gridState!=null)
			{
				// Only keys above 1 are passed back to the caller through CloseModalView.
				int selectedKey = Converter.CastToInt(gridState.SelectedKey);
				if (selectedKey > 1)
				{
					CloseModalView(selectedKey);
				}
			}

			return ret;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Invoked when the AddNewStatus icon is clicked
		/// </summary>
		/// <returns>A Welririx.Core.Result object</returns>
		public Result OnAddNewStatus()
		{
			Result ret = Result.Success;
			
			// The shared component is cleared so the settings page opens blank.
			// SaveWorkOrderStatus then sees a key of 1 or below and takes the add path.
			IWorkOrderStatus WorkOrderStatus = (IWorkOrderStatus)CompList.GetByID("WorkOrderStatus");
			if (WorkOrderStatus!=null)
			{
				WorkOrderStatus.Clear();
				
				string lbl_StatusTitle = "StatusTitle";LoadLocalString(ref lbl_StatusTitle, lbl_StatusTitle);

                // The settings page binds to the same "WorkOrderStatus" component, so what the
                // user enters there is what SaveWorkOrderStatus saves.
                OpenModalWindow(PagePath + "/WorkOrderStatusSettings.aspx", 400, 336, lbl_StatusTitle);
			}

			return ret;
		}
		
		/// <summary>
		/// Invokes when the update icon is clicked on the grid.
		/// </summary>
        /// <param name="StatusKey">Primary Key of the WorkOrderStatus record</param>
		/// <returns>A Welririx.Core.Result object</returns>
		public Result OnUpdateStatus(int StatusKey)
		{
			Result ret = Result.Success;
			
			// The component that is getting updated
			IWorkOrderStatus WorkOrderStatus = (IWorkOrderStatus)CompList.GetByID("WorkOrderStatus");
			if (WorkOrderStatus!=null)
			{
				// Clear the data of the component
				WorkOrderStatus.Clear();
				
                // Set the proper values for the component to use to load it's data
                WorkOrderStatus.WorkOrderStatusKey = StatusKey;

                // Load the component's data
				WorkOrderStatus.LoadByKey();
				
				string lbl_StatusTitle = "StatusTitle";LoadLocalString(ref lbl_StatusTitle, lbl_StatusTitle);

				// Open the template
                OpenModalWindow(PagePath + "/WorkOrderStatusSettings.aspx", 400, 336, lbl_StatusTitle);
			}
			
			return ret;
		}

		/// <summary>
		/// Invokes when the Save button is pressed on the 'WorkOrderStatusSettings' Template
		/// </summary>
		/// <returns>A Welririx.Core.Result object</returns>
		public Result SaveWorkOrderStatus()
		{
			// Names must be unique. A matching record by name blocks an add, and it blocks an
			// update unless it is the record being edited.
			Result ret = Result.Success; 
			bool isUnique = true; // to check for non-unique records
			IWorkOrderStatus WorkOrderStatus = (IWorkOrderStatus)CompList.GetByID("WorkOrderStatus");

			if (WorkOrderStatus!=null)
			{
				// The key decides the path, so a loaded record (key above 1) is updated and a
				// cleared one is added.
				if (WorkOrderStatus.WorkOrderStatusKey > 1)	// if its an update
				{
					// we still need to check for non-unique records during updates
					IWorkOrderStatus WorkOrderStatusTemp = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");
					if (WorkOrderStatusTemp!=null)
					{
						// load record by ID to check if there are any non-unique cases
						WorkOrderStatusTemp.Name = WorkOrderStatus.Name;
						// ret is overwritten by the lookup, so a NoDataFound result from here is
						// what gets returned when the save itself is skipped.
						ret = WorkOrderStatusTemp.LoadByID();
					
						// if record exists and its not the one we're updating, it means its duplicate
						if (!ret.IsNoDataFound && WorkOrderStatusTemp.WorkOrderStatusKey!=WorkOrderStatus.WorkOrderStatusKey)
						{
							string errmsg_Duplicate = "DuplicateStatus";LoadLocalString(ref errmsg_Duplicate, errmsg_Duplicate);
							SetValidationMessage("ebWorkOrderStatus", errmsg_Duplicate);
							isUnique = false;
						}
					}
					// When a duplicate is found, nothing is saved and the window stays open
					// showing the validation message.
					if (isUnique)
						ret = WorkOrderStatus.UpdateWorkOrderStatus();
				}
				else
				{	// try to load the component, if it doesn't exist its valid, if it does exist then its not unique
					IWorkOrderStatus WorkOrderStatusTemp = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");
					if (WorkOrderStatusTemp!=null)
					{
						// load record by ID to check if there are any non-unique cases
						WorkOrderStatusTemp.Name = WorkOrderStatus.Name;
						ret = WorkOrderStatusTemp.LoadByID(); 
					
						// if a record is going to be loaded, that record would be non-unique
						if (!ret.IsNoDataFound)
						{
							string errmsg_Duplicate = "DuplicateStatus";LoadLocalString(ref errmsg_Duplicate, errmsg_Duplicate);
							SetValidationMessage("ebWorkOrderStatus", errmsg_Duplicate);
							isUnique = false;
						}
					}
					if (isUnique)
						ret = WorkOrderStatus.AddWorkOrderStatus();
				}
				
				// if its unique and there were no errors, close the modal view
				if (isUnique && ret.IsSuccess)
				{
					// The string names the method run on return, which reloads the grid.
					CloseModalView("ReloadStatusGrid");
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Re-load and return to the Status grid
		/// </summary>
		/// <returns>Welririx.Core.Result</returns>
		public Result ReloadStatusGrid(params object[] keys)
		{
			Result ret = Result.Success;

			// Load the main collection
			IWorkOrderStatusCollection WorkOrderStatusCollection = (IWorkOrderStatusCollection)CompList.GetByID("WorkOrderStatuses");

			if (WorkOrderStatusCollection != null)
			{
				// Load the collection
				WorkOrderStatusCollection.Load();
				// Grid states are refreshed after the load so the grid shows the reloaded rows.
				UpdateGridStates();
			}
 
			return ret;
		}
		#endregion
	}
}

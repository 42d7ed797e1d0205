namespace Welririx.WorkManagement
{
    using System;
    using Welririx.Core;
    using Welririx.UI.Web.Controls;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using System.Data;

    /// <summary>
    /// Contains the code for the Summary modal popup associated with distribution
    /// </summary>
    public class DistributionSummaryApplet : ChildVisualApplet
    {
        // Save grid data to be loading the Datatable from the Collection passed from the GroupProjectDistribution Applet
        private const string SVSaveGridData = "SVSaveGridData";

        /// <summary>
        /// Gets the page URL (relative to the local path)
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/GroupProject/DistributionSummary.aspx"; }
        }



        /// <summary>
        /// Flag keys. Each stores an int, and only the value 1 counts as true. m_SVIsSameType holds
        /// the same-unit-of-measure check.
        /// </summary>
        private string m_SVIsSameAssetType = "SVIsSameAssetType";
        private string m_SVIsSameType = "SVIsSameType";
        private string m_SVHasALength = "SVHasALength";

        /// <summary>
        /// Initializes the applet 
        /// </summary>
        public DistributionSummaryApplet()
        {
        }

        /// <summary>
        /// Removes all state information associated with this applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            this.ClearStateValue(SVSaveGridData);
            // Remove The session value
            this.ClearStateValue(m_SVIsSameAssetType);
            this.ClearStateValue(m_SVIsSameType);
            this.ClearStateValue(m_SVHasALength);

            base.CleanUpStateSettings();
        }


        /// <summary>
        /// Called by the applet that invokes the wizard
        /// </summary>
        public Result InitView(DataTable ds, int b_SameType, int b_SameUOM, int b_HasMeasurement)
        {
            // Save the checks as session state
            this.SaveStateValue(m_SVIsSameAssetType, b_SameType);
            // b_SameUOM is stored under the m_SVIsSameType key, and LoadGridData reads it back as
            // IsSameType.
            this.SaveStateValue(m_SVIsSameType, b_SameUOM);
            this.SaveStateValue(m_SVHasALength, b_HasMeasurement);

            Result result = Result.Success;
            // Check to see if the DataTable is null
            if (ds != null)
            {// Save the Session Data
                // A null table is not stored. InitialLoad then finds nothing and skips loading the
                // grid.
                this.SaveStateValue(SVSaveGridData, ds);
            }

            // With a null table no window opens, yet the call still returns Success.
            if (result.IsSuccess && ds != null)
            {
                // Open the Modal View and Display the Group Project WO Summary Screen
                result += OpenModalWindow(this.PageUrl, 600, 436, "Group Project Cost Distribution Summary");
            }

            return result;
        }

        /// <summary>
        /// Sets default values for the applet
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            
            result += base.SetDefaultValues();

            return result;
        }

        /// <summary>
        /// Called when the page loads for the first time
        /// </summary>
        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            // Get The Session Object State to get the Datatable

            DataTable ds = this.GetStateValue(SVSaveGridData) as DataTable;
            // Check if the DataTable Object is valid 
            if (ds != null)
            {
                // Load the DataTable to the Grid
                r += LoadGridData(ds);
                // The grid and label are filled before base.InitialLoad, and the title is set only
                // if every step before it succeeded.
                if (r.IsSuccess)
                {
                    r += base.InitialLoad();
                    if (r.IsSuccess)
                    {
                        // Set the view title for the Pop Modal
                        r += base.SetViewTabTitle("Group Project Cost Distribution Summary");
                    }
                }
            }

            return r;
        }


        /// <summary>
        /// Load the Grid Data from the Session Datatable
        /// </summary>
        public Result LoadGridData(DataTable ds)
        {
            Result result = Result.Success;

            // Get the Grid Control
            Grid grid = base.FindControl("grdDistSummary") as Grid;
            Label lblDescription = base.FindControl("lblDescription") as Label;
            string fail = NullDefault.StringDefault;
            Button btnOK = base.FindControl("btnSave") as Button;
            // Get The State Values
            int IsSameAssetType = (int)this.GetStateValue(m_SVIsSameAssetType);
            int IsSameType = (int)this.GetStateValue(m_SVIsSameType);
            int HasALength = (int)this.GetStateValue(m_SVHasALength);

            // All three checks must equal 1 for OK to stay enabled. Any other value counts as a
            // failed check.
            if (IsSameAssetType.Equals(1) && IsSameType.Equals(1) && HasALength.Equals(1))
            {
                lblDescription.Text = "Review the Cost Distribution Summary and select 'OK' to Distribute or 'CANCEL' to Cancel.";
            }
            else
            {
                // When any check fails, OK is disabled and the failures are appended in order.
                // With different asset types and units the label reads "The Work Orders Selected
                // Do Not Have:The Same Asset Type. The Same Unit of Measure."
                btnOK.Enabled = false;
                fail = "The Work Orders Selected Do Not Have:";
                if (!IsSameAssetType.Equals(1))
                {
                    fail = fail + "The Same Asset Type.";
                }
                if (!IsSameType.Equals(1))
                {
                    fail = fail + " The Same Unit of Measure.";
                }
                if (!HasALength.Equals(1))
                {
                    fail = fail + " An Asset Area or Length to Calculate.";
                }
                lblDescription.Text = fail;
            }
            // Check if the DataTable is Null or empty
            if (grid != null && ds.Rows.Count > 0)
            {// Add the DataTable to the Grid
                grid.AddData(ds);
            }

            return result;

        }


        /// <summary>
        /// Called when the Commit button is clicked
        /// </summary>
        public Result OnClickSaveRule()
        {
            Result result = Result.Success;

            // The caller tells the outcome apart by "COMMIT" or "CANCEL". The close result is not
            // checked, so this method always returns Success.
            this.CloseModalView(true, "COMMIT");

            return result;
        }

        /// <summary>
        /// Called when the cancel button is clicked
        /// </summary>
        public Result OnClickCancelRule()
        {
            Result result = Result.Success;

            this.CloseModalView(true, "CANCEL");

            return result;
        }



    }
}

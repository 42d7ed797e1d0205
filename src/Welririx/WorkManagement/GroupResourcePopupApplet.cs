/*
 * Backs a popup that shows the planned resources of one plan group for a single category and type,
 * month by month. InitView records the selection and opens the popup page. The selection is
 * carried to later requests through the state save, retrieve and clear overrides, all of which use
 * the same four keys. On load, planned rows are read from the planning tables and grouped by date,
 * then placed in a read-only grid, while their summed totals fill the edit boxes.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Server;

using Welririx.Core.ClientUtilities;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Popup applet whose page path is fixed relative to the base page path.
    /// </summary>
    public class GroupResourcePopupApplet: ChildVisualApplet
    {

        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/ResourcePlanner/UpdateResourcePopup.aspx";
            }
        }

        /// <summary>
        /// Restores the selection saved by SaveStateSettings; the key strings here must match those
        /// used when saving and clearing.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result rslt = base.RetrieveStateSettings();

            this.m_PlanGroupKey = (int)GetStateValue("m_PlanGroupKey");
            this.m_sUOW = (string)GetStateValue("m_sUOW");
            this.m_sCategory = (string)GetStateValue("m_sCategory");
            this.m_sType = (string)GetStateValue("m_sType");

            return rslt;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings (final);

            SaveStateValue("m_sUOW", this.m_sUOW);
            SaveStateValue("m_PlanGroupKey", this.m_PlanGroupKey);
            SaveStateValue("m_sCategory", this.m_sCategory);
            SaveStateValue("m_sType", this.m_sType);
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue("m_sUOW");
            ClearStateValue("m_PlanGroupKey");
            ClearStateValue("m_sCategory");
            ClearStateValue("m_sType");
        }

        /// <summary>
        /// The component list is cleared only when the base defaults succeed, and that outcome is
        /// folded into the returned result.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result rslt = Result.Success;
            rslt = base.SetDefaultValues();
            
            if (rslt.IsSuccess)
            {
                rslt += this.CompList.Clear();
            }

            return rslt;
        }

        /// <summary>
        /// Each argument replaces its field only when it has the expected runtime type; otherwise
        /// the field keeps its earlier value. The popup then opens at PageUrl with a fixed size of
        /// 675 by 461.
        /// </summary>
        public Result InitView(Object sCategory, Object sType, Object groupPlanKey, Object sUOW)
        {
            const int width = 675;
            const int height = 461;
            Result rslt = Result.Success;

            if (groupPlanKey is int)
            {
                m_PlanGroupKey = Converter.CastToInt(groupPlanKey);
            }

            if (sUOW is string)
            {
                m_sUOW = sUOW.ToString();
            }

            if (sCategory is string)
            {
                m_sCategory = sCategory.ToString();
            }

            if (sType is string)
            {
                m_sType = sType.ToString();
            }

            rslt += this.OpenWindow(PageUrl, width, height);

            return rslt;
        }

        /// <summary>
        /// Builds the grid table and the running totals from the grouped planned data. For example,
        /// two date rows with available 3 and 5 and need 2 and 4 give totals of 8 and 6.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result rslt = Result.Success;
            DataTable dt;

            rslt += GetMonthlyPlannedData(out dt);
            DataTable resourceData = new DataTable();
            resourceData.Columns.Add("gcDate", typeof(DateTime));
            resourceData.Columns.Add("gcAvailable", typeof(double));
            resourceData.Columns.Add("gcNeed", typeof(double));
            resourceData.Columns.Add("gcUOW", typeof(string));
            resourceData.Columns.Add("gcPlanResourceKey", typeof(string));

            rslt += GetMonthlyPlannedData(out dt);

            double available;
            double need;
            double totalAvailable = 0;
            double totalNeed = 0;

            // When the query fails or finds nothing, dt is an empty table, so the grid gets no
            // rows and both totals stay 0.
            foreach (DataRow row in dt.Rows)
            {
                available = Converter.CastToDouble(row[1]);
                need = Converter.CastToDouble(row[2]);

                totalAvailable += available;
                totalNeed += need;

                // The first column is parsed through its string form, and every row is tagged with
                // the popup's unit of work.
                resourceData.Rows.Add(new Object[] { DateTime.Parse(row[0].ToString()),
                                                    available,
                                                    need,
                                                    m_sUOW });
            }

            Grid grdPlannedResourceGrid = (Grid)this.FindControl("gdPlanResources");
            if (grdPlannedResourceGrid != null)
            {
                // The grid is read-only, so the values can only be viewed.
                grdPlannedResourceGrid.CanEdit = false;
                rslt += grdPlannedResourceGrid.AddData(resourceData, false);
            }


            rslt += InitializeEditBoxInfo(totalAvailable, totalNeed);

            rslt += base.InitialLoad();

            return rslt;
        }

        /// <summary>
        /// Produces one row per PLANRSCDATE, holding the summed Available and Need across the
        /// group's plans that match the category, reduced to a single character, and the type. On
        /// failure or no data, dt is a new empty table instead of null.
        /// </summary>
        public Result GetMonthlyPlannedData(out DataTable dt)
        {
            Result rslt = Result.Success;
            DataSet ds;

            string sql = "SELECT PR.PLANRSCDATE, SUM( PR.Available ), SUM( PR.Need ) ";
            sql += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANRESOURCETYPE PRT, PLANNING.PLANRESOURCE PR ";
            sql += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
            sql += " AND PGP.PlanKey = PRT.PlanKey ";
            sql += " AND PRT.PlanResrcTypeKey = PR.PlanResrcTypeKey ";
            sql += " AND PRT.Category = '" + EscapeSqlLiteral(ResourcePlannerUtils.SingleCharResourceCategory(m_sCategory)) + "' ";
            sql += " AND PRT.Type = '" + EscapeSqlLiteral(m_sType) + "' ";

            sql += " GROUP BY PR.PLANRSCDATE ";
            
            rslt += DataServices.ExecSQL(this.CurrentUser.GetProvider(), sql, null, out ds);

            if (rslt.IsSuccess && !rslt.IsNoDataFound)
            {
                dt = ds.Tables[0];
            }
            else
            {
                dt = new DataTable();
            }
            
            return(rslt);
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its SQL literal; for example, O'Neil
        /// becomes O''Neil. Null passes through unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Each edit box is optional and skipped when not found. The available box is disabled but
        /// the need box is not. The method always reports success.
        /// </summary>
        public Result InitializeEditBoxInfo(double available, double need)
        {
            EditBox ebToShow = (EditBox)this.FindControl("ebCategory");
            if (ebToShow != null)
            {
                ebToShow.Text = m_sCategory;            
            }

            ebToShow = (EditBox)this.FindControl("ebType");
            if (ebToShow != null)
            {
                ebToShow.Text = m_sType;
            }
            
            ebToShow = (EditBox)this.FindControl("ebAvailable");
            if (ebToShow != null)
            {
                ebToShow.Text = available.ToString();
                ebToShow.Enabled = false;
            }

            ebToShow = (EditBox)this.FindControl("ebNeed");
            if (ebToShow != null)
            {
                ebToShow.Text = need.ToString();
            }

            return Result.Success;
        }

        /// <summary>
        /// These fields default to empty strings and a key of 0 until InitView or a state restore
        /// sets them.
        /// </summary>
        private string m_sUOW = "";
        private string m_sCategory = "";
        private string m_sType = "";
        private int m_PlanGroupKey;

    }
}

/*
 * Shows a modal list of activity detail types and returns the chosen one to the applet that opened
 * it. SetDefaultValues registers an ActivityDetailType component under m_DETAIL. InitView can
 * stamp that component with an activity key before opening the page, and InitialLoad uses it to
 * query matching types into DetailTypeGrid. OnSelect and OnGridSelect read the grid selection,
 * split the stored class name into namespace and class, and close with a three-item array of
 * namespace, class and key. RestrictResults lives in applet state and is cleared on cleanup.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

#region Welririx Namespaces

using Welririx.Core.Utils;
using Welririx.Core.Sql;
using Welririx.Core.Data.Paging;
using Welririx.Core.Events;
using Welririx.Core.Business;
using System.Web;

#endregion Welririx Namespaces

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Lets the user pick a milestone detail type from a list.
    /// </summary>
    /// <remarks>
    /// The selected detail type's namespace, class name and key are returned to the calling applet.
    /// </remarks>
    public class MilestoneDetailsPopupApplet : ChildVisualApplet
    {
        #region Constructor

        public MilestoneDetailsPopupApplet( )
            : base( )
        {
        }
        #endregion

        #region Constants

        /// <summary>
        /// Used both as the CompList ID and as the table name that LoadDetailType passes to
        /// AddTableToQuery.
        /// </summary>
        private const string m_DETAIL = "ActivityDetailType";

        #endregion


        #region Overriens

        protected override string PageUrl
        {
            get
            {
                return PagePath + "/MilestoneDetailsPopup.aspx";
            }
        }

        protected bool RestrictResults
        {
            get
            {
                // A missing state value reads as false, so the cast runs only on a stored value.
                return GetStateValue( "RestrictResults" ) != null && ( bool )GetStateValue( "RestrictResults" );
            }
            set
            {
                SaveStateValue( "RestrictResults", value );
            }
        }

        protected override Result SetDefaultValues( )
        {
            Result oRes = base.SetDefaultValues( );

            if ( oRes.IsSuccess )
            {
                // Added by its full type name; InitView(key) and InitialLoad fetch it back by
                // m_DETAIL.
                CompList.Add( "Welririx.WorkManagement.ActivityDetailType", m_DETAIL );
            }
            return oRes;
        }

        protected override void CleanUpStateSettings( )
        {
            base.CleanUpStateSettings( );
            this.ClearStateValue( "RestrictResults" );
        }
        #endregion 
        /// <summary>
        /// Opens up the default page of the applet in a browser window.
        /// </summary>
        /// <returns>A Result</returns>
        public override Result InitView( )
        {
            Result oRes = Result.Success;

            try
            {
                String sParentCaption = "Milestone Detail Types";

                // The literal is the fallback caption. A failed or empty lookup builds a
                // "StringNotFound" message from it and shows it in a message box.
                oRes = LoadLocalString( ref sParentCaption, "MilestoneDetailTypes" );

                if ( !oRes.IsSuccess || oRes.IsNoDataFound )
                {
                    //Bug 26172 - need to use the string method
                    string sMSGtoLog = "International String Not Found (61)";
                    oRes = base.LoadLocalString(ref sMSGtoLog, "StringNotFound", sParentCaption);
                    
                    OpenMessageBox( sMSGtoLog);
                }

                // oRes is replaced here, so a failed caption lookup does not stop the window from
                // opening.
                oRes = OpenModalWindow( PageUrl, 625, 296, sParentCaption );

            }
            catch ( Exception exc )
            {
                // An exception is shown in an error box, and the last assigned Result is returned.
                this.OpenErrorBox( exc );
            }

            return oRes;
        }

        /// <summary>
        /// Opens up the default page of the applet in a browser window.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override Result InitView( object key )
        {
            Result oRes = Result.Success;

            
            String sParentCaption
                ="Milestone Detail Types";
            
            oRes = LoadLocalString( ref sParentCaption, "MilestoneDetailTypes" );
                if ( !oRes.IsSuccess || oRes.IsNoDataFound )
                {
                    //Bug 26172 - need to use the string method
                    string sMSGtoLog = "International String Not Found (62)";
                    oRes = base.LoadLocalString(ref sMSGtoLog, "StringNotFound", sParentCaption);
                    
                    OpenMessageBox( sMSGtoLog );
                }


            // key must be a boxed int; null or any other type fails the unboxing cast below.
            IActivityDetailType oDetailType = ( IActivityDetailType )CompList.GetByID( m_DETAIL );

            if ( oDetailType != null )
            {
                // This key decides which filter LoadDetailType builds when the page first loads.
                oDetailType.Activity.ActivityDefinitionKey = (int)key;
            }

            oRes = OpenModalWindow( PageUrl, 625, 296, sParentCaption );

            return oRes;
        }

        public Result InitView( object key, bool restrictResults )
        {
            // The flag is saved to state before the shared InitView(key) path runs.
            RestrictResults = restrictResults;
            return InitView( key );
        }

        protected override Result InitialLoad( )
        {
            Result oRes = Result.Success;

            oRes += base.InitialLoad( );

            IActivityDetailType oDetailType = ( IActivityDetailType )CompList.GetByID( m_DETAIL );

            if ( oDetailType != null )
            {
                // Rows load only when the m_DETAIL component exists.
                oRes += LoadDetailType( oDetailType );
            }

            return oRes;
        }

        /// <summary>
        /// Return the selected key to the WorkFlow applet
        /// </summary>
        /// <returns></returns>
        public Result OnSelect( )
        {
            // These are the values returned when nothing is selected: two empty strings and key 1.
            object[] cParams = new object[] { "", "", 1 };

            GridState oState = ( GridState )GetControlValue( "DetailTypeGrid" );

            if ( oState.SelectedRows.Count > 0 )
            {
                string sDetailClassName = oState.SelectedRows[0].Cells["ActivityDetailType.ClassName"].Value.ToString( );

                if ( sDetailClassName.Length > 0 )
                {
                    // Split at the last dot. Example: "A.B.Detail" gives "A.B" and "Detail". A
                    // name with no dot makes LastIndexOf return -1, and Substring then throws.
                    cParams[0] = sDetailClassName.Substring( 0, sDetailClassName.LastIndexOf( "." ) );
                    cParams[1] = sDetailClassName.Substring( sDetailClassName.LastIndexOf( "." ) + 1 );
                }

                // The key comes from the grid's SelectedKey, not from a cell.
                cParams[2] = oState.SelectedKey;

            }

            return CloseModalView( cParams );
        }

        public Result OnGridSelect( )
        {
            // Builds the same three-item result as OnSelect and closes the modal with it.
            object[] cParams = new object[] { "", "", 1 };

            GridState oState = ( GridState )GetControlValue( "DetailTypeGrid" );

            if ( oState.SelectedRows.Count > 0 )
            {
                string sDetailClassName = oState.SelectedRows[0].Cells["ActivityDetailType.ClassName"].Value.ToString( );

                if ( sDetailClassName.Length > 0 )
                {
                    cParams[0] = sDetailClassName.Substring( 0, sDetailClassName.LastIndexOf( "." ) );
                    cParams[1] = sDetailClassName.Substring( sDetailClassName.LastIndexOf( "." ) + 1 );
                }

                cParams[2] = oState.SelectedKey;

            }

            return CloseModalView( cParams );

        }

        /// <summary>
        /// Load detail types in the Grid.
        /// </summary>
        /// <param name="dtlType"></param>
        /// <returns></returns>
        private Result LoadDetailType( IActivityDetailType dtlType )
        {
            Result oRes = Result.Success;

            SqlBuilder oBuilder = new SqlBuilder(( ( IComponent ) dtlType ).UserInfo.UsersDefaultProvider );
            oBuilder.InitializeQuery( );

            DBOperativeCollection oWheres = new DBOperativeCollection( );

            // Example: activity key 12 limits rows to that activity. A key of 1 or less instead
            // compares ClassName NotEqual with the literal "null".
            if ( dtlType.Activity.ActivityDefinitionKey > 1 )
            {
                oWheres.Add( new IDOperativeByCommonID( "WorkManagement", "ActivityDetailType.Activity", ComparisonOperator.Equal, dtlType.Activity.ActivityDefinitionKey ) );
            }
            else
            {
                oWheres.Add( new IDOperativeByCommonID( "WorkManagement", "ActivityDetailType.ClassName", ComparisonOperator.NotEqual, "null" ) );
            }

            if ( oWheres.Count > 0 )
            {
                oBuilder.SetAllWhereOperatives( oWheres );
            }

            // The two extra tables let the select list reach the application type and
            // AddOnConditionFormula.HandlerDisplayName.
            oBuilder.AddTableToQuery( "WorkManagement", m_DETAIL );
            oBuilder.AddTableToQuery( "WorkManagement", "ActivityDetailType.ApplicationType" );
            oBuilder.AddTableToQuery( "WorkManagement", "ActivityDetailType.AddOnConditionFormula" );

            oBuilder.AddSelectColumn( "WorkManagement", "ActivityDetailType.ActivityDetailTypeKey" );
            oBuilder.AddSelectColumn( "WorkManagement", "ActivityDetailType.Description" );
            oBuilder.AddSelectColumn( "WorkManagement", "ActivityDetailType.AddOnConditionFormula.HandlerDisplayName" );
            oBuilder.AddSelectColumn( "WorkManagement", "ActivityDetailType.DisplayOrder" );
            oBuilder.AddSelectColumn( "WorkManagement", "ActivityDetailType.ClassName" );

            oBuilder.AddOrderBy( "WorkManagement", "ActivityDetailType.Description" );

            DataSetPager qSet;

            oRes = oBuilder.ExecuteSql( out qSet );

            if ( oRes.IsSuccess )
            {
                // Rows go into the grid's posted state when there is one, otherwise straight into
                // the Grid control found by ID. An empty result set adds nothing.
                GridState gridState = ( GridState )GetControlValue( "DetailTypeGrid" );

                if ( qSet.Tables.Count > 0 )
                {
                    DataTablePager tablePager = ( DataTablePager )qSet.Tables[0];

                    if ( gridState != null )
                    {
                        gridState.AddData( tablePager );
                    }
                    else if ( gridState == null )
                    {
                        Grid gd = ( Grid )FindControl( "DetailTypeGrid" );

                        if ( gd != null )
                        {
                            gd.AddData( tablePager );
                        }
                    }
                }
            }

            return oRes;
        }
    }
}

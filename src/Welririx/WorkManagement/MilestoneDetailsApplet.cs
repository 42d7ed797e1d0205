/*
 * Runs the add-and-edit dialog for a milestone activity's detail types. It keeps one
 * ActivityDetailType and its collection in CompList under bo_MSDetailType and bo_MSDetailTypeCol.
 * SetDefaultValues seeds those entries, and InitView loads or replaces them depending on whether
 * it gets a detail type, an Int32 key or a three-item ArrayList. InitView also records the
 * new-or-edit flag, the class name and the activity key in applet state. Page event handlers then
 * read and change the same CompList entry and the "ActCondition" and "IsPageDeleted" state values.
 * OnSaveDetailType adds or updates the type inside a named transaction, and CleanUpStateSettings
 * removes every state key this class writes.
 */
using System;
using System.Collections;

#region Welririx Namespaces

using Welririx.Core;
using Welririx.Core.Utils;
using Welririx.Core.Sql;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Core.Data.Paging;
using Welririx.Core.Events;
using Welririx.Core.Business;
using Welririx.Core.Scripting;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

using Welririx.WorkManagement;


#endregion Welririx Namespaces

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Facilitates user in adding and editing the detail types of a milestone activity.
    /// </summary>

    public class MilestoneDetailsApplet : WorkManagementBaseApplet
    {
        #region private variables

        /// <summary>
        /// PageUrl appends this to PagePath, so it keeps its leading slash.
        /// </summary>
        private const string m_csDefaultPage = "/MilestoneEditDetails.aspx";

        #endregion private variables

        private const int m_SourceAccessGroupKey = 5816;

        /// <summary>
        /// Specifies the display page of the applet.
        /// </summary>
        /// <value></value>
        protected override string PageUrl
        {
            get
            {
                return PagePath + m_csDefaultPage;
            }
        }
        /// <summary>
        /// Sets all the controls to default values.
        /// </summary>
        /// <returns>A Result</returns>
        protected override Result SetDefaultValues( )
        {
            Result oRes = Result.Success;

            // Base defaults run first, and CompList is cleared and reseeded only when they
            // succeed; a failed base Result is returned unchanged.
            oRes = base.SetDefaultValues( );

            if ( oRes.IsSuccess )
            {
                // Clear the components in compList
                oRes = CompList.Clear( );

                // Both components start empty. InitView later either loads the type under these
                // IDs or registers caller-supplied objects under the same IDs.
                if ( oRes.IsSuccess )
                {
                    // Create an instance of ActivityDetailType
                    IActivityDetailType oType = ( IActivityDetailType )NewComponent( "Welririx.WorkManagement.ActivityDetailType" );

                    // Add ActivityDetailType object to the components list
                    CompList.Add( oType, bo_MSDetailType );

                    // OnSaveDetailType appends a newly added type to this collection after the
                    // database Add succeeds.
                    IActivityDetailTypeCollection oTypeCol = ( IActivityDetailTypeCollection )NewComponent( "Welririx.WorkManagement.ActivityDetailTypeCollection" );

                    // Add ActivityDetailTypeCollection object to the components list
                    CompList.Add( oTypeCol, bo_MSDetailTypeCol );
                }
            }

            return oRes;
        }

        /// <summary>
        /// Called from the details page to close the applet with success
        /// </summary>
        /// <returns>A Result</returns>
        public Result OnMSDetailClose( )
        {
            // Closes through CloseView with a null value, while the save path closes through
            // CloseModalView.
            return CloseView( null );
        }

        #region Overriden Methods

        /// <summary>
        /// Opens up the default page of the applet in a browser window.
        /// </summary>
        /// <returns>A Result</returns>

        public override Result InitView( )
        {
            // This overload opens a plain window; the keyed overload below opens a modal one with
            // a caption.
            return OpenWindow( PageUrl, 665, 316 );
        }

        /// <summary>
        /// Opens up the default page of the applet in a browser window.
        /// </summary>
        /// <param name="objKeys"></param>
        /// <returns>A Result</returns>
        public override Result InitView( object objKeys )
        {
            // objKeys must be a detail type, an Int32 key or an ArrayList. A list whose Count is
            // not 3 matches no branch, so null is returned.
            Result oRes = null;

            // Not deleted by default
            this.SaveStateValue( "IsPageDeleted", false );

            // Both single-object forms set m_IsNew to true, so a later OnSaveDetailType takes its
            // Add path.
            if ( objKeys is IActivityDetailType || objKeys is System.Int32 )
            {
                // Save state

                SaveStateValue( m_IsNew, true );

                // In the object form this local is replaced by the caller's instance, so the
                // CompList entry itself is loaded only in the Int32 form.
                IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

                if ( objKeys is IActivityDetailType )
                {
                    // set the reference to the object from the list
                    IActivityDetailType oDetailType = ( IActivityDetailType )objKeys;

                    oType = oDetailType;

                    // OnSaveDetailType assigns this saved activity key back to the type before
                    // calling Add.
                    SaveStateValue( "ActivityKey", oDetailType.Activity.ActivityDefinitionKey );

                    oRes = oType.LoadByKey( );
                }
                else if ( objKeys is System.Int32 )
                {
                    // Example: InitView(42) sets the CompList type's key to 42 and loads that
                    // record before the modal window opens.
                    oType.ActivityDetailTypeKey = ( System.Int32 )objKeys;

                    oRes = oType.LoadByKey( );
                }

                // The modal window opens only after a successful load.
                if ( oRes.IsSuccess )
                {
                    oRes = OpenModalWindow( PageUrl, 700, 356, "Activity Detail" );
                }
            }
            else if ( ( ( ArrayList )objKeys ).Count == 3 )
            {
                // when workflow item is clicked

                IActivityDetailTypeCollection oTypeCol = ( IActivityDetailTypeCollection )( ( ArrayList )objKeys )[0];

                // Index 1 holds the detail type, and index 0, read just above, holds its
                // collection. Index 2 is the mode string tested below.
                IActivityDetailType oType = ( IActivityDetailType )( ( ArrayList )objKeys )[1];

                // Both objects go in under the IDs that the handlers and OnSaveDetailType look up.
                CompList.Add( oTypeCol, bo_MSDetailTypeCol );

                CompList.Add( oType, bo_MSDetailType );

                // Only the exact string "Add" selects new mode. Any other value, including a
                // different casing, is handled as an edit.
                if ( ( ( String )( ( ArrayList )objKeys )[2] ) == "Add" )
                {
                    SaveStateValue( m_CLASSNAME, "" );

                    SaveStateValue( m_IsNew, true );
                }
                else
                {
                    // OnSaveDetailType reads this saved class name for RemoveAgencyPageExtension,
                    // and MilestoneDetailWizardClosed may overwrite it.
                    SaveStateValue( m_CLASSNAME, oType.ClassName );

                    SaveStateValue( m_IsNew, false );
                }

                // Saved in both modes, although only the Add path of OnSaveDetailType reads it.
                SaveStateValue( "ActivityKey", oType.Activity.ActivityDefinitionKey );

                oRes = OpenModalWindow( PageUrl, 700, 356, "Activity Detail" );
            }

            return oRes;
        }

        /// <summary>
        /// Cleanup the state settings
        /// </summary>
        protected override void CleanUpStateSettings( )
        {
            // Base cleanup runs first; then each key this applet writes is removed, so a reopened
            // dialog starts with no stale condition text, mode or popup session.
            base.CleanUpStateSettings( );
            this.ClearStateValue( "ActivityKey" );
            this.ClearStateValue( "IsPageDeleted" );
            this.ClearStateValue( m_IsNew );
            this.ClearStateValue( m_CLASSNAME );
            this.ClearStateValue( "CurrentPage" );
            this.ClearStateValue( "PopupSession" );
            this.ClearStateValue( "ActCondition" );
        }

        /// <summary>
        /// Called when a new page is loaded.
        /// </summary>
        /// <returns>A Result</returns>
        protected override Result InitialLoad( )
        {
            // Stores the current condition display name as "ActCondition", which is the snapshot
            // OnDeSelectAlwaysShow restores. An empty string is stored when CompList has no type.
            Result oRes = Result.Success;

            String sActConditionDisplay = String.Empty;

            IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            if ( oType != null )
            {
                sActConditionDisplay = oType.AddOnConditionFormula.HandlerDisplayName;
            }

            this.SaveStateValue( "ActCondition", sActConditionDisplay );

            return oRes;
        }

        /// <summary>
        /// Initializes the applet for an enter or view page 
        /// </summary>
        /// <returns>A Result</returns>
        protected override Result InitialLoad( string sType )
        {
            // Takes the same "ActCondition" snapshot as the parameterless InitialLoad before any
            // tab setup.
            Result oRes = Result.Success;


            String sActConditionDisplay = String.Empty;

            IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            if ( oType != null )
            {
                sActConditionDisplay = oType.AddOnConditionFormula.HandlerDisplayName;
            }

            this.SaveStateValue( "ActCondition", sActConditionDisplay );

            // All tab and comment setup below runs only for a null sType; any other value returns
            // right after the snapshot is saved.
            if ( sType == null )
            {
                TabPane oPane = ( TabPane )FindControl( "tpnTaskInfo" );

                if ( oPane != null )
                {
                    oPane.ReferenceValue = sType;

                foreach ( TabPage tab in oPane.Pages )
                {
                    // Every page gets this applet's instance ID, whatever its page ID is.
                    tab.AppletId = Context.InstanceId;

                    // Only the page with ID "tpgComments" gets content loaded; other pages are
                    // left as they are.
                    switch ( tab.ID )
                    {
                        case "tpgComments":
                            {
                                oRes = tab.LoadContent( PagePath + "/Comments.ascx" );

                                // HTMLComments1 is looked up after the user control loads, and is
                                // bound to the TaskDefinition.Comments path when found.
                                HTMLComments oHTMLComments = ( HTMLComments )FindControl( "HTMLComments1" );

                                if ( oHTMLComments != null )
                                {
                                    oHTMLComments.Bind = "TaskDefinition.Comments";
                                }

                                oRes = tab.LoadContent( PagePath + "/Comments.ascx" );
                                break;
                            }
                    }
                }
                }

                // Looked up again after the loop and set to editable and enabled whenever it
                // exists, independent of the tab handling.
                HTMLComments oHTML1Comments = ( HTMLComments )FindControl( "HTMLComments1" );
                {
                    if ( oHTML1Comments != null )
                    {
                        oHTML1Comments.DisabledCanEdit = false;
                        oHTML1Comments.ReadOnly = false;
                        oHTML1Comments.Enabled = true;
                    }
                }
            }//Desc - Check if type is null.
            return oRes;
        }

        /// <summary>
        /// Disables and clears the Condition button
        /// </summary>
        /// <returns>A Result</returns>
        public Result OnSelectAlwaysShow( )
        {
            Result oRes = Result.Success;

            // Requires the detail type to be in CompList, since its formula is read without a null
            // check.
            IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            // The name is saved before it is blanked. A second call before OnDeSelectAlwaysShow
            // would overwrite the snapshot with the already empty name.
            String sActConditionDisplay = oType.AddOnConditionFormula.HandlerDisplayName;

            this.SaveStateValue( "ActCondition", sActConditionDisplay );

            oType.AddOnConditionFormula.HandlerDisplayName = String.Empty;

            // The control is addressed by its decorated name, as OnDeSelectAlwaysShow does when it
            // re-enables it.
            oRes = EnableControl( GetDecoratedName( "ebConditionFormula" ), false );

            return oRes;
        }

        /// <summary>
        /// Disable or Enable the AddOn Condition controls
        /// </summary>
        /// <returns></returns>
        public Result OnDeSelectAlwaysShow( )
        {
            Result oRes = Result.Success;

            IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            // Reads the snapshot that InitialLoad or OnSelectAlwaysShow saved; ToString needs that
            // state value to be present.
            string oVal = GetStateValue( "ActCondition" ).ToString( );

            oType.AddOnConditionFormula.HandlerDisplayName = oVal;

            oRes = EnableControl( GetDecoratedName( "ebConditionFormula" ), true );

            return oRes;
        }


        /// <summary>
        /// Create a save rule for the milestone  page
        /// </summary>
        /// <returns>A Result</returns>
        public Result CreateDetailSaveRule( )
        {
            Result oRes = Result.Success;

            IMilestone oMileStone = ( IMilestone )NewComponent( "Welririx.WorkManagement.Milestone" );

            // Reads the "MilestoneDetail" CompList entry, an ID this class never adds itself.
            IActivityDetail oActDetail = ( IActivityDetail )CompList.GetByID( "MilestoneDetail" );

            // A key of 0 or less does nothing and returns Success.
            if ( oActDetail.ActivityDetailKey > 0 ) //Desc - Check if no values are entered
            {
                // Example: key 7 is updated inside a transaction, while key 1 shows the "already
                // taken" text as a validation message on ebTaskCode.
                if ( oActDetail.ActivityDetailKey > 1 ) // Task Key of 1 means it is still a "new" Task
                {
                    // Results are combined with +=, so a failed BeginTransaction skips Update and
                    // leads to the Rollback branch.
                    oRes += oActDetail.GetProvider( ).BeginTransaction( "UpdateDetail" );

                    if ( oRes.IsSuccess )
                    {
                        // Update the record after the edits
                        oRes += oActDetail.Update( );
                    }

                    if ( oRes.IsSuccess )
                    {
                        oRes += oActDetail.GetProvider( ).Commit( "UpdateDetail" );

                        String sMessage = "Task Updated Successfully";

                        // The literal is the starting text given to LoadLocalString under the key.
                        // String.Format then fills any placeholder with the detail type.
                        LoadLocalString( ref sMessage, "TaskUpdatedSuccessfully" );

                        sMessage = String.Format( sMessage, oActDetail.ActivityDetailType );

                        OpenMessageBox( sMessage );

                        // Close View
                        CloseView( true );
                    }
                    else
                    {
                        // The rollback uses the same "UpdateDetail" name as the begin and commit
                        // calls.
                        oActDetail.GetProvider( ).Rollback( "UpdateDetail" );

                        String sMessage = "Task Update Failed";

                        oRes = LoadLocalString( ref sMessage, "TaskUpdateFailed" );

                        sMessage = String.Format( sMessage, oActDetail.ActivityDetailType );

                        OpenMessageBox( sMessage );
                    }
                }
                else
                {
                    String sMessage = "Task Already Taken";

                    oRes = LoadLocalString( ref sMessage, "TaskAlreadyTaken" );

                    sMessage = String.Format( sMessage, oActDetail.ActivityDetailType );

                    // Shown on the ebTaskCode field through a page command rather than a message
                    // box. The method returns AddCommand's Result.
                    oRes = Page.AddCommand( new CmdSetValidationMsg( "ebTaskCode", sMessage ) );
                }
            }

            return oRes;
        }

        /// <summary>
        /// This function will navigate the user to the first page of the 
        /// milestone task wizard process.
        /// </summary>
        /// <returns>A Result</returns>
        public Result RestartProcess( )
        {
            Result oRes = Result.Success;

            //Desc - Go back to the first page of the Milestone task wizard
            SetDefaultValues( );

            // CompList has just been reset to empty components, so the first page of the process
            // starts fresh.
            oRes = SetViewPage( PagePath + "/ActivityTask.aspx" );

            if ( oRes.IsSuccess )
            {
                oRes = SetViewPage( PagePath + "/ActivityTask.aspx" );
            }
            return oRes;
        }

        protected bool DoesUnitIDExist( string UnitID )
        {
            return false;
        }

        public void OnPage( )
        {
            IActivityDetailType oDetail = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            // The current detail type is the only argument. MilestoneDetailWizardClosed receives
            // what the child applet returns.
            CallChildApplet( "Welririx.WorkManagement.MilestoneDetailWiz", new EventDelegate( MilestoneDetailWizardClosed ), new object[] { oDetail } );
        }

        public Result MilestoneDetailWizardClosed( params object[] val )
        {
            Result oRes = Result.Success;

            // With fewer than two values, or no type in CompList, nothing changes; the method
            // returns Success in every case.
            if ( val.Length > 1 )
            {
                IActivityDetailType osType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

                if ( osType != null )
                {
                    // When val[1] is the integer 4, the page is flagged deleted and val[2] is
                    // saved as the class name that OnSaveDetailType hands to
                    // RemoveAgencyPageExtension.
                    if ( ( Int32 )val[1] == 4 )
                    {
                        this.SaveStateValue( "IsPageDeleted", true );
                        this.SaveStateValue( m_CLASSNAME, ( String )val[2] );
                    }

            // val[0] becomes the type's ClassName whenever the outer checks pass, whatever val[1]
            // holds.
            osType.ClassName = ( String )val[0];
                }
            }

            return oRes;
        }

        public Result OnConditionFormulaChange( )
        {
            Result oRes = Result.Success;

            IActivityDetailType oSurvType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            if ( oSurvType != null )
            {
                // Example: a display name of "  " trims to length 0, so the formula is cleared.
                // Any non-blank name leaves the formula as it is.
                if ( oSurvType.AddOnConditionFormula.HandlerDisplayName.Trim( ).Length == 0 )
                {
                    oRes += oSurvType.AddOnConditionFormula.Clear( );
                }
            }

            return oRes;
        }

        public Result OnDetailConditionFormulaPopup( )
        {
            Result oRes = Result.Success;

            // save current modal session key for reference when progress bar returns
            this.SaveStateValue( "PopupSession", VContext.SourceID );
            // The argument array goes to ConditionFormulaPopupApplet as given, and
            // DetailConditionFormulaPopupClosed handles its result.
            oRes = CallChildApplet( "Welririx.WorkManagement.ConditionFormulaPopupApplet", new EventDelegate( DetailConditionFormulaPopupClosed ),
              new object[] { true, "Welririx.WorkManagement.ActivityDetailType", "IncludeAssociatedDetail", -1, "Formula Popup", 0, 0, 0 } );

            return oRes;
        }

        public Result DetailConditionFormulaPopupClosed( params object[] val )
        {
            string conditionFormulaControlName = GetDecoratedName( "ebConditionFormula" );

            IActivityDetailType osType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            // A null array, an empty one, or a first item that is not a GridState returns Success
            // with nothing changed.
            if ( val != null && val.Length > 0 && val[0] is GridState )
            {
                GridState oState = val[0] as GridState;

                if ( oState != null && oState.SelectedKey != null )
                {

                    // SelectedKey is parsed through its string form, so a non-numeric key throws
                    // FormatException.
                    int icondFormulaKey = Int32.Parse( oState.SelectedKey.ToString( ) );

                    // Example: key 9 sets HandlerKey to 9. Key 1 leaves the handler key alone, but
                    // the text box below is still set.
                    if ( icondFormulaKey > 1 && osType != null )
                    {
                        osType.AddOnConditionFormula.HandlerKey = icondFormulaKey;
                    }
                    if ( ( conditionFormulaControlName != null ) )
                    {

                        // Writes the first selected row's dispName cell into ebConditionFormula
                        // and returns that call's Result.
                        return SetControlValue( conditionFormulaControlName, oState.SelectedRows[0].Cells["dispName"].Value.ToString( ) );
                    }
                }
            }

            return Result.Success;
        }

        public override Result OnSaveDetailType( )
        {
            Result sqlResult = Result.Success;

            IActivityDetailType oType = ( IActivityDetailType )CompList.GetByID( bo_MSDetailType );

            // Nothing is saved unless page validation passes. The m_IsNew state from InitView then
            // picks the Add or Update path.
            if ( ValidatePageControls( ) )
            {
                if ( ( bool )GetStateValue( m_IsNew ) )
                {
                    if ( oType != null )
                    {
                        // The activity key saved by InitView ties the new type to its activity.
                        oType.Activity.ActivityDefinitionKey = ( int )GetStateValue( "ActivityKey" );

                        // The type is added in the database first and then to the in-memory
                        // collection. A failure at either step, or a missing collection, rolls
                        // back "AddType", and only full success closes the dialog.
                        oType.BeginTransaction( "AddType" );

                        sqlResult = oType.Add( );

                        if ( sqlResult.IsSuccess )
                        {
                            IActivityDetailTypeCollection typeCol = ( IActivityDetailTypeCollection )CompList.GetByID( bo_MSDetailTypeCol );

                            if ( typeCol != null )
                            {
                                sqlResult = typeCol.Add( oType );

                                if ( sqlResult.IsSuccess )
                                {
                                    oType.CommitTransaction( "AddType" );

                                    CloseModalView( );
                                }
                                else
                                {
                                    oType.RollBackTransaction( "AddType" );
                                }
                            }
                            else
                            {
                                oType.RollBackTransaction( "AddType" );
                            }
                        }
                        else
                        {
                            oType.RollBackTransaction( "AddType" );
                        }
                    }
                }
                else
                {
                    if ( oType != null )
                    {
                        // In edit mode the display name comes from the ebConditionFormula control,
                        // not from the type.
                        String sActCondDispName = ( String )GetControlValue( "ebConditionFormula" );
                        oType.AddOnConditionFormula.HandlerDisplayName = sActCondDispName;

                        // An empty name swaps in a freshly loaded EventHandler with key 1; a
                        // non-empty name reloads the existing handler by ID.
                        if ( sActCondDispName.Length == 0 )
                        {
                            IEventHandler condEvent = ( IEventHandler )NewComponent( "Welririx.Core.EventHandler" );
                            condEvent.HandlerKey = 1;
                            sqlResult = condEvent.LoadByKey( );
                            oType.AddOnConditionFormula = condEvent;
                        }
                        else
                        {
                            sqlResult = oType.AddOnConditionFormula.LoadByID( );
                        }

                        oType.BeginTransaction( "UpdateDetail" );

                        // Commit or rollback depends only on Update's Result, which replaces the
                        // handler load Result above.
                        sqlResult = oType.Update( );

                        if ( sqlResult.IsSuccess )
                        {
                            oType.CommitTransaction( "UpdateDetail" );

                            //Desc - Remove the Agency Extended Page if Class Name is Empty
                            String sClassName = ( String )GetControlValue( m_CLASSNAME );

                            // The extension is removed only when the class name control is empty
                            // and MilestoneDetailWizardClosed flagged the page deleted. The name
                            // passed is the one saved in state, since the control value is empty.
                            if ( ( sClassName.Length == 0 ) && ( ( bool )GetStateValue( "IsPageDeleted" ) ) )
                            {
                                RemoveAgencyPageExtension( ( String )GetStateValue( m_CLASSNAME ) );
                            }
                        }
                        else
                        {
                            oType.RollBackTransaction( "UpdateDetail" );
                        }

                        if ( sqlResult.IsSuccess )
                        {
                            // The dialog closes only after a successful update; a failed update
                            // leaves it open and returns the failing Result.
                            sqlResult += CloseModalView( );
                        }
                    }
                }
            }
            return sqlResult;
        }

    }
}
#endregion

/*
 * Drives a tabbed wizard that builds a new standard work order, then switches to a post-create
 * page once it is saved. The order lives in the component list under "StandardWorkOrder". It is
 * created empty by SetDefaultValues and can be seeded from another standard work order or from a
 * work order through the InitView overloads. Grid rows for its details are bound through
 * UpdateRowForGrid, and popups add activities and properties to them. One dictionary, kept in
 * state between requests, maps each detail's property name to "tableMoniker-_-sqlType". The entry
 * points, the popup callbacks, row binding and row deletion all read or update it, and
 * UpdateRowForGrid uses it to fill in each row's table moniker and SQL type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Welririx.Configuration;
using Welririx.Content.Editor;
using Welririx.Content.Editor.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Redirect;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Rules;
using Welririx.Utility;
using Structures = Welririx.Configuration.Structures;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Derived from a generic implementation of the ChildVisualApplet.
	/// A child visual applet supports UI for a client applet, and serves as a control
	/// mechanism for UI interaction.
	/// </summary>
	public class CreateStandardWorkOrderApplet : ChildVisualApplet
	{

		private const string _standardWorkOrder = "StandardWorkOrder";
		private const string _standardWorkOrderDetail = "StandardWorkOrderDetail";
		private const string _standardWorkOrderDetailCollection = "StandardWorkOrderDetailCollection";
		private const string _standardWorkOrderMoniker = "Welririx.WorkManagement.StandardWorkOrder";
		private const string _standardWorkOrderDetailsMoniker = "Welririx.WorkManagement.StandardWorkOrderDetailCollection";
		private const string _createStandardWorkOrderMoniker = "Welririx.WorkManagement.CreateStandardWorkOrderApplet";
		/// <summary>
		/// Both InitView overloads and the tab rules build on PagePath, so the wizard page and its
		/// tab controls are resolved relative to the same folder.
		/// </summary>
		protected override string PageUrl { get { return PagePath + "/StandardWorkOrder/CreateStandardWorkOrder.aspx"; } }
		private const string _createStandardWorkOrderPage = "CreateStandardWorkOrder.aspx";

		private const string _postCreateStandardWorkOrderPage = "PostCreateStandardWorkOrder.aspx";
		/// <summary>
		/// Kept in applet state rather than a field, so the current step survives postbacks; it is
		/// set to the create page by every InitView and to the post-create page only after a
		/// successful save.
		/// </summary>
		private string CurrentPage
		{
			get { return (string)GetStateValue( _currPageStateId ); }
			set { SaveStateValue( _currPageStateId, value ); }
		}

		private const int _createStandardWorkOrderWindowWidth = 700;
		private const int _createStandardWorkOrderWindowHeight = 500;
		private const string _createStandardWorkOrderWindowPAGETitle = "Create Standard Work Order";

		private const string _currPageStateId = "CurrentPage";

		/// <summary>
		/// State key for the property-type dictionary; SaveStateSettings writes it,
		/// RetrieveStateSettings reads it back, and CleanUpStateSettings clears it.
		/// </summary>
		private const string _propertyTypeStateId = "PropTypeDict";

		/// <summary>
		/// These ids are matched as substrings of control and grid ids, through IndexOf, Contains
		/// or GetControlValueContaining, so a decorated id such as a prefixed "gDetails" still
		/// matches.
		/// </summary>
		private const string _gridDetailsId = "gDetails";
		private const string _gridActivitiesId = "gActivities";
        private const string _gcPropertyName = "gcPropertyName";
		/// <summary>
		/// Key is a property bind with any ".SearchItem" suffix removed; value is table moniker and
		/// SQL type joined by _typeDecorator, e.g. "Tbl-_-int". It may be null after
		/// RetrieveStateSettings when nothing was stored, which is why callers create it on demand.
		/// </summary>
		private Dictionary<string, string> _propertyType;

        /// <summary>
        /// Separator used both to build dictionary values and to split tree node ids, so
        /// GetPartOfID and GetNodeBind depend on this exact text.
        /// </summary>
        private string _typeDecorator = "-_-";

		/// <summary>
		/// Constructor.
		/// </summary>
		public CreateStandardWorkOrderApplet()
		{
		}

		protected override void SaveStateSettings(bool final)
		{
			// Written before the base call so the dictionary is persisted along with the rest of
			// the applet state.
			SaveStateValue( _propertyTypeStateId, _propertyType );
			base.SaveStateSettings( final );
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			// The "as" cast yields null when no value was saved, leaving later code to create the
			// dictionary when needed.
			_propertyType = GetStateValue( _propertyTypeStateId ) as Dictionary<string, string>;
			return result;
		}

		/// <summary>
		/// Remove state values in here (the ones that aren't automatically cleared within
		/// the StateMgr).
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// Neither value is cleared by the state manager on its own, so both are removed here
			// when the applet is torn down.
			ClearStateValue( _currPageStateId );
			ClearStateValue( _propertyTypeStateId );
		}

		/// <summary>
		/// Default values are used to initialize state when this applet is first created.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result += base.SetDefaultValues();

			if( result.IsSuccess )
			{
				// Created once per applet instance; every later step fetches this same object from
				// CompList by the "StandardWorkOrder" id.
				IStandardWorkOrder swo = NewComponent( _standardWorkOrderMoniker, CurrentUser ) as IStandardWorkOrder;
				if( swo != null )
				{
					// Collections are processed with the parent, so activities and details added
					// in the grids are stored when Add is called on save; AutoLoad is off so the
					// new, unsaved order is not read from the store.
					swo.ProcessCollectionsRecursively = true;
					swo.AutoLoad = false;

					CompList.Add( swo, _standardWorkOrder );
				}
			}

			return result;
		}

		/// <summary>
		/// This is an example of how to set a virtual page to be user after being created.
		/// </summary>
		public override Result InitView()
		{
			CurrentPage = _createStandardWorkOrderPage;
			return SetViewPage( PageUrl );
		}


		/// <summary>
		/// Seeds the new order from an existing standard work order, so the user starts from a copy
		/// and only has to give it a name.
		/// </summary>
		public Result InitView( IStandardWorkOrder sourceStandardWorkOrder, bool newWindow )
		{
			Result result = Result.Success;
			CurrentPage = _createStandardWorkOrderPage;

			IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)CompList.GetByID( _standardWorkOrder );
			
			if( standardWorkOrder != null )
			{
				standardWorkOrder.AutoLoad = false;
				// Fields are copied but the activity and detail collections are rebuilt below as
				// new components, so the new order does not share child objects with the source.
				result += standardWorkOrder.CopyFrom( sourceStandardWorkOrder, false, false );
				if( result.IsSuccess )
				{
					// Cleared so the copy cannot be saved under the source's name; OnSaveClick
					// also rejects a name that already exists.
					standardWorkOrder.Name = "";

					foreach( IStandardWorkOrderActivity activity in sourceStandardWorkOrder.Activities )
					{
						IStandardWorkOrderActivity swoActivity = (IStandardWorkOrderActivity) NewComponent("Welririx.WorkManagement.StandardWorkOrderActivity");
						result += swoActivity.CopyFrom( activity, false );
						result += standardWorkOrder.Activities.Add( swoActivity );
					}

					// Detail keys are renumbered from 1 in source order, matching the 1-based
					// scheme used when rows are added.
					int index = 1;
                    if (this._propertyType == null)
                    {
                        this._propertyType = new Dictionary<string, string>();
                    }

                    foreach (IStandardWorkOrderDetail detail in sourceStandardWorkOrder.StandardWorkOrderDetails)
					{
						IStandardWorkOrderDetail swoDetail = (IStandardWorkOrderDetail) NewComponent("Welririx.WorkManagement.StandardWorkOrderDetail");
						result += swoDetail.CopyFrom( detail, false );
                        // Example: a source with three details gets keys 1, 2 and 3 here, and
                        // NextDetailKey then hands out 4 for the next added row.
                        swoDetail.StandardWorkOrderDetailKey = index++;

						result += standardWorkOrder.StandardWorkOrderDetails.Add( swoDetail );

                        // Source details must have distinct property names, since Dictionary.Add
                        // throws on a key already present in the map.
                        this._propertyType.Add((string)swoDetail.PropertyName, swoDetail.TableMoniker + this._typeDecorator + swoDetail.SQLType);
					}

                    // Saved straight away rather than waiting for SaveStateSettings, so the map is
                    // already in state when the page is shown.
                    this.SaveStateValue( _propertyTypeStateId, this._propertyType );

					// Either opens the wizard in a new window or replaces the current view with
					// it; both paths use the same page URL.
					if( newWindow )
					{
						result += OpenWindow( PageUrl, 1039, 636 );
					}
					else
					{
						result += SetViewPage( PageUrl );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Seeds the new order from a work order, then records each resulting detail in the
		/// property-type map the same way the copy overload does.
		/// </summary>
		public Result InitView( IWorkOrder workOrder, bool newWindow )
		{
			Result result = Result.Success;
			CurrentPage = _createStandardWorkOrderPage;

			IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)CompList.GetByID( _standardWorkOrder );
			if( standardWorkOrder != null )
			{
				// FillFrom builds the details, so the map below is built from the filled order
				// rather than from the work order itself.
				result += standardWorkOrder.FillFrom( workOrder );
                if (_propertyType == null)
                {
                    _propertyType = new Dictionary<string, string>();
                }

                foreach (IStandardWorkOrderDetail detail in standardWorkOrder.StandardWorkOrderDetails)
                {
                    _propertyType.Add((string)detail.PropertyName, (string)detail.TableMoniker + this._typeDecorator + (string)detail.SQLType);
                }

                this.SaveStateValue(_propertyTypeStateId, this._propertyType);

				if( newWindow )
				{
					result += OpenWindow( PageUrl, 1039, 636 );
				}
				else
				{
					result += SetViewPage( PageUrl );
				}
			}


			return result;
		}

		/// <summary>
		/// Here is a good place to set up any server-side data that you want to make available
		/// to all rules (data that has been received as a parameter or previously set and retrieved
		/// from state management).
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

			return result;
		}

        /// <summary>
        /// This is a called when the user hits close.  The default behavior is a close operation.
        /// </summary>
        public Result CloseRule()
        {
            return DefaultCloseRule();
        }

        /// <summary>
        /// Saves the standard work order and proceeds on to the final step of the process.
        /// </summary>
        [ServerRule(Constants.SWOName, "SWO_Name_Client", true),
        ServerRule("gDetails", "Details_ClientValidate", true),
        ServerRule("gActivities", "Activities_ClientValidate", true)]
        public Result OnSaveClick()
        {
            Result result = Result.Success;

            // Page control validation comes first; child applets are checked only when the page's
            // own controls pass.
            if (ValidatePageControls())
            {
                result = ValidateChildApplets();
                // The save goes ahead only when child validation succeeded with no more than
                // Information severity, so a warning from a child also stops it.
                if (result.IsSuccess && result.Severity == ResultSeverity.Information)
                {
                    IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)CompList.GetByID(_standardWorkOrder);
                    if (standardWorkOrder != null)
                    {
                        // DuplicateName looks the name up in the store; the order is added and the
                        // view moves to the post-create page only when no match is found.
                        if (!this.DuplicateName(standardWorkOrder.Name))
                        {
                            result += standardWorkOrder.Add();
                            if (result.IsSuccess)
                            {
                                CurrentPage = _postCreateStandardWorkOrderPage;

                                result += SetViewPage(this.PagePath + "/StandardWorkOrder/PostCreateStandardWorkOrder.aspx");
                            }
                        }
                        else
                        {
                            // The localized "DuplicateSWOName" text is attached to the name box so
                            // the user sees why nothing was saved.
                            string msg = "";
                            ServerApplication.Strings.LoadLocalString(ref msg, this, "DuplicateSWOName");
                            SetValidationMessage("ebName", msg);
                        }
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Clear whole process and restart the process from beginning step.
		/// </summary>
		public Result OnClearClick()
		{
			Result result =	Result.Success;
			result += RestartProcess();
			return result;
		}

		/// <summary>
		/// Each of the three tab rules runs after the tab's before-activate event and loads its
		/// user control into the matching tab page, so a tab's content is only built when that tab
		/// is first opened.
		/// </summary>
		[ServerRule("InformationTab", 
		 ServerRuleEvent.OnBeforeTabPageActivate,
		 ServerRuleSequence.Post, false)]
		public Result Rule_swpInformation( params object[] keys )
		{	
			Result result = Result.Success;
            result = FillTab(VContext.SourceID, "tpgInformation", PagePath + "/StandardWorkOrder/CreateSWOInformationTab.ascx");
			
			return result;
		}

		[ServerRule("DetailsTab", 
		 ServerRuleEvent.OnBeforeTabPageActivate,
		 ServerRuleSequence.Post, false)]
		public Result Rule_swpDetails( params object[] keys )
		{	
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgDetails", PagePath + "/StandardWorkOrder/CreateSWODetailsTab.ascx");
			return result;
		}

		[ServerRule("ActivitiesTab", 
		 ServerRuleEvent.OnBeforeTabPageActivate,
		 ServerRuleSequence.Post, false)]
		public Result Rule_swpActivities( params object[] keys )
		{	
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgActivities", PagePath + "/StandardWorkOrder/CreateSWOActivitiesTab.ascx");
			return result;
		}

		/// <summary>
		/// Invokes the activity definition popup search. 
		/// </summary>
		public Result ActivityDefinitionPopupSearch()
		{
            Result result = Result.Success;

			// ActivityDefinitionPopupClosed is registered as the callback and receives the
			// selected activity code when the popup returns.
			result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(ActivityDefinitionPopupClosed));
            return result;
		}

		/// <summary>
		/// Handles the OnSelect action for the activity definition child applet. 
		/// </summary>
		public Result ActivityDefinitionPopupClosed( params object[] objs )
		{
			Result result = Result.Success;

			// Nothing changes when the popup returns no value, a non-string first value or an
			// empty code.
			if( objs != null && objs.Length > 0 && objs[0] is string )
			{
				string activityCode = (string) objs[0];
				if ( activityCode.Length > 0 )
				{		
					string activityDesc = "";

					// The description stays empty when the component cannot be created, the load
					// fails or no definition has that code; the code is still written to the grid.
					IActivityDefinition act = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
					if( act != null )
					{
						act.ActivityCode = activityCode;
						result += act.Load();
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							activityDesc = act.Description;
						}
					}

					// Both values go into the "_EDITOR_RECORD_" row of the activities grid, the
					// row being edited, rather than into a stored row.
					string gridCtrlId = GetDecoratedName(_gridActivitiesId);
					GridState gs = (GridState)GetControlValue(gridCtrlId);
                    gs.SetCellValue("_EDITOR_RECORD_", gs.Columns["gcActivityCode"], activityCode);
                    gs.SetCellValue("_EDITOR_RECORD_", gs.Columns["gcActivityDesc"], activityDesc);
				}
			}

			return result;
		}

        /// <summary>
        /// Starts a two-popup chain: pick a component, then pick one of its properties in the bind
        /// editor.
        /// </summary>
        public Result OnSelectSingleProperty()
        {
            return this.CallChildApplet("Welririx.WorkManagement.ComponentSelectionApplet",
                                        new EventDelegate(this.OnSelectComponentForSinglePropertyPopupClose));
        }

        /// <summary>
        /// Update hidden binds and type that maps to the grid/combobox when the user presses OK on the popup
        /// </summary>
        public Result UpdateBindAndType(string ctrlId, string propId, string bind, string moniker, string type, 
                                        string pkOfParent, string pkOfSelected, string columnType)
        {
            Result result = Result.Success;

            // Used as the bind editor's OK handler; it refuses blank column types and properties
            // already in the map, and otherwise writes the bind to the given control.
            if (_propertyType == null) {  _propertyType = new Dictionary<string, string>(); }

            // A blank column type means the chosen property has no usable SQL type, so it is
            // rejected before touching the control or the map.
            if (string.IsNullOrEmpty(columnType.Trim()))
            {
                result = new Result("Standard Work Order", -1, ResultSeverity.Error, "This property chosen cannot be used. Select a different property");
            }
            else
            {
                // The duplicate check uses the bind with ".SearchItem" stripped, the same key that
                // is stored below.
                if (_propertyType.ContainsKey(bind.Replace(".SearchItem", "")))
                {
                    result = new Result("Standard Work Order", -1, ResultSeverity.Error, "This property has already been selected.");
                }
                else
                {
                    bind = bind.Replace(".SearchItem", "");
                    result += SetControlValue(ctrlId, bind);

                    // Only the property-name column of the grid records a map entry; writing to
                    // any other control sets the value and leaves the map unchanged.
                    if (result.IsSuccess && (ctrlId.Contains(_gcPropertyName)) && (!this._propertyType.ContainsKey(bind)))
                    {
                        this._propertyType.Add(bind, moniker + this._typeDecorator + columnType);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Passes null instead of a callback, so this bind editor call has no return handler
        /// registered here; an empty selection does nothing.
        /// </summary>
        public Result OnSelectComponentForSinglePropertyPopupClose(params object[] args)
        {
            Result result = Result.Success;
            string selectedComponent = null;
            if (args.Length > 0)
            {
                selectedComponent = (string)args[0];
            }

            if (!string.IsNullOrEmpty(selectedComponent))
            {
                result = CallChildApplet("Welririx.Content.Editor.BindEditorApplet", null, "Select Property", selectedComponent, "", VContext.InstanceId, VContext.Moniker.MonikerName, "P", "", true, "", "", "", true, false, false, false, true);
            }

            return result;
        }

        /// <summary>
        /// Same chain as the single-property flow, but the second popup returns its checked nodes
        /// to OnAddMultipleProperties.
        /// </summary>
        public Result OnSelectMultipleProperties()
        {
            return this.CallChildApplet("Welririx.WorkManagement.ComponentSelectionApplet",
                                        new EventDelegate(this.OnSelectComponentPopupClose));
        }

        public Result OnSelectComponentPopupClose(params object[] args)
        {
            Result result = Result.Success;
            string selectedComponent = null;
            if (args.Length > 0)
            {
                selectedComponent = (string)args[0];
            }

            if (!string.IsNullOrEmpty(selectedComponent))
            {
                result = CallChildApplet("Welririx.Content.Editor.BindEditorApplet", 
                                         new EventDelegate(OnAddMultipleProperties),
                                         "Select Properties", selectedComponent, "", VContext.InstanceId, VContext.Moniker.MonikerName, "P", "", true, "", "", "", true, false, true, false, true);
            }

            return result;
        }

        /// <summary>
        /// Adds one detail row for each checked tree node whose bind is not yet in the map, then
        /// refreshes the details grid once.
        /// </summary>
        public Result OnAddMultipleProperties(params object[] args)
        {
            Result result = Result.Success;

            if (_propertyType == null) { _propertyType = new Dictionary<string, string>(); }

            // The popup may return the text "null" instead of a null reference; both are treated
            // as no selection.
            TreeSelectionState tss = (args[0] != null && !args[0].Equals("null")) ? args[0] as TreeSelectionState : null;
            GridState gs = (GridState)this.GetControlValueContaining(_gridDetailsId);

            if (gs != null && tss != null)
            {
                IStandardWorkOrderDetailCollection swoDetails = gs.DataSource as IStandardWorkOrderDetailCollection;
                IStandardWorkOrderDetail swoDetail = null;

                string bind;

                foreach (string id in tss.CheckedNodeIds)
                {
                    // Node ids carry several parts joined by _typeDecorator; the bind is the text
                    // after the last separator, with ".SearchItem" removed.
                    bind = GetNodeBind(id);
                    if (_propertyType == null || !_propertyType.ContainsKey(bind))
                    {
                        swoDetail = (IStandardWorkOrderDetail)ServerApplication.NewComponent("Welririx.WorkManagement.StandardWorkOrderDetail", CurrentUser);
                        swoDetail.CollectionAutoPage = false;
                        swoDetail.CollectionMaxRecords = 0;
                        // Part 2 of the node id is taken as the table moniker and part 6 as the
                        // SQL type, so node ids need at least seven parts.
                        swoDetail.TableMoniker = GetPartOfID(id, 2);
                        swoDetail.PropertyName = GetNodeBind(id);
                        swoDetail.SQLType = GetPartOfID(id, 6);
                        // The key continues the 1-based numbering from the highest key still in
                        // the grid, so a later add never reuses a key still in the grid.
                        swoDetail.StandardWorkOrderDetailKey = NextDetailKey(swoDetails);

                        result = swoDetails.Add(swoDetail);
                        swoDetails.AutoPage = false;
                        // The same bind check as above keeps the map free of repeats even when two
                        // checked nodes resolve to one property.
                        if (result.IsSuccess && _propertyType != null && !_propertyType.ContainsKey((string)swoDetail.PropertyName))
                        {
                            _propertyType.Add((string)swoDetail.PropertyName, (string)swoDetail.TableMoniker + this._typeDecorator + (string)swoDetail.SQLType);
                        }

                        // Stops at the first failed add, so rows added before it stay in the grid
                        // but the refresh below is skipped.
                        if (result.HasFailed) { break; }
                    }
                }

                if (result.IsSuccess)
                {
                    result = gs.Refresh(true);
                }
            }

            return result;
        }

        public Result OnAfterRowDeleted()
        {
            Result result = Result.Success;

            // Removing the entry lets the same property be chosen again after its row is deleted.
            GridState gs = (GridState)this.GetControlValueContaining(_gridDetailsId);

            if (gs != null && gs.DeletedKeys.Count > 0)
            {
                // Only the first deleted key is read, and it is used as a property name key in the
                // map. A typed row deleted before any save leaves no deleted key.
                string key = gs.DeletedKeys[0].ToString();
                if (this._propertyType != null && this._propertyType.ContainsKey(key))
                {
                    this._propertyType.Remove(key);
                }
            }

            return result;
        }

		/// <summary>
		/// This event handler is called when the user clicks the infoviewer
		/// button. The InfoViewerApplet we call is a generic infoviewer that
		/// will show us the XML representation of a specific standard
		/// work order.
		/// </summary>
		/// <returns>The result of loading the standard work order and
		/// calling the infoviewer applet.</returns>
		public Result OpenInfoviewer()
		{
			Result result = Result.Success;

			IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)CompList.GetByID( _standardWorkOrder );

			if( standardWorkOrder == null )
			{
				return result;
			}

			//	Always load before showing:
			result = standardWorkOrder.Load();

			// The infoviewer is opened only when the order is found in the store; a failed or
			// empty load returns that result instead.
			if( result.IsSuccess && !result.IsNoDataFound )
			{
				//	Query the "StandardWorkOrderInfoViewerApplet" child applet,
				//	passing in the standard work order key parameter:
				result = CallChildApplet( "Welririx.WorkManagement.StandardWorkOrderInfoViewerApplet", null, standardWorkOrder.StandardWorkOrderKey );
			}
			return result;
		}

		/// <summary>
		/// Resets the wizard to its first step: empties the property-type map, restores base
		/// default state, closes any open child applets and shows the create page again.
		/// </summary>
		public Result RestartProcess()
		{
			Result result = Result.Success;

            if (this._propertyType != null)
            {
                this._propertyType.Clear();
            }

            // This calls the base class defaults, not this class's override.
            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                // Each step runs only if the one before succeeded, so a failure leaves the later
                // steps undone and is returned.
                result = CancelChildApplets();
                if (result.IsSuccess)
                {
                    result = InitView();
                }
            }

			return result;
		}

		/// <summary>
		/// Restarts the process with the same SWO information.
		/// </summary>
		[ServerRule(Constants.Confirm, "ConfirmSWOCopy", true)]
		public Result RestartProcessWithSameInformation()
		{
			Result result = Result.Success;

			IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)CompList.GetByID( _standardWorkOrder );
			if( standardWorkOrder != null )
			{
				// Starts this same applet again as a child, passing the current order and false as
				// arguments.
				result += CallChildApplet(_createStandardWorkOrderMoniker, null, standardWorkOrder, false);
			}

			return result;
		}

        /// <summary>
        /// Rows from the details grid go through UpdateRowForGrid so each detail gets its table
        /// moniker and SQL type from the map; other grids use the base binding.
        /// </summary>
        protected override Result BindUpdatedGridRows(GridState gs, out bool bContinue)
        {
            Result result = Result.Success;
            bContinue = true;

            if (gs.ID.IndexOf(_gridDetailsId) > -1)
            {
                result = this.UpdateRowForGrid(gs, false);
            }
            else
            {
                result = base.BindUpdatedGridRows(gs, out bContinue);
            }
            return result;
        }

        protected override Result BindAddedGridRows(GridState gs, out bool bContinue)
        {
            Result result = Result.Success;
            // For the details grid bContinue stays false, while the update path above leaves it
            // true; other grids take it from the base call.
            bContinue = false;

            if (gs.ID.IndexOf(_gridDetailsId) > -1)
            {
                result = this.UpdateRowForGrid(gs, true);
            }
            else
            {
                result = base.BindAddedGridRows(gs, out bContinue);
            }
            return result;
        }

        /// <summary>
        /// Returns one more than the highest key in the collection, or 1 when it is empty; e.g.
        /// keys 1, 2 and 5 give 6.
        /// </summary>
        private int NextDetailKey(IStandardWorkOrderDetailCollection details)
        {
            int maxKey = 0;
            foreach (IStandardWorkOrderDetail detail in details)
            {
                int key = Convert.ToInt32(detail.StandardWorkOrderDetailKey);
                if (key > maxKey) { maxKey = key; }
            }
            return maxKey + 1;
        }

        /// <summary>
        /// Splits on _typeDecorator and returns the part at index; empty or null input gives an
        /// empty string. Example: "Tbl-_-int" with index 1 gives "int".
        /// </summary>
        private string GetPartOfID(string id, int index) //type-sqlType
        {
            string ret = string.Empty;
            if (id != null && id.Length > 0)
            {
                string[] delim = new string[] { this._typeDecorator };
                string[] parts = id.Split(delim, StringSplitOptions.None);
                ret = parts[index];
            }
            return ret;
        }

        /// <summary>
        /// Example: "a-_-b-_-Order.Code.SearchItem" gives "Order.Code"; input without the separator
        /// is returned unchanged.
        /// </summary>
        private string GetNodeBind(string bind)
        {
            if (!string.IsNullOrEmpty(bind))
            {
                int index = bind.LastIndexOf(this._typeDecorator);
                if (index > -1)
                {
                    bind = bind.Substring(index + this._typeDecorator.Length);
                    bind = bind.Replace(".SearchItem", "");
                }
            }
            return bind;
        }

        /// <summary>
        /// Binds the grid's added or updated rows to the collection behind the grid, fills each
        /// bound detail's type data from the map, validates it and commits the grid only when every
        /// step succeeds.
        /// </summary>
        private Result UpdateRowForGrid(GridState gs, bool isAdd)
        {
            Result result = Result.Success;
            bool bIsNewRecord;

            // The collection is found through the grid's bind path, so the grid must be bound to a
            // component collection property.
            IComponentCollection comps = (IComponentCollection)this.GetComponentProperty(gs.Bind);
            ComponentList compList = new ComponentList(this.CurrentUser);
            IEnumerator records = isAdd ? gs.AddedRows.GetEnumerator() : gs.UpdatedRows.GetEnumerator();
            // compList collects the components bound in this call, and only those are walked
            // below.
            result += base.BindGridData(gs, comps, records, isAdd, compList, out bIsNewRecord);
            if (result.IsSuccess)
            {
                if (gs.ID.IndexOf(_gridDetailsId) > -1)
                {
                    IDictionaryEnumerator comList = (IDictionaryEnumerator)compList.GetEnumerator();
                    while (result.IsSuccess && comList.MoveNext())
                    {
                        IStandardWorkOrderDetail sweDetItem = (IStandardWorkOrderDetail)comList.Value;
                        if (this._propertyType != null && this._propertyType.ContainsKey(sweDetItem.PropertyName))
                        {
                            // The map value is split into table moniker (part 0) and SQL type
                            // (part 1); a detail whose property is not in the map keeps its
                            // current values.
                            sweDetItem.TableMoniker = this.GetPartOfID(this._propertyType[sweDetItem.PropertyName], 0);
                            sweDetItem.SQLType = this.GetPartOfID(this._propertyType[sweDetItem.PropertyName], 1);
                        }

                        // Validation runs after the type data is set, since the value is checked
                        // against the SQL type just assigned.
                        result += sweDetItem.ValidatePropertyValue();

                        if (isAdd && result.HasFailed && comps is IStandardWorkOrderDetailCollection)
                        {
                            comps.Remove( compList["Welririx.WorkManagement.StandardWorkOrderDetail"] );
                        }
                    }

                    // Edits are accepted and the grid redrawn only when every bound detail passed;
                    // on failure the grid keeps its pending edits.
                    if (result.IsSuccess)
                    {
                        gs.AcceptEdits();
                        gs.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Treats a name as taken only when LoadByID succeeds and finds a record; a failed load
        /// counts as not a duplicate.
        /// </summary>
        protected bool DuplicateName(string standardWorkOrderName)
        {
            Result result = Result.Success;
            bool isDuplicate = false;

            IStandardWorkOrder standardWorkOrder = NewComponent(_standardWorkOrderMoniker, CurrentUser) as IStandardWorkOrder;
            standardWorkOrder.Name = standardWorkOrderName;
            result = standardWorkOrder.LoadByID();
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                isDuplicate = true;
            }
            return isDuplicate;
        }

	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.IO;
using System.Reflection;

using System.Web.UI.HtmlControls;

using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.ConfigurationNew.Derived.Welririx8;
using Welririx.Core.Utilities;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Roadway;
using Welririx.CRM;
using Welririx.Core;
using Welririx.Incident;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Themes;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Utilities;
using Welririx.WorkManagement.Utilities.DetailPagesLoading;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for CreateWorkOrderApplet.
	/// </summary>
	public class CreateWorkOrderApplet : WorkManagementBaseApplet
	{
		#region PAGING

        #region Constants
        /// <summary>
        /// Page file names serve two purposes: they are navigation targets, and they are the values
        /// stored under "CurrentPage". InitialLoad, GetAgencyPageExtension and the
        /// close-information handler compare the stored value against these exact strings, so
        /// renaming a page means changing the constant, not the stored value. Several handlers
        /// build the same URLs from string literals, such as "/CreateWorkOrderActTask.aspx" and
        /// "/CreateWorkOrderStep1.aspx", so those literals must stay equal to the constants.
        /// </summary>
        private const string m_csSecondPage = "CreateWorkOrder.aspx";
        private const string m_csActTaskPage = "CreateWorkOrderActTask.aspx";
        private const string m_csThirdPage = "CreateWorkOrderPage2.aspx";
        private const string m_csDefaultPage = "CreateWorkOrderStep1.aspx";
        private const string m_csDefaultExtraPage = "WOPersonalization.aspx";
        private const string m_csExtraPage = "CreateWorkOrderExtra.aspx";
        private const string m_csExtraPage2 = "CreateWorkOrderExtra2.aspx";
        #endregion
        #region ID STRINGS
        /// <summary>
        /// Control IDs are shared by the search, selection and popup handlers. m_AssetWarranty is
        /// also the component list key of the warranty collection built in SetDefaultValues.
        /// m_STATE_CompKeyFromMap names a state value that InitialLoad applies to the order once
        /// and then clears.
        /// </summary>
        private const string m_ActivityCode_EditBox_ID = "ebActivityCode";
        private const string m_WorkOrder_Search_Grid_ID = "gdWorkOrderSearchGrid";
        private const string m_Asset_Search_Grid_ID = "gdAsset";
        private const string m_AssetWarranty = "AssetWarranties";
        private const string m_STATE_CompKeyFromMap = "CompKeyFromMap";
        private const string m_ServiceRequest_EditBox_ID = "ebServiceRequest";
        #endregion
        #endregion

		#region NavBars
		private const string m_NavBar_ID = "NavigationBar1";
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public CreateWorkOrderApplet()
		{
		}

		#endregion

        #region Protected Page Path Property

        /// <summary>
        /// Resolves to the step-one page, the activity tree, under the applet's page path. Most
        /// InitView overloads and RestartProcess open this URL, so the wizard starts at the tree
        /// unless a caller opens a later page directly.
        /// </summary>
        protected override string PageUrl
        {
            get { return base.PagePath +
                  "/" + m_csDefaultPage;
            }
        }

        #endregion

		#region Class Variables
        /// <summary>
        /// This size is passed to every OpenWindow and OpenModalWindow call in the wizard. OpenSOP
        /// is the one window opener with its own size, 600 by 400.
        /// </summary>
        private const int WindowWidth = 1000;
        private const int WindowHeight = 650;

        /// <summary>
        /// Working copy of the performance-indicator table, keyed by performance key and holding
        /// historical reading components. The copy that persists between requests is the one stored
        /// in state under "PerfIndHT". For that reason every method except SetDefaultValues reloads
        /// this field from state before using it, and the methods that change it save it back.
        /// </summary>
        private Hashtable htPerfInds;
		#endregion																															

		#region Primary Methods #1: initView-Open Up Work Order View

        #region InitView
        /// <summary>
        /// Saves the use-application key first; the save rule later attaches a work application
        /// with that key to the new order and closes the modal view after commit. With bWndOpen the
        /// step-one page opens in a modal window and "UseCloseModalView" is set, which makes Close
        /// and the save rule end by closing the modal view instead of navigating. Without it, step
        /// one is shown in place through InitView().
        /// </summary>
        public Result InitView(bool bWndOpen, int UseApplKey)
        {                       
            this.SaveStateValue("CurrentPage", m_csDefaultPage);
            this.SaveStateValue("UseApplicationKey", UseApplKey);

            if (bWndOpen)
            {
                string strTitle = "CreateWorkOrder";
                this.LoadLocalString(ref strTitle, strTitle);

                this.SaveStateValue("UseCloseModalView", true);

                return this.OpenModalWindow(
                    this.PageUrl,
                    WindowWidth,
                    WindowHeight,
                    strTitle);
            }
            return InitView();
        }

        /// <summary>
        /// InitView
        /// </summary>
        public Result InitView(bool UseModalWindow)
        {
            // Unlike the two-argument overload above, this one writes state only after the modal
            // window opened successfully. A failed open therefore leaves "CurrentPage" and
            // "UseCloseModalView" as they were. The non-modal branch shows step one in the
            // existing view.
            Result end = Result.Success;
            if (UseModalWindow == true)
            {
                string strTitle = "CreateWorkOrder";
                end += this.LoadLocalString(ref strTitle, strTitle);
                end += this.OpenModalWindow(this.PageUrl, WindowWidth, WindowHeight, strTitle);
                if (end.IsSuccess)
                {
                    this.SaveStateValue("CurrentPage", m_csDefaultPage);
                    this.SaveStateValue("UseCloseModalView", true);
                }
            }
            else
            {
                end += this.InitView();
            }
            return end;
        }

        /// <summary>
        /// InitView
        /// </summary>
        public override Result InitView()
        {
            // This parameterless form is the common end point for other overloads and for
            // RestartProcess. It resets the stored page to step one and swaps the current view to
            // it rather than opening a new window.
            this.SaveStateValue("CurrentPage", m_csDefaultPage);
            return base.SetViewPage(this.PageUrl);
        }

        #endregion

        #region InitView-Miscellaneous

        /// <summary>
        /// InitView
        /// </summary>
        ///
        public Result InitView( IWorkOrder workOrder )
        {                      
            // Duplicates an existing order into the shared new order and opens the second page
            // directly, skipping the activity tree and the task checklist. The quantity saved
            // under "PlannedQty" is the shared order's quantity as it stands before the
            // duplication. The save rule compares this value with the final planned quantity and
            // reapplies the planned tasks when the two differ.
            Result end = Result.Success;
            Hashtable htTemp = new Hashtable();

            // When "DuplicatingWorkOrder" is true, InitialLoad disables the Previous button on the
            // second page and the save rule runs its planned-quantity check. SetDefaultValues
            // resets the flag to false.
            this.SaveStateValue( "DuplicatingWorkOrder", true );

            IWorkOrder NewWO = (IWorkOrder)base.CompList.GetByID(bo_WorkOrder);
            if (NewWO != null)
            {
                this.SaveStateValue("PlannedQty", NewWO.PlannedQuantity);
                
				// The source order's historical performance readings are indexed by performance
				// key. Hashtable.Add throws ArgumentException on a repeated key, so the source can
				// carry at most one reading per indicator.
				foreach (IHistoricalPerformanceIndicator HPI in workOrder.HistoricalPerformanceIndicators)
				{
					htTemp.Add(HPI.PerformanceKey, HPI);
                } //foreach HPI

                // A non-empty table marks the indicators as loaded, so OnLoadPerfIndsGrid displays
                // these copied readings instead of fetching the asset's indicators. An empty table
                // leaves "PerfIndHT" as SetDefaultValues stored it, and the flag is set to false
                // so the fetch happens on first display.
                if (htTemp != null && htTemp.Count > 0)
                {
                    this.SaveStateValue("IsPerfLoaded", true);
                    this.SaveStateValue("PerfIndHT", htTemp);
                }
                else
                {
                    this.SaveStateValue("IsPerfLoaded", false);
                }

                end += NewWO.DuplicateFrom(workOrder);
                if (end.IsSuccess)
                {
                    // State is set and the window opens only after DuplicateFrom succeeds.
                    // "AddWithSameInfo" keeps InitialLoad from replacing the outage,
                    // potential-request and unit-of-measure values with the activity's defaults,
                    // so the duplicated values remain.
                    this.SaveStateValue("AddWithSameInfo", true);
                    this.SaveStateValue("CurrentPage", m_csSecondPage);
                    end += base.OpenWindow(PagePath + "/CreateWorkOrder.aspx",
                        WindowWidth, WindowHeight);
                }

            } //if new wo

            return end;
        } //InitView( IWorkOrder )

        /// <summary>
        /// InitView
        /// </summary>
        public Result InitView(IComponent oComp)
        {
            // Treats the component's primary key as an asset key and delegates with an empty
            // activity code, which opens step one in a non-modal window. The cast to int throws if
            // the primary key is not an int. The delegated result is discarded, so this overload
            // returns success whatever happened.
            Result end = Result.Success;
            this.InitView("", (int)oComp.PrimaryKey);
            return end;
        }

        /// <summary>
        /// InitView
        /// </summary>
        public override Result InitView(object oAssetType)
        {
            // Presets the asset type on the shared order by parsing the argument's string form, so
            // a non-numeric value throws FormatException. The type is also saved under the
            // asset-type state key, which both Previous handlers read to restore the type. The
            // base InitView is then called and its result is not returned.
            Result end = Result.Success;

            this.SaveStateValue("CurrentPage", m_csDefaultPage);
            IWorkOrder wo = (IWorkOrder)base.CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                ((IWorkOrderBase)wo).AssetType.AssetType = int.Parse(oAssetType.ToString());
            }

            // This stored asset type is read back as an int by OnCreateWorkOrderPrevClick and
            // OnCreateWorkOrderActTaskPrevClick. CleanUpStateSettings clears it.
            this.SaveStateValue(bo_AssetType, ((IWorkOrderBase)wo).AssetType.AssetType);

            base.InitView(oAssetType);

            return end;
        }

        /// <summary>
        /// InitView
        /// </summary>
        ///
        public Result InitView(IServiceRequest serviceRequest)
        {
            // A request type that does not allow work orders gets only a localized
            // "CannotCreateWOForSR" message and no window. Otherwise the request goes through the
            // two-argument overload in modal mode.
            Result end = Result.Success;

            if (serviceRequest.RequestType.AllowWorkOrder == true)
            {
                end = InitView(serviceRequest, true);
            } else
            {
                string sTmp = "";
                end += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sTmp, this, "CannotCreateWOForSR");
                end += OpenMessageBox( sTmp );
            }
            return end;
        } //initView ( Welririx.CRM.IServiceRequest )

        /// <summary>
        /// InitView
        /// </summary>
        ///
        public Result InitView(IAddress address)
        {
            Result end = Result.Success;

            // Copies only the address key onto the shared order and then opens step one modally
            // through InitView(true). With no shared order nothing opens and success is returned.
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                wo.Address.AddressKey = address.AddressKey;

                end += this.InitView(true);
            } //if wo
            return end;
        } //initView ( Welririx.Property.IAddress )

        /// <summary>
        /// InitView
        /// </summary>
        ///
        public Result InitView(IParcel parcel)
        {
            Result end = Result.Success;

            // Same as the address overload, except that the parcel ID is copied instead of the
            // address key.
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                wo.Parcel.ParcelID = parcel.ParcelID;

                end += this.InitView(true);
            } //if wo
            return end;
        } //initView ( Welririx.Property.IParcel )

        /// <summary>
        /// new initView overload
        /// </summary>
        public Result InitView(IServiceRequest p_serviceRequest, bool p_isModal)
        {
            // Seeds the shared order from a service request and opens the first service-request
            // page (m_csExtraPage), which lists earlier work orders of the same request type. A
            // null request, or one numbered 1 or below, skips the copy and the state values but
            // still opens that page. A failed copy returns at once without opening anything.
            Result res = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                if (p_serviceRequest != null && p_serviceRequest.ServiceRequestNumber > 1)
                {
                    res = wo.CopyFrom(p_serviceRequest);
                    if (!res.IsSuccess)
                    {
                        return res;
                    }
                    // The stored request number marks the whole session as service-request driven.
                    // Close, CloseRule, RestartProcess, RestartProcesswithActivity, both Previous
                    // handlers and the extra-page searches all branch on it.
                    this.SaveStateValue("ServiceRequestNumber", p_serviceRequest.ServiceRequestNumber);

                    ////Load the SR to get the IRT association
                    res += ((IReadOnlyComponent)p_serviceRequest).Load();

                    // The request is loaded so that its type's default standard work order name
                    // can be stored. InitialLoad writes that name into the standard work order box
                    // of the first extra page.
                    if (res.IsSuccess)
                    {
                        this.SaveStateValue("SRDefaultSWOName", p_serviceRequest.RequestType.StandardWorkOrder.Name);
                    }
                } //if using an SR

                // In modal mode "UseCloseModalView" is set before the window opens. "CurrentPage"
                // is updated only if the open succeeded.
                if (p_isModal == true)
                {
                    SaveStateValue("UseCloseModalView", true);
                    res += OpenModalWindow(PagePath + "/" + m_csExtraPage,
                        WindowWidth, WindowHeight, LoadLocalString("CreateWorkOrder"));
                }
                else
                {
                    res += OpenWindow(PagePath + "/" + m_csExtraPage,
                        WindowWidth, WindowHeight);
                }

                if (res.IsSuccess)
                {
                    this.SaveStateValue("CurrentPage", m_csExtraPage);
                }
            } else
            {
                // When the component list has no shared order, the method returns a localized
                // user-error result and opens nothing.
                res = new Result(100,  ////"Missing Work Order from Comp List
                    ResultSeverity.UserError, LoadLocalString("MissingWorkOrderFromCompList"));
            }

            return res;
        }

        /// <summary>
        /// new initView overload
        /// </summary>
        public Result InitView(IIncident p_Incident, bool p_isModal)
        {
            // Copies address, location and comments from an incident into the shared order and
            // opens step one. A null incident, or one keyed 1 or below, opens step one with the
            // order unchanged. The res checks inside the condition test the freshly initialized
            // success value, so they always pass.
            Result res = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (workOrder != null)
            {
                if (p_Incident != null && p_Incident.IncidentKey > 1 &&
                res.IsSuccess && !res.IsNoDataFound
                )
                {
                    res = PopulateWOFromIncident(workOrder, p_Incident);
                    if (!res.IsSuccess)
                    {
                        // A failed copy cleans up the applet before returning, so no window opens
                        // and the applet state is discarded.
                        this.CleanUpApplet();
                        return res;
                    }

                    // The stored incident key lets the save rule attach the incident to the new
                    // order. It also lets RestartProcess return to step one for the next order.
                    this.SaveStateValue("IncidentNumber", p_Incident.IncidentKey);
                } //if using an incident number

                if (p_isModal == true)
                {
                    SaveStateValue("UseCloseModalView", true);
                    res += OpenModalWindow(PageUrl,
                        WindowWidth, WindowHeight, LoadLocalString("CreateWorkOrder"));
                }
                else
                {
                    res += OpenWindow(PageUrl,
                        WindowWidth, WindowHeight);
                }

                if (res.IsSuccess)
                {
                    this.SaveStateValue("CurrentPage", m_csDefaultPage);
                }
            } //if workOrder

            return res;
        }

        /// <summary>
        /// InitView
        /// loads a service request by service request number
        /// </summary>
        ///
        [Obsolete]
        public Result InitView(int nServiceRequestNumber)
        {
            // Loads the service request through the order's own service-request reference and
            // copies it onto the order. A request that is not found skips the copy and the stored
            // number, but the modal step-one window still opens, because only a failure result
            // stops it.
            Result end = Result.Success;
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                wo.ServiceRequest.ServiceRequestNumber = nServiceRequestNumber;
                end = (wo.ServiceRequest as IComponent).LoadByKey();
            }

            if (end.IsSuccess && !end.IsNoDataFound)
            {
                //just copy over, as til all is saved the work order is not saved in the DB
                end = wo.CopyFrom(wo.ServiceRequest);
                if (end.IsSuccess)
                {
                    this.SaveStateValue("ServiceRequestNumber", nServiceRequestNumber);

                }
            } //if end.isSuccess && !end.IsNoDataFound

            // A modal opening always sets "UseCloseModalView" and resets the page to step one
            // before the window is requested.
            if (end.IsSuccess)
            {
                this.SaveStateValue("UseCloseModalView", true);
                this.SaveStateValue("CurrentPage", m_csDefaultPage);
                string view = "CreateWorkOrder";
                this.LoadLocalString(ref view, view);
                end = this.OpenModalWindow(PageUrl,
                    WindowWidth, WindowHeight, view);
            }
            return end;
        } //initView ( object )

        /// <summary>
        /// PopulateWOFromIncident
        /// copies the address, location and comments of the incident onto the work order
        /// </summary>
        private Result PopulateWOFromIncident(IWorkOrder p_wo, IIncident p_inc)
        {
            // Copies a field only when the incident has a value for it: an address key above 1, or
            // non-empty location or comment text. Fields already on the order therefore survive
            // empty incident fields. There is no failure path; the result is always success.
            Result res = Result.Success;

            if (p_inc.Address.AddressKey > 1)
            {
                p_wo.Address.AddressKey = p_inc.Address.AddressKey;
            }
            if (p_inc.Location.Length > 0)
            {
                p_wo.Location = p_inc.Location;
            }
            if (p_inc.Comments.Length > 0)
            {
                p_wo.Comments = p_inc.Comments;
            }

            return res;
        } //PopulateWOFromIncident

       #endregion

        #region InitView-Work Orders

        #region populate workorder from domain
        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(string ActivityCode, int AssetKey)
        {
            // Convenience overloads: a missing standard work order key becomes
            // NullDefault.IntDefault and a missing modal flag becomes false, so both end in the
            // four-argument form.
            return this.InitView(ActivityCode, AssetKey, NullDefault.IntDefault, false);
        } //initWorkOrder ( int )
        public Result InitView(string ActivityCode, int AssetKey, int standardWorkOrderKey)
        {
            return this.InitView(ActivityCode, AssetKey, standardWorkOrderKey, false);
        } //initWorkOrder ( int )

        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(string ActivityCode, int AssetKey, bool UseModalWindow)
        {
            return this.InitView(ActivityCode, AssetKey, NullDefault.IntDefault, UseModalWindow);
        } //initWorkOrder

        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(string ActivityCode, int AssetKey, int standardWorkOrderKey, bool UseModalWindow)
        {
            // Prefills the shared order from an asset and an activity, then picks the first page.
            // With an activity code, the task checklist opens when any task definition of the
            // activity has a probability of use below 100 percent; otherwise the second page
            // opens. With no code, step one opens. The final window result replaces the asset-load
            // result, so a failed asset load does not stop the page from opening.
            Result end = Result.Success;
            bool bCheckRequired = false;
            IWorkOrder woWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            ITaskDefinitionCollection tdCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
            IActivityDefinition ad = (IActivityDefinition)CompList.GetByID(bo_Activity);
            if (woWorkOrder != null)
            {
                //Check and fetch the assetkey if provided
                IAsset asset = (IAsset)NewComponent("Welririx.AssetManagement.Asset");
                // A separate asset component does the lookup, and its values are copied only when
                // a row was found. An unknown asset key therefore leaves asset, type, address and
                // location on the order unchanged.
                if (asset != null)
                {
                    asset.AssetKey = AssetKey;
                    end = asset.Load();
                    if ((end.IsSuccess) && (!end.IsNoDataFound))
                    {
                        woWorkOrder.Asset.AssetKey = asset.AssetKey;
                        woWorkOrder.AssetType.AssetType = asset.AssetType.AssetType;
                        woWorkOrder.Address.AddressKey = asset.Address.AddressKey;
                        woWorkOrder.Location = asset.AddressQualifier;
                    }
                }

                if (ActivityCode.Length > 0)
                {
                    ad.ActivityCode = ActivityCode;
                    ad.Load();
                    // Task definitions are reloaded only when the activity loaded. If the activity
                    // did not load, the task collection keeps whatever it held, and the count test
                    // below uses that.
                    if (ad.IsLoaded == true)
                    {
                        tdCol.ParentActivity = ad.ActivityDefinitionKey;
                        tdCol.Load();
                    }
                    if (tdCol.Count > 0)
                    {
                        foreach (ITaskDefinition task in tdCol)
                        {
                            // Probability of use is scaled by 100 before the test. A task at 0.75
                            // gives 75, which is below 100, so the checklist is needed. A task at
                            // 1.0 gives exactly 100 and is not checked. The loop stops at the
                            // first task that needs a check.
                            double prob = task.ProbabilityOfUse * 100;
                            if (prob < 100)
                            {
                                bCheckRequired = true;
                                CompList.Add(tdCol, bo_TaskCol);
                                break;
                            }
                        }
                    }

                    //definitely used a standard work order
                    if (standardWorkOrderKey > NullDefault.IntDefault)
                    {
                        // An explicit standard work order key wins over the activity's own
                        // default. Whichever is stored, InitialLoad fills the order from it when
                        // the second page loads. If neither is set, any key stored earlier in the
                        // session remains.
                        this.SaveStateValue("StandardWorkOrderKey", standardWorkOrderKey);
                    }
                    else if (ad.StandardWorkOrder.StandardWorkOrderKey > NullDefault.IntDefault)
                    {
                        this.SaveStateValue("StandardWorkOrderKey", ad.StandardWorkOrder.StandardWorkOrderKey);
                    }

                    woWorkOrder.Activity.ActivityCode = ActivityCode;

                    string sUrl = null;
                    if (bCheckRequired)
                    {
                        sUrl = "/CreateWorkOrderActTask.aspx";
                        this.SaveStateValue("CurrentPage", m_csActTaskPage);
                    }
                    else
                    {
                        sUrl = "/" + m_csSecondPage;
                        this.SaveStateValue("CurrentPage", m_csSecondPage);
                    }

                    // Both branches use the same size. The modal path also sets
                    // "UseCloseModalView", so Close and the save rule finish by closing the modal
                    // view.
                    if (UseModalWindow)
                    {
                        this.SaveStateValue("UseCloseModalView", true);
                        string sCaption = "CreateWorkOrder"; //localised value
                        this.LoadLocalString(ref sCaption, sCaption);
                        end = this.OpenModalWindow(PagePath + sUrl,
                            WindowWidth, WindowHeight, sCaption);
                    }
                    else
                    {
                        end = this.OpenWindow(PagePath + sUrl,
                            WindowWidth, WindowHeight);
                    }
                }
                else
                {
                    // Without an activity code the user starts at the activity tree, with the
                    // asset values already copied onto the order.
                    string sUrl = "/" + m_csDefaultPage;
                    this.SaveStateValue("CurrentPage", m_csDefaultPage);
                    if (UseModalWindow)
                    {
                        this.SaveStateValue("UseCloseModalView", true);
                        string sCaption = "CreateWorkOrder"; //localised value
                        this.LoadLocalString(ref sCaption, sCaption);
                        end = this.OpenModalWindow(PagePath + sUrl,
                            WindowWidth, WindowHeight, sCaption);
                    }
                    else
                    {
                        end = this.OpenWindow(PagePath + sUrl,
                            WindowWidth, WindowHeight);
                    }
                }
            } //if woWorkOrder

            return end;
        } //initWorkOrder

        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(int AssetKey, string FeatureType, int FeatureKey)
        {
            // Prefills asset, asset type and roadway feature, then opens step one non-modally
            // whenever the shared order exists. The feature type and key are stored on the order
            // before the switch. A FeatureType other than the three listed leaves the linear
            // measures unchanged.
            Result end = Result.Success;

            IWorkOrder woWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (woWorkOrder != null)
            {
                //Check and fetch the assetkey if provided
                IAsset asset = (IAsset)NewComponent("Welririx.AssetManagement.Asset");
                if (asset != null)
                {
                    asset.AssetKey = AssetKey;
                    end = asset.Load();
                    if ((end.IsSuccess) && (!end.IsNoDataFound))
                    {
                        woWorkOrder.Asset.AssetKey = asset.AssetKey;
                        woWorkOrder.AssetType.AssetType = asset.AssetType.AssetType;
                        woWorkOrder.RoadwayAttributeType = FeatureType;

                        woWorkOrder.RoadwayAttribute = FeatureKey;
                        switch (FeatureType) //Populate linear information depending on ElementType
                        {
                            // Each case loads its roadway feature by key and copies the from and
                            // to measures in both feet and meters onto the order. If the component
                            // cannot be created, the case breaks without copying.
                            case "Element":
                                {
                                    IElement e = (IElement)NewComponent("Welririx.AssetManagement.Roadway.Element");
                                    if (e == null) break;
                                    e.ElementKey = FeatureKey;
                                    end = e.LoadByKey();
                                    woWorkOrder.LinearFromFeet = e.FeetFromEntity;
                                    woWorkOrder.LinearFromMeters = e.MetersFromEntity;
                                    woWorkOrder.LinearToFeet = e.FeetToEntity;
                                    woWorkOrder.LinearToMeters = e.MetersToEntity;
                                    break;
                                } //element
                            case "Lane":
                                {
                                    ILane l = (ILane)NewComponent("Welririx.AssetManagement.Roadway.Lane");
                                    if (l == null) break;
                                    l.RoadwayLaneKey = FeatureKey;
                                    end = l.LoadByKey();
                                    woWorkOrder.LinearFromFeet = l.FeetFromEntity;
                                    woWorkOrder.LinearFromMeters = l.MetersFromEntity;
                                    woWorkOrder.LinearToFeet = l.FeetToEntity;
                                    woWorkOrder.LinearToMeters = l.MetersToEntity;
                                    break;
                                } //lane
                            case "Marking":
                                {
                                    IMarking m = (IMarking)NewComponent("Welririx.AssetManagement.Roadway.Marking");
                                    if (m == null) break;
                                    m.RoadwayMarkingKey = FeatureKey;
                                    end = m.LoadByKey();
                                    woWorkOrder.LinearFromFeet = m.FeetFromEntity;
                                    woWorkOrder.LinearFromMeters = m.MetersFromEntity;
                                    woWorkOrder.LinearToFeet = m.FeetToEntity;
                                    woWorkOrder.LinearToMeters = m.MetersToEntity;
                                    break;
                                } //marking
                        } //switch FeatureType
                    } //if not no data found
                } //if asset not null

                string sUrl = "/CreateWorkOrderStep1.aspx";
                this.SaveStateValue("CurrentPage", m_csDefaultPage);

                // The window result replaces any earlier load result, so a failed asset or feature
                // load does not stop step one from opening.
                end = this.OpenWindow(PagePath + sUrl,
                    WindowWidth, WindowHeight);

            } //if woWorkOrder

            return end;
        } //initWorkOrder

        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(IRoadway roadWay, double startLineage, double endLineage)
        {
            Result end = Result.Success;
            
            // A non-null roadway is loaded by key and supplies asset type, asset key and the
            // linear range, in feet only. A null roadway skips the prefill but still opens step
            // one; the coordinate overload relies on this.
            if (roadWay != null)
            {
                end = roadWay.LoadByKey();
                if (end.IsSuccess)
                {
                    IWorkOrder order = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                    order.AssetType.AssetType = roadWay.AssetType.AssetType;
                    order.Asset.AssetKey = roadWay.AssetKey;
                    order.LinearFromFeet = startLineage;
                    order.LinearToFeet = endLineage;
                }
            }
            
            if (end.IsSuccess)
            {
                string sUrl = "/CreateWorkOrderStep1.aspx";
                this.SaveStateValue("CurrentPage", m_csDefaultPage);

                end = this.OpenWindow(PagePath + sUrl,
                    WindowWidth, WindowHeight);

            } //if woWorkOrder

            return end;
        } //initWorkOrder

        /// <summary>
        /// initWorkOrder
        /// </summary>
        ///
        public Result InitView(double xCoordinate, double yCoordinate)
        {
            // Stores the coordinates on the shared order and then opens step one through the
            // roadway overload, with a null roadway and a zero range that is never copied. A
            // missing shared order leaves the coordinates unset, but the page still opens.
            Result end = Result.Success;

            end += SetLocationXY(xCoordinate, yCoordinate);
            if (end.IsSuccess)
            {
                end += this.InitView((IRoadway)null, 0, 0);
            }
            return end;
        } //initWorkOrder

		#endregion

        #endregion
        #endregion

		#region Primary Methods #2: setDefaultValues

        #region SetDefaultValues
        /// <summary>
        /// setDefaultValues
        /// </summary>
        ///
        protected override Result SetDefaultValues()
        {
            // Overrides the base defaults and is also called by RestartProcess. It loads the
            // workflow configuration and rebuilds every component this applet keeps in its list.
            // The configuration result is merged into end after the success test has already
            // passed, so the components are still created when the configuration is missing.
            Result end = base.SetDefaultValues();

            if (end.IsSuccess)
            {
                //Load Config Files
                end += LoadWorkFlowConfig();

                // A new, empty indicator table replaces any earlier one. Setting "IsPerfLoaded" to
                // false makes OnLoadPerfIndsGrid fetch the asset's indicators the first time the
                // grid is shown.
                htPerfInds = new Hashtable();

                this.SaveStateValue("PerfIndHT", htPerfInds);
                this.SaveStateValue("IsPerfLoaded", false);
                ////should be defaulted to false, duplicate wo sets to true
                this.SaveStateValue("DuplicatingWorkOrder", false);

                // "PlannedQty" starts at 1. Only duplication overwrites it, and only duplication
                // makes the save rule compare it with the order's quantity.
                this.SaveStateValue("PlannedQty", 1);

                //Setup Needed Components
                IWorkOrder woWorkOrder = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
                // Every work order this applet builds has ProcessCollectionsRecursively set and
                // AutoLoad turned off; RestartProcesswithActivity and
                // RestartProcessWithSameInformation repeat both settings.
                woWorkOrder.ProcessCollectionsRecursively = true;
                woWorkOrder.AutoLoad = false;
                CompList.Add(woWorkOrder, bo_WorkOrder);

                IMilestone msMilestone = (IMilestone)this.NewComponent("Welririx.WorkManagement.Milestone");
                msMilestone.AutoLoad = true;
                // The milestone component is the only one here created with AutoLoad on.
                // InitialLoad later sets its code from the order's milestone.
                CompList.Add(msMilestone, bo_Milestone);

                IActivityDefinition adActivity = (IActivityDefinition)this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
                adActivity.AutoLoad = false;
                CompList.Add(adActivity, bo_Activity);

                IActivityWorkFlow msWorkFlow = (IActivityWorkFlow)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
                CompList.Add(msWorkFlow, bo_WorkFlow);

                IActivityWorkFlowCollection msWorkFlowCol = (IActivityWorkFlowCollection)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
                CompList.Add(msWorkFlowCol, bo_WorkFlowCol);

                IActivityDetailType msDetailType = (IActivityDetailType)this.NewComponent("Welririx.WorkManagement.ActivityDetailType");
                CompList.Add(msDetailType, bo_MSDetailType);

                IActivityDetailTypeCollection msDetailTypeCol = (IActivityDetailTypeCollection)this.NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
                CompList.Add(msDetailTypeCol, bo_MSDetailTypeCol);

                // The order's activity-detail collection is registered under its own list key next
                // to the order.
                CompList.Add(woWorkOrder.ActivityDetails, "MilestoneDetailCollection");

                ITaskDefinitionCollection taskCol = (ITaskDefinitionCollection)this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
                // One task definition collection is registered under both the full-task key and
                // the checked-task key. The handlers that choose tasks later register a separate
                // checked collection under bo_CheckTaskCol, and RestartProcesswithActivity,
                // RestartProcessWithSameInformation and SaveSelectedTask remove the old entry
                // first.
                CompList.Add(taskCol, bo_TaskCol);
                CompList.Add(taskCol, bo_CheckTaskCol);

                ITaskDefinition task = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
                CompList.Add(task, bo_Task);

                IAssetWarrantyCollection wrtyCol = (IAssetWarrantyCollection)this.NewComponent("Welririx.AssetManagement.AssetWarrantyCollection");
                // The warranty collection is cleared and refilled from the order's asset each time
                // the third page loads.
                CompList.Add(wrtyCol, m_AssetWarranty);

                IEstimatedTask etTask = (IEstimatedTask)this.NewComponent("Welririx.WorkManagement.EstimatedTask");
                CompList.Add(etTask, bo_EstTask);

                IActivitySpotInspectionCollection actSpotCol = (IActivitySpotInspectionCollection)this.NewComponent("Welririx.WorkManagement.ActivitySpotInspectionCollection");
                CompList.Add(actSpotCol, bo_ActSpotCollection);

                IActivitySpotInspection actSpotInsp = (IActivitySpotInspection)this.NewComponent("Welririx.WorkManagement.ActivitySpotInspection");
                CompList.Add(actSpotInsp, bo_ActSpot);

                IHistoricalSpotInspectionDetailCollection histSpotCol = (IHistoricalSpotInspectionDetailCollection)this.NewComponent("Welririx.WorkManagement.HistoricalSpotInspectionDetailCollection");
                CompList.Add(histSpotCol, bo_HistSpotCollection);

                IHistoricalSpotInspectionDetail histSpotInsp = (IHistoricalSpotInspectionDetail)this.NewComponent("Welririx.WorkManagement.HistoricalSpotInspectionDetail");
                CompList.Add(histSpotInsp, bo_HistSpot);

                // From here on, page validation covers only custom controls.
                this.PageValidationMode = PageValidationMode.ValidateOnCustomControlOnly;
            }

            return end;
        } //setDefaultValues
        #endregion

		#region Misc Methods #1: initial load for page specific

        #region InitialLoad (string)
        /// <summary>
        /// The Initial Load For each page has a different AppFunc Applet
        /// The Each Page has different controls and some controls (mainly asset)
        /// and hence different AppFunc Applets, different behaviour
        /// </summary>
        ///
        protected override Result InitialLoad(string id)
        {
            // Runs setup for one control or page. The id is either the asset control's container
            // or the current page name passed in by the parameterless InitialLoad. The
            // asset-control case rebuilds the asset dropdown and applies the Asset rule. Every
            // page case needs the cached configuration, the shared order and the shared workflow
            // component; if any is missing, nothing runs. A null id returns success at once.
            Result end = Result.Success;

            //return immediately if id is null
            if (id == null) return end;

            // The configuration is absent when LoadWorkFlowConfig found no items. In that case
            // only the asset dropdown is rebuilt, and no workflow rule is applied.
            WorkFlowConfig Config = (WorkFlowConfig)this.GetStateValue("_WorkFlowConfig");
            IWorkOrder WO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
            IActivityWorkFlow WF = (IActivityWorkFlow)this.CompList.GetByID(bo_WorkFlow);

            IMilestone ms = (IMilestone)this.CompList.GetByID(bo_Milestone);

            int iAssetType = 0;

            if (id == "uccAssetControl")
            {
                // The asset type comes from the posted value of any control whose key ends in
                // "typecodeEB". When several keys match, the last one enumerated wins, and a
                // non-numeric value throws FormatException. With no match the type stays 0, which
                // lets InitializeAssetControl pick a single allowed type.
                IDictionaryEnumerator ctrlVals = this.VContext.ControlValues.GetEnumerator();
                if (ctrlVals != null)
                {
                    while (ctrlVals.MoveNext())
                    {
                        if (ctrlVals.Key.ToString().EndsWith("typecodeEB"))
                        {
                            iAssetType = int.Parse(ctrlVals.Value.ToString());
                        }
                    }
                }

                AssetControl ac = (AssetControl)FindControl("acAsset");
                if (ac != null)
                {
                    end = this.InitializeAssetControl(iAssetType, WO, ac);
                }

                if (Config != null && WO != null)
                {
                    end += CheckWorkFlowItem("Asset", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);
                }

                return end;
            }
            else if (Config != null && WO != null && WF != null)
            {
                // The shared milestone component and the "CurrentMilestone" state value both
                // receive the order's milestone code before any page branch runs.
                ms.Code = WO.Milestone.Code;
                this.SaveStateValue("CurrentMilestone", ms.Code);

                // Both the bare page name and the slash-prefixed form count as the second page.
                // The close-information handler accepts the same two forms.
                string cPage = (string)this.GetStateValue("CurrentPage");
                if (cPage.CompareTo(m_csActTaskPage) == 0)
                {
                    this.LoadTaskList();
                }
                else if (cPage.CompareTo(m_csSecondPage) == 0 ||
                         cPage.CompareTo("/CreateWorkOrder.aspx") == 0)
                {
                    // The SOP window opened by OpenSOP leaves "CurrentPage" at the second page.
                    // Its view page is excluded here so the second-page setup does not run inside
                    // that window.
                    if (!this.Page.ViewPage.Contains("SOPWithOutSave.aspx"))
                    {
                        if (GetStateValue<bool>("DuplicatingWorkOrder") == true)
                        {
                            end = this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnPrev", true));
                        }

                        // A stored standard work order key above 1 refills the order from that
                        // template every time the second page loads, until the post-submit page
                        // clears the key.
                        int nStdWrkOrdKey = Welririx.Core.Converter.CastToInt(this.GetStateValue("StandardWorkOrderKey"));
                        if (nStdWrkOrdKey > 1)
                        {
                            WO.FillFromStandardWorkOrder(nStdWrkOrdKey);
                        }

                        // A milestone key of 0 becomes 1. CheckWorkFlowItem treats only keys above
                        // 1 as milestones, so for key 1 it reads the activity's constraints
                        // instead of the milestone workflow.
                        if (WO.Milestone.MilestoneKey == 0)
                        {
                            WO.Milestone.MilestoneKey = 1;
                        }

                        int iMilKey = WO.Milestone.MilestoneKey;
                        int iActDefKey = WO.Activity.ActivityDefinitionKey;

                        // Each field group gets its create option in this fixed order. The
                        // returned results are not collected, so one failing rule does not stop
                        // the others or the page.
                        this.CheckWorkFlowItem
                            ("Asset", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("Address", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("LocationInformation", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("AssignmentInformation", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("Scheduling", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("ProductionUnits", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("BudgetNumber", iMilKey, iActDefKey, Config);
                        this.CheckWorkFlowItem
                            ("CloseInformation", iMilKey, iActDefKey, Config);

                        // On a normal pass, outage, potential service request and unit of measure
                        // are taken from the activity. Duplication and
                        // RestartProcessWithSameInformation set "AddWithSameInfo" to true, so the
                        // copied values stay.
                        bool bAddWithSameInfo = false;
                        if (this.GetStateValue("AddWithSameInfo") != null)
                        {
                            bAddWithSameInfo = GetStateValue<bool>("AddWithSameInfo");
                        }
                        if (!bAddWithSameInfo)
                        {
                            WO.CausesOutage = WO.Activity.CausesOutage;
                            WO.PotentialServiceRequest = WO.Activity.PotentialServiceRequest;
                            WO.UnitOfMeasure = WO.Activity.AverageDailyProductionUnit;

                            this.SaveStateValue("AddWithSameInfo", false);
                        }

                        // The detail pages are mandatory for this page. A failure is thrown as a
                        // ResultException rather than returned, so the page load stops there.
                        end = LoadDetailPages(WO);
                        if (!end.IsSuccess)
                        {
                            throw new ResultException(end);
                        }

                        IWorkOrder aWO = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                        // The information button is disabled only when there is no SOP text to
                        // show. The SOP view shows the milestone comments when there are any,
                        // otherwise the activity's standard operating procedures.
                        if ((aWO != null) && (aWO.Milestone.Comments.Length == 0) && (aWO.Activity.StandardOperatingProcedures.Length == 0))
                        { //info.gif icon to only be greyed out on the 1st work order page.
                            end += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", true));
                        }

                        // In a modal session the asset and group-project info viewers are switched
                        // off.
                        end += CreateWorkOrder_CheckModal();
                    } //if not no data found
                }
                else if (cPage.CompareTo(m_csThirdPage) == 0)
                {
                    // The third page applies the close, major-failure, usage and comment rules. It
                    // then sets the failures grid's visibility from the asset key, and finally
                    // applies the failure rule, which sets the grid's visibility itself. The
                    // failure rule's option therefore decides the final state.
                    this.CheckWorkFlowItem
                        ("CloseInformation", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);
                    this.CheckWorkFlowItem
                        ("MajorFailure", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);
                    this.CheckWorkFlowItem
                        ("Usage", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);
                    this.CheckWorkFlowItem
                        ("Comments", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);
                    //Set the failures grid to visible if we have asset
                    //Set the failures wfi
                    if (end.IsSuccess)
                    {
                        Grid grdFailure = (Grid)this.FindControl("gFailures");
                        if (grdFailure != null)
                        {
                            if (WO.Asset.AssetKey > 1)
                            {
                                grdFailure.Visible = true;
                            }
                            else
                            {
                                grdFailure.Visible = false;
                            }
                        }
                    }

                    this.CheckWorkFlowItem
                        ("FailureInformation", WO.Milestone.MilestoneKey,
                        WO.Activity.ActivityDefinitionKey, Config);

                    //Set Perf Inds Grid to visible or not...
                    if (end.IsSuccess)
                    {
                        Grid grdPerf = (Grid)this.FindControl("gPerfInds");
                        if (grdPerf != null)
                        {
                            // Performance indicators are shown only for an order with an asset key
                            // above 1 and an asset type other than 100. On its first display the
                            // grid fetches the asset's indicators.
                            if (WO.Asset.AssetKey > 1 && WO.AssetType.AssetType != 100)
                            {
                                grdPerf.Visible = true;

                                end += this.OnLoadPerfIndsGrid();
                            }
                            else
                            {
                                grdPerf.Visible = false;
                            }
                        }
                    }

                    if (end.IsSuccess)
                    {
                        // Warranties are rebuilt from the asset on every load: the collection is
                        // cleared, the asset is reloaded, and matching warranties are added. The
                        // grid is hidden when none remain, including when no asset key above 1 is
                        // set.
                        IAssetWarrantyCollection awc = (IAssetWarrantyCollection)CompList.GetByID(m_AssetWarranty);
                        Grid grdWrty = (Grid)this.FindControl("gWarranty");

                        if (awc != null && grdWrty != null)
                        {
                            awc.Clear();
                            end = WO.Asset.LoadByKey();
                            if (end.IsSuccess && WO.Asset.AssetKey > 1)
                            {
                                foreach (IAssetWarranty aw in WO.Asset.Warranties)
                                {
                                    // Only warranties that expire today or later are listed. For
                                    // example, one that expired yesterday is skipped, and one
                                    // expiring today is kept.
                                    if (aw.ExpireDate >= ServerApplication.GetDateToday())
                                    {
                                        end += awc.Add(aw);
                                    } //if aw not expired
                                } //foreach aw
                            } //if asset exists

                            if (awc.Count > 0)
                            {
                                grdWrty.Visible = true;
                            }
                            else
                            {
                                grdWrty.Visible = false;
                            }
                        } //if not nulls
                    } //if end.IsSuccess
                } //if m_csThirdPage
            }

            return end;
        } //InitialLoad
        #endregion

        #region InitializeAssetControl
        /// <summary>
        /// Restricts the asset control to the asset types and unit types of the activity
        /// </summary>
        private Result InitializeAssetControl(int iAssetType, IWorkOrder oWorkOrder, AssetControl ac)
        {
            // Limits the asset control to the asset types allowed for the activity, passes it the
            // unit types for the chosen type, and builds its dropdown.
            // SecureAssetTypesForActivityDefinition returns the type list string, and the
            // assetTypes list is read back after the call.
            Result end = Result.Success;
            string assetTypeList = "";
            IActivityAssetTypeCollection actAssetTypes = this.NewComponent<IActivityAssetTypeCollection>();
            List<int> assetTypes = new List<int>();

            assetTypeList = SecureAssetTypesForActivityDefinition(assetTypeList, assetTypes, actAssetTypes);
            ac.AssetTypeList = assetTypeList;

            // With no posted type (0) and exactly one allowed type, that type is written to the
            // order and used for the unit types. With two or more allowed types, the 0 stays, and
            // GetActivityUnitTypes then matches no rows and returns "".
            if (iAssetType == 0 && assetTypes.Count == 1)
            {
                oWorkOrder.AssetType.AssetType = assetTypes[0];
                iAssetType = assetTypes[0];
            }

            ac.AssetListID = "DirectlySpecified";
            ac.DefaultUnitTypes = GetActivityUnitTypes(iAssetType, actAssetTypes);
            end = ac.CreateDropDownList();

            return end;
        } //InitializeAssetControl
        #endregion

        #region LoadDetailPages
        /// <summary>
        /// Loads the detail pages of the work order onto the form
        /// </summary>
        private Result LoadDetailPages(IWorkOrder workOrder)
        {
            // Adds the global work-order detail pages for the second page to the page's form. The
            // hosting page must be the framework Page type, because the form is taken from that
            // cast.
            Result end = Result.Success;
            Welririx.UI.Web.Controls.Page page = this.Page as Welririx.UI.Web.Controls.Page;
            WorkOrderDetailPages detailPages = new WorkOrderDetailPages(this);

            end = detailPages.Add<IGlobalWODetailPageCollection>(workOrder, m_csSecondPage, page.Form, false);

            return end;
        } //LoadDetailPages
        #endregion

        #region InitialLoad
        /// <summary>
        /// InitialLoad for the current page
        /// </summary>
        protected override Result InitialLoad()
        {
            // Runs InitialLoad for the stored page, then second-stage setup by page. The extra
            // pages get the service-request searches, step one gets the activity tree, the second
            // page gets the asset control swap, the third page gets the indicators, and the
            // post-submit page gets the summary. Only a successful first stage leads to the
            // second. A pending asset key from the map is applied last on every page, whatever the
            // earlier results were.
            Result end = Result.Success;
            string cPage = (string)this.GetStateValue("CurrentPage");

            end = this.InitialLoad(cPage);
            if (end.IsSuccess)
            {
                if (cPage == m_csExtraPage || cPage == m_csExtraPage2)
                {
                    // The request number box is filled only when a number is stored and the box
                    // exists; otherwise the box is hidden. The standard work order default goes
                    // only onto the first extra page. The stored number must be an int, because it
                    // is unboxed directly.
                    if (this.GetStateValue("ServiceRequestNumber") != null &&
                        this.GetDecoratedName(m_ServiceRequest_EditBox_ID) != null)
                    {
                        this.SetControlValue(this.GetDecoratedName(m_ServiceRequest_EditBox_ID),
                            (int)this.GetStateValue("ServiceRequestNumber"));
                        if (cPage == m_csExtraPage)
                        {
                            this.SetControlValue(this.GetDecoratedName("ebStandardWorkOrder"),
                                Welririx.Core.Converter.CastToString(this.GetStateValue("SRDefaultSWOName")));
                        }
                    }
                    else
                    {
                        this.SetControlAttribute(this.GetDecoratedName(m_ServiceRequest_EditBox_ID), "Visible", false);
                    }
                }

                // The first extra page lists earlier work orders of the same request type; the
                // second lists assets at the request's address.
                if (cPage == m_csExtraPage)
                {
                    end = this.PerformWorkOrderSearch();
                }
                else if (cPage == m_csExtraPage2)
                {
                    end = this.PerformAssetSearch();
                }
                else
                {
                    if (cPage == m_csDefaultPage)
                    {
                        this.SaveStateValue("CurrentPage", m_csDefaultPage);
                        IWorkOrder woStep1 = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        // An asset type that carries a component type code gets the specific tree
                        // population; any other order gets the general one.
                        if (woStep1.AssetType.ComponentTypeCode.Length > 0)
                        {
                            end = this.PopulateSpecificChildNodes("Root");
                        }
                        else
                        {
                            end = this.PopulateChildNodes("Root");
                        }

                        // An activity already on the order (key above 1) is reselected in the tree
                        // through its "Activity."-prefixed node ID. This is the same ID format
                        // that DisplayActivitiesofGroup builds.
                        if (woStep1.Activity.ActivityDefinitionKey > 1)
                        {
                            this.Page.AddCommand(new CmdTreeSelectNode(IDC_ACTIVITY_TREE,
                                "Activity." + woStep1.Activity.ActivityCode));
                        }

                        end = this.SwapView("UserControlContainer1", PagePath + "/WorkOrderInfoPanel.ascx");
                    }
                    else if (cPage == m_csSecondPage)
                    {
                        // The asset control is swapped in only when the view page is exactly the
                        // bare second-page name. IsClean is cleared here; Close, the SOP window
                        // and a successful commit set it again.
                        if (this.Page.ViewPage == m_csSecondPage)
                        {
                            end = this.SwapView("uccAssetControl", PagePath + "/WOAssetControl.ascx");
                        }
                        this.IsClean = false;
                    }
                    else if (cPage == m_csThirdPage && end.IsSuccess)
                    {
                        // The third page shows indicators under the same rule as the third-page
                        // branch of InitialLoad(string): an asset key above 1 and an asset type
                        // other than 100.
                        IWorkOrder woPage2 = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        if (woPage2 != null)
                        {
                            Grid grdPerf = (Grid)this.FindControl("gPerfInds");
                            if (grdPerf != null)
                            {
                                if (woPage2.Asset.AssetKey > 1 && woPage2.AssetType.AssetType != 100)
                                {
                                    grdPerf.Visible = true;
                                    end += this.OnLoadPerfIndsGrid();
                                }
                                else
                                {
                                    grdPerf.Visible = false;
                                }
                            }
                        }
                    }

                    // After submit, the stored standard work order key is cleared, so a following
                    // order in the session is not refilled from it. The summary box receives the
                    // text only when GetSummaryString succeeded.
                    if (cPage == "PostSubmitWO.aspx")
                    {
                        this.ClearStateValue("StandardWorkOrderKey");
                        string sSummary = "";
                        end = GetSummaryString(out sSummary);
                        if (end.IsSuccess)
                        {
                            SubProcessBox summaryBox = (SubProcessBox)this.FindControl("SummarySubProcessBox");
                            summaryBox.Inner = sSummary;
                        }
                    }
                }

                // The SOP window is display-only. IsClean is set, and the text box shows the
                // milestone comments when there are any, otherwise the activity's standard
                // operating procedures.
                if (this.VContext.Page.ViewPage.ToString().IndexOf("SOPWithOutSave") >= 0)
                {
                    this.IsClean = true;
                    HTMLComments sop = (HTMLComments)this.FindControl("HTMLSOP");
                    if (sop != null)
                    {
                        IWorkOrder woSop = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        if (woSop != null)
                        {
                            if (woSop.Milestone.Comments.Length > 0)
                            {
                                sop.Text = woSop.Milestone.Comments;
                            }
                            else
                            {
                                sop.Text = woSop.Activity.StandardOperatingProcedures;
                            }
                        }
                    }
                }
            }

            //SetDefaultValues sets the search criteria and so the loadinitial is run before
            //the form is processed that populates the asset/asset type. The initial load populates the wo using
            //whatever is in the fields at that point and hence overrides whatever is there currently...weird.
            if (this.GetStateValue(m_STATE_CompKeyFromMap) != null)
            {
                // The asset key from the map is applied after the page setup above and then
                // cleared, so it takes effect on exactly one load. The asset type is taken from
                // the loaded asset so that the order's two fields match.
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                wo.Asset.AssetKey = Welririx.Core.Converter.CastToInt(GetStateValue(m_STATE_CompKeyFromMap));
                wo.Asset.LoadByKey();

                wo.AssetType = wo.Asset.AssetType;

                this.ClearStateValue(m_STATE_CompKeyFromMap);
            }

            return end;
        } //InitialLoad
        #endregion

        #endregion

        #region Misc Methods #2: load work flow config

        #region LoadWorkFlowConfig
        /// <summary>
        /// Calls the methods to load in the Config files
        /// </summary>
        private Result LoadWorkFlowConfig()
        {
            // Loads the workflow configuration from the application path and caches it in state
            // under "_WorkFlowConfig", where InitialLoad and GetWorkFlowDefaultString read it. A
            // load failure is returned as is and nothing is cached.
            Result end = Result.Success;

            string AppPath = ServerApplication.SysConfig.ApplicationPath;
            WorkFlowConfig Config = new WorkFlowConfig();

            end = Config.Load(AppPath);

            //If a config file has not been found -> no data found
            if (end.IsSuccess)
            {
                // A configuration with no items shows a localized message and returns NoDataFound
                // without caching anything. InitialLoad then finds no configuration and skips
                // every workflow rule.
                if (Config.Items.Count == 0)
                {
                    string sTmp = "Check Config File";
                    end = this.LoadLocalString(ref sTmp, "CheckConfigFile");
                    this.OpenMessageBox(sTmp);

                    end = Result.NoDataFound;
                }
                else
                {
                    this.SaveStateValue("_WorkFlowConfig", Config);
                }
            }
            return end;
        }
        #endregion

        #endregion

        #region Close

        /// <summary>
        /// Close
        /// </summary>
        public Result Close()
        {
            // Chooses how to leave the wizard from the session's origin. A service-request session
            // closes back with the order and the request, a modal session closes with the work
            // order number, the SOP window closes without saving, and everything else uses the
            // base close. IsClean is set first in every branch.
            Result end = Result.Success;
            this.IsClean = true;

            // The `as int?` conversion yields no value when the number is missing or stored as
            // another type; such sessions fall through to the later branches.
            int? nSRNum = this.GetStateValue("ServiceRequestNumber") as int?;
            if (nSRNum.HasValue)
            {
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                // Only the number is set on the new request component; it is not loaded before
                // being handed to the close call.
                IServiceRequest sr = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest", CurrentUser);
                sr.ServiceRequestNumber = nSRNum.Value;

                if (this.GetStateValue("UseCloseModalView") != null)
                {
                    end = this.CloseModalView(true, wo, sr);
                }
                else
                {
                    end = this.CloseView(true, wo, sr);
                }
            }
            else if (this.GetStateValue("UseCloseModalView") != null)
            {
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                if (wo != null)
                {
                    // A modal session without a shared order returns success and does not close
                    // the view.
                    end = this.CloseModalView(true, wo.WorkOrderNumber);
                }
            }
            else if (this.Page.ViewPage.Contains("SOPWithOutSave.aspx"))
            {
                end += this.CloseView(false);
            }
            else
            {
                end = base.CloseView();
            }
            return end;
        } //Close

        /// <summary>
        /// CloseRule
        /// </summary>
        public Result CloseRule()
        {
            // The service-request handling is the same as in Close. Every other session, including
            // a modal one, goes to DefaultCloseRule.
            Result end = Result.Success;

            int? nSRNum = this.GetStateValue("ServiceRequestNumber") as int?;
            if (nSRNum.HasValue)
            {
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                IServiceRequest sr = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest", CurrentUser);
                sr.ServiceRequestNumber = nSRNum.Value;

                if (this.GetStateValue("UseCloseModalView") != null)
                {
                    end = this.CloseModalView(true, wo, sr);
                }
                else
                {
                    end = this.CloseView(true, wo, sr);
                }
            }
            else
            {
                end = this.DefaultCloseRule();
            }
            return end;
        } //CloseRule

        /// <summary>
        /// CloseWorkOrderDecision
        /// </summary>
        public Result CloseWorkOrderDecision(params object[] val)
        {
            // Message-box callback: only a first value equal to "Ok" runs the default close rule.
            // A first value that is not a string throws on the cast, and an empty array closes
            // nothing.
            Result end = Result.Success;
            if (val != null && val.Length > 0 && (string)val[0] == "Ok")
            {
                end = this.DefaultCloseRule();
            }
            return end;
        } //CloseWorkOrderDecision

        #endregion

        #region Protected Method: CleanUpStateSettings (AppsPageBase)

        /// <summary>
        /// Clears this applet's routing, origin, duplication and performance keys after the base
        /// cleanup. Any state key that is not cleared here stays visible to the next session of
        /// this applet, so a new key added elsewhere belongs in this list.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings ();

            this.ClearStateValue("PerfIndHT");
            this.ClearStateValue("IsPerfLoaded");

            this.ClearStateValue("CurrentMilestone");
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("CurrentMode");
            this.ClearStateValue("AssetIsRequiredToComplete");
            this.ClearStateValue("ActivityCode");
            this.ClearStateValue("ActivityKey");
            this.ClearStateValue("AssetTypeList");
            this.ClearStateValue(bo_AssetType);
            this.ClearStateValue("PopupSession");
            this.ClearStateValue("UseCloseModalView");

            this.ClearStateValue("TaskDefinitionList");

            this.ClearStateValue("_WorkFlowConfig");
            this.ClearStateValue("ServiceRequestNumber");
            this.ClearStateValue("IncidentNumber");
            this.ClearStateValue("ParentAppletID");
            this.ClearStateValue("UseApplicationKey");

            this.ClearStateValue(m_STATE_CompKeyFromMap);
            this.ClearStateValue("SRDefaultSWOName");

            this.ClearStateValue("AddWithSameInfo");
            this.ClearStateValue("DuplicatingWorkOrder");
            this.ClearStateValue("PlannedQty");
        } //CleanUpStateSettings(AppsPageBase)

        #endregion

        #region Misc Methods #3: display the Activities for the given tree and group

        #region DisplayActivitiesofGroup
        /// <summary>
        /// DisplayActivitiesofGroup
        /// </summary>
        private void DisplayActivitiesofGroup(string sNodeId, string group_code, IActivityDefinitionCollection act_types)
        {
            // Adds one leaf node per activity that has not expired. An activity passes when its
            // expire date equals DateTime.MinValue or is later than now; for example, one expiring
            // tomorrow is shown and one that expired an hour ago is not. An empty collection marks
            // the group node as having no children.
            DateTime dtNow = ServerApplication.GetDateNow();
            DateTime dtExpPattern = new DateTime(1, 1, 1);

            if (act_types.Count > 0)
            {
                foreach (IActivityDefinition act_type in act_types)
                {
                    DateTime dtExpTest = act_type.ExpireDate;
                    if (dtExpTest.CompareTo(dtExpPattern) == 0 ||
                        act_type.ExpireDate.CompareTo(dtNow) > 0)
                    {
                        // The "Activity."-prefixed locator is what OnNextFromActivityTree strips
                        // to get the code back, and what InitialLoad uses to reselect the node.
                        // The node text is the bare code.
                        string strLocator = "Activity." + act_type.ActivityCode;
                        string strDescription = act_type.ActivityCode;
                        TreeNodeWeb newTreeNode = new TreeNodeWeb(strLocator, strDescription);
                        newTreeNode.IconUrl = "page";
                        
                        this.Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, newTreeNode));
                        // Each activity node is closed off as soon as it is added, so the tree
                        // shows it with no children to expand.
                        this.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, strLocator));
                    } //if dtNow
                }
            }
            else
            {
                this.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sNodeId));
            }

        } //DisplayActivitiesofGroup
        #endregion

        #region Save Button / Navigation Bar

        /// <summary>
        /// DisableSaveButton
        /// </summary>
        private void DisableSaveButton(System.Web.UI.Page page)
        {
            // Finds the first HtmlForm among the page's top-level controls, searches it for a
            // navigation bar, and disables that bar's predefined Save button through a page
            // command.
            if (page != null && page.Controls.Count > 0)
            {
                HtmlForm form = null;
                foreach (object ctrl in page.Controls)
                {
                    form = ctrl as HtmlForm;
                    if (form != null)
                    {
                        break;
                    }
                }

                if (form != null)
                {
                    NavigationBar navBar = findNavBar(form);
                    if (navBar != null)
                    {
                        Button saveButton = null;
                        foreach (Button btn in navBar.Items)
                        {
                            if (btn.PredefinedType == Button.PredefinedButtons.Save)
                            {
                                saveButton = btn;
                                break;
                            }
                        }
                        this.Page.AddCommand(new CmdSetInternalButtonDisabled(saveButton.ID, true));
                    }
                }
            }
        } //DisableSaveButton

        /// <summary>
        /// findNavBar
        /// </summary>
        private NavigationBar findNavBar(System.Web.UI.Control cont)
        {
            // Depth-first search: a control is checked before its children, and children are
            // checked in order. The first NavigationBar found is returned; null means there is
            // none.
            if (cont is NavigationBar)
            {
                return cont as NavigationBar;
            }

            if (cont.HasControls())
            {
                for (int i = 0; i < cont.Controls.Count; i++)
                {
                    NavigationBar navBar = findNavBar(cont.Controls[i]);
                    if (navBar != null)
                    {
                        return navBar;
                    }
                }
            }
            return null;
        } //findNavBar

        #endregion

        #endregion

        #region Location / Map

        /// <summary>
        /// OnAddressPopupClosed
        /// </summary>
        public Result OnAddressPopupClosed(object primaryKey)
        {
            // Callback for the closed address popup; it changes nothing and returns success.
            return Result.Success;
        }

        /// <summary>
        /// SetAsset
        /// </summary>
        public Result SetAsset(IComponent SelectedComp)
        {
            // Sends a selected component down the same workflow-checked path as a map selection.
            return OnMapDrawerSetLocation(SelectedComp);
        }

        /// <summary>
        /// SetLocationXY
        /// </summary>
        public Result SetLocationXY(double X, double Y)
        {
            // Writes the coordinates only when the shared order exists, and returns success either
            // way.
            Result end = Result.Success;
            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
            if (wo != null)
            {
                wo.XCoordinate = X;
                wo.YCoordinate = Y;
            }
            return end;
        } //SetLocationXY

        /// <summary>
        /// OnMapDrawerSetLocation
        /// </summary>
        public Result OnMapDrawerSetLocation(IComponent SelectedComp)
        {
            // Applies a map selection to the order when the workflow allows it. An asset sets type
            // and key and reloads the asset child applet; an address sets the key and notifies the
            // address applet. For any other component type, or a null order or component, nothing
            // happens.
            Result end = Result.Success;
            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            if (wo != null && SelectedComp != null)
            {
                if (SelectedComp is IBaseAsset)
                {
                    string sAssetDefault;
                    end += GetWorkFlowDefaultString("Asset", out sAssetDefault);
                    // Display-only and not-present options block the change and add a warning. Any
                    // other option, including a null string when there is no shared order, lets
                    // the selection through.
                    if (sAssetDefault != "CreateAssetDisplayOnly" && sAssetDefault != "CreateAssetNotPresent")
                    {
                        IBaseAsset asset = (IBaseAsset)SelectedComp;
                        wo.AssetType.AssetType = asset.AssetType.AssetType;
                        wo.Asset.AssetKey = asset.AssetKey;

                        // The child applet is found by name. If it is absent, the order still
                        // changes but no control refreshes. The call's result replaces the merged
                        // result.
                        VisualDelegate assetDelegate = this.FindChild("Welririx.AssetManagement.Asset");
                        if (assetDelegate != null)
                        {
                            end = this.CallChildApplet(assetDelegate, "LoadPrimaryKey", asset.AssetKey);
                        }
                    }
                    else
                    {
                        end += new Result(-1, ResultSeverity.Warning, LoadLocalString("ActConstCannotSetAsset"));
                    }
                }
                else if (SelectedComp is IAddress)
                {
                    string sAddressDefault;
                    end += GetWorkFlowDefaultString("Address", out sAddressDefault);
                    if (sAddressDefault != "CreateAddressDisplayOnly" && sAddressDefault != "CreateAddressNotPresent")
                    {
                        wo.Address.AddressKey = Welririx.Core.Converter.CastToInt(SelectedComp.PrimaryKey);

                        VisualDelegate addressDelegate = this.FindChild("Welririx.Property.AddressFullApplet");
                        if (addressDelegate != null)
                        {
                            end = this.CallChildApplet(addressDelegate, "OnAddrPopupClose", wo.Address.AddressKey);
                        }
                    }
                    else
                    {
                        end += new Result(-1, ResultSeverity.Warning, LoadLocalString("ActConstCannotSetAddress"));
                    }
                }
            }
            return end;
        } //OnMapDrawerSetLocation

        /// <summary>
        /// SetPopupMethodonUnitIDField
        /// </summary>
        public Result SetPopupMethodonUnitIDField()
        {
            // Runs when the asset dropdown changes. For a real type, it sends the activity's unit
            // types for that type to the matching child applet, and it enables Save only when the
            // asset type grants create access to work orders. An empty value or the control's
            // null-applet value instead replaces the order's asset type with a new, empty
            // component.
            Result end = Result.Success;
            string sAssetType = (string)this.GetControlValue(this.GetDecoratedName("acAsset_ddl"));

            if (sAssetType != "" && sAssetType != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                // The child delegate is matched by a unique name containing the dropdown's
                // decorated name without "_ddl". For example, a name ending in "acAsset_ddl" is
                // matched as "acAsset".
                string sControlName = this.GetDecoratedName("acAsset_ddl").Replace("_ddl", "");
                foreach (VisualDelegate vd in this.ChildDelegates)
                {
                    ContainedVisualDelegate cvd = vd as ContainedVisualDelegate;
                    if (cvd != null && cvd.UniqueName.Contains(sControlName))
                    {
                        end = this.CallChildApplet(cvd, "SetDefaultUnitTypes",
                            GetActivityUnitTypes(Welririx.Core.Converter.CastToInt(sAssetType)));
                    }
                }

                // A throwaway asset type component carries the selected type only for the access
                // check; the order's own asset type is not changed here.
                IAssetType assetType = this.NewComponent<IAssetType>();
                assetType.AssetType = Welririx.Core.Converter.CastToInt(sAssetType);
                if (assetType.HasWorkOrderAccess(AssetTypeAccessType.Create))
                {
                    end = this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnSave", false));
                }
                else
                {
                    end = this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnSave", true));
                }
            }
            else
            {
                IWorkOrder wo = this.CompList.GetById<IWorkOrder>(bo_WorkOrder);
                wo.AssetType = this.NewComponent<IAssetType>();
            }
            return end;
        } //SetPopupMethodonUnitIDField

        /// <summary>
        /// OnStatusPopupClose
        /// </summary>
        public Result OnStatusPopupClose()
        {
            // Closing the status popup is handled exactly like a milestone code change.
            Result end = Result.Success;
            end = this.OnMilestoneCodeChange();
            return end;
        } //OnStatusPopupClose

        /// <summary>
        /// GetAgencyPageExtension
        /// </summary>
        protected override Result GetAgencyPageExtension(out AgencyPageExtensionColl coll, out string pagename)
        {
            // On the personalization page, only extensions whose applet name equals the activity's
            // detail page are kept. Other pages get the base list unchanged, and the SOP window
            // gets null. The reported page name is always the personalization page.
            Result end = Result.Success;
            coll = null;

            if (!this.Page.ViewPage.Contains("SOPWithOutSave.aspx"))
            {
                string sBasePageName = "";
                AgencyPageExtensionColl baseColl = null;
                end = base.GetAgencyPageExtension(out baseColl, out sBasePageName);
                if (end.IsSuccess && baseColl != null)
                {
                    string cPage = (string)this.GetStateValue("CurrentPage");
                    if (cPage.CompareTo(m_csDefaultExtraPage) == 0)
                    {
                        IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        wo.Activity.LoadByID();
                        if (wo != null)
                        {
                            string sDetailPage = wo.Activity.DetailPage;
                            coll = new AgencyPageExtensionColl();
                            // The comparison is exact and case-sensitive, so an activity without a
                            // detail page name matches only extensions whose applet name is empty.
                            foreach (AgencyPageExtension ext in baseColl)
                            {
                                if (ext.AppletName.CompareTo(sDetailPage) == 0)
                                {
                                    coll.Add(ext);
                                }
                            }
                        }
                    }
                    else
                    {
                        coll = baseColl;
                    }
                }
            }

            pagename = m_csDefaultExtraPage;
            return end;
        } //GetAgencyPageExtension

        #endregion

        #region Misc Methods #6: check work flow items (by type)

        #region CheckWorkFlowItem_Asset
        /// <summary>
        /// CheckWorkFlowItem_Asset
        /// </summary>
        public Result CheckWorkFlowItem_Asset(string DefaultString)
        {
            // Applies the asset create option. Required marks the control required.
            // Required-for-completion only stores a state flag, which the save rule enforces once
            // a completion date is entered. Display-only sets DisabledCanEdit, and not-present
            // hides the control. Any other option leaves the control as it is.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateAssetRequired":
                    {
                        //Set the Asset Control to Required
                        AssetControl AssetCon = (AssetControl)this.FindControl("acAsset");

                        if (AssetCon != null)
                        {
                            AssetCon.AssetRequired = true;
                        }
                        break;
                    } //AssetRequired
                case "CreateAssetRequiredforCompletion":
                    {
                        //Set the Asset Control to Required
                        this.SaveStateValue("AssetIsRequiredToComplete", true);

                        break;
                    } //AssetRequired to Complete
                case "CreateAssetDisplayOnly":
                    {
                        //Display only
                        AssetControl AssetCon = (AssetControl)this.FindControl("acAsset");
                        if (AssetCon != null)
                        {
                            AssetCon.DisabledCanEdit = true;
                        }

                        break;
                    } //DisplayOnly
                case "CreateAssetNotPresent":
                    {
                        AssetControl AssetCon = (AssetControl)this.FindControl("acAsset");
                        if (AssetCon != null)
                        {
                            AssetCon.Visible = false;
                        }
                        break;
                    } //NotPresent
            } //switch DefaultString

            return end;
        } //CheckWorkFlowItem_asset

        #endregion

        #region CheckWorkFlowItem_Address
        /// <summary>
        /// CheckWorkFlowItem_Address
        /// </summary>
        public Result CheckWorkFlowItem_Address(string DefaultString)
        {
            // Address options make the address control required, switch it to the display-only
            // control type, or hide it. The control is looked up by its container ID, and a
            // missing control is skipped.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateAddressRequired":
                    {
                        //Set the Address Control to Required
                        AddressControl AddressCon = (AddressControl)this.FindControl(
                            "uccWorkOrderAddressControl");

                        if (AddressCon != null)
                        {
                            AddressCon.Required = true;
                        }
                        break;
                    } //Required
                case "CreateAddressDisplayOnly":
                    {
                        //Display only
                        AddressControl AddressCon = (AddressControl)this.FindControl(
                            "uccWorkOrderAddressControl");
                        if (AddressCon != null)
                        {
                            AddressCon.Type = AddressControl.ControlType.DisplayOnly;
                        }

                        break;
                    } //DisplayOnly
                case "CreateAddressNotPresent":
                    {
                        AddressControl AddressCon = (AddressControl)this.FindControl(
                            "uccWorkOrderAddressControl");
                        if (AddressCon != null)
                        {
                            AddressCon.Visible = false;
                        }
                        break;
                    } //NotPresent
            } //switch DefaultString

            return end;
        } //CheckWorkFlowItem_address

        #endregion

        #region CheckWorkFlowItem_LocationInformation
        /// <summary>
        /// CheckWorkFlowItem_LocationInformation
        /// </summary>
        public Result CheckWorkFlowItem_LocationInformation(string DefaultString)
        {
            // Location options make the location box required or disabled. Not-present removes the
            // whole location group box from its parent's control collection instead of hiding it.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateLocationRequired":
                    {
                        //Set the Location Control to Required
                        EditBox Loc = (EditBox)this.FindControl("ebLocationInfo");
                        if (Loc != null)
                        {
                            Loc.Required = true;
                        }
                        break;
                    } //Required
                case "CreateLocationDisplayOnly":
                    {
                        EditBox Loc = (EditBox)this.FindControl("ebLocationInfo");
                        if (Loc != null)
                        {
                            Loc.Enabled = false;
                        }
                        break;
                    } //DisplayOnly
                case "CreateLocationNotPresent":
                    {
                        GroupBox Loc = (GroupBox)this.FindControl("gbLocation");
                        if (Loc != null)
                        {
                            Loc.Parent.Controls.Remove(Loc);
                        }

                        break;
                    } //NotPresent
            } //switch

            return end;
        } //CheckWorkFlowItem_LocationInformation
        #endregion

        #region CheckWorkFlowItem_CloseInformation
        /// <summary>
        /// CheckWorkFlowItem_CloseInformation
        /// </summary>
        public Result CheckWorkFlowItem_CloseInformation(string DefaultString)
        {
            // On the second page, each of the three options hides the Save button. On other pages
            // they make the completed-by and completed-date boxes required, disabled or hidden,
            // and both boxes must exist there, because they are used without null checks.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateCloseInfoRequired":
                    {
                        string sPage = (string)this.GetStateValue("CurrentPage");
                        if (sPage.CompareTo(m_csSecondPage) == 0 ||
                            sPage.CompareTo("/CreateWorkOrder.aspx") == 0)
                        {
                            end = this.Page.AddCommand(new CmdSetInternalButtonVisible("btnSave", false));
                        }
                        else
                        {
                            //Set Controls to Required
                            EditBox CloseBy = (EditBox)this.FindControl("ebCompletedBy");
                            EditBox CloseDate = (EditBox)this.FindControl("ebCompletedDateTime");

                            CloseBy.Required = true;
                            CloseDate.Required = true;
                        }

                        break;
                    } //Required
                case "CreateCloseInfoDisplayOnly":
                    {
                        string sPage = (string)this.GetStateValue("CurrentPage");
                        if (sPage.CompareTo(m_csSecondPage) == 0 ||
                            sPage.CompareTo("/" + m_csSecondPage) == 0)
                        {
                            end = this.Page.AddCommand(new CmdSetInternalButtonVisible("btnSave", false));
                        }
                        else
                        {
                            //Display only
                            EditBox CloseBy = (EditBox)this.FindControl("ebCompletedBy");
                            EditBox CloseDate = (EditBox)this.FindControl("ebCompletedDateTime");
                            CloseBy.Enabled = false;
                            CloseDate.Enabled = false;
                        }

                        break;
                    } //DisplayOnly
                case "CreateCloseInfoNotPresent":
                    {

                        string sPage = (string)this.GetStateValue("CurrentPage");
                        if (sPage.CompareTo(m_csSecondPage) == 0 ||
                            sPage.CompareTo("/CreateWorkOrder.aspx") == 0)
                        {
                            end = this.Page.AddCommand(new CmdSetInternalButtonVisible("btnSave", false));
                        }
                        else
                        {
                            EditBox CloseBy = (EditBox)this.FindControl("ebCompletedBy");
                            EditBox CloseDate = (EditBox)this.FindControl("ebCompletedDateTime");
                            CloseBy.Visible = false;
                            CloseDate.Visible = false;
                        }

                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_CloseInformation
        #endregion

        #region CheckWorkFlowItem_AssignmentInformation
        /// <summary>
        /// CheckWorkFlowItem_AssignmentInformation
        /// </summary>
        public Result CheckWorkFlowItem_AssignmentInformation(string DefaultString)
        {
            // The assigned-to box becomes required, disabled or hidden. It must exist on any page
            // where this rule runs, because it is used without a null check.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateAssignmentInfoRequired":
                    {
                        //Set Controls to Required
                        EditBox AssignedTo = (EditBox)this.FindControl("ebAssignedTo");
                        AssignedTo.Required = true;
                        break;
                    } //Required
                case "CreateAssignmentInfoDisplayOnly":
                    {
                        //Display only
                        EditBox AssignedTo = (EditBox)this.FindControl("ebAssignedTo");
                        AssignedTo.Enabled = false;
                        break;
                    } //DisplayOnly
                case "CreateAssignmentInfoNotPresent":
                    {
                        EditBox AssignedTo = (EditBox)this.FindControl("ebAssignedTo");
                        AssignedTo.Visible = false;
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_AssignmentInformation
        #endregion

        #region CheckWorkFlowItem_BudgetNumber
        /// <summary>
        /// CheckWorkFlowItem_BudgetNumber
        /// </summary>
        public Result CheckWorkFlowItem_BudgetNumber(string DefaultString)
        {
            // Acts only when the budget label exists, and then expects the budget container to
            // exist too. Not-present hides both, required marks the container required and styles
            // the label with "RequiredLabel", and display-only disables the container and clears
            // DisabledCanEdit.
            Result res = Result.Success;

            UserControlContainer Con =
                (UserControlContainer)this.FindControl("uccSourceBudgetNum");

            Label Lbl =
                (Label)this.FindControl("lblBudgetNum");

            if (Lbl != null)
            {
                switch (DefaultString)
                {
                    case "CreateBudgetNotPresent":
                        Con.Visible = false;
                        Lbl.Visible = false;
                        break;
                    case "CreateBudgetRequired":
                        Con.Required = true;
                        Lbl.CssClass = "RequiredLabel";
                        break;
                    case "CreateBudgetDisplayOnly":
                        Con.Enabled = false;
                        Con.DisabledCanEdit = false;
                        break;
                } //switch
            } //if Lbl not null

            return res;
        }
        #endregion

        #region CheckWorkFlowItem_MajorFailure
        /// <summary>
        /// CheckWorkFlowItem_MajorFailure
        /// </summary>
        public Result CheckWorkFlowItem_MajorFailure(string DefaultString)
        {
            // Yes and No force the order's asset-failure flag and lock the checkbox, and No also
            // unchecks it, so the user cannot override the rule. Display-only locks the box
            // without changing the flag, and not-present hides it. The checkbox must exist for
            // every option.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateMajorFailureYes":
                    {
                        IWorkOrder WO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        CheckBox MF = (CheckBox)this.FindControl("cbMajorFailure");
                        WO.IsAssetFailure = true;
                        MF.DisabledCanEdit = true;
                        MF.Enabled = false;
                        break;
                    } //must be checked
                case "CreateMajorFailureNo":
                    {
                        IWorkOrder WO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                        CheckBox MF = (CheckBox)this.FindControl("cbMajorFailure");
                        WO.IsAssetFailure = false;
                        MF.Checked = false;
                        MF.DisabledCanEdit = true;
                        MF.Enabled = false;
                        break;
                    } //must be unchecked
                case "CreateMajorFailureDisplayOnly":
                    {
                        CheckBox MF = (CheckBox)this.FindControl("cbMajorFailure");
                        MF.Enabled = false;
                        MF.DisabledCanEdit = true;
                        break;
                    } //DisplayOnly
                case "CreateMajorFailureNotPresent":
                    {
                        CheckBox MF = (CheckBox)this.FindControl("cbMajorFailure");
                        MF.IsVisible = false;
                        break;
                    } //NotPresent
            } //switch

            return end;
        } //CheckWorkFlowItem_MajorFailure
        #endregion

        #region CheckWorkFlowItem_FailureInformation
        /// <summary>
        /// CheckWorkFlowItem_FailureInformation
        /// </summary>
        public Result CheckWorkFlowItem_FailureInformation(string DefaultString)
        {
            // Makes the failures grid visible whenever it exists, then disables it for
            // display-only or hides it for not-present. Required and available leave it visible
            // and editable, and any other option does the same.
            Result end = Result.Success;
            Grid FGrd = (Grid)this.FindControl("gFailures");

            if (FGrd != null)
            {
                FGrd.Visible = true;

                switch (DefaultString)
                {
                    case "CreateFailureInfoRequired":
                    case "CreateFailureInfoAvailable":
                        break;
                    case "CreateFailureInfoDisplayOnly":
                        FGrd.Enabled = false;
                        break;
                    case "CreateFailureInfoNotPresent":
                        FGrd.Visible = false;
                        break;
                } //switch
            } //if fgrd not nulll
            return end;
        } //CheckWorkFlowItem_FailureInformation
        #endregion

        #region CheckWorkFlowItem_LinkedActivities
        /// <summary>
        /// CheckWorkFlowItem_LinkedActivities
        /// </summary>
        public Result CheckWorkFlowItem_LinkedActivities(string DefaultString)
        {
            // Every linked-activity option ends with no control change, so the method only returns
            // success.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateLinkedActivitiesRequired":
                    {
                        break;
                    } //can not be blank
                case "CreateLinkedActivitiesAvailable":
                    {
                        break;
                    } //optional
                case "CreateLinkedActivitiesDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateLinkedActivitiesNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_LinkedActivities
        #endregion

        #region CheckWorkFlowItem_Comments
        /// <summary>
        /// CheckWorkFlowItem_Comments
        /// </summary>
        public Result CheckWorkFlowItem_Comments(string DefaultString)
        {
            // Display-only makes the comments editor read-only and disabled with DisabledCanEdit
            // set. Not-present hides both the group box and the editor. Available changes nothing,
            // and each control is skipped if it is missing.
            Result end = Result.Success;

            switch (DefaultString)
            {
                case "CreateCommentsAvailable":
                    {
                        break;
                    } //optional
                case "CreateCommentsDisplayOnly":
                    {
                        HTMLComments HTMLComments = (HTMLComments)this.FindControl("HTMLComments1");
                        if (HTMLComments != null)
                        {
                            HTMLComments.DisabledCanEdit = true;
                            HTMLComments.ReadOnly = true;
                            HTMLComments.Enabled = false;
                        }
                        break;
                    } //DisplayOnly
                case "CreateCommentsNotPresent":
                    {
                        GroupBox GBCom = (GroupBox)this.FindControl("gbComments");
                        if (GBCom != null)
                        {
                            GBCom.Visible = false;
                        }

                        HTMLComments HTMLComments = (HTMLComments)this.FindControl("HTMLComments1");
                        if (HTMLComments != null)
                        {
                            HTMLComments.Visible = false;
                        }
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Comments
        #endregion

        #region CheckWorkFlowItem_Tasks
        /// <summary>
        /// CheckWorkFlowItem_Tasks
        /// </summary>
        public Result CheckWorkFlowItem_Tasks(string DefaultString)
        {
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateTasksAvailable":
                    {
                        // Each task option returns success with no change to the page.
                        break;
                    } //optional
                case "CreateTasksDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateTasksNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Tasks
        #endregion

        #region CheckWorkFlowItem_Log
        /// <summary>
        /// CheckWorkFlowItem_Log
        /// </summary>
        public Result CheckWorkFlowItem_Log(string DefaultString)
        {
            // Each log option returns success with no change to the page.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateLogRequired":
                    {
                        break;
                    } //can not be blank
                case "CreateLogAvailable":
                    {
                        break;
                    } //optional
                case "CreateLogDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateLogNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Log
        #endregion

        #region CheckWorkFlowItem_Scheduling
        /// <summary>
        /// CheckWorkFlowItem_Scheduling
        /// </summary>
        public Result CheckWorkFlowItem_Scheduling(string DefaultString)
        {
            // CheckWorkFlowItem passes the scheduling option here for the second page, and every
            // value returns success with the page unchanged.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateSchedulingRequired":
                    {
                        break;
                    } //can not be blank
                case "CreateSchedulingAvailable":
                    {
                        break;
                    } //optional
                case "CreateSchedulingDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateSchedulingNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Scheduling
        #endregion

        #region CheckWorkFlowItem_Usage
        /// <summary>
        /// CheckWorkFlowItem_Usage
        /// </summary>
        public Result CheckWorkFlowItem_Usage(string DefaultString)
        {
            // CheckWorkFlowItem passes the usage option here for the third page, and every value
            // returns success with the page unchanged.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateUsageRequired":
                    {
                        break;
                    } //can not be blank
                case "CreateUsageAvailable":
                    {
                        break;
                    } //optional
                case "CreateUsageDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateUsageNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Usage
        #endregion

        #region CheckWorkFlowItem_Alerts
        /// <summary>
        /// CheckWorkFlowItem_Alerts
        /// </summary>
        public Result CheckWorkFlowItem_Alerts(string DefaultString)
        {
            // Both alert options return success without touching any control.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateAlertsDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateAlertsNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Alerts

        /// <summary>
        /// CheckWorkFlowItem_SafetyMessages
        /// </summary>
        public Result CheckWorkFlowItem_SafetyMessages(string DefaultString)
        {
            // Both safety-message options return success without touching any control.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateSafetyMessagesDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateSafetyMessagesNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_SafetyMessages

        /// <summary>
        /// CheckWorkFlowItem_Approvals
        /// </summary>
        public Result CheckWorkFlowItem_Approvals(string DefaultString)
        {
            // Each approval option returns success without touching any control.
            Result end = Result.Success;

            switch (DefaultString)
            {
                ////no tab so ignore
                case "CreateApprovalsAvailable":
                    {
                        break;
                    } //optional
                case "CreateApprovalsDisplayOnly":
                    {
                        break;
                    } //DisplayOnly
                case "CreateApprovalsNotPresent":
                    {
                        break;
                    } //NotPresent
            } //switch
            return end;
        } //CheckWorkFlowItem_Approvals
        #endregion

        #region CheckWorkFlowItem_ProductionUnits
        /// <summary>
        /// CheckWorkFlowItem_ProductionUnits
        /// </summary>
        ///
        public Result CheckWorkFlowItem_ProductionUnits(string DefaultString)
        {
            // Applies the production-units option to the planned quantity and unit-of-measure
            // boxes and moves the asset control when those boxes are hidden.
            Result end = Result.Success;
            EditBox PlannedQty = (EditBox)this.FindControl("ebPlannedQty");
            EditBox ProdUOM = (EditBox)this.FindControl("ebProductionUOM");

            //set it before the process else the activity will overwrite it
            var oWO = CompList.GetById<IWorkOrder>(bo_WorkOrder);
            // A planned quantity of 0 is defaulted from the activity's average production per work
            // order, or set to 1 when that average is also 0. For example, an average of 12 gives
            // 12, and an average of 0 gives 1. A quantity that is already set is kept.
            if (oWO != null && oWO.PlannedQuantity == 0)
            {
                if ( oWO.Activity.AverageProductionPerWorkOrder == 0 )
                {
                    oWO.PlannedQuantity = 1;
                }
                else
                {
                    oWO.PlannedQuantity = oWO.Activity.AverageProductionPerWorkOrder;
                }
            }

            switch (DefaultString)
            {
                case "CreateProductionUnitsRequired":
                    {
                        break;
                    } //optional
                case "CreateProductionUnitsNotPresent":
                    {
                        // Not-present hides both boxes and clears the quantity's required flag,
                        // then positions the asset control and the two boxes absolutely with fixed
                        // CSS values. When the boxes are missing, only the asset control is moved.
                        AssetControl AssetCon = (AssetControl)this.FindControl("acAsset");

                        if (PlannedQty != null && ProdUOM != null)
                        {
                            PlannedQty.Visible = false;
                            ProdUOM.Visible = false;
                            PlannedQty.Required = false;

                            //move things up
                            if (AssetCon != null)
                            {
                                AssetCon.Style.Add("Z-INDEX", "102");
                                AssetCon.Style.Add("LEFT", "10px");
                                AssetCon.Style.Add("POSITION", "absolute");
                                AssetCon.Style.Add("Top", "54px");
                                PlannedQty.Style.Add("Z-INDEX", "108");
                                PlannedQty.Style.Add("LEFT", "10px");
                                PlannedQty.Style.Add("POSITION", "absolute");
                                PlannedQty.Style.Add("Top", "152px");
                                ProdUOM.Style.Add("Z-INDEX", "108");
                                ProdUOM.Style.Add("LEFT", "207px");
                                ProdUOM.Style.Add("POSITION", "absolute");
                                ProdUOM.Style.Add("Top", "152px");
                            }
                        } //if PlannedQty and ProdUOM not null
                        else if (AssetCon != null)
                        {
                            AssetCon.Style.Add("Z-INDEX", "102");
                            AssetCon.Style.Add("LEFT", "10px");
                            AssetCon.Style.Add("POSITION", "absolute");
                            AssetCon.Style.Add("Top", "54px");
                        }
                        break;
                    } //NotPresent
                case "CreateProductionUnitsDisplayOnly":
                    {
                        // Display-only keeps both boxes visible but disabled, and drops the
                        // required flag so an unchangeable quantity cannot block validation.
                        if (PlannedQty != null && ProdUOM != null)
                        {
                            PlannedQty.Visible = true;
                            PlannedQty.Enabled = false;
                            PlannedQty.Required = false;

                            ProdUOM.Visible = true;
                            ProdUOM.Enabled = false;
                        } //if PlannedQty and ProdUOM not null

                        break;
                    } //DisplayOnly
            } //switch
            return end;
        } //CheckWorkFlowItem_ProductionUnits
        #endregion

        #region CheckWorkFlowItem
        /// <summary>
        /// CheckWorkFlowItem
        /// </summary>
        ///
        private Result CheckWorkFlowItem
            (string WorkFlowItem, int MilestoneKey, int ActivityKey, object wfConfig)
        {
            // Resolves the create option for one field group and applies it. A milestone key above
            // 1 reads the milestone's workflow row; otherwise the activity's constraint row is
            // read. When that row fails to load or is not found, the configuration file's default
            // create value is used. For example, milestone 5 with no "Address" row takes the
            // configuration's DefaultCreate for "Address".
            Result res = Result.Success;

            string DefaultString;
            WorkFlowConfig config = (WorkFlowConfig)wfConfig;

            if (MilestoneKey > 1)
            {
                // The shared workflow component from the list is reused, so each call overwrites
                // its milestone and item before loading.
                IActivityWorkFlow c =
                    (IActivityWorkFlow)this.CompList.GetByID(bo_WorkFlow);
                c.Milestone = MilestoneKey;
                c.WorkFlowItem = WorkFlowItem;
                res = c.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    DefaultString = c.CreateOption.ToString();
                }
                else
                {
                    DefaultString = this.GetDefaultString(config, c, true);
                }
            } //if Mls.MilestoneKey > 1
            else
            {
                // The constraint path uses a new component for each call and identifies the row by
                // activity key and item name.
                IActivityConstraint c = (IActivityConstraint)this.NewComponent(
                    "Welririx.WorkManagement.ActivityConstraint");

                c.Activity.ActivityDefinitionKey = ActivityKey;
                c.WorkFlowItem = WorkFlowItem;

                res = c.LoadByID();

                //if c found
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    DefaultString = c.CreateOption.ToString();
                }
                else
                {
                    DefaultString = this.GetDefaultString(config, c, true);
                }
            } //else Mls.MilestoneKey not > 1

            //do the proper controls
            switch (WorkFlowItem)
            {
                // The option string goes to the matching handler, and the handler's result
                // replaces the load result. A field group with no case here, such as "Tasks",
                // applies nothing and returns the load result.
                case "Asset":
                    {
                        res = this.CheckWorkFlowItem_Asset(DefaultString);
                        break;
                    } //Asset
                case "Address":
                    {
                        res = this.CheckWorkFlowItem_Address(DefaultString);
                        break;
                    } //Address
                case "LocationInformation":
                    {
                        res = this.CheckWorkFlowItem_LocationInformation(DefaultString);
                        break;
                    } //Location
                case "AssignmentInformation":
                    {
                        res = this.CheckWorkFlowItem_AssignmentInformation(DefaultString);
                        break;
                    } //Assignment
                case "Scheduling":
                    {
                        res = this.CheckWorkFlowItem_Scheduling(DefaultString);
                        break;
                    } //Scheduling
                case "ProductionUnits":
                    {
                        res = this.CheckWorkFlowItem_ProductionUnits(DefaultString);
                        break;
                    } //ProductionUnits
                case "CloseInformation":
                    {
                        res = res = this.CheckWorkFlowItem_CloseInformation(DefaultString);
                        break;
                    } //CloseInfo
                case "MajorFailure":
                    {
                        res = this.CheckWorkFlowItem_MajorFailure(DefaultString);
                        break;
                    } //MajorFailure
                case "Usage":
                    {
                        res = this.CheckWorkFlowItem_Usage(DefaultString);
                        break;
                    } //Usage
                case "Comments":
                    {
                        res = this.CheckWorkFlowItem_Comments(DefaultString);
                        break;
                    } //Comments
                case "FailureInformation":
                    {
                        res = this.CheckWorkFlowItem_FailureInformation(DefaultString);
                        break;
                    } //FailureInformation
                case "BudgetNumber":
                    {
                        res = this.CheckWorkFlowItem_BudgetNumber(DefaultString);
                        break;
                    } //Budget Number
            } //switch
            return res;
        } //CheckWorkFlowItem
        #endregion

        #region GetDefaultString
        /// <summary>
        /// GetDefaultString
        /// </summary>
        ///
        public string GetDefaultString(WorkFlowConfig MyConfig, IActivityConstraint AC, bool Create)
        {
            // Both component overloads use only the component's workflow item name and defer to
            // the string form.
            return this.GetDefaultString(MyConfig, AC.WorkFlowItem, Create);
        } //GetDefaultString

        /// <summary>
        /// GetDefaultString
        /// </summary>
        ///
        public string GetDefaultString(WorkFlowConfig MyConfig, IActivityWorkFlow AWF, bool Create)
        {
            return this.GetDefaultString(MyConfig, AWF.WorkFlowItem, Create);
        } //GetDefaultString

        /// <summary>
        /// GetDefaultString
        /// </summary>
        ///
        public string GetDefaultString(WorkFlowConfig MyConfig, string WFItem, bool Create)
        {
            // Scans the configuration items from index 0 for the first whose ID equals WFItem
            // exactly, with case counting, and returns its DefaultCreate or DefaultEdit as a
            // string, chosen by Create. Every caller in this class passes true.
            Result res = Result.Success;
            int cntr = 0;
            string DefaultString = "";

            while (DefaultString == "")
            {
                WorkFlowItem aItem =
                    (WorkFlowItem)MyConfig.Items[cntr];
                if (aItem.ID == WFItem)
                {
                    if (Create)
                    {
                        DefaultString = aItem.DefaultCreate.ToString();
                        break;
                    }
                    else
                    {
                        DefaultString = aItem.DefaultEdit.ToString();
                        break;
                    }
                } //if aItem.ID

                cntr++;

            } //while DefaultString = ""

            return DefaultString;
        } //GetDefaultString

        #endregion

        #endregion

        #region LoadChildren
        /// <summary>
        /// Public entry point that runs LoadChildrenRule on this applet.
        /// </summary>
        public void LoadChildrenRuleLocal()
        {
            this.LoadChildrenRule();
        }
        #endregion

        #region Misc Methods #7: get work flow default string

        #region GetWorkFlowDefaultString
        /// <summary>
        /// GetWorkFlowDefaultString
        ///
        /// Called in the Asset Control's LoadChildrenRule to determine the 
        /// WorkFlow Default string for the asset. 
        ///
        /// This has been created to as it is dificult to determine whether
        /// the asset is already loaded in the AC and hence we can't gauge
        /// from the DefaultString whether the 'rule' has been applied already
        /// This is then checked everytime because we need to render the
        /// asset control everytime this way.
        ///
        /// </summary>
        ///
        private Result GetWorkFlowDefaultString
            (string WorkFlowItem, out string DefaultString)
        {
            // Performs the same lookup as the first half of CheckWorkFlowItem but does not apply
            // the result. It uses new workflow components, so the shared one in the list is not
            // disturbed. With no shared order, DefaultString stays null and success is returned.
            Result end = Result.Success;
            DefaultString = null;

            WorkFlowConfig Config = (WorkFlowConfig)this.GetStateValue("_WorkFlowConfig");
            IWorkOrder WO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            int MilestoneKey;
            int ActivityKey;

            if (WO != null)
            {
                MilestoneKey = WO.Milestone.MilestoneKey;
                ActivityKey = WO.Activity.ActivityDefinitionKey;

                // The milestone-or-activity choice follows the same key-above-1 test as
                // CheckWorkFlowItem, so both methods resolve the same option for the same order.
                if (MilestoneKey > 1)
                {
                    IActivityWorkFlow ac = this.NewComponent<IActivityWorkFlow>();
                    ac.Milestone = MilestoneKey;
                    ac.WorkFlowItem = WorkFlowItem;

                    end = ac.LoadByKey();
                    if (end.IsSuccess && !end.IsNoDataFound)
                    {
                        DefaultString = ac.CreateOption.ToString();
                    }
                    else
                    {
                        DefaultString = this.GetDefaultString(Config, ac, true);
                    }
                } //if Mls.MilestoneKey > 1
                else
                {

                    IActivityConstraint c =
                        this.NewComponent<IActivityConstraint>();

                    c.Activity.ActivityDefinitionKey = ActivityKey;
                    c.WorkFlowItem = WorkFlowItem;

                    end = c.LoadByID();

                    //if c found
                    if (end.IsSuccess && !end.IsNoDataFound)
                    {
                        DefaultString = c.CreateOption.ToString();
                    }
                    else
                    {
                        DefaultString = this.GetDefaultString(Config, c, true);
                    }

                } //else Mls.MilestoneKey not > 1
            } //if WO
            return end;
        } //GetWorkFlowDefaultString
        #endregion

        #endregion

        #region Protected Methods (WorkFlowConfig): standard operating procedures

        #region OpenSOP
        /// <summary>
        /// Opens the SOP view in its own 600 by 400 window. InitialLoad recognizes it by the
        /// "SOPWithOutSave" page name, fills it with the SOP text, and marks it clean.
        /// </summary>
        public Result OpenSOP()
        {
            Result res = Result.Success;
            res = this.OpenWindow(PagePath + "/" + "SOPWithOutSave.aspx", 600, 400);
            return res;
        } //OpenSOP

        #endregion

        #endregion

        #region Protected event (CreateWorkOrderApplet): activity definition popup search

        /// <summary>
        /// ActivityDefinitionPopupSearch
        /// </summary>
        ///
        public Result ActivityDefinitionPopupSearch()
        {
            // Opens the activity definition popup with the value of the control that raised the
            // event. Its close goes to ActvityDefnPopupClosed, which writes the chosen code into
            // the activity code box.
            Result res = Result.Success;

            string ctrlName =
            (string)this.GetControlValue(VContext.SourceID);

            res = this.CallChildApplet(
            "Welririx.WorkManagement.ActivityDefnPopupApplet",
             new EventDelegate(ActvityDefnPopupClosed),
             ctrlName);

            return res;
        } //ActivityDefinitionPopupSearch

        /// <summary>
        /// ActivityDefinitionPopupClosed
        /// </summary>
        ///
        public Result ActivityDefinitionPopupClosed(params object[] val)
        {
            // Handles a grid-state result. In each selected row, the cell bound to the activity
            // definition key sets the order's activity key when the key is above 1. The break
            // leaves only the cell loop, so with several selected rows the last valid key wins. A
            // non-numeric cell throws, and the result is success otherwise.
            if (val != null && val.Length > 0 &&
                val[0] is GridState)
            {
                GridState state = val[0] as GridState;

                IActivityDefinition AD =
                        (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                
                if (state != null && state.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow gr in state.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in gr.Cells)
                        {
                            if (gc.Column.ID != null)
                            {
                                if (gc.Column.Bind.CompareTo(
                                    "ActivityDefinition." +
                                    "ActivityDefinitionKey") == 0)
                                {
                                    int iMyKey = 0;
                                    iMyKey = int.Parse(gc.Value.ToString());
                                    if (iMyKey <= 1) break;

                                    IWorkOrder WO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                                    if (WO == null) break;
                                    WO.Activity.ActivityDefinitionKey = iMyKey;
                                    break;
                                } //if gc.Column.ID
                            } //if column is right
                        } //foreach gc
                    } //foreach gr
                } //if state not empty
            } //if srae is the right type


            return Result.Success;
        } //ActivityDefinitionPopupClosed

        #endregion

        #region Activity Tree

        /// <summary>
        /// OnNextFromActivityTree
        /// </summary>
        public void OnNextFromActivityTree()
        {
            // Step-one Next handler. A typed activity code is tried first: an exact match, or else
            // a LIKE search that must return exactly one activity. With no typed code, a selected
            // "Activity." tree node supplies the code. After page validation and
            // ValidStandardWorkOrder pass, the activity's first milestone and its task definitions
            // are loaded, and the wizard moves to the checklist page or the second page.
            Result end = Result.Success;
            bool bCheckRequired = false;
            string sActCode = this.GetControlValContaining<string>(m_ActivityCode_EditBox_ID);
            TreeSelectionState treeState = this.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;

            if (treeState != null)
            {
                if (!string.IsNullOrEmpty(sActCode))
                {
                    IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                    IActivityDefinition ad = (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                    if (ad != null)
                    {
                        // The shared activity component is cleared first, so values from an
                        // earlier selection cannot carry into this lookup.
                        ad.Clear();
                        string sCtrlName = GetControlName(m_ActivityCode_EditBox_ID);
                        ad.ActivityCode = (string)this.GetControlValue(sCtrlName);
                        end = ad.LoadByID();

                        //no exact match, look for a single partial match
                        if (end.IsSuccess && end.IsNoDataFound && ad.ActivityCode.Trim().Length > 0)
                        {
                            // A LIKE search that returns zero or several activities counts as not
                            // found. For example, two matches give NoDataFound and fall to the
                            // category prompt or the "select from tree" message below.
                            IActivityDefinitionCollection adCol = (IActivityDefinitionCollection)ServerApplication.NewComponent(
                                "Welririx.WorkManagement.ActivityDefinitionCollection", CurrentUser);
                            DBOperativeCollection whereField = new DBOperativeCollection();
                            whereField.Add(new IDOperativeByCommonID("WorkManagement", "ActivityDefinition.ActivityCode",
                                ComparisonOperator.Like, ad.ActivityCode));
                            end = adCol.Load(whereField);
                            if (end.IsSuccess)
                            {
                                if (adCol.Count != 1)
                                {
                                    end = Result.NoDataFound;
                                }
                                else
                                {
                                    ad.ActivityCode = ((IActivityDefinition)adCol[0]).ActivityCode;
                                    end = ad.LoadByID();
                                }
                            }
                        }

                        if (end.IsSuccess && !end.IsNoDataFound)
                        {
                            if (wo != null)
                            {
                                wo.Activity = ad;
                                // The order takes the loaded activity component itself. Nothing
                                // further happens unless the page controls validate and the
                                // activity passes ValidStandardWorkOrder.
                                if (this.ValidatePageControls() && ValidStandardWorkOrder(wo.Activity.ActivityCode))
                                {
                                    IMilestoneCollection msCol = (IMilestoneCollection)
                                        this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
                                    msCol.ParentActivity = ad.ActivityDefinitionKey;
                                    end += msCol.Load();

                                    if (end.IsSuccess)
                                    {
                                        // Only a milestone with order 1 becomes the starting
                                        // milestone here. If none has order 1, the order keeps
                                        // whatever milestone it had.
                                        foreach (IMilestone ms in msCol)
                                        {
                                            if (ms.MilestoneOrder == 1)
                                            {
                                                wo.Milestone = ms;
                                            }
                                        }

                                        ITaskDefinitionCollection taskreqCol =
                                            (ITaskDefinitionCollection)this.CompList.GetByID(bo_TaskCol);
                                        ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)
                                            this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");

                                        // The task query is limited to this activity and to expire
                                        // dates that are either in the future or null; the two
                                        // date tests form an OR group nested in the AND list.
                                        DBOperativeCollection taskWhere = new DBOperativeCollection();
                                        DBOperativeCollection expireWhere = new DBOperativeCollection();
                                        taskWhere.Add(new IDOperativeByCommonID("WorkManagement",
                                            "TaskDefinition.ParentActivity.ActivityDefinitionKey",
                                            ComparisonOperator.Equal, ad.ActivityDefinitionKey));
                                        expireWhere.Add(new IDOperativeByCommonID("WorkManagement",
                                            "TaskDefinition.ExpireDate", ComparisonOperator.Greater, DateTime.Now));
                                        expireWhere.Add(new IDOperativeByCommonID("WorkManagement",
                                            "TaskDefinition.ExpireDate", ComparisonOperator.IsNull, "null"));
                                        taskWhere.Add(new IDOpNestCollection(expireWhere, Concatinator.OR, Concatinator.AND));
                                        taskreqCol.Load(taskWhere);

                                        if (taskreqCol.Count > 0)
                                        {
                                            bCheckRequired = false;
                                            foreach (ITaskDefinition task in taskreqCol)
                                            {
                                                // Tasks below 100 percent make the checklist
                                                // necessary, and tasks at 50 percent or more start
                                                // checked. For example, probabilities 1.0, 0.6 and
                                                // 0.3 give a checklist with the 1.0 and 0.6 tasks
                                                // preselected.
                                                double prob = task.ProbabilityOfUse * 100;
                                                if (prob < 100)
                                                {
                                                    bCheckRequired = true;
                                                }
                                                if (prob >= 50)
                                                {
                                                    checkCol.Add(task);
                                                }
                                            }
                                            this.CompList.Add(taskreqCol, bo_TaskCol);
                                            this.CompList.Add(checkCol, bo_CheckTaskCol);
                                        }
                                    }

                                    string sPage;
                                    if (bCheckRequired)
                                    {
                                        sPage = "/CreateWorkOrderActTask.aspx";
                                        // "TaskDefinitionList" tells OnCreateWorkOrderPrevClick
                                        // whether Previous from the second page goes back to the
                                        // checklist or to step one.
                                        this.SaveStateValue("TaskDefinitionList", true);
                                        this.SaveStateValue("CurrentPage", m_csActTaskPage);
                                    }
                                    else
                                    {
                                        this.SaveStateValue("TaskDefinitionList", false);
                                        sPage = "/CreateWorkOrder.aspx";
                                        this.SaveStateValue("CurrentPage", m_csSecondPage);
                                    }
                                    this.SetViewPage(PagePath + sPage);
                                }
                            }
                        }
                        else if (treeState.ActionNodeId.IndexOf("Cat") == 0)
                        {
                            string sCategory = treeState.ActionNodeId.ToString();
                            sCategory = sCategory.Substring(sCategory.IndexOf(".") + 1);
                            ad.Category.CategoryKey = int.Parse(sCategory);
                            end = ad.Category.LoadByKey();
                            sCategory = ad.Category.CategoryName;

                            string sMsg = "Select Code.";
                            end = this.LoadLocalString(ref sMsg, "PleaseSelectCode");
                            if (sMsg != null && sMsg.Length > 0)
                            {
                                sMsg = string.Format(sMsg, sCategory);
                                this.OpenMessageBox(sMsg);
                            }
                        }
                        else
                        {
                            // Any other tree selection without a resolvable code gets a localized
                            // "select from tree" message, and the page stays.
                            string sMsg = "Select Code From Tree";
                            end = this.LoadLocalString(ref sMsg, "SelectCodeFromTree");
                            this.OpenMessageBox(sMsg);
                        }
                    } //if ad not null
                }
                else if (treeState.ActionNodeId.IndexOf("Activity") == 0)
                {
                    // With no typed code, a tree node of the form "Activity.CODE" supplies the
                    // code after the first dot; for example, "Activity.PAVE01" gives "PAVE01".
                    IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                    if (wo != null)
                    {
                        string sNode = treeState.ActionNodeId.ToString();
                        wo.Activity.ActivityCode = sNode.Substring(sNode.IndexOf(".") + 1);

                        IActivityDefinition ad = (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                        if (ad != null)
                        {
                            ad.ActivityCode = wo.Activity.ActivityCode;
                            end = ad.LoadByID();

                            if (end.IsSuccess)
                            {
                                wo.Activity = ad;
                                if (this.ValidatePageControls() && ValidStandardWorkOrder(wo.Activity.ActivityCode))
                                {
                                    IMilestoneCollection msCol = (IMilestoneCollection)
                                        this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
                                    msCol.ParentActivity = ad.ActivityDefinitionKey;
                                    end += msCol.Load();

                                    if (end.IsSuccess)
                                    {
                                        //take the milestone with the lowest order
                                        foreach (IMilestone ms in msCol)
                                        {
                                            // A milestone with an empty code on the order is
                                            // replaced by the first one listed, and after that
                                            // only a lower order replaces it. For example, orders
                                            // 3, 1 and 2 end on 1. A milestone the order already
                                            // carried takes part in the comparison.
                                            if (wo.Milestone.Code.Length == 0)
                                            {
                                                wo.Milestone = ms;
                                            }
                                            if (ms.MilestoneOrder < wo.Milestone.MilestoneOrder)
                                            {
                                                wo.Milestone = ms;
                                            }
                                        }

                                        ITaskDefinitionCollection taskreqCol =
                                            (ITaskDefinitionCollection)this.CompList.GetByID(bo_TaskCol);
                                        ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)
                                            this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");

                                        // Unlike the typed-code path, task definitions here are
                                        // loaded by parent activity only, without the expire-date
                                        // filter.
                                        taskreqCol.ParentActivity = ad.ActivityDefinitionKey;
                                        taskreqCol.Load();

                                        if (taskreqCol.Count > 0)
                                        {
                                            bCheckRequired = false;
                                            foreach (ITaskDefinition task in taskreqCol)
                                            {
                                                double prob = task.ProbabilityOfUse * 100;
                                                if (prob < 100)
                                                {
                                                    bCheckRequired = true;
                                                }
                                                if (prob >= 50)
                                                {
                                                    checkCol.Add(task);
                                                }
                                            }
                                            this.CompList.Add(taskreqCol, bo_TaskCol);
                                            this.CompList.Add(checkCol, bo_CheckTaskCol);
                                        }
                                    }

                                    string sPage;
                                    if (bCheckRequired)
                                    {
                                        sPage = "/CreateWorkOrderActTask.aspx";
                                        this.SaveStateValue("TaskDefinitionList", true);
                                        this.SaveStateValue("CurrentPage", m_csActTaskPage);
                                    }
                                    else
                                    {
                                        this.SaveStateValue("TaskDefinitionList", false);
                                        sPage = "/CreateWorkOrder.aspx";
                                        this.SaveStateValue("CurrentPage", m_csSecondPage);
                                    }
                                    this.SetViewPage(PagePath + sPage);
                                }
                            }
                        }
                    }
                }
            } //if treeState not null
        } //OnNextFromActivityTree

        #endregion

        #region Protected event (ExtraCreateWorkOrderApplet): activity code popup search

        /// <summary>
        /// GetDefaultSWOForActivity
        /// returns the name of the default standard work order of the activity
        /// </summary>
        private Result GetDefaultSWOForActivity(string activityCode, out string defaultActivityCode)
        {
            // Loads the activity by code into a new component and returns its standard work order
            // name through the out parameter. An unknown code leaves the name empty and returns
            // the NoDataFound result.
            Result res = Result.Success;
            defaultActivityCode = "";

            IActivityDefinition ad = (IActivityDefinition)this.NewComponent(
                "Welririx.WorkManagement.ActivityDefinition", CurrentUser);
            ad.ActivityCode = activityCode;
            res += ad.LoadByID();
            if (res.IsSuccess && !res.IsNoDataFound)
            {
                defaultActivityCode = ad.StandardWorkOrder.Name;
            }

            return res;
        } //GetDefaultSWOForActivity

        /// <summary>
        /// OnExtraSelectActivity
        ///
        /// </summary>
        ///
        public Result OnExtraSelectActivity()
        {
            // Treats the key selected in the work order grid as an activity code and puts that
            // activity's default standard work order name into the standard work order box. With
            // no selection nothing changes.
            Result res = Result.Success;

            GridState gstate = GetControlValue(m_WorkOrder_Search_Grid_ID) as GridState;
            if (gstate != null && gstate.SelectedKey != null)
            {
                string sActCode = gstate.SelectedKey.ToString();
                string defaultActivityCode = "";

                res += GetDefaultSWOForActivity(sActCode, out defaultActivityCode);
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    res += SetControlValueContaining("ebStandardWorkOrder", defaultActivityCode);
                }
            } //if gstate not null


            return res;
        } //OnExtraSelectActivity

        /// <summary>
        /// OnExtraActivityDefnPopupSearch
        /// </summary>
        ///
        public Result OnExtraActivityDefnPopupSearch()
        {
            // Opens the same popup as ActivityDefinitionPopupSearch, but its close also fills the
            // standard work order box.
            Result res = Result.Success;

            string ctrlName =
            (string)this.GetControlValue(VContext.SourceID);

            res = this.CallChildApplet(
            "Welririx.WorkManagement.ActivityDefnPopupApplet",
             new EventDelegate(OnExtraActvityDefnPopupClosed),
             ctrlName);

            return res;
        } //OnExtraActivityDefnPopupSearch

        /// <summary>
        /// OnExtraActvityDefnPopupClosed
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>

        public Result OnExtraActvityDefnPopupClosed(params object[] val)
        {
            // Writes the returned code into the activity code box and, only if that succeeds,
            // writes the activity's default standard work order name. An empty callback array
            // changes nothing.
            Result res = Result.Success;

            string activityCode = "";
            if (val != null && val.Length > 0)
            {
                activityCode = val[0].ToString();
                res = this.SetControlValue(m_ActivityCode_EditBox_ID, activityCode);
                if (res.IsSuccess)
                {
                    string defaultActivityCode = "";

                    res += GetDefaultSWOForActivity(activityCode, out defaultActivityCode);
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        res += SetControlValueContaining("ebStandardWorkOrder", defaultActivityCode);
                    }
                }
            }

            return res;
        } //OnExtraActvityDefnPopupClosed

        #endregion

        #region Protected event (CreateWorkOrderApplet): task list

        /// <summary>
        /// LoadTaskList
        /// </summary>
        ///
        public Result LoadTaskList()
        {
            // Builds one checkbox per task definition on the checklist page. Each is labelled with
            // the rounded percentage, the task code and a shortened description, and is
            // pre-checked when the task is in the checked collection. IDs are "cb" plus the task
            // definition key, which SaveSelectedTask reads back. For example, key 42 at 0.756
            // gives "cb42" and a label starting "75.6 %".
            Result end = Result.Success;

            GroupArea cTasks = (GroupArea)this.FindControl("gaTaskList");

            ITaskDefinitionCollection tdCol =
                (ITaskDefinitionCollection)this.CompList.GetByID(bo_TaskCol);
            ITaskDefinitionCollection chkCol =
                (ITaskDefinitionCollection)this.CompList.GetByID(bo_CheckTaskCol);

            if (tdCol.Count > 0)
            {
                int i = 1;
                string sTempToolTip = "Indicate whether the task is included in the work order.";

                foreach (ITaskDefinition td in tdCol)
                {
                    CheckBox cb = new CheckBox();
                    double prob = td.ProbabilityOfUse * 100;
                    string strDescription = this.GetTaskDescription(td.Description);
                    prob = Math.Round(prob, 2);
                    string task = td.TaskCode;
                    cb.Text = prob.ToString() + " %   " + task + "   " + strDescription;
                    cb.ID = "cb" + Convert.ToString(td.TaskDefinitionKey);
                    // Boxes with a description are widened from 120 to 600 so the longer label
                    // fits on one row.
                    cb.Width = 120;
                    if (strDescription.Length > 0)
                    {
                        cb.Width = 600;
                    }
                    end = this.LoadLocalString(ref sTempToolTip, "TaskCheckListToolTip");
                    cb.ToolTip = sTempToolTip;

                    ITaskDefinition aTask = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
                    IComponent comp;
                    // A task found by key in the checked collection starts checked; all others
                    // start unchecked.
                    end = chkCol.FindByKey(td.TaskDefinitionKey, out comp);
                    if (comp != null)
                    {
                        cb.Checked = true;
                    }
                    else
                    {
                        cb.Checked = false;
                    }
                    if (cTasks != null)
                    {
                        cTasks.PositionedControls.AddControlRow(cb);
                    }

                    i++;
                }
            }

            return end;
        } //LoadTaskList

        #region GetTaskDescription
        /// <summary>
        /// Returns "" for blank text. Otherwise it returns " - " followed by the text, cut to its
        /// first 110 characters with "..." appended when longer; a 150-character description
        /// becomes " - " plus 110 characters plus "...". The length test uses the untrimmed string.
        /// </summary>
        private string GetTaskDescription(string str)
        {
            string sTaskDescrip = "";
            if (str.Trim().Length > 0)
            {
                sTaskDescrip += " - ";
                if (str.Length > 110)
                {
                    sTaskDescrip = sTaskDescrip + str.Substring(0, 110) + "...";
                }
                else
                {
                    sTaskDescrip += str;
                }
            }
            return sTaskDescrip;
        }
        #endregion

        #region RestartProcess
        /// <summary>
        /// RestartProcess
        /// </summary>
        ///Restarts the process and initializes the default values
        ///sets to the corresponding initview
        public Result RestartProcess()
        {
            // Starts a new order in the same session. SetDefaultValues rebuilds the component
            // list, child applets are cancelled, and the next page depends on the stored origin. A
            // service-request session reopens through the request overload, an incident session
            // returns to step one, and any other session shows step one through InitView().
            Result res = Result.Success;
            res = SetDefaultValues();
            if (res.IsSuccess)
            {
                if (this.GetStateValue("ServiceRequestNumber") != null)
                {
                    res = CancelChildApplets();
                    if (res.IsSuccess)
                    {
                        int nSRNum = Welririx.Core.Converter.CastToInt(this.GetStateValue("ServiceRequestNumber"));
                        IServiceRequest sr =
                            (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest", CurrentUser);

                        sr.ServiceRequestNumber = nSRNum;

                        // The modal argument is true exactly when a "UseCloseModalView" value is
                        // stored, whatever that value is.
                        res = InitView(sr, !(this.GetStateValue("UseCloseModalView") == null));
                    } //if cancel child app was a success
                } //if using an SR
                else if (this.GetStateValue("IncidentNumber") != null)
                {
                    res = CancelChildApplets();

                    if (res.IsSuccess)
                    {
                        int iInc = Welririx.Core.Converter.CastToInt(this.GetStateValue("IncidentNumber"));
                        IIncident Inc = (IIncident)NewComponent(
                            "Welririx.Incident.Incident", CurrentUser);

                        Inc.IncidentKey = iInc;

                        this.SaveStateValue("CurrentPage", m_csDefaultPage);

                        // The incident key stays in state, so the next order saved in this session
                        // is linked to the same incident.
                        res = this.SetViewPage(PagePath + "/CreateWorkOrderStep1.aspx");
                    } //if cancel child app was a success
                } //if using an Incident
                else
                {
                    res = CancelChildApplets();

                    if (res.IsSuccess) ////set defaults clears the comp list so it must be added back in.
                    {
                        res = InitView();
                    }
                } //if not using an SR
            } //if SetDefaultValues
            return res;
        } //RestartProcess
        #endregion

        #region RestartProcesswithActivity
        /// <summary>
        /// RestartProcesswithActivity
        /// </summary>
        ///Restarts the process with Activity
        ///sets to the corresponding pages
        public Result RestartProcesswithActivity()
        {
            // Restarts with the current activity. A service-request session goes back to asset
            // selection after validation. Otherwise the activity's tasks are reloaded into the
            // full and checked collections, and a fresh order keeping only the activity code and
            // the lowest-ordered milestone replaces the old one. The wizard then opens the
            // checklist or the second page.
            Result res = Result.Success;
            bool bCheckRequired = false;

            if (this.GetStateValue("ServiceRequestNumber") != null)
            {
                if (this.ValidatePageControls() == true)
                {
                    res = this.CancelChildApplets();
                    if (res.IsSuccess)
                    {
                        res = this.SetViewPage(PagePath + "/" + m_csExtraPage2);
                    }
                    if (res.IsSuccess)
                    {
                        this.SaveStateValue("CurrentPage", m_csExtraPage2);
                    }
                }
            } //if using an SR
            else
            {
                IWorkOrder workorder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                ITaskDefinitionCollection taskreqCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
                ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");

                // Probabilities follow the same rule as elsewhere: below 100 percent needs the
                // checklist, and 50 percent or more starts checked. The checked collection is
                // replaced only when the activity has tasks.
                taskreqCol.ParentActivity = workorder.Activity.ActivityDefinitionKey;
                taskreqCol.Load();
                if (taskreqCol.Count > 0)
                {
                    foreach (ITaskDefinition task in taskreqCol)
                    {
                        double prob = task.ProbabilityOfUse * 100;
                        if (prob < 100)
                        {
                            bCheckRequired = true;
                        }
                        if (prob >= 50)
                        {
                            checkCol.Add(task);
                        }
                    }
                    CompList.Add(taskreqCol, bo_TaskCol);
                    CompList.RemoveByID(bo_CheckTaskCol);
                    CompList.Add(checkCol, bo_CheckTaskCol);
                }
                res = this.CancelChildApplets();
                if (res.IsSuccess)
                {
                    string stdActCode = workorder.Activity.ActivityCode;
                    // The activity's standard work order key is stored so the second page refills
                    // the new order from it.
                    this.SaveStateValue("StandardWorkOrderKey", workorder.Activity.StandardWorkOrder.StandardWorkOrderKey);
                    IMilestone MostActive = null;
                    int lowest_order = 0;
                    int std_workorder_milestonekey = 0;

                    // Finds the milestone with the lowest order, keeping the first one on ties;
                    // for example, orders 2, 1, 1 pick the first order-1 milestone. With no
                    // milestones the key stays 0, and InitialLoad raises it to 1.
                    foreach (IMilestone msCntr in workorder.Activity.Milestones)
                    {
                        if (MostActive == null)
                        {
                            MostActive = msCntr;
                            lowest_order = MostActive.MilestoneOrder;
                            std_workorder_milestonekey = MostActive.MilestoneKey;
                        }
                        if (msCntr.MilestoneOrder < lowest_order)
                        {
                            MostActive = msCntr;
                            lowest_order = MostActive.MilestoneOrder;
                            std_workorder_milestonekey = MostActive.MilestoneKey;
                        }
                    }

                    // Reset WO
                    CompList.Remove(workorder, bo_WorkOrder);
                    // The replacement order is registered under the same list key, so later
                    // lookups by bo_WorkOrder return it.
                    IWorkOrder newworkorder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    newworkorder.AutoLoad = false;
                    CompList.Add(newworkorder, bo_WorkOrder);
                    newworkorder.Activity.ActivityCode = stdActCode;
                    newworkorder.ProcessCollectionsRecursively = true;
                    newworkorder.Milestone.MilestoneKey = std_workorder_milestonekey;
                    newworkorder.Milestone.LoadByKey();

                    if (this.ValidatePageControls() == true)
                    {
                        if (bCheckRequired)
                        {
                            res = this.SetViewPage(PagePath + "/CreateWorkOrderActTask.aspx");
                            if (res.IsSuccess)
                            {
                                this.SaveStateValue("TaskDefinitionList", true);
                                this.SaveStateValue("CurrentPage", m_csActTaskPage);
                            }
                        }
                        else
                        {
                            res = this.SetViewPage(PagePath + "/CreateWorkOrder.aspx");
                            if (res.IsSuccess)
                            {
                                this.SaveStateValue("CurrentPage", m_csSecondPage);
                            }
                        }
                    } //if validate page controls
                } //if clear
            } //if not using an SR
            return res;
        } //RestartProcesswithActivity
        #endregion

        #region RestartProcessWithSameInformation (WM.2008.09.24.02)

        /// <summary>
        /// Starts a new order that copies the current one, including new copies of its failures and
        /// attachments. It reloads the activity's tasks, swaps the copy into the component list,
        /// and opens the checklist or the second page. Child applets are cancelled first, and a
        /// failure there stops everything.
        /// </summary>
        public Result RestartProcessWithSameInformation()
        {
            Result res = Result.Success;
            string sPage = "/" + m_csSecondPage;
            bool bCheckReq = false;

            res += CancelChildApplets();

            if (res.IsSuccess)
            {
                IWorkOrder existingOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

                IWorkOrder woWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                woWorkOrder.ProcessCollectionsRecursively = true;
                woWorkOrder.AutoLoad = false;

                res += woWorkOrder.CopyFrom(existingOrder, false, false);
                if (res.IsSuccess)
                {
                    // Each failure and attachment is copied into a new component; a copy that
                    // fails is not added, and because results are merged, the steps below are
                    // skipped.
                    foreach (IWorkOrderFailure wof in existingOrder.Failures)
                    {
                        IWorkOrderFailure newFailure = (IWorkOrderFailure)NewComponent("Welririx.WorkManagement.WorkOrderFailure");
                        res += newFailure.CopyFrom(wof, false);
                        if (res.IsSuccess)
                        {
                            res += woWorkOrder.Failures.Add(newFailure);
                        }
                    } //foreach

                    foreach (IWorkOrderAttachment woa in existingOrder.WorkOrderAttachments)
                    {
                        IWorkOrderAttachment newWorkOrderAttachment = ServerApplication.NewComponent<IWorkOrderAttachment>();
                        res += newWorkOrderAttachment.CopyFrom(woa, false);
                        if (res.IsSuccess)
                        {
                            res += woWorkOrder.WorkOrderAttachments.Add(newWorkOrderAttachment);
                        }
                    } //foreach

                    if (res.IsSuccess)
                    {
                        ITaskDefinitionCollection taskCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
                        ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
                        taskCol.ParentActivity = existingOrder.Activity.ActivityDefinitionKey;
                        taskCol.Load();
                        if (taskCol.Count > 0)
                        {
                            foreach (ITaskDefinition task in taskCol)
                            {
                                double prob = task.ProbabilityOfUse * 100;
                                if (prob < 100)
                                {
                                    bCheckReq = true;
                                }
                                if (prob >= 50)
                                {
                                    checkCol.Add(task);
                                }
                            }
                            CompList.Add(taskCol, bo_TaskCol);
                            CompList.RemoveByID(bo_CheckTaskCol);
                            CompList.Add(checkCol, bo_CheckTaskCol);
                        } //if taskCol count > 0
                        // The old order leaves the list only after all copies succeeded, so a
                        // failed copy keeps the current order in place.
                        CompList.Remove(existingOrder, bo_WorkOrder);
                        CompList.Add(woWorkOrder, bo_WorkOrder);

                        if (bCheckReq)
                        {
                            sPage = "/CreateWorkOrderActTask.aspx";
                            this.SaveStateValue("TaskDefinitionList", true);
                            this.SaveStateValue("CurrentPage", m_csActTaskPage);
                        }
                        else
                        {
                            this.SaveStateValue("TaskDefinitionList", false);
                            sPage = "/" + m_csSecondPage;
                            this.SaveStateValue("CurrentPage", m_csSecondPage);
                        }
                        // "AddWithSameInfo" keeps InitialLoad from resetting the activity-derived
                        // fields on the copy.
                        this.SaveStateValue("AddWithSameInfo", true);

                        res = this.SetViewPage(PagePath + sPage);
                    } //if copy from success
                } //if copy from success
            } //if childapl clear success
            return res;
        } //RestartProcessWithSameInformation

        #endregion

		#endregion

		#region CreateWorkOrderApplet: Event Methods for Buttons

		#region Various Buttons

		#region End Buttons for WO CreateWorkOrder

		/// <summary>
		/// OnPrevClick
		/// </summary>
		///
		public void OnCreateWorkOrderActTaskPrevClick()
		{
            // Previous from the checklist clears the order and restores the asset type saved in
            // state. In a service-request session it cancels child applets; otherwise it strips
            // asset and budget delegates and clears the activity comments. It then returns to step
            // one.
            string sPage = "/CreateWorkOrderStep1.aspx";
            IWorkOrder woWorkOrder = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
            if (woWorkOrder != null)
            {
                woWorkOrder.Clear();
            }
            if (this.GetStateValue(bo_AssetType) != null)
            {
                woWorkOrder.AssetType.AssetType = (int)this.GetStateValue(bo_AssetType);
                woWorkOrder.AssetType.Load();
            }

            if (this.GetStateValue("ServiceRequestNumber") != null)
            {
                this.CancelChildApplets();

                this.SaveStateValue("CurrentPage", m_csDefaultPage);
            }
            else
            {
                this.RemoveAndClearChildDelegates();

                IActivityDefinition ad =
                    (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                ad.Comments = "";

                this.SaveStateValue("CurrentPage", m_csDefaultPage);
            }


            this.SetViewPage(PagePath + sPage);

		} //OnCreateWorkOrderActTaskPrevClick

        /// <summary>
        /// OnCreateWorkOrderActTaskNextClick
        /// </summary>
        public Result OnCreateWorkOrderActTaskNextClick()
        {
            // After validation, stores the checked tasks and moves to the second page. The save
            // result is returned but does not stop the navigation.
            Result end = Result.Success;
            if (base.ValidatePageControls())
            {
                end = this.SaveSelectedTask();

                string sPage = "/CreateWorkOrder.aspx";

                this.SaveStateValue("CurrentPage", m_csSecondPage);

                this.SetViewPage(PagePath + sPage);
            }
            return end;
        } //OnCreateWorkOrderActTaskNextClick

        /// <summary>
        /// Rebuilds the checked collection from the checkboxes created by LoadTaskList, reading
        /// each through its decorated "cb" plus key name. The new collection replaces the old one
        /// even when nothing is checked. A missing checkbox value throws on the bool cast.
        /// </summary>
        public Result SaveSelectedTask()
        {
            Result res = Result.Success;

            ITaskDefinitionCollection taskreqCol =
                (ITaskDefinitionCollection)this.CompList.GetByID(bo_TaskCol);
            ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)this.NewComponent(
                "Welririx.WorkManagement.TaskDefinitionCollection");
            GroupArea cTasks = (GroupArea)this.FindControl("gaTaskList");

            if (taskreqCol != null)
            {
                foreach (ITaskDefinition task in taskreqCol)
                {
                    string sComponentID = "cb" + Convert.ToString(task.TaskDefinitionKey);
                    string sControlname = this.GetDecoratedName(sComponentID);
                    bool isok = (bool)this.GetControlValue(sControlname);
                    if (isok)
                    {
                        res = checkCol.Add(task);
                    } //if isok
                } //foreach task
            } //if taskreqCol

            this.CompList.RemoveByID(bo_CheckTaskCol);
            this.CompList.Add(checkCol, bo_CheckTaskCol);

            return res;
        } //SaveSelectedTask

        /// <summary>
        /// OnNextClick
        /// </summary>
        ///
        public void OnCreateWorkOrderNextClick()
        {
            // Second-page Next: page controls, child applets and the asset unit type must all pass
            // before the third page opens. An unsupported unit type shows a localized message and
            // the page stays.
            Result end = Result.Success;
            bool bIsAssetUnitValid = false;

            if (this.ValidatePageControls())
            {
                end += this.ValidateChildApplets();
                if (end.IsSuccess)
                {
                    bIsAssetUnitValid = this.ValidateAssetUnitType();
                    if (bIsAssetUnitValid == true)
                    {
                        this.IsClean = false;

                        string sPage = "/CreateWorkOrderPage2.aspx";
                        this.SaveStateValue("CurrentPage", m_csThirdPage);
                        this.SetViewPage(PagePath + sPage);
                    } //valid type
                    else
                    {
                        string sTmp = "Unit Type Not Supported";
                        end = this.LoadLocalString(ref sTmp, "UnitTypeNotSupported");
                        this.OpenMessageBox(sTmp);
                    } //invalid type
                }
            } //if Page validation
        } //OnCreateWorkOrderNext

        /// <summary>
        /// OnCreateWorkOrderPage2NextClick
        /// </summary>
        public void OnCreateWorkOrderPage2NextClick()
        {
            // Third-page Next validates and opens the personalization page.
            if (this.ValidatePageControls())
            {
                string sPage = "/" + m_csDefaultExtraPage;
                this.SaveStateValue("CurrentPage", m_csDefaultExtraPage);
                this.SetViewPage(PagePath + sPage);
            }
        } //OnCreateWorkOrderPage2NextClick

        /// <summary>
        /// OnCreateWorkOrderPrevClick
        /// </summary>
        ///
        public void OnCreateWorkOrderPrevClick()
        {
            // Previous from the second page. When the checklist was used, the order is kept and
            // the user returns there. Otherwise the order is cleared, child delegates are
            // stripped, and the user returns to step one. Service-request sessions always return
            // to step one with the order cleared.
            IWorkOrder wo = (IWorkOrder)
                this.CompList.GetByID(bo_WorkOrder);

            string sPage =
                "/CreateWorkOrderStep1.aspx";
            bool bClear = true;

            if (this.GetStateValue(bo_AssetType) != null)
            {
                wo.AssetType.AssetType = (int)this.GetStateValue(bo_AssetType);
                wo.AssetType.Load();
            }

            if (this.GetStateValue("ServiceRequestNumber") != null)
            {
                this.CancelChildApplets();

                this.SaveStateValue("CurrentPage", m_csDefaultPage);

                sPage =
                    "/CreateWorkOrderStep1.aspx";
            }
            else
            {
                bool bTaskList = false;
                if (this.GetStateValue("TaskDefinitionList") != null)
                {
                    bTaskList = (bool)this.GetStateValue("TaskDefinitionList");
                }

                IActivityDefinition ad =
                    (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                ad.Comments = "";

                // "TaskDefinitionList" is true only when the tree or restart path routed through
                // the checklist; a missing value counts as false.
                if (bTaskList == true)
                {
                    this.SaveStateValue("CurrentPage", m_csActTaskPage);
                    sPage =
                        "/CreateWorkOrderActTask.aspx";
                    bClear = false;
                }
                else
                {
                    this.SaveStateValue("CurrentPage", m_csDefaultPage);
                }

            }

            if (bClear == true && wo != null)
            {
                wo.Clear();

                this.RemoveAndClearChildDelegates();
            }

            this.SetViewPage(PagePath + sPage);

        } //OnCreateWorkOrderPrevClick

        //goes back to the work order page
        public void OnCreateWorkOrderPreviousClick()
        {
            // Previous from the third page validates and then returns to the second page without
            // clearing anything.
            if (this.ValidatePageControls())
            {
                string sPage = "/CreateWorkOrder.aspx";
                this.SaveStateValue("CurrentPage", m_csSecondPage);
                this.SetViewPage(PagePath + sPage);
            } //if validate good
        } //OnCreateWorkOrderPreviousClick

        public void OnWOPersonalPreviousPage()
        {
            // Previous from the personalization page returns to the third page without validation.
            string sPage = "/CreateWorkOrderPage2.aspx";
            this.SaveStateValue("CurrentPage", m_csThirdPage);
            this.SetViewPage(PagePath + sPage);
        } //OnWOPersonalPreviousPage

        #endregion

        #region EndButton-Save for WO CreateWorkOrder

        /// <summary>
        /// CreateWorkOrderSaveRule
        /// </summary>
        /// The Work Order for the given asset has been created for the
        /// work order passed in.... Think this needs to be a rule for
        /// the save button
        public Result CreateWorkOrderSaveRule()
        {
            // Save rule. After page and child-applet validation, it checks the asset requirement
            // and the unit type, then adds the order inside the "CreateWO" transaction together
            // with its work application, incident, replanned tasks, estimated task costs and
            // performance readings. A successful commit closes the modal view or shows the
            // post-submit page, and any failure rolls back.
            bool bIsAssetUnitValid = false;
            Result res = Result.Success;
            double EstCost = 0;
            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            if (wo != null && this.ValidatePageControls())
            {
                res = this.ValidateChildApplets();
                // Only a plain success passes; a successful result carrying a warning severity
                // also stops the save here.
                if (res.IsSuccess && res.Severity == ResultSeverity.Success)
                {

                    object Obj = this.GetStateValue("AssetIsRequiredToComplete");

                    bool bReqToComplete = false;
                    if (Obj != null && Obj is bool)
                    {
                        bReqToComplete = (bool)Obj;
                    }
                    // The asset requirement applies only when a completion date is entered. For
                    // example, with the flag set and no completion date, no asset is needed; with
                    // the flag set, a date entered and asset key 1, the "AssetRequired" message
                    // appears.
                    if (wo.CompletedDateTime == NullDefault.DateTimeDefault)
                    {
                        bReqToComplete = false;
                    }

                    if ((bReqToComplete == false) || (wo.Asset.AssetKey > 1))
                    {
                        // Child applet values are pulled into the order before the unit-type check
                        // and the add.
                        this.FromChildApplets();

                        bIsAssetUnitValid = this.ValidateAssetUnitType();

                        if (wo != null && bIsAssetUnitValid != false)
                        {

                            // The transaction is begun on the order's provider, and it must end
                            // with Commit or Rollback under the same "CreateWO" name.
                            res += ((IReadOnlyComponent)wo).GetProvider().BeginTransaction("CreateWO");
                            if (res.IsSuccess)
                            {
                                // A stored use-application key adds a work application record to
                                // the order, and recursive collection processing is set again just
                                // before the add.
                                if (this.GetStateValue("UseApplicationKey") != null)
                                {
                                    IWorkApplication wap = (IWorkApplication)
                                        this.NewComponent("Welririx.WorkManagement.WorkApplication");

                                    if (wap != null)
                                    {
                                        wap.UseApplication.UseApplicationKey =
                                            Welririx.Core.Converter.CastToInt(
                                            this.GetStateValue("UseApplicationKey"));

                                        wo.WorkApplications.Add(wap);
                                        wo.ProcessCollectionsRecursively = true;
                                    } //if WorkApp is not null
                                } //if UseApplicationKey is not null

                                // The incident key from state links the new order to the incident
                                // it was created from.
                                if (this.GetStateValue("IncidentNumber") != null)
                                {
                                    //Populated the incident number from State value
                                    wo.Incident.IncidentKey = Welririx.Core.Converter.CastToInt(
                                         this.GetStateValue("IncidentNumber"));
                                }

                                res += wo.Add();
                            } //if wo
                            // For a duplicate, a changed planned quantity replaces the copied
                            // estimated tasks with freshly loaded task definitions before the
                            // costs are computed.
                            if (GetStateValue<bool>("DuplicatingWorkOrder") == true)
                            {
                                int plannedQty = Welririx.Core.Converter.CastToInt(GetStateValue("PlannedQty"));
                                if (plannedQty != wo.PlannedQuantity)
                                {
                                    res += this.ReapplyPlannedTasks();
                                }
                            }
                            if (res.IsSuccess)
                            {

                                ITaskDefinitionCollection chk =
                                    (ITaskDefinitionCollection)this.CompList.GetByID(bo_CheckTaskCol);

                                // Estimated costs are added from the checked task collection;
                                // afterwards the order's estimated cost is updated when it has any
                                // estimated tasks.
                                res += chk.AddEstCosts(ref EstCost, wo);
                            } //if res.IsSuccess

                            if (wo.EstimatedTasks.Count > 0)
                            {
                                res += wo.UpdateEstimatedCost(true);
                            }

                            if (res.IsSuccess)
                            {
                                // Performance readings are added after the order, so each one can
                                // carry the new work order number.
                                res += this.AddHistPerfInds();
                            }

                            if (res.IsSuccess)
                            {
                                res += wo.GetProvider().Commit("CreateWO");
                                this.IsClean = true;
                                if (res.IsSuccess)
                                {
                                    // After a successful commit, a modal session shows the new
                                    // number in a message and closes with it. A non-modal session
                                    // moves to the post-submit page, where InitialLoad shows the
                                    // summary.
                                    if (this.GetStateValue("UseApplicationKey") != null)
                                    {
                                        this.CloseModalView();
                                    }
                                    if (this.GetStateValue("UseCloseModalView") != null)
                                    {
                                        if ((bool)this.GetStateValue("UseCloseModalView"))
                                        {
                                            IWorkOrder newWO = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

                                            if (newWO != null)
                                            {
                                                string sSuccess = "SuccessfullyCreated";
                                                this.LoadLocalString(
                                                    ref sSuccess, sSuccess, newWO.WorkOrderNumber.ToString());
                                                this.OpenMessageBox(sSuccess);

                                                this.CloseModalView(true, newWO.WorkOrderNumber);
                                            }
                                        }
                                        else
                                        {
                                            this.SaveStateValue("CurrentPage", "PostSubmitWO.aspx");
                                            res += this.SetViewPage(this.PagePath + "/PostSubmitWO.aspx");
                                        }
                                    } //if UseCloseMvdalView is not null
                                    else
                                    {
                                        this.SaveStateValue("CurrentPage", "PostSubmitWO.aspx");
                                        res += this.SetViewPage(this.PagePath + "/PostSubmitWO.aspx");
                                    }
                                } //if end)
                            }
                            else
                            {
                                // Error code 80080 is shown to the user as a message before the
                                // rollback; other errors are only returned.
                                if (res.Code == 80080)
                                {
                                    this.OpenMessageBox(res.Description);
                                }

                                res += ((IReadOnlyComponent)wo).GetProvider().Rollback("CreateWO");
                            } //if terminate
                        } //if wo
                        else
                        {
                            // A unit type that the asset control does not support blocks the save
                            // with a localized message, before any transaction starts.
                            var sTmp = "Asset Not Supported";
                            res = this.LoadLocalString(ref sTmp, "AssetNotSupported");
                            this.OpenMessageBox(sTmp);
                        } //if not wo
                    }
                    else
                    {
                        var sTmp = "AssetRequired";
                        res += this.LoadLocalString(ref sTmp, sTmp);
                        res += this.OpenMessageBox(sTmp,
                            CmdShowMessageBox.MessageBoxType.OKOnly);
                    }
                }
            } //if ValidatePageControlsOnly

            return res;
        } //CreateWorkOrderSaveRule

        /// <summary>
        /// GetSummaryString
        ///
        /// Get a string to be displayed on WO status... etc.
        /// 
        ///
        /// </summary>
        ///
        private Result GetSummaryString(out string sTemp)
        {
            // Reloads the saved order and formats the localized post-submit template with six
            // values, in this order: activity code and description, milestone code, scheduled
            // date, address, estimated cost rounded to 2 places, and comments. A scheduled date in
            // year 1 shows as a blank, and an address key of 1 or below leaves the address empty.
            // For example, 1234.567 shows as 1234.57.
            Result res = Result.Success;
            sTemp = "";

            string sPostSubInfo = "Post Submit Information";
            res = this.LoadLocalString(ref sPostSubInfo, "PostSubmitInformation");

            string strActivity = "";
            string strScheduledDate = "";
            string strAddress = "";
            string strCost = "";
            string strComments = "";
            string strMilestoneCode = "";

            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            if (wo != null)
            {
                res = ((IReadOnlyComponent)wo).Load();
                IMilestone ms = (IMilestone)this.NewComponent("Welririx.WorkManagement.Milestone");

                ms.MilestoneKey = wo.Milestone.MilestoneKey;
                ((IComponent)ms).LoadByKey();
                strMilestoneCode = wo.Milestone.Code;
                decimal nCost =
                    System.Math.Round(wo.EstimatedCost, 2);
                strCost = System.Convert.ToString(nCost);

                strActivity = wo.Activity.ActivityCode + " - " + wo.Activity.Description;

                if (wo.ScheduledDateTime.Year > 1)
                {
                    strScheduledDate = Welririx.Core.DateUtils.ToString(wo.ScheduledDateTime);
                }
                else
                {
                    strScheduledDate = " ";
                }
                strComments = wo.Comments;

                if (wo.Address.AddressKey > 1)
                {
                    res = wo.Address.LoadByKey();
                    res = wo.Address.AsString(ref strAddress);
                } //if address

                // The template is formatted only when the last load or address step succeeded;
                // otherwise the summary stays "".
                if (res.IsSuccess && res.IsSuccess)
                {
                    sTemp = string.Format(sPostSubInfo, strActivity,
                                                        strMilestoneCode,
                                                        strScheduledDate,
                                                        strAddress,
                                                        strCost,
                                                        strComments);
                } //if end
            } //if wo

            return res;
        } //GetSummaryString

        /// <summary>
        /// OpenInfoViewer
        /// loads in work order viewer passing wonum as parameter
        /// </summary>
        ///
        public Result OpenInfoviewer()
        {
            // Reloads the order and opens the work order viewer on its number. An order that is
            // missing or not found opens nothing.
            Result end = Result.Success;
            IWorkOrder wo = ((IWorkOrder)this.CompList.GetByID(bo_WorkOrder));
            if (wo == null)
            {
                return end;
            }
            end = wo.Load();
            if (end.IsSuccess && !end.IsNoDataFound)
            {
                end = this.CallChildApplet(
                "Welririx.WorkManagement.WorkOrderViewerApplet", null, new object[] { wo.WorkOrderNumber });
            }

            return end;
        } //OpenInfoViewer
        #endregion

        #endregion
        #endregion

        #region Activity Code Popup/Lookup

        #region ActivityDefinitionPopupSearch
        /// <summary>
        /// ActivityDefinitionPopupSearch
        /// </summary>
        ///
        public Result ActivityDefnPopupSearch()
        {
            // Opens the same popup as ActivityDefinitionPopupSearch, closing through
            // ActvityDefnPopupClosed.
            Result res = Result.Success;

            string ctrlName =
            (string)this.GetControlValue(VContext.SourceID);

            res = this.CallChildApplet(
            "Welririx.WorkManagement.ActivityDefnPopupApplet",
             new EventDelegate(ActvityDefnPopupClosed),
             ctrlName);

            return res;
        } //ActivityDefinitionPopupSearch

        /// <summary>
        /// ActvityDefnPopupClosed
        /// </summary>
        ///
        public Result ActvityDefnPopupClosed(params object[] val)
        {
            // Writes the returned code into the activity code box, or "" when nothing came back,
            // so an empty result clears the box.
            Result res = Result.Success;

            string activityCode = "";
            if (val != null && val.Length > 0)
            {
                activityCode = val[0].ToString();
            }
            res = this.SetControlValue(m_ActivityCode_EditBox_ID, activityCode);
            return res;
        }

        /// <summary>
        /// OnValidateActivityCode
        /// </summary>
        /// <returns></returns>
        ///
        public Result OnValidateActivityCode()
        {
            // Next on the first extra page. The activity code is taken from a single selected grid
            // row or else from the code box, and the activity's allowed asset types are saved for
            // PerformAssetSearch before the asset selection page opens. An empty code shows a
            // prompt; a code that fails ValidStandardWorkOrder does not navigate.
            Result res = Result.Success;

            if (this.ValidatePageControls())
            {
                GridState gstate = (GridState)GetControlValue(m_WorkOrder_Search_Grid_ID);

                ArrayList assetTypeList = new ArrayList();

                string sActCode = "";

                //check for old activity code or new grid selection
                if (gstate != null && gstate.SelectedRows != null && gstate.SelectedRows.Count == 1)
                {
                    // The code is read by position, so the work order grid must keep the activity
                    // code in its fourth column.
                    sActCode = gstate.SelectedRows[0].Cells[3].Value.ToString();
                }
                else
                {
                    sActCode = (string)this.GetControlValue(m_ActivityCode_EditBox_ID);
                }

                if (sActCode.Length == 0)
                {
                    string sTmp = "Select Before Processing";
                    res = this.LoadLocalString(ref sTmp, "SelectBeforeProcessing");
                    res += this.OpenMessageBox(sTmp);

                    return res;
                }

                if (ValidStandardWorkOrder(sActCode))
                {
                    IActivityDefinition ad = (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                    if (ad != null)
                    {
                        ad.ActivityCode = sActCode;
                        res += ad.LoadByID();
                    } //if ad not null

                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        IActivityAssetTypeCollection actassettypeCol = 
                            (IActivityAssetTypeCollection)this.NewComponent(
                             "Welririx.WorkManagement.ActivityAssetTypeCollection",
                             base.CurrentUser);

                        if (actassettypeCol != null)
                        {
                            actassettypeCol.Activity = ad.ActivityDefinitionKey;
                            res += actassettypeCol.Load();
                        }

                        if (res.IsSuccess &&
                            !res.IsNoDataFound)
                        {
                            foreach (IActivityAssetType actassettype in actassettypeCol)
                            {
                                assetTypeList.Add(actassettype.AssetType.AssetType);
                            } //foreach actassettype
                        } //if succes and not no data
                    } //if res succes

                    // The type list and code are saved even when the activity lookup failed;
                    // OnSelectAsset reads the code back from state.
                    this.SaveStateValue("AssetTypeList", assetTypeList);
                    this.SaveStateValue("ActivityCode", sActCode);

                    if (res.IsSuccess)
                    {              
                        string sPage = "/" + m_csExtraPage2;
                        res = this.SetViewPage(PagePath + sPage);
                        if (res.IsSuccess)
                        {
                            this.SaveStateValue("CurrentPage", m_csExtraPage2);
                        }
                    } //if res.IsSuccess
                } //if actCode len >0
            } //if validate page controls
            return res;
        } //OnValidateActivityCode

        #endregion

        #region Select Asset
        /// <summary>
        /// OnSelectAsset
        /// </summary>
        ///
        public Result OnSelectAsset()
        {
            // Next from asset selection in a service-request session. It copies the request onto
            // the order: the address only when the request type allows it, floor and room for
            // buildings, and the linear range for roadways. It sets the activity and its order-1
            // milestone, takes the asset from the selected grid row, and loads the tasks to choose
            // the checklist or the second page.
            Result res = Result.Success;
            bool bCheckRequired = false;

            if (this.ValidatePageControls())
            {
                IWorkOrder woWorkOrder = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

                if (woWorkOrder != null)
                {
                    IServiceRequest sr =
                        (IServiceRequest)NewComponent(
                        "Welririx.CRM.ServiceRequest", base.CurrentUser);

                    if (sr != null)
                    {
                        int nSRNum =
                            Convert.ToInt32(this.GetStateValue("ServiceRequestNumber"));
                        sr.ServiceRequestNumber = nSRNum;

                        res = sr.LoadByKey();

                        if (res.IsSuccess && !res.IsNoDataFound)
                        {
                            woWorkOrder.ServiceRequest = sr;
                            if (sr.RequestType.InclAddrInWO)
                            {
                                woWorkOrder.Address = sr.Address;
                            }
                            else
                            {
                                // Without the request type's address flag, the address key is set
                                // to 1, which fails every key-above-1 test in this class.
                                woWorkOrder.Address.AddressKey = 1;
                            }
                            // Building and roadway details are chosen by comparing the request
                            // asset type's description text exactly.
                            if (sr.Asset.AssetType.Description == "Building")
                            {
                                woWorkOrder.BuildingFloor = sr.BuildingFloor;
                                woWorkOrder.BuildingRoom = sr.BuildingRoom;
                            }
                            if (sr.Asset.AssetType.Description == "Roadway")
                            {
                                woWorkOrder.LinearFromFeet = sr.LinearFromFeet;
                                woWorkOrder.LinearFromMeters = sr.LinearFromMeters;
                                woWorkOrder.LinearToFeet = sr.LinearToFeet;
                                woWorkOrder.LinearToMeters = sr.LinearToMeters;
                            }
                        }

                    }	//if sr
                    // The activity comes from the code saved by OnValidateActivityCode, not from
                    // the current page.
                    string sActCode =
                        (string)this.GetStateValue("ActivityCode");
                    woWorkOrder.Activity.ActivityCode = sActCode;

                    IActivityDefinition ad = (IActivityDefinition)this.CompList.GetByID(bo_Activity);
                    if (ad != null)
                    {
                        ad.ActivityCode = woWorkOrder.Activity.ActivityCode;
                        res = ad.LoadByID();

                        if (res.IsSuccess)
                        {
                            woWorkOrder.Activity = ad;

                            IMilestoneCollection msCol = (IMilestoneCollection)
                            this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
                            msCol.ParentActivity = ad.ActivityDefinitionKey;
                            res = msCol.Load();

                            if (res.IsSuccess)
                            {
                                foreach (IMilestone ms in msCol)
                                {
                                    if (ms.MilestoneOrder == 1)
                                    {
                                        woWorkOrder.Milestone = ms;
                                    }
                                }
                            }

                        } //if res

                    } //if ad not null

                    // See if you can get ourselves a good asset key
                    {
                        // Only a selected row that loads an asset replaces the asset on the order.
                        // Otherwise the asset preselected from the order stays.
                        GridState gstate =
                        (GridState)GetControlValue(m_Asset_Search_Grid_ID);

                        if (gstate != null)
                        {
                            IAsset anAsset =
                                (IAsset)NewComponent(
                                "Welririx.AssetManagement.Asset",
                                base.CurrentUser);

                            if (anAsset != null && gstate.SelectedKey != null)
                            {
                                {
                                    int iMyKey =
                                        Welririx.Core.Converter.CastToInt(
                                        gstate.SelectedKey);

                                    anAsset.AssetKey = iMyKey;

                                    res = ((IComponent)anAsset).LoadByKey();

                                    if (res.IsSuccess && !res.IsNoDataFound)
                                    {
                                        woWorkOrder.Asset.AssetKey = anAsset.AssetKey;
                                        woWorkOrder.AssetType.AssetType =
                                            anAsset.AssetType.AssetType;
                                    }
                                }
                            }

                        } //grid not null
                    }

                    // now build a list of task definitions
                    {
                        // First fetch the task list

                        ITaskDefinitionCollection taskreqCol =
                            (ITaskDefinitionCollection)this.CompList.GetByID(
                            bo_TaskCol);
                        ITaskDefinitionCollection checkCol = (ITaskDefinitionCollection)
                        this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");

                        // Tasks follow the same thresholds as the tree path. An activity with no
                        // tasks leaves the checked collection as it was.
                        if (ad.ActivityCode.Length > 0)
                        {
                            taskreqCol.ParentActivity = ad.ActivityDefinitionKey;
                            taskreqCol.Load();

                            if (taskreqCol.Count > 0)
                            {
                                bCheckRequired = false;
                                foreach (ITaskDefinition task in taskreqCol)
                                {
                                    double prob = task.ProbabilityOfUse * 100;
                                    if (prob < 100)
                                    {
                                        bCheckRequired = true;
                                    }
                                    if (prob >= 50)
                                    {
                                        checkCol.Add(task);
                                    }
                                }
                                this.CompList.Add(taskreqCol, bo_TaskCol);
                                this.CompList.Add(checkCol, bo_CheckTaskCol);
                            } //if taskreqCol count

                        } //if actcode.length
                    }
                } //if wo

                string sPage;
                if (bCheckRequired)
                {
                    sPage = "/CreateWorkOrderActTask.aspx";
                    this.SaveStateValue("CurrentPage", m_csActTaskPage);
                }
                else
                {
                    sPage = "/CreateWorkOrder.aspx";
                    this.SaveStateValue("CurrentPage", m_csSecondPage);
                }

                // res holds the last load result, and navigation happens only if it succeeded.
                // "CurrentPage" is set before this check.
                if (res.IsSuccess)
                {
                    res = this.SetViewPage(PagePath + sPage);
                }
            } //if validate page controls
            return res;
        } //OnSelectAsset

        /// <summary>
        /// OnSelectAssetPrev
        /// </summary>
        ///
        public Result OnSelectAssetPrev()
        {
            // Returns from asset selection to the first extra page without validation.
            Result res = Result.Success;

            string sPage = "/CreateWorkOrderExtra.aspx";
            this.SaveStateValue("CurrentPage", m_csExtraPage);
            res = this.SetViewPage(PagePath + sPage);

            return res;
        } //OnSelectAssetPrev
        #endregion



        #endregion

        #region Misc Private Methods (CreateWorkordersApplet): helpers


        #region Private Method: GetActivityUnitTypes
        /// <summary>
        /// Loads the asset types allowed for the order's activity and returns the unit types listed
        /// for one asset type; a failed load is passed to Assert with a message.
        /// </summary>
        private string GetActivityUnitTypes(int assetType)
        {
            Result res = Result.Success;
            var actassettypeCol = base.NewComponent<IActivityAssetTypeCollection>();

            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            actassettypeCol.Activity = wo.Activity.ActivityDefinitionKey;

            res = actassettypeCol.Load();

            res.Assert("Unable to load asset type collection for the activity");

            return this.GetActivityUnitTypes(assetType, actassettypeCol);
        }
        /// <summary>
        /// Concatenates the unit type of each row for the given asset type, each followed by a
        /// comma; rows with units "A" and "B" give "A,B,". Rows without a unit type are skipped,
        /// and a null collection throws ArgumentNullException.
        /// </summary>
        private string GetActivityUnitTypes(int assetType, IActivityAssetTypeCollection assetTypeCollection)
        {
            Result res = Result.Success;
            string unitTypeList = "";
            string ActivityUnitDelim = ",";
            if (assetTypeCollection == null)
                throw new ArgumentNullException("Asset type collection must be provided");

            foreach (IActivityAssetType actassettype in assetTypeCollection)
            {
                if (actassettype.UnitType.Length > 0 &&
                    actassettype.AssetType.AssetType == assetType)
                {
                    unitTypeList +=
                        string.Format(actassettype.UnitType + ActivityUnitDelim);
                }
            } //foreach actassettype
            return unitTypeList;
        }

        #endregion

        #region PerformWorkOrderSearch
        /// <summary>
        /// PerformWorkOrderSearch
        /// </summary>
        ///
        private Result PerformWorkOrderSearch()
        {
            // Fills the first extra page's grid with work orders whose service request has the
            // same request type as the current request. They are selected as one flat table from a
            // schema built on activity, asset, asset type and request type, and capped at the
            // configured unpaged maximum. EnhanceWorkOrderDataTable condenses the rows before they
            // reach the grid.
            Result end = Result.Success;

            //LoadLists and Gets
            int nSRNum = Convert.ToInt32(this.GetStateValue("ServiceRequestNumber"));
            IServiceRequest sr = (IServiceRequest)NewComponent(
                "Welririx.CRM.ServiceRequest", this.CurrentUser);

            if (sr != null)
            {
                sr.ServiceRequestNumber = nSRNum;
                end = sr.LoadByKey();
                if (end.IsSuccess && !end.IsNoDataFound)
                {
                    DataSetPager ds = null;
                    DataTablePager dt = null;

                    string Master = "WorkManagement";
                    string HSchema = bo_WorkOrder;

                    DBOperativeCollection selField = new DBOperativeCollection();
                    //same selfield and modfield for child schema
                    selField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".WorkOrderNumber"));
                    selField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".Activity.ActivityCode"));
                    selField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".Asset.AssetKey"));
                    selField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".AssetType.AssetType"));
                    selField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".AssetType.Description"));

                    DBOperativeCollection whereField = new DBOperativeCollection();
                    whereField.Add(new IDOperativeByCommonID(
                        Master, HSchema + ".ServiceRequest.RequestType.RequestType",
                        ComparisonOperator.Equal, sr.RequestType.RequestType));

                    DBOperativeCollection order = new DBOperativeCollection();
                    order.Add(new IDOperativeByCommonID(Master,
                        HSchema + ".WorkOrderNumber", OrderByDirection.Asc));



                    DataSource dataSrc = new DataSource();
                    if (dataSrc != null)
                    {
                        SchemaLoader loader = ServerApplication.GetSchemaLoader(this.CurrentUser.GetProvider());
                        CDBSchema schema = null;
                        ////load the parent schema
                        end = loader.GenerateSchemaByCommonID(Master, HSchema + ".Activity", ref schema);
                        ////add the child schema
                        if (end.IsSuccess)
                        {
                            // Each schema step runs only when the previous one succeeded, so the
                            // first failure is the one returned.
                            end = loader.AddToSchemaByCommonID(Master, HSchema + ".Asset", ref schema);
                        }
                        if (end.IsSuccess)
                        {
                            end = loader.AddToSchemaByCommonID(Master, HSchema + ".Asset.AssetType", ref schema);
                        }
                        if (end.IsSuccess)
                        {
                            end = loader.AddToSchemaByCommonID
                                (Master, HSchema + ".ServiceRequest.RequestType", ref schema);
                        }

                        //init the datasource and wizload
                        if (end.IsSuccess)
                        {
                            end = dataSrc.Init(schema, this.CurrentUser.GetProvider());
                        }

                        if (end.IsSuccess)
                        {
                            ////set max load
                            Welririx8Config HConfig = (Welririx8Config)ServerApplication.ConfigContext.GetConfig("Welririx8");

                            // The cap bounds this unpaged select, which feeds a grid directly.
                            dataSrc.MaxRecords = HConfig.Config.MaxRecords.MaxUnPagedRecordLoad;
                            end = dataSrc.Select_AsSingleTable(
                                selField, whereField, null, ref ds);
                        }

                        if (end.IsSuccess && ds != null)
                        {
                            end = this.EnhanceWorkOrderDataTable(ds.Tables[0], out dt);
                        }

                        if (end.IsSuccess && dt != null)
                        {
                            end = this.LoadDataToGrid(dt, m_WorkOrder_Search_Grid_ID);
                        }
                    } //if dataSrc not null
                } //if not no data
            } //if sr


            return end;
        } //PerformWorkOrderSearch
        #endregion

        #region EnhanceWorkOrderDataTable
        private Result EnhanceWorkOrderDataTable(
            DataTablePager dt, out DataTablePager dtNew)
        {
            // Collapses the rows to one per activity code and component type pair and adds a match
            // percentage, the pair's row count over all rows. For example, 10 rows with 4 for one
            // pair give one row showing 40%. Each collapsed row keeps the asset key, description
            // and history key of the first row seen for its pair.
            Result end = Result.Success;
            int RowIndex = 0;
            ArrayList ACompare = new ArrayList();

            // Create arrays with unique data only
            ArrayList aAct = new ArrayList();
            // The lists are parallel: index i in each describes the i-th distinct pair, in
            // first-seen order.
            ArrayList aKey = new ArrayList();
            ArrayList aType = new ArrayList();
            ArrayList aCounts = new ArrayList();
            ArrayList aDesc = new ArrayList();
            ArrayList aHistPerfKeys = new ArrayList();
            ArrayList aKeys = new ArrayList();

            //Pager Does not auto Page so need to act like a table
            dt.AutoPage = false;

            string TActCode; int TCompKey; string TType; string TCompDesc;
            string TActUniqueKEy;
            int PositionInCount;
            int NumberOfAssets;

            //for each row pull out data and build the parrallel arrays
            foreach (DataRow dr in dt.Rows)
            {
                TActCode = dr["ACTCODE"].ToString();
                TCompKey = Welririx.Core.Converter.CastToInt(dr["COMPKEY"]);
                TType = dr["COMPTYPE"].ToString();
                TCompDesc = dr["COMPDESC"].ToString();
                // The "|_|" separator keeps code and type apart, so "AB" plus "C" and "A" plus
                // "BC" stay different pairs.
                TActUniqueKEy = TActCode + "|_|" + TType;
                if (ACompare.Contains(TActUniqueKEy))
                {
                    PositionInCount = ACompare.IndexOf(TActUniqueKEy);
                    NumberOfAssets = Welririx.Core.Converter.CastToInt(aCounts[PositionInCount].ToString());
                    NumberOfAssets = NumberOfAssets + 1;
                    aCounts[PositionInCount] = NumberOfAssets;
                }
                else
                {
                    ACompare.Add(TActUniqueKEy);
                    aAct.Add(TActCode);
                    aKey.Add(TCompKey);
                    aType.Add(TType);
                    aDesc.Add(TCompDesc);
                    aKeys.Add(dr["HISTKEY"]);
                    aCounts.Add(1);
                }
            }

            // The copy keeps the original columns. It is emptied, extended with a numeric and a
            // text match column, and refilled with one row per pair.
            dtNew = dt.Copy();
            dtNew.AutoPage = false;
            dtNew.Columns.Add("gcMatchHidden", System.Type.GetType("System.Int16"));
            dtNew.Columns.Add("gcMatch", System.Type.GetType("System.String"));
            dtNew.Clear();

            for (int cnt = 0; cnt < aAct.Count; cnt++)
            {
                double ac = Welririx.Core.Converter.CastToDouble(aCounts[cnt].ToString());
                double df = Welririx.Core.Converter.CastToDouble(dt.Rows.Count);
                double PerCent = ac / df;
                int MatchInt = Welririx.Core.Converter.CastToInt(PerCent * 100);
                string MatchStr = MatchInt.ToString() + "%";
                DataRow DR = dtNew.DataTable.NewRow();
                DR["gcMatchHidden"] = MatchInt;
                DR["gcMatch"] = MatchStr;
                DR["ACTCODE"] = aAct[cnt].ToString();
                DR["COMPKEY"] = Welririx.Core.Converter.CastToInt(aKey[cnt]);
                DR["COMPTYPE"] = aType[cnt].ToString();
                DR["COMPDESC"] = aDesc[cnt].ToString();
                DR["HISTKEY"] = aKeys[cnt].ToString();

                dtNew.DataTable.Rows.Add(DR);
                dtNew.AutoPage = false;
            }

            return end;
        } //EnhanceWorkOrderDataTable
        #endregion

        #region PerformAssetSearch
        /// <summary>
        /// PerformAssetSearch
        /// </summary>
        ///
        private Result PerformAssetSearch()
        {
            // Fills the asset selection grid with assets that have not expired at the service
            // request's address, restricted to the activity's asset types when any were saved, and
            // preselects the asset already on the order. A request without an address key above 1
            // loads nothing. "AssetTypeList" must already be in state, because its count is read
            // without a null check.
            Result end = Result.Success;
            int nSRNum = Convert.ToInt32(this.GetStateValue("ServiceRequestNumber"));
            ArrayList aactassettype = (ArrayList)GetStateValue("AssetTypeList");
            int itypecnt = aactassettype.Count;

            IServiceRequest sr = (IServiceRequest)NewComponent(
                "Welririx.CRM.ServiceRequest", this.CurrentUser);

            if (sr != null)
            {
                sr.ServiceRequestNumber = nSRNum;
                end = sr.LoadByKey();

                if (end.IsSuccess && !end.IsNoDataFound && sr.Address.AddressKey > 1)
                {
                    DataSetPager ds = null;
                    DataTablePager dt = null;

                    const string Master = "AssetManagement";
                    const string HSchema = "Asset";

                    DBOperativeCollection selField = new DBOperativeCollection();
                    //same selfield and modfield for child schema
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".AssetKey"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".AssetType.Description"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".UnitIDType.Description"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".ID"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".UnitID2Type.Description"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".ID2"));
                    selField.Add(new IDOperativeByCommonID(Master, HSchema + ".UnitDesc"));

                    DBOperativeCollection whereField = new DBOperativeCollection();
                    whereField.Add(new IDOperativeByCommonID(Master,
                                                             HSchema + ".Address.AddressKey",
                                                             ComparisonOperator.Equal, sr.Address.AddressKey));

                    DBOperativeCollection subWhereField = new DBOperativeCollection();
                    subWhereField.Add(new IDOperativeByCommonID(Master, HSchema + ".ExpireDate",
                                                            ComparisonOperator.Greater, ServerApplication.GetDateToday()));
                    subWhereField.Add(new IDOperativeByCommonID(Master, HSchema + ".ExpireDate",
                                                                ComparisonOperator.IsNull, "null"));
                    whereField.Add(new IDOpNestCollection(subWhereField,
                                                          Concatinator.OR, Concatinator.AND));

                    // The allowed types form one OR group in the AND list; types 3 and 7, for
                    // example, require type 3 or type 7.
                    if (itypecnt > 0)
                    {
                        DBOperativeCollection IIDOpAssetTypeCollection = new DBOperativeCollection();
                        for (int cnt = 0; cnt < itypecnt; cnt++)
                        {
                            IIDOpAssetTypeCollection.Add(new IDOperativeByCommonID(Master,
                                                                            HSchema + ".AssetType.AssetType",
                                                                             ComparisonOperator.Equal,
                                                                             Welririx.Core.Converter.CastToInt(aactassettype[cnt])));
                        }
                        whereField.Add(new IDOpNestCollection(IIDOpAssetTypeCollection, Concatinator.OR, Concatinator.AND));
                    }

                    DataSource dataSrc = new DataSource();
                    if (dataSrc != null)
                    {
                        SchemaLoader loader = ServerApplication.GetSchemaLoader
                                                  (this.CurrentUser.GetProvider());
                        CDBSchema schema = null;
                        ////load the parent schema
                        end = loader.GenerateSchemaByCommonID(Master, HSchema + ".AssetType", ref schema);
                        ////add the child schema
                        if (end.IsSuccess)
                        {
                            end = loader.AddToSchemaByCommonID(Master, HSchema + ".UnitIDType", ref schema);
                        }
                        if (end.IsSuccess)
                        {
                            end = loader.AddToSchemaByCommonID(Master, HSchema + ".UnitID2Type", ref schema);
                        }
                        if (end.IsSuccess)
                        {
                            end = loader.AddToSchemaByCommonID(Master, HSchema + ".Address", ref schema);
                        }

                        //init the datasource and wizload
                        if (end.IsSuccess)
                        {
                            end = dataSrc.Init(schema, this.CurrentUser.GetProvider());
                        }

                        if (end.IsSuccess)
                        {
                            end = dataSrc.Select_AsSingleTable(
                                 selField, whereField, null, ref ds);
                        }

                        if (end.IsSuccess && ds != null)
                        {
                            dt = ds.Tables[0];
                            end = this.LoadDataToGrid(dt, m_Asset_Search_Grid_ID);
                            Grid assetGrid = this.FindControl(m_Asset_Search_Grid_ID) as Grid;
                            if (assetGrid != null)
                            {
                                // at this point the workorder will have the asset key already 
                                var wo = this.CompList.GetByID(bo_WorkOrder) as IWorkOrder;
                                // Preselection uses the order's asset key, so returning to this
                                // page shows the earlier choice.
                                if (wo != null && wo.Asset.AssetKey > 1)
                                {
                                    assetGrid.SelectedKey = wo.Asset.AssetKey;
                                }
                            }
                        }
                    } //if dataSrc not null
                } //if not nulldatamode
            } //if sr



            return end;
        } //PerformAssetSearch
        #endregion

        #region LoadDataToGrid
        /// <summary>
        /// LoadDataToGrid
        ///
        /// sGridName allows user specified gridnames in the aspx csontrol - if
        /// the aspx control is not using the standard gdWorkOrderSearchGrid or gdAsset
        ///   these names can be passed in as a parameter
        /// </summary>
        ///
        private Result LoadDataToGrid(DataTablePager table, string sGridName)
        {
            // Uses the posted grid state when one exists for the name, otherwise the grid control.
            // If neither exists, or the table is null, a localized user error with code 32004 is
            // returned.
            Result end = Result.Success;

            if (table != null)
            {
                GridState gstateTable = this.GetControlValue(sGridName) as GridState;
                if (gstateTable != null)
                {
                    end = gstateTable.AddData(table);
                }
                else
                {
                    Grid gridTable = (Grid)this.FindControl(sGridName);

                    if (gridTable != null)
                    {
                        end = gridTable.AddData(table, false);
                    }
                    else
                    {
                        string sTmp = "Invalid Results";
                        end = this.LoadLocalString(ref sTmp, "InvalidResults");
                        end = new Result(32004, ResultSeverity.UserError, sTmp);
                    }
                }
            }
            else
            {
                string sTmp = "Invalid Data Table";
                end = this.LoadLocalString(ref sTmp, "InvalidDataTable");
                end = new Result(32004, ResultSeverity.UserError, sTmp);
            }

            return end;
        } //LoadDataToGrid
        #endregion


		#region Misc Methods #10: get performance indicators

		#region OnLoadPerfIndsGrid
		/// <summary>
		/// OnLoadPerfIndsGrid
		/// </summary>
		///
		private Result OnLoadPerfIndsGrid()
		{
			// Builds a four-column table of indicator code, value, reading date and performance
			// key from the table in state, fetching the asset's indicators first when
			// "IsPerfLoaded" is false. It binds the table to the grid control, or else clears and
			// fills the posted grid state. "IsPerfLoaded" must be in state, because it is unboxed
			// directly. Hashtable order is undefined, so row order can vary.
			Result end = Result.Success;

			DataTable dt = new DataTable();
			dt.Columns.Add("gcIndicator", typeof(string));
			dt.Columns.Add("gcValue", typeof(double));
			dt.Columns.Add("gcReadDate", typeof(DateTime));
            dt.Columns.Add("gcPerfKey", typeof(int));

			// load the performance indicators
			// check if already loaded
            bool bLoaded = (bool)this.GetStateValue("IsPerfLoaded");

			if (!bLoaded)
			{
                end = this.OnLoadPerfInds();
			}

            //retrieve from state
            htPerfInds = (Hashtable)this.GetStateValue("PerfIndHT");

			if (htPerfInds != null && htPerfInds.Count > 0)
			{
				foreach (DictionaryEntry de in htPerfInds)
				{
					IHistoricalPerformanceIndicator om = (IHistoricalPerformanceIndicator)de.Value;

					dt.Rows.Add(new object[] { om.PerformanceKey.Code.Code.ToString(),
                    om.Value, om.ReadingDate, om.PerformanceKey.PerformanceKey });
				} //foreach HPI
			} //if HPI not null

			Grid cPerfGrid = (Grid)this.FindControl("gPerfInds");
			if (cPerfGrid != null)
			{
				cPerfGrid.AddData(dt, false);
			}
			else
			{
				string sName = this.GetDecoratedName("gPerfInds");
				if (sName != null)
				{
					GridState gstateW = (GridState)this.GetControlValue(sName);
					if (gstateW != null)
					{
						gstateW.ClearData();
						gstateW.AddData(dt, false);
					}
				}
			}

			return end;
		} //OnLoadPerfIndsGrid
		#endregion

		#region OnLoadPerfInds
		/// <summary>
		/// OnLoadPerfInds
		/// </summary>
		///
        private Result OnLoadPerfInds()
        {
            // Adds an empty historical reading for each performance indicator of the order's
            // asset, keyed by performance key, to the table in state.
            Result end = Result.Success;

            htPerfInds = (Hashtable)this.GetStateValue("PerfIndHT");

            //should be loading to Hashtable
            this.SaveStateValue("IsPerfLoaded", true);

            // "IsPerfLoaded" was set to true just above, before any loading, so a failed or empty
            // load is not retried on later displays.
            if (htPerfInds != null)
            {
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                if (wo != null && wo.Asset.AssetKey > 1)
                {
                    IAssetPerformanceIndicatorCollection apiCol = (IAssetPerformanceIndicatorCollection)this.NewComponent(
                        "Welririx.AssetManagement.AssetPerformanceIndicatorCollection");

                    if (apiCol != null)
                    {
                        apiCol.Asset = wo.Asset.AssetKey;

                        end = apiCol.Load();

                        if (apiCol.Count > 0)
                        {
                            foreach (IAssetPerformanceIndicator api in apiCol)
                            {
                                IHistoricalPerformanceIndicator ahpm = (IHistoricalPerformanceIndicator)
                                    this.NewComponent("Welririx.AssetManagement.HistoricalPerformanceIndicator");

                                if (ahpm != null)
                                {
                                    ahpm.PerformanceKey.PerformanceKey = api.PerformanceKey;
                                    // A performance key already in the table makes Hashtable.Add
                                    // throw ArgumentException.
                                    htPerfInds.Add(api.PerformanceKey, ahpm);
                                }
                            }
                        }
                    }
                }

                this.SaveStateValue("PerfIndHT", htPerfInds);
            }
            return end;
        } //OnLoadPerfInds
		#endregion

		#region OnPerfIndsUpd
		/// <summary>
		/// OnPerfIndsUpd
		/// </summary>
		///
		public Result OnPerfIndsUpd()
		{
            //The performance indicators will be rolled up into a temp array list for display.

			Result end = Result.Success;

            // Applies one edited grid row to the reading with the same indicator code, replacing
            // its value and date, then rebuilds the grid. With no updated row, or several, the
            // code read back is "", so no reading changes.
            htPerfInds = (Hashtable)this.GetStateValue("PerfIndHT");

            string strCode = (string)this.GetPerfIndsCellData("PerformanceKey.Code.Code");

            foreach (DictionaryEntry de in htPerfInds)
            {
                IHistoricalPerformanceIndicator hpi = (IHistoricalPerformanceIndicator)de.Value;

                if (hpi.PerformanceKey.Code.Code == strCode)
                {
                    hpi.Value = (double)this.GetPerfIndsCellData("Value");
                    hpi.ReadingDate = (DateTime)this.GetPerfIndsCellData("ReadingDate");
                }
            } //foreach 

            this.SaveStateValue("PerfIndHT", htPerfInds);

			end += this.OnLoadPerfIndsGrid();

			return end;
		} //OnPerfIndsUpd
		#endregion

		#region GetPerfIndsCellData
		/// <summary>
		/// GetPerfIndsCellData
		/// </summary>
		///
		private object GetPerfIndsCellData(string sBind)
		{
			// Reads one cell by its binding path from the single updated row of the performance
			// grid. It returns "" when the grid state is missing, when the number of updated rows
			// is not exactly one, or when no column has that binding.
			object val = "";

			string sName = this.GetDecoratedName("gPerfInds");

			if (sName.Length > 0)
			{
				GridState gstateW = (GridState)this.GetControlValue(sName);
				if (gstateW != null)
				{
					GridState.GridRowCollection grc = null;
					grc = gstateW.UpdatedRows;

                    if (grc.Count == 1)
                    {
                        foreach (GridState.GridCell gc in grc[0].Cells)
                        {
                            if (gc.Column.Bind.CompareTo(sBind) == 0)
                            {
                                val = gc.Value;
                                break;
                            }
                        } //foreach gc
                    } //if 1 set updated
				} //if gstateW not null
			} //if snane length > 0

			return val;
		} //GetPerfIndsCellData
		#endregion

		#region AddHistPerfInds
		/// <summary>
		/// AddHistPerfInds
		/// </summary>
		///
		private Result AddHistPerfInds()
		{
			// Adds each reading with a value above 0 against the new order's number and checks it
			// against its indicator's range. The first failed add stops the loop. It runs inside
			// the save transaction, after the order's add has given it a number.
			Result end = Result.Success;

            htPerfInds = (Hashtable)this.GetStateValue("PerfIndHT");
            if (htPerfInds.Count > 0)
			{
                //save the resulting wo number, the historical indicator requires one.
                IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                
                if (wo != null)
				{
					foreach (DictionaryEntry de in htPerfInds)
					{
						// A value of 0 or less counts as not entered, so that reading is not
						// saved.
						IHistoricalPerformanceIndicator hpks = (IHistoricalPerformanceIndicator)de.Value;

                        //check whether the value actually has been set...
                        if (hpks.Value > 0)
                        {
                            //relationship will allow it to be saved...ugh
                            hpks.WorkOrder.WorkOrderNumber = wo.WorkOrderNumber;

                            end = hpks.Add();
                            if (!end.IsSuccess)
                                break;

                            // The range check reloads the reading by the key its add produced.
                            end += CheckValueInRange(hpks.PerformanceHistoryKey);

                        } //if hpki value = 0
					} //foreach HPI
				} //if wo not null
			} //if htPerfInds.Count

			return end;
		} //AddHistPerfInds
		#endregion

		#region AddSpotInspections
		/// <summary>
		/// AddSpotInspections
		/// </summary>
        ///
        private Result AddSpotInspections()
        {
            // Adds one historical spot-inspection detail per activity spot inspection, each linked
            // to the order and given the inspection's detail code. The one component registered
            // under bo_HistSpot is reused for every add.
            Result end = Result.Success;

            IWorkOrder wo = this.CompList.GetById<IWorkOrder>(bo_WorkOrder);

            if (wo != null)
            {
                IActivitySpotInspectionCollection actSpots = 
                    this.CompList.GetById<IActivitySpotInspectionCollection>(
                    bo_ActSpotCollection);

                actSpots.Activity = wo.Activity.ActivityDefinitionKey;
                end = actSpots.Load();

                if (end.IsSuccess && !end.IsNoDataFound)
                {
                    foreach (IActivitySpotInspection actSpot in actSpots)
                    {
                        IHistoricalSpotInspectionDetail hs =
                            this.CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpot);
                        if (hs != null)
                        {
                            hs.WorkOrder = wo;
                            hs.Code = actSpot.DetailCode;
                            end += hs.Add();
                        } //if hs not null
                    } //foreach actSpot
                } //if end && not nodata
            } //if wo not null


            return end;
        } //AddSpotInspections

		#endregion

        #region CheckValueInRange
        /// <summary>
		/// CheckValueInRange
		/// </summary>
        ///
        private Result CheckValueInRange(int HistPerfKey)
		{
            // Reloads the saved reading. When its value is outside the indicator's
            // lowest-to-highest range, it follows the indicator's create-work-order setting. Never
            // does nothing. Always adds a follow-up order from the indicator's standard work
            // order, activity and asset and reports its number. Confirm shows a message and opens
            // this applet as a child. For a range of 10 to 50, 9 or 51 triggers and 10 or 50 does
            // not.
            Result end = Result.Success;

            IHistoricalPerformanceIndicator hpi = (IHistoricalPerformanceIndicator)
                this.NewComponent("Welririx.AssetManagement.HistoricalPerformanceIndicator");

            if (hpi != null)
            {
                hpi.PerformanceHistoryKey = HistPerfKey;
                end = hpi.LoadByKey();
                if (end.IsSuccess && !end.IsNoDataFound)
                {
                    if (hpi.Value < hpi.PerformanceKey.LowestValue ||
                        hpi.Value > hpi.PerformanceKey.HighestValue)
                {
                    //OutofRange
                        switch (hpi.PerformanceKey.CreateWorkOrder)
                        {
                            case AlwaysConfirmNever.Never:
                                break;
                            case AlwaysConfirmNever.Always:
                                {
                                    IWorkOrder woNew = (IWorkOrder)
                                        this.NewComponent("Welririx.WorkManagement.WorkOrder");

                                    if (woNew != null)
                                    {
                                        // The standard work order fills the follow-up order first;
                                        // the activity, asset, type and address set afterwards
                                        // then take precedence over the template.
                                        if (hpi.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey > 1)
                                        {
                                            end += woNew.FillFromStandardWorkOrder
                                                (hpi.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey);
                                        }
                                        if (!end.IsSuccess)
                                            break;

                                        woNew.Activity.ActivityCode = hpi.PerformanceKey.Activity.ActivityCode;
                                        woNew.Asset.AssetKey = hpi.PerformanceKey.Asset.AssetKey;
                                        woNew.AssetType.AssetType = hpi.PerformanceKey.Asset.AssetType.AssetType;
                                        woNew.Address.AddressKey = hpi.PerformanceKey.Asset.Address.AddressKey;
                                        woNew.IsCompleted = false;

                                        end += woNew.ValidateAndAdd();

                                        if (!end.IsSuccess)
                                            break;

                                        string msg = "Value Out Of Range";
                                        // The message template receives the indicator code and the
                                        // new order's number.
                                        end = this.LoadLocalString(ref msg, "ValueOutOfRange",
                                            hpi.PerformanceKey.Code.Code, woNew.WorkOrderNumber.ToString());

                                        if (msg != null && msg.Length > 0)
                                        {
                                            msg = string.Format(msg, hpi.PerformanceKey.Code.Code,
                                                            woNew.WorkOrderNumber);

                                            this.OpenMessageBox(msg);
                                        }
                                    } //if wo
                                    break;
                                } //Always
                            case AlwaysConfirmNever.Confirm:
                                {
                                    this.OpenMessageBox("The indicator value for " + hpi.PerformanceKey.Code.Code +
                                        " is out of the normal operating range.");

                                    //Additional parameters are not supported, so the user
                                    //can not specify which org unit is to work on the default work order

                                    int wAssetKey = hpi.PerformanceKey.Asset.AssetKey;
                                    // In confirm mode the child applet receives the activity code
                                    // and asset key, plus the standard work order key only when
                                    // that key is above the null default.
                                    string wActivityCode = hpi.PerformanceKey.Activity.ActivityCode;

                                    if (hpi.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey >
                                            NullDefault.IntDefault)
                                    {
                                        end = this.CallChildApplet
                                            ("Welririx.WorkManagement.CreateWorkOrderApplet", null,
                                             wActivityCode, wAssetKey,
                                             hpi.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey);
                                    } //if standardworkorderkey is > default
                                    else
                                    {
                                        end = this.CallChildApplet
                                            ("Welririx.WorkManagement.CreateWorkOrderApplet", null,
                                             wActivityCode, wAssetKey);
                                    } //if standworkorderkey is < default

                                    break;
                                } //Confirm
                        } //switch createWorkOrder
                    } //if value is outOfRange
                } //if
            }
			return end;
		} //CheckValueInRange
		#endregion

		#endregion
		#region Misc Methods #11: get linked work orders
		#region AddLinkedWorkOrder
		/// <summary>
		/// AddLinkedWorkOrder
		/// </summary>
		///
		public Result AddLinkedWorkOrder()
		{
			// Opens the link-work-order applet as a child, passing the current shared order and no
			// close callback.
			Result end = Result.Success;

			IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);

            end = this.CallChildApplet(
                "Welririx.WorkManagement.LinkWorkOrderApplet", null, wo);


			return end;
		} //AddLinkedWorkOrder

		#endregion

		#endregion
		#region Misc Methods #12: failure codes

		#region OnFailureCodePopup
		/// <summary>
		/// OnFailureCodePopup
		/// </summary>
		///
		public Result OnFailureCodePopup()
		{
			// Opens the failure code popup filtered by the asset's type and unit type. With no
			// asset key above 1 it passes type 1 and an empty unit type. The raising control's ID
			// is stored under "PopupSession", which the close handler requires.
			Result end = Result.Success;

			// Get the asset type from the controls and the asset type
			IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
			if (wo != null)
			{
				int nAssetType = 1;
				string UnitType = "";
				int assetKey = wo.Asset.AssetKey;
				if (assetKey > 1)
				{
					nAssetType = wo.Asset.AssetType.AssetType;
					UnitType = wo.Asset.UnitType;
				}
				this.SaveStateValue("PopupSession", VContext.SourceID);

                end = this.CallChildApplet(
                    "Welririx.AssetManagement.FailureCodePopupApplet",
                    new EventDelegate(OnFailureCodePopupClosed),
                    nAssetType,
                    UnitType);
			}

			return end;
		} //OnFailureCodePopup

		public Result OnFailureCodePopupClosed(params object[] keys)
		{
            // Copies the failure code and description of the selected rows into the failures
            // grid's edit cells, addressed as "grid!column"; with several rows the last one wins.
            // It needs a grid-state result and a stored popup session.
            Result res = Result.Success;

            if (keys != null && keys.Length > 0 &&
                keys[0] is GridState &&
                this.GetStateValue("PopupSession") != null)
            {
                string sPopupSes =
                    (string)this.GetStateValue("PopupSession");
                GridState gstate = keys[0] as GridState;

                if (gstate != null && gstate.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow gr in gstate.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in gr.Cells)
                        {
                            if (gc.Column.ID != null)
                            {
                                //hard coded?? column names (gcFailure and gcDesc) are in xml...
                                if (gc.Column.Bind.CompareTo("Failure") == 0)
                                {
                                    this.SetControlValue("gFailures!gcFailure",
                                        gc.Value.ToString());
                                }
                                else if (gc.Column.Bind.CompareTo("Description") == 0)
                                {
                                    this.SetControlValue("gFailures!gcDesc",
                                        gc.Value.ToString());
                                }
                            } //if column is right
                        } //foreach gc
                    } //foreach gr
                } //if state not empty
            } //if srae is the right type


			return res;
		} //OnFailureCodePopupClosed

        #endregion

        #endregion
		#region Misc Methods #13: service requests

		#region OnRequestPopup
		/// <summary>
		/// OnRequestPopup
		/// </summary>
		///
		public Result OnRequestPopup()
		{
			// Opens the service request lookup with the stored modal flag (false when missing or
			// not a bool), non-popup mode, and the number typed in the request box converted to
			// int.
			Result end = Result.Success;

			bool bUseCloseModalView = false;
			object oUseCloseModalView = this.GetStateValue("UseCloseModalView");
			if (oUseCloseModalView != null && oUseCloseModalView is bool)
			{
				bUseCloseModalView = (bool)oUseCloseModalView;
			}

			int nSRNum = Welririx.Core.Converter.CastToInt(this.GetControlValueContaining("ebRequestNumber"));

			end = this.CallChildApplet(
                "Welririx.CRM.SRLookupApplet",
                new EventDelegate(BackFromRequestPopup),
				bUseCloseModalView,	//open modal window in ServiceRequestApplet
				false,	//open in pop Up Mode ServiceRequestApplet
				nSRNum);

			return end;
		} //OnToSR

		public Result BackFromRequestPopup(params object[] info)
		{
			// Writes the selected request's key into the request number box; a result without a
			// selection leaves the box unchanged.
			Result end = Result.Success;

			if (info != null && info.Length > 0)
			{
				if (info[0] is GridState)
				{
					GridState state = (GridState)info[0];

					if (state.SelectedKey != null)
					{
						string sNum = (state.SelectedKey).ToString();
						base.SetControlValueContaining("ebRequestNumber", sNum);
					} //if state key not null

				} //if info[0] is GridState
			} //if info not nul
			return end;
		} //BackFromRequestPopup

		#endregion

		#endregion
		#region Misc Methods #14: group projects

		#region OnGroupProjectInfoViewer
		/// <summary>
		/// OnGroupProjectInfoViewer
		/// </summary>
		///
		public Result OnGroupProjectInfoViewer()
		{
			// Opens the group project viewer only for a number above 1 typed in the group project
			// box.
			Result end = Result.Success;

			//Check if the wo Is loaded
			int nGPNum = Welririx.Core.Converter.CastToInt(this.GetControlValue("ebGroupProject"));

			if (nGPNum > 1)
			{
				end = this.OpenApplet("Welririx.WorkManagement.GroupProjectViewerApplet", nGPNum);
			}
			return end;
		} //OnGroupProjectInfoViewer

		/// <summary>
		/// OnPopupGroupProject
		/// </summary>
		///
		public Result OnPopupGroupProject()
		{
			// Uses the same pattern as the request lookup, but for group projects: it passes the
			// stored modal flag, non-popup mode, the number from the group project box, and a
			// final false.
			Result end = Result.Success;

			bool bUseCloseModalView = false;
			object oUseCloseModalView = this.GetStateValue("UseCloseModalView");
			if (oUseCloseModalView != null && oUseCloseModalView is bool)
			{
				bUseCloseModalView = (bool)oUseCloseModalView;
			}

			int nSRNum = Welririx.Core.Converter.CastToInt(this.GetControlValueContaining("ebGroupProject"));

			end = this.CallChildApplet(
                "Welririx.WorkManagement.GroupProjectLookupApplet",
                new EventDelegate(BackFromGroupProjectPopup),
                bUseCloseModalView,	//open modal window in ServiceRequestApplet
                false,	//open in pop Up Mode ServiceRequestApplet
                nSRNum,
                false);

			return end;
		} //OnPopupGroupProject

		public Result BackFromGroupProjectPopup(params object[] info)
		{
			// Writes the selected group project's key into the group project box; a result without
			// a selection leaves the box unchanged.
			Result end = Result.Success;

			if (info != null && info.Length > 0)
			{
				if (info[0] is GridState)
				{
					GridState state = (GridState)info[0];

					if (state.SelectedKey != null)
					{
						string sNum = (state.SelectedKey).ToString();
						base.SetControlValueContaining("ebGroupProject", sNum);
					} //if state key not null

				} //if info[0] is GridState
			} //if info not nul
			return end;
		} //BackFromGroupProjectPopup

		#endregion

		#endregion
		#region Misc Methods #15: modal window issues

		#region CreateWorkOrder_CheckModal
		/// <summary>
		/// CreateWorkOrder_CheckModal
		/// </summary>
		///
		private Result CreateWorkOrder_CheckModal()
		{
			// Only a stored value of true turns off the asset control's info viewer and clears the
			// group project box's info viewer link; a missing or non-bool value changes nothing.
			Result end = Result.Success;

			object oModal = this.GetStateValue("UseCloseModalView");
			if (oModal != null && oModal is bool)
			{
				if ((bool)oModal)
				{
					AssetControl acAsset = (AssetControl)this.FindControl("acAsset");
					if (acAsset != null)
					{
						acAsset.EnableInfoViewer = false;
					}

					EditBox ebGP = (EditBox)this.FindControl("ebGroupProject");
					if (ebGP != null)
					{
						ebGP.InfoViewer = "";
					}
				} //if modal == true
			} //if oModal not null
			return end;
		} //CreateWorkOrder_CheckModal
		#endregion


		#endregion

		#region Misc Methods #18: remove and clear child delegates

		#region RemoveAndClearChildDelegates
		/// <summary>
		/// RemoveAndClearChildDelegates
		/// </summary>
		/// Needed to prevent child delegates from activating again when we select another
		/// WO from the grid, to make a duplicate our facility/address calls back on save...etc
		private void RemoveAndClearChildDelegates()
		{
			// Removes asset-control delegates from the child list. For budget-number delegates, it
			// creates an applet instance and runs its ClearBudgetNumber method. Removal waits
			// until the scan ends, so the collection being enumerated is not changed during the
			// loop.
			Result end = Result.Success;

			ArrayList aIds = new ArrayList();
			foreach (VisualDelegate vd in this.ChildDelegates)
			{
				if (vd.AppletID.Contains("AssetControl"))
				{
					aIds.Add(vd);
				}
				else if (vd.AppletID.Contains("Welririx.Resources.BudgetNumberControlApplet"))
				{
					VisualApplet va;
					end = VisualApplet.GetAppletInstance(
						out va, new VisualContext(null, this.Page, null, vd.AppletID, vd.Moniker, this.VContext.Data));
					if (end.IsSuccess)
					{
						end = ((MethodSet)va).Execute("ClearBudgetNumber");
					}
				}
			} //foreach vd in this.ChildDelegates

			foreach (VisualDelegate vd in aIds)
			{
				this.ChildDelegates.Remove(vd);
			} //foreach

			return;
		} //RemoveAndClearChildDelegates
		#endregion

		#endregion

        #region Misc Methods #23: reapply tasks

        #region ReapplyPlannedTasks
        /// <summary>
        /// ReapplyPlannedTasks
        /// </summary>
        /// 
        private Result ReapplyPlannedTasks()
        {
            // For each estimated task on the order, loads the matching task definition of the
            // order's activity and adds it to the checked collection, then deletes the estimated
            // task. Finally it reloads the order, so the save rule's AddEstCosts rebuilds the
            // estimates from the checked tasks.
            Result end = Result.Success;
            
            IWorkOrder wo = (IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
            ITaskDefinitionCollection chk = (ITaskDefinitionCollection)this.CompList.GetByID(bo_CheckTaskCol);

            ITaskDefinition task;
            foreach (IEstimatedTask et in wo.EstimatedTasks)
            {
                task = this.NewComponent<ITaskDefinition>();
                task.TaskCode = et.TaskCode;
                task.ParentActivity.ActivityDefinitionKey =
                    wo.Activity.ActivityDefinitionKey;
                task.Load();
                // A definition that does not load is not added, but its estimated task is still
                // deleted.
                if (end.IsSuccess && task.IsLoaded)
                {
                    end += chk.Add(task);
                }
                
                end += et.Delete();
            } //foreach

            end += wo.Load(); //so that the localized planned qty is set for the next task calc.
                                                  
            return end;
        } //ReapplyPlannedTasks

        #endregion

        #endregion

        #endregion

        #endregion
    }
}

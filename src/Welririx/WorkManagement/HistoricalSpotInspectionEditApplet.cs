/*
 * Drives a modal editor for one historical spot inspection record, which it keeps in CompList
 * under bo_HistSpotInspection. InitView registers the record, sets the isNew flag and opens the
 * page, and InitialLoad then chooses the value layout from the record's spot inspection type.
 * Choosing a type through the popup or the code box, or moving to another record, reformats the
 * value box and its unit of measure for that type's format. On save, the spot code is checked and
 * the result is cached in the InValidCode state flag. The page controls, the observed date and the
 * value's format are then checked before the record is added or updated.
 */
using System;
using System.Text.RegularExpressions;

using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Collections;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Adapter;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Persistence;

using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Its per-window facts live in state values rather than fields. isNew decides between add and
    /// update, InValidCode holds the result of the last spot code lookup, and SessionPopup holds
    /// the control that is filled when the type popup closes. Clearing them in CleanUpStateSettings
    /// lets the next edit start fresh.
    /// </summary>
    public class HistoricalSpotInspectionEditApplet : InfoViewerApplet
    {
        #region constants
        private const string bo_HistSpotInspection = "HistSpotInspection";
        private const string bo_ActSpotInspection = "ActSpotInspection";

        private const string m_WindowTitle = "History Spot Inspection";
        private const string gridName = "gHistoricalSpotGrid";

        private const string ASPXPage = "SpotInspections/HistoricalSpotInspectionEdit.aspx";
        private const string Source = "_SOURCE";

        private const string SessionPopup = "SessionPopupSource";
        private const string isNew = "isNew";
        private const string uccContainer = "informationContainer";

        private const string defaultPage = "SpotInspections/HistoricalSpotInspectionEditDefault.ascx";
        private const string stringPage = "SpotInspections/HistoricalSpotInspectionEditString.ascx";

        private const string bo_SpotInspectionDetail = "Welririx.WorkManagement.SpotInspectionType";
        private const string errInvalidValue = "InvalidValue";
        private const string ebValue = "ebValue";

        private const string addSuccessMessage = "AddSuccess";
        private const string updateSuccessMessage = "UpdateSuccess";
        private const string invalidSpotCode = "InvalidSpotCode";
        private const string ebObserved = "ebObserved";
        private const string WOCompleteObserved = "WOCompleteObserved";
        private const string WOInCompleteObserved = "WOInCompleteObserved";
        private const string Code = ".Code";
        private const string ebCode = "ebCode";
        private const string btnPrevious = "btnPrevious";
        private const string btnNext = "btnNext";

        #endregion

        #region buttonSave
        private const string btnSaveClose = "btnSaveClose";
        private const string btnSave = "btnSave";
        #endregion

        private const string ebDescription = "ebDescription";
        private const string ebUOM = "ebUOM";
        /// <summary>
        /// Default value box length, kept as a string because it goes into a control attribute.
        /// FormatValueEditBoxWithUpdate parses it to 50 when the spot type sets no length of its
        /// own.
        /// </summary>
        private const string codeLength = "50";
        private const string InValidCode = "InValidCode";
        /// <summary>
        /// Set to true by FormatValueEditBoxWithAdd and FormatValueEditBoxWithNextPrevious. While
        /// it is true, InitialLoad(string) skips FormatValueEditBoxWithUpdate, so the value box
        /// keeps the format that was just applied.
        /// </summary>
        private bool selectRule = false;

        protected override string PageUrl { get { return base.PagePath + "/" + ASPXPage; } }

        protected string SessionPopupSource { get { return ((Welririx.Core.Context)base.VContext).InstanceId + Source; } }

        public HistoricalSpotInspectionEditApplet()
        {
        }

        /// <summary>
        /// InValidCode goes back to null here, which makes the next Save look the spot code up
        /// again instead of reusing an earlier result.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(isNew);
            this.ClearStateValue(InValidCode);
        }

      
        /// <summary>
        /// Returns true when Observed was unset (DateTime.MinValue) and has now been filled in. It
        /// uses the work order's CompletedDateTime if the order is completed and the current local
        /// time otherwise. A date that is already set gives the result of ValidateObservedDate when
        /// Validate is true, and false when it is not, so callers that ignore the result can pass
        /// false.
        /// </summary>
        private bool PopulateValidateObservedDateTime(IHistoricalSpotInspectionDetail histSpot,bool Validate)
        {
            bool isSuccess = false;
            if (histSpot.Observed == DateTime.MinValue)
            {
                isSuccess = true;
                if (histSpot.WorkOrder.IsCompleted)
                    histSpot.Observed = histSpot.WorkOrder.CompletedDateTime;
                else
                    histSpot.Observed = DateTime.Now;
            }
            else if (Validate)
            {
                isSuccess=ValidateObservedDate(histSpot);
            }
            return isSuccess;
        }

        /// <summary>
        /// For an existing record, the code box is locked so the spot type can't change. The value
        /// area is swapped to match the record's type.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            res += base.InitialLoad();
            

            if (!GetStateValue<bool>(isNew))
            {
                EditBox decoEb = FindControl<EditBox>(ebCode);
                if (decoEb != null)
                {
                    decoEb.Enabled = false;
                }

                IHistoricalSpotInspectionDetail histSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpotInspection);
               
                if (histSpot != null)
                {
                    res = SwapContainer(histSpot.Code);
                }
                
            }
            else
            {
                // A new record has no siblings to step through and no type yet, so Previous, Next
                // and Save are hidden and the default value layout is shown.
                Button pre = FindControl<Button>(btnPrevious);
                if (pre != null)
                {
                    pre.Visible = false;
                }

                Button next = FindControl<Button>(btnNext);
                if (next != null)
                {
                    next.Visible = false;
                }

                Button save = FindControl<Button>(btnSave);
                if (save != null)
                {
                    save.Visible = false;
                }

                res = SwapView(uccContainer, System.IO.Path.Combine(this.PagePath, defaultPage));
            }
            return res;
        }

       /// <summary>
       /// For a real id, the value box is formatted from the stored record unless another step in
       /// this applet has already formatted it (selectRule). Either way the base load for the id
       /// runs afterwards.
       /// </summary>
       protected override Result InitialLoad(string id)
        {
            Result res = Result.Success;
            if (!String.IsNullOrWhiteSpace(id) && !selectRule)
            {
                FormatValueEditBoxWithUpdate();
            }

            return base.InitialLoad(id);
        }

        /// <summary>
        /// Only the String format gets its own layout. Every other format, including Character,
        /// Decimal, Code, Integer, Date and Time, shares the default layout.
        /// </summary>
        private Result SwapContainer(ISpotInspectionType spotType)
        {
            Result res = Result.Success;

            if (spotType.FormatType == SpotInspectionFormatType.String)
            {
                res = SwapView(uccContainer, System.IO.Path.Combine(this.PagePath, stringPage));
            }
            else
            {
                res = SwapView(uccContainer, System.IO.Path.Combine(this.PagePath, defaultPage));
            }
            return res;
        }


        #region "Infoviewer"
        /// <summary>
        /// init infoviewer, and make grid state stashed into session
        /// </summary>
        public override Result InitInfoViewer(object key, string componentName)
        {
            SaveStateValue("InfoViewerInitVal", key);
            SaveStateValue("InfoViewerComponentName", componentName);
            GridState gs = GetControlValueContaining<GridState>(gridName);

            // The grid's name and zoom column are kept only when there is a source window and its
            // control values still hold a GridState under that grid's ID. In every other case the
            // initial value and zoom column are reset to null so that stale grid state is not
            // reused.
            if (!string.IsNullOrWhiteSpace(VContext.SourceID) && gs != null)
            {
                if (VContext.ControlValues[gs.ID] != null && VContext.ControlValues[gs.ID] is GridState)
                {
                    SaveStateValue("InfoViewerGridName", gs.ID);
                    gs.Refresh(true);

                    // When no column has been zoomed on, the grid's primary column is used
                    // instead.
                    if (String.IsNullOrWhiteSpace(gs.LastZoomColumn))
                    {
                        SaveStateValue("LastZoomColumn", gs.PrimaryColumn);
                    }
                    else
                    {
                        SaveStateValue("LastZoomColumn", gs.LastZoomColumn);
                    }
                }
                else
                {
                    SaveStateValue("InfoViewerInitVal", null);
                    SaveStateValue("LastZoomColumn", null);
                }
            }
            else
            {
                SaveStateValue("InfoViewerInitVal", null);
                SaveStateValue("LastZoomColumn", null);

            }

            return Result.Success;
        }
        #endregion

        /// <summary>
        /// Records the ID of the control that raised the event so PopupClosed can write the chosen
        /// key back into it. The current code box text is passed to the popup as its starting
        /// filter.
        /// </summary>
        public Result OnSpotInspectionDetailPopup()
        {
            Result res = Result.Success;

            // gain control(EditBox):ebCode from attached container
           
            SaveStateValue(SessionPopup, VContext.SourceID);
            
            string ebCodeValues = GetControlValueContaining<string>(ebCode);
            res = CallChildApplet("Welririx.WorkManagement.SpotInspectionTypeFilterPopupApplet", new EventDelegate(PopupClosed), ebCodeValues);
          
            return res;
        }

        /// <summary>
        /// The record must be in CompList before the modal opens, because InitialLoad, navigation
        /// and Save all fetch it by bo_HistSpotInspection. A blank spot type code marks it as new,
        /// so Save will call Add instead of Update.
        /// </summary>
        public Result InitView(IHistoricalSpotInspectionDetail histSpotInsp)
        {
            Result res = Result.Success;
            if (histSpotInsp != null)
            {
                InitInfoViewer(histSpotInsp.SpotInspectionKey, bo_HistSpotInspection);
                // to be used when save
                CompList.Add(histSpotInsp, bo_HistSpotInspection);

                // if no key
                if (!string.IsNullOrWhiteSpace(histSpotInsp.Code.Code))
                    SaveStateValue(isNew, false);
                else
                    SaveStateValue(isNew, true);

                res = OpenModalWindow(PageUrl, 740, 660, "Spot Inspection");
            }
            return res;
        }

        /// <summary>
        /// The base class moves to the adjacent record. When it returns a value, the component data
        /// is copied into the controls and the value box is reformatted for that record's spot
        /// type, whose format may differ from the previous one.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result res = Result.Success;
            res = base.InfoNextButtonClicked(val, windowClosed);
            if (val != null)
            {
                res += ToWindowAdapter.CopyComponentValuesToControls(this, VContext.Data);
                if (res.IsSuccess)
                {
                    IHistoricalSpotInspectionDetail histSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpotInspection);
                    res += FormatValueEditBoxWithNextPrevious(histSpot);
                }
                
            }
            return res;
        }

        /// <summary>
        /// Mirrors InfoNextButtonClicked for the record before the current one.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result res = Result.Success;
            res = base.InfoPreviousButtonClicked(val, windowClosed);
            if (val != null)
            {
                res += ToWindowAdapter.CopyComponentValuesToControls(this, VContext.Data);
                if (res.IsSuccess)
                {
                    IHistoricalSpotInspectionDetail histSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpotInspection);
                    res += FormatValueEditBoxWithNextPrevious(histSpot);
                }
            }
            return res;
        }

        /// <summary>
        /// Acts only when the popup returns a GridState. The selected key is written into the
        /// control saved by OnSpotInspectionDetailPopup, and the session entry is cleared first.
        /// The code box is then read back and its spot type loaded, so the description and value
        /// box follow the pick.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            Result res = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                string eb = GetStateValue<string>(SessionPopup);
                // put value back from session
                ClearStateValue(SessionPopup);
                GridState gs = info[0] as GridState;
                if (gs != null)
                {
                    res = SetControlValue(eb, Converter.CastToString(gs.SelectedKey));
                    string spotCode= GetControlValueContaining<string>(ebCode);
                    ISpotInspectionType spotType = base.NewComponent<ISpotInspectionType>(CurrentUser);
                    if (spotType != null)
                    {
                        spotType.Code = spotCode;
                        res += spotType.Load();
                        // InValidCode is set to false only when the type is found and its
                        // description is shown. When the lookup finds nothing, the flag keeps
                        // whatever value it had before.
                        if (res.IsSuccess && !res.IsNoDataFound)
                        {
                            res += SetControlValue(ebDescription, spotType.Description);
                            if (res.IsSuccess)
                            {
                                res = FormatValueEditBoxWithAdd(spotType);
                                SaveStateValue(InValidCode, false);
                            }
                           
                        }


                    }
                }
            }
            return res;
        }


        public Result OnSave()
        {
            return Save(false);
        }

        public Result OnSaveClose()
        {
            return Save(true);
        }

        /// <summary>
        /// Runs when the code box changes. It trims the entered code and loads the matching spot
        /// type. When nothing is found, or the load fails, the code is flagged invalid and a page
        /// message is shown. Otherwise the flag is cleared and the description and value box are
        /// set from the type.
        /// </summary>
        public Result OnSpotInspectionCodeChanged()
        {
            Result res = Result.Success;
            string spotCode = String.Empty;
            if(GetControlValue(GetDecoratedName(ebCode)) != null)
                spotCode = GetControlValue(GetDecoratedName(ebCode)).ToString().Trim();

            ISpotInspectionType spotType = NewComponent<ISpotInspectionType>();
            spotType.Code = spotCode;
            res = spotType.Load();
            if (res.IsNoDataFound || !res.IsSuccess)
            {
                SaveStateValue(InValidCode,true);
                res += this.Page.AddCommand(new CmdSetPageLevelMsg("", this.LoadLocalString(invalidSpotCode), true));
            }
            else
            {
                SaveStateValue(InValidCode, false);
                res += SetControlValue(GetDecoratedName(ebDescription), spotType.Description);
                res += FormatValueEditBoxWithAdd(spotType);
            }
            return res;
        }

        #region Privaite

        /// <summary>
        /// Checks the entered value against the spot type's rules and puts a validation message on
        /// the value box for each failure. Date, Time and String values are not checked here and
        /// pass.
        /// </summary>
        private bool ValidateFomatSetup(IHistoricalSpotInspectionDetail histSpot)
        {
            bool isSuccess = true;
            switch(histSpot.Code.FormatType)
            {
                case SpotInspectionFormatType.Character:
                case SpotInspectionFormatType.Integer:
                    // For example, with Length 5, "123456" is rejected and "12345" passes. Only
                    // the character count is compared.
                    if (histSpot.Value.Length > histSpot.Code.Length)
                    {
                        isSuccess=false;
                        SetValidationMessage(GetDecoratedName(ebValue), LoadLocalString(errInvalidValue));
                    }
                    break;
                case SpotInspectionFormatType.Decimal:
                    if (histSpot.Value.Length > histSpot.Code.Length)
                    {
                        isSuccess = false;
                        SetValidationMessage(GetDecoratedName(ebValue), LoadLocalString(errInvalidValue)); 
                    }

                    // The number of digits after the first point must equal Decimals exactly. With
                    // Decimals 2, "12.5" fails and "12.50" passes. A value with no point has no
                    // decimals, so "12" fails too.
                    if (isSuccess && (histSpot.Value.Contains(".") ? histSpot.Value.Substring(histSpot.Value.IndexOf(".")+1).Length : 0) != histSpot.Code.Decimals)
                    {
                        isSuccess = false;
                        SetValidationMessage(GetDecoratedName(ebValue), LoadLocalString(errInvalidValue));
                    }
                    break;
                case SpotInspectionFormatType.Code:
                    // The value must name an existing record of the component type given by the
                    // moniker. It is rejected only when the load reports no data. A blank value or
                    // a blank moniker skips the check.
                    if (!String.IsNullOrWhiteSpace(histSpot.Value) && !String.IsNullOrWhiteSpace(histSpot.Code.Moniker))
                    {
                        Result res = Result.Success;
                        IComponentCode codeVal = (IComponentCode)NewComponent(histSpot.Code.Moniker, CurrentUser);
                        codeVal.Code = histSpot.Value;
                        res=codeVal.Load();
                        if (res.IsNoDataFound)
                        {
                            isSuccess = false;
                            SetValidationMessage(GetDecoratedName(ebValue), LoadLocalString(errInvalidValue));
                        }
                         
                    }
                    break;
            }
            return isSuccess;
        }

        /// <summary>
        /// The spot code is checked first. Then, in order, come the page controls, the observed
        /// date and the value format. A new record is added and an existing one is updated. A plain
        /// save keeps the window open and shows a success message, while save-and-close closes the
        /// modal and returns the record.
        /// </summary>
        private Result Save(bool closeAfterSave)
        {
            Result res = Result.Success;
            bool isNewRecord = GetStateValue<bool>(isNew);

            // The state value is null only when neither the popup nor the code box handler has
            // checked the code in this session. In that case the code is looked up here, and the
            // outcome is stored as the flag.
            if (this.GetStateValue(InValidCode) == null)
            {
                ISpotInspectionType spotType = NewComponent<ISpotInspectionType>();
                spotType.Code = Converter.CastToString(GetControlValue(GetDecoratedName(ebCode))).Trim();
                res = spotType.Load();

                // A failed lookup stops the save before any validation messages are set.
                if (res.HasFailed)
                    return res;
                if (res.IsNoDataFound)
                {
                    SaveStateValue(InValidCode, true);
                    
                }
                else
                {
                    SaveStateValue(InValidCode, false);
                    
                }
            }

            // This variable holds the InValidCode flag, so the save path runs only while the flag
            // is false. Otherwise the invalid code message is shown.
            bool validCode = GetStateValue<bool>(InValidCode);
            if (!validCode)
            {
                if (ValidatePageControls())
                {
                    IHistoricalSpotInspectionDetail histSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpotInspection);

                    // The observed date check runs before the format check and can write a default
                    // date into Observed. Because && short-circuits, a bad date means no format
                    // messages are shown.
                    if (histSpot != null && res.IsSuccess && PopulateValidateObservedDateTime(histSpot, true) && ValidateFomatSetup(histSpot))
                    {
                        if (isNewRecord)
                        {
                            res = histSpot.Add();
                            if (res.IsSuccess)
                            {
                                if (closeAfterSave == false)
                                {
                                    res += this.Page.AddCommand(new CmdSetPageState(true));
                                    res += this.Page.AddCommand(new CmdSetPageLevelMsg("", this.LoadLocalString(addSuccessMessage), true));
                                }
                            }
                        }
                        else
                        {
                            res = histSpot.Update();
                            if (res.IsSuccess)
                            {
                                if (closeAfterSave == false)
                                {
                                    res += this.Page.AddCommand(new CmdSetPageState(true));
                                    res += this.Page.AddCommand(new CmdSetPageLevelMsg("", this.LoadLocalString(updateSuccessMessage), true));
                                }
                            }
                        }

                        if (res.IsSuccess)
                        {
                            if (closeAfterSave)
                            {
                                // close modal
                                res += CloseModalView(histSpot);
                            }
                        }
                    }
                }
            }
            else
            {
                res += this.Page.AddCommand(new CmdSetPageLevelMsg("", this.LoadLocalString(invalidSpotCode), true));
            }

            return res;
        }

        /// <summary>
        /// A completed order's observed date must fall between InitiatedDateTime and
        /// CompletedDateTime, both inclusive. An open order's date must fall between
        /// InitiatedDateTime and the server's current date. For example, an order started on the
        /// 1st and completed on the 10th accepts the 10th but rejects the 11th.
        /// </summary>
        private bool ValidateObservedDate(IHistoricalSpotInspectionDetail histSpot)
        {
            bool isSuccess = false;

            if (histSpot.WorkOrder.IsCompleted)
            {
                if (histSpot.Observed >= histSpot.WorkOrder.InitiatedDateTime && histSpot.Observed <= histSpot.WorkOrder.CompletedDateTime)
                    isSuccess = true;
                else
                    SetValidationMessage(GetDecoratedName(ebObserved), LoadLocalString(WOCompleteObserved));
            }
            else if (histSpot.Observed >= histSpot.WorkOrder.InitiatedDateTime && histSpot.Observed <= ServerApplication.GetDateNow())
                isSuccess = true;
            else
                SetValidationMessage(GetDecoratedName(ebObserved), LoadLocalString(WOInCompleteObserved));

            return isSuccess;
        }

        /// <summary>
        /// Formats the value box for a freshly chosen spot type through control attribute commands.
        /// The value is reset rather than kept: "0" for Decimal and Integer, and empty for every
        /// other format. Character, Decimal and Integer take the type's Length as the maximum
        /// length, and all other formats keep the default of 50.
        /// </summary>
        private Result FormatValueEditBoxWithAdd(ISpotInspectionType spotType)
        {
            Result res = Result.Success;
            bool isVisible = false;
            string FormatType = "General";
            selectRule = true;
            string Text = string.Empty;
            string maxLength = codeLength;

            res = SwapContainer(spotType);

            if (res.IsSuccess)
            {
                switch (spotType.FormatType)
                {
                    case SpotInspectionFormatType.Character:
                        var length = spotType.Length;
                        maxLength = length.ToString();
                        break;
                    case SpotInspectionFormatType.Decimal:
                        FormatType = "Decimal";
                        res += SetControlAttribute(GetDecoratedName(ebValue), "DecimalPlaces", (short)spotType.Decimals);
                        Text = "0";
                        var length3 = spotType.Length;
                        maxLength = length3.ToString(); ;
                        break;
                    case SpotInspectionFormatType.Code:
                        //Code
                        if (!String.IsNullOrWhiteSpace(spotType.Moniker))
                        {
                            res += SetControlAttribute(GetDecoratedName(ebValue), "HasPopupButton", true);
                            res += SetControlAttribute(GetDecoratedName(ebValue), "Moniker", spotType.Moniker);
                        }
                        break;
                    case SpotInspectionFormatType.Integer:
                        FormatType = "Integer";
                        Text = "0";
                        maxLength = spotType.Length.ToString();
                        break;
                    case SpotInspectionFormatType.Date:
                        FormatType = "Date";
                        res += SetControlAttribute(GetDecoratedName(ebValue), "HasPopupButton", true);
                        break;
                    case SpotInspectionFormatType.Time:
                        FormatType = "Time";
                        break;
                }

                // The format and the reset text are applied after the switch, so they hold for
                // every format type.
                res = SetControlAttribute(GetDecoratedName(ebValue), "FormatType", FormatType);
                res = SetControlAttribute(GetDecoratedName(ebValue), "Text", Text);

                // A String value gets no length limit here, because it is shown in its own layout.
                if (spotType.FormatType != SpotInspectionFormatType.String)
                {
                    res = SetControlAttribute(GetDecoratedName(ebValue), "MaxLength", maxLength);
                }

                // The unit box is shown only when the type has a unit code, and is hidden
                // otherwise.
                if (!String.IsNullOrWhiteSpace(spotType.UOM.Code))
                {
                    isVisible = true;
                    res += SetControlAttribute(GetDecoratedName(ebUOM), "Text", spotType.UOM.Code);
                }

                res += SetControlAttribute(GetDecoratedName(ebUOM), "Visible", isVisible);

            }

            return res;
        }

        /// <summary>
        /// Formats the value box and the unit box for the stored record by setting control
        /// properties directly. It also trims or cleans the stored value so that it fits the type's
        /// length.
        /// </summary>
        private void FormatValueEditBoxWithUpdate()
        {
            EditBox eb = FindControl<EditBox>(ebValue);
            EditBox ebUom = FindControl<EditBox>(ebUOM);
            bool isUomVisible = false;
            int maxLengthInt = Int16.Parse(codeLength);
            IHistoricalSpotInspectionDetail histSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpotInspection);
            EditBox.TextFormats format = EditBox.TextFormats.General;

            // Only fills in a missing observed date. With Validate false, no messages are set and
            // the result is not needed.
            PopulateValidateObservedDateTime(histSpot, false);

            switch (histSpot.Code.FormatType)
            {
                case SpotInspectionFormatType.Character:
                    // For example, with Length 3, "ABCDE" becomes "ABC".
                    if (histSpot.Value.Length > histSpot.Code.Length)
                    {
                        histSpot.Value = histSpot.Value.Substring(0, histSpot.Code.Length);
                    }

                    maxLengthInt = histSpot.Code.Length;

                    break;
                case SpotInspectionFormatType.Decimal:
                    format = EditBox.TextFormats.Decimal;

                    // The value is cleaned by ParseDecimal, so "12.345" with length 5 and decimals
                    // 2 becomes "12.35".
                    histSpot.Value = ParseDecimal(histSpot.Value, histSpot.Code.Length, histSpot.Code.Decimals);
                    eb.DecimalPlaces = (short)histSpot.Code.Decimals;

                    maxLengthInt = histSpot.Code.Length;
                    break;
                case SpotInspectionFormatType.Code:
                    //Code
                    if (!String.IsNullOrWhiteSpace(histSpot.Code.Moniker))
                    {
                        eb.HasPopupButton = true;
                        eb.Moniker = histSpot.Code.Moniker;
                    }
                    break;
                case SpotInspectionFormatType.Integer:
                    format = EditBox.TextFormats.Integer;
                    histSpot.Value = ParseInteger(histSpot.Value, histSpot.Code.Length);
                    maxLengthInt= histSpot.Code.Length;
                    break;
                case SpotInspectionFormatType.Date:
                    eb.HasPopupButton = true;
                    format= EditBox.TextFormats.Date;
                    break;
                case SpotInspectionFormatType.Time:
                    format = EditBox.TextFormats.Time;
                    break;
            }

            // eb.FormatType is set here, after the switch, so the format chosen in the switch is
            // what the box gets.
            if (eb != null)
            {
                eb.FormatType = format;
                if (histSpot.Code.FormatType != SpotInspectionFormatType.String)
                {
                    eb.MaxLength = maxLengthInt;
                }
            }

            if (ebUom != null)
            {
                if (!String.IsNullOrWhiteSpace(histSpot.Code.UOM.Code))
                {
                    isUomVisible = true;
                }

                ebUom.Visible = isUomVisible;
            }
        }

        /// <summary>
        /// Used after moving to another record. Like FormatValueEditBoxWithAdd, it formats the
        /// value box through attributes, but it fills Text from the record's stored value for
        /// Character, Decimal and Integer. For the other formats the copied value is left as it is.
        /// </summary>
        private Result FormatValueEditBoxWithNextPrevious(IHistoricalSpotInspectionDetail historySpot)
        {
            Result res = Result.Success;
            bool isVisible = false;
            string value = "";
            string FormatType = "General";
            selectRule = true;
            string maxLength = codeLength;
            string zeroVal = "0";

            res = SwapContainer(historySpot.Code);

            if (res.IsSuccess)
            {
                switch (historySpot.Code.FormatType)
                {
                    case SpotInspectionFormatType.Character:


                        var length = historySpot.Code.Length;
                        maxLength = length.ToString();
                        value = historySpot.Value;
                        if (historySpot.Value.Length > historySpot.Code.Length)
                        {
                            value = historySpot.Value.Substring(0, historySpot.Code.Length);
                        }
                        res += SetControlAttribute(GetDecoratedName(ebValue), "Text", value);
                        break;
                    case SpotInspectionFormatType.Decimal:
                        FormatType = "Decimal";

                        value = ParseDecimal(historySpot.Value, historySpot.Code.Length, historySpot.Code.Decimals);
                        res += SetControlAttribute(GetDecoratedName(ebValue), "DecimalPlaces", (short)historySpot.Code.Decimals);

                        var length3 = historySpot.Code.Length;
                        maxLength = length3.ToString();

                        // An empty stored value becomes "0" in ParseDecimal and is then shown as
                        // "0.0", and so is a stored "0". A stored "0.00" is shown unchanged.
                        if (String.IsNullOrWhiteSpace(historySpot.Value) || string.Compare(value, zeroVal) == 0)
                        {
                            value = "0.0";
                        }
                        res += SetControlAttribute(GetDecoratedName(ebValue), "Text", value);
                        break;
                    case SpotInspectionFormatType.Code:
                        //Code
                        if (!String.IsNullOrWhiteSpace(historySpot.Code.Moniker))
                        {
                            res += SetControlAttribute(GetDecoratedName(ebValue), "HasPopupButton", true);
                            res += SetControlAttribute(GetDecoratedName(ebValue), "Moniker", historySpot.Code.Moniker);
                        }
                        break;
                    case SpotInspectionFormatType.Integer:
                        FormatType = "Integer";
                        maxLength = historySpot.Code.Length.ToString();

                        // For example, "abc-12345" with Length 3 becomes "-12", and an empty value
                        // becomes "0".
                        value = ParseInteger(historySpot.Value, historySpot.Code.Length);

                        if (String.IsNullOrWhiteSpace(historySpot.Value) || string.Compare(value, zeroVal) == 0)
                        {
                            value = "0";
                        }
                        res += SetControlAttribute(GetDecoratedName(ebValue), "Text", value);
                        break;
                    case SpotInspectionFormatType.Date:
                        FormatType = "Date";
                        res += SetControlAttribute(GetDecoratedName(ebValue), "HasPopupButton", true);
                        break;
                    case SpotInspectionFormatType.Time:
                        FormatType = "Time";
                        break;
                }

                // Unlike FormatValueEditBoxWithAdd, no Text is set here, so the values placed in
                // the switch are kept.
                res = SetControlAttribute(GetDecoratedName(ebValue), "FormatType", FormatType);

                if (historySpot.Code.FormatType != SpotInspectionFormatType.String)
                {
                    res = SetControlAttribute(GetDecoratedName(ebValue), "MaxLength", maxLength);
                }

                if (!String.IsNullOrWhiteSpace(historySpot.Code.UOM.Code))
                {
                    isVisible = true;
                    res += SetControlAttribute(GetDecoratedName(ebUOM), "Text", historySpot.Code.UOM.Code);
                }

                res += SetControlAttribute(GetDecoratedName(ebUOM), "Visible", isVisible);

            }

            return res;
        }

        /// <summary>
        /// This takes the first signed number in the text and drops any other characters. If it has
        /// more characters than length, it is rounded to decimals places; its integer part is never
        /// cut. Example: "12.345" with length 5 and decimals 2 becomes "12.35"; "12345.67" with length
        /// 6 stays "12345.67", which the save check refuses as too long. Text with no number gives
        /// an empty match, which fails TryParse and becomes "0".
        /// </summary>
        private string ParseDecimal(string value, int length, int decimals) {
            decimal testDecimal = 0.0M;

            Match mRes = Regex.Match(value, @"-?\d+(?:\.\d+)?");
            String result = mRes.Value;

            // A number that already fits is kept as matched, even with more decimal places than
            // the type allows. For example, "1.234" with length 6 and decimals 2 stays "1.234",
            // and the decimals check in ValidateFomatSetup then refuses it.
            if (result.Length > length && Decimal.TryParse(result, out testDecimal))
            {
                result = testDecimal.ToString("F" + decimals);
            }

            if (!Decimal.TryParse(result, out testDecimal))
            {
                result = "0";
            }

            return result;
        }

        /// <summary>
        /// Takes the first signed run of digits and keeps its leading characters up to length. Any
        /// other text and any later numbers are dropped. The minus sign counts toward the length,
        /// so "-98765" with length 4 becomes "-987". A value with no digits gives an empty match,
        /// which fails int.TryParse and becomes "0".
        /// </summary>
        private string ParseInteger(string value, int length)
        {
            int testInt = 0;
            Match mRes = Regex.Match(value, @"-?\d+");
            String result = mRes.Value;

            // Cutting the string, rather than rounding it, keeps the leading digits. For example,
            // "123456" with length 4 becomes "1234".
            if (result.Length > length)
            {
                result = result.Substring(0, length);
            }

            if (!int.TryParse(result, out testInt))
            {
                result = "0";
            }

            return result;
        }

        #endregion


    }
}

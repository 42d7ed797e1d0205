/*
 * Drives the lookup popups on the group project cost entry form for parts, stock locations,
 * reserve transactions and direct shipment transactions. Each Open method reads the current form
 * fields and calls a child applet, passing a callback that runs when the popup closes. Each
 * callback receives a GridState, reads named cells from the selected row, and writes area, part,
 * description and location into decorated controls. Several of them also update the
 * "IssueTransaction" component held in CompList, which OnLoadPartInfo and OpenReserveTransaction
 * later read to load stock records by part, area and location.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Inventory;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement {
    /// <summary> 
    /// Class GroupProjectCostsAddApplet extends VisualApplet
    /// </summary>
    public partial class GroupProjectCostsAddApplet : VisualApplet {
        /// <summary>
        /// Handles the LocationPopupClosed event of the Transaction controls.
        /// </summary>
        /// <param name="info">
        /// Event arguments.
        /// </param>
        /// <returns>
        /// Result object with result of the operations.
        /// </returns>
        /// // Section: Parameter Event Methods

        public Result LocationPopupClosed(params object[] info) {
            // Each SetControlValue and SetUnitsOfIssue result is added to oRc, so the caller sees
            // the combined outcome of all the field updates.
            Result    oRc = Result.Success;

            // Only a GridState argument is handled; any other argument, or none, returns Success
            // without changing the form.
            if(info != null && info.Length > 0 && info[0] is GridState) {
                GridState oGrid = info[0] as GridState;

                // Ensure that a single valid row was selected.
                if(oGrid != null && oGrid.SelectedRows.Count == 1) {
                    // A missing cell name or a null cell Value throws inside this block; the error
                    // is shown through OpenErrorBox and oRc keeps only the results gathered before
                    // the failure.
                    try {
                        string sArea      = "";
                        string sLocation  = "";
                        string sPartNo    = "";
                        string sPartDesc  = "";

                        sLocation = oGrid.SelectedRows[0].Cells["StockInformation.StockLocation.LocationName"].Value.ToString();
                        
                        // Only the location name is copied into the issue transaction here, while
                        // area, part number and description are written to the form controls only.
                        IIssueTransaction oTI = (IIssueTransaction) this.CompList.GetByID( "IssueTransaction");
                        oTI.StockInformation.StockLocation.LocationName = sLocation;
                       
                        sArea = oGrid.SelectedRows[0].Cells["StockInformation.StockArea.StockArea"].Value.ToString();
                        oRc += SetControlValue(GetDecoratedName("ebStockArea"), sArea);
                        
                        sPartNo = oGrid.SelectedRows[0].Cells["StockInformation.Part.PartNumber"].Value.ToString();
                        oRc += SetControlValue(GetDecoratedName("ebPartNumber"), sPartNo);

                        sPartDesc = oGrid.SelectedRows[0].Cells["StockInformation.Part.Description"].Value.ToString();
                        oRc += SetControlValue(GetDecoratedName("ebPartDescription"), sPartDesc);

                        // The units of issue are resolved from all three values read from the row,
                        // so the location, area and part must come from the same selected row.
                        oRc += SetUnitsOfIssue(sPartNo, sArea, sLocation);              
                    }
                    catch(Exception e) {
                        OpenErrorBox(e);
                    }
                }
            }

            return oRc;
        }

        public Result OpenPartPopup()
 {
            Result oRc = Result.Success;

            try {
                // The part popup is the default, and only the issue case under the two checking
                // modes switches to the location popup.
                bool bPart = true;    // by default sets to Part Id for all checks

                // Use the Parameter 'Item Validation Options for Stock' values as follows;
                // No Checks         - Use Empty Locations for all transactions
                // Auto Record       - Use Empty Locations for all Non Issues
                // Check Issues      - Use Empty Locations for all Non Issues
                string sCostingMethod = GetStateValue( "CostingMethod" ).ToString();if(sCostingMethod == "No Checks") {bPart = true;
                }
else if(sCostingMethod == "Auto Record" || sCostingMethod == "Check Issues") {string sIssue = GetControlValueContaining("rbIssue").ToString();if(sIssue.ToUpper() == "TRUE") {
 // For example, with CostingMethod "Check Issues" and rbIssue holding "true", ToUpper gives
 // "TRUE", so the stock location popup is opened instead of the part popup.
 bPart = false;
}
else {
 // Non-issue transactions under "Auto Record" or "Check Issues" keep the part popup, as does any
 // CostingMethod value not matched above.
 bPart = true;
}
                }

                // Gets Part Number
                string  sPartNumber = this.GetControlValue( GetDecoratedName("ebPartNumber")).ToString();

                // Start the StockLocation Lookup applet if 'Use Empty Location' is set to NO,
                // otherwise open the Part applet
                if (bPart) {oRc += this.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", 
                        new EventDelegate(PartPopupClosed), 
                        new Object[]{ sPartNumber }
                    );
                }
                else {string  sStockArea = this.GetControlValue( GetDecoratedName("ebStockArea")).ToString();
 // The area, location and part are passed in that order, followed by a caption string, and both
 // popups report back through PartPopupClosed.
 string  sStockLocation = this.GetControlValue( GetDecoratedName("ebLocationName")).ToString();

                    oRc += this.CallChildApplet("Welririx.Inventory.Transactions.ShowAreaPartLocationApplet", 
                        new EventDelegate(PartPopupClosed), 
                        new Object[]{ sStockArea, sStockLocation, sPartNumber, "Part Number Popup" }
                    );
                }
            }
            catch(Exception e) {
                // A null state or control value makes ToString throw, and that error is shown here
                // instead of opening a popup.
                OpenErrorBox(e);
            }
			
            return oRc;
        }

        /// <summary>
        /// Receives the result of either popup opened by OpenPartPopup: a GridState when a row was
        /// chosen, or a string otherwise.
        /// </summary>
        public Result PartPopupClosed(params object[] info) {
            Result    oRc = Result.Success;

            if(info != null && info.Length > 0 && info[0] is GridState) {
                GridState oGrid = info[0] as GridState;

                // Ensure that a single valid row was selected.
                if(oGrid != null && oGrid.SelectedRows.Count == 1) {
                    try {
                        string sStockArea       = "";
                        string sStockLocation   = "";
                        string sPartNo          = "";
                        string sPartDesc        = "";

                        sStockLocation = oGrid.SelectedRows[0].Cells["StockInformation.StockLocation.LocationName"].Value.ToString();

                        // Unlike LocationPopupClosed, this copies area, part number and
                        // description into the issue transaction as well as the location, so
                        // OnLoadPartInfo can later load stock from the transaction alone.
                        IIssueTransaction oTI = (IIssueTransaction) this.CompList.GetByID( "IssueTransaction");
                        oTI.StockInformation.StockLocation.LocationName = sStockLocation;

                        sStockArea = oGrid.SelectedRows[0].Cells["StockInformation.StockArea.StockArea"].Value.ToString();
                        oTI.StockArea.StockArea = sStockArea;
                        oRc += SetControlValue(GetDecoratedName("ebStockArea"), sStockArea);

                        sPartNo = oGrid.SelectedRows[0].Cells["StockInformation.Part.PartNumber"].Value.ToString();
                        oTI.Part.PartNumber = sPartNo;
                        oRc += SetControlValue(GetDecoratedName("ebPartNumber"), sPartNo);
                        
                        sPartDesc = oGrid.SelectedRows[0].Cells["StockInformation.Part.Description"].Value.ToString();
                        oRc += SetControlValue(GetDecoratedName("ebPartDescription"), sPartDesc);
                        oTI.Part.Description = sPartDesc;

                        oRc += SetUnitsOfIssue(sPartNo, sStockArea, sStockLocation);              
                    }
                    catch(Exception e) {
                        OpenErrorBox(e);
                    }
                }
            }
            else if(info != null && info.Length > 0 && info[0] is string) {
                //// if no part is selected from the popup and user selects 'EXIT' button
                string sPartNo = (string) info[0].ToString();
                // The string is written back into the part number field, so the field keeps the
                // value the popup returned rather than being cleared.
                oRc += SetControlValueContaining("ebPartNumber", sPartNo.ToString());
            }

            return oRc;
        }

        /// <summary>
        /// Loads the stock record for the issue transaction's part, area and location, and fills
        /// the unit of issue and part description fields from it.
        /// </summary>
        public Result OnLoadPartInfo() {
            Result oRc = Result.Success;

            IIssueTransaction oTI = (IIssueTransaction) this.CompList.GetByID( "IssueTransaction");
            // A fresh StockInformation component is built for each call, so nothing loaded here is
            // kept on the applet between calls.
            IStockInformation oStock = (IStockInformation) ServerApplication.NewComponent( "Welririx.Inventory.StockInformation", null, this.CurrentUser);

            if(oStock != null && oTI != null) {
                // Both a part number and a stock area are required; if either is blank after
                // trimming, both display fields are cleared instead.
                if(oTI.Part.PartNumber.Trim() != "" && oTI.StockArea.StockArea.Trim() != "") {
                    oStock.Part.PartNumber      = oTI.Part.PartNumber;
                    oStock.Part.IsDeleted       = 0;
                    oRc += oStock.Part.LoadByID();
                    oStock.StockArea.StockArea  = oTI.StockArea.StockArea;
                    oStock.StockArea.IsDeleted  = 0;
                    oRc += oStock.StockArea.LoadByID();

                    oStock.StockLocation.LocationName = oTI.StockInformation.StockLocation.LocationName;
                    // The location is tied to the area object loaded just above, so the location
                    // lookup depends on that area load having run first.
                    oStock.StockLocation.StockArea    = oStock.StockArea;
                    oStock.StockLocation.IsDeleted    = 0;
                    oRc += oStock.StockLocation.LoadByID();

                    oStock.IsDeleted = 0;;
                    oRc += oStock.LoadByID();
                    
                    // The fields are filled only when every load in the chain succeeded, because
                    // each LoadByID result was added to oRc.
                    if(oRc.IsSuccess) {
                        oRc += SetControlValue (GetDecoratedName("ebUnitOfIssue"), oStock.IssueUnitOfMeasure.Code);
                        oRc += SetControlValue(GetDecoratedName("ebPartDescription"), oStock.Part.Description);
                    }
                }
                else {
                    oRc += SetControlValue (GetDecoratedName("ebUnitOfIssue"), "" );
                    oRc += SetControlValue(GetDecoratedName("ebPartDescription"), "");
                }
            }

            // Callers receive Result.Success whatever the loads returned, and oRc is used only to
            // decide whether to fill the fields.
            return Result.Success;
        }

        /// <summary>
        /// Handles the Select Reserve Transaction Popup popup.
        /// <returns>
        /// Status code from this operation. 
        /// </returns>
        /// </summary>
        public Result OpenReserveTransaction() {
            // Looks up the stock record for the form's part, area and location, then opens the
            // reserve transaction lookup for that record.
            Result    oRc = Result.Success;

            string    sPartNo   =(string) this.GetControlValueContaining("ebPartNumber");
            string    sStockArea=(string) this.GetControlValueContaining("ebStockArea");
            string    sLocation =(string) this.GetControlValueContaining("ebLocationName");

            // Gets the correct stock info keys
            IIssueTransaction oTI = (IIssueTransaction)this.CompList.GetByID( "IssueTransaction");

            if(oTI != null) {
                // Area and part are reloaded into the issue transaction only when their fields
                // hold text, so an empty field leaves whatever the transaction already held.
                if(sStockArea != null && sStockArea.ToString().Length > 0) {
                    oTI.StockArea.IsDeleted = 0;
                    oTI.StockArea.StockArea = sStockArea;
                    oRc += oTI.StockArea.LoadByID();
                }

                if(sPartNo != null && sPartNo.ToString().Length > 0) {
                    oTI.Part.IsDeleted = 0;
                    oTI.Part.PartNumber = Converter.CastToString(sPartNo);
                    oRc += oTI.Part.LoadByID();
                }
                
                // An empty or missing location name is replaced by a single space before it is
                // used in the location query.
                sLocation = string.IsNullOrEmpty(sLocation) ? " " : sLocation;

                IStockLocation oLocation = NewComponent<IStockLocation>();

                // The location is matched by the area key loaded above, the name and a zero
                // IsDeleted flag. Its key then limits the stock information search that follows.
                oRc += oLocation.Load(location =>
                     location.StockArea.StockAreaKey == oTI.StockArea.StockAreaKey
                     && location.LocationName == sLocation
                     && location.IsDeleted == 0
                    );

                oRc += oTI.StockInformation.Load(info =>
                    info.Part.PartKey == oTI.Part.PartKey
                    && info.StockArea.StockAreaKey == oTI.StockArea.StockAreaKey
                    && info.StockLocation.StockLocationKey == oLocation.StockLocationKey
                    && info.IsDeleted == 0
                    );

                // The popup opens only when the lookups succeeded and found a row. Its result
                // replaces oRc, and it receives the StockInformationKey of the record that was
                // found.
                if (oRc.IsSuccess && !oRc.IsNoDataFound)
                {
                    // Display the Reserve Transaction Lookup Popup.
                    oRc = CallChildApplet("Welririx.Inventory.Transactions.ReserveTransactionLookupApplet", new EventDelegate(OnReserveTransactionSelected), new Object[]{ oTI.StockInformation.StockInformationKey });
                }
            }

            // When the issue transaction is missing from CompList, Success is returned and no
            // popup is shown.
            return oRc;
        }
        
        /// <summary>
        /// Occurs when a Reservations selection is made.
        /// <returns>
        /// Status code from this operation. 
        /// </returns>
        /// </summary>
        public Result OnReserveTransactionSelected(params object[] obj) {
            // Fills the form from the chosen reservation by loading the reservation first and then
            // the stock record it points to.
            Result oRc = Result.Success;

            if(obj != null && obj.Length > 0 && obj[0] is GridState) {
                GridState oGrid = (GridState) obj[0];

                if(oGrid != null && oGrid.SelectedRows.Count > 0) {
                    IPartReserveTransaction oTrans = (IPartReserveTransaction) ServerApplication.NewComponent( "Welririx.Inventory.PartReserveTransaction",  null, this.CurrentUser);

                    if(oTrans != null) {
                        try {
                            foreach(GridState.GridRow oRow in oGrid.SelectedRows) {
                                // The number is reassigned for each selected row, so with several
                                // rows selected only the last row's number is loaded. A
                                // non-numeric value makes int.Parse throw, and the error is shown
                                // through OpenErrorBox.
                                oTrans.TransactionNumber = int.Parse(oRow.Cells["PartReserveTransaction.TransactionNumber"].Value.ToString());
                            }

                            oRc = oTrans.LoadByKey();

                            if(oRc.IsSuccess) {
                                IStockInformation oStock = (IStockInformation) ServerApplication.NewComponent( "Welririx.Inventory.StockInformation", null, this.CurrentUser);

                                if(oStock != null) {                                   
                                    oStock.StockInformationKey = oTrans.StockInformation.StockInformationKey;
                                    // The stock record is loaded by its key taken from the
                                    // reservation, which gives the area, part, description and
                                    // location in one lookup.
                                    oRc = oStock.LoadByKey();

                                    if(oRc.IsSuccess) {
                                        string sArea        = oStock.StockArea.StockArea;
                                        string sPart        = oStock.Part.PartNumber;
                                        string sPartDesc    = oStock.Part.Description;
                                        string sLocation    = oStock.StockLocation.LocationName;
                                        
                                        // These control updates are not added to oRc, so the
                                        // caller's result reflects only the two key loads.
                                        this.SetControlValueContaining("ebResTransNumber", oTrans.TransactionNumber.ToString());
                                        this.SetControlValueContaining("ebStockArea", sArea);
                                        this.SetControlValueContaining("ebPartNumber", sPart);
                                        this.SetControlValueContaining("ebPartDescription", sPartDesc);
                                        this.SetControlValueContaining("ebLocationName", sLocation);
                                        
                                        IIssueTransaction oTI = (IIssueTransaction) this.CompList.GetByID( "IssueTransaction");
                                        // Only the location name is copied into the issue
                                        // transaction, which matches what LocationPopupClosed
                                        // does.
                                        oTI.StockInformation.StockLocation.LocationName = sLocation;
                                    }
                                }
                            }                            
                        }
                        catch(Exception e) {
                            OpenErrorBox(e);
                        }
                    }
                }
            }

            // PerformToWindow is cleared on every path, including when no row was selected or a
            // load failed.
            PerformToWindow = false; //<--suppress the ADOTransWndSizes error. 
            return oRc;
        }
        
        /// <summary>
        /// Dispays the Direct Shipment Transaction Popup applet listing all valid Direct Shipment Transactions.
        /// <returns>
        /// Status code from this operation. 
        /// </returns>
        /// </summary>
        public Result OpenDirectShipmentTransaction() {
            // Opens the direct shipment lookup with the area and part currently on the form. A
            // null control value makes ToString throw here, because this method has no catch
            // block.
            Result oRc = Result.Success;

            string sPartNo = this.GetControlValueContaining("ebPartNumber").ToString();
            string sStockArea = this.GetControlValueContaining("ebStockArea").ToString();

            // The argument order is area first, then part number, and the popup's result replaces
            // the initial Success.
            oRc = CallChildApplet("Welririx.Inventory.Transactions.DirectShipmentLookupApplet"
                , new EventDelegate(OnDirectShipmentTransactionSelected)
                , new Object[] { sStockArea, sPartNo });

            return oRc;
        }
        
        /// <summary>
        /// Occurs when a Direct Shipment selection is made.
        /// <returns>
        /// Status code from this operation. 
        /// </returns>
        /// </summary>
        public Result OnDirectShipmentTransactionSelected(params object[] obj) {
            // Fills the form from the chosen direct shipment transaction, which holds its own area
            // and part, so no stock record lookup is needed.
            Result oRc = Result.Success;

            if(obj != null && obj.Length > 0 && obj[0] is GridState) {
                GridState oGrid = (GridState) obj[0];

                if(oGrid != null && oGrid.SelectedRows.Count > 0) {
                    ITransactionListing oTrans = (ITransactionListing) ServerApplication.NewComponent( "Welririx.Inventory.TransactionListing",  null, this.CurrentUser);

                    if(oTrans != null) {
                        try {
                            foreach(GridState.GridRow oRow in oGrid.SelectedRows) {
                                // Converter.CastToInt converts the cell value, and as in the
                                // reserve handler only the last selected row's number is kept.
                                oTrans.TransactionNumber = Converter.CastToInt(oRow.Cells["TransactionListing.TransactionNumber"].Value);
                            }

                            oRc = oTrans.LoadByKey();

                            if(oRc.IsSuccess) {
                                string sArea = oTrans.StockArea.StockArea;
                                string sPart = oTrans.Part.PartNumber;
                                string sPartDesc = oTrans.Part.Description;

                                // The location field and the issue transaction are left unchanged
                                // here, unlike in OnReserveTransactionSelected.
                                this.SetControlValueContaining("ebDirectShip", oTrans.TransactionNumber.ToString());
                                this.SetControlValueContaining("ebStockArea", sArea);
                                this.SetControlValueContaining("ebPartNumber", sPart);
                                this.SetControlValueContaining("ebPartDescription", sPartDesc);
                            }
                        }
                        catch(Exception e) {
                            OpenErrorBox(e);
                        }
                    }
                }
            }

            // PerformToWindow is cleared here as well, whether or not a transaction was loaded.
            PerformToWindow = false; //<--suppress the ADOTransWndSizes error. 
            return oRc;
        }
    }
}

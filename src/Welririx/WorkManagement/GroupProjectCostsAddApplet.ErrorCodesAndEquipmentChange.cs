/*
 * Keeps the usage figure on the cost-entry form in step with the plant equipment or vehicle the
 * user picks, and can reset every embedded asset picker. Each change handler takes one of two
 * paths: a grid selection arrives as a GridState and the asset is loaded by its integer key, while
 * a plain change event reads the typed ID from the asset search box and loads by ID. The asset's
 * TotalUsage is then written into the matching current-usage edit box. ClearAssetControl walks the
 * child applets and has each asset control child clear itself.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ServerControls;
using Welririx.License;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Rdl;
using Welririx.UI.Web.Search;
using Welririx.UI.Web.Security;
using Welririx.UI.Web.Collections;

using Welririx.UI.Web.Actions;
using Welririx.Utility.Documents;
using Welririx.Web.Definitions;

using Welririx.Inventory;

namespace Welririx.WorkManagement
{
	public partial class GroupProjectCostsAddApplet : VisualApplet
	{
		/// <summary>
		/// Static field rather than a constant, so its value can be reassigned at run time.
		/// </summary>
		protected static string PAGEURL = "/GroupProject/GroupProjectCostsAdd.aspx";

        /// <summary>
        /// The values are set explicitly, starting at 1, so no code is 0 and the numbers stay fixed
        /// if members are reordered.
        /// </summary>
        public enum AppletErrorCode
        {
            NEEDChargeFrom = 1,
            NEEDWorkTime = 2,
            DATESIncorrect = 3
        };

		#region Event implementations

        /// <summary>
        /// A GridState as the first parameter means an item was picked from a lookup grid; any
        /// other call, including one with no parameters, falls through to reading the search edit
        /// box.
        /// </summary>
        public Result OnPEQChange(params object[] parameters)
        {
            Result result = Result.Success;

            // The component is created from its type name and cast to the plant equipment
            // interface, so the string must name a type that implements it.
            Welririx.AssetManagement.Plant.IPlantEquipment oPlantEq =
                (Welririx.AssetManagement.Plant.IPlantEquipment)
                 (NewComponent("Welririx.AssetManagement.Plant.PlantEquipment"));


            //For OnItemSelectEvent there will be a component and a key, 
            //For OnChangeEvent there will just be the key
            if ((parameters != null) && (parameters.Length > 0) &&
                (parameters[0] is GridState))
            {
                GridState myGDState = (GridState)(parameters[0]);
                // SelectedKey is converted to the integer AssetKey that LoadByKey looks up.
                oPlantEq.AssetKey = Welririx.Core.Converter.CastToInt(myGDState.SelectedKey);

                result += oPlantEq.LoadByKey();
                // The usage box is written only when the load succeeded and found a row, so an
                // unknown key leaves the shown value unchanged.
                if ((result.IsSuccess) && !(result.IsNoDataFound))
                {
                    result += SetControlValueContaining("ebPEQCurrentUsage",
                                                        oPlantEq.TotalUsage);
                }

            }
            //Fix for the selectEvent firing for both the lookup and the button click
            else
            {

                // The control is found by part of its ID, and its value is turned into text before
                // the length test.
                String sEquipmentID = GetControlValueContaining("AssetControl_PEQ_SearchEdit_ebID").ToString();
                // Stays 0 when the ID box is empty, so clearing the equipment also resets the
                // usage box to 0.
                double dbCurrentUsage = 0;

                if (sEquipmentID.Length > 0)
                {

                    oPlantEq.ID = sEquipmentID;
                    result = result + oPlantEq.LoadByID();

                    dbCurrentUsage = oPlantEq.TotalUsage;
                }
                // In this path the usage box is always written: an ID of "" gives 0, and any other
                // ID gives the loaded TotalUsage.
                result = result + SetControlValueContaining("ebPEQCurrentUsage", dbCurrentUsage);

            }

            return result;
        }

        /// <summary>
        /// Mirrors OnPEQChange for vehicles, reading the VEH search box and writing
        /// ebVEHCurrentUsage.
        /// </summary>
        public Result OnVEHChange(params object[] parameters)
        {
            Result result = Result.Success;

            Welririx.AssetManagement.Fleet.IVehicle oVeh =
                (Welririx.AssetManagement.Fleet.IVehicle)
                 (NewComponent("Welririx.AssetManagement.Fleet.Vehicle"));

            //For OnItemSelectEvent there will be a component and a key, 
            //For OnChangeEvent there will just be the key
            if ((parameters != null) && (parameters.Length > 0) &&
                (parameters[0] is GridState))
            {
                GridState myGDState = (GridState)(parameters[0]);
                oVeh.AssetKey = Welririx.Core.Converter.CastToInt(myGDState.SelectedKey);

                result += oVeh.LoadByKey();
                if ((result.IsSuccess) && !(result.IsNoDataFound))
                {
                    result += SetControlValueContaining("ebVEHCurrentUsage",
                                                        oVeh.TotalUsage);
                }

            }
            //Fix for the selectEvent firing for both the lookup and the button click
            else
            {

                String sVehicleID = GetControlValueContaining("AssetControl_VEH_SearchEdit_ebID").ToString();
                double dbCurrentUsage = 0;


                if (sVehicleID.Length > 0)
                {

                    oVeh.ID = sVehicleID;
                    result = result + oVeh.LoadByID();

                    dbCurrentUsage = oVeh.TotalUsage;
                }
                result = result + SetControlValueContaining("ebVEHCurrentUsage", dbCurrentUsage);

            }

            return result;
        }


        /// <summary>
        /// Every child whose AppletID contains the asset control name gets a fresh instance, built
        /// on this page and data, and runs its own "ClearAssetControl" action. Because result is
        /// reassigned for each matching child, the value returned reflects only the last matching
        /// child.
        /// </summary>
        private Result ClearAssetControl()
        {
            Result result = Result.Success;

            // Runs before ChildDelegates is enumerated.
            ValidateChildApplets();
            VisualApplet assetApplet;

            foreach (VisualDelegate child in this.ChildDelegates)
            {
                if (child.AppletID.Contains(@"Welririx.AssetManagement.AssetControl"))
                {
                    result = VisualApplet.GetAppletInstance(out assetApplet, 
                                                            new VisualContext(null, this.Page, null, child.AppletID, child.Moniker, this.VContext.Data));
                    if (result.IsSuccess)
                    {
                        result = result + assetApplet.Execute(@"ClearAssetControl");
                    }
                }
            }
            return result;
        }

		#endregion // Event implementations
	}
}

/*
 * Adds usage lines (labor, job classification, plant equipment, vehicle, tool, professional and
 * contracted services) to a group project's costs, and checks edits made to professional usage
 * rows. Most rule handlers take a cost component from CompList by ID, run ValidatePageControls,
 * then ValidateChildApplets, call the matching AddNew...Usage method, and refresh the related grid
 * through UpdateCostsGrid once the add succeeds. The contractor handlers first read the
 * ebContractor control and check that contractor through ValidateContractorID. The contracted
 * services handler and OnUpdateServiceContract search the service contract rates for the first
 * rate whose quantity range, dates, rate limits and cost range fit the hours entered. Hours and
 * charge dates for several handlers come from the labor cost component stored under the ID
 * "persist", so that component must be filled before these rules run.
 */
using System;
using Welririx.DateFormatting;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Collections;
using Welririx.Core.Adapter;
using Welririx.Core.Business.CompQuerying;
using Welririx.Core.Business.Collections;
using Welririx.Core.Record;
using Welririx.Core.QueryDefs;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.AddressApplet.Applet;
using Welririx.BaseApplet.Applet;
using Welririx.Resources;
using Welririx.Contract;
namespace Welririx.WorkManagement
{
	public partial class GroupProjectCostsAddApplet : VisualApplet
	{
		/// <summary>
		/// Adds a labor line by job classification only, so the employee ID passed is empty. If the
		/// add succeeds, the labor cost component is cleared so the form is empty for the next
		/// entry. Only this handler clears its component after adding.
		/// </summary>
		public Result RuleAddJobClassUsage()
		{
			Result result = Result.Success;
			IGroupProjectLaborCost grpProjLaborCost = ((IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost"));
			
			if( ValidatePageControls() )
			{
				result += ValidateChildApplets();
			    // A result can succeed yet carry a severity other than Success, for example after
			    // a child applet reports a warning. The add runs only when both checks hold, so
			    // any such result stops it.
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    result = AddNewLaborUsage( "",
					    grpProjLaborCost.JobClassification.Code,
					    grpProjLaborCost.HoursWorked,
					    grpProjLaborCost.Comments );

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridJobClassUsage");
				        result += grpProjLaborCost.Clear();
				    }
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a labor line for an employee, a job classification or both. If both are blank, the
		/// user gets a page-level message and the returned result stays successful.
		/// </summary>
		public Result RuleAddLaborUsage()
		{
			Result result = Result.Success;
			IGroupProjectLaborCost grpProjLaborCost = ((IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost"));
			
			if( ValidatePageControls() )
			{
			    result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
					// Both values are trimmed first, so an employee ID of "  " together with a
					// code of "" counts as both blank and triggers the message.
					if( grpProjLaborCost.Employee.EmployeeID.Trim() == ""
						&& grpProjLaborCost.JobClassification.Code.Trim() == "" )
					{
						// The variable starts out holding the resource key. LoadLocalString
						// overwrites it through ref with the localized text, and the text is then
						// shown as a page-level message.
						string emptyorclassRequiredMessage = "EmpOrClassRequired";
						LoadLocalString( ref emptyorclassRequiredMessage,
							emptyorclassRequiredMessage );

						Page.AddCommand( new CmdSetPageLevelMsg( "", emptyorclassRequiredMessage, false ) );
					}
					else
					{
						// Only one of the two values has to be filled here. Unlike the job
						// classification rule, the component is not cleared after the add.
						result = AddNewLaborUsage(
								grpProjLaborCost.Employee.EmployeeID,
								grpProjLaborCost.JobClassification.Code,
								grpProjLaborCost.HoursWorked,
								grpProjLaborCost.Comments
						);

						if( result.IsSuccess )
						{
							UpdateCostsGrid("gridLaborUsage");
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a plant equipment line for one unit. The unit is first synced from the asset search
		/// control, and the hours are taken from the "persist" labor cost component rather than
		/// from the plant cost component.
		/// </summary>
		public Result RuleAddPlantEquipmentUsage()
		{
			Result result = Result.Success;
			IGroupProjectPlantEquipmentCost grpProjPlantCost = ((IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost"));
			IGroupProjectLaborCost grpProjLaborCost = ((IGroupProjectLaborCost)CompList.GetByID("persist"));

			if( ValidatePageControls() )
			{
				result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {

				    string assetSearchControlName = GetDecoratedName( "AssetControl_PEQ_SearchEdit_ebID" );

				    // A null decorated name means the search control is not on this page. In that
				    // case the unit and type already held by the cost component are used
				    // unchanged.
				    if( assetSearchControlName != null )
				    {
					    string controlValue = GetControlValueContaining( "AssetControl_PEQ_SearchEdit_ebID" ).ToString();
						IPlantEquipment plantEquipment = (IPlantEquipment)NewComponent( "Welririx.AssetManagement.Plant.PlantEquipment" );

					    // The unit is looked up only when the control has text, the component was
					    // created and the typed ID differs from the one already held. For example,
					    // if the component holds "A1" and the control holds "A2", A2 is loaded and
					    // its ID and unit type code are copied over. If both hold "A1", no load
					    // takes place.
					    if( controlValue.Length > 0 && plantEquipment != null && grpProjPlantCost.EquipmentUnit.ID != controlValue )
					    {
							plantEquipment.ID = controlValue;

							result += plantEquipment.LoadByID();

							// When the load fails or finds nothing, the cost component keeps its
							// previous unit and type values.
							if( result.IsSuccess && !result.IsNoDataFound )
							{
								grpProjPlantCost.EquipmentUnit.ID = plantEquipment.ID;
								grpProjPlantCost.EquipmentType.Code = plantEquipment.UnitType.Code;
							}
					    }
					}

				    // Arguments: unit ID, unit type code, operator, quantity, hours from the
				    // "persist" component, and comments.
				    result = AddNewPlantEquipmentUsage(
					    grpProjPlantCost.EquipmentUnit.ID,
					    grpProjPlantCost.EquipmentType.Code,
					    grpProjPlantCost.Operator.EmployeeID,
					    grpProjPlantCost.QuantityUsed,
					    grpProjLaborCost.HoursWorked,
					    grpProjPlantCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridPlantEqUsage");
				    }
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a plant equipment line by type alone. It passes an empty unit ID and zero hours, so
		/// only the type code, operator, quantity and comments are carried over.
		/// </summary>
		public Result RuleAddPlantEquipmentTypeUsage()
		{
			Result result = Result.Success;
			IGroupProjectPlantEquipmentCost grpProjPlantCost = ((IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost"));
			
			if( ValidatePageControls() )
			{
			    result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    result = AddNewPlantEquipmentUsage(
					    "",
					    grpProjPlantCost.EquipmentType.Code,
					    grpProjPlantCost.Operator.EmployeeID,
					    grpProjPlantCost.QuantityUsed,
					    0,
					    grpProjPlantCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridPlantEqTypeUsage");
				    }
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a professional usage line for the contractor typed in ebContractor. The contractor
		/// check runs before page validation, so an unknown contractor only gets the field message
		/// and ValidatePageControls is not called.
		/// </summary>
		public Result RuleAddProfessionalUsage()
		{
			Result result = Result.Success;
			IGroupProjectContractorCost grpProjContractorCost = ((IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost"));

			grpProjContractorCost.ContractorContact.ContractorId = GetControlValueContaining("ebContractor").ToString();

			bool contractorValid;
			result += ValidateContractorID( grpProjContractorCost.ContractorContact.ContractorId, out contractorValid );

			if( !contractorValid )
			{
				// The message is attached to the decorated control name so that it shows beside
				// the contractor field.
				result += SetValidationMessage( GetDecoratedName( "ebContractor" ), LoadLocalString( "InvalidContractor" ) );
			}
			else if( ValidatePageControls() )
			{
			    result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    result = AddNewProfessionalUsage(
					    grpProjContractorCost.ContractorContact.ContractorId,
					    grpProjContractorCost.HoursWorked,
					    grpProjContractorCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridProfessionalUsage");
				    }
			        }
			}

			return result;
		}

		/// <summary>
		/// Sets valid to true only when LoadByContractorId succeeds and finds data. The check uses
		/// a new contact component, so the cost component's own contact is left untouched. The load
		/// result is returned so that any error is merged into the caller's result.
		/// </summary>
		private Result ValidateContractorID(  string contractorID, out bool valid )
		{
			Result result = Result.Success;
			valid = false;

			IContactIdentity contractorContact = this.NewComponent<IContactIdentity>();
			contractorContact.ContractorId = contractorID;

			result += contractorContact.LoadByContractorId();
			
			if ( result.IsSuccess && !result.IsNoDataFound )
			{
				valid = true;
			}
			
			return result;
		}

		/// <summary>
		/// Adds a tool line from the tool code, hours used and comments held by the tool cost
		/// component.
		/// </summary>
		public Result RuleAddToolUsage()
		{
			Result result = Result.Success;
			IGroupProjectToolCost grpProjToolCost = ((IGroupProjectToolCost)CompList.GetByID("GroupProjectToolCost"));

			
			if( ValidatePageControls() )
			{
			    result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    result = AddNewToolUsage(
					    grpProjToolCost.Tool.Code,
					    grpProjToolCost.HoursUsed,
					    grpProjToolCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridToolUsage");
				    }
			    }
			}

			return result;
		}
		
		/// <summary>
		/// Adds a vehicle line and follows the same steps as the plant equipment rule, using the
		/// vehicle asset search control. Hours again come from the "persist" labor cost component.
		/// </summary>
		public Result RuleAddVehicleUsage()
		{
			Result result = Result.Success;
			IGroupProjectVehicleCost grpProjVehicleCost = ((IGroupProjectVehicleCost)CompList.GetByID("GroupProjectVehicleCost"));
			IGroupProjectLaborCost grpProjLaborCost = ((IGroupProjectLaborCost)CompList.GetByID("persist"));


			if( ValidatePageControls() )
			{
				result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    string assetSearchControlName = GetDecoratedName( "AssetControl_VEH_SearchEdit_ebID" );

				    if( assetSearchControlName != null )
				    {
					    string controlValue = GetControlValueContaining( "AssetControl_VEH_SearchEdit_ebID" ).ToString();
						IVehicle plantEquipment = (IVehicle)NewComponent( "Welririx.AssetManagement.Fleet.Vehicle" );

					    // A lookup runs only for a non-empty ID that differs from the vehicle
					    // already held. On a hit, the vehicle ID and type code are copied onto the
					    // cost component.
					    if( controlValue.Length > 0 && plantEquipment != null && grpProjVehicleCost.Vehicle.ID != controlValue )
					    {
							plantEquipment.ID = controlValue;

							result += plantEquipment.LoadByID();

							if( result.IsSuccess && !result.IsNoDataFound )
							{
								grpProjVehicleCost.Vehicle.ID = plantEquipment.ID;
								grpProjVehicleCost.VehicleType.Code = plantEquipment.UnitType.Code;
							}
					    }
					}

				    result = AddNewVehicleUsage(
					    grpProjVehicleCost.Vehicle.ID,
					    grpProjVehicleCost.Vehicle.UnitType,
					    grpProjVehicleCost.Operator.EmployeeID,
					    grpProjVehicleCost.QuantityUsed,
					    grpProjLaborCost.HoursWorked,
					    grpProjVehicleCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridVehicleUsage");
				    }
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a vehicle line by type alone, with an empty vehicle ID and zero hours.
		/// </summary>
		public Result RuleAddVehicleTypeUsage()
		{
			Result result = Result.Success;
			IGroupProjectVehicleCost grpProjVehicleCost = ((IGroupProjectVehicleCost)CompList.GetByID("GroupProjectVehicleCost"));
			
			if( ValidatePageControls() )
			{
			    result += ValidateChildApplets();
			    if(result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
			    {
				    result = AddNewVehicleUsage(
					    "",
					    grpProjVehicleCost.VehicleType.Code,
					    grpProjVehicleCost.Operator.EmployeeID,
					    grpProjVehicleCost.QuantityUsed,
					    0,
					    grpProjVehicleCost.Comments
					);

				    if( result.IsSuccess )
				    {
						UpdateCostsGrid("gridVehicleTypeUsage");
				    }
				}
			}

			return result;
		}

        /// <summary>
        /// Adds a contracted services line. After the contractor check and validation, the contract
        /// and its rates are loaded, and the first rate that fits the hours and charge dates
        /// decides whether the line is added. Each failure path shows a localized message. When
        /// HoursWorked is zero or less, nothing is added and no message is shown.
        /// </summary>
        public Result RuleAddContractedServicesUsage()
        {
            Result result = Result.Success;
            IGroupProjectContractorCost grpProjContractorCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");

            grpProjContractorCost.ContractorContact.ContractorId = GetControlValueContaining("ebContractor").ToString();

            bool contractorValid;
            result += ValidateContractorID(grpProjContractorCost.ContractorContact.ContractorId, out contractorValid);

            if (!contractorValid)
            {
                result += SetValidationMessage(GetDecoratedName("ebContractor"), LoadLocalString("InvalidContractor"));
            }
            else if (ValidatePageControls())
            {
                result += ValidateChildApplets();
                if (result.IsSuccess && result.Severity == Welririx.Core.ResultSeverity.Success)
                {
                    IServiceContract grpProjContract = Core.ServerApplication.NewComponent("Welririx.Contract.ServiceContract", CurrentUser) as IServiceContract;
                    IContactIdentity grpProjContractorContactIdentity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
                    IServiceContractRateCollection grpContractRateCollection = Core.ServerApplication.NewComponent("Welririx.Contract.ServiceContractRateCollection", CurrentUser) as IServiceContractRateCollection;

                    // contractRateKeyToUse stays 0 unless a rate passes every check.
                    // isValidContractRate starts true and is reset to false for each rate the loop
                    // examines.
                    int contractRateKeyToUse = 0;
                    int contractLineItemKey = 1;
                    bool isValidContractRate = true;

                    // The contract ID from the cost component is copied to a new contract
                    // component and loaded. The result of that load is not merged into result.
                    grpProjContract.ContractID = grpProjContractorCost.Contract.ContractID;

                    grpProjContract.LoadByID();
                    string message = "";
                    // Only a ContractKey above 1 continues. Otherwise, and likewise when the line
                    // item key is 1 or less, the NoRates message is shown.
                    if (grpProjContract != null && grpProjContract.ContractKey > 1)
                    {
                        contractLineItemKey = grpProjContractorCost.ContractLineItem.ContractLineItemKey;
                        if (contractLineItemKey > 1)
                        {
                            grpContractRateCollection.Contract = grpProjContract.ContractKey;
                            grpContractRateCollection.ContractLineItem = contractLineItemKey;

                            // The contractor contact is reloaded by ID so that its IdentityKey is
                            // set before it is used as a rate filter.
                            result += grpProjContractorCost.ContractorContact.LoadByContractorId();

                            grpContractRateCollection.ContractorContact = grpProjContractorCost.ContractorContact.IdentityKey;

                            result += grpContractRateCollection.Load();

                            if (grpContractRateCollection != null && grpContractRateCollection.Count > 0)
                            {
                                if (grpProjContractorCost.HoursWorked > 0)
                                {
                                    bool isMinMaxQtyValidationSucceeded = false;
                                    bool isEffectiveRate = false;
                                    foreach (IServiceContractRate grpContractorContractRate in grpContractRateCollection)
                                    {
                                        // Each rate is first checked on quantity: the minimum must
                                        // be at most the hours and the maximum at least the hours.
                                        // For example, 8 hours fits a 1 to 10 range, while 12
                                        // hours moves on to the next rate. The flag records that
                                        // at least one rate fit.
                                        isValidContractRate = false;
                                        if (grpContractorContractRate.ApprovedMinimumQuantity <= grpProjContractorCost.HoursWorked
                                            && grpContractorContractRate.ApprovedMaximumQuantity >= grpProjContractorCost.HoursWorked)
                                        {
                                            isMinMaxQtyValidationSucceeded = true;

                                            IGroupProjectLaborCost localGrpProjLaborCost = ((IGroupProjectLaborCost)CompList.GetByID("persist"));
                                            // These checks skip a rate whose dates do not cover
                                            // the charge period read from "persist". A rate is
                                            // skipped if it expired before the charge start,
                                            // starts after the charge start, expired before the
                                            // charge end, or starts after a set charge end. A date
                                            // equal to NullDefault.DateTimeDefault counts as unset
                                            // and skips its check. Because the rate's date is cut
                                            // to midnight, a rate expiring on the day of a charge
                                            // starting at 09:00 is skipped.
                                            if (!(grpContractorContractRate.ExpireDate == NullDefault.DateTimeDefault) && grpContractorContractRate.ExpireDate.Date < localGrpProjLaborCost.ChargeDateTime) continue;
                                            if (!(grpContractorContractRate.EffectiveDate == NullDefault.DateTimeDefault) && grpContractorContractRate.EffectiveDate.Date > localGrpProjLaborCost.ChargeDateTime) continue;
                                            if (!(grpContractorContractRate.ExpireDate == NullDefault.DateTimeDefault) && grpContractorContractRate.ExpireDate.Date < localGrpProjLaborCost.ChargeDateTimeEnd) continue;
                                            if (!(grpContractorContractRate.EffectiveDate == NullDefault.DateTimeDefault) && !(grpContractorContractRate.EffectiveDate.Date <= localGrpProjLaborCost.ChargeDateTimeEnd) && !(localGrpProjLaborCost.ChargeDateTimeEnd == NullDefault.DateTimeDefault)) continue;

                                            isEffectiveRate = true;
                                            isValidContractRate = true;

                                            // For a variable-rate line item, a non-zero rate on
                                            // the "persist" component replaces the contract rate.
                                            // The chosen rate must then lie within the line item's
                                            // MinimumRate and MaximumRate, otherwise the
                                            // MinMaxRate message is shown. Fixed-rate items use
                                            // the contract rate unchecked.
                                            bool variableRate = grpProjContractorCost.ContractLineItem.IsVariableRate;
                                            decimal rateToConsider = grpContractorContractRate.Rate;
                                            if (variableRate && localGrpProjLaborCost != null)
                                            {
                                                if (localGrpProjLaborCost.Rate != 0)
                                                {
                                                    rateToConsider = localGrpProjLaborCost.Rate;
                                                }
                                                if (rateToConsider < grpProjContractorCost.ContractLineItem.MinimumRate || rateToConsider > grpProjContractorCost.ContractLineItem.MaximumRate)
                                                {
                                                    isValidContractRate = false;
                                                    result += LoadLocalString(ref message, "MinMaxRate");
                                                    result += OpenMessageBox(message);
                                                }
                                            }

                                            // The first rate that passes the quantity and date
                                            // checks decides the outcome. After a rate-limit
                                            // failure, no later rate is tried.
                                            if (!isValidContractRate) break;

                                            // Hours times rate must fall within the rate's
                                            // approved cost range. For example, 8 hours at 50
                                            // gives 400, which passes a 100 to 500 range, and the
                                            // rate key is recorded. A cost outside the range shows
                                            // the MinMaxApprovedCost message and ends the search.
                                            if (((decimal)grpProjContractorCost.HoursWorked * rateToConsider) >= grpContractorContractRate.ApprovedMinimumCost
                                                && ((decimal)grpProjContractorCost.HoursWorked * rateToConsider) <= grpContractorContractRate.ApprovedMaximumCost)
                                            {
                                                contractRateKeyToUse = grpContractorContractRate.RateKey;
                                                break;
                                            }
                                            else
                                            {
                                                isValidContractRate = false;
                                                result += LoadLocalString(ref message, "MinMaxApprovedCost");
                                                result += OpenMessageBox(message);
                                                break;
                                            }
                                        }
                                    }

                                    // The line is added with the contract key, line item key and
                                    // chosen rate key only when the search ended on a valid rate.
                                    if (isValidContractRate)
                                    {
                                        result += AddNewContractedServicesUsage(
                                            grpProjContract.ContractKey,
                                            grpProjContractorCost.ContractorContact.ContractorId,
                                            contractLineItemKey,
                                                contractRateKeyToUse,
                                            grpProjContractorCost.ContractLineItem.IsVariableRate,
                                            grpProjContractorCost.HoursWorked,
                                            grpProjContractorCost.Comments
                                        );
                                    }
                                    else
                                    {
                                        // Rate-limit and cost failures have already shown their
                                        // message inside the loop. Here a message is added only
                                        // when no rate fit the hours or every rate that fit was
                                        // skipped by its dates.
                                        if (!isMinMaxQtyValidationSucceeded)
                                        {
                                            result += LoadLocalString(ref message, "MinMaxApprovedQty");
                                            result += OpenMessageBox(message);
                                        }
                                        else if (!isEffectiveRate)
                                        {
                                            result += LoadLocalString(ref message, "NoEffectiveRate");
                                            result += OpenMessageBox(message);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                result += LoadLocalString(ref message, "NoRates");
                                result += OpenMessageBox(message);
                            }
                        }
                        else
                        {
                            result += LoadLocalString(ref message, "NoRates");
                            result += OpenMessageBox(message);
                        }
                    }
                    else
                    {
                        result += LoadLocalString(ref message, "NoRates");
                        result += OpenMessageBox(message);
                    }

                    // The professional usage grid is refreshed only after a successful add with a
                    // valid rate. It is the same grid the professional usage rule refreshes.
                    if (result.IsSuccess && isValidContractRate)
                    {
                        UpdateCostsGrid("gridProfessionalUsage");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Saves an edit made to the professional usage grid. Only the first updated row is read.
        /// The stored cost is loaded by the gcCostKey cell, the row's usage, rate, dates, budgets
        /// and comments are applied, and the same rate search as the contracted services rule runs
        /// before the cost is updated in a transaction.
        /// </summary>
        public Result OnUpdateServiceContract()
        {
            Result result = Result.Success;

            GridState gridProjProfUsage = (GridState)GetControlValueContaining("gridProfessionalUsage");
            if (gridProjProfUsage != null && gridProjProfUsage.UpdatedRows.Count > 0)
            {
                IGroupProjectContractorCost grpProjContractorCost = (IGroupProjectContractorCost)NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");

                // Updated rows after the first are not handled by this call.
                grpProjContractorCost.CostKey = Converter.CastToInt(gridProjProfUsage.UpdatedRows[0].Cells["gcCostKey"].Value);
                result += grpProjContractorCost.LoadByKey();

                double dHoursWorked = Converter.CastToDouble(gridProjProfUsage.UpdatedRows[0].Cells["gcUsage"].Value);
                decimal dctrRate = Converter.ConvertToDecimal(gridProjProfUsage.UpdatedRows[0].Cells["gcRate"].Value);

                // The charge dates are parsed from the grid cells. An empty or badly formed cell
                // gets a message at the cell and a failed result, so nothing is saved.
                DateTime dtChargeFrom, dtChargeTo;
                if (!DateTime.TryParse(Convert.ToString(gridProjProfUsage.UpdatedRows[0].Cells["gcChargeFrom"].Value), out dtChargeFrom))
                {
                    // Cell messages address a cell by the grid ID, "!" and the column name. The
                    // added failure keeps result unsuccessful, so the save below is skipped.
                    result += SetValidationMessage(gridProjProfUsage.ID + "!" + "gcChargeFrom", LoadLocalString("Required"));
                    result += Result.Failure(LoadLocalString("Required"));
                }
                if (!DateTime.TryParse(Convert.ToString(gridProjProfUsage.UpdatedRows[0].Cells["gcChargeTo"].Value), out dtChargeTo))
                {
                    result += SetValidationMessage(gridProjProfUsage.ID + "!" + "gcChargeTo", LoadLocalString("Required"));
                    result += Result.Failure(LoadLocalString("Required"));
                }
                // A failed TryParse leaves the out value at DateTime.MinValue. It is still
                // assigned here, but the failed result prevents any save.
                grpProjContractorCost.ChargeDateTime = dtChargeFrom;
                grpProjContractorCost.ChargeDateTimeEnd = dtChargeTo;

                if (result.IsSuccess)
                {
                    string strDestinationBudget = gridProjProfUsage.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                    string strSourceBudget = gridProjProfUsage.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();

                    grpProjContractorCost.DestinationBudgetKey.Code = strDestinationBudget;
                    grpProjContractorCost.SourceBudgetKey.Code = strSourceBudget;

                    grpProjContractorCost.Comments = gridProjProfUsage.UpdatedRows[0].Cells["gcComments"].Value.ToString();

                    // The rate filter uses the contract, contact and line item keys of the stored
                    // cost record, not values from page controls.
                    IServiceContractRateCollection grpContractRateCollection = (IServiceContractRateCollection)Core.ServerApplication.NewComponent("Welririx.Contract.ServiceContractRateCollection", CurrentUser);
                    grpContractRateCollection.Contract = grpProjContractorCost.Contract.ContractKey;
                    grpContractRateCollection.ContractorContact = grpProjContractorCost.ContractorContact.IdentityKey;
                    grpContractRateCollection.ContractLineItem = grpProjContractorCost.ContractLineItem.ContractLineItemKey;
                    result += grpContractRateCollection.Load();
                    if (grpContractRateCollection.Count > 0)
                    {
                        bool isValidContractRate = true;
                        bool isMinMaxQtyValidationSucceeded = false;
                        bool isEffectiveRate = false;

                        // These are the same quantity and date checks as in the contracted
                        // services rule, but they use the charge dates just taken from the row.
                        // The edited hours are set on the cost once a rate's quantity range fits
                        // them.
                        foreach (IServiceContractRate grpContractorContractRate in grpContractRateCollection)
                        {
                            isValidContractRate = false;
                            if (grpContractorContractRate.ApprovedMinimumQuantity <= dHoursWorked && grpContractorContractRate.ApprovedMaximumQuantity >= dHoursWorked)
                            {
                                isMinMaxQtyValidationSucceeded = true;
                                grpProjContractorCost.HoursWorked = dHoursWorked;

                                if (!(grpContractorContractRate.ExpireDate == NullDefault.DateTimeDefault) && grpContractorContractRate.ExpireDate.Date < grpProjContractorCost.ChargeDateTime) continue;
                                if (!(grpContractorContractRate.EffectiveDate == NullDefault.DateTimeDefault) && grpContractorContractRate.EffectiveDate.Date > grpProjContractorCost.ChargeDateTime) continue;
                                if (!(grpContractorContractRate.ExpireDate == NullDefault.DateTimeDefault) && grpContractorContractRate.ExpireDate.Date < grpProjContractorCost.ChargeDateTimeEnd) continue;
                                if (!(grpContractorContractRate.EffectiveDate == NullDefault.DateTimeDefault) && !(grpContractorContractRate.EffectiveDate.Date <= grpProjContractorCost.ChargeDateTimeEnd) && !(grpProjContractorCost.ChargeDateTimeEnd == NullDefault.DateTimeDefault)) continue;

                                isEffectiveRate = true;
                                isValidContractRate = true;

                                bool variableRate = grpProjContractorCost.ContractLineItem.IsVariableRate;
                                // On a variable-rate item, the row's rate must lie within the line
                                // item limits and then becomes the cost's rate. On a fixed-rate
                                // item, the row's rate must equal the stored rate, and the
                                // contract rate is then written over it. For example, a stored 40
                                // edited to 45 gets the NonVariableRate message at the gcRate
                                // cell.
                                if (variableRate)
                                {
                                    if (dctrRate < grpProjContractorCost.ContractLineItem.MinimumRate || dctrRate > grpProjContractorCost.ContractLineItem.MaximumRate)
                                    {
                                        isValidContractRate = false;
                                        string str = LoadLocalString("MinMaxRate");
                                        result += SetValidationMessage(gridProjProfUsage.ID + "!" + "gcRate", str);
                                    }
                                    else
                                    {
                                        grpProjContractorCost.Rate = dctrRate;
                                    }
                                }
                                else
                                {
                                    if (grpProjContractorCost.Rate != dctrRate)
                                    {
                                        string str1 = LoadLocalString("NonVariableRate");
                                        result += SetValidationMessage(gridProjProfUsage.ID + "!" + "gcRate", str1);
                                        isValidContractRate = false;
                                    }
                                    else
                                    {
                                        grpProjContractorCost.Rate = grpContractorContractRate.Rate;
                                    }
                                }


                                if (!isValidContractRate) break;

                                // When hours times rate falls within the approved cost range, the
                                // update runs inside the "UpdateSVCCNTCost" transaction. A commit
                                // is followed by a reload of the grid's data source, when it is a
                                // contractor cost collection, then a refresh and AcceptEdits. A
                                // failed update is rolled back.
                                if (((decimal)grpProjContractorCost.HoursWorked * grpProjContractorCost.Rate) >= grpContractorContractRate.ApprovedMinimumCost
                                    && ((decimal)grpProjContractorCost.HoursWorked * grpProjContractorCost.Rate) <= grpContractorContractRate.ApprovedMaximumCost)
                                {
                                    result += grpProjContractorCost.BeginTransaction("UpdateSVCCNTCost");
                                    // If the transaction cannot begin, the search stops without
                                    // attempting the update.
                                    if (!result.IsSuccess) break;

                                    result += grpProjContractorCost.Update();
                                    if (result.IsSuccess)
                                    {
                                        result += grpProjContractorCost.CommitTransaction("UpdateSVCCNTCost");
                                        if (gridProjProfUsage.DataSource != null && gridProjProfUsage.DataSource is IGroupProjectContractorCostCollection)
                                        {
                                            result += (gridProjProfUsage.DataSource as IGroupProjectContractorCostCollection).Load();
                                        }
                                        result += gridProjProfUsage.Refresh(true);
                                        result += gridProjProfUsage.AcceptEdits();
                                        break;
                                    }
                                    result += grpProjContractorCost.RollBackTransaction("UpdateSVCCNTCost");
                                    break;
                                }

                                // This is reached only when the cost is outside the approved
                                // range. The message is shown and nothing is saved.
                                string str3 = LoadLocalString("MinMaxApprovedCost");
                                result += OpenMessageBox(str3);
                                break;
                            }
                        }

                        // The quantity message goes to the gcUsage cell. The no-effective-rate
                        // message appears only when at least one rate fit the hours but every such
                        // rate was skipped by its dates.
                        if (!isMinMaxQtyValidationSucceeded)
                        {
                            string str4 = LoadLocalString("MinMaxApprovedQty");
                            result += SetValidationMessage(gridProjProfUsage.ID + "!" + "gcUsage", str4);
                        }
                        else if (!isEffectiveRate)
                        {
                            string str = LoadLocalString("NoEffectiveRate");
                            result += OpenMessageBox(str);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the cost behind the grid's EditorKey. If that cost has a ContractKey above 1, the
        /// CannotEditContrCost message is shown and AcceptEdits is called on the grid.
        /// </summary>
        public Result OnSelectUpdateContractor()
        {
            Result result = Result.Success;

            string strGridName = GetDecoratedName("gridProfessionalUsage");
            GridState gridProjProfUsage = (GridState)GetControlValueContaining(strGridName);
            if (gridProjProfUsage != null)
            {
                IGroupProjectContractorCost grpProjContractorCost = (IGroupProjectContractorCost)NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");

                grpProjContractorCost.CostKey = Converter.CastToInt(gridProjProfUsage.EditorKey);
                result += grpProjContractorCost.LoadByKey();


                if (grpProjContractorCost.Contract.ContractKey > 1)
                {
                    string str = LoadLocalString("CannotEditContrCost");
                    result += OpenMessageBox(str);
                    result += gridProjProfUsage.AcceptEdits();
                }
            }
            return result;
        }
    }
}

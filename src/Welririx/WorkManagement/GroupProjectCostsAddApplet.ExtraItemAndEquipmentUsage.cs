/*
 * Records extra item, fleet equipment and plant equipment usage as costs on a group project, and
 * fills the cost-type dropdown from the ResourceUsage configuration. Each add path first runs
 * CheckChargeFields. That method fills in blank charge dates on the shared components persist and
 * persist2 and writes the DateChargeTo and TimeCharge flags to state. The path then opens a group
 * project transaction and passes the date and time ranges to
 * ResourceUsageUtils.ResourceUsageDateAndTimeCosting, which calls a per-record method back to add
 * each cost. It commits and reloads the cost list or rolls back, and finally uses the flags to
 * blank the values it filled in.
 */
using System;
using System.Web.UI;
using System.Xml;
using System.Xml.XPath;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Base.General;
using Welririx.Core.ConfigurationNew.Derived;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using Welririx.Core.ConfigurationNew.Base.Forms;
using Welririx.Core.ConfigurationNew.Base.Layouts;
using Welririx.Core.Data;
using Welririx.Core.Raw;
using Welririx.Core.Security;
using static Welririx.Core.ServerApplication;
using Welririx.Core.UI;
using Welririx.AssetManagement;
using Welririx.AssetManagement.DistributionNetwork;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.PlantSystem;
using Welririx.AssetManagement.RoadNetwork;
using Welririx.AssetManagement.SharedSystem;
using Welririx.AssetManagement.StructureSystem;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Layout;
using Welririx.UI.Web.Tabs;
using Welririx.Licensing;
using Welririx.Resources;
using Welririx.Reporting;
using Welririx.Workflow;
using Welririx.Search;
using System.IO;
using Welririx.Logging;
using Welririx.WorkManagement.Enums;
using Welririx.Core.Serialization;
using Welririx.Autofill;
using Welririx.ExtSys;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// This class provides the business logic for the GroupProjectCostsAdd form.
	/// </summary>
	public partial class GroupProjectCostsAddApplet : VisualApplet 
	{
		/// <summary>
		/// Adds the items to the dropdown ddb.
		/// </summary>
		private Result AddDropdownItems(DropDownBox ddb)
		{
			// tempResult is not changed inside the configuration block, so the check at the end
			// depends only on whether any item was added.
			Result tempResult = Result.Success;
			ResourceUsageConfig resConfig = (ResourceUsageConfig) ServerApplication.ConfigContext.GetConfig("ResourceUsage");
			if (resConfig != null)
			{
				SectionConfigElement section = resConfig.Config.GetSectionGroupProject();
				if (section != null)
				{
					string costingMethod = section.CostingMethod.Type;
					// An empty or missing costing method is stored as "No Checks", so the
					// CostingMethod state value saved here is never empty.
					if ((costingMethod==null) || (costingMethod==""))
					{
						costingMethod = "No Checks";
					}
					this.SaveStateValue("CostingMethod",costingMethod);
					String name;
					String target;
					int access;
					DropDownItem item;
					foreach(ItemConfigElement companyProjectItems in section.Menu.Items)
					{
						name = companyProjectItems.Name;
						target = companyProjectItems.Id;
						access = companyProjectItems.AccessId;
						item = new DropDownItem(name, target, null);
						// Under "Auto Record" the Materials entry also needs the
						// CreateIssTranAccessID right; without it the entry is skipped even if the
						// user holds the item's own access id.
						if (name == "Materials" && costingMethod == "Auto Record")
						{
							if (!CurrentUser.HasAccess(CreateIssTranAccessID))
							{
								continue;
							}
						}
						// Each entry that reaches this point is shown only if the user has the
						// access id from its configuration element, and entries keep the
						// configuration order.
						if (CurrentUser.HasAccess(access))
						{
							ddb.AddItem(item);
						}
					}
				}
			}
			if (tempResult.IsSuccess && ddb.Items.Count > 0)
			{
				// The first item's details page is shown when at least one item has been added.
				tempResult = SwapDetailsPage(ddb.Items[0].Value);
			}
			return tempResult;
		}


		/// <summary>
		/// Loads the menu data from a physical xml file
		/// </summary>
		/// <param name="FileName">The physical xml file to load the menu data from</param>
		/// <param name="OutDoc">an the xml document containing the menu data. Null if an error occurs</param>
		/// <returns>a result indicating failure or success. If failure, the OutDoc will be null</returns>
		private Result LoadXMLDomFromFile(string FileName, ref XmlDocument OutDoc) 
		{
			Result res = Result.Success;
			// OutDoc is cleared first, so a missing file or one that cannot be opened leaves it
			// null.
			OutDoc = null;

			// FileName is a virtual path mapped to a physical one by Server.MapPath; a missing
			// file gives the not-found result without raising an exception.
			string loadFile = Page.Server.MapPath(FileName);
			if( File.Exists(loadFile) ) 
			{

				try 
				{
					// The file is opened read-only with FileShare.ReadWrite so it can be read
					// while other requests have it open for reading or writing.
					FileStream reader = null;
					// added optional sharing to allow for reading file for concurrent application calls
					reader = new FileStream(loadFile,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
					try 
					{
						OutDoc = new XmlDocument();
						// With XmlResolver set to null, Load does not fetch external DTDs or
						// entities that the file refers to.
						OutDoc.XmlResolver = null;
						OutDoc.Load(reader);
					}
					catch(XmlException e) 
					{
						// A parse error is reported with the XML message appended, and the stream
						// is still closed below.
						res = new Result(WorkManagementRR.Error_Loading_Menu_Xml,ResultSeverity.Error,"Menu configuration error: Failed to parse xml from " + loadFile + " ."+e.Message,e);
					}
					reader.Close();
				} 
				catch(Exception e) 
				{
					// Any other exception, from opening the stream or from Load, becomes the
					// open-failure result.
					res = new Result(WorkManagementRR.Error_Opening_Menu_Xml,ResultSeverity.Error,"Menu configuration error: Failed to open " + loadFile + " ."+e.Message,e);
				}
			}
			else 
			{
				res = new Result(WorkManagementRR.Error_Loading_Menu_Xml_File_Not_Found,ResultSeverity.Error,"Menu configuration error: File " + loadFile + " not found.");
			}
			return res;
		}


		/// <summary>
		/// Looks up the grid state stored under the decorated control name and refreshes it; if no
		/// state is stored for that grid, nothing happens.
		/// </summary>
		private void UpdateCostsGrid(string stringCostGridName)
		{
			GridState gridState = (GridState)GetControlValue(GetDecoratedName(stringCostGridName));
			if (gridState != null)
			{
				gridState.Refresh(true);
			}
		}
		/// <summary>
		/// Adds the new extra item usage.
		/// </summary>
		/// <returns>
		/// The added group project extra cost.
		/// </returns>
		private Result AddNewExtraItemUsage(string extraItem, double quantity, string comments)
		{
			Result tempResult = Result.Success;
			// persist holds the charge dates, rate and budgets from the form and persist2 holds
			// the charge times; CheckChargeFields and the callback read the same components.
			IGroupProject gp = (IGroupProject)CompList.GetByID("GroupProject");
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");

			// Passing false makes a reversed time pair fatal even when the date range spans
			// several days.
			tempResult = CheckChargeFields(false);
			if (tempResult.IsSuccess)
			{
				ResourceUsageParams resParams = new ResourceUsageParams();
				resParams.ExtraItemCode = extraItem;
				resParams.Usage = quantity;
				resParams.Comments = comments;

				tempResult += gp.BeginTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				if (tempResult.IsSuccess)
				{
					// The costing call gets the date range from persist and the time range from
					// persist2. It calls AddExtraItemUsageRecord back with a start, an end, a day
					// count and an hour percentage, passing resParams through each time.
					tempResult += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(lc.ChargeDateTime, lc.ChargeDateTimeEnd, lc2.ChargeDateTime, lc2.ChargeDateTimeEnd, resParams, AddExtraItemUsageRecord, CurrentUser);
				}

				if (tempResult.IsSuccess)
				{
					tempResult += gp.CommitTransaction(GroupProjectCostsAddApplet.CostTransactionName);
					// The result of the reload is added to the commit result, so a failed commit is
					// reported here.
					tempResult += gp.GroupProjectExtraItemCosts.Load();
				}
				else
				{
					tempResult += gp.RollBackTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				}
			}

			// The flags were written by CheckChargeFields during this call. Fields it filled in
			// are set back to DateTime.MinValue, the unset value it tests for with Ticks == 0.
			// This reset runs even when validation failed.
			if ((string)GetStateValue("DateChargeTo") == "No")
			{
				lc.ChargeDateTimeEnd = DateTime.MinValue;
			}

			if ((string)GetStateValue("TimeCharge") == "No")
			{
				lc2.ChargeDateTime = DateTime.MinValue;
				lc2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return tempResult;

		}

		/// <summary>
		/// callback function for ResourceUsageUtils.ResourceUsageDateAndTimeCosting
		/// Adds a single usage record if necessary
		/// </summary>
		private Result AddExtraItemUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams extraParams)
		{
			Result tempResult = Result.Success;

			IGroupProject gp = (IGroupProject)CompList.GetByID("GroupProject");
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			// gpeic is one shared component; each call overwrites its fields before Add, so the
			// fields set here never keep values from the previous record.
			IGroupProjectExtraItemCost gpeic = (IGroupProjectExtraItemCost)CompList.GetByID("GroupProjectExtraItemCost");

			// When days is positive, CalculateUsagePercentage replaces the entered usage with this
			// record's share, worked out from days and percentageHours; otherwise the whole usage
			// goes on one record.
			double calculatedUsage = extraParams.Usage;
			if (days > 0)
			{
				tempResult += ResourceUsageUtils.CalculateUsagePercentage(extraParams.Usage, days, percentageHours, ref calculatedUsage);
			}

			gpeic.ExtraItem.Code = extraParams.ExtraItemCode;
			gpeic.HoursUsed = calculatedUsage;
			gpeic.Comments = extraParams.Comments;
			gpeic.ChargeDateTime = chargeStart;
			gpeic.GroupProject.GroupProjectKey = gp.GroupProjectKey;

			// A non-zero rate entered on persist overrides the extra item's own rate.
			if (lc.Rate != 0.0M)
			{
				gpeic.Rate = lc.Rate;
			}
			else
			{
				gpeic.Rate = gpeic.ExtraItem.Rate;
			}
			// The cost is computed in double and cast back to decimal: a rate of 12.50 and 4 hours
			// used give a TotalCost of 50.
			gpeic.TotalCost = (decimal)((double)gpeic.Rate * gpeic.HoursUsed);
			// Budget keys of 1 or less are written as null, so only budgets with a key above 1 are
			// linked to the cost.
			gpeic.DestinationBudgetKey = (lc.DestinationBudgetKey.BudgetNumberKey > 1 ? lc.DestinationBudgetKey : (BudgetNumber)null);
			gpeic.SourceBudgetKey = (lc.SourceBudgetKey.BudgetNumberKey > 1 ? lc.SourceBudgetKey : (BudgetNumber)null);

			// The add runs in its own named transaction on gpeic, and the result of Add decides
			// between commit and rollback.
			tempResult = gpeic.BeginTransaction("AddExtraCosts");
			if (tempResult.IsSuccess)
			{
				tempResult = gpeic.Add();
			}

			if (tempResult.IsSuccess)
			{
				gpeic.CommitTransaction("AddExtraCosts");
			}
			else
			{
				gpeic.RollBackTransaction("AddExtraCosts");
			}


			return tempResult;
		}

		/// <summary>
		/// Normalises the charge fields on persist and persist2 in place and validates their order.
		/// The DateChargeTo and TimeCharge flags it saves tell callers which values it filled in,
		/// so callers must read them before a later call rewrites them.
		/// </summary>
		private Result CheckChargeFields(bool fromLaborOrProfessionalCost)
		{
			Result tempResult = Result.Success;
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");
			string strLocalString = "";

			// Both flags start at Yes on every call, so they describe only the most recent call.
			this.SaveStateValue("DateChargeTo", "Yes");
			this.SaveStateValue("TimeCharge", "Yes");
			// A Ticks value of 0 means the end date is unset; it is set to the start date and
			// time, copied to the millisecond, which gives a single-point range.
			if (lc.ChargeDateTimeEnd.Ticks == 0)
			{
				lc.ChargeDateTimeEnd = new DateTime(lc.ChargeDateTime.Year, lc.ChargeDateTime.Month, lc.ChargeDateTime.Day, lc.ChargeDateTime.Hour, lc.ChargeDateTime.Minute, lc.ChargeDateTime.Second, lc.ChargeDateTime.Millisecond);
				this.SaveStateValue("DateChargeTo", "No");
			}

			// When a start date is set, persist2 has no start time and the end date has no time of
			// day, the range is taken as the whole day. persist2's end then becomes 23:59:59.999
			// on its own date.
			if (lc.ChargeDateTime.Ticks != 0)
			{
				if (lc2.ChargeDateTime.TimeOfDay.Ticks == 0)
				{
					if (lc.ChargeDateTimeEnd.TimeOfDay.Ticks == 0)
					{
						lc2.ChargeDateTimeEnd = new DateTime(lc2.ChargeDateTimeEnd.Year, lc2.ChargeDateTimeEnd.Month, lc2.ChargeDateTimeEnd.Day, 23, 59, 59, 999);
						this.SaveStateValue("TimeCharge", "No");
					}
				}
			}

			// An end date before the start date is a fatal error; an unset end date cannot trigger
			// it because of the defaulting above.
			if (lc.ChargeDateTimeEnd < lc.ChargeDateTime)
			{
				tempResult = LoadLocalString(ref strLocalString, "ChargeToLessThanChargeFrom");
				tempResult += new Result(GroupProjectRR.Charges_FromTo_DateAndTime_Out_Of_Order, ResultSeverity.Fatal, strLocalString);
			}

			// A reversed time pair, such as 17:00 to 08:00, is fatal unless the caller passed true
			// and the date range covers more than one calendar day.
			if (lc2.ChargeDateTime > lc2.ChargeDateTimeEnd)
			{
				if (!fromLaborOrProfessionalCost || lc.ChargeDateTime.Date.Equals(lc.ChargeDateTimeEnd.Date))
				{
					tempResult = LoadLocalString(ref strLocalString, "ChargeToLessThanChargeFromTime");
					tempResult += new Result(GroupProjectRR.Charges_FromTo_DateAndTime_Out_Of_Order, ResultSeverity.Fatal, strLocalString);
				}
			}
			return tempResult;

		}
		/// <summary>
		/// Add New Fleet Equipment Usage
		/// </summary>
		/// <returns>result</returns>
		private Result AddNewFleetEquipmentUsage(string fleetUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments)
		{
			Result tempResult = Result.Success;
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");


			// CheckChargeFields runs here and again inside the overload. Once this first run has
			// filled in the end date from a set start date, the second run saves DateChargeTo as
			// Yes, so the flag is read before the overload is called.
			tempResult = CheckChargeFields(true);
			string dateChargeTo = (string)GetStateValue("DateChargeTo");
			if (tempResult.IsSuccess)
			{
				// The dates passed on are the values after normalisation, so the overload sees the
				// filled-in end date and end time.
				tempResult = AddNewFleetEquipmentUsage(fleetUnitID, equipmentType, operatorID, usage, totalUsage, comments, lc.ChargeDateTime, lc.ChargeDateTimeEnd, lc2.ChargeDateTime, lc2.ChargeDateTimeEnd);
			}
			// Only the date flag is handled here; when the overload runs, it clears persist2's
			// defaulted times itself.
			if (dateChargeTo == "No")
			{
				lc.ChargeDateTimeEnd = DateTime.MinValue;
			}
			return tempResult;
		}


		private Result AddNewFleetEquipmentUsage(string fleetUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd)
		{
			Result tempResult = Result.Success;
			IGroupProject gp = (IGroupProject)CompList.GetByID("GroupProject");
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");
			IGroupProjectFleetEquipmentCost feq = (IGroupProjectFleetEquipmentCost)CompList.GetByID("GroupProjectFleetEquipmentCost");

			ResourceUsageParams resParams = new ResourceUsageParams();
			resParams.Comments = comments;
			resParams.Usage = usage;
			resParams.EquipmentAssetID = fleetUnitID;
			resParams.EquipmentType = equipmentType;
			resParams.OperatorID = operatorID;
			resParams.TotalUsage = totalUsage;

			// The charge fields are checked again here, so a direct call to this overload still
			// validates persist and persist2.
			tempResult += CheckChargeFields(true);
			if (tempResult.IsSuccess)
			{

				tempResult += gp.BeginTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				if (tempResult.IsSuccess)
				{
					// The ranges passed in as arguments go to the costing call, not the current
					// values on persist and persist2.
					tempResult += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, resParams, AddFEQUsageRecord, CurrentUser);
				}
				if (tempResult.IsSuccess)
				{
					tempResult += gp.CommitTransaction(GroupProjectCostsAddApplet.CostTransactionName);
					tempResult += gp.GroupProjectFleetEquipmentCosts.Load();
				}
				else
				{
					tempResult += gp.RollBackTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				}

			}
			if ((string)GetStateValue("DateChargeTo") == "No")
			{
				lc.ChargeDateTimeEnd = DateTime.MinValue;
			}
			if ((string)GetStateValue("TimeCharge") == "No")
			{
				lc2.ChargeDateTime = DateTime.MinValue;
				lc2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return tempResult;

		}

		/// <summary>
		/// callback function for ResourceUsageUtils.ResourceUsageDateAndTimeCosting
		/// Adds a single usage record if necessary
		/// </summary>
		private Result AddFEQUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams feqParams)
		{
			Result tempResult = Result.Success;

			// feq is a shared template: each record gets a new component filled by CopyFrom(feq),
			// so fields set on feq carry into every record.
			IGroupProjectFleetEquipmentCost feq = (IGroupProjectFleetEquipmentCost)CompList.GetByID("GroupProjectFleetEquipmentCost");
			IGroupProject gp = (IGroupProject)CompList.GetByID("GroupProject");
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IFleetEquipment fle = (IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");

			double calculatedUsage = feqParams.Usage;
			if (days > 0)
			{
				tempResult += ResourceUsageUtils.CalculateUsagePercentage(feqParams.Usage, days, percentageHours, ref calculatedUsage);
			}

			// An empty asset ID skips the lookup, so fle stays unloaded and the record is linked
			// to asset key 1.
			if (feqParams.EquipmentAssetID.Length > 0)
			{
				fle.ID = feqParams.EquipmentAssetID;
				tempResult = fle.LoadByID();
			}
			IGroupProjectFleetEquipmentCost myFeq = (IGroupProjectFleetEquipmentCost)NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost");
			tempResult += myFeq.CopyFrom(feq);

			// The unit's running total rises by this record's usage unless an entered total usage
			// above 0 replaces it. For example, a total of 1200 and a usage of 8 give 1208, but an
			// entered total of 1250 gives 1250.
			if (fle.IsLoaded)
			{
				fle.TotalUsage += calculatedUsage;
				if (feqParams.TotalUsage > 0)
				{
					fle.TotalUsage = feqParams.TotalUsage;
				}

				myFeq.EquipmentUnit.AssetKey = fle.AssetKey;
			}
			else
			{
				myFeq.EquipmentUnit.AssetKey = 1;
			}
			myFeq.EquipmentType.Code = feqParams.EquipmentType;
			myFeq.Operator.EmployeeID = feqParams.OperatorID;
			myFeq.QuantityUsed = calculatedUsage;
			myFeq.Comments = feqParams.Comments;
			myFeq.ChargeDateTime = chargeStart;
			myFeq.ChargeDateTimeEnd = chargeEnd;
			myFeq.GroupProject.GroupProjectKey = gp.GroupProjectKey;

			// Rate order: a non-zero rate on persist comes first. Next is the equipment type's
			// rate when its code is neither empty nor a single space, then the unit type rate of a
			// unit with asset key above 1. If none applies, the rate copied from feq is kept.
			if (lc.Rate != 0.0M)
			{
				myFeq.Rate = lc.Rate;
			}
			else if ((myFeq.EquipmentType != null) && (myFeq.EquipmentType.Code.Length > 0) && !myFeq.EquipmentType.Code.Equals(" "))
			{
				myFeq.Rate = myFeq.EquipmentType.Rate;
			}
			else if (fle.AssetKey > 1)
			{
				// in case of null or not code by has asset -> use the asset type rate
				myFeq.Rate = fle.UnitType.Rate;
			}

			// TotalCost is rate times quantity, computed in double: a rate of 30 and 2.5 units
			// give 75.
			myFeq.TotalCost = (decimal)((double)myFeq.Rate * myFeq.QuantityUsed);
			myFeq.DestinationBudgetKey = (lc.DestinationBudgetKey.BudgetNumberKey > 1 ? lc.DestinationBudgetKey : (BudgetNumber)null);
			myFeq.SourceBudgetKey = (lc.SourceBudgetKey.BudgetNumberKey > 1 ? lc.SourceBudgetKey : (BudgetNumber)null);

			tempResult += myFeq.BeginTransaction("AddFEQCosts");
			if (tempResult.IsSuccess)
			{
				tempResult = myFeq.Add();
			}

			// The unit's new total is saved only after the cost row is added, only for units with
			// a key above 1, and only if the user holds that unit's system license. The group
			// project is set as the usage source and chargeStart is passed to Update.
			if (tempResult.IsSuccess && fle.AssetKey > 1 && CurrentUser.HasLicense(fle.SystemLicense))
			{
				fle.TotalUsageSource = gp.GroupProjectKey;
				fle.TotalUsageSourceType = TotalUsageSourceType.GROUP_PROJECT;
				tempResult = fle.Update(chargeStart);
			}

			// A failed unit update also leads to rollback of the cost row added above, because its
			// result decides between commit and rollback.
			if (tempResult.IsSuccess)
			{
				myFeq.CommitTransaction("AddFEQCosts");
			}
			else
			{
				myFeq.RollBackTransaction("AddFEQCosts");
			}

			return tempResult;
		}

		/// <summary>
		/// Add New Plant Equipment Usage
		/// </summary>
		/// <returns>result</returns>
		private Result AddNewPlantEquipmentUsage(string plantUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments)
		{
			Result tempResult = Result.Success;
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");


			// As in the fleet path, DateChargeTo is read before the overload, whose own
			// CheckChargeFields call can rewrite it.
			tempResult = CheckChargeFields(true);
			string dateChargeTo = (string)GetStateValue("DateChargeTo");
			if (tempResult.IsSuccess)
			{
				tempResult = AddNewPlantEquipmentUsage(plantUnitID, equipmentType, operatorID, usage, totalUsage, comments, lc.ChargeDateTime, lc.ChargeDateTimeEnd, lc2.ChargeDateTime, lc2.ChargeDateTimeEnd);
			}
			if (dateChargeTo == "No")
			{
				lc.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return tempResult;

		}

		/// <summary>
		/// Same flow as the fleet overload, with AddPEQUsageRecord as the per-record callback and
		/// the plant equipment cost list reloaded after commit.
		/// </summary>
		private Result AddNewPlantEquipmentUsage(string plantUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd)
		{
			Result tempResult = Result.Success;
			IGroupProject gp = (IGroupProject)CompList.GetByID("GroupProject");
			IGroupProjectLaborCost lc = (IGroupProjectLaborCost)CompList.GetByID("persist");
			IGroupProjectLaborCost lc2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");

			ResourceUsageParams resParams = new ResourceUsageParams();
			resParams.Comments = comments;
			resParams.Usage = usage;
			resParams.EquipmentAssetID = plantUnitID;
			resParams.EquipmentType = equipmentType;
			resParams.OperatorID = operatorID;
			resParams.TotalUsage = totalUsage;

			tempResult += CheckChargeFields(true);
			if (tempResult.IsSuccess)
			{
				tempResult += gp.BeginTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				if (tempResult.IsSuccess)
				{
					tempResult += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, resParams, AddPEQUsageRecord, CurrentUser);
				}
				if (tempResult.IsSuccess)
				{
					tempResult += gp.CommitTransaction(GroupProjectCostsAddApplet.CostTransactionName);
					tempResult += gp.GroupProjectPlantEquipmentCosts.Load();
				}
				else
				{
					tempResult += gp.RollBackTransaction(GroupProjectCostsAddApplet.CostTransactionName);
				}

			}
			// Both flags come from the CheckChargeFields call inside this method; the calling
			// overload clears the persist end date itself, using the value it read before this
			// call.
			if ((string)GetStateValue("DateChargeTo") == "No")
			{
				lc.ChargeDateTimeEnd = DateTime.MinValue;
			}
			if ((string)GetStateValue("TimeCharge") == "No")
			{
				lc2.ChargeDateTime = DateTime.MinValue;
				lc2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return tempResult;
		}

	}
}

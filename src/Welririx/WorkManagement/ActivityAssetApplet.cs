/*
 * Drives a page that attaches an asset type to an activity definition, with either a unit type or,
 * for asset type 100, a feature (element, lane or marking) chosen by code. InitView saves the
 * activity-asset key and the activity-definition key in applet state and opens the page.
 * InitialLoad then fills the asset-type dropdown, reloads the record from those keys and presets
 * the controls, and the change handlers show or hide the unit and feature controls through page
 * commands. Popup handlers fill the feature and unit-type boxes and remember the last feature
 * codes in state. AddAssetToActivitySaveRule reads the posted values, validates them, checks for
 * an existing matching row, then adds or updates inside a named transaction or explains why the
 * row already exists.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.AssetManagement;
using Welririx.AssetManagement.AgencyDefined;
using Welririx.AssetManagement.Railway;
using Welririx.AssetManagement.Roadway;
using Welririx.AssetManagement.RightOfWay;
using Welririx.AssetManagement.System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Services;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Works on two components registered in CompList under bo_ActivityAssetType and bo_AssetType;
	/// InitView registers them, and InitialLoad, the save rule and GetSummaryString fetch them back
	/// by those ids, so InitView must run before any of them.
	/// </summary>
	public class ActivityAssetApplet:WorkManagementBaseApplet
	{
		#region Constants
		/// <summary>
		/// Page name appended to PagePath to form PageUrl; RestartProcess builds the same path to
		/// return to the page.
		/// </summary>
		private const string m_csDefaultPage = "/ActivityAsset.aspx";
		#endregion
				
		//---------------------------------------------------------------------------------------------------
		#region PageUrl 
//---------------------------------------------------------------------------------------------------
		protected override string PageUrl {
			get {return PagePath + m_csDefaultPage;}
		}
//---------------------------------------------------------------------------------------------------
		#endregion
//---------------------------------------------------------------------------------------------------
		public Result OnSupportingAssetClose()
	{
			// Closes this view without handing a value back.
			return CloseView(null);							
		}
		
		#region InitView Method
		//-----------------------------------------------------------------------------------------------

		public override Result InitView()
		{
			// Opens the page at a fixed 1000 by 665 size without loading a record or saving any
			// state keys.
			return OpenWindow(PageUrl,1000,665);						
		}


		/// <summary>
		/// Handles two key forms: a loaded activity-asset object, whose keys are saved before it is
		/// reloaded, and an int key, which is loaded first so the activity-definition key can be
		/// read from the loaded record. The two saved state keys are what InitialLoad and the save
		/// rule use to find the record again. The window opens only when the load succeeds.
		/// </summary>
		public override Result InitView(Object objKeys)
		{
			Result functionResult = null;

			IActivityAssetType iCurrentActivityAsset=(IActivityAssetType)NewComponent("Welririx.WorkManagement.ActivityAssetType");
			IAssetType iCurrentAssetType=(IAssetType)NewComponent("Welririx.AssetManagement.AssetType");
			// Fresh components are registered before the key is examined; reassigning the local
			// variables below does not change what CompList holds, so later methods see these
			// registered objects and rely on the state keys.
			CompList.Add(iCurrentActivityAsset,bo_ActivityAssetType);
			CompList.Add(iCurrentAssetType,bo_AssetType);

			if(objKeys is IActivityAssetType)
			{
				IActivityAssetType iActivityAssetType = (IActivityAssetType) objKeys;
				iCurrentActivityAsset = iActivityAssetType;
				iCurrentAssetType = iCurrentActivityAsset.AssetType;
				SaveStateValue("ActAssetKey",iActivityAssetType.ActivityAssetTypeKey);
				SaveStateValue("ActDefnKey",iActivityAssetType.Activity.ActivityDefinitionKey);
				functionResult = iCurrentActivityAsset.LoadByKey();
			}
			else if(objKeys is int)
			{
				iCurrentActivityAsset.ActivityAssetTypeKey = (int)objKeys;
				functionResult = iCurrentActivityAsset.LoadByKey();
				SaveStateValue("ActAssetKey",iCurrentActivityAsset.ActivityAssetTypeKey);
				SaveStateValue("ActDefnKey",iCurrentActivityAsset.Activity.ActivityDefinitionKey);
			}

			if(functionResult.IsSuccess)
			{
				//open the webpage
				functionResult = OpenWindow(PageUrl,1000,665);
			}
			
			return functionResult;
		}
		//-----------------------------------------------------------------------------------------------
		#endregion

		//-----------------------------------------------------------------------------
		// Cleans up any Applet state settings

		protected override void CleanUpStateSettings()
		{
			// Base state is cleared first, then each key this applet saves: the two record keys
			// and the last feature codes remembered by the popup handlers.
			base.CleanUpStateSettings();

			//wipe out the Asset Activity
			ClearStateValue("ActAssetKey");

			//wipe out the Activity
			ClearStateValue("ActDefnKey");

			//Wipe out the Marking
			ClearStateValue("LastMarkingType");

			//Wipe out the road element
			ClearStateValue("LastRoadElementType");

			//wipe out the lane
			ClearStateValue("LastLaneType");
		}
		//------------------------------------------------------------------------------

		#region InitialLoad Method
		//-----------------------------------------------------------------------------------------------
		protected override Result InitialLoad()
		{
			Result functionResult = Result.Success;

			if(functionResult.IsSuccess)
			{
				// One load serves two pages, told apart by the view page text; the summary page is
				// tested first and only gets the formatted summary text in its box.
				if(this.VContext.Page.ViewPage.ToString().IndexOf("PostIncludeAsset") >= 0)
				{
					//send info window
					string sTemp = "";
					functionResult = GetSummaryString(out sTemp);

					if(functionResult.IsSuccess)
					{
						SubProcessBox SummarySubProcessBox = (SubProcessBox)FindControl("SummarySubProcessBox");

						//Set property for info
						SummarySubProcessBox.Inner = sTemp;
					}
				}
				else if(this.VContext.Page.ViewPage.ToString().IndexOf("ActivityAsset") >= 0)
				{

					// For the entry page the asset-type dropdown is filled, then the stored record
					// is reloaded and the controls are preset from it.
					IAssetTypeCollection AssTypeCol = (IAssetTypeCollection)NewComponent("Welririx.AssetManagement.AssetTypeCollection");
					if(AssTypeCol != null)
					{
						ServerApplication.LogEntry("Add asset type",ResultSeverity.debug,0,"Collection object created");
					
						DropDownBox TypeDropBox = (DropDownBox)FindControl("ddbCompType");

						if(TypeDropBox != null)
						{

							//load
							functionResult = AssTypeCol.Load();

							if(functionResult.IsSuccess)
							{
								ServerApplication.LogEntry("Add asset type",ResultSeverity.debug,0,"Collection object load with success");
							}

							//create items for each of the possible types
							foreach(IAssetType AssTypeRow in AssTypeCol)
							{
								// Only asset types with a purchased license family become items;
								// each shows its description and carries the numeric type as its
								// value.
								if(AssTypeRow.HasPurchasedLicenseFamily())
								{
									DropDownItem ddItem = new DropDownItem(AssTypeRow.Description,AssTypeRow.AssetType.ToString(),"");
								
									TypeDropBox.AddItem(ddItem);
								}
							}

							// After sorting, the first item is selected and OnCompTypeChange sets
							// the control visibility for it, so a new entry starts from that item.
							TypeDropBox.Items.Sort();
							TypeDropBox.SelectedIndex = 0;

							functionResult = OnCompTypeChange(TypeDropBox.SelectedValue);
						}

						{
							// This block runs whether or not the dropdown was found, and reloads
							// the registered record from the two state keys rather than using the
							// object handed to InitView.
							IActivityAssetType ActAssetType=(IActivityAssetType)CompList.GetByID(bo_ActivityAssetType);
						
							if (ActAssetType != null)
							{
								ActAssetType.ActivityAssetTypeKey = (int)GetStateValue("ActAssetKey");
								ActAssetType.Activity.ActivityDefinitionKey = (int)GetStateValue("ActDefnKey");
								functionResult = ActAssetType.LoadByKey();
								if(functionResult.IsSuccess && !functionResult.IsNoDataFound)
								{

									// Only keys above 1000 preset the dropdown and visibility from
									// the record; lower keys keep the defaults set above.
									if(ActAssetType.ActivityAssetTypeKey > 1000)
									{
										SetControlValue("ddbCompType",ActAssetType.AssetType.AssetType.ToString());

										functionResult = OnCompTypeChange(ActAssetType.AssetType.AssetType.ToString());
										TypeDropBox.DefaultValue.Equals(ActAssetType.AssetType.Description);
										// For asset type 100 the feature type is posted and the
										// stored feature key is turned back into its code by
										// loading the element, lane or marking that matches the
										// attribute type. Example: attribute type 3 with
										// AssetFeature 7 loads lane key 7 and shows that lane's
										// code; attribute types other than 2, 3 and 4 leave the
										// code null.
										if(ActAssetType.AssetType.AssetType == 100)
										{
											string sCode=null;
											IElementType thisElement = (IElementType)NewComponent("Welririx.AssetManagement.Roadway.ElementType");
											ILaneType thisLane = (ILaneType)NewComponent("Welririx.AssetManagement.Roadway.LaneType");
											IMarkingType thisMark = (IMarkingType)NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
											
											//get control name and post
											SetControlValue("ddbFeatureType",ActAssetType.AttributeType.ToString());

											if(ActAssetType.AttributeType == 2)
											{
												thisElement.ElementKey = ActAssetType.AssetFeature;
												thisElement.LoadByKey();
												sCode = thisElement.Code;
											}
											if(ActAssetType.AttributeType == 3)
											{
												thisLane.LaneKey = ActAssetType.AssetFeature;
												thisLane.LoadByKey();
												sCode = thisLane.Code;
											}
											if(ActAssetType.AttributeType == 4)
											{
												thisMark.MarkingKey = ActAssetType.AssetFeature;
												thisMark.LoadByKey();
												sCode = thisMark.Code;
											}

											SetControlValue("ebAssetFeature",sCode);
										}
										else if(ActAssetType.AssetType.AssetType == 101)
										{
											// Asset type 101 posts the feature type, the feature
											// box and the unit type.
											string sCode=null;
											IElementDefinition thisElement = (IElementDefinition)NewComponent("Welririx.AssetManagement.Railway.ElementType");
											ILineType thisLine = (ILineType)NewComponent("Welririx.AssetManagement.Railway.LineType");
											
											//get control name and post
											SetControlValue("ddbFeatureType",ActAssetType.AttributeType.ToString());
											SetControlValue("ebAssetFeature",sCode);
											SetControlValue("ebUnitType",ActAssetType.UnitType);
										}
										else
										{
											// Every other asset type presets only its unit type.
											SetControlValue("ebUnitType",ActAssetType.UnitType); 
										}
									}
								}
								else
								{
									// With no record found the component is cleared and set to
									// asset type 16, and the dropdown and visibility follow that
									// value.
									ActAssetType.Clear();
									ActAssetType.AssetType.AssetType=16;
									SetControlValue("ddbCompType",ActAssetType.AssetType.AssetType.ToString());
									functionResult = OnCompTypeChange(ActAssetType.AssetType.AssetType.ToString());
								}
							}
						}
					}
					else
					{
						//log that the collection didn't get created.
						ServerApplication.LogEntry("Add asset type",ResultSeverity.debug,0,"Collection object not created");
					}
				}
			}

			return functionResult;
		}
		//-----------------------------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------------------------------

		public Result AddAssetToActivitySaveRule()
		{
			// Steps run in order: read the posted controls, validate the unit type, restore the
			// record and activity keys from state, resolve the feature code for type 100, check
			// for an existing row, then add or update. Each validation failure sets a message on
			// its control and returns before any transaction starts.
			Result functionResult = Result.Success;

			string sCode=null;
			string sUnitType=null;

			int iRowType = 0;
			bool bTemp = false;
			//get the objects from the collection
			IActivityAssetType iContextData=(IActivityAssetType)CompList.GetByID(bo_ActivityAssetType);	
			IAssetType iContextAssetType=(IAssetType)CompList.GetByID(bo_AssetType);

			//Temp Feature
			IActivityDefinition iTempAct = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
			// Placeholder values are set before the posted controls are read; any field not
			// overwritten by a posted control keeps them.
			iContextData.Activity.ActivityDefinitionKey = 1;
			
			//Temp
			iContextData.AssetFeature = 1;
			
			//Temp
			iContextData.AttributeType = 1;
			
			//Temp
			iContextData.UnitType = "";

			if (iContextData != null)
			{
				IDictionaryEnumerator iterator=this.VContext.ControlValues.GetEnumerator();

				if (iterator != null)
				{
					// Keys are matched by suffix, so a control's prefixed name still matches; the
					// loop has no break, so if several keys end the same way the last one read
					// wins. A posted ddbCompType of "100" sets both the asset type and iRowType to
					// 100 and loads the asset type, whose system flag and unit moniker are used
					// below.
					while (iterator.MoveNext())
					{
						if (iterator.Key.ToString().EndsWith("ddbCompType"))
						{
							iContextAssetType.AssetType = int.Parse(iterator.Value.ToString());
							iRowType = int.Parse(iterator.Value.ToString());
							iContextAssetType.LoadByKey();
							iContextData.AssetType.AssetType = iContextAssetType.AssetType;
						}
						if (iterator.Key.ToString().EndsWith("ebUnitType"))
						{
							iContextData.UnitType = iterator.Value.ToString();
							sUnitType = iterator.Value.ToString();
						}
						if (iterator.Key.ToString().EndsWith("ddbFeatureType"))
						{
							// An empty feature-type value keeps the placeholder attribute type.
							if((string)iterator.Value != "")
							{
								iContextData.AttributeType = int.Parse(iterator.Value.ToString());
							}
						}
						if (iterator.Key.ToString().EndsWith("ebAssetFeature"))
						{
							sCode = iterator.Value.ToString();
						}
					}
				}

				// Only asset type 100 keeps its posted feature type and code; every other type is
				// forced to attribute type 1 with an empty code, so the feature lookup below is
				// skipped.
				if(iContextAssetType.AssetType != 100)
				{
					iContextData.AttributeType = 1;
					sCode = "";
				}

				// A non-empty unit type must exist before saving. System asset types load a
				// component named by the asset type's unit moniker, looked up by code; agency
				// types load the pairing of this asset type with the unit code. A success that
				// finds no data marks ebUnitType invalid and ends the rule.
				if(sUnitType != "")
				{
					string unitMoniker = iContextAssetType.UnitTypeComponentMoniker;
					if (iContextAssetType.IsSystemType())
					{
						IComponent unitType = NewComponent(unitMoniker);
						if (unitType != null)
						{
							unitType.SetProperty("Code", sUnitType);
							functionResult += unitType.LoadByID();

							//if no data found, unit type does not exist, notify user
							if(functionResult.IsSuccess && functionResult.IsNoDataFound)
							{
								string sUnitTypeResult = "InvalidUnitType";
								SetValidationMessage("ebUnitType", sUnitTypeResult);
								
								return functionResult;
							}
						}
					}
					else
					{
						IAssetTypeUnitType newAgencyUnitType = NewComponent<IAssetTypeUnitType>();
						newAgencyUnitType.UnitType.Code = sUnitType;
						newAgencyUnitType.AssetType.AssetType = iContextAssetType.AssetType;
						functionResult += newAgencyUnitType.LoadByKey();

						//if no data found, unit type does not exist, notify user
						if(functionResult.IsSuccess && functionResult.IsNoDataFound)
						{
							string sUnitTypeResult = "InvalidUnitType";
							SetValidationMessage("ebUnitType", sUnitTypeResult);
								
							return functionResult;
						}
					}
				}

				// The record and activity keys come from state, not from the form; the activity
				// definition is loaded and attached to the record.
				iContextData.ActivityAssetTypeKey = (int)GetStateValue("ActAssetKey");
				iTempAct.ActivityDefinitionKey = (int)GetStateValue("ActDefnKey");
				iTempAct.LoadByKey();
				iContextData.Activity = iTempAct;

				if(iContextAssetType.AssetType == 100)
				{
					// sUnitType is blanked for type 100, so the explanation branch below rebuilds
					// the record with an empty unit type and picks the blank-unit-type message.
					sUnitType = "";
					IElementType thisElement = (IElementType)NewComponent("Welririx.AssetManagement.Roadway.ElementType");
					ILaneType thisLane = (ILaneType)NewComponent("Welririx.AssetManagement.Roadway.LaneType");
					IMarkingType thisMark = (IMarkingType)NewComponent("Welririx.AssetManagement.Roadway.MarkingType");

					// Attribute types 2, 3 and 4 look the entered code up as an element, lane or
					// marking and store the found key in AssetFeature; for example attribute type
					// 4 loads the marking by code and saves its MarkingKey.
					if(iContextData.AttributeType == 2)
					{
						thisElement.Code = sCode;
						// A feature code that is not found leaves AssetFeature at its placeholder
						// value. A failed load stops the save with a validation message below.
						functionResult = thisElement.Load();
						
						if(functionResult.IsSuccess)
						{
							iContextData.AssetFeature = thisElement.ElementKey;
						}
					}
					else if(iContextData.AttributeType == 3)
					{
						thisLane.Code = sCode;
						functionResult = thisLane.Load();

						if(functionResult.IsSuccess)
						{
							iContextData.AssetFeature = thisLane.LaneKey;
						}
					}
					else if(iContextData.AttributeType == 4)
					{
						thisMark.Code = sCode;
						functionResult = thisMark.Load();

						if(functionResult.IsSuccess)
						{
							iContextData.AssetFeature = thisMark.MarkingKey;
						}
					}

					// One check covers all three lookups; attribute types outside 2 to 4 skip it.
					if(iContextData.AttributeType >= 2 && iContextData.AttributeType <= 4 && (!functionResult.IsSuccess || functionResult.IsNoDataFound))
					{
						SetValidationMessage("ebAssetFeature", "InvalidAssetFeature");
						return functionResult;
					}
				}//end if ass type = roadway


				//Here we need to check if there is an existing Activity Asset Type that has this unit type.

				//If the row exists, but we're editing

				//we didn't find the asset but we're editing. We want to check for overwrite.
				if(iContextData.ActivityAssetTypeKey > 1000)
				{
					// For keys above 1000 the stored row is loaded to compare with the input. If
					// it has a unit type or its asset type differs from the input,
					// CheckForExistingItem gives the result; otherwise the result of loading key
					// -1 is used. Keys of 1000 or less always go through CheckForExistingItem.
					IActivityAssetType asset = (IActivityAssetType)NewComponent("Welririx.WorkManagement.ActivityAssetType");
					asset.ActivityAssetTypeKey = iContextData.ActivityAssetTypeKey;
					asset.Load();

					if(asset.UnitType.Length > 0 || asset.AssetType.AssetType != iContextData.AssetType.AssetType)
					{
						//check to see if the new asset exists.
						functionResult = iContextData.CheckForExistingItem(iContextAssetType.AssetType);
					}
					else
					{
						asset.ActivityAssetTypeKey = -1;
						functionResult = asset.LoadByKey();
					}
				}
				else
				{
					//we're adding a default element with no unit type.
					functionResult = iContextData.CheckForExistingItem(iContextAssetType.AssetType);
				}

				
			}

			// The add or update runs only when the preceding check reports success with no data
			// found; any other result falls to the explanation branch below.
			if(functionResult.IsSuccess && functionResult.IsNoDataFound)
			{
				// Keys above 1000 update and others add, each inside a transaction named for the
				// action, with Commit and Rollback using the same name. The view closes only after
				// a commit; a failure rolls back and shows a localized message formatted with the
				// asset type as {0}.
				if(iContextData.ActivityAssetTypeKey > 1000)
				{
						functionResult += iContextData.GetProvider().BeginTransaction("UpdateAsset");

						if(functionResult.IsSuccess)
						{
							functionResult += iContextData.Update();
						}

						if(functionResult.IsSuccess)
						{
							functionResult = iContextData.GetProvider().Commit("UpdateAsset");

							CloseView();
						}
						else
						{
							iContextData.GetProvider().Rollback("UpdateAsset");

							string sTemp = "Update Failed";
							functionResult = LoadLocalString(ref sTemp, "UpdateAssetFailed");
							sTemp = string.Format(sTemp, iContextData.AssetType);
							OpenMessageBox(sTemp);
						}
				}
				else
				{
					functionResult += iContextData.GetProvider().BeginTransaction("AddAsset");

					if(functionResult.IsSuccess)
					{
						functionResult += iContextData.Add();
					}

					if(functionResult.IsSuccess)
					{
						functionResult = iContextData.GetProvider().Commit("AddAsset");

						CloseView();
					}
					else
					{
						iContextData.GetProvider().Rollback("AddAsset");

						string sTemp = "Inclusion Failed";
						functionResult = LoadLocalString(ref sTemp, "InclusionOfAssetFailed");
						sTemp = string.Format(sTemp, iContextData.AssetType);
						OpenMessageBox(sTemp);
					}
				}
			}//this row existed
			else
			{
				//Get Activity Definition Row
				IActivityDefinition iActDefData = (IActivityDefinition) NewComponent("Welririx.WorkManagement.ActivityDefinition");
				// The activity definition and asset type are reloaded for the message text, and
				// the record is rebuilt from the posted asset type, the state activity key and the
				// unit type; iRowType stays 0 if no ddbCompType was posted.
				iActDefData.ActivityDefinitionKey = (int)GetStateValue("ActDefnKey");
				iActDefData.LoadByKey();
				iContextAssetType.Clear();
				iContextAssetType.AssetType = iRowType;
				functionResult = iContextAssetType.LoadByKey();	

				//Clear data
				iContextData.Clear();
				iContextData.AssetType.AssetType = iContextAssetType.AssetType;
				iContextData.Activity.ActivityDefinitionKey = (int)GetStateValue("ActDefnKey");
				iContextData.UnitType = sUnitType;

				//see if this row is a match already.
				functionResult = iContextData.Load();

				//our last check, see if this combination already exists.
				IActivityAssetTypeCollection iCol = (IActivityAssetTypeCollection) NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
						
				// Every row of this activity is scanned; each row with the same asset type and
				// unit type shows the already-included message, with {0} the activity code, {1}
				// the asset type description and {2} the unit type, and sets bTemp so the generic
				// messages below are skipped.
				if(iCol != null)
				{
					iCol.Activity = (int)GetStateValue("ActDefnKey");
					iCol.Load();

					foreach(IActivityAssetType iRow in iCol)
					{
						if(iRow.AssetType.AssetType == iContextData.AssetType.AssetType && iRow.UnitType == iContextData.UnitType)
						{
							string sTemp = "Asset Already Included";
							functionResult = LoadLocalString(ref sTemp, "AssetAlreadyIncluded");
							// If the localized text is missing, a not-found notice naming the
							// default text is shown in place of the formatted message.
							if(!functionResult.IsSuccess || functionResult.IsNoDataFound)
							{
								string sTemp1 = "International String Not Found (4)";
								functionResult = LoadLocalString(ref sTemp1, "StringNotFound", sTemp);
								OpenMessageBox(sTemp1);
							}
							else
							{
								sTemp = string.Format(sTemp, iActDefData.ActivityCode, iContextAssetType.Description, iContextData.UnitType);
								OpenMessageBox(sTemp);
							}
							bTemp = true;
							
						}
					
					}
				}

				//if the result wasn't found, then show user that we can't
				//add a record that already exists.
				if(!bTemp)
				{
					// With no matching row found, the message depends on whether a unit type was
					// given, and each is formatted with the asset type description as {0}; here
					// the formatted text is shown even after a not-found notice.
					if(sUnitType.Length > 0)
					{
						string sTemp = "Already Contains Record";
						functionResult = LoadLocalString(ref sTemp, "AlreadyContainsRecord");
						if(!functionResult.IsSuccess || functionResult.IsNoDataFound)
						{
							string sTemp1 = "International String Not Found (5)";
							functionResult = LoadLocalString(ref sTemp1, "StringNotFound", sTemp);
							OpenMessageBox(sTemp1);
						}
				
						sTemp = string.Format(sTemp, iContextAssetType.Description);
						OpenMessageBox(sTemp);
					}
					else
					{
						string sTemp = "Already Contains Blank Unit Type";
						functionResult = LoadLocalString(ref sTemp, "AlreadyContainsBlankUnitType");
						if(!functionResult.IsSuccess || functionResult.IsNoDataFound)
						{
							string sTemp1 = "International String Not Found (6)";
							functionResult = LoadLocalString(ref sTemp1, "StringNotFound", sTemp);
							OpenMessageBox(sTemp1);
						}
				
						sTemp = string.Format(sTemp, iContextAssetType.Description);
						OpenMessageBox(sTemp);
					}
				}

			}

			return functionResult;
		
		}
		//--------------------------------------------------------------------------------------------------
		//
		// Method to get info from the activity asset and the asset post it
		// summary page

			
		private Result GetSummaryString(out string sTemp)
		{

			// Formats the localized template with {0} the asset type's string form, {1} the
			// feature key and {2} the attribute type. sTemp stays empty if no record is registered
			// or the last string load failed, and the result returned is that of the string loads.
			Result functionResult = Result.Success;

			sTemp = "";

			string sComponent = "Post Include Information";

			functionResult = LoadLocalString(ref sComponent,"PostIncludeAssetTypeInfo");

			if(!functionResult.IsSuccess || functionResult.IsNoDataFound)
			{
				string sTemp1 = "International String Not Found (7)";
				functionResult = LoadLocalString(ref sTemp1, "StringNotFound", sComponent);
				OpenMessageBox(sTemp1);
			}

			
			string sAssetControlValue = "";
			string sAssetFeatureValue = "";
			string sAttributeValue = "";

			IActivityAssetType iContextData=(IActivityAssetType)CompList.GetByID(bo_ActivityAssetType);	
				
			if (iContextData != null)
			{
				sAssetControlValue = iContextData.AssetType.ToString();

				int iTemp = iContextData.AssetFeature;

				sAssetFeatureValue = iTemp.ToString();

				sAttributeValue = iContextData.AttributeType.ToString();

				if( functionResult.IsSuccess || functionResult.IsSuccess)
				{
					sTemp = string.Format(sComponent, sAssetControlValue, sAssetFeatureValue, sAttributeValue);
				}
			}

			return functionResult;
		}
		
		public Result RestartProcess()
		{
			// Resets the default values and returns to the main page; only the SetViewPage result
			// is returned.
			Result functionResult = Result.Success;

			functionResult = SetDefaultValues();

			functionResult = SetViewPage(PagePath + m_csDefaultPage);

			return functionResult;
		}

		//---------------------------------------------------------------------------
		public Result OnFeatureTypeChange()
		{
			// Refills the feature box from the code remembered in state for the chosen feature
			// type, so returning to a type restores its earlier pick, and a missing value gives an
			// empty box. The first posted key ending in ddbFeatureType is used; values outside 2
			// to 6 change nothing and return Success.
			Result functionResult = Result.Success;
			string sControlName = "";
			string sControlValue = "";
			object[] args = new object[] {true};

			IDictionaryEnumerator iterator = this.VContext.ControlValues.GetEnumerator();

			if (iterator != null)
			{
				while (iterator.MoveNext())
				{
					if (iterator.Key.ToString().EndsWith("ddbFeatureType"))
					{
						sControlValue = iterator.Value.ToString();
						break;
					}
				}
			}

			switch (sControlValue)
			{
				case "2":
					sControlName = GetControlName("ebAssetFeature");
					
					string sElementCode = (string)GetStateValue("LastRoadElementType");

					if(sElementCode == null)
					{
						sElementCode = "";
					}
					
					functionResult = SetControlValue(sControlName,sElementCode);

					break;
				case "3":
					sControlName = GetControlName("ebAssetFeature");

					string sLaneCode = (string)GetStateValue("LastLaneType");

					if(sLaneCode == null)
					{
						sLaneCode = "";
					}

					functionResult = SetControlValue(sControlName,sLaneCode);
					break;
				case "4":
					sControlName = GetControlName("ebAssetFeature");
					
					string sMarkingCode = (string)GetStateValue("LastMarkingType");

					if(sMarkingCode == null)
					{
						sMarkingCode = "";
					}

					functionResult = SetControlValue(sControlName,sMarkingCode);
					break;
				case "5":
					sControlName = GetControlName("ebAssetFeature");
					
					string sRailElementCode = (string)GetStateValue("LastRailElementType");

					if(sRailElementCode == null)
					{
						sRailElementCode = "";
					}

					functionResult = SetControlValue(sControlName,sRailElementCode);
					break;
				case "6":
					sControlName = GetControlName("ebAssetFeature");

					string sLineCode = (string)GetStateValue("LastLineType");

					if(sLineCode == null)
					{
						sLineCode = "";
					}

					functionResult = SetControlValue(sControlName,sLineCode);
					break;
			}

			return functionResult;
			
		}

		//---------------------------------------------------------------------------
		public Result OnCompTypeChange(string sCompType)
		{
			// Queues page commands that set the visibility of the three dependent controls:
			// "Blank" hides all three, "100" shows the feature type and feature box but not the
			// unit type, and any other value shows only the unit type. Example: "16" takes the
			// default branch and shows ebUnitType alone.
			Result functionResult = Result.Success;

			switch(sCompType)
			{
					//default value
				case "Blank":
					//if this isn't a roadway type it gets unit type
					Page.AddCommand(new CmdSetControlAttribute("ebUnitType", "Visible",(object)"false"));
					Page.AddCommand(new CmdSetControlAttribute("ddbFeatureType", "Visible", (object)"false"));
					Page.AddCommand(new CmdSetControlAttribute("ebAssetFeature", "Visible", (object)"false"));
					break;
					//roadway
				case "100":
					Page.AddCommand(new CmdSetControlAttribute("ebUnitType", "Visible",(object)"false"));
					Page.AddCommand(new CmdSetControlAttribute("ddbFeatureType", "Visible", (object)"true"));
					Page.AddCommand(new CmdSetControlAttribute("ebAssetFeature", "Visible", (object)"true"));
					break;
					//default
				default:
					Page.AddCommand(new CmdSetControlAttribute("ebUnitType", "Visible",(object)"true"));
					Page.AddCommand(new CmdSetControlAttribute("ddbFeatureType", "Visible", (object)"false"));
					Page.AddCommand(new CmdSetControlAttribute("ebAssetFeature", "Visible", (object)"false"));
					break;
			}

			return functionResult;
		}

		//---------------------------------------------------------------------------
		public Result OnCompTypeChange()
		{
			// Reads the first posted ddbCompType value and applies the same visibility rules; if
			// none is posted, the empty string takes the default branch.
			Result functionResult = Result.Success;
			string sCompType = "";

			IDictionaryEnumerator iterator = this.VContext.ControlValues.GetEnumerator();

			if (iterator != null)
			{
				while (iterator.MoveNext())
				{
					if (iterator.Key.ToString().EndsWith("ddbCompType"))
					{
						sCompType = iterator.Value.ToString();
						break;
					}
				}
			}
			functionResult = OnCompTypeChange(sCompType);
			return functionResult;
		}

		//---------------------------------------------------------------------------
		public Result OnFeatureTypePopeupSelect()
		{
			// Opens the popup for the posted feature type, 2 element, 3 lane, 4 marking, passing a
			// single true argument and naming the handler that receives the selection; 5, 6 and
			// any other value open nothing and return Success.
			Result functionResult = Result.Success;
			string sControlValue = "";
			object[] args = new object[] {true};

			IDictionaryEnumerator iterator = this.VContext.ControlValues.GetEnumerator();
			
			if (iterator != null)
			{
				while (iterator.MoveNext())
				{
					if (iterator.Key.ToString().EndsWith("ddbFeatureType"))
					{
						sControlValue = iterator.Value.ToString();
						break;
					}
				}
			}
			switch (sControlValue)
			{
				//element
				case "2":
					functionResult = CallChildApplet("Welririx.AssetManagement.Roadway.ElementTypePopupApplet", new EventDelegate(ElementTypePopupClosed), args);
					break;
				case "3":
					functionResult = CallChildApplet("Welririx.AssetManagement.Roadway.LaneTypePopupApplet", new EventDelegate(LaneTypePopupClosed), args);
					break;
				case "4":
					functionResult = CallChildApplet("Welririx.AssetManagement.Roadway.MarkingTypePopupApplet", new EventDelegate(MarkingTypePopupClosed), args);
					break;
				case "5":
				case "6":
					break;
			}

			return functionResult;
		}

		//-------------------------------------------------------------------------
		public Result MarkingTypePopupClosed(params object[] val)
		{
			// The first callback value is taken as the chosen marking key, or key 1 if none is
			// given; the marking is loaded, its code is put in ebAssetFeature and remembered as
			// LastMarkingType for OnFeatureTypeChange. The result returned is that of setting the
			// control, not of the load.
			Result functionResult = Result.Success;
			IMarkingType iContextMarking = (IMarkingType)NewComponent("Welririx.AssetManagement.Roadway.MarkingType");

			if (val.Length > 0)
			{
				iContextMarking.MarkingKey = (int)val[0];
			}
			else
			{
				iContextMarking.MarkingKey = 1;
			}

			functionResult = iContextMarking.LoadByKey();
			string controlName = "";
			controlName = GetControlName("ebAssetFeature");
			functionResult = SetControlValue(controlName, iContextMarking.Code);

			this.SaveStateValue("LastMarkingType",iContextMarking.Code);

			return functionResult;
		}

		//-------------------------------------------------------------------------
		public Result ElementTypePopupClosed(params object[] val)
		{
			// Same steps as MarkingTypePopupClosed for road elements, remembering the code as
			// LastRoadElementType.
			Result functionResult = Result.Success;
			IElementType iContextElement = (IElementType)NewComponent("Welririx.AssetManagement.Roadway.ElementType");

			if (val.Length > 0)
			{
				iContextElement.ElementKey = (int)val[0];
			}
			else
			{
				iContextElement.ElementKey = 1;
			}

			functionResult = iContextElement.LoadByKey();
			string controlName = "";
			controlName = GetControlName("ebAssetFeature");
			functionResult = SetControlValue(controlName, iContextElement.Code);

			this.SaveStateValue("LastRoadElementType",iContextElement.Code);

			return functionResult;
		}

		//-------------------------------------------------------------------------
		public  Result LaneTypePopupClosed(params object[] val)
		{
			// Same steps as MarkingTypePopupClosed for lanes, remembering the code as
			// LastLaneType.
			Result functionResult = Result.Success;
			ILaneType iContextLane = (ILaneType)NewComponent("Welririx.AssetManagement.Roadway.LaneType");

			if (val.Length > 0)
			{
				iContextLane.LaneKey = (int)val[0];
			}
			else
			{
				iContextLane.LaneKey = 1;
			}

			functionResult = iContextLane.LoadByKey();
			string controlName = "";
			controlName = GetControlName("ebAssetFeature");
			functionResult = SetControlValue(controlName, iContextLane.Code);

			this.SaveStateValue("LastLaneType",iContextLane.Code);

			return functionResult;
		}

		//-----------------------------------------------------------------------------------
		public Result OnUnitTypePopup()
		{
			// An empty asset-type value opens nothing. System types open a search popup whose
			// field name is the last segment of the asset moniker followed by .UnitType.Code, so a
			// moniker A.B.C gives C.UnitType.Code; agency types open the agency unit-type popup.
			Result functionResult = Result.Success;
			
			string sAssetType = this.GetControlValue("ddbCompType").ToString();
			
			if(sAssetType != "")
			{
				int iAssetType = (int)Welririx.Core.Converter.CastToInt(sAssetType);

				IAssetType assetType = NewComponent<IAssetType>();
				assetType.AssetType = iAssetType;
				
				if (assetType.IsSystemType())
				{
					string assetMoniker = BaseClassUtil.GetAssetMonikerFromTypeCode(Converter.CastToInt(sAssetType));
					string unitMoniker = assetMoniker.Substring(assetMoniker.LastIndexOf(".") + 1) + ".UnitType.Code";

					functionResult += base.SystemPopupSearch(assetMoniker, unitMoniker);
				}
				else // agency asset
				{
					functionResult += OpenAgencyAssetUnitTypePopup(iAssetType);
				}
			}

			return functionResult;
		}

		//-----------------------------------------------------------------------------------------------------
		public Result OpenAgencyAssetUnitTypePopup(int assetType)
		{
			// Passes the asset type and the current value of the control that raised the event;
			// the chosen value comes back through OnAgencyAssetUnitTypePopupClosed.
			Result functionResult = Result.Success;
			string unitType = (string)GetControlValue(VContext.SourceID);

			functionResult = base.CallChildApplet("Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet", 
				new EventDelegate(OnAgencyAssetUnitTypePopupClosed), assetType, unitType);

			return functionResult;
		}

		//-----------------------------------------------------------------------------------------------------
		public Result OnAgencyAssetUnitTypePopupClosed(params object[] val)
		{
			// Writes the first returned value into the control whose name contains ebUnitType; a
			// null or empty reply leaves it unchanged.
			Result functionResult = Result.Success;
			
			if(val != null && val.Length > 0)
			{
				functionResult += this.SetControlValueContaining("ebUnitType", val[0].ToString());
			}
			return functionResult;
		}
		
	}
}

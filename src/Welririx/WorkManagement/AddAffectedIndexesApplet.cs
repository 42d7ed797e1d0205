/*
 * Drives a popup that links an activity to an asset type, an inspection index and a condition
 * formula, either creating a new link or editing an existing one. InitView stores the activity
 * code in state before the modal window opens; for an existing link it also stores the link's key
 * and component. InitialLoad then fills the asset type list and, for an existing link, the current
 * values. The index popup, the formula popup and the typed-name lookup write the chosen values
 * into the edit boxes and keep the formula key in state under FORMULARKEY. OnSave checks those
 * values against the data and adds or updates the link inside a transaction.
 */
using System;
using System.Collections;

using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup applet for linking an affected inspection index and formula to an activity.
	/// </summary>
	public class AddAffectedIndexesApplet : WorkManagementBaseApplet
	{
		private const string m_csDefaultPage = "/AddAffectedIndexesPopup.aspx";

		protected override string PageUrl
		{
			get { return PagePath + m_csDefaultPage;}
		}

		/// <summary>
		/// Opens the popup for a new link. Only ACTIVITYCODE is saved, so OnSave later finds no
		/// AFFECTEDINDEXESKEY and takes the add path.
		/// </summary>
		public Result InitView(string sActivityCode)
		{
			this.SaveStateValue("ACTIVITYCODE", sActivityCode);

			string sViewTitle = "AddAffectedIndexes";
			LoadLocalString(ref sViewTitle, "AddAffectedIndexes");

			return OpenModalWindow(PageUrl,560,500, sViewTitle);
		}

		public override Result InitView(object key)
		{
			Result result = Result.Success;

			// Any other key type opens the window with no link loaded, which again leads OnSave to
			// add rather than update.
			if (key is IAffectedIndexes)
			{
				// Populate configuration values
				IAffectedIndexes affect = (IAffectedIndexes)key;

				this.SaveStateValue("ACTIVITYCODE", affect.Activity.ActivityCode);
				this.SaveStateValue("AFFECTEDINDEXESKEY", affect.AffectedIndexesKey);
				// An earlier entry under bo_AffectedIndexes is removed first, so InitialLoad picks
				// up this link and not an older one.
				if( CompList.GetByID(bo_AffectedIndexes) != null )
				{
					CompList.RemoveByID(bo_AffectedIndexes);
				}
				CompList.Add(affect, bo_AffectedIndexes);
			}

			string sViewTitle = "AddAffectedIndexes";
			result += LoadLocalString(ref sViewTitle, "AddAffectedIndexes");

			// The returned result is the one from OpenModalWindow; the title lookup only affects
			// the text.
			result = OpenModalWindow(PageUrl, 400, 286, sViewTitle);

			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("COMPTYPE");
			ClearStateValue("FORMULARKEY");

			ClearStateValue("ACTIVITYCODE");
			ClearStateValue("AFFECTEDINDEXESKEY");
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			IAssetTypeCollection assetTypes = (IAssetTypeCollection)NewComponent("Welririx.AssetManagement.AssetTypeCollection");
		
			// When the drop-down is not found, nothing is loaded and the method returns Success.
			DropDownBox typeBox = (DropDownBox) FindControl("ddbCompType");

			if (typeBox != null)
			{
				result = assetTypes.Load();
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					foreach (IAssetType assetType in assetTypes)
					{
						// Only asset types with a purchased license family become choices.
						if (assetType.HasPurchasedLicenseFamily())
						{
							DropDownItem newItem = new DropDownItem(assetType.Description, assetType.AssetType.ToString(), "");
							typeBox.AddItem(newItem);
						}
					}
				
					typeBox.Items.Sort();
				
					// The first sorted entry is the default. COMPTYPE is stored as the drop-down's
					// string value, which the later Int32.Parse calls rely on.
					typeBox.SelectedIndex = 0;

					this.SaveStateValue("COMPTYPE", typeBox.SelectedValue);
				}

				// Present only when InitView was called with an IAffectedIndexes, which also saved
				// AFFECTEDINDEXESKEY for the cast below.
				IAffectedIndexes affect = (IAffectedIndexes)CompList.GetByID(bo_AffectedIndexes);

				if (affect != null)
				{
					affect.AffectedIndexesKey = (Int32)GetStateValue("AFFECTEDINDEXESKEY");
					result += affect.LoadByKey();

					if( result.IsSuccess && !result.IsNoDataFound)
					{
						SetControlValue("ddbCompType", affect.AssetType.AssetType.ToString());
						// COMPTYPE is overwritten with the link's asset type only when the
						// drop-down's default value equals that type's description. Otherwise it
						// keeps the first entry chosen above.
						if((typeBox.DefaultValue.Equals(affect.AssetType.Description)))
						this.SaveStateValue("COMPTYPE", affect.AssetType.AssetType.ToString());

						SetControlValue("ebIndex", affect.Index.InspectionIndex);
						SetControlValue("ebFormular", affect.HandlerKey.HandlerDisplayName);
						// Storing the handler key lets OnSave accept the shown formula without the
						// user reopening the formula popup.
						this.SaveStateValue("FORMULARKEY", affect.HandlerKey.HandlerKey);
					}
				}
			
			}	

			return result;
		}

		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			return result;
		}

		public Result OnCompTypeChange()
		{
			Result result				  = Result.Success;

			IDictionaryEnumerator controls = this.ControlValues.GetEnumerator();
			string value				  = string.Empty;

			if (controls != null)
			{
				while (controls.MoveNext())
				{
					// The match uses EndsWith, so a stored control key that carries a prefix
					// before the control ID still matches. If no key matches, an empty string is
					// saved.
					if (controls.Key.ToString().EndsWith("ddbCompType"))
					{
						value				 = controls.Value.ToString();
						break;
					}
				}
			}
			
			this.SaveStateValue("COMPTYPE", value);

			// The index and formula belong to the previous asset type, so both boxes and the
			// formula key are cleared.
			ResetFields();

			return result;
		}

		private void ResetFields()
		{
			this.ClearStateValue("FORMULARKEY");
			// reset Index
			this.SetControlValue("ebIndex", string.Empty);
			//reset formular
			this.SetControlValue("ebFormular", string.Empty);
		}

		public Result OnIndexPopup()
		{
			Result result	= Result.Success;

			//Get Comp Type
			object value = GetStateValue("COMPTYPE");

			if (value != null)
			{
				
				// For example, a stored COMPTYPE of "3" sends asset type 3 and false to the index
				// info applet.
				int intCompType=Int32.Parse((string)value);

				result += CallChildApplet("Welririx.AssetManagement.AssetConditionIndexInfoApplet", 
					new EventDelegate(OnIndexPopupClosed), new object[] {intCompType, false});
			}
			return result;
		}

		public Result OnIndexPopupClosed(params object[] vals)
		{
		
			Result result = Result.Success;
			if ((vals != null) && (vals.Length > 0) && (vals[0] is GridState))
			{
				GridState state = (GridState)vals[0];

				object value = GetStateValue("COMPTYPE");
				int intCompType=Int32.Parse((string)value);
		
				if (state.SelectedRows.Count > 0)
				{
					string sIndex;
					// Each selected row overwrites ebIndex, so with several rows selected the last
					// row's second cell is what remains.
					foreach (GridState.GridRow row in state.SelectedRows)
					{
						sIndex = (string)row.Cells[1].Value;
						SetControlValue("ebIndex", sIndex);
					}
				}
				else
				{
					OpenMessageBox("Select a record.",
						CmdShowMessageBox.MessageBoxType.MessageBoxInformation);
				}


			}


			return result;
		}

		public Result OnFormularPopup()
		{
			Result result = Result.Success;

			// The eight values line up with the eight-parameter InitView of
			// ConditionFormulaPopupApplet: use the given title, the AssetInspectionIndex owner,
			// the WorkOrderIndexCalc event, no preselected key (-1), and add, update and delete
			// access of 0.
			result += CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", 
				new EventDelegate(this.OnFormularPopupClosed), new object[8] 
					{											
						true,
						"Welririx.AssetManagement.AssetInspectionIndex",
						"WorkOrderIndexCalc",
						-1,
						"Formula Popup",
						0,
						0, 
						0
					});
			
			return result;
		}

		public Result OnIndexFormulaChanged()
		{
			Result result		= Result.Success;

			IEventHandler handler = this.NewComponent<IEventHandler>();
			
			if (handler != null)
			{
				handler.HandlerDisplayName = GetControlValueContaining<string>("ebFormular");
				// Resolves a typed name against the same owner and event that the formula popup
				// lists. When no handler matches, FORMULARKEY keeps its previous value and
				// OnSave's name check rejects the mismatch.
				result = handler.LoadByDisplayName("Welririx.AssetManagement.AssetInspectionIndex", "WorkOrderIndexCalc");
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					this.SaveStateValue("FORMULARKEY", handler.HandlerKey);
					// Writes the loaded display name back to the control that raised the event.
					this.SetControlValue(this.VContext.SourceID,handler.HandlerDisplayName);
				}
			}

			return result;
		}

		public Result OnFormularPopupClosed(params object[] vals)
		{
			Result result = Result.Success;

			if ((vals != null) && (vals.Length > 0) && (vals[0] is GridState))
			{
				GridState state = vals[0] as GridState;
			
				if (state != null)
				{
					if(state.SelectedRows.Count > 0 && state.SelectedKey != null)
					{
						// SelectedKey comes from the popup grid's intName key column, which holds
						// the handler key; dispName holds the name shown in the box.
						Int32 intKey = Converter.CastToInt(state.SelectedKey.ToString());
						this.SaveStateValue("FORMULARKEY",intKey);
						SetControlValue("ebFormular",state.SelectedRows[0].Cells["dispName"].Value.ToString());
					}
				}
			}

			return result;
		}

		public Result OnSave()
		{
			Result result				  = Result.Success;

			bool allowCreation			  = true;
			IActivityDefinition activity  = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");

			IAssetType compType				= (IAssetType)NewComponent("Welririx.AssetManagement.AssetType");

			IAssetInspectionIndex index		= (IAssetInspectionIndex)NewComponent("Welririx.AssetManagement.AssetInspectionIndex");
			IEventHandler formular			= (IEventHandler)NewComponent("Welririx.Core.EventHandler");

			IAffectedIndexes affectInd		= (IAffectedIndexes)NewComponent("Welririx.WorkManagement.AffectedIndexes");

			//Index
			string sIndex = (string)GetControlValue("ebIndex");

			// Every failure is recorded as a message on its control before deciding, so the user
			// sees index and formula errors together.
			if (sIndex != "")
			{
				index.InspectionIndex		= sIndex;				
				// The index is looked up within the chosen asset type. An index code that exists
				// only under another type gives no data and is rejected.
				index.AssetType.AssetType	= Int32.Parse((string)GetStateValue("COMPTYPE"));
				result						= index.Load();
				
				if (result.IsNoDataFound)
				{
					allowCreation=false;
					Page.AddCommand(new CmdSetValidationMsg("ebIndex","Invalid inspection index"));
				}
			}
			else
			{
				allowCreation				= false;
				Page.AddCommand(new CmdSetValidationMsg("ebIndex","Inspection index required"));
			}


			//Formular
			string sFormula = (string)GetControlValue("ebFormular");

			object oFormulaKey				= GetStateValue("FORMULARKEY");
			if (sFormula != "")
			{
				// A typed formula name is rejected when neither the popup nor the name lookup has
				// stored a key for it.
				if ((oFormulaKey) != null)
				{
					formular.HandlerKey		= (int)oFormulaKey;
					result					+= formular.LoadByKey();
					// The name is compared only when the load succeeds and finds data.
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						// A stored key whose display name differs from the box text means the box
						// was edited after the key was stored. For example, if key 7 loads with a
						// name other than the text in ebFormular, the formula is rejected.
						if (sFormula!=formular.HandlerDisplayName)
						{
							allowCreation	= false;
							Page.AddCommand(new CmdSetValidationMsg("ebFormular","Invalid formula name"));
						}
					}
				}
				else
				{
					allowCreation			= false;
					Page.AddCommand(new CmdSetValidationMsg("ebFormular","Select from the popup."));
				}
			}
			else
			{
				allowCreation				= false;
				Page.AddCommand(new CmdSetValidationMsg("ebFormular","Formula required"));
			}

			if (allowCreation)
			{
				//new parent Object
				string aCode				= (string)GetStateValue("ACTIVITYCODE");
				activity.ActivityCode		= aCode;
				// The activity's numeric key is resolved from the code saved by InitView.
				activity.LoadByID();
				int aKey					= activity.ActivityDefinitionKey;

				//get Index and Formular value
				int indexKey				= index.InspectionIndexKey;
				object oFormularKey			= GetStateValue("FORMULARKEY");
				int formularKey				= Welririx.Core.Business.NullDefault.IntDefault;
				if (oFormularKey != null)
				{
					formularKey				= (int)oFormularKey;
				}
				int compTypeKey				= Int32.Parse((string)GetStateValue("COMPTYPE"));

				bool bNew					= true;
				// AFFECTEDINDEXESKEY is saved only by InitView(object), so its presence selects
				// update over add.
				if (GetStateValue("AFFECTEDINDEXESKEY") != null)
					bNew					= false;
				

				if (bNew)
				{
					affectInd.Activity.ActivityDefinitionKey			= aKey;
					affectInd.AssetType.AssetType						= compTypeKey;
					affectInd.Index.InspectionIndexKey					= indexKey;
					affectInd.HandlerKey.HandlerKey						= formularKey;

					// Add and update each run inside a named transaction that is committed on
					// success and rolled back otherwise.
					affectInd.BeginTransaction("Add");
					result += affectInd.Add();
					if (result.IsSuccess)
					{
						affectInd.CommitTransaction("Add");
					}
					else
					{
						affectInd.RollBackTransaction("Add");
					}
				}
				else
				{
					// The record is reloaded before the changed fields are set; the activity key
					// is left as loaded.
					affectInd.AffectedIndexesKey	= (Int32)GetStateValue("AFFECTEDINDEXESKEY");
					result							= affectInd.LoadByKey();
					if(result.IsSuccess && !result.IsNoDataFound)
					{
						affectInd.AssetType.AssetType						= compTypeKey;
						affectInd.Index.InspectionIndexKey					= indexKey;
						affectInd.HandlerKey.HandlerKey						= formularKey;

						affectInd.BeginTransaction("Update");
						result = affectInd.Update();
						if (result.IsSuccess)
						{
							affectInd.CommitTransaction("Update");
						}
						else
						{
							affectInd.RollBackTransaction("Update");
						}
					}
				}

				// The view closes once validation has passed; the outcome of the add or update is
				// carried in the returned result.
				CloseModalView(false);
			}

			return result;
		}

		public Result OnClose()
		{
			return CloseModalView(false);
		}
	}
}

using System;
using System.IO;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;
using Welririx.UI.Web.Events;
using Welririx.Core.Configuration;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// This page is used to create new or update existing SpotInspectionType objects.
	/// </summary>
    [Serializable]
	public class SpotInspectionTypeSetupEditApplet : ChildVisualApplet
	{
		#region Const Declerations
        
        /// <summary>
        /// Key of the localized string used as the modal window title, not the title text itself.
        /// </summary>
        private const string m_WindowTitle  = "WindowTitle"; //title for the Spot Inspections pop-up window
		private const string m_Page			= "SpotInspections/SpotInspectionTypeSetupEdit.aspx";
		private const string m_Source		= "_SOURCE";

		//SpotInspections edit page constants
		private const string isNew			 = "isNew";
		private const string formatType		 = "FormatType";
		
        //    Controls
		private const string bo_SpotInspection = "SpotInspection";
        /// <summary>
        /// Not referenced in this class; the edited component arrives through InitView instead.
        /// </summary>
        private const string SpotInspectionMoniker = "Welririx.WorkManagement.SpotInspectionType";

        //Constants for EditBoxes
		private const string ebMoniker  = "ebMoniker";
		private const string ebLength	= "ebLength";
		private const string ebUOM		= "ebUOM";
		private const string ebDecimal	= "ebDecimals";
        private const string ebCode     = "ebCode";

		//Error message constants
		private const string errInvalidMoniker			= "InvalidMoniker";
		private const string errInvalidCharacterLen		= "InvalidCharacterLength";
		private const string errInvalidIntegerLen		= "InvalidIntegerLength";
		private const string errInvalidDecimalLen		= "InvalidDecimalLength";
		private const string errInvalidDecimals			= "InvalidDecimals";

		// Attributes
		private const string attributeVisible			= "Visible";
		private const string attributeValue				= "Value";
        private const string ddlFormatType              = "ddlFormatType";
		/// <summary>
		/// Upper bounds on Length for each format: integer 9 digits, character 35 characters,
		/// decimal 15 total. ValidateCharacter writes 1 and 35 directly instead of MinLen and
		/// CharLen, so changing the constants alone does not move that range.
		/// </summary>
		private const int	 IntLen						= 9;
		private const int	 CharLen					= 35;
		private const int	 DecLen						= 15;
		private const int	 Decimals					= 14;
		private const int	 MinLen						= 1;
		
		// Private Variables
		private bool selectRule;
				
		#endregion

		#region Constructors

		/// <summary>
		/// The constructor.
		/// </summary>
		public SpotInspectionTypeSetupEditApplet() : base()
		{

		}
		#endregion

		#region Page and Applet Methods

		protected override string PageUrl {
			get {
				return Path.Combine( PagePath, m_Page );
			}
		}

		/* Sets the _source variable as a value concating the instance id and _source. 
		 * Reads _SOURCE from the master page, this begin the variable "SessionPopupSource"*/
		protected string SessionPopupSource 
		{
			// Key is the instance id followed by "_SOURCE", so each applet instance gets its own
			// session slot.
			get { return ((Context)VContext).InstanceId + m_Source; }
		}

		/* Cleans up the is new and formatType */
		override protected void CleanUpStateSettings() {
		    // Clears the isNew and formatType state along with the base state, so a later open of
		    // the popup does not pick up the previous type's mode or format.
		    base.CleanUpStateSettings ();

		    this.ClearStateValue(isNew);
            this.ClearStateValue(formatType);
		}
		#endregion
		
		#region Initialization
        /// <summary>
        /// This sets the controls on the SpotInspectionTypeSetupEdit.aspx page.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            //Default success.
            Result eRes = Result.Success;

            // Set by InitView: false when the passed type already has a code (edit), true
            // otherwise (add).
            bool isNew = GetStateValue<bool>(SpotInspectionTypeSetupEditApplet.isNew);

            // When editing, the code field is disabled because the code is the key used by
            // LoadByKey and must not change.
            if (!isNew)
            {
                //Code edit box is diabled for view.
                EditBox ebCode = FindControl<EditBox>(SpotInspectionTypeSetupEditApplet.ebCode);
                if (ebCode != null)
                {
                    // Disables the Spot Type Code in the edit box in consideration to visually see that you cannot edit a spot inspection code when it is created.
                    ebCode.Enabled = false;
                }

            }

            //Disable and enable controls based on format type
            eRes = EnableDisableControls(GetStateValue(SpotInspectionTypeSetupEditApplet.formatType).ToString());
           
            eRes += base.InitialLoad();

            return eRes;
        }

        /// <summary>
        /// This method is overloaded for the new editing applet. It takes in the target spot type as a parameter, and opens the page.
        /// </summary>
        /// <param name="spotType"></param>
        /// <returns></returns>
        public Result InitView(ISpotInspectionType spotType)
        {
            Result eRes = Result.Success;

            //Sets component spotType with the Spot type we want.
            if (spotType != null)
            {
                // Registers the type under bo_SpotInspection; AddSpotInspectionDetail later reads
                // it back with that key.
                CompList.Add(spotType, bo_SpotInspection);

                // A blank or whitespace code marks a new type. New types start with format value 1
                // so the first load has a format to show.
                if (!string.IsNullOrWhiteSpace(spotType.Code))
                {
                    SaveStateValue(isNew, false);
                    SaveStateValue(formatType, (int)spotType.FormatType);
                }else
                {
                    SaveStateValue(isNew, true);
                    SaveStateValue(formatType,1);
                }

                //Will open the modal window with the title at the top and the page URL to the SpotInspectionTypeSetupEdit.aspx.
                eRes = OpenModalWindow(PageUrl, 740, 460, LoadLocalString(m_WindowTitle));
            }

            return eRes;
        }
        #endregion

		#region Validation Logic section
		/// <summary>
		/// This method checks for the Moniker.
		/// </summary>
		/// <param name="insp"></param>
		/// <returns></returns>
		private bool ValidateMoniker(ISpotInspectionType insp)
		{
			// An empty moniker passes. Only a non-blank moniker must create a component that
			// implements IComponentCode and is licensed.
			bool sucMon = true;
			//the code is for validating the moniker.
			if (!string.IsNullOrWhiteSpace(insp.Moniker) == true)
			{
			    try
			    {
			        // A ResultException from component creation is treated as an invalid moniker
			        // rather than an error.
			        IComponentCode IDecoder = NewComponent(insp.Moniker, CurrentUser) as IComponentCode;
                    if(IDecoder == null || (!IDecoder.IsLicensed))
                        sucMon = false;

			    }
			    catch (ResultException)
			    {
			        sucMon = false;
			    }
			    if (sucMon == false)
			        SetValidationMessage( GetDecoratedName(ebMoniker), LoadLocalString(errInvalidMoniker) );
			}

			return sucMon;
		}

		/// <summary>
		/// This method checks the Character type's Length.
		/// </summary>
		/// <param name="insp"></param>
		/// <returns></returns>
		private bool ValidateCharacter(ISpotInspectionType insp)
		{
			bool succCharLen = true;

			// Character length must be 1 to 35 inclusive.
			if (insp.Length < 1 || insp.Length > 35)
			{
				SetValidationMessage( GetDecoratedName(ebLength), LoadLocalString(errInvalidCharacterLen) );
				succCharLen = false;
			}

			return succCharLen;
		}	

		/// <summary>
		/// This method checks the Integer type's Length.
		/// </summary>
		/// <param name="insp"></param>
		/// <returns></returns>
		private bool ValidateInteger(ISpotInspectionType insp)
		{
			bool succIntLen = true;

			// Integer length must be 1 to IntLen (9) inclusive.
			if (insp.Length < 1 || insp.Length > IntLen)
			{
				SetValidationMessage( GetDecoratedName(ebLength), LoadLocalString(errInvalidIntegerLen) );
				succIntLen = false;
			}

			return succIntLen;
		}	

		/// <summary>
		/// This method checks the Decimals and Decimal type's Length.
		/// </summary>
		/// <param name="insp"></param>
		/// <returns></returns>
		private bool ValidateDecimal(ISpotInspectionType insp)
		{
			bool sucLen = true;

			if (insp.Length < 1 || insp.Length > DecLen)
			{
				SetValidationMessage( GetDecoratedName(ebLength), LoadLocalString(errInvalidDecimalLen) );
				sucLen = false;
			}

			// Decimals are checked only when the length passed, so at most one message is shown
			// per save.
			if ( sucLen )
			{
				// Decimals must be at least 1 and less than Length - 1. For example, Length 15
				// allows Decimals 1 to 13; Length 3 allows none, because 1 >= 2 fails.
				if ( insp.Decimals < 1 || insp.Decimals >= (insp.Length - 1) )
				{
					SetValidationMessage( GetDecoratedName(ebDecimal),LoadLocalString(errInvalidDecimals) );
					sucLen = false;
				}
			}

			return sucLen;
		}


		/// <summary>
		/// Validates all edit box control based on format type.
		/// </summary>
		/// <param name="spotType"></param>
		/// <returns></returns>
		private bool ValidateEditBoxBasedOnFormatType(ISpotInspectionType spotType)
		{
			bool success = true;
            
            // A format type with no case here returns true with nothing validated.
            switch (spotType.FormatType)
            {
                    case SpotInspectionFormatType.Selection :
                        success = ValidateMoniker(spotType);
                        break;
                    case SpotInspectionFormatType.Character :
                        success = ValidateCharacter(spotType);
                        break;
                    case SpotInspectionFormatType.Integer :
                        success = ValidateInteger(spotType);
                        break;
                    case SpotInspectionFormatType.Decimal :
                        success = ValidateDecimal(spotType);
                        break;
            }

			return success;
		}


		/// <summary>
		/// This method overloads the control attributes.
		/// </summary>
		/// <param name="formatType"></param>
		/// <returns></returns>
		private Result EnableDisableControls(string formatType)
		{
			bool visibleLength  = false;
			bool visibleUOM		= false;
			bool visibleDecimal = false;
			bool visibleMoniker = false;
            Result eRes = Result.Success;

		    if (selectRule)
		    {
		        //Converted the string into a Enum for switching.
		        SpotInspectionFormatType Val = EnumerationUtil.GetValue<SpotInspectionFormatType>(formatType);
                switch (Val)
                {
                    case SpotInspectionFormatType.Character:
                        visibleLength = true;
                        visibleUOM = true;

                        break;
                    case SpotInspectionFormatType.Integer:
                        visibleLength = true;
                        visibleUOM = true;
                        break;

                    case SpotInspectionFormatType.Selection:
                        visibleMoniker = true;
                        break;
                    case SpotInspectionFormatType.Decimal:
                        visibleLength = true;
                        visibleUOM = true;
                        visibleDecimal = true;
                        break;
                }
                //Sets the visibility of each edit box and combines the results.
                eRes = SetControlAttribute(GetDecoratedName(ebUOM), attributeVisible, visibleUOM);
                eRes += SetControlAttribute(GetDecoratedName(ebLength), attributeVisible, visibleLength);
                eRes += SetControlAttribute(GetDecoratedName(ebDecimal), attributeVisible, visibleDecimal);
                eRes += SetControlAttribute(GetDecoratedName(ebMoniker), attributeVisible, visibleMoniker);
                
		    }else
		    {

                // int.Parse throws on a non-numeric string, so state must hold the integer form
                // saved by InitView.
                switch ((SpotInspectionFormatType)int.Parse(formatType))
                {
                    case SpotInspectionFormatType.Character :
                    case SpotInspectionFormatType.Integer :

                        EditBox ebLenth = FindControl<EditBox>(ebLength);
                        if (ebLenth != null) ebLenth.Visible = true;

                        EditBox ebUOM = FindControl<EditBox>(SpotInspectionTypeSetupEditApplet.ebUOM);
                        if (ebUOM != null) ebUOM.Visible = true;
                       
                        break;
                     case SpotInspectionFormatType.Selection :
                        EditBox ebM_oniker = FindControl<EditBox>(ebMoniker);
                        if (ebM_oniker != null) ebM_oniker.Visible = true;

                        break;
                    case SpotInspectionFormatType.Decimal :

                        EditBox ebLengthDes = FindControl<EditBox>(ebLength);
                        if (ebLengthDes != null) ebLengthDes.Visible = true;

                        EditBox ebUOMDes = FindControl<EditBox>(SpotInspectionTypeSetupEditApplet.ebUOM);
                        if (ebUOMDes != null) ebUOMDes.Visible = true;
                    
                        EditBox ebDec = FindControl<EditBox>(ebDecimal);
                        if (ebDec != null) ebDec.Visible = true;
                        break;
                }
		    }

			return eRes;
		}

		#endregion 

		#region Event Handlers

		//Overloads the method AddSpotInspectionDetail for adding

		/// <summary>
		/// This method adds a new spot inspection type to the database.
		/// </summary>
		/// <param name="spotInspection"></param>
		/// <returns></returns>
		private Result AddSpotInspectionDetail(ISpotInspectionType spotInspection)
		{
			Result eRes = Result.Success;
			
				eRes = spotInspection.Add();

			return eRes;
		}

        /// <summary>
        /// This method updates the database with the user's values of the SpotInspectionType.
        /// </summary>
        /// <param name="spotInspection"></param>
        /// <returns></returns>
	    private Result UpdateSpotInspectionDetail(ISpotInspectionType spotInspection)
		{
			Result eRes = Result.Success;
            
            // Need to set all the blank values
		    SetSpotInspectionProperties(ref spotInspection);
           
            eRes = spotInspection.Update();

			return eRes;
		}

	    /// <summary>
	    /// Blanks the fields that do not apply to the format, so stale values from an earlier
	    /// format are not saved with Update. Selection sets UOM.Code to a single space rather than
	    /// empty, and this requires UOM to be non-null.
	    /// </summary>
	    private void SetSpotInspectionProperties(ref ISpotInspectionType spotDetail)
	    {
	        switch (spotDetail.FormatType)
	        {
                /* Centralized code to set everything to blank following format type specifications*/
	            case SpotInspectionFormatType.Selection :
	                spotDetail.Length = 0;
	                spotDetail.Decimals = 0;
	                // Single space, not empty string, matching the default case below.
	                spotDetail.UOM.Code = " ";

                    break;

	            case SpotInspectionFormatType.Character:
	            case SpotInspectionFormatType.Integer :
                    spotDetail.Decimals = 0;
                    spotDetail.Moniker = "";

                    break;

	            case SpotInspectionFormatType.Decimal :
                    spotDetail.Moniker = "";

                    break;

                default:
	                spotDetail.Length = 0;
	                spotDetail.Decimals = 0;
	                spotDetail.UOM.Code = " ";
	                spotDetail.Moniker = "";

                    break;
	        }
	    }

        /// <summary>
		/// Creates the SpotInspectionDetail
		/// </summary>
		/// <returns></returns>
		public Result AddSpotInspectionDetail()
		{
			Result eRes = Result.Success;
			bool success = true;

			bool isNew = GetStateValue<bool>(SpotInspectionTypeSetupEditApplet.isNew);

			if (ValidatePageControls())
			{
				ISpotInspectionType spotType = CompList.GetById(SpotInspectionTypeSetupEditApplet.bo_SpotInspection) as ISpotInspectionType;

			    if (spotType != null && ValidateEditBoxBasedOnFormatType(spotType))
			    {
			        if (isNew)
			        {
			            // Separate instance used only to probe for a duplicate code, so the edited
			            // component is not overwritten by LoadByKey.
			            ISpotInspectionType spotInspection = NewComponent<ISpotInspectionType>();
			            if (spotInspection != null)
			            {
			                if (!string.IsNullOrWhiteSpace(spotType.Code))
			                {
			                    spotInspection.Code = spotType.Code;
			                    eRes = spotInspection.LoadByKey();
			                    // Success without NoDataFound means a row with this code exists.
			                    // The message is shown and the add is skipped while eRes stays
			                    // successful.
			                    if (eRes.IsSuccess && !eRes.IsNoDataFound)
			                    {
			                        OpenMessageBox("The Spot Inspection code " + spotType.Code + " already exists in the table.");
			                        success = false;
			                    }
			                }
			                // A failed lookup stops the add and that failure is returned.
			                if (eRes.IsSuccess)
			                {
			                    if (success)
			                    {
			                        // Adds through SetSpotInspectionProperties only on update; an
			                        // add saves the fields as entered.
			                        eRes = AddSpotInspectionDetail(spotType);
			                        if (eRes.IsSuccess)
			                        {
			                            CloseModalView(spotType);
			                        }
			                    }
			                }
			            }
			        }else
			        {
			            if(eRes.IsSuccess)
			                eRes = UpdateSpotInspectionDetail(spotType);
                        if(eRes.IsSuccess)
                            CloseModalView(spotType);
			        }
			    }
			}

			return eRes;
		}

		/// <summary>
		/// This method Enables and  Disables the related Controls of the format type.
		/// </summary>
		/// <returns></returns>
		public Result OnSelectFormatType()
		{
			Result eRes = Result.Success;
			// Switches EnableDisableControls to the name-based branch that both shows and hides
			// boxes.
			selectRule = true;
			// Matches the first control whose name contains ddlFormatType, which allows for a
			// decorated control name.
			string formatType = GetControlValueContaining<string>( ddlFormatType );

		    if (!string.IsNullOrWhiteSpace(formatType))
		    {
		        eRes = EnableDisableControls(formatType);
		    }

			return eRes;
		}
		#endregion
	}
}

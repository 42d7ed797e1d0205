using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.Planning;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.User;
using Welririx.Core.Data;
using Welririx.Core.Message;
using System.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup that edits monthly and total availability for one plan resource type; every edit is
	/// refused with a message once the plan is committed.
	/// </summary>
	public class UpdatePlanResourcePopupApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string m_BO_PlanRsrcType = @"ResourcePlanType";

		protected override string PageUrl
		{
			get { return PagePath + @"/ResourcePlanner/UpdateResourcePopup.aspx"; }
		}

		private double m_LastTotalAvailable;
		private bool m_bCommitted;
		protected override Result RetrieveStateSettings()
		{
			Result oResult = base.RetrieveStateSettings();

			// These casts throw if the state values were never saved, so SaveStateSettings must
			// have run on an earlier request.
			m_LastTotalAvailable = (double)GetStateValue("M_TOTALAVAIL");
			m_bCommitted = (bool)GetStateValue(@"m_bCommitted");

			return oResult;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			SaveStateValue(@"M_TOTALAVAIL", m_LastTotalAvailable);
			SaveStateValue(@"m_bCommitted", m_bCommitted);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(@"M_TOTALAVAIL");
			ClearStateValue(@"m_bCommitted");
		}

		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;

			oResult = base.SetDefaultValues();

			if (oResult.IsSuccess)
			{
				oResult += CompList.Clear();
				//Register our plan resource type
				CompList.Add(@"Welririx.Planning.PlanResourceType", m_BO_PlanRsrcType);
			}

			return oResult;
		}

		/// <summary>
		/// The key is applied only when it is an int and the committed flag only when it is a bool;
		/// other values leave the previous state in place.
		/// </summary>
		public Result InitView(object key, object bCommitted)
		{
			Result oResult = Result.Success;

			if (bCommitted is bool)
			{
				m_bCommitted = (bool)bCommitted;
			}

			if (key is int)
			{
				IPlanResourceType oPlanResourceType = (IPlanResourceType)CompList.GetByID(m_BO_PlanRsrcType);

				if (oPlanResourceType != null)
				{
					oPlanResourceType.PlanResourceTypeKey = (int)key;
				}
			}


			oResult += OpenWindow(PageUrl, 625, 461);

			return oResult;
		}

		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;

			IPlanResourceType oPlanResourceType = (IPlanResourceType)CompList.GetByID(m_BO_PlanRsrcType);
			if (oPlanResourceType != null)
			{
				oResult += ((IReadOnlyComponent)oPlanResourceType).Load();
			}

			oResult += RefreshResourceInfo();

			// A committed plan gets a read-only grid, and the update handlers check the same flag
			// again on the server.
			if (m_bCommitted )
			{
				Grid gdPlanResource = (Grid)FindControl("gdPlanResources");
				if (gdPlanResource != null)
					gdPlanResource.CanEdit = false;
			}

			// The resource type is loaded and the grid is filled before the base load runs.
			oResult += base.InitialLoad();

			return oResult;
		}

		public Result RefreshResourceInfo()
		{
			Result oResult = Result.Success;

			DataTable ResourceInfo = new DataTable();
			ResourceInfo.Columns.Add("gcDate", typeof(DateTime));
			ResourceInfo.Columns.Add("gcAvailable", typeof(double));
			ResourceInfo.Columns.Add("gcNeed", typeof(double));
			ResourceInfo.Columns.Add("gcUOW", typeof(string));
			ResourceInfo.Columns.Add("gcPlanResourceKey", typeof(int));

			string uow;

			IPlanResourceType oPlanResourceType = (IPlanResourceType)CompList.GetByID(m_BO_PlanRsrcType);
			if (oPlanResourceType != null)
			{
				uow = oPlanResourceType.UnitOfWork;
				foreach (IPlanResource oPlanResource in oPlanResourceType.PlanResources)
				{
					ResourceInfo.Rows.Add(new object[] { oPlanResource.PlanResourceDate,
														oPlanResource.Available,
														oPlanResource.Need,
														uow,
														oPlanResource.PlanResourceKey
														});
				}
			}

			// Grid state is used when it exists, after a postback; otherwise data goes straight to
			// the grid control, which happens on the first render.
			GridState gs = (GridState)GetControlValueContaining("gdPlanResources");
			Grid oGrid;

			if (gs != null)
				oResult += gs.AddData(ResourceInfo, false);
			else
			{
				oGrid = (Grid)FindControl("gdPlanResources");
				if (oGrid != null)
					oResult += oGrid.AddData(ResourceInfo, false);
			}

			return oResult;
		}

		public Result UpdateTotalAvailable()
		{
			Result oResult = Result.Success;

			if (!m_bCommitted)
			{
				// Confirming overwrites every monthly value with an even share of the new total,
				// so edits made month by month are lost.
				string msg = "Existing Monthly Available values will be lost and Re-calculated. OK?";

				OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Exclamation, new EventDelegate(ReturnFromUpdateTotalAvailable),
							   CmdShowMessageBox.MessageBoxButton.Yes, CmdShowMessageBox.MessageBoxButton.No );
			}
			else
			{
				oResult += DisplayPlanCommitted();
			}

			return oResult;
		}

		public Result ReturnFromUpdateTotalAvailable(params object[] p_parameters)
		{
			Result oResult = Result.Success;
			object available = GetControlValueContaining("ebAvailable");

			// Any answer other than "Yes" restores the last saved total in the edit box, which
			// undoes what the user typed.
			if (p_parameters.Length > 0 && p_parameters[0].ToString() == "Yes")
			{
				IPlanResourceType oPlanResourceType = (IPlanResourceType)CompList.GetByID(m_BO_PlanRsrcType);
				if (oPlanResourceType != null)
				{
					oResult += oPlanResourceType.Load();
					// The new total is set after Load, so it is not overwritten by the stored
					// value.
					oPlanResourceType.Available = Converter.CastToDouble(available);
					if (oResult.IsSuccess)
					{
						if (oPlanResourceType.PlanResources.Count > 0)
						{
							// The total is split evenly across months, for example 120 over 12
							// months gives 10 each. The Count guard prevents a division by zero
							// when there are no monthly rows.
							available = Converter.CastToDouble( available ) / oPlanResourceType.PlanResources.Count;
							foreach (IPlanResource oPlanResource in oPlanResourceType.PlanResources)
							{
								oPlanResource.Available = (double)available;
								// Each month is saved in its own transaction, so one failure does
								// not roll back months already committed.
								oResult += oPlanResource.BeginTransaction("SP_UPDT_PLANAVAIL");
								if (oResult.IsSuccess)
								{
									oResult += oPlanResource.Update();
									if (oResult.IsSuccess)
									{
										oResult += oPlanResource.CommitTransaction("SP_UPDT_PLANAVAIL");
									}
									else
									{
										oResult += oPlanResource.RollBackTransaction("SP_UPDT_PLANAVAIL");
									}
								}
							}
						}
					}

					// The type total is saved even when the monthly updates failed; because the
					// results accumulate, a failure carried in oResult would skip Begin here.
					oResult += oPlanResourceType.BeginTransaction("SP_UPDT_PLANRSRCAVAIL");
					if (oResult.IsSuccess)
					{
						oResult += oPlanResourceType.Update();
						if (oResult.IsSuccess)
						{
							oResult += oPlanResourceType.CommitTransaction("SP_UPDT_PLANRSRCAVAIL");
						}
						else
						{
							oResult += oPlanResourceType.RollBackTransaction("SP_UPDT_PLANRSRCAVAIL");
						}
					}

					// Kept in state so that a later "No" answer can restore this value.
					m_LastTotalAvailable = oPlanResourceType.Available;
				}

				oResult += RefreshResourceInfo();
			}
			else
			{
				oResult += SetControlValue("ebAvailable", m_LastTotalAvailable);
			}

			

			return oResult;
		}

		public Result UpdateAvailable()
		{
			Result oResult = Result.Success;

			if (!m_bCommitted)
			{
				GridState gs = (GridState)GetControlValueContaining("gdPlanResources");
				double available;
				int iPlanResourceTypKey;

				if (gs != null)
				{
					// Only the first updated row is used, so the grid is expected to post one
					// edited row per request.
					available = Converter.CastToDouble(gs.UpdatedRows[0].Cells["gcAvailable"].Value);
					iPlanResourceTypKey = Converter.CastToInt(gs.UpdatedRows[0].Cells["gcPlanResourceKey"].Value);
					IPlanResource oPlanResource = (IPlanResource)NewComponent("Welririx.Planning.PlanResource");
					if (oPlanResource != null)
					{
						oPlanResource.PlanResourceKey = iPlanResourceTypKey;
						oResult += oPlanResource.Load();
						if (oResult.IsSuccess)
						{
							oPlanResource.Available = available;

							oResult += oPlanResource.BeginTransaction("SP_UPDT_PLANRSRC");
							if (oResult.IsSuccess)
							{
								oResult += oPlanResource.Update();
								if (oResult.IsSuccess)
								{
									oResult += oPlanResource.CommitTransaction("SP_UPDT_PLANRSRC");
								}
								else
								{
									oResult += oPlanResource.RollBackTransaction("SP_UPDT_PLANRSRC");
								}
							}
						}
					}
				}

				// After a monthly edit the type total is rebuilt as the sum of all monthly values,
				// for example 10 + 15 + 5 gives 30, so the total and the months stay consistent.
				double dblTotalAvailable = 0;
				if (oResult.IsSuccess)
				{
					IPlanResourceType oPlanResourceType = (IPlanResourceType)CompList.GetByID(m_BO_PlanRsrcType);
					if (oPlanResourceType != null)
					{
						oResult += oPlanResourceType.Load();
						if (oResult.IsSuccess)
						{
							if (oPlanResourceType.PlanResources.Count > 0)
							{
								foreach (IPlanResource oLoopRecord in oPlanResourceType.PlanResources)
								{
									dblTotalAvailable += oLoopRecord.Available;
								}
							}
						}

						oPlanResourceType.Available = dblTotalAvailable;

						oResult += oPlanResourceType.BeginTransaction("SP_UPDT_PLANRSRCAVAIL");
						if (oResult.IsSuccess)
						{
							oResult += oPlanResourceType.Update();
							if (oResult.IsSuccess)
							{
								oResult += oPlanResourceType.CommitTransaction("SP_UPDT_PLANRSRCAVAIL");
							}
							else
							{
								oResult += oPlanResourceType.RollBackTransaction("SP_UPDT_PLANRSRCAVAIL");
							}
						}

						m_LastTotalAvailable = oPlanResourceType.Available;
						oResult += SetControlValue("ebAvailable", m_LastTotalAvailable);
					}

					oResult += RefreshResourceInfo();
				}
			}
			else
			{
				oResult += DisplayPlanCommitted();
			}

			return oResult;
		}

		public Result DisplayPlanCommitted()
		{
			Result oResult = Result.Success;

			string msg = "PlanCommitted";
			ResourcePlanViewerApplet oViewerApplet = new ResourcePlanViewerApplet();
			// The message text comes from the viewer applet's local strings, not this popup's.
			msg = oViewerApplet.LoadLocalString(msg);

			oResult += OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.MBOk);

			return oResult;
		}

	}
}

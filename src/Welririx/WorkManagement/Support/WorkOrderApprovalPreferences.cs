using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Prefs;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A user's choice of the approval levels whose pending approvals he reviews (the approvals
	/// for review list). Stored in his preferences under
	/// "WorkManagement/WorkOrderApprovals/SelectedLevels" as comma-separated level keys; when he
	/// has stored none, the levels that his rights let him approve are his selection.
	/// </summary>
	public class WorkOrderApprovalPreferences
	{
		#region Fields

		/// <summary>Preference path of the selected levels.</summary>
		public const string SelectedLevelsPreference = "WorkManagement/WorkOrderApprovals/SelectedLevels";

		private readonly ObjectPreferences m_Preferences;
		private string m_SelectedLevels;

		#endregion

		#region Constructors

		/// <summary>The approval preferences of the user whose preferences are given.</summary>
		public WorkOrderApprovalPreferences(ObjectPreferences preferences)
		{
			m_Preferences = preferences;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The keys of the selected approval levels, comma-separated ("" when none): the stored
		/// selection, or else every level whose access item the user holds.
		/// </summary>
		public string SelectedLevels
		{
			get
			{
				if (m_SelectedLevels == null)
				{
					object stored = m_Preferences == null ? null : m_Preferences.Get(SelectedLevelsPreference);
					m_SelectedLevels = stored != null ? Convert.ToString(stored) : PermittedLevels();
				}
				return m_SelectedLevels;
			}
		}

		#endregion

		#region Methods

		/// <summary>The keys of the levels the preferences' owner may approve, comma-separated.</summary>
		private string PermittedLevels()
		{
			IAccessUser user = m_Preferences == null ? null : ServerApplication.GetUser(m_Preferences.Owner);
			if (user == null)
				return "";

			IWOApprovalLevelCollection levels = ServerApplication.NewComponent<IWOApprovalLevelCollection>(user);
			List<string> keys = new List<string>();
			if (levels != null && levels.Load().IsSuccess)
			{
				for (int i = 0; i < levels.Count; i++)
				{
					IWOApprovalLevel level = levels[i];
					if (level.CheckApprovalLevelPermission())
						keys.Add(level.WOApprovalLevelKey.ToString());
				}
			}
			return string.Join(",", keys.ToArray());
		}

		#endregion
	}
}

using System;
using Welririx.Core;
using Welririx.Core.Prefs;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A user's layout of the work order viewer: classic layout (every tab, no summary tab) or the
	/// summary layout (a summary tab with panels and quick links, the other tabs only when they
	/// hold information), where the information tab goes, and for each summary panel and quick
	/// link whether it shows and at which position. Read from the user's preferences under
	/// "WorkManagement/WorkOrderSummary/..."; what is not stored there takes the default.
	/// </summary>
	[Serializable]
	public class WorkOrderSummaryPreferences
	{
		#region Enums

		/// <summary>The panels of the summary tab.</summary>
		public enum Panels
		{
			/// <summary>The status of the work order.</summary>
			WorkOrderStatus = 0,
			/// <summary>The safety messages of the activity.</summary>
			SafetyMessages = 1,
			/// <summary>The employees scheduled on the work order.</summary>
			ScheduledEmployees = 2,
			/// <summary>The main information of the work order.</summary>
			WorkOrderInfo = 3
		}

		/// <summary>
		/// The quick links of the summary tab. A link that adds to a tab has the value of that
		/// tab's slot in the viewer's loaded-tab list (<see cref="Tabs"/>), since the link is only
		/// offered while the tab is not loaded.
		/// </summary>
		public enum QuickLinks
		{
			/// <summary>Add use applications (applications tab).</summary>
			UseApplication = 0,
			/// <summary>Add attachments (attachments tab).</summary>
			Attachments = 1,
			/// <summary>Add comments (comments tab).</summary>
			Comments = 2,
			/// <summary>Add failures (failures tab).</summary>
			Failure = 3,
			/// <summary>Link a work order (linked work orders tab).</summary>
			Linked = 4,
			/// <summary>Add the location (address and location tab).</summary>
			Location = 5,
			/// <summary>Add a log entry (log tab).</summary>
			LogEntry = 6,
			/// <summary>Add an estimated task (planned tasks tab).</summary>
			EstimatedTask = 7,
			/// <summary>Add resource usage (resource usage tab).</summary>
			ResourceUsage = 8,
			/// <summary>Add employee schedules (schedules tab).</summary>
			EmployeeSchedule = 10,
			/// <summary>Add spot inspections (spot inspections tab).</summary>
			SpotInspections = 21,
			/// <summary>Add a usage reading (usage readings tab).</summary>
			UsageReading = 22,
			/// <summary>Create a use application.</summary>
			NewUA = 30,
			/// <summary>Create a standard work order from this one.</summary>
			NewWorkOrder = 31,
			/// <summary>Duplicate the work order.</summary>
			DupeWorkOrder = 32,
			/// <summary>Install the asset.</summary>
			InstallAsset = 33,
			/// <summary>Exchange the asset.</summary>
			ExchangeAsset = 34,
			/// <summary>Remove the asset.</summary>
			RemoveAsset = 35,
			/// <summary>Change the activity code.</summary>
			ChangeActivity = 36
		}

		#endregion

		#region Fields

		/// <summary>Preference path under which the layout is stored.</summary>
		public const string PreferenceRoot = "WorkManagement/WorkOrderSummary";

		/// <summary>True: the classic layout (all tabs, no summary tab). Default false.</summary>
		public bool m_UseClassicLayout;

		/// <summary>True: the information tab comes before the summary tab. Default false.</summary>
		public bool m_InformationTabFirst;

		// Default order of the panels and quick links (position = index + 1).
		private static readonly Panels[] s_DefaultPanelOrder =
		{
			Panels.WorkOrderStatus, Panels.SafetyMessages, Panels.ScheduledEmployees, Panels.WorkOrderInfo
		};

		private static readonly QuickLinks[] s_DefaultQuickLinkOrder =
		{
			QuickLinks.Attachments, QuickLinks.Comments, QuickLinks.UseApplication, QuickLinks.Failure,
			QuickLinks.Linked, QuickLinks.Location, QuickLinks.LogEntry, QuickLinks.ResourceUsage,
			QuickLinks.EmployeeSchedule, QuickLinks.EstimatedTask, QuickLinks.NewUA, QuickLinks.NewWorkOrder,
			QuickLinks.DupeWorkOrder, QuickLinks.InstallAsset, QuickLinks.ExchangeAsset, QuickLinks.RemoveAsset,
			QuickLinks.SpotInspections, QuickLinks.UsageReading, QuickLinks.ChangeActivity
		};

		private readonly bool[] m_PanelDisplay;
		private readonly int[] m_PanelPosition;
		private readonly bool[] m_QuickLinkDisplay;
		private readonly int[] m_QuickLinkPosition;

		#endregion

		#region Constructors

		/// <summary>The layout of the user whose preferences are given (defaults when null).</summary>
		public WorkOrderSummaryPreferences(ObjectPreferences preferences)
		{
			m_PanelDisplay = new bool[s_DefaultPanelOrder.Length];
			m_PanelPosition = new int[s_DefaultPanelOrder.Length];
			m_QuickLinkDisplay = new bool[s_DefaultQuickLinkOrder.Length];
			m_QuickLinkPosition = new int[s_DefaultQuickLinkOrder.Length];

			m_UseClassicLayout = ReadBool(preferences, "UseClassicLayout", false);
			m_InformationTabFirst = ReadBool(preferences, "InformationTabFirst", false);

			for (int i = 0; i < s_DefaultPanelOrder.Length; i++)
			{
				string name = "Panels/" + s_DefaultPanelOrder[i].ToString();
				m_PanelDisplay[i] = ReadBool(preferences, name + "/Display", true);
				m_PanelPosition[i] = ReadInt(preferences, name + "/Position", i + 1);
			}
			for (int i = 0; i < s_DefaultQuickLinkOrder.Length; i++)
			{
				string name = "QuickLinks/" + s_DefaultQuickLinkOrder[i].ToString();
				m_QuickLinkDisplay[i] = ReadBool(preferences, name + "/Display", true);
				m_QuickLinkPosition[i] = ReadInt(preferences, name + "/Position", i + 1);
			}

			// Displayed entries must have distinct positions (the viewer sorts them by position);
			// when the stored ones clash, the default order is used.
			if (!DistinctPositions(m_PanelDisplay, m_PanelPosition))
			{
				for (int i = 0; i < m_PanelPosition.Length; i++)
					m_PanelPosition[i] = i + 1;
			}
			if (!DistinctPositions(m_QuickLinkDisplay, m_QuickLinkPosition))
			{
				for (int i = 0; i < m_QuickLinkPosition.Length; i++)
					m_QuickLinkPosition[i] = i + 1;
			}
		}

		#endregion

		#region Methods

		/// <summary>Whether a summary panel shows and at which position (1 = first).</summary>
		public void GetPanelProperties(Panels panel, ref bool display, ref int position)
		{
			int i = Array.IndexOf(s_DefaultPanelOrder, panel);
			display = i >= 0 && m_PanelDisplay[i];
			position = i >= 0 ? m_PanelPosition[i] : 0;
		}

		/// <summary>Whether a quick link shows and at which position (1 = first).</summary>
		public void GetQuickLinkProperties(QuickLinks quickLink, ref bool display, ref int position)
		{
			int i = Array.IndexOf(s_DefaultQuickLinkOrder, quickLink);
			display = i >= 0 && m_QuickLinkDisplay[i];
			position = i >= 0 ? m_QuickLinkPosition[i] : 0;
		}

		private static bool DistinctPositions(bool[] display, int[] position)
		{
			for (int i = 0; i < position.Length; i++)
			{
				for (int j = i + 1; j < position.Length; j++)
				{
					if (display[i] && display[j] && position[i] == position[j])
						return false;
				}
			}
			return true;
		}

		private static bool ReadBool(ObjectPreferences preferences, string name, bool defaultValue)
		{
			object value = preferences == null ? null : preferences.Get(PreferenceRoot + "/" + name);
			if (value == null || Convert.ToString(value).Trim().Length == 0)
				return defaultValue;
			return Converter.StringToBoolean(value);
		}

		private static int ReadInt(ObjectPreferences preferences, string name, int defaultValue)
		{
			object value = preferences == null ? null : preferences.Get(PreferenceRoot + "/" + name);
			int n;
			return value != null && int.TryParse(Convert.ToString(value).Trim(), out n) ? n : defaultValue;
		}

		#endregion
	}
}

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Result codes of Work Management (the code of a <see cref="Welririx.Core.Result"/> raised by
	/// its applets), 40000 to 40999.
	/// </summary>
	public static class WorkManagementRR
	{
		#region Menu configuration

		/// <summary>A menu configuration file could not be parsed as XML.</summary>
		public const long Error_Loading_Menu_Xml = 40001;

		/// <summary>A menu configuration file could not be opened.</summary>
		public const long Error_Opening_Menu_Xml = 40002;

		/// <summary>A menu configuration file does not exist.</summary>
		public const long Error_Loading_Menu_Xml_File_Not_Found = 40003;

		#endregion
	}

	/// <summary>
	/// Result codes of the group projects of Work Management, 41000 to 41999.
	/// </summary>
	public static class GroupProjectRR
	{
		#region Charges

		/// <summary>The end date and time of a charge lies before its start.</summary>
		public const long Charges_FromTo_DateAndTime_Out_Of_Order = 41001;

		#endregion
	}
}

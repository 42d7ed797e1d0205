namespace Welririx.WorkManagement
{
	/// <summary>
	/// Control ids of the Work Management pages that applet rules are tied to
	/// ([ServerRule(Constants.X, ...)]): the rule runs when that control is validated.
	/// </summary>
	public static class Constants
	{
		#region Control ids

		/// <summary>
		/// The name edit box of the standard work order (CreateStandardWorkOrder pages); its
		/// validation runs the save rule, which also writes its duplicate-name message there.
		/// </summary>
		public const string SWOName = "ebName";

		/// <summary>
		/// The confirm control of the copy step (PostCreateStandardWorkOrder.aspx: the link that
		/// starts a new standard work order with the same information); its confirmed validation
		/// runs the copy rule.
		/// </summary>
		public const string Confirm = "lblNewBlankSWOwithSameInformation";

		#endregion
	}
}

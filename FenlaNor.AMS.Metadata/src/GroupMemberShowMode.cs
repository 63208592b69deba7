namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Which group members a scheduled report shows; stored as an int in
	/// ScheduledTaskToPayload.fldReportGroupMemberShowMode.
	/// </summary>
	public enum GroupMemberShowMode
	{
		ShowMost
	}
}

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Order of the records a scheduled report lists; stored as an int in
	/// ScheduledTaskToPayload.fldSortOrder.
	/// </summary>
	public enum RecordListSortOrder
	{
		ByCreationDataNewestTop
	}
}

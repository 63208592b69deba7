namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Statuses step by 100, so no status has the value 0.
	/// </summary>
	public enum GroupMemberStatus
	{
		Waiting = 100,
		Offered = 200,
		Rejected = 300,
		Confirmed = 400,
		Declined = 500
	}
}

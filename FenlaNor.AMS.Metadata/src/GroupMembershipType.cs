namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Values step by 100, so the value 0 is not a defined type.
	/// </summary>
	public enum GroupMembershipType
	{
		Standard = 100,
		Private = 200
	}
}

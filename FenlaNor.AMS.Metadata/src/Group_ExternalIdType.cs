namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Unknown is 28; the defined kinds start at 100.
	/// </summary>
	public enum Group_ExternalIdType
	{
		Unknown = 28,
		Team = 100,
		Series = 200
	}
}

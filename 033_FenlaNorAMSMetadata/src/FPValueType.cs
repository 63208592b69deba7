namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Unknown is 28 rather than 0, so a default-initialised value is not Unknown.
	/// </summary>
	public enum FPValueType
	{
		Integer = 1,
		Double = 2,
		String = 3,
		Date = 4,
		Unknown = 28
	}
}

namespace FenlaNor.AMS.Metadata
{
	public enum Aspect
	{
		/// <summary>
		/// No zero member, so a default value of this enum matches no named value.
		/// </summary>
		AspectFill = 1,
		AspectFit = 2,
		Fill = 3,

	}
}

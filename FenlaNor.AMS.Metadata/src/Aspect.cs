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
		/// <summary>
		/// Layout shapes: a Vertical design keeps its proportions with the height following the
		/// width, a Square design fills the page height, ThirtyTwoNine is the 32:9 wide page.
		/// </summary>
		Vertical = 4,
		Square = 5,
		ThirtyTwoNine = 6,

	}
}

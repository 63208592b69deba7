namespace FenlaNor.AMS.Layouts
{
	/// <summary>
	/// The values are not in order. Unknown is 28, so the default of an uninitialised field (0) is
	/// none of these names.
	/// </summary>
	public enum FieldLayoutTabPosition
	{
		/// <summary>
		/// Unknown/not specified relation to previous field.
		/// </summary>
		Unknown = 28,

		/// <summary>
		/// Tab on the left of the previously placed field.
		/// </summary>
		Left = 1,

		/// <summary>
		/// Tab above the previously placed field.
		/// </summary>
		Top = 2,

		/// <summary>
		/// Tab on the right of the previously placed field.
		/// </summary>
		Right = 3,

		/// <summary>
		/// Tab below the previously placed field.
		/// </summary>
		Bottom = 4,

		/// <summary>
		/// The default position (Top)
		/// </summary>
		Default = Top
	}
}

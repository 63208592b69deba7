namespace DalneTor.GameAnalysis.Metadata {
	/// <summary>
	/// The numbers here are stored in the item-type column, so existing members must keep their
	/// values. Zero is not defined, so an unset type matches no shape.
	/// </summary>
	public enum PitchItemType {

		/// <summary>
		/// Solid line.
		/// </summary>
		SolidLine = 1,

		/// <summary>
		/// Dashed line.
		/// </summary>
		DashedLine = 2,

		/// <summary>
		/// Dotted line.
		/// </summary>
		DottedLine = 3,

		/// <summary>
		/// Text.
		/// </summary>
		Text = 4,

		/// <summary>
		/// Ellipse.
		/// </summary>
		Ellipse = 5,

		/// <summary>
		/// Arc.
		/// </summary>
		Arc = 6,

		/// <summary>
		/// Rectangle.
		/// </summary>
		Rectangle = 7
	}
}

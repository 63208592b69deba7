namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Indicates whether a control has a border displayed, or consistent padding.</summary>
	public enum BorderStyle
	{
		/// <summary>The control has no border.</summary>
		None = 1,

		/// <summary>The control has a border of a specified thicknes and style.</summary>
		Solid,

		/// <summary>The report decides whether a border will be displayed, or consistent padding.</summary>
		Default,
	}
}

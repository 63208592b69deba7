namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies the horizontal alignment of text within a control.</summary>
	public enum TextAlign
	{
		/// <summary>Indicates that the text shall be left aligned within the control.</summary>
		Left = 1,

		/// <summary>Indicates that the text shall be right aligned within the control.</summary>
		Right,
	}
}

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies whether a control shall interpret the value as HTML or text.</summary>
	public enum TextType
	{
		/// <summary>Interpret the value as text.</summary>
		Text = 0,

		/// <summary>Interpret the value as HTML.</summary>
		Html = 1,
	}
}

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies whether a hyperlink opens within the application or within a window or tab.</summary>
	public enum Target
	{
		/// <summary>The URL shall be displayed within the current tab of the application.</summary>
		Self = 1,

		/// <summary>The URL shall be displayed within a new window or tab of the application.</summary>
		NewTabOrWindow,
	}
}

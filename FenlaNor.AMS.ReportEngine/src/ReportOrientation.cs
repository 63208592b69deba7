namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Specifies the orientation of the page in a report.</summary>
	public enum ReportOrientation
	{
		/// <summary>The paper size is positioned vertically.</summary>
		Portrait = 1,

		/// <summary>The paper size is positioned horizontally.</summary>
		Landscape,
	}
}

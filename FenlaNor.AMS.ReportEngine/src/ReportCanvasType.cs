namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies the type of report canvas to use during report layout.</summary>
	public enum ReportCanvasType
	{
		/// <summary>The canvas type has not been specified.  The parent's canvas is used.</summary>
		None_ = -1,

		/// <summary>Causes report ReportHeader and ReportFooter to be displayed when the report contains no results.</summary>
		EmptyDataSource,

		/// <summary>Displayed once at the start of the report output.</summary>
		ReportHeader,

		/// <summary>Displayed at the beginning of each page, relative to the margin absolutely positioned controls.</summary>
		PageHeader,

		/// <summary>Displayed once for each row of results.</summary>
		Detail,

		/// <summary>Displayed at the foot of each page, relative to the margin absolutely positioned controls.</summary>
		PageFooter,

		/// <summary>Displayed once at the end of the report output.</summary>
		ReportFooter,


		// The above values identify predefined canvases which are always present during intermediate report layout.
		DefaultCount_,


		// The values below identify canvases which may or may not be present during intermediate report layout.
		// The following types are not truly canvases, but they create a canvas which is contained in the data report control.
		GroupHeader = DefaultCount_,
		/// <summary>
		/// GroupHeader reuses the value of DefaultCount_, so any test that treats values at or
		/// above DefaultCount_ as optional canvases also covers GroupHeader and GroupFooter, which
		/// come after the predefined canvases.
		/// </summary>
		GroupFooter,
		/// <summary>The header canvas of a table; a report may hold several, found by name.</summary>
		TableInnerHeader,
		/// <summary>The body canvas of a table; a report may hold several, found by name.</summary>
		TableInnerBody,
	}
}

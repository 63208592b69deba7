using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>
	/// The tooltip a control shows.
	/// </summary>
	public class Tooltip
	{
		public string Text { get; set; }

		public ReportItemTooltipPlacement Placement { get; set; } = ReportItemTooltipPlacement.Right;

		/// <summary>Whether the text pops up on hover rather than showing as a plain hint.</summary>
		public bool Popup { get; set; }
	}
}

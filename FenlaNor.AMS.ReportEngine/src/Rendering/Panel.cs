using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>
	/// A container of controls, positioned absolutely or one after another. A panel made for a
	/// report section records its canvas type and the page it falls on.
	/// </summary>
	public class Panel : Control
	{
		public Panel()
		{
			Type = FPControlType.Panel;
		}

		public List<Control> Controls { get; set; } = new List<Control>();

		public ReportCanvasType CanvasType { get; set; } = ReportCanvasType.None_;

		public int Page { get; set; }
	}
}

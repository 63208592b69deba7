using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	public class Label : Control
	{
		public Label()
		{
			Type = FPControlType.Label;
		}

		public string Text { get; set; } = string.Empty;

		public TextType TextType { get; set; } = TextType.Text;

		public ReportControlAlignmentX HorizontalTextAlignment { get; set; }

		public int TextColor { get; set; } = ReportControl_SharedHelper.Black;

		public int TextColorHover { get; set; } = ReportControl_SharedHelper.Black;

		/// <summary>
		/// Each Label gets its own font object, so editing one label's font leaves the others
		/// unchanged.
		/// </summary>
		public ReportFontExternal Font { get; set; } = new ReportFontExternal();

		public bool CanScroll { get; set; }

		/// <summary>
		/// CanGrow starts true, while CanScroll and IsTextOverFlowEllipsis start false.
		/// </summary>
		public bool CanGrow { get; set; } = true;

		public bool IsTextOverFlowEllipsis { get; set; }
	}
}

using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>
	/// A control of a rendered report, as handed to the platform renderer: its kind, where it
	/// sits and what it shows.
	/// </summary>
	public class Control
	{
		public FPControlType Type { get; set; }

		//
		// Bounds - left, top, width and height; a width or height of -1 is unset.
		//
		public Rectangle Bounds { get; set; } = new Rectangle(0, 0, -1, -1);

		//
		// LayoutFlags - which parts of Bounds are fractions of the parent.
		//
		public AbsoluteLayoutFlags LayoutFlags { get; set; } = AbsoluteLayoutFlags.None;

		public Position Position { get; set; } = Position.Absolute;

		public bool Visible { get; set; } = true;

		public int BackColor { get; set; } = ReportControl_SharedHelper.Transparent;

		public int BackColorHover { get; set; } = ReportControl_SharedHelper.Transparent;

		public Thickness BorderThickness { get; set; }

		public BorderStyle BorderStyle { get; set; } = BorderStyle.Default;

		public int BorderColor { get; set; } = ReportControl_SharedHelper.Black;

		public CornerRadius CornerRadius { get; set; }

		public Thickness Padding { get; set; }

		public int ZIndex { get; set; }

		public int TabOrder { get; set; }

		public string AccessibilityName { get; set; } = string.Empty;

		public Tooltip ToolTip { get; set; }

		//
		// LinkParams / NavigateUrl - where tapping the control leads; null when it has no link.
		//
		public ReportLinkParamsExternal LinkParams { get; set; }

		public string NavigateUrl { get; set; }

		public void SetLeft(double left)
		{
			Bounds = new Rectangle(left, Bounds.Top, Bounds.Width, Bounds.Height);
		}

		public void SetTop(double top)
		{
			Bounds = new Rectangle(Bounds.Left, top, Bounds.Width, Bounds.Height);
		}

		public void SetWidth(double width)
		{
			Bounds = new Rectangle(Bounds.Left, Bounds.Top, width, Bounds.Height);
		}

		public void SetHeight(double height)
		{
			Bounds = new Rectangle(Bounds.Left, Bounds.Top, Bounds.Width, height);
		}

		public void SetPaddingLeft(double value)
		{
			Padding = new Thickness(value, Padding.Top, Padding.Right, Padding.Bottom);
		}

		public void SetPaddingTop(double value)
		{
			Padding = new Thickness(Padding.Left, value, Padding.Right, Padding.Bottom);
		}

		public void SetPaddingRight(double value)
		{
			Padding = new Thickness(Padding.Left, Padding.Top, value, Padding.Bottom);
		}

		public void SetPaddingBottom(double value)
		{
			Padding = new Thickness(Padding.Left, Padding.Top, Padding.Right, value);
		}

		public void SetCornerRadiusTopLeft(double value)
		{
			CornerRadius = new CornerRadius(value, CornerRadius.TopRight, CornerRadius.BottomLeft, CornerRadius.BottomRight);
		}

		public void SetCornerRadiusTopRight(double value)
		{
			CornerRadius = new CornerRadius(CornerRadius.TopLeft, value, CornerRadius.BottomLeft, CornerRadius.BottomRight);
		}

		public void SetCornerRadiusBottomLeft(double value)
		{
			CornerRadius = new CornerRadius(CornerRadius.TopLeft, CornerRadius.TopRight, value, CornerRadius.BottomRight);
		}

		public void SetCornerRadiusBottomRight(double value)
		{
			CornerRadius = new CornerRadius(CornerRadius.TopLeft, CornerRadius.TopRight, CornerRadius.BottomLeft, value);
		}
	}
}

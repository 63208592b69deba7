/*
 * Immutable drawing settings for appointments, cells and headers, all derived from one empty
 * abstract base. Every value is fixed in the constructor. The public Set methods leave the
 * instance unchanged and return a copy with one value replaced, so an instance that a provider
 * caches and shares among many view models can be restyled for one item without changing the
 * others. The parameterless constructors give DXColor.Default colours, empty thicknesses and zero
 * sizes.
 */
using DevExpress.Utils;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	/// <summary>
	/// Settings for one appointment; the appointment provider builds them with the internal
	/// constructor and passes the label colour as the background.
	/// </summary>
	public class AppointmentDrawOptions : ItemDrawOptions {
		readonly Color backgroundColor;
		readonly Color borderColor;
		readonly Thickness borderThickness;
		readonly Thickness contentPadding;
		readonly double statusWidth;
		readonly Color iconTintColor;
		public AppointmentDrawOptions()
			: this(DXColor.Default, DXColor.Default, new Thickness(), new Thickness(), 0, DXColor.Default) {
		}
		internal AppointmentDrawOptions(Color backgroundColor, Color borderColor, Thickness borderThickness,
			Thickness contentPadding, double statusWidth, Color iconTintColor) {
			this.backgroundColor = backgroundColor;
			this.borderColor = borderColor;
			this.borderThickness = borderThickness;
			this.contentPadding = contentPadding;
			this.statusWidth = statusWidth;
			this.iconTintColor = iconTintColor;
		}
		public Color BackgroundColor { get { return backgroundColor; } }
		public Color BorderColor { get { return borderColor; } }
		public Thickness BorderThickness { get { return borderThickness; } }
		public Thickness ContentPadding { get { return contentPadding; } }
		public Color IconTintColor { get { return iconTintColor; } }
		/// <summary>
		/// The status width and its setter are internal, so only this assembly can read or change
		/// it.
		/// </summary>
		internal double StatusWidth { get { return statusWidth; } }
		/// <summary>
		/// Callers must keep the returned object, because this instance is not modified.
		/// </summary>
		public AppointmentDrawOptions SetBackgroundColor(Color color) {
			return new AppointmentDrawOptions(color, borderColor, borderThickness, contentPadding, statusWidth, iconTintColor);
		}
		public AppointmentDrawOptions SetBorderColor(Color color) {
			return new AppointmentDrawOptions(backgroundColor, color, borderThickness, contentPadding, statusWidth, iconTintColor);
		}
		public AppointmentDrawOptions SetBorderThickness(Thickness thickness) {
			return new AppointmentDrawOptions(backgroundColor, borderColor, thickness, contentPadding, statusWidth, iconTintColor);
		}
		public AppointmentDrawOptions SetContentPadding(Thickness contentPadding) {
			return new AppointmentDrawOptions(backgroundColor, borderColor, borderThickness, contentPadding, statusWidth, iconTintColor);
		}
		public AppointmentDrawOptions SetIconTintColor(Color iconTintColor) {
			return new AppointmentDrawOptions(backgroundColor, borderColor, borderThickness, contentPadding, statusWidth, iconTintColor);
		}
		internal AppointmentDrawOptions SetStatusWidth(double statusWidth) {
			return new AppointmentDrawOptions(backgroundColor, borderColor, borderThickness, contentPadding, statusWidth, iconTintColor);
		}
	}
	/// <summary>
	/// Cell settings have no Set methods, so their values come only from a constructor.
	/// </summary>
	public class CellDrawOptions : ItemDrawOptions {
		readonly Color backgroundColor;
		/// <summary>
		/// A second background; the month cell provider puts the day-number background here, while
		/// the other cell providers pass the main background again.
		/// </summary>
		readonly Color alternateBackgroundColor;
		readonly Color leftBorderColor;
		readonly Color bottomBorderColor;
		readonly Thickness borderThickness;
		public CellDrawOptions()
			: this(DXColor.Default, DXColor.Default, DXColor.Default, DXColor.Default, 0, 0) {
		}
		/// <summary>
		/// Packs the two border widths into one Thickness that sets only left and bottom, so widths
		/// 1 and 0.5 give Thickness(1, 0, 0, 0.5) and the top and right stay zero.
		/// </summary>
		internal CellDrawOptions(Color backgroundColor, Color alternateBackgroundColor, Color leftBorderColor, 
			Color bottomBorderColor, double leftBorderThickness, double bottomBorderThickness) {
			this.backgroundColor = backgroundColor;
			this.alternateBackgroundColor = alternateBackgroundColor;
			this.leftBorderColor = leftBorderColor;
			this.bottomBorderColor = bottomBorderColor;
			this.borderThickness = new Thickness(leftBorderThickness, 0, 0, bottomBorderThickness);
		}
		public Color BackgroundColor { get { return backgroundColor; } }
		public Color AlternateBackgroundColor { get { return alternateBackgroundColor; } }
		public Color LeftBorderColor { get { return leftBorderColor; } }
		public Color BottomBorderColor { get { return bottomBorderColor; } }
		public Thickness BorderThickness { get { return borderThickness; } }
	}
	/// <summary>
	/// For day view headers, the alternate background is the today day-number colour on today's
	/// header; month view headers pass the main background twice.
	/// </summary>
	public class HeaderDrawOptions : ItemDrawOptions {
		readonly Color backgroundColor;
		readonly Color alternateBackgroundColor;
		readonly Color borderColor;
		readonly Thickness borderThickness;
		readonly Thickness contentPadding;
		/// <summary>
		/// Passed through from the style; the month view header provider always passes 0.
		/// </summary>
		readonly double textSpacing;
		public HeaderDrawOptions()
			: this(DXColor.Default, DXColor.Default, DXColor.Default, new Thickness(), new Thickness(), 0) {
		}
		internal HeaderDrawOptions(Color backgroundColor, Color alternateBackgroundColor, Color borderColor,
			Thickness borderThickness, Thickness contentPadding, double textSpacing) {
			this.backgroundColor = backgroundColor;
			this.alternateBackgroundColor = alternateBackgroundColor;
			this.borderColor = borderColor;
			this.borderThickness = borderThickness;
			this.contentPadding = contentPadding;
			this.textSpacing = textSpacing;
		}
		public Color BackgroundColor { get { return backgroundColor; } }
		public Color AlternateBackgroundColor { get { return alternateBackgroundColor; } }
		public Color BorderColor { get { return borderColor; } }
		public Thickness BorderThickness { get { return borderThickness; } }
		public Thickness ContentPadding { get { return contentPadding; } }
		public double TextSpacing { get { return textSpacing; } }
		public HeaderDrawOptions SetBackgroundColor(Color color) {
			return new HeaderDrawOptions(color, alternateBackgroundColor, borderColor, borderThickness,
				contentPadding, textSpacing);
		}
		public HeaderDrawOptions SetAlternateBackgroundColor(Color color) {
			return new HeaderDrawOptions(backgroundColor, color, borderColor, borderThickness,
				contentPadding, textSpacing);
		}
		public HeaderDrawOptions SetBorderColor(Color color) {
			return new HeaderDrawOptions(backgroundColor, alternateBackgroundColor, color, borderThickness,
				contentPadding, textSpacing);
		}
		public HeaderDrawOptions SetBorderThickness(Thickness thickness) {
			return new HeaderDrawOptions(backgroundColor, alternateBackgroundColor, borderColor, thickness,
				contentPadding, textSpacing);
		}
		public HeaderDrawOptions SetContentPadding(Thickness padding) {
			return new HeaderDrawOptions(backgroundColor, alternateBackgroundColor, borderColor, borderThickness,
				padding, textSpacing);
		}
		/// <summary>
		/// Like the other Set methods, this copies every other value unchanged into the new
		/// instance.
		/// </summary>
		public HeaderDrawOptions SetTextSpacing(double spacing) {
			return new HeaderDrawOptions(backgroundColor, alternateBackgroundColor, borderColor, borderThickness,
				contentPadding, spacing);
		}
	}
	/// <summary>
	/// An empty base that lets the providers constrain their options type parameter.
	/// </summary>
	public abstract class ItemDrawOptions : NotifyPropertyChangedBase {
	}
}

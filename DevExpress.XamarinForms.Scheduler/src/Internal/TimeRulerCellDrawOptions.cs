/*
 * Immutable settings for one time ruler cell: background, a delimiter line described by colour,
 * width and height, content padding, and the label format. The time ruler provider sets the width
 * from the tick length and the height from the tick thickness, and chooses interval or slot values
 * from the cell's boundary flags. Each Set method returns a copy with one value replaced and
 * leaves the original intact.
 */
using DevExpress.Utils;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class TimeRulerCellDrawOptions : ItemDrawOptions {
		readonly Color backgroundColor;
		readonly Color delimiterColor;
		readonly double delimiterWidth;
		readonly double delimiterHeight;
		readonly Thickness contentPadding;
		/// <summary>
		/// The provider passes either the interval label format or the slot label format.
		/// </summary>
		readonly string textFormat;
		/// <summary>
		/// Gives DXColor.Default colours, a zero delimiter size, empty padding and an empty format
		/// string.
		/// </summary>
		public TimeRulerCellDrawOptions()
			: this(DXColor.Default, DXColor.Default, 0, 0, new Thickness(), string.Empty) {
		}
		internal TimeRulerCellDrawOptions(Color backgroundColor, Color delimiterColor, double delimiterWidth, double delimiterHeight,
			Thickness contentPadding, string textFormat) {
			this.backgroundColor = backgroundColor;
			this.delimiterColor = delimiterColor;
			this.delimiterWidth = delimiterWidth;
			this.delimiterHeight = delimiterHeight;
			this.contentPadding = contentPadding;
			this.textFormat = textFormat;
		}
		public Color BackgroundColor { get { return backgroundColor; } }
		public Color DelimiterColor { get { return delimiterColor; } }
		public double DelimiterWidth { get { return delimiterWidth; } }
		public double DelimiterHeight { get { return delimiterHeight; } }
		public Thickness ContentPadding { get { return contentPadding; } }
		public string TextFormat { get { return textFormat; } }
		/// <summary>
		/// Cached instances are shared between cells, so changes have to go through these copies
		/// and not through the cached original.
		/// </summary>
		public TimeRulerCellDrawOptions SetBackgroundColor(Color color) {
			return new TimeRulerCellDrawOptions(color, delimiterColor, delimiterWidth, delimiterHeight,
				contentPadding, textFormat);
		}
		public TimeRulerCellDrawOptions SetDelimiterColor(Color color) {
			return new TimeRulerCellDrawOptions(backgroundColor, color, delimiterWidth, delimiterHeight,
				contentPadding, textFormat);
		}
		public TimeRulerCellDrawOptions SetDelimiterWidth(double width) {
			return new TimeRulerCellDrawOptions(backgroundColor, delimiterColor, width, delimiterHeight,
				contentPadding, textFormat);
		}
		public TimeRulerCellDrawOptions SetDelimiterHeight(double height) {
			return new TimeRulerCellDrawOptions(backgroundColor, delimiterColor, delimiterWidth, height,
				contentPadding, textFormat);
		}
		public TimeRulerCellDrawOptions SetContentPadding(Thickness padding) {
			return new TimeRulerCellDrawOptions(backgroundColor, delimiterColor, delimiterWidth, delimiterHeight,
				padding, textFormat);
		}
		public TimeRulerCellDrawOptions SetTextFormat(string format) {
			return new TimeRulerCellDrawOptions(backgroundColor, delimiterColor, delimiterWidth, delimiterHeight,
				contentPadding, format);
		}
	}
}

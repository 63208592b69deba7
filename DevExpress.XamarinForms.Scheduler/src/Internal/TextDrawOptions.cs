/*
 * Immutable text settings (colour, font attributes, font family and size), copied from a TextStyle
 * or given directly. The Set methods return modified copies and leave the original unchanged.
 */
using DevExpress.Utils;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class TextDrawOptions : ItemDrawOptions {
		readonly Xamarin.Forms.Color color = DXColor.Default;
		readonly FontAttributes fontAttributes;
		readonly string fontFamily = string.Empty;
		readonly double fontSize;
		/// <summary>
		/// Leaves the colour at DXColor.Default, the family empty, the size at zero and the
		/// attributes at their default value.
		/// </summary>
		public TextDrawOptions() : base() { }
		/// <summary>
		/// Reads the four values from the style; the providers call this constructor only with a
		/// non-null style.
		/// </summary>
		internal TextDrawOptions(TextStyle textStyle) : this(textStyle.Color, textStyle.FontAttributes, textStyle.FontFamily, textStyle.FontSize) { }
		internal TextDrawOptions(Xamarin.Forms.Color textColor, FontAttributes fontAttributes, string fontFamily, double fontSize) {
			this.color = textColor;
			this.fontAttributes = fontAttributes;
			this.fontFamily = fontFamily;
			this.fontSize = fontSize;
		}
		public Xamarin.Forms.Color Color { get { return color; } }
		public FontAttributes FontAttributes { get { return fontAttributes; } }
		public string FontFamily { get { return fontFamily; } }
		public double FontSize { get { return fontSize; } }
		/// <summary>
		/// Returns a new instance, so cached options shared by many items stay unchanged.
		/// </summary>
		public TextDrawOptions SetColor(Xamarin.Forms.Color color) {
			return new TextDrawOptions(color, fontAttributes, fontFamily, fontSize);
		}
		public TextDrawOptions SetFontAttributes(FontAttributes fontAttributes) {
			return new TextDrawOptions(color, fontAttributes, fontFamily, fontSize);
		}
		public TextDrawOptions SetFontFamily(string fontFamily) {
			return new TextDrawOptions(color, fontAttributes, fontFamily, fontSize);
		}
		public TextDrawOptions SetFontSize(double fontSize) {
			return new TextDrawOptions(color, fontAttributes, fontFamily, fontSize);
		}
	}
}

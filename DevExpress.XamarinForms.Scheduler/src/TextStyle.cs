/*
 * Holds text appearance (color, font attributes, font family and size) as bindable properties, so
 * each can be bound or set in markup. ApplyProperties overlays another text style's explicitly set
 * values onto this instance. Clone yields a separate instance, which the other styles use for
 * their nested label and weekday text.
 */
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class TextStyle : ItemStyle {
        public static readonly BindableProperty ColorProperty;
        public static readonly BindableProperty FontAttributesProperty;
        public static readonly BindableProperty FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty;
        static TextStyle() {
            ColorProperty = BindingUtils.Instance.CreateBindableProperty<TextStyle, Color>(o => o.Color, DevExpress.Utils.DXColor.Default);
            FontAttributesProperty = BindingUtils.Instance.CreateBindableProperty<TextStyle, FontAttributes>(o => o.FontAttributes, FontAttributes.None);
            FontFamilyProperty = BindingUtils.Instance.CreateBindableProperty<TextStyle, string>(o => o.FontFamily, null);
            // Unset properties report these defaults, and IsSet lets ApplyProperties tell them
            // apart from values that were assigned.
            FontSizeProperty = BindingUtils.Instance.CreateBindableProperty<TextStyle, double>(o => o.FontSize, -1d);
        }
        public TextStyle() {}
        public Color Color {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        public FontAttributes FontAttributes {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }
        public string FontFamily {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
        /// <summary>
        /// The converter lets markup give a named font size as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        /// <summary>
        /// Only values the source set explicitly are copied. For example, a source with just Color
        /// set changes this instance's Color and leaves font attributes, family and size as they
        /// were. A null source or one that is not a TextStyle changes nothing.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            TextStyle textStyle = style as TextStyle;
            if(textStyle == null)
                return;
            if(textStyle.IsSet(ColorProperty))
                Color = textStyle.Color;
            if(textStyle.IsSet(FontAttributesProperty))
                FontAttributes = textStyle.FontAttributes;
            if(textStyle.IsSet(FontFamilyProperty))
                FontFamily = textStyle.FontFamily;
            if(textStyle.IsSet(FontSizeProperty))
                FontSize = textStyle.FontSize;
        }
        /// <summary>
        /// All four values are assigned through their setters, so each counts as set in the copy.
        /// Used as an ApplyProperties source, the copy therefore overrides every value of the
        /// target.
        /// </summary>
        protected internal override ItemStyle Clone() => new TextStyle() {
            Color = Color,
            FontAttributes = FontAttributes,
            FontFamily = FontFamily,
            FontSize = FontSize,
        };
    }
}

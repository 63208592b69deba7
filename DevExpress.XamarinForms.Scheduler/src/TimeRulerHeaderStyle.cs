/*
 * Holds the bindable appearance settings for the time ruler header: background and alternate
 * background colors, border, padding, text spacing and two text styles. Each setting is a
 * Xamarin.Forms bindable property exposed through a typed wrapper property. ApplyProperties layers
 * another style on top of this one, copying only the values explicitly set there. Clone produces a
 * new style with the same values, cloning the nested text styles.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core.Internal;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public class TimeRulerHeaderStyle : ItemStyle {
        /// <summary>
        /// Colors default to DXColor.Default; the thickness, spacing and text style properties are
        /// created without an explicit default here.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, Color>(o => o.BackgroundColor, DXColor.Default);
        public static readonly BindableProperty AlternateBackgroundColorProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, Color>(o => o.AlternateBackgroundColor, DXColor.Default);
        public static readonly BindableProperty BorderColorProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, Color>(o => o.BorderColor, DXColor.Default);
        public static readonly BindableProperty BorderThicknessProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, Thickness>(o => o.BorderThickness);
        public static readonly BindableProperty ContentPaddingProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, Thickness>(o => o.ContentPadding);
        public static readonly BindableProperty TextSpacingProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, float>(o => o.TextSpacing);
        public static readonly BindableProperty TextStyleProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, TextStyle>(o => o.TextStyle);
        public static readonly BindableProperty AdditionalTextStyleProperty =
            BindingUtils.Instance.CreateBindableProperty<TimeRulerHeaderStyle, TextStyle>(o => o.AdditionalTextStyle);

        public Color BackgroundColor {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }
        public Color AlternateBackgroundColor {
            get { return (Color)GetValue(AlternateBackgroundColorProperty); }
            set { SetValue(AlternateBackgroundColorProperty, value); }
        }
        public Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
        public Thickness BorderThickness {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        public Thickness ContentPadding {
            get { return (Thickness)GetValue(ContentPaddingProperty); }
            set { SetValue(ContentPaddingProperty, value); }
        }
        public float TextSpacing {
            get { return (float)GetValue(TextSpacingProperty); }
            set { SetValue(TextSpacingProperty, value); }
        }
        public TextStyle TextStyle {
            get { return (TextStyle)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        public TextStyle AdditionalTextStyle {
            get { return (TextStyle)GetValue(AdditionalTextStyleProperty); }
            set { SetValue(AdditionalTextStyleProperty, value); }
        }

        /// <summary>
        /// Merges another style into this one. Only properties the source has explicitly set
        /// (IsSet) are copied, so its untouched defaults never overwrite values here; for example,
        /// a source with only BorderColor set changes BorderColor and nothing else. A source of any
        /// other ItemStyle type is ignored.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            var s = style as TimeRulerHeaderStyle;
            if(s == null) return;
            if(s.IsSet(BackgroundColorProperty))
                BackgroundColor = s.BackgroundColor;
            if(s.IsSet(AlternateBackgroundColorProperty))
                AlternateBackgroundColor = s.AlternateBackgroundColor;
            if(s.IsSet(BorderColorProperty))
                BorderColor = s.BorderColor;
            if(s.IsSet(BorderThicknessProperty))
                BorderThickness = s.BorderThickness;
            if(s.IsSet(ContentPaddingProperty))
                ContentPadding = s.ContentPadding;
            if(s.IsSet(TextSpacingProperty))
                TextSpacing = s.TextSpacing;
            // Text styles are merged into this style's existing TextStyle object rather than
            // replaced; if this TextStyle is null, the source's text settings are dropped.
            if(s.IsSet(TextStyleProperty))
                TextStyle?.ApplyProperties(s.TextStyle);
            // AdditionalTextStyle follows the same merge rule.
            if(s.IsSet(AdditionalTextStyleProperty))
                AdditionalTextStyle?.ApplyProperties(s.AdditionalTextStyle);
        }
        /// <summary>
        /// Builds a new style from the current values, including defaults; because every property
        /// is assigned through SetValue, each one counts as set on the copy.
        /// </summary>
        protected internal override ItemStyle Clone() {
            return new TimeRulerHeaderStyle() {
                BackgroundColor = BackgroundColor,
                AlternateBackgroundColor = AlternateBackgroundColor,
                BorderColor = BorderColor,
                BorderThickness = BorderThickness,
                ContentPadding = ContentPadding,
                TextSpacing = TextSpacing,
                TextStyle = (TextStyle)TextStyle?.Clone(),
                AdditionalTextStyle = (TextStyle)AdditionalTextStyle?.Clone()
            };
        }
    }
}

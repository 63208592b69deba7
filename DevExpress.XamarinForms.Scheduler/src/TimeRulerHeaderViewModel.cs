/*
 * Holds the drawing settings for the time ruler's header cell in a day-based view. It covers the
 * background, border, padding and spacing, plus two text styles: one for the main caption and one
 * for the additional caption. Create fills a new model from the style the view resolves for that
 * header. Most public styling properties have no fields of their own. Each one reads from one of
 * three option objects, and on set it gives SetProperty a callback that assigns the matching Set
 * method's result back to that options property. Text and AdditionalText are plain notifying
 * properties backed by their own fields.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using System;
    using DevExpress.XamarinForms.Scheduler.Internal;
    using Xamarin.Forms;

    public class TimeRulerHeaderViewModel : ItemViewModel {
        HeaderDrawOptions drawOptions = new HeaderDrawOptions();
        TextDrawOptions textDrawOptions = new TextDrawOptions();
        TextDrawOptions additionalTextDrawOptions = new TextDrawOptions();
        string text;
        string additionalText;

        /// <summary>
        /// Builds a header model from the view's resolved time ruler header style. The header
        /// options take the style's colors, border, padding and spacing. A null text style becomes
        /// a default TextDrawOptions instead of being wrapped, so the text getters have an options
        /// object to read from.
        /// </summary>
        internal static TimeRulerHeaderViewModel Create(DayViewBase view) {
            // The discard keeps only the evaluation of this property chain; its value is not used
            // below.
            _ = view.ActualVisibleIntervals.Interval;
            var style = view.GetActualTimeRulerHeaderStyle();
            return new TimeRulerHeaderViewModel() {
                DrawOptions = new HeaderDrawOptions(
                    style.BackgroundColor,
                    style.BackgroundColor,
                    style.BorderColor,
                    style.BorderThickness,
                    style.ContentPadding,
                    style.TextSpacing
                ),
                TextDrawOptions = style.TextStyle == null ? new TextDrawOptions() : new TextDrawOptions(style.TextStyle),
                AdditionalTextDrawOptions = style.AdditionalTextStyle == null ? new TextDrawOptions() : new TextDrawOptions(style.AdditionalTextStyle)
            };
        }

        /// <summary>
        /// Caption text that, unlike the style properties, has its own field, so SetProperty stores
        /// the value directly.
        /// </summary>
        internal string Text {
            get { return text; }
            set {
                SetProperty(ref text, value, nameof(Text));
            }
        }
        internal string AdditionalText {
            get { return additionalText; }
            set {
                SetProperty(ref additionalText, value, nameof(AdditionalText));
            }
        }

        /// <summary>
        /// This setter has no field of its own. Because current is a local copy, the ref write
        /// inside SetProperty lands on that local and goes no further. The value is kept only by
        /// the callback, which stores DrawOptions.SetBackgroundColor(value) back into DrawOptions.
        /// For example, setting Red passes the old color in current and Red as the new value; after
        /// the callback runs, the getter reads Red from the new DrawOptions.
        /// </summary>
        public Color BackgroundColor {
            get { return DrawOptions.BackgroundColor; }
            set {
                Color current = BackgroundColor;
                SetProperty(ref current, value, nameof(BackgroundColor), null,
                    new Action<Color, Color>((oldVal, newVal) => {
                        DrawOptions = DrawOptions.SetBackgroundColor(value);
                    })
                );
            }
        }
        /// <summary>
        /// Works the same way as BackgroundColor: the stored value lives in DrawOptions and is
        /// replaced through SetBorderColor in the callback.
        /// </summary>
        public Color BorderColor {
            get { return DrawOptions.BorderColor; }
            set {
                Color current = BorderColor;
                SetProperty(ref current, value, nameof(BorderColor), null,
                    new Action<Color, Color>((oldVal, newVal) => {
                        DrawOptions = DrawOptions.SetBorderColor(value);
                    })
                );
            }
        }
        public Thickness BorderThickness {
            get { return DrawOptions.BorderThickness; }
            set {
                Thickness current = BorderThickness;
                SetProperty(ref current, value, nameof(BorderThickness), null,
                    new Action<Thickness, Thickness>((oldVal, newVal) => {
                        DrawOptions = DrawOptions.SetBorderThickness(value);
                    })
                );
            }
        }
        /// <summary>
        /// Padding and TextSpacing also start from the header options built in Create, so the
        /// style's value stays in place until one of these setters replaces it.
        /// </summary>
        public Thickness ContentPadding {
            get { return DrawOptions.ContentPadding; }
            set {
                Thickness current = ContentPadding;
                SetProperty(ref current, value, nameof(ContentPadding), null,
                    new Action<Thickness, Thickness>((oldVal, newVal) => {
                        DrawOptions = DrawOptions.SetContentPadding(value);
                    })
                );
            }
        }
        public double TextSpacing {
            get { return DrawOptions.TextSpacing; }
            set {
                double current = TextSpacing;
                SetProperty(ref current, value, nameof(TextSpacing), null,
                    new Action<double, double>((oldVal, newVal) => {
                        DrawOptions = DrawOptions.SetTextSpacing(value);
                    })
                );
            }
        }

        /// <summary>
        /// The main text settings read and write TextDrawOptions. Each setter swaps in the object
        /// returned by the matching Set method rather than changing a field here.
        /// </summary>
        public Color TextColor {
            get { return TextDrawOptions.Color; }
            set {
                Color current = TextColor;
                SetProperty(ref current, value, nameof(TextColor), null,
                    new Action<Color, Color>((oldVal, newVal) => {
                        TextDrawOptions = TextDrawOptions.SetColor(value);
                    })
                );
            }
        }
        public FontAttributes TextFontAttributes {
            get { return TextDrawOptions.FontAttributes; }
            set {
                FontAttributes current = TextFontAttributes;
                SetProperty(ref current, value, nameof(TextFontAttributes), null,
                    new Action<FontAttributes, FontAttributes>((oldVal, newVal) => {
                        TextDrawOptions = TextDrawOptions.SetFontAttributes(value);
                    })
                );
            }
        }
        public string TextFontFamily {
            get { return TextDrawOptions.FontFamily; }
            set {
                string current = TextFontFamily;
                SetProperty(ref current, value, nameof(TextFontFamily), null,
                    new Action<string, string>((oldVal, newVal) => {
                        TextDrawOptions = TextDrawOptions.SetFontFamily(value);
                    })
                );
            }
        }
        public double TextFontSize {
            get { return TextDrawOptions.FontSize; }
            set {
                double current = TextFontSize;
                SetProperty(ref current, value, nameof(TextFontSize), null,
                    new Action<double, double>((oldVal, newVal) => {
                        TextDrawOptions = TextDrawOptions.SetFontSize(value);
                    })
                );
            }
        }

        /// <summary>
        /// The additional text settings work the same way on AdditionalTextDrawOptions. It is kept
        /// apart from the main text options so the two captions can be styled separately.
        /// </summary>
        public Color AdditionalTextColor {
            get { return AdditionalTextDrawOptions.Color; }
            set {
                Color current = AdditionalTextColor;
                SetProperty(ref current, value, nameof(AdditionalTextColor), null,
                    new Action<Color, Color>((oldVal, newVal) => {
                        AdditionalTextDrawOptions = AdditionalTextDrawOptions.SetColor(value);
                    })
                );
            }
        }
        public FontAttributes AdditionalTextFontAttributes {
            get { return AdditionalTextDrawOptions.FontAttributes; }
            set {
                FontAttributes current = AdditionalTextFontAttributes;
                SetProperty(ref current, value, nameof(AdditionalTextFontAttributes), null,
                    new Action<FontAttributes, FontAttributes>((oldVal, newVal) => {
                        AdditionalTextDrawOptions = AdditionalTextDrawOptions.SetFontAttributes(value);
                    })
                );
            }
        }
        public string AdditionalTextFontFamily {
            get { return AdditionalTextDrawOptions.FontFamily; }
            set {
                string current = AdditionalTextFontFamily;
                SetProperty(ref current, value, nameof(AdditionalTextFontFamily), null,
                    new Action<string, string>((oldVal, newVal) => {
                        AdditionalTextDrawOptions = AdditionalTextDrawOptions.SetFontFamily(value);
                    })
                );
            }
        }
        public double AdditionalTextFontSize {
            get { return AdditionalTextDrawOptions.FontSize; }
            set {
                double current = AdditionalTextFontSize;
                SetProperty(ref current, value, nameof(AdditionalTextFontSize), null,
                    new Action<double, double>((oldVal, newVal) => {
                        AdditionalTextDrawOptions = AdditionalTextDrawOptions.SetFontSize(value);
                    })
                );
            }
        }
        /// <summary>
        /// These internal setters assign directly without SetProperty, so replacing a whole options
        /// object raises no change notification for the public properties that read from it.
        /// </summary>
        internal HeaderDrawOptions DrawOptions {
            get { return drawOptions; }
            set { drawOptions = value; }
        }
        internal TextDrawOptions TextDrawOptions {
            get { return textDrawOptions; }
            set { textDrawOptions = value; }
        }
        internal TextDrawOptions AdditionalTextDrawOptions {
            get { return additionalTextDrawOptions; }
            set { additionalTextDrawOptions = value; }
        }
    }
}

/*
 * Holds the look of time ruler cells: background, padding, two kinds of tick mark, two labels and
 * an optional customizer. Each label has a nested text style and a composite format string.
 * Default label formats are built once, at type initialization, from a shared TimeFormatInfo.
 * ApplyProperties merges explicitly set values from another cell style and merges nested text
 * styles into the existing ones rather than replacing them. Clone produces a copy whose text
 * styles are cloned as well.
 */
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class TimeRulerCellStyle : ItemStyle {
        public static readonly BindableProperty CustomizerProperty;
        public static readonly BindableProperty BackgroundColorProperty;
        public static readonly BindableProperty IntervalTickLengthProperty;
        public static readonly BindableProperty IntervalTickColorProperty;
        public static readonly BindableProperty SlotTickLengthProperty;
        public static readonly BindableProperty SlotTickColorProperty;
        public static readonly BindableProperty TickThicknessProperty;
        public static readonly BindableProperty ContentPaddingProperty;
        public static readonly BindableProperty IntervalLabelTextStyleProperty;
        public static readonly BindableProperty IntervalLabelFormatProperty;
        public static readonly BindableProperty SlotLabelTextStyleProperty;
        public static readonly BindableProperty SlotLabelFormatProperty;
        /// <summary>
        /// One instance serves every cell style, and it is read only while building the default
        /// format strings below.
        /// </summary>
        static readonly TimeFormatInfo TimeFormatInfo;
        static TimeRulerCellStyle() {
            // Initialization must happen before the property registrations, because the
            // IntervalLabelFormat and SlotLabelFormat defaults read its format fields at that
            // point.
            TimeFormatInfo = new TimeFormatInfo();
            TimeFormatInfo.Initialize();
            CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, ITimeRulerCellCustomizer>(o => o.Customizer, null);
            BackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, Color>(o => o.BackgroundColor, DevExpress.Utils.DXColor.Default);
            IntervalTickLengthProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, double>(o => o.IntervalTickLength, 0);
            IntervalTickColorProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, Color>(o => o.IntervalTickColor, DevExpress.Utils.DXColor.Default);
            SlotTickLengthProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, double>(o => o.SlotTickLength, 0);
            SlotTickColorProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, Color>(o => o.SlotTickColor, DevExpress.Utils.DXColor.Default);
            TickThicknessProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, double>(o => o.TickThickness, 0);
            ContentPaddingProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, Thickness>(o => o.ContentPadding, new Thickness());
            // Both label text styles default to null. Since ApplyProperties only merges into text
            // styles that already exist, one must be assigned here before a merge can change label
            // text.
            IntervalLabelTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, TextStyle>(o => o.IntervalLabelTextStyle, null);
            // The default interval label uses argument 0 twice: first with the hour-only pattern,
            // then, after a space, with the designator-only pattern. The slot label default
            // formats the same argument with the minutes-only pattern alone.
            IntervalLabelFormatProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, string>(o => o.IntervalLabelFormat, "{0:" + TimeFormatInfo.HourOnlyFormat + "} {0:" + TimeFormatInfo.TimeDesignatorOnlyFormat + "}");
            SlotLabelTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, TextStyle>(o => o.SlotLabelTextStyle, null);
            SlotLabelFormatProperty = BindingUtils.Instance.CreateBindableProperty<TimeRulerCellStyle, string>(o => o.SlotLabelFormat, "{0:" + TimeFormatInfo.MinutesOnlyFormat + "}");
        }
        public TimeRulerCellStyle() { }
        /// <summary>
        /// The customizer is held by reference, and Clone and ApplyProperties pass the same object
        /// along rather than copying it.
        /// </summary>
        public ITimeRulerCellCustomizer Customizer {
            get { return (ITimeRulerCellCustomizer)GetValue(CustomizerProperty); }
            set { SetValue(CustomizerProperty, value); }
        }
        public Color BackgroundColor { get { return (Color)GetValue(BackgroundColorProperty); } set { SetValue(BackgroundColorProperty, value); } }
        /// <summary>
        /// Tick length and color are set separately for interval and slot ticks, but both kinds
        /// share the single TickThickness value.
        /// </summary>
        public double IntervalTickLength { get { return (double)GetValue(IntervalTickLengthProperty); } set { SetValue(IntervalTickLengthProperty, value); } }
        public Color IntervalTickColor { get { return (Color)GetValue(IntervalTickColorProperty); } set { SetValue(IntervalTickColorProperty, value); } }
        public double SlotTickLength { get { return (double)GetValue(SlotTickLengthProperty); } set { SetValue(SlotTickLengthProperty, value); } }
        public Color SlotTickColor { get { return (Color)GetValue(SlotTickColorProperty); } set { SetValue(SlotTickColorProperty, value); } }
        public double TickThickness { get { return (double)GetValue(TickThicknessProperty); } set { SetValue(TickThicknessProperty, value); } }
        public Thickness ContentPadding { get { return (Thickness)GetValue(ContentPaddingProperty); } set { SetValue(ContentPaddingProperty, value); } }
        public TextStyle IntervalLabelTextStyle { get { return (TextStyle)GetValue(IntervalLabelTextStyleProperty); } set { SetValue(IntervalLabelTextStyleProperty, value); } }
        public string IntervalLabelFormat { get { return (string)GetValue(IntervalLabelFormatProperty); } set { SetValue(IntervalLabelFormatProperty, value); } }
        public TextStyle SlotLabelTextStyle { get { return (TextStyle)GetValue(SlotLabelTextStyleProperty); } set { SetValue(SlotLabelTextStyleProperty, value); } }
        public string SlotLabelFormat { get { return (string)GetValue(SlotLabelFormatProperty); } set { SetValue(SlotLabelFormatProperty, value); } }
        /// <summary>
        /// Plain values and format strings are copied only when the source set them. A null source
        /// or one of another type changes nothing.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            var cellStyle = style as TimeRulerCellStyle;
            if(cellStyle == null)
                return;
            if(cellStyle.IsSet(CustomizerProperty))
                Customizer = cellStyle.Customizer;
            if(cellStyle.IsSet(BackgroundColorProperty))
                BackgroundColor = cellStyle.BackgroundColor;
            if(cellStyle.IsSet(IntervalTickLengthProperty))
                IntervalTickLength = cellStyle.IntervalTickLength;
            if(cellStyle.IsSet(IntervalTickColorProperty))
                IntervalTickColor = cellStyle.IntervalTickColor;
            if(cellStyle.IsSet(SlotTickLengthProperty))
                SlotTickLength = cellStyle.SlotTickLength;
            if(cellStyle.IsSet(SlotTickColorProperty))
                SlotTickColor = cellStyle.SlotTickColor;
            if(cellStyle.IsSet(TickThicknessProperty))
                TickThickness = cellStyle.TickThickness;
            if(cellStyle.IsSet(ContentPaddingProperty))
                ContentPadding = cellStyle.ContentPadding;
            if(cellStyle.IsSet(ContentPaddingProperty))
                ContentPadding = cellStyle.ContentPadding;
            // Nested styles are merged, not assigned. If this instance holds a TextStyle, the
            // source text style's set values are overlaid onto it. If it holds none, the
            // null-conditional call skips the source's text style entirely. A source text style
            // explicitly set to null is ignored by TextStyle.ApplyProperties.
            if(cellStyle.IsSet(IntervalLabelTextStyleProperty))
                IntervalLabelTextStyle?.ApplyProperties(cellStyle.IntervalLabelTextStyle);
            if(cellStyle.IsSet(SlotLabelTextStyleProperty))
                SlotLabelTextStyle?.ApplyProperties(cellStyle.SlotLabelTextStyle);
            // For example, a source that set only SlotLabelFormat replaces this instance's slot
            // label format. The interval format keeps its own value or the default.
            if(cellStyle.IsSet(SlotLabelFormatProperty))
                SlotLabelFormat = cellStyle.SlotLabelFormat;
            if(cellStyle.IsSet(IntervalLabelFormatProperty))
                IntervalLabelFormat = cellStyle.IntervalLabelFormat;
        }
        /// <summary>
        /// Text styles are cloned, so editing the copy's label fonts leaves this instance
        /// unchanged, while the customizer is shared. Because every property is assigned, all of
        /// them count as set in the copy, including text styles that are null.
        /// </summary>
        protected internal override ItemStyle Clone() => new TimeRulerCellStyle() {
            Customizer = Customizer,
            BackgroundColor = BackgroundColor,
            IntervalTickLength = IntervalTickLength,
            IntervalTickColor = IntervalTickColor,
            SlotTickLength = SlotTickLength,
            SlotTickColor = SlotTickColor,
            TickThickness = TickThickness,
            ContentPadding = ContentPadding,
            IntervalLabelTextStyle = IntervalLabelTextStyle?.Clone() as TextStyle,
            SlotLabelTextStyle = SlotLabelTextStyle?.Clone() as TextStyle,
            IntervalLabelFormat = IntervalLabelFormat,
            SlotLabelFormat = SlotLabelFormat
        };
    }
}

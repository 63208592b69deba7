/*
 * Keeps the look of a day view header item as bindable properties. It adds a today day-number
 * background, day-number text styles, name-to-number spacing and a customizer to the header values
 * inherited from HeaderItemStyle. The static constructor registers each property once, and the
 * accessors read and write through those registrations. ApplyProperties overlays a source style in
 * two stages: the base header values first, then this type's own values, copying only what the
 * source has set. Clone returns a copy that shares the customizer and takes each text style
 * through that style's own Clone.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core;
using DevExpress.XamarinForms.Core.Internal;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public class DayViewHeaderItemStyle : HeaderItemStyle {
        public static readonly BindableProperty TodayDayNumberBackgroundColorProperty;
        public static readonly BindableProperty CustomizerProperty;
        public static readonly BindableProperty TextSpacingProperty;
        public static readonly BindableProperty DayNumberTextStyleProperty;
        public static readonly BindableProperty TodayDayNumberTextStyleProperty;
        /// <summary>
        /// Each registration passes a selector for the matching property, OneWay mode and a
        /// default. The defaults are DXColor.Default for the color, 0.0 for the spacing, and null
        /// for the customizer and both text styles.
        /// </summary>
        static DayViewHeaderItemStyle() {
            TodayDayNumberBackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<DayViewHeaderItemStyle, Color>(o => o.TodayDayNumberBackgroundColor, DXColor.Default, BindingMode.OneWay, null, null, null, null, null);
            CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<DayViewHeaderItemStyle, IDayViewHeaderItemCustomizer>(o => o.Customizer, null, BindingMode.OneWay, null, null, null, null, null);
            TextSpacingProperty = BindingUtils.Instance.CreateBindableProperty<DayViewHeaderItemStyle, double>(o => o.TextSpacing, 0.0, BindingMode.OneWay, null, null, null, null, null);
            DayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewHeaderItemStyle, TextStyle>(o => o.DayNumberTextStyle, null, BindingMode.OneWay, null, null, null, null, null);
            TodayDayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<DayViewHeaderItemStyle, TextStyle>(o => o.TodayDayNumberTextStyle, null, BindingMode.OneWay, null, null, null, null, null);
        }
        public DayViewHeaderItemStyle() {
        }
        /// <summary>
        /// Gets or sets the background color of the day number for the current day
        /// </summary>
        public Color TodayDayNumberBackgroundColor {
            get {
                return (Color)GetValue(TodayDayNumberBackgroundColorProperty);
            }
            set {
                SetValue(TodayDayNumberBackgroundColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the customizer providing header item with the style
        /// </summary>
        public IDayViewHeaderItemCustomizer Customizer {
            get {
                return (IDayViewHeaderItemCustomizer)GetValue(CustomizerProperty);
            }
            set {
                SetValue(CustomizerProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the space between day name and number
        /// </summary>
        public double TextSpacing {
            get {
                return (double)GetValue(TextSpacingProperty);
            }
            set {
                SetValue(TextSpacingProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text style of the day number
        /// </summary>
        public TextStyle DayNumberTextStyle {
            get {
                return (TextStyle)GetValue(DayNumberTextStyleProperty);
            }
            set {
                SetValue(DayNumberTextStyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text style of the day number for the current day
        /// </summary>
        public TextStyle TodayDayNumberTextStyle {
            get {
                return (TextStyle)GetValue(TodayDayNumberTextStyleProperty);
            }
            set {
                SetValue(TodayDayNumberTextStyleProperty, value);
            }
        }
        /// <summary>
        /// A source that is not a DayViewHeaderItemStyle still contributes its header values
        /// through the base call, then stops at the type check. Each remaining value is copied only
        /// when IsSet is true on the source, so unset source properties never overwrite values
        /// here. A value set explicitly, even one equal to its default, does count as set.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            base.ApplyProperties(style);
            DayViewHeaderItemStyle dayViewHeaderItemStyle = style as DayViewHeaderItemStyle;
            if(dayViewHeaderItemStyle == null)
                return;
            if(dayViewHeaderItemStyle.IsSet(TodayDayNumberBackgroundColorProperty))
                TodayDayNumberBackgroundColor = dayViewHeaderItemStyle.TodayDayNumberBackgroundColor;
            if(dayViewHeaderItemStyle.IsSet(CustomizerProperty))
                Customizer = dayViewHeaderItemStyle.Customizer;
            if(dayViewHeaderItemStyle.IsSet(TextSpacingProperty))
                TextSpacing = dayViewHeaderItemStyle.TextSpacing;
            // Text styles are merged into this instance's existing object rather than replaced.
            // When that object is null, ?. skips the merge and the day number style stays null.
            if(dayViewHeaderItemStyle.IsSet(DayNumberTextStyleProperty))
                DayNumberTextStyle?.ApplyProperties(dayViewHeaderItemStyle.DayNumberTextStyle);
            if(dayViewHeaderItemStyle.IsSet(TodayDayNumberTextStyleProperty))
                TodayDayNumberTextStyle?.ApplyProperties(dayViewHeaderItemStyle.TodayDayNumberTextStyle);
        }
        /// <summary>
        /// Colors and spacing copy by value, and the customizer by reference. Every property is
        /// assigned in the initializer, so all of them count as set on the copy and would pass the
        /// IsSet checks if the copy were applied to another style.
        /// </summary>
        protected internal override ItemStyle Clone() {
            return new DayViewHeaderItemStyle() {
                BackgroundColor = BackgroundColor,
                BorderColor = BorderColor,
                BorderThickness = BorderThickness,
                ContentPadding = ContentPadding,
                TodayDayNumberBackgroundColor = TodayDayNumberBackgroundColor,
                Customizer = Customizer,
                TextSpacing = TextSpacing,
                WeekDayTextStyle = (TextStyle)WeekDayTextStyle?.Clone(),
                DayNumberTextStyle = (TextStyle)DayNumberTextStyle?.Clone(),
                TodayWeekDayTextStyle = (TextStyle)TodayWeekDayTextStyle?.Clone(),
                TodayDayNumberTextStyle = (TextStyle)TodayDayNumberTextStyle?.Clone()
            };
        }
    }
}

/*
 * Extends the header item style with a customizer property. The customizer is merged after the
 * inherited header values, and copies carry it along with cloned text styles.
 */
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class MonthViewHeaderItemStyle : HeaderItemStyle {
        public static readonly BindableProperty CustomizerProperty;
        static MonthViewHeaderItemStyle() {
            CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewHeaderItemStyle, IMonthViewHeaderItemCustomizer>(o => o.Customizer, null);
        }
        public MonthViewHeaderItemStyle() {
        }
        public IMonthViewHeaderItemCustomizer Customizer {
            get { return (IMonthViewHeaderItemCustomizer)GetValue(CustomizerProperty); }
            set { SetValue(CustomizerProperty, value); }
        }
        /// <summary>
        /// Inherited values are merged first, even when style is some other kind of header style.
        /// The customizer is taken only when the source set it explicitly, so an unset source never
        /// overwrites a local customizer with the null default.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            base.ApplyProperties(style);
            MonthViewHeaderItemStyle headerItemStyle = style as MonthViewHeaderItemStyle;
            if(headerItemStyle == null)
                return;
            if(headerItemStyle.IsSet(CustomizerProperty))
                Customizer = headerItemStyle.Customizer;
        }
        /// <summary>
        /// Nested text styles are cloned, so the copy's fonts can change without affecting this
        /// instance, while both instances share the same customizer object.
        /// </summary>
        protected internal override ItemStyle Clone() => new MonthViewHeaderItemStyle() {
            BackgroundColor = BackgroundColor,
            BorderColor = BorderColor,
            BorderThickness = BorderThickness,
            ContentPadding = ContentPadding,
            Customizer = Customizer,
            WeekDayTextStyle = WeekDayTextStyle?.Clone() as TextStyle,
            TodayWeekDayTextStyle = TodayWeekDayTextStyle?.Clone() as TextStyle
        };
    }
}

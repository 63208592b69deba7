using System;
using Xamarin.Forms;
using DevExpress.Utils;
using DevExpress.XamarinForms.Core;
using DevExpress.XamarinForms.Core.Internal;
using System.Linq.Expressions;
namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>
    /// Base for header item styles. It holds the background, border, padding and the week-day text
    /// styles for ordinary days and for today.
    /// </summary>
    public abstract class HeaderItemStyle : ItemStyle {
        public static readonly BindableProperty BackgroundColorProperty;
        public static readonly BindableProperty BorderColorProperty;
        public static readonly BindableProperty BorderThicknessProperty;
        public static readonly BindableProperty ContentPaddingProperty;
        public static readonly BindableProperty WeekDayTextStyleProperty;
        public static readonly BindableProperty TodayWeekDayTextStyleProperty;
        static HeaderItemStyle() {
            BackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, Color>(o => o.BackgroundColor, DXColor.Default, BindingMode.OneWay, null, null, null, null, null);
            BorderColorProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, Color>(o => o.BorderColor, DXColor.Default, BindingMode.OneWay, null, null, null, null, null);
            // default(Thickness) is 0 on all four sides, so with no value set there is no border
            // and no padding.
            BorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, Thickness>(o => o.BorderThickness, default(Thickness), BindingMode.OneWay, null, null, null, null, null);
            ContentPaddingProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, Thickness>(o => o.ContentPadding, default(Thickness), BindingMode.OneWay, null, null, null, null, null);
            WeekDayTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, TextStyle>(o => o.WeekDayTextStyle, null, BindingMode.OneWay, null, null, null, null, null);
            TodayWeekDayTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<HeaderItemStyle, TextStyle>(o => o.TodayWeekDayTextStyle, null, BindingMode.OneWay, null, null, null, null, null);
        }
        protected HeaderItemStyle() {
        }
        /// <summary>
        /// Gets or sets the background color of a header cell. This is a bindable property.
        /// </summary>
        public Color BackgroundColor {
            get {
                return (Color)GetValue(BackgroundColorProperty);
            }
            set {
                SetValue(BackgroundColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the border around an individual header item. This is a bindable property.
        /// </summary>
        public Color BorderColor {
            get {
                return (Color)GetValue(BorderColorProperty);
            }
            set {
                SetValue(BorderColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the thickness of the border around an individual header item. This is a bindable property.
        /// </summary>
        public Thickness BorderThickness {
            get {
                return (Thickness)GetValue(BorderThicknessProperty);
            }
            set {
                SetValue(BorderThicknessProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the padding within an individual header cell. This is a bindable property.
        /// </summary>
        public Thickness ContentPadding {
            get {
                return (Thickness)GetValue(ContentPaddingProperty);
            }
            set {
                SetValue(ContentPaddingProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text style applied to the day of week text in a header cell. This is a bindable property.
        /// </summary>
        public TextStyle WeekDayTextStyle {
            get {
                return (TextStyle)GetValue(WeekDayTextStyleProperty);
            }
            set {
                SetValue(WeekDayTextStyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text style applied to the day of week text in a current day header cell. This is a bindable property.
        /// </summary>
        public TextStyle TodayWeekDayTextStyle {
            get {
                return (TextStyle)GetValue(TodayWeekDayTextStyleProperty);
            }
            set {
                SetValue(TodayWeekDayTextStyleProperty, value);
            }
        }

		/// <summary>
		/// Copies only the values explicitly set on style, so a partial style layered over a full
		/// one changes just those values. A null source or one that is not a header style leaves
		/// this style unchanged.
		/// </summary>
		protected internal override void ApplyProperties(ItemStyle style) {
			HeaderItemStyle headerStyle = style as HeaderItemStyle;
			if(headerStyle == null)
				return;
			if(headerStyle.IsSet(BackgroundColorProperty))
				BackgroundColor = headerStyle.BackgroundColor;
			if(headerStyle.IsSet(BorderColorProperty))
				BorderColor = headerStyle.BorderColor;
			if(headerStyle.IsSet(BorderThicknessProperty))
				BorderThickness = headerStyle.BorderThickness;
			if(headerStyle.IsSet(ContentPaddingProperty))
				ContentPadding = headerStyle.ContentPadding;
			// The week-day text styles are merged, not replaced: the source's set values go into
			// this style's existing TextStyle. Nothing happens when this style has none.
			if(headerStyle.IsSet(WeekDayTextStyleProperty))
				WeekDayTextStyle?.ApplyProperties(headerStyle.WeekDayTextStyle);
			if(headerStyle.IsSet(TodayWeekDayTextStyleProperty))
				TodayWeekDayTextStyle?.ApplyProperties(headerStyle.TodayWeekDayTextStyle);
		}
	}
}

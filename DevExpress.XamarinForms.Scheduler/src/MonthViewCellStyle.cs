/*
 * Keeps the look of a month view cell as bindable properties. It adds a customizer, four
 * day-number text styles, a today day-number background, a day-number height, a month separation
 * border thickness and three date format strings to the cell values inherited from CellStyle. The
 * static constructor registers every property once, and the accessors go through GetValue and
 * SetValue. ApplyProperties overlays a source style after the base cell step, copying only set
 * values. Clone builds a copy with cloned text styles.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core;
using System.Linq.Expressions;
using Xamarin.Forms;
using DevExpress.XamarinForms.Core.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public class MonthViewCellStyle : CellStyle {
        public static readonly BindableProperty CustomizerProperty;
		public static readonly BindableProperty DayNumberTextStyleProperty;
		public static readonly BindableProperty TodayDayNumberTextStyleProperty;
		public static readonly BindableProperty TodayDayNumberBackgroundColorProperty;
		public static readonly BindableProperty DayNumberHeightProperty;
		public static readonly BindableProperty MonthSeparationBorderThicknessProperty;
		public static readonly BindableProperty FirstDayOfMonthDayNumberTextStyleProperty;
		public static readonly BindableProperty TodayFirstDayOfMonthDayNumberTextStyleProperty;
		public static readonly BindableProperty FirstDayOfYearStringFormatProperty;
		public static readonly BindableProperty FirstDayOfMonthStringFormatProperty;
		public static readonly BindableProperty DayStringFormatProperty;

		/// <summary>
		/// Every registration uses OneWay mode. Defaults are null for the customizer and the four
		/// text styles, DXColor.Default for the background color, zero for the two double values,
		/// and format strings for the three date labels, with the day one taken from
		/// DateTimeFormatHelper.
		/// </summary>
		static MonthViewCellStyle() {
			CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, IMonthViewCellCustomizer>(o => o.Customizer, null, BindingMode.OneWay);
			DayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, TextStyle>(o => o.DayNumberTextStyle, null, BindingMode.OneWay);
			TodayDayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, TextStyle>(o => o.TodayDayNumberTextStyle, null, BindingMode.OneWay);
			TodayDayNumberBackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, Color>(o => o.TodayDayNumberBackgroundColor, DXColor.Default, BindingMode.OneWay);
			DayNumberHeightProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, double>(o => o.DayNumberHeight, (double)0, BindingMode.OneWay);
			MonthSeparationBorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, double>(o => o.MonthSeparationBorderThickness, 0d, BindingMode.OneWay);
			FirstDayOfMonthDayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, TextStyle>(o => o.FirstDayOfMonthDayNumberTextStyle, null, BindingMode.OneWay);
			TodayFirstDayOfMonthDayNumberTextStyleProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, TextStyle>(o => o.TodayFirstDayOfMonthDayNumberTextStyle, null, BindingMode.OneWay);
			// For a date argument, "{0:yyyy}" yields the four-digit year and "{0:MMM}" the
			// abbreviated month name; both are standard .NET custom date format specifiers.
			FirstDayOfYearStringFormatProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, string>(o => o.FirstDayOfYearStringFormat, "{0:yyyy}", BindingMode.OneWay);
			FirstDayOfMonthStringFormatProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, string>(o => o.FirstDayOfMonthStringFormat, "{0:MMM}", BindingMode.OneWay);
			DayStringFormatProperty = BindingUtils.Instance.CreateBindableProperty<MonthViewCellStyle, string>(o => o.DayStringFormat, Internal.DateTimeFormatHelper.DayNumberStringFormat, BindingMode.OneWay);
		}

		public MonthViewCellStyle() {
		}

		/// <summary>
		/// Shared by reference, since ApplyProperties and Clone both assign the same customizer
		/// object rather than copying it.
		/// </summary>
		public IMonthViewCellCustomizer Customizer {
            get { return (IMonthViewCellCustomizer)GetValue(CustomizerProperty); }
            set { SetValue(CustomizerProperty, value); }
        }

		public TextStyle DayNumberTextStyle {
			get { return (TextStyle)GetValue(DayNumberTextStyleProperty); }
			set { SetValue(DayNumberTextStyleProperty, value); }
		}

		public TextStyle TodayDayNumberTextStyle {
			get { return (TextStyle)GetValue(TodayDayNumberTextStyleProperty); }
			set { SetValue(TodayDayNumberTextStyleProperty, value); }
		}

		public Color TodayDayNumberBackgroundColor {
			get { return (Color)GetValue(TodayDayNumberBackgroundColorProperty); }
			set { SetValue(TodayDayNumberBackgroundColorProperty, value); }
		}

		public double DayNumberHeight {
			get { return (double)GetValue(DayNumberHeightProperty); }
			set { SetValue(DayNumberHeightProperty, value); }
		}

		public double MonthSeparationBorderThickness {
			get { return (double)GetValue(MonthSeparationBorderThicknessProperty); }
			set { SetValue(MonthSeparationBorderThicknessProperty, value); }
		}

		public TextStyle FirstDayOfMonthDayNumberTextStyle {
			get { return (TextStyle)GetValue(FirstDayOfMonthDayNumberTextStyleProperty); }
			set { SetValue(FirstDayOfMonthDayNumberTextStyleProperty, value); }
		}

		public TextStyle TodayFirstDayOfMonthDayNumberTextStyle {
			get { return (TextStyle)GetValue(TodayFirstDayOfMonthDayNumberTextStyleProperty); }
			set { SetValue(TodayFirstDayOfMonthDayNumberTextStyleProperty, value); }
		}

		public string FirstDayOfYearStringFormat {
			get { return (string)GetValue(FirstDayOfYearStringFormatProperty); }
			set { SetValue(FirstDayOfYearStringFormatProperty, value); }
		}

		public string FirstDayOfMonthStringFormat {
			get { return (string)GetValue(FirstDayOfMonthStringFormatProperty); }
			set { SetValue(FirstDayOfMonthStringFormatProperty, value); }
		}

		public string DayStringFormat {
			get { return (string)GetValue(DayStringFormatProperty); }
			set { SetValue(DayStringFormatProperty, value); }
		}

		/// <summary>
		/// The base call runs first for every source. Only a MonthViewCellStyle source goes on to
		/// the checks below; any other ItemStyle leaves this type's own values untouched. The
		/// customizer, color, numbers and format strings are replaced whenever IsSet is true on the
		/// source, which includes values set explicitly to their defaults, and are kept otherwise.
		/// </summary>
		protected internal override void ApplyProperties(ItemStyle style) {
			base.ApplyProperties(style);
			MonthViewCellStyle monthViewCellStyle = style as MonthViewCellStyle;
			if(monthViewCellStyle == null)
				return;
			if(monthViewCellStyle.IsSet(CustomizerProperty))
				Customizer = monthViewCellStyle.Customizer;
			// Text styles are merged instead of replaced: the source's text style is applied into
			// this instance's existing object. If this instance holds null there, ?. skips the
			// step, so a source text style is never adopted into an empty slot. The other three
			// text styles below follow the same rule.
			if(monthViewCellStyle.IsSet(DayNumberTextStyleProperty))
				DayNumberTextStyle?.ApplyProperties(monthViewCellStyle.DayNumberTextStyle);
			if(monthViewCellStyle.IsSet(TodayDayNumberTextStyleProperty))
				TodayDayNumberTextStyle?.ApplyProperties(monthViewCellStyle.TodayDayNumberTextStyle);
			if(monthViewCellStyle.IsSet(TodayDayNumberBackgroundColorProperty))
				TodayDayNumberBackgroundColor = monthViewCellStyle.TodayDayNumberBackgroundColor;
			if(monthViewCellStyle.IsSet(DayNumberHeightProperty))
				DayNumberHeight = monthViewCellStyle.DayNumberHeight;
			if(monthViewCellStyle.IsSet(FirstDayOfYearStringFormatProperty))
				FirstDayOfYearStringFormat = monthViewCellStyle.FirstDayOfYearStringFormat;
			if(monthViewCellStyle.IsSet(FirstDayOfMonthStringFormatProperty))
				FirstDayOfMonthStringFormat = monthViewCellStyle.FirstDayOfMonthStringFormat;
			if(monthViewCellStyle.IsSet(DayStringFormatProperty))
				DayStringFormat = monthViewCellStyle.DayStringFormat;
			if(monthViewCellStyle.IsSet(MonthSeparationBorderThicknessProperty))
				MonthSeparationBorderThickness = monthViewCellStyle.MonthSeparationBorderThickness;
			if(monthViewCellStyle.IsSet(FirstDayOfMonthDayNumberTextStyleProperty))
				FirstDayOfMonthDayNumberTextStyle?.ApplyProperties(monthViewCellStyle.FirstDayOfMonthDayNumberTextStyle);
			if(monthViewCellStyle.IsSet(TodayFirstDayOfMonthDayNumberTextStyleProperty))
				TodayFirstDayOfMonthDayNumberTextStyle?.ApplyProperties(monthViewCellStyle.TodayFirstDayOfMonthDayNumberTextStyle);
		}

		/// <summary>
		/// Builds a new MonthViewCellStyle from this instance's values, including the inherited
		/// LeftBorderThickness, BottomBorderThickness, BackgroundColor, TodayBackgroundColor and
		/// BorderColor. Colors and numbers copy by value, strings and the customizer by reference,
		/// and each text style goes through its own Clone, with null kept as null. Every listed
		/// property is assigned in the initializer, so each counts as set on the copy. Applying the
		/// copy to another MonthViewCellStyle would therefore pass every IsSet check for this
		/// type's own properties.
		/// </summary>
		protected internal override ItemStyle Clone() {
			return new MonthViewCellStyle() {
				Customizer = Customizer,
				LeftBorderThickness = LeftBorderThickness,
				BottomBorderThickness = BottomBorderThickness,
				BackgroundColor = BackgroundColor,
				TodayBackgroundColor = TodayBackgroundColor,
				BorderColor = BorderColor,
				DayNumberTextStyle = (TextStyle)DayNumberTextStyle?.Clone(),
				TodayDayNumberTextStyle = (TextStyle)TodayDayNumberTextStyle?.Clone(),
				TodayDayNumberBackgroundColor = TodayDayNumberBackgroundColor,
				DayNumberHeight = DayNumberHeight,
				FirstDayOfYearStringFormat = FirstDayOfYearStringFormat,
				FirstDayOfMonthStringFormat = FirstDayOfMonthStringFormat,
				DayStringFormat = DayStringFormat,
				MonthSeparationBorderThickness = MonthSeparationBorderThickness,
				FirstDayOfMonthDayNumberTextStyle = (TextStyle)FirstDayOfMonthDayNumberTextStyle?.Clone(),
				TodayFirstDayOfMonthDayNumberTextStyle = (TextStyle)TodayFirstDayOfMonthDayNumberTextStyle?.Clone(),
			};
		}
    }
}

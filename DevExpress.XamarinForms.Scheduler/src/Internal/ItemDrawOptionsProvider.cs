/*
 * Builds and caches drawing settings for scheduler view models. Each provider wraps one style.
 * ProvideAndCustomizeOptions first assigns options taken from a cache keyed by an integer that the
 * subclass computes from the view model's state, and then, if asked, lets the style's customizer
 * adjust the view model. Options are created once per key and then shared, so every view model
 * state that affects them has to be encoded in the key. Providers that draw text keep a second
 * cache for text settings, and each call site chooses that cache's key.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	class AppointmentDrawOptionsProvider : ItemWithTextDrawOptionsProvider<AppointmentStyle, AppointmentViewModel, AppointmentDrawOptions> {
		public AppointmentDrawOptionsProvider(AppointmentStyle aptStyle) : base(aptStyle) { }
		/// <summary>
		/// All appointments share one text options object under the constant key 0, built from the
		/// style's TextStyle on first use.
		/// </summary>
		protected override void ProvideOptions(AppointmentViewModel vm) {
			var style = ItemStyle;
			vm.DrawOptions = Get(vm);
			vm.TextDrawOptions = Get(0, style.TextStyle);
		}
		protected override void CustomizeOptions(AppointmentViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		/// <summary>
		/// Keyed by the ARGB value of the label colour, so appointments with the same label colour
		/// share one options object.
		/// </summary>
		protected override int CreateKey(AppointmentViewModel vm) {
			return vm.Label.Color.ToArgb();
		}
		protected override AppointmentDrawOptions CreateNewOptions(AppointmentViewModel vm) {
			var style = ItemStyle;
			return new AppointmentDrawOptions(vm.Label.Color, style.BorderColor, style.BorderThickness, style.ContentPadding,
				style.StatusWidth, style.IconTintColor);
		}
	}
	class DayCellDrawOptionsProvider : ItemDrawOptionsProvider<DayViewCellStyle, DayViewCellViewModel, CellDrawOptions> {
		public DayCellDrawOptionsProvider(DayViewCellStyle cellStyle) : base(cellStyle) { }
		protected override void ProvideOptions(DayViewCellViewModel vm) {
			vm.DrawOptions = Get(vm);
		}
		protected override void CustomizeOptions(DayViewCellViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		/// <summary>
		/// Combines three flags into one int, and each of the eight combinations gives its own
		/// value. For example, today, work time and boundary give 4|1|22 = 23, and the opposite
		/// states give 8|2|50 = 58.
		/// </summary>
		protected override int CreateKey(DayViewCellViewModel vm) {
			return (vm.IsToday ? 4 : 8) | (vm.IsWorkTime? 1 : 2) | (vm.IsIntervalBoundary? 22 : 50);
		}
		protected override CellDrawOptions CreateNewOptions(DayViewCellViewModel vm) {
			var style = ItemStyle;
			// Today takes priority over work time when the background is chosen.
			Color color = vm.IsToday ? style.TodayBackgroundColor : vm.IsWorkTime? style.WorkTimeBackgroundColor : style.BackgroundColor;
			Color leftBorderColor = style.BorderColor;
			// Boundary cells draw the bottom line in the main border colour, and other slots use
			// the slot border colour.
			Color bottomBorderColor = vm.IsIntervalBoundary ? leftBorderColor : style.SlotBorderColor;
			return new CellDrawOptions(color, color, leftBorderColor, bottomBorderColor, style.LeftBorderThickness, style.BottomBorderThickness);
		}
	}
	class AllDayCellDrawOptionsProvider : ItemDrawOptionsProvider<AllDayAreaCellStyle, AllDayAreaCellViewModel, CellDrawOptions> {
		public AllDayCellDrawOptionsProvider(AllDayAreaCellStyle cellStyle) : base(cellStyle) { }
		protected override void ProvideOptions(AllDayAreaCellViewModel vm) {
			vm.DrawOptions = Get(vm);
		}
		protected override void CustomizeOptions(AllDayAreaCellViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer!= null)
				customizer.Customize(vm);
		}
		protected override int CreateKey(AllDayAreaCellViewModel vm) {
			// Only the today state affects all-day cells, so at most two options objects are
			// created.
			return vm.IsToday ? 4 : 8;
		}
		protected override CellDrawOptions CreateNewOptions(AllDayAreaCellViewModel vm) {
			var style = ItemStyle;
			Color color = vm.IsToday ? style.TodayBackgroundColor : style.BackgroundColor;
			Color borderColor = style.BorderColor;
			Color bottomBorderColor = style.BorderColor;
			return new CellDrawOptions(color, color, borderColor, bottomBorderColor, style.LeftBorderThickness, 
				style.BottomBorderThickness);
		}
	}
	class MonthCellDrawOptionsProvider : ItemWithTextDrawOptionsProvider<MonthViewCellStyle, MonthViewCellViewModel, CellDrawOptions> {
		public MonthCellDrawOptionsProvider(MonthViewCellStyle cellStyle) : base(cellStyle) { }
		protected override void ProvideOptions(MonthViewCellViewModel vm) {
			var style = ItemStyle;
			vm.DrawOptions = Get(vm);
			// The text options reuse the cell's key, so one text style is cached for each
			// combination of today and first day of month.
			vm.TextDrawOptions = Get(vm, vm.IsToday ? 
				(vm.IsFirstDayOfMonth ? style.TodayFirstDayOfMonthDayNumberTextStyle : style.TodayDayNumberTextStyle) :
				(vm.IsFirstDayOfMonth ? style.FirstDayOfMonthDayNumberTextStyle : style.DayNumberTextStyle));
			vm.DayNumberHeight = style.DayNumberHeight;
			// The date string is rebuilt on every call and is not cached. First day of year takes
			// priority over first day of month; it is not part of the key because it changes only
			// the format.
			string strFormat;
			if (vm.IsFirstDayOfYear)
				strFormat = style.FirstDayOfYearStringFormat;
			else if(vm.IsFirstDayOfMonth)
				strFormat = style.FirstDayOfMonthStringFormat;
			else
				strFormat = style.DayStringFormat;
			vm.DateString = string.Format(strFormat, vm.Date);
		}
		protected override void CustomizeOptions(MonthViewCellViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		/// <summary>
		/// Combines the today flag and the first-day-of-month flag, which are the two states that
		/// CreateNewOptions reads.
		/// </summary>
		protected override int CreateKey(MonthViewCellViewModel vm) {
			int result = (int)(vm.IsToday ? CellDrawFlags.Today : CellDrawFlags.NonToday);
			if(vm.IsFirstDayOfMonth)
				return result | (int)(CellDrawFlags.FirstDayOfMonth);
			return result;
		}
		protected override CellDrawOptions CreateNewOptions(MonthViewCellViewModel vm) {
			var style = ItemStyle;
			Color color = vm.IsToday ? style.TodayBackgroundColor : style.BackgroundColor;
			Color dayNumberCellColor = vm.IsToday ? style.TodayDayNumberBackgroundColor : style.BackgroundColor;
			Color leftBorderColor = style.BorderColor;
			Color bottomBorderColor = style.BorderColor;
			// The first day of a month gets the month separation thickness on its left border.
			double leftBorderThickness = vm.IsFirstDayOfMonth ? style.MonthSeparationBorderThickness : style.LeftBorderThickness;
			return new CellDrawOptions(color, dayNumberCellColor, leftBorderColor, bottomBorderColor, leftBorderThickness, 
				style.BottomBorderThickness);
		}
	}
	class DayViewHeaderDrawOptionsProvider : ItemWithTextDrawOptionsProvider<DayViewHeaderItemStyle, DayViewHeaderItemViewModel, HeaderDrawOptions> {
		public DayViewHeaderDrawOptionsProvider(DayViewHeaderItemStyle headerStyle) : base(headerStyle) { }
		protected override void ProvideOptions(DayViewHeaderItemViewModel vm) {
			var style = ItemStyle;
			vm.DrawOptions = Get(vm);
			var isToday = vm.IsToday;
			// Each text key combines the today state with the header part, so the day-number and
			// week-day styles for today and other days use four separate cache entries.
			var baseValue = (int)(isToday ? HeaderDrawFlags.Today : HeaderDrawFlags.NonToday);
			vm.DayNumberTextDrawOptions = Get(baseValue | (int)HeaderDrawFlags.DayNumber, 
				isToday ? style.TodayDayNumberTextStyle : style.DayNumberTextStyle);
			vm.WeekDayTextDrawOptions = Get(baseValue | (int)HeaderDrawFlags.WeekDay, 
				isToday ? style.TodayWeekDayTextStyle : style.WeekDayTextStyle);
		}
		protected override void CustomizeOptions(DayViewHeaderItemViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		protected override int CreateKey(DayViewHeaderItemViewModel vm) {
			return vm.IsToday ? 1 : 2;
		}
		protected override HeaderDrawOptions CreateNewOptions(DayViewHeaderItemViewModel vm) {
			var style = ItemStyle;
			// Only the alternate background depends on today; for today's header it is the
			// day-number background colour.
			return new HeaderDrawOptions(style.BackgroundColor, vm.IsToday ? style.TodayDayNumberBackgroundColor : style.BackgroundColor,
				style.BorderColor, style.BorderThickness, style.ContentPadding, style.TextSpacing);
		}
	}
	class MonthViewHeaderDrawOptionsProvider : ItemWithTextDrawOptionsProvider<MonthViewHeaderItemStyle, MonthViewHeaderItemViewModel, HeaderDrawOptions> {
		public MonthViewHeaderDrawOptionsProvider(MonthViewHeaderItemStyle headerStyle) : base(headerStyle) { }
		protected override void ProvideOptions(MonthViewHeaderItemViewModel vm) {
			var style = ItemStyle;
			vm.DrawOptions = Get(vm);
			var isToday = vm.IsToday;
			var baseValue = (int)(isToday ? HeaderDrawFlags.Today : HeaderDrawFlags.NonToday);
			vm.WeekDayTextDrawOptions = Get(baseValue | (int)HeaderDrawFlags.WeekDay, 
				isToday ? style.TodayWeekDayTextStyle : style.WeekDayTextStyle);
		}
		protected override void CustomizeOptions(MonthViewHeaderItemViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		protected override int CreateKey(MonthViewHeaderItemViewModel vm) {
			return vm.IsToday ? 1 : 2;
		}
		protected override HeaderDrawOptions CreateNewOptions(MonthViewHeaderItemViewModel vm) {
			var style = ItemStyle;
			return new HeaderDrawOptions(style.BackgroundColor, style.BackgroundColor, style.BorderColor, 
				style.BorderThickness, style.ContentPadding, 0);
		}
	}
	/// <summary>
	/// The base for all providers: U is the style type, T the view model type and V the options
	/// type.
	/// </summary>
	abstract class ItemDrawOptionsProvider<U, T, V> 
		where U: ItemStyle
		where T: ItemViewModel
		where V: ItemDrawOptions {
		readonly U itemStyle;
		/// <summary>
		/// Lives as long as the provider and is not cleared in this class, so options keep the
		/// style values that were read when their key was first seen.
		/// </summary>
		readonly Dictionary<int, V> drawOptionsCache = new Dictionary<int, V>();
		protected ItemDrawOptionsProvider(U itemStyle) {
			this.itemStyle = itemStyle;
		}
		protected U ItemStyle { get { return itemStyle; } }
		abstract protected void ProvideOptions(T vm);
		abstract protected void CustomizeOptions(T vm);
		abstract protected V CreateNewOptions(T vm);
		abstract protected int CreateKey(T vm);
		/// <summary>
		/// Cached options are assigned first and customized afterwards, so a customizer sees the
		/// defaults and can replace them; when shouldCustomize is false, the view model keeps the
		/// shared cached options.
		/// </summary>
		public void ProvideAndCustomizeOptions(T vm, bool shouldCustomize) {
			ProvideOptions(vm);
			if(shouldCustomize)
				CustomizeOptions(vm);
		}
		/// <summary>
		/// Returns the cached object for the view model's key and calls CreateNewOptions only on
		/// the first miss.
		/// </summary>
		protected V Get(T vm) {
			int key = CreateKey(vm);
			V result;
			if(!drawOptionsCache.TryGetValue(key, out result)) {
				result = CreateNewOptions(vm);
				drawOptionsCache.Add(key, result);
			}
			return result;
		}
	}
	abstract class ItemWithTextDrawOptionsProvider<U, T, V> : ItemDrawOptionsProvider<U, T, V>
		where U : ItemStyle
		where T : ItemViewModel
		where V : ItemDrawOptions {
		/// <summary>
		/// Kept apart from the draw options cache, so a text key can reuse a draw key's value
		/// without a clash.
		/// </summary>
		readonly Dictionary<int, TextDrawOptions> textDrawOptionsCache = new Dictionary<int, TextDrawOptions>();
		protected ItemWithTextDrawOptionsProvider(U itemStyle) : base(itemStyle) { }
		/// <summary>
		/// The text style is read only on a cache miss; a later call with the same key and a
		/// different style still gets the first cached options.
		/// </summary>
		protected TextDrawOptions Get(int key, TextStyle textStyle) {
			TextDrawOptions result;
			if(!textDrawOptionsCache.TryGetValue(key, out result)) {
				result = CreateNewTextOptions(textStyle);
				textDrawOptionsCache.Add(key, result);
			}
			return result;
		}
		public TextDrawOptions Get(T vm, TextStyle textStyle) {
			int key = CreateKey(vm);
			return Get(key, textStyle);
		}
		/// <summary>
		/// A null text style gives default text options.
		/// </summary>
		TextDrawOptions CreateNewTextOptions(TextStyle textStyle) {
			if(textStyle != null)
				return new TextDrawOptions(textStyle);
			return new TextDrawOptions();
		}
	}
	class TimeRulerCellDrawOptionsProvider : ItemWithTextDrawOptionsProvider<TimeRulerCellStyle, TimeRulerCellViewModel, TimeRulerCellDrawOptions> {
		public TimeRulerCellDrawOptionsProvider(TimeRulerCellStyle cellStyle) : base(cellStyle) { }
		protected override void ProvideOptions(TimeRulerCellViewModel vm) {
			var style = ItemStyle;
			vm.DrawOptions = Get(vm);
			// Start boundary cells use the interval label style and all other cells use the slot
			// label style, each under its own fixed text key.
			vm.TextDrawOptions = vm.IsStartTimeIntervalBoundary? 
				Get((int)TimeRulerCellTextDrawFlags.IntervalLabelText, style.IntervalLabelTextStyle):
				Get((int)TimeRulerCellTextDrawFlags.SlotLabelText, style.SlotLabelTextStyle);
		}
		protected override void CustomizeOptions(TimeRulerCellViewModel vm) {
			var customizer = ItemStyle.Customizer;
			if(customizer != null)
				customizer.Customize(vm);
		}
		protected override int CreateKey(TimeRulerCellViewModel vm) {
			// End boundary is checked first. A cell at both boundaries is drawn as an end boundary,
			// but its key also holds the start flag, which decides the label format.
			if(vm.IsEndTimeIntervalBoundary)
				return (int)TimeRulerCellDrawFlags.EndTimeIntervalBoundary | (vm.IsStartTimeIntervalBoundary ? (int)TimeRulerCellDrawFlags.StartTimeIntervalBoundary : 0);
			if(vm.IsStartTimeIntervalBoundary)
				return (int)TimeRulerCellDrawFlags.StartTimeIntervalBoundary;
			return (int)TimeRulerCellDrawFlags.None;
		}
		protected override TimeRulerCellDrawOptions CreateNewOptions(TimeRulerCellViewModel vm) {
			var style = ItemStyle;
			bool isEndTimeIntervalBoundary = vm.IsEndTimeIntervalBoundary;
			// Tick length and colour depend on the end boundary flag, while the label format
			// depends on the start flag.
			double tickLength = isEndTimeIntervalBoundary ? style.IntervalTickLength : style.SlotTickLength;
			Color tickColor = isEndTimeIntervalBoundary ? style.IntervalTickColor : style.SlotTickColor;
			string textFormat = vm.IsStartTimeIntervalBoundary ? style.IntervalLabelFormat : style.SlotLabelFormat;
			// The tick length becomes the delimiter width and the tick thickness becomes the
			// delimiter height.
			return new TimeRulerCellDrawOptions(style.BackgroundColor, tickColor, tickLength, style.TickThickness,
				style.ContentPadding, textFormat);
		}
	}
}

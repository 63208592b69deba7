/*
 * Builds the time-ruler cells once, at construction, from the view's visible time in TimeScale
 * steps, anchored to the start date of the visible intervals; the header stays null until
 * UpdateHeader is called.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.XamarinForms.Scheduler.Internal{
	public class TimeRulerViewModel : ItemViewModel { 
		readonly TimeRulerCellDrawOptionsProvider cellProvider;
		readonly DayViewBase view;
		TimeRulerHeaderViewModel header;
		IEnumerable<TimeRulerCellViewModel> items;
		TimeSpanRange interval;
		public TimeRulerHeaderViewModel Header { get { return header; } }
		public IEnumerable<TimeRulerCellViewModel> Items { get { return items; } }
		public TimeSpanRange Interval { get { return interval; } }
		public TimeRulerViewModel(DayViewBase view) {
			this.view = view;
			this.interval = this.view.ActualVisibleTime;
			this.cellProvider = new TimeRulerCellDrawOptionsProvider(view.GetActualTimeRulerCellStyle());;
			this.items = CreateCells();
		}
		public void UpdateHeader() {
			header = TimeRulerHeaderViewModel.Create(view);
		}
		List<TimeRulerCellViewModel> CreateCells() {
			List<TimeRulerCellViewModel> cells = new List<TimeRulerCellViewModel>();
			TimeSpan delta = view.TimeScale;
			DateTime today = view.ActualVisibleIntervals.Start.Date;
			TimeSpan intervalEnd = interval.End;
			DateTimeRange weekRuleView = DateTimeRange.Empty;
			// Consecutive cells share one TimeScaleInterval-long range, and a new range opens at
			// the first cell at or past the current one's end. Example: with 15-minute steps and a
			// 1-hour interval, a range opened at 8:00 also covers 8:15–8:45, and 9:00 opens the
			// next.
			for (TimeSpan i = interval.Start; i < intervalEnd; i += delta) {
				DateTime d = today + i;
				if (d >= weekRuleView.End)
					weekRuleView = new DateTimeRange(d, view.TimeScaleInterval);
				TimeRulerCellViewModel cell = new TimeRulerCellViewModel(d, weekRuleView, delta);
				cellProvider.ProvideAndCustomizeOptions(cell, view.TimeRulerCellTemplate == null);
				cells.Add(cell);
			}
			return cells;
		}
	}
}

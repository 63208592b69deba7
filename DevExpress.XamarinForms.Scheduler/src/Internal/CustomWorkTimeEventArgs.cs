/*
 * Two event argument types: one holds a fixed date-time interval plus work-time ranges that
 * handlers can set, and the other holds a row index as a double, which is fixed when it is
 * created.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class CustomWorkTimeEventArgs :  EventArgs {
		readonly DateTimeRange interval;
		readonly IList<TimeSpanRange> workTimes;
		public CustomWorkTimeEventArgs(DateTimeRange interval) {
			this.interval = interval;
			this.workTimes = new List<TimeSpanRange>();
		}
		public DateTimeRange Interval {
			get {
				return interval;
			}
		}
		public TimeSpanRange WorkTime { get; set; }
		public IEnumerable<TimeSpanRange> WorkTimes { get; set; }
	}
	class TimeToPositionEventArgs : EventArgs {
		public TimeToPositionEventArgs(double rowIndex) {
			RowIndex = rowIndex;
		}
		public double RowIndex { get; private set; }
	}
}

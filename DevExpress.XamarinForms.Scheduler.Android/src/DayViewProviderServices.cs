/*
 * Declares overridable factory hooks that return IViewProvider instances for the parts of
 * day-based and month views: cells, appointments, date headers, all-day areas and the time ruler.
 * Every default returns null, so a subclass overrides only the parts it wants to supply. All
 * service classes share one static dictionary keyed by Type, which is created on first access.
 */
using System;
using System.Collections.Generic;
using DevExpress.XamarinAndroid.Scheduler.Visual;
using DevExpress.XamarinAndroidScheduler.Visual;

namespace DevExpress.XamarinForms.Scheduler.Android {
	public class ViewProviderService {
		static Dictionary<Type, ViewProviderService> services;
		protected internal static Dictionary<Type, ViewProviderService> Services {
			// The field lives in the non-generic base, so one dictionary is shared by every
			// subclass, including each closed DayViewProviderServiceBase<T>.
			get { return services ?? (services = new Dictionary<Type, ViewProviderService>()); }
		}
	}
	/// <summary>
	/// Each method receives the view it serves, so an override can build its provider from that
	/// view's settings.
	/// </summary>
	public class DayViewProviderServiceBase<T> : ViewProviderService where T : DayViewBase {
		public virtual IViewProvider CreateCellViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateAppointmentViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateDateHeaderViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateAllDayCellViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateAllDayAppointmentViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateTimeRulerCellViewProvider(T dayView) {
			return null;
		}
		public virtual IViewProvider CreateTimeRulerHeaderViewProvider(T dayView) {
			return null;
		}
	}
	public class MonthViewProviderService : ViewProviderService {
		public virtual IViewProvider CreateCellViewProvider(MonthView monthView) {
			return null;
		}
		public virtual IViewProvider CreateAppointmentViewProvider(MonthView monthView) {
			return null;
		}
		public virtual IViewProvider CreateDateHeaderViewProvider(MonthView monthView) {
			return null;
		}
	}

}

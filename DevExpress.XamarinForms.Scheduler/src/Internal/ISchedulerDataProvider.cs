using System.Collections.Generic;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	/// <summary>
	/// Supplies the local time zone and a dictionary of time zones keyed by string.
	/// </summary>
	public interface ISchedulerDataProvider {
		TimeZoneInfoWrapper GetLocalTimeZone();
		Dictionary<string, TimeZoneInfoWrapper> GetTimeZones();
	}
}

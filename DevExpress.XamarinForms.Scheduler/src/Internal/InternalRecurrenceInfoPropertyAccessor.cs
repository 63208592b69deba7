/*
 * Exposes a recurrence info's time zone engine, giving null when the info is null or not a
 * RecurrenceInfo.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal
{
    public static class InternalRecurrenceInfoPropertyAccessor
    {
        public static TimeZoneEngine GetTimeZoneEngine(IRecurrenceInfo info)
        {
            var rInfo = info as RecurrenceInfo;
            return rInfo != null ? rInfo.TimeZoneEngine : null;
        }
    }
}

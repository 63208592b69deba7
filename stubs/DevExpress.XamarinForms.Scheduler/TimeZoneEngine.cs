// Stand-in for DevExpress.XamarinForms.Scheduler.TimeZoneEngine (part of the scheduler library that is not served).
using System;

namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>
    /// Converts appointment times between the zone they are stored in and the operation zone the
    /// scheduler shows them in (by default the device's local zone).
    /// </summary>
    public class TimeZoneEngine {
        public TimeZoneEngine() {
            OperationTimeZone = Local;
        }
        public static TimeZoneInfo Local { get { return TimeZoneInfo.Local; } }
        public TimeZoneInfo OperationTimeZone { get; set; }
        /// <summary>
        /// The zone of stored appointment times that carry no zone of their own. While unset, such
        /// times are taken as they are.
        /// </summary>
        public TimeZoneInfo DefaultAppointmentTimeZone { get; set; }
        public bool UseDefaultAppointmentTimeZone { get { return DefaultAppointmentTimeZone != null; } }

        /// <summary>Converts a time given in the zone named timeZoneId to the operation zone.</summary>
        public DateTime ToOperationTime(DateTime dateTime, string timeZoneId) {
            return ConvertTime(dateTime, FindTimeZone(timeZoneId), ActualOperationTimeZone);
        }
        /// <summary>Converts a time of the operation zone to the zone named timeZoneId.</summary>
        public DateTime FromOperationTime(DateTime dateTime, string timeZoneId) {
            return ConvertTime(dateTime, ActualOperationTimeZone, FindTimeZone(timeZoneId));
        }
        public DateTime ToOperationTimeFromDefaultAppointmentTimeZone(DateTime dateTime) {
            return ConvertTime(dateTime, DefaultAppointmentTimeZone ?? ActualOperationTimeZone, ActualOperationTimeZone);
        }
        public DateTime FromOperationTimeToDefaultAppointmentTimeZone(DateTime dateTime) {
            return ConvertTime(dateTime, ActualOperationTimeZone, DefaultAppointmentTimeZone ?? ActualOperationTimeZone);
        }
        /// <summary>
        /// Converts a wall-clock time between zones. DateTime.MinValue and MaxValue stand for
        /// "no date" and pass unchanged, as does a time that would leave the DateTime range.
        /// </summary>
        public static DateTime ConvertTime(DateTime dateTime, TimeZoneInfo source, TimeZoneInfo destination) {
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue || source == null || destination == null || source.Id == destination.Id)
                return dateTime;
            DateTime unspecified = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            if (source.IsInvalidTime(unspecified))
                unspecified = unspecified.AddHours(1);
            try {
                return DateTime.SpecifyKind(TimeZoneInfo.ConvertTime(unspecified, source, destination), dateTime.Kind == DateTimeKind.Utc ? DateTimeKind.Unspecified : dateTime.Kind);
            }
            catch (ArgumentOutOfRangeException) {
                return dateTime;
            }
        }
        /// <summary>The zone with the given id; an empty id or an unknown one means the operation zone.</summary>
        public TimeZoneInfo FindTimeZone(string timeZoneId) {
            if (string.IsNullOrEmpty(timeZoneId))
                return ActualOperationTimeZone;
            if (timeZoneId == TimeZoneInfo.Utc.Id)
                return TimeZoneInfo.Utc;
            try {
                return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch (TimeZoneNotFoundException) {
                return ActualOperationTimeZone;
            }
            catch (InvalidTimeZoneException) {
                return ActualOperationTimeZone;
            }
        }
        TimeZoneInfo ActualOperationTimeZone { get { return OperationTimeZone ?? Local; } }
    }
}

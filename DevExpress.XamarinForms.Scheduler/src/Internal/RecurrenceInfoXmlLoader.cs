/*
 * Builds a RecurrenceInfo from the attributes of an XML node. Start and End are read first. Unless
 * the record is a version 2 all-day record, they are moved into operation time through the
 * TimeZoneEngine according to the saving mode: from the default appointment zone, from a named
 * pattern zone, or from UTC. The other attributes are then copied with fixed defaults, and the
 * engine is attached to the result.
 */
using System;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class RecurrenceInfoXmlLoader : ObjectXmlLoader {
        private TimeZoneEngine timeZoneEngine;
        private string patternTimeZoneId;
        private DateTimeSavingMode dateTimeSavingMode;
        /// <summary>
        /// Uses a new TimeZoneEngine, Appointment saving mode and no pattern zone id, so dates are
        /// converted from the default appointment time zone.
        /// </summary>
        public RecurrenceInfoXmlLoader(XmlNode root)
            : base(root) {
            timeZoneEngine = new TimeZoneEngine();
            dateTimeSavingMode = DateTimeSavingMode.Appointment;
        }
        /// <summary>
        /// Lets the caller share its engine, choose the saving mode and name the zone the pattern
        /// was stored in.
        /// </summary>
        internal RecurrenceInfoXmlLoader(XmlNode root, TimeZoneEngine timeZoneEngine, string patternTimeZoneId, DateTimeSavingMode dateTimeSavingMode) : base(root) {
            this.timeZoneEngine = timeZoneEngine;
            this.patternTimeZoneId = patternTimeZoneId;
            this.dateTimeSavingMode = dateTimeSavingMode;
        }
        protected internal TimeZoneEngine TimeZoneEngine { get { return timeZoneEngine; } }
        public override object ObjectFromXml() {
            RecurrenceInfo result = new RecurrenceInfo();
            int version = ReadAttributeAsInt("Version", 1);
            // DateTime.MinValue marks a missing date: such values are never converted, and a
            // missing End is not assigned to the result at all.
            DateTime start = ReadAttributeAsDateTime("Start", DateTime.MinValue);
            DateTime end = ReadAttributeAsDateTime("End", DateTime.MinValue);
            bool allDay = ReadAttributeAsBoolean("AllDay", false);
            // Only a version 2 all-day record skips conversion and keeps its stored dates; a
            // version 1 all-day record, or any timed record, is converted.
            if (version != 2 || !allDay) {
                if (dateTimeSavingMode == DateTimeSavingMode.Appointment) {
                    if (string.IsNullOrEmpty(patternTimeZoneId)) {
                        if (TimeZoneEngine != null) {
                            if (start != DateTime.MinValue)
                                start = TimeZoneEngine.ToOperationTimeFromDefaultAppointmentTimeZone(start);
                            if (end != DateTime.MinValue)
                                end = TimeZoneEngine.ToOperationTimeFromDefaultAppointmentTimeZone(end);
                        }
                    } else {
                        // The zone id is recorded on the result, and then both dates are converted
                        // from that zone.
                        result.SetTimeZoneId(patternTimeZoneId);
                        if (start != DateTime.MinValue)
                            start = TimeZoneEngine.ToOperationTime(start, patternTimeZoneId);
                        if (end != DateTime.MinValue)
                            end = TimeZoneEngine.ToOperationTime(end, patternTimeZoneId);
                    }
                } else if (dateTimeSavingMode == DateTimeSavingMode.Utc) {
                    // In Utc mode the stored dates are read as UTC. Modes other than Appointment
                    // and Utc leave the dates as stored.
                    string utcTimeZoneId = TimeZoneInfo.Utc.Id;
                    if (start != DateTime.MinValue)
                        start = TimeZoneEngine.ToOperationTime(start, utcTimeZoneId);
                    if (end != DateTime.MinValue)
                        end = TimeZoneEngine.ToOperationTime(end, utcTimeZoneId);
                }
            } 
            result.Start = start;
            if (end != DateTime.MinValue)
                result.End = end;
            result.AllDay = allDay;
            result.DayNumber = ReadAttributeAsInt("DayNumber", 1);
            // The integers are cast straight to the enums, so a value outside the named members is
            // kept rather than rejected.
            result.WeekOfMonth = (WeekOfMonth)ReadAttributeAsInt("WeekOfMonth", (int)WeekOfMonth.First);
            result.SetWeekDays((WeekDays)ReadAttributeAsInt("WeekDays", (int)WeekDays.EveryDay));
            result.Id = ReadAttributeAsGuid("Id", Guid.Empty);
            result.Month = ReadAttributeAsInt("Month", 1);
            // The default depends on the version; for example, a version 1 record without
            // OccurrenceCount gets 5, and a version 2 record gets 10.
            if (version == 2)
                result.OccurrenceCount = ReadAttributeAsInt("OccurrenceCount", 10);
            else
                result.OccurrenceCount = ReadAttributeAsInt("OccurrenceCount", 5);
            result.Periodicity = ReadAttributeAsInt("Periodicity", 1);
            result.Range = (RecurrenceRange)ReadAttributeAsInt("Range", (int)RecurrenceRange.NoEndDate);
            result.SetType((RecurrenceType)ReadAttributeAsInt("Type", (int)RecurrenceType.Daily));
            result.FirstDayOfWeek = (DayOfWeek)ReadAttributeAsInt("FirstDayOfWeek", (int)DayOfWeek.Monday);
            result.TimeZoneEngine = TimeZoneEngine;
            return result;
        }
    }
}

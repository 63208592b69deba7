/*
 * Serializes recurrence rules to an XML element and reads them back through
 * RecurrenceInfoXmlLoader. The static ObjectFromXml overloads parse the string into a root node
 * and build a loading helper that carries the time zone engine, pattern zone id and saving mode;
 * the public overloads use a fresh engine, an empty zone id and Appointment mode. Writing uses the
 * recurrence-info constructors, and GetXmlContext shifts Start and End into the storage time zone
 * before emitting the rule's attributes, each paired with a default value.
 */
using System;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class RecurrenceInfoXmlPersistenceHelper : XmlPersistenceHelper {
		IRecurrenceInfo recurrenceInfo;
		TimeZoneEngine timeZoneEngine;
		string patternTimeZoneId;
		DateTimeSavingMode dateTimeSavingMode;
		public static IRecurrenceInfo ObjectFromXml(string xml) {
			return ObjectFromXml(SchedulerXmlUnsafeReader.GetDocumentElement(xml));
		}
		public static IRecurrenceInfo ObjectFromXml(XmlNode root) {
			return ObjectFromXml(root, new TimeZoneEngine(), string.Empty, DateTimeSavingMode.Appointment);
		}
		internal static IRecurrenceInfo ObjectFromXml(string xml, TimeZoneEngine timeZoneEngine, string patternTimeZoneId, DateTimeSavingMode dateTimeSavingMode) {
			return ObjectFromXml(SchedulerXmlUnsafeReader.GetDocumentElement(xml), timeZoneEngine, patternTimeZoneId, dateTimeSavingMode);
		}
		internal static IRecurrenceInfo ObjectFromXml(XmlNode root, TimeZoneEngine timeZoneEngine, string patternTimeZoneId, DateTimeSavingMode dateTimeSavingMode) {
			return (IRecurrenceInfo)new RecurrenceInfoXmlPersistenceHelper(timeZoneEngine, patternTimeZoneId, dateTimeSavingMode).FromXmlNode(root);
		}
		public RecurrenceInfoXmlPersistenceHelper(IRecurrenceInfo recurrenceInfo, DateTimeSavingMode dateTimeSavingMode) {
			this.dateTimeSavingMode = dateTimeSavingMode;
			this.recurrenceInfo = recurrenceInfo;
			// The engine comes from the info when it is a RecurrenceInfo holding one; otherwise a
			// new engine is created. The info must not be null, since its TimeZoneId is read next.
			this.timeZoneEngine = InternalRecurrenceInfoPropertyAccessor.GetTimeZoneEngine(RecurrenceInfo) ?? new TimeZoneEngine();
			this.patternTimeZoneId = recurrenceInfo.TimeZoneId;
		}
		public RecurrenceInfoXmlPersistenceHelper(IRecurrenceInfo recurrenceInfo)
			: this(recurrenceInfo, DateTimeSavingMode.Appointment) {
		}
		public RecurrenceInfoXmlPersistenceHelper(AppointmentItem appointment)
			: this(appointment.RecurrenceInfo) {
		}
		/// <summary>
		/// The loading constructor leaves recurrenceInfo null, so GetXmlContext, which dereferences
		/// it, cannot be used on such an instance.
		/// </summary>
		internal RecurrenceInfoXmlPersistenceHelper(TimeZoneEngine timeZoneEngine, string patternTimeZoneId, DateTimeSavingMode dateTimeSavingMode) {
			this.timeZoneEngine = timeZoneEngine;
			this.patternTimeZoneId = patternTimeZoneId;
			this.dateTimeSavingMode = dateTimeSavingMode;
		}
		protected internal IRecurrenceInfo RecurrenceInfo { get { return recurrenceInfo; } }
		protected internal TimeZoneEngine TimeZoneEngine { get { return timeZoneEngine; } }
		DateTimeSavingMode DateTimeSavingMode { get { return dateTimeSavingMode; } }
		string PatternTimeZoneId { get { return patternTimeZoneId; } }
		public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) {
			return new RecurrenceInfoXmlLoader(root, TimeZoneEngine, PatternTimeZoneId, DateTimeSavingMode);
		}
		protected override IXmlContext GetXmlContext() {
			var context = new XmlContext("RecurrenceInfo");
			DateTime start = RecurrenceInfo.Start;
			DateTime end = RecurrenceInfo.End;
			// Times are shifted under the default serialization version, or for a rule that isn't
			// all-day, so under the newer version all-day rules keep their dates unshifted. Branch
			// order matters: Utc mode overrides any pattern zone, an empty pattern zone uses the
			// default appointment zone, and a pattern zone applies only in the default saving
			// mode. Other modes that have a zone id write times unchanged.
			if ((global::DevExpress.XamarinForms.Scheduler.RecurrenceInfo.XmlSerializationVersion == default(XmlSerializationVersion) || !RecurrenceInfo.AllDay) && TimeZoneEngine != null) {
				if (DateTimeSavingMode == DateTimeSavingMode.Utc) {
					string utcId = TimeZoneInfo.Utc.Id;
					start = TimeZoneEngine.FromOperationTime(start, utcId);
					end = TimeZoneEngine.FromOperationTime(end, utcId);
				}
				else if (string.IsNullOrEmpty(PatternTimeZoneId)) {
					start = TimeZoneEngine.FromOperationTimeToDefaultAppointmentTimeZone(start);
					end = TimeZoneEngine.FromOperationTimeToDefaultAppointmentTimeZone(end);
				}
				else if (DateTimeSavingMode == default(DateTimeSavingMode)) {
					start = TimeZoneEngine.FromOperationTime(start, PatternTimeZoneId);
					end = TimeZoneEngine.FromOperationTime(end, PatternTimeZoneId);
				}
			}
			DateTime noEndDateTime = DateTime.MinValue;
			context.Attributes.Add(new DateTimeContextAttribute("Start", start, DateTime.MinValue));
			// End is written only when the range has an end date, and OccurrenceCount below
			// follows the same condition.
			if (RecurrenceInfo.Range != RecurrenceRange.NoEndDate)
				context.Attributes.Add(new DateTimeContextAttribute("End", end, noEndDateTime));
			context.Attributes.Add(new BooleanContextAttribute("AllDay", RecurrenceInfo.AllDay, false));
			context.Attributes.Add(new IntegerContextAttribute("DayNumber", RecurrenceInfo.DayNumber, 1));
			context.Attributes.Add(new IntegerContextAttribute("WeekOfMonth", (int)RecurrenceInfo.WeekOfMonth, 1));
			context.Attributes.Add(new IntegerContextAttribute("WeekDays", (int)RecurrenceInfo.WeekDays, 127));
			context.Attributes.Add(new GuidContextAttribute("Id", (Guid)RecurrenceInfo.Id, Guid.Empty));
			context.Attributes.Add(new IntegerContextAttribute("Month", RecurrenceInfo.Month, 1));
			if (RecurrenceInfo.Range != RecurrenceRange.NoEndDate) {
				// The default for OccurrenceCount is 5 under the default serialization version and
				// -1 otherwise.
				int defaultvalue = global::DevExpress.XamarinForms.Scheduler.RecurrenceInfo.XmlSerializationVersion == default(XmlSerializationVersion) ? 5 : -1;
				context.Attributes.Add(new IntegerContextAttribute("OccurrenceCount", RecurrenceInfo.OccurrenceCount, defaultvalue));
			}
			context.Attributes.Add(new IntegerContextAttribute("Periodicity", RecurrenceInfo.Periodicity, 1));
			context.Attributes.Add(new IntegerContextAttribute("Range", (int)RecurrenceInfo.Range, (int)RecurrenceRange.NoEndDate));
			context.Attributes.Add(new IntegerContextAttribute("Type", (int)RecurrenceInfo.Type, (int)RecurrenceType.Daily));
			context.Attributes.Add(new IntegerContextAttribute("FirstDayOfWeek", (int)RecurrenceInfo.FirstDayOfWeek, (int)DayOfWeek.Monday));
			// Version records 1 or 2, following the same static switch that controls the all-day
			// time shift and the OccurrenceCount default.
			if(global::DevExpress.XamarinForms.Scheduler.RecurrenceInfo.XmlSerializationVersion == default(XmlSerializationVersion))
				context.Attributes.Add(new IntegerContextAttribute("Version", 1, 0));
			else context.Attributes.Add(new IntegerContextAttribute("Version", 2, 0)); 
			return context;
		}
	}
}

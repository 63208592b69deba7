/*
 * Converts a list of reminders to and from a Reminders XML collection. Each public method wraps
 * the list in a collection helper. When loading, the collection loader clears the list, creates a
 * fresh ReminderItem for each child node and fills it through a per-reminder loader. When writing,
 * each reminder becomes a context element that renders itself through the per-reminder helper. The
 * time zone engine and the appointment zone id are passed down through every layer together with
 * the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    static class ReminderXmlHelper {
        /// <summary>
        /// The list is created here and handed to the helper by reference, so the loader's Clear
        /// and Add calls fill the same object that is returned.
        /// </summary>
        public static IList<ReminderItem> LoadFromXml(string xml, TimeZoneEngine timeZoneEngine, string timeZoneId) {
            List<ReminderItem> value = new List<ReminderItem>();
            new ReminderCollectionXmlPersistenceHelper(value, timeZoneEngine, timeZoneId).FromXml(xml);
            return value;
        }
        public static string ToXml(IEnumerable<ReminderItem> value, TimeZoneEngine timeZoneEngine, string timeZoneId) {
            // ToList copies the sequence into a concrete List for the helper; value must not be
            // null.
            return new ReminderCollectionXmlPersistenceHelper(value.ToList(), timeZoneEngine, timeZoneId).ToXml();
        }
        class ReminderCollectionXmlPersistenceHelper : CollectionXmlPersistenceHelper {
            List<ReminderItem> target;
            TimeZoneEngine timeZoneEngine;
            string appointmentTimeZoneId;
            public ReminderCollectionXmlPersistenceHelper(List<ReminderItem> target, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
                : base(target)
            {
                this.target = target;
                this.timeZoneEngine = timeZoneEngine;
                this.appointmentTimeZoneId = appointmentTimeZoneId;
            }
            /// <summary>
            /// The helper and the loader use the same collection name, so XML written here is read
            /// back by ReminderCollectionXmlLoader.
            /// </summary>
            protected override string XmlCollectionName {
                get { return "Reminders"; }
            }
            protected override ObjectCollectionXmlLoader CreateObjectCollectionXmlLoader(XmlNode root) {
                return new ReminderCollectionXmlLoader(root, target, timeZoneEngine, appointmentTimeZoneId);
            }
            protected override DevExpress.Utils.Serializing.Helpers.IXmlContextItem CreateXmlContextItem(object obj) {
                return new ReminderContextElement((ReminderItem)obj, timeZoneEngine, appointmentTimeZoneId);
            }
        }
        class ReminderCollectionXmlLoader : ObjectCollectionXmlLoader {
            List<ReminderItem> target;
            TimeZoneEngine timeZoneEngine;
            string appointmentTimeZoneId;
            public ReminderCollectionXmlLoader(XmlNode root, List<ReminderItem> target, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
                : base(root) {
                this.target = target;
                this.timeZoneEngine = timeZoneEngine;
                this.appointmentTimeZoneId = appointmentTimeZoneId;
            }
            protected override System.Collections.ICollection Collection {
                get { return this.target; }
            }
            protected override string XmlCollectionName {
                get { return "Reminders"; }
            }
            protected override object LoadObject(XmlNode root) {
                // Each node gets a brand-new ReminderItem. Its constructor has already assigned a
                // random Guid, which ReminderXmlLoader uses as the fallback Id.
                return new ReminderXmlPersistenceHelper(new ReminderItem(), timeZoneEngine, appointmentTimeZoneId).FromXmlNode(root);
            }
            protected override void AddObjectToCollection(object obj) {
                target.Add((ReminderItem)obj);
            }
            /// <summary>
            /// Lets the base loader empty the target; this is the same list instance that
            /// LoadFromXml returns.
            /// </summary>
            protected override void ClearCollectionObjects() {
                target.Clear();
            }
        }       
        class ReminderXmlPersistenceHelper : XmlPersistenceHelper {
            ReminderItem reminder;
            TimeZoneEngine timeZoneEngine;
            string appointmentTimeZoneId;
            public ReminderXmlPersistenceHelper(ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId) {
                this.reminder = reminder;
                this.timeZoneEngine = timeZoneEngine;
                this.appointmentTimeZoneId = appointmentTimeZoneId;
            }
            public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) {
                return new ReminderXmlLoader(root, reminder, timeZoneEngine, appointmentTimeZoneId);
            }
            protected override IXmlContext GetXmlContext() {
                XmlContext result = new XmlContext("Reminder");
                // reminder.Id must hold a boxed Guid, or the cast throws; the defaults given,
                // Guid.Empty and fifteen minutes, are this element's attribute defaults.
                result.Attributes.Add(new GuidContextAttribute("Id", (System.Guid)reminder.Id, System.Guid.Empty));
                result.Attributes.Add(new TimeSpanContextAttribute("TimeBeforeStart", reminder.TimeBeforeStart, DateTimeHelper.FifteenMinutesSpan));
                return result;
            }           
        }
        class ReminderXmlLoader : ObjectXmlLoader {
            ReminderItem reminder;
            TimeZoneEngine timeZoneEngine;
            string appointmentTimeZoneId;
            public ReminderXmlLoader(XmlNode root, ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
                : base(root) {
                this.reminder = reminder;
                this.timeZoneEngine = timeZoneEngine;
                this.appointmentTimeZoneId = appointmentTimeZoneId;
            }
            public override object ObjectFromXml() {
                // A missing Id keeps the reminder's current Id, and a missing TimeBeforeStart
                // falls back to fifteen minutes, the same default the writer uses.
                reminder.Id = ReadAttributeAsGuid("Id", (System.Guid)reminder.Id);
                reminder.TimeBeforeStart = ReadAttributeAsTimeSpan("TimeBeforeStart", DateTimeHelper.FifteenMinutesSpan);
                return reminder;
            }           
        }
        class ReminderContextElement : XmlContextItem {
            ReminderItem reminder;
            TimeZoneEngine timeZoneEngine;
            string appointmentTimeZoneId;
            public ReminderContextElement(ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
                : base("Reminder", reminder, null) {
                this.reminder = reminder;
                this.timeZoneEngine = timeZoneEngine;
                this.appointmentTimeZoneId = appointmentTimeZoneId;
            }
            /// <summary>
            /// Serializes only this reminder, as a Reminder element, by delegating to the
            /// per-reminder helper.
            /// </summary>
            public override string ValueToString() {
                return new ReminderXmlPersistenceHelper(reminder, timeZoneEngine, appointmentTimeZoneId).ToXml();
            }           
        }
    }
}

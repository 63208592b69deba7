/*
 * XML context item named RecurrenceInfo that carries an IRecurrenceInfo and renders it through
 * RecurrenceInfoXmlPersistenceHelper.ToXml.
 */
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class RecurrenceInfoContextElement : XmlContextItem {
        public RecurrenceInfoContextElement(IRecurrenceInfo recurrenceInfo) : base("RecurrenceInfo", recurrenceInfo, null) {
        }
        /// <summary>
        /// Overload that serializes the recurrence info of a pattern appointment; pattern must not
        /// be null, since its RecurrenceInfo is read before the chained constructor runs.
        /// </summary>
        public RecurrenceInfoContextElement(AppointmentItem pattern) : this(pattern.RecurrenceInfo) {
        }
        protected IRecurrenceInfo RecurrenceInfo { get { return (IRecurrenceInfo)Value; } }
        public override string ValueToString() {
            RecurrenceInfoXmlPersistenceHelper helper = new RecurrenceInfoXmlPersistenceHelper(RecurrenceInfo);
            return helper.ToXml();
        }
    }
}

/*
 * XML context item named RecurrenceInfo that holds a PatternReference as its value and renders it
 * by passing it to PatternReferenceXmlPersistenceHelper.ToXml.
 */
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class PatternReferenceContextElement : XmlContextItem {
        public PatternReferenceContextElement(PatternReference patternReference) : base("RecurrenceInfo", patternReference, null) {
        }
        /// <summary>
        /// Casts the base item's Value back to the PatternReference passed to the constructor.
        /// </summary>
        protected PatternReference PatternReference { get { return (PatternReference)Value; } }
        public override string ValueToString() {
            PatternReferenceXmlPersistenceHelper helper = new PatternReferenceXmlPersistenceHelper(PatternReference);
            return helper.ToXml();
        }
    }
}

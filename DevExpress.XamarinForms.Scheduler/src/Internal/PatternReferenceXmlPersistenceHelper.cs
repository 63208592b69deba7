/*
 * Writes and reads a PatternReference as a RecurrenceInfo element with Id and Index attributes.
 * Writing uses an instance built around a reference. Reading goes through the static entry points,
 * which build a helper with no reference and let the base FromXmlNode call CreateObjectXmlLoader.
 */
using System;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class PatternReferenceXmlPersistenceHelper : XmlPersistenceHelper {
        PatternReference patternRef;
        public static PatternReference ObjectFromXml(string xml) {
            return ObjectFromXml(SchedulerXmlUnsafeReader.GetDocumentElement(xml));
        }
        public static PatternReference ObjectFromXml(XmlNode root) {
            // A null reference is enough here, because loading uses only the loader and never
            // GetXmlContext.
            return (PatternReference)new PatternReferenceXmlPersistenceHelper(null).FromXmlNode(root);
        }
        public PatternReferenceXmlPersistenceHelper(PatternReference patternRef) {
            this.patternRef = patternRef;
        }
        public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) {
            return new PatternReferenceXmlLoader(root);
        }
        protected override IXmlContext GetXmlContext() {
            XmlContext result = new XmlContext("RecurrenceInfo");
            // Id must hold a boxed Guid, or the cast throws InvalidCastException; the attribute
            // names and defaults match the ones the loader reads.
            result.Attributes.Add(new GuidContextAttribute("Id", (Guid)patternRef.Id, Guid.Empty));
            result.Attributes.Add(new IntegerContextAttribute("Index", patternRef.RecurrenceIndex, 0));
            return result;
        }
    }
}

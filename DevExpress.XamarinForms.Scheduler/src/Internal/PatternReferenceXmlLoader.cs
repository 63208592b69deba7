/*
 * Rebuilds a PatternReference from an XML node by reading Id as a Guid and Index as an int; a
 * missing Id gives Guid.Empty and a missing Index gives 0.
 */
using System;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class PatternReferenceXmlLoader : ObjectXmlLoader {
        public PatternReferenceXmlLoader(XmlNode root)
            : base(root) {
        }
        public override object ObjectFromXml() {
            return new PatternReference(
                ReadAttributeAsGuid("Id", Guid.Empty),
                ReadAttributeAsInt("Index", 0));
        }
    }
}

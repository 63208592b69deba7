// Stand-in for DevExpress.Utils.SafeXml (DevExpress.Utils is not served).
using System.IO;
using System.Xml;

namespace DevExpress.Utils {
    /// <summary>
    /// Parses XML with DTD processing off and no external resolver, so stored XML cannot pull in
    /// outside entities.
    /// </summary>
    public static class SafeXml {
        public static XmlReaderSettings CreateReaderSettings() {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }
        public static XmlDocument CreateDocument(Stream stream) {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(stream, CreateReaderSettings()))
                document.Load(reader);
            return document;
        }
        public static XmlDocument CreateDocument(string xml) {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xml), CreateReaderSettings()))
                document.Load(reader);
            return document;
        }
    }
}

/*
 * Parses an XML string into its document element. Null or empty input gives null; other text is
 * UTF-8 encoded into a memory stream that SafeXml.CreateDocument loads, and the stream is disposed
 * afterwards.
 */
using System.IO;
using System.Text;
using System.Xml;

using DevExpress.Utils;
using DevExpress.Utils.Serializing.Helpers;
namespace DevExpress.XamarinForms.Scheduler.Internal
{
    internal static class SchedulerXmlUnsafeReader
    {
        public static XmlNode GetDocumentElement(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                return XmlDocumentHelper.GetDocumentElement(SafeXml.CreateDocument(stream));
        }
    }
}

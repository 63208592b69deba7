/*
 * Writes diagnostic text to a new XML file under a per-application folder on the C: drive, passing
 * the text through Security.SecureText first. GetTruckleLogFolderName builds and creates the
 * folder. WriteLog names each file with a new Guid, so calls never overwrite each other, and it
 * swallows every exception so logging cannot fail the caller.
 */
using System;
using System.IO;
using System.Globalization;
using System.Xml;

namespace DalneTor.GameAnalysis.DataHelper
{
    public static class TruckleHelper
    {
        /// <summary>
        /// Walks C:\DalneTor\&lt;product&gt;\Logs\TLog\&lt;app&gt;, creating each level. A level
        /// that cannot be created is skipped and later names are appended to the last good folder.
        /// With a failure at Logs the result is C:\DalneTor\&lt;product&gt;\TLog\&lt;app&gt;, and
        /// if every level fails it returns C:.
        /// </summary>
        public static string GetTruckleLogFolderName(string productShortName, string appShortName)
        {
            var sb = "C:";
            foreach (var branch in new[] { "DalneTor", productShortName, "Logs", "TLog", appShortName })
            {
                var newFolder = sb + "\\" + branch;
                try
                {
                    if (!Directory.Exists(newFolder))
                        Directory.CreateDirectory(newFolder);

                    if (Directory.Exists(newFolder))
                        sb = newFolder;
                }
                catch (Exception)
                {
                    // Ignore
                }
            }

            return sb;
        }

        public static void WriteLog(string productShortName, string appShortName, string content)
        {
            try
            {
                var folder = GetTruckleLogFolderName(productShortName, appShortName);
                var filename = string.Format("{0}\\{1}.tlog", folder, Guid.NewGuid());
                const SecureTextMode mode = SecureTextMode.V1;
                var scrambled = Security.SecureText(mode, content);
                var settings = new XmlWriterSettings();
                settings.Indent = true;

                using (var writer = XmlWriter.Create(filename, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteDocType("trunk", null, null, null);
                    writer.WriteStartElement("detail");
                    writer.WriteAttributeString("Version", "1");
                    writer.WriteAttributeString("dateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("dateTimeUtc", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
                    // The mode number is stored beside the scrambled content so a reader can tell
                    // which SecureText mode produced it. Both timestamps use minute precision and
                    // the invariant culture.
                    writer.WriteAttributeString("secureVersion", ((int)mode).ToString());
                    writer.WriteAttributeString("content", scrambled);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Close();
                }
            }
            catch
            {
                // Ignore
            }
        }
    }
}

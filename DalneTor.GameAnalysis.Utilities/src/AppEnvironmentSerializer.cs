/*
 * Builds Xml text that describes the running app's environment, and wraps any string in a small
 * versioned envelope element. SerializePayloadToXml writes one indented "environment" element
 * whose attributes hold dates, product and app numbers, version groups, user, licence, database,
 * hardware and process data. Every number and date is formatted with the invariant culture.
 * SerializeToXml and WriteToXml take a payload string and write an "en" element around it. That
 * payload can optionally be passed through Security.SecureText and split across numbered
 * attributes. Nothing in the class links the two steps, so the payload can come from any source.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace DalneTor.GameAnalysis.Utilities
{
    #region AppEnvironment Xml serializer
    public static class AppEnvironmentSerializer
    {
        /// <summary>
        /// Shared by every ToString call here, so digits, decimal separators and date patterns come
        /// out the same whatever the current culture of the writing machine.
        /// </summary>
        private static readonly CultureInfo _invariantCulture = CultureInfo.InvariantCulture;

        // Serializes the payload as an Xml element
        public static string SerializeToXml(
            string payload, 
            bool doEncrypt, 
            int charsPerPayloadSegment)
        {
            // 100 is only the starting capacity; the builder grows as the writer appends.
            var sb = new StringBuilder(100);
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // No Xml declaration is written, so the returned text is a bare element that can be
            // embedded inside other Xml.
            settings.OmitXmlDeclaration = true;
            // The writer flushes into sb when it is disposed, which is why sb is read only after
            // the using block.
            using (var writer = XmlWriter.Create(sb, settings))
            {
                AppEnvironmentSerializer.WriteToXml(writer, payload, doEncrypt, charsPerPayloadSegment);
            }
            return sb.ToString();
        }
        // Serializes payload as an Xml element to the given XmlWriter
        public static void WriteToXml(
            XmlWriter writer, 
            string payload, 
            bool doEncrypt, 
            int charsPerPayloadSegment)
        {
            // Start Xml element
            writer.WriteStartElement("en");
            // The envelope's format version is fixed at 1 and written first, before the mode and
            // payload attributes.
            writer.WriteAttributeString("v", "1");
            // Encrypt payload
            var secureTextMode = SecureTextMode.None;
            // The mode stays None unless encryption is requested; in that case SecureText replaces
            // the payload before any payload attribute is written, so p or p0.. hold the secured
            // text.
            if (doEncrypt)
            {
                secureTextMode = SecureTextMode.V1; 
                payload = Security.SecureText(
                    secureTextMode,
                    payload);
            }
            // Stores the mode as its integer enum value, which tells a reader whether the payload
            // attributes are plain or secured.
            writer.WriteAttributeString("m", ((int)(secureTextMode)).ToString(AppEnvironmentSerializer._invariantCulture));
            // Either encode complete payload as a single attribute, or break it into
            // several chunks for better security manually by the user
            if (doEncrypt && charsPerPayloadSegment > 0)
            {
                // Segmenting happens only when encrypting with a positive segment size. Example
                // with length 10 and size 4: p0 is chars 0-3, p1 is 4-7, p2 is 8-9, and then the
                // remaining count is -2, which ends the loop.
                var iSegment = 0;
                // Counts the characters still to write. Each pass subtracts a full segment, so the
                // count can go negative after a short last segment. An empty payload writes no p
                // attributes at all.
                var payloadChars = payload.Length;
                while (payloadChars > 0)
                {
                    // The start index is iSegment times the segment size. The length is capped by
                    // the remaining count, so only the last segment can be shorter.
                    writer.WriteAttributeString(
                        "p" + iSegment,
                        payload.Substring(
                            iSegment * charsPerPayloadSegment, 
                            System.Math.Min(
                                payloadChars, 
                                charsPerPayloadSegment)));
                    payloadChars -= charsPerPayloadSegment;
                    ++iSegment;
                }
            }
            else
            {
                // Unencrypted payloads, and encrypted ones with a segment size of zero or less,
                // are kept whole in a single attribute named p.
                writer.WriteAttributeString("p", payload);
            }
            // End of Xml element
            writer.WriteEndElement();
        }

        // Serializes app environment sensitive data to an Xml element, which is usually embedded elsewhere
        // The consumer can either:
        // (a) encrypt and decrypt the Xml element in total
        // (b) or optionally this can encrypt and decrypt segments of a *single string attribute* in the Xml element in a limited manner
        //     (use case: for additional encryption of the individual values to be obfuscated)
        public static string SerializePayloadToXml(AppEnvironment appEnv)
        {
            string xmlData;
            var sb = new StringBuilder(100);
            var settings = new XmlWriterSettings();
            // OmitXmlDeclaration keeps its default here, unlike in SerializeToXml, so this text
            // begins with an Xml declaration before the environment element.
            settings.Indent = true;
            using (var writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("environment");
                // Local and UTC timestamps use a fixed 24-hour pattern with no zone marker; the
                // difference between them is carried separately in utcOffset.
                writer.WriteAttributeString("dateTime", appEnv.DateTime.ToString("yyyy-MM-dd HH:mm:ss", _invariantCulture));
                writer.WriteAttributeString("dateTimeUtc", appEnv.DateTimeUtc.ToString("yyyy-MM-dd HH:mm:ss", _invariantCulture));
                // Signed, with one decimal: 5.5 gives "+5.5", -3 gives "-3.0", and 0 gives "+0.0"
                // because zero falls into the first format section.
                writer.WriteAttributeString("utcOffset", appEnv.UtcOffset.ToString("+#0.0;-#0.0", _invariantCulture));
                // Product and app numbers are cast to int, so the attribute holds the number and
                // not a name.
                writer.WriteAttributeString("product", ((int)(appEnv.ProductNumber)).ToString(_invariantCulture));
                writer.WriteAttributeString("productName", appEnv.ProductName);
                writer.WriteAttributeString("app", ((int)(appEnv.AppNumber)).ToString(_invariantCulture));
                writer.WriteAttributeString("appName", appEnv.AppName);
                writer.WriteAttributeString("EXEName", appEnv.EXEName);
                writer.WriteAttributeString("appComments", appEnv.AppComments);
                // A version group is written only when its Version is non-null. A null version
                // leaves all four attributes out rather than writing empty ones.
                if (appEnv.AppVersion != null)
                {
                    AppEnvironmentSerializer.SerializeVersionToXml(writer, "appVersion", appEnv.AppVersion);
                }
                writer.WriteAttributeString("appVersionDate", appEnv.AppVersionDate.ToString("yyyy-MM-dd", _invariantCulture));
                if (appEnv.OsIsServer)
                {
                    // Only the Y case is written; as the trailing comment says, a missing
                    // osIsServer stands for N.
                    writer.WriteAttributeString("osIsServer", "Y"); // otherwise, default, make "N" redundant
                }
                if (appEnv.OsVersion != null)
                {
                    AppEnvironmentSerializer.SerializeVersionToXml(writer, "osVersion", appEnv.OsVersion);
                }
                if (!string.IsNullOrEmpty(appEnv.OsVersionServicePackString))
                {
                    writer.WriteAttributeString("osVersionServicePackString", appEnv.OsVersionServicePackString);
                }
                if (appEnv.RuntimeVersion != null)
                {
                    AppEnvironmentSerializer.SerializeVersionToXml(writer, "runtimeVersion", appEnv.RuntimeVersion);
                }
                if (appEnv.InstalledRuntimeVersions != null
                    && appEnv.InstalledRuntimeServicePacks != null)
                {
                    // Both arrays must be non-null, and pairs are taken only up to the shorter
                    // length. Example: 3 versions and 2 service packs give indices 0 and 1, and
                    // the third version is dropped.
                    var countInstalledRuntimeVersions = System.Math.Min(
                        appEnv.InstalledRuntimeVersions.Length, appEnv.InstalledRuntimeServicePacks.Length);
                    for (int i = 0; i < countInstalledRuntimeVersions; i++)
                    {
                        // A null version at index i skips its four version attributes, but the
                        // ServicePack attribute for index i is still written.
                        if (appEnv.InstalledRuntimeVersions[i] != null)
                        {
                            AppEnvironmentSerializer.SerializeVersionToXml(
                                writer, 
                                "installedRuntimeVersion" + i.ToString(_invariantCulture), 
                                appEnv.InstalledRuntimeVersions[i]);
                        }
                        writer.WriteAttributeString(
                            "installedRuntimeVersion" + i.ToString(_invariantCulture) + "ServicePack", 
                            appEnv.InstalledRuntimeServicePacks[i].ToString(_invariantCulture));
                    }
                }
                // The highest installed runtime is best effort. If GetInstalledRuntimeVersionMax
                // throws, or leaves iVersion null, both summary attributes are left out instead of
                // the whole serialization failing.
                System.Version iVersion = null;
                int iSP = 0;
                try
                {
                    appEnv.GetInstalledRuntimeVersionMax(ref iVersion, ref iSP);
                }
                catch
                {
                }
                if (iVersion != null)
                {
                    // Uses the bare stem installedRuntimeVersion, which stays distinct from the
                    // numbered per-index names written above.
                    AppEnvironmentSerializer.SerializeVersionToXml(writer, "installedRuntimeVersion", iVersion);
                    writer.WriteAttributeString("installedRuntimeServicePack", iSP.ToString(_invariantCulture));
                }
                if (!string.IsNullOrEmpty(appEnv.CurrentCultureName))
                {
                    writer.WriteAttributeString("currentCultureName", appEnv.CurrentCultureName);
                }
                if (!string.IsNullOrEmpty(appEnv.CurrentUICultureName))
                {
                    writer.WriteAttributeString("currentUICultureName", appEnv.CurrentUICultureName);
                }
                writer.WriteAttributeString("userName", appEnv.Username);
                writer.WriteAttributeString("userName1", appEnv.Username1);
                writer.WriteAttributeString("userDomainName", appEnv.UserDomainName);
                // Unlike osIsServer, this flag is always written, as Y or N.
                writer.WriteAttributeString("userIsAdmin", appEnv.UserIsAdmin ? "Y" : "N");
                writer.WriteAttributeString("INIFileName", appEnv.IniFileName);
                writer.WriteAttributeString("programDirectory", appEnv.ProgramDirectory);
                writer.WriteAttributeString("referenceDirectory", appEnv.ReferenceDirectory);
                writer.WriteAttributeString("licencee", appEnv.LicenceeId.ToString(_invariantCulture));
                writer.WriteAttributeString("licenceeName", appEnv.LicenceeName);
                writer.WriteAttributeString("licenceNumber", appEnv.LicenceNumber.ToString(_invariantCulture));
                writer.WriteAttributeString("licenceExpiryDate", appEnv.LicenceExpiryDate.ToString("yyyy-MM-dd", _invariantCulture));
                writer.WriteAttributeString("licenceOptions", appEnv.LicenceOptions.ToString(_invariantCulture));
                writer.WriteAttributeString("licenceCallTypes", appEnv.LicenceCallTypeMask.ToString(_invariantCulture));
                writer.WriteAttributeString("licenceOptionsByCallType", appEnv.LicenceOptionsByCallType.ToString(_invariantCulture));
                writer.WriteAttributeString("licenceKey", appEnv.LicenceKey);
                writer.WriteAttributeString("licenceSerials", appEnv.LicenceSerialNumberList);
                writer.WriteAttributeString("DbCurrentVersion", appEnv.DbCurrentVersion.ToString(_invariantCulture));
                writer.WriteAttributeString("DbCurrentFullName", appEnv.DbCurrentFullName);
                writer.WriteAttributeString("DbCurrentDatabasePassword", appEnv.DbCurrentDatabasePassword);
                writer.WriteAttributeString("DbCurrentSize", appEnv.DbCurrentSize.ToString(_invariantCulture));
                // Entire CommandLine might ordinarily contain too much sensitive information for this XmlData, but at least some of it should be useful
                writer.WriteAttributeString("commandLine", appEnv.CommandLine);
                writer.WriteAttributeString("machineName", appEnv.MachineName);
                writer.WriteAttributeString("ProcessorCount", appEnv.ProcessorCount.ToString(_invariantCulture));
                writer.WriteAttributeString("RuntimeBytesPerPointer", appEnv.RuntimeBytesPerPointer.ToString(_invariantCulture));
                writer.WriteAttributeString("NativeBytesPerPointer", appEnv.NativeBytesPerPointer.ToString(_invariantCulture));
                try
                {
                    // Any exception from ScreenInfo_ToString is raised while the argument is being
                    // evaluated, before WriteAttributeString runs, so a failure leaves ScreenInfo
                    // out without writing a partial attribute.
                    writer.WriteAttributeString("ScreenInfo", AppEnvironment.ScreenInfo_ToString(appEnv.ScreenSizeX, appEnv.ScreenSizeY, appEnv.ScreenBitsPerPixel, ", "));
                }
                catch
                {
                }
                writer.WriteAttributeString("BootVolumeSerialNumber", appEnv.BootVolumeSerialNumber);
                writer.WriteAttributeString("MotherboardSerialNumber", appEnv.MotherboardSerialNumber);
                writer.WriteAttributeString("MotherboardName", appEnv.MotherboardName);
                writer.WriteAttributeString("MotherboardManufacturer", appEnv.MotherboardManufacturer);
                writer.WriteAttributeString("MotherboardModel", appEnv.MotherboardModel);
                writer.WriteAttributeString("ProcessorName", appEnv.ProcessorName);
                writer.WriteAttributeString("ProcessorUniqueId", appEnv.ProcessorUniqueId);
                writer.WriteAttributeString("ProcessorNumberOfCores", appEnv.ProcessorNumberOfCores.ToString(_invariantCulture));
                writer.WriteAttributeString("ProcessorMaxClockSpeed", appEnv.ProcessorMaxClockSpeed.ToString(_invariantCulture));
                writer.WriteAttributeString("OsSerialNumber", appEnv.OsSerialNumber);
                writer.WriteAttributeString("OpticalDriveName", appEnv.OpticalDriveName);
                writer.WriteAttributeString("ComputerSystemManufacturer", appEnv.ComputerSystemManufacturer);
                writer.WriteAttributeString("ComputerSystemModel", appEnv.ComputerSystemModel);
                writer.WriteAttributeString("ComputerSystemNumberOfProcessors", appEnv.ComputerSystemNumberOfProcessors.ToString(_invariantCulture));
                writer.WriteAttributeString("ComputerSystemNumberOfLogicalProcessors", appEnv.ComputerSystemNumberOfLogicalProcessors.ToString(_invariantCulture));
                writer.WriteAttributeString("ComputerSystemTotalPhysicalMemoryMb", appEnv.ComputerSystemTotalPhysicalMemoryMb.ToString(_invariantCulture));
                writer.WriteAttributeString("IdeControllerName", appEnv.IdeControllerName);
                writer.WriteAttributeString("DiskDrive0Name", appEnv.DiskDrive0Name);
                writer.WriteAttributeString("NetworkAdapterMacAddress", appEnv.NetworkAdapterMacAddressList);
                writer.WriteAttributeString("VideoControllerName", appEnv.VideoControllerName);
                if (appEnv.ProcessNames != null && appEnv.ProcessNames.Length > 0)
                {
                    // Process names are joined with | into one attribute; a null or empty array
                    // omits the attribute.
                    writer.WriteAttributeString("ProcessNames", string.Join("|", appEnv.ProcessNames));
                }
                writer.WriteAttributeString("HardwareCheckSum", appEnv.HardwareCheckSum.ToString(_invariantCulture));
                writer.WriteAttributeString("HardwareCheckSum2", appEnv.HardwareCheckSum2.ToString(_invariantCulture));
                writer.WriteAttributeString("ComputerSystemProductId", appEnv.ComputerSystemProductId);
                writer.WriteAttributeString("ComputerSystemProductUuid", appEnv.ComputerSystemProductUuid);
                writer.WriteAttributeString("ComputerSystemProductName", appEnv.ComputerSystemProductName);
                writer.WriteAttributeString("ComputerSystemProductVendor", appEnv.ComputerSystemProductVendor);
                writer.WriteAttributeString("BiosSerialNumber", appEnv.BiosSerialNumber);
                writer.WriteAttributeString("BiosDescription", appEnv.BiosDescription);
                writer.WriteEndElement();
            }
            // Read after the using block, so the writer has been disposed and has flushed
            // everything, including the closing of the environment element.
            xmlData = sb.ToString();
            return xmlData;
        }

        // Support method for SerializePayloadToXml()
        private static void SerializeVersionToXml(XmlWriter writer, string attributeNameStem, System.Version version)
        {
            // Writes four attributes named stem plus Major, Minor, Build and Rev, for example
            // appVersionMajor. A Version created without build or revision reports -1 for them,
            // and -1 is written as is.
            writer.WriteAttributeString(attributeNameStem + "Major", version.Major.ToString(_invariantCulture));
            writer.WriteAttributeString(attributeNameStem + "Minor", version.Minor.ToString(_invariantCulture));
            writer.WriteAttributeString(attributeNameStem + "Build", version.Build.ToString(_invariantCulture));
            writer.WriteAttributeString(attributeNameStem + "Rev", version.Revision.ToString(_invariantCulture));
        }
    }
    #endregion AppEnvironment Xml serializer
}

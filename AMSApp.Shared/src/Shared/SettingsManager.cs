/*
 * Keeps string settings in memory and persists them as XML through an injected file storage and
 * crypto transform. Init must run first, since it sets both and calls Load; the typed accessors
 * store numbers and dates as invariant-culture strings in the same dictionary. Save always writes
 * mode 1: the settings are written as a plain mode 0 document, encrypted, and embedded as base64
 * text in the root element. Load accepts both modes, and for mode 1 it decrypts and parses the
 * inner document recursively.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    public sealed class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// The numeric value of each member is written as the root's mode attribute: 0 means plain
        /// setting elements, and 1 means encrypted content.
        /// </summary>
        private enum SecureMode
        {
            V0,
            V1,

            _Max = V1
        }

        // Element names.
        private const string _elementSettings = @"settings";
        private const string _attributeSettingsMode = @"mode";
        private const string _elementSetting = @"setting";
        private const string _attributeSettingName = @"name";
        private const string _attributeSettingValue = @"value";

        private static readonly IFormatProvider _formatProvider = System.Globalization.CultureInfo.InvariantCulture;

        private IFPFileStorage _store;
        private IFPCryptoTransform _encryptor;
        /// <summary>
        /// Keys are case-sensitive under the default comparer, and every typed value is kept here
        /// as text.
        /// </summary>
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        public SettingsManager()
        {
        }

        public void Init(string fileName, IFPFileStorage store, IFPCryptoTransform encryptor)
        {
            _encryptor = encryptor;
            _store = store;
            this.Load(fileName);
        }

        #region ISettingsManager

        public void AddString(string key, string value)
        {
            // Dictionary.Add throws on an existing key, whereas SetString replaces it.
            _settings.Add(key, value);
        }

        public void SetString(string key, string value)
        {
            _settings[key] = value;
        }

        public string GetString(string key)
        {
            // A missing key throws KeyNotFoundException; TryGetString is the non-throwing form.
            string value = _settings[key];
            return (value);
        }

        public bool TryGetString(string key, out string value)
        {
            return (_settings.TryGetValue(key, out value));
        }

        public void AddInt32(string key, Int32 value)
        {
            AddString(key, value.ToString(_formatProvider));
        }

        public void SetInt32(string key, Int32 value)
        {
            _settings[key] = value.ToString(_formatProvider);
        }

        public Int32 GetInt32(string key)
        {
            string sValue = _settings[key];
            // Throws FormatException if the stored text is not an integer, for example after
            // SetString wrote other text under this key.
            Int32 value = Int32.Parse(sValue, _formatProvider);
            return (value);
        }

        public bool TryGetInt32(string key, out Int32 value)
        {
            string sValue;
            if (TryGetString(key, out sValue))
            {
                // Only absence is reported as false; text that is present but cannot be parsed
                // still throws.
                value = Int32.Parse(sValue, _formatProvider);
                return (true);
            }
            value = 0;
            return (false);
        }

        public void AddDateTime(string key, DateTime value)
        {
            // The invariant general format keeps whole seconds and no Kind, so a value read back
            // loses fractions of a second and has Kind Unspecified.
            AddString(key, value.ToString(_formatProvider));
        }

        public void SetDateTime(string key, DateTime value)
        {
            _settings[key] = value.ToString(_formatProvider);
        }

        public DateTime GetDateTime(string key)
        {
            string sValue = _settings[key];
            DateTime value = DateTime.Parse(sValue, _formatProvider);
            return (value);
        }

        public bool TryGetDateTime(string key, out DateTime value)
        {
            string sValue;
            if (TryGetString(key, out sValue))
            {
                value = DateTime.Parse(sValue, _formatProvider);
                return (true);
            }
            value = DateTime.MinValue;
            return (false);
        }

        public bool Remove(string key)
        {
            return (_settings.Remove(key));
        }

        public void Clear()
        {
            _settings.Clear();
        }

        public bool Load(string fileName)
        {
            // Cleared first, so a missing or empty file leaves no old settings behind.
            _settings.Clear();

            Stream stream = null;
            try
            {
                // Errors opening the file are swallowed and reported through a false result.
                stream = OpenStream(fileName, _store, FPFileMode.OpenOrCreate, FPFileAccess.Read);
            }
            catch (Exception)
            {
            }

            bool didLoadingComplete = false;

            if (stream != null)
            {
                using (stream)
                {
                    // An empty file, such as one just created by OpenOrCreate, returns false;
                    // parse errors in a non-empty file are not caught and propagate.
                    if (stream.Length > 0)
                    {
                        didLoadingComplete = true;

                        this.Load(XmlReader.Create(stream));
                    }
                }

                stream = null;
            }

            return (didLoadingComplete);
        }

        private void Load(XmlReader reader)
        {
            _settings.Clear();

            this.ReadSettings(reader);
        }

        private void ReadSettings(XmlReader reader)
        {
            // A fresh reader, including the inner reader from the mode 1 path, is moved onto the
            // root element here.
            if (reader.NodeType == XmlNodeType.None)
            {
                reader.Read();
                reader.MoveToContent();
            }

            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementSettings)
            {
                throw new InvalidOperationException(String.Format("Unexpected node = {0}/{1}", reader.Name, reader.NodeType));
            }

            // A root with no mode attribute is read as plain mode 0.
            SecureMode mode = SecureMode.V0;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.Name == _attributeSettingsMode)
                    {
                        // Any integer is accepted here; a value other than 0 or 1 reaches the
                        // default case and throws.
                        mode = (SecureMode)(Int32.Parse(reader.Value, _formatProvider));
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            switch (mode)
            {
                case SecureMode.V0:

                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();

                        bool isParsingComplete = false;
                        // Walks the root's children until the root's end tag: setting elements are
                        // parsed, other elements are skipped whole, and text and other nodes are
                        // stepped over.
                        while (!isParsingComplete)
                        {

                            switch (reader.NodeType)
                            {
                                case XmlNodeType.None:
                                case XmlNodeType.EndElement:

                                    isParsingComplete = true;
                                    break;

                                case XmlNodeType.Element:
                                    {
                                        if (reader.Name == _elementSetting)
                                        {
                                            this.ReadSetting(reader);
                                        }
                                        else
                                        {
                                            reader.Skip();
                                        }
                                    }
                                    break;

                                default:

                                    reader.Read();
                                    break;
                            }
                        }

                        // Steps past the end tag of the root element.
                        reader.Read();
                    }
                    else
                    {
                        reader.Read();
                    }

                    break;

                case SecureMode.V1:

                    {
                        // First read the base64 string.
                        string contextEncryptedBase64 = reader.ReadInnerXml();

                        // Decodes the base64 and decrypts the bytes.
                        byte[] encryptedBytes = System.Convert.FromBase64String(contextEncryptedBase64);
                        byte[] clearBytes = _encryptor.Decrypt(encryptedBytes);

                        // Finally, proceeds via inner reader instance.
                        var utf8 = new UTF8Encoding(true);
                        // Decoding as UTF-8 mirrors Save, which encrypts the UTF-8 bytes of the
                        // inner document.
                        string clearText = utf8.GetString(clearBytes, 0, clearBytes.Length);

                        using (var stringReader = new StringReader(clearText))
                        {
                            using (var innerReader = XmlReader.Create(stringReader))
                            {
                                // The inner text is loaded as a separate document through Load,
                                // which clears the dictionary again and expects its own settings
                                // root, written in mode 0 by Save.
                                this.Load(innerReader);
                            }
                        }
                    }

                    break;

                default:

                    throw new InvalidOperationException("Unexpected mode = " + mode);
            }
        }

        private void ReadSetting(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementSetting)
            {
                throw new InvalidOperationException(String.Format("Unexpected node = {0}/{1}", reader.Name, reader.NodeType));
            }

            string name = null;
            string value = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeSettingName:

                            name = reader.Value;
                            break;

                        case _attributeSettingValue:

                            value = reader.Value;
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // A name must be present and non-empty; a value must be present but may be empty.
            if (String.IsNullOrEmpty(name))
            {
                throw new InvalidOperationException("Missing attribute = " + _attributeSettingName);
            }
            if (value == null)
            {
                throw new InvalidOperationException("Missing attribute = " + _attributeSettingValue);
            }

            // A name repeated within one file throws from Dictionary.Add and fails the whole load.
            _settings.Add(name, value);

            if (!reader.IsEmptyElement)
            {
                // Child content of a setting is ignored: elements are skipped and other nodes read
                // past until the setting's end tag, which the final Read consumes.
                reader.Read();

                bool isSettingParsingComplete = false;
                while (!isSettingParsingComplete)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:

                            isSettingParsingComplete = true;
                            break;

                        case XmlNodeType.Element:

                            reader.Skip();
                            break;

                        default:

                            reader.Read();
                            break;
                    }
                }

                reader.Read();
            }
            else
            {
                reader.Read();
            }
        }

        public void Save(string fileName)
        {
            // FPFileMode.Create replaces any existing file, and the written file is always in mode
            // 1.
            using (Stream stream = OpenStream(fileName, _store, FPFileMode.Create, FPFileAccess.Write))
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    this.Save(writer, SecureMode.V1);
                }
            }
        }

        private void Save(XmlWriter writer, SecureMode mode)
        {
            writer.WriteStartDocument();
            this.WriteSettings(writer, mode);
            writer.WriteEndDocument();
        }

        private void WriteSettings(XmlWriter writer, SecureMode mode)
        {
            writer.WriteStartElement(_elementSettings);
            // The mode number is written first so that Load can choose how to read the content.
            writer.WriteAttributeString(_attributeSettingsMode, ((Int32)mode).ToString(_formatProvider));

            switch (mode)
            {
                case SecureMode.V0:

                    // For example, a single setting "user" with value "a" becomes <setting
                    // name="user" value="a" /> inside <settings mode="0">.
                    foreach (KeyValuePair<string, string> pair in _settings)
                    {
                        writer.WriteStartElement(_elementSetting);
                        writer.WriteAttributeString(_attributeSettingName, pair.Key);
                        writer.WriteAttributeString(_attributeSettingValue, pair.Value);
                        writer.WriteEndElement();
                    }

                    break;

                case SecureMode.V1:

                    {
                        var subBuilder = new StringBuilder();

                        // Serialises the same dictionary in memory through Save with mode 0,
                        // producing a complete inner document with its own declaration and
                        // settings root.
                        using (var subWriter = XmlWriter.Create(subBuilder, new XmlWriterSettings() { Indent = false }))
                        {
                            this.Save(subWriter, SecureMode.V0);
                        }

                        UTF8Encoding utf8 = new UTF8Encoding(true);
                        // UTF8Encoding.GetBytes adds no byte order mark, so the bytes encrypted
                        // are exactly the document text.
                        byte[] byteText = utf8.GetBytes(subBuilder.ToString());
                        subBuilder = null;

                        byte[] encryptedBytes = _encryptor.Encrypt(byteText);
                        // The ciphertext is written as base64 text inside the outer settings
                        // element, which ReadInnerXml returns on load.
                        writer.WriteBase64(encryptedBytes, 0, encryptedBytes.Length);
                    }

                    break;

                default:

                    throw new ArgumentOutOfRangeException(_attributeSettingsMode, "Unexpected mode = " + mode);
            }

            writer.WriteEndElement();
        }

        private static Stream OpenStream(string fileName, IFPFileStorage store, FPFileMode mode, FPFileAccess access)
        {
            // The returned stream belongs to the caller, which disposes it.
            return (store.GetStream(fileName, mode, access));
        }

        #endregion
    }
}

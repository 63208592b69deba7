/*
 * Keeps INI-style settings in memory as sections of string key/value pairs, with section and key
 * names matched case-insensitively. Load replaces all content with what a TextReader yields,
 * ReadValue and WriteValue query and change single entries, and Save writes the current content to
 * a stream as UTF-8 without a byte order mark. A new instance reads from one shared empty
 * dictionary, and WriteValue swaps in a private one before its first change.
 */
namespace DalneTor.Playlist
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// INI file
    /// </summary>
    internal sealed class IniFile
    {
        /// <summary>
        /// Ordinal, case-insensitive matching, so "[Main]" and "[main]" share one section, as do
        /// keys differing only in case.
        /// </summary>
        private static readonly IEqualityComparer<string> _comparer = StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// Shared by every new instance as its initial content, so nothing may ever be added to it.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _emptySections = CreateSections();

        private Dictionary<string, Dictionary<string, string>> _sections = _emptySections;

        /// <summary>
        /// Create sections
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> CreateSections()
        {
            return new Dictionary<string, Dictionary<string, string>>(_comparer);
        }

        /// <summary>
        /// Create section
        /// </summary>
        private static Dictionary<string, string> CreateSection()
        {
            return new Dictionary<string, string>(_comparer);
        }

        /// <summary>
        /// Load
        /// </summary>
        public void Load(TextReader reader)
        {
            // Replaces rather than merges, so values set earlier through WriteValue are lost.
            _sections = LoadInternal(reader);
        }

        /// <summary>
        /// Load internal
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> LoadInternal(TextReader reader)
        {
            Dictionary<string, Dictionary<string, string>> sections = CreateSections();
            Dictionary<string, string> section = null;

            // Reading stops at the end of input or at the first line longer than ushort.MaxValue
            // characters; everything after such a line is dropped, while what was read before it
            // is kept.
            while (true)
            {
                string line = reader.ReadLine();
                if ((line == null) || (line.Length > ushort.MaxValue))
                {
                    // EOF, or line too long for .INI file
                    break;
                }
                if (line.Length > 0)
                {
                    // Nothing is trimmed, so "[]" names the empty section and " [A]" is not a
                    // header; a repeated header reopens the existing section.
                    if ((line[0] == '[') && (line[line.Length - 1] == ']'))
                    {
                        string sectionName = line.Substring(1, line.Length - 2);
                        if (!sections.TryGetValue(sectionName, out section))
                        {
                            section = CreateSection();
                            sections.Add(sectionName, section);
                        }
                    }
                    else
                    {
                        int equalsPos = line.IndexOf('=');
                        // Lines without '=' or starting with '=' are skipped, as are pairs before
                        // any header. Only the first '=' splits, so "A=B=C" gives key "A" and
                        // value "B=C"; a later duplicate key overwrites the earlier one.
                        if (equalsPos > 0)
                        {
                            if (section != null)
                            {
                                string keyName = line.Substring(0, equalsPos);
                                string keyValue = line.Substring(equalsPos + 1);

                                section[keyName] = keyValue;
                            }
                        }
                    }
                }
            }

            System.Diagnostics.Debug.Assert(sections != null);
            return sections;
        }

        /// <summary>
        /// Save
        /// </summary>
        public void Save(Stream stream)
        {
            // Disposing the writer also closes the given stream.
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                Save(writer, _sections);
            }
        }

        /// <summary>
        /// Save
        /// </summary>
        private static void Save(TextWriter writer, Dictionary<string, Dictionary<string, string>> sections)
        {
            // Sections and keys are written in dictionary enumeration order, and a section without
            // keys still yields its header line.
            foreach (KeyValuePair<string, Dictionary<string, string>> sectionKVP in sections)
            {
                writer.WriteLine("[" + sectionKVP.Key + "]");
                foreach (KeyValuePair<string, string> kvp in sectionKVP.Value)
                {
                    writer.WriteLine(kvp.Key + "=" + kvp.Value);
                }
            }
        }

        /// <summary>
        /// Read value
        /// </summary>
        public string ReadValue(string sectionName, string keyName, string defaultValue)
        {
            if (sectionName == null)
            {
                throw new ArgumentNullException("sectionName");
            }

            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            Dictionary<string, string> section;
            string value;
            // A missing section and a missing key both return defaultValue, which may be null.
            if (_sections.TryGetValue(sectionName, out section) && section.TryGetValue(keyName, out value))
            {
                System.Diagnostics.Debug.Assert(value != null);
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Write value
        /// </summary>
        public void WriteValue(string sectionName, string keyName, string value)
        {
            if (sectionName == null)
            {
                throw new ArgumentNullException("sectionName");
            }

            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            // Copy-on-write, so the shared empty dictionary is never changed.
            if (_sections == _emptySections)
            {
                _sections = CreateSections();
            }

            Dictionary<string, string> section;
            // The section is created even when value is null, so removing from an absent section
            // leaves an empty section that Save still writes.
            if (!_sections.TryGetValue(sectionName, out section))
            {
                section = CreateSection();
                _sections.Add(sectionName, section);
            }

            if (value == null)
            {
                section.Remove(keyName);
            }
            else
            {
                section[keyName] = value;
            }
        }
    }
}

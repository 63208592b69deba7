/*
 * Unpack reverses Pack, and Merge works on unpacked lists, keeping stored entries in place and in
 * order while appending new ones after them. Both dates are written to the whole second in
 * invariant culture, so any fraction of a second is lost on a round trip through Pack and Unpack.
 * Date kind is not written either, so unpacked dates come back with unspecified kind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DalneTor.GameAnalysis.Core;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Packs the import results of one external id slot into one string field and back. Packed
    /// form is "~r1~r2~", each result as "externalId|folderDate|dateTimeImported|valid|invalid".
    /// </summary>
    internal static class ImportResultHelper
    {
        private const char ResultSplitter = '~';
        private const char ValueSplitter = '|';
        private const string DateFormat = "yyyyMMddHHmmss";

        internal static string Pack(IEnumerable<ImportResult> values)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ImportResult value in values)
            {
                // A null id is packed as an empty string, so after Unpack it comes back as an
                // empty string, not null.
                string externalId = value.ExternalId ?? string.Empty;
                // An id holding a splitter would be cut in two when unpacked, so it is rejected.
                if (externalId.IndexOf(ResultSplitter) >= 0 || externalId.IndexOf(ValueSplitter) >= 0)
                    throw new ArgumentException("Value may not include splitter", "values");
                builder.Append(ResultSplitter)
                    .Append(externalId).Append(ValueSplitter)
                    .Append(value.FolderDate.ToString(DateFormat, CultureInfo.InvariantCulture)).Append(ValueSplitter)
                    .Append(value.DateTimeImported.ToString(DateFormat, CultureInfo.InvariantCulture)).Append(ValueSplitter)
                    .Append(value.ValidCount.ToString(CultureInfo.InvariantCulture)).Append(ValueSplitter)
                    .Append(value.InvalidCount.ToString(CultureInfo.InvariantCulture));
            }
            // An empty input gives an empty string rather than a lone "~"; otherwise the closing
            // splitter ends the last result, so two results pack as "~a|...|3|0~b|...|1|2~".
            if (builder.Length > 0)
                builder.Append(ResultSplitter);
            return builder.ToString();
        }

        internal static List<ImportResult> Unpack(string value)
        {
            var results = new List<ImportResult>();
            // Removing empty entries drops the empty pieces before the first and after the last
            // splitter; a null or empty value gives an empty list.
            foreach (string packed in (value ?? string.Empty).Split(new[] { ResultSplitter }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each entry needs five parts: fewer throws IndexOutOfRangeException, and a date
                // or count that does not parse throws FormatException.
                string[] parts = packed.Split(ValueSplitter);
                results.Add(new ImportResult
                {
                    ExternalId = parts[0],
                    FolderDate = DateTime.ParseExact(parts[1], DateFormat, CultureInfo.InvariantCulture),
                    DateTimeImported = DateTime.ParseExact(parts[2], DateFormat, CultureInfo.InvariantCulture),
                    ValidCount = int.Parse(parts[3], CultureInfo.InvariantCulture),
                    InvalidCount = int.Parse(parts[4], CultureInfo.InvariantCulture),
                });
            }
            return results;
        }

        /// <summary>
        /// The stored results are kept as they are; each new result is appended unless the same
        /// result is already stored.
        /// </summary>
        internal static List<ImportResult> Merge(List<ImportResult> stored, ICollection<ImportResult> values)
        {
            // A new list, so the caller's stored list is not changed.
            var merged = new List<ImportResult>(stored);
            foreach (ImportResult value in values)
            {
                // Two results match only when all five values are equal, the id compared
                // ordinally; one differing in any value, such as the valid count, is appended.
                // Repeats within values are dropped as well, since each is checked against the
                // list as it grows.
                if (!merged.Any(r => string.Equals(r.ExternalId, value.ExternalId) && r.FolderDate == value.FolderDate &&
                                     r.DateTimeImported == value.DateTimeImported && r.ValidCount == value.ValidCount &&
                                     r.InvalidCount == value.InvalidCount))
                    merged.Add(value);
            }
            return merged;
        }
    }
}

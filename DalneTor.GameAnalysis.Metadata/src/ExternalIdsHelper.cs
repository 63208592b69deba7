/*
 * Stores a set of external IDs in one string field as a list delimited by '~', with a splitter at
 * both ends. For example, IDs 12 and 34 pack to "~12~34~", so the SQL pattern "%~12~%" matches ID
 * 12 exactly and not 123. Packing drops empty values: null or empty strings, and zero numbers.
 * Unpacking splits the string and discards empty pieces, so "" unpacks to an empty array. The
 * merge methods unpack a field, take the union with new values in a HashSet, and pack the result
 * back. Duplicates disappear, and the stored order follows the set's enumeration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Assists with implementation of external ID(s) feature.
    /// </summary>
    public static class ExternalIdsHelper
    {
        public const char IdSplitter = '~';

        /// <summary>
        /// The first collection is reused if it is already a set, otherwise a HashSet is built from
        /// it. The comparison therefore ignores order and duplicates, and a null collection throws.
        /// </summary>
        public static bool AreEqual(ICollection<string> externalIds1, ICollection<string> externalIds2)
        {
            ISet<string> externalIdsSet1 = externalIds1 as ISet<string> ?? new HashSet<string>(externalIds1);
            return externalIdsSet1.SetEquals(externalIds2);
        }

        /// <summary>
        /// Append condition to SQL for an external ID field.
        /// </summary>
        public static SqlBuilder AppendSqlCondition(SqlBuilder sql, Enum fieldIndex, int externalId)
        { return AppendSqlCondition(sql, fieldIndex, externalId.ToString(CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Append condition to SQL for an external ID field.
        /// </summary>
        public static SqlBuilder AppendSqlCondition(SqlBuilder sql, Enum fieldIndex, long externalId)
        { return AppendSqlCondition(sql, fieldIndex, externalId.ToString(CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Append condition to SQL for an external ID field.
        /// </summary>
        public static SqlBuilder AppendSqlCondition(SqlBuilder sql, Enum fieldIndex, string externalId)
        {
            // For externalId "12" the pattern is "%~12~%". It relies on the stored value having
            // splitters on both sides of every ID.
            string likeValue = "%" + IdSplitter + externalId + IdSplitter + "%";
            sql.AppendNameOpValue(fieldIndex, " LIKE ", likeValue);
            return sql;
        }

        internal static string PackExternalIds(this ICollection<string> values)
        {
            return PackExternalIds(
                values,
                string.IsNullOrEmpty,
                value =>
                {
                    // A value containing '~' would unpack as several IDs, so it is refused here
                    // rather than stored.
                    if (value.IndexOf(IdSplitter) >= 0)
                        throw new ArgumentException("Value may not include splitter", "values");
                    return value;
                }
            );
        }
        internal static string PackExternalIds(this ICollection<int> values)
        {
            return PackExternalIds(
                values,
                value => value == 0,
                value => value.ToString(CultureInfo.InvariantCulture)
            );
        }
        internal static string PackExternalIds(this ICollection<long> values)
        {
            return PackExternalIds(
                values,
                value => value == 0,
                value => value.ToString(CultureInfo.InvariantCulture)
            );
        }
        static string PackExternalIds<T>(ICollection<T> values,
            Predicate<T> isEmptyValue, Func<T, string> valueToString)
        {
            StringBuilder builder = new StringBuilder();
            foreach (T value in values)
            {
                if (!isEmptyValue(value))
                    builder.Append(IdSplitter).Append(valueToString(value));
            }
            // The trailing splitter is only added when at least one ID was written. No IDs gives
            // "" rather than "~".
            if (builder.Length > 0)
                builder.Append(IdSplitter); // Ensure last ID can be found by a LIKE clause
            return builder.ToString();
        }
        internal static string[] UnpackExternalIds(this string value)
        {
            // RemoveEmptyEntries discards the empty pieces before the leading splitter and after
            // the trailing one: "~5~7~" gives ["5","7"].
            return value.Split(new char[] { IdSplitter }, StringSplitOptions.RemoveEmptyEntries);
        }
        internal static int[] UnpackExternalIdsToInt32(this string value)
        {
            // Throws FormatException or OverflowException if the stored text holds a non-numeric
            // or out-of-range ID.
            return Utilities.ConvertAll(UnpackExternalIds(value),
                stringId => int.Parse(stringId, CultureInfo.InvariantCulture)
            );
        }
        internal static long[] UnpackExternalIdsToInt64(this string value)
        {
            return Utilities.ConvertAll(UnpackExternalIds(value),
                stringId => long.Parse(stringId, CultureInfo.InvariantCulture)
            );
        }

        /// <summary>
        /// The result has one array per requested field, in the same order as
        /// externalIdsFieldIndexes.
        /// </summary>
        internal static string[][] GetAllExternalIds(this RecordData data, int[] externalIdsFieldIndexes)
        {
            string[][] result = new string[externalIdsFieldIndexes.Length][];
            for (int iIndex = 0; iIndex < externalIdsFieldIndexes.Length; ++iIndex)
                result[iIndex] = UnpackExternalIds(data.GetString(externalIdsFieldIndexes[iIndex]));
            return result;
        }
        /// <summary>
        /// Merge external IDs of source into copy. Values from source are appended which copy's
        /// existing ones.
        /// </summary>
        public static void MergeAllExternalIds(RecordData from, RecordData to, int[] externalIdsFieldIndexes)
        {
            if (from == null)
                throw new ArgumentNullException("from");
            if (to == null)
                throw new ArgumentNullException("to");
            // The metadata instances are compared by reference, so both records must share the
            // same invariant metadata object.
            if (from.InvariantMetadata != to.InvariantMetadata)
                throw new ArgumentException("Incompatible record type", "to");
            if (externalIdsFieldIndexes == null)
                throw new ArgumentNullException("externalIdsFieldIndexes");
            // Each field is merged independently. The source record is only read, never changed.
            foreach (int fieldIndex in externalIdsFieldIndexes)
                MergeIntoExternalIdsByIndex(to, fieldIndex, UnpackExternalIds(from.GetString(fieldIndex)));
        }
        internal static void MergeIntoExternalIdsByIndex(this RecordData data, int fieldIndex, ICollection<string> values)
        {
            // Example: stored "~1~2~" merged with {"2","3"} gives the set {1,2,3}, which is packed
            // back without the duplicate 2.
            HashSet<string> valuesToStore = new HashSet<string>(UnpackExternalIds(data.GetString(fieldIndex)));
            valuesToStore.UnionWith(values);
            data.SetString(fieldIndex, PackExternalIds(valuesToStore));
        }
        internal static void MergeIntoExternalIdsByIndex(this RecordData data, int fieldIndex, ICollection<int> values)
        {
            // Stored text is parsed to numbers before the union, so "7" already stored and 7
            // passed in count as one ID.
            HashSet<int> valuesToStore = new HashSet<int>(UnpackExternalIdsToInt32(data.GetString(fieldIndex)));
            valuesToStore.UnionWith(values);
            data.SetString(fieldIndex, PackExternalIds(valuesToStore));
        }
        internal static void MergeIntoExternalIdsByIndex(this RecordData data, int fieldIndex, ICollection<long> values)
        {
            HashSet<long> valuesToStore = new HashSet<long>(UnpackExternalIdsToInt64(data.GetString(fieldIndex)));
            valuesToStore.UnionWith(values);
            data.SetString(fieldIndex, PackExternalIds(valuesToStore));
        }
    }
}

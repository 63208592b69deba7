/*
 * Builds the metadata for the tblStatsHistSpecific table: eight invariant fields with zero
 * defaults, a primary key, seven foreign keys and no indexes, plus a singleton that supplies the
 * export filter. The static initializer of _invariantInstance runs the Get* builders once during
 * type initialization. Its result is then combined with the nested Specific singleton to form
 * Instance. Callers only read the two static properties, and nothing here changes after
 * initialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;

    [SuppressMessage("Naming", "CA1724:Type names should not match namespaces", Justification = "Class name required by naming convention, not called in a way that the conflict would be a problem")]
    public static class StatsHistSpecificMetadata
    {
        // table details
        public const string TableName = "tblStatsHistSpecific";

        // invariant fields
        public static RecordInvariantMetadata Invariant => _invariantInstance;

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The foreign keys below name these fields both by string and by their
            // StatsHistSpecificFieldIndex value, so a rename or reorder here has to be matched
            // there. The two interchange counts use (short)0, so their default is a short rather
            // than the int used by the other six.
            return new[] {
                new FieldInvariantMetadata("fldSeason", 0),
                new FieldInvariantMetadata("fldSeries", 0),
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldPositionKey", 0),
                new FieldInvariantMetadata("fldInterchangesOn", (short)0),
                new FieldInvariantMetadata("fldInterchangesOff", (short)0) };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(5);
        }

        private static RecordIndex[]? GetIndexes()
        {
            // Null stands for "no secondary indexes", which is why the return type is nullable.
            return null;
        }

        private static RecordForeignKey[]? GetForeignKeys()
        {
            // There are six single-column links to parent tables and one two-column link where
            // fldSeason and fldSeries together must match tblSeasonSeries. Only the season link
            // passes the extra { -1 } argument.
            return new[] {
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldSeason, "fldSeason", new[] { -1 }),
                    "tblSeason"),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldSeries, "fldSeries"),
                    "tblSeries"),
                new RecordForeignKey(
                    new RecordForeignKeyField[2] {
                        new RecordForeignKeyField(
                            (int)StatsHistSpecificFieldIndex.fldSeason, "fldSeason"),
                        new RecordForeignKeyField(
                            (int)StatsHistSpecificFieldIndex.fldSeries, "fldSeries") },
                    "tblSeasonSeries"),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldMatch, "fldMatch"),
                    "tblMatch"),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldClub, "fldClub"),
                    "tblClub"),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldPlayer, "fldPlayer"),
                    "tblPlayer"),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsHistSpecificFieldIndex.fldPositionKey, "fldPosition"),
                    "tblPositionCode"),
            };
        }

        /// <summary>
        /// This field must stay above _instance, because static initializers run in textual order.
        /// Moving it below would hand null to the RecordMetadata constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        // specific fields (excluding invariant fields)
        public static RecordMetadata Instance => _instance;

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        /// <summary>
        /// Stateless singleton that supplies the table-specific behaviour RecordMetadata pairs with
        /// the invariant metadata. The private constructor keeps _instance the only object.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Visibility required by generic design")]
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            {
            }

            public static Specific Instance => _instance;
            private static readonly Specific _instance = new Specific();

            public bool ImportableAcrossCallTypes => false;

            [SuppressMessage("Globalization", "CA1308:Normalize strings to uppercase", Justification = "API requires lower case")]
            public string? MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object? context)
            {
                switch (exportType)
                {
                    // No condition is returned for an import/export, and both branches ignore the
                    // context argument.
                    case RecordExportTypeGameAnalysis.ImportExport: return null;
                    // The condition 1=2 is false for every row, so a standalone export takes
                    // nothing from this table. string.Format with no arguments simply returns the
                    // text.
                    case RecordExportTypeGameAnalysis.Standalone: return string.Format("1=2");
                    default: throw new NotSupportedException($"Unsupported export type = {exportType}");
                }
            }
        }
    }
}

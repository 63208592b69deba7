/*
 * Describes the venue table to the shared metadata layer: table name, an ordered list of field
 * names with defaults (plus a size argument for strings), the primary key, one foreign key and no
 * indexes. The place of each entry in the field list is the position Venue reads and writes, so
 * the list order is part of the contract between the two classes. The description is built once
 * into static fields and paired with a nested Specific singleton that supplies export behaviour.
 * That export behaviour produces an SQL condition that picks the venues referenced by the matches
 * being exported.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using DalneTor.Core;
    using DalneTor.Metadata;

    public static class VenueMetadata
    {
        public const string TableName = "tblVenue";

        /// <summary>
        /// Called once, from the initializer of _invariantInstance; each helper below supplies one
        /// constructor argument.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        /// <summary>
        /// Entries are positional: fldVenue is position 0 and fldUpdateLicenceNumber is position
        /// 61, so inserting or reordering an entry shifts every Venue accessor after it. The string
        /// defaults here match the Optional notes on Venue's properties, such as Nth End and Sth
        /// End.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new[] {
                new FieldInvariantMetadata("fldVenue", 0),
                new FieldInvariantMetadata("fldName", string.Empty, 40),
                new FieldInvariantMetadata("fldCode", string.Empty, 12),
                new FieldInvariantMetadata("fldNEndName", "Nth End", 20),
                new FieldInvariantMetadata("fldSEndName", "Sth End", 20),
                new FieldInvariantMetadata("fldNorthAtLeft", true),
                new FieldInvariantMetadata("fldTimeZone", 68),
                new FieldInvariantMetadata("fldIanaTimeZoneName", string.Empty, 50),
                new FieldInvariantMetadata("fldCity", string.Empty, 20),
                new FieldInvariantMetadata("fldProvince", string.Empty, 20),
                new FieldInvariantMetadata("fldCountry", 0),
                new FieldInvariantMetadata("fldCapacity", 0),
                new FieldInvariantMetadata("fldAltitude", 90.0d),
                new FieldInvariantMetadata("fldLatitude", 90.0d),
                new FieldInvariantMetadata("fldLongitude", 0d),
                new FieldInvariantMetadata("fldHemisphere", 0),
                new FieldInvariantMetadata("fldOrientation", 0d),
                new FieldInvariantMetadata("fldFieldShape", 0),
                new FieldInvariantMetadata("fldFieldWidth", 0),
                new FieldInvariantMetadata("fldFieldLength", 0),
                new FieldInvariantMetadata("fldCurator", 0),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldDefault", false),
                new FieldInvariantMetadata("fldExternalIds0", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds1", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds2", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds3", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds4", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds5", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds6", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds7", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds8", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds9", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds10", string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds11", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds0", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds1", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds2", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds3", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds4", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds5", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds6", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds7", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds8", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds9", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds10", string.Empty, 0),
                new FieldInvariantMetadata("fldNEndExternalIds11", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds0", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds1", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds2", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds3", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds4", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds5", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds6", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds7", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds8", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds9", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds10", string.Empty, 0),
                new FieldInvariantMetadata("fldSEndExternalIds11", string.Empty, 0),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// Returns null rather than an empty array, so the table is described with no index list at
        /// all.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// The 10 paired with fldCountry is that field's position in the list above, the same
        /// position Venue.CountryId reads and writes.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new[] {
                new RecordForeignKey(
                    new RecordForeignKeyField(10, "fldCountry"),
                    "tblCountry")
            };
        }

        /// <summary>
        /// Declared before _instance because static field initializers run in textual order; if it
        /// were moved below, null would be passed into the RecordMetadata constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(
            _invariantInstance,
            Specific.Instance);

        public const int ExportTextCount = 10;

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Private nested singleton handed to RecordMetadata as the table's game analysis
        /// behaviour; the private constructor leaves _instance as the only object of this type.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static VenueMetadata.Specific Instance
            {
                get { return _instance; }
            }

            private Specific()
            {
            }

            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }

            /// <summary>
            /// Only the ImportExport and Standalone export types are handled. The context has to be
            /// an ExportContext_Match, since any other type fails the cast and a null context fails
            /// when MatchCalls is read.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // Checks the export type
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        break;
                    default:
                        // Any other export type is rejected here, before the context is cast or
                        // read.
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }

                var calls = ((ExportContext_Match)context).MatchCalls;
                // The returned condition filters rows of tblMatch inside the subquery below, not
                // rows of tblVenue.
                string callCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(calls, MatchFieldIndex.fldMatch, null);

                // Builds the export condition
                var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                // Constructs the SQL export condition
                sqlBuilder
                    .AppendName(VenueFieldIndex.fldVenue).Append(" IN ")
                        .Append('(')
                        .Append(" SELECT ").AppendName(MatchFieldIndex.fldVenue)
                            .Append("   FROM ").AppendName("tblMatch");

                // A null or empty condition drops the WHERE clause, so every venue referenced by
                // any match is selected; otherwise the result has the shape venue IN ( SELECT
                // match venue FROM tblMatch WHERE condition).
                if (!string.IsNullOrEmpty(callCondition))
                {
                    sqlBuilder.Append("  WHERE ").Append(callCondition);
                }

                // Closes the parenthesis opened before SELECT; this runs on both paths, with or
                // without the WHERE clause.
                sqlBuilder
                        .Append(')');

                // Returns the constructed SQL condition
                return sqlBuilder.ToString();
            }

            /// <summary>
            /// Exists by the time VenueMetadata builds its own _instance, since that initializer
            /// reads Specific.Instance.
            /// </summary>
            private static readonly Specific _instance = new Specific();
        }
    }
}

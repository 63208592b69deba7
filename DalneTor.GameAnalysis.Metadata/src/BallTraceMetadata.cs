/*
 * Builds the description of the tblTrace table once, in static readonly fields. The invariant part
 * holds six fields, a three-field primary key, one foreign key from fldMatch to tblMatch, and no
 * indexes. The full RecordMetadata pairs that invariant with the nested Specific singleton, which
 * supplies the behaviour specific to this table. For import/export and standalone exports,
 * Specific treats the context as a match context and builds the SQL condition on fldMatch from its
 * match calls.
 */
using System;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class BallTraceMetadata
    {
        #region Metadata
        public const string TableName = "tblTrace";

        public static RecordInvariantMetadata Invariant
        { get { return _invariantInstance; } }
        public static RecordMetadata Instance
        { get { return _instance; } }

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The key fields come first, matching the primary key count of 3. Both pitch fields
            // get a FieldSecurity_SecureTrace built from the mode field and the three key field
            // indexes. Only the final flag differs: true for fldPitchX, false for fldPitchY.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch", 0), // BallTrace key...
                new FieldInvariantMetadata("fldPeriod", 0), // BallTrace key...
                new FieldInvariantMetadata("fldMilliSecs", 0), // BallTrace key...
                new FieldInvariantMetadata("fldMode", 1),
                new FieldInvariantMetadata("fldPitchX", -2d)
                {
                    //SECURITY: Only users with read access tblTrace + any read access to reading tables can read fldPitchX
                    Security = new FieldSecurity_SecureTrace(
                        (int)BallTraceFieldIndex.fldMode,
                        (int)BallTraceFieldIndex.fldMatch,
                        (int)BallTraceFieldIndex.fldPeriod,
                        (int)BallTraceFieldIndex.fldMilliSecs,
                        true
                    )
                },
                new FieldInvariantMetadata("fldPitchY", -2d)
                {
                    //SECURITY: Only users with read access tblTrace + any read access to reading tables can read fldPitchY
                    Security = new FieldSecurity_SecureTrace(
                        (int)BallTraceFieldIndex.fldMode,
                        (int)BallTraceFieldIndex.fldMatch,
                        (int)BallTraceFieldIndex.fldPeriod,
                        (int)BallTraceFieldIndex.fldMilliSecs,
                        false
                    )
                },
            };
        }

        /// <summary>
        /// The 3 covers the three fields commented as keys at the start of the field array: match,
        /// period and milliseconds.
        /// </summary>
        static RecordPrimaryKey GetPrimaryKey()
        { return new RecordPrimaryKey(3); }

        /// <summary>
        /// No indexes are declared, and null rather than an empty array is passed to
        /// RecordInvariantMetadata.
        /// </summary>
        static RecordIndex[] GetIndexes()
        { return null; }

        static RecordForeignKey[] GetForeignKeys()
        {
            // A single foreign key links fldMatch to tblMatch.
            return new RecordForeignKey[] {
				new RecordForeignKey(new RecordForeignKeyField((int)BallTraceFieldIndex.fldMatch, "fldMatch"),
					"tblMatch"
				)
			};
        }
        #endregion

        #region Metadata singletons
        /// <summary>
        /// Static field initializers run in the order they are written. This one must stay above
        /// _instance, or _instance would be built with a null invariant.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Specific.Instance triggers the nested class's own static initializer, so the Specific
        /// singleton exists before it is passed in here.
        /// </summary>
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
        #endregion

        // Table's specific functionality...

        /// <summary>
        /// Specific to this record type's metadata.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance
            { get { return _instance; } }

            Specific() { }

            /// <summary>
            /// Always true for this table, whatever the call type.
            /// </summary>
            public bool ImportableAcrossCallTypes { get { return true; } }

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport: // Fall-through...
                    case RecordExportTypeGameAnalysis.Standalone:
                        // A context of any other type throws InvalidCastException here. A null
                        // context passes the cast and then fails when MatchCalls is read.
                        ExportContext_Match matchContext = (ExportContext_Match)context;
                        return ExtractGameAnalysis.BuildMatchExportSqlCondition(matchContext.MatchCalls,
                            BallTraceFieldIndex.fldMatch, null);
					// Any other export type is refused, so callers must supply one of the two
					// handled kinds.
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

            static readonly Specific _instance = new Specific();
        }
    }
}

/*
 * Builds the table description for tblMatchCall once, in static fields: its seven named fields, a
 * primary key, a foreign key from fldMatch to tblMatch, and a null index list. It then pairs that
 * description with export behaviour from the nested Specific class. MatchCall creates and
 * validates its records against Invariant, while Instance adds the game-analysis rule that selects
 * rows for export by match and call number.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class MatchCallMetadata
    {
        public const string TableName = "tblMatchCall";

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance; if it
        /// were moved below, _instance would be built with a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }

        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
                {
                    new FieldInvariantMetadata("fldMatch", 0),

                    new FieldInvariantMetadata("fldCallNumber", 1),

                    new FieldInvariantMetadata("fldOvercodeTemplate", FP.UnknownId),

                    new FieldInvariantMetadata("fldDescription", string.Empty, 50),

                    new FieldInvariantMetadata("fldDateEntered", FP.UnknownDate),

                    new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),

                    new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
                };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null is passed on as the index list, so the invariant is built without an index
            // array.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
                {
                    new RecordForeignKey(new RecordForeignKeyField((int)MatchCallFieldIndex.fldMatch, "fldMatch"), "tblMatch")
                };
        }

        /// <summary>
        /// A stateless singleton: the private constructor leaves Instance as the only object, and
        /// RecordMetadata here is built with it.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private static readonly Specific _instance = new Specific();

            public static Specific Instance
            {
                get
                {
                    return _instance;
                }
            }

            private Specific()
            {
            }

            public bool ImportableAcrossCallTypes
            {
                get
                {
                    return true;
                }
            }

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // ImportExport and Standalone select rows the same way, using the match calls held
                // in the export context and matching them on fldMatch and fldCallNumber.
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        // context must be an ExportContext_Match; any other type throws
                        // InvalidCastException at the cast, and null throws NullReferenceException
                        // when MatchCalls is read.
                        return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchCallFieldIndex.fldMatch, MatchCallFieldIndex.fldCallNumber);
                    default:
                        // Every other export type ends here with a NotSupportedException that
                        // names the value.
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }
    }
}

/*
 * Describes the tblPositionCode table to the record layer: its fields with their defaults and
 * sizes, its primary key, and a game-analysis part that decides export conditions. The invariant
 * metadata is built once by a static initializer. It is then combined with the Specific singleton
 * into the RecordMetadata that Instance returns.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PositionMetadata
    {
        public const string TableName = "tblPositionCode";

        /// <summary>
        /// Declared before _instance because C# runs static field initializers in textual order,
        /// and _instance needs this value when it is constructed.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Game-analysis behaviour for this table, shared through one instance created behind a
        /// private constructor.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            static readonly Specific _instance = new Specific();

            public static Specific Instance
            {
                get { return Specific._instance; }
            }

            Specific()
            {
            }

            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }

            /// <summary>
            /// ImportExport yields null and Standalone yields an empty string, two distinct values
            /// handed back to the caller. Any other export type throws NotSupportedException naming
            /// the value.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        return "";
                    default:
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        /// <summary>
        /// Position reads fields through (int)PositionFieldIndex values, so reordering these
        /// entries would need that enum changed in step. The code column defaults to
        /// Position.UnknownPositionCode, whose four characters fit its length of 4.
        /// </summary>
        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
                   {
                       new FieldInvariantMetadata("fldPosition", FP.UnknownId),
                       new FieldInvariantMetadata("fldPositionCode", Position.UnknownPositionCode, 4),
                       new FieldInvariantMetadata("fldDescription", "????", 50),
                       new FieldInvariantMetadata("fldActiveFlag", true),
                       new FieldInvariantMetadata("fldSortOrder", 0),
                       new FieldInvariantMetadata("fldJumperText", "??", 6),
                       new FieldInvariantMetadata("fldExternalId0", 0),
                       new FieldInvariantMetadata("fldExternalId1", 0)
                   };
        }

        /// <summary>
        /// The key is the code column, not the numeric fldPosition column.
        /// </summary>
        static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey((int)PositionFieldIndex.fldPositionCode);
        }

        /// <summary>
        /// Returns null, not an empty array, both here and for foreign keys.
        /// </summary>
        static RecordIndex[] GetIndexes()
        {
            return null;
        }

        static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
    }
}

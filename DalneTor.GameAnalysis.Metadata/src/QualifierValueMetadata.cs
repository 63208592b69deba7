/*
 * Static metadata for the tblQualifierValue table: four fields with defaults, the primary key, one
 * foreign key to tblQualifier and no indexes. Invariant holds this table shape, and Instance pairs
 * it with the nested Specific singleton, which supplies the game-analysis import and export
 * behaviour.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class QualifierValueMetadata
    {
        /// <summary>
        /// Records of this table are not importable across call types. The export condition is null
        /// for ImportExport and an empty string for Standalone, and any other export type throws
        /// NotSupportedException.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private static readonly Specific _instance = new Specific();

            public static Specific Instance => _instance;

            private Specific()
            {
            }

            public bool ImportableAcrossCallTypes => false;

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                return exportType switch
                {
                    RecordExportTypeGameAnalysis.ImportExport => null,
                    RecordExportTypeGameAnalysis.Standalone => "",
                    _ => throw new NotSupportedException("Unsupported export type = " + exportType),
                };
            }
        }

        public const string TableName = "tblQualifierValue";

        /// <summary>
        /// Must stay declared above _instance: static fields initialize in textual order, and
        /// _instance reads this field.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordInvariantMetadata Invariant => _invariantInstance;

        public static RecordMetadata Instance => _instance;

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata("tblQualifierValue", GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The array order sets the field positions: fldQualifier is 0, fldValue 1,
            // fldDescription 2 and fldActiveFlag 3, matching the indexes QualifierValue uses.
            return new FieldInvariantMetadata[4]
            {
                new FieldInvariantMetadata("fldQualifier", 0),
                new FieldInvariantMetadata("fldValue", 0),
                new FieldInvariantMetadata("fldDescription", "", 50),
                new FieldInvariantMetadata("fldActiveFlag", defaultValue: true)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        /// <summary>
        /// Returns null rather than an empty array.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Links field 0, fldQualifier, to tblQualifier.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[1]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldQualifier"), "tblQualifier")
            };
        }
    }
}

/*
 * Builds the table description for keeper stats once, in static fields: table name, eight fields,
 * primary key, two indexes and two foreign keys. The field order fixes the slot positions
 * KeeperStatsCricket uses. Instance pairs that invariant description with Specific, which supplies
 * the export rules.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class KeeperStatsCricketMetadata
    {
        public const string TableName = "tblKeeperStatsCricket";

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance; if it
        /// were moved below, _instance would be built with a null invariant.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return
            new RecordInvariantMetadata
            (
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        /// <summary>
        /// A field's position in this array is the slot number used by KeeperStatsCricket's getters
        /// and setters, so reordering entries changes which property reads which column.
        /// </summary>
        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return
            new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldTeam", 0),
                new FieldInvariantMetadata("fldInning", 0),
                new FieldInvariantMetadata("fldStumpingsUngraded", 0),
                new FieldInvariantMetadata("fldStumpingsGrade1", 0),
                new FieldInvariantMetadata("fldStumpingsGrade2", 0),
                new FieldInvariantMetadata("fldStumpingsGrade3", 0)
            };
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4);
        }

        /// <summary>
        /// Two single-field indexes, on slot 1 (fldMatch) and slot 2 (fldTeam).
        /// </summary>
        static RecordIndex[] GetIndexes()
        {
            return
            new RecordIndex[]
            {
                new RecordIndex(new int[] { 1 }),
                new RecordIndex(new int[] { 2 })
            };
        }

        /// <summary>
        /// Slot 1 is tied to "fldMatch" and tblMatch. Slot 2, the fldTeam field, is tied to the
        /// name "fldClub" and tblClub.
        /// </summary>
        static RecordForeignKey[] GetForeignKeys()
        {
            return
            new RecordForeignKey[]
            {
                new RecordForeignKey
                (
                    new RecordForeignKeyField(1, "fldMatch"),
                    "tblMatch"
                ),
                new RecordForeignKey
                (
                    new RecordForeignKeyField(2, "fldClub"),
                    "tblClub"
                )
            };
        }

        /// <summary>
        /// Singleton with a private constructor, so _instance is the only object of this type.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            static readonly Specific _instance = new Specific();

            public static Specific Instance
            {
                get { return _instance; }
            }

            Specific()
            {
            }

            public bool ImportableAcrossCallTypes
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// ImportExport gives null, so no condition is added. Standalone gives "1=2", which no
            /// row satisfies, so nothing is selected. Any other export type throws
            /// NotSupportedException.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                case RecordExportTypeGameAnalysis.ImportExport:
                    return null;
                case RecordExportTypeGameAnalysis.Standalone:
                    return "1=2";
                default:
                    throw new NotSupportedException("Unsupported export type = " + exportType);
                }
            }
        }
    }
}

/*
 * Describes the tblCallType table once per process: five fields, a primary key, no foreign keys or
 * indexes, and a Specific object that supplies export rules. Invariant holds the table
 * description, and Instance pairs it with Specific.Instance.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;

    public static class CallTypeMetadata
    {
        public const string TableName = "tblCallType";
        /// <summary>
        /// Must stay above _instance: static initializers run in textual order, so moving it below
        /// would hand null to the RecordMetadata constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(),
                GetForeignKeys(), GetIndexes());
        }
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Order here sets the positions CallType's properties use, for example fldSortOrder at
            // index 3 and fldDefault at index 4.
            return new[] {
                new FieldInvariantMetadata("fldCallType", "", 4),
                new FieldInvariantMetadata("fldCallTypeId", 0),
                new FieldInvariantMetadata("fldDescription", "", 50),
                new FieldInvariantMetadata("fldSortOrder", 10),
                new FieldInvariantMetadata("fldDefault", false),
            };
        }
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }
        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }

        /// <summary>
        /// One shared instance: the constructor is private and only the static _instance is ever
        /// created.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            // instance accessor
            public static Specific Instance
            {
                get { return _instance; }
            }
            private static readonly Specific _instance = new Specific();

            private Specific()
            {
            }

            public bool ImportableAcrossCallTypes
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Both supported export types give an empty condition string; any other value throws
            /// NotSupportedException naming the type.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        return "";
                }
                throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
            }
        }
    }
}

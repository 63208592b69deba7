using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Table, field, key and export-rule description of tblEventCricket, the event definitions
    /// keyed by event type and event id, built once in static fields.
    /// </summary>
    public static class EventCricketMetadata
    {
        public const string TableName = "tblEventCricket";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// _invariantInstance is declared before _instance, so it is set first and _instance never
        /// sees null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                        GetInvariantFieldMetadata(),
                                        GetPrimaryKey(),
                                        GetForeignKeys(),
                                        GetIndexes());
        }

        #region Invariant info
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The array order sets the field indexes that EventCricketFieldIndex casts to. The
            // event type is the one-character code of EventCricket.EventTypeToString.
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata("fldEventType", " ", 1),
                new FieldInvariantMetadata("fldEventId", 0),
                new FieldInvariantMetadata("fldDescription", "", 50),
                new FieldInvariantMetadata("fldAbbreviation", "", 10),
                new FieldInvariantMetadata("fldDBFieldName", "", 50),
                new FieldInvariantMetadata("fldDBFieldInt32Mask", 0),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldFlags", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The key is the first two fields, event type and event id, as in EventCricketOrm.SetKey.
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        #endregion

        #region Specific info
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            {
            }

            public static Specific Instance { get { return _instance; } }
            private static readonly Specific _instance = new Specific();

            public bool ImportableAcrossCallTypes { get { return false; } }

            /// <summary>
            /// ImportExport gives null and Standalone gives an empty condition, while any other
            /// export type throws.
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
        #endregion
    }
}

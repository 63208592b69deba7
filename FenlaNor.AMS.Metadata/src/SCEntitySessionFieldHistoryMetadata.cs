/*
 * Builds the invariant metadata for the history table once, during static initialization. It holds
 * the table name, six field definitions, a primary key, one foreign key and a null index array.
 * The history wrapper passes Invariant when it creates or checks records, and Instance wraps that
 * same invariant object in a RecordMetadata.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCEntitySessionFieldHistoryMetadata
    {
        public const string TableName = "tblSCEntitySessionFieldHistory";

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance is already set when this
        /// line reads it. Placing this field above it would hand null to the RecordMetadata
        /// constructor.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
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
            return new RecordInvariantMetadata(
                SCEntitySessionFieldHistoryMetadata.TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Each entry uses the same name as the matching field-index enum member that the
            // wrapper properties cast to an int. The other arguments are the per-field defaults,
            // passed as shown.
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata("fldSCEntitySessionFieldHistoryId", FP.UnknownId),
                new FieldInvariantMetadata("fldPersonSessionId", FP.UnknownId),
                new FieldInvariantMetadata("fldSCEntitySessionFieldId", FP.UnknownId),
                new FieldInvariantMetadata("fldStringValue", "", 0),
                new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
                new FieldInvariantMetadata("fldFloatValue", 28d) };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey((Int32)SCEntitySessionFieldHistoryFieldIndex.fldStringValue);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // The single foreign key pairs the index of fldPersonSessionId with its column name
            // and points it at the tblSCPersonSessionHistory table.
            return new RecordForeignKey[] {
                new RecordForeignKey(new RecordForeignKeyField((Int32)SCEntitySessionFieldHistoryFieldIndex.fldPersonSessionId, "fldPersonSessionId"),
                    "tblSCPersonSessionHistory") };
        }
    }
}

/*
 * Describes the tblReportLayoutField table for DalneTor.Metadata: four fields, a primary key, one
 * foreign key and no index list. All of it is built once into static readonly instances, which
 * Invariant and Instance return.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class ReportLayoutFieldMetadata
    {
        public const string TableName = "tblReportLayoutField";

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
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // This order sets the positions that ReportLayoutField's properties use, from
            // fldReportLayout at 0 to fldField at 3.
            return new[]
            {
                new FieldInvariantMetadata("fldReportLayout", FP.UnknownId),
                new FieldInvariantMetadata("fldSourceType", FP.UnknownId),
                new FieldInvariantMetadata("fldSource", FP.UnknownId),
                new FieldInvariantMetadata("fldField", FP.UnknownId)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4);
        }

        /// <summary>
        /// No index list is given; null goes straight to the RecordInvariantMetadata constructor.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Field 0, fldReportLayout, references tblReportLayout; it backs ReportLayoutId in
            // ReportLayoutField.
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldReportLayout"), "tblReportLayout")
            };
        }

        /// <summary>
        /// Must stay declared before _instance, because static fields initialise in textual order.
        /// If the two were swapped, RecordMetadata would receive null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}

/*
 * Typed wrapper over one RecordData row described by ReportLayoutFieldMetadata. Each property
 * reads or writes a fixed field position, 0 to 3, in the order the metadata lists the fields. The
 * enum SourceType is stored as an Int32.
 */
using DalneTor.Metadata;

#pragma warning disable IDE0007 // Use implicit type

namespace FenlaNor.AMS.Metadata
{
    public sealed class ReportLayoutField
    {
        private readonly RecordData _data;

        public ReportLayoutField()
        {
            _data = new RecordData(ReportLayoutFieldMetadata.Invariant);
        }

        /// <summary>
        /// Checks the passed data against ReportLayoutFieldMetadata.Invariant before adopting it.
        /// </summary>
        public ReportLayoutField(RecordData data)
        {
            Utilities.ValidateRecordData(data, ReportLayoutFieldMetadata.Invariant);

            _data = data;
        }

        public static ReportLayoutField Create(RecordData data)
        {
            return new ReportLayoutField(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Builds a new wrapper around _data.Clone() through Create, so the clone goes through the
        /// same validation.
        /// </summary>
        public ReportLayoutField Clone()
        {
            return Create(_data.Clone());
        }

        public int ReportLayoutId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public ReportLayoutFieldSourceType SourceType
        {
            get { return (ReportLayoutFieldSourceType)_data.GetInt32(1); }
            set { _data.SetInt32(1, (int)value); }
        }

        public int SourceId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int FieldId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
    }
}

/*
 * Typed wrapper over a RecordData built for SCSessionGroupMetadata.Invariant. Each property reads
 * or writes one field by ordinal, from 0 to 8, and the ordinals follow the order of the field
 * array in SCSessionGroupMetadata.GetFields. Moving a field there without changing its ordinal
 * here would make a property read the wrong column.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SCSessionGroup
    {
        private readonly RecordData _data;

        public SCSessionGroup()
        {
            _data = new RecordData(SCSessionGroupMetadata.Invariant);
        }

        /// <summary>
        /// Incoming data is checked against the group metadata before it is kept. The instance then
        /// shares that RecordData object with the caller rather than copying it.
        /// </summary>
        public SCSessionGroup(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCSessionGroupMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// A static factory, so the constructor can be passed where a RecordData-to-SCSessionGroup
        /// function is expected.
        /// </summary>
        public static SCSessionGroup Create(RecordData data)
        {
            return new SCSessionGroup(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public SCSessionGroup Clone()
        {
            // Duplication is left to RecordData.Clone, and the result is rewrapped through Create,
            // so it is validated again.
            return Create(_data.Clone());
        }

        public int SessionGroupId
        {
            // Ordinal 0 is fldSessionGroupId, the first entry in the metadata field array.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public DateTime DateSession
        {
            get { return _data.GetDateTime(2); }
            set { _data.SetDateTime(2, value); }
        }

        public int CreatedById
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int UpdatedById
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        public int TimeMinutes
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public DateTime DateSessionEnd
        {
            // Ordinal 8 is fldDateSessionEnd, the last entry in the metadata field array.
            get { return _data.GetDateTime(8); }
            set { _data.SetDateTime(8, value); }
        }
    }
}

/*
 * Wraps a RecordData laid out by CallTypeMetadata.Invariant and exposes its five fields as typed
 * properties, each reading and writing by fixed position. Positions 0 to 4 follow the order of the
 * field list in CallTypeMetadata, so the two must change together.
 */
using System.Text;

namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;

    public sealed class CallType
    {
        private readonly RecordData _data;

        public CallType()
        {
            _data = new RecordData(CallTypeMetadata.Invariant);
        }
        /// <summary>
        /// Checks data against CallTypeMetadata.Invariant through Utilities.ValidateRecordData
        /// before storing it.
        /// </summary>
        public CallType(RecordData data)
        {
            Utilities.ValidateRecordData(data, CallTypeMetadata.Invariant);
            _data = data;
        }

        public static CallType Create(RecordData data)
        {
            return new CallType(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }
        /// <summary>
        /// Builds the new CallType over _data.Clone() through Create, so the cloned data is
        /// validated again.
        /// </summary>
        public CallType Clone()
        {
            return Create(_data.Clone());
        }

        public string CallTypeCode
        {
            get { return _data.GetString(0); }
            set { _data.SetString(0, value); }
        }

        public int CallTypeId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public string Description
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public bool Default
        {
            get { return _data.GetBoolean(4); }
            set { _data.SetBoolean(4, value); }
        }
    }
}

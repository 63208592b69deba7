/*
 * Typed wrapper over one RecordData row described by QualifierValueMetadata. Each property reads
 * or writes one field position from 0 to 3, in the same order as that metadata's field array. The
 * parameterless constructor builds a new record from the invariant metadata, while the other
 * constructor checks a given record first. RecordData exposes the wrapped instance itself, and
 * Clone wraps a copy of it.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class QualifierValue
    {
        private readonly RecordData _data;

        public int Qualifier
        {
            get
            {
                return _data.GetInt32(0);
            }
            set
            {
                _data.SetInt32(0, value);
            }
        }

        public int Value
        {
            get
            {
                return _data.GetInt32(1);
            }
            set
            {
                _data.SetInt32(1, value);
            }
        }

        public string Description
        {
            get
            {
                return _data.GetString(2);
            }
            set
            {
                _data.SetString(2, value);
            }
        }

        public bool ActiveFlag
        {
            get
            {
                return _data.GetBoolean(3);
            }
            set
            {
                _data.SetBoolean(3, value);
            }
        }

        public QualifierValue()
        {
            _data = new RecordData(QualifierValueMetadata.Invariant);
        }

        public QualifierValue(RecordData data)
        {
            // The check runs before the assignment, so if validation throws, no object is built
            // around the rejected record.
            Utilities.ValidateRecordData(data, QualifierValueMetadata.Invariant);
            _data = data;
        }

        public static QualifierValue Create(RecordData data)
        {
            return new QualifierValue(data);
        }

        /// <summary>
        /// Returns the stored instance and not a copy, so writes through it show up in this
        /// object's properties.
        /// </summary>
        public RecordData RecordData => _data;

        public QualifierValue Clone()
        {
            return Create(_data.Clone());
        }
    }
}

/*
 * Typed wrapper over a RecordData for the SCEntitySessionExerciseHistory table, exposing each
 * column as a property that reads or writes a fixed position in the record. Positions 0 to 9
 * follow the order of fields in SCEntitySessionExerciseHistoryMetadata.GetFields, so both lists
 * must change together. An instance either creates a fresh record from the invariant metadata or
 * stores a passed record after validating it.
 */
using System;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SCEntitySessionExerciseHistory
    {
        /// <summary>
        /// The only state; every property reads and writes this record, and the RecordData property
        /// exposes it to ORM calls.
        /// </summary>
        private readonly RecordData _data;

        public SCEntitySessionExerciseHistory()
        {
            _data = new RecordData(SCEntitySessionExerciseHistoryMetadata.Invariant);
        }

        /// <summary>
        /// Checks the passed record against this table's invariant metadata through
        /// Utilities.ValidateRecordData before storing it.
        /// </summary>
        public SCEntitySessionExerciseHistory(RecordData data)
        {
            Utilities.ValidateRecordData(data, SCEntitySessionExerciseHistoryMetadata.Invariant);
            _data = data;
        }

        public static SCEntitySessionExerciseHistory Create(RecordData data)
        {
            return new SCEntitySessionExerciseHistory(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones the record and wraps the clone through Create, so the copy also passes the
        /// constructor's validation.
        /// </summary>
        public SCEntitySessionExerciseHistory Clone()
        {
            return Create(_data.Clone());
        }

        public Int32 HistoryId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public Int32 EntitySessionExerciseId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public Int32 PersonSessionId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        /// <summary>
        /// Position 3 is fldName, the only String column in this record.
        /// </summary>
        public String Name
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

        public Int32 CreatedById
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public Int32 UpdatedById
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public DateTime DateCreated
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        public DateTime DateUpdated
        {
            get { return _data.GetDateTime(7); }
            set { _data.SetDateTime(7, value); }
        }

        public Int32 SortOrder
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        public Int32 ExerciseId
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }
    }
}

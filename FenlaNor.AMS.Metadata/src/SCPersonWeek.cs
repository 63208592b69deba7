/*
 * Wraps a RecordData laid out by SCPersonWeekMetadata.Invariant and exposes its columns as typed
 * properties. The default constructor starts from a new record, while the other constructor checks
 * existing data against the same metadata before wrapping it. Each property reads and writes a
 * fixed 0-based position, from 0 for PersonWeekId to 12 for Description, so these numbers must
 * match the column order in that metadata.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class SCPersonWeek
    {
        /// <summary>
        /// Every property reads and writes this single record, and the RecordData property returns
        /// the same object. A change made through either is therefore seen by the other.
        /// </summary>
        private readonly RecordData _data;

        public SCPersonWeek()
        {
            _data = new RecordData(SCPersonWeekMetadata.Invariant);
        }

        public SCPersonWeek(RecordData data)
        {
            // The check runs before the assignment, so _data is set only once ValidateRecordData
            // returns.
            Utilities.ValidateRecordData(data, SCPersonWeekMetadata.Invariant);
            _data = data;
        }

        public static SCPersonWeek Create(RecordData data)
        {
            return new SCPersonWeek(data);
        }

        // data properties

        public RecordData RecordData
        {
            get { return _data; }
        }

        // clone methods

        public SCPersonWeek Clone()
        {
            // The cloned record goes through Create, so the copy passes the same validation as any
            // wrapped record.
            return Create(_data.Clone());
        }

        // fields

        public int PersonWeekId {
            // The getter and setter use the same position. For example, setting PersonWeekId and
            // then reading slot 0 through RecordData gives the same value.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        public int PersonProgramId {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
        public int PersonId {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
        public DateTime DateStart {
            get { return _data.GetDateTime(3); }
            set { _data.SetDateTime(3, value); }
        }
        public DateTime DateEnd {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }
        public int WeekId {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }
        public string Name {
            get { return _data.GetString(6); }
            set { _data.SetString(6, value); }
        }
        public int ProgramId {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
        public int CreatedById {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }
        public int UpdatedById {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }
        public DateTime DateCreated {
            get { return _data.GetDateTime(10); }
            set { _data.SetDateTime(10, value); }
        }
        public DateTime DateUpdated {
            get { return _data.GetDateTime(11); }
            set { _data.SetDateTime(11, value); }
        }
        public string Description {
            get { return _data.GetString(12); }
            set { _data.SetString(12, value); }
        }
    }
}

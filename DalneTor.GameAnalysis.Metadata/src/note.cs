/*
 * Wraps a RecordData row described by NoteMetadata.Invariant and exposes each column as a typed
 * property that reads or writes a fixed index. A Note built from a record uses that same record
 * object as its storage, so writes through these properties change the caller's record.
 */
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Provides a stonger abstraction for use in any mode (but intended for use within DalneTorTown)
    /// </summary>
    public sealed class Note
    {
        /// <summary>
        /// Holds every field value, and the properties read it on each access without caching.
        /// </summary>
        readonly RecordData _data;
        public Note()
        {
            _data = new RecordData(NoteMetadata.Invariant);
        }

        public Note(RecordData data)
        {
            // Runs before the assignment, so the record is checked against NoteMetadata.Invariant,
            // the metadata whose column order the fixed indexes below assume.
            Utilities.ValidateRecordData(data, NoteMetadata.Invariant);
            _data = data;
        }

        public static Note Create(RecordData data)
        {
            return new Note(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public Note Clone()
        {
            // Sends the cloned record through Create, so the copy is validated the same way as any
            // record passed in.
            return Create(_data.Clone());
        }

        // Match the order of the lines in Database Designer
        public int MatchId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public NoteTypeKnownId NoteType
        {
            // Casts the stored integer without a range check, so a value matching no named
            // NoteTypeKnownId member comes back unchanged.
            get { return (NoteTypeKnownId)_data.GetInt32(1); }
            set { _data.SetInt32(1, (int)value); }
        }

        public int ClubId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int PeriodId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int Id
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public int OppositionId
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public int PlayerId
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public string Text
        {
            // Column 7 is the only string column; columns 0 to 6 are all read as Int32.
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }
    }
}

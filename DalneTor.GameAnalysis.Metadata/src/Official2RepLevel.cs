/*
 * Wraps one RecordData row described by Official2RepLevelMetadata.Invariant, linking an official
 * to a rep level with debut and last season and match ids plus a debut note, each read and written
 * by fixed field position.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;
    using System;

    public sealed class Official2RepLevel
    {
        private readonly RecordData _data;

        public Official2RepLevel()
        {
            _data = new RecordData(Official2RepLevelMetadata.Invariant);
        }

        public Official2RepLevel(RecordData data)
        {
            // Rejects a record that fails validation against the invariant metadata, then wraps
            // that same object, so edits show through to every other holder of it.
            Utilities.ValidateRecordData(data, Official2RepLevelMetadata.Invariant);
            _data = data;
        }

        public static Official2RepLevel Create(RecordData data)
        {
            return new Official2RepLevel(data);
        }

        public RecordData RecordData { get { return _data; } }

        public Official2RepLevel Clone()
        {
            // The clone goes back through Create and so through the same validation.
            return Create(_data.Clone());
        }

        // Accessor properties.
        public Int32 OfficialId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public Int32 RepLevelId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
        public Int32 DebutSeasonId { get { return _data.GetInt32(2); } set { _data.SetInt32(2, value); } }
        public Int32 DebutMatchId { get { return _data.GetInt32(3); } set { _data.SetInt32(3, value); } }
        public String DebutNote { get { return _data.GetString(4); } set { _data.SetString(4, value); } }
        public Int32 LastSeasonId { get { return _data.GetInt32(5); } set { _data.SetInt32(5, value); } }
        public Int32 LastMatchId { get { return _data.GetInt32(6); } set { _data.SetInt32(6, value); } }
    }
}

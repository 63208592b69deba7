/*
 * Wraps one ball trace record as typed properties over a RecordData laid out by
 * BallTraceMetadata.Invariant. The parameterless constructor creates empty data for that layout.
 * The other constructor validates supplied data against the same invariant first. Every property
 * reads or writes its field through the BallTraceFieldIndex position. Clone copies the underlying
 * data and wraps the copy through Create.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class BallTrace
    {
        private readonly RecordData _data;

        public BallTrace()
        { _data = new RecordData(BallTraceMetadata.Invariant); }
        /// <summary>
        /// Validation runs before the field is assigned, so data built for another record type is
        /// rejected before any property can read it.
        /// </summary>
        public BallTrace(RecordData data)
        {
            Utilities.ValidateRecordData(data, BallTraceMetadata.Invariant);
            _data = data;
        }
        /// <summary>
        /// Create from data where previously validated.
        /// </summary>
        public static BallTrace Create(RecordData data)
        { return new BallTrace(data); }

        /// <summary>
        /// Returns the same RecordData instance this object uses, so changes made through it show
        /// up in the properties, and property changes show up in it.
        /// </summary>
        public RecordData RecordData
        { get { return _data; } }

        /// <summary>
        /// Each clone gets its own copy of the data. Setting a property on the clone does not
        /// change the original.
        /// </summary>
        public BallTrace Clone()
        { return Create(_data.Clone()); }

        // Keys.

        public int MatchId { get { return _data.GetInt32((int)BallTraceFieldIndex.fldMatch); } set { _data.SetInt32((int)BallTraceFieldIndex.fldMatch, value); } }
        /// <summary>
        /// MatchId, PeriodId and Millisecs are the three key fields, listed first in the metadata
        /// field array.
        /// </summary>
        public int PeriodId { get { return _data.GetInt32((int)BallTraceFieldIndex.fldPeriod); } set { _data.SetInt32((int)BallTraceFieldIndex.fldPeriod, value); } }
        // NB SECONDARY KEY Millisecs
        // If changing, check that ball trace record can be deleted when boundary ball (and associated data) is deleted.
        public int Millisecs { get { return _data.GetInt32((int)BallTraceFieldIndex.fldMilliSecs); } set { _data.SetInt32((int)BallTraceFieldIndex.fldMilliSecs, value); } }

        /// <summary>
        /// The pitch coordinates are stored as doubles. Their fields carry a trace security setting
        /// in the metadata, unlike the key fields.
        /// </summary>
        public double PitchX
        { get { return _data.GetDouble((int)BallTraceFieldIndex.fldPitchX); } set { _data.SetDouble((int)BallTraceFieldIndex.fldPitchX, value); } }
        public double PitchY
        { get { return _data.GetDouble((int)BallTraceFieldIndex.fldPitchY); } set { _data.SetDouble((int)BallTraceFieldIndex.fldPitchY, value); } }
    }
}

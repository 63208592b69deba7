/*
 * Typed wrapper around one RecordData laid out by GpsPlayerMatchSummaryMetadata. Each property
 * reads or writes the slot at a fixed position, so the indexes 0 to 13 must follow the order of
 * the field list there. Every get and set goes to _data, which the RecordData property exposes to
 * the orm layer.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class GpsPlayerMatchSummary
    {
        /// <summary>
        /// This field is the only storage: every property reads and writes through it.
        /// </summary>
        private readonly RecordData _data;

        #region Constructors

        public GpsPlayerMatchSummary()
        {
            _data = new RecordData(GpsPlayerMatchSummaryMetadata.Invariant);
        }

        /// <summary>
        /// Checks data against the invariant metadata before storing it. Create and Clone both go
        /// through this constructor.
        /// </summary>
        public GpsPlayerMatchSummary(RecordData data)
        {
            Utilities.ValidateRecordData(data, GpsPlayerMatchSummaryMetadata.Invariant);
            _data = data;
        }

        #endregion

        #region Factory

        public static GpsPlayerMatchSummary Create(RecordData data)
        {
            return new GpsPlayerMatchSummary(data);
        }

        #endregion

        #region Record Data

        public RecordData RecordData
        {
            get { return _data; }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Builds the copy from RecordData.Clone through Create, so the copy passes the same
        /// validation as any record handed in.
        /// </summary>
        public GpsPlayerMatchSummary Clone()
        {
            return Create(_data.Clone());
        }

        #endregion

        #region Properties

        public int MatchId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int ClubId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int PlayerId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        #endregion

        public DateTime TimeStart 
        { 
            get { return _data.GetDateTime(3); }
            set { _data.SetDateTime(3, value); }
        }

        public DateTime TimeEnd 
        { 
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        public int TimeElapsedMillisecs 
        { 
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        /// <summary>
        /// Index 6 maps to fldDistance, the seventh entry in the metadata field list. Each property
        /// here follows the same position rule, ending with index 13 for fldAccelerationMax.
        /// </summary>
        public double Distance 
        { 
            get { return _data.GetDouble(6); }
            set { _data.SetDouble(6, value); }
        }

        public double SpeedMin 
        { 
            get { return _data.GetDouble(7); }
            set { _data.SetDouble(7, value); }
        }

        public double SpeedMax 
        { 
            get { return _data.GetDouble(8); }
            set { _data.SetDouble(8, value); }
        }

        public double SpeedAvg 
        { 
            get { return _data.GetDouble(9); }
            set { _data.SetDouble(9, value); }
        }

        public double HeartRateMin 
        { 
            get { return _data.GetDouble(10); }
            set { _data.SetDouble(10, value); }
        }

        public double HeartRateMax 
        { 
            get { return _data.GetDouble(11); }
            set { _data.SetDouble(11, value); }
        }

        public double HeartRateAvg 
        { 
            get { return _data.GetDouble(12); }
            set { _data.SetDouble(12, value); }
        }

        public double AccelerationMax 
        { 
            get { return _data.GetDouble(13); }
            set { _data.SetDouble(13, value); }
        }
    }
}

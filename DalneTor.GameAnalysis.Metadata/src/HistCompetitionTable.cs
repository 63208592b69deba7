/*
 * Typed wrapper over a RecordData laid out by HistCompetitionTableMetadata.Invariant, with one int
 * property per numeric field plus a string Notes. Each property reads or writes the record
 * directly through its HistCompetitionTableFieldIndex value cast to Int32. The wrapper therefore
 * holds no state of its own beyond that record. The static Create factory lets code that receives
 * raw records, such as a generic ConvertAll, turn them into wrappers. Clone builds a new wrapper
 * over _data.Clone().
 */
using System;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class HistCompetitionTable
    {
        /// <summary>
        /// The only state. It is readonly, so the wrapper stays bound to one record for its whole
        /// life, while that record's fields can still change through the setters.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Starts a new record laid out by this table's metadata, holding whatever initial values
        /// RecordData gives.
        /// </summary>
        public HistCompetitionTable()
        {
            _data = new RecordData(HistCompetitionTableMetadata.Invariant);
        }

        /// <summary>
        /// Checks that the supplied record matches this table's metadata before adopting it, so a
        /// record built for another table is not wrapped here.
        /// </summary>
        public HistCompetitionTable(RecordData data)
        {
            Utilities.ValidateRecordData(data, HistCompetitionTableMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Factory that can be passed as a method group; it applies the same validation as the
        /// RecordData constructor.
        /// </summary>
        public static HistCompetitionTable Create(RecordData data)
        {
            return new HistCompetitionTable(data);
        }

        /// <summary>
        /// Exposes the wrapped record itself, so edits made through it and edits made through the
        /// properties land on the same data.
        /// </summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Goes through Create, so the cloned record passes the same metadata check as any other.
        /// </summary>
        public HistCompetitionTable Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Every property below has this shape: the getter and setter address one field by its enum
        /// index. Values are not checked or limited in range here.
        /// </summary>
        public int SeasonId
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldSeason); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldSeason, value); }
        }

        /// <summary>
        /// The ids for season, series, pool, round and club sit alongside the statistics as
        /// ordinary settable ints, with no key helpers in this class.
        /// </summary>
        public int SeriesId
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldSeries); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldSeries, value); }
        }

        public int PoolId
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPool); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPool, value); }
        }

        public int RoundId
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldRound); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldRound, value); }
        }

        public int ClubId
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldClub); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldClub, value); }
        }

        /// <summary>
        /// The fields that follow come in Home and Away pairs. Each half is stored as its own
        /// field, and no combined total is kept in the record.
        /// </summary>
        public int Byes
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldByes); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldByes, value); }
        }

        public int WinsHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldWinsHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldWinsHome, value); }
        }

        public int WinsAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldWinsAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldWinsAway, value); }
        }

        public int LossesHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldLossesHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldLossesHome, value); }
        }

        public int LossesAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldLossesAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldLossesAway, value); }
        }

        public int DrawsHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldDrawsHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldDrawsHome, value); }
        }

        public int DrawsAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldDrawsAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldDrawsAway, value); }
        }

        public int PointsScoredHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsScoredHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsScoredHome, value); }
        }

        public int PointsScoredAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsScoredAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsScoredAway, value); }
        }

        public int PointsConcededHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsConcededHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsConcededHome, value); }
        }

        public int PointsConcededAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsConcededAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPointsConcededAway, value); }
        }

        public int StandardPointsHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldStandardPointsHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldStandardPointsHome, value); }
        }

        public int StandardPointsAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldStandardPointsAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldStandardPointsAway, value); }
        }

        public int BonusPointsHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPointsHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPointsHome, value); }
        }

        public int BonusPointsAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPointsAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPointsAway, value); }
        }

        /// <summary>
        /// A second, separate pair of bonus fields, stored independently of BonusPointsHome and
        /// BonusPointsAway.
        /// </summary>
        public int BonusPoints2Home
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPoints2Home); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPoints2Home, value); }
        }

        public int BonusPoints2Away
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPoints2Away); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldBonusPoints2Away, value); }
        }

        public int PenaltyPointsHome
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPenaltyPointsHome); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPenaltyPointsHome, value); }
        }

        public int PenaltyPointsAway
        {
            get { return _data.GetInt32((Int32) HistCompetitionTableFieldIndex.fldPenaltyPointsAway); }
            set { _data.SetInt32((Int32) HistCompetitionTableFieldIndex.fldPenaltyPointsAway, value); }
        }

        /// <summary>
        /// The only string field, so it uses GetString and SetString rather than the Int32
        /// accessors.
        /// </summary>
        public string Notes
        {
            get { return _data.GetString((Int32) HistCompetitionTableFieldIndex.fldNotes); }
            set { _data.SetString((Int32) HistCompetitionTableFieldIndex.fldNotes, value); }
        }
    }
}

/*
 * Plain mutable settings for generating cricket playlist SQL: ball-count limits, a handedness
 * interpretation, per-dimension id filters, low/high bounds and ordering fields. It holds no
 * logic; every field is public and set directly by callers.
 */
using System;
using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.Cricket.Core.DB
{
    /// <summary>
    /// One ordering column plus its direction; PreferredOrderByFields holds a list of these.
    /// </summary>
    public sealed class CricketPlaylistSqlOrderByField
    {
        public string FieldName;
        public bool Descending;
    }

    public sealed class CricketPlaylistSqlGenerationParams
    {
        // background options
        public bool LimitToLastNBallsRatherThanFirst = false;
        public int WithinInningBallCountLimit;
        /// <summary>
        /// int.MaxValue default gives the largest count an int can hold.
        /// </summary>
        public int OverallBallCountLimit = int.MaxValue;
        public bool InterpretAsRightHanded = true; // represents the interpretated state
        // filter options (null means don't limit in this way)
        public int[] MatchIds;
        public int[] TeamBattingIds;
        public int[] TeamBowlingIds;
        public int[] InningIds;
        public int[] DayIds;
        public int[] SessionIds;
        public TrxCricketEndId[] EndIds;
        public int[] StrikerIds;
        public Laterality[] StrikerHandIds;
        public int[] NonStrikerIds;
        public int[] BowlerIds;
        public int[] FielderIds;
        public int[] FielderOtherIds;
        public CricketRunId[] RunIds;
        public CricketExtraId[] ExtraIds;
        public Laterality[] BowlerHandIds;
        public int[] BowlerStyleIds;
        public TrxCricketStrokeIntentId[] StrokeIntentIds;
        public TrxCricketStrikerMovementId[] StrikerMovementIds;
        public int[] StrikerEventIds;
        public int[] BowlerEventIds;
        public int[] FielderEventIds;
        public int[] KeeperEventIds;
        public int[] ThrowEventIds;
        public int[] InjuryEventIds;
        public int[] BatterOutIds;
        public CricketPlaylistSqlHowOutId[] HowOutIds;
        public int AllHitToLengthDirectionCount;
        public int[] HitToLengthAndDirectionIds;
        public List<Tuple<int, int, int, int>> AllPitchZoneXysByIndex; // src index, x, y, sector line count
        public int[] PitchLengthAndDirectionIds;
        /// <summary>
        /// Same tuple type as AllPitchZoneXysByIndex.
        /// </summary>
        public List<Tuple<int, int, int, int>> AllBeehiveZoneXysByIndex;
        public int[] BeehiveLengthAndDirectionIds;
        public int[] OverNumbers;
        public int[] BallNumbers;
        public int[] Spells;
        /// <summary>
        /// Each Lo/Hi pair starts at the extreme values of its type, so a pair left untouched spans
        /// the whole range.
        /// </summary>
        public int OverLo = int.MinValue;
        public int OverHi = int.MaxValue;
        public int SpeedLo = int.MinValue;
        public int SpeedHi = int.MaxValue;
        /// <summary>
        /// double.MinValue is the most negative double, not the smallest positive one, so negative
        /// deviations stay inside the default range.
        /// </summary>
        public double DeviationLo = double.MinValue;
        public double DeviationHi = double.MaxValue;
        public double SwingLo = double.MinValue;
        public double SwingHi = double.MaxValue;
        /// <summary>
        /// Null by default, like the filter arrays, since no initializer is given.
        /// </summary>
        public IList<CricketPlaylistSqlOrderByField> PreferredOrderByFields;
    }
}

/*
 * Carries the filter settings for a tactical video selection across clubs, teams, matches,
 * players, events and cricket delivery details. Every member is a plain settable property with no
 * validation. Arrays and lists stay null unless a caller assigns them, and AuditType is the one
 * property with an initializer.
 */
using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Video;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class TacticalVideoParams
    {
        public string CallType { get; set; }

        public int[] ClubIds { get; set; }

        public int[] TeamBattingIds { get; set; }

        public int[] TeamBowlingIds { get; set; }

        public int[] InningIds { get; set; }

        public int[] FiveMinPeriods { get; set; }

        /// <summary>
        /// A jagged array: each inner array is a separate id list, and the inner arrays may differ
        /// in length.
        /// </summary>
        public int[][] Players { get; set; }

        public string[] SourceEvents { get; set; }

        public int[] Periods { get; set; }

        public int[] Possessions { get; set; }

        public int[] Phases { get; set; }

        public int[] MatchIds { get; set; }

        public int SourceLevel { get; set; }

        public int[] Zones { get; set; }

        public int[] BatterIds { get; set; }

        public int[] BatterOutIds { get; set; }

        public int[] BowlerIds { get; set; }

        /// <summary>
        /// Holds the enum values whose integers GetHowOutListItems uses as ids.
        /// </summary>
        public CricketPlaylistSqlHowOutId[] HowOutCodes { get; set; }

        public int[] HitTos { get; set; }

        public int[] PhysicalImpactZones { get; set; }

        public int[] VerticalImpactZones { get; set; }

        /// <summary>
        /// Uses the same enum as the ids built by GetRunsListItems, apart from that list's two
        /// literal-id entries.
        /// </summary>
        public CricketRunId[] Runs { get; set; }

        public CricketExtraId[] Extras { get; set; }

        public int OverLo { get; set; }

        public int OverHi { get; set; }

        public bool IncludeAddOnClips { get; set; }

        public int[] StrikerEvents { get; set; }

        public int[] BowlerEvents { get; set; }

        public int[] FielderEvents { get; set; }

        public int[] InjuryEvents { get; set; }

        public int[] Officials { get; set; }

        public IList<int> Seasons { get; set; }

        public IList<int> Series { get; set; }

        public IList<int> Rounds { get; set; }

        public IList<int> ClubsMatchFilter { get; set; }

        public int[] OfficialsForTrx { get; set; }

        /// <summary>
        /// Kept as int rather than BowlingStyle, matching the integer ids from
        /// GetBowlerStyleListItems.
        /// </summary>
        public int[] BowlerStyleIds { get; set; }

        /// <summary>
        /// Hand filters keep the Laterality enum, whose Left and Right values
        /// GetLateralityHandListItems offers as integer ids.
        /// </summary>
        public Laterality[] BowlerHandIds { get; set; }

        public Laterality[] StrikerHandIds { get; set; }

        public int[] OverIds { get; set; }

        public int[] BallIds { get; set; }

        /// <summary>
        /// Defaults to AuditType.SelectEvents unless the caller sets another value.
        /// </summary>
        public AuditType AuditType { get; set; } = AuditType.SelectEvents;
    }
}

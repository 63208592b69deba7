/*
 * Builds a SQL condition string that selects cricket ball-by-ball ("trx") records from a user's
 * filter selection, and fetches playlist rows with such a condition. The first overload unpacks a
 * TacticalVideoParams object into the long-form overload. The long-form overload loads the cricket
 * event definitions, works out the striker's batting hand, and precomputes pitch and beehive zone
 * bounds. It packs everything into one parameter object and joins a match fragment to a trx
 * fragment with AND. Callers build the condition and topCount first, then pass both to
 * GetCricketPlaylistRowsFromSelection.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Drawing.Cricket;
using DalneTor.GameAnalysis.Cricket.Core.DB;
using DalneTor.GameAnalysis.DataHelper;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class TrxCricketDB
    {
        /*
         *  Build sql for Cricket trx playlists
        **/
        public static string
            BuildTrxCricketSqlConditionFromSelection
            (DBDatabase dbGA, TacticalVideoParams tacticalVideoParams,
             out int topCount)
        {
            // Maps the parameter object field by field: BatterIds become the striker ids,
            // PhysicalImpactZones the pitch zones and VerticalImpactZones the beehive zones, while
            // strikerAtTop is fixed to true, so beehive zone bounds are always laid out with the
            // striker at the top on this path.
            return BuildTrxCricketSqlConditionFromSelection
                       (dbGA, tacticalVideoParams.CallType,
                        tacticalVideoParams.MatchIds,
                        tacticalVideoParams.TeamBattingIds, tacticalVideoParams.TeamBowlingIds, tacticalVideoParams.InningIds,
                        tacticalVideoParams.BatterIds, tacticalVideoParams.BatterOutIds, tacticalVideoParams.BowlerIds,
                        tacticalVideoParams.HowOutCodes,
                        tacticalVideoParams.HitTos, tacticalVideoParams.PhysicalImpactZones, tacticalVideoParams.VerticalImpactZones,
                        true,
                        tacticalVideoParams.Runs,
                        tacticalVideoParams.Extras,
                        tacticalVideoParams.OverLo, tacticalVideoParams.OverHi,
                        tacticalVideoParams.StrikerEvents, tacticalVideoParams.BowlerEvents, tacticalVideoParams.FielderEvents,
                        tacticalVideoParams.InjuryEvents,
                        tacticalVideoParams.BowlerStyleIds, tacticalVideoParams.BowlerHandIds, tacticalVideoParams.StrikerHandIds,
                        tacticalVideoParams.OverIds, tacticalVideoParams.BallIds,
                        out  topCount);
        }

        public static string
            BuildTrxCricketSqlConditionFromSelection
            (DBDatabase dbGA,
             string callType,
             int[] matchIds, int[] teamBattingIds,
             int[] teamBowlingIds, int[] inningIds,
             int[] strikerIds, int[] batterOutIds, int[] bowlerIds,
             CricketPlaylistSqlHowOutId[] howOutIds,
             int[] hitToLengthAndDirectionIds, int[] pitchLengthAndDirectionIds, int[] beehiveImpactZoneIds,
             bool strikerAtTop,
             CricketRunId[] runIds,
             CricketExtraId[] extraIds,
             int overLo, int overHi,
             int[] strikerEventIds, int[] bowlerEventIds, int[] fielderEventIds, int[] injuryEventIds,
             int[] bowlerStyleIds, Laterality[] bowlerHandIds, Laterality[] strikerHandIds,
             int[] overIds, int[] ballIds,
             out int topCount)
        {
            // The out value is set before any work and is also fed into OverallBallCountLimit
            // below, so the caller gets back exactly the limit the SQL generator was given.
            topCount = -1;

            // Every cricket event row found by the ORM is wrapped once here and later handed to
            // the trx fragment builder alongside the generation parameters.
            var events_Cricket = new Events_Cricket(EventCricketOrm.FindAll(dbGA.Orm, null, null));

            bool interpretAsRightHanded = true;
            // Only the first striker id decides handedness; with several strikers selected, the
            // rest are ignored for this purpose. If the array is null, empty or starts with a
            // non-positive id (for example {0}), the default right-handed reading stays.
            if (strikerIds is { Length: > 0 } && strikerIds[0] > 0)
            {
                Player player = new();
                // Only the batter-hand field is loaded; if the lookup returns false, the
                // right-handed default is kept.
                if (PlayerOrm.Find
                        (player, dbGA.Orm, strikerIds[0], false, [PlayerFieldIndex.fldBatterHand]))
                {
                    // Any hand other than Right, including an unset one, is read as left-handed.
                    interpretAsRightHanded = player.BatterHand_Cricket == Laterality.Right;
                }
            }

            // Get pitch limits per index and beehive limits per index, as necessary
            var pitchZoneXysByIndex = new List<Tuple<int, int, int, int>>();
            // A leading -1 means no pitch-zone filter, and the bounds list then stays empty.
            // Otherwise every zone's bounds are computed, not just the selected ones.
            if (pitchLengthAndDirectionIds is { Length: > 0 } && pitchLengthAndDirectionIds[0] != -1)
            {
                // The drawing is built with fixed arguments, so the computed zone bounds do not
                // depend on any caller input.
                var pi = new PitchImpact(0, 0, 100, 100, false, true, false, 0, null, null);
                for (int i = 0; i < pi.GetZoneCount(); i++)
                {
                    int xLo, xHi, yLo, yHi;
                    pi.GetPositionLimitsFromZone(i, out xLo, out xHi, out yLo, out yHi);
                    // The list position equals the zone index i, and each tuple holds (xLo, xHi,
                    // yLo, yHi) in that order, which is how the generator can look bounds up by
                    // zone id.
                    pitchZoneXysByIndex.Add(Tuple.Create(xLo, xHi, yLo, yHi));
                }
            }

            var beehiveZoneXysByIndex = new List<Tuple<int, int, int, int>>();
            // Same pattern as the pitch zones: a leading -1 skips the work and leaves an empty
            // list.
            if (beehiveImpactZoneIds is { Length: > 0 } && beehiveImpactZoneIds[0] != -1)
            {
                // Unlike the pitch drawing, the beehive takes strikerAtTop, so the bounds computed
                // here change with that orientation flag.
                var bh = new Beehive(0, 0, 100, 100, false, strikerAtTop, (BeehiveLocationId)100, 0, "../../images/stk.png", 0, null, null);
                for (int i = 0; i < bh.GetZoneCount(); i++)
                {
                    int xLo, xHi, yLo, yHi;
                    bh.GetPositionLimitsFromZone(i, out xLo, out xHi, out yLo, out yHi);
                    beehiveZoneXysByIndex.Add(Tuple.Create(xLo, xHi, yLo, yHi));
                }
            }

            // All filters travel to the SQL generator in this single object; the striker's hand
            // enters only through InterpretAsRightHanded, derived above.
            var cricketPlaylistSqlGenerationParams = new CricketPlaylistSqlGenerationParams
                                                         {
                                                             OverallBallCountLimit = topCount,
                                                             MatchIds = matchIds,
                                                             TeamBattingIds = teamBattingIds,
                                                             TeamBowlingIds = teamBowlingIds,
                                                             InningIds = inningIds,
                                                             StrikerIds = strikerIds,
                                                             InterpretAsRightHanded = interpretAsRightHanded,
                                                             BowlerIds = bowlerIds,
                                                             RunIds = runIds,
                                                             ExtraIds = extraIds,
                                                             StrikerEventIds = strikerEventIds,
                                                             BowlerEventIds = bowlerEventIds,
                                                             FielderEventIds = fielderEventIds,
                                                             InjuryEventIds = injuryEventIds,
                                                             BatterOutIds = batterOutIds,
                                                             HowOutIds = howOutIds,
                                                             AllHitToLengthDirectionCount = 8,
                                                             HitToLengthAndDirectionIds = hitToLengthAndDirectionIds,
                                                             AllPitchZoneXysByIndex = pitchZoneXysByIndex,
                                                             PitchLengthAndDirectionIds = pitchLengthAndDirectionIds,
                                                             AllBeehiveZoneXysByIndex = beehiveZoneXysByIndex,
                                                             BeehiveLengthAndDirectionIds = beehiveImpactZoneIds,
                                                             OverLo = overLo,
                                                             OverHi = overHi,
                                                             OverNumbers = overIds,
                                                             BallNumbers = ballIds,
                                                             BowlerStyleIds = bowlerStyleIds, BowlerHandIds = bowlerHandIds, StrikerHandIds = strikerHandIds
                                                         };

            // Only the first fragment returned is used when the final condition is assembled
            // below.
            string[] fragsCommon = SelectEventsSqlHelper.GetSqlMatchFragments(dbGA, matchIds, -1);

            string sqlCondition11 = SelectEventsSqlHelper.GetSqlTrxFragment(dbGA,
                                             cricketPlaylistSqlGenerationParams,
                                             events_Cricket,
                                             "", "", "", "");

            // The result has the form " <match fragment> AND <trx fragment>". The leading space
            // lets it be appended directly after preceding SQL text.
            var sqlCondition = " " + fragsCommon[0] + " AND " + sqlCondition11;
            return sqlCondition;
        }

        /// <summary>
        /// Expects a condition built by the method above together with its topCount. Both are
        /// passed through unchanged, with the invariant cricket trx metadata, to the shared row
        /// loader.
        /// </summary>
        public static PlaylistRow[]
            GetCricketPlaylistRowsFromSelection(DBDatabase dbGA, int topCount,
                                                int maxRowCount, string sqlCondition,
                                                IPlaylistFromTrx playlistFromTrx)
        {
            return GameAnalysisDB.GetPlaylistRowsFromSelection
                       (dbGA.Orm, sqlCondition,
                        TrxCricketMetadata.Invariant, topCount,
                        maxRowCount, playlistFromTrx);
        }

    }
}

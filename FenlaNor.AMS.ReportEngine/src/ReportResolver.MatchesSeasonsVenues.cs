/*
 * Resolves report binding keys against a match and the records linked to it: its season, series,
 * pool, round, venue, clubs, officials, code entries and cricket or possession summaries. Each
 * resolver looks at the first token of a key and whether any remainder is left. With no remainder
 * it returns a leaf value with its value type. With a remainder it looks up the linked record in
 * the StoreLevel and hands the rest of the key to that record's resolver. Any key that is not
 * recognised, or whose lookup fails, ends with a null value and ReportResolverValueType.None. The
 * GetDataBindingItems_ methods return fresh array copies of static binding item lists, and the
 * Official list also gets the Person items nested under it.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine
{
   public sealed partial class ReportResolver : IReportResolver
   {
       #region Internal Members

       /// <summary>
       /// Match-level entry point. The key arrives split into keyFieldToken0 and keyFieldRemainder.
       /// An empty remainder means token0 names a value on the match itself. Otherwise token0 names
       /// a linked entity, and the remainder is resolved against it through the matching
       /// ResolveValue_All* helper, using ids read from the match. matchStatsSummaryCricket and
       /// matchSummarySecs are only read when a count or possession key is requested. parentPerson
       /// narrows the cricket counts to one player when it is present. benchmarkInfo is set only by
       /// the official and person branches.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Match(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, DalneTor.GameAnalysis.Metadata.Match match, IList<DalneTor.GameAnalysis.Metadata.StatsSummaryCricket> matchStatsSummaryCricket, IList<DalneTor.GameAnalysis.Metadata.SummarySecs> matchSummarySecs, FenlaNor.AMS.Metadata.Person parentPerson)
       {
           // Cleared up front because most branches never assign it, and an out parameter must be
           // set on every return path.
           benchmarkInfo = null;
           bool flag1;
           bool flag2;
           string[] teamStatuses;
           DateTime date1;
           DateTime date2;
           string description;
           int key;
           DalneTor.GameAnalysis.Metadata.Club team;
           int matchPlayerId;
           // Leaf branch. Each case returns directly. The one case that can break out of the
           // switch leaves value unset until the shared fallback at the end.
           if (string.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Match":
                   case "MatchId":
                       value = match.MatchId;
                       return ReportResolverValueType.Int32;
                   case "Date":
                   case "MatchDate":
                   case "DateStart":
                       // A sport id of 5 switches the date source to the _Cricket start property.
                       // A null Sport is treated like any other id, so GetMatchDate is used.
                       flag1 = ((storeLevel.Environment.Sport != null) && (storeLevel.Environment.Sport.SportId == 5));
                       if (flag1)
                       {
                           value = match.DateStart_Cricket;
                       }
                       else
                       {
                           // flag1 is always false on this branch, so GetMatchDate is called with
                           // false, which is the same call the Description case makes.
                           value = match.GetMatchDate(flag1);
                       }
                       return ReportResolverValueType.DateTime;
                   case "DateEnd":
                       // Uses the same sport-id-5 test as the start date. For other sports DateEnd
                       // resolves through GetMatchDate(false), the same value as DateStart, so a
                       // non-cricket match reports one date for both ends.
                       flag2 = ((storeLevel.Environment.Sport != null) && (storeLevel.Environment.Sport.SportId == 5));
                       if (flag2)
                       {
                           value = match.DateEnd_Cricket;
                       }
                       else
                       {
                           // flag2 is false here, so this equals the start date returned by the
                           // previous case.
                           value = match.GetMatchDate(flag2);
                       }
                       return ReportResolverValueType.DateTime;
                   case "Description":
                       // Builds a text description from both team names and the match dates. Slot
                       // 0 is team A and slot 1 is team B, matching GetTeamId(0) and GetTeamId(1)
                       // used elsewhere.
                       teamStatuses = new string[2];
                       // checked makes the increment throw on overflow. With a bound of 2 the loop
                       // runs exactly for keys 0 and 1.
                       for (key = 0; key < 2; key = checked(key + 1))
                       {
                           team = storeLevel.FindAllClub(match.GetTeamId(key));
                           if (team == null)
                           {
                               // A team id that FindAllClub cannot resolve still yields a
                               // description, with the literal "Unknown" in that team's place
                               // instead of failing the whole key.
                               teamStatuses[key] = "Unknown";
                           }
                           else
                           {
                               teamStatuses[key] = team.Name;
                           }
                       }
                       // Sport id 5 supplies a separate start and end date. Every other sport,
                       // including a null Sport, passes the single match date twice, so date1
                       // equals date2.
                       if ((storeLevel.Environment.Sport != null) && (storeLevel.Environment.Sport.SportId == 5))
                       {
                           date1 = match.DateStart_Cricket;
                           date2 = match.DateEnd_Cricket;
                       }
                       else
                       {
                           date1 = match.GetMatchDate(false);
                           date2 = date1;
                       }
                       // FormatDescription joins the two team names first, and
                       // FormatDescriptionWithDate then adds the date range. Both are static
                       // helpers on Match.
                       description = DalneTor.GameAnalysis.Metadata.Match.FormatDescriptionWithDate(
                           DalneTor.GameAnalysis.Metadata.Match.FormatDescription(teamStatuses[0], teamStatuses[1]),
                           date1, date2);
                       value = description;
                       return ReportResolverValueType.String;
                   case "CallType":
                       value = match.CallType;
                       return ReportResolverValueType.String;
                   case "SeasonId":
                       value = match.SeasonId;
                       return ReportResolverValueType.Int32;
                   case "SeriesId":
                       value = match.SeriesId;
                       return ReportResolverValueType.Int32;
                   case "PoolId":
                       value = match.PoolId;
                       return ReportResolverValueType.Int32;
                   case "RoundId":
                       value = match.RoundId;
                       return ReportResolverValueType.Int32;
                   case "VenueId":
                       value = match.VenueId;
                       return ReportResolverValueType.Int32;
                   case "TeamAId":
                       value = match.GetTeamId(0);
                       return ReportResolverValueType.Int32;
                   case "TeamBId":
                       value = match.GetTeamId(1);
                       return ReportResolverValueType.Int32;
                   case "Official1Id":
                       value = match.GetOfficialIdByIndex(0);
                       return ReportResolverValueType.Int32;
                   case "Official2Id":
                       value = match.GetOfficialIdByIndex(1);
                       return ReportResolverValueType.Int32;
                   case "Official3Id":
                       value = match.GetOfficialIdByIndex(2);
                       return ReportResolverValueType.Int32;
                   case "Official4Id":
                       value = match.GetOfficialIdByIndex(3);
                       return ReportResolverValueType.Int32;
                   case "Official5Id":
                       value = match.GetOfficialIdByIndex(4);
                       return ReportResolverValueType.Int32;
                   case "Official6Id":
                       value = match.GetOfficialIdByIndex(5);
                       return ReportResolverValueType.Int32;
                   case "VideoOfficial1Id":
                       value = match.VideoOfficialId;
                       return ReportResolverValueType.Int32;
                   case "VideoOfficial2Id":
                       value = match.VideoOfficial2Id;
                       return ReportResolverValueType.Int32;
                   case "CuratorId":
                       value = match.CuratorId;
                       return ReportResolverValueType.Int32;
                   case "CoderId":
                       value = match.CoderId;
                       return ReportResolverValueType.Int32;
                   case "ReviewerId":
                       value = match.ReviewerId;
                       return ReportResolverValueType.Int32;
                   case "GroundConditionId":
                       value = match.GroundConditionId;
                       return ReportResolverValueType.Int32;
                   case "GroundCondition2Id":
                       value = match.GroundCondition2Id;
                       return ReportResolverValueType.Int32;
                   case "WeatherConditionId":
                       value = match.WeatherConditionId;
                       return ReportResolverValueType.Int32;
                   case "WeatherCondition2Id":
                       value = match.WeatherCondition2Id;
                       return ReportResolverValueType.Int32;
                   case "WindConditionId":
                       value = match.WindConditionId;
                       return ReportResolverValueType.Int32;
                   case "WindCondition2Id":
                       value = match.WindCondition2Id;
                       return ReportResolverValueType.Int32;
                   case "MatchLengthId":
                       // MatchLengthCricket is cast to int so that the value boxed for an Int32
                       // type is a plain integer and not the enum.
                       value = (int) match.MatchLengthCricket;
                       return ReportResolverValueType.Int32;
                   case "BallTypeId":
                       value = match.BallTypeId;
                       return ReportResolverValueType.Int32;
                   case "DayNight":
                       // Reduces the time-of-day id to a 1 or 0 flag. Only the DayNight id gives
                       // 1; any other id gives 0.
                       value = ((match.TimeOfDayId == DalneTor.GameAnalysis.Metadata.MatchTimeOfDayId.DayNight)
                           ? 1
                           : 0);
                       return ReportResolverValueType.Int32;
                   case "BowlerMaidenCount":
                   case "BowlerWicketCount":
                   case "BatterBallCount":
                   case "BowlerOverCount":
                   case "BatterRunCount":
                   case "BowlerRunCount":
                       // With no parent person, -1 is passed as the player id, which
                       // ResolveValue_MatchCricketStat reads as "sum over every player in the
                       // match".
                       if (parentPerson == null)
                       {
                           return ResolveValue_MatchCricketStat(keyFieldToken0, matchStatsSummaryCricket, -1, out value);
                       }
                       // The player id comes from the parent person's GameAnalysisPlayerId, which
                       // links that person to the per-player rows in matchStatsSummaryCricket.
                       matchPlayerId = parentPerson.GameAnalysisPlayerId;
                       // Only a positive id that is not FP.UnknownId filters the stats. Zero, a
                       // negative id or the unknown id skips the lookup instead of falling back to
                       // the all-player total.
                       if ((matchPlayerId > 0) && (matchPlayerId != FP.UnknownId))
                          return ResolveValue_MatchCricketStat(keyFieldToken0, matchStatsSummaryCricket,
                              matchPlayerId, out value);
                       // Reached only when the parent person has no usable player id. The switch
                       // exits and the method returns null with ReportResolverValueType.None.
                       break;
                   case "TeamAMatchResultId":
                       // Only team A's result is stored on the match. The team B cases derive
                       // their result from it through GetOppositeTeamMatchResult.
                       value = (int) match.TeamAMatchResult_Cricket;
                       return ReportResolverValueType.Int32;
                   case "TeamAMatchResultText":
                       value =
                           DalneTor.GameAnalysis.Metadata.Match.GetResultText_Cricket(match.TeamAMatchResult_Cricket);
                       return ReportResolverValueType.String;
                   // Team B's id is the opposite of team A's stored result, cast to int like the
                   // team A id so both box as plain integers.
                   case "TeamBMatchResultId":
                       value =
                           (int)
                               DalneTor.GameAnalysis.Metadata.Match.GetOppositeTeamMatchResult(
                                    match.TeamAMatchResult_Cricket);
                       return ReportResolverValueType.Int32;
                   // Applies the same opposite-result step as TeamBMatchResultId, then turns it
                   // into text with GetResultText_Cricket, so team B's id and text always agree.
                   case "TeamBMatchResultText":
                       value =
                           DalneTor.GameAnalysis.Metadata.Match.GetResultText_Cricket(
                               DalneTor.GameAnalysis.Metadata.Match.GetOppositeTeamMatchResult(
                                   match.TeamAMatchResult_Cricket));
                       return ReportResolverValueType.String;
                   case "PossessionMilliseconds":
                   case "TeamAPossessionMilliseconds":
                   case "TeamBPossessionMilliseconds":
                       // Possession totals are delegated along with the match, so team A and team
                       // B can be mapped to their club ids before the summary rows are summed.
                       return ResolveValue_MatchSummarySecs(keyFieldToken0, match, matchSummarySecs, out value);
                   case "StandardTrxCount":
                       value = match.StandardTrxCount;
                       return ReportResolverValueType.Int32;
                   case "OvercodeTrxCount":
                       value = match.OvercodeTrxCount;
                       return ReportResolverValueType.Int32;
                   case "HasBeenCoded":
                       // Flags a match as coded once it has at least 50 standard transactions. For
                       // example, 49 gives 0 and 50 gives 1. OvercodeTrxCount plays no part.
                       value = ((match.StandardTrxCount >= 50) ? 1 : 0);
                       return ReportResolverValueType.Int32;
               }
           }
           else
           {
               string keyFieldRemainder0;
               string keyFieldRemainder1;
               // Splits the remainder again. The two outputs become the token and the remainder
               // for the nested resolver, so keys can chain through several linked records.
               SplitField(keyFieldRemainder, null, out keyFieldRemainder0, out keyFieldRemainder1);
               switch (keyFieldToken0)
               {
                   case "Season":
                       // Looks up the season by the match's SeasonId. If it is not found, the
                       // result is None.
                       return ResolveValue_AllSeasons(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           match.SeasonId);
                   case "Series":
                       return ResolveValue_AllSeries(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           match.SeriesId);
                   case "Pool":
                       // Pools are found by the combined season, series and pool ids, so all three
                       // come from the match rather than PoolId alone.
                       return ResolveValue_AllPools(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           match.SeasonId, match.SeriesId, match.PoolId);
                   case "Round":
                       // Rounds use the full four-part key of season, series, pool and round.
                       return ResolveValue_AllRounds(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           match.SeasonId, match.SeriesId, match.PoolId, match.RoundId);
                   case "MatchLength":
                       // Match length and ball type are both entries in the shared code table,
                       // told apart by the code type id passed as the fourth argument: 3 for match
                       // length, 16 for ball type. MatchLengthCricket is cast to int to act as the
                       // code id.
                       return ResolveValue_AllGACodes(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           3, (int) match.MatchLengthCricket);
                   case "BallType":
                       return ResolveValue_AllGACodes(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           16, match.BallTypeId);
                   case "Venue":
                       return ResolveValue_AllVenues(keyFieldRemainder0, keyFieldRemainder1, out value, storeLevel,
                           match.VenueId);
                   case "TeamA":
                       // Both team cases share ResolveValue_AllClubs and differ only in the team
                       // slot index, 0 or 1, passed to GetTeamId.
                       return ResolveValue_AllClubs(keyFieldRemainder0, keyFieldRemainder1, match.GetTeamId(0), out value, storeLevel);
                   case "TeamB":
                       return ResolveValue_AllClubs(keyFieldRemainder0, keyFieldRemainder1, match.GetTeamId(1), out value, storeLevel);
                   case "Official1":
                       // Official slots 1 to 6 map to indexes 0 to 5 of GetOfficialIdByIndex. The
                       // match is passed on as well, and this helper can fill benchmarkInfo, which
                       // the leaf cases leave null.
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(0), match);
                   case "Official2":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(1), match);
                   case "Official3":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(2), match);
                   case "Official4":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(3), match);
                   case "Official5":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(4), match);
                   case "Official6":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.GetOfficialIdByIndex(5), match);
                   case "VideoOfficial1":
                       // Video officials use their own id properties on the match but resolve
                       // through the same official helper, so they expose the same nested keys as
                       // the numbered slots.
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.VideoOfficialId, match);
                   case "VideoOfficial2":
                       return ResolveValue_AllOfficials(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.VideoOfficial2Id, match);
                   case "Curator":
                       // Curator, coder and reviewer ids go to ResolveValue_AllGAPersons instead
                       // of the official resolver, again with the match and the benchmark output
                       // passed through.
                       return ResolveValue_AllGAPersons(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.CuratorId, match);
                   case "Coder":
                       return ResolveValue_AllGAPersons(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.CoderId, match);
                   case "Reviewer":
                       return ResolveValue_AllGAPersons(keyFieldRemainder0, keyFieldRemainder1, out value,
                           out benchmarkInfo, storeLevel, match.ReviewerId, match);
               }
           }
           // Shared fallback for an unknown leaf key, an unknown entity token, or the
           // cricket-count case with no usable player id.
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Sums one cricket statistic from the match's summary rows. The key picks the summary type
       /// (Batting or Bowling) and the RecordData field index to read. Only rows of that type are
       /// counted, and only for playerId when it is zero or more. For example, "BowlerWicketCount"
       /// reads field 20 of every Bowling row, and with playerId -1 it returns the match total.
       /// </summary>
       private static ReportResolverValueType ResolveValue_MatchCricketStat(string keyField,
           IList<DalneTor.GameAnalysis.Metadata.StatsSummaryCricket> matchStatsSummaryCricket, int playerId,
           out object value)
       {
           DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType statsType;
           int recordDataFieldIndex;
           // BatterRunCount and BowlerRunCount both read field 9 but from different row types, so
           // the summary type is what keeps them apart.
           switch (keyField)
           {
               case "BatterRunCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Batting;
                   recordDataFieldIndex = 9;
                   break;
               case "BatterBallCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Batting;
                   recordDataFieldIndex = 10;
                   break;
               case "BowlerOverCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Bowling;
                   recordDataFieldIndex = 21;
                   break;
               case "BowlerMaidenCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Bowling;
                   recordDataFieldIndex = 45;
                   break;
               case "BowlerRunCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Bowling;
                   recordDataFieldIndex = 9;
                   break;
               case "BowlerWicketCount":
                   statsType = DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType.Bowling;
                   recordDataFieldIndex = 20;
                   break;
               // A key outside the six known counts returns None without walking the list.
               default:
                   value = null;
                   return ReportResolverValueType.None;
           }
           // Starts at 0, so an empty list, or a player with no rows of the chosen type, gives 0
           // as an Int32 and not None.
           int v = 0;
           foreach (DalneTor.GameAnalysis.Metadata.StatsSummaryCricket stats in matchStatsSummaryCricket)
           {
               if (stats.Type == statsType)
               {
                   // A negative playerId turns off the player filter and sums all rows of the
                   // type. Any other value keeps only rows whose PlayerId matches exactly.
                   if (playerId < 0 || stats.PlayerId == playerId)
                   {
                       // The checked addition throws OverflowException if the total passes
                       // Int32.MaxValue, instead of wrapping to a negative count.
                       v = checked(v + stats.RecordData.GetInt32(recordDataFieldIndex));
                   }
               }
           }
           value = v;
           return ReportResolverValueType.Int32;
       }

       /// <summary>
       /// Sums possession time in milliseconds from the match's seconds-summary rows. The key
       /// chooses the club filter: -1 for the whole match, or team A's or team B's club id from the
       /// match. Only rows of the Possession type are counted.
       /// </summary>
       private static ReportResolverValueType ResolveValue_MatchSummarySecs(string keyField, DalneTor.GameAnalysis.Metadata.Match match,
           IList<DalneTor.GameAnalysis.Metadata.SummarySecs> matchSummarySecs, out object value)
       {
           DalneTor.GameAnalysis.Metadata.SummarySecsType summaryType;
           int clubId;
           switch (keyField)
           {
               case "PossessionMilliseconds":
                   summaryType = DalneTor.GameAnalysis.Metadata.SummarySecsType.Possession;
                   // -1 makes the loop below count every club's possession rows. Any id of zero or
                   // more restricts the sum to that club.
                   clubId = -1;
                   break;
               case "TeamAPossessionMilliseconds":
                   summaryType = DalneTor.GameAnalysis.Metadata.SummarySecsType.Possession;
                   clubId = match.GetTeamId(0);
                   break;
               case "TeamBPossessionMilliseconds":
                   summaryType = DalneTor.GameAnalysis.Metadata.SummarySecsType.Possession;
                   clubId = match.GetTeamId(1);
                   break;
               default:
                   value = null;
                   return ReportResolverValueType.None;
           }
           // Starts at 0, so a match with no possession rows, or none for the chosen club, returns
           // 0 rather than None.
           int v = 0;
           foreach (DalneTor.GameAnalysis.Metadata.SummarySecs summarySecs in matchSummarySecs)
           {
               if (summarySecs.SummaryType == summaryType)
               {
                   if (clubId < 0 || summarySecs.ClubId == clubId)
                   {
                       // Millisecond totals are added with checked arithmetic, so a sum beyond
                       // Int32.MaxValue throws OverflowException instead of wrapping.
                       v = checked(v + summarySecs.Millisecs);
                   }
               }
           }
           value = v;
           return ReportResolverValueType.Int32;
       }

       #endregion

       #region Region

       /// <summary>
       /// Copies the static region binding items into a new array on each call. Callers can reorder
       /// or replace entries without changing the shared list, but the item objects themselves are
       /// shared.
       /// </summary>
       public static ReportBindingItem[] GetDataBindingItems_Region()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Region);
           return items.ToArray();
       }

       /// <summary>
       /// Looks up a region by id across the store and returns None when it is not found. The
       /// benchmark output of the inner resolver is received into a local and dropped, since this
       /// overload has none.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllRegions(string keyFieldToken0,
           string keyFieldRemainder, int regionId, out object value, StoreLevel storeLevel)
       {
           FenlaNor.AMS.Metadata.Region region = storeLevel.FindAllRegion(regionId);
           if (region == null)
           {
               value = null;
               return ReportResolverValueType.None;
           }
           ReportBenchmarkInfo benchmarkInfo;
           return ResolveValue_Region(keyFieldToken0, keyFieldRemainder, region, out value, out benchmarkInfo);
       }

       /// <summary>
       /// Index-based overload. It fetches the region by its position in the StoreLevel and passes
       /// it straight to the object overload with no null check.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Region(string keyFieldToken0, string keyFieldRemainder,
           out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int regionIndex)
       {
           return ResolveValue_Region(keyFieldToken0, keyFieldRemainder, storeLevel.GetRegionByIndex(regionIndex),
               out value, out benchmarkInfo);
       }

       /// <summary>
       /// Region leaf resolver. It answers only "Region" (the id) and "Description" (the region's
       /// Text), and any remainder gives None. benchmarkInfo is always null.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Region(string keyFieldToken0, string keyFieldRemainder,
           FenlaNor.AMS.Metadata.Region region, out object value, out ReportBenchmarkInfo benchmarkInfo)
       {
           benchmarkInfo = null;
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Region":
                       value = region.RegionId;
                       return ReportResolverValueType.Int32;
                   case "Description":
                       value = region.Text;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region AppActivity

       /// <summary>
       /// Returns a fresh array copy of the static app-activity binding items, built the same way
       /// as the region list.
       /// </summary>
       public static ReportBindingItem[] GetDataBindingItems_AppActivity()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_AppActivity);
           return items.ToArray();
       }

       /// <summary>
       /// Fetches the activity by its index in the StoreLevel and hands it to the object overload,
       /// passing value and benchmarkInfo through.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AppActivity(string keyFieldToken0, string keyFieldRemainder,
           out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int appActivityIndex)
       {
           return ResolveValue_AppActivity(keyFieldToken0, keyFieldRemainder,
               storeLevel.GetAppActivityByIndex(appActivityIndex), out value, out benchmarkInfo);
       }

       /// <summary>
       /// App-activity leaf resolver. Ids and DeviceType are Int32, the two UTC timestamps are
       /// DateTime, and the device, version and address fields are String. Any remainder, or an
       /// unknown token, gives None, and benchmarkInfo is always null.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AppActivity(string keyFieldToken0, string keyFieldRemainder,
           FenlaNor.AMS.Metadata.AppActivity appActivity, out object value, out ReportBenchmarkInfo benchmarkInfo)
       {
           benchmarkInfo = null;
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "AppActivity":
                       value = appActivity.AppActivityId;
                       return ReportResolverValueType.Int32;
                   case "RoleMembershipId":
                       value = appActivity.RoleMembershipId;
                       return ReportResolverValueType.Int32;
                   case "DateTimeUpdatedUtc":
                       value = appActivity.DateTimeUpdatedUtc;
                       return ReportResolverValueType.DateTime;
                   case "DateTimeCreatedUtc":
                       value = appActivity.DateTimeCreatedUtc;
                       return ReportResolverValueType.DateTime;
                   case "DeviceString":
                       value = appActivity.DeviceString;
                       return ReportResolverValueType.String;
                   case "DeviceOSVersion":
                       value = appActivity.DeviceOSVersion;
                       return ReportResolverValueType.String;
                   case "DeviceType":
                       value = appActivity.DeviceType;
                       return ReportResolverValueType.Int32;
                   case "AppVersion":
                       value = appActivity.AppVersion;
                       return ReportResolverValueType.String;
                   case "IPAddress":
                       value = appActivity.IPAddress;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Player

       /// <summary>
       /// Returns a fresh array copy of the static player binding items. The site parameters and
       /// sport arguments do not change the list that is returned.
       /// </summary>
       public static ReportBindingItem[] GetDataBindingItems_Player(
           FenlaNor.AMS.Metadata.SiteParametersContext siteParams, FenlaNor.AMS.Metadata.Sport sport)
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Player);
           return items.ToArray();
       }

       /// <summary>
       /// Looks up a player by id across the store, resolving only when one is found and returning
       /// None otherwise.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllPlayers(string keyFieldToken0,
           string keyFieldRemainder, out object value, StoreLevel storeLevel, int playerId)
       {
           DalneTor.GameAnalysis.Metadata.Player player = storeLevel.FindAllPlayer(playerId);
           if (player != null)
           {
               return ResolveValue_Player(keyFieldToken0, keyFieldRemainder, out value, player);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Index-based overload. The player comes from GetPlayerByIndex and is passed on without a
       /// null check.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Player(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int playerIndex)
       {
           return ResolveValue_Player(keyFieldToken0, keyFieldRemainder, out value,
               storeLevel.GetPlayerByIndex(playerIndex));
       }

       /// <summary>
       /// Player leaf resolver covering the id and the name fields. It has no nested keys, so any
       /// remainder gives None.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Player(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.Player player)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "PlayerId":
                       value = player.PlayerId;
                       return ReportResolverValueType.Int32;
                   case "FullName":
                       value = player.FullName;
                       return ReportResolverValueType.String;
                   case "Surname":
                       value = player.Surname;
                       return ReportResolverValueType.String;
                   case "OtherNames":
                       value = player.OtherNames;
                       return ReportResolverValueType.String;
                   case "Initials":
                       value = player.Initials;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Season

       /// <summary>
       /// Returns a fresh array copy of the static season binding items.
       /// </summary>
       public static ReportBindingItem[] GetDataBindingItems_Season()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Season);
           return items.ToArray();
       }

       /// <summary>
       /// Id-based season lookup used by the match resolver. It gives None when FindAllSeason
       /// returns null.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllSeasons(string keyFieldToken0,
           string keyFieldRemainder, out object value, StoreLevel storeLevel, int seasonId)
       {
           DalneTor.GameAnalysis.Metadata.Season season = storeLevel.FindAllSeason(seasonId);
           if (season != null)
           {
               return ResolveValue_Season(keyFieldToken0, keyFieldRemainder, out value, season);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Index-based overload. The season from GetSeasonByIndex goes straight to the object
       /// overload.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Season(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int seasonIndex)
       {
           return ResolveValue_Season(keyFieldToken0, keyFieldRemainder, out value,
               storeLevel.GetSeasonByIndex(seasonIndex));
       }

       /// <summary>
       /// Season leaf resolver. "Season" returns the id, "Name" a String, and the two date keys
       /// DateTime values.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Season(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.Season season)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Season":
                       value = season.SeasonId;
                       return ReportResolverValueType.Int32;
                   case "Name":
                       value = season.Name;
                       return ReportResolverValueType.String;
                   case "DateStart":
                       value = season.DateStart;
                       return ReportResolverValueType.DateTime;
                   case "DateEnd":
                       value = season.DateEnd;
                       return ReportResolverValueType.DateTime;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Series

       /// <summary>
       /// Returns a fresh array copy of the static series binding items.
       /// </summary>
       public static ReportBindingItem[] GetDataBindingItems_Series()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Series);
           return items.ToArray();
       }

       /// <summary>
       /// Id-based series lookup. Unlike most entity resolvers, the StoreLevel is passed on because
       /// the Image key needs another store lookup.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllSeries(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int seriesId)
       {
           DalneTor.GameAnalysis.Metadata.Series series = storeLevel.FindAllSeries(seriesId);
           if (series != null)
           {
               return ResolveValue_Series(keyFieldToken0, keyFieldRemainder, out value, storeLevel, series);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Index-based overload. It passes the StoreLevel along with the series taken from
       /// GetSeriesByIndex.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Series(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int seriesIndex)
       {
           return ResolveValue_Series(keyFieldToken0, keyFieldRemainder, out value, storeLevel,
               storeLevel.GetSeriesByIndex(seriesIndex));
       }

       /// <summary>
       /// Series leaf resolver. "Image" is resolved through the store and not from the series
       /// object itself.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Series(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, DalneTor.GameAnalysis.Metadata.Series series)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Series":
                       value = series.SeriesId;
                       return ReportResolverValueType.Int32;
                   case "Name":
                       value = series.Name;
                       return ReportResolverValueType.String;
                   case "NumberOfRounds":
                       value = series.NumberOfRounds;
                       return ReportResolverValueType.Int32;
                   case "Image":
                       // Finds the stored-file id of the series image. FP.UnknownId means there is
                       // no image, which is reported as None rather than as an id, so a report
                       // cannot bind to a file that does not exist.
                       int imageStoredFileId = storeLevel.FindAllSeriesImageStoredFileId(series.SeriesId);
                       if (imageStoredFileId == FP.UnknownId)
                       {
                           value = null;
                           return ReportResolverValueType.None;
                       }
                       value = imageStoredFileId;
                       return ReportResolverValueType.Int32;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Pool

       /// <summary>
       /// Returns a fresh array copy of the static pool binding items.
       /// </summary>
       private static ReportBindingItem[] GetDataBindingItems_Pool()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Pool);
           return items.ToArray();
       }

       /// <summary>
       /// Pools are found by season, series and pool id together, so the same pool id under another
       /// season or series is a different record.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllPools(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int seasonId, int seriesId, int poolId)
       {
           DalneTor.GameAnalysis.Metadata.Pool pool = storeLevel.FindAllPool(seasonId, seriesId, poolId);
           if (pool != null)
           {
               return ResolveValue_Pool(keyFieldToken0, keyFieldRemainder, out value, pool);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Pool leaf resolver. It returns the three ids that make up the pool's key, plus its Name.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Pool(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.Pool pool)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Season":
                       value = pool.SeasonId;
                       return ReportResolverValueType.Int32;
                   case "Series":
                       value = pool.SeriesId;
                       return ReportResolverValueType.Int32;
                   case "Pool":
                       value = pool.PoolId;
                       return ReportResolverValueType.Int32;
                   case "Name":
                       value = pool.Name;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Round

       /// <summary>
       /// Returns a fresh array copy of the static round binding items.
       /// </summary>
       private static ReportBindingItem[] GetDataBindingItems_Round()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Round);
           return items.ToArray();
       }

       /// <summary>
       /// Rounds are found by the full season, series, pool and round key. A miss on any part gives
       /// None.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllRounds(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int seasonId, int seriesId, int poolId, int roundId)
       {
           DalneTor.GameAnalysis.Metadata.Round round = storeLevel.FindAllRound(seasonId, seriesId, poolId, roundId);
           if (round != null)
           {
               return ResolveValue_Round(keyFieldToken0, keyFieldRemainder, out value, round);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Round leaf resolver. It returns each of the four key ids and the round Name.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Round(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.Round round)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Season":
                       value = round.SeasonId;
                       return ReportResolverValueType.Int32;
                   case "Series":
                       value = round.SeriesId;
                       return ReportResolverValueType.Int32;
                   case "Pool":
                       value = round.PoolId;
                       return ReportResolverValueType.Int32;
                   case "Round":
                       value = round.RoundId;
                       return ReportResolverValueType.Int32;
                   case "Name":
                       value = round.Name;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Venue

       /// <summary>
       /// Returns a fresh array copy of the static venue binding items.
       /// </summary>
       private static ReportBindingItem[] GetDataBindingItems_Venue()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Venue);
           return items.ToArray();
       }

       /// <summary>
       /// Id-based venue lookup. It gives None when FindAllVenue returns null.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllVenues(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int venueId)
       {
           DalneTor.GameAnalysis.Metadata.Venue venue = storeLevel.FindAllVenue(venueId);
           if (venue != null)
           {
               return ResolveValue_Venue(keyFieldToken0, keyFieldRemainder, out value, venue);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Index-based overload. The venue from GetVenueByIndex goes straight to the object
       /// overload.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Venue(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int venueIndex)
       {
           return ResolveValue_Venue(keyFieldToken0, keyFieldRemainder, out value,
               storeLevel.GetVenueByIndex(venueIndex));
       }

       /// <summary>
       /// Venue leaf resolver covering the id, Name and City.
       /// </summary>
       private static ReportResolverValueType ResolveValue_Venue(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.Venue venue)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "Venue":
                       value = venue.VenueId;
                       return ReportResolverValueType.Int32;
                   case "Name":
                       value = venue.Name;
                       return ReportResolverValueType.String;
                   case "City":
                       value = venue.City;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region GACode

       /// <summary>
       /// Returns a fresh array copy of the static code-table binding items.
       /// </summary>
       private static ReportBindingItem[] GetDataBindingItems_GACode()
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_GACode);
           return items.ToArray();
       }

       /// <summary>
       /// Code entries are keyed by a type id and a code id together, so the same code id can
       /// resolve differently under each type, as with the match length and ball type lookups.
       /// </summary>
       private static ReportResolverValueType ResolveValue_AllGACodes(string keyFieldToken0, string keyFieldRemainder,
           out object value, StoreLevel storeLevel, int gaCodeTypeId, int gaCodeId)
       {
           DalneTor.GameAnalysis.Metadata.GACode gaCode = storeLevel.FindAllGACode(gaCodeTypeId, gaCodeId);
           if (gaCode != null)
           {
               return ResolveValue_GACode(keyFieldToken0, keyFieldRemainder, out value, gaCode);
           }
           value = null;
           return ReportResolverValueType.None;
       }

       /// <summary>
       /// Code leaf resolver. "GACode" returns the CodeId and "Description" its text.
       /// </summary>
       private static ReportResolverValueType ResolveValue_GACode(string keyFieldToken0, string keyFieldRemainder,
           out object value, DalneTor.GameAnalysis.Metadata.GACode gaCode)
       {
           if (String.IsNullOrEmpty(keyFieldRemainder))
           {
               switch (keyFieldToken0)
               {
                   case "GACode":
                       value = gaCode.CodeId;
                       return ReportResolverValueType.Int32;
                   case "Description":
                       value = gaCode.Description;
                       return ReportResolverValueType.String;
               }
           }
           value = null;
           return ReportResolverValueType.None;
       }

       #endregion

       #region Official

       /// <summary>
       /// Official items start from the static official list. The person binding items are then
       /// appended beneath them, with a "Person." key prefix and a "Person " display prefix, so a
       /// report can reach an official's person fields through nested keys.
       /// </summary>
       private static ReportBindingItem[] GetDataBindingItems_Official(
           FenlaNor.AMS.Metadata.SiteParametersContext siteParams, FenlaNor.AMS.Metadata.Sport sport)
       {
           List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Official);
           AppendChildDataBindingItems(items,
               GetDataBindingItems_Person(siteParams, sport, false), "Person.", "Person ", null);
           return items.ToArray();
       }

       #endregion
   }
}

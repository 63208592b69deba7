/*
 * Turns a tactical-video selection into a WHERE clause over the Trx table, and turns query results
 * into playlist rows. The selection is either a TacticalVideoParams object, which the short
 * overload unpacks into the long one, or explicit lists. Each list adds an ANDed filter, and
 * SelectionToSqlMulti builds the combined club-and-player test. GetPlaylistRowsFromSqlCondition
 * runs a condition through GameAnalysisDB, and for ball-in-play requests
 * FilterPlaylistRowsForBallInPlay merges each STCY row with the following ENCY row into one clip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.DataHelper;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist;
using DalneTor.Video;
using FenlaNor.AMS.AMSData;


namespace FenlaNor.AMS.DBStructures
{
   public static class TrxDB
   {
      private const int _max5MinutePeriodPtr = 9;
      private const bool _useGameClock = false;

      /// <summary>
      /// Phases feed the tackle-id filter, and Players[0] and Players[1] feed the paired club and
      /// player lists. The position filter is always left out because a null list is passed for it.
      /// </summary>
      public static string BuildTrxSqlConditionFromSelection(DBDatabase dbGA, EventRefXml eventRef,
         TacticalVideoParams tacticalVideoParams)
      {
         int[] wsIdsInSelectedOrder = null;
         return BuildTrxSqlConditionFromSelection(dbGA, eventRef,
            tacticalVideoParams.MatchIds,
            tacticalVideoParams.SourceLevel,
            tacticalVideoParams.SourceEvents,
            tacticalVideoParams.ClubIds,
            tacticalVideoParams.Players[0],
            tacticalVideoParams.Players[1],
            tacticalVideoParams.Periods,
            tacticalVideoParams.Possessions,
            tacticalVideoParams.Phases,
            tacticalVideoParams.FiveMinPeriods,
            tacticalVideoParams.Zones,
            wsIdsInSelectedOrder,
            tacticalVideoParams.OfficialsForTrx);
      }

      /// <summary>
      /// When isBallInPlay is set, the rows are collapsed into STCY-to-ENCY spans. That needs both
      /// types in the result, which the statLevelId 96 filter in BuildTrxSqlConditionFromSelection
      /// selects.
      /// </summary>
      public static PlaylistRow[] GetPlaylistRowsFromSqlCondition(DBDatabase dbGA, int maxRowCount,
         string sqlCondition, bool isBallInPlay, IPlaylistFromTrx playlistFromTrx)
      {
         PlaylistRow[] playlistRows = GameAnalysisDB.GetPlaylistRowsFromSelection(dbGA.Orm, sqlCondition,
            TrxMetadata.Invariant, 1000, maxRowCount, playlistFromTrx);
         if (isBallInPlay)
            playlistRows = FilterPlaylistRowsForBallInPlay(playlistRows);
         return playlistRows;
      }

      /// <summary>
      /// Keeps only STCY rows, each stretched so that it ends where the next ENCY row's clip ends.
      /// Rows before the first STCY are dropped, and so is everything between a kept STCY and its
      /// ENCY, including further STCY rows. A last STCY with no ENCY after it is kept unchanged.
      /// </summary>
      public static PlaylistRow[] FilterPlaylistRowsForBallInPlay(PlaylistRow[] preFilteredPlaylistRows)
      {
         List<PlaylistRow> playlistRowList = new List<PlaylistRow>();
         // True while a kept STCY row waits for its closing ENCY row.
         bool deadDowns = false;
         foreach (PlaylistRow preFilteredPlaylistRow in preFilteredPlaylistRows)
         {
            if (deadDowns)
            {
               if (preFilteredPlaylistRow.GetString(PlaylistColumnId.Statistic) == "ENCY")
               {
                  PlaylistRow playlistRow = playlistRowList[playlistRowList.Count - 1];
                  deadDowns = false;
                  // The merged window runs from the STCY lead-in start (num2) to the ENCY lead-out
                  // end (num1), and num3 keeps the STCY row's playback offset from its event time.
                  // Example: STCY event 100, lead-in 5, playback start 102; ENCY event 130,
                  // lead-out 10. Then num2 = 95, num1 = 140 and num3 = 2. The row becomes event
                  // 117.5, lead-in and lead-out 22.5, playback start 119.5, overlay start 97 and
                  // stop 142.
                  double num1 = preFilteredPlaylistRow.GetDouble(PlaylistColumnId.EventTimePrimary) +
                                preFilteredPlaylistRow.GetDouble(PlaylistColumnId.ReviewLeadOutPrimary);
                  double num2 = playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary) -
                                playlistRow.GetDouble(PlaylistColumnId.ReviewLeadInPrimary);
                  double num3 = playlistRow.GetDouble(PlaylistColumnId.PlaybackStart) -
                                playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary);
                  playlistRow.SetDouble(PlaylistColumnId.EventTimePrimary, (num2 + num1) / 2.0);
                  playlistRow.SetDouble(PlaylistColumnId.ReviewLeadOutPrimary,
                     num1 - playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary));
                  playlistRow.SetDouble(PlaylistColumnId.ReviewLeadInPrimary,
                     playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary) - num2);
                  playlistRow.SetDouble(PlaylistColumnId.PlaybackStart, num3 + playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary));
                  playlistRow.SetDouble(PlaylistColumnId.PlaybackOverlayStartTime,
                     num3 + playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary) - playlistRow.GetDouble(PlaylistColumnId.ReviewLeadInPrimary));
                  playlistRow.SetDouble(PlaylistColumnId.PlaybackStop,
                     num3 + playlistRow.GetDouble(PlaylistColumnId.EventTimePrimary) + playlistRow.GetDouble(PlaylistColumnId.ReviewLeadOutPrimary));
                  // The displayed time is taken from the new playback stop.
                  playlistRow.SetString(PlaylistColumnId.EventTime,
                     DXTimeFormatter.FormatTime(
                        TimeSpan.FromSeconds(playlistRow.GetDouble(PlaylistColumnId.PlaybackStop)),
                        false));
               }
            }
            else
            {
               if (!(preFilteredPlaylistRow.GetString(PlaylistColumnId.Statistic) == "STCY"))
                  continue;
               deadDowns = true;
               playlistRowList.Add(preFilteredPlaylistRow);
            }
         }

         return playlistRowList.ToArray();
      }

      /// <summary>
      /// Every filter is ANDed. A list filter applies only when the list is non-null and non-empty
      /// and its first element is positive, so a leading 0 selects everything for that field.
      /// Without a positive first match id the clause starts with 1=2, so nothing matches. Rows are
      /// always limited to the main call.
      /// </summary>
      public static string BuildTrxSqlConditionFromSelection(DBDatabase dbGA, EventRefXml eventRef,
         IList<int> matchIds, int statLevelId, IList<string> statLevelKeys, IList<int> clubIds,
         IList<int> playerClubIds,
         IList<int> playerPlayerIds, IList<int> periodIds, IList<int> possessionIds,
         IList<int> tackleIds, int[] fiveMinPeriodIds,
         IList<int> zoneIds,
         IList<int> positionIds,
         IList<int> officialIds)
      {
          SqlBuilder sqlBuilder = dbGA.CreateSqlBuilder();
         if (matchIds != null && matchIds.Count > 0 && matchIds[0] > 0)
            sqlBuilder.AppendNameIn(TrxFieldIndex.fldMatch, matchIds);
         else
            sqlBuilder.Append("1=2");
         sqlBuilder.Append(" AND ").AppendNameEqualsValue(TrxFieldIndex.fldCallNumber, (int) MatchCallNumber.MainCall);
         // Level 96 selects only the STCY and ENCY rows that FilterPlaylistRowsForBallInPlay
         // merges. Any other level turns the keys into a condition built from the event reference
         // level.
         if (statLevelId == 96)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldTrxType, new string[2]{"STCY", "ENCY"});
         else if (statLevelKeys != null && statLevelKeys.Count > 0 && !string.IsNullOrEmpty(statLevelKeys[0]))
         {
            string eventRefLevelSqlCondition =
                EventRefHelper.GetEventRefLevel(new GADataAccessDB(dbGA), statLevelId, eventRef, true).
                  MakeSqlCondition(statLevelKeys, dbGA.Provider.BitwiseAndOperator,
                     dbGA.Provider.BitwiseAndFunction);
            if (!string.IsNullOrEmpty(eventRefLevelSqlCondition))
               sqlBuilder.Append(" AND (").Append(eventRefLevelSqlCondition).Append(')');
         }

         if (clubIds != null && clubIds.Count > 0 && clubIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldClub, clubIds);
         // playerPlayerIds is indexed in step with playerClubIds, so it needs at least as many
         // entries. The pairs become club-and-player tests grouped by club.
         if (playerClubIds != null && playerClubIds.Count > 0 && playerClubIds[0] > 0)
         {
            string keySelectionSqlMulti = SelectionToSqlMulti(2, new string[2]
            {
               TrxFieldIndex.fldClub.ToString(),
               TrxFieldIndex.fldPlayer.ToString()
            }, playerClubIds.Count, playerClubIds, playerPlayerIds);
            if (!string.IsNullOrEmpty(keySelectionSqlMulti))
               sqlBuilder.Append(" AND (").Append(keySelectionSqlMulti).Append(')');
         }

         if (periodIds != null && periodIds.Count > 0 && periodIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldPeriod, periodIds);
         if (possessionIds != null && possessionIds.Count > 0 && possessionIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldPossession, possessionIds);
         if (tackleIds != null && tackleIds.Count > 0 && tackleIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldTackle, tackleIds);
         if (fiveMinPeriodIds != null && fiveMinPeriodIds.Length > 0 && fiveMinPeriodIds[0] > 0)
         {
            // Converts the five-minute period ids into a seconds-in-period condition, which is
            // wrapped in parentheses before it is ANDed.
            string secsInPeriodSqlCondition = TrxHelper.MakeSecsInPeriodSqlCondition(300, fiveMinPeriodIds, false, 9, 300);
            if (!string.IsNullOrEmpty(secsInPeriodSqlCondition))
               sqlBuilder.Append(" AND (").Append(secsInPeriodSqlCondition).Append(')');
         }

         if (zoneIds != null && zoneIds.Count > 0 && zoneIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldZone, zoneIds);
         if (positionIds != null && positionIds.Count > 0 && positionIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldPositionKey, positionIds);
         if (officialIds != null && officialIds.Count > 0 && officialIds[0] > 0)
            sqlBuilder.Append(" AND ").AppendNameIn(TrxFieldIndex.fldOfficial, officialIds);
         return sqlBuilder.ToString();
      }

      /// <summary>
      /// Builds an OR of groups in which every key part but the last is fixed by equality and the
      /// last part is listed. A new group starts whenever the leading parts differ from the
      /// previous entry. Only consecutive runs are merged, so unsorted input gives repeated groups
      /// that still select the same rows. selectedCount must be at least one, which the caller
      /// ensures.
      /// </summary>
      private static string SelectionToSqlMulti(int keyPartCount,
         IList<string> fieldNames,
         int selectedCount,
         params IList<int>[] keys)
      {
         StringBuilder stringBuilder1 = new StringBuilder();
         string str = "";
         StringBuilder stringBuilder2 = new StringBuilder();
         int num1 = 0;
         string str1 = "";
         // Holds the leading key values of the group being collected. It is seeded from entry 0,
         // so the first entry does not close an empty group. It is null when keyPartCount is 1,
         // and then every entry lands in one group.
         int[] numArray = null;
         if (keyPartCount > 1)
         {
            numArray = new int[keyPartCount - 2 + 1];
            for (int index = 0; index <= keyPartCount - 2; ++index)
               numArray[index] = keys[index][0];
         }

         // Example with two parts, clubs [10, 10, 20] and players [1, 2, 3]. Entries 0 and 1 share
         // club 10 and collect "1,2". Entry 2 changes the club, so "(club=10 AND player IN (1,2))"
         // is written and the group resets to club 20. The tail after the loop then adds " OR
         // (club=20 AND player=3)".
         for (int index1 = 0; index1 < selectedCount; ++index1)
         {
            bool flag = false;
            for (int index2 = 0; index2 <= keyPartCount - 2; ++index2)
            {
               if (keys[index2][index1] != numArray[index2])
               {
                  flag = true;
                  break;
               }
            }

            if (flag)
            {
               stringBuilder1.Append(str);
               if (keyPartCount > 1)
               {
                  stringBuilder1.Append('(');
                  for (int index2 = 0; index2 <= keyPartCount - 2; ++index2)
                  {
                     stringBuilder1.Append(fieldNames[index2]).Append('=').Append(numArray[index2]).Append(
                        " AND ");
                  }
               }

               stringBuilder1.Append(fieldNames[keyPartCount - 1]);
               // num1 counts the values collected: one value is written with =, more with IN.
               if (num1 > 1)
                  stringBuilder1.Append(" IN (").Append(stringBuilder2.ToString()).Append(')');
               else
                  stringBuilder1.Append('=').Append(stringBuilder2.ToString());
               if (keyPartCount > 1)
                  stringBuilder1.Append(')');
               str = " OR ";
               stringBuilder2.Length = 0;
               num1 = 0;
               str1 = "";
               for (int index2 = 0; index2 <= keyPartCount - 2; ++index2)
                  numArray[index2] = keys[index2][index1];
            }

            stringBuilder2.Append(str1).Append(keys[keyPartCount - 1][index1]);
            ++num1;
            str1 = ",";
         }

         // Writes the last group, which the loop never closes.
         stringBuilder1.Append(str);
         if (keyPartCount > 1)
         {
            stringBuilder1.Append('(');
            for (int index = 0; index <= keyPartCount - 2; ++index)
            {
               stringBuilder1.Append(fieldNames[index]).Append('=').Append(numArray[index]).Append(" AND ");
            }
         }

         stringBuilder1.Append(fieldNames[keyPartCount - 1]);
         if (num1 > 1)
            stringBuilder1.Append(" IN (").Append(stringBuilder2.ToString()).Append(')');
         else
            stringBuilder1.Append('=').Append(stringBuilder2.ToString());
         if (keyPartCount > 1)
            stringBuilder1.Append(')');
         return stringBuilder1.ToString();
      }
   }
}

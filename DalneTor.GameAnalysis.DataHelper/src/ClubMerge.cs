/*
 * Merges one club into another: each per-table merger repoints its club references from fromId to
 * toId, and then MergeUtilities.FinalizeMerge completes the club record itself. The table mergers
 * all run before finalization, so the club record is settled only after its dependants have moved.
 * MergeCoaches and MergeCountries work in the other direction, for the coach and country merges,
 * by repointing the club table's own coach or country column.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using System;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class ClubMerge
  {
    public static void Merge(DBDatabase db, int fromId, int toId, Func<IStatsHistSpecific> statsHistFactory)
    {
      // A self-merge is rejected before any table is touched, so it leaves the database unchanged.
      if (fromId == toId)
      {
        throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}", toId), nameof(toId));
      }

      MatchMerge.MergeClubs(db, fromId, toId);
      StatsHistSpecificMerge.MergeClubs(statsHistFactory, db, fromId, toId);
      HistCompetitionTableMerge.MergeClubs(db, fromId, toId);
      SummarySecsMerge.MergeClubs(db, fromId, toId);
      Player2RepLevel2ClubMerge.MergeClubs(db, fromId, toId);
      InningCricketMerge.MergeClubs(db, fromId, toId);
      StatsSummaryCricketMerge.MergeClubs(db, fromId, toId);
      TrxMerge.MergeClubs(db, fromId, toId);
      TrxCricketMerge.MergeClubs(db, fromId, toId);
      MatchPlayerMerge.MergeClubs(db, fromId, toId);
      MatchPlayerPositionMerge.MergeClubs(db, fromId, toId);
      ClubPlayerMerge.MergeClubs(db, fromId, toId);
      CoachMerge.MergeClubs(db, fromId, toId);
      PlayerMerge.MergeClubs(db, fromId, toId);
      NoteMerge.MergeClubs(db, fromId, toId);
      SessionCricketMerge.MergeClubs(db, fromId, toId);

      // FinalizeMerge takes plain int field indexes, so the enum values are cast first. Null is
      // passed where CoachMerge supplies a record-specific callback and where GACodeMerge supplies
      // its code type.
      int[] externalIdFieldIndexesAsInts = Array.ConvertAll(Club.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
      MergeUtilities.FinalizeMerge(db, ClubMetadata.Invariant, null, externalIdFieldIndexesAsInts, null, fromId, toId);
    }

    /// <summary>
    /// Only the coach column of the club table is repointed here.
    /// </summary>
    internal static void MergeCoaches(DBDatabase db, int fromId, int toId)
    {
      MergeUtilities.MergeNonKeyField(db, "tblClub", ClubFieldIndex.fldCoach.ToString(), fromId, toId);
    }

    /// <summary>
    /// CountryMerge calls this to repoint the club table's country column from the old country id
    /// to the new one.
    /// </summary>
    internal static void MergeCountries(DBDatabase db, int fromId, int toId)
    {
      MergeUtilities.MergeNonKeyField(db, "tblClub", ClubFieldIndex.fldCountry.ToString(), fromId, toId);
    }
  }
}

/*
 * Merges one coach into another. The club table's coach column and the match coach references are
 * repointed first. FinalizeMerge then completes the coach record, with FinalizeMergeSpecific as a
 * callback that copies the old date of birth when the new record's is unknown.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class CoachMerge
  {
    public static void Merge(DBDatabase db, int fromId, int toId)
    {
      if (fromId == toId)
      {
        throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}", toId), nameof(toId));
      }

      ClubMerge.MergeCoaches(db, fromId, toId);
      MatchMerge.MergeCoaches(db, fromId, toId);

      int[] externalIdFieldIndexesAsInts = Array.ConvertAll(Coach.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
      MergeUtilities.FinalizeMerge(db, CoachMetadata.Invariant, FinalizeMergeSpecific, externalIdFieldIndexesAsInts, null, fromId, toId);
    }

    /// <summary>
    /// Returns true only when a value was copied. A known DOB on newData's record is never
    /// overwritten.
    /// </summary>
    private static bool FinalizeMergeSpecific(RecordData oldData, RecordData newData)
    {
      Coach oldRecord = new Coach(oldData);
      Coach newRecord = new Coach(newData);

      bool modified = false;

      if (newRecord.DOB == DalneTor.Core.FP.UnknownDate && oldRecord.DOB != DalneTor.Core.FP.UnknownDate)
      {
        newRecord.DOB = oldRecord.DOB;
        modified = true;
      }

      return modified;
    }

    /// <summary>
    /// ClubMerge calls this to repoint the coach table's club column.
    /// </summary>
    internal static void MergeClubs(DBDatabase db, int fromId, int toId)
    {
      MergeUtilities.MergeNonKeyField(db, "tblCoach", CoachFieldIndex.fldClub.ToString(), fromId, toId);
    }
  }
}

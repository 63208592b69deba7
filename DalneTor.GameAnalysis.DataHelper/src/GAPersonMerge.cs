/*
 * Merges one GA person into another. Match references are repointed first, then FinalizeMerge
 * completes the person record with FinalizeMergeSpecific as the field-level callback. The callback
 * fills gaps on the target from the source: an unknown DOB, a non-positive height or weight, and
 * each role flag that is false on the target but true on the source. MergeCountries lets the
 * country merge repoint the nationality column.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class GAPersonMerge
  {
    public static void Merge(DBDatabase db, int fromGAPersonId, int toGAPersonId)
    {
      if (fromGAPersonId == toGAPersonId)
      {
        throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}", toGAPersonId), nameof(toGAPersonId));
      }

      MatchMerge.MergeGAPersons(db, fromGAPersonId, toGAPersonId);
      MergeUtilities.FinalizeMerge(db, GAPersonMetadata.Invariant, FinalizeMergeSpecific, null, null, fromGAPersonId, toGAPersonId);
    }

    /// <summary>
    /// Known target values are kept and only gaps are filled. For example, a target height of 0
    /// with a source height of 180 gives 180, while a target of 175 keeps 175. Returns true if
    /// anything was copied.
    /// </summary>
    private static bool FinalizeMergeSpecific(RecordData fromRecord, RecordData toRecord)
    {
      GAPerson oldRecord = new GAPerson(fromRecord);
      GAPerson newRecord = new GAPerson(toRecord);

      bool modified = false;

      if (newRecord.DOB == DalneTor.Core.FP.UnknownDate && oldRecord.DOB != DalneTor.Core.FP.UnknownDate)
      {
        newRecord.DOB = oldRecord.DOB;
        modified = true;
      }

      if (newRecord.HeightCms <= 0 && oldRecord.HeightCms > 0)
      {
        newRecord.HeightCms = oldRecord.HeightCms;
        modified = true;
      }

      if (newRecord.WeightKgs <= 0 && oldRecord.WeightKgs > 0)
      {
        newRecord.WeightKgs = oldRecord.WeightKgs;
        modified = true;
      }

      // Role flags only ever change from false to true, so the merged person keeps the roles of
      // both records.
      if (!newRecord.IsACoder && oldRecord.IsACoder)
      {
        newRecord.IsACoder = oldRecord.IsACoder;
        modified = true;
      }

      if (!newRecord.IsACurator && oldRecord.IsACurator)
      {
        newRecord.IsACurator = oldRecord.IsACurator;
        modified = true;
      }

      if (!newRecord.IsAReviewer && oldRecord.IsAReviewer)
      {
        newRecord.IsAReviewer = oldRecord.IsAReviewer;
        modified = true;
      }

      if (!newRecord.IsACitingCommissioner && oldRecord.IsACitingCommissioner)
      {
        newRecord.IsACitingCommissioner = oldRecord.IsACitingCommissioner;
        modified = true;
      }

      return modified;
    }

    internal static void MergeCountries(DBDatabase db, int fromId, int toId)
    {
      MergeUtilities.MergeNonKeyField(db, "tblGAPerson", GAPersonFieldIndex.fldNationality.ToString(), fromId, toId);
    }
  }
}

/*
 * Merges one code into another within a single code type. Match references are repointed first,
 * then FinalizeMerge completes the code record and is given the code type as an extra int value
 * alongside the ids.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class GACodeMerge
  {
    public static void Merge(DBDatabase db, GACodeTypeKnownId codeTypeId, int fromCodeId, int toCodeId)
    {
      if (fromCodeId == toCodeId)
      {
        // The message shows the code type as a number and then the target code, for example
        // "2/15".
        throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}/{1}", (int)codeTypeId, toCodeId), nameof(toCodeId));
      }

      MatchMerge.MergeGACodes(db, codeTypeId, fromCodeId, toCodeId);
      MergeUtilities.FinalizeMerge(db, GACodeMetadata.Invariant, null, null, new int[] { (int)codeTypeId }, fromCodeId, toCodeId);
    }
  }
}

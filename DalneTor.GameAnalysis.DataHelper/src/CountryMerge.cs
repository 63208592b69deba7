/*
 * Merges one country into another. It repoints the country columns of clubs, players, GA persons,
 * officials and venues, then finalizes the country record without a record-specific callback.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class CountryMerge
  {
    public static void Merge(DBDatabase db, int fromId, int toId)
    {
      // A self-merge is rejected before any column is repointed.
      if (fromId == toId)
      {
        throw new ArgumentException(String.Format("Attempt to merge entity with itself = {0}", toId), nameof(toId));
      }

      ClubMerge.MergeCountries(db, fromId, toId);
      PlayerMerge.MergeCountries(db, fromId, toId);
      GAPersonMerge.MergeCountries(db, fromId, toId);
      OfficialMerge.MergeCountries(db, fromId, toId);
      VenueMerge.MergeCountries(db, fromId, toId);

      int[] externalIdFieldIndexesAsInts = Array.ConvertAll(Country.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
      MergeUtilities.FinalizeMerge(db, CountryMetadata.Invariant, null, externalIdFieldIndexesAsInts, null, fromId, toId);
    }
  }
}

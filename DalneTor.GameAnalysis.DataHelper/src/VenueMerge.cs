/*
 * Merges one venue into another. It first hands the match references, and tblStatsHistSpecific
 * when that table exists, to their own venue merge routines, then folds the venue row itself.
 * MergeCountries separately renames country references held in tblVenue.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
  {
  public static class VenueMerge
    {
    public static void Merge( DBDatabase db, int fromId, int toId )
      {
      if ( fromId == toId )
        throw new ArgumentException( string.Format( string.Format( "Attempt to merge entity with itself = {0}", toId ) ), "toId" );
      MatchMerge.MergeVenues( db, fromId, toId );
      if ( db.CheckTableExists( "tblStatsHistSpecific" ) )
        StatsHistSpecificMerge.MergeVenues( db, fromId, toId );
      var externalIdFieldIndexes = Array.ConvertAll( Venue.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex );
      // With no delegate and no parent keys, FinalizeMerge requires the venue table's primary key
      // to be the single id field, and only the external ids are merged into the target row.
      MergeUtilities.FinalizeMerge( db, VenueMetadata.Invariant, null, externalIdFieldIndexes, null, fromId, toId );
      }

    internal static void MergeCountries( DBDatabase db, int fromId, int toId )
      {
      MergeUtilities.MergeNonKeyField( db, "tblVenue", VenueFieldIndex.fldCountry.ToString(), fromId, toId );
      }
    }
  }

/*
 * Merges one official into another by running each table's merge in a fixed order and then
 * finalizing with the official's external id fields. The specific statistics history table is
 * merged only when it exists in this database.
 */
using System;
using DalneTor.Data;
using DalneTor.Utilities;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class OfficialMerge
	{
		public static void Merge(DBDatabase db, int fromId, int toId)
		{
			// An id merged into itself is rejected before any table is touched.
			if (fromId == toId)
			{
				throw new ArgumentException("Attempt to merge entity with itself = " + toId, "toId");
			}

			MatchOfficialMerge.MergeOfficials(db, fromId, toId, new int[0]);
			Official2RepLevelMerge.MergeOfficials(db, fromId, toId);
			if (db.CheckTableExists("tblStatsHistSpecific"))
			{
				StatsHistSpecificMerge.MergeOfficials(db, fromId, toId);
			}
			TrxMerge.MergeOfficials(db, fromId, toId);
			TrxCricketMerge.MergeOfficials(db, fromId, toId);
			MatchMerge.MergeOfficials(db, fromId, toId);
			// FinalizeMerge takes the external id field indexes as ints, so the enum values are
			// cast.
			int[] officialExternalIdFieldIndexs = Array.ConvertAll(Official.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
			MergeUtilities.FinalizeMerge(db, OfficialMetadata.Invariant, null, officialExternalIdFieldIndexs, null, fromId, toId);
		}

		internal static void MergeCountries(DBDatabase db, int fromId, int toId)
		{
			MergeUtilities.MergeNonKeyField(db, "tblOfficial", OfficialFieldIndex.fldCountry.ToString(), fromId, toId);
		}
	}
}

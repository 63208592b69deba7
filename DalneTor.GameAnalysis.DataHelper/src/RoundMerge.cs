/*
 * Merges one round into another within a fixed season, series and pool, and repoints rounds when
 * seasons or series themselves are merged. Merge rejects merging a round into itself. It then
 * moves matches, competition table history and specific stats history to the target round before
 * the finalize step on the round entity, which receives the season, series and pool as parent key
 * values along with the round's external-id field indexes.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class RoundMerge
	{
		public static void Merge(DBDatabase db, int seasonId, int seriesId, int poolId, int fromRoundId, int toRoundId)
		{
			// make sure not to merge self with self
			if (fromRoundId == toRoundId)
				throw new ArgumentException(string.Format("Attempt to merge entity with itself = {0}/{1}/{2}/{3}", seasonId, seriesId, poolId, toRoundId), "toRoundId");

			//	tblMatch
			MatchMerge.MergeRounds(db, seasonId, seriesId, poolId, fromRoundId, toRoundId);
			// tblHistCompetitionTable
			HistCompetitionTableMerge.MergeRounds(db, seasonId, seriesId, poolId, fromRoundId, toRoundId);

			// tblStatsHistSpecific
			StatsHistSpecificMerge.MergeRounds(db, seasonId, seriesId, poolId, fromRoundId, toRoundId);

			// finalize
			int[] externalIdFieldIndexes = Array.ConvertAll<RoundFieldIndex, int>(Round.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
			// No record-specific callback is supplied; the parent key array holds season, series
			// and pool in that order, alongside the from and to round ids.
			MergeUtilities.FinalizeMerge(db, RoundMetadata.Invariant,
				null, // FinalizeMergeSpecific,
				externalIdFieldIndexes,
				new int[] { seasonId, seriesId, poolId },
				fromRoundId, toRoundId);
		}

		internal static void MergeSeasons(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, RoundFieldIndex.fldSeason, fromId, toId);
		}

		internal static void MergeSeries(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, RoundFieldIndex.fldSeries, fromId, toId);
		}

		private static void MergeFieldInInt32PrimaryKey(DBDatabase db, RoundFieldIndex mergeFieldIndex, int fromId, int toId)
		{
			int[] externalIdFieldIndexes = Array.ConvertAll<RoundFieldIndex, int>(Round.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
			MergeUtilities.MergeFieldInInt32PrimaryKey(db, RoundMetadata.Invariant, (int)mergeFieldIndex, externalIdFieldIndexes, fromId, toId);
		}
	}
}

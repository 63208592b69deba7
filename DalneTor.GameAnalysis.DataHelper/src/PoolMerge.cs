/*
 * Repoints pools from one season or series to another: both public methods hand their key field,
 * cast to int, to one shared helper, which also supplies the pool's external-id field indexes to
 * MergeUtilities.MergeFieldInInt32PrimaryKey.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	static class PoolMerge
	{
		public static void MergeSeasons(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, PoolFieldIndex.fldSeason, fromId, toId);
		}

		public static void MergeSeries(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, PoolFieldIndex.fldSeries, fromId, toId);
		}

		private static void MergeFieldInInt32PrimaryKey(DBDatabase db, PoolFieldIndex mergeFieldIndex, int fromId, int toId)
		{
			int[] externalIdFieldIndexes = Array.ConvertAll<PoolFieldIndex, int>(Pool.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
			MergeUtilities.MergeFieldInInt32PrimaryKey(db, PoolMetadata.Invariant, (int)mergeFieldIndex, externalIdFieldIndexes, fromId, toId);
		}
	}
}

/*
 * Folds the series fromId into toId by running each dependent table's merge helper, then
 * FinalizeMerge on the series table with its external-id field ordinals. Unlike the season merge
 * it has no official or player rep-level step. A self-merge throws ArgumentException, and the
 * stats-history step runs only when a factory is given.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    public static class SeriesMerge
    {
		public static void Merge(DBDatabase db, int fromId, int toId, Func<IStatsHistSpecific> statsHistFactory)
		{
			if(fromId == toId)
			{
	            throw new ArgumentException(string.Format("Attempt to merge entity with itself = {0}", toId), "toId");
			}

			if(statsHistFactory != null)
			{
                StatsHistSpecificMerge.MergeSeries(statsHistFactory, db, fromId, toId);
			}

            HistCompetitionTableMerge.MergeSeries(db, fromId, toId);

            MatchMerge.MergeSeries(db, fromId, toId);

            RoundMerge.MergeSeries(db, fromId, toId);

            PoolMerge.MergeSeries(db, fromId, toId);

            SeasonSeriesMerge.MergeSeries(db, fromId, toId);

			var extIdFieldOrdinals = Array.ConvertAll(Series.GetExternalIdsFieldIndexes(), fieldIndex => ((int)fieldIndex));
			MergeUtilities.FinalizeMerge(db, SeriesMetadata.Invariant, null, extIdFieldOrdinals, null, fromId, toId);
		}
    }
}

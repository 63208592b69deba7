/*
 * Folds the season fromId into toId by running each dependent table's merge helper, then
 * finalizing on the season table itself with its external-id field ordinals. Merging an id into
 * itself throws ArgumentException. The stats-history step runs only when a factory is supplied,
 * and FinalizeMerge is called only after every dependent table has been processed.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    public static class SeasonMerge
    {
		public static void Merge(DBDatabase db, int fromId, int toId, Func<IStatsHistSpecific> statsHistFactory)
		{
			if(fromId == toId)
			{
	            throw new ArgumentException(string.Format("Attempt to merge entity with itself = {0}", toId), "toId");
			}

			if(statsHistFactory != null)
			{
                StatsHistSpecificMerge.MergeSeasons(statsHistFactory, db, fromId, toId);
			}

            HistCompetitionTableMerge.MergeSeasons(db, fromId, toId);

            Official2RepLevelMerge.MergeSeasons(db, fromId, toId);

            Player2RepLevel2ClubMerge.MergeSeasons(db, fromId, toId);

            MatchMerge.MergeSeasons(db, fromId, toId);

            RoundMerge.MergeSeasons(db, fromId, toId);

            PoolMerge.MergeSeasons(db, fromId, toId);

            SeasonSeriesMerge.MergeSeasons(db, fromId, toId);

			var extIdFieldOrdinals = Array.ConvertAll(Season.GetExternalIdsFieldIndexes(), fieldIndex => ((int)fieldIndex));
			MergeUtilities.FinalizeMerge(db, SeasonMetadata.Invariant, null, extIdFieldOrdinals, null, fromId, toId);
		}
    }
}

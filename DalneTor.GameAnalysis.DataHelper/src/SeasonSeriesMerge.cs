/*
 * Redirects the season or series field of season-series rows from one id to another. Both entry
 * points pass the chosen field's ordinal, together with the external-id field ordinals converted
 * to ints, to the shared MergeUtilities routine.
 */
using System;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    internal static class SeasonSeriesMerge
    {
		public static void MergeSeasons(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, SeasonSeriesFieldIndex.fldSeason, fromId, toId);
		}

		public static void MergeSeries(DBDatabase db, int fromId, int toId)
		{
			MergeFieldInInt32PrimaryKey(db, SeasonSeriesFieldIndex.fldSeries, fromId, toId);
		}

		private static void MergeFieldInInt32PrimaryKey(DBDatabase db, SeasonSeriesFieldIndex mergeFieldIndex, int fromId, int toId)
		{
			var extIdFieldOrdinals = Array.ConvertAll(SeasonSeries.GetExternalIdsFieldIndexes(), fieldIndex => ((int)fieldIndex));
			MergeUtilities.MergeFieldInInt32PrimaryKey(db, SeasonSeriesMetadata.Invariant, ((int)mergeFieldIndex), extIdFieldOrdinals, fromId, toId);
		}
    }
}

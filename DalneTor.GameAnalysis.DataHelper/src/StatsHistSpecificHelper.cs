/*
 * Deletes the tblStatsHistSpecific rows whose season, series, match, club and player all equal the
 * given ids. The five conditions are joined with AND, so every one must match and no id acts as a
 * wildcard. The Execute result is discarded, so callers cannot tell how many rows were removed.
 */
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class StatsHistSpecificHelper
	{
    	public static void Delete(DBDatabase db, int seasonId, int seriesId, int matchId, int clubId, int playerId)
    	{
			var sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeason, seasonId);
			sqlBuilder.Append("   AND ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeries, seriesId);
			sqlBuilder.Append("   AND ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldMatch, matchId);
			sqlBuilder.Append("   AND ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldClub, clubId);
			sqlBuilder.Append("   AND ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldPlayer, playerId);
			db.Execute(sqlBuilder.ToString());
    	}
	}
}

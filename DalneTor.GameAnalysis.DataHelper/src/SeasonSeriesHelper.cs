/*
 * Deletes tblSeasonSeries rows by season or by series. Both public methods build the same DELETE
 * through one private method, differ only in the field compared, and return the Execute result.
 */
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class SeasonSeriesHelper
	{
    	public static int DeleteBySeason(DBDatabase db, int seasonId)
    	{
			return (DeleteByCondition(db, SeasonSeriesFieldIndex.fldSeason, seasonId));
    	}

    	public static int DeleteBySeries(DBDatabase db, int seriesId)
    	{
			return (DeleteByCondition(db, SeasonSeriesFieldIndex.fldSeries, seriesId));
    	}

    	private static int DeleteByCondition(DBDatabase db, SeasonSeriesFieldIndex fieldIndex, int value)
    	{
			var sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblSeasonSeries");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(fieldIndex, value);
    		return (db.Execute(sqlBuilder.ToString()));
    	}
	}
}

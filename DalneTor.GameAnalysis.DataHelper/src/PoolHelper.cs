/*
 * Checks whether a pool can be deleted by looking for any match that still references its season,
 * series and pool, and reports the blocking reason through an out message.
 */
using System;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class PoolHelper
	{
		public static bool ValidDelete(DBDatabase db, int seasonId, int seriesId, int poolId, string matchLiteralUL, bool allowMatches, out string message)
		{
			SqlBuilder builder = db.CreateSqlBuilder();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldSeason, seasonId);
			builder.AppendAnd();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldSeries, seriesId);
			builder.AppendAnd();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldPool, poolId);
			Match[] matches = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, builder.ToString(), null, 1);
			// When a match is found the message is set either way and allowMatches decides the
			// result; e.g. ids 2/5/1 with literal "Game" give "At least one game uses pool
			// [2/5/1], so it cannot be deleted".
			if (matches.Length > 0)
			{
				message = "At least one " + matchLiteralUL.ToLower() + " uses pool [" + seasonId + "/" + seriesId + "/" + poolId + "], so it cannot be deleted";
				return allowMatches;
			}
			message = string.Empty;
			return true;
		}
	}
}

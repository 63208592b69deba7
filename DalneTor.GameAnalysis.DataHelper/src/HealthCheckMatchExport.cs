/*
 * Runs six health checks on each match in a list. Each match's delivery transactions are loaded
 * once and shared by the three checks that inspect deliveries, and all findings accumulate in the
 * caller's message list.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckMatchExport
	{
		public static void Check(System.Collections.Generic.IList<HealthCheckMessage> messages, DBDatabase db, System.Collections.Generic.IList<Match> matches)
		{
			var sql = db.CreateSqlBuilder();
			foreach (Match match in matches)
			{
				// The builder is reused, so it is cleared first; otherwise one match's filter
				// would be appended to the previous one's.
				sql.Length = 0;
				sql.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, match.MatchId);
				sql.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTrxTypeId, TrxCricketTypeId.Delivery);
				TrxCricket[] trxs = TrxCricketOrm.FindAll(db.Orm, null, sql.ToString(), null, -1);
				HealthCheckAnalyst.Check(messages, match);
				HealthCheckReviewer.Check(messages, match);
				HealthCheckBallType.Check(messages, match);
				HealthCheckBallInOver.Check(messages, match, trxs);
				HealthCheckFairBallInOver.Check(messages, match, trxs);
				HealthCheckPowerPlay.Check(messages, match, trxs);
			}
		}
	}
}

/*
 * Runs the shared duplicate-ball check in fair-ball mode, comparing only deliveries that have no
 * no-ball or wide runs.
 */
using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckFairBallInOver
	{
		public static void Check(IList<HealthCheckMessage> messages, Match match, IList<TrxCricket> trxs)
		{
			HealthCheckBallInOver.CheckInternal(messages, match, trxs, true);
		}
	}
}

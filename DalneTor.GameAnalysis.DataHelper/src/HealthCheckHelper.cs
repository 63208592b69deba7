/*
 * Treats a delivery as fair when it carries neither no-ball nor wide runs.
 */
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckHelper
	{
		public static bool IsFairBall(TrxCricket trx)
		{
			return trx.NoBallRunCount == 0 && trx.WideRunCount == 0;
		}
	}
}

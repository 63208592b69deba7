/*
 * Holds one health-check finding in readonly fields: the match, the transaction involved (null for
 * match-level findings), the text and an AllowIgnore flag.
 */
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public sealed class HealthCheckMessage
	{
		public readonly Match Match;
		public readonly TrxCricket Trx;
		public readonly string Message;
		public readonly bool AllowIgnore;

		public HealthCheckMessage(Match match, TrxCricket trx, string message, bool allowIgnore)
		{
			Match = match;
			Trx = trx;
			Message = message;
			AllowIgnore = allowIgnore;
		}
	}
}

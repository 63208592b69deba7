/*
 * Reports deliveries that share a ball position within the same batting team, innings and over.
 * Deliveries are bucketed under a composite key, and each bucket holding two or more of them
 * yields one message that lists all their Ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckBallInOver
	{
		public static void Check(IList<HealthCheckMessage> messages, Match match, IList<TrxCricket> trxs)
		{
			CheckInternal(messages, match, trxs, false);
		}

		internal static void CheckInternal(IList<HealthCheckMessage> messages, Match match, IList<TrxCricket> trxs, bool checkFairBalls)
		{
			var overBalls = new Dictionary<Tuple<int, int, short, byte>, List<TrxCricket>>();
			foreach (TrxCricket trx in trxs.Where(t => t.TrxTypeId == TrxCricketTypeId.Delivery).OrderBy(t => t.TeamBattingId).ThenBy(t => t.InningId).ThenBy(t => t.Over).ThenBy(t => t.BallInOver))
			{
				// In fair-ball mode, no-balls and wides get null and are skipped; otherwise every
				// delivery is keyed by its raw BallInOver.
				byte? compareValue = checkFairBalls ? HealthCheckHelper.IsFairBall(trx) ? trx.FairBallInOver : null : trx.BallInOver;
				if (compareValue != null)
				{
					var key = Tuple.Create(trx.TeamBattingId, trx.InningId, trx.Over, compareValue.Value);
					List<TrxCricket> inningBalls;
					if (!overBalls.TryGetValue(key, out inningBalls))
					{
						inningBalls = new List<TrxCricket>();
						overBalls.Add(key, inningBalls);
					}
					inningBalls.Add(trx);
				}
			}
			foreach (var pair in overBalls)
			{
				var balls = pair.Value;
				if (balls.Count > 1)
				{
					TrxCricket ball = balls[0];
					string message = checkFairBalls
						? string.Format("Over {0} fair ball {1}", ball.Over - 1, ball.FairBallInOver)
						: string.Format("Ball {0}.{1}", ball.Over - 1, ball.BallInOver);
					messages.Add(new HealthCheckMessage(match, ball, message + " is duplicated: " + string.Join(", ", balls.ConvertAll(t => t.Id)), false));
				}
			}
		}
	}
}

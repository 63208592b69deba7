/*
 * Flags a match whose ball type is zero, negative or the Unknown code, adding a message that the
 * ball type was not entered.
 */
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckBallType
	{
		public static void Check(System.Collections.Generic.IList<HealthCheckMessage> messages, Match match)
		{
			if (match.BallTypeId <= 0 || match.BallTypeId == (int)GACodeKnownId_BallType_Cricket.Unknown)
			{
				messages.Add(new HealthCheckMessage(match, null, "The Ball Type has not been entered", false));
			}
		}
	}
}

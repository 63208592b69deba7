/*
 * Adds a health-check message when a match dated on or after a fixed cutoff has no coder recorded,
 * so older matches are never flagged.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class HealthCheckAnalyst
	{
		public static void Check(System.Collections.Generic.IList<HealthCheckMessage> messages, Match match)
		{
			if (match.GetMatchDate(true) >= _minDateTimeToCheck && match.CoderId == FP.UnknownId)
			{
				messages.Add(new HealthCheckMessage(match, null, "The Analyst has not been entered", false));
			}
		}

		private static readonly DateTime _minDateTimeToCheck = new DateTime(2020, 1, 1);
	}
}

/*
 * Adds a health-check message for a match on or after the cutoff date when its reviewer is the
 * unknown id, or when it is the fixed id that the message calls the default reviewer.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using System;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class HealthCheckReviewer
  {

    private static readonly DateTime _minDateTimeToCheck = new DateTime(2020, 1, 1);

    public static void Check(IList<HealthCheckMessage> messages, Match match)
    {
      // Matches dated before the cutoff never produce a message.
      if (match.GetMatchDate(true) >= _minDateTimeToCheck)
      {
        if (match.ReviewerId == FP.UnknownId)
        {
          messages.Add(new HealthCheckMessage(match, null, "The Reviewer has not been entered", false));
        }
        else if (match.ReviewerId == 4354653)
        {
          messages.Add(new HealthCheckMessage(match, null, "The Reviewer is still the default reviewer", false));
        }
      }
    }
  }
}

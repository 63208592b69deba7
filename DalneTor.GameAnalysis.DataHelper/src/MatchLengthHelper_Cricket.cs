/*
 * Sorts cricket match lengths into one-day, Twenty20 and Test groups, and uses the Twenty20 and
 * Test groups to decide how many referrals each innings allows when the season series sets none.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    using System;
    using DalneTor.Metadata;
    using DalneTor.GameAnalysis.Metadata;

    public static class MatchLengthHelper_Cricket
    {
        #region Properties

        /// <summary>
        /// A length other than the two listed values, such as Twenty20, answers false here.
        /// </summary>
        public static Boolean GetMatchLengthIsOneDay(MatchLengthIdCricket matchLengthId)
        {
            return matchLengthId == MatchLengthIdCricket.OneDay
                || matchLengthId == MatchLengthIdCricket.LimitOvers96;
        }

        public static Boolean GetMatchLengthIsTwenty20(MatchLengthIdCricket matchLengthId)
        {
            return matchLengthId == MatchLengthIdCricket.Twenty20;
        }

        public static Boolean GetMatchLengthIsTest(MatchLengthIdCricket matchLengthId)
        {
            // DayNight is grouped with FiveDay as Test length, so a DayNight match also gets 3
            // referrals below.
            return matchLengthId == MatchLengthIdCricket.DayNight
                || matchLengthId == MatchLengthIdCricket.FiveDay;
        }

        #endregion

        /// <summary>
        /// A positive series setting wins; otherwise Test-length matches get 3 and every other
        /// length 2.
        /// </summary>
        public static Int32 GetReferralsPerInnings(IOrm orm, Match match)
        {
            SeasonSeries seasonSeries = new SeasonSeries();
            // Find is called with mustBeFound set to true.
            SeasonSeriesOrm.Find(seasonSeries, orm, match.SeasonId, match.SeriesId, true);
            // A zero or negative stored value counts as unset; for example, 0 falls through to the
            // length-based defaults.
            if (seasonSeries.ReferralsPerInning_Cricket > 0)
            {
                return seasonSeries.ReferralsPerInning_Cricket;
            }
            // Twenty20 is checked before Test length, and its value of 2 matches the final
            // default.
            if (GetMatchLengthIsTwenty20(match.MatchLengthCricket))
            {
                return 2;
            }
            if (GetMatchLengthIsTest(match.MatchLengthCricket))
            {
                return 3;
            }
            return 2;
        }
    }
}

using DalneTor.GameAnalysis.Metadata;

namespace AMSApp.Helpers
{
    public static class MatchInfo
    {
        /// <summary>
        /// "Team A v Team B", as matches are named everywhere else.
        /// </summary>
        public static string GetMatchName(string clubAName, string clubBName)
        {
            return Match.FormatDescription(clubAName, clubBName);
        }
    }
}

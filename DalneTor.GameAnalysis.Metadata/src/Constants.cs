using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.Core
{
    public static class Constants
    {
        /// <summary>
        /// The closure of an inning whose end is not known.
        /// </summary>
        public const MatchClosureCricket MatchClosureUnknown = MatchClosureCricket.Unknown;
    }
}

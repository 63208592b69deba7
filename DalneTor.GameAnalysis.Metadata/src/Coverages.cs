/*
 * Maps each CoverageIds value to text in two forms: display text with spaces, and an export form
 * without them. For example, FreeToAir gives "Free To Air" from GetDescription and "FreeToAir"
 * from GetExportDescription. Both methods throw for any value outside the three listed.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class Coverages
    {
        public static string GetDescription(CoverageIds value)
        {
            switch (value)
            {
                case CoverageIds.Unknown:
                    return "Unknown";
                case CoverageIds.Cable:
                    return "Cable";
                case CoverageIds.FreeToAir:
                    return "Free To Air";
                // This also catches integers cast to CoverageIds that are not defined members.
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected coverage = " + value.ToString());
            }
        }

        /// <summary>
        /// Kept separate from GetDescription because the export text has no spaces. A new coverage
        /// must be added to both switches.
        /// </summary>
        public static string GetExportDescription(CoverageIds value)
        {
            switch (value)
            {
                case CoverageIds.Unknown:
                    return "Unknown";
                case CoverageIds.Cable:
                    return "Cable";
                case CoverageIds.FreeToAir:
                    return "FreeToAir";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected coverage = " + value.ToString());
            }
        }
    }
}

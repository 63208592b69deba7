/*
 * Maps a start-type enum value to its short display label for day, twilight or night starts.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalneTor.GameAnalysis.Metadata
{
    using GameAnalysis.Core;

    public static class StartTypes
    {
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Method signature required by naming convention")]
        public static string GetDescription(StartTypeIds value)
        {
            switch (value)
            {
                case StartTypeIds.DayStart: return "Day";
                case StartTypeIds.TwilightStart: return "Twilight";
                case StartTypeIds.NightStart: return "Night";
                // Any other value, such as an unmapped member or an integer cast to the enum,
                // throws here instead of returning a label, so callers never get null back.
                default: throw new ArgumentOutOfRangeException(nameof(value), $"Unexpected start type = {value}");
            }
        }
    }
}

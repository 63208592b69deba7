/*
 * Maps a caller name to one fixed spelling: empty or null becomes "None", case variants of the two
 * known names get set casing, and other text passes through.
 */
using System;

namespace DalneTor.GameAnalysis.Cricket.Core.DB
{
    public static class CallerHelper
    {
        public static string GetCanonicalCaller(string callerTextIn)
        {
            string callerText = callerTextIn;
            if (String.IsNullOrEmpty(callerText)) { callerText = "None"; }
            else if (String.Equals(callerText, "Hawkeye", StringComparison.OrdinalIgnoreCase)) { callerText = "Hawkeye"; }
            else if (String.Equals(callerText, "VirtualEye", StringComparison.OrdinalIgnoreCase)) { callerText = "VirtualEye"; }
            return callerText;
        }
    }
}

/*
 * Parses a call-level name into a CallLevel, ignoring case through ToLowerInvariant, so "FullPlus"
 * and "FULLPLUS" both give FullPlus. "lite" and "light" both map to Lite. Any other string returns
 * None rather than throwing, but a null value throws.
 */
using System;

namespace DalneTor.GameAnalysis
{
    public static class CallLevels
    {
        public static CallLevel ParseCallLevel(string value)
        {
            switch (value.ToLowerInvariant())
            {
                case "level128":
                    return CallLevel.Level128;
                case "fullplus":
                    return CallLevel.FullPlus;
                case "full":
                    return CallLevel.Full;
                case "quick":
                    return CallLevel.Quick;
                case "lite":
                case "light":
                    return CallLevel.Lite;
                case "simple":
                    return CallLevel.Simple;
                default:
                    return CallLevel.None;
            }
        }
    }
}

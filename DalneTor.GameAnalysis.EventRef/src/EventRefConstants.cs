/*
 * Collects default values for event-reference settings: licensee id, disable date, fore and back
 * colours, and bold font.
 */
using System;

namespace DalneTor.GameAnalysis.EventRef
{
    public sealed class EventRefConstants
    {
        public const string LicenceeDefault = "-1";
        public static DateTime DateTimeDisabledDefault = DateTime.MaxValue;
        public const int ForeColorArgbDefault = 192;
        public const int BackColorArgbDefault = 16777215;
        public const bool FontBoldDefault = false;
    }
}

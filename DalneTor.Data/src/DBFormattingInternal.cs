/*
 * Converts between booleans and single-character flags. Parsing looks only at the first character,
 * ignoring case, and CToYN writes Y or N.
 */
using System;

namespace DalneTor.Data
{
    internal static class DBFormattingInternal
    {
        public static bool TryParseBoolean(string value, out bool result)
        {
            // An empty string gives a failed parse with result false. For example, "yes" reads as
            // 'Y' and parses to true, "0" parses to false, and "x" fails with result false.
            if (value.Length > 0)
            {
                switch (Char.ToUpperInvariant(value[0]))
                {
                    case '1':
                    case 'T':
                    case 'Y':
                        result = true;
                        return true;
                    case '0':
                    case 'F':
                    case 'N':
                        result = false;
                        return true;
                }
            }
            result = false;
            return false;
        }
        public static char CToYN(bool value)
        {
            return value ? 'Y' : 'N';
        }
    }
}

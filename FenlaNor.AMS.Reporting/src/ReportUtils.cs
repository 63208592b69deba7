using System;
using System.Globalization;

namespace FenlaNor.AMS.Reporting
{
    public static class ReportUtils
    {
        private const char _openChar = '{';
        private const char _closeChar = '}';

        /// <summary>
        /// Strict form: only "1" and "0". Other common spellings such as "true" throw.
        /// </summary>
        public static bool ParseAttributeBoolean(string value)
        {
            switch (value)
            {
                case "1": return true;
                case "0": return false;
            }
            throw new FormatException("Invalid XML boolean = " + value);
        }

        public static string BooleanToAttributeString(bool value)
        {
            return value ? "1" : "0";
        }

        // decompose a value of the form: {SUPER_NAME.NAME[KEY]:FORMAT}OFFSET
        // returns 'false' if:
        //  * the value is not in the {...} form or the OFFSET is malformed
        public static bool SplitSourceOffsetValue(string value, out string key, out string format, out int offset)
        {
            if (string.IsNullOrEmpty(value))
            {
                key = null;
                format = null;
                offset = 0;
                return false;
            }

            // offset must follow the end '}' in the string due to the restrictions on keys
            int offsetPoint = value.LastIndexOf('}');
            if (offsetPoint < 0)
            {
                key = null;
                format = null;
                offset = 0;
                return false;
            }

            // need the {...} form
            if (!ReportUtils.SplitSourceValue(value.Substring(0, offsetPoint + 1), out key, out format))
            {
                offset = 0;
                return false;
            }

            // is there an offset?
            if (offsetPoint == (value.Length - 1))
            {
                offset = 0;
            }
            // need to parse the integer after the '}'
            else if (!int.TryParse(value.Substring(offsetPoint + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out offset))
            {
                key = null;
                format = null;
                offset = 0;
                return false;
            }

            return true;
        }

        // decompose a value of the form: {SUPER_NAME.NAME[KEY]:FORMAT} where the :FORMAT is optional
        public static bool SplitSourceValue(string sourceValue, out string key, out string format)
        {
            key = null;
            format = null;

            if ((!string.IsNullOrEmpty(sourceValue)) &&
                (sourceValue[0] == '{') &&
                (sourceValue[sourceValue.Length - 1] == '}'))
            {
                // Removes the outer braces. The input "{}" gives an empty key, which still counts
                // as a match.
                key = sourceValue.Substring(1, sourceValue.Length - 2);

                // The format colon is looked for only after the last ']', so a colon inside [KEY]
                // stays part of the key. With no ']' (-1) the search starts at 0, and the first
                // colon splits off the format.
                int openBracketPos = key.LastIndexOf(']');

                int pos = key.IndexOf(':', openBracketPos + 1);
                if (pos >= 0)
                {
                    format = key.Substring(pos + 1);
                    key = key.Substring(0, pos);
                }

                return true;
            }

            return false;
        }

        // clone each non-null element of the array using cloneFunc
        public static T[] CloneChildren<T>(T[] from, Func<T, T> cloneFunc)
            where T : class
        {
            if (from == null)
            {
                return null;
            }
            else
            {
                T[] to = new T[from.Length];
                for (int i = 0; i < from.Length; ++i)
                {
                    to[i] = from[i] == null ? null : cloneFunc(from[i]);
                }
                return to;
            }
        }
    }
}

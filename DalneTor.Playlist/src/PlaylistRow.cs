/*
 * Keeps each column value of a playlist row as text in an IPlaylistRowStore and offers typed get
 * and set methods that convert through invariant-culture text, so stored values read back the same
 * under any user culture. The mark-point setters store seconds as doubles and then rebuild the
 * matching display-text columns from those stored values. Compare and FormatValueForDisplay look
 * up each column's value type in PlaylistColumns.Invariant to decide how to order or render it.
 * LoadValuesFrom fills the row from loosely formatted imported text, trying invariant parsing and
 * then current-culture parsing, and writes each result back in the canonical stored form.
 */
using DalneTor.Utilities;
using DalneTor.Video;
using System;
using System.Globalization;
using System.Text;

namespace DalneTor.Playlist
{
    /// <summary>
    /// Holds no values of its own beyond the store, so two rows built over the same store see each
    /// other's writes.
    /// </summary>
    public sealed class PlaylistRow
    {
        private readonly IPlaylistRowStore _store;

        public PlaylistRow(IPlaylistRowStore store)
        {
            this._store = store;
        }

        #region Row value fields

        /// <summary>
        /// Strings are stored unchanged, so whatever text is passed, including null, goes to the
        /// store as is.
        /// </summary>
        public void SetString(PlaylistColumnId column, string value)
        {
            this.SetRawValue(column, StringToRawValue(value));
        }

        public string GetString(PlaylistColumnId column)
        {
            return RawValueToString(this.GetRawValue(column));
        }

        public void SetInt32(PlaylistColumnId columnId, int value)
        {
            this.SetRawValue(columnId, Int32ToRawValue(value));
        }

        /// <summary>
        /// Parses the stored text under the invariant culture; text that is not a whole number,
        /// such as "2.5" written by SetDouble, makes int.Parse throw.
        /// </summary>
        public int GetInt32(PlaylistColumnId column)
        {
            return RawValueToInt32(this.GetRawValue(column));
        }

        public void SetDouble(PlaylistColumnId column, double value)
        {
            this.SetRawValue(column, DoubleToRawValue(value));
        }

        public double GetDouble(PlaylistColumnId column)
        {
            return RawValueToDouble(this.GetRawValue(column));
        }

        public void SetBoolean(PlaylistColumnId column, bool value)
        {
            this.SetRawValue(column, BooleanToRawValue(value));
        }

        /// <summary>
        /// Only "1" and "0" are accepted here; any other stored text, including "True", throws
        /// FormatException.
        /// </summary>
        public bool GetBoolean(PlaylistColumnId column)
        {
            return RawValueToBoolean(this.GetRawValue(column));
        }

        public void SetDateTime(PlaylistColumnId column, DateTime value)
        {
            this.SetRawValue(column, DateTimeToRawValue(value));
        }

        /// <summary>
        /// Reads back with DateTime.Parse under the invariant culture rather than an exact match of
        /// the saved pattern, so dates stored in other invariant-readable layouts also parse.
        /// </summary>
        public DateTime GetDateTime(PlaylistColumnId column)
        {
            return RawValueToDateTime(this.GetRawValue(column));
        }

        #region Raw value conversion methods

        /// <summary>
        /// Turns a boxed value into stored text by its declared type; the unboxing cast must match
        /// exactly, so a boxed long passed for Int32 throws InvalidCastException.
        /// </summary>
        internal static string ValueToRawValue(PlaylistValueType valueType, object value)
        {
            switch (valueType)
            {
                case PlaylistValueType.String:
                    return StringToRawValue((string)value);
                case PlaylistValueType.Int32:
                    return Int32ToRawValue((int)value);
                case PlaylistValueType.Double:
                    return DoubleToRawValue((double)value);
                case PlaylistValueType.Boolean:
                    return BooleanToRawValue((bool)value);
                case PlaylistValueType.DateTime:
                    return DateTimeToRawValue((DateTime)value);
            }

            // Reached only for a value type with no case above.
            string message = string.Format("Unexpected value type = {0}", valueType);
            throw new ArgumentOutOfRangeException("valueType", message);
        }


        internal static string StringToRawValue(string value)
        {
            return value;
        }

        internal static string RawValueToString(string value)
        {
            return value;
        }


        /// <summary>
        /// The invariant culture keeps the text free of culture-specific digits or signs, so it
        /// reads back with RawValueToInt32.
        /// </summary>
        internal static string Int32ToRawValue(int value)
        {
            return value.ToString(_invariantFormat);
        }

        internal static int RawValueToInt32(string value)
        {
            return int.Parse(value, _invariantFormat);
        }


        /// <summary>
        /// Invariant formatting always uses "." as the decimal separator, so 2.5 is stored as "2.5"
        /// even under a culture that writes "2,5".
        /// </summary>
        internal static string DoubleToRawValue(double value)
        {
            return value.ToString(_invariantFormat);
        }

        internal static double RawValueToDouble(string value)
        {
            return double.Parse(value, _invariantFormat);
        }


        internal static string BooleanToRawValue(bool value)
        {
            // Booleans are stored as one-digit text, the same form LoadValuesFrom checks for
            // before trying anything else.
            return value ? "1" : "0";
        }

        internal static bool RawValueToBoolean(string value)
        {
            switch (value)
            {
                case "1": return true;
                case "0": return false;
            }

            throw new System.FormatException("Invalid boolean value = " + value);
        }


        internal static string DateTimeToRawValue(DateTime value)
        {
            // With the 12-hour pattern, a time of 14:05:09 is written as "02:05:09 PM"; fractional
            // seconds are not kept.
            return value.ToString(c_dateTimeFormat, _invariantFormat);
        }

        internal static DateTime RawValueToDateTime(string value)
        {
            return DateTime.Parse(value, _invariantFormat);
        }

        #endregion

        private void SetRawValue(PlaylistColumnId column, string value)
        {
            _store.SetValue(column, value);
        }

        /// <summary>
        /// Returns the stored text without any conversion, which lets CopyValuesFrom move values
        /// without parsing them.
        /// </summary>
        public string GetRawValue(PlaylistColumnId column)
        {
            return _store.GetValue(column);
        }

        /// <summary>
        /// Copies stored text directly, so values whose text would not parse as their column type
        /// still copy, and display columns are copied as stored rather than rebuilt.
        /// </summary>
        public void CopyValuesFrom(PlaylistRow row)
        {
            // Every column id below Count is copied.
            for (int i = 0; i < (int)PlaylistColumnId.Count; i++)
            {
                PlaylistColumnId columnId = (PlaylistColumnId)i;

                this.SetRawValue(columnId, row.GetRawValue(columnId));
            }
        }

        #endregion

        /// <summary>
        /// "hh" is the 12-hour clock, so the "tt" AM/PM designator is needed; without it 2 AM and 2
        /// PM would be written as the same text.
        /// </summary>
        private const string c_dateTimeFormat = "yyyy/MM/dd hh:mm:ss tt";

        /// <summary>
        /// Used for all stored text so that writing and reading do not depend on the current user's
        /// culture.
        /// </summary>
        private static readonly IFormatProvider _invariantFormat = CultureInfo.InvariantCulture;

        #region Row values

        public void SetRowMarkPoints(double markRawSecs,
                                     double leadInSecs, double leadOutSecs,
                                     double markInSecs, double markSecs, double markOutSecs)
        {
            // Only mark-in is clamped: -1.5 becomes 0, while the other points are stored exactly
            // as given.
            markInSecs = Math.Max(0, markInSecs);

            this.SetDouble(PlaylistColumnId.MarkRaw, markRawSecs);

            this.SetDouble(PlaylistColumnId.LeadIn, leadInSecs);
            this.SetDouble(PlaylistColumnId.LeadOut, leadOutSecs);
            this.SetDouble(PlaylistColumnId.MarkIn, markInSecs);
            this.SetDouble(PlaylistColumnId.Mark, markSecs);
            this.SetDouble(PlaylistColumnId.MarkOut, markOutSecs);

            // The display columns are derived from the stored marks, so this must run after the
            // SetDouble calls to pick up the new values.
            this.RefreshRowMarkDisplay();
        }

        /// <summary>
        /// Callers that change MarkIn, Mark or MarkOut directly must call this to bring the display
        /// columns back in step; each value is read back as a double, turned into a TimeSpan of
        /// seconds and formatted.
        /// </summary>
        public void RefreshRowMarkDisplay()
        {
            this.SetString(PlaylistColumnId.DisplayMarkIn,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.MarkIn)), false));
            this.SetString(PlaylistColumnId.DisplayMark,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.Mark)), false));
            this.SetString(PlaylistColumnId.DisplayMarkOut,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.MarkOut)), false));
        }


        /// <summary>
        /// Follows the same pattern as SetRowMarkPoints for the media columns, clamping only the
        /// media mark-in to zero or more.
        /// </summary>
        public void SetRowMarkPointsMedia(double mediaMarkInSecs, double mediaMarkSecs, double mediaMarkOutSecs)
        {
            mediaMarkInSecs = Math.Max(0, mediaMarkInSecs);

            this.SetDouble(PlaylistColumnId.MediaMarkIn, mediaMarkInSecs);
            this.SetDouble(PlaylistColumnId.MediaMark, mediaMarkSecs);
            this.SetDouble(PlaylistColumnId.MediaMarkOut, mediaMarkOutSecs);

            this.RefreshRowMarkDisplayMedia();
        }

        public void RefreshRowMarkDisplayMedia()
        {
            this.SetString(PlaylistColumnId.MediaDisplayMarkIn,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.MediaMarkIn)), false));
            this.SetString(PlaylistColumnId.MediaDisplayMark,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.MediaMark)), false));
            this.SetString(PlaylistColumnId.MediaDisplayMarkOut,
                           DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(this.GetDouble(PlaylistColumnId.MediaMarkOut)), false));
        }

        #endregion

        public static int Compare(PlaylistRow row1, PlaylistRow row2, PlaylistColumnId columnId)
        {
            return Compare(row1, row2, columnId, false);
        }

        // truncateNotesToFirstWord means that notes that begin text are sorted
        // together even when they have different words after .i.e. "x y", and "x z"
        // will sort together, not near each other.
        public static int Compare(PlaylistRow row1, PlaylistRow row2, PlaylistColumnId columnId, bool truncateNotesToFirstWord)
        {
            // The column id is used as an index into PlaylistColumns.Invariant, so that array's
            // order must match the PlaylistColumnId values.
            PlaylistValueType valueType = PlaylistColumns.Invariant[(int)columnId].ValueType;

            switch (valueType)
            {
                case PlaylistValueType.String:
                    // Only the Description column is truncated; the flag has no effect on any
                    // other string column.
                    if (columnId == PlaylistColumnId.Description && truncateNotesToFirstWord)
                    {
                        return string.Compare(TruncateToFirstWord(row1.GetString(columnId)), TruncateToFirstWord(row2.GetString(columnId)));

                    }
                    else
                    {
                        // string.Compare without a comparison type uses the current culture's
                        // rules, and a null value sorts before any string.
                        return string.Compare(row1.GetString(columnId), row2.GetString(columnId));
                    }
                case PlaylistValueType.Int32:
                    int value1 = row1.GetInt32(columnId);
                    return value1.CompareTo(row2.GetInt32(columnId));

                case PlaylistValueType.Double:
                    double value2 = row1.GetDouble(columnId);
                    return value2.CompareTo(row2.GetDouble(columnId));

                case PlaylistValueType.Boolean:
                    // False sorts before true; the result is -1, 0 or 1.
                    return (row1.GetBoolean(columnId) ? 1 : 0) - (row2.GetBoolean(columnId) ? 1 : 0);

                case PlaylistValueType.DateTime:
                    // DateTime.Compare compares ticks only, so the Kind of the two values plays no
                    // part.
                    return DateTime.Compare(row1.GetDateTime(columnId), row2.GetDateTime(columnId));

                default:
                    throw new InvalidOperationException("Unexpected type for columnId '" + columnId.ToString() + "' = "
                                                        + PlaylistColumns.Invariant[(int)columnId].ValueType.ToString());
            }
        }

        /// <summary>
        /// Renders with the column's Format string under the current culture, unlike the invariant
        /// stored text; with format "F2" under a comma-decimal culture, 2.5 shows as "2,50".
        /// </summary>
        public string FormatValueForDisplay(PlaylistColumnId columnId)
        {
            PlaylistColumnInvariant columnInvariant = PlaylistColumns.Invariant[(int)columnId];
            PlaylistValueType valueType = columnInvariant.ValueType;

            switch (valueType)
            {
                case PlaylistValueType.String:
                    return this.GetString(columnId);

                case PlaylistValueType.Int32:
                    int value1 = this.GetInt32(columnId);
                    return value1.ToString(columnInvariant.Format);

                case PlaylistValueType.Double:
                    double value2 = this.GetDouble(columnId);
                    return value2.ToString(columnInvariant.Format);

                case PlaylistValueType.Boolean:
                    bool value3 = this.GetBoolean(columnId);
                    // Shows "True" or "False" rather than the stored "1" or "0".
                    return value3.ToString();

                case PlaylistValueType.DateTime:
                    DateTime value4 = this.GetDateTime(columnId);
                    return value4.ToString(columnInvariant.Format);

                default:
                    throw new InvalidOperationException("Unexpected type for columnId '" + columnId.ToString() + "' = "
                                                        + PlaylistColumns.Invariant[(int)columnId].ValueType.ToString());
            }
        }

        #region Sorting helpers


        /// <summary>
        /// Returns the leading run of letters and digits: "x y" gives "x", "abc-def" gives "abc",
        /// and text that starts with a space or punctuation gives an empty string, so all such
        /// notes compare as equal.
        /// </summary>
        private static string TruncateToFirstWord(string text)
        {
            int i = 0;

            while (i < text.Length)
            {
                if (!char.IsLetterOrDigit(text[i]))
                {
                    break;
                }

                i++;
            }

            if (i == 0)
                return string.Empty;
            else
                return text.Substring(0, i);
        }

        #endregion

        /// <summary>
        /// columnIndexes is indexed by column id and gives the position of that column's text in
        /// rawValues; a negative entry means there is no source and the column is left unchanged.
        /// The array needs at least Count entries.
        /// </summary>
        internal void LoadValuesFrom(string[] rawValues, int[] columnIndexes)
        {
            PlaylistColumnInvariant[] columnsInvariant = PlaylistColumns.Invariant;

            // The current culture is only a fallback for text that the invariant culture cannot
            // read.
            IFormatProvider culture = CultureInfo.CurrentCulture;

            // Every column id below Count is loaded.
            for (int columnIndex = 0; columnIndex < (int)PlaylistColumnId.Count; columnIndex++)
            {
                PlaylistColumnId columnId = (PlaylistColumnId)columnIndex;
                if (columnIndexes[(int)columnId] >= 0)
                {
                    string rawValue = rawValues[columnIndexes[columnIndex]];

                    switch (columnsInvariant[(int)columnId].ValueType)
                    {
                        case PlaylistValueType.String:
                            this.SetString(columnId, rawValue);
                            break;
                        case PlaylistValueType.Int32:

                            int i32Value;
                            // Invariant parsing is tried first and current-culture parsing second;
                            // if both fail the column keeps its previous value and no error is
                            // raised.
                            if (int.TryParse(rawValue, NumberStyles.Integer, _invariantFormat, out i32Value)
                                || int.TryParse(rawValue, NumberStyles.Integer, culture, out i32Value))
                            {
                                this.SetInt32(columnId, i32Value);
                            }
                            break;
                        case PlaylistValueType.Double:

                            double doubleValue;
                            const NumberStyles doubleNumberStyles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent |
                                                                    NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite |
                                                                    NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite;
                            // Thousands separators are refused in the invariant attempt so that
                            // "1,5" fails there instead of being read as 15. A comma-decimal
                            // current culture then reads it as 1.5, while under a culture that
                            // uses "," for thousands, "1,234" still becomes 1234 on the second
                            // attempt.
                            if (double.TryParse(rawValue, doubleNumberStyles & ~NumberStyles.AllowThousands, _invariantFormat, out doubleValue)
                                || double.TryParse(rawValue, doubleNumberStyles, culture, out doubleValue))
                            {
                                this.SetDouble(columnId, doubleValue);
                            }
                            break;
                        case PlaylistValueType.Boolean:

                            // Exact "1" and "0" are taken directly. Any other text is handed to
                            // AlvoTix.CToTF.
                            if (string.Equals(rawValue, "1", StringComparison.OrdinalIgnoreCase))
                            {
                                this.SetBoolean(columnId, true);
                            }
                            else if (string.Equals(rawValue, "0", StringComparison.OrdinalIgnoreCase))
                            {
                                this.SetBoolean(columnId, false);
                            }
                            else
                            {
                                this.SetBoolean(columnId, AlvoTix.CToTF(rawValue));
                            }
                            break;

                        case PlaylistValueType.DateTime:
                            DateTime dateTimeValue;
                            // With DateTimeStyles.None the parsed value has an unspecified Kind.
                            // It is then stored through the same format as other dates, losing any
                            // sub-second part. A date in the saved format is read as written; any
                            // other is read under the current culture first, so a day-first date
                            // keeps its day and month.
                            if (DateTime.TryParseExact(rawValue, c_dateTimeFormat, _invariantFormat, DateTimeStyles.None, out dateTimeValue) ||
                                DateTime.TryParse(rawValue, culture, DateTimeStyles.None, out dateTimeValue) ||
                                DateTime.TryParse(rawValue, _invariantFormat, DateTimeStyles.None, out dateTimeValue))
                            {
                                this.SetDateTime(columnId, dateTimeValue);
                            }
                            break;

                        // A new PlaylistValueType needs a case here, in Compare, in
                        // FormatValueForDisplay and in ValueToRawValue; otherwise each of them
                        // throws for that type.
                        default: throw new InvalidOperationException(string.Format(
                               "Unexpected type for columnId '{0}' = {1}", columnId, columnsInvariant[(int)columnId].ValueType));
                    }
                }
            }
        }
    }
}

/*
 * Static helpers for progress text, yes/no flags, ordinals, ages, display names, case-aware
 * replacement, SoundEx keys, e-mail pattern checks and standard deviation. The three public
 * GetEstimatedTimeRemaining overloads each work out the remaining seconds and pass them to the
 * private double overload. Only that overload builds the "estimated … remaining" text. The ref
 * overload keeps its running state in variables the caller owns, and the other methods share no
 * state.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace DalneTor.Utilities
{
    public static class AlvoTix
    {
        /// <summary>
        /// Elapsed time is measured against DateTime.Now, so startDateTime must be local time; a
        /// UTC start shifts the estimate by the local offset.
        /// </summary>
        [Obsolete("Please use overload taking a TimeSpan instead")]
        public static string GetEstimatedTimeRemaining(DateTime startDateTime, int totalCount, int currentIndex)
        {
            // assumes even timing
            return GetEstimatedTimeRemaining(DateTime.Now.Subtract(startDateTime), totalCount, currentIndex);
        }

        /// <summary>
        /// Gets the estimated time remaining from data provided.
        /// Least sophisticated mechanism, but will give constant steady reading.
        /// </summary>
        public static string GetEstimatedTimeRemaining(TimeSpan elapsed, int totalCount, int currentIndex)
        {
            // Index 0 would divide by zero below, and at totalCount nothing is left, so at least
            // one item always remains past this guard.
            if (totalCount == 0 || currentIndex < 1 || currentIndex >= totalCount)
                return "please wait";

            double elapsedTicks = elapsed.TotalSeconds;

            // Remaining items times average seconds per finished item: 30 s elapsed at index 10 of
            // 40 gives 30 × 3 = 90 s, shown as "estimated 1:30 remaining".
            return GetEstimatedTimeRemaining((totalCount - currentIndex) * (elapsedTicks / currentIndex));
        }

        /// <summary>
        /// The caller keeps both ref values for the whole job and sets previousDateTime to the
        /// start before the first call. It must call once per index step, because the stored
        /// estimate is divided by the items left at the previous index.
        /// </summary>
        public static string GetEstimatedTimeRemaining(ref DateTime previousDateTime, ref double previousRemainingMillisecs, int totalCount, int currentIndex)
        {
            // Returning here leaves both ref values untouched, so the time of a skipped call folds
            // into the next measured interval.
            if (totalCount == 0 || currentIndex < 1 || currentIndex >= totalCount)
                return "please wait";

            DateTime now = DateTime.Now;
            double currRemainingMillisecs = now.Subtract(previousDateTime).TotalMilliseconds;
            // At index 1 the single interval is the average. Later calls divide the stored
            // estimate, which covered totalCount − currentIndex + 1 items, to get back the
            // per-item figure.
            double avgRemainingMillisecs = currentIndex == 1 ? currRemainingMillisecs : previousRemainingMillisecs / (totalCount - currentIndex + 1);
            // Weights the running average 99 to 1 against the latest interval for a steady
            // reading. With 11 items, index 1 taking 2000 ms stores 10 × 2000 = 20000. Index 2
            // taking 3000 ms then gives 9 × (0.99 × 2000 + 0.01 × 3000) = 18090 ms, shown as
            // "0:18".
            double newRemainingMillisecs = (totalCount - currentIndex) * (0.99 * avgRemainingMillisecs + 0.01 * currRemainingMillisecs);

            previousDateTime = now;
            previousRemainingMillisecs = newRemainingMillisecs;

            return GetEstimatedTimeRemaining(newRemainingMillisecs / 1000);
        }

        static string GetEstimatedTimeRemaining(double remainingTotalSecs)
        {
            // Larger values could not survive the int cast below, so they get fixed text.
            if (remainingTotalSecs > int.MaxValue)
                return "will take a long time...";

            // Rounds to whole seconds and splits them: 3725.4 s becomes 3725, that is 62 min 5 s,
            // then 1 h 2 min, giving "estimated 1:02:05 remaining". Without hours the minutes are
            // unpadded, so 65 s gives "1:05".
            int remainingSecs = (int)Math.Round(remainingTotalSecs);
            int remainingMinutes = remainingSecs / 60;
            int remainingS = remainingSecs % 60;
            int remainingHours = remainingMinutes / 60;
            int remainingM = remainingMinutes % 60;

            return "estimated " +
                (remainingHours > 0 ? remainingHours.ToString("0") + ":" + remainingM.ToString("00") : remainingM.ToString("0")) +
                ":" + remainingS.ToString("00") + " remaining";
        }

        /// <summary>Converts: 
        /// "Y" , "T", "1", "Yes", "True" to true
        /// "N", "F", "0", "No", "False" to false.
        /// 
        /// any other values return false
        /// </summary>
        public static bool CToTF( string value )
        {
            // this will also take care of 1 and 0
            string t = value.ToUpperInvariant();

            // Upper-casing makes the test case-insensitive, so "yes" and "y" count. Every unlisted
            // string gives false, and a null value throws.
            return ( t == "Y" || t == "T" || t == "1" || t == "YES" || t == "TRUE" );
        }

        /// <summary>
        /// Converts true to Y, false to N
        /// </summary>
        public static char CToYN( bool value )
        {
            return value ? 'Y' : 'N';
        }

        /// <summary>
        /// Conevrts an integer to an ordinal string
        /// eg 1 becomes 1st, 2 becomes 2nd, 3 becomes 3rd
        /// </summary>
        public static string ConvertToOrdinal(int number)
        {
            string sufix;

            // The last digit picks st, nd or rd, and the %100 checks send the teens to th: 21
            // gives "21st", 111 gives "111th".
            switch (number % 10) // compensate for 11, 12, 13 issue below
            {
                case 1:
                    sufix = number % 100 == 11 ? "th" : "st"; break;
                case 2:
                    sufix = number % 100 == 12 ? "th" : "nd"; break;
                case 3:
                    sufix = number % 100 == 13 ? "th" : "rd"; break;
                default:
                    sufix = "th"; break;
            }

            return number.ToString() + sufix;
        }

        public static void CalculateAge(DateTime dob, DateTime asAt, out int ageYears, out int ageDays)
        {
            ageYears = asAt.Year - dob.Year;
            var bday = dob.AddYears(ageYears);

            // The raw year difference is one too high while this year's anniversary, time of day
            // included, is still after asAt; stepping back measures from the previous anniversary.
            if (bday > asAt)
            {
                --ageYears;
                bday = dob.AddYears(ageYears);
            }

            // Floor drops a part day, so 10.6 days since the anniversary gives 10.
            ageDays = (int)Math.Floor((asAt - bday).TotalDays);
        }

        /// <summary>
        /// Each format picks a leading part a, a trailing part b and a joiner c. Both parts are
        /// trimmed, and c goes in only when both are non-empty, so no separator dangles.
        /// </summary>
        public static string FormatPlayerName(int id, string surname, string givenNames, string initials, PlayerNameFormat format, string delimiter)
        {
            string a, b, c;

            switch (format)
            {
                case PlayerNameFormat.SmithJ: a = surname; b = initials; c = " "; break;
                case PlayerNameFormat.SmithJohn: a = surname; b = givenNames; c = " "; break;
                case PlayerNameFormat.SmithCommaJohn: a = surname; b = givenNames; c = ", "; break;
                case PlayerNameFormat.JSmith: a = initials; b = surname; c = " "; break;
                // Only the first character of the trimmed surname is kept, with its case as given:
                // "John" and " smith" give "John s".
                case PlayerNameFormat.JohnS: a = givenNames; b = string.IsNullOrWhiteSpace(surname) ? null : surname.Trim().Substring(0, 1); c = " "; break;
                case PlayerNameFormat.John: a = givenNames; b = null; c = null; break;
                case PlayerNameFormat.Smith: a = surname; b = null; c = null; break;
                case PlayerNameFormat.JohnSmith: a = givenNames; b = surname; c = " "; break;
                // No id prefix is added for ids of zero or below or for 28; id 7 with "Smith" and
                // "J" gives "[7] Smith, J".
                case PlayerNameFormat.IdSmithCommaJ: a = id <= 0 || id == 28 ? surname : string.Format("[{0}] {1}", id, surname); b = initials; c = ", "; break;
                case PlayerNameFormat.SmithCommaJ: a = surname; b = initials; c = ", "; break;
                case PlayerNameFormat.IdSmithCommaJohn: a = id <= 0 || id == 28 ? surname : string.Format("[{0}] {1}", id, surname); b = givenNames; c = ", "; break;
                // The delimiter argument is read only here, for values outside the listed cases;
                // the descriptive aliases share values with listed members.
                default: a = surname; b = initials; c = delimiter; break;
            }

            string text = a == null ? "" : a.Trim();

            if (b != null)
            {
                string text2 = b.Trim();

                if (text2.Length > 0)
                {
                    if (text.Length > 0)
                        text += c;

                    text += text2;
                }
            }

            return text;
        }

        public static string FormatMatchDescription(int id, string description, MatchDescriptionFormat format)
        {
            switch (format)
            {
                case MatchDescriptionFormat.IdDescription:
                    return string.Format("[{0}] {1}", id, description);
                case MatchDescriptionFormat.Id:
                    return string.Format("{0}", id);
                default:
                    return description;
            }
        }

        /// <summary>Wraps String.Replace() to work with StringComparison.</summary>
        public static string ReplaceUsingComparisonType( string source, string findValue, string replaceWithValue, StringComparison comparisonType )
        {
            int t;

            int findValueLength = findValue.Length;
            int replaceWithValueLength = replaceWithValue == null ? 0 : replaceWithValue.Length;
            int startIndex = 0;

            while (true)
            {
                if ((t = source.IndexOf(findValue, startIndex, comparisonType)) < 0)
                    break;

                source = source.Substring(0, t) + replaceWithValue + source.Substring(t + findValueLength);
                // Scanning resumes after the inserted text, so a replacement that contains
                // findValue is not matched again: "x" to "xx" in "axb" gives "axxb".
                startIndex = t + replaceWithValueLength;

                if (startIndex >= source.Length)
                    break;
            }

            return source;
        }

        /// <summary>
        /// Builds a four-character SoundEx-style key: the first letter upper-cased, then digit
        /// codes of the following consonants, padded with '0'. "Robert" gives "R163" and "Ashcraft"
        /// gives "A261".
        /// </summary>
        public static string SoundEx(string value)
        {
            var soundEx = new StringBuilder();
            char lastChar = '\0';

            for (int index = 0; index < value.Length; ++index)
            {
                char c = value[index];

                // Non-letters are skipped entirely, so "O'Brien" is keyed as "OBrien".
                if (!Char.IsLetter(c))
                    continue;

                c = Char.ToUpper(c);

                bool resetLastChar = true;
                char soundExChar = '\0';

                switch (c)
                {
                    case 'B':
                    case 'F':
                    case 'P':
                    case 'V':
                        soundExChar = '1';
                        break;

                    case 'C':
                    case 'G':
                    case 'J':
                    case 'K':
                    case 'Q':
                    case 'S':
                    case 'X':
                    case 'Z':
                        soundExChar = '2';
                        break;

                    case 'D':
                    case 'T':
                        soundExChar = '3';
                        break;

                    case 'L':
                        soundExChar = '4';
                        break;

                    case 'M':
                    case 'N':
                        soundExChar = '5';
                        break;

                    case 'R':
                        soundExChar = '6';
                        break;

                    // H and W leave lastChar alone, so equal codes around them collapse. In
                    // "Ashcraft" the C repeats the S's 2 and is dropped.
                    case 'H':
                    case 'W':
                        resetLastChar = false;
                        break;

                    // Vowels, Y and letters outside A–Z add nothing but reset lastChar, so a code
                    // repeated after a vowel is written again.
                    default:
                        // found A, E, I, O, U
                        break;
                }

                // The first letter is kept as a letter, yet its code still becomes lastChar, so
                // "Pfister" drops the F and gives "P236".
                if (soundEx.Length == 0)
                {
                    soundEx.Append(c);
                }
                else if (soundExChar != '\0' && soundExChar != lastChar)
                {
                    soundEx.Append(soundExChar);
                    if (soundEx.Length >= 4)
                        break;
                }

                if (resetLastChar)
                    lastChar = soundExChar;
            }

            // Pads to exactly four characters; input with no letters yields "A000".
            switch (soundEx.Length)
            {
                case 0:
                    soundEx.Append("A000");
                    break;
                case 1:
                    soundEx.Append("000");
                    break;
                case 2:
                    soundEx.Append("00");
                    break;
                case 3:
                    soundEx.Append("0");
                    break;
                case 4:
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Unexpected length = {0}", soundEx.Length));
            }

            return soundEx.ToString();
        }

        public static bool IsValidEmailAddress(string value)
        {
            // The local part is runs of word characters and the listed symbols joined by single
            // dots, so leading, trailing or doubled dots fail. The domain is dotted labels ending
            // in two or more letters, or four dot-separated groups of one to three digits. A null
            // value throws.
            return Regex.IsMatch(value, @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*" + "@" + @"((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Computes the stadard deviation of one or more values.
        /// </summary>
        /// <param name="values">The values in question.</param>
        /// <returns>The calculated standard deviation.</returns>
        /// <remarks>The standard deviation is calculated as STDDEV(x) = sqrt(avg((x - avg(x))*(x - avg(x))))</remarks>
        public static double CalculateStdDeviation(double[] values)
        {
            int count = values.Count();

            if (count == 0)
                return 0.0;

            double avg = values.Average();
            // Divides by count, which is the population form. For {2, 4, 4, 4, 5, 5, 7, 9} the
            // mean is 5 and the squared deviations sum to 32, so sqrt(32 / 8) = 2.
            return Math.Sqrt((values.Sum(d => (d - avg) * (d - avg))) / count);
        }

        /// <summary>
        /// Computes the stadard deviation of one or more values.
        /// </summary>
        /// <param name="values">The values in question.</param>
        /// <returns>The calculated standard deviation.</returns>
        /// <remarks>The standard deviation is calculated as STDDEV(x) = sqrt(avg((x - avg(x))*(x - avg(x))))</remarks>
        public static float CalculateStdDeviation(float[] values)
        {
            int count = values.Count();

            if (count == 0)
                return 0f;

            float avg = values.Average();
            return (float)Math.Sqrt((values.Sum(d => (d - avg) * (d - avg))) / count);
        }
    }
}

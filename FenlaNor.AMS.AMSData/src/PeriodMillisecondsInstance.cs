/*
 * Immutable pair of a period number and a millisecond offset, with a "period:milliseconds" text
 * form that Parse reads back.
 */
using System;
using System.Globalization;

namespace FenlaNor.AMS.AMSData
{
    public sealed class PeriodMillisecondsInstance
    {
        public readonly int Period;
        public readonly int Milliseconds;
        public PeriodMillisecondsInstance(int period, int milliseconds)
        {
            this.Period = period; this.Milliseconds = milliseconds;
        }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Period, Milliseconds);
        }
        public static PeriodMillisecondsInstance Parse(string value)
        {
            string[] parts = value.Split(':');
            int per = ParseValue(parts[0]);
            int mil = ParseValue(parts[1]);
            return new PeriodMillisecondsInstance(per, mil);
        }
        /// <summary>
        /// "min" and "max", in any letter case, stand for int.MinValue and int.MaxValue, so "2:max"
        /// parses to period 2 with Milliseconds int.MaxValue. Any other text must be an
        /// invariant-culture integer.
        /// </summary>
        private static int ParseValue(string value)
        {
            if (string.Equals(value, "min", StringComparison.OrdinalIgnoreCase))
                return int.MinValue;
            if (string.Equals(value, "max", StringComparison.OrdinalIgnoreCase))
                return int.MaxValue;
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Collects the combined constraints of one or more event reference items. These are lists of stat
 * type codes, reason ids, continuity bits, tackles, possessions and numbered long values, plus
 * low/high bound pairs for distance, elapsed time, heart rate, speed, acceleration and impact.
 * Items fill the internal fields directly, and callers read them through getter-only properties.
 * Int32.MinValue marks a bound as unset. MergeLo and MergeHi combine bounds by keeping the tighter
 * value, while MergeList simply appends.
 */
namespace DalneTor.GameAnalysis.EventRef
{
    using System;
    using System.Collections.Generic;

    public sealed class EventRefNode
    {
        /// <summary>
        /// This value is the unset marker for every bound, so Int32.MinValue itself cannot be
        /// stored as a real bound.
        /// </summary>
        public const int UndefinedValue = Int32.MinValue;

        /// <summary>
        /// Long values are numbered 2 through 9 inclusive, giving eight lists.
        /// </summary>
        public const int LongNumberMin = 2;
        public const int LongNumberMax = 9;

        internal List<String> StatTypeCodesInternal = new List<string>();
        internal List<Int32> FreeReasonIdsInternal = new List<Int32>();
        internal int DistanceCmsLoInternal = EventRefNode.UndefinedValue;
        internal int DistanceCmsHiInternal = EventRefNode.UndefinedValue;
        internal List<Int32> ContinuityBitsInternal = new List<Int32>();
        internal List<Int32> TacklesInternal = new List<Int32>();
        internal List<Int32> PossessionsInternal = new List<Int32>();
        /// <summary>
        /// Indexed by long number minus LongNumberMin, so number 2 is slot 0 and number 9 is slot
        /// 7.
        /// </summary>
        internal List<Int32>[] LongValuesInternal;
        internal int ElapsedMillisecsLoInternal = EventRefNode.UndefinedValue;
        internal int ElapsedMillisecsHiInternal = EventRefNode.UndefinedValue;
        internal int HeartRateLoInternal = EventRefNode.UndefinedValue;
        internal int HeartRateHiInternal = EventRefNode.UndefinedValue;
        internal int SpeedLoInternal = EventRefNode.UndefinedValue;
        internal int SpeedHiInternal = EventRefNode.UndefinedValue;
        internal int AccelerationLoInternal = EventRefNode.UndefinedValue;
        internal int AccelerationHiInternal = EventRefNode.UndefinedValue;
        internal int ImpactLoInternal = EventRefNode.UndefinedValue;
        internal int ImpactHiInternal = EventRefNode.UndefinedValue;

        public EventRefNode()
        {
            LongValuesInternal = new List<Int32>[
                EventRefNode.LongNumberMax - EventRefNode.LongNumberMin + 1];

            for (Int32 longNumber = EventRefNode.LongNumberMin;
                    longNumber <= EventRefNode.LongNumberMax;
                    ++longNumber)
            {
                // Every slot gets its own empty list, so GetLongValues never returns null for a
                // valid number.
                LongValuesInternal[longNumber - EventRefNode.LongNumberMin] =
                    new List<Int32>();
            }
        }

        public IList<String> StatTypeCodes { get { return StatTypeCodesInternal; } }

        public IList<Int32> FreeReasonIds { get { return FreeReasonIdsInternal; } }

        public int DistanceCmsLo { get { return DistanceCmsLoInternal; } }

        public int DistanceCmsHi { get { return DistanceCmsHiInternal; } }

        public IList<Int32> ContinuityBits { get { return ContinuityBitsInternal; } }

        public IList<Int32> Tackles { get { return TacklesInternal; } }

        public IList<Int32> Possessions { get { return PossessionsInternal; } }

        public int ElapsedMillisecsLo { get { return ElapsedMillisecsLoInternal; } }

        public int ElapsedMillisecsHi { get { return ElapsedMillisecsHiInternal; } }

        public IList<Int32> GetLongValues(Int32 longNumber)
        {
            // Numbers outside 2..9 throw instead of indexing outside the array; a valid number
            // such as 5 maps to slot 3.
            if (longNumber < EventRefNode.LongNumberMin ||
                longNumber > EventRefNode.LongNumberMax)
            {
                throw new ArgumentOutOfRangeException("longNumber",
                    "Invalid long number = " + longNumber);
            }

            return LongValuesInternal[longNumber - EventRefNode.LongNumberMin];
        }

        public int HeartRateLo { get { return HeartRateLoInternal; } }

        public int HeartRateHi { get { return HeartRateHiInternal; } }

        public int SpeedLo { get { return SpeedLoInternal; } }

        public int SpeedHi { get { return SpeedHiInternal; } }

        public int AccelerationLo { get { return AccelerationLoInternal; } }

        public int AccelerationHi { get { return AccelerationHiInternal; } }

        public int ImpactLo { get { return ImpactLoInternal; } }

        public int ImpactHi { get { return ImpactHiInternal; } }

        internal static void MergeList<T>(List<T> valuesInternal, ICollection<T> newValues)
        {
            // Values are appended as they are, so duplicates coming from different items are kept.
            valuesInternal.AddRange(newValues);
        }

        /// <summary>
        /// Combines lower bounds by keeping the larger one, which narrows the range: existing 10
        /// with new 20 becomes 20, while existing 20 with new 10 stays 20. An unset new value
        /// changes nothing, and an unset existing value takes the new one.
        /// </summary>
        internal static void MergeLo(ref int valueLoInternal, int newValueLo)
        {
            if (newValueLo == EventRefNode.UndefinedValue)
            {
                // Nothing to do.
                return;
            }

            if (valueLoInternal == EventRefNode.UndefinedValue)
            {
                valueLoInternal = newValueLo;
                return;
            }

            if (valueLoInternal != newValueLo && valueLoInternal < newValueLo)
            {
                valueLoInternal = newValueLo;
            }
        }

        /// <summary>
        /// Mirror of MergeLo for upper bounds, keeping the smaller value: existing 50 with new 30
        /// becomes 30, while new 80 leaves 50. Unset values are handled the same way.
        /// </summary>
        internal static void MergeHi(ref int valueHiInternal, int newValueHi)
        {
            if (newValueHi == EventRefNode.UndefinedValue)
            {
                // Nothing to do.
                return;
            }

            if (valueHiInternal == EventRefNode.UndefinedValue)
            {
                valueHiInternal = newValueHi;
                return;
            }

            if (valueHiInternal != newValueHi && valueHiInternal > newValueHi)
            {
                valueHiInternal = newValueHi;
            }
        }
    }
}

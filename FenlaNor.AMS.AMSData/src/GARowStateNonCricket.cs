/*
 * Holds the non-cricket row-state used during expression evaluation and converts it to and from a
 * '~'-separated string. The state covers ids, ranges, per-slot long values, clock settings and
 * period/millisecond bounds. Serialize writes 31 parts in a fixed order and Deserialize reads them
 * back by position, so the two must change together; adding, removing or reordering a field in one
 * alone shifts every later field. Single ints and array elements equal to their default are
 * written as empty text and restored to that default on reading. Clone copies most arrays but
 * shares the Stats evaluator, MatchIds, FreeReasons and the two period bounds.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class GARowStateNonCricket : DalneTor.GameAnalysis.Expressions.IExpressionState
    {
        #region constructors
        /// <summary>
        /// Sets each of the eight LongValues slots (long numbers 2 to 9, stored at indexes 0 to 7)
        /// to null, which is also what a new jagged array already holds. A null slot serializes as
        /// '!'. Field initializers run before this body, so LongValues already exists here.
        /// </summary>
        public GARowStateNonCricket()
        {
            for (int lng = 2; lng <= 9; lng++)
                this.LongValues[lng - 2] = null;
        }
        #endregion

        #region ValuesObject constants
        private const int _undefinedIndex = -1;
        /// <summary>
        /// Used as the default only for LongValues elements, so in those arrays -99 is written as
        /// empty text while -1 is written out as "-1".
        /// </summary>
        private const int _undefinedLongValue = -99;

        private const char _paramSep = '~';
        private const char _subParamSep = ',';
        private const char _nullIndicator = '!';

        /// <summary>
        /// Long numbers run from 2 to 9 inclusive, giving 8 slots; the slot index is the number
        /// minus 2, so Long5 lives at index 3.
        /// </summary>
        private const int _longNumberMin = 2;
        private const int _longNumberMax = 9;
        #endregion

        #region ValuesObject public properties
        public IGAExpressionEvaluatorNonCricket Stats;

        /// <summary>
        /// Array fields start as the one-element array {-1} and int fields as -1; all of these
        /// serialize as empty parts.
        /// </summary>
        public int[] MatchIds = new int[] { -1 };
        public int TeamId = -1;
        public int[] PlayerIds = new int[] { -1 };
        public int[] Periods = new int[] { -1 };
        public int[] FiveMins = new int[] { -1 };
        public int[] Zones = new int[] { -1 }; // ball in play
        public int OfficialId = -1;
        public int Result = -1;
        public int UsOppositionIndex = -1;
        public int[] FreeReasons = new int[] { -1 };
        public int[] Tackles = new int[] { -1 };
        public int DistanceCmsLo = -1;
        public int DistanceCmsHi = -1;
        public int ElapsedMillisecsLo = -1;
        public int ElapsedMillisecsHi = -1;
        public int RoundId = -1;

        /// <summary>
        /// Long1 not used but is captured for compatibility for all other sports, unlike Cricket.
        /// However its not currently configured as a searchable item in AMS.
        /// </summary>
        public readonly int[][] LongValues = new int[_longNumberMax - _longNumberMin + 1][]; // Indexed 0..7 to correspond to fieldIndex Longs2..9.
        public int ContinuityMaskValue = -1;
        public int[] PositionIds = new int[] { -1 };       // ball in play
 
        /// <summary>
        /// Temporarily set this attribute to true if next computation needs to use GameClock as opposed to default which is BroadcastClock.
        /// </summary>
        public bool UseGameTimeForFiveMins;

        /// <summary>
        /// These two fields work in tandem to determine a range of seconds
        /// Lower-bound inclusive and high-bound exclusive as follows:
        /// [period1, *)
        /// [period1, sec1*), [period2, sec2*)
        /// [period1, sec-*), [period2, sec2*), [period3, *)
        /// </summary>
        public PeriodMillisecondsInstance PeriodMillisecsLo;
        public PeriodMillisecondsInstance PeriodMillisecsHi;

        /// <summary>
        /// A denormalized Y/N type aggregated clock setting for Possession.
        /// </summary>
        public int PossessionLo = -1;
        public int PossessionHi = -1;
        #endregion

        #region ValuesObject methods mandated by IExpressionState
        DalneTor.GameAnalysis.Expressions.IExpressionState DalneTor.GameAnalysis.Expressions.IExpressionState.Clone()
        {
            return this.Clone();
        }
        /// <summary>
        /// Builds a fresh instance and copies every field. PlayerIds, Periods, FiveMins, Zones,
        /// Tackles, PositionIds and each LongValues slot are duplicated. MatchIds and FreeReasons
        /// are assigned by reference, so clone and source share those two arrays and element
        /// changes through one show in the other.
        /// </summary>
        public GARowStateNonCricket Clone()
        {
            GARowStateNonCricket that = new GARowStateNonCricket();

            that.Stats = this.Stats;

            that.MatchIds = this.MatchIds; // precomputed

            that.TeamId = this.TeamId;
            that.PlayerIds = CloneInt32Array(this.PlayerIds);
            that.Periods = CloneInt32Array(this.Periods);
            that.FiveMins = CloneInt32Array(this.FiveMins);
            that.Zones = CloneInt32Array(this.Zones); // ball in play
            that.OfficialId = this.OfficialId;
            that.Result = this.Result;
            that.UsOppositionIndex = this.UsOppositionIndex;
            that.FreeReasons = this.FreeReasons;
            that.Tackles = CloneInt32Array(this.Tackles);
            that.DistanceCmsLo = this.DistanceCmsLo;
            that.DistanceCmsHi = this.DistanceCmsHi;
            that.ElapsedMillisecsLo = this.ElapsedMillisecsLo;
            that.ElapsedMillisecsHi = this.ElapsedMillisecsHi;
            that.RoundId = this.RoundId;

            // Int32[][] LongValues
            for (int lng = _longNumberMin; lng <= _longNumberMax; lng++)
                that.LongValues[lng - _longNumberMin] = CloneInt32Array(this.LongValues[lng - _longNumberMin]);

            that.ContinuityMaskValue = this.ContinuityMaskValue;
            that.PositionIds = CloneInt32Array(this.PositionIds);       // ball in play

            that.UseGameTimeForFiveMins = this.UseGameTimeForFiveMins;

            that.PossessionLo = this.PossessionLo;
            that.PossessionHi = this.PossessionHi;

            // PeriodMillisecondsInstance has only readonly fields, so both states can hold the
            // same objects without either one altering the other's bounds.
            that.PeriodMillisecsLo = this.PeriodMillisecsLo;
            that.PeriodMillisecsHi = this.PeriodMillisecsHi;

            return that;
        }
        private static int[] CloneInt32Array(int[] value)
        {
            if (value == null) return null;
            int[] that = new int[value.Length];
            Array.Copy(value, that, value.Length);
            return that;
        }
        #endregion

        #region custom serialization/deserialization

        /// <summary>
        /// Order is the order in the master schema, but note that the
        /// first two fields in the master schema are not serialized/deserialized.
        /// </summary>
        public string Serialize()
        {
            // Parts 1 to 16 are the id, range and scalar fields and parts 17 to 24 the long slots
            // for numbers 2 to 9. They are followed by the continuity mask, positions, the
            // game-clock flag, the two possession values and the two period bounds, 31 parts in
            // all. Only the final part has no trailing '~', so Split yields exactly 31 parts. For
            // example, a default state with TeamId 12 begins "~12~~".
            StringBuilder buffer = new StringBuilder(100);

            SerializeIntArrayParam(buffer, this.MatchIds, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.TeamId, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.PlayerIds, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.Periods, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.FiveMins, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.Zones, _undefinedIndex);  // ball in play
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.OfficialId, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.Result, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.UsOppositionIndex, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.FreeReasons, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.Tackles, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.DistanceCmsLo, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.DistanceCmsHi, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.ElapsedMillisecsLo, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.ElapsedMillisecsHi, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.RoundId, _undefinedIndex);
            buffer.Append(_paramSep);

            // Int32[][] LongValues
            for (int lng = _longNumberMin; lng <= _longNumberMax; lng++)
            {
                // Each slot is written even when null, as '!', which keeps all eight positions in
                // place.
                SerializeIntArrayParam(buffer, this.LongValues[lng - _longNumberMin], _undefinedLongValue);
                buffer.Append(_paramSep);
            }

            SerializeIntParam(buffer, this.ContinuityMaskValue, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.PositionIds, _undefinedIndex); // ball in play
            buffer.Append(_paramSep);

            // False writes nothing and true writes "True", the invariant text of the boolean.
            SerializeBooleanParam(buffer, this.UseGameTimeForFiveMins, false);
            buffer.Append(_paramSep);

            SerializeIntParam(buffer, this.PossessionLo, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntParam(buffer, this.PossessionHi, _undefinedIndex);
            buffer.Append(_paramSep);

            // A null bound writes '!', otherwise "period,milliseconds"; this uses ',' rather than
            // the ':' form of PeriodMillisecondsInstance.ToString.
            SerializePeriodMillisecsParam(buffer, this.PeriodMillisecsLo);
            buffer.Append(_paramSep);
            SerializePeriodMillisecsParam(buffer, this.PeriodMillisecsHi);

            return buffer.ToString();
        }
        /// <summary>
        /// Reads parts by position in exactly the order Serialize writes them and overwrites every
        /// field except Stats. A string with fewer than 31 parts throws IndexOutOfRangeException
        /// part-way, leaving the earlier fields already replaced; extra parts are ignored. It
        /// returns true whenever it does not throw.
        /// </summary>
        public bool Deserialize(string value)
        {
            string[] values = value.Split(_paramSep);

            int index = 0;
            this.MatchIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.TeamId = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.PlayerIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.Periods = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.FiveMins = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.Zones = DeserializeIntArrayParam(values[index], _undefinedIndex);  // ball in play
            index++;
            this.OfficialId = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.Result = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.UsOppositionIndex = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.FreeReasons = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.Tackles = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;
            this.DistanceCmsLo = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.DistanceCmsHi = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.ElapsedMillisecsLo = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.ElapsedMillisecsHi = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.RoundId = DeserializeIntParam(values[index], _undefinedIndex);
            index++;

            // Int32[][] LongValues
            for (int lng = _longNumberMin; lng <= _longNumberMax; lng++)
            {
                // Passing -99 restores empty long-value elements to -99, not to -1.
                this.LongValues[lng - _longNumberMin] = DeserializeIntArrayParam(values[index], _undefinedLongValue);
                index++;
            }

            this.ContinuityMaskValue = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.PositionIds = DeserializeIntArrayParam(values[index], _undefinedIndex);  // ball in play
            index++;

            this.UseGameTimeForFiveMins = DeserializeBooleanParam(values[index], false);
            index++;

            this.PossessionLo = DeserializeIntParam(values[index], _undefinedIndex);
            index++;
            this.PossessionHi = DeserializeIntParam(values[index], _undefinedIndex);
            index++;

            this.PeriodMillisecsLo = DeserializePeriodMillisecsParam(values[index]);
            index++;
            this.PeriodMillisecsHi = DeserializePeriodMillisecsParam(values[index]);
            index++;


            return true;
        }

        private static void SerializeBooleanParam(StringBuilder buffer, bool value, bool defaultValue)
        {
            if (value != defaultValue)
            {
                buffer.Append(string.Format(CultureInfo.InvariantCulture, "{0}", value));
            }
        }
        /// <summary>
        /// Boolean.Parse accepts "True" or "False" in any letter case and throws FormatException on
        /// other non-empty text.
        /// </summary>
        private static bool DeserializeBooleanParam(string value, bool defaultValue)
        {
            if (value.Length > 0)
            {
                return Boolean.Parse(value);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// For example, TeamId -1 gives an empty part and 12 gives "12".
        /// </summary>
        private static void SerializeIntParam(StringBuilder buffer, int value, int defaultValue)
        {
            if (value != defaultValue)
            {
                buffer.Append(value.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Empty text returns the default; other text must parse as an invariant-culture integer or
        /// Int32.Parse throws.
        /// </summary>
        private static int DeserializeIntParam(string value, int defaultValue)
        {
            if (value.Length > 0)
            {
                return Int32.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Null writes '!'. Elements are joined by ',' with defaults left empty, so {4, -1, 9}
        /// becomes "4,,9". An empty array writes nothing and so reads back as {default}.
        /// </summary>
        private static void SerializeIntArrayParam(StringBuilder buffer, int[] values, int defaultValue)
        {
            if (values == null)
            {
                buffer.Append(_nullIndicator);
                return;
            }

            string sep = "";
            for (int i = 0; i < values.Length; i++)
            {
                buffer.Append(sep);
                SerializeIntParam(buffer, values[i], defaultValue);
                sep = _subParamSep.ToString();
            }
        }
        /// <summary>
        /// Split always returns at least one part, so "" yields a one-element array holding the
        /// default, and only the exact text "!" yields null.
        /// </summary>
        private static int[] DeserializeIntArrayParam(string value, int defaultValue)
        {
            if (value == _nullIndicator.ToString())
                return null;

            string[] values = value.Split(_subParamSep);
            int[] returnValue = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                returnValue[i] = DeserializeIntParam(values[i], defaultValue);
            }
            return returnValue;
        }

        private static void SerializePeriodMillisecsParam(StringBuilder buffer, PeriodMillisecondsInstance value)
        {
            if (value == null)
            {
                buffer.Append(_nullIndicator);
                return;
            }

            buffer.Append(value.Period).Append(_subParamSep).Append(value.Milliseconds);
        }
        /// <summary>
        /// Expects exactly "!" or two comma-separated integers; a part without a comma throws
        /// IndexOutOfRangeException on values[1]. Unlike PeriodMillisecondsInstance.Parse, "min"
        /// and "max" are not accepted here.
        /// </summary>
        private static PeriodMillisecondsInstance DeserializePeriodMillisecsParam(string value)
        {
            if (value == _nullIndicator.ToString())
                return null;

            string[] values = value.Split(_subParamSep);
            int period = Int32.Parse(values[0], CultureInfo.InvariantCulture);
            int milliseconds = Int32.Parse(values[1], CultureInfo.InvariantCulture);
            return new PeriodMillisecondsInstance(period, milliseconds);
        }
        #endregion
    }

}

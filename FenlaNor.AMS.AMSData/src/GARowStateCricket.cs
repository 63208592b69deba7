/*
 * Holds the cricket row-state used in expression evaluation: a shared evaluator reference plus
 * eight integer id arrays. It converts the arrays to and from a compact string. Serialize writes
 * the arrays in a fixed order, separated by '~', and Deserialize must read them back in exactly
 * that order, which differs from the field declaration order. Clone copies every array but shares
 * the Stats evaluator. Stats is never serialized, so a deserialized instance keeps whatever Stats
 * it already had.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class GARowStateCricket : DalneTor.GameAnalysis.Expressions.IExpressionState
    {
        /// <summary>
        /// Array elements equal to this value are written as empty text and restored when a part is
        /// empty; for example {5, -1, 7} serializes as "5,,7".
        /// </summary>
        private const int _undefinedIndex = -1;
        private const char _paramSep = '~';
        private const char _subParamSep = ',';
        /// <summary>
        /// Written in place of a null array, so null fields read back as null rather than as an
        /// array.
        /// </summary>
        private const char _nullIndicator = '!';

        public IGAExpressionEvaluatorCricket Stats;
        public int[] MatchIds;
        public int[] TeamBattingIds;
        public int[] DayIds;
        public int[] SessionIds;

        public int[] InningIds;
        public int[] MatchInningIds;
        public int[] OverIds;
        public int[] BallIds;		

        DalneTor.GameAnalysis.Expressions.IExpressionState DalneTor.GameAnalysis.Expressions.IExpressionState.Clone()
        {
            return this.Clone();
        }
        /// <summary>
        /// Each array is duplicated, so changing an element of the copy does not reach this
        /// instance, while Stats stays the same reference.
        /// </summary>
        public GARowStateCricket Clone()
        {
            GARowStateCricket that = new GARowStateCricket();

            that.Stats = this.Stats;
            that.MatchIds = CloneInt32Array(this.MatchIds);
            that.TeamBattingIds = CloneInt32Array(this.TeamBattingIds);
            that.DayIds = CloneInt32Array(this.DayIds);
            that.SessionIds = CloneInt32Array(this.SessionIds);
            that.InningIds = CloneInt32Array(this.InningIds);
            that.MatchInningIds = CloneInt32Array(this.MatchInningIds);
            that.OverIds = CloneInt32Array(this.OverIds);
            that.BallIds = CloneInt32Array(this.BallIds);

            return that;
        }
        private static int[] CloneInt32Array(int[] value)
        {
            if (value == null) return null;
            int[] that = new int[value.Length];
            Array.Copy(value, that, value.Length);
            return that;
        }

        /// <summary>
        /// Every parameter, the last included, is followed by '~'. The result therefore always has
        /// eight separators and splits into nine parts, the ninth being empty.
        /// </summary>
        public string Serialize()
        {
            StringBuilder buffer = new StringBuilder();

            SerializeIntArrayParam(buffer, this.MatchIds, _undefinedIndex);
            buffer.Append(_paramSep);
            SerializeIntArrayParam(buffer, this.TeamBattingIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.DayIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.InningIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.OverIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.BallIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.SessionIds, _undefinedIndex);
            buffer.Append(_paramSep);

            SerializeIntArrayParam(buffer, this.MatchInningIds, _undefinedIndex);
            buffer.Append(_paramSep);

            return buffer.ToString();
        }
        /// <summary>
        /// Reads the eight parts in the order Serialize wrote them and ignores the trailing empty
        /// part. A string with fewer than eight parts throws IndexOutOfRangeException, and a
        /// non-numeric element throws from Int32.Parse; either way, earlier fields are already
        /// overwritten. Whenever it returns, it returns true.
        /// </summary>
        public bool Deserialize(string value)
        {
            string[] values = value.Split(_paramSep);

            int index = 0;
            this.MatchIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.TeamBattingIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.DayIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.InningIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.OverIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.BallIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;


            this.SessionIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;

            this.MatchInningIds = DeserializeIntArrayParam(values[index], _undefinedIndex);
            index++;


            return true;
        }

        #region serialization/deserialization helpers
        /// <summary>
        /// A value equal to the default writes nothing, which keeps unset entries as empty text.
        /// </summary>
        private static void SerializeIntParam(StringBuilder buffer, int value, int defaultValue)
        {
            if (value != defaultValue)
            {
                buffer.Append(value.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Empty text maps back to the default; any other text must be an invariant-culture
        /// integer.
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
        /// Elements are joined by ','. An empty array writes nothing, the same output as {-1}, so
        /// it reads back as a one-element array holding the default.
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
        /// Split always yields at least one part, so the result is never an empty array: "" becomes
        /// {-1} and "3," becomes {3, -1}.
        /// </summary>
        private static int[] DeserializeIntArrayParam(string value, int defaultValue)
        {
            if (value == _nullIndicator.ToString())
            {
                return null;
            }

            string[] values = value.Split(_subParamSep);
            int[] returnValue = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                returnValue[i] = DeserializeIntParam(values[i], defaultValue);
            }
            return returnValue;
        }
        #endregion
    }
}

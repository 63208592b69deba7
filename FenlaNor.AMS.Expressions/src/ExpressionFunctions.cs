/*
 * Implements the spreadsheet-style built-in functions of the expression engine and the
 * case-insensitive name table that exposes them. GetFunction builds the table on first use and
 * returns the ExpressionFunction registered under a name. Each entry wraps a static method that
 * reads its arguments by position from an IExpressionValueSource and returns an ExpressionValue,
 * usually ExpressionValue.Null when an argument cannot be used. Most numeric functions also have a
 * double?[] overload that wraps the array in a value source, calls the ExpressionValue overload
 * and converts the result back. Private helpers at the end turn arguments into doubles or
 * booleans, and gather, sort and trim numeric lists for the order statistics.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace FenlaNor.AMS.Expressions
{
    public static class ExpressionFunctions
    {
        /// <summary>
        /// Name-to-function table, built once on the first GetFunction call and reused for every
        /// later lookup.
        /// </summary>
        private static Dictionary<string, ExpressionFunction> _functions;

        /// <summary>
        /// Looks a function up by name, ignoring case because of the comparer chosen in
        /// LoadFunctions. An unknown name leaves result at its default value, and that default is
        /// what the caller receives.
        /// </summary>
        internal static IExpressionFunction GetFunction(string name)
        {
            // Lazy initialisation means LoadFunctions runs only when a function is first
            // requested, not when the class is first touched.
            if(_functions == null)
            {
                _functions = LoadFunctions();
            }

            // The bool returned by TryGetValue is ignored; a miss is signalled only by the default
            // value left in result.
            _functions.TryGetValue(name, out ExpressionFunction result);
            return result;
        }

        /// <summary>
        /// Builds the registry. The two integers given with each delegate match the argument counts
        /// the method reads: Log, registered (1, 2), reads one or two arguments; Power, registered
        /// (2, 2), reads exactly two. -1 appears where the method loops over all of its arguments.
        /// </summary>
        private static Dictionary<string, ExpressionFunction> LoadFunctions()
        {
            // Functions that have several names are created once and the same instance is
            // registered under each alias, so Mean, Avg and Average behave identically.
            var mean = new ExpressionFunction(1, -1, Mean);
            var power = new ExpressionFunction(2, 2, Power);
            var len = new ExpressionFunction(1, 1, Len);
            var concatenate = new ExpressionFunction(1, -1, Concatenate);
            var rept = new ExpressionFunction(2, 2, Rept);
            // OrdinalIgnoreCase makes "sum", "SUM" and "Sum" resolve to the same entry without any
            // culture-specific case rules.
            var functions = new Dictionary<string, ExpressionFunction>(
                StringComparer.OrdinalIgnoreCase) {
                { "Min",            new ExpressionFunction(1, -1, Min) },
                { "Max",            new ExpressionFunction(1, -1, Max) },
                { "Sum",            new ExpressionFunction(-1, -1, Sum) },
                { "Count",          new ExpressionFunction(-1, -1, Count) },
                { "Mean",           mean },
                { "Avg",            mean },
                { "Average",        mean },
                { "Median",         new ExpressionFunction(1, -1, Median) },
                { "Mode",           new ExpressionFunction(1, -1, Mode) },
                { "StDev",          new ExpressionFunction(2, -1, StDev) },
                { "Power",          power },
                { "Pow",            power },
                { "Exp",            new ExpressionFunction(1, 1, Exp) },
                { "Log",            new ExpressionFunction(1, 2, Log) },
                { "Log10",          new ExpressionFunction(1, 1, Log10) },
                { "Ln",             new ExpressionFunction(1, 1, Ln) },
                { "Sign",           new ExpressionFunction(1, 1, Sign) },
                { "Abs",            new ExpressionFunction(1, 1, Abs) },
                { "Round",          new ExpressionFunction(1, 1, Round) },
                { "Ceiling",        new ExpressionFunction(1, 2, Ceiling) },
                { "Floor",          new ExpressionFunction(1, 2, Floor) },
                { "If",             new ExpressionFunction(3, 3, If) },
                { "IfError",        new ExpressionFunction(2, 2, IfError) },
                { "IsNullOrError",  new ExpressionFunction(1, 1, IsNullOrError) },
                { "And",            new ExpressionFunction(1, -1, And) },
                { "Or",             new ExpressionFunction(1, -1, Or) },
                { "Not",            new ExpressionFunction(1, 1, Not) },
                { "Rank",           new ExpressionFunction(2, -1, Rank) },
                { "Small",          new ExpressionFunction(2, -1, Small) },
                { "Match",          new ExpressionFunction(2, -1, Match) },
                { "Large",          new ExpressionFunction(2, -1, Large) },
                { "Percentile",     new ExpressionFunction(2, -1, Percentile) },
                { "Quartile",       new ExpressionFunction(2, -1, Quartile) },
                { "Len",            len },
                { "Length",         len },
                { "Concatenate",    concatenate },
                { "Concat",         concatenate },
                { "Cat",            concatenate },
                { "Left",           new ExpressionFunction(1, 2, Left) },
                { "Right",          new ExpressionFunction(1, 2, Right) },
                { "Mid",            new ExpressionFunction(2, 3, Mid) },
                { "Lower",          new ExpressionFunction(1, 1, Lower) },
                { "Upper",          new ExpressionFunction(1, 1, Upper) },
                { "Trim",           new ExpressionFunction(1, 1, Trim) },
                { "Clean",          new ExpressionFunction(1, 1, Clean) },
                { "Rept",           rept },
                { "Repeat",         rept },
                { "Find",           new ExpressionFunction(2, 3, Find) },
                { "Search",         new ExpressionFunction(2, 3, Search) },
                { "Replace",        new ExpressionFunction(4, 4, Replace) },
                { "Substitute",     new ExpressionFunction(3, 4, Substitute) },
                { "Unichar",        new ExpressionFunction(1, 1, Unichar) },
                { "Unicode",        new ExpressionFunction(1, 1, Unicode) },
                { "Join",           new ExpressionFunction(1, -1, Join) },
                { "TextJoin",       new ExpressionFunction(2, -1, TextJoin) },
                { "Choose",         new ExpressionFunction(2, -1, Choose) },
                { "Indirect",       new ExpressionFunction(1, 1, Indirect) },
                { "BahtText",       new ExpressionFunction(1, 1, BahtText) },
                { "Date",           new ExpressionFunction(3, 3, Date) },
                { "Time",           new ExpressionFunction(3, 3, Time) },
                { "Now",            new ExpressionFunction(0, 0, Now) },
                { "UtcNow",         new ExpressionFunction(0, 0, UtcNow) },
                { "Today",          new ExpressionFunction(0, 0, Today) },
                { "Year",           new ExpressionFunction(1, 1, Year) },
                { "Month",          new ExpressionFunction(1, 1, Month) },
                { "Day",            new ExpressionFunction(1, 1, Day) },
                { "Hour",           new ExpressionFunction(1, 1, Hour) },
                { "Minute",         new ExpressionFunction(1, 1, Minute) },
                { "Second",         new ExpressionFunction(1, 1, Second) },
                { "Weekday",        new ExpressionFunction(1, 2, Weekday) },
                { "MonthName",      new ExpressionFunction(1, 2, MonthName) },
                { "WeekNum",        new ExpressionFunction(1, 2, WeekNum) },
                { "EDate",          new ExpressionFunction(2, 2, EDate) },
                { "TDist",          new ExpressionFunction(3, 3, TDist) },
                { "TInv",           new ExpressionFunction(2, 2, TInv) },
                { "Text",           new ExpressionFunction(1, 2, Text) },
                { "BitAnd",         new ExpressionFunction(2, 2, BitAnd) },
                { "BitOr",          new ExpressionFunction(2, 2, BitOr) },
                { "BitXor",         new ExpressionFunction(2, 2, BitXor) },
                { "BitLShift",      new ExpressionFunction(2, 2, BitLShift) },
                { "BitRShift",      new ExpressionFunction(2, 2, BitRShift) },
                { "Rand",           new ExpressionFunction(0, 0, Rand) },
                { "RandBetween",    new ExpressionFunction(2, 2, RandBetween) },
                { "HtmlEncode",     new ExpressionFunction(1, 1, HtmlEncode) },
            };
            return functions;
        }

        /// <summary>
        /// Each double?[] overload follows the same pattern: LoadValuesFromNullableDoubles turns
        /// nulls into ExpressionValue.Null, the ExpressionValue overload does the work, and
        /// AsNullableDouble converts the answer back.
        /// </summary>
        public static double? Min(double?[] values)
        {
            return Min(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns the smallest numeric argument, skipping any argument whose AsNullableDouble has
        /// no value. With no numeric arguments at all the result is zero, not null.
        /// </summary>
        public static ExpressionValue Min(IExpressionValueSource values)
        {
            int minIndex = -1;
            double minValue = double.MaxValue;

            for(int index = 0; index < values.Count; index++)
            {
                var value = values.GetValue(index).AsNullableDouble();
                if(value.HasValue)
                {
                    // minIndex < 0 marks "nothing seen yet", so the first number is always taken,
                    // even if it equals the double.MaxValue seed.
                    if(minIndex < 0 ||
                        minValue > value.Value)
                    {
                        minIndex = index;
                        minValue = value.Value;
                    }
                }
            }

            if(minIndex >= 0)
            {
                // Returns the original argument at the winning index rather than a new double, so
                // a DateTime minimum keeps its DateTime type. Example: (3, null, 1) picks index 2
                // and returns that value.
                return values.GetValue(minIndex);
            }
            // An empty or all-non-numeric argument list yields zero.
            return ExpressionValue.Zero;
        }

        public static double? Max(double?[] values)
        {
            return Max(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Mirror image of Min: keeps the first index holding the largest numeric value and returns
        /// the original argument there, or zero when no argument is numeric.
        /// </summary>
        public static ExpressionValue Max(IExpressionValueSource values)
        {
            int minIndex = -1;
            double minValue = double.MinValue;

            for(int index = 0; index < values.Count; index++)
            {
                var value = values.GetValue(index).AsNullableDouble();
                if(value.HasValue)
                {
                    if(minIndex < 0 ||
                        minValue < value.Value)
                    {
                        minIndex = index;
                        minValue = value.Value;
                    }
                }
            }

            if(minIndex >= 0)
            {
                return values.GetValue(minIndex);
            }
            return ExpressionValue.Zero;
        }

        public static double? Sum(double?[] values)
        {
            return Sum(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Adds every argument that converts to a number and ignores the rest, so (1, null, 2.5)
        /// gives 3.5 and an empty list gives 0.
        /// </summary>
        public static ExpressionValue Sum(IExpressionValueSource values)
        {
            double result = 0;
            for(int index = 0; index < values.Count; index++)
            {
                var value = values.GetValue(index).AsNullableDouble();
                if(value.HasValue)
                {
                    result += value.Value;
                }
            }
            return ExpressionValue.Create(result);
        }

        public static int Count(double?[] values)
        {
            // The count is built as a double inside an ExpressionValue, so it is converted back
            // and cast to int; GetValueOrDefault turns a missing value into 0.
            return (int)Count(LoadValuesFromNullableDoubles(values)).AsNullableDouble().GetValueOrDefault();
        }

        /// <summary>
        /// Counts arguments that convert to a number; nulls and other values that give no double
        /// are not counted.
        /// </summary>
        public static ExpressionValue Count(IExpressionValueSource values)
        {
            int count = 0;
            for(int index = 0; index < values.Count; index++)
            {
                var value = values.GetValue(index).AsNullableDouble();
                if(value.HasValue)
                {
                    count++;
                }
            }
            return ExpressionValue.Create(count);
        }

        public static int CountNonZero(double?[] values)
        {
            return (int)CountNonZero(LoadValuesFromNullableDoubles(values)).AsNullableDouble().GetValueOrDefault();
        }

        /// <summary>
        /// Like Count but also excludes numbers equal to zero, so (0, 2, null, -1) gives 2.
        /// </summary>
        public static ExpressionValue CountNonZero(IExpressionValueSource values)
        {
            int count = 0;
            for(int index = 0; index < values.Count; index++)
            {
                var value = values.GetValue(index).AsNullableDouble();
                if(value.HasValue &&
                    value.Value != 0)
                {
                    count++;
                }
            }
            return ExpressionValue.Create(count);
        }

        public static double? Mean(double?[] values)
        {
            return Mean(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Arithmetic mean of the numeric arguments. Count and Sum each walk the full list and both
        /// skip the same non-numeric values, so nulls affect neither the total nor the divisor.
        /// </summary>
        public static ExpressionValue Mean(IExpressionValueSource values)
        {
            // With no numeric arguments the count is 0 and the method returns Null instead of
            // dividing by zero.
            var count = (int)Count(values).AsNullableDouble().GetValueOrDefault();
            if(count > 0)
            {
                return ExpressionValue.Create(Sum(values).AsNullableDouble().GetValueOrDefault() / count);
            }
            return ExpressionValue.Null;
        }

        public static double? Median(double?[] values)
        {
            return Median(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Middle value of the sorted numeric arguments; non-numeric arguments are dropped before
        /// sorting by GetNonNullDoubles.
        /// </summary>
        public static ExpressionValue Median(IExpressionValueSource values)
        {
            double[] sortedValues = GetNonNullDoubles(
                values, 0, values.Count, true);

            if(sortedValues.Length != 0)
            {
                // For an even count the two middle elements are averaged: sorted (1, 3, 4, 8) has
                // halfway 2, so the result is (4 + 3) / 2 = 3.5. For an odd count the single
                // middle element is used.
                int halfway = sortedValues.Length / 2;
                double result;
                if(sortedValues.Length % 2 == 0)
                {
                    result = (sortedValues[halfway] + sortedValues[halfway - 1]) / 2;
                }
                else
                {
                    result = sortedValues[halfway];
                }

                return ExpressionValue.Create(result);
            }
            return ExpressionValue.Null;
        }

        public static double? Mode(double?[] values)
        {
            return Mode(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns the most frequent numeric or DateTime argument by pairwise comparison, which
        /// costs quadratic time in the number of arguments.
        /// </summary>
        public static ExpressionValue Mode(IExpressionValueSource values)
        {
            // counts[i] holds how many later arguments equal argument i; a -1 marks an argument
            // already counted as a duplicate of an earlier one.
            var counts = new int[values.Count];
            for(int i = 0; i < values.Count; i++)
            {
                // Arguments already marked -1 are skipped as the outer value, so each group of
                // equal values is counted only once, at its first position.
                if(counts[i] == 0)
                {
                    var iValue = values.GetValue(i);
                    if(iValue.Type == ExpressionValueType.Double ||
                        iValue.Type == ExpressionValueType.DateTime)
                    {
                        double iValueDouble = iValue.AsNullableDouble().Value;
                        for(int j = i + 1; j < values.Count; j++)
                        {
                            if(counts[j] == 0)
                            {
                                var jValue = values.GetValue(j);
                                if(jValue.Type == ExpressionValueType.Double ||
                                    jValue.Type == ExpressionValueType.DateTime)
                                {
                                    if(jValue.AsNullableDouble().Value == iValueDouble)
                                    {
                                        ++counts[i];
                                        // Marking the duplicate stops it from being counted again
                                        // both as an inner match and as a group start of its own.
                                        counts[j] = -1;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The scan keeps the first index with the strictly highest count, so ties go to the
            // earliest value. When no value repeats, every count is 0 and argument 0 is returned.
            int maxCountIndex = 0;
            for(int index = 1; index < counts.Length; index++)
            {
                if(counts[maxCountIndex] < counts[index])
                {
                    maxCountIndex = index;
                }
            }
            return values.GetValue(maxCountIndex);
        }

        public static double? StDev(double?[] values)
        {
            return StDev(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Sample standard deviation with divisor n - 1 over the numeric arguments, using the mean
        /// from Mean. Example: (1, 2, 3) has mean 2 and squared deviations 1 + 0 + 1 = 2, so the
        /// result is sqrt(2 / 2) = 1.
        /// </summary>
        public static ExpressionValue StDev(IExpressionValueSource values)
        {
            var mean = Mean(values).AsNullableDouble();
            if(mean.HasValue)
            {
                double meanValue = mean.Value;

                double result = 0;
                int numbers = 0;
                for(int index = 0; index < values.Count; index++)
                {
                    var value = values.GetValue(index).AsNullableDouble();
                    if(value.HasValue)
                    {
                        result += Math.Pow(value.Value - meanValue, 2);
                        ++numbers;
                    }
                }

                // One numeric value would divide by zero in the n - 1 formula, so fewer than two
                // numbers gives Null.
                if(numbers < 2)
                {
                    return ExpressionValue.Null;
                }
                return ExpressionValue.Create(Math.Sqrt(result / (numbers - 1)));
            }
            return ExpressionValue.Null;
        }

        public static double? Power(double?[] values)
        {
            return Power(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Raises the first argument to the power of the second with Math.Pow.
        /// </summary>
        public static ExpressionValue Power(IExpressionValueSource values)
        {
            // TryGetDouble treats a None argument as 0 rather than failing, so Power with a None
            // base and exponent 0 gives Math.Pow(0, 0) = 1. Only a value with no numeric form
            // returns Null.
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(1), out double power))
            {
                return ExpressionValue.Null;
            }

            return ExpressionValue.Create(Math.Pow(value, power));
        }


        public static double? Exp(double?[] values)
        {
            return Exp(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// e raised to the argument; a None argument counts as 0 and gives 1.
        /// </summary>
        public static ExpressionValue Exp(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double power))
            {
                return ExpressionValue.Null;
            }

            return ExpressionValue.Create(Math.Exp(power));
        }

        public static double? Log(double?[] values)
        {
            return Log(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Logarithm that accepts one or two arguments: one argument means base 10, two mean value
        /// and base.
        /// </summary>
        public static ExpressionValue Log(IExpressionValueSource values)
        {
            // With a single argument the work is handed to Log10 using the same value source.
            if(values.Count == 1)
            {
                return Log10(values);
            }

            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(1), out double newBase))
            {
                return ExpressionValue.Null;
            }
            // Math.Log(value, base) follows the .NET rules for invalid inputs, such as a zero or
            // negative value or a base of 1, instead of returning Null.
            return ExpressionValue.Create(Math.Log(value, newBase));
        }

        public static double? Log10(double?[] values)
        {
            return Log10(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Base-10 logarithm of the argument; a None argument counts as 0 and goes into Math.Log10
        /// as 0.
        /// </summary>
        public static ExpressionValue Log10(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(Math.Log10(value));
        }

        public static double? Ln(double?[] values)
        {
            return Ln(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Natural logarithm of the argument, with None counted as 0 as in the other
        /// TryGetDouble-based functions.
        /// </summary>
        public static ExpressionValue Ln(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(Math.Log(value));
        }

        public static double? Sign(double?[] values)
        {
            return Sign(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns -1, 0 or 1 from Math.Sign, stored as a number.
        /// </summary>
        public static ExpressionValue Sign(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(Math.Sign(value));
        }

        public static double? Abs(double?[] values)
        {
            return Abs(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        public static ExpressionValue Abs(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(Math.Abs(value));
        }

        public static double? Round(double?[] values)
        {
            return Round(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Math.Round without a MidpointRounding argument rounds halves to the nearest even
        /// integer, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public static ExpressionValue Round(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(Math.Round(value));
        }

        public static double? Ceiling(double?[] values)
        {
            return Ceiling(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Rounds the first argument up to a multiple of the optional significance, which defaults
        /// to 1. The remainder from % keeps the sign of the dividend, and the sign comparison below
        /// chooses the direction.
        /// </summary>
        public static ExpressionValue Ceiling(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double result))
            {
                return ExpressionValue.Null;
            }

            // Used when only one argument is supplied; a second argument that converts to no
            // number returns Null.
            double significance = 1;
            if(values.Count == 2 &&
                !TryGetDouble(values.GetValue(1), out significance))
            {
                return ExpressionValue.Null;
            }

            // A significance of zero leaves the value unchanged instead of dividing by zero in the
            // remainder.
            if(significance != 0)
            {
                double remainder = result % significance;
                if(remainder != 0)
                {
                    // Signs that agree mean the value lies past a multiple, so it moves on to the
                    // next one; otherwise dropping the remainder is enough. Example: 2.3 with 1
                    // gives 2.3 - 0.3 + 1 = 3; -2.3 with 1 has remainder -0.3 and gives -2; -2.3
                    // with -1 gives -3.
                    if((remainder > 0) == (significance > 0))
                    {
                        result = result - remainder + significance;
                    }
                    else
                    {
                        result = result - remainder;
                    }
                }
            }
            return ExpressionValue.Create(result);
        }

        public static double? Floor(double?[] values)
        {
            return Floor(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Rounds the first argument down to a multiple of the optional significance, which
        /// defaults to 1, using the same remainder and sign logic as Ceiling but with the two
        /// branches reversed.
        /// </summary>
        public static ExpressionValue Floor(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double result))
            {
                return ExpressionValue.Null;
            }

            double significance = 1;
            if(values.Count == 2 &&
                !TryGetDouble(values.GetValue(1), out significance))
            {
                return ExpressionValue.Null;
            }

            if(significance != 0)
            {
                double remainder = result % significance;
                if(remainder != 0)
                {
                    // Example: 2.3 with 1 has matching signs and gives 2; -2.3 with 1 has
                    // remainder -0.3, signs differ, and gives -2.3 + 0.3 - 1 = -3; -2.3 with -1
                    // gives -2.
                    if(remainder > 0 == significance > 0)
                    {
                        result = result - remainder;
                    }
                    else
                    {
                        result = result - remainder - significance;
                    }
                }
            }
            return ExpressionValue.Create(result);
        }

        public static double? If(double?[] values)
        {
            return If(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns the second argument when the first is true and the third when it is false. Both
        /// branches are already evaluated, because they arrive as values in the source.
        /// </summary>
        public static ExpressionValue If(IExpressionValueSource values)
        {
            // TryGetBoolean treats None as false and any nonzero number or DateTime as true; only
            // other types such as strings fail and make If return Null.
            if(!TryGetBoolean(values.GetValue(0), out bool value))
            {
                return ExpressionValue.Null;
            }
            // A None condition reaches this line as false and so selects the third argument.
            if(!value)
            {
                return values.GetValue(2);
            }
            return values.GetValue(1);
        }

        /// <summary>
        /// Returns the first argument unless its type is None, in which case the second argument is
        /// returned instead.
        /// </summary>
        public static ExpressionValue IfError(IExpressionValueSource values)
        {
            var value = values.GetValue(0);
            if(value.Type == ExpressionValueType.None)
            {
                return values.GetValue(1);
            }
            return value;
        }

        /// <summary>
        /// Yields the number 1 when the argument's type is None and 0 otherwise, so the result can
        /// be used as a condition in If.
        /// </summary>
        public static ExpressionValue IsNullOrError(IExpressionValueSource values)
        {
            return ExpressionValue.Create(
                values.GetValue(0).Type == ExpressionValueType.None ? 1 : 0);
        }

        public static double? And(double?[] values)
        {
            return And(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Logical AND over numeric and DateTime arguments with early exit: any zero returns False
        /// at once.
        /// </summary>
        public static ExpressionValue And(IExpressionValueSource values)
        {
            bool result = false;
            for(int i = 0; i < values.Count; i++)
            {
                var value = values.GetValue(i);
                switch(value.Type)
                {
                    // None arguments are skipped and do not count as true or false.
                    case ExpressionValueType.None:
                        break;
                    case ExpressionValueType.Double:
                    case ExpressionValueType.DateTime:
                        // The first zero ends the scan, so arguments after it are not inspected
                        // even if they would have made the result Null.
                        if(value.AsNullableDouble().Value == 0)
                        {
                            return ExpressionValue.False;
                        }
                        result = true;
                        break;
                    // Any other argument type, such as a string met before a zero, makes the whole
                    // result Null.
                    default:
                        return ExpressionValue.Null;
                }
            }

            // result stays false when no numeric argument was seen, for example when all arguments
            // are None, and that case returns Null rather than True.
            if(!result)
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.True;
        }

        public static double? Or(double?[] values)
        {
            return Or(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Logical OR over numeric and DateTime arguments with early exit on the first nonzero
        /// value. None arguments are skipped and any other type returns Null.
        /// </summary>
        public static ExpressionValue Or(IExpressionValueSource values)
        {
            bool result = false;
            for(int i = 0; i < values.Count; i++)
            {
                var value = values.GetValue(i);
                switch(value.Type)
                {
                    case ExpressionValueType.None:
                        break;
                    case ExpressionValueType.Double:
                    case ExpressionValueType.DateTime:
                        // A nonzero value returns True immediately; a zero only records that at
                        // least one number was seen.
                        if(value.AsNullableDouble().Value != 0)
                        {
                            return ExpressionValue.True;
                        }
                        result = true;
                        break;
                    default:
                        return ExpressionValue.Null;
                }
            }

            // Reached only when every number seen was zero; no numbers at all gives Null, and one
            // or more zeros give False.
            if(!result)
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.False;
        }

        public static double? Not(double?[] values)
        {
            return Not(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Negates the argument using TryGetBoolean's rules, so None and 0 give True, nonzero gives
        /// False, and a string gives Null.
        /// </summary>
        public static ExpressionValue Not(IExpressionValueSource values)
        {
            if(!TryGetBoolean(values.GetValue(0), out bool value))
            {
                return ExpressionValue.Null;
            }
            if(!value)
            {
                return ExpressionValue.True;
            }
            return ExpressionValue.False;
        }

        /// <summary>
        /// The rank is an integer stored as a double, so it is cast back to int; a Null rank maps
        /// to a null int?.
        /// </summary>
        public static int? Rank(double?[] values)
        {
            var value = Rank(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
            if(value.HasValue)
            {
                return (int)value.Value;
            }
            return null;
        }

        /// <summary>
        /// Ranks the first argument among the remaining ones in descending order: the rank is one
        /// plus the number of list values strictly greater than it.
        /// </summary>
        public static ExpressionValue Rank(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double result))
            {
                return ExpressionValue.Null;
            }

            int rank = 1;
            bool foundEqual = false;
            for(int i = 1; i < values.Count; i++)
            {
                var value = values.GetValue(i);
                if(value.Type == ExpressionValueType.Double ||
                    value.Type == ExpressionValueType.DateTime)
                {
                    double d = value.AsNullableDouble().Value;
                    // Equal values do not raise the rank, so ties share the best position.
                    // Example: 5 among (3, 5, 7, 9) has two larger values and ranks 3.
                    if(d > result)
                    {
                        rank++;
                    }
                    else if(d == result)
                    {
                        foundEqual = true;
                    }
                }
            }

            // The number must itself appear in the list; otherwise the rank is Null even though a
            // position could be computed.
            if(!foundEqual)
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(rank);
        }

        /// <summary>
        /// Finds the lookup value among the following arguments using ExpressionValue.Compare and
        /// returns the 1-based position within that list, or Null if no entry compares equal.
        /// </summary>
        public static ExpressionValue Match(IExpressionValueSource values)
        {
            var lookupValue = values.GetValue(0);
            for(int i = 1; i < values.Count; i++)
            {
                if(ExpressionValue.Compare(lookupValue, values.GetValue(i)) == 0)
                {
                    // i counts from the first list entry, so it is already the 1-based position:
                    // Match(7, 5, 7) returns 2.
                    return ExpressionValue.Create(i);
                }
            }
            return ExpressionValue.Null;
        }

        public static double? Small(double?[] values)
        {
            return Small(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns the n-th smallest number, where n is the last argument and every earlier
        /// argument belongs to the list.
        /// </summary>
        public static ExpressionValue Small(IExpressionValueSource values)
        {
            // The position is read from the last argument, so the function needs at least two
            // arguments, as registered.
            if(!TryGetDouble(values.GetValue(values.Count - 1), out double n))
            {
                return ExpressionValue.Null;
            }

            int index = (int)Math.Floor(n);
            // n is floored and must lie between 1 and the number of list arguments, counting
            // non-numeric ones as well.
            if(index <= 0 ||
                index >= values.Count)
            {
                return ExpressionValue.Null;
            }

            // The last argument is left out of the sorted list because it holds n, not data.
            double[] doubles = GetNonNullDoubles(values, 0, values.Count - 1, true);
            // Non-numeric arguments shrink the sorted array, so an n that passes the first range
            // check can still exceed it and give Null. Example: list (4, 1, 3) with n = 2 sorts to
            // (1, 3, 4) and returns 3.
            if(index <= doubles.Length)
            {
                return ExpressionValue.Create(doubles[index - 1]);
            }
            return ExpressionValue.Null;
        }

        public static double? Large(double?[] values)
        {
            return Large(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Returns the n-th largest number, with n taken from the last argument as in Small.
        /// </summary>
        public static ExpressionValue Large(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(values.Count - 1), out double n))
            {
                return ExpressionValue.Null;
            }

            // Here n is rounded up, so 1.2 counts as position 2, whereas Small floors its
            // position.
            int index = (int)Math.Ceiling(n);
            if(index <= 0 ||
                index >= values.Count)
            {
                return ExpressionValue.Null;
            }

            double[] doubles = GetNonNullDoubles(values, 0, values.Count - 1, true);
            if(index <= doubles.Length)
            {
                // Counting from the end of the ascending array gives the n-th largest: list (4, 1,
                // 3) with n = 2 returns doubles[3 - 2] = 3.
                return ExpressionValue.Create(doubles[doubles.Length - index]);
            }
            return ExpressionValue.Null;
        }

        public static double? Percentile(double?[] values)
        {
            return Percentile(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Percentile by linear interpolation between neighbouring ranks of the sorted numbers; k,
        /// the last argument, must be between 0 and 1 inclusive.
        /// </summary>
        public static ExpressionValue Percentile(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(values.Count - 1), out double k))
            {
                return ExpressionValue.Null;
            }

            // Values of k outside 0 to 1 are rejected before any sorting is done.
            if(k < 0 || k > 1)
            {
                return ExpressionValue.Null;
            }

            double[] doubles = GetNonNullDoubles(values, 0, values.Count - 1, true);
            if(doubles.Length != 0)
            {
                // k scales to a fractional index into the sorted list. Example: list (1, 2, 3, 4)
                // with k = 0.5 gives index 1.5, floor value 2 and ceiling value 3, so the result
                // is 2 + 0.5 * (3 - 2) = 2.5.
                double value = k * (doubles.Length - 1);
                double floor = Math.Floor(value);
                double ceiling = Math.Ceiling(value);
                double floorValue = doubles[(int)floor];
                double ceilingValue = doubles[(int)ceiling];
                return ExpressionValue.Create(
                    floorValue + (value - floor) * (ceilingValue - floorValue));
            }
            return ExpressionValue.Null;
        }

        public static double? Quartile(double?[] values)
        {
            return Quartile(LoadValuesFromNullableDoubles(values)).AsNullableDouble();
        }

        /// <summary>
        /// Quartile is computed by rebuilding the arguments with the quartile number replaced by a
        /// fraction and passing them to Percentile.
        /// </summary>
        public static ExpressionValue Quartile(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(values.Count - 1), out double result))
            {
                return ExpressionValue.Null;
            }

            // The quartile number is floored and must be 0 to 4; 0 maps to the minimum and 4 to
            // the maximum.
            int quart = (int)Math.Floor(result);
            if(quart < 0 || quart > 4)
            {
                return ExpressionValue.Null;
            }

            // Every argument but the last is copied; the last slot is overwritten with quart *
            // 0.25, so quartile 1 on (1, 2, 3, 4) becomes percentile 0.25 and returns 1.75.
            var pValues = new ExpressionValue[values.Count];
            for(int i = 0; i < pValues.Length - 1; i++)
            {
                pValues[i] = values.GetValue(i);
            }
            pValues[pValues.Length - 1] = ExpressionValue.Create(0.25 * quart);
            // The original NameTable is passed along so the rebuilt source keeps the same name
            // lookup context.
            return Percentile(new ExpressionValueSource_Values(pValues, values.NameTable));
        }

        /// <summary>
        /// Number of characters in the argument's string form, counting UTF-16 code units; a value
        /// with no string form counts as length 0.
        /// </summary>
        public static ExpressionValue Len(IExpressionValueSource values)
        {
            var s = values.GetValue(0).AsString();
            int length = 0;
            if(s != null)
            {
                length = s.Length;
            }
            return ExpressionValue.Create(length);
        }

        /// <summary>
        /// Joins the string form of every argument with no separator; StringBuilder.Append ignores
        /// a null string, so such arguments add nothing.
        /// </summary>
        public static ExpressionValue Concatenate(IExpressionValueSource values)
        {
            var result = new StringBuilder();
            for(int index = 0; index < values.Count; index++)
            {
                result.Append(values.GetValue(index).AsString());
            }
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Leading characters of the first argument, taking one character when no count is
        /// supplied.
        /// </summary>
        public static ExpressionValue Left(IExpressionValueSource values)
        {
            // A supplied count is floored, and a negative count returns Null; zero yields an empty
            // string.
            int length = 1;
            if(values.Count > 1)
            {
                length = (int)Math.Floor(values.GetValue(1).AsNullableDouble().Value);
                if(length < 0)
                {
                    return ExpressionValue.Null;
                }
            }

            string result = values.GetValue(0).AsString();
            if(result == null)
            {
                result = "";
            }
            else if(length < result.Length)
            {
                // A count at or beyond the string length returns the whole string unchanged.
                result = result.Substring(0, length);
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Trailing characters of the first argument, with the same defaults and count rules as
        /// Left.
        /// </summary>
        public static ExpressionValue Right(IExpressionValueSource values)
        {
            int length = 1;
            if(values.Count > 1)
            {
                length = (int)Math.Floor(values.GetValue(1).AsNullableDouble().Value);
                if(length < 0)
                {
                    return ExpressionValue.Null;
                }
            }

            string result = values.GetValue(0).AsString();
            if(result == null)
            {
                result = "";
            }
            else if(length < result.Length)
            {
                // Starts at Length - length so the last length characters are kept, for example
                // Right("abcdef", 2) gives "ef".
                result = result.Substring(result.Length - length, length);
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Substring from a 1-based start position with an optional length that defaults to the
        /// rest of the string.
        /// </summary>
        public static ExpressionValue Mid(IExpressionValueSource values)
        {
            string result = values.GetValue(0).AsString();
            if(result == null)
            {
                result = "";
            }

            int startIndex = (int)Math.Floor(values.GetValue(1).AsNullableDouble().Value);
            // The start must point inside the text, so an empty or null text always returns Null.
            if(startIndex <= 0 ||
                startIndex > result.Length)
            {
                return ExpressionValue.Null;
            }

            int length = result.Length;
            if(values.Count > 2)
            {
                length = (int)Math.Floor(values.GetValue(2).AsNullableDouble().Value);
                if(length < 0)
                {
                    return ExpressionValue.Null;
                }
            }

            // Converts the 1-based start to a 0-based index before the length is clamped to the
            // characters that remain.
            startIndex--;
            if(length > result.Length - startIndex)
            {
                length = result.Length - startIndex;
            }
            // Example: Mid("abcdef", 3, 10) starts at index 2 and clamps the length to 4, giving
            // "cdef".
            return ExpressionValue.Create(result.Substring(startIndex, length));
        }

        /// <summary>
        /// Lower-cases the argument's string form with ToLower, which uses the current culture's
        /// casing rules; a missing string gives "".
        /// </summary>
        public static ExpressionValue Lower(IExpressionValueSource values)
        {
            string result = values.GetValue(0).AsString();
            if(result == null)
            {
                result = "";
            }
            return ExpressionValue.Create(result.ToLower());
        }

        /// <summary>
        /// Upper-cases the argument's string form with the current culture; a missing string gives
        /// "".
        /// </summary>
        public static ExpressionValue Upper(IExpressionValueSource values)
        {
            string result = values.GetValue(0).AsString();
            if(result == null)
            {
                result = "";
            }
            return ExpressionValue.Create(result.ToUpper());
        }

        /// <summary>
        /// Removes leading and trailing spaces and collapses each inner run of spaces to one. Only
        /// the space character is treated this way; tabs and other whitespace stay as they are.
        /// </summary>
        public static ExpressionValue Trim(IExpressionValueSource values)
        {
            string str = values.GetValue(0).AsString();
            if(str == null)
            {
                str = "";
            }
            else
            {
                // After the ends are trimmed, only inner runs can remain, and the loop below keeps
                // just their first space.
                str = str.Trim(new char[] { ' ' });
            }

            var result = new StringBuilder();
            bool wasSpace = false;
            for(int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                bool isSpace = c == ' ';
                // A space is kept only when the previous character was not a space, so "a   b"
                // becomes "a b".
                if(c != ' ' || !wasSpace)
                {
                    result.Append(c);
                }
                wasSpace = isSpace;
            }
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Removes every character below the space character, which strips control characters such
        /// as tab, carriage return and line feed.
        /// </summary>
        public static ExpressionValue Clean(IExpressionValueSource values)
        {
            string s = values.GetValue(0).AsString();
            if(s == null)
            {
                s = "";
            }

            var result = new StringBuilder();
            for(int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // The comparison is on UTF-16 code units, so characters at or above U+0020 pass
                // through unchanged.
                if(c >= ' ')
                {
                    result.Append(c);
                }
            }
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Repeats the first argument's string form the floored number of times given by the second
        /// argument.
        /// </summary>
        public static ExpressionValue Rept(IExpressionValueSource values)
        {
            string str = values.GetValue(0).AsString();
            if(str == null)
            {
                str = "";
            }

            // A negative count returns Null; a count of 0 gives an empty string.
            int num = (int)Math.Floor(values.GetValue(1).AsNullableDouble().Value);
            if(num < 0)
            {
                return ExpressionValue.Null;
            }
            // The capacity is reserved up front from the final length, string length times count.
            var result = new StringBuilder(str.Length * num);

            for(int i = 0; i < num; i++)
            {
                result.Append(str);
            }
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Case-sensitive position of the first argument inside the second, using ordinal
        /// comparison.
        /// </summary>
        public static ExpressionValue Find(IExpressionValueSource values)
        {
            return FindOrSearch(values, StringComparison.Ordinal);
        }

        /// <summary>
        /// Case-insensitive version of Find, using ordinal ignore-case comparison; no wildcard
        /// characters are interpreted.
        /// </summary>
        public static ExpressionValue Search(IExpressionValueSource values)
        {
            return FindOrSearch(values, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shared body of Find and Search: looks for the first argument inside the second, starting
        /// at an optional 1-based position that defaults to 1, and returns a 1-based index.
        /// </summary>
        private static ExpressionValue FindOrSearch(IExpressionValueSource values, StringComparison comparison)
        {
            string findText = values.GetValue(0).AsString();
            if(findText == null)
            {
                findText = "";
            }

            string str = values.GetValue(1).AsString();
            if(str == null)
            {
                str = "";
            }

            int startAtNum = 1;
            if(values.Count > 2)
            {
                startAtNum = (int)Math.Floor(values.GetValue(2).AsNullableDouble().Value);
            }

            // The start must fall within the text, so searching in an empty text always returns
            // Null, even for an empty search string.
            if(startAtNum <= 0 || startAtNum > str.Length)
            {
                return ExpressionValue.Null;
            }

            // The start is converted to 0-based and the match back to 1-based: Find("b", "abcb",
            // 3) searches from index 2, finds index 3 and returns 4.
            int result = str.IndexOf(findText, startAtNum - 1, comparison);
            if(result >= 0)
            {
                return ExpressionValue.Create(result + 1);
            }
            return ExpressionValue.Null;
        }

        /// <summary>
        /// Replaces a run of characters in the first argument, given by a 1-based start and a
        /// character count, with the fourth argument's text.
        /// </summary>
        public static ExpressionValue Replace(IExpressionValueSource values)
        {
            string oldText = values.GetValue(0).AsString();
            if(oldText == null)
            {
                oldText = "";
            }

            // Registration fixes the argument count at four, so the start position is always read
            // from the second argument.
            int startPos = 1;
            if(values.Count > 2)
            {
                startPos = (int)Math.Floor(values.GetValue(1).AsNullableDouble().Value);
            }

            if(startPos <= 0)
            {
                return ExpressionValue.Null;
            }

            int numChars = (int)Math.Floor(values.GetValue(2).AsNullableDouble().Value);
            if(numChars < 0)
            {
                return ExpressionValue.Null;
            }

            string newText = values.GetValue(3).AsString();
            if(newText == null)
            {
                newText = "";
            }

            // Text before the start position is copied, clamped to the text length, so a start
            // beyond the end appends the new text after the whole original.
            var result = new StringBuilder();
            if(startPos > 1)
            {
                int count = startPos - 1;
                if(count > oldText.Length)
                {
                    count = oldText.Length;
                }
                result.Append(oldText, 0, count);
            }

            result.Append(newText);
            // The tail after the replaced run is added only when it exists. Example:
            // Replace("abcdef", 2, 3, "X") keeps "a", appends "X", then copies from index 4 to
            // give "aXef".
            if(startPos + numChars <= oldText.Length)
            {
                result.Append(oldText.Substring(startPos - 1 + numChars));
            }
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Replaces occurrences of the second argument in the first with the third argument, either
        /// all of them or only the instance given by the optional fourth argument.
        /// </summary>
        public static ExpressionValue Substitute(IExpressionValueSource values)
        {
            string text = values.GetValue(0).AsString();
            if(text == null)
            {
                text = "";
            }

            string oldText = values.GetValue(1).AsString();
            if(oldText == null)
            {
                oldText = "";
            }

            string newText = values.GetValue(2).AsString();
            if(newText == null)
            {
                newText = "";
            }

            // 0 means "replace every occurrence"; a supplied instance number is floored and must
            // be at least 1.
            int instanceNum = 0;
            if(values.Count > 3)
            {
                instanceNum = (int)Math.Floor(values.GetValue(3).AsNullableDouble().Value);
                if(instanceNum <= 0)
                {
                    return ExpressionValue.Null;
                }
            }

            var result = new StringBuilder();
            int foundCount = 0;
            int foundIndex = -1;
            int substringStart = 0;
            // Each pass looks one character after the previous match, so overlapping occurrences
            // are found and counted too.
            while(true)
            {
                // Stops once the next search start would pass the end of the text.
                if(foundIndex + 1 > text.Length)
                {
                    break;
                }
                foundIndex = text.IndexOf(oldText, foundIndex + 1);
                if(foundIndex < 0)
                {
                    break;
                }

                ++foundCount;

                // In replace-all mode, a match that starts inside text already replaced is counted
                // but skipped. Example: "aaa" with "aa" becomes "b" + "a" = "ba". With instance 2,
                // only the match at index 1 is replaced, giving "ab".
                if((instanceNum == 0 && foundIndex >= substringStart) ||
                    foundCount == instanceNum)
                {
                    result.Append(text.Substring(
                        substringStart, foundIndex - substringStart)).Append(newText);
                    substringStart = foundIndex + oldText.Length;
                }

                // Once the requested instance has been handled, the remaining text is copied
                // unchanged.
                if(foundCount == instanceNum)
                {
                    break;
                }
            }
            // Copies whatever follows the last replaced occurrence, or the whole text when nothing
            // was replaced.
            result.Append(text.Substring(substringStart));
            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Converts a number to a one-character string holding that UTF-16 code unit.
        /// </summary>
        public static ExpressionValue Unichar(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double number))
            {
                return ExpressionValue.Null;
            }

            // Only values strictly between 0 and 65535 are accepted; a None argument counts as 0
            // and is rejected here.
            if(number <= 0 || number >= ushort.MaxValue)
            {
                return ExpressionValue.Null;
            }
            // The cast to ushort drops any fractional part, so 65.9 yields "A".
            return ExpressionValue.Create(((char)(ushort)number).ToString());
        }

        /// <summary>
        /// Returns the first UTF-16 code unit of the argument's string, or Null when the string is
        /// null or empty.
        /// </summary>
        public static ExpressionValue Unicode(IExpressionValueSource values)
        {
            string text = values.GetValue(0).AsString();
            if(string.IsNullOrEmpty(text))
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(text[0]);
        }

        /// <summary>
        /// Joins the second and later arguments with the first argument as delimiter; elements with
        /// no string form still get delimiters around them.
        /// </summary>
        public static ExpressionValue Join(IExpressionValueSource values)
        {
            string delimiter = values.GetValue(0).AsString();
            if(delimiter == null)
            {
                delimiter = "";
            }

            var result = new StringBuilder();
            // The separator starts empty and becomes the delimiter after the first element, so no
            // delimiter leads the result. Example: Join("-", "a", null, "b") gives "a--b".
            string separator = "";
            for(int i = 1; i < values.Count; i++)
            {
                result.Append(separator);
                string element = values.GetValue(i).AsString();
                if(element != null)
                {
                    result.Append(element);
                }
                separator = delimiter;
            }

            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Like Join, but the second argument decides whether elements that are null or empty are
        /// skipped entirely.
        /// </summary>
        public static ExpressionValue TextJoin(IExpressionValueSource values)
        {
            string delimiter = values.GetValue(0).AsString();
            if(delimiter == null)
            {
                delimiter = "";
            }

            // A second argument that is not numeric or None is treated as false, meaning empty
            // elements are kept.
            if(!TryGetBoolean(values.GetValue(1), out bool ignoreEmpty))
            {
                ignoreEmpty = false;
            }

            var result = new StringBuilder();
            string separator = "";
            for(int i = 2; i < values.Count; i++)
            {
                string element = values.GetValue(i).AsString();
                // When skipping, the separator advances only after an element is actually written,
                // so empty elements leave no doubled delimiters.
                if(ignoreEmpty)
                {
                    if(!string.IsNullOrEmpty(element))
                    {
                        result.Append(separator).Append(element);
                        separator = delimiter;
                    }
                }
                else
                {
                    result.Append(separator);
                    if(element != null)
                    {
                        result.Append(element);
                    }
                    separator = delimiter;
                }
            }

            return ExpressionValue.Create(result.ToString());
        }

        /// <summary>
        /// Returns the argument at the floored 1-based index given by the first argument.
        /// </summary>
        public static ExpressionValue Choose(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double indexFloat))
            {
                return ExpressionValue.Null;
            }

            int index = (int)Math.Floor(indexFloat);
            // The index must select one of the following arguments, so it ranges from 1 to Count -
            // 1.
            if(index <= 0 || index >= values.Count)
            {
                return ExpressionValue.Null;
            }

            var result = values.GetValue(index);
            // A chosen argument of type None is returned as zero rather than as that None value.
            if(result.Type == ExpressionValueType.None)
            {
                return ExpressionValue.Zero;
            }
            return result;
        }

        /// <summary>
        /// Looks a value up by the name given in the argument's string form, using the name table
        /// supplied by the value source.
        /// </summary>
        public static ExpressionValue Indirect(IExpressionValueSource values)
        {
            string address = values.GetValue(0).AsString();
            if(string.IsNullOrEmpty(address))
            {
                return ExpressionValue.Null;
            }

            var nameTable = values.NameTable;
            // A null name table or a null lookup result throws InvalidOperationException instead
            // of returning Null; an empty name returns Null before any lookup.
            if(nameTable == null)
            {
                throw new InvalidOperationException("Value source returned null name table");
            }

            var result = nameTable.GetValue(address);
            if(result == null)
            {
                throw new InvalidOperationException("Name table returned null value");
            }
            return result;
        }

        /// <summary>
        /// Spells a number as Thai baht text; a value with no numeric form is treated as 0.
        /// </summary>
        public static ExpressionValue BahtText(IExpressionValueSource values)
        {
            return ExpressionValue.Create(BahtText(
                values.GetValue(0).AsNullableDouble().GetValueOrDefault()));
        }

        /// <summary>
        /// Builds the text from three parts: an optional negative prefix, the whole-baht words with
        /// their suffix, and the satang words with theirs.
        /// </summary>
        private static string BahtText(double value)
        {
            var result = new StringBuilder();
            // Rounding to two decimals away from zero happens first, so the baht/satang split
            // below works on a value with at most two decimals.
            value = (double)RoundAwayFromZero((decimal)value, 2);

            if(value < 0)
            {
                result.Append("ลบ");
                value = -value;
            }

            // baht is the whole part and satang the two decimals as an integer; 12.35 splits into
            // 12 and 35.
            int baht = (int)Math.Floor(value);
            int satang = (int)Math.Round(100 * (value - Math.Floor(value)));

            // With no satang the whole-baht suffix differs from the one used when satang follow. A
            // value of zero still produces the zero digit word with the no-satang suffix.
            if(baht > 0)
            {
                result.Append(IntegerToWordsThai(baht));
                if(satang == 0)
                {
                    result.Append("บาทถ้วน");
                }
                else
                {
                    result.Append("บาท");
                }
            }
            else if(satang == 0)
            {
                result.Append(IntegerToWordsThai(0)).Append("บาทถ้วน");
            }

            // Satang words are appended last; a value below one baht, such as 0.5, produces only
            // the satang part.
            if(satang > 0)
            {
                result.Append(IntegerToWordsThai(satang)).Append("สตางค์");
            }

            return result.ToString();
        }

        /// <summary>
        /// Rounds half away from zero by shifting by 10^decimals, adding half a unit in the value's
        /// direction and truncating. Example: -2.345 with 2 decimals gives -234.5 - 0.5 = -235, so
        /// -2.35.
        /// </summary>
        private static decimal RoundAwayFromZero(decimal value, int decimals)
        {
            decimal mid = (decimal)Math.Pow(10, decimals);
            int sign = Math.Sign(value);
            return decimal.Truncate(value * mid + 0.5m * sign) / mid;
        }

        /// <summary>
        /// Spells a non-negative integer with the Thai digit words, scale words and special tens
        /// forms. Values of ten million and more recurse on the millions part.
        /// </summary>
        private static string IntegerToWordsThai(int value)
        {
            // digits is indexed by digit value: digits[0] is used for zero and digits[n] for a
            // single digit n.
            string[] digits = new string[] {
                "ศูนย์",
                "หนึ่ง",
                "สอง",
                "สาม",
                "สี่",
                "ห้า",
                "หก",
                "เจ็ด",
                "แปด",
                "เก้า"
            };
            string[] digitsOver10 = new string[] {
                "สิบ",
                "ยี่สิบ",
                "สามสิบ",
                "สี่สิบ",
                "ห้าสิบ",
                "หกสิบ",
                "เจ็ดสิบ",
                "แปดสิบ",
                "เก้าสิบ"
            };
            // Units word used after a tens word; index 0 is empty so exact tens add nothing, and
            // index 1 differs from digits[1].
            string[] digitsEndOver10 = new string[] {
                "",
                "เอ็ด",
                "สอง",
                "สาม",
                "สี่",
                "ห้า",
                "หก",
                "เจ็ด",
                "แปด",
                "เก้า"
            };
            string[] scales = new string[] {
                "ล้าน", // million
                "แสน", // hundred thousands
                "หมื่น", // ten thousands
                "พัน", // thousands
                "ร้อย" // hundreds
            };
            var result = new StringBuilder();

            // va holds the part not yet spelled out, and hasLeast1 says whether anything below the
            // current scale still needs words.
            int va = value;
            bool hasLeast1 = true;
            bool processed = false;

            // For 10,000,000 or more, the millions count is spelled recursively followed by the
            // millions scale word. The modulo keeps the millions digit in va, and processed stops
            // the loop from spelling it a second time.
            if(va >= 10000000)
            {
                result.Append(IntegerToWordsThai(va / 1000000)).Append(scales[0]);
                va = va % 10000000;
                hasLeast1 = va != 0;
                processed = true;
            }

            // The loop runs through the scales from millions down to hundreds, dividing by
            // 1,000,000, 100,000, 10,000, 1,000 and 100 in step with the scales array.
            int scaleIndex = 1000000;
            for(int i = 0; i < scales.Length; i++)
            {
                if(!hasLeast1)
                {
                    break;
                }

                int num = va / scaleIndex;
                va = va % scaleIndex;
                if(num > 0)
                {
                    // Skips only the millions digit already covered by the recursive call;
                    // processed is cleared so no later scale is affected.
                    if(processed && i == 0)
                    {
                        processed = false;
                    }
                    else
                    {
                        result.Append(digits[num]).Append(scales[i]);
                    }

                    // When nothing remains below this scale, the rest of the loop and the final
                    // tens-and-units step are skipped, so 100 ends after its hundreds word.
                    hasLeast1 = va != 0;
                }
                scaleIndex = scaleIndex / 10;
            }

            // The last two digits are spelled here: 10 to 99 as tens word plus units word, 0 to 9
            // as a single digit word. This is how an input of 0 produces the zero word.
            if(hasLeast1)
            {
                if(va >= 10)
                {
                    result.Append(digitsOver10[va / 10 - 1]).Append(digitsEndOver10[va % 10]);
                }
                else
                {
                    result.Append(digits[va]);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Builds a date from year, month and day numbers, letting out-of-range months and days
        /// roll over into neighbouring months and years.
        /// </summary>
        public static ExpressionValue Date(IExpressionValueSource values)
        {
            var year = values.GetValue(0).AsNullableDouble();
            if(!year.HasValue)
            {
                return ExpressionValue.Null;
            }

            var month = values.GetValue(1).AsNullableDouble();
            if(!month.HasValue)
            {
                return ExpressionValue.Null;
            }

            var day = values.GetValue(2).AsNullableDouble();
            if(!day.HasValue)
            {
                return ExpressionValue.Null;
            }

            // Only years from 0 up to 9999 are accepted; fractional parts are truncated by the int
            // cast below.
            if(year.Value < 0 || year.Value >= 10000)
            {
                return ExpressionValue.Null;
            }
            // Years below 1900 are offset by 1900, so 99 means 1999 and 1900 or later is used as
            // given.
            int intYear = (int)year.Value;
            if(intYear < 1900)
            {
                intYear += 1900;
            }

            // Month and day are added as offsets from 1 January, so month 14 gives February of the
            // next year and month 0 gives December of the previous year.
            var date = new DateTime(intYear, 1, 1);
            try
            {
                date = date.AddMonths((int)month.Value - 1);
            }
            catch(ArgumentOutOfRangeException)
            {
                return ExpressionValue.Null;
            }

            // Day 0 moves back one day from the first of the month, to the last day of the
            // previous month. A result outside DateTime's range throws
            // ArgumentOutOfRangeException, caught here and turned into Null.
            try
            {
                date = date.AddDays((int)day.Value - 1);
            }
            catch(ArgumentOutOfRangeException)
            {
                return ExpressionValue.Null;
            }

            // Dates earlier than ExpressionValueConstants.ExcelBaseDate are rejected.
            if(date < ExpressionValueConstants.ExcelBaseDate)
            {
                return ExpressionValue.Null;
            }
            return ExpressionValue.Create(date);
        }

        /// <summary>
        /// Builds a time of day as a DateTime on ExpressionValueConstants.ExcelBaseDate from hour,
        /// minute and second numbers.
        /// </summary>
        public static ExpressionValue Time(IExpressionValueSource values)
        {
            var hour = values.GetValue(0).AsNullableDouble();
            if(!hour.HasValue)
            {
                return ExpressionValue.Null;
            }

            var minute = values.GetValue(1).AsNullableDouble();
            if(!minute.HasValue)
            {
                return ExpressionValue.Null;
            }

            var second = values.GetValue(2).AsNullableDouble();
            if(!second.HasValue)
            {
                return ExpressionValue.Null;
            }

            if(hour.Value < 0 || hour.Value >= 32768)
            {
                return ExpressionValue.Null;
            }
            // Hours wrap modulo 24, so 25 means 1; minutes and seconds are not wrapped and carry
            // into the next unit, so 90 minutes add 1 h 30 min.
            int intHour = (int)hour.Value % 24;

            if(minute.Value < 0 || minute.Value >= 32768)
            {
                return ExpressionValue.Null;
            }

            if(second.Value < 0 || second.Value >= 32768)
            {
                return ExpressionValue.Null;
            }
            // Each component is truncated to an integer and added in turn; fractional seconds are
            // lost.
            var result = ExpressionValueConstants.ExcelBaseDate
                .AddHours(intHour)
                .AddMinutes((int)minute.Value)
                .AddSeconds((int)second.Value);
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Current local date and time, read from the system clock on every evaluation.
        /// </summary>
        public static ExpressionValue Now(IExpressionValueSource values)
        {
            return ExpressionValue.Create(DateTime.Now);
        }

        public static ExpressionValue UtcNow(IExpressionValueSource values)
        {
            return ExpressionValue.Create(DateTime.UtcNow);
        }

        /// <summary>
        /// Today's local date with the time set to midnight.
        /// </summary>
        public static ExpressionValue Today(IExpressionValueSource values)
        {
            return ExpressionValue.Create(DateTime.Today);
        }

        /// <summary>
        /// Year of a date argument, or Null when the argument has no date form or lies before
        /// ExpressionValueConstants.ExcelBaseDate.
        /// </summary>
        public static ExpressionValue Year(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue &&
                date.Value >= ExpressionValueConstants.ExcelBaseDate)
            {
                return ExpressionValue.Create(date.Value.Year);
            }
            return ExpressionValue.Null;
        }

        /// <summary>
        /// Month number 1 to 12 of a date argument; unlike Year there is no lower bound check. Day,
        /// Hour, Minute and Second below follow the same pattern.
        /// </summary>
        public static ExpressionValue Month(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue)
            {
                return ExpressionValue.Create(date.Value.Month);
            }
            return ExpressionValue.Null;
        }

        public static ExpressionValue Day(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue)
            {
                return ExpressionValue.Create(date.Value.Day);
            }
            return ExpressionValue.Null;
        }

        public static ExpressionValue Hour(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue)
            {
                return ExpressionValue.Create(date.Value.Hour);
            }
            return ExpressionValue.Null;
        }

        public static ExpressionValue Minute(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue)
            {
                return ExpressionValue.Create(date.Value.Minute);
            }
            return ExpressionValue.Null;
        }

        public static ExpressionValue Second(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(date.HasValue)
            {
                return ExpressionValue.Create(date.Value.Second);
            }
            return ExpressionValue.Null;
        }

        /// <summary>
        /// Day-of-week number whose numbering scheme is picked by the optional second argument,
        /// truncated to an integer and defaulting to 1.
        /// </summary>
        public static ExpressionValue Weekday(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(!date.HasValue)
            {
                return ExpressionValue.Null;
            }

            int returnType = 1;
            if(values.Count >= 2)
            {
                var returnTypeValue = values.GetValue(1).AsNullableDouble();
                if(!returnTypeValue.HasValue)
                {
                    return ExpressionValue.Null;
                }
                returnType = (int)returnTypeValue.Value;
            }

            int firstDayOfWeekValue;
            int weekStartFromOne;
            // Each case sets a rotation applied to .NET's DayOfWeek, where Sunday is 0, and
            // whether counting starts at 1 or 0. Any other return type gives Null.
            switch(returnType)
            {
                case 1:
                    firstDayOfWeekValue = 0;
                    weekStartFromOne = 1;
                    break;
                case 2:
                    firstDayOfWeekValue = 6;
                    weekStartFromOne = 1;
                    break;
                case 3:
                    firstDayOfWeekValue = 6;
                    weekStartFromOne = 0;
                    break;
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    // Types 11 to 17 give rotations 6 down to 0, which make Monday through Sunday
                    // respectively count as day 1.
                    firstDayOfWeekValue = 17 - returnType;
                    weekStartFromOne = 1;
                    break;
                default:
                    return ExpressionValue.Null;
            }

            // Example: a Monday (DayOfWeek 1) gives (1 + 0) % 7 + 1 = 2 for type 1, (1 + 6) % 7 +
            // 1 = 1 for type 2, and (1 + 6) % 7 = 0 for type 3.
            int dayOfWeek = ((int)date.Value.DayOfWeek - 0 + firstDayOfWeekValue) % 7 + weekStartFromOne;
            return ExpressionValue.Create(dayOfWeek);
        }

        /// <summary>
        /// Returns the invariant-culture month name for a month number, abbreviated when the
        /// optional second argument is true.
        /// </summary>
        public static ExpressionValue MonthName(IExpressionValueSource values)
        {
            var month = values.GetValue(0).AsNullableDouble();
            if(!month.HasValue)
            {
                return ExpressionValue.Null;
            }

            // Numbers up to 13 pass this first check, but after truncation only 1 to 12 are
            // accepted, so 12.7 means December while 13 gives Null.
            if(month.Value < 0 || month.Value > 13)
            {
                return ExpressionValue.Null;
            }
            int monthInt = (int)month.Value;
            if(monthInt < 1 || monthInt > 12)
            {
                return ExpressionValue.Null;
            }

            bool isAbbr = false;
            if(values.Count >= 2)
            {
                // A flag that cannot be read as a boolean leaves isAbbr false, because
                // TryGetBoolean sets its output to false on failure.
                TryGetBoolean(values.GetValue(1), out isAbbr);
            }

            string result;
            if(isAbbr)
            {
                result = System.Globalization.DateTimeFormatInfo.InvariantInfo.GetAbbreviatedMonthName(monthInt);
            }
            else
            {
                result = System.Globalization.DateTimeFormatInfo.InvariantInfo.GetMonthName(monthInt);
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Week of the year for a date, with weeks starting on Sunday or, with return type 2, on
        /// Monday.
        /// </summary>
        public static ExpressionValue WeekNum(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(!date.HasValue)
            {
                return ExpressionValue.Null;
            }

            var firstDayOfWeek = DayOfWeek.Sunday;
            if(values.Count >= 2)
            {
                var returnTypeValue = values.GetValue(1).AsNullableDouble();
                if(returnTypeValue.HasValue)
                {
                    // The return type is rounded, so 1.4 means 1 and 2.5 rounds to 2 under to-even
                    // rounding. A second argument with no numeric value is ignored and leaves
                    // Sunday.
                    double doubleReturnType = Math.Round(returnTypeValue.Value);
                    if(doubleReturnType <= 0 || doubleReturnType >= 3)
                    {
                        return ExpressionValue.Null;
                    }

                    switch((int)doubleReturnType)
                    {
                        case 1:
                            firstDayOfWeek = DayOfWeek.Sunday;
                            break;
                        case 2:
                            firstDayOfWeek = DayOfWeek.Monday;
                            break;

                        default:
                            return ExpressionValue.Null;
                    }
                }
            }

            // CalendarWeekRule.FirstDay makes week 1 the week that contains 1 January, even when
            // it is a partial week.
            var result = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(
                date.Value,
                System.Globalization.CalendarWeekRule.FirstDay,
                firstDayOfWeek);

            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Moves a date by a whole number of months given by the second argument.
        /// </summary>
        public static ExpressionValue EDate(IExpressionValueSource values)
        {
            var date = values.GetValue(0).AsNullableDate();
            if(!date.HasValue)
            {
                return ExpressionValue.Null;
            }

            double? months = values.GetValue(1).AsNullableDouble();
            if(!months.HasValue)
            {
                return ExpressionValue.Null;
            }

            if(months.Value < int.MinValue || months.Value > int.MaxValue)
            {
                return ExpressionValue.Null;
            }
            // The month count is truncated toward zero, so 1.9 moves one month and -1.9 moves back
            // one.
            int intMonths = (int)months.Value;

            // DateTime.AddMonths clamps the day to the target month's length, so 31 January plus
            // one month lands on the last day of February.
            return ExpressionValue.Create(date.Value.AddMonths(intMonths));
        }

        /// <summary>
        /// Student's t-distribution tail probability for a non-negative x, degrees of freedom of at
        /// least 1, and 1 or 2 tails.
        /// </summary>
        public static ExpressionValue TDist(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double x) ||
                x < 0)
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(1), out double df) ||
                df < 1 ||
                df > int.MaxValue)
            {
                return ExpressionValue.Null;
            }
            // Degrees of freedom are floored to an integer; the upper bound check above keeps the
            // cast within int range.
            int intDf = (int)Math.Floor(df);
            if(intDf < 1)
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(2), out double tails) ||
                tails < 0 ||
                tails > 2)
            {
                return ExpressionValue.Null;
            }

            // The tails argument is floored and must end up as 1 or 2; values such as 0.5 floor to
            // 0 and give Null.
            int intTails = (int)Math.Floor(tails);
            bool twoTails;
            switch(intTails)
            {
                case 1:
                    twoTails = false;
                    break;
                case 2:
                    twoTails = true;
                    break;

                default:
                    return ExpressionValue.Null;
            }

            return ExpressionValue.Create(TDist(x, intDf, twoTails));
        }

        /// <summary>
        /// Doubles the one-tailed probability when two tails are requested.
        /// </summary>
        private static double TDist(double x, int degreesOfFreedom, bool twoTails)
        {
            // We can calculate the two-tailed result by doubling the one-tailed result

            double result = TDist(x, degreesOfFreedom);

            if(twoTails)
            {
                result *= 2;
            }

            return result;
        }

        /// <summary>
        /// Computes the upper-tail probability P(T &gt; x) from a finite trigonometric series in
        /// theta = atan(x / sqrt(df)), with separate sums for odd and even degrees of freedom, and
        /// returns 1 minus the cumulative value.
        /// </summary>
        private static double TDist(double x, int degreesOfFreedom)
        {
            double result;
            if(degreesOfFreedom == 1)
            {
                // With one degree of freedom the cumulative value has the closed form 0.5 +
                // atan(x) / pi; x = 1 gives 0.75, so the one-tailed result is 0.25.
                result = 0.5 + Math.Atan(x) / Math.PI;
            }
            else
            {
                // theta maps x onto an angle, and the series below is in powers of cos squared
                // theta.
                double theta = Math.Atan(x / Math.Sqrt(degreesOfFreedom));
                double cosTheta = Math.Cos(theta);
                double cosThetaSquared = Math.Pow(cosTheta, 2);

                double pValue;
                // For odd df the sum starts at cos theta and adds terms from j = 5 upward; df = 3
                // uses cos theta alone.
                if(degreesOfFreedom % 2 == 1)
                {
                    pValue = cosTheta;
                    double factor = pValue;
                    for(int j = 5; j <= degreesOfFreedom; j += 2)
                    {
                        factor *= ((double)(j - 3) / (j - 2)) * cosThetaSquared;
                        pValue += factor;
                    }
                    result = 0.5 + (theta + Math.Sin(theta) * pValue) / Math.PI;
                }
                else
                {
                    pValue = 1;
                    double factor = pValue;
                    for(int j = 4; j <= degreesOfFreedom; j += 2)
                    {
                        factor *= ((double)(j - 3) / (j - 2)) * cosThetaSquared;
                        pValue += factor;
                    }
                    // For even df the sum starts at 1. Example: df = 2 and x = 1 give sin theta =
                    // 1/sqrt(3), a cumulative value of 0.5 + 0.2887, and an upper tail of about
                    // 0.2113.
                    result = 0.5 + Math.Sin(theta) * pValue * 0.5;
                }
            }

            // Converts the cumulative value into the upper-tail probability returned to callers.
            return 1 - result;
        }

        /// <summary>
        /// Inverse of the two-tailed t-distribution: returns the non-negative x whose two-tailed
        /// probability equals the given probability, which must lie in (0, 1].
        /// </summary>
        public static ExpressionValue TInv(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double probability) ||
                probability <= 0 ||
                probability > 1)
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(1), out double df) ||
                df < 1 ||
                df > int.MaxValue)
            {
                return ExpressionValue.Null;
            }
            int intDf = (int)Math.Floor(df);
            if(intDf < 1)
            {
                return ExpressionValue.Null;
            }

            return ExpressionValue.Create(TInv(probability, intDf));
        }

        /// <summary>
        /// Solves 2 * TDist(x, df) = p for x on the interval [0, 1000] with the false-position
        /// solver, allowing 1000 iterations and a relative width tolerance of 5e-15.
        /// </summary>
        private static double TInv(double p, int degreesOfFreedom)
        {
            double result = FalseIterationMethod(
                0, 1000, 1000, 5e-15, x => TInvGuess(x, degreesOfFreedom, p));

            return result;
        }

        private static double TInvGuess(double x, int degreesOfFreedom, double p)
        {
            double result;
            if(x < 0)
            {
                result = 1 - x - p;
            }
            else
            {
                result = 2 * TDist(x, degreesOfFreedom) - p;
            }
            return result;
        }

        /// <summary>
        /// Maps a trial point to the value whose root the solver looks for.
        /// </summary>
        private delegate double GuessMethod(double p);

        /// <summary>
        /// Root finder by false position that halves the function value kept at one end when the
        /// same end is replaced twice in a row, the Illinois variant, so a stuck endpoint cannot
        /// slow convergence.
        /// </summary>
        private static double FalseIterationMethod(
            double lo, double hi, int maxIterations, double closeEnough, GuessMethod guesser)
        {
            int stage = 0;
            double result = 0;

            double fLo = guesser(lo);
            double fHi = guesser(hi);

            for(int iterations = 1; iterations <= maxIterations; ++iterations)
            {
                // The secant line through (lo, fLo) and (hi, fHi) crosses zero at this point; it
                // becomes the new trial point and also the answer if the loop stops here.
                result = (fLo * hi - fHi * lo) / (fLo - fHi);

                // The loop stops when the bracket is narrow relative to its midpoint scale; this
                // test runs before the new point is evaluated.
                if(Math.Abs(hi - lo) < closeEnough * Math.Abs(hi + lo))
                {
                    break;
                }

                double fRegulaFalsi = guesser(result);
                // Sharing a sign with fHi means the root lies between lo and the new point, so hi
                // moves. If hi also moved on the previous step, fLo is halved to pull the next
                // estimate toward lo.
                if(fRegulaFalsi * fHi > 0)
                {
                    hi = result;
                    fHi = fRegulaFalsi;
                    if(stage == -1)
                    {
                        fLo /= 2;
                    }
                    stage = -1;
                }
                else if(fLo * fRegulaFalsi > 0)
                {
                    lo = result;
                    fLo = fRegulaFalsi;
                    if(stage == 1)
                    {
                        fHi /= 2;
                    }
                    stage = 1;
                }
                else
                {
                    // Reached when the new point matches neither end's sign, for example when its
                    // value is exactly zero, so the current result is returned.
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Formats a number or date with an optional .NET format string and
        /// ExpressionValueConstants.FormatProvider; strings are returned unchanged.
        /// </summary>
        public static ExpressionValue Text(IExpressionValueSource values)
        {
            // Without a second argument the format stays null, which the .NET ToString overloads
            // treat as the general format.
            string format = null;
            if(values.Count > 1)
            {
                format = values.GetValue(1).AsString();
            }

            var value = values.GetValue(0);
            string result;
            switch(value.Type)
            {
                case ExpressionValueType.Double:
                    result = value.AsNullableDouble().Value.ToString(format, ExpressionValueConstants.FormatProvider);
                    break;
                case ExpressionValueType.String:
                    result = value.AsString();
                    break;
                case ExpressionValueType.DateTime:
                    result = value.AsNullableDate().Value.ToString(format, ExpressionValueConstants.FormatProvider);
                    break;
                default:
                    return ExpressionValue.Null;
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Bitwise AND of two integers. A None operand passes TryGetDouble as 0 and is then
        /// accepted as 0 by the range and integer checks.
        /// </summary>
        public static ExpressionValue BitAnd(IExpressionValueSource values)
        {
            // These functions return null if 'a' is not an integer between 0 and
            // 2^48 - 1.

            long[] values2 = new long[2];
            for(int i = 0; i < 2; i++)
            {
                if(!TryGetDouble(values.GetValue(i), out double value))
                {
                    return ExpressionValue.Null;
                }

                // 281474976710655 is the upper limit for operands, so every accepted value fits in
                // a long without loss.
                if(value < 0 || value > 281474976710655)
                {
                    return ExpressionValue.Null;
                }
                // Casting to long and comparing with the original rejects fractional inputs such
                // as 2.5, whose cast gives 2.
                values2[i] = (long)value;
                if(values2[i] != value)
                {
                    return ExpressionValue.Null;
                }
            }
            return ExpressionValue.Create(values2[0] & values2[1]);
        }

        /// <summary>
        /// Bitwise OR of two integers, with the same operand checks as BitAnd: each must be a whole
        /// number from 0 to 281474976710655.
        /// </summary>
        public static ExpressionValue BitOr(IExpressionValueSource values)
        {
            long[] values2 = new long[2];
            for(int i = 0; i < 2; i++)
            {
                if(!TryGetDouble(values.GetValue(i), out double value))
                {
                    return ExpressionValue.Null;
                }

                if(value < 0 || value > 281474976710655)
                {
                    return ExpressionValue.Null;
                }
                values2[i] = (long)value;
                if(values2[i] != value)
                {
                    return ExpressionValue.Null;
                }
            }
            return ExpressionValue.Create(values2[0] | values2[1]);
        }

        /// <summary>
        /// Bitwise XOR of two integers, with the same operand checks as BitAnd.
        /// </summary>
        public static ExpressionValue BitXor(IExpressionValueSource values)
        {
            long[] values2 = new long[2];
            for(int i = 0; i < 2; i++)
            {
                if(!TryGetDouble(values.GetValue(i), out double value))
                {
                    return ExpressionValue.Null;
                }

                if(value < 0 || value > 281474976710655)
                {
                    return ExpressionValue.Null;
                }
                values2[i] = (long)value;
                if(values2[i] != value)
                {
                    return ExpressionValue.Null;
                }
            }
            return ExpressionValue.Create(values2[0] ^ values2[1]);
        }

        /// <summary>
        /// Shifts an integer left by the second argument's amount; a negative amount shifts right
        /// instead. Example: BitLShift(3, 2) gives 12 and BitLShift(12, -2) gives 3.
        /// </summary>
        public static ExpressionValue BitLShift(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }

            if(value < 0 || value > 281474976710655)
            {
                return ExpressionValue.Null;
            }
            long value2 = (long)value;
            if(value2 != value)
            {
                return ExpressionValue.Null;
            }

            double shift;
            if(!TryGetDouble(values.GetValue(1), out shift))
            {
                return ExpressionValue.Null;
            }

            // Shift amounts of magnitude 54 or more are rejected before the shift is applied.
            if(Math.Abs(shift) >= 54)
            {
                return ExpressionValue.Null;
            }

            // The shift amount is truncated toward zero, so 2.9 shifts by 2 and -2.9 by -2.
            int shift2 = (int)shift;
            long result;
            if(shift2 >= 0)
            {
                result = value2 << shift2;
            }
            else
            {
                result = value2 >> -shift2;
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Shifts an integer right by the second argument's amount, or left when the amount is
        /// negative, with the same operand and shift-range checks as BitLShift.
        /// </summary>
        public static ExpressionValue BitRShift(IExpressionValueSource values)
        {
            // From http://office.microsoft.com/en-gb/excel-help/what-hlp010342951.aspx
            // "The shifted values are calculated as 'floor(number/2^k)' where
            // 'number' is the value of the first input, and 'k' is the number shift
            // amount specified in shift_amount."

            if(!TryGetDouble(values.GetValue(0), out double value))
            {
                return ExpressionValue.Null;
            }

            if(value < 0 || value > 281474976710655)
            {
                return ExpressionValue.Null;
            }
            long value2 = (long)value;
            if(value2 != value)
            {
                return ExpressionValue.Null;
            }

            double shift;
            if(!TryGetDouble(values.GetValue(1), out shift))
            {
                return ExpressionValue.Null;
            }

            if(Math.Abs(shift) >= 54)
            {
                return ExpressionValue.Null;
            }

            // A truncated non-negative shift divides by 2^k and drops the remainder: BitRShift(13,
            // 2) gives 3.
            int shift2 = (int)shift;
            long result;
            if(shift2 >= 0)
            {
                result = value2 >> shift2;
            }
            else
            {
                result = value2 << -shift2;
            }
            return ExpressionValue.Create(result);
        }

        /// <summary>
        /// Uniform random number in [0, 1) from a new Random instance created for each call.
        /// </summary>
        public static ExpressionValue Rand(IExpressionValueSource values)
        {
            return ExpressionValue.Create(new Random().NextDouble());
        }

        /// <summary>
        /// Random integer between the two bounds, inclusive; both bounds must fall within the int
        /// range and the top must not be below the bottom.
        /// </summary>
        public static ExpressionValue RandBetween(IExpressionValueSource values)
        {
            if(!TryGetDouble(values.GetValue(0), out double bottom) ||
                bottom < int.MinValue ||
                bottom > int.MaxValue)
            {
                return ExpressionValue.Null;
            }

            if(!TryGetDouble(values.GetValue(1), out double top) ||
                top < int.MinValue ||
                top > int.MaxValue)
            {
                return ExpressionValue.Null;
            }

            // A negative difference means top is below bottom and gives Null; equal bounds always
            // produce that single value.
            double difference = top - bottom;
            if(difference < 0)
            {
                return ExpressionValue.Null;
            }

            int lowerBound = (int)Math.Ceiling(bottom);
            // Random.Next excludes its upper bound, hence the + 1. Example: bottom 1 and top 6
            // give Next(1, 7), which yields 1 to 6.
            int upperBound = lowerBound + (int)Math.Ceiling(difference) + 1;

            var value = new Random().Next(lowerBound, upperBound);
            return ExpressionValue.Create(value);
        }

        /// <summary>
        /// Encodes the argument's string form for HTML using WebUtility.HtmlEncode.
        /// </summary>
        public static ExpressionValue HtmlEncode(IExpressionValueSource values)
        {
            return ExpressionValue.Create(WebUtility.HtmlEncode(
                values.GetValue(0).AsString()));
        }

        /// <summary>
        /// Reads an argument as a double for the single-value math functions; it fails only when
        /// the value's type is not None yet AsNullableDouble yields no value.
        /// </summary>
        private static bool TryGetDouble(ExpressionValue expressionValue, out double outValue)
        {
            outValue = 0;

            // A None value skips the conversion and succeeds with the 0 already assigned, which is
            // why None arguments act as zero in Power, Exp, Ceiling and similar functions.
            if(expressionValue.Type != ExpressionValueType.None)
            {
                var value = expressionValue.AsNullableDouble();
                if(!value.HasValue)
                {
                    return false;
                }
                outValue = value.Value;
            }

            return true;
        }

        /// <summary>
        /// Helper that converts an expression value to a boolean, FALSE if invalid.
        /// </summary>
        private static bool TryGetBoolean(ExpressionValue expressionValue, out bool outValue)
        {
            // None succeeds with false, numbers and dates succeed with "nonzero is true", and
            // every other type fails with false, which If, Not and TextJoin each handle in their
            // own way.
            switch(expressionValue.Type)
            {
                case ExpressionValueType.None:
                    outValue = false;
                    break;
                case ExpressionValueType.Double:
                case ExpressionValueType.DateTime:
                    outValue = (expressionValue.AsNullableDouble().Value == 0) ? false : true;
                    break;
                default:
                    outValue = false;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps a nullable double array as a value source for the double?[] overloads, turning
        /// null entries into ExpressionValue.Null. The source gets a null name table, since these
        /// overloads never look names up.
        /// </summary>
        private static IExpressionValueSource LoadValuesFromNullableDoubles(double?[] values)
        {
            var pValues = new ExpressionValue[values.Length];
            for(int i = 0; i < values.Length; i++)
            {
                if(values[i].HasValue)
                {
                    pValues[i] = ExpressionValue.Create(values[i].Value);
                }
                else
                {
                    pValues[i] = ExpressionValue.Null;
                }
            }

            return new ExpressionValueSource_Values(pValues, null);
        }

        /// <summary>
        /// Collects the numeric values from count arguments starting at index, optionally sorted
        /// ascending, into an array holding exactly those numbers.
        /// </summary>
        private static double[] GetNonNullDoubles(
            IExpressionValueSource values, int index, int count, bool doSort)
        {
            double[] result = new double[count];

            int numbers = 0;
            for(int i = index; i < index + count; i++)
            {
                var value = values.GetValue(i).AsNullableDouble();
                if(value.HasValue)
                {
                    result[numbers] = value.Value;
                    numbers++;
                }
            }

            if(doSort && numbers > 1)
            {
                // Only the filled prefix is sorted, so the unused zero slots at the end of the
                // buffer never mix with the real numbers.
                Array.Sort(result, 0, numbers);
            }

            // Trimming to the number of values found means callers can use Length as the count of
            // numeric arguments.
            Array.Resize(ref result, numbers);
            return result;
        }
    }
}

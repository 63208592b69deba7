/*
 * Tests the formula evaluator through Expression.Parse and Evaluate against a fixed name table:
 * operator precedence, names, strings, dates, functions and parse errors. Eval renders every
 * result with AsString, so a null result (as for 1 / 0) matches a null expected value.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Expressions;
using Xunit;

namespace AMS.Tests
{
    public class ExpressionTests
    {
        sealed class Names : Dictionary<string, ExpressionValue>, IExpressionNameTable
        {
            /// <summary>
            /// Names ignore case, so [First Name] and first name find the same entry.
            /// </summary>
            public Names() : base(StringComparer.OrdinalIgnoreCase) { }
            /// <summary>
            /// An unknown name gives ExpressionValue.Null instead of throwing; the Missing case
            /// still expects 160.
            /// </summary>
            public ExpressionValue GetValue(string name) => TryGetValue(name, out var v) ? v : ExpressionValue.Null;
        }

        static readonly Names Table = new Names { ["Weight"] = ExpressionValue.Create(80), ["First Name"] = ExpressionValue.Create("Ann") };

        static string Eval(string formula) => Expression.Parse(formula, null).Evaluate(Table).AsString();

        /// <summary>
        /// Worked cases: 1 + 2 * 3 ^ 2 is 1 + 2 * 9 = 19; -2 ^ 2 is 4, so the minus applies before
        /// the power; 7.9 \ 2.5 + 7 Mod 4 is 3 + 3 = 6, the quotient 3.16 cut to 3.
        /// </summary>
        [Theory]
        [InlineData("=1 + 2 * 3 ^ 2", "19")]
        [InlineData("(1 + 2) * 3", "9")]
        [InlineData("-2 ^ 2", "4")]
        [InlineData("10 - 4 - 3", "3")]
        [InlineData("7.9 \\ 2.5 + 7 Mod 4", "6")]
        [InlineData("1 / 0", null)]
        [InlineData("Weight * 2 - Missing", "160")]
        [InlineData("\"a\"\"b\" & [First Name] & 1 + 1", "a\"bAnn2")]
        [InlineData("Weight > 50 And Not \"abc\" = \"ABC\"", "0")]
        [InlineData("\"10\" > \"9\" Or 1 > 2", "1")]
        [InlineData("If(Weight >= 80, Upper(Left([First Name], 2)), \"no\")", "AN")]
        public void EvaluatesWithPrecedenceNamesAndFunctions(string formula, string expected)
        {
            Assert.Equal(expected, Eval(formula));
        }

        [Fact]
        public void DatesStayDatesOnlyWhileOneDateIsInTheSum()
        {
            // 2020 is a leap year, so February 28 plus 2 days passes the 29th and lands on March
            // 1.
            Assert.Equal(new DateTime(2020, 3, 1), Expression.Parse("#2020-02-28# + 2", null).Evaluate(Table).AsNullableDate());
            // Subtracting one date from another gives a Double, not a date.
            Assert.Equal(ExpressionValueType.Double, Expression.Parse("#2020-03-01# - #2020-02-28#", null).Evaluate(Table).Type);
        }

        [Theory]
        [InlineData("1 +")]
        [InlineData("(1 + 2")]
        [InlineData("Nope(1)")]
        [InlineData("If(1, 2)")]
        [InlineData("[Weight")]
        public void BadFormulasFailToParse(string formula)
        {
            Assert.False(Expression.TryParse(formula, null, out _, out string error));
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}

/*
 * Checks how SqlBuilder writes literal values into SQL text for a builder set up like SQLite. It
 * covers quoted strings, booleans in two forms, dates with and without milliseconds or time, and
 * values written by a type given separately.
 */
using System;
using DalneTor.Metadata;
using Xunit;

namespace AMS.Tests
{
    public class SqlBuilderTests
    {
        /// <summary>
        /// The output below shows single quotes around strings and binary written as X'…'. The flag
        /// switches booleans from numbers to quoted letters.
        /// </summary>
        static SqlBuilder Sqlite(bool booleansAsStrings = false) => new SqlBuilder('\'', "", "X'", "'", "X''", booleansAsStrings);

        [Fact]
        public void StringLiteralsDoubleTheirQuotes()
        {
            Assert.Equal("'O''Brien'", Sqlite().AppendValue("O'Brien").ToString());
        }

        [Fact]
        public void BooleansFollowTheDialect()
        {
            Assert.Equal("1", Sqlite().AppendValue(true).ToString());
            // By default true is written as 1; with booleans as strings, false becomes 'N'.
            Assert.Equal("'N'", Sqlite(true).AppendValue(false).ToString());
        }

        [Fact]
        public void DatesKeepMillisecondsOnlyWhenPresent()
        {
            Assert.Equal("'2020-01-02 03:04:05'", Sqlite().AppendValue(new DateTime(2020, 1, 2, 3, 4, 5)).ToString());
            // Milliseconds are appended only when nonzero, so 250 ms gives ".250", while a whole
            // second gives none.
            Assert.Equal("'2020-01-02 03:04:05.250'", Sqlite().AppendValue(new DateTime(2020, 1, 2, 3, 4, 5, 250)).ToString());
            // Passing false drops the time part and keeps only the date.
            Assert.Equal("'2020-01-02'", Sqlite().AppendValue(new DateTime(2020, 1, 2, 3, 4, 5), false).ToString());
        }

        [Fact]
        public void UntypedValuesDispatchOnTheGivenType()
        {
            // Each byte becomes two hex digits: 171 gives AB, 0 gives 00 and 1 gives 01.
            Assert.Equal("X'AB0001'", Sqlite().AppendValue(new byte[] { 171, 0, 1 }, typeof(byte[])).ToString());
            // An enum is written as its number, so Wednesday gives 3. Decimal is not handled and
            // throws.
            Assert.Equal("3", Sqlite().AppendValue(DayOfWeek.Wednesday, typeof(DayOfWeek)).ToString());
            Assert.Throws<ArgumentOutOfRangeException>(() => Sqlite().AppendValue(1m, typeof(decimal)));
        }
    }
}

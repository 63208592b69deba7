/*
 * Holds the shared base date for serial-day conversion and the invariant culture used when
 * formatting values as text.
 */
using System;
using System.Globalization;

namespace FenlaNor.AMS.Expressions
{
    public static class ExpressionValueConstants
    {
        public static readonly DateTime ExcelBaseDate = new DateTime( 1899, 12, 31 );
        internal static readonly IFormatProvider FormatProvider = CultureInfo.InvariantCulture;
    }
}

/*
 * Wraps a double and converts it to and from a date by counting serial days from ExcelBaseDate.
 * AsNullableDate returns null for negative numbers, for numbers from 60 up to but not including
 * 61, and for results outside the range of DateTime. Against other types, numbers order after null
 * and before strings, and against dates they compare by serial number.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    internal sealed class ExpressionValueDouble : ExpressionValue
    {
        private readonly double _value;

        public ExpressionValueDouble( double value )
        {
            _value = value;
        }
        public override ExpressionValueType Type
        {
            get
            {
                return ExpressionValueType.Double;
            }
        }
        public override double? AsNullableDouble()
        {
            return _value;
        }
        public override DateTime? AsNullableDate()
        {
            int r;
            // An r of -1 marks input that has no date. Values of 61 and above shift down by one
            // day. For example, 59 gives 1900-02-28, 60.5 gives null, and 61 gives base plus 60
            // days, which is 1900-03-01.
            if ( _value < 0.0 )
            {
                r = -1;
            }
            else if ( _value < 60.0 )
            {
                r = 0;
            }
            else if ( _value < 61.0 )
            {
                r = -1;
            }
            else
            {
                r = 1;
            }
            if ( r >= 0 )
            {
                // AddDays throws when the resulting date falls outside the range of DateTime. The
                // exception is caught here, so the method returns null instead.
                try
                {
                    DateTime baseDate = ExpressionValueConstants.ExcelBaseDate;
                    return baseDate.AddDays( _value - r );
                }
                catch ( ArgumentOutOfRangeException )
                {
                    // out of range
                }
            }
            return null;
        }
        public override string AsString()
        {
            return _value.ToString( ExpressionValueConstants.FormatProvider );
        }
        public override int CompareTo( ExpressionValue value )
        {
            switch ( value.Type )
            {
                case ExpressionValueType.None:
                    return 1;
                case ExpressionValueType.Double:
                    // If the difference is NaN, Math.Sign throws ArithmeticException.
                    return Math.Sign( _value - value.AsNullableDouble().Value );
                case ExpressionValueType.String:
                    return -1;
                case ExpressionValueType.DateTime:
                    // Dates are turned into serial day numbers, so 61 equals 1900-03-01.
                    return Math.Sign( _value - value.AsNullableDouble().Value );
                default:
                    throw new ArgumentOutOfRangeException( "value", "Unexpected value type = " + value.Type.ToString() );
            }
        }
        public override ExpressionValue Clone()
        {
            return new ExpressionValueDouble( _value );
        }
    }
}

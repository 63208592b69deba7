/*
 * Wraps a DateTime and converts it to a serial day number counted from ExcelBaseDate, keeping the
 * time of day as a fraction. Dates order after null and after strings, and against doubles they
 * compare by serial number.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    internal sealed class ExpressionValueDateTime : ExpressionValue
    {
        private readonly DateTime _value;

        public ExpressionValueDateTime( DateTime value )
        {
            _value = value;
        }
        public override ExpressionValueType Type
        {
            get
            {
                return ExpressionValueType.DateTime;
            }
        }
        public override double? AsNullableDouble()
        {
            int r;
            // Dates before 1900-03-01 add nothing and later dates add one. For example, 1900-01-01
            // gives 1 and 1900-03-01 gives 60 + 1 = 61, which matches the day numbers that
            // ExpressionValueDouble.AsNullableDate maps back.
            if ( _value < new DateTime( 1900, 3, 1 ) )
            {
                r = 0;
            }
            else
            {
                r = 1;
            }
            return (_value - ExpressionValueConstants.ExcelBaseDate).TotalDays + r;
        }
        public override DateTime? AsNullableDate()
        {
            return _value;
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
                    // Both sides go through AsNullableDouble, so a date and a number compare by
                    // serial day.
                    return Math.Sign( this.AsNullableDouble().Value - value.AsNullableDouble().Value );
                case ExpressionValueType.String:
                    return 1;
                case ExpressionValueType.DateTime:
                    return DateTime.Compare( _value, value.AsNullableDate().Value );
                default:
                    throw new ArgumentOutOfRangeException( "value", "Unexpected value type = " + value.Type.ToString() );
            }
        }
        /// <summary>
        /// The wrapped DateTime is a value type, so the clone copies it.
        /// </summary>
        public override ExpressionValue Clone()
        {
            return new ExpressionValueDateTime( _value );
        }
    }
}

/*
 * Wraps a string as an expression value and converts it on demand: to a number using a fixed set
 * of number styles and the shared format provider, or to a date by direct parsing with a numeric
 * fallback. When compared with another string, numeric order is used if both parse as numbers,
 * otherwise case-insensitive ordinal text order.
 */
using System;
using System.Globalization;

namespace FenlaNor.AMS.Expressions
{
    internal sealed class ExpressionValueString : ExpressionValue
    {
        // Fields
        private readonly string _value;

        // Constructors
        public ExpressionValueString(string value)
        {
            _value = value;
        }

        // Override properties
        public override ExpressionValueType Type => ExpressionValueType.String;

        // Overrides
        public override double? AsNullableDouble()
        {
            // Currency symbols and hex are not accepted. A null string or a failed parse yields
            // null rather than throwing.
            if (double.TryParse(_value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, ExpressionValueConstants.FormatProvider, out var result))
            {
                return new double?(result);
            }
            return null;
        }

        public override DateTime? AsNullableDate()
        {
            if (DateTime.TryParse(_value, ExpressionValueConstants.FormatProvider, DateTimeStyles.None, out var result))
            {
                return new DateTime?(result);
            }
            var num = AsNullableDouble();
            if (num.HasValue)
            {
                // A numeric string falls back to the date conversion of a value created from that
                // number.
                return Create(num.Value).AsNullableDate();
            }
            return null;
        }

        public override string AsString()
        {
            return _value;
        }

        public override int CompareTo(ExpressionValue value)
        {
            var type = value.Type;
            // Across types, a string sorts after None and Double values and before DateTime
            // values, whatever its content.
            switch (type)
            {
                case ExpressionValueType.None:
                    return 1;
                case ExpressionValueType.Double:
                    return 1;
                case ExpressionValueType.String:
                    var num = AsNullableDouble();
                    if (num.HasValue)
                    {
                        var num2 = value.AsNullableDouble();
                        if (num2.HasValue)
                        {
                            // Math.Sign keeps the result within -1..1. For example, "10" against
                            // "9" gives 1, while ordinal text order would give -1.
                            return Math.Sign(num.Value - num2.Value);
                        }
                    }
                    return string.Compare(_value, value.AsString(), StringComparison.OrdinalIgnoreCase);
                case ExpressionValueType.DateTime:
                    return -1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), "Unexpected value type = " + value.Type);
            }
        }

        public override ExpressionValue Clone()
        {
            // The copy can share the same string because strings are immutable.
            return new ExpressionValueString(_value);
        }
    }
}

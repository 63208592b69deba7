/*
 * Defines the abstract base for runtime values, with factory methods that wrap a double, string or
 * DateTime in the matching subclass and a shared singleton for null. Comparison is dispatched to
 * the subclass on the left operand, which decides the order between different value types. Boolean
 * results are represented as the doubles 1.0 and 0.0.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    public abstract class ExpressionValue : IComparable, IComparable<ExpressionValue>
    {
        private static readonly ExpressionValueDouble _zero = new ExpressionValueDouble( 0.0 );
        private static readonly ExpressionValueDouble _true = new ExpressionValueDouble( 1.0 );
        /// <summary>
        /// False reuses the _zero instance, so False and Zero are the same object. Static fields
        /// initialise in textual order, so this line must stay below _zero or it would read null.
        /// </summary>
        private static readonly ExpressionValueDouble _false = _zero;

        public static ExpressionValue Null
        {
            get
            {
                return ExpressionValueNull.Instance;
            }
        }
        internal static ExpressionValue True
        {
            get
            {
                return _true;
            }
        }
        internal static ExpressionValue False
        {
            get
            {
                return _false;
            }
        }
        internal static ExpressionValue Zero
        {
            get
            {
                return _zero;
            }
        }
        public static ExpressionValue Create( double value )
        {
            return new ExpressionValueDouble( value );
        }
        public static ExpressionValue Create( string value )
        {
            return new ExpressionValueString( value );
        }
        public static ExpressionValue Create( DateTime value )
        {
            return new ExpressionValueDateTime( value );
        }
        /// <summary>
        /// value1 must not be null, because the call is made on it.
        /// </summary>
        public static int Compare( ExpressionValue value1, ExpressionValue value2 )
        {
            return value1.CompareTo(value2);
        }

        protected ExpressionValue()
        {
        }
        public abstract ExpressionValueType Type { get; }
        public abstract double? AsNullableDouble();
        public abstract DateTime? AsNullableDate();
        public abstract string AsString();
        public abstract int CompareTo(ExpressionValue value);
        public abstract ExpressionValue Clone();
        /// <summary>
        /// The cast throws InvalidCastException when the argument is not an ExpressionValue.
        /// </summary>
        int IComparable.CompareTo( object compareTo )
        {
            return this.CompareTo( (ExpressionValue)compareTo );
        }
    }
}

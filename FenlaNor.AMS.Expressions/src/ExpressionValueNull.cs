/*
 * Represents the null value as one shared instance that returns null for every conversion. Null
 * equals itself and orders below every other type.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    internal sealed class ExpressionValueNull : ExpressionValue
    {
        /// <summary>
        /// The constructor is private and Clone returns this same field, so there is only ever one
        /// null instance. Code can therefore test for null by checking Type == None.
        /// </summary>
        private static ExpressionValueNull _instance = new ExpressionValueNull();

        private ExpressionValueNull()
        {
        }
        public static ExpressionValueNull Instance
        {
            get
            {
                return _instance;
            }
        }
        public override ExpressionValueType Type
        {
            get
            {
                return ExpressionValueType.None;
            }
        }
        public override double? AsNullableDouble()
        {
            return null;
        }
        public override DateTime? AsNullableDate()
        {
            return null;
        }
        public override string AsString()
        {
            // Returns a null reference, not an empty string.
            return null;
        }
        public override int CompareTo( ExpressionValue value )
        {
            switch ( value.Type )
            {
                case ExpressionValueType.None:
                    return 0;
                case ExpressionValueType.Double:
                case ExpressionValueType.String:
                case ExpressionValueType.DateTime:
                    return -1;
                default:
                    throw new ArgumentOutOfRangeException( "value", "Unexpected value type = " + value.Type.ToString() );
            }
        }
        public override ExpressionValue Clone()
        {
            return _instance;
        }
    }
}

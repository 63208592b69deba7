/*
 * Mutable descriptor that pairs an expression with an index, name and value type. The constructor
 * sets Name to empty and ValueType to Unknown, while Expression starts null.
 */
using System;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class OutputExpression
    {
        public OutputExpression()
        {
            Name = string.Empty;
            ValueType = FPValueType.Unknown;
        }

        public Expression Expression { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        public FPValueType ValueType { get; set; }
    }
}

/*
 * Holds a named value with separate int, string, double and DateTime fields that nothing ties
 * together.
 */
namespace FenlaNor.AMS.AMSData
{
    using System;

    public sealed class ModelValue
    {
        public string Name { get; set; }

        public int IntValue { get; set; }

        public string StringValue { get; set; }

        public double DoubleValue { get; set; }

        public DateTime DateTimeValue { get; set; }
    }
}

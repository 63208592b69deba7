/*
 * Carries one field value tagged with Type. Nothing in the class links Type to the property that
 * holds the value, so each property is set on its own and unset ones keep their defaults.
 */
using System;

using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
// must not use FenlaNor.AMS.AMSData;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Field value, tagged with type.
    /// </summary>
    public class TypedValue
    {
        public FieldValueType Type { get; set; }

        public int Int32Value { get; set; }

        public string StringValue { get; set; }

        public bool BoolValue { get; set; }

        public DateTime DateTimeValue { get; set; }

        public double DoubleValue { get; set; }

        public Soreness Soreness { get; set; }

        public MediaFile File { get; set; }
    }
}

/*
 * Pairs one layout field with its value, held untyped as object.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class LayoutFieldToValue
    {
        public LayoutField LayoutField { get; set; }

        public object Value { get; set; }
    }
}

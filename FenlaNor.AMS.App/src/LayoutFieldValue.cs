using System;

using FenlaNor.AMS.Metadata;
// must not use FenlaNor.AMS.AMSData

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Layout Index with field value
    /// </summary>
    public class LayoutFieldValue
    {
        /// <summary>
        /// Gets or sets the layout field.
        /// </summary>
        public LayoutField LayoutField { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public TypedValue Value { get; set; }
    }
}

using System;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The evaluate formula event args.
    /// </summary>
    public class EvaluateFormulaEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the layout field.
        /// </summary>
        public LayoutField LayoutField { get; set; }

        /// <summary>
        /// Gets or sets the field option name.
        /// </summary>
        public string FieldOptionName { get; set; }
    }
}

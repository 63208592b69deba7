/*
 * Mutable holder for one evaluated formula output tied to a layout field and layout. Ids default
 * to FP.UnknownId, strings to empty rather than null, and enums to Unknown.
 */
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class FormulaResult
    {
        public int LayoutFieldId { get; set; } = FP.UnknownId;
        public int LayoutId { get; set; } = FP.UnknownId;
        /// <summary>
        /// Color has no initializer, so it starts at 0.
        /// </summary>
        public int Color { get; set; }
        public string Value { get; set; } = string.Empty;
        public string FieldOptionName { get; set; } = string.Empty;
        public FPControlType ControlType { get; set; } = FPControlType.Unknown;
        public FormulaType FormulaType { get; set; } = FormulaType.Unknown;
    }
}

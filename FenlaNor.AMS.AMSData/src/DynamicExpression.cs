/*
 * Holds one formula-driven field: its layout and field position, formula kind and text, display
 * control, and a Value slot that the constructor does not fill.
 */
namespace FenlaNor.AMS.AMSData
{
    using FenlaNor.AMS.Expressions;
    using System;
    using FenlaNor.AMS.Metadata;

    public sealed class DynamicExpression
    {
        public DynamicExpression(FormulaType type, int layoutId, int layoutFieldId, int fieldIndex, string text, FPControlType controlType)
        {
            ControlType = controlType;
            Type = type;
            LayoutId = layoutId;
            LayoutFieldId = layoutFieldId;
            FieldIndex = fieldIndex;
            Text = text;
            FieldOptionName = string.Empty;
        }

        public int FieldIndex { get; set; }
        public int LayoutId { get; set; }
        public int LayoutFieldId { get; set; }
        public string Text { get; set; }
        public FormulaType Type { get; set; }
        public ExpressionValue Value { get; set; }
        public string FieldOptionName { get; set; }

        /// <summary>
        /// The Label initializer runs before the constructor body, which always overwrites it with
        /// the controlType argument.
        /// </summary>
        public FPControlType ControlType { get; set; } = FPControlType.Label;
    }
}

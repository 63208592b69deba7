/*
 * Kinds of formula expression, numbered from 0 (visibility) to 9 (placeholder), with Unknown fixed
 * at 28.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum FormulaType
    {
        VisibleExpression,
        BackgroundColorExpression,
        ForegroundColorExpression,
        GoToExpression,
        ValueExpression,
        TopExpression,
        LeftExpression,
        WidthExpression,
        HeightExpression,
        PlaceholderExpression,
        Unknown = 28,
    }
}

namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using DalneTor.GameAnalysis.EventRef;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Collects the field names an expression needs. Only bindings contribute names; the other
    /// known types contribute none.
    /// </summary>
    internal static class ReportExpressionHelper
    {
        public static void GetReferencedFieldNames(SiteParametersContext siteParams, Sport sport, ReportExpression expression, ReportBreakdownType breakdownType, IExpressionFunctions externalFunctions, Func<int, IEventRefLevel> findEventRefLevel, List<string> fieldNames, ReportDefinition definition)
        {
            switch (expression.Type)
            {
                case ReportExpressionType.Binding:
                // The binding's data source is read as well, and a null DataSource throws there.
                ReportDataSourceHelper.GetReferencedFieldNames(siteParams, sport,  expression.DataSource, breakdownType, externalFunctions, findEventRefLevel, fieldNames, definition);
                fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, expression.BindingDisplayField, breakdownType, definition));
                // The data field is optional, so it is added only when set. The display field is
                // always looked up.
                if (!string.IsNullOrEmpty(expression.BindingDataField)) fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, expression.BindingDataField, breakdownType, definition));
                break;

                case ReportExpressionType.Literal_String:
                case ReportExpressionType.Literal_Double:
                case ReportExpressionType.Literal_Int32:
                case ReportExpressionType.Literal_DateTime:
                // Formulas add no field names here, even though they can be evaluated in
                // ReportExpressionDB.ResolveValue.
                case ReportExpressionType.Formula:
                case ReportExpressionType.SpecialFunctionCall_SubAction:
                case ReportExpressionType.SpecialFunctionCall_FieldResult:
                break;

                default:
                throw new InvalidOperationException("Unexpected expression type = " + expression.Type);
            }
        }

    }
}

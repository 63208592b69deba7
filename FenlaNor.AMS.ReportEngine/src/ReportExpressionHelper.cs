/*
 * Collects the data field names a report expression depends on by appending them to the caller's
 * list, without removing duplicates. Only bindings contribute names. The other types listed add
 * nothing, and unlisted types throw.
 */
namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using DalneTor.GameAnalysis.EventRef;
    using System;
    using System.Collections.Generic;

    internal static class ReportExpressionHelper
    {
        /// <summary>
        /// For a binding, names are appended in this order: fields from each breakdown of the
        /// binding's data source, then the display field, then the data field if one is set.
        /// </summary>
        public static void GetReferencedFieldNames(SiteParametersContext siteParams, Sport sport, ReportExpression expression, ReportBreakdownType breakdownType, IExpressionFunctions externalFunctions, Func<int, IEventRefLevel> findEventRefLevel, List<string> fieldNames, ReportDefinition definition)
        {
            switch (expression.Type)
            {
                case ReportExpressionType.Binding:
                ReportDataSourceHelper.GetReferencedFieldNames(siteParams, sport,  expression.DataSource, breakdownType, externalFunctions, findEventRefLevel, fieldNames, definition);
                fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, expression.BindingDisplayField, breakdownType, definition));
                // The data field is optional, so an empty or null value adds nothing.
                if (!string.IsNullOrEmpty(expression.BindingDataField)) fieldNames.AddRange(ReportResolver.GetReferencedFieldNames(siteParams, sport, expression.BindingDataField, breakdownType, definition));
                break;

                // These expression types do not add any field names in this method.
                case ReportExpressionType.LiteralString:
                case ReportExpressionType.LiteralDouble:
                case ReportExpressionType.LiteralInt32:
                case ReportExpressionType.LiteralDateTime:
                case ReportExpressionType.Formula:
                case ReportExpressionType.ControlReference:
                case ReportExpressionType.DataGridCellReference:
                break;

                default:
                throw new InvalidOperationException("Unexpected expression type = " + expression.Type);
            }
        }

    }
}

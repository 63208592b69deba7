/*
 * Converts report expressions between the internal ReportExpression model and a flat external
 * record holding a Type code plus one slot per kind of value. Inward, the Type code selects one
 * slot and its factory method; outward, every slot is copied, so unused slots still carry the
 * internal object's values. Data sources go through ReportDataSourceExternal, and dates travel as
 * strings from ToJavascriptDateTime.
 */
using DalneTor.Core;
using FenlaNor.AMS.Reporting;
using System;
using System.ComponentModel;
using System.Globalization;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportExpressionExternal
    {
        // Properties
        [DefaultValue(0)]
        public int Type { get; set; }
        public string LiteralStringValue { get; set; }
        public double LiteralDoubleValue { get; set; }
        public int LiteralInt32Value { get; set; }
        [DefaultValue("1901/01/01 00:00:00")]
        public string LiteralDateTimeValue { get; set; } = ToJavascriptDateTime(FP.UnknownDate);
        public string BindingDisplayField { get; set; }
        public string BindingDataField { get; set; }
        public string FormulaString { get; set; }
        public string ControlReferenceString { get; set; }
        public string DataGridCellReferenceString { get; set; }
        public ReportDataSourceExternal DataSource { get; set; }

        // Static Methods
        public static ReportExpression ToReportExpression(ReportExpressionExternal value)
        {
            // The int is cast without validation, so an unknown code reaches the default branch
            // and yields null, just as None_ does; a non-null input can therefore give a null
            // result.
            switch ((ReportExpressionType)value.Type)
            {
                case ReportExpressionType.None_:
                    return null;
                case ReportExpressionType.LiteralString:
                    return ReportExpression.CreateLiteral(value.LiteralStringValue);
                case ReportExpressionType.LiteralDouble:
                    return ReportExpression.CreateLiteral(value.LiteralDoubleValue);
                case ReportExpressionType.LiteralInt32:
                    return ReportExpression.CreateLiteral(value.LiteralInt32Value);
                case ReportExpressionType.LiteralDateTime:
                    // Unparseable text, including null or empty, falls back to FP.UnknownDate
                    // instead of throwing.
                    return ReportExpression.CreateLiteral(DateTime.TryParse(value.LiteralDateTimeValue, out var x) ? x : FP.UnknownDate);
                case ReportExpressionType.Binding:
                    // A missing data source stays null; otherwise it is converted to the internal
                    // type first.
                    return ReportExpression.CreateBinding(value.BindingDisplayField, value.BindingDataField, value.DataSource == null ? null : ReportDataSourceExternal.ToReportDataSource(value.DataSource));
                case ReportExpressionType.Formula:
                    return ReportExpression.CreateFormula(value.FormulaString);
                case ReportExpressionType.ControlReference:
                    return ReportExpression.CreateControlReference(value.ControlReferenceString);
                case ReportExpressionType.DataGridCellReference:
                    return ReportExpression.CreateDataGridCellReference(value.DataGridCellReferenceString);
                default:
                    return null;
            }
        }

        public static string ToJavascriptDateTime(DateTime date)
        {
            // The invariant culture fixes the separators as slashes and colons, with a four-digit
            // year and 24-hour time, whatever the current culture is.
            return date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static ReportExpressionExternal ToReportExpressionExternal(ReportExpression value)
        {
            // value must be non-null since its members are read directly; only the nested data
            // source is null-guarded.
            var result = new ReportExpressionExternal();
            result.Type = (int)value.Type;
            result.LiteralStringValue = value.LiteralStringValue;
            result.LiteralDoubleValue = value.LiteralDoubleValue;
            result.LiteralInt32Value = value.LiteralInt32Value;
            result.LiteralDateTimeValue = ToJavascriptDateTime(value.LiteralDateTimeValue);
            result.BindingDataField = value.BindingDataField;
            result.BindingDisplayField = value.BindingDisplayField;
            result.FormulaString = value.FormulaString;
            result.ControlReferenceString = value.ControlReferenceString;
            result.DataGridCellReferenceString = value.DataGridCellReferenceString;
            result.DataSource = value.DataSource == null ? null : ReportDataSourceExternal.ToReportDataSourceExternal(value.DataSource);
            return result;
        }
    }
}

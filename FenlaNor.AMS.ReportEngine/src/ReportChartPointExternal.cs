/*
 * Converts a chart point between its external form and the engine's ReportChartPoint, one static
 * method per direction. Each method builds a fresh target, converts the expression properties it
 * maps through ReportExpressionExternal, and copies the filter, linked-control and template
 * settings by plain assignment. A null expression on either side stays null instead of being
 * passed to the expression converter.
 */
using System.Linq;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartPointExternal
    {
        public ReportExpressionExternal? Argument { get; set; }
        /// <summary>
        /// ToReportChartPoint reads indexes 0 to 3 of this array, so it must hold at least four
        /// entries when that conversion runs; unused slots may be null.
        /// </summary>
        public ReportExpressionExternal[] Values { get; set; }
        public ReportExpressionExternal? Annotation { get; set; }
        public ReportExpressionExternal? Link { get; set; }
        public ReportExpressionExternal? Color { get; set; }
        public ReportExpressionExternal? ForeColor { get; set; }

        [System.ComponentModel.DefaultValue(ReportBreakdownType.None_)]
        public ReportBreakdownType CustomFilterType { get; set; } = ReportBreakdownType.None_;
        [System.ComponentModel.DefaultValue("")]
        public string CustomFilterKey { get; set; } = string.Empty;
        [System.ComponentModel.DefaultValue("")]
        public string CustomFilterValue { get; set; } = string.Empty;
        [System.ComponentModel.DefaultValue("")]
        public string LinkedControl { get; set; } = string.Empty;

        public bool IsTemplate { get; set; }
        [System.ComponentModel.DefaultValue(ReportBreakdownType.None_)]
        public ReportBreakdownType TemplateBreakdownType { get; set; } = ReportBreakdownType.None_;

        public ReportChartPointExternal()
        {
            // Four null slots, matching the four indexes that the conversion loop reads; a slot
            // that is never set converts to null.
            Values = new ReportExpressionExternal[4];
        }

        public static ReportChartPoint ToReportChartPoint(ReportChartPointExternal value)
        {
            // Starts from the engine's default point, so any setting not assigned below keeps the
            // value CreateDefault gives it.
            var result = ReportChartPoint.CreateDefault();

            result.Argument = (value.Argument == null ? null : ReportExpressionExternal.ToReportExpression(value.Argument));
            // Fixed count of four, and result.Values from CreateDefault must have room for four.
            // For example, if only Values[1] is set, only index 1 is converted and indexes 0, 2
            // and 3 become null.
            for (int i = 0; i < 4; i++)
            {
                result.Values[i] = (value.Values[i] == null ? null : ReportExpressionExternal.ToReportExpression(value.Values[i]));
            }
            result.Annotation = (value.Annotation == null ? null : ReportExpressionExternal.ToReportExpression(value.Annotation));
            result.CustomFilterType = value.CustomFilterType;
            result.CustomFilterKey = value.CustomFilterKey;
            result.CustomFilterValue = value.CustomFilterValue;
            result.LinkedControl = value.LinkedControl;
            result.Color = (value.Color == null ? null : ReportExpressionExternal.ToReportExpression(value.Color));
            result.ForeColor = (value.ForeColor == null ? null : ReportExpressionExternal.ToReportExpression(value.ForeColor));
            result.IsTemplate = value.IsTemplate;
            result.TemplateBreakdownType = value.TemplateBreakdownType;

            return result;
        }

        public static ReportChartPointExternal ToReportChartPointExternal(ReportChartPoint value)
        {
            var result = new ReportChartPointExternal();

            result.Argument = (value.Argument == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Argument));
            // Unlike the fixed four-step loop in the other direction, this keeps the source
            // array's length and order and maps null slots to null.
            result.Values = value.Values.Select(x => x != null ? ReportExpressionExternal.ToReportExpressionExternal(x) : null).ToArray();
            result.Annotation = (value.Annotation == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Annotation));
            result.CustomFilterType = value.CustomFilterType;
            result.CustomFilterKey = value.CustomFilterKey;
            result.CustomFilterValue = value.CustomFilterValue;
            result.LinkedControl = value.LinkedControl;
            result.Color = (value.Color == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Color));
            result.ForeColor = (value.ForeColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ForeColor));
            result.IsTemplate = value.IsTemplate;
            result.TemplateBreakdownType = value.TemplateBreakdownType;

            return result;
        }
    }
}

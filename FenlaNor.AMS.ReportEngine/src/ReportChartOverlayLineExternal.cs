/*
 * Carries one overlay line of a chart, with its colour, axis target, name and value expressions,
 * line style, title placement, template settings and font, and converts it to and from
 * ReportChartOverlayLine. Color and Target are passed into ReportChartOverlayLine.CreateDefault
 * rather than assigned afterwards, and the reverse conversion reads them back as plain properties.
 * Nested expressions, the line style and the font go through their own External converters, each
 * only when it is not null. Both directions carry every property of this class.
 */
using FenlaNor.AMS.Reporting;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartOverlayLineExternal
    {
        public int Color { get; set; }
        /// <summary>
        /// The DefaultValue attribute and the initializer hold the same -1, so a serializer that
        /// omits members equal to their DefaultValue, as XmlSerializer does, reads an omitted
        /// Target back as -1. Change both together.
        /// </summary>
        [DefaultValue(unchecked((ReportChartAxisTarget)(-1)))]
        public ReportChartAxisTarget Target { get; set; } = unchecked((ReportChartAxisTarget)(-1));
        public bool ShowInLegend { get; set; }
        public bool ShowBehind { get; set; }
        public ReportExpressionExternal Name { get; set; }
        public ReportExpressionExternal Value { get; set; }
        public ReportChartLineStyleExternal LineStyle { get; set; }
        public ReportChartOverlayLineTitleAlignment TitleAlignment { get; set; }
        public bool ShowTitleBelowLine { get; set; }
        public bool ShowOnSecondaryAxis { get; set; }
        /// <summary>
        /// This uses the same pairing as Target: the attribute and the initializer must stay equal
        /// so that an omitted TemplateBreakdownType reads back unchanged.
        /// </summary>
        [DefaultValue((ReportBreakdownType)(-1))]
        public ReportBreakdownType TemplateBreakdownType { get; set; } = (ReportBreakdownType)(-1);
        public bool IsTemplate { get; set; }
        /// <summary>
        /// Defaults to a new font object, but ToReportChartOverlayLineExternal overwrites it with
        /// the converted font, or with null when the source has none.
        /// </summary>
        public ReportFontExternal Font { get; set; } = new ReportFontExternal();
        public ReportExpressionExternal ForeColor { get; set; }

        public static ReportChartOverlayLine ToReportChartOverlayLine(ReportChartOverlayLineExternal value) 
        {
            // value must not be null. Color and Target go into the factory call, and every
            // remaining member is then assigned onto the object it returns.
            ReportChartOverlayLine d= ReportChartOverlayLine.CreateDefault(value.Color,value.Target);
            d.ShowInLegend = value.ShowInLegend;
            d.ShowBehind = value.ShowBehind;
            d.Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpression(value.Name);
            d.Value = (value.Value == null) ? null : ReportExpressionExternal.ToReportExpression(value.Value);
            d.LineStyle = (value.LineStyle == null) ? null : ReportChartLineStyleExternal.ToReportLineStyle(value.LineStyle);
            d.TitleAlignment = value.TitleAlignment;
            d.ShowTitleBelowLine = value.ShowTitleBelowLine;
            d.ShowOnSecondaryAxis = value.ShowOnSecondaryAxis;
            d.TemplateBreakdownType = value.TemplateBreakdownType;
            d.IsTemplate = value.IsTemplate;
            d.Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontXml(value.Font);
            d.ForeColor = (value.ForeColor == null) ? null : ReportExpressionExternal.ToReportExpression(value.ForeColor);
            return d;
        }

        public static ReportChartOverlayLineExternal ToReportChartOverlayLineExternal(ReportChartOverlayLine value)
        {
            return new ReportChartOverlayLineExternal() { Color = value.Color, Target = value.Target, ShowInLegend = value.ShowInLegend, ShowBehind = value.ShowBehind, Name = (value.Name == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Name), Value = (value.Value == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Value), LineStyle = (value.LineStyle == null) ? null : ReportChartLineStyleExternal.ToReportLineStyleExternal(value.LineStyle), TitleAlignment = value.TitleAlignment, ShowTitleBelowLine = value.ShowTitleBelowLine, ShowOnSecondaryAxis = value.ShowOnSecondaryAxis, TemplateBreakdownType = value.TemplateBreakdownType, IsTemplate = value.IsTemplate, Font = (value.Font == null) ? null : ReportFontExternal.ToReportFontExternal(value.Font), ForeColor = (value.ForeColor == null) ? null : ReportExpressionExternal.ToReportExpressionExternal(value.ForeColor) };
        }
    }
}

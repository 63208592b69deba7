/*
 * Turns each static conversion method on the External types into an extension method, so a report
 * object and its plain counterpart convert with call syntax in either direction. Each method only
 * passes its argument to the matching static method and returns that method's result, so null
 * input and every other edge case behave as the static method decides.
 */
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Call forms of the conversions between the report classes and their plain (JSON) External
    /// counterparts, as the adapters write them: value.ToReportChartExternal() and back.
    /// </summary>
    public static class ReportExternalExtensions
    {
        /// <summary>
        /// Link parameters, charts, gauges, grids and SVG settings convert both ways; each pair of
        /// extensions calls the two static methods of the same External type.
        /// </summary>
        public static ReportLinkParamsExternal ToReportLinkParamsExternal(this ReportLinkParams value)
        {
            return ReportLinkParamsExternal.ToReportLinkParamsExternal(value);
        }

        public static ReportLinkParams ToReportLinkParams(this ReportLinkParamsExternal value)
        {
            return ReportLinkParamsExternal.ToReportLinkParams(value);
        }

        public static ReportChartExternal ToReportChartExternal(this ReportChart value)
        {
            return ReportChartExternal.ToReportChartExternal(value);
        }

        public static ReportChart ToReportChart(this ReportChartExternal value)
        {
            return ReportChartExternal.ToReportChart(value);
        }

        public static ReportGaugeExternal ToReportGaugeExternal(this ReportGauge value)
        {
            return ReportGaugeExternal.ToReportGaugeExternal(value);
        }

        public static ReportGauge ToReportGauge(this ReportGaugeExternal value)
        {
            return ReportGaugeExternal.ToReportGauge(value);
        }

        public static ReportGridExternal ToReportGridExternal(this ReportGrid value)
        {
            return ReportGridExternal.ToReportGridExternal(value);
        }

        public static ReportGrid ToReportGrid(this ReportGridExternal value)
        {
            return ReportGridExternal.ToReportGrid(value);
        }

        public static SvgSettingsExternal ToSvgSettingsExternal(this SvgSettings value)
        {
            return SvgSettingsExternal.ToSvgSettingsExternal(value);
        }

        public static SvgSettings ToSvgSettings(this SvgSettingsExternal value)
        {
            return SvgSettingsExternal.ToSvgSettings(value);
        }

        /// <summary>
        /// The axis data and header link conversions go one way only, from the nested helper types
        /// to their External form, and no reverse extension exists in this class.
        /// </summary>
        public static AxisDataExternal ToAxisDataExternal(this ReportChartHelper.AxisData value)
        {
            return AxisDataExternal.ToAxisDataExternal(value);
        }

        public static DataGridHeaderLinkExternal ToDataGridHeaderLinkExternal(this ReportControl_SharedHelper.DataGridHeaderLink value)
        {
            return DataGridHeaderLinkExternal.ToDataGridHeaderLinkExternal(value);
        }
    }
}

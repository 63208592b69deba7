/*
 * Serializable external form of a chart axis, with conversion in both directions to
 * ReportChartAxis. ToReportChartAxis starts from the default axis for the target and overwrites
 * the listed fields, converting the nested title, label, minimum and maximum expressions and range
 * items through their own external types and passing nulls through unchanged. The two enum-backed
 * tick and scale settings are carried as plain ints and cast on the way in and out. Each
 * DefaultValue attribute matches its property's initializer.
 */
using FenlaNor.AMS.Reporting;
using System;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportChartAxisExternal
    {
        [System.ComponentModel.DefaultValue(ReportChartAxisTarget.X)]
        public ReportChartAxisTarget Target { get; set; } = ReportChartAxisTarget.X;

        [System.ComponentModel.DefaultValue(ReportChartAxisType.Value)]
        public ReportChartAxisType Type { get; set; } = ReportChartAxisType.Value;

        public ReportChartTitleExternal Title { get; set; }

        public ReportChartLabelExternal Label { get; set; }
        
        public ReportExpressionExternal Minimum { get; set; }

        public ReportExpressionExternal Maximum { get; set; }

        [System.ComponentModel.DefaultValue(true)]
        public bool Visible { get; set; } = true;

        public bool Reverse { get; set; }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowMinorTicks { get; set; } = true;

        public double MajorTickInterval { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        public int MajorTickTimeInterval { get; set; }

        [System.ComponentModel.DefaultValue(-1)]
        public int MinorTickCount { get; set; } = -1;

        public int ArgumentScaleType { get; set; }

        public int GridOffset { get; set; }
        
        /// <summary>
        /// Starts as an empty array so an unset value converts to an empty array; both conversions
        /// call Select on it and so need it non-null, while null elements map to null.
        /// </summary>
        public ReportChartAxisRangeItemExternal[] AxisRangeItems { get; set; } = new ReportChartAxisRangeItemExternal[0];

        public static ReportChartAxis ToReportChartAxis(ReportChartAxisExternal value)
        {
            // Every property copied below overwrites the default, so only fields of the default
            // axis that are not listed here keep their CreateDefault values.
            ReportChartAxis item = ReportChartAxis.CreateDefault(value.Target);

            item.Type = value.Type;
            item.Title = value.Title == null ? null : ReportChartTitleExternal.ToReportChartTitle(value.Title);
            item.Label = value.Label == null ? null : ReportChartLabelExternal.ToReportChartLabel(value.Label);
            item.Minimum = value.Minimum == null ? null : ReportExpressionExternal.ToReportExpression(value.Minimum);
            item.Maximum = value.Maximum == null ? null : ReportExpressionExternal.ToReportExpression(value.Maximum);
            item.Visible = value.Visible;
            item.Reverse = value.Reverse;
            item.ShowMinorTicks = value.ShowMinorTicks;
            item.MajorTickInterval = value.MajorTickInterval;
            // The int-to-enum casts do no range check, so any stored number passes through,
            // including values with no named member.
            item.MajorTickTimeInterval = (ReportChartAxisTickTimeInterval)value.MajorTickTimeInterval;
            item.MinorTickCount = value.MinorTickCount;
            item.ArgumentScaleType = (ReportChartSeriesArgumentScaleType)value.ArgumentScaleType;
            item.GridOffset = value.GridOffset;
            item.AxisRangeItems = value.AxisRangeItems.Select(x => x == null ? null : ReportChartAxisRangeItemExternal.ToReportChartAxisRangeItem(x)).ToArray();

            return item;
        }

        /// <summary>
        /// Mirror of ToReportChartAxis: enums become ints, nested objects convert through their
        /// external types with nulls kept, and value.AxisRangeItems must be non-null.
        /// </summary>
        public static ReportChartAxisExternal ToReportChartAxisExternal(ReportChartAxis value)
        {
            return new ReportChartAxisExternal
            {
                Target = value.Target,
                Type = value.Type,
                Title = value.Title == null ? null : ReportChartTitleExternal.ToReportChartTitleExternal(value.Title),
                Label = value.Label == null ? null : ReportChartLabelExternal.ToReportChartLabelExternal(value.Label),
                Minimum = value.Minimum == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Minimum),
                Maximum = value.Maximum == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Maximum),
                Visible = value.Visible,
                Reverse = value.Reverse,
                ShowMinorTicks = value.ShowMinorTicks,
                MajorTickInterval = value.MajorTickInterval,
                MajorTickTimeInterval = (int)value.MajorTickTimeInterval,
                MinorTickCount  = value.MinorTickCount,
                ArgumentScaleType = (int)value.ArgumentScaleType,
                GridOffset = value.GridOffset,
                AxisRangeItems = value.AxisRangeItems.Select(x => x == null ? null : ReportChartAxisRangeItemExternal.ToReportChartAxisRangeItemExternal(x)).ToArray()
            };
        }
    }
}

/*
 * Converts a gauge definition between the internal ReportGauge and an external object with the
 * same fields, in both directions. Expression-valued fields (the three values, minimum and
 * maximum) are each passed to ReportExpressionExternal when non-null, and the two overlay strip
 * arrays are mapped element by element through their own External classes. Scalars such as angles,
 * tick settings, thickness and integer colours are copied directly, and the gauge type travels as
 * a plain int.
 */
using FenlaNor.AMS.Reporting;
using System.ComponentModel;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportGaugeExternal
    {
        // Properties
        [DefaultValue(-1)]
        public int Type { get; set; } = -1;
        public int Id { get; set; }
        public bool IsLinearVertical { get; set; }
        public ReportExpressionExternal Value { get; set; }
        public ReportExpressionExternal Value2 { get; set; }
        public ReportExpressionExternal Value3 { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public ReportExpressionExternal Minimum { get; set; }
        public ReportExpressionExternal Maximum { get; set; }
        public bool HasRoundedLineCap { get; set; }
        /// <summary>
        /// Starting empty keeps the Select calls in both conversions working when no strips are
        /// given; setting either array to null makes those calls throw ArgumentNullException.
        /// </summary>
        public ReportGaugeOverlayStripExternal[] OverlayStrips { get; set; } = new ReportGaugeOverlayStripExternal[] { };
        public ReportGaugeOverlayBenchmarkStripExternal[] OverlayBenchmarkStrips { get; set; } = new ReportGaugeOverlayBenchmarkStripExternal[] { };
        /// <summary>
        /// These DefaultValue attributes only declare defaults; the initializers set the actual
        /// starting values, and each attribute matches its initializer, so changing one without the
        /// other leaves them disagreeing.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowMajorTicks { get; set; } = true;
        [DefaultValue(true)]
        public bool ShowMinorTicks { get; set; } = true;
        public bool CustomMajorTicksEnabled { get; set; }
        public bool CustomMinorTicksEnabled { get; set; }
        public double CustomMajorTickUnit { get; set; }
        [DefaultValue(0.5)]
        public double CustomMajorTickWidth { get; set; } = 0.5;
        public double CustomMajorTickSize { get; set; }
        public double CustomMinorTickUnit { get; set; }
        [DefaultValue(0.5)]
        public double CustomMinorTickWidth { get; set; } = 0.5;
        public double CustomMinorTickSize { get; set; }
        [DefaultValue(15.0)]
        public double LineThickness { get; set; } = 15.0;
        /// <summary>
        /// Colours are stored as plain integers and copied unchanged in both directions.
        /// </summary>
        public int ValueColor { get; set; }
        public int Value2Color { get; set; }
        public int Value3Color { get; set; }
        public int PlaceholderColor { get; set; }

        // Static Methods
        public static ReportGauge ToReportGauge(ReportGaugeExternal value)
        {
            // CreateDefault is called with two fixed integer arguments, and every property
            // assigned below then overwrites what the default set for it.
            var result = ReportGauge.CreateDefault(-16777216, 16777215);
            // A plain enum cast: undefined codes such as the starting -1 pass through unchecked.
            result.Type = (ReportGaugeType)value.Type;
            result.Id = value.Id;
            result.IsLinearVertical = value.IsLinearVertical;
            // Each expression is null-guarded here, but ToReportExpression can still return null
            // for a non-null input whose Type is None_ or unrecognised.
            result.Value = value.Value == null ? null : ReportExpressionExternal.ToReportExpression(value.Value);
            result.Value2 = value.Value2 == null ? null : ReportExpressionExternal.ToReportExpression(value.Value2);
            result.Value3 = value.Value3 == null ? null : ReportExpressionExternal.ToReportExpression(value.Value3);
            result.StartAngle = value.StartAngle;
            result.EndAngle = value.EndAngle;
            result.Minimum = value.Minimum == null ? null : ReportExpressionExternal.ToReportExpression(value.Minimum);
            result.Maximum = value.Maximum == null ? null : ReportExpressionExternal.ToReportExpression(value.Maximum);
            // Null entries stay null at the same index, so the internal array has the same length
            // and order as the external one; only the array itself must be non-null.
            result.OverlayStrips = value.OverlayStrips.Select(x => x == null ? null : ReportGaugeOverlayStripExternal.ToReportGaugeOverlayStrip(x)).ToArray();
            result.OverlayBenchmarkStrips = value.OverlayBenchmarkStrips.Select(x => x == null ? null : ReportGaugeOverlayBenchmarkStripExternal.ToReportGaugeOverlayBenchmarkStrip(x)).ToArray();
            result.ShowMajorTicks = value.ShowMajorTicks;
            result.HasRoundedLineCap = value.HasRoundedLineCap;
            result.ShowMinorTicks = value.ShowMinorTicks;
            result.CustomMajorTicksEnabled = value.CustomMajorTicksEnabled;
            result.CustomMinorTicksEnabled = value.CustomMinorTicksEnabled;
            result.CustomMajorTickUnit = value.CustomMajorTickUnit;
            result.CustomMajorTickWidth = value.CustomMajorTickWidth;
            result.CustomMajorTickSize = value.CustomMajorTickSize;
            result.CustomMinorTickUnit = value.CustomMinorTickUnit;
            result.CustomMinorTickWidth = value.CustomMinorTickWidth;
            result.CustomMinorTickSize = value.CustomMinorTickSize;
            result.LineThickness = value.LineThickness;
            result.ValueColor = value.ValueColor;
            result.Value2Color = value.Value2Color;
            result.Value3Color = value.Value3Color;
            result.PlaceholderColor = value.PlaceholderColor;
            return result;
        }

        public static ReportGaugeExternal ToReportGaugeExternal(ReportGauge value)
        {
            // Mirror of ToReportGauge: value must be non-null, and its two strip arrays must be
            // non-null for the Select calls below.
            var result = new ReportGaugeExternal();
            // The enum is stored as its integer code so the inward cast restores it.
            result.Type = (int)value.Type;
            result.Id = value.Id;
            result.IsLinearVertical = value.IsLinearVertical;
            result.Value = value.Value == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Value);
            result.Value2 = value.Value2 == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Value2);
            result.Value3 = value.Value3 == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Value3);
            result.StartAngle = value.StartAngle;
            result.EndAngle = value.EndAngle;
            result.Minimum = value.Minimum == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Minimum);
            result.Maximum = value.Maximum == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Maximum);
            // Same null-preserving element mapping as in ToReportGauge, producing arrays of equal
            // length.
            result.OverlayStrips = value.OverlayStrips.Select(x => x == null ? null : ReportGaugeOverlayStripExternal.ToReportGaugeOverlayStripExternal(x)).ToArray();
            result.OverlayBenchmarkStrips = value.OverlayBenchmarkStrips.Select(x => x == null ? null : ReportGaugeOverlayBenchmarkStripExternal.ToReportGaugeOverlayBenchmarkStripExternal(x)).ToArray();
            result.ShowMajorTicks = value.ShowMajorTicks;
            result.HasRoundedLineCap = value.HasRoundedLineCap;
            result.ShowMinorTicks = value.ShowMinorTicks;
            result.CustomMajorTicksEnabled = value.CustomMajorTicksEnabled;
            result.CustomMinorTicksEnabled = value.CustomMinorTicksEnabled;
            result.CustomMajorTickUnit = value.CustomMajorTickUnit;
            result.CustomMajorTickWidth = value.CustomMajorTickWidth;
            result.CustomMajorTickSize = value.CustomMajorTickSize;
            result.CustomMinorTickUnit = value.CustomMinorTickUnit;
            result.CustomMinorTickWidth = value.CustomMinorTickWidth;
            result.CustomMinorTickSize = value.CustomMinorTickSize;
            result.LineThickness = value.LineThickness;
            result.ValueColor = value.ValueColor;
            result.Value2Color = value.Value2Color;
            result.Value3Color = value.Value3Color;
            result.PlaceholderColor = value.PlaceholderColor;
            return result;
        }
    }
}

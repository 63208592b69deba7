// Stand-in for DevExpress.XamarinForms.Charts' axes: AxisBase, the X and Y axes (numeric, date-time,
// qualitative), their ranges, labels, titles, styles and layout, and the constant lines and strips
// that numeric and date-time axes hold.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Charts
{
    public enum DateTimeMeasureUnit
    {
        Unset,
        Year,
        Quarter,
        Month,
        Week,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond,
    }

    public enum ConstantLineTitleAlignment
    {
        Near,
        Far,
    }

    // Ranges

    public class NumericRange
    {
        public double Min { get; set; }

        public double Max { get; set; }

        public double VisualMin { get; set; }

        public double VisualMax { get; set; }
    }

    /// <summary>Unset limits read as DateTime.MinValue.</summary>
    public class DateTimeRange
    {
        public DateTime Min { get; set; }

        public DateTime Max { get; set; }

        public DateTime VisualMin { get; set; }

        public DateTime VisualMax { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose QualitativeRange sets the axis's whole and
    /// visible limits.
    /// </summary>
    public class QualitativeRange
    {
    }

    // Axis parts

    public class AxisLabelStyle
    {
        public TextStyle TextStyle { get; set; }
    }

    public class AxisLabel
    {
        public bool Staggered { get; set; }

        public double Angle { get; set; }

        public string TextFormat { get; set; }

        public AxisLabelStyle Style { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose TitleStyle holds the text style of an axis
    /// title.
    /// </summary>
    public class TitleStyle
    {
    }

    public class AxisTitle
    {
        public string Text { get; set; }

        public bool Visible { get; set; } = true;

        public TitleStyle Style { get; set; }
    }

    public class AxisStyle
    {
        public Color LineColor { get; set; } = Color.Default;
    }

    public class AxisLayout
    {
    }

    // Constant lines

    public class ConstantLineTitle
    {
        public string Text { get; set; }

        public ConstantLineTitleAlignment Alignment { get; set; } = ConstantLineTitleAlignment.Near;

        public bool ShowBelowLine { get; set; }
    }

    public class ConstantLineStyle
    {
        /// <summary>Dash and gap lengths; empty for an unbroken line.</summary>
        public float[] Dashes { get; set; } = new float[0];

        public float Thickness { get; set; } = 1;

        public Color Stroke { get; set; } = Color.Default;
    }

    public abstract class ConstantLineBase
    {
        public ConstantLineTitle Title { get; set; }

        public ConstantLineStyle Style { get; set; }

        public bool VisibleInLegend { get; set; } = true;

        public bool ShowBehind { get; set; }
    }

    public class NumericConstantLine : ConstantLineBase
    {
        public double AxisValue { get; set; }
    }

    // Strips

    public class StripStyle
    {
        public Color Fill { get; set; } = Color.Default;
    }

    public class StripAxisLabel
    {
        public string Text { get; set; }

        public bool Visible { get; set; } = true;
    }

    public abstract class StripBase
    {
        public StripAxisLabel AxisLabel { get; set; }

        public StripStyle Style { get; set; }

        public bool VisibleInLegend { get; set; } = true;

        public bool MinLimitEnabled { get; set; } = true;

        public bool MaxLimitEnabled { get; set; } = true;
    }

    public class NumericStrip : StripBase
    {
        public double MinLimit { get; set; }

        public double MaxLimit { get; set; }
    }

    public class DateTimeStrip : StripBase
    {
        public DateTime MinLimit { get; set; }

        public DateTime MaxLimit { get; set; }
    }

    // Axes

    public abstract class AxisBase
    {
        public AxisLabel Label { get; set; }

        public AxisTitle Title { get; set; }

        public AxisStyle Style { get; set; }

        public AxisLayout Layout { get; set; }

        public bool Visible { get; set; } = true;
    }

    public abstract class AxisX : AxisBase
    {
    }

    public abstract class AxisY : AxisBase
    {
    }

    public class NumericAxisX : AxisX
    {
        public NumericRange Range { get; set; }

        public double GridOffset { get; set; }

        public double GridAlignment { get; set; }

        public ObservableCollection<NumericConstantLine> ConstantLines { get; } = new ObservableCollection<NumericConstantLine>();

        public ObservableCollection<NumericStrip> Strips { get; } = new ObservableCollection<NumericStrip>();
    }

    public class NumericAxisY : AxisY
    {
        public NumericRange Range { get; set; }

        public double GridOffset { get; set; }

        public double GridAlignment { get; set; }

        public bool AlwaysShowZeroLevel { get; set; }

        public ObservableCollection<NumericConstantLine> ConstantLines { get; } = new ObservableCollection<NumericConstantLine>();

        public ObservableCollection<NumericStrip> Strips { get; } = new ObservableCollection<NumericStrip>();
    }

    /// <summary>
    /// This stub gives DateTimeAxisX only Strips, unlike DevExpress, whose DateTimeAxisX also holds
    /// a ConstantLines collection of date-time constant lines.
    /// </summary>
    public class DateTimeAxisX : AxisX
    {
        public DateTimeRange Range { get; set; }

        public int GridOffset { get; set; }

        public int GridSpacing { get; set; }

        public DateTimeMeasureUnit MeasureUnit { get; set; } = DateTimeMeasureUnit.Unset;

        public ObservableCollection<DateTimeStrip> Strips { get; } = new ObservableCollection<DateTimeStrip>();
    }

    public class QualitativeAxisX : AxisX
    {
        public QualitativeRange Range { get; set; }
    }
}

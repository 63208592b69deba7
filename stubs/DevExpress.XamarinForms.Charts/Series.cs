// Stand-in for DevExpress.XamarinForms.Charts' series: SeriesBase, XYSeries and the XY series kinds
// (area, bar, line, point, range area, stock, candle stick, bubble), PieSeries, their styles, labels
// and hint options. A series holds its data adapter; its points are what that adapter reads.
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Charts
{
    public abstract class SeriesBase
    {
        public bool Visible { get; set; } = true;

        public string DisplayName { get; set; }

        public bool VisibleInLegend { get; set; } = true;

        /// <summary>The key of point <paramref name="index"/> as the series' data adapter gives it; null without data.</summary>
        internal abstract DataSourceKey GetPointKey(int index);
    }

    public class SeriesHintOptions
    {
        public bool Enabled { get; set; } = true;

        public IPointTextProvider PointTextProvider { get; set; }
    }

    public abstract class XYSeries : SeriesBase
    {
        public IXYSeriesData Data { get; set; }

        public SeriesHintOptions HintOptions { get; set; } = new SeriesHintOptions();

        internal override DataSourceKey GetPointKey(int index)
        {
            if (Data == null || index < 0 || index >= Data.GetDataCount())
                return null;
            return Data.GetKey(index) as DataSourceKey;
        }
    }

    // Styles

    public class TextStyle
    {
        public float Size { get; set; }

        public Color Color { get; set; } = Color.Default;
    }

    public class MarkerStyle
    {
        public Color Fill { get; set; } = Color.Default;
    }

    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose AreaSeriesStyle carries fill, stroke and stroke
    /// thickness settings; the same holds for the other empty series style classes below.
    /// </summary>
    public class AreaSeriesStyle
    {
    }

    public class RangeAreaSeriesStyle
    {
    }

    public class BarSeriesStyle
    {
        public Color Fill { get; set; } = Color.Default;

        public float StrokeThickness { get; set; }
    }

    public class LineSeriesStyle
    {
        public MarkerStyle MarkerStyle { get; set; }

        public Color Stroke { get; set; } = Color.Default;

        public int MarkerSize { get; set; }

        public float StrokeThickness { get; set; }
    }

    public class PointSeriesStyle
    {
        public MarkerStyle MarkerStyle { get; set; }

        public int MarkerSize { get; set; }
    }

    public class PieSeriesStyle
    {
    }

    public class StockSeriesStyle
    {
    }

    public class CandleStickSeriesStyle
    {
    }

    public class BubbleSeriesStyle
    {
    }

    // Labels

    public class SeriesLabelStyle
    {
        public TextStyle TextStyle { get; set; }
    }

    public class PieSeriesLabelStyle
    {
        public TextStyle TextStyle { get; set; }
    }

    public abstract class SeriesLabel
    {
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;

        public ISeriesLabelTextProvider TextProvider { get; set; }
    }

    public class MarkerSeriesLabel : SeriesLabel
    {
        public SeriesLabelStyle Style { get; set; }
    }

    public class PieSeriesLabel : SeriesLabel
    {
        public PieSeriesLabelStyle Style { get; set; }

        public string TextPattern { get; set; }
    }

    // XY series kinds

    public class AreaSeries : XYSeries
    {
        public AreaSeriesStyle Style { get; set; }
    }

    public class StepAreaSeries : AreaSeries
    {
    }

    public class StackedAreaSeries : XYSeries
    {
        public AreaSeriesStyle Style { get; set; }
    }

    public class FullStackedAreaSeries : StackedAreaSeries
    {
    }

    public class RangeAreaSeries : XYSeries
    {
        public RangeAreaSeriesStyle Style { get; set; }
    }

    public abstract class BarSeriesBase : XYSeries
    {
        public BarSeriesStyle Style { get; set; }
    }

    public class BarSeries : BarSeriesBase
    {
        public ICustomPointColorizer PointColorizer { get; set; }
    }

    public class StackedBarSeries : BarSeriesBase
    {
    }

    public class FullStackedBarSeries : StackedBarSeries
    {
    }

    /// <summary>Stacked bars that share a StackedGroup stack together; other groups stand side by side.</summary>
    public class SideBySideStackedBarSeries : StackedBarSeries
    {
        public int StackedGroup { get; set; }
    }

    public class LineSeries : XYSeries
    {
        public LineSeriesStyle Style { get; set; }

        public MarkerSeriesLabel Label { get; set; }

        public bool MarkersVisible { get; set; }

        public ICustomPointColorizer PointColorizer { get; set; }
    }

    public class SplineSeries : LineSeries
    {
    }

    public class StepLineSeries : LineSeries
    {
    }

    public class PointSeries : XYSeries
    {
        public PointSeriesStyle Style { get; set; }

        public MarkerSeriesLabel Label { get; set; }

        public ICustomPointColorizer PointColorizer { get; set; }
    }

    /// <summary>
    /// This series and the candle-stick and bubble series below get their data through
    /// IXYSeriesData like any other XY series. The stub's ValueType offers only Value, so a data
    /// member cannot name the open, high, low, close or weight values that DevExpress feeds these
    /// series.
    /// </summary>
    public class StockSeries : XYSeries
    {
        public StockSeriesStyle Style { get; set; }
    }

    public class CandleStickSeries : XYSeries
    {
        public CandleStickSeriesStyle Style { get; set; }
    }

    public class BubbleSeries : XYSeries
    {
        public BubbleSeriesStyle Style { get; set; }
    }

    // Pie

    public class PieSeries : SeriesBase
    {
        public IPieSeriesData Data { get; set; }

        public PieSeriesStyle Style { get; set; }

        public PieSeriesLabel Label { get; set; }

        internal override DataSourceKey GetPointKey(int index)
        {
            if (Data == null || index < 0 || index >= Data.GetDataCount())
                return null;
            return Data.GetKey(index) as DataSourceKey;
        }
    }
}

// Stand-in for DevExpress.XamarinForms.Charts' extension points that an app implements: point
// colorizers, legend item providers, series label and hint text providers, and the point data they
// are handed.
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Charts
{
    /// <summary>The points (by index in their series' data) whose colour is asked for.</summary>
    public class ColoredPointInfo
    {
        public ColoredPointInfo(int[] pointIndexes)
        {
            PointIndexes = pointIndexes;
        }

        public int[] PointIndexes { get; }
    }

    public interface ILegendItemProvider
    {
    }

    public interface ICustomPointColorizer
    {
        Color GetColor(ColoredPointInfo info);

        ILegendItemProvider GetLegendItemProvider();
    }

    /// <summary>The points (by index in their series' data) that one series label stands for.</summary>
    public class SeriesLabelValuesBase
    {
        public SeriesLabelValuesBase(int[] pointIndex)
        {
            PointIndex = pointIndex;
        }

        public int[] PointIndex { get; }
    }

    public interface ISeriesLabelTextProvider
    {
        string GetText(SeriesLabelValuesBase values);
    }

    public interface IPointTextProvider
    {
        string GetText(SeriesPointData seriesPointData);
    }
}

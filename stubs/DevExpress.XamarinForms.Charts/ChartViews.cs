// Stand-in for DevExpress.XamarinForms.Charts' chart views (ChartBaseView, ChartView, PieChartView),
// their styles and their selection and hint events. A chart view is a plain Xamarin.Forms view
// holding its series, axes, legend and hint; SelectPoint and ShowHint are where a tap or a touch on
// a point comes in (the native renderer's part in the real library).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Charts
{
    /// <summary>
    /// This stub's selection mode has only None and Single. The DevExpress charts enum also has
    /// Multiple, which lets several points stay selected at once.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single,
    }

    public enum SelectionKind
    {
        Auto,
    }

    public enum SelectionAction
    {
        Add,
        Remove,
        Set,
    }

    public enum AxisNavigationMode
    {
        None,
        ScrollAndZoom,
    }

    /// <summary>A point of a series as the chart reports it: the series and the keys of its points.</summary>
    public class SeriesPointData
    {
        public SeriesPointData(SeriesBase series, IList<object> pointKeyObjects)
        {
            Series = series;
            PointKeyObjects = pointKeyObjects;
        }

        public SeriesBase Series { get; }

        public IList<object> PointKeyObjects { get; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(SelectionAction action, IList<object> selectedObjects)
        {
            Action = action;
            SelectedObjects = selectedObjects;
        }

        public SelectionAction Action { get; }

        public IList<object> SelectedObjects { get; }
    }

    public class HintShownEventArgs : EventArgs
    {
        public HintShownEventArgs(IList<SeriesPointData> seriesPointData)
        {
            SeriesPointData = seriesPointData;
        }

        public IList<SeriesPointData> SeriesPointData { get; }
    }

    public abstract class ChartBaseView : View
    {
        public static readonly BindableProperty LegendProperty =
            BindableProperty.Create(nameof(Legend), typeof(Legend), typeof(ChartBaseView));

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(Hint), typeof(ChartBaseView));

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(ChartBaseView), SelectionMode.None);

        public static readonly BindableProperty SelectionKindProperty =
            BindableProperty.Create(nameof(SelectionKind), typeof(SelectionKind), typeof(ChartBaseView), SelectionKind.Auto);

        private readonly List<object> _selected = new List<object>();

        public Legend Legend
        {
            get => (Legend)GetValue(LegendProperty);
            set => SetValue(LegendProperty, value);
        }

        public Hint Hint
        {
            get => (Hint)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public SelectionKind SelectionKind
        {
            get => (SelectionKind)GetValue(SelectionKindProperty);
            set => SetValue(SelectionKindProperty, value);
        }

        /// <summary>The points the open hint is about; null while no hint is shown.</summary>
        public IList<SeriesPointData> ShownHint { get; private set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<HintShownEventArgs> HintShown;

        /// <summary>The series of this view, in order.</summary>
        protected abstract IEnumerable<SeriesBase> GetSeriesList();

        /// <summary>
        /// A tap on point <paramref name="pointIndex"/> of <paramref name="series"/>. In Single mode a
        /// tap on another point replaces the selection (Set) and a tap on the selected point clears it
        /// (Remove); with SelectionMode None nothing is selected.
        /// </summary>
        public void SelectPoint(SeriesBase series, int pointIndex)
        {
            if (SelectionMode == SelectionMode.None)
                return;

            var key = GetPointKey(series, pointIndex);
            if (key == null)
                return;

            if (_selected.Count == 1 && key.Equals(_selected[0]))
            {
                _selected.Clear();
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionAction.Remove, new List<object>()));
                return;
            }

            _selected.Clear();
            _selected.Add(key);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionAction.Set, new List<object>(_selected)));
        }

        /// <summary>
        /// A touch on point <paramref name="pointIndex"/> of <paramref name="series"/> opens the hint for
        /// it, when the view has a hint that shows point tooltips and the series' hints are enabled.
        /// </summary>
        public void ShowHint(SeriesBase series, int pointIndex)
        {
            var hint = Hint;
            if (hint == null)
                return;
            if (hint.Behavior is TooltipHintBehavior tooltip && !tooltip.ShowPointTooltip)
                return;
            if (series is XYSeries xy && xy.HintOptions != null && !xy.HintOptions.Enabled)
                return;

            var key = GetPointKey(series, pointIndex);
            if (key == null)
                return;

            ShownHint = new List<SeriesPointData> { new SeriesPointData(series, new List<object> { key }) };
            HintShown?.Invoke(this, new HintShownEventArgs(ShownHint));
        }

        public void HideHint()
        {
            ShownHint = null;
        }

        private DataSourceKey GetPointKey(SeriesBase series, int pointIndex)
        {
            if (series == null || !new List<SeriesBase>(GetSeriesList()).Contains(series))
                return null;
            return series.GetPointKey(pointIndex);
        }
    }

    public class ChartStyle
    {
        public Color[] Palette { get; set; }

        public Color BackgroundColor { get; set; } = Color.Default;
    }

    public class PieChartStyle
    {
        public Color[] Palette { get; set; }

        public Color BackgroundColor { get; set; } = Color.Default;
    }

    public class ChartView : ChartBaseView
    {
        public static readonly BindableProperty ChartStyleProperty =
            BindableProperty.Create(nameof(ChartStyle), typeof(ChartStyle), typeof(ChartView), defaultValueCreator: b => new ChartStyle());

        public static readonly BindableProperty AxisXProperty =
            BindableProperty.Create(nameof(AxisX), typeof(AxisX), typeof(ChartView));

        public static readonly BindableProperty AxisYProperty =
            BindableProperty.Create(nameof(AxisY), typeof(AxisY), typeof(ChartView));

        public static readonly BindableProperty RotatedProperty =
            BindableProperty.Create(nameof(Rotated), typeof(bool), typeof(ChartView), false);

        public static readonly BindableProperty AxisXNavigationModeProperty =
            BindableProperty.Create(nameof(AxisXNavigationMode), typeof(AxisNavigationMode), typeof(ChartView), AxisNavigationMode.None);

        public ObservableCollection<SeriesBase> Series { get; } = new ObservableCollection<SeriesBase>();

        public ChartStyle ChartStyle
        {
            get => (ChartStyle)GetValue(ChartStyleProperty);
            set => SetValue(ChartStyleProperty, value);
        }

        public AxisX AxisX
        {
            get => (AxisX)GetValue(AxisXProperty);
            set => SetValue(AxisXProperty, value);
        }

        public AxisY AxisY
        {
            get => (AxisY)GetValue(AxisYProperty);
            set => SetValue(AxisYProperty, value);
        }

        public bool Rotated
        {
            get => (bool)GetValue(RotatedProperty);
            set => SetValue(RotatedProperty, value);
        }

        public AxisNavigationMode AxisXNavigationMode
        {
            get => (AxisNavigationMode)GetValue(AxisXNavigationModeProperty);
            set => SetValue(AxisXNavigationModeProperty, value);
        }

        protected override IEnumerable<SeriesBase> GetSeriesList() => Series;
    }

    public class PieChartView : ChartBaseView
    {
        public static readonly BindableProperty ChartStyleProperty =
            BindableProperty.Create(nameof(ChartStyle), typeof(PieChartStyle), typeof(PieChartView), defaultValueCreator: b => new PieChartStyle());

        public ObservableCollection<PieSeries> Series { get; } = new ObservableCollection<PieSeries>();

        public PieChartStyle ChartStyle
        {
            get => (PieChartStyle)GetValue(ChartStyleProperty);
            set => SetValue(ChartStyleProperty, value);
        }

        protected override IEnumerable<SeriesBase> GetSeriesList() => Series;
    }
}

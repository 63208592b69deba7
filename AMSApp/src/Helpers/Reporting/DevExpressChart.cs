/*
 * Adapts a DevExpress chart view, either an XY ChartView or a PieChartView, to the reporting
 * IChart interface, and hosts it inside a Border. Callers first configure the chart through the
 * properties, then add series with AddSeries and fill their points through the returned
 * DevExpressSeries wrappers, and finally call Render. Render wires up selection and hints,
 * attaches per-point colorizers, and sets the view as the Border's content. Series wrappers are
 * created fresh on each GetSeriess call around the native series the view holds, so the native
 * view is the only shared state. A tap on a point is reported through Tapped as a string that
 * names the series index, the point's link and the point index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Charts;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Helpers.Reporting
{
    public class DevExpressChart : Border, IChart
    {
        /// <summary>
        /// Gives each point of a single series its own color when that point carries one. Render
        /// attaches it only when at least one point in the series has a color other than -1.
        /// </summary>
        public class CustomPointColorizer : ICustomPointColorizer
        {
			private DevExpressSeries _series;

            public CustomPointColorizer(DevExpressSeries series)
            {
                _series = series;
            }

            /// <summary>
            /// Only a hit on exactly one point index can look up a point color; a point whose Color
            /// is -1 means "no color" and falls back to NamedColors.Default. A stored int such as
            /// 0xFF00FF00 is read back bit for bit through the uint cast.
            /// </summary>
            public Color GetColor(ColoredPointInfo info)
            {
	            if (info.PointIndexes.Length == 1)
	            {
		            var color = _series.Points[info.PointIndexes[0]].Color;
		            if (color != -1) return Color.FromUint((uint)color);
	            }

                return NamedColors.Default;
            }

            public ILegendItemProvider GetLegendItemProvider()
            {
                return null;
            }
        }

        /// <summary>
        /// Either a ChartView or a PieChartView; most members branch on which one it is and do
        /// nothing, or return a neutral value, for the other kind.
        /// </summary>
        DevExpress.XamarinForms.Charts.ChartBaseView _chartView;
        /// <summary>
        /// Starts as Unspecified, which CreateAxis treats like Qualitative, so a new XY chart
        /// begins with a qualitative X axis.
        /// </summary>
        ReportChartSeriesArgumentScaleType _scaleType = ReportChartSeriesArgumentScaleType.Unspecified;

        public DevExpressChart(DevExpress.XamarinForms.Charts.ChartBaseView chartView)
        {
            _chartView = chartView;
            // Suppresses a hint for a single point whose series text provider yields null or empty
            // text, so points without tooltip text show no empty bubble.
            _chartView.HintShown += (s, e) =>
            {
                if (e.SeriesPointData.Count == 1 && e.SeriesPointData[0].PointKeyObjects.Count == 1)
                {
                    var key = e.SeriesPointData[0].PointKeyObjects[0] as DataSourceKey;
                    if (key != null && key.DataObject is SeriesPoint)
                    {
                        var series = e.SeriesPointData[0].Series as XYSeries;
                        if (series != null && series.HintOptions.PointTextProvider != null)
                        {
                            if (String.IsNullOrEmpty(series.HintOptions.PointTextProvider.GetText(e.SeriesPointData[0])))
                            {
                                _chartView.HideHint();
                            }
                        }
                    }
                }
            };

            // Legend and axes are given explicit style objects up front so their sub-properties
            // (text style, title style) can be assigned later without null checks.
            _chartView.Legend = new Legend()
            {
                Style = new LegendStyle
                {
                    TextStyle = new TextStyle(),
                }
            };

            // Only XY charts have axes; a pie view keeps no axis setup.
            if (_chartView is DevExpress.XamarinForms.Charts.ChartView view)
            {
                view.AxisX = CreateAxis(_scaleType);
                view.AxisY = new NumericAxisY
                {
                    Label = new AxisLabel
                    {
                        Style = new AxisLabelStyle
                        {
                            TextStyle = new TextStyle()
                        }
                    },
                    Title = new AxisTitle
                    {
                        Style = new TitleStyle(),
                    },
                    Style = new AxisStyle(),
                    Layout = new AxisLayout(),
                };
            }
        }
        
        public int[] Palette
        {
            get
            {
                // Colors are exposed as packed ints through LayoutBuilder.ToUint and a cast to
                // int, so a color whose high bit is set comes out negative; null means the view
                // has no palette set.
                if (_chartView is ChartView chart && chart.ChartStyle.Palette != null)
                {
                    return chart.ChartStyle.Palette.Select(x => (int)LayoutBuilder.ToUint(x)).ToArray();
                }
                else if (_chartView is PieChartView pie && pie.ChartStyle.Palette != null)
                {
                    return pie.ChartStyle.Palette.Select(x => (int)LayoutBuilder.ToUint(x)).ToArray();
                }

                return null;
            }
            set
            {
                // A null palette is ignored and leaves the current palette unchanged; each int is
                // turned back into a Color through its uint bit pattern.
                if (value != null)
                {
                    if (_chartView is ChartView chart)
                    {
                        chart.ChartStyle.Palette = value.Select(x => Color.FromUint((uint)x)).ToArray();
                    }
                    else if (_chartView is PieChartView pie)
                    {
                        pie.ChartStyle.Palette = value.Select(x => Color.FromUint((uint)x)).ToArray();
                    }
                }
            }
        }

        public bool IsRotated
        {
            // Rotation applies only to ChartView; for a pie view the getter reports false and the
            // setter has no effect.
            get
            {
                if (_chartView is ChartView view)
                {
                    return view.Rotated;
                }

                return false;
            }
            set
            {
                if (_chartView is ChartView view)
                {
                    view.Rotated = value;
                }
            }
        }

        public ReportChartSeriesArgumentScaleType ArgumentScaleType
        {
            get
            {
                return _scaleType;
            }
            set
            {
                // Rebuilds AxisX only on an actual change, because CreateAxis returns a fresh axis
                // object and anything set on the previous AxisX through GetAxis is not carried
                // over to it.
                if (value != _scaleType)
                {
                    _scaleType = value;
                    if (_chartView is ChartView view)
                    {
                        view.AxisX = CreateAxis(value);
                    }
                }
            }
        }

        public bool ZoomAndScroll
        {
            get
            {
                // Zoom and scroll is reported as on only for an XY view whose X axis navigation is
                // ScrollAndZoom; setting false switches navigation to None.
                return (_chartView is ChartView view) && view.AxisXNavigationMode == AxisNavigationMode.ScrollAndZoom;
            }
            set
            {
                if (_chartView is ChartView view)
                {
                    view.AxisXNavigationMode = value ? AxisNavigationMode.ScrollAndZoom : AxisNavigationMode.None;
                }
            }
        }

        /// <summary>
        /// Maps the report scale type to a DevExpress X axis: Qualitative and any other unlisted
        /// value, including Unspecified, give a QualitativeAxisX, DateTime gives a DateTimeAxisX,
        /// and Numerical gives a NumericAxisX, each with a fresh range.
        /// </summary>
        public static AxisX CreateAxis(ReportChartSeriesArgumentScaleType type)
        {
            AxisX axis;
            switch (type)
            {
                case ReportChartSeriesArgumentScaleType.Qualitative:
                    axis = new QualitativeAxisX
                    {
                        Range = new QualitativeRange(),
                    };
                    break;

                case ReportChartSeriesArgumentScaleType.DateTime:
                    axis = new DateTimeAxisX
                    {
                        Range = new DateTimeRange(),
                    };
                    break;

                case ReportChartSeriesArgumentScaleType.Numerical:
                    axis = new NumericAxisX
                    {
                        Range = new NumericRange(),
                    };
                    break;
                
                default:
                    axis = new QualitativeAxisX
                    {
                        Range = new QualitativeRange(),
                    };
                    break;
            }

            // Every axis kind gets the same fresh label, layout, style and title objects, so
            // settings applied through DevExpressAxis always find a non-null target.
            axis.Label = new AxisLabel
            {
                Style = new AxisLabelStyle
                {
                    TextStyle = new TextStyle()
                }
            };
            axis.Layout = new AxisLayout();
            axis.Style = new AxisStyle();
            axis.Title = new AxisTitle
            {
                Style = new TitleStyle(),
            };

            return axis;
        }
        
        public ILegend Legend
        {
            get
            {
                // Returns a new wrapper around the same native legend on each call, so changes
                // made through any wrapper reach the view.
                return new DevExpressLegend(_chartView.Legend);
            }
        }
        
        public string Title
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }
        
        public string TitleFontName
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }
        
        public double TitleFontSize
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        
        public bool TitleIsVisible
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        public double GridMajorLineThickness
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        
        public int GridMajorLineColor
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        
        public bool GridMajorLineYVisible
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// True when any axis that GetAxis can return reports a Numerical scale. GetAxis gives null
        /// for X2 and Y2, so only X and Y decide the result, and a pie view, having no axes, always
        /// yields false.
        /// </summary>
        public bool SupportsConstantLines
        {
            get
            {
                var axis = GetAxis(ReportChartAxisTarget.X);
                if (axis != null && axis.ScaleType == ReportChartSeriesArgumentScaleType.Numerical)
                {
                    return true;
                }

                axis = GetAxis(ReportChartAxisTarget.X2);
                if (axis != null && axis.ScaleType == ReportChartSeriesArgumentScaleType.Numerical)
                {
                    return true;
                }

                axis = GetAxis(ReportChartAxisTarget.Y);
                if (axis != null && axis.ScaleType == ReportChartSeriesArgumentScaleType.Numerical)
                {
                    return true;
                }

                axis = GetAxis(ReportChartAxisTarget.Y2);
                if (axis != null && axis.ScaleType == ReportChartSeriesArgumentScaleType.Numerical)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Builds the native series through GetSeries, gives it an empty SeriesPoint list as data
        /// source, attaches it to a view of the matching kind and wraps it. Example: Line2D on a
        /// ChartView yields a LineSeries added to view.Series; a type GetSeries does not map
        /// returns null here.
        /// </summary>
        public ISeries AddSeries(ReportChartType type, ReportChartSeriesArgumentScaleType xAxisType, string groupKey)
        {
            var series = GetSeries(type, groupKey);
            if (series is XYSeries baseSeries)
            {
                baseSeries.Data = new DevExpress.XamarinForms.Charts.SeriesDataAdapter()
                {
                    DataSource = new List<SeriesPoint>()
                };

                // An XY series is attached only to a ChartView and a pie series only to a
                // PieChartView; with a mismatched view the wrapper is still returned but the view
                // never shows the series.
                if (_chartView is ChartView view)
                {
                    view.Series.Add(baseSeries);
                }

                return new DevExpressSeries(baseSeries);
            }
            else if (series is PieSeries pieSeries)
            {
                pieSeries.Data = new PieSeriesDataAdapter()
                {
                    DataSource = new List<SeriesPoint>()
                };

                if (_chartView is PieChartView view)
                {
                    view.Series.Add(pieSeries);
                }

                return new DevExpressSeries(pieSeries);
            }

            return null;
        }

        /// <summary>
        /// Creates the DevExpress series type for a report chart type, each with its own style
        /// object. Types that have no case assigning a series leave baseSeries null, and the null
        /// is passed back to AddSeries.
        /// </summary>
        static SeriesBase GetSeries(ReportChartType type, string key)
        {
            SeriesBase baseSeries = null;
            switch (type)
            {
                case ReportChartType.Area2D:
                    baseSeries = new AreaSeries()
                    {
                        Style = new AreaSeriesStyle(),
                    };
                    break;

                case ReportChartType.Bar2D:
                    baseSeries = new BarSeries()
                    {
                        Style = new BarSeriesStyle(),
                    };
                    break;

                case ReportChartType.FullStackedArea2D:
                    baseSeries = new FullStackedAreaSeries()
                    {
                        Style = new AreaSeriesStyle(),
                    };
                    break;

                case ReportChartType.FullStackedBar2D:
                    baseSeries = new FullStackedBarSeries()
                    {
                        Style = new BarSeriesStyle(),
                    };
                    break;

                case ReportChartType.Line2D:
                    baseSeries = new LineSeries()
                    {
                        Style = new LineSeriesStyle
                        {
                            MarkerStyle = new MarkerStyle()
                        },
                        Label = new MarkerSeriesLabel
                        {
                            Style = new SeriesLabelStyle
                            {
                                TextStyle = new TextStyle()
                            }
                        }
                    };
                    break;

                case ReportChartType.Pie2D:
                    baseSeries = new PieSeries()
                    {
                        Style = new PieSeriesStyle(),
                        Label = new PieSeriesLabel
                        {
                            Style = new PieSeriesLabelStyle
                            {
                                TextStyle = new TextStyle()
                            },
                        }
                    };
                    break;

                case ReportChartType.Spline2D:
                    baseSeries = new SplineSeries()
                    {
                        Style = new LineSeriesStyle(),
                    };
                    break;

                case ReportChartType.SplineArea2D:
                    break;

                case ReportChartType.StackedArea2D:
                    baseSeries = new StackedAreaSeries()
                    {
                        Style = new AreaSeriesStyle(),
                    };
                    break;

                case ReportChartType.StackedBar2D:
                    baseSeries = new StackedBarSeries()
                    {
                        Style = new BarSeriesStyle(),
                    };
                    break;

                case ReportChartType.StepLine2D:
                    baseSeries = new StepLineSeries()
                    {
                        Style = new LineSeriesStyle(),
                    };
                    break;

                case ReportChartType.StepArea2D:
                    baseSeries = new StepAreaSeries()
                    {
                        Style = new AreaSeriesStyle(),
                    };
                    break;

                case ReportChartType.RangeArea2D:
                    baseSeries = new RangeAreaSeries
                    {
                        Style = new RangeAreaSeriesStyle(),
                    };
                    break;

                case ReportChartType.RangeBar2D:
                    break;

                case ReportChartType.SplineRangeArea:
                    break;

                case ReportChartType.SplineRangeArea2D:
                    break;

                case ReportChartType.StackedBar100:
                    break;

                case ReportChartType.Spine:
                    break;

                case ReportChartType.Spine2D:
                    break;

                case ReportChartType.Bar3D:
                    break;

                case ReportChartType.Point:
                    baseSeries = new PointSeries
                    {
                        Style = new PointSeriesStyle
                        {
                            MarkerStyle = new MarkerStyle(),
                        },
                        Label = new MarkerSeriesLabel
                        {
                            Style = new SeriesLabelStyle
                            {
                                TextStyle = new TextStyle()
                            }
                        }
                    };
                    break;

                case ReportChartType.FunnelSeriesQualitative:
                    break;

                case ReportChartType.ScatterLine2DSeriesPoint:
                    break;

                case ReportChartType.Spline2DSeriesPoint:
                    break;

                case ReportChartType.PointSeriesPoint2D:
                    break;

                case ReportChartType.ScatterLineSeriesPoint:
                    break;

                case ReportChartType.SeriesPoint:
                    break;

                case ReportChartType.Stock:
                    baseSeries = new StockSeries
                    {
                        Style = new StockSeriesStyle()
                    };
                    break;

                case ReportChartType.CandleStick:
                    baseSeries = new CandleStickSeries
                    {
                        Style = new CandleStickSeriesStyle()
                    };
                    break;

                case ReportChartType.Point2DSeries:
                    break;

                case ReportChartType.RangeArea2DSeriesPoint:
                    break;

                case ReportChartType.Bubble:
                    baseSeries = new BubbleSeries
                    {
                        Style = new BubbleSeriesStyle()
                    };
                    break;

                case ReportChartType.PointSeriesTime:
                    break;

                case ReportChartType.SideBySideStackedBar2D:
                    baseSeries = new SideBySideStackedBarSeries
                    {
                        StackedGroup = key.GetHashCode(),
                        Style = new BarSeriesStyle()
                    };
                    break;

                case ReportChartType.StackedBar2Series2DQualitative:
                    break;

                case ReportChartType.StackedBar2Series3DQualitative:
                    break;

                case ReportChartType.FullStackedBar2SeriesQualitative:
                    break;

                case ReportChartType.StackedBar2Series100:
                    break;

                default:
                    break;
            }

            // by default we set series tooltips so hide system ones
            if (baseSeries is XYSeries series)
            {
                // Pie series are not XYSeries and keep their default hint options.
                series.HintOptions = new SeriesHintOptions
                {
                    Enabled = false,
                };
            }

            return baseSeries;
        }

        /// <summary>
        /// Wraps the live X or Y axis of an XY view; X2, Y2, Z and any pie view give null. The
        /// wrapper reflects the axis present at call time, so an ArgumentScaleType change
        /// afterwards leaves it pointing at the replaced axis.
        /// </summary>
        public IChartAxis GetAxis(ReportChartAxisTarget value)
        {
            if (_chartView is ChartView view)
            {
                switch (value)
                {
                    case ReportChartAxisTarget.X:
                        return new DevExpressAxis(view.AxisX);

                    case ReportChartAxisTarget.Y:
                        return new DevExpressAxis(view.AxisY);

                    case ReportChartAxisTarget.Y2:
                        break;

                    case ReportChartAxisTarget.X2:
                        break;

                    case ReportChartAxisTarget.Z:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds new DevExpressSeries wrappers in the view's series order each call, so the list
        /// index matches the series index used in tap data; non-XY series in a ChartView and null
        /// entries in a pie view are skipped, and any other view kind gives an empty list.
        /// </summary>
        public IList<ISeries> GetSeriess()
        {
            if (_chartView is ChartView view)
            {
                return view.Series.Where(x => x is XYSeries).Select(x => new DevExpressSeries((XYSeries)x)).ToList<ISeries>();
            }
            else if (_chartView is PieChartView pie)
            {
                return pie.Series.Where(x => x != null).Select(x => new DevExpressSeries(x)).ToList<ISeries>();
            }

            return new ISeries[] { };
        }

        public void Render()
        {
            // Single selection makes each tap select one object, which the SelectionChanged
            // handler reports through Tapped.
            _chartView.SelectionMode = DevExpress.XamarinForms.Charts.SelectionMode.Single;
            _chartView.SelectionKind = SelectionKind.Auto;
            // Removing the handler before adding it keeps repeated Render calls from subscribing
            // it more than once and raising Tapped twice per tap.
            _chartView.SelectionChanged -= _chartView_SelectionChanged;
            _chartView.SelectionChanged += _chartView_SelectionChanged;

            if (_chartView is ChartView view)
            {
                // Shows tooltips for single points only, not whole-series tooltips, with no marker
                // in the hint.
                view.Hint = new Hint
                {
                    Behavior = new TooltipHintBehavior
                    {
                        ShowSeriesTooltip = false,
                        ShowPointTooltip = true,
                    },
                    Style = new HintStyle
                    {
                        MarkerSize = 0,
                    }
                };
            }

            // Series must be added and filled before Render, because colorizers are attached only
            // here and only for series that already hold a point with a color other than -1. The
            // foreach cast holds because GetSeriess yields DevExpressSeries instances.
            foreach (DevExpressSeries series in GetSeriess())
            {
                if (series.Points.Any(x => x.Color != -1))
                {
                    // Only point, line and bar series are given the colorizer; other series kinds
                    // keep their default coloring even when their points carry colors.
                    if (series.Native is PointSeries s)
                    {
                        s.PointColorizer = new CustomPointColorizer(series);
                    }
                    else if (series.Native is LineSeries l)
                    {
                        l.PointColorizer = new CustomPointColorizer(series);
                    }
                    else if (series.Native is BarSeries b)
                    {
                        b.PointColorizer = new CustomPointColorizer(series);
                    }
                }
            }

            // Placing the view into the Border's content is what makes the chart appear.
            Content = _chartView;
        }

        /// <summary>
        /// Raised with a string built from the series index, the point's LinkedControl and the
        /// point index when the user selects a point.
        /// </summary>
        public EventHandler<TypedEventArgs<string>> Tapped { get; set; }

        private void _chartView_SelectionChanged(object sender, DevExpress.XamarinForms.Charts.SelectionChangedEventArgs e)
        {
            // Selection removals and clears are ignored; only a new or replaced selection can
            // raise Tapped.
            if (e.Action == SelectionAction.Add || e.Action == SelectionAction.Set)
            {
                var first = e.SelectedObjects.FirstOrDefault();
                if (first != null)
                {
                    if (first is DataSourceKey key)
                    {
                        var point = key.DataObject as SeriesPoint;
                        // Nothing is computed when no one listens to Tapped.
                        if (point != null && Tapped != null)
                        {
                            var serieses = GetSeriess();
                            for (int i = 0; i < serieses.Count; i++)
                            {
                                // The first series whose point list contains this SeriesPoint
                                // wins, and its position in GetSeriess becomes the series index.
                                if (serieses[i].Points.IndexOf(point) >= 0)
                                {
                                    // The three parts are joined with no separator. Example:
                                    // series index 1, LinkedControl "Sales" and key index 3 give
                                    // "1Sales3", so a reader of this string must know how long
                                    // each part is.
                                    var data = i.ToString() + point.LinkedControl + key.Index.ToString();
                                    Tapped(this, new TypedEventArgs<string>(data));
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a packed int color and reinterprets its bits as a uint for Color.FromUint, so for
        /// example 0xFFFFFFFF passed as -1 gives opaque white; views of other kinds are left
        /// unchanged.
        /// </summary>
        public void SetBackgroundColor(int color)
        {
            if (_chartView is ChartView chartView)
            {
                chartView.ChartStyle.BackgroundColor = Color.FromUint((uint)color);
            }
            else if (_chartView is PieChartView pie)
            {
                pie.ChartStyle.BackgroundColor = Color.FromUint((uint)color);
            }
        }
    }
}

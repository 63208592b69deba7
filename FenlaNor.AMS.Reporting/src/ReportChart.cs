/*
 * Holds one chart definition: its display attributes plus the title, data source, axes, series,
 * legend, overlays and panes. A chart comes from one of three places: preset defaults (CreateEmpty
 * or CreateDefault), a "chartDefinition" XML element, or a deep copy of another chart (Clone or
 * CreateCopy). When reading XML, the attributes are read first and then child elements in any
 * order. Repeatable children go into arrays that grow by doubling and are trimmed to their counts
 * at the end. WriteXml writes the chart back, and the standalone flag decides whether version and
 * id are written and checked. ResolveDataSource attaches the data sources found in expressions
 * under the chart's own data source, and GetReferences collects the benchmark set ids in use.
 */
namespace FenlaNor.AMS.Reporting {
    #region Using Directives

    using DalneTor.Core;
    using FenlaNor.AMS.Expressions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    #endregion

    public sealed class ReportChart {
        /// <summary>
        /// Element name used both for writing and for reading; the XML constructor throws if the
        /// reader sits on any other element.
        /// </summary>
        public const string ElementName = "chartDefinition";
        private const string _attributeArgumentFormatString = "argumentFormatString";
        private const string _attributeArgument2FormatString = "argument2FormatString";
        private const string _attributeApperance = "appearance";
        private const string _attributeAxisYLogarithmic = "axisYLogarithmic";
        private const string _attributeCustomTooltipTextPattern = "customTooltipTextPattern";
        private const string _attributeEnableClientSideChartsSeriesToggle = "enableClientSideChartsSeriesToggle";
        private const string _attributeEnableClientSideChartsSeriesToggleSortAscending = "enableClientSideChartsSeriesToggleSortAscending";
        private const string _attributeEnableClientSideChartsSeriesToggleSortDescending = "enableClientSideChartsSeriesToggleSortDescending";
        private const string _attributeEnableClientSideZoomAndScroll = "enableClientSideZoomAndScroll";
        private const string _attributeEqualBarWidth = "equalBarWidth";
        private const string _attributeGridColor = "gridColor";
        private const string _attributeHasGridColor = "hasGridColor";
        /// <summary>
        /// Read-only legacy attribute: it is parsed but never written, and its value is passed to
        /// every series read from the same element.
        /// </summary>
        private const string _attributeHideMarkers_Deprecated = "hideMarkers";
        private const string _attributeHoleRadiusPercent = "holeRadiusPercent";
        private const string _attributeHorizontalAxisCrosses = "horizontalAxisCrosses";
        private const string _attributeId = "id";
        private const string _attributeShowTooltip = "showTooltip";
        /// <summary>
        /// Legacy chart type attribute, also never written; since attributes are read before
        /// children, one parsed type applies to every series element.
        /// </summary>
        private const string _attributeType_Deprecated = "type";
        private const string _attributeUseClientSideCharts = "useClientSideCharts";
        private const string _attributeValueFormatString = "valueFormatString";
        private const string _attributeVersion = "version";
        private const string _childAxis = "axis";
        private const string _childDataSource = "dataSource";
        private const string _childLegend = "legend";
        private const string _childOverlayBenchmarkStrips = "overlayBenchmarkStrip";
        private const string _childOverlayLines = "overlayLine";
        private const string _childOverlayStrips = "overlayStrip";
        private const string _childReportChartPanes = "pane";
        private const string _childSeries = "series";
        private const string _childTitle = "title";
        /// <summary>
        /// Written as the version attribute for standalone output; a standalone read accepts
        /// exactly this value and nothing else.
        /// </summary>
        private const int _versionLatest = 1;

        public int Id;
        public string AppearanceName;
        public ReportChartTitle Title;
        public ReportDataSource DataSource;
        /// <summary>
        /// These initializers are always overwritten: the bool constructor assigns fresh arrays,
        /// and the XML constructor nulls them and later resizes them to their counts.
        /// </summary>
        public ReportChartAxis[] Axes = new ReportChartAxis[0];
        public ReportChartSeries[] Series = new ReportChartSeries[0];
        public ReportChartLegend Legend;
        public ReportChartOverlayLine[] OverlayLines = new ReportChartOverlayLine[0];
        public ReportChartOverlayStrip[] OverlayStrips = new ReportChartOverlayStrip[0];
        public ReportChartPane[] Panes = new ReportChartPane[0];
        public ReportChartOverlayBenchmarkStrip[] OverlayBenchmarkStrips = new ReportChartOverlayBenchmarkStrip[0];

        public string ArgumentFormatString;
        public string ValueFormatString;
        public string Argument2FormatString;
        /// <summary>
        /// A value of 0 is not written, so an absent attribute and 0 mean the same thing.
        /// </summary>
        public double HorizontalAxisCrosses;
        public bool AxisYLogarithmic;
        public bool UseClientSideCharts;
        public bool EnableClientSideChartsSeriesToggle;
        public bool EnableClientSideChartsSeriesToggleSortAscending;
        public bool EnableClientSideChartsSeriesToggleSortDescending;
        public bool EnableClientSideZoomAndScroll;
        public bool EqualBarWidth;
        public string CustomTooltipTextPattern;
        public bool ShowTooltip;
        public bool HasGridColor;
        /// <summary>
        /// Only meaningful when HasGridColor is true, and only written then. A read without the
        /// attribute gives -1, while CreateEmpty and CreateDefault leave it at 0; those presets
        /// likewise leave EqualBarWidth false, whereas a read defaults it to true.
        /// </summary>
        public int GridColor;
        /// <summary>
        /// A value of 0 is not written and reads back as 0 when the attribute is absent.
        /// </summary>
        public int HoleRadiusPercent;

        /// <summary>
        /// Gives a title with empty text, four default axes (X, Y, X2, Y2), a default legend, no
        /// series and no overlays or panes; DataSource stays null.
        /// </summary>
        public static ReportChart CreateEmpty () {
            return new ReportChart(true);
        }

        public ReportChart Clone () {
            return CreateCopy(this);
        }

        /// <summary>
        /// Starts from an empty chart and then overwrites every member from the source, so none of
        /// the preset defaults survive. A null array or child in the source stays null in the copy.
        /// </summary>
        public static ReportChart CreateCopy (ReportChart from) {
            ReportChart to = CreateEmpty();
            CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// Strings and value fields are assigned directly, while the data source, legend, title and
        /// each array element are copied through their own Clone. This means replacing a child in
        /// the copy does not affect the source.
        /// </summary>
        private static void CloneMembers (ReportChart from, ReportChart to) {
            to.AppearanceName = from.AppearanceName;
            to.Argument2FormatString = from.Argument2FormatString;
            to.ArgumentFormatString = from.ArgumentFormatString;
            to.AxisYLogarithmic = from.AxisYLogarithmic;
            to.CustomTooltipTextPattern = from.CustomTooltipTextPattern;
            to.DataSource = from.DataSource == null ? null : from.DataSource.Clone();
            to.EnableClientSideChartsSeriesToggle = from.EnableClientSideChartsSeriesToggle;
            to.EnableClientSideChartsSeriesToggleSortAscending = from.EnableClientSideChartsSeriesToggleSortAscending;
            to.EnableClientSideChartsSeriesToggleSortDescending = from.EnableClientSideChartsSeriesToggleSortDescending;
            to.EnableClientSideZoomAndScroll = from.EnableClientSideZoomAndScroll;
            to.EqualBarWidth = from.EqualBarWidth;
            to.GridColor = from.GridColor;
            to.HasGridColor = from.HasGridColor;
            to.HoleRadiusPercent = from.HoleRadiusPercent;
            to.HorizontalAxisCrosses = from.HorizontalAxisCrosses;
            to.Id = from.Id;
            to.Legend = from.Legend == null ? null : from.Legend.Clone();
            to.Axes = CloneAxes(from.Axes);
            to.OverlayBenchmarkStrips = CloneOverlayBenchmarkStrip(from.OverlayBenchmarkStrips);
            to.OverlayLines = CloneOverlayLines(from.OverlayLines);
            to.OverlayStrips = CloneOverlayStrips(from.OverlayStrips);
            to.Panes = ClonePanes(from.Panes);
            to.Series = CloneSeriess(from.Series);
            to.ShowTooltip = from.ShowTooltip;
            to.Title = from.Title == null ? null : from.Title.Clone();
            to.UseClientSideCharts = from.UseClientSideCharts;
            to.ValueFormatString = from.ValueFormatString;
        }

        /// <summary>
        /// Keeps the array length and any null slots at their indices; for example, [axis, null]
        /// becomes [clone, null]. A null array returns null. The five clone helpers below follow
        /// the same pattern.
        /// </summary>
        private static ReportChartAxis[] CloneAxes (ReportChartAxis[] from) {
            if (from == null) {
                return null;
            }
            ReportChartAxis[] to = new ReportChartAxis[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        private static ReportChartOverlayBenchmarkStrip[] CloneOverlayBenchmarkStrip (ReportChartOverlayBenchmarkStrip[] from) {
            if (from == null) {
                return null;
            }
            ReportChartOverlayBenchmarkStrip[] to = new ReportChartOverlayBenchmarkStrip[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        private static ReportChartOverlayLine[] CloneOverlayLines (ReportChartOverlayLine[] from) {
            if (from == null) {
                return null;
            }
            ReportChartOverlayLine[] to = new ReportChartOverlayLine[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        private static ReportChartOverlayStrip[] CloneOverlayStrips (ReportChartOverlayStrip[] from) {
            if (from == null) {
                return null;
            }
            ReportChartOverlayStrip[] to = new ReportChartOverlayStrip[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        private static ReportChartPane[] ClonePanes (ReportChartPane[] from) {
            if (from == null) {
                return null;
            }
            ReportChartPane[] to = new ReportChartPane[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        private static ReportChartSeries[] CloneSeriess (ReportChartSeries[] from) {
            if (from == null) {
                return null;
            }
            ReportChartSeries[] to = new ReportChartSeries[from.Length];
            for (int i = 0; i < from.Length; ++i) {
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }

        /// <summary>
        /// Same as CreateEmpty except that Series holds one default series.
        /// </summary>
        public static ReportChart CreateDefault () {
            return new ReportChart(false);
        }

        /// <summary>
        /// Accepts a reader that has not started yet (NodeType None) by advancing it to the first
        /// content node. Otherwise the reader must already be on the chartDefinition element. On
        /// return, the reader is past that element.
        /// </summary>
        public static ReportChart CreateFromXml (XmlReader reader, bool standalone) {
            if (reader.NodeType == XmlNodeType.None) {
                reader.Read();
                reader.MoveToContent();
            }

            return new ReportChart(reader, standalone);
        }

        /// <summary>
        /// Shared by CreateEmpty and CreateDefault; the flag only decides whether Series starts
        /// empty or with one default series.
        /// </summary>
        private ReportChart (bool empty) {
            Title = ReportChartTitle.CreateDefault("");
            Axes = new ReportChartAxis[] {
                ReportChartAxis.CreateDefault(ReportChartAxisTarget.X),
                ReportChartAxis.CreateDefault(ReportChartAxisTarget.Y),
                ReportChartAxis.CreateDefault(ReportChartAxisTarget.X2),
                ReportChartAxis.CreateDefault(ReportChartAxisTarget.Y2),
            };
            if (empty) {
                Series = new ReportChartSeries[0];
            } else {
                Series = new ReportChartSeries[] {
                    ReportChartSeries.CreateDefault()
                };
            }
            Legend = ReportChartLegend.CreateDefault();
            OverlayLines = new ReportChartOverlayLine[0];
            OverlayStrips = new ReportChartOverlayStrip[0];
            OverlayBenchmarkStrips = new ReportChartOverlayBenchmarkStrip[0];
            Panes = new ReportChartPane[0];
        }

        /// <summary>
        /// Consumes the whole chartDefinition element, including its end tag, and throws if the
        /// current node is not that element.
        /// </summary>
        private ReportChart (XmlReader reader, bool standalone) {
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != ElementName)) {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            }

            // Numbers are parsed with the invariant culture, so a value such as "0.5" reads the
            // same regardless of the thread's culture.
            IFormatProvider invariant = CultureInfo.InvariantCulture;
            // Used for every series when no legacy type attribute is present.
            ReportChartType reportChartType = ReportChartType.Area2D;
            bool hideMarkers = false;
            int version = 0;

            // Defaults for attributes that may be absent; the loop below only overwrites the
            // values whose attributes appear.
            EqualBarWidth = true;
            CustomTooltipTextPattern = null;
            ShowTooltip = false;
            HasGridColor = false;
            GridColor = -1;
            HoleRadiusPercent = 0;

            // Unknown attributes fall through the switch and are ignored. Malformed numbers make
            // int.Parse or double.Parse throw FormatException, which aborts the read.
            if (reader.MoveToFirstAttribute()) {
                do {
                    switch (reader.Name) {
                        case _attributeVersion:
                            version = int.Parse(reader.Value, invariant);
                            break;
                        case _attributeId:
                            this.Id = int.Parse(reader.Value, invariant);
                            break;
                        case _attributeType_Deprecated:
                            reportChartType = ReportChartSeries.ParseChartType(reader.Value);
                            break;
                        case _attributeApperance:
                            this.AppearanceName = reader.Value;
                            break;
                        case _attributeHideMarkers_Deprecated:
                            hideMarkers = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeArgumentFormatString:
                            this.ArgumentFormatString = reader.Value;
                            break;
                        case _attributeValueFormatString:
                            this.ValueFormatString = reader.Value;
                            break;
                        case _attributeArgument2FormatString:
                            this.Argument2FormatString = reader.Value;
                            break;
                        case _attributeHorizontalAxisCrosses:
                            this.HorizontalAxisCrosses = double.Parse(reader.Value, invariant);
                            break;
                        case _attributeAxisYLogarithmic:
                            this.AxisYLogarithmic = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeUseClientSideCharts:
                            this.UseClientSideCharts = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeEnableClientSideChartsSeriesToggle:
                            this.EnableClientSideChartsSeriesToggle = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeEnableClientSideChartsSeriesToggleSortAscending:
                            this.EnableClientSideChartsSeriesToggleSortAscending = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeEnableClientSideChartsSeriesToggleSortDescending:
                            this.EnableClientSideChartsSeriesToggleSortDescending = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeEnableClientSideZoomAndScroll:
                            this.EnableClientSideZoomAndScroll = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeEqualBarWidth:
                            this.EqualBarWidth = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeCustomTooltipTextPattern:
                            this.CustomTooltipTextPattern = reader.Value;
                            break;
                        case _attributeShowTooltip:
                            this.ShowTooltip = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeHasGridColor:
                            this.HasGridColor = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeGridColor:
                            this.GridColor = int.Parse(reader.Value, invariant);
                            break;
                        case _attributeHoleRadiusPercent:
                            this.HoleRadiusPercent = int.Parse(reader.Value, invariant);
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                // Returns the reader from the attribute nodes to the element, which IsEmptyElement
                // and Read below rely on.
                reader.MoveToElement();
            }
            if (standalone) {
                // These checks apply only to standalone reads. A missing version reads as 0 and
                // throws; a missing or non-positive id also throws.
                if (version != _versionLatest) { throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", _attributeVersion, version)); }
                if (Id <= 0) { throw new InvalidOperationException(string.Format("Missing/invalid {0} = {1}", _attributeId, Id)); }
            }

            // Clearing the members lets the null checks below detect duplicate title, data source
            // and legend elements, and lets the first child of each array kind allocate a fresh
            // array.
            Title = null;
            DataSource = null;
            Axes = null;
            Series = null;
            OverlayLines = null;
            OverlayStrips = null;
            OverlayBenchmarkStrips = null;
            Panes = null;

            // Counts of filled slots; the arrays can be longer than their counts because of
            // doubling.
            int axisCount = 0, seriesCount = 0, overlayLineCount = 0, overlayStripCount = 0, overlayBenchmarkStripCount = 0, paneCount = 0;
            Legend = null;
            // An empty element such as <chartDefinition/> has no children, so the loop is skipped.
            // The Read at the end then moves past it, just as it moves past an end tag.
            if (!reader.IsEmptyElement) {
                reader.Read();
                // Stops at the chart's end tag or at the end of input. Each child factory consumes
                // its own element, so matched cases continue without Skip. Text, comments and
                // unknown elements are skipped.
                while ((reader.NodeType != XmlNodeType.None) && (reader.NodeType != XmlNodeType.EndElement)) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        switch (reader.Name) {
                            case _childTitle:
                                // Title, data source and legend may each appear at most once; a
                                // second occurrence throws.
                                if (Title != null) { throw new InvalidOperationException("Duplicate " + reader.Name); }
                                Title = ReportChartTitle.CreateFromXml(reader);
                                continue;
                            case _childDataSource:
                                if (DataSource != null) { throw new InvalidOperationException("Duplicate " + reader.Name); }
                                DataSource = ReportDataSource.CreateFromXml(reader, false);
                                continue;
                            case _childAxis:
                                ReadChildXml(reader, ref Axes, ref axisCount, ReportChartAxis.CreateFromXml);
                                continue;
                            case _childSeries:
                                // Same growth as ReadChildXml, written inline because series
                                // parsing also needs the legacy chart type and marker flag.
                                if (Series == null) {
                                    Series = new ReportChartSeries[1];
                                } else if (Series.Length <= seriesCount) {
                                    Array.Resize(ref Series, 2 * seriesCount);
                                }
                                Series[seriesCount] = ReportChartSeries.CreateFromXml(reader, reportChartType, hideMarkers);
                                ++seriesCount;
                                continue;
                            case _childLegend:
                                if (Legend != null) { throw new InvalidOperationException("Duplicate " + reader.Name); }
                                Legend = ReportChartLegend.CreateFromXml(reader);
                                continue;
                            case _childOverlayLines:
                                ReadChildXml(reader, ref OverlayLines, ref overlayLineCount, ReportChartOverlayLine.CreateFromXml);
                                continue;
                            case _childOverlayStrips:
                                ReadChildXml(reader, ref OverlayStrips, ref overlayStripCount, ReportChartOverlayStrip.CreateFromXml);
                                continue;
                            case _childOverlayBenchmarkStrips:
                                ReadChildXml(reader, ref OverlayBenchmarkStrips, ref overlayBenchmarkStripCount, ReportChartOverlayBenchmarkStrip.CreateFromXml);
                                continue;
                            case _childReportChartPanes:
                                ReadChildXml(reader, ref Panes, ref paneCount, ReportChartPane.CreateFromXml);
                                continue;
                        }
                    }
                    reader.Skip();
                }
            }
            // Moves past the end tag, or past the empty element, so the caller continues with the
            // next sibling.
            reader.Read();

            // Array.Resize trims the spare capacity and creates a new array when the field is
            // still null. For example, 3 series in a length-4 array become length 3, and a chart
            // with no axis elements gets an empty Axes array rather than the four defaults.
            Array.Resize(ref Axes, axisCount);
            Array.Resize(ref Series, seriesCount);
            Array.Resize(ref OverlayLines, overlayLineCount);
            Array.Resize(ref OverlayStrips, overlayStripCount);
            Array.Resize(ref OverlayBenchmarkStrips, overlayBenchmarkStripCount);
            Array.Resize(ref Panes, paneCount);
            // A missing title is replaced by an empty-text default; Legend and DataSource remain
            // null when absent.
            if (Title == null) {
                Title = ReportChartTitle.CreateDefault("");
            }
        }

        /// <summary>
        /// Matches the static CreateFromXml(XmlReader) factories of the child types, so they can be
        /// passed directly.
        /// </summary>
        private delegate T ChildXmlReader<T> (XmlReader reader);

        /// <summary>
        /// Appends one parsed child and doubles capacity when full. For example, capacities go 1,
        /// 2, 4: at count 1 and length 1 the array resizes to 2, and at count 2 it resizes to 4.
        /// The caller must keep childCount, since the array length alone does not tell how many
        /// slots are used.
        /// </summary>
        private static void ReadChildXml<T> (XmlReader reader, ref T[] children, ref int childCount, ChildXmlReader<T> childReader) {
            if (children == null) {
                children = new T[1];
            } else if (children.Length <= childCount) {
                Array.Resize(ref children, 2 * childCount);
            }
            children[childCount] = childReader(reader);
            ++childCount;
        }

        /// <summary>
        /// Changes the chart's own data source in place: it sets IndexInParent to -1, replaces
        /// Children with the data sources collected from expressions, and numbers each child by its
        /// position. Calling it again rebuilds Children from scratch. It returns null when the
        /// chart has no data source.
        /// </summary>
        public ReportDataSource ResolveDataSource () {
            if (DataSource == null) {
                return null;
            }
            DataSource.IndexInParent = -1;
            DataSource.Children = ResolveChildDataSources();
            for (int i = 0; i < DataSource.Children.Length; ++i) {
                DataSource.Children[i].IndexInParent = i;
            }
            return DataSource;
        }

        /// <summary>
        /// Collection order is the title, then for each series its argument and value, then for
        /// each point its argument and value slots. Null expressions and null data sources are
        /// skipped, so the index a child receives is its position in this filtered list.
        /// </summary>
        private ReportDataSource[] ResolveChildDataSources () {
            List<ReportDataSource> results = new List<ReportDataSource>();
            if (Title != null) {
                ReportDataSource eds = Title.Expression.DataSource;
                if (eds != null) { results.Add(eds); }
            }
            for (int iSeries = 0; iSeries < Series.Length; ++iSeries) {
                if (Series[iSeries].Argument != null) {
                    ReportDataSource eds = Series[iSeries].Argument.DataSource;
                    if (eds != null) { results.Add(eds); }
                }
                if (Series[iSeries].Value != null) {
                    ReportDataSource eds = Series[iSeries].Value.DataSource;
                    if (eds != null) { results.Add(eds); }
                }
                for (int iPoint = 0; iPoint < Series[iSeries].Points.Length; ++iPoint) {
                    if (Series[iSeries].Points[iPoint].Argument != null) {
                        ReportDataSource eds = Series[iSeries].Points[iPoint].Argument.DataSource;
                        if (eds != null) { results.Add(eds); }
                    }
                    if (Series[iSeries].Points[iPoint].Values != null) {
                        // Only indices 0 to 3 of each point's Values are examined.
                        for (int iValue = 0; iValue < 4; ++iValue) {
                            if (Series[iSeries].Points[iPoint].Values[iValue] != null) {
                                ReportDataSource eds = Series[iSeries].Points[iPoint].Values[iValue].DataSource;
                                if (eds != null) { results.Add(eds); }
                            }
                        }
                    }
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Appends each distinct benchmark set id, first from benchmark strips and then from
        /// series, skipping FP.UnknownId. Ids already in the caller's list, including ones present
        /// before the call, are not added again; the list is not cleared.
        /// </summary>
        public void GetReferences (List<int> benchmarkSetIds) {
            if (OverlayBenchmarkStrips != null) {
                for (int i = 0; i < OverlayBenchmarkStrips.Length; ++i) {
                    if (OverlayBenchmarkStrips[i] != null) {
                        int benchmarkSetId = OverlayBenchmarkStrips[i].BenchmarkSet;
                        if (benchmarkSetId != FP.UnknownId && benchmarkSetIds.IndexOf(benchmarkSetId) < 0) {
                            benchmarkSetIds.Add(benchmarkSetId);
                        }
                    }
                }
            }
            if (Series != null) {
                for (int i = 0; i < Series.Length; ++i) {
                    if (Series[i] != null) {
                        int benchmarkSetId = Series[i].BenchmarkSet;
                        if (benchmarkSetId != FP.UnknownId && benchmarkSetIds.IndexOf(benchmarkSetId) < 0) {
                            benchmarkSetIds.Add(benchmarkSetId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attributes holding empty or default-like values are omitted, and reading an omitted
        /// attribute leaves the reading default. Children are written as title, data source, axes,
        /// series, lines, strips, benchmark strips, panes and legend; the reader accepts any order.
        /// </summary>
        public void WriteXml (XmlWriter writer, bool standalone) {
            IFormatProvider invariant = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ElementName);
            if (standalone) {
                // Written only for standalone output, which mirrors the version and id checks
                // applied on a standalone read.
                writer.WriteAttributeString(_attributeVersion, _versionLatest.ToString(invariant));
                writer.WriteAttributeString(_attributeId, this.Id.ToString(invariant));
            }

            // Empty or "Default" appearance is omitted, so reading that output leaves
            // AppearanceName null.
            if ((!string.IsNullOrEmpty(this.AppearanceName)) && this.AppearanceName != "Default") {
                writer.WriteAttributeString(_attributeApperance, this.AppearanceName);
            }
            if (!string.IsNullOrEmpty(this.ArgumentFormatString)) {
                writer.WriteAttributeString(_attributeArgumentFormatString, this.ArgumentFormatString);
            }
            if (!string.IsNullOrEmpty(this.ValueFormatString)) {
                writer.WriteAttributeString(_attributeValueFormatString, this.ValueFormatString);
            }
            if (!string.IsNullOrEmpty(this.Argument2FormatString)) {
                writer.WriteAttributeString(_attributeArgument2FormatString, this.Argument2FormatString);
            }
            if (this.HorizontalAxisCrosses != 0) {
                writer.WriteAttributeString(_attributeHorizontalAxisCrosses, this.HorizontalAxisCrosses.ToString(invariant));
            }
            if (this.AxisYLogarithmic) {
                writer.WriteAttributeString(_attributeAxisYLogarithmic, ReportUtils.BooleanToAttributeString(this.AxisYLogarithmic));
            }
            if (UseClientSideCharts) {
                writer.WriteAttributeString(_attributeUseClientSideCharts, ReportUtils.BooleanToAttributeString(this.UseClientSideCharts));
            }
            if (EnableClientSideChartsSeriesToggle) {
                writer.WriteAttributeString(_attributeEnableClientSideChartsSeriesToggle, ReportUtils.BooleanToAttributeString(this.EnableClientSideChartsSeriesToggle));
            }
            if (EnableClientSideChartsSeriesToggleSortAscending) {
                writer.WriteAttributeString(_attributeEnableClientSideChartsSeriesToggleSortAscending, ReportUtils.BooleanToAttributeString(this.EnableClientSideChartsSeriesToggleSortAscending));
            }
            if (EnableClientSideChartsSeriesToggleSortDescending) {
                writer.WriteAttributeString(_attributeEnableClientSideChartsSeriesToggleSortDescending, ReportUtils.BooleanToAttributeString(this.EnableClientSideChartsSeriesToggleSortDescending));
            }
            if (EnableClientSideZoomAndScroll) {
                writer.WriteAttributeString(_attributeEnableClientSideZoomAndScroll, ReportUtils.BooleanToAttributeString(this.EnableClientSideZoomAndScroll));
            }
            // Always written, because reading defaults it to true; omitting it when false would
            // turn it back to true on read.
            writer.WriteAttributeString(_attributeEqualBarWidth, ReportUtils.BooleanToAttributeString(this.EqualBarWidth));
            if (!string.IsNullOrEmpty(this.CustomTooltipTextPattern)) {
                writer.WriteAttributeString(_attributeCustomTooltipTextPattern, this.CustomTooltipTextPattern);
            }
            if (this.ShowTooltip) {
                writer.WriteAttributeString(_attributeShowTooltip, ReportUtils.BooleanToAttributeString(this.ShowTooltip));
            }
            // The color is written only together with its flag, so a chart without a grid color
            // reads back with GridColor -1.
            if (this.HasGridColor) {
                writer.WriteAttributeString(_attributeHasGridColor, ReportUtils.BooleanToAttributeString(this.HasGridColor));
                writer.WriteAttributeString(_attributeGridColor, this.GridColor.ToString(invariant));
            }
            if (HoleRadiusPercent != 0) {
                writer.WriteAttributeString(_attributeHoleRadiusPercent, HoleRadiusPercent.ToString(invariant));
            }
            // Null children and null array slots are skipped, so the written element count can be
            // lower than an array's length.
            if (Title != null) { Title.WriteXml(writer); }
            if (DataSource != null) { DataSource.WriteXml(writer, false); }
            if (Axes != null) { for (int i = 0; i < Axes.Length; ++i) { if (Axes[i] != null) { Axes[i].WriteXml(writer); } } }
            if (Series != null) { for (int i = 0; i < Series.Length; ++i) { if (Series[i] != null) { Series[i].WriteXml(writer); } } }
            if (OverlayLines != null) { for (int i = 0; i < OverlayLines.Length; ++i) { if (OverlayLines[i] != null) { OverlayLines[i].WriteXml(writer); } } }
            if (OverlayStrips != null) { for (int i = 0; i < OverlayStrips.Length; ++i) { if (OverlayStrips[i] != null) { OverlayStrips[i].WriteXml(writer); } } }
            if (OverlayBenchmarkStrips != null) { for (int i = 0; i < OverlayBenchmarkStrips.Length; ++i) { if (OverlayBenchmarkStrips[i] != null) { OverlayBenchmarkStrips[i].WriteXml(writer); } } }
            if (Panes != null) { for (int i = 0; i < Panes.Length; ++i) { if (Panes[i] != null) { Panes[i].WriteXml(writer); } } }
            if (Legend != null) { Legend.WriteXml(writer); }
            writer.WriteEndElement();
        }
    }
}

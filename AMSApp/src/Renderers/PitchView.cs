/*
 * Draws a pitch on a SkiaSharp canvas and lays a grid of checkboxes over it: one per zone, plus
 * one header checkbox and label per section and per channel. Bindable properties supply the pitch
 * geometry, the drawable items, the zones and the checkable zone items. A change to the zones, the
 * items or the orientation rebuilds the grid through GenerateZonesCheckboxesLabels, and each
 * repaint rescales the canvas and resizes the layers to fit the view. The checkbox handlers keep
 * header and zone states consistent by sharing the lookup maps and the section-by-channel matrix
 * that DrawCheckBoxes fills, so those must exist before any handler or Update method runs.
 */
using AMSApp.Helpers;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;
using System.Collections.Generic;
using System;
using Xamarin.Forms;
using Valvinor.Core.AMS.Data;
using System.Linq;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using AMSApp.Helpers.Checkable;
using FenlaNor.AMS.Xamarin.Forms.Helpers;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Holds _canvasLayout, which wraps the Skia canvas, as its first child; the checkbox grid is
    /// added after it whenever it is rebuilt, so the grid sits on top of the drawing.
    /// </summary>
    class PitchView : AbsoluteLayout
    {
        public static readonly BindableProperty PitchItemsProperty =
                    BindableProperty.Create(
                    nameof(PitchItems),
                        typeof(DalneTor.GameAnalysis.Metadata.PitchItem[]),
                        typeof(PitchView), new DalneTor.GameAnalysis.Metadata.PitchItem[0]);

        public DalneTor.GameAnalysis.Metadata.PitchItem[] PitchItems
        {
            get => (DalneTor.GameAnalysis.Metadata.PitchItem[])GetValue(PitchItemsProperty);
            set => SetValue(PitchItemsProperty, value);
        }

        /// <summary>
        /// The default is an empty zone list, so CanDrawZoneCheckboxesLabels stays false until real
        /// zones are bound.
        /// </summary>
        public static readonly BindableProperty ZonesProperty =
                    BindableProperty.Create(
                    nameof(Zones),
                        typeof(DalneTor.GameAnalysis.Metadata.Zones),
                        typeof(PitchView), new DalneTor.GameAnalysis.Metadata.Zones(new List<DalneTor.GameAnalysis.Metadata.Zone>(), string.Empty, string.Empty));

        public static readonly BindableProperty PitchProperty =
            BindableProperty.Create(
            nameof(Pitch),
                typeof(DalneTor.GameAnalysis.Metadata.Pitch),
                typeof(PitchView), new DalneTor.GameAnalysis.Metadata.Pitch());

        /// <summary>
        /// Pitch width in drawing units, before any rotation; the scaling factor turns these units
        /// into layout units.
        /// </summary>
        public static readonly BindableProperty PitchWidthProperty =
                    BindableProperty.Create(
                    nameof(PitchWidth),
                        typeof(double),
                        typeof(PitchView), 0.0);

        public static readonly BindableProperty PitchHeightProperty =
                    BindableProperty.Create(
                    nameof(PitchHeight),
                        typeof(double),
                        typeof(PitchView), 0.0);

        /// <summary>
        /// Margin added on both sides of the pitch; DrawCheckBoxes also uses it as the size of the
        /// outer grid tracks that hold the headers.
        /// </summary>
        public static readonly BindableProperty PitchOffsetXProperty =
                    BindableProperty.Create(
                    nameof(PitchOffsetX),
                        typeof(double),
                        typeof(PitchView), 0.0);

        public static readonly BindableProperty PitchOffsetYProperty =
                    BindableProperty.Create(
                    nameof(PitchOffsetY),
                        typeof(double),
                        typeof(PitchView), 0.0);

        public DalneTor.GameAnalysis.Metadata.Pitch Pitch
        {
            get => (DalneTor.GameAnalysis.Metadata.Pitch)GetValue(PitchProperty);
            set => SetValue(PitchProperty, value);
        }

        public double PitchWidth
        {
            get => (double)GetValue(PitchWidthProperty);
            set => SetValue(PitchWidthProperty, value);
        }

        public double PitchHeight
        {
            get => (double)GetValue(PitchHeightProperty);
            set => SetValue(PitchHeightProperty, value);
        }

        public double PitchOffsetX
        {
            get => (double)GetValue(PitchOffsetXProperty);
            set => SetValue(PitchOffsetXProperty, value);
        }

        public double PitchOffsetY
        {
            get => (double)GetValue(PitchOffsetYProperty);
            set => SetValue(PitchOffsetYProperty, value);
        }

        public DalneTor.GameAnalysis.Metadata.Zones Zones
        {
            get => (DalneTor.GameAnalysis.Metadata.Zones)GetValue(ZonesProperty);
            set => SetValue(ZonesProperty, value);
        }

        public static readonly BindableProperty ZoneCheckableItemsProperty =
                    BindableProperty.Create(
                    nameof(ZoneCheckableItems),
                        typeof(ZoneCheckableItem[]),
                        typeof(PitchView), new ZoneCheckableItem[0]);

        /// <summary>
        /// Map header and zone checkboxes back to their 1-based ids or items; all are replaced on
        /// each grid rebuild.
        /// </summary>
        private Dictionary<CheckBox, int> _sectionCheckBoxToSectionId = null;
        private Dictionary<CheckBox, ZoneCheckableItem> _zoneCheckBoxToZoneCheckable = null;
        private Dictionary<CheckBox, int> _channelCheckBoxToChannelId = null;
        /// <summary>
        /// Indexed [section - 1, channel - 1]; every cell must hold a checkbox, because the Update
        /// methods read IsChecked from every cell of a row or column.
        /// </summary>
        private CheckBox[,] _sectionChannelToZoneCheckBox = null;

        private SKCanvasView _skCanvas = null;

        private AbsoluteLayout _canvasLayout = null;

        /// <summary>
        /// Dimension numbers of _sectionChannelToZoneCheckBox, passed to GetLength.
        /// </summary>
        private const int _channelIndex = 1;
        private const int _sectionIndex = 0;

        public ZoneCheckableItem[] ZoneCheckableItems
        {
            get => (ZoneCheckableItem[])GetValue(ZoneCheckableItemsProperty);
            set => SetValue(ZoneCheckableItemsProperty, value);
        }

        public Grid _gridLayout { get; private set; }

        /// <summary>
        /// Offsets count on both sides; for example PitchHeight 260 with PitchOffsetY 10 gives 280.
        /// </summary>
        public double TotalPitchDrawingHeight => (PitchOffsetY * 2) + PitchHeight;
        public double TotalPitchDrawingWidth => (PitchOffsetX * 2) + PitchWidth;

        /// <summary>
        /// Uses the cached size from the last SizeChanged, not Width and Height, so it reads
        /// vertical (true) until the first real size arrives.
        /// </summary>
        public bool IsPitchVertical => (height <= 0 || width <= 0 || height > width);

        /// <summary>
        /// A grid is built only when both the zones and the checkable items are non-empty.
        /// </summary>
        public bool CanDrawZoneCheckboxesLabels => (ZoneCheckableItems.Length > 0 && Zones.Count > 0);

        /// <summary>
        /// Size changes drive rebuilds and repaints; the canvas paints only when invalidated.
        /// </summary>
        public PitchView()
        {
            this.SizeChanged += PitchView_SizeChanged;

            _skCanvas = new SKCanvasView();
            _skCanvas.PaintSurface += PaintSurfacePitchView;

            _canvasLayout = new AbsoluteLayout();

            double autoSize = AbsoluteLayout.AutoSize;
            this.Children.Add(_canvasLayout);
            // Keeps the canvas wrapper centred; its size is replaced on each paint with the scaled
            // pitch size.
            AbsoluteLayout.SetLayoutBounds(_canvasLayout, new Rectangle(0.5, 0.5, autoSize, autoSize));
            AbsoluteLayout.SetLayoutFlags(_canvasLayout, AbsoluteLayoutFlags.PositionProportional);

            _canvasLayout.Children.Add(_skCanvas);
            _canvasLayout.BackgroundColor = AppColorHelper.FromArgb("11FF0011");

            AbsoluteLayout.SetLayoutFlags(_skCanvas, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(_skCanvas, new Rectangle(0.5, 0.5, autoSize, autoSize));
        }

        /// <summary>
        /// Last size seen by PitchView_SizeChanged; the change checks and IsPitchVertical compare
        /// against these.
        /// </summary>
        private double width = 0.0;
        private double height = 0.0;

        private void PitchView_SizeChanged(object sender, EventArgs e)
        {
            // Xamarin.Forms reports -1 before the first layout pass, so those events are ignored.
            if (this.Width <= -1 || this.Height <= -1) return;
            // A repeated identical size does no work.
            if (width == this.Width && height == this.Height) return;

            // Taken before the cached size is updated. On the first real size the cache is 0 x 0,
            // so this reads vertical; a landscape view therefore counts as a flip and builds the
            // grid, while a portrait one only repaints.
            var isVerticalBefore = IsPitchVertical;

            width = this.Width;
            height = this.Height;

            // Labels are only rebuilt when the orientation flips; a resize that keeps the same
            // orientation only requests a repaint, and the grid is rescaled during that paint.
            if (isVerticalBefore == IsPitchVertical)
            {
                _skCanvas.InvalidateSurface();
                return;
            }
            // Without zones and items there is no grid to rebuild.
            if (!CanDrawZoneCheckboxesLabels) return;

            GenerateZonesCheckboxesLabels(Zones, ZoneCheckableItems, IsPitchVertical);

            _skCanvas.InvalidateSurface();
        }

        /// <summary>
        /// Can be called without an instance, so it takes the orientation as an argument instead of
        /// reading IsPitchVertical.
        /// </summary>
        public static void DrawPitch(DalneTor.GameAnalysis.Metadata.Pitch pitch, DalneTor.GameAnalysis.Metadata.PitchItem[] pitchItems, IDrawCanvas canvas, double width, double height, bool isPitchVertical)
        {
            // A vertical pitch rotates the underlying SkiaSharp canvas by 90 degrees, so in that
            // case the canvas passed in must be a SkiaDrawCanvas.
            if (isPitchVertical)
            {
                (canvas as SkiaDrawCanvas).Canvas.RotateDegrees(90);
            }

            // The ARGB literals exceed int.MaxValue, so unchecked is needed to store them as ints.
            int backgroundColor = unchecked((int)0xFF000000);
            int lineColor = unchecked((int)0xFF0000FF);
            // Draws the fixed backdrop rectangle, symmetric about the origin, before the pitch
            // items so the items appear over it.
            canvas.DrawRectangle(0, -230.0, -130.0, 230.0, 130.0, backgroundColor, 2, DrawCanvasDashStyle.None, false, lineColor, "");

            PitchUtilities.DrawPitchItems(pitch, pitchItems, canvas, 0, false, false, true, width, height);
        }

        private void PaintSurfacePitchView(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            var drawCanvas = new SkiaDrawCanvas(canvas);

            // The sender is the _skCanvas that raised the paint event; its pixel size and layout
            // size give the display density.
            var skCanvasView = (SKCanvasView)sender;

            var containerWidth = this.Width;
            var containerHeight = this.Height;

            double pitchWidth;
            double pitchHeight;
            // Swaps the pitch sides unless the cached width is greater than the height, matching
            // the rotation DrawPitch applies.
            if (width > height)
            {
                pitchWidth = PitchWidth;
                pitchHeight = PitchHeight;
            }
            else
            {
                pitchWidth = PitchHeight;
                pitchHeight = PitchWidth;
            }

            // Each total is the sides of the pitch plus its offsets on both sides; they size
            // _canvasLayout below.
            var totalHeight = pitchWidth + (PitchOffsetY * 2);
            var totalWidth = pitchHeight + (PitchOffsetX * 2);

            var pitchScalingFactor = GetPitchScalingFactor(containerWidth, containerHeight);

            // Canvas pixels per layout unit; multiplying it into the scale makes one pitch unit
            // span pitchScalingFactor layout units on any screen density.
            var canvasDisplayPixelDensity = skCanvasView.CanvasSize.Height / skCanvasView.Height;
            canvas.Scale((float)(pitchScalingFactor * canvasDisplayPixelDensity));

            // Applied after Scale, so the shift is in pitch units and moves the origin, where
            // DrawPitch centres its backdrop, away from the top-left corner.
            canvas.Translate((float)(pitchWidth / 2), (float)(pitchHeight / 2));

            // Sizes the wrapper to the scaled pitch plus offsets, centred in the view.
            var layoutWidth = totalHeight * pitchScalingFactor;
            var layoutHeight = totalWidth * pitchScalingFactor;
            AbsoluteLayout.SetLayoutBounds(_canvasLayout, new Rectangle(0.5, 0.5, layoutWidth, layoutHeight));

            DrawPitch(this.Pitch, PitchItems, drawCanvas, PitchWidth, PitchHeight, IsPitchVertical);

            // The grid and the canvas size are only adjusted here once a grid exists.
            if (_gridLayout != null)
            {
                // The grid is given 1.75 times the room and then scaled by 1/1.75, so it covers
                // the same area on screen while its fixed-size labels and checkboxes shrink
                // relative to the tracks.
                var zoneChannelHeaderSizeMultiplier = 1.75;
                AbsoluteLayout.SetLayoutBounds(_gridLayout, new Rectangle(0.5, 0.5, layoutWidth * zoneChannelHeaderSizeMultiplier, layoutHeight * zoneChannelHeaderSizeMultiplier));
                _gridLayout.Scale = 1 / zoneChannelHeaderSizeMultiplier;
                // The canvas itself gets only the scaled pitch area, without the offsets.
                AbsoluteLayout.SetLayoutBounds(_skCanvas, new Rectangle(0.5, 0.5, pitchWidth * pitchScalingFactor, pitchHeight * pitchScalingFactor));
            }
        }

        /// <summary>
        /// Returns the largest scale at which the pitch plus its offsets fits the container.
        /// Example, landscape: pitch 460 x 260, offsets X 20 and Y 10, container 1000 x 600 gives
        /// totals 500 and 280, ratios 2 and about 2.14, so 2. In portrait, with container 600 x
        /// 1000, both the sides and the offsets swap, and the result is again 2.
        /// </summary>
        private double GetPitchScalingFactor(double containerWidth, double containerHeight)
        {
            double offsetX;
            double offsetY;

            if (IsPitchVertical)
            {
                offsetX = PitchOffsetY;
                offsetY = PitchOffsetX;
            }
            else
            {
                offsetX = PitchOffsetX;
                offsetY = PitchOffsetY;
            }

            double pitchWidth;
            double pitchHeight;
            if (IsPitchVertical)
            {
                pitchWidth = PitchHeight;
                pitchHeight = PitchWidth;
            }
            else
            {
                pitchWidth = PitchWidth;
                pitchHeight = PitchHeight;
            }

            // Despite its name, totalHeight is the horizontal extent and is compared with the
            // container width below; totalWidth is the vertical extent.
            var totalHeight = pitchWidth + (offsetX * 2);
            var totalWidth = pitchHeight + (offsetY * 2);

            var selectedZoomValueX = containerWidth / totalHeight;
            var selectedZoomValueY = containerHeight / totalWidth;
            // The smaller ratio keeps both directions inside the container.
            var pitchScalingFactor = Math.Min(selectedZoomValueX, selectedZoomValueY);

            return pitchScalingFactor;
        }

        /// <summary>
        /// Zones and items may be bound in either order; the grid is rebuilt as soon as both are
        /// non-empty, using the current orientation (vertical before the first size).
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            if (propertyName == ZonesProperty.PropertyName || propertyName == ZoneCheckableItemsProperty.PropertyName)
            {
                if (this.CanDrawZoneCheckboxesLabels)
                {
                    GenerateZonesCheckboxesLabels(this.Zones, ZoneCheckableItems, this.IsPitchVertical);
                }
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Builds the grid and its lookup maps. Zone bounds are mapped into layout units to size
        /// the tracks, with the outermost tracks sized by the origin offsets and holding the
        /// headers. Each zone checkbox is bound to its item and wired to a handler.
        /// </summary>
        public void DrawCheckBoxes(DalneTor.GameAnalysis.Metadata.Zones zones, ZoneCheckableItem[] zoneCheckableItems, bool pitchIsVertical, double pitchWidth, double pitchHeight, double positionLeft, double positionTop, out Dictionary<CheckBox, int> sectionCheckBoxToSectionId, out Dictionary<CheckBox, int> channelCheckBoxToChannelId, out Dictionary<CheckBox, ZoneCheckableItem> zoneCheckBoxToZoneCheckable, out CheckBox[,] sectionChannelToZoneCheckBox, out Grid gridLayoutOut)
        {
            int sectionCount = zones.SectionCount;
            int channelCount = zones.ChannelCount;

            double originX = positionLeft;
            double originY = positionTop;

            double marginX = 0.0;
            double marginY = 0.0;

            double insetX = 0.0;
            double insetY = 0.0;

            // With margins and insets at zero these reduce to 2 / pitchWidth and 2 / pitchHeight,
            // and both offsets to 1.
            double scaleX = 2.0 / (1 - 2 * insetX) / pitchWidth;
            double scaleY = 2.0 / (1 - 2 * insetY) / pitchHeight;

            double offsetX = 1 + (marginX + insetX * pitchWidth) * scaleX;
            double offsetY = 1 + (marginY + insetY * pitchHeight) * scaleY;

            var zoneBounds = new System.Drawing.Rectangle[zones.Count];
            for (int i = 0; i < zones.Count; i++)
            {
                // Zone ids passed to GetZoneBoundsPitch are 1-based.
                var bounds = zones.GetZoneBoundsPitch(i + 1);

                double x1;
                double x2;
                double y1;
                double y2;

                // Orders each pair so that x1 <= x2 and y1 <= y2, whatever order the bounds use.
                if (bounds.X1 < bounds.X2)
                {
                    x1 = bounds.X1;
                    x2 = bounds.X2;
                }
                else
                {
                    x1 = bounds.X2;
                    x2 = bounds.X1;
                }

                if (bounds.Y1 < bounds.Y2)
                {
                    y1 = bounds.Y1;
                    y2 = bounds.Y2;
                }
                else
                {
                    y1 = bounds.Y2;
                    y2 = bounds.Y1;
                }

                // Maps -1 to the origin and +1 to origin plus the pitch size. Example: pitchWidth
                // 460, originX 20, x1 -0.5 gives (0.5 / (2 / 460)) = 115, then 135.
                // Convert.ToInt32 rounds halves to even.
                int x1Seeked = Convert.ToInt32(originX + Convert.ToInt32((x1 + offsetX) / scaleX));
                int y1Seeked = Convert.ToInt32(originY + Convert.ToInt32((y1 + offsetY) / scaleY));
                int x2Seeked = Convert.ToInt32(originX + Convert.ToInt32((x2 + offsetX) / scaleX));
                int y2Seeked = Convert.ToInt32(originY + Convert.ToInt32((y2 + offsetY) / scaleY));

                // The + 1 treats both edges as inclusive.
                zoneBounds[i] = new System.Drawing.Rectangle(x1Seeked, y1Seeked, x2Seeked - x1Seeked + 1, y2Seeked - y1Seeked + 1);
            }

            // Keeps the width or height of the first zone seen at each distinct left or top edge;
            // later zones sharing that edge are skipped.
            var distinctX = new Dictionary<int, int>();
            var distinctY = new Dictionary<int, int>();
            foreach (var zoneBound in zoneBounds)
            {
                if (!distinctX.TryGetValue(zoneBound.X, out var currentCount1))
                {
                    distinctX.Add(zoneBound.X, zoneBound.Width);
                }

                if (!distinctY.TryGetValue(zoneBound.Y, out var currentCount2))
                {
                    distinctY.Add(zoneBound.Y, zoneBound.Height);
                }
            }

            Grid gridLayout = new Grid();
            // One track per section or channel plus a padding track at each end. The middle slots
            // are filled from the distinct edges, so there should be exactly sectionCount distinct
            // left edges and channelCount distinct top edges.
            double[] columnWidthsIncludingOffset = new double[sectionCount + 2];
            double[] rowHeightsIncludingOffsets = new double[channelCount + 2];

            {
                int i = 0;

                columnWidthsIncludingOffset[i++] = originX;
                // The shared counter i writes the distinct sizes after the leading padding slot,
                // and the trailing padding follows them.
                distinctX.Values.Select(x => x).ForEach(x => columnWidthsIncludingOffset[i++] = x);
                columnWidthsIncludingOffset[i++] = originX;

                i = 0;

                rowHeightsIncludingOffsets[i++] = originY;
                distinctY.Values.Select(x => x).ForEach(x => rowHeightsIncludingOffsets[i++] = x);
                rowHeightsIncludingOffsets[i++] = originY;
            }

            // When vertical, the grid is transposed: section tracks become rows and channel tracks
            // become columns.
            if (pitchIsVertical)
            {
                columnWidthsIncludingOffset.ForEach(x =>
                {
                    gridLayout.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(x, GridUnitType.Absolute)
                    });
                });

                rowHeightsIncludingOffsets.ForEach(x =>
                {
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(x, GridUnitType.Absolute)
                    });
                });
            }
            else
            {
                columnWidthsIncludingOffset.ForEach(x =>
                {
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(x, GridUnitType.Absolute)
                    });
                });

                rowHeightsIncludingOffsets.ForEach(x =>
                {
                    gridLayout.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(x, GridUnitType.Absolute)
                    });
                });
            }

            // Lets the header labels and the scaled checkboxes draw past their cells.
            gridLayout.IsClippedToBounds = false;
            gridLayoutOut = gridLayout;

            zoneCheckBoxToZoneCheckable = new Dictionary<CheckBox, ZoneCheckableItem>();
            // One checkbox per item, placed by the item's 1-based section and channel, which line
            // up with the middle tracks after the leading padding track.
            foreach (var zoneCheckableItem in zoneCheckableItems)
            {
                CheckBox checkbox = new CheckBox();
                zoneCheckBoxToZoneCheckable.Add(checkbox, zoneCheckableItem);
                SetCheckBoxProperties(checkbox);

                if (pitchIsVertical)
                {
                    // Vertical placement reverses the section order. With 4 sections, 1 maps to 4
                    // and 4 maps to 1.
                    var convertedSectionId = ConvertSectionId(zoneCheckableItem.Item.Section);
                    GridExtensions.AddView(gridLayout, checkbox, zoneCheckableItem.Item.Channel, convertedSectionId);
                }
                else
                {
                    GridExtensions.AddView(gridLayout, checkbox, zoneCheckableItem.Item.Section, zoneCheckableItem.Item.Channel);
                }

                // Keeps the checkbox in sync with the item's Checked value; ClearGridLayout
                // removes this binding before the next rebuild.
                checkbox.BindingContext = zoneCheckableItem;
                checkbox.SetBinding(CheckBox.IsCheckedProperty, "Checked");

                checkbox.CheckedChanged += ZoneCheckBox_CheckChanged;
            }

            sectionChannelToZoneCheckBox = GetSectionChannelToCheckBox(zones, zoneCheckBoxToZoneCheckable);

            // Headers go either in slot 0 or in the trailing padding slot of the other axis, whose
            // index is that axis's count + 1; which count applies depends on the orientation.
            int sectionHeaderColumn;
            int channelHeaderRow;
            if (pitchIsVertical)
            {
                sectionHeaderColumn = zones.SectionCount + 1;
                channelHeaderRow = zones.ChannelCount + 1;
            }
            else
            {
                sectionHeaderColumn = zones.ChannelCount + 1;
                channelHeaderRow = zones.SectionCount + 1;
            }

            channelCheckBoxToChannelId = new Dictionary<CheckBox, int>();
            // Channel ids are 1-based, so 0 and channelCount + 1 stay free for the padding tracks.
            for (int channelId = 1; channelId <= channelCount; channelId++)
            {
                var headerLabel = new Label
                {
                    Text = zones.GetChannelDescription(channelId)
                };
                SetLabelProperties(headerLabel);

                var headerCheckBox = new CheckBox();
                SetCheckBoxProperties(headerCheckBox);

                channelCheckBoxToChannelId.Add(headerCheckBox, channelId);

                if (pitchIsVertical)
                {
                    GridExtensions.AddView(gridLayout, headerLabel, channelId, 0);
                    GridExtensions.AddView(gridLayout, headerCheckBox, channelId, sectionHeaderColumn);
                }
                else
                {
                    GridExtensions.AddView(gridLayout, headerLabel, channelHeaderRow, channelId);
                    GridExtensions.AddView(gridLayout, headerCheckBox, 0, channelId);
                }

                // Attached after the checkbox is created, so setting its initial state later goes
                // through UpdateChannel, which suppresses this handler.
                headerCheckBox.CheckedChanged += ZoneChannelCheckBox_CheckChanged;
            }

            // zone header
            sectionCheckBoxToSectionId = new Dictionary<CheckBox, int>();
            // Same as the channel headers, but with section labels and checkboxes placed on the
            // other axis.
            for (int sectionId = 1; sectionId <= sectionCount; sectionId++)
            {
                var headerLabel = new Label
                {
                    Text = zones.GetSectionDescription(sectionId)
                };
                SetLabelProperties(headerLabel);

                var headerCheckBox = new CheckBox();
                SetCheckBoxProperties(headerCheckBox);

                sectionCheckBoxToSectionId.Add(headerCheckBox, sectionId);

                if (pitchIsVertical)
                {
                    var convertedSectionId = ConvertSectionId(sectionId);
                    GridExtensions.AddView(gridLayout, headerLabel, channelHeaderRow, convertedSectionId);
                    GridExtensions.AddView(gridLayout, headerCheckBox, 0, convertedSectionId);
                }
                else
                {
                    GridExtensions.AddView(gridLayout, headerLabel, sectionId, 0);
                    GridExtensions.AddView(gridLayout, headerCheckBox, sectionId, sectionHeaderColumn);
                }

                headerCheckBox.CheckedChanged += ZoneSectionCheckBox_CheckedChanged;
            }

            void SetCheckBoxProperties(CheckBox checkBox)
            {
                checkBox.HorizontalOptions = LayoutOptions.CenterAndExpand;
                checkBox.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The scale enlarges the checkbox without changing the size of its grid cell.
                checkBox.Scale = 1.4;
                checkBox.Margin = 0;
            }

            void SetLabelProperties(Label label)
            {
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.FontSize = 20;
            }

            // Reverses a 1-based section id within 1..sectionCount.
            int ConvertSectionId(int sectionId)
            {
                return sectionCount - (sectionId - 1);
            }
        }

        /// <summary>
        /// Order matters: the old grid is cleared, DrawCheckBoxes fills every map and the matrix,
        /// and only then can the header states be computed and the grid shown.
        /// </summary>
        private void GenerateZonesCheckboxesLabels(DalneTor.GameAnalysis.Metadata.Zones zones, ZoneCheckableItem[] zoneCheckableItems, bool pitchIsVertical)
        {
            ClearGridLayout();

            DrawCheckBoxes(zones, zoneCheckableItems, pitchIsVertical, PitchWidth, PitchHeight, PitchOffsetX, PitchOffsetY, out _sectionCheckBoxToSectionId, out _channelCheckBoxToChannelId, out _zoneCheckBoxToZoneCheckable, out _sectionChannelToZoneCheckBox, out var gridLayout);
            _gridLayout = gridLayout;

            // Sets every header from the current zone states, for example a channel header starts
            // checked only if all of its zones are checked.
            Enumerable.Range(1, zones.ChannelCount).ForEach(x => UpdateChannel(x));
            Enumerable.Range(1, zones.SectionCount).ForEach(x => UpdateSection(x));

            AbsoluteLayout.SetLayoutFlags(_gridLayout, AbsoluteLayoutFlags.PositionProportional);
            // Centres the new grid in the view at its own size until the next paint resizes it.
            AbsoluteLayout.SetLayoutBounds(_gridLayout, new Rectangle(0.5, 0.5, AutoSize, AutoSize));
            this.Children.Add(_gridLayout);
        }

        /// <summary>
        /// Detaches the previous grid so its checkboxes stop following their items, then removes it
        /// from the view.
        /// </summary>
        private void ClearGridLayout()
        {
            _zoneCheckBoxToZoneCheckable?.ForEach(x =>
            {
                x.Key.RemoveBinding(CheckBox.IsCheckedProperty);
            });

            if (_gridLayout != null)
            {
                _gridLayout.Children?.Clear();
                this.Children.Remove(_gridLayout);
            }
        }

        /// <summary>
        /// Builds the matrix read by the Update and Set methods. Sections and channels must lie in
        /// 1..SectionCount and 1..ChannelCount; a repeated pair keeps the checkbox enumerated last.
        /// </summary>
        private static CheckBox[,] GetSectionChannelToCheckBox(DalneTor.GameAnalysis.Metadata.Zones zones, Dictionary<CheckBox, ZoneCheckableItem> zoneCheckBoxToZoneCheckableItem)
        {
            CheckBox[,] results = new CheckBox[zones.SectionCount, zones.ChannelCount];

            foreach (var zoneCheckableItem in zoneCheckBoxToZoneCheckableItem)
            {
                var section = zoneCheckableItem.Value.Item.Section - 1;
                var channel = zoneCheckableItem.Value.Item.Channel - 1;

                results[section, channel] = zoneCheckableItem.Key;
            }

            return results;
        }

        /// <summary>
        /// Runs when a zone checkbox changes through user input or its binding, and refreshes the
        /// two headers that include that zone.
        /// </summary>
        private void ZoneCheckBox_CheckChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkable = _zoneCheckBoxToZoneCheckable[(CheckBox)sender];
            var section = checkable.Item.Section;
            var channel = checkable.Item.Channel;

            this.UpdateSection(section);
            this.UpdateChannel(channel);
        }

        /// <summary>
        /// Checks the section header only if every zone in that section is checked. Example:
        /// channels true, true, false gives false.
        /// </summary>
        private void UpdateSection(int sectionId)
        {
            var sectionQuarter = sectionId - 1;
            // Searches by value because the map is keyed by checkbox.
            var checkBox = _sectionCheckBoxToSectionId.Where(x => x.Value == sectionId).FirstOrDefault().Key;
            var channelCount = _sectionChannelToZoneCheckBox.GetLength(1);

            bool isChecked = true;
            for (int channelQuarter = 0; channelQuarter < channelCount; channelQuarter++)
            {
                isChecked &= _sectionChannelToZoneCheckBox[sectionQuarter, channelQuarter].IsChecked;
            }

            // The handler is detached while setting the value, so refreshing the header does not
            // call SetSection and overwrite every zone in the section.
            checkBox.CheckedChanged -= ZoneSectionCheckBox_CheckedChanged;
            checkBox.IsChecked = isChecked;
            checkBox.CheckedChanged += ZoneSectionCheckBox_CheckedChanged;
        }

        /// <summary>
        /// Same as UpdateSection, but runs down one channel across all sections.
        /// </summary>
        private void UpdateChannel(int channelId)
        {
            var channelQuarter = channelId - 1;
            var checkBox = _channelCheckBoxToChannelId.Where(x => x.Value == channelId).FirstOrDefault().Key;
            var sectionCount = _sectionChannelToZoneCheckBox.GetLength(0);

            bool isChecked = true;
            for (int sectionQuarter = 0; sectionQuarter < sectionCount; sectionQuarter++)
            {
                isChecked &= _sectionChannelToZoneCheckBox[sectionQuarter, channelQuarter].IsChecked;
            }

            checkBox.CheckedChanged -= ZoneChannelCheckBox_CheckChanged;
            checkBox.IsChecked = isChecked;
            checkBox.CheckedChanged += ZoneChannelCheckBox_CheckChanged;
        }

        /// <summary>
        /// The value from the map is the 1-based channel id, despite the local's name.
        /// </summary>
        private void ZoneChannelCheckBox_CheckChanged(object sender, CheckedChangedEventArgs e)
        {
            var channelQuarter = _channelCheckBoxToChannelId[(CheckBox)sender];
            this.SetChannel(channelQuarter, e.Value);
        }

        /// <summary>
        /// Sets every zone in the channel to the header's value, then refreshes each section
        /// header, since every section has a zone that may have changed.
        /// </summary>
        private void SetChannel(int channelId, bool value)
        {
            var sectionCount = _sectionChannelToZoneCheckBox.GetLength(_sectionIndex);
            for (int iSectionId = 1; iSectionId <= sectionCount; iSectionId++)
            {
                UpdateZoneCheckBoxWithoutEvent(iSectionId, channelId, value);
                UpdateSection(iSectionId);
            }
        }

        void ZoneSectionCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var sectionId = _sectionCheckBoxToSectionId[(CheckBox)sender];
            this.SetSection(sectionId, e.Value);
        }

        /// <summary>
        /// Same as SetChannel, but for one section, refreshing each channel header.
        /// </summary>
        private void SetSection(int sectionId, bool value)
        {
            var channelCount = _sectionChannelToZoneCheckBox.GetLength(_channelIndex);
            for (int channelId = 1; channelId <= channelCount; channelId++)
            {
                UpdateZoneCheckBoxWithoutEvent(sectionId, channelId, value);
                UpdateChannel(channelId);
            }
        }

        /// <summary>
        /// Suppresses ZoneCheckBox_CheckChanged so a bulk change does not recompute headers once
        /// per cell; callers refresh the affected headers themselves.
        /// </summary>
        private void UpdateZoneCheckBoxWithoutEvent(int sectionId, int channelId, bool value)
        {
            var sectionIndex = sectionId - 1;
            var channelIndex = channelId - 1;
            var checkable = _sectionChannelToZoneCheckBox[sectionIndex, channelIndex];

            checkable.CheckedChanged -= ZoneCheckBox_CheckChanged;
            checkable.IsChecked = value;
            checkable.CheckedChanged += ZoneCheckBox_CheckChanged;
        }
    }
}

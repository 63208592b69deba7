/*
 * Adapts a DevExpress chart legend to the reporting ILegend interface, so report layout code can
 * set the legend's icon size, position, direction, visibility, colors and font size without using
 * the chart control's own types. Every property reads or writes the one wrapped legend directly,
 * with nothing cached, so each change lands on the chart's legend at once. Position is set by
 * translating a report enum value into a pair of DevExpress vertical and horizontal positions.
 * Colors cross between a signed int and a Xamarin color through a uint form.
 */
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Charts;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Reporting;
using SkiaSharp;
using System;
using Xamarin.Forms;
using Size = Xamarin.Forms.Size;

namespace AMSApp.Helpers.Reporting
{
    public class DevExpressLegend : ILegend
    {
        /// <summary>
        /// The chart legend that every property below reads and writes; it is assigned only in the
        /// constructor.
        /// </summary>
        private Legend _legend;

        /// <summary>
        /// Stores the given legend as is; every member dereferences it, so the argument has to be a
        /// live legend.
        /// </summary>
        public DevExpressLegend(Legend legend)
        {
            _legend = legend;
        }

        /// <summary>
        /// The icon is treated as square: the getter reports MarkerSize as both width and height,
        /// and the setter uses only Width and ignores Height.
        /// </summary>
        public Size LegendItemIconSize
        {
            get
            {
                return new Size() { Width = _legend.Style.MarkerSize, Height = _legend.Style.MarkerSize };
            }
            set
            {
                // Convert.ToInt32 rounds to the nearest even integer on a tie, so a width of 12.5
                // becomes 12 and 13.5 becomes 14.
                _legend.Style.MarkerSize = Convert.ToInt32(value.Width);
            }
        }
        public ReportChartLegendPosition Position { get
            {
                // Returns this fixed value whatever was last assigned, so a position cannot be
                // read back from the legend.
                return ReportChartLegendPosition.LeftCenterOutside;
            }
            // Each case sets both axes. Enum values without a case fall through the switch and
            // leave the legend's current position unchanged.
            set { switch (value)
                {
                    case ReportChartLegendPosition.LeftCenterInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Center;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    // Gives the same Top and Left pair as TopLeftInside further down, so either
                    // name produces an identical layout.
                    case ReportChartLegendPosition.LeftTopInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    case ReportChartLegendPosition.LeftCenterOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.Center;
                        _legend.HorizontalPosition = LegendHorizontalPosition.LeftOutside;
                        break;
                    case ReportChartLegendPosition.LeftTopOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.LeftOutside;
                        break;
                    case ReportChartLegendPosition.RightCenterInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Center;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    case ReportChartLegendPosition.RightTopInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    // Here "outside" applies only to the vertical axis: BottomOutside with a plain
                    // Left.
                    case ReportChartLegendPosition.LeftBottomOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.BottomOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    case ReportChartLegendPosition.LeftBottomInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    // Outside on both axes, while LeftOutsideBottom below keeps the vertical
                    // placement inside the plot with Bottom.
                    case ReportChartLegendPosition.LeftOutsideBottomOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.BottomOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.LeftOutside;
                        break;
                    case ReportChartLegendPosition.LeftOutsideBottom:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.LeftOutside;
                        break;
                    case ReportChartLegendPosition.RightBottomOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.BottomOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    case ReportChartLegendPosition.RightBottomInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    case ReportChartLegendPosition.TopCenterInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Center;
                        break;
                    case ReportChartLegendPosition.TopLeftInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    case ReportChartLegendPosition.TopCenterOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.TopOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Center;
                        break;
                    case ReportChartLegendPosition.TopLeftOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.TopOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    case ReportChartLegendPosition.BottomCenterInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Center;
                        break;
                    case ReportChartLegendPosition.BottomLeftInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Left;
                        break;
                    // Produces the same Center and Right pair as RightCenterInside.
                    case ReportChartLegendPosition.MiddleRight:
                        _legend.VerticalPosition = LegendVerticalPosition.Center;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    case ReportChartLegendPosition.TopRightInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Top;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    // Outside on both axes, whereas TopRightOutside below puts only the vertical
                    // placement outside.
                    case ReportChartLegendPosition.TopOutsideRightOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.TopOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.RightOutside;
                        break;
                    case ReportChartLegendPosition.TopRightOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.TopOutside;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                    // Here "outside" is placed on the horizontal axis, as Bottom with
                    // RightOutside, rather than on the vertical axis as in LeftBottomOutside.
                    case ReportChartLegendPosition.BottomRightOutside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.RightOutside;
                        break;
                    case ReportChartLegendPosition.BottomRightInside:
                        _legend.VerticalPosition = LegendVerticalPosition.Bottom;
                        _legend.HorizontalPosition = LegendHorizontalPosition.Right;
                        break;
                } } }
        public LegendDirection Direction { get {
                // Any orientation other than Horizontal is reported as TopToBottom.
                if (_legend.Orientation != DevExpress.XamarinForms.Charts.LegendOrientation.Horizontal) return LegendDirection.TopToBottom;
                return LegendDirection.LeftToRight; }
            // Any value other than LeftToRight sets Vertical. Horizontal therefore round-trips
            // with LeftToRight, and every other direction reads back as TopToBottom.
            set { _legend.Orientation = value == LegendDirection.LeftToRight ? DevExpress.XamarinForms.Charts.LegendOrientation.Horizontal : DevExpress.XamarinForms.Charts.LegendOrientation.Vertical; } }
        public bool IsVisible { get { return _legend.Visible; } set {  _legend.Visible = value; } }
        /// <summary>
        /// The color becomes a uint through LayoutBuilder.ToUint, and that uint's bits are
        /// reinterpreted as an int. In the default unchecked context, a uint of 0xFF000000 reads as
        /// -16777216, and the setter's cast back to uint restores the same bits before
        /// Color.FromUint builds the color.
        /// </summary>
        public int ForeColor { get { return (int)LayoutBuilder.ToUint(_legend.Style.TextStyle.Color); } set { _legend.Style.TextStyle.Color = Color.FromUint((uint)value); } }
        /// <summary>
        /// Uses the same int and uint conversion as ForeColor, applied to the legend's background
        /// color.
        /// </summary>
        public int BackgroundColor { get { return (int)LayoutBuilder.ToUint(_legend.Style.BackgroundColor); } set { _legend.Style.BackgroundColor = Color.FromUint((uint)value); } }

        /// <summary>
        /// The style stores the size as a float, so Convert.ToSingle narrows the value and any
        /// precision beyond float is lost when it is read back.
        /// </summary>
        public double FontSize { get { return _legend.Style.TextStyle.Size; } set { _legend.Style.TextStyle.Size = Convert.ToSingle(value); } }
    }
}

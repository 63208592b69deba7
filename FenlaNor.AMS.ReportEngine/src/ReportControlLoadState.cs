/*
 * Pairs a rendering control, fixed at construction, with layout bounds that can be reassigned
 * later. It also holds four optional benchmark colours, one pair for the normal state and one for
 * the hover state, each null until a value is assigned through its setter.
 */
using System.Drawing;
using FenlaNor.AMS.ReportEngine.Rendering;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed class ReportControlLoadState
    {
        private readonly Rendering.Control _control;
        /// <summary>
        /// Not readonly, unlike _control, because the Bounds setter replaces it after construction.
        /// </summary>
        private Rendering.Rectangle _bounds;
        /// <summary>
        /// Null means no benchmark colour has been assigned. The constructor leaves all four colour
        /// fields null, and a set value is stored as an int.
        /// </summary>
        private int? _benchmarkBackColor;
        private int? _benchmarkForeColor;
        private int? _benchmarkBackColorHover;
        private int? _benchmarkForeColorHover;

        public ReportControlLoadState(Rendering.Control control, Rendering.Rectangle bounds)
        {
            _control = control;
            _bounds = bounds;
        }

        public Rendering.Control Control
        {
            get { return _control; }
        }

        public Rendering.Rectangle Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public int? BenchmarkBackColor
        {
            get { return _benchmarkBackColor; }
            set { _benchmarkBackColor = value; }
        }

        public int? BenchmarkBackColorHover
        {
            get { return _benchmarkBackColorHover; }
            set { _benchmarkBackColorHover = value; }
        }

        public int? BenchmarkForeColor
        {
            get { return _benchmarkForeColor; }
            set { _benchmarkForeColor = value; }
        }

        public int? BenchmarkForeColorHover
        {
            get { return _benchmarkForeColorHover; }
            set { _benchmarkForeColorHover = value; }
        }
    }
}

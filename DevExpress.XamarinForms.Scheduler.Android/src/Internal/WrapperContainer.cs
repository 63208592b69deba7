/*
 * Hosts a Forms element's renderer view inside an Android ViewGroup, bridging layout between the
 * two. Measuring converts Android measure specs to device-independent constraints, asks the Forms
 * element for its size request and converts the chosen size back to pixels; layout then places the
 * element in the full bounds and updates the renderer.
 */
using System;
using System.Linq;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using static Android.Views.View;
using XFLayout = Xamarin.Forms.Layout;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public class WrapperContainer : ViewGroup {

        IVisualElementRenderer renderer;

        public WrapperContainer(Context context, IVisualElementRenderer renderer) : base(context) {
            this.renderer = renderer;
            AddView(renderer.View);
        }

        internal Xamarin.Forms.DataTemplate Template { get; set; }

        internal VisualElement Element => renderer.Element;

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);

            // Unspecified specs become an infinite constraint, so the element is measured without
            // a limit on that axis.
            double widthConstraint = widthMode == MeasureSpecMode.Unspecified ? double.PositiveInfinity : Context.FromPixels(MeasureSpec.GetSize(widthMeasureSpec));
            double heightConstraint = heightMode == MeasureSpecMode.Unspecified ? double.PositiveInfinity : Context.FromPixels(MeasureSpec.GetSize(heightMeasureSpec));

            var request = renderer.Element.Measure(widthConstraint, heightConstraint).Request;

            int width = CalculateSize(widthMode, widthConstraint, request.Width);
            int height = CalculateSize(heightMode, heightConstraint, request.Height);
            SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) {
            var width = Context.FromPixels(r - l);
            var height = Context.FromPixels(b - t);
            // The element fills the container's bounds, converted from pixels to
            // device-independent units.
            XFLayout.LayoutChildIntoBoundingRegion(renderer.Element, new Rectangle(0, 0, width, height));
            renderer.UpdateLayout();
        }

        /// <summary>
        /// AtMost takes the smaller of request and limit, Unspecified takes the request, and
        /// Exactly takes the limit. Example at density 2: an AtMost spec of 300 pixels gives a
        /// limit of 150, so a request of 100 yields 100, returned as 200 pixels.
        /// </summary>
        int CalculateSize(MeasureSpecMode specMode, double availableSize, double measuredSize) {
            double size;
            switch(specMode) {
                case MeasureSpecMode.AtMost:
                    size = Math.Min(measuredSize, availableSize);
                    break;
                case MeasureSpecMode.Unspecified:
                    size = measuredSize;
                    break;
                case MeasureSpecMode.Exactly:
                    size = availableSize;
                    break;
                default:
                    size = 0;
                    break;
            }
            return (int)Context.ToPixels(size);
        }
    }   
}

/*
 * Registers this renderer for FPFrame and draws the frame's background with a FrameDrawable built
 * from the element. On attach, and whenever CornerRadius or BorderWidth changes, a new
 * FrameDrawable replaces the background. Each replacement reads the element's current values.
 */
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using AMSApp.Renderers;
using AMSApp.Droid.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rectangle = Xamarin.Forms.Rectangle;

[assembly: ExportRenderer(typeof(FPFrame), typeof(FPFrameRenderer))]
namespace AMSApp.Droid.Renderers
{
    public partial class FPFrameRenderer : FrameRenderer
    {
        public FPFrameRenderer(Context context) : base(context)
        {
            
        }

        public FPFrame TypedElement => Element as FPFrame;
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
                
            // The background is applied only when an element is attached, not when one is being
            // removed.
            if (Element != null)
            {
                UpdateCornerRadius();
                UpdateBorderWidth();
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The base handler runs first; a corner radius change returns early, so only one
            // rebuild happens per change.
            if (e.PropertyName == Frame.CornerRadiusProperty.PropertyName)
            {
                UpdateCornerRadius();
                return;
            }
            if(e.PropertyName == FPFrame.BorderWidthProperty.PropertyName)
            {
                UpdateBorderWidth();
            }
        }

        private void UpdateBorderWidth()
        {
            // A new drawable is built on every update instead of mutating the current one.
            this.SetBackground(new FrameDrawable(TypedElement));
        }

        void UpdateBackgroundInternal()
        {
            this.SetBackground(new FrameDrawable(TypedElement));
        }

        void UpdateCornerRadius()
        {
            this.SetBackground(new FrameDrawable(TypedElement));
        }

    }
}

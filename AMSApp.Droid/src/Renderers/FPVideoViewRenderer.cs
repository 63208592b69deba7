/*
 * Shows a SimpleVideoView on Android through a VideoRendererView. OnElementChanged creates the
 * native view once and gives it the element's Src. Later Src changes are passed to that same view.
 */
using Xamarin.Forms.Platform.Android;
using AMSApp.Renderers;

namespace AMSApp.Droid.Renderers
{
    public class FPVideoViewRenderer : ViewRenderer<SimpleVideoView, VideoRendererView>
    {
        SimpleVideoView TypedControl
        {
            get { return Element as SimpleVideoView; }
        }

        public FPVideoViewRenderer(Android.Content.Context context) : base(context)
        {

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == SimpleVideoView.SrcProperty.PropertyName)
                Control.SetSrc(Element.Src);
        }
         
        protected override void OnElementChanged(ElementChangedEventArgs<SimpleVideoView> e)
        {
            base.OnElementChanged(e);
            // Checking Control keeps a reused renderer from creating a second native view.
            if (Control == null && TypedControl != null)
            {
                SetNativeControl(new VideoRendererView(Context));
                this.Control.SetSrc(Element.Src);
            }
        }
    }
}

/*
 * Scroll view renderer that only adds a typed accessor for the FPScrollView element. Preserve
 * keeps all of its members from being removed by the linker.
 */
using AMSApp.Renderers;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using ScrollView = Android.Widget.ScrollView;

namespace AMSApp.Droid.Renderers
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class FPScrollViewRenderer : ScrollViewRenderer
    {
        public FPScrollViewRenderer(Context context) : base(context)
        {
        }
        public FPScrollView TypedElement { get { return (FPScrollView)Element; } }
    }
}

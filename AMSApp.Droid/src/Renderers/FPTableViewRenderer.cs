/*
 * Table view renderer that stops intercepting touches when the FPTableView element is marked not
 * scrollable, leaving them to the rows. For any other element, or when scrolling is allowed, the
 * base behavior applies.
 */
using AMSApp.Renderers;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

namespace AMSApp.Droid.Renderers
{
    public class FPTableViewRenderer : DefaultTableViewRenderer
    {

        public FPTableViewRenderer(Context context) : base(context)
        {
        }
        public FPTableView TypedElement => Element as FPTableView;

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);
        }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (TypedElement != null && !TypedElement.IsScrollable)
            {
                return false;
            }
            return base.OnInterceptTouchEvent(ev);
        }
    }
}

/*
 * Renders Image elements with visibility mapped to the native view, using Gone rather than
 * Invisible so a hidden image takes no layout space.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AMSApp.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    /// <summary>
    /// Keeps all members from being stripped by the Xamarin linker, since the renderer is only
    /// reached by reflection-based registration.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FPImageViewRenderer: ImageRenderer
    {
        private bool _isDisposed;

        public FPImageView TypedElement => Element as FPImageView;

        public FPImageViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            // Visibility is applied once both element and native control exist, then again on each
            // IsVisible change.
            if (Element != null && Control != null)
            {
                UpdateIsVisible();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                UpdateIsVisible();
            }
        }

        private void UpdateIsVisible()
        {
            Control.Visibility = Element.IsVisible ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}

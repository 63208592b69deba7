/*
 * Renders an FPImageButtonView as an Android button whose image is a compound drawable placed
 * beside or above or below the text. On attach it installs a shared touch listener, applies a
 * custom typeface for a non-default font, clears the native background and loads the image; a
 * later Source change reloads or removes it. Loading picks a handler by image source type, decodes
 * a bitmap, sizes it from the requested image size or else the button's own size, and places it
 * according to the view's Orientation.
 */
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

namespace AMSApp.Droid.Renderers
{
  public class FPImageButtonViewRenderer : ButtonRenderer
  {
        public FPImageButtonViewRenderer(Android.Content.Context context) : base(context)
        {
        }

    /// <summary>
    /// Assumes the element is an FPImageButtonView; for any other Button the cast throws
    /// InvalidCastException.
    /// </summary>
    FPImageButtonView ImageButton => (FPImageButtonView)Element;

        /// <summary>
        /// On each press-down, re-applies the element's text to the native button when the view's
        /// Tag holds a ButtonRenderer.
        /// </summary>
        class TouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
        {
            /// <summary>
            /// Private so that only the lazy Instance below is ever created; one listener is shared
            /// by every button.
            /// </summary>
            TouchListener() { }
            public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
            {
                if (v.Tag is ButtonRenderer renderer
                    && e.Action == Android.Views.MotionEventActions.Down)
                {
                    renderer.Control.Text = (renderer.Element as Xamarin.Forms.Button).Text;
                }

                // We don't actually want to consume this event
                return false;
            }

            public static readonly System.Lazy<TouchListener> Instance =
                new System.Lazy<TouchListener>(() => new TouchListener());
        }

        protected override async void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            var button = Control;
            if (button != null)
            {
                // Runs on each element change; setting the same shared listener again just
                // replaces it.
                button.SetOnTouchListener(TouchListener.Instance.Value);
            }

            // A typeface is built only for a non-default font; otherwise the native default stays.
            if (Element != null && Element.Font != Xamarin.Forms.Font.Default && button != null)
            {
                button.Typeface = Element.FontFamily.ToTypeFace(Element.FontAttributes);
            }
            // Clears the native button's background drawable on every element change.
            AndroidRendererHelper.SetBackgroundDrawable(Control, null);
            if (Element != null && ImageButton.Source != null)
            {
                await SetImageSourceAsync(button, ImageButton);
            }
        }

        private async Task SetImageSourceAsync(Android.Widget.Button targetButton, FPImageButtonView model)
        {
            var imageSource = model.Source;

            // The bitmap is null when no handler matches the source type, and then the button is
            // left unchanged.
            using (var bitmap = await GetBitmapAsync(imageSource))
            {
                if (bitmap != null)
                {
                    Drawable drawable = new BitmapDrawable(MainActivity.CurrentActivity.Resources, bitmap);
                    // Each side uses the scaled request when it is above zero, otherwise the
                    // button's current Width or Height; a request of 0 on a 120-pixel-wide button
                    // gives a width of 120.
                    Drawable drawableResize = GetScaleDrawable(drawable,
                        // Use desired request size; Auto calculates smaller of Height or Width
                        GetWidth((int)AndroidRendererHelper.Scale((float)model.ImageWidthRequest), targetButton.Width),
                        GetHeight((int)AndroidRendererHelper.Scale((float)model.ImageHeightRequest), targetButton.Height)
                    );
                    targetButton.SetPadding(0, 0, 0, 0);

                    Drawable left = null;
                    Drawable right = null;
                    Drawable up = null;
                    Drawable bottom = null;
                    targetButton.CompoundDrawablePadding = 0;
                    // Only Left and Right set gravity; Up and Down keep it, and any other
                    // Orientation value leaves all four drawables null, removing the image.
                    switch (model.Orientation)
                    {
                        case ImageOrientation.Left:
                            targetButton.Gravity = Android.Views.GravityFlags.AxisSpecified | Android.Views.GravityFlags.AxisPullBefore | Android.Views.GravityFlags.CenterVertical;
                            left = drawableResize;
                            break;
                        case ImageOrientation.Right:
                            targetButton.Gravity = Android.Views.GravityFlags.AxisSpecified | Android.Views.GravityFlags.AxisPullAfter | Android.Views.GravityFlags.CenterVertical;
                            right = drawableResize;
                            break;
                        case ImageOrientation.Up:
                            up = drawableResize;
                            break;
                        case ImageOrientation.Down:
                            bottom = drawableResize;
                            break;
                    }
                    // SetCompoundDrawables draws with the bounds already set in GetScaleDrawable
                    // rather than the bitmap's intrinsic size.
                    targetButton.SetCompoundDrawables(left, up, right, bottom);
                }
            }
        }

        private async Task<Android.Graphics.Bitmap> GetBitmapAsync(ImageSource source)
        {
            // GetHandler returns null for unsupported source types; no bitmap is loaded then.
            var handler = GetHandler(source);
            if (handler == null)
                return null;
            return await handler.LoadImageAsync(source, Context);
        }

        protected override async void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == FPImageButtonView.SourceProperty.PropertyName)
            {
                var targetButton = Control;
                // A null Source removes every compound drawable instead of loading.
                if (ImageButton.Source == null)
                    targetButton.SetCompoundDrawables(null, null, null, null);
                else
                    await SetImageSourceAsync(targetButton, ImageButton);
            }
        }

        // Apply request size to bitmap
        Drawable GetScaleDrawable(Drawable drawable, int width, int height)
        {
            // The ScaleDrawable's Drawable property returns the wrapped bitmap drawable, so the
            // size shown comes from the SetBounds call below.
            Drawable drawableResize = new ScaleDrawable(
                drawable, 0,
                RequestToPixels(width), RequestToPixels(height)).Drawable;
            drawableResize.SetBounds(0, 0, width, height);
            return drawableResize;
        }
        /// <summary>
        /// Multiplies by display density and truncates: a request of 24 at density 2.625 gives 63.
        /// </summary>
        public int RequestToPixels(int sizeRequest)
        {
            float logicalDensity = Resources.DisplayMetrics.Density;

            return (int)(sizeRequest * logicalDensity);
        }

        /// <summary>
        /// Returns a new handler for URI, file or stream sources and null for any other source
        /// type.
        /// </summary>
        public static IImageSourceHandler GetHandler(ImageSource source)
        {
            IImageSourceHandler returnValue = null;
            if (source is UriImageSource)
            {
                returnValue = new ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                returnValue = new FileImageSourceHandler();
            }
            else if (source is StreamImageSource)
            {
                returnValue = new StreamImagesourceHandler();
            }

            return returnValue;
        }

        /// <summary>
        /// A request of zero or less means not set, so the fallback value wins.
        /// </summary>
        public static int GetWidth(int requestedWidth, int defaultWidth)
        {
            if (requestedWidth > 0)
                return requestedWidth;
            return defaultWidth;
        }

        public static int GetHeight(int requestedHeight, int defaultHeight)
        {
            if (requestedHeight > 0)
                return requestedHeight;
            return defaultHeight;
        }
    }
}

using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class KeyboardViewRenderer : ViewRenderer
    {
        InputMethodManager inputMethodManager;
        bool _isDisposed = false;

        public KeyboardViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            if (Element != null)
            {
                GetInputMethodManager();
                SubscribeEvents();
            }
        }

        /// <summary>
        /// Pushes the element up by the keyboard height using a bottom margin.
        /// </summary>
        void OnKeyboardShow()
        {
            var size = new Android.Graphics.Point();
            // From API 30, the screen size comes from window metrics minus the navigation bar
            // insets. Older versions use the display size.
            if ((int)Build.VERSION.SdkInt >= 30)
            {
                var metrix = ((Activity)Context).WindowManager?.CurrentWindowMetrics;
                var insets = metrix.WindowInsets.GetInsets(WindowInsets.Type.NavigationBars());
                var navigationBarWidth = insets.Right + insets.Left;
                var navigationBarHeight = insets.Top + insets.Bottom;
                size = new Android.Graphics.Point(metrix.Bounds.Width() - navigationBarWidth, metrix.Bounds.Height() - navigationBarHeight);
            }
            else
            {
                ((Activity)Context).WindowManager?.DefaultDisplay?.GetSize(size);
            }

            var rect = new Android.Graphics.Rect();
            var view = ((Activity)Context).FindViewById(Android.Resource.Id.Content);
            if (view == null)
            {
                return;
            }
            view.GetWindowVisibleDisplayFrame(rect);

            // The keyboard covers what lies below the visible frame. Example: 2000 px screen
            // height minus a visible bottom of 1200 gives 800 px, which at density 2.75 is about
            // 291 units.
            float keyboardHeightInPx = size.Y - rect.Bottom;
            float keyboardHeight = keyboardHeightInPx / Resources.System?.DisplayMetrics?.Density ?? 1;

            // Issue: In case of product prices descriptions, success message and billing method section is not visible
            // when keyboard is shown.
            // Fix by: Update Android device Keyboard issue where creating extra space at bottom for specific native Xamarin screen.

            if (Element != null)
                Element.Margin = new Thickness(0, 0, 0, keyboardHeight);
        }

        void OnKeyboardHide()
        {
            if (Element != null)
                Element.Margin = new Thickness(0);
        }


        /// <summary>
        /// Raises the global layout event. Detects the size of keyboard popup or keyboard disappearance.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        public void OnGlobalLayout(object sender, EventArgs args)
        {
            if (!_isDisposed)
            {
                // Fetched again because the Java peer may have been released since the last call.
                GetInputMethodManager();

                if (IsCurrentlyShown())
                {
                    OnKeyboardShow();
                }
                else if (!IsCurrentlyShown())
                {
                    OnKeyboardHide();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance Android keyboard currently is shown.
        /// </summary>
        /// <returns><c>true</c> if this instance is currently shown; otherwise, <c>false</c>.</returns>
        private bool IsCurrentlyShown()
        {
            // True while a text field is connected to the input method, which stands in here for
            // the keyboard being shown.
            return inputMethodManager.IsAcceptingText;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The layout listener on the decor view outlives this renderer. The flag makes its
            // later calls do nothing.
            _isDisposed = true;
        }

        /// <summary>
        /// Get Instance of the Input Method Manager.
        /// </summary>
        private void GetInputMethodManager()
        {
            // A zero Handle means the managed wrapper no longer points at a Java object.
            if (inputMethodManager == null || inputMethodManager.Handle == IntPtr.Zero)
            {
                inputMethodManager = (InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
            }
        }

        /// <summary>
        /// Subscribes to the OnGlobalLayout event.
        /// </summary>
        private void SubscribeEvents()
        {
            ((Activity)Context).Window.DecorView.ViewTreeObserver.GlobalLayout += OnGlobalLayout;
        }
    }
}

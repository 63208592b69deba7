/*
 * Android page renderer that applies the page's status bar style and draws its back-button text as
 * the toolbar's navigation icon. The style is applied when the view attaches to the window and
 * whenever StatusBarStyle changes. Light and dark styles tint the status bar and keep it shown;
 * Hidden puts the window into fullscreen. The back-button text becomes a square bitmap on element
 * change and when the back-button text or title changes. All window and toolbar work casts Context
 * to an Activity, so the renderer must be created with an Activity context.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using AndroidRendererHelper = FenlaNor.AMS.Xamarin.Android.AndroidRendererHelper;
using FPContentPage = AMSApp.Renderers.FPContentPage;
using StatusBarStyle = AMSApp.Renderers.StatusBarStyle;
using AColor = Android.Graphics.Color;
using AApp = Android.App;
using Xamarin.Forms.Platform.Android.AppCompat;
using appCompatToolbar = AndroidX.AppCompat.Widget.Toolbar;
using Resource = AMSApp.Droid.Resource;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using System.Drawing;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;

namespace AMSApp.Droid.Renderers
{
    public class FPPageRenderer : PageRenderer
    {
        public FPPageRenderer(Android.Content.Context context) : base(context)
        {
        }
        public FPContentPage TypedElement { get { return Element as FPContentPage; } }

        /// <summary>
        /// Each branch sets one of the two fullscreen flags and clears the other, so the window
        /// never holds both at once.
        /// </summary>
        public void StatusbarVisiblity(bool bShow)
        {
            AApp.Activity act = (AApp.Activity)this.Context;
            if (bShow)
            {
                act.Window.AddFlags(Android.Views.WindowManagerFlags.ForceNotFullscreen);
                act.Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
            }
            else
            {
                act.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
                act.Window.ClearFlags(Android.Views.WindowManagerFlags.ForceNotFullscreen);
            }
        }
        /// <summary>
        /// Does nothing when the activity has no toolbar with that id or when BackButtonText is
        /// null or empty. Otherwise the text is drawn upper-cased and white at a scaled size of
        /// 13.5.
        /// </summary>
        void UpdateBackButtonText()
        {
            var toolbar = ((AApp.Activity)Context).FindViewById<appCompatToolbar>(Resource.Id.toolbar);

            if (toolbar != null && !string.IsNullOrEmpty(TypedElement.BackButtonText))
            {
                toolbar.NavigationIcon = new BitmapDrawable(
                    Resources,
                    TextAsBitmap(
                        TypedElement.BackButtonText.ToUpper(),
                        AndroidRendererHelper.Scale(13.5f),
                        Color.White));
            }
        }

        /// <summary>
        /// Text is measured for width and for height (ascent plus descent), then the smaller side
        /// is raised to match the larger. For example, text 40 wide and 18 high gives a 40 by 40
        /// bitmap.
        /// </summary>
        public static Android.Graphics.Bitmap TextAsBitmap(string text, float textSize, Color color)
        {
            Android.Graphics.Paint paint = new Android.Graphics.Paint()
            {
                AntiAlias = true
            };
            paint.TextSize = textSize;
            paint.Color = color.ToAndroid();
            paint.TextAlign = Android.Graphics.Paint.Align.Center;
            paint.FakeBoldText = true;

            // Ascent is negative above the baseline, so negating it gives the distance from the
            // top of the text to its baseline.
            float baseline = -paint.Ascent();
            int width = (int)(paint.MeasureText(text) + 0.0f);
            int height = (int)(baseline + paint.Descent() + 0.0f);
            if (width > height)
                height = width;
            else
                width = height;

            Android.Graphics.Bitmap image = Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888);
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(image);
            Android.Graphics.Rect bounds = new Android.Graphics.Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            // Center alignment makes x the horizontal middle of the text. Moving y down by half
            // the glyph bounds height places the baseline so the glyphs sit roughly centered
            // vertically. Both divisions are integer divisions.
            canvas.DrawText(text, width / 2, height / 2 + bounds.Height() / 2, paint);
            return image;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == FPContentPage.StatusBarStyleProperty.PropertyName)
            {
                SetStatusBarStyle(TypedElement.StatusBarStyle);
            }
            else if (e.PropertyName == FPContentPage.BackButtonTextProperty.PropertyName || e.PropertyName == Page.TitleProperty.PropertyName)
            {
                UpdateBackButtonText();
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            if (Element != null)
            {
                UpdateBackButtonText();
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            SetStatusBarStyle(TypedElement.StatusBarStyle);
        }

        /// <summary>
        /// Default and unrecognized values only show the status bar and leave its color as it was;
        /// Hidden also leaves the color alone.
        /// </summary>
        private void SetStatusBarStyle(StatusBarStyle statusBarStyle)
        {
            switch (statusBarStyle)
            {
                case StatusBarStyle.LightContent:
                    SetColor(Color.White);
                    StatusbarVisiblity(true);
                    break;
                case StatusBarStyle.DarkContent:
                    SetColor(Color.Black);
                    StatusbarVisiblity(true);
                    break;
                case StatusBarStyle.Hidden:
                    StatusbarVisiblity(false);
                    break;
                case StatusBarStyle.Default:
                    StatusbarVisiblity(true);
                    break;
                default:
                    StatusbarVisiblity(true);
                    break;
            }
        }

        /// <summary>
        /// The color is only applied on API 21 and later. It is darkened by lowering luminosity by
        /// 0.10, so white at luminosity 1.0 becomes 0.9.
        /// </summary>
        private void SetColor(Color color)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                var windowColor = color.AddLuminosity(-.10f).ToAndroid();
                ((AApp.Activity)Context).Window.SetStatusBarColor(windowColor);
            }
        }
    }
}

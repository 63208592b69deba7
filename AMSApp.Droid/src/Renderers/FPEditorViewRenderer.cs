/*
 * Renders an editor on Android and applies border, alignment, text color, placeholder, padding,
 * HTML text, window soft-input mode and IME action once at attach, then per property change. A
 * keyboard service decides keyboard behaviour: when it reports a connected keyboard, the on-screen
 * keyboard is not shown on focus. In that case focus requests skip the base handler and go to a
 * local version that only requests or clears focus on the native control. The element's
 * AndroidUnfocus event hides the soft keyboard and clears focus; that subscription is removed on
 * dispose.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using FenlaNor.AMS.Xamarin.Android;
using InputTypes = Android.Text.InputTypes;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.Renderers;
using 
AMSApp.Droid.Helpers;
using Shape = Android.Graphics.Drawables.Shapes.Shape;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using ShapeDrawable = Android.Graphics.Drawables.ShapeDrawable;


namespace AMSApp.Droid.Renderers
{
    public class FPEditorViewRenderer : EditorRenderer
    {
        
        /// <summary>
        /// Each renderer has its own service; IsConnected is read at attach time and again on every
        /// focus request.
        /// </summary>
        AndroidKeyboardService _keyboardService = new AndroidKeyboardService();
        public FPEditorViewRenderer(Context context) : base(context){ }

        public AMSApp.Renderers.FPEditorView TypedEntry => Element as AMSApp.Renderers.FPEditorView;
        
        protected override  void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if(TypedEntry != null)
            {
                TypedEntry.AndroidUnfocus -= AndroidOnUnfocus;
            }
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            // This runs for any Editor, even one that is not an FPEditorView; the border drawable
            // below is applied after it.
            AndroidRendererHelper.SetBackgroundColor(Control, Element.BackgroundColor.ToAndroid());
            if (TypedEntry != null)
            {
                // Removing before adding keeps a single subscription across repeated element
                // changes.
                TypedEntry.AndroidUnfocus -= AndroidOnUnfocus;
                TypedEntry.AndroidUnfocus += AndroidOnUnfocus;
                // A border is drawn only when the converted thickness is positive: a rectangle
                // stroked in BorderColor with that thickness as the stroke width.
                if (TypedEntry.BorderThickness.ToAndroid() > 0)
                {
                    var shape = new ShapeDrawable(new RectShape());
                    shape.Paint.Color = TypedEntry.BorderColor.ToAndroid();
                    shape.Paint.StrokeWidth = (float)TypedEntry.BorderThickness.ToAndroid();
                    shape.Paint.SetStyle(Paint.Style.Stroke);
                    AndroidRendererHelper.SetBackgroundDrawable(Control, shape);
                }
                EditText.Gravity = TypedEntry.HorizontalTextAlignment.GetAlignment();
                EditText.SetTextColor(TypedEntry.TextColor.ToAndroid());
                // The on-screen keyboard is suppressed while the service reports a connected
                // keyboard.
                EditText.ShowSoftInputOnFocus = !_keyboardService.IsConnected;
                UpdatePlaceholder();
                UpdatePadding();
                UpdateHtmlText();
                UpdateWindowSoftInputMode();
                UpdateReturnType();
            }
        }
        protected override void OnFocusChangeRequested(object sender, Xamarin.Forms.VisualElement.FocusRequestArgs e)
        {
            // With a keyboard connected, the local focus handler is used instead of the base one.
            if (_keyboardService.IsConnected)
            {
                OnFocusChangeRequestedBase(sender, e);    
                return;
            }
            base.OnFocusChangeRequested(sender, e);
        }
        private void OnFocusChangeRequestedBase(object sender, Xamarin.Forms.VisualElement.FocusRequestArgs e)
        {
            if (Control == null)
                return;

            // The request is reported as handled before focus actually moves.
            e.Result = true;
            if (e.Focus)
            {
                // Focus is requested later on the main thread, and the control may be disposed by
                // then, hence the recheck inside.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (Control == null || Control.IsDisposed())
                        return;

                    // Controls implementing IPopupTrigger get ShowPopupOnFocus set before focus is
                    // requested.
                    var popupTrigger = Control as IPopupTrigger;
                    if (popupTrigger != null)
                        popupTrigger.ShowPopupOnFocus = true;

                    Control?.RequestFocus();
                });
            }
            else
            {
                Control.ClearFocus();
            }
        }
        private void AndroidOnUnfocus(object sender, System.EventArgs e)
        {
            HideKeyboard();
        }
        
        private void UpdateReturnType()
        {
            if (Control == null || TypedEntry == null)
                return;

            // FlagNoExtractUi stops Android from showing its full-screen extract editor, for
            // example in landscape, alongside the chosen IME action.
            EditText.ImeOptions = TypedEntry.ReturnType.ToAndroidImeAction() | Android.Views.InputMethods.ImeAction.FlagNoExtractUi;
            
        }
        public void HideKeyboard()
        {
            // Skipped once the renderer is disposed.
            if (this.IsDisposed())
                return;
            var inputMethodManager = Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null)
            {
                var windowToken = EditText.WindowToken;

                // Focus is cleared only when the input method manager could be obtained.
                inputMethodManager.HideSoftInputFromWindow(windowToken, 0);
                EditText.ClearFocus();
            }
        }
        private void UpdatePlaceholder()
        {
            // A null or empty placeholder clears the hint rather than leaving an older one.
            if (string.IsNullOrEmpty(TypedEntry.Placeholder))
            {
                Control.Hint = string.Empty;
                return;
            }
            Control.Hint = TypedEntry.Placeholder;
        }
        private void UpdatePadding()
        {
            // Each side is cast to float, scaled, and rounded by Convert.ToInt32 to the nearest
            // integer with ties to even, so a scaled 10.5 becomes 10 and 11.5 becomes 12.
            Control.SetPadding(
                    System.Convert.ToInt32(((float)TypedEntry.Padding.Left).Scale()), 
                    System.Convert.ToInt32(((float)TypedEntry.Padding.Top).Scale()), 
                    System.Convert.ToInt32(((float)TypedEntry.Padding.Right).Scale()), 
                    System.Convert.ToInt32(((float)TypedEntry.Padding.Bottom).Scale()));
        }
        
        private void UpdateWindowSoftInputMode()
        {
            // This sets the application-wide window mode, Resize or Pan, so the value from the
            // most recently attached or changed editor applies to the whole app.
            if (TypedEntry != null)
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), TypedEntry.AndroidSoftInputDoResize ? WindowSoftInputModeAdjust.Resize : WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first; each branch below returns, so one change triggers at
            // most one update.
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName)
            {
                UpdateHtmlText();
                return;
            }
            if(e.PropertyName == FPEditorView.AndroidSoftInputDoResizeProperty.PropertyName)
            {
                UpdateWindowSoftInputMode();
                return;
            }
            if(e.PropertyName == FPEditorView.PaddingProperty.PropertyName)
            {
                UpdatePadding();
                return;
            }
            if(e.PropertyName == Editor.PlaceholderProperty.PropertyName)
            {
                UpdatePlaceholder();
                return;
            }
            if (e.PropertyName == FPEditorView.ReturnTypeProperty.PropertyName)
            {
                UpdateReturnType();
                return;
            }

            if (e.PropertyName == FPEditorView.FontProperty.PropertyName
                || e.PropertyName == Editor.FontSizeProperty.PropertyName
                || e.PropertyName == Editor.FontFamilyProperty.PropertyName
                || e.PropertyName == Editor.FontAttributesProperty.PropertyName)
            {
                UpdateFontInternal();
            }
            
        }

        private void UpdateFontInternal()
        {
            Control.TextSize = (float)TypedEntry.Font.GetSize();
            // A named size is resolved against View; otherwise the Font's explicit size is used.
            Control.TextSize = System.Convert.ToSingle(TypedEntry.Font.UseNamedSize() ? TypedEntry.Font.NamedSizeAsDouble(typeof(Xamarin.Forms.View)) : TypedEntry.Font.GetSize());
        }
        void UpdateHtmlText()
        {
            // HTML is converted to a spannable only when IsHtml is set and the text is not blank;
            // otherwise the text is left as the base renderer set it.
            if(Control != null && Element != null && !string.IsNullOrWhiteSpace(Element.Text) && TypedEntry.IsHtml)
                Control?.SetText(EmailService.FromHtml(Element.Text),Android.Widget.TextView.BufferType.Spannable);
        }
    }
}

/*
 * Extension methods that hide or show the soft keyboard for an Android view through the current
 * activity's InputMethodManager. Both require MainActivity.CurrentActivity and a non-null view,
 * and both accept a WebView. ShowKeyboard accepts nothing else, while HideKeyboard lets other
 * views through when overrideValidation is true.
 */
using System;
using Android.Content;
using Android.Views.InputMethods;
using AMSApp.Droid;
using Xamarin.Forms;

namespace AMSApp.Droid
{
    internal static class KeyboardManager
    {
        internal static void HideKeyboard(this Android.Views.View inputView, bool overrideValidation = false)
        {
            if (MainActivity.CurrentActivity == null)
            {
                throw new InvalidOperationException("Call Forms.Init() before HideKeyboard");
            }

            if (inputView == null)
            {
                throw new ArgumentNullException("inputView must be set before the keyboard can be hidden.");
            }

            // The manager comes from the current activity's system services and is disposed by the
            // using block when the method ends.
            using (var imm = (InputMethodManager)MainActivity.CurrentActivity.GetSystemService(Context.InputMethodService))
            {
                // With overrideValidation true any view gets past this check; otherwise only a
                // WebView does.
                if (!overrideValidation && !(inputView is global::Android.Webkit.WebView))
                {
                    throw new ArgumentException("inputView should be of type EditText, SearchView, or TextView");
                }

                var windowToken = inputView.WindowToken;

                // A view that is not attached to a window has no token, so in that case hiding
                // quietly does nothing.
                if (windowToken != null && imm != null)
                {
                    imm.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
                }
            }
        }

        internal static void ShowKeyboard(this Android.Views.View inputView)
        {
            if (MainActivity.CurrentActivity == null)
            {
                throw new InvalidOperationException("Call Forms.Init() before ShowKeyboard");
            }

            if (inputView == null)
            {
                throw new ArgumentNullException("inputView must be set before the keyboard can be shown.");
            }

            using (var imm = (InputMethodManager)MainActivity.CurrentActivity.GetSystemService(Context.InputMethodService))
            {
                if (inputView is global::Android.Webkit.WebView)
                {
                    if (imm != null)
                    {
                        // On API level 31 and above the keyboard is shown for this view directly;
                        // on older levels the forced toggle is used instead.
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 31)
                            imm.ShowSoftInput(inputView, ShowFlags.Forced);

                        else imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                    }
                }
                else
                {
                    throw new ArgumentException("inputView should be of type EditText, SearchView, or TextView");
                }
            }
        }
    }
}

/*
 * Android renderer for ExtendedWebView that connects the page and the Forms element in both
 * directions. OnElementChanged exposes a WebViewJSInterface to scripts as CSharp, enables
 * JavaScript and installs ExtendedWebViewClient. On page load, that client injects a script that
 * reports the content height and HTML back through the interface, and it also sends link
 * navigation to the element's navigating event. While the web view has focus inside a Cell, the
 * window's soft input mode is set to AdjustNothing and restored when focus leaves.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using AMSApp.Renderers;
using AMSApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AMSApp.Droid.Renderers;
using Android.App;
using AndroidX.Core.Util;

[assembly: ExportRenderer(typeof(ExtendedWebView), typeof(ExtendedWebViewRenderer))]

namespace AMSApp.Droid.Renderers
{
    public class ExtendedWebViewRenderer : WebViewRenderer, Android.Views.View.IOnFocusChangeListener
    {
        #region constructors

        public ExtendedWebViewRenderer(Context context) : base(context)
        {
        }

        #endregion

        #region override methods

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            _xwebView = e.NewElement as ExtendedWebView;
            // The name CSharp must match the object that the injected script calls.
            Control.AddJavascriptInterface(new WebViewJSInterface(Context, _xwebView), "CSharp");

            _webView = Control;
            _webView.Settings.DomStorageEnabled = false;
            // JavaScript is needed for the script injected in OnPageFinished and for the CSharp
            // callbacks.
            _webView.Settings.JavaScriptEnabled = true;

            // The client is set only for the first element, so a later element change keeps the
            // existing client.
            if (e.OldElement == null)
            {
                _webView.SetWebViewClient(new ExtendedWebViewClient(this));
            }

            Control.OnFocusChangeListener = this;
        }

        void Android.Views.View.IOnFocusChangeListener.OnFocusChange(Android.Views.View v, bool hasFocus)
        {
            if (Element is ExtendedWebView)
            {
                bool InsideCell = false;
                Element parent = Element.Parent;

                // Walks up the parents until it reaches a Page or the top of the tree. Only a Cell
                // found on the way makes the mode switch below apply.
                while (!(parent is Page || parent == null))
                {
                    if (parent is Cell)
                    {
                        InsideCell = true;
                        break;
                    }

                    parent = parent.Parent;
                }

                if (InsideCell)
                {
                    global::Android.Views.Window window = ((Activity)Context).Window;

                    if (hasFocus)
                    {
                        // The current mode is saved on focus so it can be restored on blur. Blur
                        // restores whatever was saved last, so it relies on a focus event having
                        // come first.
                        _startingInputMode = window.Attributes.SoftInputMode;
                        window.SetSoftInputMode(SoftInput.AdjustNothing);
                    }
                    else
                    {
                        window.SetSoftInputMode(_startingInputMode);
                    }
                }
            }
        }

        #endregion

        #region fields

        private static ExtendedWebView _xwebView;
        private Android.Webkit.WebView _webView;
        private SoftInput _startingInputMode;

        #endregion

        #region inner classes

        private class ExtendedWebViewClient : WebViewClient
        {
            private WebViewRenderer _renderer;

            public ExtendedWebViewClient(WebViewRenderer renderer)
            {
                if (renderer == null)
                {
                    throw new ArgumentNullException("renderer");
                }

                _renderer = renderer;
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);

                    // Reports the first body element's height once the page loads, then reports
                    // both its height and its inner HTML on every keyup. Pasting into that element
                    // is blocked, and any exception here is swallowed.
                    view.EvaluateJavascript("CSharp.UpdateHeight(document.body.firstElementChild.offsetHeight);" + 
                                             "document.body.firstElementChild.addEventListener('keyup', function()" + 
                                             "{ CSharp.UpdateHeight(document.body.firstElementChild.offsetHeight);" + 
                                             "CSharp.UpdateHtml(document.body.firstElementChild.innerHTML); });" + 
                                             "document.body.firstElementChild.addEventListener('paste', function(event) { event.preventDefault(); });", null);
                }
                catch { }
            }

            [Obsolete]
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                // Loading is blocked when the renderer has no element.
                if (_renderer.Element == null)
                {
                    return true;
                }

                WebNavigatingEventArgs args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                ((ExtendedWebView)_renderer.Element).SendDroidNavigating(args);

                // Returning true stops the WebView from loading the URL, so handlers of the
                // navigating event cancel navigation by setting Cancel.
                return args.Cancel;
            }
        }

        #endregion
    }
}

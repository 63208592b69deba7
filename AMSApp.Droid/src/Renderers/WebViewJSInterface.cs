/*
 * Object exposed to the page script that relays height and HTML from the web view to the
 * ExtendedWebView element. Each update is posted to the main thread through the IFPDevice resolved
 * when the object is created.
 */
using System;
using Android.Content;
using Android.Webkit;
using AMSApp.Renderers;
using AMSApp.Helpers;

namespace AMSApp.Droid.Renderers
{
    public class WebViewJSInterface : Java.Lang.Object
    {
        private Context _context;
        private ExtendedWebView _webView;
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();

        public WebViewJSInterface(Context context, ExtendedWebView webView)
        {
            _context = context;
            _webView = webView;
        }

        [Java.Interop.Export]
        [JavascriptInterface]
        public void UpdateHeight(int height)
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                // With AutoGrow on, the element height becomes the reported height plus 20, so 300
                // becomes 320. An equal value is not assigned again.
                if ((_webView.AutoGrow) && (_webView.HeightRequest != height + 20))
                {
                    _webView.HeightRequest = height + 20;
                }
            });
        }

        [Java.Interop.Export]
        [JavascriptInterface]
        public void UpdateHtml(string html)
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                // Html is written only when the reported markup differs from the current value.
                if (_webView.Html != html)
                {
                    _webView.Html = html;
                }
            });
        }
    }
}

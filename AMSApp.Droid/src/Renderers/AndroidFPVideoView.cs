/*
 * A VideoView that remembers the last URI given through its two-argument SetVideoURI, together
 * with whether that source is a file, and exposes both read-only.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Net;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace AMSApp.Droid.Renderers
{
    public class AndroidFPVideoView : VideoView
    {
        private global::Android.Net.Uri _uri;
        private bool _sourceIsFile;

        public AndroidFPVideoView(Context context) : base(context)
        {
        }

        public global::Android.Net.Uri Uri
        {
            get
            {
                return _uri;
            }
        }

        public bool SourceIsFile
        {
            get
            {
                return _sourceIsFile;
            }
        }

        /// <summary>
        /// Only this overload updates the stored fields. A call to the base one-argument
        /// SetVideoURI leaves them unchanged.
        /// </summary>
        public void SetVideoURI(global::Android.Net.Uri uri, bool isFile)
        {
            base.SetVideoURI(uri);
            _uri = uri;
            _sourceIsFile = isFile;
        }
    }
}

using System;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A video streamed from an absolute address.
    /// </summary>
    public class UriVideoSource : VideoSource
    {
        public UriVideoSource(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }
}

using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Shows a stored web address only when it is a well-formed absolute address; anything else
    /// shows as empty.
    /// </summary>
    public static class LinkHelper
    {
        public static string GetUriIfValid(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.AbsoluteUri : string.Empty;
        }

        /// <summary>
        /// The address without its scheme, e.g. "www.example.com/draw" for
        /// "https://www.example.com/draw".
        /// </summary>
        public static string GetUriTextIfValid(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                ? (uri.Authority + uri.PathAndQuery).TrimEnd('/')
                : string.Empty;
        }
    }
}

/*
 * Reports whether the device runs API level 21 or newer, checking once and caching the answer.
 */
using Android.OS;

namespace AMSApp.Droid.Helpers
{
    public static class FormsInternal
    {
        /// <summary>
        /// Null until first read, then holds the cached result.
        /// </summary>
        static bool? s_isLollipopOrNewer;

        internal static bool IsLollipopOrNewer
        {
            get
            {

                if (!s_isLollipopOrNewer.HasValue)
                    s_isLollipopOrNewer = (int)Build.VERSION.SdkInt >= 21;
                return s_isLollipopOrNewer.Value;
            }
        }
    }
}

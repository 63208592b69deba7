using Xamarin.Forms;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Sizes that pages take from the app head.
    /// </summary>
    public static class SizeHelper
    {
        /// <summary>
        /// The room a page leaves at its foot for a bar that another app (a host the app runs
        /// inside) draws over it. A head that runs inside such a host sets it; otherwise no room is
        /// left.
        /// </summary>
        public static Thickness ThirdPartyBottomMargin { get; set; }
    }
}

using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The padding around a dashboard's tiles for the kind of device: on a desktop the tiles are
    /// 25 apart and keep 25 from the edges, elsewhere 10, as their spacing is.
    /// </summary>
    public static class AppPaddingHelper
    {
        public static Thickness PaddingByDevice => new Thickness(Device.Idiom == TargetIdiom.Desktop ? 25 : 10);
    }
}

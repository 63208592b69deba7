/*
 * Each specific orientation combines its base bit with a bit of its own: PortraitUp is 1|4 = 5,
 * and LandscapeLeft is 2|16 = 18.
 */
namespace AMSApp.Helpers
{
    public enum Orientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = Portrait | 1 << 2,
        PortraitDown = Portrait | 1 << 3,
        LandscapeLeft = Landscape | 1 << 4,
        LandscapeRight = Landscape | 1 << 5,
    }
}

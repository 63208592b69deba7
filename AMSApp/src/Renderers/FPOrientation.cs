/*
 * Page orientations, numbered 1 to 4, with Default first.
 */
namespace AMSApp.Renderers
{
    public enum FPOrientation
    {
        Default = 1,
        Portrait = 2,
        Landscape = 3,
        Both = 4
    }
}

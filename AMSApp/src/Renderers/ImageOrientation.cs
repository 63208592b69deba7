/*
 * Image placement to the left, on top, to the right or at the bottom, numbered 0 to 3.
 */
namespace AMSApp.Renderers
{
    public enum ImageOrientation
    {
        ImageToLeft = 0,
        ImageOnTop = 1,
        ImageToRight = 2,
        ImageOnBottom = 3
    }
}

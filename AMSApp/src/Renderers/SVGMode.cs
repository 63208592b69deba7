/*
 * SVG path command modes: move, line, curve and end path, with Unknown as zero.
 */
namespace AMSApp.Renderers
{
    public enum SVGMode
    {
        Unknown = 0,
        MoveTo = 1,
        LineTo = 2,
        CurveTo = 3,
        EndPath = 4
    }
}

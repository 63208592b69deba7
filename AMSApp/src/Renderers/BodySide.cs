/*
 * Body side values starting at 1, with None last at 3 rather than 0.
 */
namespace AMSApp.Renderers
{
    public enum BodySide
    {
        Front = 1,
        Back = 2,
        None = 3
    }
}

/*
 * Declares FPCheckBox as a class with no members.
 */
namespace AMSApp.Renderers
{
    public class FPCheckBox
    {
    }
}

/*
 * Supplies a tab's image as a string rather than as an ImageSource.
 */
namespace AMSApp.Renderers
{
    public interface ITabProvider
    {
        string ImageSource { get; set; }
    }
}

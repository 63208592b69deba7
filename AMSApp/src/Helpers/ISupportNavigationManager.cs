/*
 * Receives a navigation manager through a write-only property.
 */
namespace AMSApp.Helpers
{
    public interface ISupportNavigationManager
    {
        INavigationManager NavigationManager { set; }
    }
}

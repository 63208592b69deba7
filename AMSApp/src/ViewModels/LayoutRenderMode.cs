/*
 * Layout rendering modes: default is 0 and table view is 1.
 */
namespace AMSApp.ViewModels
{
    public enum LayoutRenderMode
    {
        Default = 0,
        TableView = 1
    }
}

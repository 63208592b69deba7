/*
 * File explorer purposes: open a file, select a folder or save as.
 */
namespace AMSApp.ViewModels
{
    public enum FileExplorerMode
    {
        OpenFile = 1,
        SelectFolder = 2,
        SaveAs = 3
    }
}

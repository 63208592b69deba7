/*
 * List view contract with a non-generic items source and a selected item.
 */
using System.Collections;

namespace AMSApp.Renderers
{
    public interface IListView
    {
        IList ItemsSource { get; set; }
        object SelectedItem { get; set; }
    }
}

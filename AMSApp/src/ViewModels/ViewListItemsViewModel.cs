/*
 * Carries a title and a list of items for a list screen. The list reference is kept as given, so
 * changes made to it elsewhere show up here.
 */
using System.Collections.Generic;
using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    public class ViewListItemsViewModel
    {
        public IList<IListItem> Items { get; set; }
        public string Title { get; set; }

        public ViewListItemsViewModel(string title, IList<IListItem> items)
        {
            Title = title;
            Items = items;
        }
    }
}

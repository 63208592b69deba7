using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// The views directly inside a view: a layout's children, or the content of a content view,
    /// border or scroll view. A view that holds no others gives an empty list.
    /// </summary>
    public static class ViewChildrenHelper
    {
        public static IList<View> GetChildren(View view)
        {
            return ((IElementController)view).LogicalChildren.OfType<View>().ToList();
        }
    }
}

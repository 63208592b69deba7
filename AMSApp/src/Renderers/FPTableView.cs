using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// TableView whose cells can be reached as one sequence, across all sections, in order.
    /// </summary>
    public class FPTableView : TableView
    {
        public IEnumerable<Cell> AllCells => Root.SelectMany(section => section);
    }
}

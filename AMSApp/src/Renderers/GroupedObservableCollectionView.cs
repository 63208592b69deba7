/*
 * A CollectionView subtype that adds no behaviour; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class GroupedObservableCollectionView : CollectionView
    {
        public GroupedObservableCollectionView() : base()
        {
        }
    }
}

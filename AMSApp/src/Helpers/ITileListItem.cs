using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// An item shown as a tile on a dashboard: a list item whose Value identifies it among the
    /// dashboard's tiles, drawn with its CornerRadius.
    /// </summary>
    public interface ITileListItem : IListItem, ISupportCorners
    {
    }
}

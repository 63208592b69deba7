namespace AMSApp.Helpers.ListItems
{
    using FenlaNor.AMS.App;

    /// <summary>
    /// A row waiting to upload that has no list row of its own kind (a preference, a schedule
    /// item, an audit, ...): shown by its Text, neither viewed nor deleted from the list.
    /// </summary>
    public class PendingRowListItem : GenericListItem, ExtendedIListItem
    {
        public bool CanEdit => false;

        public bool CanView => false;

        public bool CanDelete => false;

        public ListItemType ItemType { get; set; }

        public bool HasProgress => false;
    }
}

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A list row whose value is an int id (a layout, person, group, role or code id).
    /// </summary>
    public interface IListItem : IGenericListItem<int>
    {
    }
}

/*
 * Adds a typed Value to the display properties inherited from IListItemBase.
 */
namespace FenlaNor.AMS.App
{
    public interface IGenericListItem<V> : IListItemBase
    {
        V Value { get; }
    }
}

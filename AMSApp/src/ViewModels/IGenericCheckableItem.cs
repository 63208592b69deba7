/*
 * Checkable item that also carries a typed Value.
 */
namespace AMSApp.ViewModels
{
    public interface IGenericCheckableItem<T> : ICheckableItem
    {
        T Value { get; }
    }
}

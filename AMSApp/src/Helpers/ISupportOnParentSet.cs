/*
 * Callback for when a parent is set, with a flag saying whether it is null.
 */
namespace AMSApp.Helpers
{
    public interface ISupportOnParentSet
    {
        void OnParentSet(bool parentIsNull);
    }
}

/*
 * Callback invoked when the implementing object is popped.
 */
namespace AMSApp.Helpers
{
    public interface ISupportPopped
    {
        void OnPopped();
    }
}

/*
 * Synchronous disappearing callback, unlike the asynchronous ISupportAppearing.OnAppearing.
 */
namespace AMSApp.Helpers
{
    public interface ISupportDisappearing
    {
        void OnDisappearing();
    }
}

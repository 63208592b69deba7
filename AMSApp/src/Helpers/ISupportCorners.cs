/*
 * Exposes an integer corner radius for implementing views.
 */
namespace AMSApp.Helpers
{
    public interface ISupportCorners
    {
        int CornerRadius { get; }
    }
}

/*
 * Turns swipe-to-open on or off for the menu.
 */
namespace AMSApp.Helpers
{
    public interface IMenuSwipeHelper
    {
        void SetAllowMenuSwipeToOpen(bool allow);
    }
}

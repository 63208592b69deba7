/*
 * Callback telling a page that it is the carousel's current page.
 */
namespace AMSApp.Renderers
{
    public interface ICarouselAwarePage
    {
        void IsCurrentPage();
    }
}

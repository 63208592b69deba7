/*
 * Visibility callbacks in pairs: showing and shown, then hiding and hidden.
 */
namespace AMSApp.Renderers
{
    public interface ICarouselView
    {
        void Showing();
        void Shown();

        void Hiding();
        void Hiden();
    }
}

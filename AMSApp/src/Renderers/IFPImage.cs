/*
 * Image contract with a settable Xamarin.Forms ImageSource.
 */
using FenlaNor.AMS.SC;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public interface IFPImage
    {
        ImageSource Source { get; set; }
    }
}

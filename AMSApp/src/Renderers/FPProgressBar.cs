using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// The app's progress bar; pages style and place it like a ProgressBar and bind Progress (0 to
    /// 1).
    /// </summary>
    public class FPProgressBar : ProgressBar
    {
    }
}

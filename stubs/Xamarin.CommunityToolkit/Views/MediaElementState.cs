// Stands in for Xamarin.CommunityToolkit.UI.Views.MediaElementState (Xamarin.CommunityToolkit).
namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped
    }
}

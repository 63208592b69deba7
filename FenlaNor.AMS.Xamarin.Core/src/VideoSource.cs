namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// Where a video player takes its video from: a local file (FileVideoSource) or a streamed
    /// address (UriVideoSource).
    /// </summary>
    public abstract class VideoSource
    {
    }
}

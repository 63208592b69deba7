namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A playback failure reported by a video player. Retry is set once the user has answered
    /// the error message: true when they asked to try again.
    /// </summary>
    public class VideoError
    {
        public string Message { get; set; }

        public bool Retry { get; set; }
    }
}

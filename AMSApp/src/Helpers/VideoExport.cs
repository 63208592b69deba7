using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Where an export to a video file stands.
    /// </summary>
    public enum ExportSessionStatus
    {
        Unknown,
        Exporting,
        Completed,
        Failed,
        Cancelled
    }

    /// <summary>
    /// One clip of a video export: the video it is cut from and where it starts and ends, in
    /// seconds into that video.
    /// </summary>
    public class VideoExportRow
    {
        public VideoSource Source { get; set; }
        public double MarkInSecs { get; set; }
        public double MarkOutSecs { get; set; }
    }

    /// <summary>
    /// The text laid over an exported video, as the platform's exporter draws it. Nothing here
    /// sets any of it yet, so it carries no settings.
    /// </summary>
    public class ExportTextSettings
    {
    }
}

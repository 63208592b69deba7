using System.Collections.Generic;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A playlist row whose video the app asks the analysis server for (GameAnalysis/GetPlaylist).
    /// </summary>
    public class VideoUrlRequestItem
    {
        public int MatchId { get; set; }
        public int PeriodId { get; set; }
        public string CameraAngle { get; set; }
        public string FileName { get; set; }
        public int TeamBattingId { get; set; }
        public int InningId { get; set; }
        public int TrxId { get; set; }
    }

    /// <summary>
    /// The server's answer: the camera angles of each requested row, in request order.
    /// </summary>
    public class VideoUrlResponseItem
    {
        public List<List<VideoAngle>> Angles { get; set; } = new List<List<VideoAngle>>();
    }

    /// <summary>
    /// One camera angle of a row's video: its file, where the period starts in it, and its sources.
    /// </summary>
    public class VideoAngle
    {
        public string Angle { get; set; }
        public string FileName { get; set; }
        public double VideoOffsetSecs { get; set; }
        public StreamingPath[] StreamingPaths { get; set; }
    }

    /// <summary>
    /// One streaming source of a video: its quality level and address.
    /// </summary>
    public class StreamingPath
    {
        public int VideoQualityLevelId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}

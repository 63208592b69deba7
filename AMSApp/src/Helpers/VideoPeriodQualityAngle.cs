namespace AMSApp.Helpers
{
    /// <summary>
    /// One downloadable source of a match video: the match, period and angle it shows, its file
    /// and the address of one quality level.
    /// </summary>
    public class VideoPeriodQualityAngle
    {
        public int MatchId { get; set; }
        public int PeriodId { get; set; }
        public string Angle { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public int QualityLevelId { get; set; }
        public string Src { get; set; } = string.Empty;
    }
}

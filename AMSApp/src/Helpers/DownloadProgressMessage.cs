namespace AMSApp.Helpers
{
    /// <summary>
    /// How far the download of one file has got.
    /// </summary>
    public class DownloadProgressMessage
    {
        public string Name { get; set; } = string.Empty;
        public long BytesDownloaded { get; set; }
        public long TotalBytes { get; set; }

        /// <summary>
        /// 0 to 1; 0 while the size is not known yet.
        /// </summary>
        public double Progress => TotalBytes > 0 ? (double)BytesDownloaded / TotalBytes : 0d;
    }
}

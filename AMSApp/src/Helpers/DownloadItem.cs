/*
 * Pairs a file name with a URL, both starting as empty strings rather than null.
 */
namespace AMSApp.Helpers
{
    public class DownloadItem
    {
        public string FileName { get; set; }
        public string Url { get; set; }

        public DownloadItem()
        {
            FileName = string.Empty;
            Url = string.Empty;
        }
    }
}

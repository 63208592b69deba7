namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A running or queued file transfer, named by its file name.
    /// </summary>
    public class UploadDownloadTask
    {
        public string Name { get; set; }
        public UploadDownloadTaskType Type { get; set; }
        public UploadDownloadTaskState State { get; set; }
    }
}

namespace AMSApp.Helpers
{
    /// <summary>
    /// A video held on the device: its name, its size as text and its preview picture.
    /// </summary>
    public class LocalVideoFile
    {
        public string FileName { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
        public byte[] PreviewImage { get; set; }
    }
}

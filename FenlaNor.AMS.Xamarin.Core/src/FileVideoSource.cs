namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A video stored on the device, named by its file name in the local video store.
    /// </summary>
    public class FileVideoSource : VideoSource
    {
        public FileVideoSource(string file)
        {
            File = file;
        }

        public string File { get; private set; }
    }
}

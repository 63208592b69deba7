/*
 * Camera capture options on top of the shared media storage settings, saving captured media by
 * default.
 */
namespace AMSApp.Helpers
{
    public class CameraMediaStorageOptions : MediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public CameraMediaStorageOptions()
        {
            SaveMediaOnCapture = true;
        }

		public bool SaveMediaOnCapture { get; set; }
	}
}

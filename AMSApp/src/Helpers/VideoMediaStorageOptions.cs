/*
 * Video capture options on top of the shared storage settings, defaulting to high quality, a
 * ten-minute desired length and saving media on capture.
 */
using System;

namespace AMSApp.Helpers
{
	public class VideoMediaStorageOptions : MediaStorageOptions
	{
		public VideoMediaStorageOptions()
		{
            Quality = VideoQuality.High;
            DesiredLength = TimeSpan.FromMinutes(10);
            SaveMediaOnCapture = true;
        }

        public CameraDevice DefaultCamera { get; set; }

        public bool SaveMediaOnCapture { get; set; }

		public TimeSpan DesiredLength { get; set; }
		public VideoQuality Quality { get; set; }
	}
}

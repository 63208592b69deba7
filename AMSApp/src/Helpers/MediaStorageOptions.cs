/*
 * Base storage settings for media options; the protected constructor lets only subclasses be
 * instantiated.
 */
namespace AMSApp.Helpers
{
	public class MediaStorageOptions
	{
		protected MediaStorageOptions()
		{
		}

		public string Directory { get; set; }

		public string Name { get; set; }

		public int? MaxPixelDimension { get; set; }

		public int? PercentQuality { get; set; }
	}
}

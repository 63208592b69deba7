using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	public class Image : Control
	{
		public Image()
		{
			Type = FPControlType.Image;
		}

		/// <summary>
		/// ImageUrl starts empty, not null. Filename has no initialiser and starts null.
		/// </summary>
		public string ImageUrl { get; set; } = string.Empty;

		public int StoredFileId { get; set; } = FP.UnknownId;

		public string Filename { get; set; }

		public Aspect Aspect { get; set; } = Aspect.AspectFit;
	}
}

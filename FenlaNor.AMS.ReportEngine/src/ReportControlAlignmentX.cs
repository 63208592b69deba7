using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies the horizontal alignment of text within the bounds of a control.</summary>
	public enum ReportControlAlignmentX
	{
		/// <summary>Left aligned text.</summary>
		Left,

		/// <summary>Right aligned text.</summary>
		Right,

		/// <summary>Centered text.</summary>
		Center,

		/// <summary>Text flowing from left to right margin.</summary>
		Justify,
	}
}

using System;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// The only flag is worth 2, so the value 1 is unused and must not be taken for NewPageAfter.
	/// </summary>
	[Flags]
	public enum ReportResolverItemFlags
	{
		/// <summary>
		///  None
		/// </summary>
		None = 0,

		/// <summary>
		///  Include a page break after this item when rendering items on the canvas.
		/// </summary>
		NewPageAfter = 2,
	}
}

/*
 * Bit flags where only bit value 1 is named; None is 0.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;


	[Flags]
	public enum LayoutFieldUsageFlags
	{
		None = 0,
		HideFromDashboardFileListing = 1
	}
}

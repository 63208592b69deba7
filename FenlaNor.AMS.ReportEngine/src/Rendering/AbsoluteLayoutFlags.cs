using System;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies which coordinates are relative to the parent for an absolutely positioned control.</summary>
	[Flags]
	public enum AbsoluteLayoutFlags
	{
		/// <summary>No flags set.</summary>
		None = 0,

		/// <summary>The x coordinate is relative.</summary>
		XProportional = 1 << 0,

		/// <summary>The y coordinate is relative.</summary>
		YProportional = 1 << 1,

		/// <summary>The width is relative.</summary>
		WidthProportional = 1 << 2,

		/// <summary>The height is relative.</summary>
		HeightProportional = 1 << 3,


		/// <summary>This mask selects both position flags.</summary>
		PositionProportional = XProportional | YProportional,

		/// <summary>This mask selects both size flags.</summary>
		SizeProportional = WidthProportional | HeightProportional,

		/// <summary>This mask selects all flags.</summary>
		All = -1,
	}
}

/*
 * Holds immutable injury-lookup body segments, each pairing an area, a laterality, a tooltip, a
 * drawing path and an FPPoint location. FPPoint's X and Y have setters, so a segment's location
 * can still change after construction.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
	// InjuryLookup
	public sealed class BodySegment
	{
		public BodySegment(
			BodyArea bodyArea,
			CodeId_InjuryLaterality laterality,
			string tooltip,
			FPPoint location,
			string path)
		{
			BodyArea = bodyArea;
			Laterality = laterality;
			Location = location;
			ToolTip = tooltip;
			Path = path;
		}

		public BodyArea BodyArea { get; }

		public FPPoint Location { get; }

		public string Path { get; }
		public CodeId_InjuryLaterality Laterality { get; }

		public string ToolTip { get; }
	}

	public sealed class FPPoint
	{
		public FPPoint(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float X { get; set; }

		public float Y { get; set; }
	}
}

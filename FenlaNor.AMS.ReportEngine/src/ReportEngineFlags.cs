using System;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Specifies optional report engine features.</summary>
	[Flags]
	enum ReportEngineFlags
	{
		/// <summary>No flags.</summary>
		None = 0,

		/// <summary>Specifies that dynamic indexes will not be created (where they could be)
		/// when data sets are output from report data source resolvers</summary>
		DisableDynamicIndexes = 1,

		/// <summary>Specifies that the report engine will not remove redundant conditions from
		/// report canvases and controls.</summary>
		DisableRemovingRedundantConditions = 2,

		/// <summary>Specifies that the report engine will not copy "invariant" rows between report
		/// canvases and controls where the relevant relationships are in place.</summary>
		DisableCopyingInvariantRows = 4,
	}
}

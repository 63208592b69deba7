/*
 * Combinable requirement flags passed to IEventRefItem.CheckRequirements.
 */
using System;

namespace DalneTor.GameAnalysis.EventRef
{
	[Flags]
	public enum EventRefRequirements
	{
		None = 0,
		SimpleListOnly = (1 << 0),
		NodeOnly = (1 << 1)
	}
}

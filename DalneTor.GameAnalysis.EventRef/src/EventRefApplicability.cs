/*
 * Declares two applicability values, Source and Outcome, each a distinct single bit.
 */
namespace DalneTor.GameAnalysis.EventRef
{
	public enum EventRefApplicability
	{
		Source = (1 << 0),
		Outcome = (1 << 1)
	}
}

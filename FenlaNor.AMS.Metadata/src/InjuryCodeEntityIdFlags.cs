/*
 * Bit flags 32 and 64 that combine with | to make 96; None is 0.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;


	[Flags]
	public enum InjuryCodeEntityIdFlags
	{
		None = 0,
		ConcussionInjuryCodes = 32,
		HeadNeckInjuryCodes = 64
	}
}

using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// This is a bit set. Low bits hold per-event requirements, and bits 16 to 23 hold paired start
	/// and end effects.
	/// </summary>
	[Flags]
	public enum EventCricketFlags
	{
		None						=	0,
		IsError						=	1 << 0,
		RequiresFielder				=	1 << 1,

		RequiresGrade				=	1 << 2,
		UseDescription				=	1 << 3,
		RequiresFielderPosition		=	1 << 4,

		/*	Start Session_Effects	*/
		SessionEffectIsStart		=	1 << 16,
		/// <summary>
		/// Each effect pair is adjacent: the start bit is even and the end bit is the next one up.
		/// </summary>
		SessionEffectIsEnd			=	1 << 17,
		/*	End Session_Effects		*/

		/*	Start Break_Effects		*/
		BreakEffectIsStart			=	1 << 18,
		/// <summary>
		/// Break effects use bits 18 and 19.
		/// </summary>
		BreakEffectIsEnd			=	1 << 19,
		/*	End Break_Effects		*/

		/*	Start Mins_Effects		*/
		MinsEffectIsStart			=	1 << 20,
		/// <summary>
		/// Mins effects use bits 20 and 21.
		/// </summary>
		MinsEffectIsEnd				=	1 << 21,
		/*	End Mins_Effects		*/

		/*	Start Spell_Effects		*/
		SpellEffectIsStart			=	1 << 22,
		/// <summary>
		/// Spell effects use bits 22 and 23. A new effect pair would take bits 24 and 25.
		/// </summary>
		SpellEffectIsEnd			=	1 << 23
		/*	End Spell_Effects		*/

	}
}

/*
 * Converts in both directions between the short text codes for how a batter was dismissed and
 * TrxCricketHowOutId values, using two switch statements over the same set of code constants.
 */
namespace DalneTor.GameAnalysis.Metadata
{
	public static class HowOutCricket
	{
		private const string _codeNotOut = "NO";
		private const string _codeRetiredHurt = "RH";
		private const string _codeAbsentInjured = "AI";
		private const string _codeAbsent = "AB";
		private const string _codeBowled = "B";
		private const string _codeCaught = "C";
		private const string _codeLbw = "LB";
		private const string _codeHitWicket = "HW";
		private const string _codeStumped = "S";
		private const string _codeRunOut = "RO";
		private const string _codeHandledBall = "HB";
		private const string _codeHitBallTwice = "HT";
		private const string _codeObstructedField = "OF";
		private const string _codeRetired = "R";
		private const string _codeTimedOut = "TO";

		public static TrxCricketHowOutId CodeToId(string value)
		{
			// A null code becomes empty and any other code is trimmed, so " C " maps to Caught;
			// the match after trimming is case-sensitive, so "c" does not.
			if (value == null) value = string.Empty;
			else value = value.Trim();
			switch (value)
			{
				case _codeRetiredHurt: return TrxCricketHowOutId.RetiredHurt;
				case _codeAbsentInjured: return TrxCricketHowOutId.AbsentInjured;
				case _codeAbsent: return TrxCricketHowOutId.Absent;
				case _codeBowled: return TrxCricketHowOutId.Bowled;
				case _codeCaught: return TrxCricketHowOutId.Caught;
				case _codeLbw: return TrxCricketHowOutId.Lbw;
				case _codeHitWicket: return TrxCricketHowOutId.HitWicket;
				case _codeStumped: return TrxCricketHowOutId.Stumped;
				case _codeRunOut: return TrxCricketHowOutId.RunOut;
				case _codeHandledBall: return TrxCricketHowOutId.HandledBall;
				case _codeHitBallTwice: return TrxCricketHowOutId.HitBallTwice;
				case _codeObstructedField: return TrxCricketHowOutId.ObstructedField;
				case _codeRetired: return TrxCricketHowOutId.Retired;
				case _codeTimedOut: return TrxCricketHowOutId.TimedOut;
				// Anything not listed falls back to NotOut, including "NO", an empty string and
				// lower-case codes.
				default: return TrxCricketHowOutId.NotOut;
			}
		}

		public static string IdToCode(TrxCricketHowOutId value)
		{
			switch (value)
			{
				case TrxCricketHowOutId.RetiredHurt: return _codeRetiredHurt;
				case TrxCricketHowOutId.AbsentInjured: return _codeAbsentInjured;
				case TrxCricketHowOutId.Absent: return _codeAbsent;
				case TrxCricketHowOutId.Bowled: return _codeBowled;
				case TrxCricketHowOutId.Caught: return _codeCaught;
				case TrxCricketHowOutId.Lbw: return _codeLbw;
				case TrxCricketHowOutId.HitWicket: return _codeHitWicket;
				case TrxCricketHowOutId.Stumped: return _codeStumped;
				case TrxCricketHowOutId.RunOut: return _codeRunOut;
				case TrxCricketHowOutId.HandledBall: return _codeHandledBall;
				case TrxCricketHowOutId.HitBallTwice: return _codeHitBallTwice;
				case TrxCricketHowOutId.ObstructedField: return _codeObstructedField;
				case TrxCricketHowOutId.Retired: return _codeRetired;
				case TrxCricketHowOutId.TimedOut: return _codeTimedOut;
				// NotOut and any unlisted value give an empty string rather than "NO"; CodeToId
				// reads that empty string back as NotOut, so the round trip still holds.
				default: return string.Empty;
			}
		}
	}
}

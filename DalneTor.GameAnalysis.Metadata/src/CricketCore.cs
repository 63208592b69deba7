/*
 * Maps cricket enum values to run counts and to out or wicket decisions through switch statements.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public static class CricketCore {
		/// <summary>
		/// Runs1 to Runs6 map to 1 to 6; any other CricketRunId, including a value outside the
		/// enum, throws ArgumentOutOfRangeException.
		/// </summary>
		public static int ConvertRunValueToInt(CricketRunId value) {
			switch (value) {
			case CricketRunId.Runs1: return 1;
			case CricketRunId.Runs2: return 2;
			case CricketRunId.Runs3: return 3;
			case CricketRunId.Runs4: return 4;
			case CricketRunId.Runs5: return 5;
			case CricketRunId.Runs6: return 6;
			default: throw new System.ArgumentOutOfRangeException("value", "Unexpected run value = " + value.ToString());
			}
		}

		/// <summary>
		/// Defaults to true, so any how-out value not listed here, including a newly added one,
		/// counts as out.
		/// </summary>
		public static bool HowOutIdMeansOut(TrxCricketHowOutId value) {
			switch (value) {
			// The following values don't count as "out":
			case TrxCricketHowOutId.NotOut:
			case TrxCricketHowOutId.Absent:
			case TrxCricketHowOutId.RetiredHurt:
			case TrxCricketHowOutId.AbsentInjured:
				return false;
			default:
				return true;
			}
		}

		/// <summary>
		/// Unlike HowOutIdMeansOut, this defaults to false, so only the five listed dismissals
		/// credit the bowler.
		/// </summary>
		public static bool HowOutIdMeansBowlerWicket(TrxCricketHowOutId value) {
			switch (value) {
			case TrxCricketHowOutId.Caught:
			case TrxCricketHowOutId.Stumped:
			case TrxCricketHowOutId.HitWicket:
			case TrxCricketHowOutId.Lbw:
			case TrxCricketHowOutId.Bowled:
				return true;
			default:
				return false;
			}
		}
	}
}

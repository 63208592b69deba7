/*
 * Holds the call-type codes as constants and maps each code to its CallTypeNumber. The codes are
 * const so they can serve as switch case labels, both here and in
 * AppProductCallTypeConstants.InitCallType; changing a value changes which strings both switches
 * accept.
 */
using System;

namespace DalneTor.GameAnalysis
{
    public static class CallTypeConstants
    {
        public const string CRICKET_CLTD = "CLTD";
		public const string CRICKET_CAMS = "CAMS";
		public const string CRICKET_STD = "STD";
		public const string CRICKETGENERIC_CTRN = "CTRN";
		public const string FOOTBALL_SDSF = "SDSF";
		public const string NETBALL_NET = "NET";
		public const string RLEAGUE_FPRL = "FPRL";
		public const string RLEAGUE_FULL = "FULL";
		public const string RLEAGUE_OPRL = "OPRL";
		public const string RUGBY_INTP = "INTP";
		public const string RUGBY_IPA = "IPA";
		public const string RUGBY_SELVATEC7 = "SELVATEC7";
		public const string RUGBY_IREF = "IREF";
		public const string RUGBY_OPRU = "OPRU";
        public const string WHEELCHAIRRUGBY_WCHR = "WCHR";
		public const string RULES_FPR = "FPR";
		public const string RULES_FPRC = "FPRC";
		public const string SPORTSANALYST_SHRD = "SHRD";
		public const string TENNIS_FPTS = "FPTS";
		public const string TENNIS_FPTD = "FPTD";
		public const string TENNIS_FPTM = "FPTM";
		public const string HOCKEY_HFP = "HFP";

		/// <summary>
		/// Exact, case-sensitive match: "SDSF" returns CallTypeNumber.SDSF, but "sdsf" does not
		/// match. A null or unknown string falls through to default, where mustBeFound decides
		/// between ArgumentOutOfRangeException and CallTypeNumber.Unknown. Every constant declared
		/// above has its own case here.
		/// </summary>
		public static CallTypeNumber CallType2CallTypeNumber(string callType, bool mustBeFound)
		{
			switch (callType)
			{
				case CRICKET_CLTD: return CallTypeNumber.CLTD;
				case CRICKET_CAMS: return CallTypeNumber.CAMS;
				case CRICKET_STD: return CallTypeNumber.STD;
				case CRICKETGENERIC_CTRN: return CallTypeNumber.CTRN;
				case FOOTBALL_SDSF: return CallTypeNumber.SDSF;
				case NETBALL_NET: return CallTypeNumber.NET;
				case RLEAGUE_FPRL: return CallTypeNumber.FPRL;
				case RLEAGUE_FULL: return CallTypeNumber.FULL;
				case RLEAGUE_OPRL: return CallTypeNumber.OPRL;
				case RUGBY_INTP: return CallTypeNumber.INTP;
				case RUGBY_IPA: return CallTypeNumber.IPA;
				case RUGBY_SELVATEC7: return CallTypeNumber.SELVATEC7;
				case RUGBY_IREF: return CallTypeNumber.IREF;
				case RUGBY_OPRU: return CallTypeNumber.OPRU;
                case WHEELCHAIRRUGBY_WCHR: return CallTypeNumber.WCHR;
				case RULES_FPR: return CallTypeNumber.FPR;
				case RULES_FPRC: return CallTypeNumber.FPRC;
				case SPORTSANALYST_SHRD: return CallTypeNumber.SHRD;
				case TENNIS_FPTS: return CallTypeNumber.FPTS;
				case TENNIS_FPTD: return CallTypeNumber.FPTD;
				case TENNIS_FPTM: return CallTypeNumber.FPTM;
				case HOCKEY_HFP: return CallTypeNumber.HFP;
                default:
                    if (mustBeFound)
                        throw new ArgumentOutOfRangeException(nameof(callType), "Unexpected CallType = '" + callType + "'");
                    // Returning Unknown lets callers that pass false detect a miss without
                    // catching an exception.
                    return CallTypeNumber.Unknown;
			}
		}
	}
}

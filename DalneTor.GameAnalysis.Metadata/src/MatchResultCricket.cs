/*
 * Wins and losses are not one block: wins are 1 to 5 and losses 6 to 10, but LostTwenty20 (14)
 * precedes WonTwenty20 (15).
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchResultCricket {
		Unknown = 0,
		WonOn1st = 1,
		WonOutright = 2,
		Won1Day = 3,
		WonOnDuckworthLewis = 4,
		WonOnForfeit = 5,
		LostOn1st = 6,
		LostOutright = 7,
		Lost1Day = 8,
		LostOnDuckworthLewis = 9,
		LostOnForfeit = 10,
		Drawn = 11,
		Tied = 12,
		Abandoned = 13,
		LostTwenty20 = 14,
		WonTwenty20 = 15,
		NoResult = 16,
		LostTheHundred = 17,
		WonTheHundred = 18,
		/// <summary>
		/// Hi shares 18 with WonTheHundred, so it marks the top value and must rise with any new
		/// result.
		/// </summary>
		Hi = 18
	}
}

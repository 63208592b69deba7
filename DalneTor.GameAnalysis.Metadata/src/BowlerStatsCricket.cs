/*
 * Wraps one RecordData row of bowling figures, laid out by BowlerStatsCricketMetadata.Invariant,
 * and exposes it as typed int properties that read and write fixed slots of that row. A new
 * instance either builds a fresh row from the invariant metadata or checks a caller's row against
 * it. A row passed in is kept by reference, so property setters also change the caller's object.
 * GetDifferences compares two wrappers field by field and reports each mismatch as one line of
 * text.
 */
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	#region BowlerStatsCricket

	public sealed class BowlerStatsCricket
	{
		/// <summary>
		/// This is the only state; every property reads and writes slots of this object, and the
		/// RecordData property returns this same reference.
		/// </summary>
		private readonly RecordData _data;

		public BowlerStatsCricket()
		{
			_data = new RecordData(BowlerStatsCricketMetadata.Invariant);
		}

		public BowlerStatsCricket(RecordData data)
		{
			// The row is checked against this table's invariant metadata before it is stored, and
			// the reference itself is kept, not a copy.
			Utilities.ValidateRecordData(data, BowlerStatsCricketMetadata.Invariant);
			_data = data;
		}

		public static BowlerStatsCricket Create(RecordData data) { return new BowlerStatsCricket(data); }

		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// Goes through Create, so the cloned row passes the same check as a row given to the
		/// constructor.
		/// </summary>
		public BowlerStatsCricket Clone() { return Create(_data.Clone()); }

		// Direct reads of fields:

		public int PlayerId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
		public int MatchId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
		/// <summary>
		/// Slot numbers follow the field order in BowlerStatsCricketMetadata, where fldTeam is slot
		/// 2 and fldInning slot 3, so InningId reads slot 3 although it is declared before TeamId.
		/// </summary>
		public int InningId { get { return _data.GetInt32(3); } set { _data.SetInt32(3, value); } }
		public int TeamId { get { return _data.GetInt32(2); } set { _data.SetInt32(2, value); } }
		public int BPos { get { return _data.GetInt32(4); } set { _data.SetInt32(4, value); } }
		public int OversBowled { get { return _data.GetInt32(5); } set { _data.SetInt32(5, value); } }
		public int FairBallsIntoOverBowled { get { return _data.GetInt32(6); } set { _data.SetInt32(6, value); } }
		public int BallsBowled { get { return _data.GetInt32(7); } set { _data.SetInt32(7, value); } }
		public int Maidens { get { return _data.GetInt32(8); } set { _data.SetInt32(8, value); } }
		public int RunsConceded { get { return _data.GetInt32(9); } set { _data.SetInt32(9, value); } }
		public int Wides { get { return _data.GetInt32(10); } set { _data.SetInt32(10, value); } }
		public int NoBalls { get { return _data.GetInt32(11); } set { _data.SetInt32(11, value); } }
		public int Wickets { get { return _data.GetInt32(12); } set { _data.SetInt32(12, value); } }
		public int WicketsFrom1To4 { get { return _data.GetInt32(13); } set { _data.SetInt32(13, value); } }
		public int WicketsFrom5To7 { get { return _data.GetInt32(14); } set { _data.SetInt32(14, value); } }
		public int WicketsFrom8Plus { get { return _data.GetInt32(15); } set { _data.SetInt32(15, value); } }
		public int FoursConceded { get { return _data.GetInt32(16); } set { _data.SetInt32(16, value); } }
		public int SixesConceded { get { return _data.GetInt32(17); } set { _data.SetInt32(17, value); } }

		#region Utilities

		/// <summary>
		/// Compares the 18 fields in slot order and returns one line for each field that differs,
		/// with stats1's value first. For RunsConceded 30 against 34 the entry is "RunsConceded: 30
		/// =&gt; 34". Equal records give an empty list, and a null argument throws on the first
		/// property read.
		/// </summary>
		public static List<string> GetDifferences(BowlerStatsCricket stats1, BowlerStatsCricket stats2)
		{
			List<string> diffs = new List<string> { };
			AddToDifferences(diffs, "PlayerId", stats1.PlayerId, stats2.PlayerId);
			AddToDifferences(diffs, "MatchId", stats1.MatchId, stats2.MatchId);
			AddToDifferences(diffs, "TeamId", stats1.TeamId, stats2.TeamId);
			AddToDifferences(diffs, "InningId", stats1.InningId, stats2.InningId);
			// BPos is reported under the label Position, so code that matches on diff lines must
			// use that name.
			AddToDifferences(diffs, "Position", stats1.BPos, stats2.BPos);
			AddToDifferences(diffs, "OversBowled", stats1.OversBowled, stats2.OversBowled);
			AddToDifferences(diffs, "FairBallsIntoOverBowled", stats1.FairBallsIntoOverBowled, stats2.FairBallsIntoOverBowled);
			AddToDifferences(diffs, "BallsBowled", stats1.BallsBowled, stats2.BallsBowled);
			AddToDifferences(diffs, "Maidens", stats1.Maidens, stats2.Maidens);
			AddToDifferences(diffs, "RunsConceded", stats1.RunsConceded, stats2.RunsConceded);
			AddToDifferences(diffs, "Wides", stats1.Wides, stats2.Wides);
			AddToDifferences(diffs, "NoBalls", stats1.NoBalls, stats2.NoBalls);
			AddToDifferences(diffs, "Wickets", stats1.Wickets, stats2.Wickets);
			AddToDifferences(diffs, "WicketsFrom1To4", stats1.WicketsFrom1To4, stats2.WicketsFrom1To4);
			AddToDifferences(diffs, "WicketsFrom5To7", stats1.WicketsFrom5To7, stats2.WicketsFrom5To7);
			AddToDifferences(diffs, "WicketsFrom8Plus", stats1.WicketsFrom8Plus, stats2.WicketsFrom8Plus);
			AddToDifferences(diffs, "FoursConceded", stats1.FoursConceded, stats2.FoursConceded);
			AddToDifferences(diffs, "SixesConceded", stats1.SixesConceded, stats2.SixesConceded);
			return diffs;
		}

		/// <summary>
		/// Appends only when the values differ; a matching pair adds nothing.
		/// </summary>
		private static List<string> AddToDifferences(List<string> diffs, string name, int value1, int value2)
		{
			if (value1 != value2)
				diffs.Add(string.Format("{0}: {1} => {2}", name, value1, value2));
			return diffs;
		}

		#endregion
	}

	#endregion
}

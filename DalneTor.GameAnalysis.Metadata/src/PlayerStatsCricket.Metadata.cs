/*
 * Wraps one RecordData row of per-player cricket match statistics in typed properties, and
 * describes the table that row belongs to. PlayerStatsCricket reads and writes each statistic by a
 * fixed slot number through _data. Its constructors tie every instance to
 * PlayerStatsCricketMetadata.Invariant, either by building a fresh RecordData from it or by
 * validating a supplied one against it. PlayerStatsCricketMetadata assembles that invariant once,
 * from the field list, primary key, foreign keys and indexes, and pairs it with a private Specific
 * object that answers export questions. GetDifferences compares two wrappers field by field and
 * returns readable change lines.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	#region Wrapper

	///<summary>
	///PlayerStatsCricket
	///</summary>
	///<remarks>
	///Individual player statistics per cricket match
	/// </remarks>
	public sealed class PlayerStatsCricket
	{
		///<summary>
		///Constructor
		///</summary>
		///<remarks>
		///Record data object obtained from <see cref="PlayerStatsCricket.Create"/> should be used instead</remarks>
		public PlayerStatsCricket()
		{
			// Building from Invariant gives a record laid out for this table. Reading Invariant
			// here also runs the static initialization of PlayerStatsCricketMetadata if it has not
			// run yet.
			_data = new RecordData(PlayerStatsCricketMetadata.Invariant);
		}

		///<summary>
		///Constructor
		///</summary>
		///<remarks>
		///<see cref="PlayerStatsCricket.Create"/> should normally be used instead</remarks>
		public PlayerStatsCricket(RecordData data)
		{
			// Validation runs before the assignment, so if the check throws, no wrapper is
			// produced and _data is never set.
			Utilities.ValidateRecordData(data, PlayerStatsCricketMetadata.Invariant);

			_data = data;
		}

		///<summary>
		///Create record from a pre-obtained record data object
		///</summary>
		///<remarks>
		///Intended for use with pre-obtained record data objects
		///</remarks>
		public static PlayerStatsCricket Create(RecordData data)
		{
		     // Thin factory over the validating constructor, so records passed here get the same
		     // check against Invariant.
		     return new PlayerStatsCricket(data);
		}

		///<summary>
		///Record data holder
		///</summary>
		public RecordData RecordData
		{
			// Returns the wrapped object itself rather than a copy, so changes made through it
			// show up in the typed properties, and the reverse.
			get { return _data; }
		}
		///<summary>
		///Obtain a clone of the object
		///</summary>
		public PlayerStatsCricket Clone()
		{
		     // Going through Create means the copy is validated like any supplied record. The new
		     // wrapper holds whatever _data.Clone() returns rather than _data, so how deep the
		     // copy goes depends on RecordData.
		     return Create(_data.Clone());
		}
		///<summary>
		///PlayerId
		///</summary>
		public int PlayerId
		{
			// Each accessor's slot number matches the position of its field in
			// GetInvariantFieldMetadata. Slot 0 here is fldPlayer and slot 1 is fldMatch, on up to
			// slot 53 for fldStumpingsGrade3. Keep the accessors and that array in the same order
			// when adding, removing or moving a field, and add a matching line to GetDifferences.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		///<summary>
		///MatchId
		///</summary>
		public int MatchId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		///<summary>
		///TeamId
		///</summary>
		public int TeamId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		///<summary>
		///MatchesPlayed
		///</summary>
		public int MatchesPlayed
		{
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		}

		///<summary>
		///MatchesBatted
		///</summary>
		public int MatchesBatted
		{
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}

		///<summary>
		///InningsBatted
		///</summary>
		public int InningsBatted
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}

		///<summary>
		///InningsFrom1To4
		///</summary>
		public int InningsFrom1To4
		{
			// The three innings buckets in slots 6, 7 and 8 are stored as separate counts. Nothing
			// in this class checks that they add up to InningsBatted.
			get { return _data.GetInt32(6); }
			set { _data.SetInt32(6, value); }
		}

		///<summary>
		///InningsFrom5To7
		///</summary>
		public int InningsFrom5To7
		{
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}

		///<summary>
		///InningsFrom8Plus
		///</summary>
		public int InningsFrom8Plus
		{
			get { return _data.GetInt32(8); }
			set { _data.SetInt32(8, value); }
		}

		///<summary>
		///BallFaced
		///</summary>
		public int BallFaced
		{
			get { return _data.GetInt32(9); }
			set { _data.SetInt32(9, value); }
		}

		///<summary>
		///MinutesBatted
		///</summary>
		public int MinutesBatted
		{
			get { return _data.GetInt32(10); }
			set { _data.SetInt32(10, value); }
		}

		///<summary>
		///RunsScored
		///</summary>
		public int RunsScored
		{
			get { return _data.GetInt32(11); }
			set { _data.SetInt32(11, value); }
		}

		///<summary>
		///HighestScore
		///</summary>
		public int HighestScore
		{
			get { return _data.GetInt32(12); }
			set { _data.SetInt32(12, value); }
		}

		///<summary>
		///HighestScoreText
		///</summary>
		public string HighestScoreText
		{
			// Slot 13 is the only string field. Its metadata entry declares string.Empty as the
			// default, where every other field uses 0. HighestScore in slot 12 is stored
			// separately, and this class does not keep the two in step.
			get { return _data.GetString(13); }
			set { _data.SetString(13, value); }
		}

		///<summary>
		///NotOuts
		///</summary>
		public int NotOuts
		{
			get { return _data.GetInt32(14); }
			set { _data.SetInt32(14, value); }
		}

		///<summary>
		///Ducks
		///</summary>
		public int Ducks
		{
			get { return _data.GetInt32(15); }
			set { _data.SetInt32(15, value); }
		}

		///<summary>
		///Fifties
		///</summary>
		public int Fifties
		{
			get { return _data.GetInt32(16); }
			set { _data.SetInt32(16, value); }
		}

		///<summary>
		///Nineties
		///</summary>
		public int Nineties
		{
			get { return _data.GetInt32(17); }
			set { _data.SetInt32(17, value); }
		}

		///<summary>
		///Centuries
		///</summary>
		public int Centuries
		{
			get { return _data.GetInt32(18); }
			set { _data.SetInt32(18, value); }
		}

		///<summary>
		///FoursHit
		///</summary>
		public int FoursHit
		{
			get { return _data.GetInt32(19); }
			set { _data.SetInt32(19, value); }
		}

		///<summary>
		///SixesHit
		///</summary>
		public int SixesHit
		{
			get { return _data.GetInt32(20); }
			set { _data.SetInt32(20, value); }
		}

		///<summary>
		///MatchesBowled
		///</summary>
		public int MatchesBowled
		{
			get { return _data.GetInt32(21); }
			set { _data.SetInt32(21, value); }
		}

		///<summary>
		///InningsBowled
		///</summary>
		public int InningsBowled
		{
			get { return _data.GetInt32(22); }
			set { _data.SetInt32(22, value); }
		}

		///<summary>
		///OversBowled
		///</summary>
		public int OversBowled
		{
			// OversBowled and FairBallsIntoOverBowled in slot 24 are set independently. No setter
			// here carries extra balls over into overs or checks either against BallsBowled.
			get { return _data.GetInt32(23); }
			set { _data.SetInt32(23, value); }
		}

		///<summary>
		///FairBallsIntoOverBowled
		///</summary>
		public int FairBallsIntoOverBowled
		{
			get { return _data.GetInt32(24); }
			set { _data.SetInt32(24, value); }
		}

		///<summary>
		///BallsBowled
		///</summary>
		public int BallsBowled
		{
			get { return _data.GetInt32(25); }
			set { _data.SetInt32(25, value); }
		}

		///<summary>
		///Maidens
		///</summary>
		public int Maidens
		{
			get { return _data.GetInt32(26); }
			set { _data.SetInt32(26, value); }
		}

		///<summary>
		///RunsConceded
		///</summary>
		public int RunsConceded
		{
			get { return _data.GetInt32(27); }
			set { _data.SetInt32(27, value); }
		}

		///<summary>
		///Wides
		///</summary>
		public int Wides
		{
			get { return _data.GetInt32(28); }
			set { _data.SetInt32(28, value); }
		}

		///<summary>
		///NoBalls
		///</summary>
		public int NoBalls
		{
			get { return _data.GetInt32(29); }
			set { _data.SetInt32(29, value); }
		}

		///<summary>
		///Wickets
		///</summary>
		public int Wickets
		{
			get { return _data.GetInt32(30); }
			set { _data.SetInt32(30, value); }
		}

		///<summary>
		///Wickets5
		///</summary>
		public int Wickets5
		{
			get { return _data.GetInt32(31); }
			set { _data.SetInt32(31, value); }
		}

		///<summary>
		///Wickets10
		///</summary>
		public int Wickets10
		{
			get { return _data.GetInt32(32); }
			set { _data.SetInt32(32, value); }
		}

		///<summary>
		///WicketsFrom1To4
		///</summary>
		public int WicketsFrom1To4
		{
			get { return _data.GetInt32(33); }
			set { _data.SetInt32(33, value); }
		}

		///<summary>
		///WicketsFrom5To7
		///</summary>
		public int WicketsFrom5To7
		{
			get { return _data.GetInt32(34); }
			set { _data.SetInt32(34, value); }
		}

		///<summary>
		///WicketsFrom8Plus
		///</summary>
		public int WicketsFrom8Plus
		{
			get { return _data.GetInt32(35); }
			set { _data.SetInt32(35, value); }
		}

		///<summary>
		///FoursConceded
		///</summary>
		public int FoursConceded
		{
			get { return _data.GetInt32(36); }
			set { _data.SetInt32(36, value); }
		}

		///<summary>
		///SixesConceded
		///</summary>
		public int SixesConceded
		{
			get { return _data.GetInt32(37); }
			set { _data.SetInt32(37, value); }
		}

		///<summary>
		///MatchesFielded
		///</summary>
		public int MatchesFielded
		{
			get { return _data.GetInt32(38); }
			set { _data.SetInt32(38, value); }
		}

		///<summary>
		///InningsFielded
		///</summary>
		public int InningsFielded
		{
			get { return _data.GetInt32(39); }
			set { _data.SetInt32(39, value); }
		}

		///<summary>
		///CatchesUngraded
		///</summary>
		public int CatchesUngraded
		{
			// Fielding counts are split into one ungraded slot plus three graded ones each for
			// catches (40 to 43), run-outs (44 to 47) and stumpings (50 to 53). Each slot is read
			// and written on its own, with no total kept.
			get { return _data.GetInt32(40); }
			set { _data.SetInt32(40, value); }
		}

		///<summary>
		///CatchesGrade1
		///</summary>
		public int CatchesGrade1
		{
			get { return _data.GetInt32(41); }
			set { _data.SetInt32(41, value); }
		}

		///<summary>
		///CatchesGrade2
		///</summary>
		public int CatchesGrade2
		{
			get { return _data.GetInt32(42); }
			set { _data.SetInt32(42, value); }
		}

		///<summary>
		///CatchesGrade3
		///</summary>
		public int CatchesGrade3
		{
			get { return _data.GetInt32(43); }
			set { _data.SetInt32(43, value); }
		}

		///<summary>
		///RunOutsUngraded
		///</summary>
		public int RunOutsUngraded
		{
			get { return _data.GetInt32(44); }
			set { _data.SetInt32(44, value); }
		}

		///<summary>
		///RunOutsGrade1
		///</summary>
		public int RunOutsGrade1
		{
			get { return _data.GetInt32(45); }
			set { _data.SetInt32(45, value); }
		}

		///<summary>
		///RunOutsGrade2
		///</summary>
		public int RunOutsGrade2
		{
			get { return _data.GetInt32(46); }
			set { _data.SetInt32(46, value); }
		}

		///<summary>
		///RunOutsGrade3
		///</summary>
		public int RunOutsGrade3
		{
			get { return _data.GetInt32(47); }
			set { _data.SetInt32(47, value); }
		}

		///<summary>
		///MatchesKept
		///</summary>
		public int MatchesKept
		{
			get { return _data.GetInt32(48); }
			set { _data.SetInt32(48, value); }
		}

		///<summary>
		///InningsKept
		///</summary>
		public int InningsKept
		{
			get { return _data.GetInt32(49); }
			set { _data.SetInt32(49, value); }
		}

		///<summary>
		///StumpingsUngraded
		///</summary>
		public int StumpingsUngraded
		{
			get { return _data.GetInt32(50); }
			set { _data.SetInt32(50, value); }
		}

		///<summary>
		///StumpingsGrade1
		///</summary>
		public int StumpingsGrade1
		{
			get { return _data.GetInt32(51); }
			set { _data.SetInt32(51, value); }
		}

		///<summary>
		///StumpingsGrade2
		///</summary>
		public int StumpingsGrade2
		{
			get { return _data.GetInt32(52); }
			set { _data.SetInt32(52, value); }
		}

		///<summary>
		///StumpingsGrade3
		///</summary>
		public int StumpingsGrade3
		{
			get { return _data.GetInt32(53); }
			set { _data.SetInt32(53, value); }
		}

		/// <summary>
		/// Builds a list of readable change lines, one per field whose value differs, in slot order
		/// from PlayerId to StumpingsGrade3. An empty list means all 54 fields match. Both
		/// arguments are read for every field, so a null argument throws NullReferenceException on
		/// the first comparison. Example: if only RunsScored differs, 10 in stats1 and 12 in
		/// stats2, the result is the single entry "RunsScored: 10 =&gt; 12".
		/// </summary>
		public static List<string> GetDifferences(PlayerStatsCricket stats1, PlayerStatsCricket stats2)
		{
			List<string> diffs = new List<string>();

			// Each call appends to diffs in place, so the entries come out in the same order as
			// these calls.
			AddToDifferences(diffs, "PlayerId", stats1.PlayerId, stats2.PlayerId);
			AddToDifferences(diffs, "MatchId", stats1.MatchId, stats2.MatchId);
			AddToDifferences(diffs, "TeamId", stats1.TeamId, stats2.TeamId);
			AddToDifferences(diffs, "MatchesPlayed", stats1.MatchesPlayed, stats2.MatchesPlayed);
			AddToDifferences(diffs, "MatchesBatted", stats1.MatchesBatted, stats2.MatchesBatted);
			AddToDifferences(diffs, "InningsBatted", stats1.InningsBatted, stats2.InningsBatted);
			AddToDifferences(diffs, "InningsFrom1To4", stats1.InningsFrom1To4, stats2.InningsFrom1To4);
			AddToDifferences(diffs, "InningsFrom5To7", stats1.InningsFrom5To7, stats2.InningsFrom5To7);
			AddToDifferences(diffs, "InningsFrom8Plus", stats1.InningsFrom8Plus, stats2.InningsFrom8Plus);
			AddToDifferences(diffs, "BallFaced", stats1.BallFaced, stats2.BallFaced);
			AddToDifferences(diffs, "MinutesBatted", stats1.MinutesBatted, stats2.MinutesBatted);
			AddToDifferences(diffs, "RunsScored", stats1.RunsScored, stats2.RunsScored);
			AddToDifferences(diffs, "HighestScore", stats1.HighestScore, stats2.HighestScore);
			// This is the only call that binds to the string overload, because HighestScoreText is
			// the only string property.
			AddToDifferences(diffs, "HighestScoreText", stats1.HighestScoreText, stats2.HighestScoreText);
			AddToDifferences(diffs, "NotOuts", stats1.NotOuts, stats2.NotOuts);
			AddToDifferences(diffs, "Ducks", stats1.Ducks, stats2.Ducks);
			AddToDifferences(diffs, "Fifties", stats1.Fifties, stats2.Fifties);
			AddToDifferences(diffs, "Nineties", stats1.Nineties, stats2.Nineties);
			AddToDifferences(diffs, "Centuries", stats1.Centuries, stats2.Centuries);
			AddToDifferences(diffs, "FoursHit", stats1.FoursHit, stats2.FoursHit);
			AddToDifferences(diffs, "SixesHit", stats1.SixesHit, stats2.SixesHit);
			AddToDifferences(diffs, "MatchesBowled", stats1.MatchesBowled, stats2.MatchesBowled);
			AddToDifferences(diffs, "InningsBowled", stats1.InningsBowled, stats2.InningsBowled);
			AddToDifferences(diffs, "OversBowled", stats1.OversBowled, stats2.OversBowled);
			AddToDifferences(diffs, "FairBallsIntoOverBowled", stats1.FairBallsIntoOverBowled, stats2.FairBallsIntoOverBowled);
			AddToDifferences(diffs, "BallsBowled", stats1.BallsBowled, stats2.BallsBowled);
			AddToDifferences(diffs, "Maidens", stats1.Maidens, stats2.Maidens);
			AddToDifferences(diffs, "RunsConceded", stats1.RunsConceded, stats2.RunsConceded);
			AddToDifferences(diffs, "Wides", stats1.Wides, stats2.Wides);
			AddToDifferences(diffs, "NoBalls", stats1.NoBalls, stats2.NoBalls);
			AddToDifferences(diffs, "Wickets", stats1.Wickets, stats2.Wickets);
			AddToDifferences(diffs, "Wickets5", stats1.Wickets5, stats2.Wickets5);
			AddToDifferences(diffs, "Wickets10", stats1.Wickets10, stats2.Wickets10);
			AddToDifferences(diffs, "WicketsFrom1To4", stats1.WicketsFrom1To4, stats2.WicketsFrom1To4);
			AddToDifferences(diffs, "WicketsFrom5To7", stats1.WicketsFrom5To7, stats2.WicketsFrom5To7);
			AddToDifferences(diffs, "WicketsFrom8Plus", stats1.WicketsFrom8Plus, stats2.WicketsFrom8Plus);
			AddToDifferences(diffs, "FoursConceded", stats1.FoursConceded, stats2.FoursConceded);
			AddToDifferences(diffs, "SixesConceded", stats1.SixesConceded, stats2.SixesConceded);
			AddToDifferences(diffs, "MatchesFielded", stats1.MatchesFielded, stats2.MatchesFielded);
			AddToDifferences(diffs, "InningsFielded", stats1.InningsFielded, stats2.InningsFielded);
			AddToDifferences(diffs, "CatchesUngraded", stats1.CatchesUngraded, stats2.CatchesUngraded);
			AddToDifferences(diffs, "CatchesGrade1", stats1.CatchesGrade1, stats2.CatchesGrade1);
			AddToDifferences(diffs, "CatchesGrade2", stats1.CatchesGrade2, stats2.CatchesGrade2);
			AddToDifferences(diffs, "CatchesGrade3", stats1.CatchesGrade3, stats2.CatchesGrade3);
			AddToDifferences(diffs, "RunOutsUngraded", stats1.RunOutsUngraded, stats2.RunOutsUngraded);
			AddToDifferences(diffs, "RunOutsGrade1", stats1.RunOutsGrade1, stats2.RunOutsGrade1);
			AddToDifferences(diffs, "RunOutsGrade2", stats1.RunOutsGrade2, stats2.RunOutsGrade2);
			AddToDifferences(diffs, "RunOutsGrade3", stats1.RunOutsGrade3, stats2.RunOutsGrade3);
			AddToDifferences(diffs, "MatchesKept", stats1.MatchesKept, stats2.MatchesKept);
			AddToDifferences(diffs, "InningsKept", stats1.InningsKept, stats2.InningsKept);
			AddToDifferences(diffs, "StumpingsUngraded", stats1.StumpingsUngraded, stats2.StumpingsUngraded);
			AddToDifferences(diffs, "StumpingsGrade1", stats1.StumpingsGrade1, stats2.StumpingsGrade1);
			AddToDifferences(diffs, "StumpingsGrade2", stats1.StumpingsGrade2, stats2.StumpingsGrade2);
			// A field added to the record is not compared unless a call for it is also added here.
			AddToDifferences(diffs, "StumpingsGrade3", stats1.StumpingsGrade3, stats2.StumpingsGrade3);

			return diffs;
		}
		/// <summary>
		/// Integer overload: it compares with != and formats through string.Format. For example,
		/// name "Wickets" with 3 and 4 gives "Wickets: 3 =&gt; 4". It returns the same list it was
		/// given.
		/// </summary>
		private static List<string> AddToDifferences(List<string> diffs, string name, int value1, int value2)
		{
			if (value1 != value2)
			{
				diffs.Add(string.Format("{0}: {1} => {2}", name, value1, value2));
			}

			return diffs;
		}
		/// <summary>
		/// String overload: the static string.Equals is ordinal and case-sensitive. It treats two
		/// nulls as equal, but null and "" as different.
		/// </summary>
		private static List<string> AddToDifferences(List<string> diffs, string name, string value1, string value2)
		{
			if (!string.Equals(value1, value2))
			{
				// Concatenation prints null as nothing, so null against "" yields
				// "HighestScoreText:  => ", with both sides blank even though a difference was
				// reported.
				diffs.Add(name + ": " + value1 + " => " + value2);
			}

			return diffs;
		}

		/// <summary>
		/// Set once in a constructor and never replaced, so a wrapper stays bound to one record for
		/// its whole life. That record's contents stay writable through the setters.
		/// </summary>
		private readonly RecordData _data;
	}

	#endregion

	#region Metadata

	#region Class PlayerStatsCricketMetadata
	 
	///<summary>
	///PlayerStatsCricket
	///</summary>
	///<remarks>
	///Individual player statistics per cricket match
	///This version without joins is intended for use with data import/export
	///</remarks>
	public static class PlayerStatsCricketMetadata
	{
		///<summary>
		///Record metadata object.
		///</summary>
		///<remarks>
		///Can be used with all types of data access objects (DAO). But query results will not include joined fields.
		///<see cref="DalneTor.Metadata.DAOGenericDB.CreateDAO(DalneTor.Metadata.RecordMetadata)"/>
		///</remarks>
		public static RecordMetadata Instance
		{
			// Combines the invariant with the Specific behaviour below. Both are built once during
			// static initialization and shared by every caller.
			get { return _instance; }
		}

		///<summary>
		///Record invariant metadata object
		///</summary>
		///<remarks>
		///This is intended for creating custom DAO objects.
		///Can be passed to any DAO constructor and similar
		///This will not provide direct access to any specific DAO object</remarks>
		public static RecordInvariantMetadata Invariant
		{
			// Returns the same object on every call. PlayerStatsCricket uses it both to create new
			// records and to validate supplied ones.
			get { return _invariantInstance; }
		}
		#region Fields and other elements

		#region Table name

		///<summary>
		///Underlying table name
		///</summary>
		public const string TableName = "tblPlayerStatsCricket";

		#endregion

		#region Fields Meta Data

		/// <summary>
		/// Assembles the table description from its name, fields, primary key, foreign keys and
		/// indexes. It is called exactly once, from the initializer of _invariantInstance.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return
				new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// Builds a new array on each call, with 54 entries in the slot order the wrapper's
		/// accessors use. Every entry passes 0 as its default except fldHighestScoreText, which
		/// passes string.Empty and an extra argument of 4.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return
				new []
				{
					new FieldInvariantMetadata("fldPlayer", 0), 
					new FieldInvariantMetadata("fldMatch", 0), 
					new FieldInvariantMetadata("fldTeam", 0), 
					new FieldInvariantMetadata("fldMatchesPlayed", 0), 
					new FieldInvariantMetadata("fldMatchesBatted", 0), 
					new FieldInvariantMetadata("fldInningsBatted", 0), 
					new FieldInvariantMetadata("fldInningsFrom1To4", 0), 
					new FieldInvariantMetadata("fldInningsFrom5To7", 0), 
					new FieldInvariantMetadata("fldInningsFrom8Plus", 0), 
					new FieldInvariantMetadata("fldBallFaced", 0), 
					new FieldInvariantMetadata("fldMinutesBatted", 0), 
					new FieldInvariantMetadata("fldRunsScored", 0), 
					new FieldInvariantMetadata("fldHighestScore", 0), 
					new FieldInvariantMetadata("fldHighestScoreText", string.Empty, 4), 
					new FieldInvariantMetadata("fldNotOuts", 0), 
					new FieldInvariantMetadata("fldDucks", 0), 
					new FieldInvariantMetadata("fldFifties", 0), 
					new FieldInvariantMetadata("fldNineties", 0), 
					new FieldInvariantMetadata("fldCenturies", 0), 
					new FieldInvariantMetadata("fldFoursHit", 0), 
					new FieldInvariantMetadata("fldSixesHit", 0), 
					new FieldInvariantMetadata("fldMatchesBowled", 0), 
					new FieldInvariantMetadata("fldInningsBowled", 0), 
					new FieldInvariantMetadata("fldOversBowled", 0), 
					new FieldInvariantMetadata("fldFairBallsIntoOverBowled", 0), 
					new FieldInvariantMetadata("fldBallsBowled", 0), 
					new FieldInvariantMetadata("fldMaidens", 0), 
					new FieldInvariantMetadata("fldRunsConceded", 0), 
					new FieldInvariantMetadata("fldWides", 0), 
					new FieldInvariantMetadata("fldNoBalls", 0), 
					new FieldInvariantMetadata("fldWickets", 0), 
					new FieldInvariantMetadata("fldWickets5", 0), 
					new FieldInvariantMetadata("fldWickets10", 0), 
					new FieldInvariantMetadata("fldWicketsFrom1To4", 0), 
					new FieldInvariantMetadata("fldWicketsFrom5To7", 0), 
					new FieldInvariantMetadata("fldWicketsFrom8Plus", 0), 
					new FieldInvariantMetadata("fldFoursConceded", 0), 
					new FieldInvariantMetadata("fldSixesConceded", 0), 
					new FieldInvariantMetadata("fldMatchesFielded", 0), 
					new FieldInvariantMetadata("fldInningsFielded", 0), 
					new FieldInvariantMetadata("fldCatchesUngraded", 0), 
					new FieldInvariantMetadata("fldCatchesGrade1", 0), 
					new FieldInvariantMetadata("fldCatchesGrade2", 0), 
					new FieldInvariantMetadata("fldCatchesGrade3", 0), 
					new FieldInvariantMetadata("fldRunOutsUngraded", 0), 
					new FieldInvariantMetadata("fldRunOutsGrade1", 0), 
					new FieldInvariantMetadata("fldRunOutsGrade2", 0), 
					new FieldInvariantMetadata("fldRunOutsGrade3", 0), 
					new FieldInvariantMetadata("fldMatchesKept", 0), 
					new FieldInvariantMetadata("fldInningsKept", 0), 
					new FieldInvariantMetadata("fldStumpingsUngraded", 0), 
					new FieldInvariantMetadata("fldStumpingsGrade1", 0), 
					new FieldInvariantMetadata("fldStumpingsGrade2", 0), 
					new FieldInvariantMetadata("fldStumpingsGrade3", 0), 
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return
		  new RecordPrimaryKey(3);
		}

		#endregion

		#region Indexes

		/// <summary>
		/// Two single-field indexes, on positions 1 and 2. These are the same positions the foreign
		/// keys below reference.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return
				new[]
				{
					new RecordIndex(new int[] { 1 }),
					new RecordIndex(new int[] { 2 }),
				};
		}

		#endregion

		#region Foreign Keys

		/// <summary>
		/// Two single-field references: position 1, named fldMatch, to tblMatch, and position 2 to
		/// tblClub. These entries are only descriptions handed to RecordInvariantMetadata, and this
		/// class does not check them against the field array.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			return
				new[]
				{
					new RecordForeignKey(
						new RecordForeignKeyField(1, "fldMatch"), "tblMatch"),
					new RecordForeignKey(
						new RecordForeignKeyField(2, "fldClub"), "tblClub"),
				};
		}
		#endregion

		#endregion

		#region Backing fields

		/// <summary>
		/// Static initializers run in textual order, so this one must stay above _instance. If it
		/// were moved below, _instance would be built while _invariantInstance is still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		/// <summary>
		/// Built from the finished invariant and the single Specific object. Reading
		/// Specific.Instance here runs the nested class's own static initializer first.
		/// </summary>
		private static readonly RecordMetadata _instance =
			new RecordMetadata(_invariantInstance, Specific.Instance);

		/// <summary>
		/// Supplies the table-specific answers that RecordMetadata is given alongside the
		/// invariant. Its private constructor and static _instance make it a single shared object.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public bool ImportableAcrossCallTypes
			{
				// A constant true, the same for every record of this table.
				get { return true; }
			}
			public string MakeExportSqlCondition(
				RecordExportTypeGameAnalysis exportType, object context)
			{
				// Maps each export type to an SQL condition string. ImportExport gets null,
				// meaning no condition string at all. Standalone gets 1=2, which no row can
				// satisfy. Any other value throws NotSupportedException naming the value, so a new
				// export type needs a case here before this table can be exported with it.
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
						return null;
					case RecordExportTypeGameAnalysis.Standalone:
						return "1=2";
					default:
						throw
							new NotSupportedException(
								"Unsupported export type = " + exportType);
				}
			}
			/// <summary>
			/// Private, so the only instance is the one held in _instance below.
			/// </summary>
			private Specific()
			{
			}

			public static Specific Instance
			{
				get { return _instance; }
			}

			/// <summary>
			/// Created by Specific's static initialization, which first runs when
			/// PlayerStatsCricketMetadata builds its own _instance.
			/// </summary>
			private static readonly Specific _instance =
				new Specific();
		}
		#endregion

		#endregion
	}
	#endregion
}

/*
 * MatchPlayer wraps one RecordData row laid out by MatchPlayerMetadata.Invariant, and each
 * property reads or writes a slot by casting a MatchPlayerFieldIndex value to Int32. Values that
 * repeat per playing period, per innings or per id slot go through private static arrays that turn
 * a caller's number into a field index. External ids are stored as one packed string per slot and
 * are packed, merged and unpacked by ExternalIdsHelper. MatchPlayerMetadata builds the table
 * description once: field defaults, primary key, foreign keys and indexes. It pairs that with an
 * export-condition provider in a RecordMetadata, and the constructors validate against the same
 * invariant object.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class MatchPlayer
	{
		/// <summary>
		/// Starts a new record laid out by the shared invariant metadata, so it has the same field
		/// count and types that the constructor taking data checks for.
		/// </summary>
		public MatchPlayer()
		{
			_data = new RecordData(MatchPlayerMetadata.Invariant);
		}

		/// <summary>
		/// The given RecordData is checked against this table's invariant and then stored as is,
		/// with no copy, so later property writes change the caller's object too.
		/// </summary>
		public MatchPlayer(RecordData data)
		{
			Utilities.ValidateRecordData(data, MatchPlayerMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Static factory that goes through the validating constructor, so Clone and any other
		/// caller get the same layout check.
		/// </summary>
		public static MatchPlayer Create(RecordData data)
		{
			return new MatchPlayer(data);
		}

		/// <summary>
		/// Returns the live backing object, not a copy: writing through it is seen by every
		/// property of this MatchPlayer.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// The cloned data goes through Create, so the copy is validated again before it is wrapped
		/// in a new MatchPlayer.
		/// </summary>
		public MatchPlayer Clone()
		{
			return Create(_data.Clone());
		}

		public Int32 MatchId
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldMatch);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldMatch, value);
			}
		}

		public Int32 ClubId
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldClub);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldClub, value);
			}
		}

		public Int32 PlayerId
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldPlayer);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldPlayer, value);
			}
		}

		public Int32 Jumper
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldJumper);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldJumper, value);
			}
		}

		public String PositionCode
		{
			get
			{
				return _data.GetString((Int32) MatchPlayerFieldIndex.fldPositionCode);
			}
			set
			{
				_data.SetString((Int32) MatchPlayerFieldIndex.fldPositionCode, value);
			}
		}

		public Int32 PositionKey
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldPositionKey);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldPositionKey, value);
			}
		}

		public Boolean Captain
		{
			get
			{
				return _data.GetBoolean((Int32) MatchPlayerFieldIndex.fldCaptain);
			}
			set
			{
				_data.SetBoolean((Int32) MatchPlayerFieldIndex.fldCaptain, value);
			}
		}

		public Boolean ViceCaptain
		{
			get
			{
				return _data.GetBoolean((Int32) MatchPlayerFieldIndex.fldViceCaptain);
			}
			set
			{
				_data.SetBoolean((Int32) MatchPlayerFieldIndex.fldViceCaptain, value);
			}
		}

		/// <summary>
		/// Stored as a one-character string. The setter maps the enum to a code and calls ToString,
		/// so Interchange is written as "I", and the getter reads "I" back as Interchange.
		/// </summary>
		public MatchPlayerRunOnStatus RunOnStatus
		{
			get
			{
				return RunOnCodeToRunOnStatus(_data.GetString((Int32) MatchPlayerFieldIndex.fldIsRunOn));
			}
			set
			{
				_data.SetString(
					(Int32) MatchPlayerFieldIndex.fldIsRunOn,
					RunOnStatusToRunOnCode(value).ToString()
				);
			}
		}

		/// <summary>
		/// A null or empty string gives Unknown; otherwise only the first character counts, so "Bx"
		/// maps to StayedOnBench.
		/// </summary>
		public static MatchPlayerRunOnStatus RunOnCodeToRunOnStatus(String value)
		{
			if (String.IsNullOrEmpty(value))
			{
				return MatchPlayerRunOnStatus.Unknown;
			}
			else
			{
				return RunOnCodeToRunOnStatus(value[0]);
			}
		}

		/// <summary>
		/// Matching is case-sensitive: 'r' falls to the default branch and gives Unknown, the same
		/// as '-' or any other character.
		/// </summary>
		public static MatchPlayerRunOnStatus RunOnCodeToRunOnStatus(Char value)
		{
			switch (value)
			{
				case 'R':
					{
						return MatchPlayerRunOnStatus.RunOn;
					}
				case 'I':
					{
						return MatchPlayerRunOnStatus.Interchange;
					}
				case 'B':
					{
						return MatchPlayerRunOnStatus.StayedOnBench;
					}
				default:
					{
						return MatchPlayerRunOnStatus.Unknown;
					}
			}
		}

		/// <summary>
		/// Unknown and any value without a case here are written as '-'. No case in the reverse
		/// mapping accepts '-', so Unknown survives a write and read as Unknown.
		/// </summary>
		public static Char RunOnStatusToRunOnCode(MatchPlayerRunOnStatus value)
		{
			switch (value)
			{
				case MatchPlayerRunOnStatus.RunOn:
					{
						return 'R';
					}
				case MatchPlayerRunOnStatus.Interchange:
					{
						return 'I';
					}
				case MatchPlayerRunOnStatus.StayedOnBench:
					{
						return 'B';
					}
				default:
					{
						return '-';
					}
			}
		}

		public Double MatchCount
		{
			get
			{
				return _data.GetDouble((Int32) MatchPlayerFieldIndex.fldMatchCount);
			}
			set
			{
				_data.SetDouble((Int32) MatchPlayerFieldIndex.fldMatchCount, value);
			}
		}

		public Int32 MedalPoints
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldMedalPoints);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldMedalPoints, value);
			}
		}

		public Int32 SortOrder
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldSortOrder);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldSortOrder, value);
			}
		}

		/// <summary>
		/// Six period slots in order. A 1-based period id picks its slot after subtracting one.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _playingSecsFieldIndexes =
		{
			MatchPlayerFieldIndex.fldPlayingSecs1,
			MatchPlayerFieldIndex.fldPlayingSecs2,
			MatchPlayerFieldIndex.fldPlayingSecs3,
			MatchPlayerFieldIndex.fldPlayingSecs4,
			MatchPlayerFieldIndex.fldPlayingSecs5,
			MatchPlayerFieldIndex.fldPlayingSecs6
		};

		/// <summary>
		/// Hands out this table through Utilities.CloneFieldIndexArray instead of returning the
		/// static array itself.
		/// </summary>
		public static MatchPlayerFieldIndex[] GetPlayingSecsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_playingSecsFieldIndexes);
		}

		/// <summary>
		/// periodId is 1-based: period 3 becomes index 2 and writes fldPlayingSecs3. A periodId of
		/// 0 or 7 falls outside the six-entry array and throws IndexOutOfRangeException before
		/// anything is written.
		/// </summary>
		public void SetPlayingSecs(int periodId, int value)
		{
			int periodIndex = periodId - 1;
			_data.SetInt32((Int32) (_playingSecsFieldIndexes[periodIndex]), value);
		}

		/// <summary>
		/// Uses the same 1-based mapping as SetPlayingSecs, so a value written for period N is read
		/// back with period N.
		/// </summary>
		public int GetPlayingSecs(int periodId)
		{
			int periodIndex = periodId - 1;
			return _data.GetInt32((Int32) (_playingSecsFieldIndexes[periodIndex]));
		}

		public Int32 Index_Cricket
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldIndex);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldIndex, value);
			}
		}

		/// <summary>
		/// Two innings slots. The inning ids used by the cricket accessors below are 1 or 2.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _strikerPosCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldSPos1,
			MatchPlayerFieldIndex.fldSPos2
		};

		public static MatchPlayerFieldIndex[] GetSPosCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_strikerPosCricketFieldIndexes);
		}

		/// <summary>
		/// inningId 2 becomes index 1 and writes fldSPos2. Any id other than 1 or 2 throws
		/// IndexOutOfRangeException from the array lookup.
		/// </summary>
		public void SetSPos_Cricket(int inningId, int value)
		{
			int inningIndex = inningId - 1;
			_data.SetInt32((Int32) (_strikerPosCricketFieldIndexes[inningIndex]), value);
		}

		/// <summary>
		/// Reads back through the same table and the same minus-one step as the setter.
		/// </summary>
		public int GetSPos_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetInt32((Int32) (_strikerPosCricketFieldIndexes[inningIndex]));
		}

		/// <summary>
		/// Bowler positions use the same two-innings layout and 1-based mapping as the striker
		/// positions above.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _bowlerPosCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldBPos1,
			MatchPlayerFieldIndex.fldBPos2
		};

		public static MatchPlayerFieldIndex[] GetBPosCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_bowlerPosCricketFieldIndexes);
		}

		public void SetBPos_Cricket(int inningId, int value)
		{
			int inningIndex = inningId - 1;
			// inningId 1 writes fldBPos1; ids outside 1 to 2 throw from the array lookup.
			_data.SetInt32((Int32) (_bowlerPosCricketFieldIndexes[inningIndex]), value);
		}

		public int GetBPos_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetInt32((Int32) (_bowlerPosCricketFieldIndexes[inningIndex]));
		}

		public Boolean IsWK_Cricket
		{
			get
			{
				return _data.GetBoolean((Int32) MatchPlayerFieldIndex.fldWK);
			}
			set
			{
				_data.SetBoolean((Int32) MatchPlayerFieldIndex.fldWK, value);
			}
		}

		/// <summary>
		/// Striker minutes, one slot per innings, indexed 1-based like the other cricket tables.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _strikerMinsCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldSMins1,
			MatchPlayerFieldIndex.fldSMins2
		};

		public static MatchPlayerFieldIndex[] GetSMinsCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_strikerMinsCricketFieldIndexes);
		}

		public void SetSMins_Cricket(int inningId, int value)
		{
			int inningIndex = inningId - 1;
			// inningId 2 writes fldSMins2.
			_data.SetInt32((Int32) (_strikerMinsCricketFieldIndexes[inningIndex]), value);
		}

		public int GetSMins_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetInt32((Int32) (_strikerMinsCricketFieldIndexes[inningIndex]));
		}

		/// <summary>
		/// Batted flags per innings. The three flag groups below differ only in which pair of
		/// Boolean fields they address.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _hasBattedCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldHasBatted1,
			MatchPlayerFieldIndex.fldHasBatted2
		};

		public static MatchPlayerFieldIndex[] GetHasBattedCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_hasBattedCricketFieldIndexes);
		}

		public void SetHasBatted_Cricket(int inningId, Boolean value)
		{
			int inningIndex = inningId - 1;
			// inningId 1 sets fldHasBatted1; a third innings has no slot and throws
			// IndexOutOfRangeException.
			_data.SetBoolean((Int32) (_hasBattedCricketFieldIndexes[inningIndex]), value);
		}

		public Boolean GetHasBatted_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetBoolean((Int32) (_hasBattedCricketFieldIndexes[inningIndex]));
		}

		/// <summary>
		/// Bowled flags per innings, with the same two-entry layout.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _hasBowledCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldHasBowled1,
			MatchPlayerFieldIndex.fldHasBowled2
		};

		public static MatchPlayerFieldIndex[] GetHasBowledCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_hasBowledCricketFieldIndexes);
		}

		public void SetHasBowled_Cricket(int inningId, Boolean value)
		{
			int inningIndex = inningId - 1;
			// inningId 2 sets fldHasBowled2.
			_data.SetBoolean((Int32) (_hasBowledCricketFieldIndexes[inningIndex]), value);
		}

		public Boolean GetHasBowled_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetBoolean((Int32) (_hasBowledCricketFieldIndexes[inningIndex]));
		}

		/// <summary>
		/// Fielded flags per innings, with the same two-entry layout.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _hasFieldedCricketFieldIndexes =
		{
			MatchPlayerFieldIndex.fldHasFielded1,
			MatchPlayerFieldIndex.fldHasFielded2
		};

		public static MatchPlayerFieldIndex[] GetHasFieldedCricketFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_hasFieldedCricketFieldIndexes);
		}

		public void SetHasFielded_Cricket(int inningId, Boolean value)
		{
			int inningIndex = inningId - 1;
			// inningId 1 sets fldHasFielded1.
			_data.SetBoolean((Int32) (_hasFieldedCricketFieldIndexes[inningIndex]), value);
		}

		public Boolean GetHasFielded_Cricket(int inningId)
		{
			int inningIndex = inningId - 1;
			return _data.GetBoolean((Int32) (_hasFieldedCricketFieldIndexes[inningIndex]));
		}

		/// <summary>
		/// A string field separate from the Int32 Jumper. Its metadata default is "-" with a length
		/// of 4.
		/// </summary>
		public String JumperText
		{
			get
			{
				return _data.GetString((Int32) MatchPlayerFieldIndex.fldJumperText);
			}
			set
			{
				_data.SetString((Int32) MatchPlayerFieldIndex.fldJumperText, value);
			}
		}

		/// <summary>
		/// Twelve external id slots. Unlike periods and innings, callers pass a 0-based index here:
		/// index 0 addresses fldExternalIds0 and index 11 addresses fldExternalIds11. Index 12
		/// throws IndexOutOfRangeException.
		/// </summary>
		private static readonly MatchPlayerFieldIndex[] _externalIdsFieldIndexes =
		{
			MatchPlayerFieldIndex.fldExternalIds0,
			MatchPlayerFieldIndex.fldExternalIds1,
			MatchPlayerFieldIndex.fldExternalIds2,
			MatchPlayerFieldIndex.fldExternalIds3,
			MatchPlayerFieldIndex.fldExternalIds4,
			MatchPlayerFieldIndex.fldExternalIds5,
			MatchPlayerFieldIndex.fldExternalIds6,
			MatchPlayerFieldIndex.fldExternalIds7,
			MatchPlayerFieldIndex.fldExternalIds8,
			MatchPlayerFieldIndex.fldExternalIds9,
			MatchPlayerFieldIndex.fldExternalIds10,
			MatchPlayerFieldIndex.fldExternalIds11
		};

		public static MatchPlayerFieldIndex[] GetExternalIdsFieldIndexes()
		{
			return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
		}

		// This method replaces any existing ids.
		// In order to update ids without removing existing ids, use MergeIntoExternalIdsByIndex.
		public void SetExternalIdsByIndex(int index, ICollection<String> values)
		{
			// All values are packed into one string and stored in the chosen slot.
			_data.SetString((Int32) _externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		// This method replaces any existing ids.
		// In order to update ids without removing existing ids, use MergeIntoExternalIdsByIndex.
		public void SetExternalIdsByIndex(int index, ICollection<Int32> values)
		{
			// Int32 ids are packed into the same string slot as text ids, so they can be read back
			// with either GetExternalIdsByIndex or GetExternalInt32IdsByIndex.
			_data.SetString((Int32) _externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		// This method replaces any existing ids.
		// In order to update ids without removing existing ids, use MergeIntoExternalIdsByIndex.
		public void SetExternalIdsByIndex(int index, ICollection<Int64> values)
		{
			_data.SetString((Int32) _externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
		}

		// This method keeps any existing ids.
		// In order to replace ids without retaining any existing ids, use SetExternalIdsByIndex.
		public void MergeIntoExternalIdsByIndex(int index, ICollection<String> values)
		{
			// The helper is given the record and the slot's field position and does the read,
			// merge and write itself.
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32) _externalIdsFieldIndexes[index], values);
		}

		// This method keeps any existing ids.
		// In order to replace ids without retaining any existing ids, use SetExternalIdsByIndex.
		public void MergeIntoExternalIdsByIndex(int index, ICollection<Int32> values)
		{
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32) _externalIdsFieldIndexes[index], values);
		}

		// This method keeps any existing ids.
		// In order to replace ids without retaining any existing ids, use SetExternalIdsByIndex.
		public void MergeIntoExternalIdsByIndex(int index, ICollection<Int64> values)
		{
			ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32) _externalIdsFieldIndexes[index], values);
		}

		public String[][] GetAllExternalIds()
		{
			// The enum table is converted to plain field positions with CastFieldIndexToInt, in
			// slot order 0 to 11, before the helper reads them.
			return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Converter passed to Utilities.ConvertAll. It is the same Int32 cast that every accessor
		/// in this class uses.
		/// </summary>
		private static int CastFieldIndexToInt(MatchPlayerFieldIndex index)
		{
			return (Int32) index;
		}

		/// <summary>
		/// Reads the packed string for one 0-based slot and unpacks it as text.
		/// </summary>
		public String[] GetExternalIdsByIndex(int index)
		{
			return ExternalIdsHelper.UnpackExternalIds(_data.GetString((Int32) _externalIdsFieldIndexes[index]));
		}

		public Int32[] GetExternalInt32IdsByIndex(int index)
		{
			// Same stored string as GetExternalIdsByIndex, unpacked into Int32 values instead.
			return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((Int32) _externalIdsFieldIndexes[index]));
		}

		public Int64[] GetExternalInt64IdsByIndex(int index)
		{
			// Same stored string again, unpacked into Int64 values.
			return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((Int32) _externalIdsFieldIndexes[index]));
		}

		public DateTime UpdateDateTimeUtc
		{
			get
			{
				return _data.GetDateTime((Int32) MatchPlayerFieldIndex.fldUpdateDateTimeUtc);
			}
			set
			{
				_data.SetDateTime((Int32) MatchPlayerFieldIndex.fldUpdateDateTimeUtc, value);
			}
		}

		public Int32 UpdateLicenceNumber
		{
			get
			{
				return _data.GetInt32((Int32) MatchPlayerFieldIndex.fldUpdateLicenceNumber);
			}
			set
			{
				_data.SetInt32((Int32) MatchPlayerFieldIndex.fldUpdateLicenceNumber, value);
			}
		}

		/// <summary>
		/// The reference never changes after construction, but the record's contents change through
		/// every setter.
		/// </summary>
		private readonly RecordData _data;
	}

	/// <summary>
	/// Static table description shared by every MatchPlayer. Its static fields are built once, when
	/// the type is first used.
	/// </summary>
	public static class MatchPlayerMetadata
	{
		/// <summary>
		/// Passed to RecordInvariantMetadata as the table name.
		/// </summary>
		public const String TableName = "tblMatchPlayer";

		/// <summary>
		/// Both MatchPlayer constructors use this object: one to lay out a new record and one to
		/// validate supplied data.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// A single instance behind a private constructor supplies the game-analysis export
		/// behaviour for this table.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			private Specific()
			{
			}

			public static Specific Instance
			{
				get;
			} = new Specific();

			/// <summary>
			/// Always true for this table.
			/// </summary>
			public bool ImportableAcrossCallTypes
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// ImportExport and Standalone share one branch. The context is cast to
			/// ExportContext_Match, so a null or differently typed context throws before any SQL is
			/// built. The condition is built from the context's MatchCalls against fldMatch.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						{
							ExportContext_Match exportContext = (ExportContext_Match)context;
							return ExtractGameAnalysis.BuildMatchExportSqlCondition(
								exportContext.MatchCalls,
								MatchPlayerFieldIndex.fldMatch,
								null);
						}
					default:
						{
							// Any other export type throws NotSupportedException, with the type's
							// name in the message.
							throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
						}
				}
			}
		}

		/// <summary>
		/// Assembles the table description from the table name, the field list, the primary key,
		/// the foreign keys and the indexes.
		/// </summary>
		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		/// <summary>
		/// The accessors reach fields by Int32 casts of MatchPlayerFieldIndex, so an entry's
		/// position here is what those casts address. Inserting an entry mid-list shifts every
		/// later one. The fldIsRunOn default of "R" means a fresh record reads RunOnStatus as
		/// RunOn, and MatchCount starts at 1.0.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldMatch", default(Int32)),	// 00
				new FieldInvariantMetadata("fldClub", default(Int32)),	// 01
				new FieldInvariantMetadata("fldPlayer", default(Int32)),	// 02
				new FieldInvariantMetadata("fldJumper", default(Int32)),	// 03
				new FieldInvariantMetadata(
					"fldJumperText",
					"-",
					4
				),	// 04
				new FieldInvariantMetadata("fldCaptain", false),	// 05
				new FieldInvariantMetadata("fldSortOrder", default(Int32)),	// 06
				new FieldInvariantMetadata(
					"fldPositionCode",
					"UNKN",
					4
				),	// 07
				new FieldInvariantMetadata(
					"fldPositionKey",
					FP.UnknownId
				),	// 08
				new FieldInvariantMetadata(
					"fldIsRunOn",
					"R",
					1
				),	// 09
				new FieldInvariantMetadata("fldViceCaptain", false),	// 10
				new FieldInvariantMetadata("fldPlayingSecs1", default(Int32)),	// 11
				new FieldInvariantMetadata("fldPlayingSecs2", default(Int32)),	// 12
				new FieldInvariantMetadata("fldPlayingSecs3", default(Int32)),	// 13
				new FieldInvariantMetadata("fldPlayingSecs4", default(Int32)),	// 14
				new FieldInvariantMetadata("fldPlayingSecs5", default(Int32)),	// 15
				new FieldInvariantMetadata("fldPlayingSecs6", default(Int32)),	// 16
				new FieldInvariantMetadata("fldMatchCount", (Double)1),	// 17
				new FieldInvariantMetadata("fldMedalPoints", default(Int32)),	// 18
				new FieldInvariantMetadata("fldIndex", default(Int32)),	// 19
				new FieldInvariantMetadata("fldSPos1", default(Int32)),	// 20
				new FieldInvariantMetadata("fldSPos2", default(Int32)),	// 21
				new FieldInvariantMetadata("fldBPos1", default(Int32)),	// 22
				new FieldInvariantMetadata("fldBPos2", default(Int32)),	// 23
				new FieldInvariantMetadata("fldWK", default(Boolean)),	// 24
				new FieldInvariantMetadata("fldSMins1", default(Int32)),	// 25
				new FieldInvariantMetadata("fldSMins2", default(Int32)),	// 26
				new FieldInvariantMetadata("fldHasBatted1", default(Boolean)),	// 27
				new FieldInvariantMetadata("fldHasBatted2", default(Boolean)),	// 28
				new FieldInvariantMetadata("fldHasBowled1", default(Boolean)),	// 29
				new FieldInvariantMetadata("fldHasBowled2", default(Boolean)),	// 30
				new FieldInvariantMetadata("fldHasFielded1", default(Boolean)),	// 31
				new FieldInvariantMetadata("fldHasFielded2", default(Boolean)),	// 32
				new FieldInvariantMetadata("fldExternalIds0", "", 0),	// 33
				new FieldInvariantMetadata("fldExternalIds1", "", 0),	// 34
				new FieldInvariantMetadata("fldExternalIds2", "", 0),	// 35
				new FieldInvariantMetadata("fldExternalIds3", "", 0),	// 36
				new FieldInvariantMetadata("fldExternalIds4", "", 0),	// 37
				new FieldInvariantMetadata("fldExternalIds5", "", 0),	// 38
				new FieldInvariantMetadata("fldExternalIds6", "", 0),	// 39
				new FieldInvariantMetadata("fldExternalIds7", "", 0),	// 40
				new FieldInvariantMetadata("fldExternalIds8", "", 0),	// 41
				new FieldInvariantMetadata("fldExternalIds9", "", 0),	// 42
				new FieldInvariantMetadata("fldExternalIds10", "", 0),	// 43
				new FieldInvariantMetadata("fldExternalIds11", "", 0),	// 44
				new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),	// 45 UpdateDateTimeUtc
				new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),	// 46 UpdateLicenceNumber
				new FieldInvariantMetadata("fldFirstFielderPos", 0),	// 47
				new FieldInvariantMetadata("fldSecondFielderPos", 0),	// 48
				new FieldInvariantMetadata("fldFirstFielderBowlerPos", 0),	// 49
				new FieldInvariantMetadata("fldSecondFielderBowlerPos", 0),	// 50
			};
		}

		/// <summary>
		/// Records are keyed on the jumper field alone.
		/// </summary>
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey((Int32) MatchPlayerFieldIndex.fldJumper);
		}

		/// <summary>
		/// One index, built from the player field only.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
			{
				new RecordIndex(
					new int[] { (Int32) MatchPlayerFieldIndex.fldPlayer }
				)  // [0] By PlayerId
			};
		}

		/// <summary>
		/// Links the record to tblMatch, tblClub and tblPlayer. Only the player link is given
		/// FP.UnknownId as an ignore value; the match and club links are given none.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			int[] ignoreValues = { FP.UnknownId };
			return new RecordForeignKey[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField((Int32) MatchPlayerFieldIndex.fldMatch, "fldMatch"),
					"tblMatch"
				),
				new RecordForeignKey(
					new RecordForeignKeyField((Int32) MatchPlayerFieldIndex.fldClub, "fldClub"),
					"tblClub"
				),
				new RecordForeignKey(
					new RecordForeignKeyField((Int32) MatchPlayerFieldIndex.fldPlayer, "fldPlayer", ignoreValues),
					"tblPlayer"
				)
			};
		}

		/// <summary>
		/// Declared before _instance because static field initializers run in textual order; if the
		/// order were swapped, _instance would be built while _invariantInstance was still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		/// <summary>
		/// Combines the invariant description with the single Specific instance.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
	}
}

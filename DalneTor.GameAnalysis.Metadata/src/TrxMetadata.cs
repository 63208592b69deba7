/*
 * Describes the tblTrx table to the record layer. A column list, a primary key, foreign keys and
 * indexes are assembled once into a RecordInvariantMetadata. That object is then paired with the
 * export behaviour of the nested Specific class to form the RecordMetadata exposed by Instance.
 * Both objects are built by static field initialisers the first time the class is touched, and the
 * ORM helpers in TrxOrm read Invariant when loading many rows. GetLongFieldIndexByNumber lets
 * callers reach the nine numbered long columns by a 1-based position.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class TrxMetadata
	{
		public const string TableName = "tblTrx";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		/// <summary>
		/// This must stay above _instance, because static initialisers run in textual order; moved
		/// below, it would still be null when the RecordMetadata constructor receives it.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		public static RecordMetadata Instance { get { return _instance; } }
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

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
		/// Maps a 1-based position to its long column, so 3 gives fldLong3. A value of 0, a
		/// negative or anything above 9 throws IndexOutOfRangeException from the array access, and
		/// the array is rebuilt on every call.
		/// </summary>
		public static TrxFieldIndex GetLongFieldIndexByNumber(int number)
		{
			var fieldIndexArray = new[]
			{
				TrxFieldIndex.fldLong1,
				TrxFieldIndex.fldLong2,
				TrxFieldIndex.fldLong3,
				TrxFieldIndex.fldLong4,
				TrxFieldIndex.fldLong5,
				TrxFieldIndex.fldLong6,
				TrxFieldIndex.fldLong7,
				TrxFieldIndex.fldLong8,
				TrxFieldIndex.fldLong9,
			};
			return fieldIndexArray[number - 1];
		}

		/// <summary>
		/// Singleton holding the game-analysis behaviour for this table; the private constructor
		/// leaves Instance as its only object.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance { get { return _instance; } }
			private static readonly Specific _instance = new Specific();

			private Specific()
			{
			}

			public bool ImportableAcrossCallTypes { get { return true; } }

			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				// Both supported export types build the same match-and-call condition, so context
				// must be an ExportContext_Match. Any other object fails the cast with
				// InvalidCastException, and a null context fails when MatchCalls is read.
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, TrxFieldIndex.fldMatch, TrxFieldIndex.fldCallNumber);
					default:
						// Any other export type is rejected here instead of being exported without
						// a condition.
						throw new System.NotSupportedException("Unsupported export type = " + exportType);
				}
			}
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// Each entry pairs a column name with a value typed to match the column, for example
			// short casts for the two score columns and doubles for the pitch coordinates. Both
			// millisecond columns get a FieldSecurity_SecureMillisecs built from the integer
			// positions of fldMilliSecsMode, fldMatch, fldId and fldPeriod, so renumbering those
			// TrxFieldIndex members changes which columns it reads.
			var result = new[]
			{
				new FieldInvariantMetadata("fldMatch", 0),
				new FieldInvariantMetadata("fldCallNumber", 1),
				new FieldInvariantMetadata("fldId", 0),
				new FieldInvariantMetadata("fldTrxType", "NULL", 4),
				new FieldInvariantMetadata("fldClub", 0),
				new FieldInvariantMetadata("fldOpposition", 0),
				new FieldInvariantMetadata("fldPeriod", 0),
				new FieldInvariantMetadata("fldPlayer", 0),
				new FieldInvariantMetadata("fldOppositionPlayer", 0),
				new FieldInvariantMetadata("fldFreeReason", 0),
				new FieldInvariantMetadata("fldDistanceCms", 0),
				new FieldInvariantMetadata("fldOfficial", 0),
				new FieldInvariantMetadata("fldZone", 0),
				new FieldInvariantMetadata("fldLong1", 1),
				new FieldInvariantMetadata("fldLong2", 0),
				new FieldInvariantMetadata("fldLong3", 0),
				new FieldInvariantMetadata("fldLong4", 0),
				new FieldInvariantMetadata("fldLong5", 0),
				new FieldInvariantMetadata("fldLong6", 0),
				new FieldInvariantMetadata("fldLong7", 0),
				new FieldInvariantMetadata("fldLong8", 0),
				new FieldInvariantMetadata("fldLong9", 0),
				new FieldInvariantMetadata("fldPositionKey", FP.UnknownId),
				new FieldInvariantMetadata("fldPossession", 0),
				new FieldInvariantMetadata("fldTackle", 0),
				new FieldInvariantMetadata("fldPitchX", 0.0),
				new FieldInvariantMetadata("fldPitchY", 0.0),
				new FieldInvariantMetadata("fldMilliSecsMode", 1),
				new FieldInvariantMetadata("fldMilliSecs", 0)
				{
					Security = new FieldSecurity_SecureMillisecs(
						(int) TrxFieldIndex.fldMilliSecsMode,
						(int) TrxFieldIndex.fldMatch,
						(int) TrxFieldIndex.fldId,
						(int) TrxFieldIndex.fldPeriod)
				},
				new FieldInvariantMetadata("fldGameMilliSecs", 0)
				{
					Security = new FieldSecurity_SecureMillisecs(
						(int) TrxFieldIndex.fldMilliSecsMode,
						(int) TrxFieldIndex.fldMatch,
						(int) TrxFieldIndex.fldId,
						(int) TrxFieldIndex.fldPeriod)
				},
				new FieldInvariantMetadata("fldEndMillisecs", 0),
				new FieldInvariantMetadata("fldContinuityMask", 0),
				new FieldInvariantMetadata("fldScore", (short) 0),
				new FieldInvariantMetadata("fldOppScore", (short) 0),
			};
			return result;
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(
				(int) TrxFieldIndex.fldTrxType
				);
		}

		private static RecordIndex[] GetIndexes()
		{
			var result = new RecordIndex[]
			{

				new RecordIndex(
					new[] { (int) TrxFieldIndex.fldTrxType }
					),

				new RecordIndex(
					new[] { (int) TrxFieldIndex.fldPlayer }
					),

				new RecordIndex(
					new[] { (int) TrxFieldIndex.fldClub }
					),

				new RecordIndex(
					new[] { (int) TrxFieldIndex.fldOpposition }
					),
			};
			return result;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{

			// A one-element array whose only value is 0, used only for the zone key; the other
			// optional keys also list FP.UnknownId.
			var ignoreValues0 = new int[1];

			var ignoreValues1 = new[]
			{
				0,
				FP.UnknownId
			};

			// fldMatch gets no ignore list. Both fldClub and fldOpposition point at the fldClub
			// column of tblClub, so a row can hold two references into the same table.
			var result = new[]
			{
				// Match -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldMatch, "fldMatch"),
					"tblMatch"),

				// Club -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldClub, "fldClub", ignoreValues1),
					"tblClub"),

				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldOpposition, "fldClub", ignoreValues1),
					"tblClub"),

				// Player -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldPlayer, "fldPlayer", ignoreValues1),
					"tblPlayer"),

				// Zone -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldZone, "fldZone", ignoreValues0),
					"tblZone"),

				// FreeReason -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldFreeReason, "fldFreeReason", ignoreValues1),
					"tblFreeReason"),

				// Official -> Trx
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int) TrxFieldIndex.fldOfficial, "fldOfficial", ignoreValues1),
					"tblOfficial")
			};
			return result;

		}
	}
}

/*
 * Builds, once per process, the fixed description of the tblBowlerStatsCricket table: 18 int
 * columns, a primary key, two single-column indexes and two foreign keys. That description is
 * combined with a game-analysis export policy. The static fields are filled from the creation
 * functions when the class is first used, and the invariant part is then paired with the Specific
 * singleton. The column order defined here is the slot order that BowlerStatsCricket reads by
 * index.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	#region BowlerStatsCricketMetadata

	public static class BowlerStatsCricketMetadata
	{
		public const string TableName = "tblBowlerStatsCricket";

		#region Metadata access properties

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Metadata access fields

		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is already set here;
		/// declaring this field before it would pass null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		#endregion

		#region Invariant metadata creation functions

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				name: TableName,
				fields: GetInvariantFieldMetadata(),
				primaryKey: GetPrimaryKey(),
				foreignKeys: GetForeignKeys(),
				indexes: GetIndexes()
			);
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// Array position is the slot index. Adding, removing or reordering an entry shifts
			// every slot that BowlerStatsCricket's properties and GetDifferences depend on.
			return new[]
			{
				new FieldInvariantMetadata("fldPlayer", FP.Zero32),
				new FieldInvariantMetadata("fldMatch", FP.Zero32),
				new FieldInvariantMetadata("fldTeam", FP.Zero32),
				new FieldInvariantMetadata("fldInning", FP.Zero32),
				new FieldInvariantMetadata("fldBPos", FP.Zero32),
				new FieldInvariantMetadata("fldOversBowled", FP.Zero32),
				new FieldInvariantMetadata("fldFairBallsIntoOverBowled", FP.Zero32),
				new FieldInvariantMetadata("fldBallsBowled", FP.Zero32),
				new FieldInvariantMetadata("fldMaidens", FP.Zero32),
				new FieldInvariantMetadata("fldRunsConceded", FP.Zero32),
				new FieldInvariantMetadata("fldWides", FP.Zero32),
				new FieldInvariantMetadata("fldNoBalls", FP.Zero32),
				new FieldInvariantMetadata("fldWickets", FP.Zero32),
				new FieldInvariantMetadata("fldWicketsFrom1To4", FP.Zero32),
				new FieldInvariantMetadata("fldWicketsFrom5To7", FP.Zero32),
				new FieldInvariantMetadata("fldWicketsFrom8Plus", FP.Zero32),
				new FieldInvariantMetadata("fldFoursConceded", FP.Zero32),
				new FieldInvariantMetadata("fldSixesConceded", FP.Zero32),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey
			(
				4
			);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Each index covers a single column, given by slot number: slot 1 and slot 2.
			return new RecordIndex[]
			{
				new RecordIndex(new[] { 1 }), //fldMatch
				new RecordIndex(new[] { 2 }), //fldTeam
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Foreign keys also refer to columns by slot: slot 1 points to tblMatch and slot 2 to
			// tblClub, each under the field name given here.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(1, "fldMatch"), "tblMatch"),
				new RecordForeignKey(new RecordForeignKeyField(2, "fldClub"), "tblClub"),
			};
		}

		#endregion

		#region Specific metadata

		/// <summary>
		/// Holds no state and has a private constructor, so the one shared instance serves every
		/// use of this table's metadata.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance { get { return _instance; } }

			private Specific() { }

			public bool ImportableAcrossCallTypes { get { return true; } }

			/// <summary>
			/// ImportExport returns null, which means no condition. Standalone returns 1=2, a SQL
			/// condition that is false for every row, so the table yields nothing. The context
			/// argument is not used, and any other export type throws.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
				case RecordExportTypeGameAnalysis.ImportExport:
					return null;
				case RecordExportTypeGameAnalysis.Standalone:
					return "1=2";
				default:
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

			private static readonly Specific _instance = new Specific();
		}

		#endregion
	}

	#endregion
}

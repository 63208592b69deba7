/*
 * GABenchmarkMetadata builds, once per process, the description of the tblGABenchmark table that
 * GABenchmark records are validated against and that is handed to the ORM. The invariant part
 * lists the fields in position order with their default values, plus foreign keys to the player,
 * match and club tables. The nested Specific singleton adds the game-analysis import and export
 * rules, and both parts are combined into the one RecordMetadata exposed through Instance.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class GABenchmarkMetadata
	{
		#region Specific class

		/// <summary>
		/// Stateless singleton supplying the table's import and export behaviour; its private
		/// constructor leaves Instance as the only object of this type.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			#region private fields

			private static readonly Specific _instance = new Specific();

			#endregion

			#region Constructors

			private Specific()
			{
			}

			#endregion

			#region Public static properties

			public static Specific Instance
			{
				get
				{
					return _instance;
				}
			}

			#endregion

			#region IRecordMetadataGameAnalysis

			public bool ImportableAcrossCallTypes
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// For Standalone exports the condition 1=2 is never true in SQL, so no rows are
			/// selected. ImportExport returns null, and any other value throws
			/// NotSupportedException.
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

			#endregion
		}

		#endregion

		/// <summary>
		/// Static initializers run in textual order, so the invariant metadata exists before
		/// _instance is built from it; moving this line below the next would pass null. TableName
		/// is a const, so GetInvariantMetadata can use it even though it is declared later.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		public const string TableName = "tblGABenchmark";

		#region Public static properties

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

		#endregion

		#region private static methods

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(),
				GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// Array order fixes each field's position. Positions 0 to 4 are the ids used by
		/// GABenchmark's properties, followed by the ten cut-offs with double defaults and the
		/// eleven colour fields with int defaults. The match, club, player and type fields default
		/// to FP.UnknownId.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldBenchmark", 0),
				new FieldInvariantMetadata("fldMatch", FP.UnknownId),
				new FieldInvariantMetadata("fldClub", FP.UnknownId),
				new FieldInvariantMetadata("fldPlayer", FP.UnknownId),
				new FieldInvariantMetadata("fldBenchmarkType", FP.UnknownId),
				new FieldInvariantMetadata("fldCutOff0", 0d),
				new FieldInvariantMetadata("fldCutOff1", 0d),
				new FieldInvariantMetadata("fldCutOff2", 0d),
				new FieldInvariantMetadata("fldCutOff3", 0d),
				new FieldInvariantMetadata("fldCutOff4", 0d),
				new FieldInvariantMetadata("fldCutOff5", 0d),
				new FieldInvariantMetadata("fldCutOff6", 0d),
				new FieldInvariantMetadata("fldCutOff7", 0d),
				new FieldInvariantMetadata("fldCutOff8", 0d),
				new FieldInvariantMetadata("fldCutOff9", 0d),
				new FieldInvariantMetadata("fldCutOffColorARGB0", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB1", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB2", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB3", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB4", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB5", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB6", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB7", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB8", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB9", 0),
				new FieldInvariantMetadata("fldCutOffColorARGB10", 0)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		/// <summary>
		/// No secondary indexes are declared, so null is passed on to RecordInvariantMetadata.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		/// <summary>
		/// Each foreign key names the field's position and column, matching the order in
		/// GetInvariantFieldMetadata; for example, position 3 is fldPlayer, which references
		/// tblPlayer.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(3, "fldPlayer"), "tblPlayer"),
				new RecordForeignKey(new RecordForeignKeyField(1, "fldMatch"), "tblMatch"),
				new RecordForeignKey(new RecordForeignKeyField(2, "fldClub"), "tblClub")
			};
		}

		#endregion
	}
}

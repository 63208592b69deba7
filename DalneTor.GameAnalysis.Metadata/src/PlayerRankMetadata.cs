/*
 * Holds the fixed metadata for the tblPlayerRank table. It lists four fields, a primary key, and
 * foreign keys from fldPlayer to tblPlayer and from fldRankCategory to tblRankCategory, with no
 * indexes. The invariant part is built once at type initialisation and then wrapped, together with
 * the record-specific Specific singleton, into the RecordMetadata exposed by Instance.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// PlayerRank record metadata (static readonly members).
	/// </summary>
	public static class PlayerRankMetadata
	{
		public const string TableName = "tblPlayerRank";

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

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				PlayerRankMetadata.TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new []
			{
				new FieldInvariantMetadata("fldPlayer", 0),
				new FieldInvariantMetadata("fldRankCategory", 0),
				new FieldInvariantMetadata("fldRating", 0),
				new FieldInvariantMetadata("fldRating2", 0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		/// <summary>
		/// Returning null means this table declares no indexes.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		/// <summary>
		/// The first argument of each RecordForeignKeyField matches the field's position in
		/// GetInvariantFieldMetadata, where fldPlayer is 0 and fldRankCategory is 1.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey []
			{
				new RecordForeignKey(new RecordForeignKeyField(0, "fldPlayer"), "tblPlayer"),
				new RecordForeignKey(new RecordForeignKeyField(1, "fldRankCategory"), "tblRankCategory"),
			};
		}

		/// <summary>
		/// Static initialisers run in text order, so this must stay above _instance. Otherwise
		/// _instance would be built with a null invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		/// <summary>
		/// Record-specific part (extended custom part).
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance
			{
				get
				{
					return _instance;
				}
			}

			private Specific()
			{
			}

			public bool ImportableAcrossCallTypes
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// context is not read. ImportExport returns a null condition, and any export type not
			/// handled here throws NotSupportedException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch(exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
						return null;

					case RecordExportTypeGameAnalysis.Standalone:
						// A condition that is never true, so a standalone export of this table
						// selects no rows.
						return "1=2"; //Empty record set guaranteed

					default:
						throw new System.NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

			private static readonly Specific _instance = new Specific();
		}
	}
}

/*
 * Describes one audit-item database table to the metadata layer. A static class builds a single
 * invariant description once, during static initialisation: the table name, ten fields with their
 * default values, a primary key, and no indexes or foreign keys. It pairs that description with a
 * private singleton that adds game-analysis behaviour. Callers read Invariant or Instance. Exports
 * are limited to the rows of the chosen matches.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	#region AuditItemCricketMetadata

	public static class AuditItemCricketMetadata
	{
		public const string TableName = "tblAuditItemCricket";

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
		/// This must stay below _invariantInstance. Static fields initialise in textual order, so
		/// moving it up would pass null into RecordMetadata.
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
			// Each field's default is given next to its name, for example -1 for the inning and
			// over fields and fixed type and status codes for new rows.
			return new[]
			{
				new FieldInvariantMetadata("fldMatch", FP.Zero32),
				new FieldInvariantMetadata("fldId", FP.Zero32),
				new FieldInvariantMetadata("fldTeamBatting", -1),
				new FieldInvariantMetadata("fldInning", -1),
				new FieldInvariantMetadata("fldOver", -1),
				new FieldInvariantMetadata("fldBallInOver", -1),
				new FieldInvariantMetadata("fldAuditItemTypeId", (byte)AuditItemTypeIdGa.Cricket),
				new FieldInvariantMetadata("fldAuditItemStatus", (byte)TrxAuditItemStatusId.DataLogged),
				new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
				new FieldInvariantMetadata("fldUpdatedBy", (int)AuditIssuerId.DataLogger),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey
			(
				2
			);
		}

		/// <summary>
		/// This table declares no secondary indexes, so only the primary key is described.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
			{
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[]
			{
			};
		}

		#endregion

		#region Specific metadata

		/// <summary>
		/// The private constructor and the single static instance mean that every RecordMetadata
		/// built for this table shares one Specific object.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance { get { return _instance; } }

			private Specific() { }

			public bool ImportableAcrossCallTypes { get { return true; } }

			/// <summary>
			/// For both supported export types, the context must be an ExportContext_Match. Any
			/// other type throws InvalidCastException, and a null context throws
			/// NullReferenceException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
				case RecordExportTypeGameAnalysis.ImportExport:
				case RecordExportTypeGameAnalysis.Standalone:
					// The match calls in the export context are turned into a condition on the
					// fldMatch column, so only audit rows for those matches are exported.
					return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, TrxCricketFieldIndex.fldMatch);
				default:
					// Any export type added later throws here until a case is written for it.
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

			/// <summary>
			/// Specific.Instance is first read by the outer class's static initialiser, and the
			/// nested class's own static field is set at that point, so _instance is not null when
			/// it is passed to RecordMetadata.
			/// </summary>
			private static readonly Specific _instance = new Specific();
		}

		#endregion
	}

	#endregion
}

/*
 * Describes the tblTrunk table once per process. Field names in slot order, the primary key, and
 * null index and foreign key lists form the invariant part, and a nested Specific singleton adds
 * export behaviour. Trunk reads its fields by the positions fixed here.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class TrunkMetadata
	{
		public const String
			TableName = "tblTrunk";

		public static RecordInvariantMetadata Invariant {
			get {
				return _invariantInstance;
			}
		}

		public static RecordMetadata Instance {
			get {
				return _instance;
			}
		}

		private static RecordInvariantMetadata GetInvariantMetadata ()
		{
			return new RecordInvariantMetadata (TableName, GetInvariantFieldMetadata (), GetPrimaryKey (), GetForeignKeys (), GetIndexes ());
		}

		private static FieldInvariantMetadata [] GetInvariantFieldMetadata ()
		{
			// Array order sets the slot numbers: fldKeyId is 0 and fldPayload1 is 11, matching
			// Trunk's accessors.
			return new FieldInvariantMetadata [] {
				new FieldInvariantMetadata ("fldKeyId", 0),
				new FieldInvariantMetadata ("fldTypeId", 0),
				new FieldInvariantMetadata ("fldSeqNo", 0),
				new FieldInvariantMetadata ("fldMatch", -1),
				new FieldInvariantMetadata ("fldPeriod", -1),
				new FieldInvariantMetadata ("fldPossession", -1),
				new FieldInvariantMetadata ("fldTackle", -1),
				new FieldInvariantMetadata ("fldMillisecs", Int32.MinValue),
				new FieldInvariantMetadata ("fldDateTimeEntered", FP.UnknownDate),
				new FieldInvariantMetadata ("fldDateTimeArchived", FP.UnknownDate),
				new FieldInvariantMetadata ("fldVersion", 0),
				new FieldInvariantMetadata ("fldPayload1", "", 0),
			};
		}
	
		private static RecordPrimaryKey GetPrimaryKey ()
		{
			return new RecordPrimaryKey (3);
		}

		private static RecordIndex [] GetIndexes ()
		{
			return 
				null;
		}
	
		private static RecordForeignKey [] GetForeignKeys ()
		{
			return 
				null;
		}

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is built before
		/// _instance reads it; swapping these two fields would pass null into RecordMetadata.
		/// </summary>
		private static readonly RecordInvariantMetadata
			_invariantInstance = GetInvariantMetadata ();

		private static readonly RecordMetadata
			_instance = new RecordMetadata (_invariantInstance, TrunkMetadata.Specific.Instance);

		private sealed class Specific :
			IRecordMetadataGameAnalysis
		{
			public static TrunkMetadata.Specific Instance {
				get {
					return _instance;
				}
			}

			private Specific ()
			{
			}

			public Boolean ImportableAcrossCallTypes {
				get {
					return true;
				}
			}

			/// <summary>
			/// Both supported export types build the same condition on fldMatch from the context's
			/// MatchCalls. context must be an ExportContext_Match: another type raises
			/// InvalidCastException, and null raises NullReferenceException when MatchCalls is
			/// read. Any other exportType throws NotSupportedException.
			/// </summary>
			public String MakeExportSqlCondition (RecordExportTypeGameAnalysis exportType, Object context)
			{
				switch (exportType) {
				case RecordExportTypeGameAnalysis.ImportExport:
					return ExtractGameAnalysis.BuildMatchExportSqlCondition 
						(((ExportContext_Match) context).MatchCalls, TrunkFieldIndex.fldMatch, null);
				case RecordExportTypeGameAnalysis.Standalone:
					return ExtractGameAnalysis.BuildMatchExportSqlCondition 
						(((ExportContext_Match) context).MatchCalls, TrunkFieldIndex.fldMatch, null);
				default:
					throw new NotSupportedException 
						("Unsupported export type = " + exportType.ToString ());
				}
			}


			private static readonly TrunkMetadata.Specific
				_instance = new TrunkMetadata.Specific ();
		}
	}
}

/*
 * Builds the description of tblSessionCricket once, when the class is first used: its fields with
 * their defaults, its primary key, two foreign keys and no index list. It also builds a
 * game-analysis part that supplies the SQL condition for export. Static field initializers run in
 * textual order, so the invariant metadata exists before RecordMetadata is built from it together
 * with the nested Specific singleton. SessionCricket records are created against Invariant.
 */
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata {
	// =================================================================================
	// CLASS: SessionCricketMetadata
	// =================================================================================
	public static class SessionCricketMetadata {
		
		// =================================================================================
		// SINGLETONS
		// =================================================================================
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		/// <summary>
		/// Must stay below _invariantInstance, because initializers run top to bottom; placed above
		/// it, this line would receive null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, SessionCricketMetadata.Specific.Instance );
		public static RecordMetadata Instance { get { return _instance; } }

		// =================================================================================
		// TABLE NAME
		// =================================================================================
		public const string TableName = "tblSessionCricket";
		
		// =================================================================================
		// LIFECYCLE
		// =================================================================================
		
		// Get the Invariant RecordMetadata.
		private static RecordInvariantMetadata GetInvariantMetadata() {
			// Called from the static initializer. TableName is a const, so its value is available
			// here whatever the declaration order.
			return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		
		// Get the invariant field metadata.
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// Each entry gives a field name and a default value. The default for fldRecordType is
			// cast to byte to match the byte accessors SessionCricket uses for that field.
			return new FieldInvariantMetadata[] 
			{ 
				new FieldInvariantMetadata("fldSessionId", 0), 
				new FieldInvariantMetadata("fldMatch", 0), 
				new FieldInvariantMetadata("fldDay", 0), 
				new FieldInvariantMetadata("fldSession", 0), 
				new FieldInvariantMetadata("fldRecordType", (byte)0), 
				new FieldInvariantMetadata("fldClub", 0), 
				new FieldInvariantMetadata("fldSessionResult", "D", 1), 
				new FieldInvariantMetadata("fldMatchPosition", 0), 
				new FieldInvariantMetadata("fldComment", "", 0), 
			};
		}
		// Get the primary key columns.
		private static RecordPrimaryKey GetPrimaryKey()
		{
			// RecordPrimaryKey takes a field count: fldMatch's position (1) makes the key the first
			// column alone, fldSessionId.
			return new RecordPrimaryKey(
				(int)SessionCricketFieldIndex.fldMatch );
		}

		// Get the indexes.
		private static RecordIndex[] GetIndexes()
		{
			// Returns null rather than an empty array: no indexes are declared for this table.
			return null;
		}

		// Get the foreign keys.
		private static RecordForeignKey[] GetForeignKeys()
		{
			// Each foreign key has a single field named by its column: fldMatch points to tblMatch
			// and fldClub to tblClub.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField((int)SessionCricketFieldIndex.fldMatch, "fldMatch"),
					"tblMatch"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)SessionCricketFieldIndex.fldClub, "fldClub"),
					"tblClub")
			};
		}


		// =================================================================================
		// EXPORT
		// =================================================================================
		private sealed class Specific
			: IRecordMetadataGameAnalysis
		{
			/// <summary>
			/// The private constructor below keeps this the only Specific instance, the one handed
			/// to RecordMetadata.
			/// </summary>
			private static readonly Specific _instance = new Specific();
			public static Specific Instance { get { return _instance; } }
			private Specific()
			{
			}
			public bool ImportableAcrossCallTypes
			{
				get
				{
					// Always true for this table, whatever the caller asks.
					return true;
				}
			}
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				// ImportExport and Standalone fall through to the same condition; any other export
				// type throws NotSupportedException naming that type.
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						break;
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
				// context must be an ExportContext_Match: another type throws InvalidCastException
				// at the cast, and null throws NullReferenceException on MatchCalls. The condition
				// is built from the context's MatchCalls against the fldMatch field, with null as
				// the last argument.
				return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, SessionCricketFieldIndex.fldMatch, null);
			}
		}
	}
}

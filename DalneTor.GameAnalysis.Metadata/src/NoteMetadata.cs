/*
 * Describes the tblNote table to the record framework: eight field definitions, a primary key,
 * four foreign keys and no index list go into one invariant metadata object. That object is then
 * paired with a nested role-specific object that builds the SQL condition selecting notes for
 * export. Both are built once in static fields and exposed through Invariant and Instance.
 */
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class NoteMetadata
    {
        // Metadata.
        public static RecordMetadata Instance { get { return _instance; } }
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        // For internal use only.
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
				TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch", -1),
                new FieldInvariantMetadata("fldNoteType", 1),
                new FieldInvariantMetadata("fldClub", -1),
                new FieldInvariantMetadata("fldPeriod", -1),
                new FieldInvariantMetadata("fldId", 1),
                new FieldInvariantMetadata("fldOpposition", -1),
                new FieldInvariantMetadata("fldPlayer", -1),
                new FieldInvariantMetadata("fldText", "", 0),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(5);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared; null, not an empty array, is what reaches
            // RecordInvariantMetadata.
            return null;
        }
        
        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)NoteFieldIndex.fldMatch, "fldMatch"), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((int)NoteFieldIndex.fldClub, "fldClub"), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((int)NoteFieldIndex.fldOpposition, "fldClub"), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((int)NoteFieldIndex.fldPlayer, "fldPlayer"), "tblPlayer"),
            };
        }
        
        public const string TableName = "tblNote";
		
        /// <summary>
        /// Static initializers run in textual order, so this line must stay above _instance, which
        /// reads _invariantInstance; swapping them would hand RecordMetadata a null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        // Role-specific definitions.
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }
			
			private Specific() { }

			// IRecordMetadataGameAnalysis interface.
			public bool ImportableAcrossCallTypes { get { return true; } }
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						// ImportExport and Standalone share one path: context must be an
						// ExportContext_Match or the cast throws, and a null context fails when
						// MatchCalls is read.
						var matchContext = (ExportContext_Match)context;
						return ExtractGameAnalysis.BuildMatchExportSqlCondition(matchContext.MatchCalls, NoteFieldIndex.fldMatch, null);
					// Any other export type throws NotSupportedException.
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
			}
			
			private static readonly Specific _instance = new Specific();
        }
    }
}

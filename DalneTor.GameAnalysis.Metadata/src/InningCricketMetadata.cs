/*
 * Builds the inning table's schema once, when the type is first used. The schema covers field
 * names with their defaults, a primary key, foreign keys to the match and club tables and no
 * secondary indexes, all wrapped in RecordInvariantMetadata. Instance pairs that schema with a
 * private singleton for game-analysis export, which selects exported rows by the match column.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class InningCricketMetadata
	{
		public const string TableName = "tblInning";

		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance, which
		/// reads it.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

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

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// The umpire and weather fields default to FP.UnknownId, cast to byte where the
			// property is a byte, and fldNorthAtTop defaults to true. The power-play lists and
			// external-id slots start as empty strings.
			return new [] { 
				new FieldInvariantMetadata("fldMatch", 0), 
				new FieldInvariantMetadata("fldTeamBatting", 0), 
				new FieldInvariantMetadata("fldInning", 0), 
				new FieldInvariantMetadata("fldSession", 0), 
				new FieldInvariantMetadata("fldDayCount", 0), 
				new FieldInvariantMetadata("fldMins", 0), 
				new FieldInvariantMetadata("fldTeamBowling", 0), 
				new FieldInvariantMetadata("fldNorthAtTop", true), 
				new FieldInvariantMetadata("fldPitchCondition", 0), 
				new FieldInvariantMetadata("fldOutfieldCondition", 0), 
				new FieldInvariantMetadata("fldNEndUmpire", FP.UnknownId), 
				new FieldInvariantMetadata("fldSEndUmpire", FP.UnknownId), 
				new FieldInvariantMetadata("fldTemperatureId", (byte)FP.UnknownId), 
				new FieldInvariantMetadata("fldHumidityId", (byte)FP.UnknownId), 
				new FieldInvariantMetadata("fldWindConditionId", (byte)FP.UnknownId), 
				new FieldInvariantMetadata("fldCloudCoverId", (byte)FP.UnknownId), 
				new FieldInvariantMetadata("fldCloudColorId", (byte)FP.UnknownId), 
				new FieldInvariantMetadata("fldPowerPlayIds", string.Empty, 0), 
				new FieldInvariantMetadata("fldPowerPlayStartOvers", string.Empty, 0), 
				new FieldInvariantMetadata("fldPowerPlayEndOvers", string.Empty, 0), 
				new FieldInvariantMetadata("fldPowerPlayOutfieldMaxFielderCounts", string.Empty, 0), 
				new FieldInvariantMetadata("fldBattingReferralsLimit", (byte)0), 
				new FieldInvariantMetadata("fldBowlingReferralsLimit", (byte)0), 
				new FieldInvariantMetadata("fldExternalIds0", "", 0), 
				new FieldInvariantMetadata("fldExternalIds1", "", 0), 
				new FieldInvariantMetadata("fldExternalIds2", "", 0), 
				new FieldInvariantMetadata("fldExternalIds3", "", 0), 
				new FieldInvariantMetadata("fldExternalIds4", "", 0), 
				new FieldInvariantMetadata("fldExternalIds5", "", 0), 
				new FieldInvariantMetadata("fldExternalIds6", "", 0), 
				new FieldInvariantMetadata("fldExternalIds7", "", 0), 
				new FieldInvariantMetadata("fldExternalIds8", "", 0), 
				new FieldInvariantMetadata("fldExternalIds9", "", 0), 
			} ;
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// RecordPrimaryKey takes a field count: fldSession's position (3) makes the key the
			// first three columns, fldMatch, fldTeamBatting and fldInning.
			return new RecordPrimaryKey((int)InningCricketFieldIndex.fldSession);
		}

		private static RecordIndex[] GetIndexes()
		{
			// The table declares no secondary indexes, so null is passed for them.
			return null;
		} 

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Both team columns point at the same column, fldClub in tblClub, and the match column
			// points at tblMatch.
			return new [] {
				new RecordForeignKey(new RecordForeignKeyField((int)InningCricketFieldIndex.fldMatch, "fldMatch"), @"tblMatch"),
				new RecordForeignKey(new RecordForeignKeyField((int)InningCricketFieldIndex.fldTeamBatting, "fldClub"), @"tblClub"),
				new RecordForeignKey(new RecordForeignKeyField((int)InningCricketFieldIndex.fldTeamBowling, "fldClub"), @"tblClub"),
			} ;
		}

		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		public static RecordMetadata Instance { get {  return _instance; } }

		/// <summary>
		/// A stateless singleton, reachable only through its private constructor and Instance.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			private static readonly Specific _instance = new Specific();

			public static Specific Instance { get { return _instance; } } 

			private Specific()
			{
			}

			public bool ImportableAcrossCallTypes => true;

			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				// ImportExport and Standalone both limit the export by fldMatch, using the
				// MatchCalls of the context. The context must be an ExportContext_Match: any other
				// type throws InvalidCastException, and a null context throws
				// NullReferenceException. Any other export type throws NotSupportedException
				// naming that type.
				switch(exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, InningCricketFieldIndex.fldMatch, null);
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
			}
		}
	}
}

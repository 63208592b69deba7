/*
 * Describes the series table for the record layer: its name, its ordered fields with their
 * defaults, and its primary key. It declares no indexes and no foreign keys. The invariant
 * description and the full metadata are built once and shared. The full metadata adds game
 * analysis behaviour, which turns match export contexts into an SQL condition selecting the series
 * those matches belong to.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class SeriesMetadata
	{
		public const string TableName = "tblSeries";

		public const int ExportTextCount = 10;

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

		public static RecordMetadata Instance { get { return _instance; } }

		/// <summary>
		/// C# runs static field initializers in text order, so this field is built before _instance
		/// below and _instance receives a ready invariant. Swapping the two declarations would pass
		/// null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		/// <summary>
		/// Array order fixes each field's position, which the primary key below relies on. The
		/// second argument is the field's default, and string fields carry a third number: 50 for
		/// fldName and 0 for the rest.
		/// </summary>
		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new[]
			{
				new FieldInvariantMetadata("fldSeries", 0),
				new FieldInvariantMetadata("fldName", String.Empty, 50),
				new FieldInvariantMetadata("fldSortOrder", 0),
				new FieldInvariantMetadata("fldDefault", false),
				new FieldInvariantMetadata("fldNumberOfRounds", 1),
				new FieldInvariantMetadata("fldTerritory", FP.UnknownId),
				new FieldInvariantMetadata("fldRepLevel", 3),
				new FieldInvariantMetadata("fldActiveFlag", true),
				new FieldInvariantMetadata("fldUsePools", false),
				new FieldInvariantMetadata("fldGender", 1),
				new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
				new FieldInvariantMetadata("fldPointsForWin", (double)0),
				new FieldInvariantMetadata("fldPointsForLoss", (double)0),
				new FieldInvariantMetadata("fldPointsForDraw", (double)0),
				new FieldInvariantMetadata("fldPointsForTie", (double)0),
				new FieldInvariantMetadata("fldPointsForBye", (double)0),
				new FieldInvariantMetadata("fldUsesBonusPoints", true),
				new FieldInvariantMetadata("fldExternalIds0", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds1", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds2", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds3", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds4", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds5", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds6", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds7", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds8", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds9", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds10", String.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds11", String.Empty, 0),
				new FieldInvariantMetadata("fldPermittedLicenceeNames", String.Empty, 0),
				new FieldInvariantMetadata("fldPermittedLicenceeNamesDateTimeUpdatedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldEarliestMatchPlayerDate", FP.UnknownDate),
				new FieldInvariantMetadata("fldPowerPlayIds_Cricket", String.Empty, 0),
				new FieldInvariantMetadata("fldPowerPlayStartOvers_Cricket", String.Empty, 0),
				new FieldInvariantMetadata("fldPowerPlayEndOvers_Cricket", String.Empty, 0),
				new FieldInvariantMetadata("fldPowerPlayOutfieldMaxFielderCounts_Cricket", String.Empty, 0),
				new FieldInvariantMetadata("fldDefaultBallType", FP.UnknownId),
				new FieldInvariantMetadata("fldDefaultMatchLength_Cricket", FP.UnknownId),
				new FieldInvariantMetadata("fldBallsPerOver_Cricket", (byte)6),
				new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The key is the first field, fldSeries.
			return new RecordPrimaryKey(1);
		}

		/// <summary>
		/// Returning null declares no secondary indexes, and GetForeignKeys below does the same for
		/// foreign keys.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return (null);
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return (null);
		}

		/// <summary>
		/// Holds the game analysis behaviour for the series table as a single instance behind a
		/// private constructor.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance { get { return _instance; } }

			private Specific()
			{
			}

			public bool ImportableAcrossCallTypes { get { return (true); } }

			/// <summary>
			/// For ImportExport and Standalone exports, selects each series that some exported
			/// match refers to. The result has the shape fldSeries IN ( SELECT fldSeries FROM
			/// tblMatch WHERE &lt;match condition&gt;), with names written by AppendName. If the
			/// match condition is empty, the WHERE clause is left out, so every series used by any
			/// match row qualifies. context must be an ExportContext_Match, or the cast throws. Any
			/// other export type throws NotSupportedException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						{
							// Builds the inner WHERE text on fldMatch from the context's
							// MatchCalls.
							var matchCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch);
							var result_SqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
							result_SqlBuilder.AppendName(SeriesFieldIndex.fldSeries).Append(" IN ");
							result_SqlBuilder.Append('(');
							result_SqlBuilder.Append(" SELECT ").AppendName(MatchFieldIndex.fldSeries);
							result_SqlBuilder.Append("   FROM ").AppendName("tblMatch");
							if (!String.IsNullOrEmpty(matchCondition)) result_SqlBuilder.Append("  WHERE ").Append(matchCondition);
							result_SqlBuilder.Append(')');

							return (result_SqlBuilder.ToString());
						}
					default:
						{
							throw new NotSupportedException(String.Format("Unsupported export type = {0}", exportType));
						}
				}
			}

			private static readonly Specific _instance = new Specific();
		}
	}
}

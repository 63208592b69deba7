/*
 * Describes the tblSeasonSeries table: its 36 columns with their defaults, a single-column primary
 * key, foreign keys to tblSeason and tblSeries, and no secondary indexes. These parts are combined
 * into one RecordInvariantMetadata, which SeasonSeries uses to validate and create records. A
 * nested singleton adds game-analysis export behaviour, which builds the SQL condition that
 * selects rows for export. Both public instances are built once, by static field initialisers.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata {
  public static class SeasonSeriesMetadata {
    public const string TableName = "tblSeasonSeries";

    /// <summary>
    /// Holds the export behaviour for this table. Its private constructor means the static field
    /// below is the only instance.
    /// </summary>
    private sealed class Specific : IRecordMetadataGameAnalysis {
      private static readonly Specific _instance = new Specific();

      public static Specific Instance {
        get {
          return _instance;
        }
      }

      private Specific() {
      }

      /// <summary>
      /// Returns true in every case, with no check on the call type.
      /// </summary>
      public bool ImportableAcrossCallTypes {
        get {
          return true;
        }
      }

      /// <summary>
      /// Only ImportExport and Standalone are accepted; any other export type throws
      /// NotSupportedException. The context must be an ExportContext_Match: another type throws
      /// InvalidCastException at the cast, and null throws when MatchCalls is read.
      /// </summary>
      public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context) {
        if (exportType != RecordExportTypeGameAnalysis.ImportExport
            && exportType != RecordExportTypeGameAnalysis.Standalone)
        {
          throw new NotSupportedException("Unsupported export type = " + exportType);
        }
        // In addition to the SeasonId and SeriesId of the match, tblSeasonSeries uses 
        // tblMatch.fldMatch to determine which SeasonSeries are needed - that is to say, 
        // it exports whichever ones are in use by the Matches whose Calls the exportType
        // has asked it to export.
        string extraCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch);
        // Each pair produces one "column IN (SELECT matchColumn FROM tblMatch ...)" test, and the
        // tests are joined with AND. Season and series are tested separately, so a row is exported
        // when its season is used by some selected match and its series by some selected match,
        // even if those are different matches.
        var andConditions = new Tuple<SeasonSeriesFieldIndex, MatchFieldIndex>[] {
          Tuple.Create(SeasonSeriesFieldIndex.fldSeason, MatchFieldIndex.fldSeason),
          Tuple.Create(SeasonSeriesFieldIndex.fldSeries, MatchFieldIndex.fldSeries),
        };
        var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
        // Stays empty for the first pair and becomes " AND " after it, giving roughly "fldSeason
        // IN ( SELECT fldSeason FROM tblMatch WHERE c) AND fldSeries IN ( SELECT fldSeries FROM
        // tblMatch WHERE c)", with names quoted however AppendName quotes them.
        var separator = "";
        foreach (var andCondition in andConditions) {
          var seasonSeriesFieldIndex = andCondition.Item1;
          var matchFieldIndex = andCondition.Item2;
          sqlBuilder.Append(separator)
                    .AppendName(seasonSeriesFieldIndex)
                    .Append(" IN ");
          sqlBuilder.Append('(');
          sqlBuilder.Append(" SELECT ")
                    .AppendName(matchFieldIndex);
          sqlBuilder.Append("   FROM ")
                    .AppendName("tblMatch");
          // When the match condition is null or empty, the subquery has no WHERE clause and takes
          // values from every row of tblMatch.
          if (!String.IsNullOrEmpty(extraCondition)) {
            sqlBuilder.Append("  WHERE ")
                      .Append(extraCondition);
          }
          sqlBuilder.Append(')');
          separator = " AND ";
        }
        return sqlBuilder.ToString();
      }
    }

    /// <summary>
    /// Combines the invariant layout with the export behaviour above.
    /// </summary>
    public static RecordMetadata Instance {
      get {
        return _instance;
      }
    }

    public static RecordInvariantMetadata Invariant {
      get {
        return _invariantInstance;
      }
    }

    private static RecordInvariantMetadata GetInvariantMetadata() {
      return new RecordInvariantMetadata(
        TableName,
        GetInvariantFieldMetadata(),
        GetPrimaryKey(),
        GetForeignKeys(),
        GetIndexes()
      );
    }

    /// <summary>
    /// The entries are positional, and the comment numbers give each column's position in the
    /// array. Inserting or reordering entries shifts every later position.
    /// </summary>
    private static FieldInvariantMetadata[] GetInvariantFieldMetadata() {
      return new FieldInvariantMetadata[] {
        // 0 fldSeason
        new FieldInvariantMetadata("fldSeason", 0),
        // 1 fldSeries
        new FieldInvariantMetadata("fldSeries", 0),
        // 2 fldSeasonSeries
        new FieldInvariantMetadata("fldSeasonSeries", FP.UnknownId),
        // 3 fldContemporaryName
        new FieldInvariantMetadata("fldContemporaryName", "Unknown", 50),
        // 4 fldDateStart
        new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
        // 5 fldDateEnd
        new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
        // 6 fldPointsForWin
        new FieldInvariantMetadata("fldPointsForWin", 0.0),
        // 7 fldPointsForLoss
        new FieldInvariantMetadata("fldPointsForLoss", 0.0),
        // 8 fldPointsForDraw
        new FieldInvariantMetadata("fldPointsForDraw", 0.0),
        // 9 fldPointsForTie
        new FieldInvariantMetadata("fldPointsForTie", 0.0),
        // 10 fldPointsForBye
        new FieldInvariantMetadata("fldPointsForBye", 0.0),
        // 11 fldUsesBonusPoints
        new FieldInvariantMetadata("fldUsesBonusPoints", true),
        // 12 fldActiveFlag
        new FieldInvariantMetadata("fldActiveFlag", true),
        // 13 fldDefault
        new FieldInvariantMetadata("fldDefault", false),
        // 14 fldSortOrder
        new FieldInvariantMetadata("fldSortOrder", 0),
        // 15 fldExternalIds0
        new FieldInvariantMetadata("fldExternalIds0", String.Empty, 0),
        // 16 fldExternalIds1
        new FieldInvariantMetadata("fldExternalIds1", String.Empty, 0),
        // 17 fldExternalIds2
        new FieldInvariantMetadata("fldExternalIds2", String.Empty, 0),
        // 18 fldExternalIds3
        new FieldInvariantMetadata("fldExternalIds3", String.Empty, 0),
        // 19 fldExternalIds4
        new FieldInvariantMetadata("fldExternalIds4", String.Empty, 0),
        // 20 fldExternalIds5
        new FieldInvariantMetadata("fldExternalIds5", String.Empty, 0),
        // 21 fldExternalIds6
        new FieldInvariantMetadata("fldExternalIds6", String.Empty, 0),
        // 22 fldExternalIds7
        new FieldInvariantMetadata("fldExternalIds7", String.Empty, 0),
        // 23 fldExternalIds8
        new FieldInvariantMetadata("fldExternalIds8", String.Empty, 0),
        // 24 fldExternalIds9
        new FieldInvariantMetadata("fldExternalIds9", String.Empty, 0),
        // 25 fldExternalIds10
        new FieldInvariantMetadata("fldExternalIds10", String.Empty, 0),
        // 26 fldExternalIds11
        new FieldInvariantMetadata("fldExternalIds11", String.Empty, 0),
        // 27 fldReferralsPerInning_Cricket
        new FieldInvariantMetadata("fldReferralsPerInning_Cricket", 0),
        // 28 fldPowerPlayIds_Cricket
        new FieldInvariantMetadata("fldPowerPlayIds_Cricket", String.Empty, 0),
        // 29 fldPowerPlayStartOvers_Cricket
        new FieldInvariantMetadata("fldPowerPlayStartOvers_Cricket", String.Empty, 0),
        // 30 fldPowerPlayEndOvers_Cricket
        new FieldInvariantMetadata("fldPowerPlayEndOvers_Cricket", String.Empty, 0),
        // 31 fldPowerPlayOutfieldMaxFielderCounts_Cricket
        new FieldInvariantMetadata("fldPowerPlayOutfieldMaxFielderCounts_Cricket", String.Empty, 0),
        // 32 fldDefaultBallType_Cricket
        new FieldInvariantMetadata("fldDefaultBallType_Cricket", FP.UnknownId),
        // 33 fldBallsPerOver_Cricket
        new FieldInvariantMetadata("fldBallsPerOver_Cricket", (byte)6),
        // 34 fldUpdateDateTimeUtc
        new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
        // 35 fldUpdateLicenceNumber
        new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),
      };
    }

    /// <summary>
    /// The key is fldSeasonSeries alone. The season and series pair is not part of the key.
    /// </summary>
    private static RecordPrimaryKey GetPrimaryKey() {
      return new RecordPrimaryKey((int)SeasonSeriesFieldIndex.fldSeasonSeries);
    }

    /// <summary>
    /// Returns null, not an empty array, so no secondary indexes are declared.
    /// </summary>
    private static RecordIndex[] GetIndexes() {
      return null;
    }

    /// <summary>
    /// Each foreign key names its local column and the table it refers to. Season and series are
    /// checked against separate tables.
    /// </summary>
    private static RecordForeignKey[] GetForeignKeys() {
      return new RecordForeignKey[] {
        new RecordForeignKey(new RecordForeignKeyField((int)SeasonSeriesFieldIndex.fldSeason, "fldSeason"), "tblSeason"),
        new RecordForeignKey(new RecordForeignKeyField((int)SeasonSeriesFieldIndex.fldSeries, "fldSeries"), "tblSeries"),
      };
    }

    /// <summary>
    /// Static initialisers run in the order they are written, so this field must stay above
    /// _instance, which reads it. If the two were swapped, _instance would be built with a null
    /// invariant.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
  }

}

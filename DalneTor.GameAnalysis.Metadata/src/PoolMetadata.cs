/*
 * Describes the tblPool table once: field names with defaults, a primary key, three foreign keys
 * and no indexes. These are combined into a RecordInvariantMetadata that Pool uses to lay out and
 * validate its records. The nested Specific singleton supplies export behaviour, and Instance
 * pairs it with the invariant data. Both static instances are built from the static field
 * initializers when the class is first used, in declaration order.
 */
using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public static class PoolMetadata {
    public const string TableName = "tblPool";

    public static RecordInvariantMetadata Invariant {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _invariantInstance; }
    }

    static RecordInvariantMetadata GetInvariantMetadata() {
      return new RecordInvariantMetadata(TableName,
        GetInvariantFieldMetadata(),
        GetPrimaryKey(),
        GetForeignKeys(),
        GetIndexes());
    }

    /// <summary>
    /// Array position is the slot number that Pool's properties use, so reordering or inserting an
    /// entry shifts every later slot. The trailing comments record each position.
    /// </summary>
    static FieldInvariantMetadata[] GetInvariantFieldMetadata() {
      return new[] {
        new FieldInvariantMetadata("fldSeason", 0), // index 0
        new FieldInvariantMetadata("fldSeries", 0), // index 1
        new FieldInvariantMetadata("fldPool", 0), // index 2
        new FieldInvariantMetadata("fldName", "Unknown", 20), // index 3
        new FieldInvariantMetadata("fldShowInLadder", true), // index 4
        new FieldInvariantMetadata("fldActiveFlag", true), // index 5
        new FieldInvariantMetadata("fldSortOrder", 0), // index 6
        new FieldInvariantMetadata("fldExternalIds0", "", 0), // index 7
        new FieldInvariantMetadata("fldExternalIds1", "", 0), // index 8
        new FieldInvariantMetadata("fldExternalIds2", "", 0), // index 9
        new FieldInvariantMetadata("fldExternalIds3", "", 0), // index 10
        new FieldInvariantMetadata("fldExternalIds4", "", 0), // index 11
        new FieldInvariantMetadata("fldExternalIds5", "", 0), // index 12
        new FieldInvariantMetadata("fldExternalIds6", "", 0), // index 13
        new FieldInvariantMetadata("fldExternalIds7", "", 0), // index 14
        new FieldInvariantMetadata("fldExternalIds8", "", 0), // index 15
        new FieldInvariantMetadata("fldExternalIds9", "", 0), // index 16
        new FieldInvariantMetadata("fldExternalIds10", "", 0), // index 17
        new FieldInvariantMetadata("fldExternalIds11", "", 0), // index 18
        new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate), // index 19
        new FieldInvariantMetadata("fldUpdateLicenceNumber", 28) // index 20
      };
    }

    static RecordPrimaryKey GetPrimaryKey() {
      return new RecordPrimaryKey(3);
    }

    /// <summary>
    /// Returns null rather than an empty array, and RecordInvariantMetadata receives it as is.
    /// </summary>
    static RecordIndex[] GetIndexes() {
      return null;
    }

    /// <summary>
    /// Season and series each reference their own table, and together they reference
    /// tblSeasonSeries as one two-field key. The pair is built as a separate array from the two
    /// single-field keys.
    /// </summary>
    static RecordForeignKey[] GetForeignKeys() {
      var seasonSeriesFields = new[] {
        new RecordForeignKeyField(0, "fldSeason"),
        new RecordForeignKeyField(1, "fldSeries")
      };
      return new[] {
        new RecordForeignKey(new RecordForeignKeyField(0, "fldSeason"), "tblSeason"),
        new RecordForeignKey(new RecordForeignKeyField(1, "fldSeries"), "tblSeries"),
        new RecordForeignKey(seasonSeriesFields, "tblSeasonSeries")
      };
    }

    public static RecordMetadata Instance {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _instance; }
    }

    /// <summary>
    /// Stateless singleton behind Instance; the private constructor leaves _instance as the only
    /// object.
    /// </summary>
    sealed class Specific : IRecordMetadataGameAnalysis {
      private static readonly Specific _instance = new Specific();

      public static Specific Instance {
        [System.Diagnostics.DebuggerStepThrough]
        get { return _instance; }
      }

      private Specific() {
      }

      /// <summary>
      /// Returns true unconditionally.
      /// </summary>
      public bool ImportableAcrossCallTypes {
        [System.Diagnostics.DebuggerStepThrough]
        get { return true; }
      }

      /// <summary>
      /// For ImportExport and Standalone, the context must be an ExportContext_Match. Any other
      /// type makes the cast throw InvalidCastException, and null makes the MatchCalls access throw
      /// NullReferenceException. The match condition is built once and reused in all three
      /// subqueries.
      /// </summary>
      public string MakeExportSqlCondition( RecordExportTypeGameAnalysis exportType, object context ) {
        switch ( exportType ) {
          case RecordExportTypeGameAnalysis.ImportExport:
          case RecordExportTypeGameAnalysis.Standalone:
            string matchSqlCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);
            // Each pair links a pool field to the tblMatch field of the same role, so a pool
            // qualifies only when its season, series and pool values each appear among the
            // selected matches.
            var joinInfos = new[] {
              Tuple.Create(PoolFieldIndex.fldSeason, MatchFieldIndex.fldSeason),
              Tuple.Create(PoolFieldIndex.fldSeries, MatchFieldIndex.fldSeries),
              Tuple.Create(PoolFieldIndex.fldPool, MatchFieldIndex.fldPool),
            };
            var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
            // Empty for the first pair and " AND " afterwards. The result reads like fldSeason IN
            // ( SELECT fldSeason FROM tblMatch WHERE cond) AND fldSeries IN (...) AND fldPool IN
            // (...), with names written however AppendName formats them.
            string resultSqlJoinOperator = string.Empty;
            foreach ( var joinInfo in joinInfos ) {
              var index1 = joinInfo.Item1;
              var index2 = joinInfo.Item2;
              sqlBuilder
                .Append(resultSqlJoinOperator)
                .AppendName(index1).Append(" IN ");
              sqlBuilder.Append('(');
              sqlBuilder.Append(" SELECT ").AppendName(index2);
              sqlBuilder.Append("   FROM ").AppendName("tblMatch");
              // With an empty condition the WHERE is left out, and each subquery spans all of
              // tblMatch.
              if ( !string.IsNullOrEmpty(matchSqlCondition) )
                sqlBuilder.Append("  WHERE ").Append(matchSqlCondition);
              sqlBuilder.Append(')');
              resultSqlJoinOperator = " AND ";
            }
            return sqlBuilder.ToString();

          default:
            // Every other export type is rejected by throwing.
            throw new NotSupportedException("Unsupported export type = " + exportType);
        }

      }
    }

    /// <summary>
    /// Static fields initialise in textual order, so _invariantInstance is ready before _instance
    /// below uses it; swapping the two lines would pass null into RecordMetadata.
    /// </summary>
    static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
  }
}

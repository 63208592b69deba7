/*
 * Builds the description of tblFreeReason once, during type initialization, and exposes it as
 * Invariant and as Instance. The invariant part lists the field names with their defaults and a
 * primary key, and has no foreign keys or indexes. Instance pairs that invariant part with
 * Specific, which supplies the export conditions. FreeReason indexes its properties by positions
 * in this field list.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public static class FreeReasonMetadata {
    public const string TableName = "tblFreeReason";

    /// <summary>
    /// Static field initializers run in textual order, so this must stay above _instance, which
    /// reads _invariantInstance; if it were moved below, _instance would be built with null.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

    public static RecordInvariantMetadata Invariant {
      get { return _invariantInstance; }
    }

    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

    public static RecordMetadata Instance {
      get { return _instance; }
    }

    private static RecordInvariantMetadata GetInvariantMetadata() {
      return new RecordInvariantMetadata(TableName,
        GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
    }

    /// <summary>
    /// The array position is the field index used by FreeReason's getters and setters, so entries
    /// must keep their order. Positions 15 and 16, fldExternalId0 and fldExternalId1, have no
    /// property on FreeReason.
    /// </summary>
    private static FieldInvariantMetadata[] GetInvariantFieldMetadata() {
      return new FieldInvariantMetadata[] {
        new FieldInvariantMetadata ("fldFreeReason", 0),
        new FieldInvariantMetadata ("fldDescription", "-", 50),
        new FieldInvariantMetadata ("fldActiveFlag", true),
        new FieldInvariantMetadata ("fldSortOrder", 0),
        new FieldInvariantMetadata ("fldDefault", false),
        new FieldInvariantMetadata ("fldIsAttack", false),
        new FieldInvariantMetadata ("fldIsGameArea1", false),
        new FieldInvariantMetadata ("fldIsGameArea2", false),
        new FieldInvariantMetadata ("fldIsGameArea3", false),
        new FieldInvariantMetadata ("fldIsGameArea4", false),
        new FieldInvariantMetadata ("fldIsGameArea5", false),
        new FieldInvariantMetadata ("fldIsGameArea6", false),
        new FieldInvariantMetadata ("fldIsGameArea7", false),
        new FieldInvariantMetadata ("fldIsGameArea8", false),
        new FieldInvariantMetadata ("fldIsGameArea9", false),
        new FieldInvariantMetadata ("fldExternalId0", 0),
        new FieldInvariantMetadata ("fldExternalId1", 0)
      };
    }

    private static RecordPrimaryKey GetPrimaryKey() {
      return new RecordPrimaryKey(1);
    }

    /// <summary>
    /// Null here, and in GetForeignKeys, is what RecordInvariantMetadata receives for this table.
    /// </summary>
    private static RecordIndex[] GetIndexes() {
      return null;
    }

    private static RecordForeignKey[] GetForeignKeys() {
      return null;
    }

    /// <summary>
    /// Table-specific behaviour object with a private constructor, so Instance is the only object
    /// of this type.
    /// </summary>
    private sealed class Specific : IRecordMetadataGameAnalysis {
      private static readonly Specific _instance = new Specific();

      public static Specific Instance {
        get { return _instance; }
      }

      private Specific() {
      }

      /// <summary>
      /// Always false for this table.
      /// </summary>
      public bool ImportableAcrossCallTypes { get { return false; } }

      /// <summary>
      /// Picks the export SQL condition by export type. ImportExport yields null, Standalone yields
      /// an empty string, and any other value throws NotSupportedException naming that type. The
      /// context argument is not used.
      /// </summary>
      public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context) {
        switch (exportType) {
          case RecordExportTypeGameAnalysis.ImportExport:
            return null;
          case RecordExportTypeGameAnalysis.Standalone:
            return "";
          default:
            throw new System.NotSupportedException("Unsupported export type = " + exportType.ToString());
        }
      }
    }
  }
}

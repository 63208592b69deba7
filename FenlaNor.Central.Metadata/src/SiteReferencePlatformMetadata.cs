/*
 * Builds, once per process, the schema description for the table tblSiteReferencePlatform: its
 * name, two Int32 fields, a primary key and no indexes or foreign keys. The SiteReferencePlatform
 * wrapper uses Invariant to create and validate its RecordData, so the fields here must line up
 * with the positions that wrapper reads.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.Central.Metadata
{
  /// <summary>
  /// Read-only (invariant) metadata for SiteReferencePlatform.
  /// </summary>
  public static class SiteReferencePlatformMetadata
  {
    /// <summary>
    /// Actual name of the database table.
    /// </summary>
    public const string TableName = "tblSiteReferencePlatform";

    /// <summary>
    /// Static initializers run in textual order, so this must stay above _instance; otherwise
    /// RecordMetadata would receive a null invariant.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

    public static RecordInvariantMetadata Invariant
    {
      get { return _invariantInstance; }
    }

    public static RecordMetadata Instance
    {
      get { return _instance; }
    }

    public static class FieldNames
    {
      public const string fldSiteReferenceId = "fldSiteReferenceId";
      public const string fldPlatform = "fldPlatform";
    }

    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      return new RecordInvariantMetadata
      (
        TableName,
        GetFields(),
        GetPrimaryKey(),
        GetForeignKeys(),
        GetIndexes()
      );
    }

    private static FieldInvariantMetadata[] GetFields()
    {
      // Array order defines field positions: SiteReferenceId is read at 0 and Platform at 1, and
      // the names come from the enum members' ToString.
      return new FieldInvariantMetadata[]
      {
        // Id
        new FieldInvariantMetadata
        (
          SiteReferencePlatformFieldIndex.fldSiteReferenceId.ToString(),
          (int)FieldType.Int32
        ),
        // Platform
        new FieldInvariantMetadata
        (
          SiteReferencePlatformFieldIndex.fldPlatform.ToString(),
          (int)FieldType.Int32
        ),
      };
    }

    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(2);
    }

    private static RecordIndex[] GetIndexes()
    {
      return null;
    }

    private static RecordForeignKey[] GetForeignKeys()
    {
      return null;
    }
  }
}

/*
 * Describes the tblPendingUpload table for the ORM layer, building its invariant metadata once
 * when the type initializes and wrapping it in a RecordMetadata instance.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  public static class PendingUploadMetadata
  {
    public const string TableName = "tblPendingUpload";
    
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

    /// <summary>
    /// Static initializers run in textual order, so _invariantInstance is already set here; moving
    /// this line above it would pass null.
    /// </summary>
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    public static RecordMetadata Instance { get { return _instance; } }

    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
    }

    private static FieldInvariantMetadata[] GetFields()
    {
      // Field order sets the positions 0, 1 and 2 that the PendingUpload properties read and
      // write, so reordering entries changes which column each property maps to.
      return new FieldInvariantMetadata[]
      {
      new FieldInvariantMetadata("fldPendingUploadId", FP.UnknownId),
      new FieldInvariantMetadata("fldTable", "", 0),
      new FieldInvariantMetadata("fldPKFieldList", "", 0)
      };
    }
    
    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(1);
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

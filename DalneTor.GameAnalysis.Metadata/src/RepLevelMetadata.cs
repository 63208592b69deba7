/*
 * Builds the table description for tblRepLevel once, in static field initializers, and exposes it
 * as Invariant for the record layout and as Instance, which pairs that layout with game-analysis
 * behavior from the nested Specific class. The layout combines the field list and the primary key
 * with null index and foreign key arrays.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public static class RepLevelMetadata
  {
    public const string TableName = "tblRepLevel";

    //-----------------------------------------------------------------------------

    public static RecordInvariantMetadata Invariant
    {
      get
      {
        return _invariantInstance;
      }
    }
    
    //-----------------------------------------------------------------------------

    public static RecordMetadata Instance
    {
      get
      {
        return _instance;
      }
    }
    
    //-----------------------------------------------------------------------------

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

    //-----------------------------------------------------------------------------

    private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
    {
      // The order of this list fixes each field's position, which RepLevel's properties use for
      // positions 0 to 6.
      return new FieldInvariantMetadata[]
      {
        new FieldInvariantMetadata("fldRepLevel", 0),
        new FieldInvariantMetadata("fldName", "Unknown", 50),
        new FieldInvariantMetadata("fldDescription", "Unknown", 50),
        new FieldInvariantMetadata("fldAbove1stGradeFlag", false),
        new FieldInvariantMetadata("fldActiveFlag", true),
        new FieldInvariantMetadata("fldSortOrder", 0),
        new FieldInvariantMetadata("fldDefaultFlag", false),
        new FieldInvariantMetadata("fldExternalId0", 0),
        new FieldInvariantMetadata("fldExternalId1", 0)
      };
    }
    
    //-----------------------------------------------------------------------------

    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(1);
    }
    
    //-----------------------------------------------------------------------------

    private static RecordIndex[] GetIndexes()
    {
      return null;
    }
    
    //-----------------------------------------------------------------------------

    private static RecordForeignKey[] GetForeignKeys()
    {
      return null;
    }

    //-----------------------------------------------------------------------------

    private sealed class Specific : IRecordMetadataGameAnalysis
    {
      /// <summary>
      /// Single shared instance; the private constructor keeps other code from creating more.
      /// </summary>
      public static Specific Instance
      {
        get
        {
          return _instance;
        }
      }
      
      //-----------------------------------------------------------------------------

      private Specific()
      {
      }
      
      //-----------------------------------------------------------------------------

      public bool ImportableAcrossCallTypes
      {
        get
        {
          return true;
        }
      }

      public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
      {
        // Only ImportExport and Standalone are accepted; any other export type throws
        // NotSupportedException naming the type, and context is never read.
        if (exportType != RecordExportTypeGameAnalysis.ImportExport &&
            exportType != RecordExportTypeGameAnalysis.Standalone)
          throw new NotSupportedException("Unsupported export type = " + exportType.ToString());

        return "";
      }

      //-----------------------------------------------------------------------------

      private static readonly Specific _instance = new Specific();
    }
    
    //-----------------------------------------------------------------------------

    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

    /// <summary>
    /// Static initializers run in text order, so _invariantInstance is built before this line uses
    /// it; moving this field above it would hand RecordMetadata a null invariant. Specific's own
    /// instance is initialized by the time it is read here.
    /// </summary>
    private static readonly RecordMetadata _instance
      = new RecordMetadata(_invariantInstance, RepLevelMetadata.Specific.Instance);
  }
}

/*
 * Supplies the game-analysis settings for pitch items as one shared instance: these records are
 * not importable across call types, and the export condition is null for import/export, an empty
 * string for standalone export, and an exception for any other export type.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  static partial class PitchItemMetadata
  {
    private sealed class Specific : IRecordMetadataGameAnalysis
    {
      public static Specific Instance { get { return _instance; } }


      private Specific()
      {
      }


      public bool ImportableAcrossCallTypes { get { return false; } }


      public string MakeExportSqlCondition(
        RecordExportTypeGameAnalysis exportType, object context)
      {
        switch (exportType)
        {
          case RecordExportTypeGameAnalysis.ImportExport:
            return null;
          case RecordExportTypeGameAnalysis.Standalone:
            return "";
          default:
            throw new NotSupportedException(
              "Unsupported export type = " + exportType.ToString());
        }
      }


      /// <summary>
      /// Built once by the nested class's static initializer; the private constructor keeps this
      /// the only instance.
      /// </summary>
      private static readonly Specific _instance =
        new Specific();
    }
  }
}

/*
 * Copies every row from an IDBTableReader into an IDBTableWriter, driving the writer through
 * WriteHeader, WriteRow for each row, and WriteFooter. Along the way it can report progress and
 * honour cancellation. The first row is read before anything is written, so an empty reader or an
 * early cancel leaves the writer untouched. DecideProgressUpdateEveryRowCount estimates a row's
 * size to choose how many rows pass between progress updates.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;

namespace DalneTor.Data.Serialization
{
  /// <summary>
  /// Translates data from database records in XML format to database records, for import into a relational database.
  /// </summary>
  public static class XmlImportDB
  {
    /// <summary>
    /// Transfers the data from an XML database row reader to the database record writer.
    /// </summary>
    /// <param name="reader">IDBTableReader with a field mapping, from which to read data</param>
    /// <param name="writer">IDBTableWriter with a field mapping, to which to write data</param>
    /// <param name="progressLevel">Progress level for displaying progress, or null to not display anything</param>
    public static void TransferTable(IDBTableReader reader, IDBTableWriter writer, IProgressLevel progressLevel)
    {
      if (progressLevel != null && progressLevel.Cancelled)
      {
        return;
      }

      // Reading ahead both detects an empty table and supplies the first row for the do-while
      // loop.
      RecordData data = reader.GetNextRow();
      if (data == null)
      {
        return;
      }

      RecordInvariantMetadata invariantMetadata = reader.InvariantMetadata;
      string name = invariantMetadata.Name;
      int[] fieldIndexes = reader.FieldIndexes;
      int rowCountIfKnown = reader.RowCountIfKnown;

      ProgressMode progressModeOriginal = ProgressMode.ItemsKnown;
      ProgressMode progressModeNew = ProgressMode.ItemsKnown;
      int progressUpdateEveryRowCount = 100;
      if (progressLevel != null)
      {
        progressLevel.Text = string.Format("Transferring {0}...", name);
        progressLevel.Value = 0;
        progressModeOriginal = progressLevel.Mode;
        int progressMaximum;
        // A known count gives a real percentage; otherwise the bar runs in Unknown mode against a
        // maximum of 100.
        if (rowCountIfKnown > 0)
        {
          progressModeNew = ProgressMode.ItemsKnown;
          progressMaximum = rowCountIfKnown;
        }
        else
        {
          progressModeNew = ProgressMode.Unknown;
          progressMaximum = 100;
        }

        progressLevel.Mode = progressModeNew;
        progressLevel.Maximum = progressMaximum;

        progressUpdateEveryRowCount = DecideProgressUpdateEveryRowCount(invariantMetadata, fieldIndexes);
      }

      writer.WriteHeader(invariantMetadata, fieldIndexes);

      int rowIndex = 0;
      // Starting at 1 makes the first row trigger an update.
      int progressRowCountSinceUpdate = 1;
      do
      {
        if (progressLevel != null)
        {
          progressRowCountSinceUpdate--;
          if (progressRowCountSinceUpdate <= 0)
          {
            // Cancellation is checked only at update points. Breaking out still reaches
            // WriteFooter, so rows already passed to the writer are flushed and committed.
            if (progressLevel.Cancelled)
            {
              break;
            }

            string progressText;
            int progressValue;
            if (rowCountIfKnown > 0)
            {
              progressText = string.Format("Transferring {0} (row {1:#,#} of {2:#,#})...", name, rowIndex + 1, rowCountIfKnown);
              progressValue = rowIndex;
            }
            else
            {
              progressText = string.Format("Transferring {0} (row {1:#,#})...", name, rowIndex + 1);
              // Cycles through 0 to 99, advancing once per update: with updates every 1000 rows,
              // row index 150000 gives 150 % 100 = 50.
              progressValue = (rowIndex / progressUpdateEveryRowCount) % 100;
            }

            progressLevel.Text = progressText;
            progressLevel.Value = progressValue;
            progressRowCountSinceUpdate = progressUpdateEveryRowCount;
          }
        }

        writer.WriteRow(data);
        data = reader.GetNextRow();
        rowIndex++;
      }
      while (data != null);
      writer.WriteFooter();

      if (progressLevel != null)
      {
        progressLevel.Value = progressLevel.Maximum;
        // The original mode is restored only if it was changed.
        if (progressModeNew != progressModeOriginal)
        {
          progressLevel.Mode = progressModeOriginal;
        }
      }
    }

    private static int DecideProgressUpdateEveryRowCount(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes)
    {
      int fieldCount;
      // An empty index list is treated like null, meaning all fields.
      if (fieldIndexes != null && fieldIndexes.Length > 0)
      {
        fieldCount = fieldIndexes.Length;
      }
      else
      {
        fieldCount = invariantMetadata.Fields.Count;
      }

      int rowSize = 0;
      for (int i = 0; i < fieldCount; ++i)
      {
        int index;
        if (fieldIndexes != null && fieldIndexes.Length > 0)
        {
          index = fieldIndexes[i];
        }
        else
        {
          index = i;
        }

        FieldInvariantMetadata fim = invariantMetadata.Fields[index];
        // Applies rough byte weights per type; Int16 and String fields with no length, or a length
        // of 4096 or more, count as 8192.
        switch (fim.DataType)
        {
          case FieldType.Boolean:
            rowSize += 2;
            break;
          case FieldType.Byte:
            rowSize += 1;
            break;
          case FieldType.DateTime:
            rowSize += 4;
            break;
          case FieldType.Double:
            rowSize += 8;
            break;
          case FieldType.Int16:
            if (fim.Length > 0 && fim.Length < 4096)
            {
              rowSize += 2 * fim.Length;
            }
            else
            {
              rowSize += 8192;
            }

            break;
          case FieldType.Single:
            rowSize += 8;
            break;
          case FieldType.String:
            if (fim.Length > 0 && fim.Length < 4096)
            {
              rowSize += fim.Length;
            }
            else
            {
              rowSize += 8192;
            }

            break;
          default:
            rowSize += 4;
            break;
        }

        // Past 256 the outcome is fixed, so the remaining fields are skipped.
        if (rowSize > 256)
        {
          break;
        }
      }

      int result;
      // Larger rows get more frequent updates. A Double, a DateTime and a 50-character String
      // weigh 8 + 4 + 50 = 62, which gives an update every 1000 rows; a single 200-character
      // String gives one every 200.
      if (rowSize > 256)
      {
        result = 100;
      }
      else if (rowSize > 128)
      {
        result = 200;
      }
      else if (rowSize > 64)
      {
        result = 500;
      }
      else
      {
        result = 1000;
      }

      return result;
    }
  }
}

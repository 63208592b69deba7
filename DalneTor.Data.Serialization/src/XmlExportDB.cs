using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;

namespace DalneTor.Data.Serialization
{
  /// <summary>
  /// Methods to create IDBTableReader records from a relational database.
  /// </summary>
  public static class XmlExportDB
  {
    /// <summary>
    /// Creates a database table reader.
    /// </summary>
    /// <param name="writeData">true = read from the database, false = don't read anything</param>
    /// <param name="sourceDB">The source database</param>
    /// <param name="invariantMetadata">Database table definition</param>
    /// <param name="fieldIndexes">Indexes of the columns to read, or null to read all columns</param>
    /// <param name="sqlCondition">WHERE clause criteria, or null to read all rows</param>
    /// <param name="sqlOrderByFieldList">List of field names for an ORDER BY clause, or null to order by indeterminate sorting</param>
    /// <returns>Database table reader</returns>
    public static IDBTableReader CreateDBTableReader(bool writeData, DBDatabase sourceDB,
      RecordInvariantMetadata invariantMetadata, int[] fieldIndexes, string sqlCondition, string sqlOrderByFieldList)
    {
      // Null arguments are rejected here, so the failure appears at creation rather than on the
      // first GetNextRow.
      if (sourceDB == null)
      {
        throw new ArgumentNullException(nameof(sourceDB));
      }

      if (invariantMetadata == null)
      {
        throw new ArgumentNullException(nameof(invariantMetadata));
      }

      // When writeData is false, a DBTableReaderMemory with the same metadata and field selection
      // is returned instead of querying the source database.
      if (writeData)
      {
        return new DBTableReaderDB(invariantMetadata, fieldIndexes, sourceDB, sqlCondition, sqlOrderByFieldList);
      }
      else
      {
        return new DBTableReaderMemory(invariantMetadata, fieldIndexes);
      }
    }
  }
}

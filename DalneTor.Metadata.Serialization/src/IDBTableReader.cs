using System;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Source of the rows of one table.
    /// </summary>
    public interface IDBTableReader : IDisposable
    {
        /// <summary>
        /// Metadata of the rows returned by GetNextRow.
        /// </summary>
        RecordInvariantMetadata InvariantMetadata { get; }

        /// <summary>
        /// Indexes of the metadata fields that hold data, or null for every field.
        /// </summary>
        int[] FieldIndexes { get; }

        /// <summary>
        /// The number of rows, or 0 when it is not known up front.
        /// </summary>
        int RowCountIfKnown { get; }

        /// <summary>
        /// Returns the next row, or null after the last one.
        /// </summary>
        RecordData GetNextRow();
    }
}

using System;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Target for the rows of one table: WriteHeader once, WriteRow per row, then WriteFooter.
    /// </summary>
    public interface IDBTableWriter : IDisposable
    {
        /// <summary>
        /// Starts the table; fieldIndexes selects the metadata fields written, or null for every field.
        /// </summary>
        void WriteHeader(RecordInvariantMetadata invariantMetadata, int[] fieldIndexes);

        void WriteRow(RecordData data);

        void WriteFooter();
    }
}

/*
 * Adapts a RecordMetadata object to the table reader interface and exposes only its invariant
 * part. It holds no rows, so GetNextRow returns null on the first call, the row count is reported
 * as 0 and FieldIndexes as null.
 */
using System;
using DalneTor.Metadata.Serialization;
using DalneTor.Metadata;

namespace AMSApp.Shared
{
    public class RecordMetadataDBTableReader : IDBTableReader, IDisposable
    {
        private RecordMetadata _metadata;

        public RecordMetadataDBTableReader(RecordMetadata metadata)
        {
            _metadata = metadata;
        }

        #region IDBTableReader implementation

        public int[] FieldIndexes
        {
            get
            {
                return (null);
            }
        }

        public RecordInvariantMetadata InvariantMetadata
        {
            get
            {
                return (_metadata.Invariant);
            }
        }

        public int RowCountIfKnown
        {
            get
            {
                return (0);
            }
        }

        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public void Dispose()
        {
        }

        public RecordData GetNextRow()
        {
            return (null);
        }
        #endregion
    }
}

using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Sync
{
    // RecordDataSyncWrapper provides a RecordInvariantMetadata wrapper around a base metadata, with
    // the goal of transforming a changeset in the base RecordData format into a wrapper RecordData change
    // set format, that can be transmitted via normal SqlBulkCopy (which is otherwise changeset unaware).
    // The wrapper format consists of the new values first, then the old values, followed by the error text
    // (text that can be provided to the user when the item fails to be synchronized, e.g. "External ID in use"
    // or "Cannot get role membership, you don't have access permissions".
    public sealed class RecordDataSyncWrapper
    {
        private const string _tableNamePrefix = "__$Sync$__";
        private const string _newNamePrefix = "__$SyncNew$__";
        private const string _oldNamePrefix = "__$SyncOld$__";
        private const string _errorTextName = "__$SyncError$__";

        private readonly RecordInvariantMetadata _baseMetadata;
        private readonly int[] _baseFieldIndexes;

        private readonly RecordInvariantMetadata _metadata;

        public RecordDataSyncWrapper(RecordInvariantMetadata baseMetadata, int[] baseFieldIndexes)
        {
            // Primary key fields come first in the base record, so the first primaryKeyFieldCount
            // fields are always kept, even when baseFieldIndexes leaves them out.
            int primaryKeyFieldCount = baseMetadata.PrimaryKey.FieldCount;

            var baseWriteFieldIndexes = new int[baseMetadata.Fields.Count];
            int i = 0;
            for (int j = 0; j < baseMetadata.Fields.Count; j++)
            {
                // A null baseFieldIndexes keeps every base field; duplicates in it have no effect
                // because each j is tested once, in base order.
                if ((j < primaryKeyFieldCount) || (baseFieldIndexes == null) || (Array.IndexOf(baseFieldIndexes, j) >= 0))
                {
                    baseWriteFieldIndexes[i] = j;
                    i++;
                }
            }

            // Trims the array to the kept fields; e.g. 5 base fields, key count 1 and indexes {3}
            // keep {0, 3}, so i is 2.
            Array.Resize(ref baseWriteFieldIndexes, i);

            // Layout is i new-value fields, then i old-value fields, then one error text field;
            // with i = 2 that is 5 fields.
            var newFields = new FieldInvariantMetadata[2 * i + 1];

            int k = 0;
            for (int j = 0; j < i; j++)
            {
                var baseField = baseMetadata.Fields[baseWriteFieldIndexes[j]];
                newFields[k] = new FieldInvariantMetadata(_newNamePrefix + baseField.Name, baseField.DataType, baseField.Length, baseField.DefaultValue);
                k++;
            }

            for (int j = 0; j < i; j++)
            {
                var baseField = baseMetadata.Fields[baseWriteFieldIndexes[j]];
                newFields[k] = new FieldInvariantMetadata(_oldNamePrefix + baseField.Name, baseField.DataType, baseField.Length, baseField.DefaultValue);
                k++;
            }

            newFields[k] = new FieldInvariantMetadata(_errorTextName, "", 0);
            k++;

            _baseMetadata = baseMetadata;
            _baseFieldIndexes = baseWriteFieldIndexes;

            // The wrapper key count equals the base one, and since key fields lead the kept list,
            // the wrapper key covers the new-value copies of the base key.
            _metadata = new RecordInvariantMetadata(_tableNamePrefix + baseMetadata.Name, newFields, new RecordPrimaryKey(primaryKeyFieldCount));
        }

        public RecordInvariantMetadata BaseInvariantMetadata
        {
            get
            {
                return _baseMetadata;
            }
        }

        /// <summary>
        /// Indexes at or past the new-value field count are dropped and the rest are mapped to their
        /// base field indexes, so the result can be shorter than the input.
        /// </summary>
        public int[] GetBaseFieldIndexes(int[] wrapperFieldIndexes)
        {
            var baseFieldIndexes = new int[wrapperFieldIndexes.Length];
            int j = 0;

            for (int i = 0; i < wrapperFieldIndexes.Length; i++)
            {
                if (wrapperFieldIndexes[i] < _baseFieldIndexes.Length)
                {
                    baseFieldIndexes[j] = _baseFieldIndexes[wrapperFieldIndexes[i]];
                    j++;
                }
            }

            Array.Resize(ref baseFieldIndexes, j);
            return baseFieldIndexes;
        }

        public RecordInvariantMetadata WrapperInvariantMetadata
        {
            get
            {
                return _metadata;
            }
        }

        /// <summary>
        /// Both records must use the base metadata; only kept fields are copied, and the order here
        /// must match ReadItem and the constructor layout.
        /// </summary>
        public RecordData WriteItem(RecordData newData, RecordData oldData, string errorText = null)
        {
            var data = new RecordData(_metadata);

            int j = 0;

            for (int i = 0; i < _baseFieldIndexes.Length; i++)
            {
                data.SetValue(j, newData.GetValue(_baseFieldIndexes[i]));
                j++;
            }

            for (int i = 0; i < _baseFieldIndexes.Length; i++)
            {
                data.SetValue(j, oldData.GetValue(_baseFieldIndexes[i]));
                j++;
            }

            // A null errorText is written as it is.
            data.SetString(j, errorText);
            j++;

            return data;
        }

        public void ReadItem(RecordData data, out RecordData newData, out RecordData oldData, out string errorText)
        {
            int j = 0;

            // Base fields outside the kept set are left at whatever a new RecordData holds, so a
            // round trip restores only the kept fields.
            newData = new RecordData(_baseMetadata);
            for (int i = 0; i < _baseFieldIndexes.Length; i++)
            {
                newData.SetValue(_baseFieldIndexes[i], data.GetValue(j));
                j++;
            }

            oldData = new RecordData(_baseMetadata);
            for (int i = 0; i < _baseFieldIndexes.Length; i++)
            {
                oldData.SetValue(_baseFieldIndexes[i], data.GetValue(j));
                j++;
            }

            errorText = data.GetString(j);
            j++;
        }
    }
}

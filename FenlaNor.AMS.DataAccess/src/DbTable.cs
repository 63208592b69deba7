using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor.Metadata;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Generic table in memory.
    /// </summary>
    internal sealed class DbTable
    {
        /// <summary>
        /// Compares records using only the table's key fields.
        /// </summary>
        private sealed class RecordDataSortComparer : IComparer<RecordData>, IEqualityComparer<RecordData>
        {
            /// <summary>
            /// Types of the table's key fields, in key order; key field ix is also field ix of the
            /// record.
            /// </summary>
            private readonly FieldType[] _keyFieldTypes;
            /// <summary>
            /// Creates a new instance.
            /// </summary>
            /// <param name="keyFieldTypes">key field types for one table</param>
            public RecordDataSortComparer(FieldType[] keyFieldTypes)
            {
                _keyFieldTypes = keyFieldTypes;
            }
            /// <summary>
            /// Compares two records using the table's key fields.
            /// </summary>
            /// <param name="value1">first record data</param>
            /// <param name="value2">second record data</param>
            public int Compare(RecordData value1, RecordData value2)
            {
                for (int ix = 0; ix < _keyFieldTypes.Length; ++ix)
                {
                    int result;

                    switch (_keyFieldTypes[ix])
                    {
                        case FieldType.Int32:
                            result = Comparer<int>.Default.Compare(value1.GetInt32(ix), value2.GetInt32(ix));
                            break;
                        case FieldType.String:
                            // String keys compare ordinal and case-insensitive, so "abc" and "ABC"
                            // are the same key; GetHashCode below uses the matching string
                            // comparer.
                            result = string.Compare(value1.GetString(ix), value2.GetString(ix), StringComparison.OrdinalIgnoreCase);
                            break;
                        default:
                            // GetKeyFieldTypes admits only Int32 and String, so this is reached
                            // only if a caller passes other types straight to the constructor.
                            throw new InvalidOperationException("Unexpected key field type = " + _keyFieldTypes[ix].ToString());
                    }

                    if (result != 0)
                    {
                        return result;
                    }
                }

                return 0;
            }

            /// <summary>
            /// Two records are equal when all their key fields compare equal; non-key fields are
            /// ignored, which lets a HashSet find duplicate keys.
            /// </summary>
            public bool Equals(RecordData x, RecordData y)
            {
                return (Compare(x, y) == 0);
            }

            /// <summary>
            /// Combines the key field hashes with XOR. Equal keys always give equal hashes, because
            /// strings hash with the same case-insensitive comparer used by Compare.
            /// </summary>
            public int GetHashCode(RecordData obj)
            {
                int result = 0;

                for (int ix = 0; ix < _keyFieldTypes.Length; ++ix)
                {
                    int iResult;

                    switch (_keyFieldTypes[ix])
                    {
                        case FieldType.Int32:
                            iResult = obj.GetInt32(ix);
                            break;
                        case FieldType.String:
                            iResult = StringComparer.OrdinalIgnoreCase.GetHashCode(obj.GetString(ix));
                            break;
                        default:
                            throw new InvalidOperationException("Unexpected key field type = " + _keyFieldTypes[ix].ToString());
                    }

                    result ^= iResult;
                }

                return result;
            }
        }

        private readonly RecordInvariantMetadata _table;
        private readonly RecordDataSortComparer _keyFieldComparer;

        private int[] _fieldIndexes;
        /// <summary>
        /// Always sorted by _keyFieldComparer, with no two items sharing a key; every binary search
        /// depends on this order.
        /// </summary>
        private RecordData[] _items;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="table">metadata for the table</param>
        public DbTable(RecordInvariantMetadata table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            _table = table;
            // Throws if the table has no key fields or has a key field that is neither Int32 nor
            // String, so an unsortable table is never built.
            _keyFieldComparer = new RecordDataSortComparer(GetKeyFieldTypes(table));
            _fieldIndexes = null;
            Clear();
        }

        /// <summary>
        /// Gets metadata for the table.
        /// </summary>
        public RecordInvariantMetadata Metadata
        {
            get
            {
                return _table;
            }
        }

        /// <summary>
        /// Clears the items from the table.
        /// </summary>
        public void Clear()
        {
            // An empty array, not null, so length checks and binary search work before any items
            // are set.
            _items = new RecordData[0];
        }

        /// <summary>
        /// Sets the default indexes of fields to be selected/updated in this table.
        /// </summary>
        /// <param name="fieldIndexes">default indexes of fields to be selected/updated</param>
        public void SetFieldIndexes(int[] fieldIndexes)
        {
            // Stored as a copy, so later changes to the caller's array do not reach the table.
            _fieldIndexes = CloneValueTypeArray(fieldIndexes);
        }

        /// <summary>
        /// Gets the default indexes of fields to be selected/updated in this table.
        /// </summary>
        public int[] GetFieldIndexes()
        {
            return CloneValueTypeArray(_fieldIndexes);
        }

        /// <summary>
        /// Clones an array of value types by value.
        /// </summary>
        /// <typeparam name="T">type of the array's elements</typeparam>
        /// <param name="value">value</param>
        private static T[] CloneValueTypeArray<T>(T[] value)
            where T : struct
        {
            T[] result;

            if (value == null)
            {
                result = null;
            }
            else
            {
                result = new T[value.Length];
                Array.Copy(value, result, value.Length);
            }

            return result;
        }

        /// <summary>
        /// Sets the items for the table.
        /// </summary>
        /// <param name="items">items</param>
        public void SetItems(RecordData[] items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // The items are cloned before sorting, so the caller's array and records are left
            // untouched and cannot change the stored keys afterwards.
            RecordData[] clonedItems = CloneRecordDataArray(items);

            SortItems(clonedItems, _keyFieldComparer);

            _items = clonedItems;
        }

        /// <summary>
        /// Gets the items for the table.
        /// </summary>
        public RecordData[] GetItems()
        {
            // Returns clones in the stored sorted order, so edits to the result never change the
            // table.
            return CloneRecordDataArray(_items);
        }

        /// <summary>
        /// Clones an array of RecordData by value.
        /// </summary>
        /// <param name="value">value</param>
        private static RecordData[] CloneRecordDataArray(RecordData[] value)
        {
            return CloneRecordDataArray(value, 0, value.Length);
        }

        /// <summary>
        /// Clones an subset of array of RecordData by value.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="fromIndex">start index</param>
        /// <param name="count">count</param>
        private static RecordData[] CloneRecordDataArray(RecordData[] value, int fromIndex, int count)
        {
            RecordData[] result = new RecordData[count];

            for (int ix = 0; ix < count; ++ix)
            {
                result[ix] = value[fromIndex + ix].Clone();
            }

            return result;
        }

        /// <summary>
        /// Selects an item using the table's key fields and updates the non-key fields.
        /// </summary>
        /// <param name="value">record to select and update</param>
        /// <param name="fieldIndexes">indexes of fields to be updated or null to update all fields</param>
        public bool SelectItem(RecordData value, int[] fieldIndexes)
        {
            ValidateRecordData(value);

            int itemIndex = FindItemByKeyFieldValues(value);

            if (itemIndex < 0)
            {
                return false;
            }

            //update non-key fields with found values
            int fieldCount = _table.Fields.Count;

            for (int ix = 0; ix < fieldCount; ++ix)
            {
                // A null list copies every field. Array.IndexOf is a linear search, so each field
                // costs O(n) in the list length.
                if (fieldIndexes == null || Array.IndexOf(fieldIndexes, ix) >= 0)
                {
                    value.SetValue(ix, _items[itemIndex].GetValue(ix));
                }
            }

            return true;
        }

        /// <summary>
        /// Selects a record using the table's key fields.
        /// </summary>
        /// <param name="keyFieldValues">values of the table's key fields</param>
        public RecordData SelectItem(object[] keyFieldValues)
        {
            ValidateKeyFieldValues(keyFieldValues);

            int itemIndex = FindItemByKeyFieldValues(keyFieldValues);

            if (itemIndex < 0)
            {
                return null;
            }

            // Returns a clone, so the caller cannot change the stored key and break the sort
            // order.
            return _items[itemIndex].Clone();
        }

        /// <summary>
        /// Selects all records that match the specified prefix of key fields.
        /// </summary>
        /// <param name="keyFieldPrefixValues">prefix values of the table's key fields</param>
        public RecordData[] SelectItemsByKeyPrefix(object[] keyFieldPrefixValues)
        {
            ValidateKeyFieldPrefixValues(keyFieldPrefixValues);

            // The prefix length is at least 1 and below the key field count; a full key must go
            // through SelectItem instead.
            int prefixLength = keyFieldPrefixValues.Length;

            //build a record with the prefix
            RecordData matchRecord = new RecordData(_table);

            for (int ix = 0; ix < prefixLength; ++ix)
            {
                matchRecord.SetValue(ix, keyFieldPrefixValues[ix]);
            }

            //build a comparer for the prefix fields
            FieldType[] keyPrefixFieldTypes = GetKeyFieldTypes(_table);

            // Keeps only the first prefixLength key types, so the comparer looks at the prefix
            // alone. For keys (Int32, String) and prefix [5], every record whose first key is 5
            // compares equal.
            Array.Resize<FieldType>(ref keyPrefixFieldTypes, prefixLength);

            RecordDataSortComparer keyPrefixFieldComparer = new RecordDataSortComparer(keyPrefixFieldTypes);

            //find the first item greater than or equal to the prefix
            int findIndex = FindItemByComparer(matchRecord, keyPrefixFieldComparer);

            if (findIndex < 0)
            {
                // A miss gives the bitwise complement of the insertion point. For example, -3
                // becomes 2, the index of the first item greater than the prefix.
                findIndex = ~findIndex;
            }

            //find the starting and ending indexes of matching records
            //(compare using prefix comparer -- records with same prefix could be different using full comparer)
            int firstMatch = -1;

            // The insertion point can equal _items.Length when every item is smaller, and indexing
            // there would throw.
            if (findIndex < _items.Length)
            {
                // Walks backwards from the hit while the prefix still matches. On a miss the first
                // comparison already fails, so firstMatch stays at -1.
                for (int ix = findIndex; ix >= 0; --ix)
                {
                    if (keyPrefixFieldComparer.Compare(_items[ix], matchRecord) != 0)
                    {
                        break;
                    }
                    firstMatch = ix;
                }
            }

            int lastMatch = -1;

            if (findIndex >= 0)
            {
                for (int ix = findIndex; ix < _items.Length; ++ix)
                {
                    if (keyPrefixFieldComparer.Compare(_items[ix], matchRecord) != 0)
                    {
                        break;
                    }
                    lastMatch = ix;
                }
            }

            RecordData[] results;

            //copy (clone) the selected matching items
            if (firstMatch >= 0 && lastMatch >= 0 && lastMatch >= firstMatch)
            {
                // Matches are contiguous because prefix order agrees with full-key order. For
                // example, firstMatch 2 and lastMatch 4 clone 3 records.
                results = CloneRecordDataArray(_items, firstMatch, lastMatch - firstMatch + 1);
            }
            else
            {
                results = new RecordData[0];
            }

            return results;
        }

        /// <summary>
        /// Inserts an item in the table.
        /// </summary>
        /// <param name="value">value</param>
        public bool InsertItem(RecordData value)
        {
            ValidateRecordData(value);
            // Every string field is checked for null and maximum length before the item goes in.
            ValidateRecordDataValues(value, null);

            //find duplicate item
            int findIndex = FindItemByKeyFieldValues(value);

            // Duplicate keys are rejected and reported as false, not thrown, so the table's keys
            // stay unique.
            if (findIndex >= 0)
            {
                return false;
            }

            // The complement of a miss is the index that keeps the array sorted.
            findIndex = ~findIndex;

            //insert item
            Array.Resize<RecordData>(ref _items, _items.Length + 1);

            checked
            {
                Array.Copy(_items, findIndex, _items, findIndex + 1, _items.Length - findIndex - 1);
            }

            _items[findIndex] = value.Clone();

            return true;
        }

        /// <summary>
        /// Inserts items in the table.
        /// </summary>
        /// <param name="values">values</param>
        public bool InsertItems(RecordData[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            //find duplicate items in input
            HashSet<RecordData> inputHash = new HashSet<RecordData>(values, _keyFieldComparer);

            if (inputHash.Count != values.Length)
            {
                return false;
            }

            //find duplicate items in table
            foreach (RecordData value in values)
            {
                ValidateRecordData(value);
                ValidateRecordDataValues(value, null);

                int findIndex = FindItemByKeyFieldValues(value);

                if (findIndex >= 0)
                {
                    return false;
                }
            }

            //insert item (this isn't very efficient)
            RecordData[] existingItems = GetItems();
            List<RecordData> newList = new List<RecordData>();

            newList.AddRange(existingItems);
            newList.AddRange(values);

            // SetItems clones and sorts the combined list again, which restores the sort invariant
            // in one step.
            SetItems(newList.ToArray());

            return true;
        }

        /// <summary>
        /// Updates multiple items in the table without changing the items' keys.
        /// </summary>
        /// <param name="values">new values (keys used to locate existing items)</param>
        /// <param name="fieldIndexes">indexes of fields to be updated, or null to update all fields</param>
        public bool UpdateItems(RecordData[] values, int[] fieldIndexes)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // Remembers the positions found in the first pass, so nothing is written unless every
            // key exists.
            int[] sourceFindIndexes = new int[values.Length];

            //find items to be updated
            for (int ix = 0; ix < values.Length; ++ix)
            {
                RecordData value = values[ix];

                ValidateRecordData(value);
                // Checks all fields even when fieldIndexes limits what is written.
                ValidateRecordDataValues(value, null);

                int findIndex = FindItemByKeyFieldValues(value);

                if (findIndex < 0)
                {
                    return false;
                }

                sourceFindIndexes[ix] = findIndex;
            }

            //update items
            for (int ix = 0; ix < values.Length; ++ix)
            {
                RecordData value = values[ix];
                int findIndex = sourceFindIndexes[ix];

                int fieldCount = _table.Fields.Count;

                //update non-key fields
                for (int ix2 = 0; ix2 < fieldCount; ++ix2)
                {
                    // Key fields are overwritten too if they are listed, but the values written
                    // are equal to the located key, so the order holds apart from string case.
                    if (fieldIndexes == null || Array.IndexOf(fieldIndexes, ix2) >= 0)
                    {
                        _items[findIndex].SetValue(ix2, value.GetValue(ix2));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Updates an item in the table without changing the item's key.
        /// </summary>
        /// <param name="value">new value (key used to locate existed item)</param>
        /// <param name="fieldIndexes">indexes of fields to be updated, or null to update all fields</param>
        public bool UpdateItem(RecordData value, int[] fieldIndexes)
        {
            ValidateRecordData(value);
            // Only the fields being written are validated.
            ValidateRecordDataValues(value, fieldIndexes);

            int findIndex = FindItemByKeyFieldValues(value);

            if (findIndex < 0)
            {
                return false;
            }

            int fieldCount = _table.Fields.Count;

            //update non-key fields
            for (int ix = 0; ix < fieldCount; ++ix)
            {
                if (fieldIndexes == null || Array.IndexOf(fieldIndexes, ix) >= 0)
                {
                    _items[findIndex].SetValue(ix, value.GetValue(ix));
                }
            }

            return true;
        }

        /// <summary>
        /// Updates an existing item in the table, possibly changing the item's key.
        /// </summary>
        /// <param name="oldValue">old value of the item</param>
        /// <param name="newValue">new value of the item</param>
        /// <param name="fieldIndexes">indexes of fields to be updated, or null to update all fields</param>
        public bool ReplaceItem(RecordData oldValue, RecordData newValue, int[] fieldIndexes)
        {
            ValidateRecordData(oldValue);
            ValidateRecordData(newValue);
            ValidateRecordDataValues(newValue, fieldIndexes);

            //find item to be updated
            int sourceFindIndex = FindItemByKeyFieldValues(oldValue);

            if (sourceFindIndex < 0)
            {
                return false;
            }

            //update item (this screws up the sorting of _items)
            int fieldCount = _table.Fields.Count;
            RecordData updatedItem = _items[sourceFindIndex].Clone();

            for (int ix = 0; ix < fieldCount; ++ix)
            {
                if (fieldIndexes == null || Array.IndexOf(fieldIndexes, ix) >= 0)
                {
                    updatedItem.SetValue(ix, newValue.GetValue(ix));
                }
            }

            int targetFindIndex = FindItemByKeyFieldValues(updatedItem);

            if (targetFindIndex >= 0 && targetFindIndex != sourceFindIndex)
            {
                return false;
            }

            _items[sourceFindIndex] = updatedItem;

            //re-sort the array
            SortItems(_items, _keyFieldComparer);

            return true;
        }

        /// <summary>
        /// Deletes an item in the table using the specified record's key fields.
        /// </summary>
        /// <param name="value">value that contains the values of the table's key fields</param>
        public bool DeleteItem(RecordData value)
        {
            ValidateRecordData(value);

            //find item to be deleted
            int sourceFindIndex = FindItemByKeyFieldValues(value);

            //delete item
            return DeleteItem(sourceFindIndex);
        }

        /// <summary>
        /// Deletes an item in the table using the specified the table's key fields.
        /// </summary>
        /// <param name="keyFieldValues">values of the table's key fields</param>
        public bool DeleteItem(object[] keyFieldValues)
        {
            ValidateKeyFieldValues(keyFieldValues);

            //find item to be deleted
            int sourceFindIndex = FindItemByKeyFieldValues(keyFieldValues);

            //delete item
            return DeleteItem(sourceFindIndex);
        }

        /// <summary>
        /// Deletes an item in the table using the specified index.
        /// </summary>
        /// <param name="itemIndex">index of the item to be deleted</param>
        private bool DeleteItem(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return false;
            }

            checked
            {
                // For example, length 5 with itemIndex 1 copies 3 items from index 2 to 1, and the
                // resize then drops the stale last slot.
                Array.Copy(_items, itemIndex + 1, _items, itemIndex, _items.Length - itemIndex - 1);
            }

            Array.Resize<RecordData>(ref _items, _items.Length - 1);

            return true;
        }

        /// <summary>
        /// Deletes items in the table.
        /// </summary>
        /// <param name="values">values</param>
        public bool DeleteItems(RecordData[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // A set, so several records with the same key name one index only once.
            HashSet<int> deleteIndexes = new HashSet<int>();

            foreach (RecordData value in values)
            {
                ValidateRecordData(value);
                ValidateRecordDataValues(value, null);

                //find duplicate items in table
                int findIndex = FindItemByKeyFieldValues(value);

                // The call fails as a whole with no deletion if any key is missing.
                if (findIndex < 0)
                {
                    return false;
                }

                //find items to be deleted
                deleteIndexes.Add(findIndex);
            }

            //delete items (this isn't very efficient)
            RecordData[] existingItems = GetItems();
            List<RecordData> newList = new List<RecordData>();

            for (int ix = 0; ix < existingItems.Length; ++ix)
            {
                if (!deleteIndexes.Contains(ix))
                {
                    RecordData existingItem = existingItems[ix];

                    newList.Add(existingItem);
                }
            }

            // The items are cloned again and re-sorted. The remaining items are already in order,
            // so the order is unchanged.
            SetItems(newList.ToArray());

            return true;
        }

        /// <summary>
        /// Deletes all items in the table.
        /// </summary>
        public void DeleteItems()
        {
            Array.Resize<RecordData>(ref _items, 0);
        }

        /// <summary>
        /// Sorts the table.
        /// </summary>
        private static void SortItems(RecordData[] items, IComparer<RecordData> keyFieldComparer)
        {
            Array.Sort(items, keyFieldComparer);
        }

        /// <summary>
        /// Finds an item in the sorted table.
        /// </summary>
        /// <param name="keyFieldValues">values of the table's key fields</param>
        /// <returns>index of the item found (failure = negative)</returns>
        private int FindItemByKeyFieldValues(object[] keyFieldValues)
        {
            int keyFieldValuesLength = keyFieldValues.Length;

            RecordData value = new RecordData(_table);

            for (int ix = 0; ix < keyFieldValuesLength; ++ix)
            {
                value.SetValue(ix, keyFieldValues[ix]);
            }

            return FindItemByKeyFieldValues(value);
        }

        /// <summary>
        /// Finds an item in the sorted table.
        /// </summary>
        /// <param name="value">a value of a record</param>
        /// <returns>index of the item found (failure = negative)</returns>
        private int FindItemByKeyFieldValues(RecordData value)
        {
            return FindItemByComparer(value, _keyFieldComparer);
        }

        /// <summary>
        /// Finds an item in the sorted table.
        /// </summary>
        /// <param name="value">a value of a record</param>
        /// <param name="comparer">comparer to use</param>
        /// <returns>index of the item found (failure = negative)</returns>
        private int FindItemByComparer(RecordData value, IComparer<RecordData> comparer)
        {
            int findIndex = Array.BinarySearch(_items, value, comparer);

            return findIndex;
        }

        /// <summary>
        /// Gets the types of key fields in the table.
        /// </summary>
        /// <param name="table">metadata for the table</param>
        private static FieldType[] GetKeyFieldTypes(RecordInvariantMetadata table)
        {
            // The key is taken as the first keyFieldCount fields of the table, in field order.
            int keyFieldCount = table.PrimaryKey.FieldCount;

            if (keyFieldCount <= 0)
            {
                throw new ArgumentException("Unsupported table (no key fields) = " + table.Name, "table");
            }

            FieldType[] keyFieldTypes = new FieldType[keyFieldCount];

            for (int ix = 0; ix < keyFieldCount; ++ix)
            {
                FieldType type = table.Fields[ix].DataType;

                switch (type)
                {
                    case FieldType.Int32: break;
                    case FieldType.String: break;
                    default:
                        throw new ArgumentException("Unsupported table (unsupported key field type = " + type.ToString() + ") = " + table.Name, "table");
                }

                keyFieldTypes[ix] = type;
            }

            return keyFieldTypes;
        }

        /// <summary>
        /// Validates a record data.
        /// </summary>
        private void ValidateRecordData(RecordData value)
        {
            ValidateRecordData(_table.Name, value);
        }

        /// <summary>
        /// Validates a record data.
        /// </summary>
        /// <param name="tableName">name of the table</param>
        /// <param name="value">value</param>
        internal static void ValidateRecordData(string tableName, RecordData value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Matches the record's table by name, case-insensitive, so records from another table
            // are rejected.
            if (!string.Equals(value.InvariantMetadata.Name, tableName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(String.Format("Metadata mismatch (table = {0})", tableName), "value");
            }
        }

        /// <summary>
        /// Validates a record data's values.
        /// </summary>
        /// <param name="value">data value</param>
        /// <param name="fieldIndexes">indexes of fields to validate, or null to validate all fields</param>
        private void ValidateRecordDataValues(RecordData value, int[] fieldIndexes)
        {
            ValidateRecordDataValues(_table, value, fieldIndexes);
        }

        /// <summary>
        /// Validates a record data's values.
        /// </summary>
        /// <param name="table">table metadata</param>
        /// <param name="value">data value</param>
        /// <param name="fieldIndexes">indexes of fields to validate, or null to validate all fields</param>
        internal static void ValidateRecordDataValues(RecordInvariantMetadata table, RecordData value, int[] fieldIndexes)
        {
            int fieldCount = table.Fields.Count;

            //validate string lengths
            for (int ix = 0; ix < fieldCount; ++ix)
            {
                if (fieldIndexes == null || Array.IndexOf(fieldIndexes, ix) >= 0)
                {
                    FieldInvariantMetadata field = table.Fields[ix];

                    //validate value data type
                    if (field.DataType == FieldType.String)
                    {
                        string value2 = value.GetString(ix);

                        if (value2 == null)
                        {
                            throw new ArgumentException(String.Format("Value for {0}.{1} is null", table.Name, field.Name), "value");
                        }

                        if (field.Length > 0 && value2.Length > field.Length)
                        {
                            throw new ArgumentException(String.Format("Length of value for {0}.{1} = {2} exceeds maximum length = {3}", table.Name, field.Name, value2.Length, field.Length), "value");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates key field values for what is expected by the table.
        /// </summary>
        /// <param name="keyFieldValues">values of the table's key fields</param>
        private void ValidateKeyFieldValues(object[] keyFieldValues)
        {
            if (keyFieldValues == null)
            {
                throw new ArgumentNullException("keyFieldValues");
            }

            int keyFieldValuesLength = keyFieldValues.Length;
            int tableKeyFieldCount = _table.PrimaryKey.FieldCount;

            if (keyFieldValuesLength != tableKeyFieldCount)
            {
                throw new ArgumentOutOfRangeException("keyFieldValues", String.Format("Invalid key fields length = {0} (expected {1} for {2})", keyFieldValuesLength, tableKeyFieldCount, _table.Name));
            }
        }

        /// <summary>
        /// Validates the specified prefix of key field values for what is expected by the table.
        /// </summary>
        /// <param name="keyFieldPrefixValues">prefix values of the table's key fields</param>
        private void ValidateKeyFieldPrefixValues(object[] keyFieldPrefixValues)
        {
            if (keyFieldPrefixValues == null)
            {
                throw new ArgumentNullException("keyFieldPrefixValues");
            }

            int keyFieldPrefixValuesLength = keyFieldPrefixValues.Length;
            int tableKeyFieldCount = _table.PrimaryKey.FieldCount;

            // The prefix must be strictly shorter than the full key, so a single-field key has no
            // valid prefix.
            if (keyFieldPrefixValuesLength <= 0 || keyFieldPrefixValuesLength >= tableKeyFieldCount)
            {
                throw new ArgumentOutOfRangeException("keyFieldPrefixValues", String.Format("Invalid key fields prefix length = {0} (expected 0 < length < {1} for {2})", keyFieldPrefixValuesLength, tableKeyFieldCount, _table.Name));
            }
        }
    }
}

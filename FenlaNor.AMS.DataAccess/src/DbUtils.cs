/*
 * Exports selected tables to XML and imports XML into a DbStore. Each export path builds one
 * in-memory table reader per selected table, and its delegate fetches the rows either from the
 * helper by key ranges or from the store. The readers are then streamed through an XML writer that
 * uses the indexed data format and skips overflowing values. Import reads metadata, field indexes
 * and rows in one call, then copies each table's non-null results into the store by position. In
 * all three methods, a null or empty table index list, or one whose first entry is negative,
 * selects every table in metadata order.
 */
using System;
using System.Linq;
using System.Xml;

using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;

namespace FenlaNor.AMS.DataAccess
{
    internal static class DbUtils
    {
        /// <summary>
        /// Gets the number of key fields in the table.
        /// </summary>
        /// <param name="invariantMetadata">metadata for the table</param>
        public static int GetKeyFieldCount(RecordInvariantMetadata invariantMetadata)
        {
            // Only Int32 key fields are accepted here; any other key type throws before the count
            // is checked.
            int keyFieldCount = invariantMetadata.PrimaryKey.FieldCount;

            for (int ix = 0; ix < keyFieldCount; ++ix)
            {
                if (invariantMetadata.Fields[ix].DataType != FieldType.Int32)
                {
                    throw new ArgumentOutOfRangeException("invariantMetadata", "Unsupported table (unsupported key field type) = " + invariantMetadata.Name);
                }
            }

            // With zero key fields the loop above does nothing, so this check is the one that
            // throws.
            if (keyFieldCount <= 0)
            {
                throw new ArgumentOutOfRangeException("invariantMetadata", "Unsupported table (no key fields) = " + invariantMetadata.Name);
            }

            return keyFieldCount;
        }

        /// <summary>
        /// Writes the specified database tables to an XML stream.
        /// </summary>
        /// <param name="tableKeys">values of table fields to restrict by (index 0 = first table to be written, index 1 = keys for the table's first field, etc.)</param>
        public static void WriteDatabase(
            XmlWriter writer,
            RecordInvariantMetadata[] invariantMetadata,
            IXmlExportTransform transform,
            IDBHelperFactory helper,
            int[] tableIndexes,
            DbValueRange[][][] tableKeys)
        {
            // Only the first entry is tested, so {-1} selects all tables while {2, -1} is used as
            // given and fails on index -1.
            if (tableIndexes == null || tableIndexes.Length == 0 || tableIndexes[0] < 0)
            {
                //select all tables
                tableIndexes = new int[invariantMetadata.Length];

                for (int ix = 0; ix < invariantMetadata.Length; ++ix)
                {
                    tableIndexes[ix] = ix;
                }
            }

            IDBTableReader[] readers = new IDBTableReader[tableIndexes.Length];

            for (int ix = 0; ix < tableIndexes.Length; ++ix)
            {
                int sourceTableIndex = tableIndexes[ix];

                RecordInvariantMetadata tableMetadata = invariantMetadata[sourceTableIndex];

                // tableKeys is indexed by position in tableIndexes, not by source table index.
                DbValueRange[][] tableKeysForTable = tableKeys[ix];

                // tableMetadata and tableKeysForTable are declared inside the loop, so each
                // delegate captures its own table's values rather than the last iteration's; a
                // null tableKeys throws on the indexing above.
                readers[ix] = new DBTableReaderMemory(
                    tableMetadata,
                    null,
                    delegate()
                    {
                        return helper.GetRecordDataByKeys(tableMetadata, tableKeysForTable);
                    });
            }

            // Both wrappers are disposed when the export finishes or throws.
            using (IDBReader reader = new DBReaderMemory(readers))
            using (IDBWriter writer2 = new DBWriterXml(writer, false, transform, XmlExportDataFormat.Indexed, XmlExportOverflowStrategy.Skip))
            {
                XmlExport.WriteDatabase(reader, writer2);
            }
        }

        /// <summary>
        /// Writes the specified database tables to an XML stream.
        /// </summary>
        public static void WriteDatabase(
            XmlWriter writer,
            RecordInvariantMetadata[] invariantMetadata,
            IXmlExportTransform transform,
            DbStore store,
            int[] tableIndexes)
        {
            if (tableIndexes == null || tableIndexes.Length == 0 || tableIndexes[0] < 0)
            {
                //select all tables
                tableIndexes = new int[invariantMetadata.Length];

                for (int ix = 0; ix < invariantMetadata.Length; ++ix)
                {
                    tableIndexes[ix] = ix;
                }
            }

            IDBTableReader[] readers = new IDBTableReader[tableIndexes.Length];

            for (int ix = 0; ix < tableIndexes.Length; ++ix)
            {
                int sourceTableIndex = tableIndexes[ix];

                RecordInvariantMetadata tableMetadata = invariantMetadata[sourceTableIndex];

                // Field indexes are read once, when the reader is built, while rows are read only
                // when the delegate is invoked.
                int[] tableFieldIndexes = store.GetFieldIndexes(sourceTableIndex);

                readers[ix] = new DBTableReaderMemory(
                    tableMetadata,
                    tableFieldIndexes,
                    delegate()
                    {
                        return store.GetItems(sourceTableIndex);
                    });
            }

            using (IDBReader reader = new DBReaderMemory(readers))
            using (IDBWriter writer2 = new DBWriterXml(writer, false, transform, XmlExportDataFormat.Indexed, XmlExportOverflowStrategy.Skip))
            {
                XmlExport.WriteDatabase(reader, writer2);
            }
        }

        /// <summary>
        /// Reads the structure of database tables from an XML stream.
        /// </summary>
        /// <param name="invariantMetadata">metadata for the table to read (if non-null) or table read (if null)</param>
        public static void ReadDatabase(
            XmlReader reader,
            RecordInvariantMetadata[] invariantMetadata,
            IXmlExportTransform[] supportedTransforms,
            DbStore store,
            int[] tableIndexes,
            bool readData)
        {
            // When metadata is non-null, these arrays get one slot per table; when it is null,
            // they stay null. All three are passed by ref, so the import can replace them.
            int[][] fieldIndexes = invariantMetadata != null ? new int[invariantMetadata.Length][] : null;
            RecordData[][] items = invariantMetadata != null ? new RecordData[invariantMetadata.Length][] : null;

            //read XML
            XmlImport.ReadDatabase(
                reader,
                ref invariantMetadata,
                ref fieldIndexes,
                ref items,
                supportedTransforms,
                XmlExportOverflowStrategy.Throw,
                readData);

            // Selection happens after the import, so "all tables" means the metadata as returned.
            // The ix-th imported slot goes to store table tableIndexes[ix]; for example, {3}
            // copies slot 0 into table 3.
            if (tableIndexes == null || tableIndexes.Length == 0 || tableIndexes[0] < 0)
            {
                //select all tables
                tableIndexes = new int[invariantMetadata.Length];

                for (int ix = 0; ix < invariantMetadata.Length; ++ix)
                {
                    tableIndexes[ix] = ix;
                }
            }

            //copy to DbStore
            for (int ix = 0; ix < tableIndexes.Length; ++ix)
            {
                // A null slot makes no store call, so that table keeps its current field indexes
                // or rows.
                if (fieldIndexes[ix] != null)
                {
                    store.SetFieldIndexes(tableIndexes[ix], fieldIndexes[ix]);
                }

                if (items[ix] != null)
                {
                    store.SetItems(tableIndexes[ix], items[ix]);
                }
            }
        }
    }
}

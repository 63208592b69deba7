using System;
using System.Runtime.CompilerServices;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Metadata for sql table tblLayoutValidationRule.
    /// </summary>
    public static class LayoutValidationRuleMetadata
    {
        /// <summary>
        /// Database table name.
        /// </summary>
        public const String TableName = "tblLayoutValidationRule";

        /// <summary>
        /// Immutable invariant metadata object about the tblLayoutValidationRule table.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>
        /// More flexible but less safe metadata object version than invariant object.
        /// </summary>
        public static RecordMetadata Instance { get { return _instance; } }

        // Static invariant metadata object instance.
        private static readonly RecordInvariantMetadata _invariantInstance = LayoutValidationRuleMetadata.GetInvariantMetadata();

        // Metadata object instance used by metadata wrappers. Can be safely shared by all table wrappers for given table.
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        

        /// <summary>
        /// C# runs static initializers in textual order. _invariantInstance is built by this method
        /// before _instance wraps it, so moving _instance above _invariantInstance would give
        /// RecordMetadata a null.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            var fields = GetFields();
            var primaryKey = GetPrimaryKey();
            var foreignKeys = GetForeignKeys();
            var indexes = GetIndexes();
            return new RecordInvariantMetadata(LayoutValidationRuleMetadata.TableName, fields, primaryKey, foreignKeys, indexes);
        }

        /// <summary>
        /// Gets list of metadata for fields of tblLayoutValidationRule table.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // This array's order defines the field indexes used by the LayoutValidationRule
            // properties, which run from 0 to 3.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldLayout", FP.UnknownId),
                new FieldInvariantMetadata("fldId", FP.UnknownId),
                new FieldInvariantMetadata("fldRule", "", 0),
                new FieldInvariantMetadata("fldErrorText", "", 0)
            };
        }

        /// <summary>
        /// Gets primary key metadata object for tblLayoutValidationRule table.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        /// <summary>
        /// Gets list of metadata of foreign key constraints for tblLayoutValidationRule table.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Field 0 (fldLayout) points to tblLayout, so every rule has to belong to an existing
            // layout.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldLayout"), "tblLayout")
           };
        }

        /// <summary>
        /// Gets list of metadata of secondary indexes for tblLayoutValidationRule table.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            // There are no secondary indexes, and null is returned rather than an empty array.
            return null;
        }
    }
}

/*
 * Declares the schema of the layout role-to-role access table: its name, four fields, a primary
 * key, three foreign keys and no indexes. These are gathered into one RecordInvariantMetadata,
 * built once when the class initializes. Instance wraps that same invariant object in a
 * RecordMetadata.
 */
using DalneTor.Core;
namespace FenlaNor.AMS.Metadata
{
    using System;
    using DalneTor.Metadata;

    public static class LayoutRole2RoleAccessMetadata
    {
        public const string TableName = "tblLayoutRole2RoleAccess";

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>
        /// Declared after _invariantInstance because static initializers run in text order; placed
        /// earlier, it would receive null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // The order here sets positions 0 to 3, which LayoutRole2RoleAccess's properties and
            // the foreign keys below use.
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata("fldLayout", FP.UnknownId),
                new FieldInvariantMetadata("fldRoleFrom", FP.UnknownId),
                new FieldInvariantMetadata("fldRoleTo", FP.UnknownId),
                new FieldInvariantMetadata("fldAccessType", FP.UnknownId),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4); // Count of all the fields
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Both role fields, at positions 1 and 2, point at tblRole through the same column
            // name, fldRole.
            return new RecordForeignKey[] {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldLayout"), "tblLayout"),
                new RecordForeignKey(new RecordForeignKeyField(1, "fldRole"), "tblRole"),
                new RecordForeignKey(new RecordForeignKeyField(2, "fldRole"), "tblRole"),
            };
        }

    }
}

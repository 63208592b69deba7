/*
 * Builds the description of tblLayoutFieldRolePermission once, when the class is first used. It
 * exposes that description as a shared invariant object plus a RecordMetadata wrapped around it.
 * The description combines eight columns, a primary key, two foreign keys and a null index list.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class LayoutFieldRolePermissionMetadata
    {
        #region Meta Data Instance

        public const string TableName = "tblLayoutFieldRolePermission";

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Meta Data Definition

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance must stay above
        /// _instance. If the two were swapped, _instance would be built from a field that is still
        /// null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Array position is the column's index, as the trailing numbers show. The entity
            // addresses columns by int, so the order here must agree with
            // LayoutFieldRolePermissionFieldIndex, and inserting or reordering entries shifts
            // every later column.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldLayout", FP.UnknownId), // 0
                new FieldInvariantMetadata("fldLayoutField", FP.UnknownId), // 1
                new FieldInvariantMetadata("fldRole", FP.UnknownId), // 2
                new FieldInvariantMetadata("fldPermissionLevel", FP.UnknownId), // 3
                new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate), // 4
                new FieldInvariantMetadata("fldCreator", FP.UnknownId), // 5
                new FieldInvariantMetadata("fldDateModified", FP.UnknownDate), // 6
                new FieldInvariantMetadata("fldModifier", FP.UnknownId) // 7
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(3);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null is handed to RecordInvariantMetadata as the index list.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // fldLayout refers to tblLayout and fldRole to tblRole. fldLayoutField has no entry
            // here.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldRolePermissionFieldIndex.fldLayout, "fldLayout"), "tblLayout"),
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldRolePermissionFieldIndex.fldRole, "fldRole"), "tblRole")
            };
        }

        #endregion
    }
}

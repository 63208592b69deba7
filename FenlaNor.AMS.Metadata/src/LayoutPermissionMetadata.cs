/*
 * Builds the schema description for tblLayoutPermission once, through static initializers. It
 * combines an ordered field list with default values, a primary key, two foreign keys and no
 * indexes into one RecordInvariantMetadata. Invariant returns that object, and Instance returns a
 * RecordMetadata wrapped around it.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class LayoutPermissionMetadata
    {
        public const string TableName = "tblLayoutPermission";

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Order matters because LayoutPermission reads fields by position: entry 0 must stay
            // fldLayout and entry 15 fldRegion. Inserting or reordering an entry shifts the
            // meaning of every later property.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldLayout", FP.UnknownId),
                new FieldInvariantMetadata("fldRole", FP.UnknownId),
                new FieldInvariantMetadata("fldExistence", false),
                new FieldInvariantMetadata("fldCanAdd", false),
                new FieldInvariantMetadata("fldCanViewOwn", false),
                new FieldInvariantMetadata("fldCanEditOwn", false),
                new FieldInvariantMetadata("fldCanViewIfAboutMe", false),
                new FieldInvariantMetadata("fldCanEditIfAboutMe", false),
                new FieldInvariantMetadata("fldCanViewGroupsMyRegion", false),
                new FieldInvariantMetadata("fldCanEditGroupsMyRegion", false),
                new FieldInvariantMetadata("fldCanViewGroupsOtherRegions", false),
                new FieldInvariantMetadata("fldCanEditGroupsOtherRegions", false),
                new FieldInvariantMetadata("fldCanAccessViaApp", false),
                new FieldInvariantMetadata("fldCanAddGroupsMyRegion", false),
                new FieldInvariantMetadata("fldCanAddGroupsOtherRegions", false),
                new FieldInvariantMetadata("fldRegion", -1),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[]? GetIndexes()
        {
            // Returns null rather than an empty array, and the constructor receives it as is.
            return null;
        }

        private static RecordForeignKey[]? GetForeignKeys()
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldLayout"), "tblLayout"),
                new RecordForeignKey(new RecordForeignKeyField(1, "fldRole"), "tblRole"),
            };
        }

        /// <summary>
        /// Static field initializers run in textual order, so _invariantInstance is set before
        /// _instance reads it. Moving _instance above this line would hand RecordMetadata a null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}

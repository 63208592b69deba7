/*
 * Describes the tblLock table as metadata built once when the type is first used. The table has
 * five fields, a two-field key of lock type and lock value, one foreign key from fldUser to
 * tblPerson, and no indexes.
 */
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
    public static class LockMetadata
    {
        public const string TableName = "tblLock";
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }
        private static RecordInvariantMetadata GetInvariantMetadata() { return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes()); }
        /// <summary>
        /// fldLockStrength is given a default of 1, while the other fields start at FP.UnknownId or
        /// FP.UnknownDate.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields() 
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldLockType", FP.UnknownId),
                new FieldInvariantMetadata("fldLockValue", FP.UnknownId),
                new FieldInvariantMetadata("fldUser", FP.UnknownId),
                new FieldInvariantMetadata("fldDateTimeRelease", FP.UnknownDate),
                new FieldInvariantMetadata("fldLockStrength", 1),
            };
        }
        private static RecordPrimaryKey GetPrimaryKey() 
        {
            // The first two fields, lock type and lock value, make up the key, so a given type and
            // value pair has one row whatever the user.
            return new RecordPrimaryKey(2);
        }
        private static RecordIndex[] GetIndexes() 
        {
            // The table has no secondary indexes; null is passed to the RecordInvariantMetadata
            // constructor as it is.
            return null;
        }
        /// <summary>
        /// Slot 2 is fldUser, tied to fldPerson in tblPerson; reordering GetFields would require
        /// changing this number.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys() 
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson"), "tblPerson"),
            };
        }
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}

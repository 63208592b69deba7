/*
 * Builds the schema of the tblSCOneRM table once, when the class is first used: nine fields with
 * their defaults, a primary key, two foreign keys to tblPerson and no indexes. Invariant and
 * Instance simply return the static fields built from these methods.
 */
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCOneRMMetadata
    {
        public const string TableName = "tblSCOneRM";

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
            return new RecordInvariantMetadata
            (
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        /// <summary>
        /// Array order fixes the positions SCOneRM reads and writes, so inserting or reordering
        /// entries shifts every property. New records start with RoundingAmount 2.5 and LoadingType
        /// 1.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new FieldInvariantMetadata[] 
            {
                new FieldInvariantMetadata("fldOneRM", FP.UnknownId),
                new FieldInvariantMetadata("fldName", "", 40),
                new FieldInvariantMetadata("fldDefaultValue", 0.0),
                new FieldInvariantMetadata("fldCreator", FP.UnknownId),
                new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldRoundingAmount", 2.5),
                new FieldInvariantMetadata("fldLoadingType", 1),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(
                1
                );
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Both foreign keys share this one ignore-value list.
            var ignoreValues = new int[] { FP.UnknownId };
            // Positions 3 and 4 are fldCreator and fldModifiedBy, both mapped to fldPerson in
            // tblPerson. Their default, FP.UnknownId, is the value listed to ignore.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson", ignoreValues), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField(4, "fldPerson", ignoreValues), "tblPerson"),
            };
        }

        /// <summary>
        /// Static initialisers run in textual order, so _invariantInstance exists before _instance
        /// is built from it; swapping these lines would hand RecordMetadata a null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}

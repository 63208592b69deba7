/*
 * Describes the tblRolePreference table for the DalneTor metadata layer: its eight fields with
 * their default values, the primary-key descriptor, and four foreign keys. GetInvariantMetadata
 * combines these pieces, and the result is built once into static fields. RolePreference depends
 * on the position of each field in GetFields.
 */
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class RolePreferenceMetadata
    {
        public const string TableName = "tblRolePreference";

        public static DalneTor.Metadata.RecordInvariantMetadata Invariant
        {
			get { return _invariantInstance; }
        }

        public static DalneTor.Metadata.RecordMetadata Instance
        {
			get { return _instance; }
        }

		private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new DalneTor.Metadata.RecordInvariantMetadata(TableName,
					GetFields(),
					GetPrimaryKey(),
					GetForeignKeys(),
					GetIndexes());
        }

		private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            // Array positions 0 to 7 are the slot indexes RolePreference uses, so the order here
            // cannot change without updating those properties. Each entry's second argument is its
            // default value; for fldValue the default is "".
            return new DalneTor.Metadata.FieldInvariantMetadata[]
			{
                new DalneTor.Metadata.FieldInvariantMetadata("fldRole", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRegionId", -1),
                new DalneTor.Metadata.FieldInvariantMetadata("fldPreference", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldValue", "", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldCreatorId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateCreatedUTC", DalneTor.Core.FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateModifiedUTC", DalneTor.Core.FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldModifiedById", FP.UnknownId)
			};
        }

		private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new DalneTor.Metadata.RecordPrimaryKey(3);
		}

		private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return null;
        }

		private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            // Each ignore array is tied to one foreign key below. The fldRegion foreign key is the
            // only one created without an ignore list.
            int[] ignoreValues0 = new int[] { -1 };
            int[] ignoreValues1 = new int[] { FP.UnknownId };
            int[] ignoreValues2 = new int[] { FP.UnknownId };

            // The first argument of each foreign-key field is its field index: 0 is fldRole, 1 is
            // fldRegionId, 4 is fldCreatorId and 7 is fldModifiedById. Both 4 and 7 point at
            // tblPerson.
            return new DalneTor.Metadata.RecordForeignKey[]
			{
                new DalneTor.Metadata.RecordForeignKey(
                        new DalneTor.Metadata.RecordForeignKeyField(0, "fldRole", ignoreValues0),
                        "tblRole"),
                new DalneTor.Metadata.RecordForeignKey(
                        new DalneTor.Metadata.RecordForeignKeyField(1, "fldRegion"),
                        "tblRegion"),
                new DalneTor.Metadata.RecordForeignKey(
                        new DalneTor.Metadata.RecordForeignKeyField(4, "fldPerson", ignoreValues1),
                        "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(
                        new DalneTor.Metadata.RecordForeignKeyField(7, "fldPerson", ignoreValues2),
                        "tblPerson")
			};
        }

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance. If it
        /// were moved below, _instance would be constructed from a null invariant.
        /// </summary>
        private static readonly DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata(_invariantInstance);
    }
}

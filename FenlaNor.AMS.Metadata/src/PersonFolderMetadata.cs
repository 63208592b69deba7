/*
 * Describes the tblPersonFolder table as static metadata for the DalneTor record layer: nine
 * fields with their defaults, a primary key, seven foreign keys and three indexes.
 * GetInvariantMetadata gathers these pieces from the private builders once, during static
 * initialization. The result is exposed both as the invariant description and wrapped in a
 * RecordMetadata. Field positions in GetFields are the numbers the foreign keys use to address a
 * column, so the order of that list is part of the contract.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class PersonFolderMetadata
    {
        /// <summary>
        /// Static initializers run in textual order, so the invariant metadata exists before
        /// _instance wraps it; swapping these two lines would hand a null to the RecordMetadata
        /// constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        public static RecordMetadata Instance { get { return _instance; } }


        public const string TableName = "tblPersonFolder";

        private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            // Each entry gives a column name and its default, and the string column fldName also
            // takes a third argument, 50. Positions run from 0 to 8: fldFolderType is 3,
            // fldParentFolder is 4, and fldCreatorId and fldModifiedById are 5 and 6.
            return new DalneTor.Metadata.FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldPersonFolder", 0),
                new FieldInvariantMetadata("fldName", "", 50),
                new FieldInvariantMetadata("fldPersonOrGroupId", -1),
                new FieldInvariantMetadata("fldFolderType", 0),
                new FieldInvariantMetadata("fldParentFolder", FP.UnknownId),
                new FieldInvariantMetadata("fldCreatorId", FP.UnknownId),
                new FieldInvariantMetadata("fldModifiedById", FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
            };
        }

        private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return new DalneTor.Metadata.RecordIndex[]
            {
                new RecordIndex(new int[]{3}, new int[]{0}),
                new RecordIndex(new int[]{2}, new int[]{3}),
                new RecordIndex(new int[]{4}, new int[]{1}),
            };
        }

        private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            // Fields 4, 5 and 6 default to FP.UnknownId in GetFields, and that same value is the
            // one listed to ignore on their keys, so the default value of those fields is the
            // listed exception.
            int[] ignoreValues = new int[] { FP.UnknownId };

            // Field 2 carries one of four foreign keys, picked by fldFolderType: a person for
            // Individual or Surveyor, or else a consultation, group or region. Each has a
            // condition built from the FPFolderType values, so renumbering that enum changes
            // the SQL text.
            return new DalneTor.Metadata.RecordForeignKey[]
            {
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(2, "fldPerson"), "tblPerson", 
                    "fldFolderType IN (" + (int)FPFolderType.PersonPrivate + "," + (int)FPFolderType.PersonPublic + ")", "", true),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(2, "fldConsultation"), "tblConsultation", 
                    "fldFolderType=" + (int)FPFolderType.Consultation + "", "", true),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(2, "fldGroup"), "tblGroup", 
                    "fldFolderType=" + (int)FPFolderType.Group + "", "", true),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(2, "fldRegion"), "tblRegion", 
                    "fldFolderType=" + (int)FPFolderType.Region + "", "", true),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(4, "fldPersonFolder", ignoreValues), TableName),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(5, "fldPerson", ignoreValues), "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(new RecordForeignKeyField(6, "fldPerson", ignoreValues), "tblPerson"),
            };
        }
    }
}

/*
 * Builds the shared description of the tblRoleMember table: its ten fields, primary key, five
 * foreign keys to tblPerson, tblRole and tblRegion, and two indexes. GetInvariantMetadata
 * assembles these pieces once, during type initialization, and Invariant hands out that one object
 * on every call. Instance wraps the same invariant object in a RecordMetadata. Index and
 * foreign-key entries refer to fields by casting RoleMemberFieldIndex values to int.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
namespace FenlaNor.AMS.Metadata
{
    public static class RoleMemberMetadata
    {
        /// <summary>
        /// GetInvariantMetadata uses this name, and the string also names the metadata's own table.
        /// </summary>
        public const string TableName = "tblRoleMember";

        /// <summary>
        /// Returns the object built by the static initializer below rather than a new one on each
        /// call.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }

        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // The pieces are passed in the order table name, fields, primary key, foreign keys,
            // indexes.
            return new RecordInvariantMetadata
            (
                TableName, GetFields(), GetPrimaryKey(),
                GetForeignKeys(), GetIndexes()
            );
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Each entry pairs a column name with a second value of FP.UnknownId, FP.UnknownDate
            // or 0.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldId", FP.UnknownId),
                new FieldInvariantMetadata("fldPerson", 0),
                new FieldInvariantMetadata("fldRole", 0),
                new FieldInvariantMetadata("fldRegion", 0),
                new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
                new FieldInvariantMetadata("fldCreator", 0),
                new FieldInvariantMetadata("fldModifiedBy", 0),
                new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Two indexes, each given as two lists of field numbers; the first list holds
            // fldPerson, fldRole in one index and fldRole, fldDateEnd, fldDateStart in the other,
            // in the order written.
            return new RecordIndex[]
            {
                new RecordIndex
                (
                    new int[]
                    {
                        (int)RoleMemberFieldIndex.fldPerson,
                        (int)RoleMemberFieldIndex.fldRole
                    },
                    new int[]
                    {
                        (int)RoleMemberFieldIndex.fldRegion,
                        (int)RoleMemberFieldIndex.fldDateStart,
                        (int)RoleMemberFieldIndex.fldDateEnd
                    }
                ),
                new RecordIndex
                (
                    new int[]
                    {
                        (int)RoleMemberFieldIndex.fldRole,
                        (int)RoleMemberFieldIndex.fldDateEnd,
                        (int)RoleMemberFieldIndex.fldDateStart
                    },
                    new int[]
                    {
                        (int)RoleMemberFieldIndex.fldPerson,
                        (int)RoleMemberFieldIndex.fldRegion
                    }
                )
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // fldRegion gets this list, fldCreator and fldModifiedBy get ignoreValues1, and
            // fldPerson and fldRole get no list.
            var ignoreValues0 =
            new int[]{-1};
            var ignoreValues1 =
            new int[]{FP.UnknownId};
            // fldCreator and fldModifiedBy both point at tblPerson, and the name passed with them
            // is "fldPerson", the same name used for the fldPerson key.
            return new RecordForeignKey[]
            {
                new RecordForeignKey
                (
                    new RecordForeignKeyField
                    (
                        (int)RoleMemberFieldIndex.fldPerson, "fldPerson"
                    ),
                    "tblPerson"
                ),
                new RecordForeignKey
                (
                    new RecordForeignKeyField
                    (
                        (int)RoleMemberFieldIndex.fldRole, "fldRole"
                    ),
                    "tblRole"
                ),
                new RecordForeignKey
                (
                    new RecordForeignKeyField
                    (
                        (int)RoleMemberFieldIndex.fldRegion, "fldRegion",
                        ignoreValues0
                    ),
                    "tblRegion"
                ),
                new RecordForeignKey
                (
                    new RecordForeignKeyField
                    (
                        (int)RoleMemberFieldIndex.fldCreator, "fldPerson",
                        ignoreValues1
                    ),
                    "tblPerson"
                ),
                new RecordForeignKey
                (
                    new RecordForeignKeyField
                    (
                        (int)RoleMemberFieldIndex.fldModifiedBy, "fldPerson",
                        ignoreValues1
                    ),
                    "tblPerson"
                )
            };
        }

        /// <summary>
        /// Static initializers run in the order they are written, so this field is built before
        /// _instance reads it; moving _instance above it would pass null to RecordMetadata.
        /// </summary>
        private static readonly RecordInvariantMetadata
        _invariantInstance = GetInvariantMetadata();

        private static readonly RecordMetadata _instance =
        new RecordMetadata(_invariantInstance);
    }
}

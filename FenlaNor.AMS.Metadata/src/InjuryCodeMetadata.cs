/*
 * Describes the tblInjuryCode table for DalneTor.Metadata: its fields with their defaults, its
 * primary key, and no foreign keys or indexes. The invariant description is built once, when the
 * class is initialised, and a RecordMetadata is then built from it. InjuryCode uses Invariant to
 * create and check its records.
 */
using System;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public static class InjuryCodeMetadata
    {
        public const String TableName = "tblInjuryCode";
        
        private readonly static DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        public static DalneTor.Metadata.RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        
        /// <summary>
        /// Must stay below _invariantInstance. Static initializers run in textual order, so moving
        /// this line above it would hand the constructor a null invariant.
        /// </summary>
        private readonly static DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata(_invariantInstance);
        public static DalneTor.Metadata.RecordMetadata Instance { get { return _instance; } }

        private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new DalneTor.Metadata.RecordInvariantMetadata(
                    TableName,
                    GetFields(),
                    GetPrimaryKey(),
                    GetForeignKeys(),
                    GetIndexes()
                );
        }

        /// <summary>
        /// Array order sets each field's position, noted in the trailing comments. These are the
        /// positions InjuryCode reaches through InjuryCodeFieldIndex, so inserting or reordering an
        /// entry shifts every field after it.
        /// </summary>
        private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            return new DalneTor.Metadata.FieldInvariantMetadata[] {
                new DalneTor.Metadata.FieldInvariantMetadata("fldInjuryCode", FP.UnknownId), // 0
                new DalneTor.Metadata.FieldInvariantMetadata("fldName", "", 150), // 1
                new DalneTor.Metadata.FieldInvariantMetadata("fldAbbreviation", "", 6), // 2
                new DalneTor.Metadata.FieldInvariantMetadata("fldCategory1", FP.UnknownId), // 3
                new DalneTor.Metadata.FieldInvariantMetadata("fldCategory2", FP.UnknownId), // 4
                new DalneTor.Metadata.FieldInvariantMetadata("fldCategory3", FP.UnknownId), // 5
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsMusculoSkeletal", true), // 6
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsMedicalPhysio", true), // 7
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsPsychological", true), // 8
                new DalneTor.Metadata.FieldInvariantMetadata("fldMedicalAlertlevel", FP.UnknownId), // 9
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsFavourite", false), // 10
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsActive", true), // 11
                new DalneTor.Metadata.FieldInvariantMetadata("fldSortOrder", 28) // 12
            };
        }

        private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new DalneTor.Metadata.RecordPrimaryKey(1);
        }
        
        /// <summary>
        /// No indexes are declared; the method returns null rather than an empty array.
        /// </summary>
        private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return null;
        }
        
        /// <summary>
        /// No foreign keys are declared; as with indexes, the method returns null.
        /// </summary>
        private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        
    }
}

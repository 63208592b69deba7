/*
 * Static description of the tblSCEntitySessionExerciseHistory table: its ten fields with their
 * defaults, a primary key, no indexes and three foreign keys. The invariant metadata is built once
 * when the class is first used and then wrapped in a RecordMetadata.
 * SCEntitySessionExerciseHistory uses that invariant to create and validate records. Field
 * positions here are the indices used by the wrapper's properties and by the foreign key entries
 * below.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCEntitySessionExerciseHistoryMetadata
    {
        public const String TableName = @"tblSCEntitySessionExerciseHistory";

        /// <summary>
        /// Static initializers run in textual order, so this must stay above _instance; if moved
        /// below it, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Order matters: each entry's position is the index used by
            // SCEntitySessionExerciseHistory's getters and setters, e.g. fldSortOrder is position
            // 8 with default 0.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(@"fldHistoryId", FP.UnknownId),
                new FieldInvariantMetadata(@"fldEntitySessionExerciseId", FP.UnknownId),
                new FieldInvariantMetadata(@"fldPersonSessionId", FP.UnknownId),
                new FieldInvariantMetadata(@"fldName", @"", 530),
                new FieldInvariantMetadata(@"fldCreatedById", FP.UnknownId),
                new FieldInvariantMetadata(@"fldUpdatedById", FP.UnknownId),
                new FieldInvariantMetadata(@"fldDateCreated", FP.UnknownDate),
                new FieldInvariantMetadata(@"fldDateUpdated", FP.UnknownDate),
                new FieldInvariantMetadata(@"fldSortOrder", 0),
                new FieldInvariantMetadata(@"fldExerciseId", FP.UnknownId),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            // An empty array, so no secondary indexes are declared for this table.
            return new RecordIndex[]
            {
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array instance shared by both tblPerson keys below, holding only FP.UnknownId.
            var personKeyValues = new Int32[] { FP.UnknownId };
            // Field indices 2, 4 and 5 match fldPersonSessionId, fldCreatedById and fldUpdatedById
            // in GetFields. The created-by and updated-by columns both refer to fldPerson in
            // tblPerson.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField(2, @"fldPersonSessionId"),
                    @"tblSCPersonSession"),
                new RecordForeignKey(
                    new RecordForeignKeyField(4, @"fldPerson", personKeyValues),
                    @"tblPerson"),
                new RecordForeignKey(
                    new RecordForeignKeyField(5, @"fldPerson", personKeyValues),
                    @"tblPerson"),
            };
        }
    }
}

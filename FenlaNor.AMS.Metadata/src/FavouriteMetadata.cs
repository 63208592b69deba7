/*
 * Builds the fixed description of the tblFavourite table once: four fields, a primary key, one
 * index and a foreign key to tblPerson. The two static fields at the end build the invariant
 * metadata first and then wrap it in a RecordMetadata, and the public properties hand out those
 * same two objects.
 */
using System;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    public static class FavouriteMetadata
    {
        public const string TableName = "tblFavourite";

        /// <summary>
        /// Both properties return the cached instances, so every caller shares one metadata object
        /// rather than getting a new one.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // The declared size of 4 must match the four initializers or the code will not
            // compile, and this order sets the slot numbers Favourite uses.
            return new FieldInvariantMetadata[4]
            {
                new FieldInvariantMetadata("fldFavourite", FP.UnknownId), new FieldInvariantMetadata("fldPerson", FP.UnknownId),
                new FieldInvariantMetadata("fldType", 0), new FieldInvariantMetadata("fldId", 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            return new RecordIndex[1]
            {
                new RecordIndex(new int[] { 1 })
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Ties the fldPerson column to tblPerson, the only reference to another table in this
            // metadata.
            return new RecordForeignKey[1]
            {
                new RecordForeignKey(new RecordForeignKeyField(1, "fldPerson"), "tblPerson")
            };
        }

        /// <summary>
        /// Static field initializers run in textual order, so this must stay above _instance, which
        /// passes it to RecordMetadata and would receive null if the two lines were swapped.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}

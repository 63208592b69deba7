/*
 * Describes the tblPersonIdentity record once, at type initialization: twelve fields, a primary
 * key, three foreign keys to tblPerson and no indexes. Invariant exposes that description, which
 * PersonIdentity uses to create and validate records. Instance wraps the same description in a
 * RecordMetadata.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
   /// <summary>
   /// Represents metadata of PersonIdentity record.
   /// </summary>
   public static class PersonIdentityMetadata
   {
      public const String TableName = "tblPersonIdentity";
      /// <summary>
      /// Static initializers run in textual order, so this line must stay above _instance; if it
      /// were moved below, _instance would receive null.
      /// </summary>
      private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
      private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

      /// <summary>
      /// Gets invariant metadata of this record.
      /// </summary>
      public static RecordInvariantMetadata Invariant
      {
         get { return _invariantInstance; }
      }

      /// <summary>
      /// Gets metadata of this record.
      /// </summary>
      public static RecordMetadata Instance
      {
         get { return _instance; }
      }

      private static RecordInvariantMetadata GetInvariantMetadata()
      {
         return new RecordInvariantMetadata
         (
            TableName
            , GetFields()
            , GetPrimaryKey()
            , GetForeignKeys()
            , GetIndexes()
         );
      }

      private static FieldInvariantMetadata[] GetFields()
      {
         // Array order fixes each field's position: PersonIdentity reads position 0 as
         // fldPersonIdentityId through position 11 as fldModifiedById. Inserting or reordering
         // entries would shift every accessor and every foreign-key position.
         return new FieldInvariantMetadata[]
         {
            new FieldInvariantMetadata("fldPersonIdentityId", FP.UnknownId)
            , new FieldInvariantMetadata("fldPersonId", FP.UnknownId)
            , new FieldInvariantMetadata("fldExternalId", "", 0)
            , new FieldInvariantMetadata("fldIdentityProvider", FP.UnknownId)
            , new FieldInvariantMetadata("fldDisplayName", "", 0)
            , new FieldInvariantMetadata("fldEmailAddresses", "", 0)
            , new FieldInvariantMetadata("fldGivenName", "", 0)
            , new FieldInvariantMetadata("fldSurname", "", 0)
            , new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate)
            , new FieldInvariantMetadata("fldCreatorId", FP.UnknownId)
            , new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate)
            , new FieldInvariantMetadata("fldModifiedById", FP.UnknownId)
         };
      }

      private static RecordPrimaryKey GetPrimaryKey()
      {
         return new RecordPrimaryKey(1);
      }

      private static RecordIndex[] GetIndexes()
      {
         // No indexes are declared; null is passed on to RecordInvariantMetadata.
         return null;
      }

      private static RecordForeignKey[] GetForeignKeys()
      {
         // One array is shared by all three foreign keys; it holds FP.UnknownId, the same value
         // GetFields gives these fields by default.
         Int32[] ignoreValues = new Int32[] { FP.UnknownId };
         // In GetFields order, positions 1, 9 and 11 are fldPersonId, fldCreatorId and
         // fldModifiedById, and each points at tblPerson.
         return new RecordForeignKey[]
         {
            new RecordForeignKey
            (
               new RecordForeignKeyField(1, "fldPerson", ignoreValues)
               , "tblPerson"
            )
            , new RecordForeignKey
            (
               new RecordForeignKeyField(9, "fldPerson", ignoreValues)
               , "tblPerson"
            )
            , new RecordForeignKey
            (
               new RecordForeignKeyField(11, "fldPerson", ignoreValues)
               , "tblPerson"
            )
         };
      }
   }
}

/*
 * Builds the static, invariant description of the tblTest table: its ten fields, the primary key,
 * four foreign keys and four indexes, all gathered by GetInvariantMetadata into one
 * RecordInvariantMetadata. That object is built once by the static field initializers, and a
 * RecordMetadata is wrapped around it. Both are exposed through read-only properties. Fields are
 * referred to elsewhere by casting AssessmentFieldIndex values to int.
 */
namespace FenlaNor.AMS.Metadata
{
   using DalneTor.Core;
   using DalneTor.Metadata;
   using System;

   public static class AssessmentMetadata
   {
      #region Constants

      public const String TableName = "tblTest";

      /// <summary>
      /// Passed as the second argument for the six fields in GetFields that take neither a date nor
      /// a bool, and used as the only entry in the person links' ignore list.
      /// </summary>
      private const int Int32FieldType = FP.UnknownId;

      #endregion Constants

      #region Public members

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

      #endregion Public members

      #region Private members

      private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
      /// <summary>
      /// Must stay after _invariantInstance, because static initializers run in text order and
      /// swapping them would hand RecordMetadata a null.
      /// </summary>
      private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

      /// <summary>
      /// The argument order is table name, fields, primary key, foreign keys, indexes, and each
      /// part comes from its own builder below.
      /// </summary>
      private static RecordInvariantMetadata GetInvariantMetadata()
      {
         return
            new RecordInvariantMetadata(
               TableName,
               GetFields(),
               GetPrimaryKey(),
               GetForeignKeys(),
               GetIndexes());
      }

      private static FieldInvariantMetadata[] GetFields()
      {
         // One shared DateTime(2000, 1, 1) is the second argument for the four date fields, while
         // fldIsDraft takes false instead.
         var @default = new DateTime(2000, 1, 1);
         return
            new[]
            {
               new FieldInvariantMetadata("fldTest", Int32FieldType),
               new FieldInvariantMetadata("fldTestTemplate", Int32FieldType),
               new FieldInvariantMetadata("fldAthlete", Int32FieldType),
               new FieldInvariantMetadata("fldBatch", Int32FieldType),
               new FieldInvariantMetadata("fldTestDate", @default),
               new FieldInvariantMetadata("fldCreator", Int32FieldType),
               new FieldInvariantMetadata("fldModifiedBy", Int32FieldType),
               new FieldInvariantMetadata("fldDateCreated", @default),
               new FieldInvariantMetadata("fldIsDraft", false),
               new FieldInvariantMetadata("fldDateModifiedUTC", @default)
            };
      }

      /// <summary>
      /// The key is the first field, fldTest: RecordPrimaryKey takes a field count, TestTemplate's index.
      /// </summary>
      private static RecordPrimaryKey GetPrimaryKey()
      {
         return
            new RecordPrimaryKey(
               (int)AssessmentFieldIndex.fldTestTemplate);
      }

      /// <summary>
      /// Four indexes, each given a key-column array and a second column array. The first, second
      /// and fourth each cover nine of the ten fields, everything except fldTest (3+6, 2+7, 2+7).
      /// The third lists only five: fldBatch and fldTestDate, plus fldTestTemplate, fldCreator and
      /// fldIsDraft.
      /// </summary>
      private static RecordIndex[] GetIndexes()
      {
         return
            new[]
            {
               new DalneTor.Metadata.RecordIndex(
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldTestTemplate,
                     (int)AssessmentFieldIndex.fldIsDraft,
                     (int)AssessmentFieldIndex.fldTestDate
                  },
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldAthlete,
                     (int)AssessmentFieldIndex.fldBatch,
                     (int)AssessmentFieldIndex.fldCreator,
                     (int)AssessmentFieldIndex.fldDateCreated,
                     (int)AssessmentFieldIndex.fldDateModifiedUTC,
                     (int)AssessmentFieldIndex.fldModifiedBy
                  }),
               new DalneTor.Metadata.RecordIndex(
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldTestTemplate,
                     (int)AssessmentFieldIndex.fldTestDate
                  },
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldAthlete,
                     (int)AssessmentFieldIndex.fldBatch,
                     (int)AssessmentFieldIndex.fldCreator,
                     (int)AssessmentFieldIndex.fldDateCreated,
                     (int)AssessmentFieldIndex.fldDateModifiedUTC,
                     (int)AssessmentFieldIndex.fldIsDraft,
                     (int)AssessmentFieldIndex.fldModifiedBy
                  }),
               new DalneTor.Metadata.RecordIndex(
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldBatch,
                     (int)AssessmentFieldIndex.fldTestDate
                  },
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldTestTemplate,
                     (int)AssessmentFieldIndex.fldCreator,
                     (int)AssessmentFieldIndex.fldIsDraft
                  }),
               new DalneTor.Metadata.RecordIndex(
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldTestTemplate,
                     (int)AssessmentFieldIndex.fldCreator
                  },
                  new[] 
                  { 
                     (int)AssessmentFieldIndex.fldAthlete,
                     (int)AssessmentFieldIndex.fldBatch,
                     (int)AssessmentFieldIndex.fldDateCreated,
                     (int)AssessmentFieldIndex.fldDateModifiedUTC,
                     (int)AssessmentFieldIndex.fldIsDraft,
                     (int)AssessmentFieldIndex.fldModifiedBy,
                     (int)AssessmentFieldIndex.fldTestDate
                  })
            };
      }

      /// <summary>
      /// Four links: fldTestTemplate goes to fldLayout in tblLayout with -1 in its ignore list.
      /// fldAthlete, fldCreator and fldModifiedBy each go to fldPerson in tblPerson.
      /// </summary>
      private static RecordForeignKey[] GetForeignKeys()
      {
         // The layout link gets its own ignore-value list, separate from the one the person links
         // use.
         int[] ignoreValues0 =
            new[]
            { 
               -1
            };

         // This one array instance is passed to all three person links, so a change to it affects
         // each of them.
         int[] ignoreValues1 =
            new[]
            { 
               Int32FieldType
            };
         return
            new[]
            {
               new RecordForeignKey(
                  new RecordForeignKeyField(
                     (int)AssessmentFieldIndex.fldTestTemplate,
                     "fldLayout",
                     ignoreValues0),
                  "tblLayout"),
               new RecordForeignKey(
                  new RecordForeignKeyField(
                     (int)AssessmentFieldIndex.fldAthlete,
                     "fldPerson",
                     ignoreValues1),
                  "tblPerson"),
               new RecordForeignKey(
                  new RecordForeignKeyField(
                     (int)AssessmentFieldIndex.fldCreator,
                     "fldPerson",
                     ignoreValues1),
                  "tblPerson"),
               new RecordForeignKey(
                  new RecordForeignKeyField(
                     (int)AssessmentFieldIndex.fldModifiedBy,
                     "fldPerson",
                     ignoreValues1),
                  "tblPerson")
            };
      }

      #endregion Private members
   }
}

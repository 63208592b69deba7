/*
 * Builds, once per process, the fixed description of the tblGroup table: its fields with their
 * default values, a primary key, foreign keys and no indexes. GetInvariantMetadata gathers these
 * pieces from the private builders. The result is held in _invariantInstance and wrapped in a
 * RecordMetadata for Instance, and both properties hand out those same two objects on every call.
 */
using System;

using DalneTor.Metadata;
using FP = DalneTor.Core.FP;

namespace FenlaNor.AMS.Metadata
{
   public static class GroupMetadata
   {
      public const string TableName = "tblGroup";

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
      /// Array order matters, because the foreign keys refer to fields by position: 0 is fldGroup,
      /// 2 fldRegion, 3 fldGroupType, 13 fldCreator and 14 fldModifiedBy. Inserting or moving an
      /// entry shifts those positions, and the numbers in GetForeignKeys must shift with it. Each
      /// entry's second argument gives the field's default, and text fields also take a further
      /// number after their empty default.
      /// </summary>
      private static FieldInvariantMetadata[] GetFields()
      {
         return new FieldInvariantMetadata[]
         {
            new FieldInvariantMetadata("fldGroup",                         FP.UnknownId),
            new FieldInvariantMetadata("fldName",                          "", 75),
            new FieldInvariantMetadata("fldRegion",                        FP.UnknownId),
            new FieldInvariantMetadata("fldGroupType",                     100),
            new FieldInvariantMetadata("fldDateStart",                     FP.UnknownDate),
            new FieldInvariantMetadata("fldDateEnd",                       new DateTime(2020, 12, 31)),
            new FieldInvariantMetadata("fldDateCutOff",                    FP.UnknownDate),
            new FieldInvariantMetadata("fldLevel",                         FP.UnknownId),
            new FieldInvariantMetadata("fldLocation",                      "", 50),
            new FieldInvariantMetadata("fldIsPrivate",                     false),
            new FieldInvariantMetadata("fldIsVisibleToAthletes",           true),
            new FieldInvariantMetadata("fldIsVisibleOnlyToMembers",        false),
            new FieldInvariantMetadata("fldIsActive",                      true),
            new FieldInvariantMetadata("fldCreator",                       FP.UnknownId),
            new FieldInvariantMetadata("fldModifiedBy",                    FP.UnknownId),
            new FieldInvariantMetadata("fldDateCreatedUTC",                FP.UnknownDate),
            new FieldInvariantMetadata("fldDateModifiedUTC",               FP.UnknownDate),
            new FieldInvariantMetadata("fldParentGroupId",                 FP.UnknownId),
            new FieldInvariantMetadata("fldCannotBeDeleted",               false),
            new FieldInvariantMetadata("fldImage",                         FP.UnknownId),
            new FieldInvariantMetadata("fldExternalId1",                   "", 40),
            new FieldInvariantMetadata("fldExternalId2",                   "", 0),
            new FieldInvariantMetadata("fldDescription",                   "", 250),
            new FieldInvariantMetadata("fldBackgroundColor",               0),
            new FieldInvariantMetadata("fldForegroundColor",               0),
            new FieldInvariantMetadata("fldImageDark",                     FP.UnknownId),
            new FieldInvariantMetadata("fldShortName",                     "", 20),
         };
      }

      private static RecordPrimaryKey GetPrimaryKey()
      {
         return new RecordPrimaryKey(1);
      }

      /// <summary>
      /// Returns null rather than an empty array, and RecordInvariantMetadata receives that null as
      /// the table's index list.
      /// </summary>
      private static RecordIndex[] GetIndexes()
      {
         return null;
      }

      /// <summary>
      /// Fields 2 and 3 list -1 as an ignore value, field 14 lists FP.UnknownId, and fields 0 and
      /// 13 list none. The entry for field 3 names fldCode in tblCode and, unlike the others, adds
      /// an empty string, a condition text and a flag.
      /// </summary>
      private static RecordForeignKey[] GetForeignKeys()
      {
         int[] ignoreValues0 = new int[] {-1};
         int[] ignoreValues1 = new int[] {FP.UnknownId};
         
         return new RecordForeignKey[]
         {
            new RecordForeignKey(new RecordForeignKeyField(0, "fldGroup"), "tblGroupMember"),
            new RecordForeignKey(new RecordForeignKeyField(2, "fldRegion", ignoreValues0), "tblRegion"),
            new RecordForeignKey(new RecordForeignKeyField(3, "fldCode", ignoreValues0), "tblCode", "", "fldCodeType=170", true),
            new RecordForeignKey(new RecordForeignKeyField(13, "fldPerson"), "tblPerson"),
            new RecordForeignKey(new RecordForeignKeyField(14, "fldPerson", ignoreValues1), "tblPerson"),
         };
      }

      /// <summary>
      /// Static initializers run in text order, so this line must stay above _instance. If the two
      /// were swapped, _instance would be built from a null invariant.
      /// </summary>
      private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

      /// <summary>
      /// Wraps the same invariant object, so Invariant and Instance both describe one shared table
      /// definition.
      /// </summary>
      private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
   }
}

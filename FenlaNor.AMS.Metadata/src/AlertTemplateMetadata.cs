/*
 * Builds the invariant description of the tblAlertTemplate table once, when the class is
 * initialized: its fields with default values, its primary key, its foreign keys and its indexes,
 * which are null here. GetInvariantMetadata gathers these from the private builder methods, and
 * two static readonly fields cache the results. Invariant hands out that cached
 * RecordInvariantMetadata and Instance hands out a RecordMetadata built from it, so every caller
 * shares the same two objects.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
   /// <summary>
   /// Class AlertTemplateMetadata is used to define the properties of the AlertTemplate table in the database. It contains
   /// metadata required for the database's table's manipulation.
   /// </summary>
   public static class AlertTemplateMetadata
   {
      #region Constants

      /// <summary>
      /// The table name is passed into the invariant metadata and is also public, so callers can
      /// use it without going through Invariant.
      /// </summary>
      public const string TableName = "tblAlertTemplate";

      #endregion

      #region Public Properties

      /// <summary>
      /// This property directs access to the static data members.
      /// </summary>
      public static RecordInvariantMetadata Invariant
      {
         get { return _invariantInstance; }
      }

      /// <summary>
      /// This property returns the instance of the RecordMetadata class.
      /// </summary>
      public static RecordMetadata Instance
      {
         // _instance is built from _invariantInstance. This works because static field
         // initializers run in textual order and _invariantInstance is declared first; swapping
         // the two declarations would pass null to the RecordMetadata constructor.
         get { return _instance; }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// This method creates a new instance of the record's invariant metadata.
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
         // Each entry pairs a column name with its default value; id columns default to
         // FP.UnknownId and date columns to FP.UnknownDate. The foreign keys below refer to fields
         // through integer casts of AlertTemplateFieldIndex, so changing the order of this list
         // without matching that enum could point them at different columns.
         return new FieldInvariantMetadata[]
            {
               new FieldInvariantMetadata("fldAlertTemplate", FP.UnknownId),
               new FieldInvariantMetadata("fldDescription", "", 0),
               new FieldInvariantMetadata("fldUseEmail1", true),
               new FieldInvariantMetadata("fldUseEmail2", false),
               new FieldInvariantMetadata("fldLayout", FP.UnknownId),
               new FieldInvariantMetadata("fldEncodedExpression", "", 0),
               new FieldInvariantMetadata("fldExpressionFieldList", "", 0),
               new FieldInvariantMetadata("fldFieldWatchList", "", 0),
               new FieldInvariantMetadata("fldGroupShortList", "", 0),
               new FieldInvariantMetadata("fldSendOnAdd", true),
               new FieldInvariantMetadata("fldSendOnUpdate", true),
               new FieldInvariantMetadata("fldReportLayout", FP.UnknownId),
               new FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
               new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
               new FieldInvariantMetadata("fldUpdatedBy", FP.UnknownId),
               new FieldInvariantMetadata("fldDateUpdatedUtc", FP.UnknownDate),
               new FieldInvariantMetadata("fldMeOnly", false),
               new FieldInvariantMetadata("fldEnabled", true),
               new FieldInvariantMetadata("fldIncludeReportInEmailBody", false),
               new FieldInvariantMetadata("fldIncludeReportAsAttachment", false),
               new FieldInvariantMetadata("fldIncludeOtherData", false),
               new FieldInvariantMetadata("fldReportGroupIds", "", 0),
               new FieldInvariantMetadata("fldIncludeOtherRows", false),
               new FieldInvariantMetadata("fldSendOnlyIfReportHasResults", false),
               new FieldInvariantMetadata("fldSubject", "", 0),
               new FieldInvariantMetadata("fldUsePushNotifications", false),
               new FieldInvariantMetadata("fldPushNotificationBody", "", 0)
            };
      }

      private static RecordPrimaryKey GetPrimaryKey()
      {
         return
            new RecordPrimaryKey(1);
      }

      private static RecordIndex[] GetIndexes()
      {
         // Null rather than an empty array, so RecordInvariantMetadata receives no index list for
         // this table.
         return null;
      }

      #region Foreign Keys

      private static RecordForeignKey[] GetForeignKeys()
      {
        // Four foreign keys: fldCreatedBy and fldUpdatedBy both point to fldPerson in tblPerson,
        // fldLayout points to tblLayout and fldReportLayout points to tblReportLayout. Each key
        // takes its local field by the integer value of its AlertTemplateFieldIndex member.
        return new RecordForeignKey[]
          {
            new RecordForeignKey(
              new RecordForeignKeyField((int)AlertTemplateFieldIndex.fldCreatedBy, "fldPerson"),
              "tblPerson"),
            new RecordForeignKey(
              new RecordForeignKeyField((int)AlertTemplateFieldIndex.fldUpdatedBy, "fldPerson"),
              "tblPerson"),
            new RecordForeignKey(
              new RecordForeignKeyField((int)AlertTemplateFieldIndex.fldLayout, "fldLayout"),
              "tblLayout"),
            new RecordForeignKey(
              new RecordForeignKeyField((int)AlertTemplateFieldIndex.fldReportLayout, "fldReportLayout"),
              "tblReportLayout")
          };
      }

      #endregion

      #endregion

      #region Private Fields

      /// <summary>
      /// The primary instance of this class's metadata.
      /// </summary>
      private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

      /// <summary>
      /// The primary instance of this class's metadata.
      /// </summary>
      private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

      #endregion

   }
}

/*
 * Describes the tblAlert table once, in static readonly fields: its ordered column list with
 * defaults, primary key, foreign keys and no indexes. It then wraps that description in a
 * RecordMetadata. Alert builds and validates its records against Invariant, and an entry's
 * position in the field array is the index Alert's properties use. The two static fields are
 * initialised in textual order, and the second one reads the first.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class AlertMetadata
	{
		/// <summary>
		/// Table name passed to the invariant metadata, and public for callers that need it.
		/// </summary>
		public const string TableName = "tblAlert";
		#region Create

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// An entry's position is its field index, e.g. fldAlert is 0 and fldIsAutoAssigned is
			// 31. The second argument is the default, such as true for fldUseEmail1 and
			// fldSendOnAdd. Inserting in the middle would shift every later index in Alert.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldAlert", FP.UnknownId),
				new FieldInvariantMetadata("fldDescription", "", 0),
				new FieldInvariantMetadata("fldPerson", FP.UnknownId),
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
				new FieldInvariantMetadata("fldRoleMembership", FP.UnknownId),
				new FieldInvariantMetadata("fldMeOnly", false),
				new FieldInvariantMetadata("fldEnabled", true),
				new FieldInvariantMetadata("fldIncludeReportInEmailBody", false),
				new FieldInvariantMetadata("fldIncludeReportAsAttachment", false),
				new FieldInvariantMetadata("fldIncludeOtherData", false),
				new FieldInvariantMetadata("fldAlertTemplateId", FP.UnknownId),
				new FieldInvariantMetadata("fldReportGroupIds", "", 0),
				new FieldInvariantMetadata("fldIncludeOtherRows", false),
				new FieldInvariantMetadata("fldHighImportance", false),
				new FieldInvariantMetadata("fldSendOnlyIfReportHasResults", false),
				new FieldInvariantMetadata("fldSubject", "", 0),
				new FieldInvariantMetadata("fldUsePushNotifications", false),
				new FieldInvariantMetadata("fldPushNotificationBody", "", 0),
				new FieldInvariantMetadata("fldIsAutoAssigned", false)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Returns null, so the invariant metadata gets no index definitions for this table.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Only the report layout key gets this ignore list. The other foreign keys are built
			// without one.
			int[] ignoreValues = new int[] { FP.UnknownId };
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(13, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(15, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(5, "fldLayout"), "tblLayout"),
				new RecordForeignKey(new RecordForeignKeyField(12, "fldReportLayout", ignoreValues), "tblReportLayout"),
				new RecordForeignKey(new RecordForeignKeyField(17, "fldId"), "tblRoleMember"),
			};
		}

		#endregion Create

		#region Instance

		/// <summary>
		/// Must stay above _instance. Static initialisers run in textual order, and _instance is
		/// built from this value.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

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

		#endregion Instance
	}
}

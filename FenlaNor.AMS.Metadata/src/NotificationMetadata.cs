/*
 * Builds the notification table's schema once, when the type is first initialised: its fields with
 * defaults, key, foreign keys and indexes. The static readonly fields run the private builders,
 * and Invariant and Instance hand out those shared objects to the ORM helpers and record wrappers.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class NotificationMetadata
	{
		public const string TableName = "tblNotification";

		public static RecordInvariantMetadata Invariant => _invariantInstance;
		public static RecordMetadata Instance => _instance;

		private static RecordInvariantMetadata GetInvariantMetadata() =>
			new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());

		/// <summary>
		/// The order of this array sets each field's index, so it has to stay in step with
		/// NotificationFieldIndex. Inserting or moving an entry shifts every later index and the
		/// positions used in the indexes and foreign keys below. String fields take an extra number
		/// after their empty default.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() => new[]
		{
			new FieldInvariantMetadata("fldNotification", FP.UnknownId),
			new FieldInvariantMetadata("fldType", FP.UnknownId),
			new FieldInvariantMetadata("fldItemId", FP.UnknownId),
			new FieldInvariantMetadata("fldRecipient", FP.UnknownId),
			new FieldInvariantMetadata("fldEmail", "", 64),
			new FieldInvariantMetadata("fldDateSentUTC", FP.UnknownDate),
			new FieldInvariantMetadata("fldSender", FP.UnknownId),
			new FieldInvariantMetadata("fldSubject", "", 0),
			new FieldInvariantMetadata("fldContent", "", 0),
			new FieldInvariantMetadata("fldMessageTemplate", FP.UnknownId),
			new FieldInvariantMetadata("fldMechanism", FP.UnknownId),
			new FieldInvariantMetadata("fldIsRead", false),
			new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
			new FieldInvariantMetadata("fldModifiedById", FP.UnknownId),
			new FieldInvariantMetadata("fldThreadId", FP.UnknownId),
			new FieldInvariantMetadata("fldFirstName", "", 30),
			new FieldInvariantMetadata("fldLastName", "", 30),
			new FieldInvariantMetadata("fldIsDeletedBySender", false),
			new FieldInvariantMetadata("fldIsDeletedByRecipient", false),
		};

		private static RecordPrimaryKey GetPrimaryKey() =>
			new RecordPrimaryKey(1);

		/// <summary>
		/// Entries are field positions in the array above. {1, 2} covers fldType and fldItemId.
		/// {10, 3, 11} covers fldMechanism, fldRecipient and fldIsRead. {6} with {3} covers
		/// fldSender, with fldRecipient in a second list.
		/// </summary>
		private static RecordIndex[] GetIndexes() => new[]
		{
			new RecordIndex(new[] { 1, 2 }),
			new RecordIndex(new[] { 10, 3, 11 }),
			new RecordIndex(new[] { 6 }, new[] { 3 }),
		};

		private static RecordForeignKey[] GetForeignKeys()
		{
			// One shared list, so both foreign keys treat FP.UnknownId as a value to ignore.
			var ignoreValues = new[] { FP.UnknownId };

			// Position 3 (fldRecipient) and position 6 (fldSender) both point at fldPerson in
			// tblPerson.
			return new[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField( 3, "fldPerson", ignoreValues),
					"tblPerson"),
				new RecordForeignKey(
					new RecordForeignKeyField( 6, "fldPerson", ignoreValues),
					"tblPerson"),
			};
		}

		/// <summary>
		/// Static field initialisers run in textual order, so this is built before _instance reads
		/// it. Swapping the two would hand RecordMetadata a null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance); // note: must be declared after _invariantInstance
	}
}

/*
 * Describes the tblPersonScheduleItem table once and holds that description in static fields: its
 * fields with default values and string lengths, its primary key, its foreign keys and an index.
 * Invariant exposes the raw description, and Instance wraps the same object in RecordMetadata.
 * PersonScheduleItem checks records against Invariant and reads fields by their position here.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class PersonScheduleItemMetadata
	{
		public const string TableName = "tblPersonScheduleItem";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		/// <summary>
		/// Called only from the static initializer of _invariantInstance, so the arrays are built
		/// once per process.
		/// </summary>
		static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		/// <summary>
		/// The array order defines the positions used by the PersonScheduleItem properties, so
		/// inserting or reordering an entry shifts every later accessor. String fields take a
		/// default value and a length; fldNotes is given length 0.
		/// </summary>
		static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldPersonScheduleItem", 0),
					new FieldInvariantMetadata("fldPerson", 0),
					new FieldInvariantMetadata("fldName", "", 100),
					new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
					new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
					new FieldInvariantMetadata("fldType", 0),
					new FieldInvariantMetadata("fldSinglesWins", 0),
					new FieldInvariantMetadata("fldSinglesLosses", 0),
					new FieldInvariantMetadata("fldDoublesWins", 0),
					new FieldInvariantMetadata("fldDoublesLosses", 0),
					new FieldInvariantMetadata("fldValue1", 0),
					new FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
					new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
					new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldLocation", "", 50),
					new FieldInvariantMetadata("fldNotes", "", 0),
					new FieldInvariantMetadata("fldState", "", 30),
					new FieldInvariantMetadata("fldPredictedRPE", 0),
					new FieldInvariantMetadata("fldTimeMinutes", 0),
					new FieldInvariantMetadata("fldEntityType", (byte)0),
					new FieldInvariantMetadata("fldImportanceRating", 0),
				};
		}

		static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(
				1
				);
		}

		static RecordIndex[] GetIndexes()
		{
			return new[] {
				new RecordIndex(new[] { 1 })
			};
		}

		static RecordForeignKey[] GetForeignKeys()
		{
			return new[] {
				new RecordForeignKey(new RecordForeignKeyField(11, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(13, "fldPerson", new[] { FP.UnknownId }), "tblPerson")
			};
		}

		/// <summary>
		/// Static initializers run in textual order, so this must stay above _instance, which reads
		/// it; reversed, _instance would receive null.
		/// </summary>
		static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}

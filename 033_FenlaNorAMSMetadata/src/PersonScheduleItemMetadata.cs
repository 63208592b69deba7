using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Column order in GetFields defines the index positions used by PersonScheduleItem; inserting
	/// or reordering a field shifts every later property.
	/// </summary>
	public static class PersonScheduleItemMetadata
	{
		public const string TableName = "tblPersonScheduleItem";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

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
		/// String fields give a default and a maximum length; date fields default to
		/// FP.UnknownDate; a numeric default sets the field's type from that value.
		/// </summary>
		static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldPersonScheduleItem", FieldTypes.Int32),
					new FieldInvariantMetadata("fldPerson", FieldTypes.Int32),
					new FieldInvariantMetadata("fldName", "", 100),
					new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
					new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
					new FieldInvariantMetadata("fldType", FieldTypes.Int32),
					new FieldInvariantMetadata("fldSinglesWins", 0),
					new FieldInvariantMetadata("fldSinglesLosses", 0),
					new FieldInvariantMetadata("fldDoublesWins", 0),
					new FieldInvariantMetadata("fldDoublesLosses", 0),
					new FieldInvariantMetadata("fldValue1", FieldTypes.Int32),
					new FieldInvariantMetadata("fldCreatedBy", FieldTypes.Int32),
					new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldModifiedBy", FieldTypes.Int32),
					new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldLocation", "", 50),
					new FieldInvariantMetadata("fldNotes", "", 0),
					new FieldInvariantMetadata("fldState", "", 30),
					new FieldInvariantMetadata("fldPredictedRPE", FieldTypes.Int32),
					new FieldInvariantMetadata("fldTimeMinutes", 0),
					new FieldInvariantMetadata("fldEntityType", FieldTypes.Byte),
					new FieldInvariantMetadata("fldImportanceRating", FieldTypes.Int32),
				};
		}

		static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(
				idIndex: 1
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
				new RecordForeignKey(new RecordForeignKeyField(13, "fldPerson", new[] { 28 }), "tblPerson")
			};
		}

		/// <summary>
		/// Field order matters: _invariantInstance must be initialised before _instance, which is
		/// built from it.
		/// </summary>
		static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}

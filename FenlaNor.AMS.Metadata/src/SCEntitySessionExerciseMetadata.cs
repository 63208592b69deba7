/*
 * Builds, once when the class is first used, the static description of tblSCEntitySessionExercise:
 * nine fields with defaults, a key, indexes and foreign keys, exposed as Invariant and as a
 * RecordMetadata wrapped around it.
 */
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class SCEntitySessionExerciseMetadata
	{
		public const string TableName = "tblSCEntitySessionExercise";

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}
		#region Private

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

		private static FieldInvariantMetadata[] GetFields()
		{
			// Field order sets the positions that the key, index and foreign-key entries refer to
			// by number. Only fldName has a third argument, 530.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldEntitySessionExerciseId", FP.UnknownId),
				new FieldInvariantMetadata("fldPersonSessionId", FP.UnknownId),
				new FieldInvariantMetadata("fldName", "", 530),
				new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
				new FieldInvariantMetadata("fldSortOrder", 0),
				new FieldInvariantMetadata("fldExerciseId", FP.UnknownId)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			return new RecordIndex[]
			{
				new RecordIndex(new int [] { 1 }, new int [] { 2, 3, 4, 5, 6, 7, 8 }),
				new RecordIndex(new int [] { 2 })
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Only the two tblPerson links get FP.UnknownId as an ignore value. Position 1 pairs
			// with fldPersonSessionId, the second entry of GetFields.
			int [] ignoreValues = new int[]{ FP.UnknownId };

			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(1, "fldPersonSessionId"), "tblSCPersonSession"),
				new RecordForeignKey(new RecordForeignKeyField(3, "fldPerson", ignoreValues), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(4, "fldPerson", ignoreValues), "tblPerson")
			};
		}
		#endregion
		#region Private

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is built before
		/// _instance uses it; swapping the two lines would pass null to RecordMetadata.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		#endregion
	}
}

/*
 * Describes the table of current exercise field values for the DalneTor metadata layer. It has the
 * history table's columns minus fldHistoryId, a primary key built with 2, one index and the same
 * two foreign keys. The description is built once during type initialization and shared through
 * Invariant and Instance.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	#region Metadata

	public static class SCEntitySessionExerciseFieldMetadata
	{
		public const string TableName = "tblSCEntitySessionExerciseField";

		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldEntitySessionExerciseId", FP.UnknownId),
				new FieldInvariantMetadata("fldExerciseFieldId", FP.UnknownId),
				new FieldInvariantMetadata("fldEntitySessionId", FP.UnknownId),
				new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
				new FieldInvariantMetadata("fldFloatValue", 28d),
				new FieldInvariantMetadata("fldStringValue", "", 0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The count is one less than the history table's 3, which matches that table's extra
			// fldHistoryId column.
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			// The single index puts fldEntitySessionId in the first array and the three value
			// fields in the second, each as its enum position cast to int.
			return new RecordIndex[]
			{
				new RecordIndex(new int[] { (int)SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionId }, new int[] { (int)SCEntitySessionExerciseFieldFieldIndex.fldIntegerValue, (int)SCEntitySessionExerciseFieldFieldIndex.fldFloatValue, (int)SCEntitySessionExerciseFieldFieldIndex.fldStringValue }),
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Same two foreign keys as the history table, but positions come from
			// SCEntitySessionExerciseFieldFieldIndex and so follow this table's field order.
			return new RecordForeignKey[]
			{
				// Foreign key: PersonSessionId -> tblSCPersonSession
				new RecordForeignKey(
					new RecordForeignKeyField((int)SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionId, "fldPersonSessionId"),
					"tblSCPersonSession"
				),

				// Foreign key: EntitySessionExerciseId -> tblSCEntitySessionExercise
				new RecordForeignKey(
					new RecordForeignKeyField((int)SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId, "fldEntitySessionExerciseId",
						new int[]
						{
							FP.UnknownId,
						}),
					"tblSCEntitySessionExercise"
				),
			};
		}

		/// <summary>
		/// Kept in this order so _invariantInstance exists before _instance is built from it.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}

	#endregion
}

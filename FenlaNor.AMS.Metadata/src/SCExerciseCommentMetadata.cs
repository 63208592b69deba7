/*
 * Builds the table metadata once, at type initialization. Seven fields, a primary key, one foreign
 * key and a null index array go into a RecordInvariantMetadata, which is then wrapped in a
 * RecordMetadata.
 */
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Contains invariant metadata for the tblSCExerciseComment table and also
	/// singleton instance for the table metadata itself.
	/// </summary>
	public static class SCExerciseCommentMetadata
	{
		public const string TableName = "tblSCExerciseComment";

		static readonly RecordInvariantMetadata _invariantInstance =
			GetInvariantMetadata();

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is already set when this
		/// line runs; declaring this field above it would pass null.
		/// </summary>
		static readonly RecordMetadata _instance =
			new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

		static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		static FieldInvariantMetadata[] GetFields()
		{
			// Array order fixes each field's position, and both the SCExerciseComment property
			// indexes and the foreign key below rely on that order.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldExerciseCommentId", FP.UnknownId),
				new FieldInvariantMetadata("fldExerciseId", FP.UnknownId),
				new FieldInvariantMetadata("fldText", "", 1000),
				new FieldInvariantMetadata("fldCreatorId", 0),
				new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
				new FieldInvariantMetadata("fldModifierId", 0),
				new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate)
			};
		}

		static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		static RecordIndex[] GetIndexes()
		{
			return null;
		}

		static RecordForeignKey[] GetForeignKeys()
		{
			// Position 1 in the foreign key field is fldExerciseId in the field list above, and it
			// is linked to tblSCExercise.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(1, "fldExerciseId"), "tblSCExercise"),
			};
		}
	}
}

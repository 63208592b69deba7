/*
 * Builds the metadata for the "tblPerson2DepthChart" table once per process, through static
 * readonly initializers: three fields with default values, a primary key, two foreign keys and no
 * indexes. Invariant exposes that shared object, and Instance exposes a RecordMetadata built from
 * it. Person2DepthChart uses Invariant to create and validate its RecordData, so the field order
 * here must match the indexes 0 to 2 that its properties read.
 */
namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Core;
	using DalneTor.Metadata;


	/// <summary>
	/// Provides metadata about the database table "tblPerson2DepthChart".
	/// </summary>
	public static class Person2DepthChartMetadata
		{
				/// <summary>
		/// The database table name.
		/// </summary>
		public const string TableName = "tblPerson2DepthChart";

				/// <summary>
		/// Invariant metadata for the database table.
		/// </summary>
		public static RecordInvariantMetadata Invariant {
			get {
				return _invariantInstance;
			}
		}

				/// <summary>
		/// Metadata for the database table.
		/// </summary>
		public static RecordMetadata Instance {
			get {
				return _instance;
			}
		}

		#region Instances

		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Static fields initialize in textual order, so this must stay below _invariantInstance or
		/// it would be built from null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		#endregion

		#region Helpers

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldPerson", 0),
				new FieldInvariantMetadata("fldDepthChart", FP.UnknownId),
				new FieldInvariantMetadata("fldCanEdit", false),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

				private static RecordForeignKey[] GetForeignKeys()
		{
			// Each foreign key pairs a field index with the same field's name from GetFields, so
			// both must change together.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(0, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(1, "fldDepthChart"), "tblDepthChart"),
			};
		}

		#endregion

	}
}

/*
 * Describes tblGroup2DepthChart for the metadata layer: two fields, a primary key, no indexes, and
 * a foreign key from each field to its parent table. The description is built once by static
 * initializers and exposed through Invariant and through a RecordMetadata built on top of it.
 */
using DalneTor.Core;
namespace FenlaNor.AMS.Metadata
{
	// ReSharper disable RedundantStringFormatCall
	using DalneTor.Metadata;

	public static class Group2DepthChartMetadata
	{
		public const string TableName = "tblGroup2DepthChart";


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
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			return new[]
			{
				new FieldInvariantMetadata("fldGroup", FP.UnknownId),
				new FieldInvariantMetadata("fldDepthChart", FP.UnknownId)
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

		/// <summary>
		/// Field positions 0 and 1 here must match the field order in GetFields.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			return new []
			{
				new RecordForeignKey(new RecordForeignKeyField(0, "fldGroup"), "tblGroup"),
				new RecordForeignKey(new RecordForeignKeyField(1, "fldDepthChart"), "tblDepthChart")
			};
		}


		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Must stay below _invariantInstance, because static initializers run in source order and
		/// moving it up would build it from null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}

/*
 * Builds, once per process, the static table description for tblTestField: five fields, a primary
 * key, one foreign key on fldTest to tblTest, and no indexes. It is exposed both as the invariant
 * metadata and as a RecordMetadata wrapping it.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;
// ReSharper disable InconsistentNaming

namespace FenlaNor.AMS.Metadata
{
	public static class AssessmentFieldMetadata
	{
		// Table layout
		public const string TableName = "tblTestField"; // Default table name

		public static RecordInvariantMetadata Invariant
		{
			get { return _invariantInstance; }
		}
		
		public static RecordMetadata Instance
		{
			get { return _instance; }
		}

	    // Construction
	    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
	    /// <summary>
	    /// Static initializers run in textual order, so _invariantInstance is already set when this
	    /// one runs; swapping the two lines would hand null to RecordMetadata.
	    /// </summary>
	    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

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
			return new[] {
				new FieldInvariantMetadata("fldTest", 0), // 0
				new FieldInvariantMetadata("fldId", FP.UnknownId), // 1
				new FieldInvariantMetadata("fldStringValue", "", 0), // 2
				new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId), // 3
				new FieldInvariantMetadata("fldFloatValue", 28d) // 4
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
			return new[] {
				new RecordForeignKey(new RecordForeignKeyField(0, "fldTest"), "tblTest")
			};
		}
	}
}

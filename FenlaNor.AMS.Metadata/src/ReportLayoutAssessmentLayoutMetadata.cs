/*
 * Builds, once in static field initializers, the schema description for
 * tblReportLayoutAssessmentLayout: three fields each declared with FP.UnknownId or false, a
 * primary key and two foreign keys, then wraps it in a RecordMetadata.
 */
namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Core;
	using DalneTor.Metadata;


	public static class ReportLayoutAssessmentLayoutMetadata
	{
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Declared after _invariantInstance because static initializers run in textual order;
		/// swapped, this would receive null.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		public const string TableName = "tblReportLayoutAssessmentLayout";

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
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldReportLayout", FP.UnknownId),
				new FieldInvariantMetadata("fldAssessmentLayout", FP.UnknownId),
				new FieldInvariantMetadata("fldIncludeAllLayoutFields", false),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared; null is passed on to RecordInvariantMetadata.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// The 0 and 1 here match the positions of fldReportLayout and fldAssessmentLayout in
			// GetFields, so reordering fields means updating these.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField(0, "fldReportLayout"), "tblReportLayout"),
				new RecordForeignKey(
					new RecordForeignKeyField(1, "fldLayout", new[] { -1 }), "tblLayout"),
			};
		}
	}
}

/*
 * Static description of the tblReportLayoutChartSettings table: 27 fields, a primary key, one
 * foreign key and no indexes. It is built once into a RecordInvariantMetadata and a RecordMetadata
 * that wraps it. ReportLayoutChartSettings uses Invariant both to create new records and to
 * validate records it is given.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class ReportLayoutChartSettingsMetadata
	{
		public const string TableName = "tblReportLayoutChartSettings";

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

		/// <summary>
		/// Static initializers run in textual order, so this field must stay above _instance, which
		/// is built from it. If it were moved below, _instance would receive null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		/// <summary>
		/// One entry per column, each giving a name and a value of the column's type; each entry
		/// has a matching property on ReportLayoutChartSettings.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldChartSettings", FP.UnknownId),
				new FieldInvariantMetadata("fldReportLayout", FP.UnknownId),
				new FieldInvariantMetadata("fldName", "", 255),
				new FieldInvariantMetadata("fldChartViewType", 28),
				new FieldInvariantMetadata("fldSeriesHeading", "", 255),
				new FieldInvariantMetadata("fldArgumentHeading", "", 0),
				new FieldInvariantMetadata("fldValueHeading", "", 0),
				new FieldInvariantMetadata("fldWidth", 0.0),
				new FieldInvariantMetadata("fldHeight", 0.0),
				new FieldInvariantMetadata("fldShowLabels", false),
				new FieldInvariantMetadata("fldShowEmptyValues", false),
				new FieldInvariantMetadata("fldTitle", "", 255),
				new FieldInvariantMetadata("fldXTitle", "", 255),
				new FieldInvariantMetadata("fldYTitle", "", 255),
				new FieldInvariantMetadata("fldXLabelArrangement", 28),
				new FieldInvariantMetadata("fldLegendPosition", 28),
				new FieldInvariantMetadata("fldPalette", "", 255),
				new FieldInvariantMetadata("fldAppearanceName", "", 255),
				new FieldInvariantMetadata("fldMinValue", -1000.0),
				new FieldInvariantMetadata("fldMaxValue", 1000.0),
				new FieldInvariantMetadata("fldShowBenchmarksIfAvailable", false),
				new FieldInvariantMetadata("fldShowBenchmarksInLegend", false),
				new FieldInvariantMetadata("fldColorBarsAsPerBenchMarks", false),
				new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
				new FieldInvariantMetadata("fldDateModified", FP.UnknownDate),
				new FieldInvariantMetadata("fldModifier", FP.UnknownId)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The key is the single field fldReportLayout, not fldChartSettings; the same field is
			// also the foreign key below.
			return new RecordPrimaryKey((int)ReportLayoutChartSettingsFieldIndex.fldReportLayout);
		}


		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared; null is passed to RecordInvariantMetadata instead of an
			// empty array.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// The one foreign key makes fldReportLayout, given both by enum index and by column
			// name, refer to tblReportLayout.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField(
						(int)ReportLayoutChartSettingsFieldIndex.fldReportLayout,
						"fldReportLayout"),
					"tblReportLayout")
			};
		}
	}
}

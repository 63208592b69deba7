/*
 * Typed wrapper over one RecordData record shaped by the chart-settings invariant metadata. Each
 * property reads or writes one field by casting a ReportLayoutChartSettingsFieldIndex value to int
 * and calling the matching typed getter or setter. The object holds no state beyond that record,
 * so the RecordData property returns the same instance the properties change.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Text;

namespace FenlaNor.AMS.Metadata
{
	public sealed class ReportLayoutChartSettings
	{
		/// <summary>
		/// The only backing store. It is readonly, so an instance always wraps the record it was
		/// created with, though that record's field values can still change.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Builds a new record from ReportLayoutChartSettingsMetadata.Invariant instead of taking
		/// one from the caller.
		/// </summary>
		public ReportLayoutChartSettings()
		{
			_data = new RecordData(ReportLayoutChartSettingsMetadata.Invariant);
		}

		/// <summary>
		/// Wraps an existing record. The record first goes to Utilities.ValidateRecordData together
		/// with this type's invariant, and is then stored itself, not copied, so the caller and
		/// this object share it.
		/// </summary>
		public ReportLayoutChartSettings(RecordData data)
		{
			Utilities.ValidateRecordData(data, ReportLayoutChartSettingsMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// A function from RecordData to this type, the same shape the ORM code passes to
		/// Utilities.ConvertAll as ReportLayoutAssessmentLayout.Create.
		/// </summary>
		public static ReportLayoutChartSettings Create(RecordData data)
		{
			return new ReportLayoutChartSettings(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// Wraps _data.Clone() instead of _data itself. Because it goes through Create, the copy
		/// also passes through the validating constructor.
		/// </summary>
		public ReportLayoutChartSettings Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Backed by fldChartSettings, although the table's primary key in the metadata is
		/// fldReportLayout, not this field.
		/// </summary>
		public int ChartSettingsId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldChartSettings); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldChartSettings, value); }
		}

		/// <summary>
		/// Backed by fldReportLayout, which the metadata uses both as the primary key and as the
		/// foreign key to tblReportLayout.
		/// </summary>
		public int ReportLayoutId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldReportLayout); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldReportLayout, value); }
		}

		public string Name
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldName); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldName, value); }
		}

		/// <summary>
		/// Stored as a plain int with no range check here, so any int is accepted.
		/// </summary>
		public int ChartViewType
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldChartViewType); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldChartViewType, value); }
		}

		public string SeriesHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldSeriesHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldSeriesHeading, value); }
		}

		public string ArgumentHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldArgumentHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldArgumentHeading, value); }
		}

		public string ValueHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldValueHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldValueHeading, value); }
		}

		/// <summary>
		/// Width and Height are doubles written straight through, with no conversion or validation.
		/// </summary>
		public double Width
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.fldWidth); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.fldWidth, value); }
		}

		public double Height
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.fldHeight); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.fldHeight, value); }
		}

		public bool ShowLabels
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowLabels); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowLabels, value); }
		}

		public bool ShowEmptyValues
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowEmptyValues); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowEmptyValues, value); }
		}

		public string Title
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldTitle); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldTitle, value); }
		}

		public string XTitle
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldXTitle); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldXTitle, value); }
		}

		public string YTitle
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldYTitle); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldYTitle, value); }
		}

		public int XLabelArrangement
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldXLabelArrangement); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldXLabelArrangement, value); }
		}

		public int LegendPosition
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldLegendPosition); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldLegendPosition, value); }
		}

		public string Palette
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldPalette); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldPalette, value); }
		}

		public string AppearanceName
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.fldAppearanceName); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.fldAppearanceName, value); }
		}

		/// <summary>
		/// MinValue and MaxValue are set independently, and nothing here keeps MinValue below
		/// MaxValue. The metadata lists -1000.0 and 1000.0 for these two fields.
		/// </summary>
		public double MinValue
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.fldMinValue); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.fldMinValue, value); }
		}

		public double MaxValue
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.fldMaxValue); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.fldMaxValue, value); }
		}

		public bool ShowBenchmarksIfAvailable
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowBenchmarksIfAvailable); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowBenchmarksIfAvailable, value); }
		}

		public bool ShowBenchmarksInLegend
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowBenchmarksInLegend); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldShowBenchmarksInLegend, value); }
		}

		public bool ColorBarsAsPerBenchMarks
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldColorBarsAsPerBenchMarks); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.fldColorBarsAsPerBenchMarks, value); }
		}

		/// <summary>
		/// Despite the Utc suffix, the getter returns the stored DateTime as it is, and the setter
		/// stores value without converting it or checking its Kind.
		/// </summary>
		public DateTime DateCreatedUtc
		{
			get { return _data.GetDateTime((int)ReportLayoutChartSettingsFieldIndex.fldDateCreated); }
			set { _data.SetDateTime((int)ReportLayoutChartSettingsFieldIndex.fldDateCreated, value); }
		}

		/// <summary>
		/// Reads fldCreator as an int, in the same form that ModifierId reads fldModifier.
		/// </summary>
		public int Creator
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldCreator); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldCreator, value); }
		}

		public DateTime DateModifiedUtc
		{
			get { return _data.GetDateTime((int)ReportLayoutChartSettingsFieldIndex.fldDateModified); }
			set { _data.SetDateTime((int)ReportLayoutChartSettingsFieldIndex.fldDateModified, value); }
		}

		public int ModifierId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.fldModifier); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.fldModifier, value); }
		}
	}
}

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Text;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Typed wrapper over a single RecordData. Every property reads and writes _data by field
	/// position and keeps no other state, so this object and its RecordData never disagree.
	/// </summary>
	public sealed class ReportLayoutChartSettings
	{
		private readonly RecordData _data;

		public ReportLayoutChartSettings()
		{
			_data = new RecordData(ReportLayoutChartSettingsMetadata.Invariant);
		}

		/// <summary>
		/// The record is validated against the chart settings metadata and then kept by reference,
		/// not copied. Later changes made through this wrapper show up in the caller's RecordData,
		/// and the reverse is also true.
		/// </summary>
		public ReportLayoutChartSettings(RecordData data)
		{
			Utilities.ValidateRecordData(data, ReportLayoutChartSettingsMetadata.Invariant);
			_data = data;
		}

		public static ReportLayoutChartSettings Create(RecordData data)
		{
			return new ReportLayoutChartSettings(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary>
		/// The clone goes through Create, so the cloned data is validated against the metadata
		/// again.
		/// </summary>
		public ReportLayoutChartSettings Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// This id is not the record's primary key; the metadata keys on ReportLayoutId instead.
		/// </summary>
		public int ChartSettingsId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.ChartSettingsId); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.ChartSettingsId, value); }
		}

		/// <summary>
		/// This is the primary key and also the foreign key to tblReportLayout. Changing it changes
		/// which row Update and Delete act on.
		/// </summary>
		public int ReportLayoutId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.ReportLayoutId); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.ReportLayoutId, value); }
		}

		public string Name
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.Name); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.Name, value); }
		}

		public int ChartViewType
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.ChartViewType); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.ChartViewType, value); }
		}

		public string SeriesHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.SeriesHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.SeriesHeading, value); }
		}

		public string ArgumentHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.ArgumentHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.ArgumentHeading, value); }
		}

		public string ValueHeading
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.ValueHeading); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.ValueHeading, value); }
		}

		public double Width
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.Width); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.Width, value); }
		}

		public double Height
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.Height); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.Height, value); }
		}

		public bool ShowLabels
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowLabels); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowLabels, value); }
		}

		public bool ShowEmptyValues
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowEmptyValues); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowEmptyValues, value); }
		}

		public string Title
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.Title); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.Title, value); }
		}

		public string XTitle
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.XTitle); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.XTitle, value); }
		}

		public string YTitle
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.YTitle); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.YTitle, value); }
		}

		public int XLabelArrangement
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.XLabelArrangement); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.XLabelArrangement, value); }
		}

		public int LegendPosition
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.LegendPosition); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.LegendPosition, value); }
		}

		public string Palette
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.Palette); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.Palette, value); }
		}

		public string AppearanceName
		{
			get { return _data.GetString((int)ReportLayoutChartSettingsFieldIndex.AppearanceName); }
			set { _data.SetString((int)ReportLayoutChartSettingsFieldIndex.AppearanceName, value); }
		}

		/// <summary>
		/// When unset, this holds the metadata default of -1000.0.
		/// </summary>
		public double MinValue
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.MinValue); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.MinValue, value); }
		}

		/// <summary>
		/// When unset, this holds the metadata default of 1000.0.
		/// </summary>
		public double MaxValue
		{
			get { return _data.GetDouble((int)ReportLayoutChartSettingsFieldIndex.MaxValue); }
			set { _data.SetDouble((int)ReportLayoutChartSettingsFieldIndex.MaxValue, value); }
		}

		public bool ShowBenchmarksIfAvailable
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowBenchmarksIfAvailable); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowBenchmarksIfAvailable, value); }
		}

		public bool ShowBenchmarksInLegend
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowBenchmarksInLegend); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.ShowBenchmarksInLegend, value); }
		}

		public bool ColorBarsAsPerBenchMarks
		{
			get { return _data.GetBoolean((int)ReportLayoutChartSettingsFieldIndex.ColorBarsAsPerBenchMarks); }
			set { _data.SetBoolean((int)ReportLayoutChartSettingsFieldIndex.ColorBarsAsPerBenchMarks, value); }
		}

		/// <summary>
		/// Stored in fldDateCreated. "Utc" appears only in the property name; the value is stored
		/// as given, with no conversion.
		/// </summary>
		public DateTime DateCreatedUtc
		{
			get { return _data.GetDateTime((int)ReportLayoutChartSettingsFieldIndex.DateCreatedUtc); }
			set { _data.SetDateTime((int)ReportLayoutChartSettingsFieldIndex.DateCreatedUtc, value); }
		}

		public int Creator
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.Creator); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.Creator, value); }
		}

		/// <summary>
		/// Stored in fldDateModified, as given, with no conversion.
		/// </summary>
		public DateTime DateModifiedUtc
		{
			get { return _data.GetDateTime((int)ReportLayoutChartSettingsFieldIndex.DateModifiedUtc); }
			set { _data.SetDateTime((int)ReportLayoutChartSettingsFieldIndex.DateModifiedUtc, value); }
		}

		public int ModifierId
		{
			get { return _data.GetInt32((int)ReportLayoutChartSettingsFieldIndex.ModifierId); }
			set { _data.SetInt32((int)ReportLayoutChartSettingsFieldIndex.ModifierId, value); }
		}
	}
}

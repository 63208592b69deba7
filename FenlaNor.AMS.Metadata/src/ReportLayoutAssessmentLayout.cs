/*
 * Typed view over a RecordData for the tblReportLayoutAssessmentLayout record, linking one report
 * layout to one assessment layout with a flag. It follows the ReportLayout pattern: build fresh
 * from the invariant metadata, or validate supplied data, then read and write by slot.
 */
namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Metadata;
	using DalneTor.Utilities;
	using System;
	using System.Data;

	public sealed class ReportLayoutAssessmentLayout
	{
		private readonly RecordData _data;

		public ReportLayoutAssessmentLayout()
		{
			_data = new RecordData(ReportLayoutAssessmentLayoutMetadata.Invariant);
		}

		public ReportLayoutAssessmentLayout(RecordData data)
		{
			Utilities.ValidateRecordData(data, ReportLayoutAssessmentLayoutMetadata.Invariant);
			_data = data;
		}

		public static ReportLayoutAssessmentLayout Create(RecordData data)
		{
			return new ReportLayoutAssessmentLayout(data);
		}

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		public ReportLayoutAssessmentLayout Clone()
		{
			return Create(_data.Clone());
		}

		/// <summary>
		/// Slots 0, 1 and 2 line up with fldReportLayout, fldAssessmentLayout and
		/// fldIncludeAllLayoutFields in the metadata's field array.
		/// </summary>
		public Int32 ReportLayoutId
		{
			get
			{
				return checked(_data.GetInt32(0));
			}

			set
			{
				_data.SetInt32(0, value);
			}
		}

		public Int32 AssessmentLayoutId
		{
			get
			{
				return checked(_data.GetInt32(1));
			}

			set
			{
				_data.SetInt32(1, value);
			}
		}

		public Boolean IncludeAllLayoutFields
		{
			get
			{
				return _data.GetBoolean(2);
			}

			set
			{
				_data.SetBoolean(2, value);
			}
		}
	}
}

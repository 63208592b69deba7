/*
 * AssessmentHistory is a typed view over one RecordData laid out by
 * AssessmentHistoryMetadata.Invariant. Each property reads or writes one field by casting an
 * AssessmentHistoryFieldIndex member to its Int32 position. A record is either built fresh from
 * the metadata or supplied by a caller, in which case it is validated first. Create and Clone both
 * go through the validating constructor.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	public
	sealed
	class AssessmentHistory
	{
		/// <summary>
		/// The only state in the class; every property reads and writes through it, and no field
		/// values are kept elsewhere.
		/// </summary>
		private readonly RecordData _data;

		#region Constructors

		public
		AssessmentHistory()
		{
			// Built from the same invariant that the other constructor validates against, so no
			// check is made here.
			_data = new RecordData(AssessmentHistoryMetadata.Invariant);
		}

		public
		AssessmentHistory(RecordData data)
		{
			// The supplied record is checked against AssessmentHistoryMetadata.Invariant before it
			// is stored.
			Utilities.ValidateRecordData(data, AssessmentHistoryMetadata.Invariant);
			_data = data;
		}

		public static
		AssessmentHistory
		Create(RecordData data)
		{
			// A static factory from RecordData to AssessmentHistory, usable as a method group for
			// conversions such as ConvertAll.
			return new AssessmentHistory(data);
		}

		#endregion

		#region Public Properties

		public
		RecordData
		RecordData
		{
			get { return _data; }
		}

		#endregion

		#region Public Methods

		public
		AssessmentHistory
		Clone()
		{
			// The cloned record passes through Create, and so through the validating constructor
			// again.
			return Create(_data.Clone());
		}

		#endregion

        #region Record Fields

        public Int32 AssessmentHistoryId
		{
			// Setters write straight into _data with no range check in this class.
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentHistoryId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentHistoryId, value); }
		}

		public Int32 AssessmentId
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentId, value); }
		}

		public Int32 AssessmentLayoutId
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentLayoutId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldAssessmentLayoutId, value); }
		}

		/// <summary>
		/// The Obsolete attribute makes the compiler warn wherever this property is used.
		/// </summary>
		[Obsolete("Should use AssessmentFieldPersonHistory.PersonId")]
		public Int32 AthleteId
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldAthleteId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldAthleteId, value); }
		}

		/// <summary>
		/// Reads and writes the same fldAthleteId field as AthleteId but carries no Obsolete
		/// warning; a value set through one is read back through the other.
		/// </summary>
		public Int32 AthleteId_NotRequired
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldAthleteId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldAthleteId, value); }
		}

		public Int32 BatchId
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldBatchId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldBatchId, value); }
		}

		public DateTime TestDate
		{
			get { return _data.GetDateTime((Int32)AssessmentHistoryFieldIndex.fldTestDate); }
			set { _data.SetDateTime((Int32)AssessmentHistoryFieldIndex.fldTestDate, value); }
		}

		public Int32 CreatorId
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldCreatorId); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldCreatorId, value); }
		}

		public Int32 ModifiedById
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldModifiedById); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldModifiedById, value); }
		}

		public DateTime DateCreatedUTC
		{
			// The property name ends in UTC, but it reads and writes the field fldDateCreated.
			get { return _data.GetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateCreated); }
			set { _data.SetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateCreated, value); }
		}

		public Boolean IsDraft
		{
			get { return _data.GetBoolean((Int32)AssessmentHistoryFieldIndex.fldIsDraft); }
			set { _data.SetBoolean((Int32)AssessmentHistoryFieldIndex.fldIsDraft, value); }
		}

		public DateTime DateModifiedUtc
		{
			get { return _data.GetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateModifiedUtc); }
			set { _data.SetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateModifiedUtc, value); }
		}

		public DateTime DateLastUpdatedUtc
		{
			get { return _data.GetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateLastUpdatedUtc); }
			set { _data.SetDateTime((Int32)AssessmentHistoryFieldIndex.fldDateLastUpdatedUtc, value); }
		}

		public Int32 LastUpdatedById
		{
			get { return _data.GetInt32((Int32)AssessmentHistoryFieldIndex.fldLastUpdatedById); }
			set { _data.SetInt32((Int32)AssessmentHistoryFieldIndex.fldLastUpdatedById, value); }
		}

		public Boolean IsAutoSave
		{
			get { return _data.GetBoolean((Int32)AssessmentHistoryFieldIndex.fldIsAutoSave); }
			set { _data.SetBoolean((Int32)AssessmentHistoryFieldIndex.fldIsAutoSave, value); }
		}

		#endregion
	}
}

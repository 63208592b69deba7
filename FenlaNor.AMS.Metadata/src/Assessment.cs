using System;
using DalneTor.Core;
using DalneTor.Metadata;


using FenlaNor.AMS;

namespace FenlaNor.AMS.Metadata
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("nORM ORM", "1.0.0.0")]
    public sealed class Assessment
    {
		private readonly RecordData _data;
		
        public Assessment()
		{
			_data = new RecordData(AssessmentMetadata.Invariant);
        }

        public Assessment(RecordData data)
        {
            Utilities.ValidateRecordData(data, AssessmentMetadata.Invariant);

            _data = data;
        }

        public static Assessment Create(RecordData data)
        {
            return new Assessment(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public Assessment Clone()
        {
			return Assessment.Create(_data.Clone());
        }

        public int TestId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int AssessmentLayoutId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        [Obsolete("Should use AssessmentFieldPerson.PersonId")]
        public int AthleteId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int AthleteId_NotRequired
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int BatchId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public DateTime TestDate
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        public int CreatorId
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public int ModifiedById
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(7); }
            set { _data.SetDateTime(7, value); }
        }

        public bool IsDraft
        {
            get { return _data.GetBoolean(8); }
            set { _data.SetBoolean(8, value); }
        }

        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(9); }
            set { _data.SetDateTime(9, value); }
        }
    }
}

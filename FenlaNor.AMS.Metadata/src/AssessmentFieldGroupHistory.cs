using DalneTor.Metadata;
using DalneTor.Utilities;

// AUTO-GENERATED CODE - DO NOT EDIT!

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Represents a many-to-many relationship between a test that an examinee has taken and the groups of
    /// tests to which the test belongs. For example, a test that an examinee has taken might belong to
    /// the "FAA Class III 1st Test" test group (which is defined in tblTestGroup), and because the tests
    /// FAA Class III 1st Test" test group belongs to the "FAA Class III 1st Test" flight standard (which is
    /// defined in tblFlightStandard), it clearly follows that the test also belongs to that flight standard.
    /// The members of a group may be other test groups and/or tests.
    /// 
    /// When changes are made to a test that had already been conducted (because errors were discovered),
    /// the redundant parts of the test are recorded in this table.
    /// </summary>
    public sealed class AssessmentFieldGroupHistory
    {
        private readonly RecordData _data;


        public AssessmentFieldGroupHistory()
        {
            _data = new RecordData(AssessmentFieldGroupHistoryMetadata.Invariant);
        }

        public AssessmentFieldGroupHistory(RecordData data)
        {
            Utilities.ValidateRecordData(data, AssessmentFieldGroupHistoryMetadata.Invariant);
            _data = data;
        }


        public static AssessmentFieldGroupHistory Create(RecordData data)
        {
            return new AssessmentFieldGroupHistory(data);
        }


        public RecordData RecordData
        {
            get { return _data; }
        }


        public AssessmentFieldGroupHistory Clone()
        {
            return Create(_data.Clone());
        }


        public int AssessmentHistoryId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int AssessmentId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int Id
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int GroupId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
    }
}

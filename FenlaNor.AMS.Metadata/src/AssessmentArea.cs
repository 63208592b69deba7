using DalneTor.Core;
using DalneTor.Metadata;


using FenlaNor.AMS;

namespace FenlaNor.AMS.Metadata
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("nORM ORM", "1.0.0.0")]
    public sealed class AssessmentArea
    {
		private readonly RecordData _data;
		
        public AssessmentArea()
		{
			_data = new RecordData(AssessmentAreaMetadata.Invariant);
        }

        public AssessmentArea(RecordData data)
        {
            Utilities.ValidateRecordData(data, AssessmentAreaMetadata.Invariant);

            _data = data;
        }

        public static AssessmentArea Create(RecordData data)
        {
            return new AssessmentArea(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public AssessmentArea Clone()
        {
			return AssessmentArea.Create(_data.Clone());
        }

        public int AreaId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public bool IsActive
        {
            get { return _data.GetBoolean(3); }
            set { _data.SetBoolean(3, value); }
        }

        public int SuperArea
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }
    }
	
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("nORM ORM", "1.0.0.0")]
    	public static class AssessmentAreaMetadata
    	{
    		public const string TableName = "tblAssessmentArea";
    		
			private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
			private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

    		public static RecordInvariantMetadata Invariant
			{
				get {return _invariantInstance;}
			}

			public static RecordMetadata Instance
			{
				get { return _instance; }
			}

			private static RecordInvariantMetadata GetInvariantMetadata()
            {
                return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
            }

		    private static FieldInvariantMetadata[] GetFields()
            {
				return new FieldInvariantMetadata[]
            		{
            			new FieldInvariantMetadata("fldArea", 0),
            			new FieldInvariantMetadata("fldName", "", 75),
            			new FieldInvariantMetadata("fldSortOrder", 0),
            			new FieldInvariantMetadata("fldIsActive", true),
            			new FieldInvariantMetadata("fldSuperArea", FP.UnknownId)
            		};
            }
            
			private static RecordPrimaryKey GetPrimaryKey()
			{
				return new RecordPrimaryKey(1);
			}

			private static RecordIndex[] GetIndexes()
			{
				return null;
			}

			private static RecordForeignKey[] GetForeignKeys()
			{
				return null;
			}
    	}
	
}

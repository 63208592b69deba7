using System;
using System.Data;
#if (!CLIENT)
using FenlaNor.AMS.Core;
#endif

namespace FenlaNor.AMS.Metadata {
	#region PersonPreference

	public sealed class PersonPreference {

		#region Private Fields

		private readonly DalneTor.Metadata.RecordData _data;

		#endregion
		#region Constructors

		public PersonPreference() {
			_data = new DalneTor.Metadata.RecordData(PersonPreferenceMetadata.Invariant);
		}

		public PersonPreference(DalneTor.Metadata.RecordData data) {
			Utilities.ValidateRecordData(data, PersonPreferenceMetadata.Invariant);
			_data = data;
		}

		#endregion
		#region Opening

		public static PersonPreference Create(DalneTor.Metadata.RecordData data) {
			return new PersonPreference(data);
		}

        public DalneTor.Metadata.RecordData RecordData {
		    get { return _data; }
        }

		public PersonPreference Clone() {
			return Create(_data.Clone());
		}

		#endregion
		#region Properties

		public Int32 PersonId {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public Int32 RoleMembershipId {
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		public Int32 PreferenceId {
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

		public String Value {
			get { return _data.GetString(3); }
			set { _data.SetString(3, value); }
		}

		public Int32 CreatorId {
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}

		public Int32 ModifiedById {
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7, value); }
		}

		public DateTime DateCreatedUTC {
			get { return _data.GetDateTime(5); }
			set { _data.SetDateTime(5, value); }
		}

		public DateTime DateModifiedUTC {
			get { return _data.GetDateTime(6); }
			set { _data.SetDateTime(6, value); }
		}

		#endregion
	}

	#endregion

}

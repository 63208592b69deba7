using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// tblPersonMedicalAlert
	/// </summary>
	public sealed class PersonMedicalAlert
	{
		/// <summary>
		/// Every property reads and writes this record by position. Positions 0 to 9 follow the
		/// field order in PersonMedicalAlertMetadata.GetFields.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Creates a new PersonMedicalAlert object.
		/// </summary>
		public PersonMedicalAlert()
		{
			_data = new RecordData(PersonMedicalAlertMetadata.Invariant);
		}
		/// <summary>
		/// Creates a new PersonMedicalAlert object according to specified RecordData.
		/// </summary>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		public PersonMedicalAlert(RecordData data)
		{
			// The record must belong to this table's metadata before it is wrapped. Validation is
			// done by Utilities.ValidateRecordData.
			Utilities.ValidateRecordData(data, PersonMedicalAlertMetadata.Invariant);
			// The passed record is kept, not copied, so changes made through this object are seen
			// by every other holder of the same RecordData.
			_data = data;
		}
		/// <summary>
		/// Creates and returns a new typed object based on the passed RecordData. A Create method is used instead of a constructor to facilitate the use of the ConvertAll method on a list of passed RecordDataa. This new object shares the same RecordData that was passed in - there is no cloning.
		/// </summary>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		public static PersonMedicalAlert Create(RecordData data)
		{
			return new PersonMedicalAlert(data);
		}

		/// <summary>
		/// Gets the internal RecordData field.
		/// </summary>
		public RecordData RecordData { get { return _data; } }
		/// <summary>
		/// Creates a new object with all the same field values as the current object.
		/// </summary>
		public PersonMedicalAlert Clone()
		{
			// Clone copies the underlying record, unlike Create, so the two objects can be changed
			// independently.
			return Create(_data.Clone());
		}

		/// <summary>
		/// PersonMedicalAlert ID [per tblPersonMedicalAlert, fldId]
		/// </summary>
		public int PersonMedicalAlertId
		{
			// Position 0 is fldId, the primary key named in GetPrimaryKey.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}
		/// <summary>
		/// Person ID [per tblPersonMedicalAlert, fldPerson]
		/// </summary>
		public int PersonId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}
		/// <summary>
		/// Medical Alert ID [per tblPersonMedicalAlert, fldMedicalAlert]
		/// </summary>
		public int MedicalAlertId
		{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}
		/// <summary>
		/// Medical Alert Level ID [per tblPersonMedicalAlert, fldMedicalAlertLevel]
		/// </summary>
		public int MedicalAlertLevel
		{
			// This holds an id number even though the property name has no Id suffix. The same is
			// true of SecurityLevel.
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		}
		/// <summary>
		/// Security Level ID [per tblPersonMedicalAlert, fldSecurityLevel]
		/// </summary>
		public int SecurityLevel
		{
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4, value); }
		}
		/// <summary>
		/// Date Start [per tblPersonMedicalAlert, fldDateStart]
		/// </summary>
		public DateTime DateStart
		{
			get { return _data.GetDateTime(5); }
			set { _data.SetDateTime(5, value); }
		}
		/// <summary>
		/// Date End [per tblPersonMedicalAlert, fldDateEnd]
		/// </summary>
		public DateTime DateEnd
		{
			get { return _data.GetDateTime(6); }
			set { _data.SetDateTime(6, value); }
		}
		/// <summary>
		/// Note [per tblPersonMedicalAlert, fldNote]
		/// </summary>
		public string Note
		{
			// fldNote is declared with an empty-string default, so a note that was never set reads
			// as that default.
			get { return _data.GetString(7); }
			set { _data.SetString(7, value); }
		}
		/// <summary>
		/// Creator ID [per tblPersonMedicalAlert, fldCreator]
		/// </summary>
		public int CreatorId
		{
			get { return _data.GetInt32(8); }
			set { _data.SetInt32(8, value); }
		}
		/// <summary>
		/// Date Created (UTC) [per tblPersonMedicalAlert, fldDateCreatedUTC]
		/// </summary>
		public DateTime DateCreatedUTC
		{
			// The field name marks this value as UTC. The setter does not convert the Kind of the
			// value it is given.
			get { return _data.GetDateTime(9); }
			set { _data.SetDateTime(9, value); }
		}
	}
}

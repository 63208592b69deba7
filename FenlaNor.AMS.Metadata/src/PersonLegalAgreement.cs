using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
namespace FenlaNor.AMS.Metadata
{

	/// <summary>
	/// Contains information about person legal agreement.
	/// </summary>
	public sealed class PersonLegalAgreement
	{
		/// <summary>
		/// Every property reads and writes this RecordData by field position. The wrapper holds no
		/// state of its own.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Creates a RecordData instance for a PersonLegalAgreement.
		/// </summary>
		public PersonLegalAgreement()
		{
			// A new record takes the field defaults declared in PersonLegalAgreementMetadata,
			// which are zero for the ids and FP.UnknownDate for the dates.
			_data = new RecordData(PersonLegalAgreementMetadata.Invariant);
		}

		/// <summary>
		/// Wraps a RecordData instance with a PersonLegalAgreement interface.
		/// </summary>
		/// <param name="data">The RecordData instance to be wrapped.</param>
		public PersonLegalAgreement(RecordData data)
		{
			// The passed record is checked against this table's metadata before it is wrapped.
			// This is so that the fixed positions 0 to 5 used by the properties refer to the
			// intended fields.
			Utilities.ValidateRecordData(data, PersonLegalAgreementMetadata.Invariant);
			// The record is shared, not copied. Changes through this wrapper are visible to any
			// other holder of the same RecordData.
			_data = data;
		}

		/// <summary>
		/// Creates a new PersonLegalAgreement wrapping a RecordData instance.
		/// </summary>
		/// <param name="data">The RecordData instance to wrap.</param>
		public static PersonLegalAgreement Create(RecordData data)
		{
			return new PersonLegalAgreement(data);
		}

		/// <summary>
		/// Gets the data object for the PersonLegalAgreement.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Gets a clone of the PersonLegalAgreement instance.
		/// </summary>
		public PersonLegalAgreement Clone()
		{
			// The clone wraps a cloned RecordData, so edits to the result do not pass through this
			// wrapper's properties.
			return Create(_data.Clone());
		}

		/// <summary>
		/// Gets or sets the value of the PersonLegalAgreementId property, or gets the PersonLegalAgreementId column value.
		/// </summary>
		public int PersonLegalAgreementId
		{
			get
			{
				// Position 0 must match the first entry, fldPersonLegalAgreementId, in
				// PersonLegalAgreementMetadata.GetFields. The same rule applies to positions 1 to
				// 5 in the properties below.
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the PersonId property, or gets the PersonId column value.
		/// </summary>
		public int PersonId
		{
			get
			{
				return _data.GetInt32(1);
			}
			set
			{
				_data.SetInt32(1, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the LegalAgreementId property, or gets the LegalAgreementId column value.
		/// </summary>
		public int LegalAgreementId
		{
			get
			{
				return _data.GetInt32(2);
			}
			set
			{
				_data.SetInt32(2, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the DateAgreedUtc property, or gets the DateAgreedUtc column value.
		/// </summary>
		public DateTime DateAgreedUtc
		{
			get
			{
				// Until it is set, this returns the field default FP.UnknownDate.
				return _data.GetDateTime(3);
			}
			set
			{
				_data.SetDateTime(3, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the DateUpdatedUtc property, or gets the DateUpdatedUtc column value.
		/// </summary>
		public DateTime DateUpdatedUtc
		{
			get
			{
				return _data.GetDateTime(4);
			}
			set
			{
				_data.SetDateTime(4, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the UpdatedById property, or gets the UpdatedById column value.
		/// </summary>
		public int UpdatedById
		{
			get
			{
				return _data.GetInt32(5);
			}
			set
			{
				_data.SetInt32(5, value);
			}
		}

	}
}

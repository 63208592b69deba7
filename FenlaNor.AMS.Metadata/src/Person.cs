/*
 * Wraps one person record, a RecordData laid out by PersonMetadata.Invariant, in named and typed
 * properties, and adds static lookups that tell a form which control and code list each person
 * field needs. Each property casts its PersonFieldIndex to int and passes it to the matching
 * RecordData getter or setter, so the wrapper keeps no state apart from the record. The FirstName
 * and LastName setters also write a second field derived through AlvoTix.SoundEx. The medical
 * consent setter moves its date to the end of the day. Fifty numbered skill slots are reached by
 * zero-based index through two parallel field tables, and date and boolean skill values are packed
 * into the slot's text. GetControlType, GetCodeTypeId and IsListItemField switch on the field and
 * consult the Sport only for skill fields, using the same index arithmetic.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Typed view over a RecordData built from PersonMetadata.Invariant. Every property reads or
	/// writes one field of that record, so changes made through RecordData and through this wrapper
	/// are the same changes.
	/// </summary>
	public sealed class Person
	{
		/// <summary>
		/// Position i holds the field for skill slot i + 1, so valid indexes run from 0 to 49. The
		/// skill accessors index this array directly, so any other index throws
		/// IndexOutOfRangeException. Keep the order matching the slot numbers.
		/// </summary>
		static readonly PersonFieldIndex[] _skillCodeValueFieldIndexes = new PersonFieldIndex[] {
			PersonFieldIndex.fldSkillCodeValue1,
			PersonFieldIndex.fldSkillCodeValue2,
			PersonFieldIndex.fldSkillCodeValue3,
			PersonFieldIndex.fldSkillCodeValue4,
			PersonFieldIndex.fldSkillCodeValue5,
			PersonFieldIndex.fldSkillCodeValue6,
			PersonFieldIndex.fldSkillCodeValue7,
			PersonFieldIndex.fldSkillCodeValue8,
			PersonFieldIndex.fldSkillCodeValue9,
			PersonFieldIndex.fldSkillCodeValue10,
			PersonFieldIndex.fldSkillCodeValue11,
			PersonFieldIndex.fldSkillCodeValue12,
			PersonFieldIndex.fldSkillCodeValue13,
			PersonFieldIndex.fldSkillCodeValue14,
			PersonFieldIndex.fldSkillCodeValue15,
			PersonFieldIndex.fldSkillCodeValue16,
			PersonFieldIndex.fldSkillCodeValue17,
			PersonFieldIndex.fldSkillCodeValue18,
			PersonFieldIndex.fldSkillCodeValue19,
			PersonFieldIndex.fldSkillCodeValue20,
			PersonFieldIndex.fldSkillCodeValue21,
			PersonFieldIndex.fldSkillCodeValue22,
			PersonFieldIndex.fldSkillCodeValue23,
			PersonFieldIndex.fldSkillCodeValue24,
			PersonFieldIndex.fldSkillCodeValue25,
			PersonFieldIndex.fldSkillCodeValue26,
			PersonFieldIndex.fldSkillCodeValue27,
			PersonFieldIndex.fldSkillCodeValue28,
			PersonFieldIndex.fldSkillCodeValue29,
			PersonFieldIndex.fldSkillCodeValue30,
			PersonFieldIndex.fldSkillCodeValue31,
			PersonFieldIndex.fldSkillCodeValue32,
			PersonFieldIndex.fldSkillCodeValue33,
			PersonFieldIndex.fldSkillCodeValue34,
			PersonFieldIndex.fldSkillCodeValue35,
			PersonFieldIndex.fldSkillCodeValue36,
			PersonFieldIndex.fldSkillCodeValue37,
			PersonFieldIndex.fldSkillCodeValue38,
			PersonFieldIndex.fldSkillCodeValue39,
			PersonFieldIndex.fldSkillCodeValue40,
			PersonFieldIndex.fldSkillCodeValue41,
			PersonFieldIndex.fldSkillCodeValue42,
			PersonFieldIndex.fldSkillCodeValue43,
			PersonFieldIndex.fldSkillCodeValue44,
			PersonFieldIndex.fldSkillCodeValue45,
			PersonFieldIndex.fldSkillCodeValue46,
			PersonFieldIndex.fldSkillCodeValue47,
			PersonFieldIndex.fldSkillCodeValue48,
			PersonFieldIndex.fldSkillCodeValue49,
			PersonFieldIndex.fldSkillCodeValue50
		};

		/// <summary>
		/// Parallel to the skill code array: position i holds the text field for skill slot i + 1.
		/// Code and text values that share an index belong to the same slot.
		/// </summary>
		static readonly PersonFieldIndex[] _skillTextFieldIndexes = new PersonFieldIndex[] {
			PersonFieldIndex.fldSkillText1,
			PersonFieldIndex.fldSkillText2,
			PersonFieldIndex.fldSkillText3,
			PersonFieldIndex.fldSkillText4,
			PersonFieldIndex.fldSkillText5,
			PersonFieldIndex.fldSkillText6,
			PersonFieldIndex.fldSkillText7,
			PersonFieldIndex.fldSkillText8,
			PersonFieldIndex.fldSkillText9,
			PersonFieldIndex.fldSkillText10,
			PersonFieldIndex.fldSkillText11,
			PersonFieldIndex.fldSkillText12,
			PersonFieldIndex.fldSkillText13,
			PersonFieldIndex.fldSkillText14,
			PersonFieldIndex.fldSkillText15,
			PersonFieldIndex.fldSkillText16,
			PersonFieldIndex.fldSkillText17,
			PersonFieldIndex.fldSkillText18,
			PersonFieldIndex.fldSkillText19,
			PersonFieldIndex.fldSkillText20,
			PersonFieldIndex.fldSkillText21,
			PersonFieldIndex.fldSkillText22,
			PersonFieldIndex.fldSkillText23,
			PersonFieldIndex.fldSkillText24,
			PersonFieldIndex.fldSkillText25,
			PersonFieldIndex.fldSkillText26,
			PersonFieldIndex.fldSkillText27,
			PersonFieldIndex.fldSkillText28,
			PersonFieldIndex.fldSkillText29,
			PersonFieldIndex.fldSkillText30,
			PersonFieldIndex.fldSkillText31,
			PersonFieldIndex.fldSkillText32,
			PersonFieldIndex.fldSkillText33,
			PersonFieldIndex.fldSkillText34,
			PersonFieldIndex.fldSkillText35,
			PersonFieldIndex.fldSkillText36,
			PersonFieldIndex.fldSkillText37,
			PersonFieldIndex.fldSkillText38,
			PersonFieldIndex.fldSkillText39,
			PersonFieldIndex.fldSkillText40,
			PersonFieldIndex.fldSkillText41,
			PersonFieldIndex.fldSkillText42,
			PersonFieldIndex.fldSkillText43,
			PersonFieldIndex.fldSkillText44,
			PersonFieldIndex.fldSkillText45,
			PersonFieldIndex.fldSkillText46,
			PersonFieldIndex.fldSkillText47,
			PersonFieldIndex.fldSkillText48,
			PersonFieldIndex.fldSkillText49,
			PersonFieldIndex.fldSkillText50
		};
		
		/// <summary>
		/// Shared with callers through the RecordData property and never replaced after
		/// construction.
		/// </summary>
		readonly RecordData _data;

		/// <summary>
		/// Builds a fresh record from the same metadata the validating constructor checks against,
		/// so no validation call is needed here. This constructor sets none of the fields,
		/// including the SoundEx keys, so each starts with whatever value RecordData gives a new
		/// record.
		/// </summary>
		public Person()
		{
			this._data = new RecordData(PersonMetadata.Invariant);
		}

		/// <summary>
		/// The record is checked against the person metadata before it is wrapped, so a Person
		/// never wraps data with a different layout. The record is kept by reference, not copied.
		/// </summary>
		public Person(RecordData data)
		{
			// Runs before the assignment below. If ValidateRecordData throws, the constructor ends
			// and no Person exists holding the rejected record.
			Utilities.ValidateRecordData(data, PersonMetadata.Invariant);

			// The caller keeps its own reference. Writes it makes to the record later show through
			// this Person's properties, and writes made through this Person show up in the
			// caller's record.
			this._data = data;
		}

		/// <summary>
		/// Same as calling the validating constructor. Clone goes through here, so a cloned record
		/// is checked against PersonMetadata.Invariant just like one passed in from outside.
		/// </summary>
		public static Person Create(RecordData data)
		{
			return new Person(data);
		}

		/// <summary>
		/// Returns the live record, not a copy. Any field can be read or written through it,
		/// including the SoundEx key fields that have no setter on this class.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return this._data;
			}
		}

		/// <summary>
		/// Clones the record and wraps the copy. The copy goes through the validating constructor
		/// again, so later edits to either object do not affect the other.
		/// </summary>
		public Person Clone()
		{
			// The record is cloned first and only the copy is handed to Create, so the validation
			// step never receives this._data itself.
			return Person.Create(this._data.Clone());
		}

		/// <summary>
		/// Pattern for the simple properties below: the PersonFieldIndex value is cast to int and
		/// used as the field position in RecordData. The property type decides which typed
		/// RecordData method is called, GetInt32 and SetInt32 here.
		/// </summary>
		public Int32 PersonId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPerson);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPerson, value);
			}
		}

		/// <summary>
		/// Stored as given. This class does not trim, check or change the text before handing it to
		/// SetString.
		/// </summary>
		public String Username
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldUsername);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldUsername, value);
			}
		}

		/// <summary>
		/// Setting this does not touch LastChangedPasswordUTC or the password reset fields. Callers
		/// that need those kept in step set them separately.
		/// </summary>
		public String Password
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPassword);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPassword, value);
			}
		}

		/// <summary>
		/// Email and Email2 are separate fields. Nothing here copies or compares them, and
		/// GetControlType gives both a TextBox.
		/// </summary>
		public String Email
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmail);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmail, value);
			}
		}

		public String Email2
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmail2);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmail2, value);
			}
		}

		/// <summary>
		/// Boolean fields such as this one get a CheckBox in GetControlType and no code list in
		/// GetCodeTypeId.
		/// </summary>
		public Boolean IsActive
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldIsActive);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldIsActive, value);
			}
		}

		/// <summary>
		/// Returns only the name field. The derived key is read through SoundExFirstName.
		/// </summary>
		public String FirstName
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldFirstName);
			}
			// The SoundEx key is written straight after the name because SoundExFirstName has no
			// setter. This setter is the only place in this class that keeps the key in step with
			// the name. Writing fldFirstName through RecordData leaves the key stale.
			set
			{
				// The name is stored first, and the key is computed from the same value argument
				// rather than re-read from the record, so both fields reflect the value passed in.
				// If AlvoTix.SoundEx throws, the name has already been written and the key keeps
				// its old value.
				this._data.SetString((int)PersonFieldIndex.fldFirstName, value);
				this._data.SetString((int)PersonFieldIndex.fldSoundExFirstName, AlvoTix.SoundEx(value));
			}
		}

		/// <summary>
		/// Alias fields have no derived key. In this class only FirstName and LastName refresh a
		/// SoundEx field.
		/// </summary>
		public String FirstNameAlias
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldFirstNameAlias);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldFirstNameAlias, value);
			}
		}

		public String OtherNames
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldOtherNames);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldOtherNames, value);
			}
		}

		public String KnownAs
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldKnownAs);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldKnownAs, value);
			}
		}

		/// <summary>
		/// Stored as given. This class does not derive initials from FirstName or OtherNames.
		/// </summary>
		public String Initials
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldInitials);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldInitials, value);
			}
		}

		public String LastName
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldLastName);
			}
			// Same as FirstName: the SoundEx last-name key is refreshed only here. Writing
			// fldLastName directly through RecordData leaves the key stale.
			set
			{
				// Same order as FirstName: the last name is written, then fldSoundExLastName
				// receives AlvoTix.SoundEx of the same value.
				this._data.SetString((int)PersonFieldIndex.fldLastName, value);
				this._data.SetString((int)PersonFieldIndex.fldSoundExLastName, AlvoTix.SoundEx(value));
			}
		}

		public String LastNameAlias
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldLastNameAlias);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldLastNameAlias, value);
			}
		}

		/// <summary>
		/// Holds a code value. GetCodeTypeId ties this field to the Gender list and GetControlType
		/// gives it a DropDownList, so IsListItemField returns true for it.
		/// </summary>
		public Int32 GenderId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldGender);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldGender, value);
			}
		}

		/// <summary>
		/// Passed to SetDateTime unchanged, unlike MedicalConsentDateCentral, which rewrites the
		/// time of day. GetControlType maps fldDOB to a DatePicker.
		/// </summary>
		public DateTime DOB
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldDOB);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldDOB, value);
			}
		}

		/// <summary>
		/// Residential and postal addresses use separate fields with the same shape: two lines,
		/// suburb, postcode, state id and country id.
		/// </summary>
		public String ResidentialLine1
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldResidentialLine1);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldResidentialLine1, value);
			}
		}

		public String ResidentialLine2
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldResidentialLine2);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldResidentialLine2, value);
			}
		}

		public String ResidentialSuburb
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldResidentialSuburb);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldResidentialSuburb, value);
			}
		}

		public String ResidentialPostcode
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldResidentialPostcode);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldResidentialPostcode, value);
			}
		}

		/// <summary>
		/// The state and country ids here and on the postal side share the State and Country code
		/// lists in GetCodeTypeId.
		/// </summary>
		public Int32 ResidentialStateId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldResidentialState);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldResidentialState, value);
			}
		}

		public Int32 ResidentialCountryId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldResidentialCountry);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldResidentialCountry, value);
			}
		}

		public String TelephoneHome
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldTelephoneHome);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldTelephoneHome, value);
			}
		}

		/// <summary>
		/// Each silent flag sits beside its telephone field but is stored on its own, so setting
		/// the number does not reset the flag. TelephoneWork and EmergencyTelephoneWork have no
		/// such flag.
		/// </summary>
		public Boolean TelephoneHomeIsSilent
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldTelephoneHomeIsSilent);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldTelephoneHomeIsSilent, value);
			}
		}

		public String TelephoneHome2
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldTelephoneHome2);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldTelephoneHome2, value);
			}
		}

		public Boolean TelephoneHome2IsSilent
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldTelephoneHome2IsSilent);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldTelephoneHome2IsSilent, value);
			}
		}

		public String TelephoneMobile
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldTelephoneMobile);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldTelephoneMobile, value);
			}
		}

		public Boolean TelephoneMobileIsSilent
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldTelephoneMobileIsSilent);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldTelephoneMobileIsSilent, value);
			}
		}

		public String TelephoneWork
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldTelephoneWork);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldTelephoneWork, value);
			}
		}

		/// <summary>
		/// Only records the choice. Setting it to true does not copy residential fields into the
		/// postal ones, and the postal properties keep returning their own stored values.
		/// </summary>
		public Boolean UseResidentialForPostal
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldUseResidentialForPostal);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldUseResidentialForPostal, value);
			}
		}

		public String PostalLine1
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPostalLine1);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPostalLine1, value);
			}
		}

		public String PostalLine2
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPostalLine2);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPostalLine2, value);
			}
		}

		public String PostalSuburb
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPostalSuburb);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPostalSuburb, value);
			}
		}

		public String PostalPostcode
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPostalPostcode);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPostalPostcode, value);
			}
		}

		public Int32 PostalStateId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPostalState);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPostalState, value);
			}
		}

		/// <summary>
		/// Shares the Country list with ResidentialCountryId, but setting one does not change the
		/// other.
		/// </summary>
		public Int32 PostalCountryId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPostalCountry);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPostalCountry, value);
			}
		}

		/// <summary>
		/// MaritalStatusId and EthnicOriginId follow the same rule as GenderId: a DropDownList
		/// bound to their own fixed code list.
		/// </summary>
		public Int32 MaritalStatusId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldMaritalStatus);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldMaritalStatus, value);
			}
		}

		public Int32 EthnicOriginId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldEthnicOrigin);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldEthnicOrigin, value);
			}
		}

		/// <summary>
		/// Free text. The relationship beside it is a code from the EmergencyRelationship list.
		/// </summary>
		public String EmergencyContact
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmergencyContact);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmergencyContact, value);
			}
		}

		/// <summary>
		/// Int32 code. GetCodeTypeId maps fldEmergencyRelationship to the EmergencyRelationship
		/// list, so IsListItemField returns true for it.
		/// </summary>
		public Int32 EmergencyRelationshipId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldEmergencyRelationship);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldEmergencyRelationship, value);
			}
		}

		public String EmergencyTelephoneHome
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmergencyTelephoneHome);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmergencyTelephoneHome, value);
			}
		}

		public Boolean EmergencyTelephoneHomeIsSilent
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent, value);
			}
		}

		public String EmergencyTelephoneMobile
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmergencyTelephoneMobile);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmergencyTelephoneMobile, value);
			}
		}

		public Boolean EmergencyTelephoneMobileIsSilent
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent, value);
			}
		}

		public String EmergencyTelephoneWork
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmergencyTelephoneWork);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmergencyTelephoneWork, value);
			}
		}

		public String EmergencyEMail
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldEmergencyEMail);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldEmergencyEMail, value);
			}
		}

		/// <summary>
		/// Gets a TextBox control and no code list in the static lookups below.
		/// </summary>
		public String LinkCode
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldLinkCode);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldLinkCode, value);
			}
		}

		/// <summary>
		/// index is the zero-based skill slot, from 0 to 49. For example, index 0 writes
		/// fldSkillCodeValue1.
		/// </summary>
		public void SetSkillCodeValueIdByIndex(Int32 index, Int32 value)
		{
			// The table lookup runs before SetInt32. An index outside 0 to 49 therefore throws
			// from GetSkillCodeValueFieldIndex and leaves the record untouched.
			this._data.SetInt32((int)GetSkillCodeValueFieldIndex(index), value);
		}

		public Int32 GetSkillCodeValueIdByIndex(Int32 index)
		{
			// Index 49 reads fldSkillCodeValue50, the last slot, and index 50 throws before any
			// read.
			return this._data.GetInt32((int)GetSkillCodeValueFieldIndex(index));
		}

		/// <summary>
		/// Converts a skill code field back to its zero-based slot. For example, fldSkillCodeValue3
		/// gives 2. This relies on fldSkillCodeValue1 to fldSkillCodeValue50 being consecutive enum
		/// values. Any other field gives a number outside 0 to 49 rather than an error. checked
		/// only raises OverflowException if the subtraction leaves the Int32 range.
		/// </summary>
		public static Int32 GetSkillCodeIndex(PersonFieldIndex fieldIndex)
		{
			// The switch statements below reach this only for skill code fields, so there the
			// result is always 0 to 49 and needs no range check.
			return checked((Int32)fieldIndex - (Int32)PersonFieldIndex.fldSkillCodeValue1);
		}

		/// <summary>
		/// Throws IndexOutOfRangeException for an index outside 0 to 49.
		/// </summary>
		public static PersonFieldIndex GetSkillCodeValueFieldIndex(Int32 index)
		{
			// The static table maps the index, not arithmetic, so this direction does not depend
			// on the enum values being consecutive.
			return _skillCodeValueFieldIndexes[index];
		}

		public void SetSkillTextByIndex(Int32 index, String value)
		{
			// Writes the slot's text field through the parallel table. The code field with the
			// same index is not changed.
			this._data.SetString((int)GetSkillTextFieldIndex(index), value);
		}

		public String GetSkillTextByIndex(Int32 index)
		{
			// Returns the raw text, which may be free text or a date or boolean packed by the
			// typed skill setters.
			return this._data.GetString((int)GetSkillTextFieldIndex(index));
		}

		/// <summary>
		/// Same mapping as GetSkillCodeIndex, for the text fields. For example, fldSkillText1 gives
		/// 0. It relies on fldSkillText1 to fldSkillText50 being consecutive, and other fields give
		/// an out-of-range number.
		/// </summary>
		public static Int32 GetSkillTextIndex(PersonFieldIndex fieldIndex)
		{
			// Inverse of GetSkillTextFieldIndex for fldSkillText1 to fldSkillText50. Given
			// consecutive enum values, GetSkillTextIndex(GetSkillTextFieldIndex(i)) equals i for
			// each i from 0 to 49.
			return checked((Int32)fieldIndex - (Int32)PersonFieldIndex.fldSkillText1);
		}

		/// <summary>
		/// Throws IndexOutOfRangeException for an index outside 0 to 49.
		/// </summary>
		public static PersonFieldIndex GetSkillTextFieldIndex(Int32 index)
		{
			// Indexes the text table. Index 0 gives fldSkillText1 and index 49 gives
			// fldSkillText50.
			return _skillTextFieldIndexes[index];
		}

		/// <summary>
		/// Date and boolean skill values have no fields of their own. They are stored as text in
		/// the same slot as the skill text, so a slot holds only one of text, date or boolean at a
		/// time.
		/// </summary>
		public void SetSkillDateTimeByIndex(Int32 index, DateTime value)
		{
			// Any text already in the slot is replaced by the packed date. Reading the slot with
			// GetSkillTextByIndex afterwards returns the packed string rather than free text.
			this.SetSkillTextByIndex(index, Utilities.WrapDateTimeAsString(value));
		}

		/// <summary>
		/// Reads the slot's text, so the result depends on Utilities.UnwrapDateTimeAsString for
		/// text that was not written by SetSkillDateTimeByIndex.
		/// </summary>
		public DateTime GetSkillDateTimeByIndex(Int32 index)
		{
			// A date set through SetSkillDateTimeByIndex on slot i is read back by passing the
			// same i here. The exact value returned depends on how Utilities wraps and unwraps it.
			return Utilities.UnwrapDateTimeAsString(this.GetSkillTextByIndex(index));
		}

		public void SetSkillBooleanByIndex(Int32 index, Boolean value)
		{
			// Replaces the slot text with the packed boolean, in the same field that
			// SetSkillDateTimeByIndex uses.
			this.SetSkillTextByIndex(index, Utilities.WrapBooleanAsString(value));
		}

		/// <summary>
		/// Reads the slot's text, so the result depends on Utilities.UnwrapBooleanAsString for text
		/// that was not written by SetSkillBooleanByIndex.
		/// </summary>
		public Boolean GetSkillBooleanByIndex(Int32 index)
		{
			// Reading a slot last written with a date or free text passes that text to
			// UnwrapBooleanAsString, and the result is up to that method.
			return Utilities.UnwrapBooleanAsString(this.GetSkillTextByIndex(index));
		}

		/// <summary>
		/// Changes only when set here. None of the other setters in this class update it.
		/// </summary>
		public DateTime LastUpdated
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldLastUpdated);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldLastUpdated, value);
			}
		}

		/// <summary>
		/// Holds an id. GetControlType lists fldLastUpdator as a TextBox, and it has no code list.
		/// </summary>
		public Int32 LastUpdatorId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldLastUpdator);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldLastUpdator, value);
			}
		}

		/// <summary>
		/// LastLogon and CurrentLogon are separate fields. Setting CurrentLogon does not move the
		/// previous value into LastLogon.
		/// </summary>
		public DateTime LastLogon
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldLastLogon);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldLastLogon, value);
			}
		}

		public DateTime CurrentLogon
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldCurrentLogon);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldCurrentLogon, value);
			}
		}

		/// <summary>
		/// Nothing in this class converts to or checks UTC. The value is stored as passed.
		/// </summary>
		public DateTime LastChangedPasswordUTC
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldLastChangedPasswordUtc);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldLastChangedPasswordUtc, value);
			}
		}

		/// <summary>
		/// Text with a TextBox control and no code list.
		/// </summary>
		public String InternationalSMS
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldInternationalSMS);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldInternationalSMS, value);
			}
		}

		public DateTime MedicalConsentDateCentral
		{
			get
			{
				// Reads the stored value. After a set through this property, that value is
				// 23:59:59 on the chosen day, not the time that was assigned.
				return this._data.GetDateTime((int)PersonFieldIndex.fldMedicalConsentUntil);
			}
			// A real date is moved to 23:59:59 on the same day so that consent "until" a date
			// covers the whole of that day. For example, a value of 10:15 becomes 23:59:59 on that
			// date, and any seconds fraction is dropped. FP.UnknownDate is stored untouched so the
			// "unknown" marker survives. The rebuilt value carries DateTimeKind.Unspecified
			// whatever kind was passed in.
			set
			{
				// DateTime equality compares ticks only, so a value with the same ticks as
				// FP.UnknownDate is stored unchanged even if its Kind differs.
				if (value != FP.UnknownDate)
				{
					// Example: a value at 10:15:30.250 on any day becomes 23:59:59.000 on that
					// same day. A value at 23:59:59.900 moves back by the fraction, to
					// 23:59:59.000.
					value = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
				}

				// The rebuilt date and an unchanged FP.UnknownDate both go to the same field. This
				// setter does not change MedicalConsentUntilUpdatedUTC or
				// MedicalConsentUntilUpdator.
				this._data.SetDateTime((int)PersonFieldIndex.fldMedicalConsentUntil, value);
			}
		}

		/// <summary>
		/// The flag is stored apart from the date. Setting it does not check or change
		/// MedicalConsentDateCentral.
		/// </summary>
		public Boolean MonitorMedicalConsentExpiry
		{
			get
			{
				return this._data.GetBoolean((int)PersonFieldIndex.fldMonitorMedicalConsentExpiry);
			}
			set
			{
				this._data.SetBoolean((int)PersonFieldIndex.fldMonitorMedicalConsentExpiry, value);
			}
		}

		/// <summary>
		/// An Int32 code drawn from the Title list and shown as a DropDownList.
		/// </summary>
		public Int32 TitleCode
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldTitleCode);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldTitleCode, value);
			}
		}

		/// <summary>
		/// Read-only; filled by the FirstName setter.
		/// </summary>
		public String SoundExFirstName
		{
			// Returns whatever the FirstName setter, or a direct RecordData write, last put in
			// fldSoundExFirstName. In a record built by the default constructor, this class has
			// written no key until FirstName is set.
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldSoundExFirstName);
			}
		}

		/// <summary>
		/// Read-only; filled by the LastName setter.
		/// </summary>
		public String SoundExLastName
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldSoundExLastName);
			}
		}

		/// <summary>
		/// A plain Int32 count of minutes. This class does no conversion with it, and the control
		/// lookup gives it a TextBox.
		/// </summary>
		public Int32 LastLogonTimeZoneOffsetMinutes
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes, value);
			}
		}

		/// <summary>
		/// Written only when set here. The MedicalConsentDateCentral setter does not fill it.
		/// </summary>
		public DateTime MedicalConsentUntilUpdatedUTC
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldMedicalConsentUntilUpdatedUTC);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldMedicalConsentUntilUpdatedUTC, value);
			}
		}

		/// <summary>
		/// Holds an id as Int32. GetControlType lists it as a TextBox, and it has no code list.
		/// </summary>
		public Int32 MedicalConsentUntilUpdator
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldMedicalConsentUntilUpdator);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldMedicalConsentUntilUpdator, value);
			}
		}

		/// <summary>
		/// The four GameAnalysis ids are plain Int32 fields. GetControlType lists only
		/// fldGameAnalysisPlayerId; the other three reach the same TextBox through the default.
		/// </summary>
		public Int32 GameAnalysisPlayerId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldGameAnalysisPlayerId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldGameAnalysisPlayerId, value);
			}
		}

		public Int32 GameAnalysisCoachId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldGameAnalysisCoachId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldGameAnalysisCoachId, value);
			}
		}

		public Int32 GameAnalysisOfficialId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldGameAnalysisOfficialId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldGameAnalysisOfficialId, value);
			}
		}

		public Int32 GameAnalysisPersonId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldGameAnalysisPersonId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldGameAnalysisPersonId, value);
			}
		}

		public Int32 ElearnLevelId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldElearnLevelId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldElearnLevelId, value);
			}
		}

		/// <summary>
		/// PortraitFileId and PortraitSquareFileId are separate ids, and nothing here links one to
		/// the other.
		/// </summary>
		public Int32 PortraitFileId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPortraitFileId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPortraitFileId, value);
			}
		}

		public Int32 PortraitSquareFileId
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPortraitSquareFileId);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPortraitSquareFileId, value);
			}
		}

		/// <summary>
		/// The reset issue date, token and expiry minutes are stored separately. This class does
		/// not compute an expiry time from them.
		/// </summary>
		public DateTime PasswordResetIssueDateUtc
		{
			get
			{
				return this._data.GetDateTime((int)PersonFieldIndex.fldPasswordResetIssueDateUtc);
			}
			set
			{
				this._data.SetDateTime((int)PersonFieldIndex.fldPasswordResetIssueDateUtc, value);
			}
		}

		public String PasswordResetToken
		{
			get
			{
				return this._data.GetString((int)PersonFieldIndex.fldPasswordResetToken);
			}
			set
			{
				this._data.SetString((int)PersonFieldIndex.fldPasswordResetToken, value);
			}
		}

		/// <summary>
		/// A count of minutes stored as Int32. It is not checked against PasswordResetIssueDateUtc
		/// or limited here.
		/// </summary>
		public Int32 PasswordResetExpiryMinutes
		{
			get
			{
				return this._data.GetInt32((int)PersonFieldIndex.fldPasswordResetExpiryMinutes);
			}
			set
			{
				this._data.SetInt32((int)PersonFieldIndex.fldPasswordResetExpiryMinutes, value);
			}
		}

		/// <summary>
		/// Chooses the input control for a field. Fields not listed fall back to TextBox. Skill
		/// code fields are always DropDownList whatever the sport. Only skill text fields consult
		/// the sport.
		/// </summary>
		public static FPControlType GetControlType(PersonFieldIndex field, Sport sport)
		{
			// Default for any field without a case below.
			var result = FPControlType.TextBox;

			// The sport argument is used only in the skill text branch, so other fields never
			// touch it.
			switch (field)
			{
				// This group assigns the same value as the default, so its fields would return
				// TextBox without these labels. Moving a field to another group is what changes
				// its control.
				case PersonFieldIndex.fldPerson:
				case PersonFieldIndex.fldUsername:
				case PersonFieldIndex.fldPassword:
				case PersonFieldIndex.fldEmail:
				case PersonFieldIndex.fldEmail2:
				case PersonFieldIndex.fldFirstName:
				case PersonFieldIndex.fldFirstNameAlias:
				case PersonFieldIndex.fldOtherNames:
				case PersonFieldIndex.fldKnownAs:
				case PersonFieldIndex.fldInitials:
				case PersonFieldIndex.fldLastName:
				case PersonFieldIndex.fldLastNameAlias:
				case PersonFieldIndex.fldResidentialLine1:
				case PersonFieldIndex.fldResidentialLine2:
				case PersonFieldIndex.fldResidentialSuburb:
				case PersonFieldIndex.fldResidentialPostcode:
				case PersonFieldIndex.fldTelephoneHome:
				case PersonFieldIndex.fldTelephoneHome2:
				case PersonFieldIndex.fldTelephoneMobile:
				case PersonFieldIndex.fldTelephoneWork:
				case PersonFieldIndex.fldPostalLine1:
				case PersonFieldIndex.fldPostalLine2:
				case PersonFieldIndex.fldPostalSuburb:
				case PersonFieldIndex.fldPostalPostcode:
				case PersonFieldIndex.fldEmergencyContact:
				case PersonFieldIndex.fldEmergencyTelephoneHome:
				case PersonFieldIndex.fldEmergencyTelephoneMobile:
				case PersonFieldIndex.fldEmergencyTelephoneWork:
				case PersonFieldIndex.fldEmergencyEMail:
				case PersonFieldIndex.fldLinkCode:
				case PersonFieldIndex.fldLastUpdator:
				case PersonFieldIndex.fldInternationalSMS:
				case PersonFieldIndex.fldSoundExFirstName:
				case PersonFieldIndex.fldSoundExLastName:
				case PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes:
				case PersonFieldIndex.fldMedicalConsentUntilUpdator:
				case PersonFieldIndex.fldGameAnalysisPlayerId:
					result = FPControlType.TextBox;
					break;
				// Covers the fixed code fields, the title code and all fifty skill code fields,
				// the same fields to which GetCodeTypeId gives a code list.
				case PersonFieldIndex.fldGender:
				case PersonFieldIndex.fldResidentialState:
				case PersonFieldIndex.fldResidentialCountry:
				case PersonFieldIndex.fldPostalState:
				case PersonFieldIndex.fldPostalCountry:
				case PersonFieldIndex.fldMaritalStatus:
				case PersonFieldIndex.fldEthnicOrigin:
				case PersonFieldIndex.fldEmergencyRelationship:
				case PersonFieldIndex.fldSkillCodeValue1:
				case PersonFieldIndex.fldSkillCodeValue2:
				case PersonFieldIndex.fldSkillCodeValue3:
				case PersonFieldIndex.fldSkillCodeValue4:
				case PersonFieldIndex.fldSkillCodeValue5:
				case PersonFieldIndex.fldSkillCodeValue6:
				case PersonFieldIndex.fldSkillCodeValue7:
				case PersonFieldIndex.fldSkillCodeValue8:
				case PersonFieldIndex.fldSkillCodeValue9:
				case PersonFieldIndex.fldSkillCodeValue10:
				case PersonFieldIndex.fldSkillCodeValue11:
				case PersonFieldIndex.fldSkillCodeValue12:
				case PersonFieldIndex.fldSkillCodeValue13:
				case PersonFieldIndex.fldSkillCodeValue14:
				case PersonFieldIndex.fldSkillCodeValue15:
				case PersonFieldIndex.fldSkillCodeValue16:
				case PersonFieldIndex.fldSkillCodeValue17:
				case PersonFieldIndex.fldSkillCodeValue18:
				case PersonFieldIndex.fldSkillCodeValue19:
				case PersonFieldIndex.fldSkillCodeValue20:
				case PersonFieldIndex.fldSkillCodeValue21:
				case PersonFieldIndex.fldSkillCodeValue22:
				case PersonFieldIndex.fldSkillCodeValue23:
				case PersonFieldIndex.fldSkillCodeValue24:
				case PersonFieldIndex.fldSkillCodeValue25:
				case PersonFieldIndex.fldSkillCodeValue26:
				case PersonFieldIndex.fldSkillCodeValue27:
				case PersonFieldIndex.fldSkillCodeValue28:
				case PersonFieldIndex.fldSkillCodeValue29:
				case PersonFieldIndex.fldSkillCodeValue30:
				case PersonFieldIndex.fldSkillCodeValue31:
				case PersonFieldIndex.fldSkillCodeValue32:
				case PersonFieldIndex.fldSkillCodeValue33:
				case PersonFieldIndex.fldSkillCodeValue34:
				case PersonFieldIndex.fldSkillCodeValue35:
				case PersonFieldIndex.fldSkillCodeValue36:
				case PersonFieldIndex.fldSkillCodeValue37:
				case PersonFieldIndex.fldSkillCodeValue38:
				case PersonFieldIndex.fldSkillCodeValue39:
				case PersonFieldIndex.fldSkillCodeValue40:
				case PersonFieldIndex.fldSkillCodeValue41:
				case PersonFieldIndex.fldSkillCodeValue42:
				case PersonFieldIndex.fldSkillCodeValue43:
				case PersonFieldIndex.fldSkillCodeValue44:
				case PersonFieldIndex.fldSkillCodeValue45:
				case PersonFieldIndex.fldSkillCodeValue46:
				case PersonFieldIndex.fldSkillCodeValue47:
				case PersonFieldIndex.fldSkillCodeValue48:
				case PersonFieldIndex.fldSkillCodeValue49:
				case PersonFieldIndex.fldSkillCodeValue50:
				case PersonFieldIndex.fldTitleCode:
					result = FPControlType.DropDownList;
					break;
				// Each Boolean property of this class maps here: IsActive, the five silent flags,
				// UseResidentialForPostal and MonitorMedicalConsentExpiry.
				case PersonFieldIndex.fldIsActive:
				case PersonFieldIndex.fldTelephoneHomeIsSilent:
				case PersonFieldIndex.fldTelephoneHome2IsSilent:
				case PersonFieldIndex.fldTelephoneMobileIsSilent:
				case PersonFieldIndex.fldUseResidentialForPostal:
				case PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent:
				case PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent:
				case PersonFieldIndex.fldMonitorMedicalConsentExpiry:
					result = FPControlType.CheckBox;
					break;
				// DateTime fields. fldPasswordResetIssueDateUtc is the one DateTime field of this
				// class not listed, so it gets the TextBox default.
				case PersonFieldIndex.fldDOB:
				case PersonFieldIndex.fldLastUpdated:
				case PersonFieldIndex.fldLastLogon:
				case PersonFieldIndex.fldCurrentLogon:
				case PersonFieldIndex.fldLastChangedPasswordUtc:
				case PersonFieldIndex.fldMedicalConsentUntil:
				case PersonFieldIndex.fldMedicalConsentUntilUpdatedUTC:
					result = FPControlType.DatePicker;
					break;
				// Skill text slots are the only fields whose control depends on the sport.
				case PersonFieldIndex.fldSkillText1:
				case PersonFieldIndex.fldSkillText2:
				case PersonFieldIndex.fldSkillText3:
				case PersonFieldIndex.fldSkillText4:
				case PersonFieldIndex.fldSkillText5:
				case PersonFieldIndex.fldSkillText6:
				case PersonFieldIndex.fldSkillText7:
				case PersonFieldIndex.fldSkillText8:
				case PersonFieldIndex.fldSkillText9:
				case PersonFieldIndex.fldSkillText10:
				case PersonFieldIndex.fldSkillText11:
				case PersonFieldIndex.fldSkillText12:
				case PersonFieldIndex.fldSkillText13:
				case PersonFieldIndex.fldSkillText14:
				case PersonFieldIndex.fldSkillText15:
				case PersonFieldIndex.fldSkillText16:
				case PersonFieldIndex.fldSkillText17:
				case PersonFieldIndex.fldSkillText18:
				case PersonFieldIndex.fldSkillText19:
				case PersonFieldIndex.fldSkillText20:
				case PersonFieldIndex.fldSkillText21:
				case PersonFieldIndex.fldSkillText22:
				case PersonFieldIndex.fldSkillText23:
				case PersonFieldIndex.fldSkillText24:
				case PersonFieldIndex.fldSkillText25:
				case PersonFieldIndex.fldSkillText26:
				case PersonFieldIndex.fldSkillText27:
				case PersonFieldIndex.fldSkillText28:
				case PersonFieldIndex.fldSkillText29:
				case PersonFieldIndex.fldSkillText30:
				case PersonFieldIndex.fldSkillText31:
				case PersonFieldIndex.fldSkillText32:
				case PersonFieldIndex.fldSkillText33:
				case PersonFieldIndex.fldSkillText34:
				case PersonFieldIndex.fldSkillText35:
				case PersonFieldIndex.fldSkillText36:
				case PersonFieldIndex.fldSkillText37:
				case PersonFieldIndex.fldSkillText38:
				case PersonFieldIndex.fldSkillText39:
				case PersonFieldIndex.fldSkillText40:
				case PersonFieldIndex.fldSkillText41:
				case PersonFieldIndex.fldSkillText42:
				case PersonFieldIndex.fldSkillText43:
				case PersonFieldIndex.fldSkillText44:
				case PersonFieldIndex.fldSkillText45:
				case PersonFieldIndex.fldSkillText46:
				case PersonFieldIndex.fldSkillText47:
				case PersonFieldIndex.fldSkillText48:
				case PersonFieldIndex.fldSkillText49:
				case PersonFieldIndex.fldSkillText50:
					// Within this case the index is 0 to 49 because the skill text fields are
					// consecutive.
					Int32 index = GetSkillTextIndex(field);

					// A slot the sport has not switched on keeps the TextBox default. An active
					// slot takes the control type the sport configures for that slot.
					if (sport.GetIsActiveByIndex(index))
					{
						// Example: fldSkillText3 gives index 2. If the sport has slot 2 active and
						// returns CheckBox for it, the field gets CheckBox; if slot 2 is inactive,
						// it stays TextBox.
						result = sport.GetSkillControlTypeByIndex(index);
					}
					break;
			}

			// A field with no case, such as fldPasswordResetToken, returns the TextBox default set
			// at the start.
			return result;
		}

		/// <summary>
		/// Chooses the code list behind a field. Any field without an assignment below keeps
		/// Unknown, including every field in the final empty case group. Callers should
		/// use IsListItemField to decide whether the code type matters.
		/// </summary>
		public static FPCodeTypeId GetCodeTypeId(PersonFieldIndex field, Sport sport)
		{
			// sport is used only for skill code fields, so the other fields need no sport to get
			// their answer.
			var result = FPCodeTypeId.Unknown;

			switch (field)
			{
				case PersonFieldIndex.fldSkillCodeValue1:
				case PersonFieldIndex.fldSkillCodeValue2:
				case PersonFieldIndex.fldSkillCodeValue3:
				case PersonFieldIndex.fldSkillCodeValue4:
				case PersonFieldIndex.fldSkillCodeValue5:
				case PersonFieldIndex.fldSkillCodeValue6:
				case PersonFieldIndex.fldSkillCodeValue7:
				case PersonFieldIndex.fldSkillCodeValue8:
				case PersonFieldIndex.fldSkillCodeValue9:
				case PersonFieldIndex.fldSkillCodeValue10:
				case PersonFieldIndex.fldSkillCodeValue11:
				case PersonFieldIndex.fldSkillCodeValue12:
				case PersonFieldIndex.fldSkillCodeValue13:
				case PersonFieldIndex.fldSkillCodeValue14:
				case PersonFieldIndex.fldSkillCodeValue15:
				case PersonFieldIndex.fldSkillCodeValue16:
				case PersonFieldIndex.fldSkillCodeValue17:
				case PersonFieldIndex.fldSkillCodeValue18:
				case PersonFieldIndex.fldSkillCodeValue19:
				case PersonFieldIndex.fldSkillCodeValue20:
				case PersonFieldIndex.fldSkillCodeValue21:
				case PersonFieldIndex.fldSkillCodeValue22:
				case PersonFieldIndex.fldSkillCodeValue23:
				case PersonFieldIndex.fldSkillCodeValue24:
				case PersonFieldIndex.fldSkillCodeValue25:
				case PersonFieldIndex.fldSkillCodeValue26:
				case PersonFieldIndex.fldSkillCodeValue27:
				case PersonFieldIndex.fldSkillCodeValue28:
				case PersonFieldIndex.fldSkillCodeValue29:
				case PersonFieldIndex.fldSkillCodeValue30:
				case PersonFieldIndex.fldSkillCodeValue31:
				case PersonFieldIndex.fldSkillCodeValue32:
				case PersonFieldIndex.fldSkillCodeValue33:
				case PersonFieldIndex.fldSkillCodeValue34:
				case PersonFieldIndex.fldSkillCodeValue35:
				case PersonFieldIndex.fldSkillCodeValue36:
				case PersonFieldIndex.fldSkillCodeValue37:
				case PersonFieldIndex.fldSkillCodeValue38:
				case PersonFieldIndex.fldSkillCodeValue39:
				case PersonFieldIndex.fldSkillCodeValue40:
				case PersonFieldIndex.fldSkillCodeValue41:
				case PersonFieldIndex.fldSkillCodeValue42:
				case PersonFieldIndex.fldSkillCodeValue43:
				case PersonFieldIndex.fldSkillCodeValue44:
				case PersonFieldIndex.fldSkillCodeValue45:
				case PersonFieldIndex.fldSkillCodeValue46:
				case PersonFieldIndex.fldSkillCodeValue47:
				case PersonFieldIndex.fldSkillCodeValue48:
				case PersonFieldIndex.fldSkillCodeValue49:
				case PersonFieldIndex.fldSkillCodeValue50:
					// Skill code fields are consecutive, so the index is 0 to 49 here. Unlike
					// GetControlType, this does not check whether the sport has the slot switched
					// on.
					Int32 index = GetSkillCodeIndex(field);

					// Each skill slot can draw on a different code list set by the sport.
					result = sport.GetSkillCodeTypeByIndex(index);
					break;
				// Each fixed code field maps to one list, so the same field always gets the same
				// list whatever the sport.
				case PersonFieldIndex.fldGender:
					result = FPCodeTypeId.Gender;
					break;
				// Residential and postal state share the State list, and the two country fields
				// share the Country list.
				case PersonFieldIndex.fldResidentialState:
				case PersonFieldIndex.fldPostalState:
					result = FPCodeTypeId.State;
					break;
				case PersonFieldIndex.fldResidentialCountry:
				case PersonFieldIndex.fldPostalCountry:
					result = FPCodeTypeId.Country;
					break;
				case PersonFieldIndex.fldMaritalStatus:
					result = FPCodeTypeId.MaritalStatus;
					break;
				case PersonFieldIndex.fldEthnicOrigin:
					result = FPCodeTypeId.EthnicOrigin;
					break;
				case PersonFieldIndex.fldEmergencyRelationship:
					result = FPCodeTypeId.EmergencyRelationship;
					break;
				case PersonFieldIndex.fldTitleCode:
					result = FPCodeTypeId.Title;
					break;
				// This group holds fldCurrentLogon and fldDOB but not the other date fields,
				// MonitorMedicalConsentExpiry, or the game analysis and password reset fields.
				// Those reach Unknown through having no case, so the result is the same.
				case PersonFieldIndex.fldIsActive:
				case PersonFieldIndex.fldTelephoneHomeIsSilent:
				case PersonFieldIndex.fldTelephoneHome2IsSilent:
				case PersonFieldIndex.fldTelephoneMobileIsSilent:
				case PersonFieldIndex.fldUseResidentialForPostal:
				case PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent:
				case PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent:
				case PersonFieldIndex.fldCurrentLogon:
				case PersonFieldIndex.fldPerson:
				case PersonFieldIndex.fldUsername:
				case PersonFieldIndex.fldPassword:
				case PersonFieldIndex.fldEmail:
				case PersonFieldIndex.fldEmail2:
				case PersonFieldIndex.fldFirstName:
				case PersonFieldIndex.fldFirstNameAlias:
				case PersonFieldIndex.fldOtherNames:
				case PersonFieldIndex.fldKnownAs:
				case PersonFieldIndex.fldInitials:
				case PersonFieldIndex.fldLastName:
				case PersonFieldIndex.fldLastNameAlias:
				case PersonFieldIndex.fldDOB:
				case PersonFieldIndex.fldResidentialLine1:
				case PersonFieldIndex.fldResidentialLine2:
				case PersonFieldIndex.fldResidentialSuburb:
				case PersonFieldIndex.fldResidentialPostcode:
				case PersonFieldIndex.fldTelephoneHome:
				case PersonFieldIndex.fldTelephoneHome2:
				case PersonFieldIndex.fldTelephoneMobile:
				case PersonFieldIndex.fldTelephoneWork:
				case PersonFieldIndex.fldPostalLine1:
				case PersonFieldIndex.fldPostalLine2:
				case PersonFieldIndex.fldPostalSuburb:
				case PersonFieldIndex.fldPostalPostcode:
				case PersonFieldIndex.fldEmergencyContact:
				case PersonFieldIndex.fldEmergencyTelephoneHome:
				case PersonFieldIndex.fldEmergencyTelephoneMobile:
				case PersonFieldIndex.fldEmergencyTelephoneWork:
				case PersonFieldIndex.fldEmergencyEMail:
				case PersonFieldIndex.fldLinkCode:
					// These fields do not use a code list. The break leaves the default in place
					// rather than signalling "none".
					break;
			}

			// Example: fldResidentialState gives State, fldSkillCodeValue1 gives whatever the
			// sport returns for index 0, and fldEmail gives Unknown.
			return result;
		}

		/// <summary>
		/// True when a field's value is picked from a list: the fixed code fields always are, and
		/// skill code fields are only when the sport's control for that slot is a drop-down or
		/// radio list. Every other field, whether listed below or not, gives false.
		/// </summary>
		public static Boolean IsListItemField(PersonFieldIndex field, Sport sport)
		{
			// Fields that do not set this below return false.
			Boolean result = false;

			switch (field)
			{
				case PersonFieldIndex.fldSkillCodeValue1:
				case PersonFieldIndex.fldSkillCodeValue2:
				case PersonFieldIndex.fldSkillCodeValue3:
				case PersonFieldIndex.fldSkillCodeValue4:
				case PersonFieldIndex.fldSkillCodeValue5:
				case PersonFieldIndex.fldSkillCodeValue6:
				case PersonFieldIndex.fldSkillCodeValue7:
				case PersonFieldIndex.fldSkillCodeValue8:
				case PersonFieldIndex.fldSkillCodeValue9:
				case PersonFieldIndex.fldSkillCodeValue10:
				case PersonFieldIndex.fldSkillCodeValue11:
				case PersonFieldIndex.fldSkillCodeValue12:
				case PersonFieldIndex.fldSkillCodeValue13:
				case PersonFieldIndex.fldSkillCodeValue14:
				case PersonFieldIndex.fldSkillCodeValue15:
				case PersonFieldIndex.fldSkillCodeValue16:
				case PersonFieldIndex.fldSkillCodeValue17:
				case PersonFieldIndex.fldSkillCodeValue18:
				case PersonFieldIndex.fldSkillCodeValue19:
				case PersonFieldIndex.fldSkillCodeValue20:
				case PersonFieldIndex.fldSkillCodeValue21:
				case PersonFieldIndex.fldSkillCodeValue22:
				case PersonFieldIndex.fldSkillCodeValue23:
				case PersonFieldIndex.fldSkillCodeValue24:
				case PersonFieldIndex.fldSkillCodeValue25:
				case PersonFieldIndex.fldSkillCodeValue26:
				case PersonFieldIndex.fldSkillCodeValue27:
				case PersonFieldIndex.fldSkillCodeValue28:
				case PersonFieldIndex.fldSkillCodeValue29:
				case PersonFieldIndex.fldSkillCodeValue30:
				case PersonFieldIndex.fldSkillCodeValue31:
				case PersonFieldIndex.fldSkillCodeValue32:
				case PersonFieldIndex.fldSkillCodeValue33:
				case PersonFieldIndex.fldSkillCodeValue34:
				case PersonFieldIndex.fldSkillCodeValue35:
				case PersonFieldIndex.fldSkillCodeValue36:
				case PersonFieldIndex.fldSkillCodeValue37:
				case PersonFieldIndex.fldSkillCodeValue38:
				case PersonFieldIndex.fldSkillCodeValue39:
				case PersonFieldIndex.fldSkillCodeValue40:
				case PersonFieldIndex.fldSkillCodeValue41:
				case PersonFieldIndex.fldSkillCodeValue42:
				case PersonFieldIndex.fldSkillCodeValue43:
				case PersonFieldIndex.fldSkillCodeValue44:
				case PersonFieldIndex.fldSkillCodeValue45:
				case PersonFieldIndex.fldSkillCodeValue46:
				case PersonFieldIndex.fldSkillCodeValue47:
				case PersonFieldIndex.fldSkillCodeValue48:
				case PersonFieldIndex.fldSkillCodeValue49:
				case PersonFieldIndex.fldSkillCodeValue50:
					// Example: fldSkillCodeValue1 gives index 0 and fldSkillCodeValue50 gives 49.
					Int32 index = GetSkillCodeIndex(field);

					// Only skill code fields reach this point, so the index is 0 to 49. The test
					// just keeps a negative index away from the sport lookup.
					if (index >= 0)
					{
						// Uses the sport's configured control for the slot, not the DropDownList
						// that GetControlType returns for skill code fields. The two answers can
						// differ.
						result = IsListControlType(sport.GetSkillControlTypeByIndex(index));
					}
					break;
				// These fields return true whatever the sport, matching the fixed lists that
				// GetCodeTypeId returns for them.
				case PersonFieldIndex.fldGender:
				case PersonFieldIndex.fldResidentialState:
				case PersonFieldIndex.fldResidentialCountry:
				case PersonFieldIndex.fldPostalState:
				case PersonFieldIndex.fldPostalCountry:
				case PersonFieldIndex.fldMaritalStatus:
				case PersonFieldIndex.fldEthnicOrigin:
				case PersonFieldIndex.fldEmergencyRelationship:
				// These fields always map to a fixed code list in GetCodeTypeId.
				case PersonFieldIndex.fldTitleCode:
					result = true;
					break;
				// Fields in this group and fields with no case both return false, so this group
				// does not change the result.
				case PersonFieldIndex.fldIsActive:
				case PersonFieldIndex.fldTelephoneHomeIsSilent:
				case PersonFieldIndex.fldTelephoneHome2IsSilent:
				case PersonFieldIndex.fldTelephoneMobileIsSilent:
				case PersonFieldIndex.fldUseResidentialForPostal:
				case PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent:
				case PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent:
				case PersonFieldIndex.fldCurrentLogon:
				case PersonFieldIndex.fldPerson:
				case PersonFieldIndex.fldUsername:
				case PersonFieldIndex.fldPassword:
				case PersonFieldIndex.fldEmail:
				case PersonFieldIndex.fldEmail2:
				case PersonFieldIndex.fldFirstName:
				case PersonFieldIndex.fldFirstNameAlias:
				case PersonFieldIndex.fldOtherNames:
				case PersonFieldIndex.fldKnownAs:
				case PersonFieldIndex.fldInitials:
				case PersonFieldIndex.fldLastName:
				case PersonFieldIndex.fldLastNameAlias:
				case PersonFieldIndex.fldDOB:
				case PersonFieldIndex.fldResidentialLine1:
				case PersonFieldIndex.fldResidentialLine2:
				case PersonFieldIndex.fldResidentialSuburb:
				case PersonFieldIndex.fldResidentialPostcode:
				case PersonFieldIndex.fldTelephoneHome:
				case PersonFieldIndex.fldTelephoneHome2:
				case PersonFieldIndex.fldTelephoneMobile:
				case PersonFieldIndex.fldTelephoneWork:
				case PersonFieldIndex.fldPostalLine1:
				case PersonFieldIndex.fldPostalLine2:
				case PersonFieldIndex.fldPostalSuburb:
				case PersonFieldIndex.fldPostalPostcode:
				case PersonFieldIndex.fldEmergencyContact:
				case PersonFieldIndex.fldEmergencyTelephoneHome:
				case PersonFieldIndex.fldEmergencyTelephoneMobile:
				case PersonFieldIndex.fldEmergencyTelephoneWork:
				case PersonFieldIndex.fldEmergencyEMail:
				case PersonFieldIndex.fldLinkCode:
					break;
			}

			// For a skill code field this can be false while GetControlType returns DropDownList
			// for the same field, when the sport configures a non-list control for the slot.
			return result;
		}

		/// <summary>
		/// Only DropDownList and RadioButtonList count as list controls. CheckBox and the other
		/// control types do not.
		/// </summary>
		public static Boolean IsListControlType(FPControlType controlType)
		{
			// Example: RadioButtonList gives true, and TextBox or DatePicker gives false.
			return ((controlType == FPControlType.DropDownList) || (controlType == FPControlType.RadioButtonList));
		}
	}
}

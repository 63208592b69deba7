using System;
using System.Text;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Expressions;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using System.Globalization;
using DalneTor.Core;

namespace FenlaNor.AMS.Layouts
{
    public static class Common_SportLayout
    {
        /// <summary>
        /// Set the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        /// <param name="value"></param>
        public static void SetStringValue(LayoutField layoutField, Sport sport, Person person, String value)
        {
            // No special handling for skills is needed here, because the index already chooses
            // between the list and text ranges. A Title field gives index -1, which is passed
            // straight to the record.
            person.RecordData.SetString(GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport), value);
            return;
        }

        /// <summary>
        /// Set the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        /// <param name="value"></param>
        public static void SetInt32Value(LayoutField layoutField, Sport sport, Person person, Int32 value)
        {
            // The index is resolved before the skill check. As a result an unhandled field throws
            // from GetPersonFieldIndex before any value is written.
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
            {
                // For a skill field, the sport's control type decides how the value is stored.
                // List and multi-list skills keep an integer code id. All other skills keep text,
                // so 42 is written as "42".
                if (IsListControlType(sport.GetSkillControlTypeByIndex(layoutField.MedicalFieldType)))
                    person.RecordData.SetInt32(personIndex, value);
                else
                    person.RecordData.SetString(personIndex, value.ToString(CultureInfo.InvariantCulture));
            }
            else
                person.RecordData.SetInt32(personIndex, value);
            return;
        }

        /// <summary>
        /// Set the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        /// <param name="value"></param>
        public static void SetDoubleValue(LayoutField layoutField, Sport sport, Person person, Double value)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
                person.RecordData.SetString(personIndex, value.ToString(CultureInfo.InvariantCulture));
            else
                person.RecordData.SetDouble(personIndex, value);
            return;
        }

        /// <summary>
        /// Set the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        /// <param name="value"></param>
        public static void SetDateTimeValue(LayoutField layoutField, Sport sport, Person person, DateTime value)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
                person.RecordData.SetString(personIndex, value.ToString(CultureInfo.InvariantCulture));
            else
                person.RecordData.SetDateTime(personIndex, value);
            return;
        }

        /// <summary>
        /// Set the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        /// <param name="value"></param>
        public static void SetBooleanValue(LayoutField layoutField, Sport sport, Person person, Boolean value)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
                person.RecordData.SetString(personIndex, AlvoTix.CToYN(value).ToString());
            else
                person.RecordData.SetBoolean(personIndex, value);
            return;
        }

        /// <summary>
        /// Get the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        public static String GetStringValue(LayoutField layoutField, Sport sport, Person person)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            return person.RecordData.GetString(personIndex);
        }

        /// <summary>
        /// Get the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        public static Int32 GetInt32Value(LayoutField layoutField, Sport sport, Person person)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);
            
            if(IsSkillField((MedicalField)layoutField.MedicalFieldType))
            {
                // The check here must match the one in SetInt32Value and GetPersonFieldIndex. If
                // they disagree, a value written as an integer would be read back as text, or read
                // from the other index range.
                if(IsListControlType(sport.GetSkillControlTypeByIndex(layoutField.MedicalFieldType)))
                    return person.RecordData.GetInt32(personIndex);
                Int32 result;
                // Text that does not parse as an integer reads as 0. This includes empty text and
                // text such as "4.5", so a blank field and a stored zero cannot be told apart.
                // Int32.TryParse uses the current culture here.
                if (Int32.TryParse(person.RecordData.GetString(personIndex), out result))
                    return result;
                return 0;
            }
            else
                return person.RecordData.GetInt32(personIndex);
        }

        /// <summary>
        /// Get the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        public static Double GetDoubleValue(LayoutField layoutField, Sport sport, Person person)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
            {
                Double result;
                // Parsing uses the invariant culture to match the invariant text written by
                // SetDoubleValue. AllowThousands means "1,234.5" reads as 1234.5. Text that does
                // not parse reads as 0.
                if (Double.TryParse(person.RecordData.GetString(personIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                    return result;
                return 0;
            }
            else
                return person.RecordData.GetDouble(personIndex);
        }

        /// <summary>
        /// Get the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        public static DateTime GetDateTimeValue(LayoutField layoutField, Sport sport, Person person)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
            {
                return GetDateTimeFromString(person.RecordData.GetString(personIndex));
            }
            else
                return person.RecordData.GetDateTime(personIndex);
        }

        /// <summary>
        /// Get the value of the attribute on the specified layout field by data type
        /// IMPORTANT: If the layout field is a skill field then the type is assumed to the indexed version of the type provided
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="person"></param>
        public static Boolean GetBooleanValue(LayoutField layoutField, Sport sport, Person person)
        {
            int personIndex = GetPersonFieldIndex((MedicalField)layoutField.MedicalFieldType, sport);

            if (IsSkillField((MedicalField)layoutField.MedicalFieldType))
            {
                return AlvoTix.CToTF(person.RecordData.GetString(personIndex));
            }
            else
                return person.RecordData.GetBoolean(personIndex);
        }

        /// <summary>
        /// Returns the value of the field retrieved by field ID.
        /// </summary>
        /// <param name="fieldId">ID of the field to retrieve.</param>
        /// <param name="person">The person object to retrieve the value from.</param>
        /// <param name="defaultValue">Default value to return if the skill value is empty.</param>
        /// <returns>True / False.</returns>
        public static Boolean Person_GetBoolean(Int32 fieldId, Person person, Boolean defaultValue)
        {
            Boolean value = defaultValue;

            // Skill ids 0..49 are read through the person's skill accessors, not the record index.
            // An empty skill text returns defaultValue instead of a parsed false.
            if (IsSkillField((MedicalField)fieldId))
            {
                if (String.IsNullOrEmpty(person.GetSkillTextByIndex(fieldId)))
                {
                    value = defaultValue;
                }
                else
                {
                    value = person.GetSkillBooleanByIndex(fieldId);
                }
            }
            else
            {
                switch ((MedicalField)fieldId)
                {
                    // Title leaves the default in place. Every field not listed throws instead of
                    // falling back to the default.
                    case MedicalField.Title:
                        break;
                    case MedicalField.TelephoneHome:
                        // For telephone fields, the boolean is the number's silent flag, not
                        // anything about the number itself.
                        value = person.TelephoneHomeIsSilent;
                        break;

                    case MedicalField.TelephoneHome2:
                        value = person.TelephoneHome2IsSilent;
                        break;

                    case MedicalField.TelephoneMobile:
                        value = person.TelephoneMobileIsSilent;
                        break;

                    case MedicalField.EmergencyTelephoneHome:
                        value = person.EmergencyTelephoneHomeIsSilent;
                        break;

                    case MedicalField.EmergencyTelephoneMobile:
                        value = person.EmergencyTelephoneMobileIsSilent;
                        break;

                    case MedicalField.UseResidentialAsPostal:
                        value = person.UseResidentialForPostal;
                        break;

                    case MedicalField.MedicalConsentExpiryEnabled:
                        value = person.MonitorMedicalConsentExpiry;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());

                }
            }

            return value;


        }

        /// <summary>
        /// Returns the value of the field retrieved by field ID.
        /// </summary>
        /// <param name="fieldId">ID of the field to retrieve.</param>
        /// <param name="person">The person object to retrieve the value from.</param>
        /// <param name="defaultValue">Default value to return.</param>
        /// <returns>The default value.</returns>
        public static Double Person_GetDouble(Int32 fieldId, Person person, Double defaultValue)
        {
            Double value = defaultValue;

            // A null person is replaced by a blank Person. This only avoids null access and does
            // not change the result, which is always the default or an exception.
            if (person == null)
                person = new Person();

            // Only Title is accepted, and it returns defaultValue unchanged. Every other id
            // throws.
            switch ((MedicalField)fieldId)
            {
                case MedicalField.Title:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
            }

            return value;
        }

        /// <summary>
        /// Returns the value of the field retrieved by field ID.
        /// </summary>
        /// <param name="fieldId">ID of the field to retrieve.</param>
        /// <param name="person">The person object to retrieve the value from.</param>
        /// <param name="defaultValue">Default value to return if the field holds no value.</param>
        /// <returns>The field value.</returns>
        public static int Person_GetInt32(Int32 fieldId, Person person, Int32 defaultValue)
        {
            int value = defaultValue;

            if (person == null)
                person = new Person();

            // This range must stay in step with IsSkillField. Skills return the selected code id
            // no matter what the control type is.
            if (fieldId >= 0 && fieldId < 50)
            {
                // If fieldName is between 0 and 50 then it's a Standard Skills field
                value = person.GetSkillCodeValueIdByIndex(fieldId);
            }
            else
            {
                switch ((MedicalField)fieldId)
                {
                    // Title keeps the default. Unlisted ids, including other non-skill fields,
                    // throw.
                    case MedicalField.Title:
                        break;
                    case MedicalField.TitleCode:
                        value = person.TitleCode;
                        break;
                    case MedicalField.Gender:
                        value = person.GenderId;
                        break;
                    case MedicalField.MaritalStatus:
                        value = person.MaritalStatusId;
                        break;
                    case MedicalField.EthnicOrigin:
                        value = person.EthnicOriginId;
                        break;
                    case MedicalField.EmergencyRelationship:
                        value = person.EmergencyRelationshipId;
                        break;
                    case MedicalField.ResidentialState:
                        value = person.ResidentialStateId;
                        break;
                    case MedicalField.ResidentialCountry:
                        value = person.ResidentialCountryId;
                        break;
                    case MedicalField.PostalState:
                        value = person.PostalStateId;
                        break;
                    case MedicalField.PostalCountry:
                        value = person.PostalCountryId;
                        break;
                    case MedicalField.ELearnLevel:
                        value = person.ElearnLevelId;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
                }

            }

            return value;

        }

        public static Boolean IsListControlType(FPControlType controlType)
        {
            return controlType == FPControlType.LIST || controlType == FPControlType.MULTILIST;
        }

        /// <summary>
        /// Ids 0..49 are skill slots, and everything else is a fixed person field. Layout, record
        /// index and getter code all depend on this 50-slot boundary.
        /// </summary>
        public static Boolean IsSkillField(MedicalField field)
        {
            int id = (int)field;
            return (id >= 0 && id < 50);
        }

        /// <summary>
        /// This says whether a layout may write to a record position. Positions not listed default
        /// to false, so new PersonFieldIndex members cannot be edited until they are added to the
        /// true group.
        /// </summary>
        public static bool CanUpdatePersonFieldViaLayout(PersonFieldIndex personFieldIndex)
        {
            bool retVal = false;

            switch(personFieldIndex)
            {
                // These positions are never written from a layout. They include the record
                // identity, the update time and the linking fields.
                case PersonFieldIndex.RecordNumber:
                case PersonFieldIndex.UpdateTime:
                case PersonFieldIndex.KeepOut:
                case PersonFieldIndex.Title:
                case PersonFieldIndex.TextField1:
                case PersonFieldIndex.TextField2:
                case PersonFieldIndex.TextField3:
                case PersonFieldIndex.ExternalId:
                case PersonFieldIndex.IntField7:
                case PersonFieldIndex.IntField8:
                case PersonFieldIndex.IntField9:
                case PersonFieldIndex.IntField10:
                case PersonFieldIndex.FPLink:
                    retVal = false;
                    break;

                // Only the positions listed from here on can be edited through a layout.
                case PersonFieldIndex.ResidentialState2:
                case PersonFieldIndex.PostalState2:
                case PersonFieldIndex.MiddleName:
                case PersonFieldIndex.LibraryCard:
                case PersonFieldIndex.LastName:
                case PersonFieldIndex.FullName:
                case PersonFieldIndex.FirstName:
                case PersonFieldIndex.JobTitle:
                case PersonFieldIndex.EmergencyPostCode:
                case PersonFieldIndex.Gender:
                case PersonFieldIndex.DOB:
                case PersonFieldIndex.ResidentialAddress1:
                case PersonFieldIndex.ResidentialAddress2:
                case PersonFieldIndex.ResidentialAddress3:
                case PersonFieldIndex.ResidentialPostCode:
                case PersonFieldIndex.ResidentialState:
                case PersonFieldIndex.ResidentialCountry:
                case PersonFieldIndex.TelephoneHomeBitmapFlags:
                case PersonFieldIndex.TelephoneHome:
                case PersonFieldIndex.TelephoneHome2BitmapFlags:
                case PersonFieldIndex.TelephoneHome2:
                case PersonFieldIndex.TelephoneMobileBitmapFlags:
                case PersonFieldIndex.TelephoneMobile:
                case PersonFieldIndex.OtherReference:
                case PersonFieldIndex.UseResidentialAsPostal:
                case PersonFieldIndex.PostalAddress1:
                case PersonFieldIndex.PostalAddress2:
                case PersonFieldIndex.PostalAddress3:
                case PersonFieldIndex.PostalPostCode:
                case PersonFieldIndex.PostalState:
                case PersonFieldIndex.PostalCountry:
                case PersonFieldIndex.MaritalStatus:
                case PersonFieldIndex.EthnicOrigin:
                case PersonFieldIndex.EmergencyId:
                case PersonFieldIndex.EmergencyRelationship:
                case PersonFieldIndex.EmergencyTelephoneHomeBitmapFlags:
                case PersonFieldIndex.EmergencyTelephoneHome:
                case PersonFieldIndex.EmergencyTelephoneMobileBitmapFlags:
                case PersonFieldIndex.EmergencyTelephoneMobile:
                case PersonFieldIndex.EmergencyAddress1:
                case PersonFieldIndex.EmergencyAddress2:
                case PersonFieldIndex.EmergencyAddress3:
                case PersonFieldIndex.Code1:
                case PersonFieldIndex.Code2:
                case PersonFieldIndex.Code3:
                case PersonFieldIndex.Code4:
                case PersonFieldIndex.Code5:
                case PersonFieldIndex.Code6:
                case PersonFieldIndex.Code7:
                case PersonFieldIndex.Code8:
                case PersonFieldIndex.Code9:
                case PersonFieldIndex.Code10:
                case PersonFieldIndex.Code11:
                case PersonFieldIndex.Code12:
                case PersonFieldIndex.Code13:
                case PersonFieldIndex.Code14:
                case PersonFieldIndex.Code15:
                case PersonFieldIndex.Code16:
                case PersonFieldIndex.Code17:
                case PersonFieldIndex.Code18:
                case PersonFieldIndex.Code19:
                case PersonFieldIndex.Code20:
                case PersonFieldIndex.Code21:
                case PersonFieldIndex.Code22:
                case PersonFieldIndex.Code23:
                case PersonFieldIndex.Code24:
                case PersonFieldIndex.Code25:
                case PersonFieldIndex.Code26:
                case PersonFieldIndex.Code27:
                case PersonFieldIndex.Code28:
                case PersonFieldIndex.Code29:
                case PersonFieldIndex.Code30:
                case PersonFieldIndex.Code31:
                case PersonFieldIndex.Code32:
                case PersonFieldIndex.Code33:
                case PersonFieldIndex.Code34:
                case PersonFieldIndex.Code35:
                case PersonFieldIndex.Code36:
                case PersonFieldIndex.Code37:
                case PersonFieldIndex.Code38:
                case PersonFieldIndex.Code39:
                case PersonFieldIndex.Code40:
                case PersonFieldIndex.Code41:
                case PersonFieldIndex.Code42:
                case PersonFieldIndex.Code43:
                case PersonFieldIndex.Code44:
                case PersonFieldIndex.Code45:
                case PersonFieldIndex.Code46:
                case PersonFieldIndex.Code47:
                case PersonFieldIndex.Code48:
                case PersonFieldIndex.Code49:
                case PersonFieldIndex.Code50:
                case PersonFieldIndex.Text1:
                case PersonFieldIndex.Text2:
                case PersonFieldIndex.Text3:
                case PersonFieldIndex.Text4:
                case PersonFieldIndex.Text5:
                case PersonFieldIndex.Text6:
                case PersonFieldIndex.Text7:
                case PersonFieldIndex.Text8:
                case PersonFieldIndex.Text9:
                case PersonFieldIndex.Text10:
                case PersonFieldIndex.Text11:
                case PersonFieldIndex.Text12:
                case PersonFieldIndex.Text13:
                case PersonFieldIndex.Text14:
                case PersonFieldIndex.Text15:
                case PersonFieldIndex.Text16:
                case PersonFieldIndex.Text17:
                case PersonFieldIndex.Text18:
                case PersonFieldIndex.Text19:
                case PersonFieldIndex.Text20:
                case PersonFieldIndex.Text21:
                case PersonFieldIndex.Text22:
                case PersonFieldIndex.Text23:
                case PersonFieldIndex.Text24:
                case PersonFieldIndex.Text25:
                case PersonFieldIndex.Text26:
                case PersonFieldIndex.Text27:
                case PersonFieldIndex.Text28:
                case PersonFieldIndex.Text29:
                case PersonFieldIndex.Text30:
                case PersonFieldIndex.Text31:
                case PersonFieldIndex.Text32:
                case PersonFieldIndex.Text33:
                case PersonFieldIndex.Text34:
                case PersonFieldIndex.Text35:
                case PersonFieldIndex.Text36:
                case PersonFieldIndex.Text37:
                case PersonFieldIndex.Text38:
                case PersonFieldIndex.Text39:
                case PersonFieldIndex.Text40:
                case PersonFieldIndex.Text41:
                case PersonFieldIndex.Text42:
                case PersonFieldIndex.Text43:
                case PersonFieldIndex.Text44:
                case PersonFieldIndex.Text45:
                case PersonFieldIndex.Text46:
                case PersonFieldIndex.Text47:
                case PersonFieldIndex.Text48:
                case PersonFieldIndex.Text49:
                case PersonFieldIndex.Text50:
                case PersonFieldIndex.IntField1:
                case PersonFieldIndex.IntField2:
                case PersonFieldIndex.LibraryCardCode:
                case PersonFieldIndex.MedicalConsentDateCentral:
                case PersonFieldIndex.MedicalConsentExpiryEnabled:
                case PersonFieldIndex.TitleCode:
                case PersonFieldIndex.IntField3:
                case PersonFieldIndex.IntField4:
                case PersonFieldIndex.IntField5:
                case PersonFieldIndex.IntField6:
                case PersonFieldIndex.JerseySize:
                case PersonFieldIndex.GloveSize:
                case PersonFieldIndex.SuitSize:
                case PersonFieldIndex.ShoeSize:
                case PersonFieldIndex.ElearnLevel:
                    retVal = true;
                    break;

            }
            return retVal;
        }

        public static int GetPersonFieldIndex(MedicalField field, Sport sport)
        {
            int id = (int)field;
            // Skill fields are placed by arithmetic on the id and never go through the switch
            // below. Because the list and text ranges are decided by the sport's control type, the
            // same skill id can move between ranges when that type changes.
            if (IsSkillField(field))
            {
                if (IsListControlType(sport.GetSkillControlTypeByIndex(id)))
                {
                    // List-type skill ids map to record position 46 + id, so skill 0 lands at 46
                    // and skill 49 at 95. These positions hold integer code ids, not text.
                    return 46 + id;
                }
                else
                {
                    // Non-list skill ids map to 96 + id, so skill 0 lands at 96 and skill 49 at
                    // 145. This keeps them clear of the list range 46..95, and they hold the value
                    // as text.
                    return 96 + id;
                }
            }
            switch (field)
            {
                case MedicalField.MiddleName: return (int)PersonFieldIndex.MiddleName;
                case MedicalField.DOB: return (int)PersonFieldIndex.DOB;
                case MedicalField.LastName: return (int)PersonFieldIndex.LastName;
                case MedicalField.FullName: return (int)PersonFieldIndex.FullName;
                case MedicalField.FirstName: return (int)PersonFieldIndex.FirstName;
                // Title has no record position and yields -1. Callers must check for a negative
                // index before using it; Person_GetInt32FieldName does, and the Set and Get value
                // methods in this class do not.
                case MedicalField.Title: return -1;
                case MedicalField.TitleCode: return (int)PersonFieldIndex.TitleCode;
                case MedicalField.Gender: return (int)PersonFieldIndex.Gender;
                case MedicalField.TelephoneHome: return (int)PersonFieldIndex.TelephoneHome;
                case MedicalField.TelephoneMobile: return (int)PersonFieldIndex.TelephoneMobile;
                case MedicalField.TelephoneHome2: return (int)PersonFieldIndex.TelephoneHome2;
                case MedicalField.ResidentialAddress1: return (int)PersonFieldIndex.ResidentialAddress1;
                case MedicalField.ResidentialAddress2: return (int)PersonFieldIndex.ResidentialAddress2;
                case MedicalField.ResidentialAddress3: return (int)PersonFieldIndex.ResidentialAddress3;
                case MedicalField.ResidentialState: return (int)PersonFieldIndex.ResidentialState;
                case MedicalField.ResidentialCountry: return (int)PersonFieldIndex.ResidentialCountry;
                case MedicalField.ResidentialState2: return (int)PersonFieldIndex.ResidentialState2;
                case MedicalField.ResidentialPostCode: return (int)PersonFieldIndex.ResidentialPostCode;
                case MedicalField.PostalAddress1: return (int)PersonFieldIndex.PostalAddress1;
                case MedicalField.PostalAddress2: return (int)PersonFieldIndex.PostalAddress2;
                case MedicalField.PostalAddress3: return (int)PersonFieldIndex.PostalAddress3;
                case MedicalField.PostalState2: return (int)PersonFieldIndex.PostalState2;
                case MedicalField.PostalCountry: return (int)PersonFieldIndex.PostalCountry;
                case MedicalField.PostalState: return (int)PersonFieldIndex.PostalState;
                case MedicalField.PostalPostCode: return (int)PersonFieldIndex.PostalPostCode;
                case MedicalField.OtherReference: return (int)PersonFieldIndex.OtherReference;
                case MedicalField.LibraryCard: return (int)PersonFieldIndex.LibraryCard;
                case MedicalField.LibraryCardCode: return (int)PersonFieldIndex.LibraryCardCode;
                case MedicalField.EmergencyId: return (int)PersonFieldIndex.EmergencyId;
                case MedicalField.EmergencyAddress1: return (int)PersonFieldIndex.EmergencyAddress1;
                case MedicalField.EmergencyAddress2: return (int)PersonFieldIndex.EmergencyAddress2;
                case MedicalField.EmergencyAddress3: return (int)PersonFieldIndex.EmergencyAddress3;
                case MedicalField.EmergencyPostCode: return (int)PersonFieldIndex.EmergencyPostCode;
                case MedicalField.EmergencyRelationship: return (int)PersonFieldIndex.EmergencyRelationship;
                case MedicalField.JobTitle: return (int)PersonFieldIndex.JobTitle;
                case MedicalField.MaritalStatus: return (int)PersonFieldIndex.MaritalStatus;
                case MedicalField.EthnicOrigin: return (int)PersonFieldIndex.EthnicOrigin;
                case MedicalField.UseResidentialAsPostal: return (int)PersonFieldIndex.UseResidentialAsPostal;
                case MedicalField.MedicalConsentDateCentral: return (int)PersonFieldIndex.MedicalConsentDateCentral;
                case MedicalField.MedicalConsentExpiryEnabled: return (int)PersonFieldIndex.MedicalConsentExpiryEnabled;
                case MedicalField.TelephoneHomeBitmapFlags: return (int)PersonFieldIndex.TelephoneHomeBitmapFlags;
                case MedicalField.TelephoneHome2BitmapFlags: return (int)PersonFieldIndex.TelephoneHome2BitmapFlags;
                case MedicalField.TelephoneMobileBitmapFlags: return (int)PersonFieldIndex.TelephoneMobileBitmapFlags;
                case MedicalField.EmergencyTelephoneHomeBitmapFlags: return (int)PersonFieldIndex.EmergencyTelephoneHomeBitmapFlags;
                case MedicalField.EmergencyTelephoneMobileBitmapFlags: return (int)PersonFieldIndex.EmergencyTelephoneMobileBitmapFlags;
                case MedicalField.EmergencyTelephoneHome: return (int)PersonFieldIndex.EmergencyTelephoneHome;
                case MedicalField.EmergencyTelephoneMobile: return (int)PersonFieldIndex.EmergencyTelephoneMobile;
                case MedicalField.ELearnLevel: return (int)PersonFieldIndex.ElearnLevel;
                case MedicalField.RecordNumber: return (int)PersonFieldIndex.RecordNumber;
                case MedicalField.JerseySize: return (int)PersonFieldIndex.JerseySize;
                case MedicalField.GloveSize: return (int)PersonFieldIndex.GloveSize;
                case MedicalField.SuitSize: return (int)PersonFieldIndex.SuitSize;
                case MedicalField.ShoeSize: return (int)PersonFieldIndex.ShoeSize;
                // Any field not listed here throws, including fields that other methods in this
                // class do accept. Each new MedicalField that a layout can show needs a case here.
                default:
                    throw new ArgumentOutOfRangeException("field", "Unhandled field " + field.ToString());
            }
        }

        
        /// <summary>
        /// The input must not be null, because Length is read before anything else. Empty text and
        /// text that fails both parses give FP.UnknownDate instead of an exception.
        /// </summary>
        public static DateTime GetDateTimeFromString(String cachedValue)
        {
            if (cachedValue.Length > 0)
            {
                DateTime dt;
                // The invariant culture is tried first so that values written by SetDateTimeValue
                // read back as written. The current culture is only a fallback for text entered in
                // a local format. For an ambiguous date such as "03/04/2024", the invariant
                // month-first reading wins whenever it is valid.
                if (DateTime.TryParse(cachedValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
                else if (DateTime.TryParse(cachedValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
            }
            return FP.UnknownDate;
        }

        /// <summary>
        /// Returns the value of the field retrieved by field ID.
        /// </summary>
        /// <param name="fieldId">ID of the field to retrieve.</param>
        /// <param name="person">The person object to retrieve the value from.</param>
        /// <param name="defaultValue">Default value to return.</param>
        /// <returns>Null if the value holds the unknown date.</returns>
        public static DateTime? Person_GetDateTime(Int32 fieldId, Person person, DateTime? defaultValue)
        {
            DateTime? value = defaultValue;

            if (IsSkillField((MedicalField)fieldId))
            {
                // Skill dates return early. An unparsable or empty skill gives FP.UnknownDate
                // rather than null, and the default value is not used, unlike the non-skill branch
                // below.
                return GetDateTimeFromString(person.GetSkillTextByIndex(fieldId));
            }

            switch ((MedicalField)fieldId)
            {
                case MedicalField.DOB:
                    value = person.DOB;
                    break;

                case MedicalField.MedicalConsentDateCentral:
                    value = person.MedicalConsentDateCentral;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
            }

            // If value/column holds 'Unknown date', return null.
            DateTime unknownDate = FP.UnknownDate;
            // Only non-skill dates that hold the unknown date become null. The defaultValue is
            // always replaced, either by a person value or by an exception.
            if (value == unknownDate)
            {
                value = null;
            }

            return value;
        }

        public static String Person_GetInt32FieldName(Int32 fieldId, Sport sport)
        {
            String result;

            int personIndex = GetPersonFieldIndex((MedicalField)fieldId, sport);
            // A negative index, which Title produces, yields an empty name instead of a metadata
            // lookup.
            if (personIndex >= 0)
            {
                DalneTor.Metadata.FieldInvariantMetadata fieldSpec = PersonMetadata.Invariant.Fields[personIndex];
                // Only Int32 positions are accepted. Calling this with a text-stored skill index,
                // 96 + id, throws even though the field id itself is valid.
                if (fieldSpec.DataType != DalneTor.Metadata.FieldType.Int32)
                    throw new ArgumentOutOfRangeException("fieldId", "Unhandled field " + fieldId.ToString());
                result = fieldSpec.Name;
            }
            else
                result = "";

            return result;
        }
    }
}

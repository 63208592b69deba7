using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Fixed schema for the person table: its fields with their defaults and lengths, the primary
    /// key, foreign keys and lookup indexes. Invariant and Instance are built once and shared.
    /// </summary>
    public static class PersonMetadata
    {
        public const string TableName = "tblPerson";

        /// <summary>
        /// Built once when the class is first used and shared by every caller. The getter never
        /// builds it again, so all callers see the same instance.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }

        /// <summary>
        /// The initializer uses _invariantInstance, so that field must stay declared above this
        /// one. C# runs static field initializers in the order they appear in the text, and
        /// swapping the two would hand the RecordMetadata constructor a null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The parts are passed in the order the RecordInvariantMetadata constructor expects:
        /// fields, primary key, foreign keys, then indexes.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        /// <summary>
        /// Each entry gives the field name, its default value and, for strings, the length. Indexes
        /// and foreign keys elsewhere refer to fields by PersonFieldIndex number rather than by
        /// name. Inserting or reordering entries here must keep those numbers in step. fldPerson
        /// must also stay first, because the tblRoleMember key refers to field 0.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // The password change time defaults to this fixed constant rather than to
            // FP.UnknownDate, unlike the other date fields. Code that compares against it gets a
            // real date to work with on new records.
            var passwordMinimumCheckpointUtc = new System.DateTime(2000, 1, 1);
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(nameof(PersonField.fldPerson), 0),
                new FieldInvariantMetadata(nameof(PersonField.fldUsername), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldPassword), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldEmail), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldEmail2), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldIsActive), false),
                new FieldInvariantMetadata(nameof(PersonField.fldFirstName), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldFirstNameAlias), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldOtherNames), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldKnownAs), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldInitials), "", 12),
                new FieldInvariantMetadata(nameof(PersonField.fldLastName), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldLastNameAlias), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldGender), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldDOB), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialLine1), "", 50),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialLine2), "", 50),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialSuburb), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialPostcode), "", 10),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialState), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldResidentialCountry), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneHome), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneHomeIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneHome2), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneHome2IsSilent), false),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneMobile), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneMobileIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonField.fldTelephoneWork), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldUseResidentialForPostal), false),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalLine1), "", 50),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalLine2), "", 50),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalSuburb), "", 30),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalPostcode), "", 10),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalState), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldPostalCountry), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldMaritalStatus), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldEthnicOrigin), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyContact), "", 50),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyRelationship), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyTelephoneHome), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyTelephoneHomeIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyTelephoneMobile), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyTelephoneMobileIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyTelephoneWork), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldEmergencyEMail), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldLinkCode), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue1), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue2), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue3), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue4), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue5), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue6), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue7), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue8), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue9), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue10), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue11), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue12), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue13), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue14), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue15), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue16), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue17), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue18), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue19), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue20), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue21), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue22), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue23), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue24), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue25), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue26), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue27), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue28), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue29), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue30), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue31), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue32), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue33), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue34), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue35), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue36), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue37), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue38), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue39), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue40), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue41), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue42), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue43), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue44), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue45), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue46), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue47), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue48), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue49), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillCodeValue50), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText1), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText2), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText3), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText4), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText5), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText6), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText7), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText8), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText9), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText10), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText11), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText12), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText13), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText14), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText15), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText16), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText17), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText18), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText19), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText20), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText21), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText22), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText23), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText24), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText25), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText26), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText27), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText28), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText29), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText30), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText31), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText32), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText33), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText34), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText35), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText36), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText37), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText38), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText39), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText40), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText41), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText42), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText43), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText44), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText45), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText46), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText47), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText48), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText49), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldSkillText50), "", 0),
                new FieldInvariantMetadata(nameof(PersonField.fldLastUpdated), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldLastUpdator), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldLastLogon), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldCurrentLogon), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldLastChangedPasswordUtc), passwordMinimumCheckpointUtc),
                new FieldInvariantMetadata(nameof(PersonField.fldInternationalSMS), "", 20),
                new FieldInvariantMetadata(nameof(PersonField.fldMedicalConsentUntil), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldMonitorMedicalConsentExpiry), true),
                new FieldInvariantMetadata(nameof(PersonField.fldTitleCode), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldSoundExFirstName), "", 4),
                new FieldInvariantMetadata(nameof(PersonField.fldSoundExLastName), "", 4),
                new FieldInvariantMetadata(nameof(PersonField.fldLastLogonTimeZoneOffsetMinutes), 0),
                new FieldInvariantMetadata(nameof(PersonField.fldMedicalConsentUntilUpdatedUTC), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldMedicalConsentUntilUpdator), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldGameAnalysisPlayerId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldGameAnalysisCoachId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldGameAnalysisOfficialId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldGameAnalysisPersonId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldElearnLevelId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldPortraitFileId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldPortraitSquareFileId), 28),
                new FieldInvariantMetadata(nameof(PersonField.fldPasswordResetIssueDateUtc), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonField.fldPasswordResetToken), "", 64),
                new FieldInvariantMetadata(nameof(PersonField.fldPasswordResetExpiryMinutes), 0)
            };
        }

        /// <summary>
        /// The primary key is defined only by the number passed here, not by a field name. If the
        /// field list changes, check that the number still matches.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// The first index covers fldUsername alone. The other two lead on one name and carry the
        /// other name plus fldEmail in a second array. This lets a search by either last name or
        /// first name return those values from the index.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return new RecordIndex[]
            {
                new RecordIndex(new int[] { (int)PersonFieldIndex.fldUsername }),
                new RecordIndex(
                    new int[] { (int)PersonFieldIndex.fldLastName },
                    new int[] { (int)PersonFieldIndex.fldFirstName, (int)PersonFieldIndex.fldEmail }),
                new RecordIndex(
                    new int[] { (int)PersonFieldIndex.fldFirstName },
                    new int[] { (int)PersonFieldIndex.fldLastName, (int)PersonFieldIndex.fldEmail })
            };
        }

        /// <summary>
        /// Every coded field below defaults to 28 in GetFields. The same value is passed as
        /// ignoreUnknown, so a record left at its default still matches these keys.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by every key built in this method. Changing its contents affects
            // all of them at once.
            var ignoreUnknown = new int[] { 28 };
            // fldLastUpdator points back into this same table at fldPerson, so a person record can
            // name another person as its last updater.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField((int)PersonFieldIndex.fldLastUpdator, nameof(PersonField.fldPerson), ignoreUnknown),
                    TableName),
                CreateCodeForeignKey(PersonFieldIndex.fldTitleCode, FPCodeTypeId.PersonTitle, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldGender, FPCodeTypeId.Gender, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldMaritalStatus, FPCodeTypeId.MaritalStatus, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldEthnicOrigin, FPCodeTypeId.PersonEthnicOrigin, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldResidentialState, FPCodeTypeId.FunctionAndValue, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldResidentialCountry, FPCodeTypeId.Country, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldPostalState, FPCodeTypeId.FunctionAndValue, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldPostalCountry, FPCodeTypeId.Country, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldEmergencyRelationship, FPCodeTypeId.EmergencyContactRelationship, ignoreUnknown),
                new RecordForeignKey(new RecordForeignKeyField(0, nameof(PersonField.fldPerson)), "tblRoleMember")
            };
        }

        /// <summary>
        /// Links a coded field to tblCode through fldCode. The filter limits the match to one code
        /// type, so each field only accepts codes from its own list. For example, a code type with
        /// the value 7 gives the filter "fldCodeType=7". Residential and postal state both use
        /// FunctionAndValue, so they share one list of codes.
        /// </summary>
        private static RecordForeignKey CreateCodeForeignKey(PersonFieldIndex fieldIndex, FPCodeTypeId codeTypeId, int[] ignoreUnknown)
        {
            // The empty string and the final true are passed the same way for every coded field.
            // Any change to them here applies to all ten code keys together.
            return new RecordForeignKey(
                new RecordForeignKeyField((int)fieldIndex, "fldCode", ignoreUnknown),
                "tblCode",
                "",
                "fldCodeType=" + ((int)codeTypeId).ToString(),
                true);
        }
    }
}

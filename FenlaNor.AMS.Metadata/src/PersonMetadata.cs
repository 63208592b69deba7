/*
 * Describes the person table to the DalneTor metadata layer as a fixed schema built in code. When
 * PersonMetadata is first used, the static initializer calls GetInvariantMetadata, which collects
 * the field list, primary key, foreign keys and indexes from four private builders and passes them
 * to one RecordInvariantMetadata. That object is then wrapped in a RecordMetadata. Both objects
 * sit in static readonly fields and are returned by the Invariant and Instance properties, so
 * every reader shares them. The field array names columns with nameof on PersonFieldIndex, while
 * indexes and foreign keys use that enum's integer values, so the enum is what links the two.
 * Foreign keys point at tblCode for coded values, at this table itself for the last updater, and
 * at tblRoleMember.
 */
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
        /// <summary>
        /// Because this is a const, its value is copied into any other assembly that reads
        /// PersonMetadata.TableName when that assembly is compiled, so changing it means rebuilding
        /// those callers. Inside this class it is read twice: GetInvariantMetadata uses it as the
        /// table's own name, and GetForeignKeys uses it as the target of the last updater key, so
        /// the self reference always follows the table name. As a const it already holds its value
        /// during static field initialization, before any static readonly field here has been
        /// assigned.
        /// </summary>
        public const string TableName = "tblPerson";

        /// <summary>
        /// Built once when the class is first used and shared by every caller. The getter never
        /// builds it again, so all callers see the same instance.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// No lock is needed around this property. The runtime runs the static field initializers
        /// once, before the first read of a static field, and makes other threads wait until that
        /// step finishes. If GetFields or any other builder throws during that step, the runtime
        /// raises TypeInitializationException. Every later access to PersonMetadata then fails the
        /// same way for the life of the application domain, so a mistake in the schema builders
        /// shows up on first use and is not retried.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get
            {
                // Returns the stored reference without a null check. The static initializer has
                // set it before any code can reach this getter, and because the field is readonly,
                // nothing in this class can replace it later. Every caller therefore gets the same
                // RecordInvariantMetadata object. Anything one caller changes inside it, if its
                // type allows changes, is seen by all the others.
                return _invariantInstance;
            }
        }

        /// <summary>
        /// The initializer uses _invariantInstance, so that field must stay declared above this
        /// one. C# runs static field initializers in the order they appear in the text, and
        /// swapping the two would hand the RecordMetadata constructor a null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        /// <summary>
        /// Wraps the shared invariant schema in a single RecordMetadata that is also built once.
        /// Instance and Invariant are built from the same RecordInvariantMetadata object, so the
        /// two properties always describe the same fields, primary key, foreign keys and indexes. A
        /// change made in any builder method below shows up through both properties.
        /// </summary>
        public static RecordMetadata Instance
        {
            get
            {
                // Also a plain return of a readonly field set during type initialization.
                // _instance is assigned after _invariantInstance, so by the time any caller
                // reaches this getter both fields hold their final objects. The RecordMetadata
                // returned here wraps exactly the object that Invariant returns.
                return _instance;
            }
        }

        /// <summary>
        /// The parts are passed in the order the RecordInvariantMetadata constructor expects:
        /// fields, primary key, foreign keys, then indexes.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // C# evaluates arguments left to right, so GetFields runs first, then GetPrimaryKey,
            // GetForeignKeys and GetIndexes. None of them reads another's result or any static
            // readonly field of this class, so that order carries no dependency. Each returns
            // newly built arrays. This method is called only from the _invariantInstance
            // initializer. Calling it from anywhere else would build a second, separate schema
            // object instead of returning the shared one.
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
            // The C# type of each default picks the FieldInvariantMetadata constructor overload,
            // which is why only the string entries carry the extra length argument. Most id and
            // code fields start at FP.UnknownId. The exceptions are fldPerson,
            // fldLastLogonTimeZoneOffsetMinutes and fldPasswordResetExpiryMinutes, which start at
            // the literal 0. fldMonitorMedicalConsentExpiry is the only flag that starts true;
            // every other flag starts false. The fifty fldSkillCodeValue entries and the fifty
            // fldSkillText entries form two consecutive blocks. The text entries pass a length of
            // 0, while every other string passes a length from 4 to 64.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPerson), 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldUsername), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPassword), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmail), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmail2), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldIsActive), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldFirstName), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldFirstNameAlias), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldOtherNames), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldKnownAs), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldInitials), "", 12),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastName), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastNameAlias), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldGender), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldDOB), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialLine1), "", 50),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialLine2), "", 50),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialSuburb), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialPostcode), "", 10),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialState), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldResidentialCountry), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneHome), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneHomeIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneHome2), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneHome2IsSilent), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneMobile), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneMobileIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTelephoneWork), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldUseResidentialForPostal), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalLine1), "", 50),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalLine2), "", 50),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalSuburb), "", 30),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalPostcode), "", 10),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalState), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPostalCountry), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldMaritalStatus), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEthnicOrigin), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyContact), "", 50),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyRelationship), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyTelephoneHome), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyTelephoneHomeIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyTelephoneMobile), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyTelephoneMobileIsSilent), false),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyTelephoneWork), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldEmergencyEMail), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLinkCode), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue1), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue2), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue3), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue4), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue5), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue6), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue7), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue8), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue9), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue10), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue11), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue12), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue13), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue14), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue15), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue16), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue17), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue18), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue19), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue20), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue21), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue22), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue23), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue24), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue25), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue26), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue27), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue28), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue29), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue30), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue31), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue32), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue33), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue34), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue35), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue36), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue37), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue38), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue39), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue40), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue41), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue42), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue43), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue44), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue45), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue46), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue47), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue48), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue49), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillCodeValue50), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText1), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText2), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText3), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText4), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText5), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText6), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText7), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText8), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText9), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText10), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText11), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText12), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText13), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText14), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText15), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText16), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText17), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText18), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText19), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText20), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText21), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText22), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText23), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText24), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText25), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText26), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText27), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText28), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText29), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText30), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText31), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText32), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText33), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText34), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText35), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText36), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText37), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText38), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText39), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText40), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText41), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText42), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText43), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText44), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText45), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText46), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText47), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText48), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText49), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSkillText50), "", 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastUpdated), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastUpdator), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastLogon), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldCurrentLogon), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastChangedPasswordUtc), passwordMinimumCheckpointUtc),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldInternationalSMS), "", 20),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldMedicalConsentUntil), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldMonitorMedicalConsentExpiry), true),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldTitleCode), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSoundExFirstName), "", 4),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldSoundExLastName), "", 4),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes), 0),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldMedicalConsentUntilUpdatedUTC), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldMedicalConsentUntilUpdator), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldGameAnalysisPlayerId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldGameAnalysisCoachId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldGameAnalysisOfficialId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldGameAnalysisPersonId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldElearnLevelId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPortraitFileId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPortraitSquareFileId), FP.UnknownId),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPasswordResetIssueDateUtc), FP.UnknownDate),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPasswordResetToken), "", 64),
                new FieldInvariantMetadata(nameof(PersonFieldIndex.fldPasswordResetExpiryMinutes), 0)
            };
        }

        /// <summary>
        /// The primary key is defined only by the number passed here, not by a field name. If the
        /// field list changes, check that the number still matches.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The argument is a bare literal, unlike the index and foreign key builders, which
            // cast PersonFieldIndex members. Renaming, inserting or reordering enum members or
            // GetFields entries therefore leaves this line compiling unchanged, and nothing here
            // ties the 1 to a particular field. Check it against both the RecordPrimaryKey
            // constructor and the GetFields array before editing either. A new RecordPrimaryKey is
            // built on each call, but the only caller is GetInvariantMetadata, which runs once
            // during type initialization.
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// The first index covers fldUsername alone. The other two lead on one name and carry the
        /// other name plus fldEmail in a second array. This lets a search by either last name or
        /// first name return those values from the index.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            // Columns are named by casting PersonFieldIndex members to int, so renaming a member
            // in the enum updates these entries at compile time. The two name indexes mirror each
            // other. The second leads on fldLastName and lists fldFirstName and fldEmail. The
            // third leads on fldFirstName and lists fldLastName and fldEmail. The first index uses
            // the one-argument constructor, so it has no second array. The three entries reach
            // RecordInvariantMetadata in the order they appear in this array.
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
            var ignoreUnknown = new int[] { FP.UnknownId };
            // fldLastUpdator points back into this same table at fldPerson, so a person record can
            // name another person as its last updater.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField((int)PersonFieldIndex.fldLastUpdator, nameof(PersonFieldIndex.fldPerson), ignoreUnknown),
                    TableName),
                CreateCodeForeignKey(PersonFieldIndex.fldTitleCode, FPCodeTypeId.Title, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldGender, FPCodeTypeId.Gender, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldMaritalStatus, FPCodeTypeId.MaritalStatus, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldEthnicOrigin, FPCodeTypeId.EthnicOrigin, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldResidentialState, FPCodeTypeId.State, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldResidentialCountry, FPCodeTypeId.Country, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldPostalState, FPCodeTypeId.State, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldPostalCountry, FPCodeTypeId.Country, ignoreUnknown),
                CreateCodeForeignKey(PersonFieldIndex.fldEmergencyRelationship, FPCodeTypeId.EmergencyRelationship, ignoreUnknown),
                new RecordForeignKey(new RecordForeignKeyField(0, nameof(PersonFieldIndex.fldPerson)), "tblRoleMember")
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

/*
 * Edits a person's profile through the layout machinery of the value-store view models. The
 * constructor keeps the given person, and Restore wraps a clone of it in ProfileValues, so edits
 * on the page touch only that copy. ProfileValues maps each layout field index to a person column
 * once, when it is built. Save writes the edited copy to the database, queues it for upload, makes
 * a clone of it the new loaded person and rebuilds the working values. Then, only when asked, it
 * syncs that person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The values of a person for a profile layout: each field whose medical field type is a
    /// profile field (ProfileFirstName, ProfileDOB, ...) reads and writes that column of the
    /// person's record; other fields hold no value. Saving stores the person and queues it for
    /// sync.
    /// </summary>
    public class PersonValueResolver : ValueStoreViewModel
    {
        /// <summary>
        /// Keyed by medical field type. A layout field whose type is not listed here gets column -1
        /// in ProfileValues, so it reads as absent and its writes are dropped.
        /// </summary>
        private static readonly Dictionary<MedicalField, PersonFieldIndex> ProfileColumns = new Dictionary<MedicalField, PersonFieldIndex>
        {
            { MedicalField.ProfileFirstName, PersonFieldIndex.fldFirstName },
            { MedicalField.ProfileFirstNameAlias, PersonFieldIndex.fldFirstNameAlias },
            { MedicalField.ProfileOtherNames, PersonFieldIndex.fldOtherNames },
            { MedicalField.ProfileInitials, PersonFieldIndex.fldInitials },
            { MedicalField.ProfileLastName, PersonFieldIndex.fldLastName },
            { MedicalField.ProfileLastNameAlias, PersonFieldIndex.fldLastNameAlias },
            { MedicalField.ProfileKnownAs, PersonFieldIndex.fldKnownAs },
            { MedicalField.ProfileGender, PersonFieldIndex.fldGender },
            { MedicalField.ProfileDOB, PersonFieldIndex.fldDOB },
            { MedicalField.ProfileMaritalStatus, PersonFieldIndex.fldMaritalStatus },
            { MedicalField.ProfileEthnicOrigin, PersonFieldIndex.fldEthnicOrigin },
            { MedicalField.ProfilePersonLinkCode, PersonFieldIndex.fldLinkCode },
            { MedicalField.ProfilePrimaryEmail, PersonFieldIndex.fldEmail },
            { MedicalField.ProfileSecondaryEmail, PersonFieldIndex.fldEmail2 },
            { MedicalField.ProfileHomePhone, PersonFieldIndex.fldTelephoneHome },
            { MedicalField.ProfileHomePhone2, PersonFieldIndex.fldTelephoneHome2 },
            { MedicalField.ProfileMobilePhone, PersonFieldIndex.fldTelephoneMobile },
            { MedicalField.ProfileWorkPhone, PersonFieldIndex.fldTelephoneWork },
            { MedicalField.ProfileEmergencyContact, PersonFieldIndex.fldEmergencyContact },
            { MedicalField.ProfileEmergencyContactRelationship, PersonFieldIndex.fldEmergencyRelationship },
            { MedicalField.ProfileEmergencyContactHomePhone, PersonFieldIndex.fldEmergencyTelephoneHome },
            { MedicalField.ProfileEmergencyContactMobilePhone, PersonFieldIndex.fldEmergencyTelephoneMobile },
            { MedicalField.ProfileEmergencyContactWorkPhone, PersonFieldIndex.fldEmergencyTelephoneWork },
            { MedicalField.ProfileEmergencyContactEmail, PersonFieldIndex.fldEmergencyEMail },
            { MedicalField.ProfileAddressResidential1, PersonFieldIndex.fldResidentialLine1 },
            { MedicalField.ProfileAddressResidential2, PersonFieldIndex.fldResidentialLine2 },
            { MedicalField.ProfileAddressResidentialSuburb, PersonFieldIndex.fldResidentialSuburb },
            { MedicalField.ProfileAddressResidentialState, PersonFieldIndex.fldResidentialState },
            { MedicalField.ProfileAddressResidentialPostcode, PersonFieldIndex.fldResidentialPostcode },
            { MedicalField.ProfileAddressResidentialCountry, PersonFieldIndex.fldResidentialCountry },
            { MedicalField.ProfileAddressPostal1, PersonFieldIndex.fldPostalLine1 },
            { MedicalField.ProfileAddressPostal2, PersonFieldIndex.fldPostalLine2 },
            { MedicalField.ProfileAddressPostalSuburb, PersonFieldIndex.fldPostalSuburb },
            { MedicalField.ProfileAddressPostalState, PersonFieldIndex.fldPostalState },
            { MedicalField.ProfileAddressPostalPostcode, PersonFieldIndex.fldPostalPostcode },
            { MedicalField.ProfileAddressPostalCountry, PersonFieldIndex.fldPostalCountry },
            { MedicalField.ProfileAddressPostalUseResidential, PersonFieldIndex.fldUseResidentialForPostal },
        };

        private readonly IReachability _reachability;
        /// <summary>
        /// The person as last given or saved. It is never edited directly; Restore only clones it.
        /// </summary>
        private Person _loadedPerson;
        /// <summary>
        /// The working values the page edits; they are replaced on each Restore.
        /// </summary>
        private ProfileValues _values;

        public PersonValueResolver(DbAccessLayerContainer dalContainer, IReachability reachability, Person person, Sport sport, IList<LayoutField> layoutFields, PageAction pageAction,
            EntityDictionary entityDictionary, Layout layout, Dictionary<int, LayoutFieldRolePermission> permissions)
            : base(dalContainer, layoutFields, layout, pageAction, permissions)
        {
            _reachability = reachability;
            _loadedPerson = person;
            // Builds the working values here, so LayoutValues is set before anything reads it.
            Restore();
        }

        public override ILayoutValues LayoutValues => _values;
        /// <summary>
        /// The creator is the person; the modifier is the signed-in user; the dates below are taken
        /// again on every read.
        /// </summary>
        public override int CreatorId => _loadedPerson.PersonId;
        public override int ModifierId => DALContainer.UserContext.User;
        public override DateTime Date => DateTime.Now.Date;
        public override DateTime DateCreatedUTC => DateTime.UtcNow;
        public override DateTime DateModifiedUTC => DateTime.UtcNow;

        /// <summary>
        /// Passes the person's id in both places, as the profile's record is the person.
        /// </summary>
        public override bool CanEdit => MayEdit(_loadedPerson.PersonId, _loadedPerson.PersonId);
        public override bool CanAdd => false;
        public override bool CanDelete => false;

        protected override void Restore()
        {
            // Edits land on a clone, so calling Restore again drops unsaved edits by rebuilding
            // from the loaded person. It also maps the layout fields to columns again.
            _values = new ProfileValues(LayoutFields, _loadedPerson.Clone());
        }

        /// <summary>
        /// The layout's validation is that of records (assessments, consultations); a profile edits
        /// the person itself, so none of it applies.
        /// </summary>
        public override Task<IList<string>> Validate(SaveOptions options)
        {
            return Task.FromResult<IList<string>>(new List<string>());
        }

        /// <summary>
        /// Stores the person as edited and marks it for upload; with options.Sync it is sent to the
        /// server when syncing is allowed (null when not).
        /// </summary>
        public override async Task<SyncResult> Save(SaveOptions options)
        {
            // The edited clone from the working values; it, not _loadedPerson, is stored.
            Person person = _values.Person;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                // The update and the pending-upload entry use the same data access, which is
                // disposed before the manager is asked to save.
                PersonOrm.Update(person, dal.Orm);
                SyncParams.WritePendingUpload(dal, person.RecordData);
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            // The new loaded person is a copy, and Restore wraps a further copy of it. Edits made
            // after this reach neither the stored object nor the person handed to Sync below.
            _loadedPerson = person.Clone();
            Restore();

            // Without Sync the save ends here with null, and the row waits for a later sync.
            if (!options.Sync)
                return null;
            // The sync carries only this person.
            return await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, new SyncParams { Persons = new List<Person> { person } }, false);
        }

        public override Task<bool> Delete()
        {
            // Nothing is deleted; this agrees with CanDelete being false.
            return Task.FromResult(false);
        }

        /// <summary>
        /// One slot per layout field: a profile field is the person's column, always present (a
        /// cleared one takes the column's default); any other field is absent.
        /// </summary>
        private sealed class ProfileValues : ILayoutValues
        {
            /// <summary>
            /// One entry per layout field, in layout order: the person column, or -1. For example,
            /// fields [ProfileFirstName, a non-profile field, ProfileDOB] give [fldFirstName, -1,
            /// fldDOB] as ints.
            /// </summary>
            private readonly int[] _columns;

            public ProfileValues(IList<LayoutField> layoutFields, Person person)
            {
                Person = person;
                // The layout field's MedicalFieldType number is cast to MedicalField to look it up
                // in the map.
                _columns = layoutFields.Select(x => ProfileColumns.TryGetValue((MedicalField)x.MedicalFieldType, out PersonFieldIndex column) ? (int)column : -1).ToArray();
            }

            public Person Person { get; }

            public bool GetFieldIsPresent(int fieldIndex) => _columns[fieldIndex] >= 0;
            public void SetFieldIsPresent(int fieldIndex, bool value)
            {
                // Marking a field present changes nothing, since mapped fields are always present.
                // Marking one absent resets its column to the default. For an unmapped field, Set
                // does nothing.
                if (!value)
                    Set(fieldIndex, c => Person.RecordData.SetDefaultValue(c));
            }

            public bool GetBooleanValue(int fieldIndex) => Person.RecordData.GetBoolean(_columns[fieldIndex]);
            public int GetInt32Value(int fieldIndex) => Person.RecordData.GetInt32(_columns[fieldIndex]);
            public double GetDoubleValue(int fieldIndex) => Person.RecordData.GetDouble(_columns[fieldIndex]);
            public string GetStringValue(int fieldIndex) => Person.RecordData.GetString(_columns[fieldIndex]);
            public DateTime GetDateTimeValue(int fieldIndex) => Person.RecordData.GetDateTime(_columns[fieldIndex]);

            public void SetBooleanValue(int fieldIndex, bool value) => Set(fieldIndex, c => Person.RecordData.SetBoolean(c, value));
            public void SetInt32Value(int fieldIndex, int value) => Set(fieldIndex, c => Person.RecordData.SetInt32(c, value));
            public void SetDoubleValue(int fieldIndex, double value) => Set(fieldIndex, c => Person.RecordData.SetDouble(c, value));
            public void SetStringValue(int fieldIndex, string value) => Set(fieldIndex, c => Person.RecordData.SetString(c, value));
            public void SetDateTimeValue(int fieldIndex, DateTime value) => Set(fieldIndex, c => Person.RecordData.SetDateTime(c, value));

            /// <summary>
            /// The one guard for writes: any write to an unmapped field is dropped without error.
            /// </summary>
            private void Set(int fieldIndex, Action<int> set)
            {
                if (_columns[fieldIndex] >= 0)
                    set(_columns[fieldIndex]);
            }
        }
    }
}

/*
 * Declares, as static read-only tables on the partial ReportResolver, the binding items a report
 * can name for each kind of entity: environment values, groups, people, codes, tournaments,
 * conversations, medical records, audits, schedules, strength and conditioning programmes,
 * matches, game-analysis records and transactions. Each ReportBindingItem pairs a binding name and
 * a display label with a value type, a flag and one or more ReportBindingReference entries that
 * name the breakdown fields the value depends on. ReportBindingReference.None marks a value with
 * no field dependency. Items shared by several lists are declared first as separate fields, and
 * the arrays and the person-link groups at the end are built from those same instances. Static
 * field initialisers within one file run in textual order, so each shared field must stay above
 * every array that uses it, or that array would capture null in its slot.
 */
using System;
using System.Drawing;

using DalneTor;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;

using FenlaNor;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// The purpose of this class is to provide 'lookup' functions. It is used during the report parsing process. 
    /// As each report is parsed, the value of items are available for lookup. This list of lookups is not the same
    /// as the list of available bindings but is similar. This returns the bindings that are actually known at the 
    /// time & place they are requested. For example, the name of a chart, the name of an eventtype, the header text.
    /// 
    /// WHEREAS, the bindings defines the list of possible values that the report author can use.
    /// As the report has a third pass to fill in details, binding errors might be detected later on in the lifecycle, 
    /// hence the distinct code.
    /// </summary>
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Filled once during type initialisation, before any instance exists. If
        /// LoadBreakdownTypeItemNames throws, the type initialiser fails and the whole resolver
        /// becomes unusable, not just this list.
        /// </summary>
        private static string[] _breakdownTypeItemNames = LoadBreakdownTypeItemNames();

        #region Specific data binding resolvers

        #region Environment filter

        /// <summary>
        /// Items for a single entry within an environment filter. They declare no data dependency.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_EnvironmentFilterItem = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Value", @"Value", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };

        /// <summary>
        /// Describes a filter as a whole, together with its selection count and description text.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_EnvironmentFilter = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Field", @"Field", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"SelectedItemsCount", @"Selected items count", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"SelectedItemsDescription", @"Selected items description", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };

        #endregion

        #region Environment

        /// <summary>
        /// Report-wide values with no data dependency, available in any section.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Environment = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"CurrentRowIndex", @"Row index", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"RowCount", @"Row count", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Date.Now", @"Date printed", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Date.ReportFrom", @"Report start date", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Date.ReportTo", @"Report end date", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"IsExporting", @"Is exporting", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ShowMode", @"Show Mode Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ShowModeText", @"Show Mode text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"OfflineApplicationType", @"Offline Application Type", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reporter.CurrentRegion", @"Reporter current region", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem(@"Reporter.CurrentRole", @"Reporter current role", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem(@"Reporter.CurrentRoleType", @"Reporter current role type", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem("CurrentGroupMembersOnly", "Current group members only", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem("SelectedFiltersCount", "Selected filter count", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem("SelectedFiltersDescription", "Selected filter description", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem("SelectedFiltersDescriptionFull", "Selected filter description (Full)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None), 
            new ReportBindingItem("GroupSelectionTextUnexpanded", "Group selection text unexpanded", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None), 
         };
        #endregion

        #region Group

        /// <summary>
        /// Held in separate fields, as are the other single items throughout this file, so the same
        /// instance can appear both in the array and wherever else it is referenced.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Group_GroupId = new ReportBindingItem(@"Group", @"Group Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id));
        /// <summary>
        /// Group region id, read from GroupBreakdownType.Region and bound as "RegionId". It is
        /// placed by reference in _dataBindingItems_Group, after the group id. The array
        /// initialiser runs later in the file, so moving this field below the array would leave a
        /// null in that position. The GroupEntity list builds its own RegionId item with the same
        /// name, label and source, so the two are separate objects with equal content.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Group_RegionId = new ReportBindingItem(@"RegionId", @"Region Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Region));
        /// <summary>
        /// Second external id of a group, an integer from GroupBreakdownType.ExternalId2.
        /// ExternalId1 is created inline inside _dataBindingItems_Group, but this one is a named
        /// field appended as the array's last entry. Any other list that needs it can hold the very
        /// same instance. The binding name "ExternalId2" is the first constructor argument and
        /// "External Id 2" is the label.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Group_ExternalId2 = new ReportBindingItem(@"ExternalId2", @"External Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.ExternalId2));

        /// <summary>
        /// The injury-day entries reference only the group Id. Their values are derived per group,
        /// and the Id is the only source they need loaded.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Group = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Description)),
            new ReportBindingItem(@"DateCreated", @"Date Created", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateCreated)),
            new ReportBindingItem(@"Creator", @"Creator", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Creator)),
            new ReportBindingItem(@"DateModified", @"Date Modified", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateModified)),
            new ReportBindingItem(@"ModifiedBy", @"Modified By", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Modifier)),
            new ReportBindingItem(@"DateStart", @"Start Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateStart)),
            new ReportBindingItem(@"DateEnd", @"End Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateEnd)),
            _dataBindingItem_Group_GroupId,
            _dataBindingItem_Group_RegionId,
            new ReportBindingItem(@"InjuryDaysAvailable", @"Injury days available", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)), 
            new ReportBindingItem(@"InjuryDaysModified", @"Injury days modified", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)), 
            new ReportBindingItem(@"InjuryDaysModifiedMinor", @"Injury days modified (minor)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)), 
            new ReportBindingItem(@"InjuryDaysUnavailable", @"Injury days unavailable", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)), 
            new ReportBindingItem(@"InjuryDaysNotKnown", @"Injury days not known", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)), 
            new ReportBindingItem(@"Image", @"Image", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.ImageId)), 
            new ReportBindingItem(@"ExternalId1", @"External Id 1", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.ExternalId1)), 
            _dataBindingItem_Group_ExternalId2,
        };

        #endregion

        #region Person
        /// <summary>
        /// One reference instance is shared by every age and date-of-birth item below. Changing it
        /// moves all of their source dependencies at once.
        /// </summary>
        private static readonly ReportBindingReference _dataBindingReference_PersonDob = new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Dob);

        /// <summary>
        /// The name "Person" is reused as the person id item name by several other entities, such
        /// as the medical event, consultation and schedule item entries.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Person_PersonId = new ReportBindingItem(@"Person", @"User Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id));
        /// <summary>
        /// Links a native person to a game-analysis player id through
        /// PersonBreakdownType.GAPlayerId, under the binding name "GameAnalysisPlayerId". With the
        /// coach, official and person ids on the next lines it forms a set of four such links. All
        /// four are listed by reference in _dataBindingItems_Person, directly after the person id.
        /// Each of the four reads its own breakdown member.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Person_GameAnalysisPlayerId = new ReportBindingItem(@"GameAnalysisPlayerId", @"Game Analysis Player Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.GAPlayerId));
        /// <summary>
        /// Game-analysis coach id of a person, taken from PersonBreakdownType.GACoachId. It follows
        /// the same pattern as the player id above: an integer value with the AMS flag. Binding it
        /// declares a dependency on this one member only, not on the other game-analysis ids.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Person_GameAnalysisCoachId = new ReportBindingItem(@"GameAnalysisCoachId", @"Game Analysis Coach Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.GACoachId));
        /// <summary>
        /// Game-analysis official id of a person, from PersonBreakdownType.GAOfficialId. The
        /// GAOfficial section further down exposes an "OfficialId" item of its own, but that one
        /// declares no reference. This item is the one that ties the value to a person breakdown
        /// member.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Person_GameAnalysisOfficialId = new ReportBindingItem(@"GameAnalysisOfficialId", @"Game Analysis Official Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.GAOfficialId));
        /// <summary>
        /// Game-analysis person id, from PersonBreakdownType.GAPersonId and bound as
        /// "GameAnalysisPersonId". The GAPerson list below uses the name "GAPersonId" for its own
        /// id, so the two names differ and cannot be mixed up by a binding lookup on name alone.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Person_GameAnalysisPersonId = new ReportBindingItem(@"GameAnalysisPersonId", @"Game Analysis Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.GAPersonId));

        /// <summary>
        /// These names are required to match css class names. So do not change them. Also take note that this
        /// list is only used for the python report designer - the report uses name generation logic. 
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Person = new ReportBindingItem[]
        {
            new ReportBindingItem(@"FullName", @"Full name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, new int[] { (int)PersonBreakdownType.LastName, (int)PersonBreakdownType.FirstName, (int)PersonBreakdownType.Initials})),
            new ReportBindingItem(@"Name_SmithCommaJohn", @"Last name, First name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, new int [] { (int)PersonBreakdownType.LastName, (int)PersonBreakdownType.FirstName} )),
            new ReportBindingItem(@"Name_SmithCommaJ", @"Last name, Initials", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Person, new int [] { (int)PersonBreakdownType.LastName, (int)PersonBreakdownType.Initials} )),
            new ReportBindingItem(@"Name_JSmith", @"Initial Last name", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, new int [] { (int)PersonBreakdownType.LastName, (int)PersonBreakdownType.Initials} )),
            new ReportBindingItem(@"Title", @"Title", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Title)),
            new ReportBindingItem(@"FirstName", @"First name", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.FirstName)),
            new ReportBindingItem(@"OtherNames", @"Other names", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.OtherNames)),
            new ReportBindingItem(@"LastName", @"Last name", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.LastName)),
            new ReportBindingItem(@"Initials", @"Initials", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Initials)),
            new ReportBindingItem(
                "BothInitials", 
                "Both Initials", 
                FPValueType.String, 
                false, 
                DataBindingFlags.AMS, 
                new ReportBindingReference(ReportBreakdownType.Person, new int[] 
                { 
                    (int)PersonBreakdownType.LastName,
                    (int)PersonBreakdownType.Initials
                })),
            new ReportBindingItem(@"KnownAs", @"Known as", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.KnownAs)),
            new ReportBindingItem(@"FirstNameAlias", @"First name alias", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.FirstNameAlias)),
            new ReportBindingItem(@"LastNameAlias", @"Last name alias", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.LastNameAlias)),
            new ReportBindingItem(@"AgeToday", @"Age today (years)", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"AgeTodayDays", @"Age today (days into year)", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"AgeTodayYearsAndDays", @"Age today (years and days)", FPValueType.String, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),            
            new ReportBindingItem(@"AgeTodayYearsFraction", @"Age today (years fraction)", FPValueType.Double, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"AgeTodayAfterCutOff", @"Age after birthday this year", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),

            new ReportBindingItem(@"DOB", @"Date of birth", FPValueType.Date, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"DOBYear", @"Date of birth year", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"DOBMonth", @"Date of birth month", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"DOBDay", @"Date of birth day", FPValueType.Integer, false, DataBindingFlags.AMS , _dataBindingReference_PersonDob),
            new ReportBindingItem(@"Email", @"E-mail", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Email)),
            new ReportBindingItem(@"Email2", @"E-mail 2", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Email2)),
            new ReportBindingItem(@"Gender", @"Gender", FPValueType.Integer, false, DataBindingFlags.Gender , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Gender)),
            new ReportBindingItem(@"MaritalStatus", @"Marital status", FPValueType.String, false, DataBindingFlags.MaritalStatus , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.MaritalStatus)),
            new ReportBindingItem(@"IsActive", @"Is Active", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.IsActive)),
            new ReportBindingItem(@"MedicalConsentUntil", @"Medical consent until", FPValueType.Date, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.MedicalConsentUntilDate)), 
            _dataBindingItem_Person_PersonId,
            _dataBindingItem_Person_GameAnalysisPlayerId,
            _dataBindingItem_Person_GameAnalysisCoachId,
            _dataBindingItem_Person_GameAnalysisOfficialId,
            _dataBindingItem_Person_GameAnalysisPersonId,
            new ReportBindingItem(@"Username", @"Username", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Username)), 
            new ReportBindingItem(@"LastLogonDate", @"Last logon date", FPValueType.Date, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ActivityDate)), 
            new ReportBindingItem(@"InternationalSMS", @"International SMS", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.InternationalSMS)), 
            new ReportBindingItem(@"TelephoneHome", @"Phone - home 1", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.TelephoneHome)), 
            new ReportBindingItem(@"TelephoneHome2", @"Phone - home 2", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.TelephoneHome2)), 
            new ReportBindingItem(@"TelephoneMobile", @"Phone - mobile", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.TelephoneMobile)), 
            new ReportBindingItem(@"TelephoneWork", @"Phone - work", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.TelephoneWork)), 
            new ReportBindingItem(@"ResidentialAddressLine1", @"Residential address - line 1", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialLine1)), 
            new ReportBindingItem(@"ResidentialAddressLine2", @"Residental address - line 2", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialLine2)), 
            new ReportBindingItem(@"ResidentialAddressCity", @"Residential address - city", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialCity)), 
            new ReportBindingItem(@"ResidentialAddressStateName", @"Residential address - state", FPValueType.String, false, DataBindingFlags.State , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialState)), 
            new ReportBindingItem(@"ResidentialAddressPostCode", @"Residential address - post code", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialPostCode)), 
            new ReportBindingItem(@"ResidentialAddressCountryName", @"Residential address - country", FPValueType.String, false, DataBindingFlags.Country , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ResidentialCountry)), 
            new ReportBindingItem(@"PostalAddressLine1", @"Postal address - line 1", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalLine1)), 
            new ReportBindingItem(@"PostalAddressLine2", @"Postal address - line 2", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalLine2)), 
            new ReportBindingItem(@"PostalAddressCity", @"Postal address - city", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalCity)), 
            new ReportBindingItem(@"PostalAddressStateName", @"Postal address - state", FPValueType.String, false, DataBindingFlags.State , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalState)), 
            new ReportBindingItem(@"PostalAddressPostCode", @"Postal address - post code", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalPostCode)), 
            new ReportBindingItem(@"PostalAddressCountryName", @"Postal address - country", FPValueType.String, false, DataBindingFlags.Country , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PostalCountry)), 
            new ReportBindingItem(@"EmergencyContactName", @"Emergency contact name", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactName)), 
            new ReportBindingItem(@"EmergencyContactRelationship", @"Emergency contact relationship", FPValueType.String, false, DataBindingFlags.Relationship , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactRelationship)), 
            new ReportBindingItem(@"EmergencyContactEmail", @"Emergency contact e-mail", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactEmail)), 
            new ReportBindingItem(@"EmergencyContactTelephoneHome", @"Emergency contact phone - home", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactHome)), 
            new ReportBindingItem(@"EmergencyContactTelephoneMobile", @"Emergency contact phone - mobile", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactMobile)), 
            new ReportBindingItem(@"EmergencyContactTelephoneWork", @"Emergency contact phone - work", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EmergencyContactWork)), 
            new ReportBindingItem(@"EthnicOrigin", @"Ethnic Origin", FPValueType.String, false, DataBindingFlags.EthnicOrigin , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.EthnicOrigin)), 
            new ReportBindingItem(@"UseResidentialForPostal", @"Use residential for postal", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.UseResidentialForPostal)), 
            new ReportBindingItem(@"LastLogon", @"Last logon date", FPValueType.Date, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ActivityDate)), 
            new ReportBindingItem(@"LastLogonTimeZoneOffsetMinutes", @"Last logon time zone offset minutes", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.ActivityTimeZoneOffsetMinutes)), 
            new ReportBindingItem(@"InjuryDaysAvailable", @"Injury days available", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryDaysModified", @"Injury days modified", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryDaysModifiedMinor", @"Injury days modified (minor)", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryDaysUnavailable", @"Injury days unavailable", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryDaysNotKnown", @"Injury days not known", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryStatus", @"Current Injury Status - Text", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryStatusCode", @"Current Injury Status - Code", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryStatusDaysInZone", @"Current Injury Status - Days In Zone", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryStatusColor", @"Current Injury Status - Color", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryCodeTexts", @"Current injury code texts", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryCategory1Texts", @"Current injury category 1 texts", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryCategory2Texts", @"Current injury category 2 texts", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryCategory3Texts", @"Current injury category 3 texts", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryReturnToPlayDateText", @"Current injury return To play dates", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjurySideText", @"Current injury side texts", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryRestrictionNotes", @"Current injury restriction notes", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryDates", @"Current injury dates", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"CurrentInjuryPlans", @"Current injury plans", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryCodeTextsModified", @"Injury Code Texts Modified", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"InjuryCodeTextsInjured", @"Injury Code Texts Injured", FPValueType.String, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.Id)),
            new ReportBindingItem(@"Portrait", @"Portrait", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PortraitImageId)), 
            new ReportBindingItem(@"PortraitSquare", @"Portrait Square", FPValueType.Integer, false, DataBindingFlags.AMS , new ReportBindingReference(ReportBreakdownType.Person, (int)PersonBreakdownType.PortraitSquareImageId)), 
        };

        /// <summary>
        /// A fixed date rather than one read from the clock, so anything computed against it gives
        /// the same result on every run and in every year.
        /// </summary>
        private static readonly DateTime _cutOffDate = new DateTime(2000, 1, 1);
        #endregion

        #region CodeType
        /// <summary>
        /// Integer id of a code type, from CodeTypeBreakdownType.CodeTypeId, bound as "CodeTypeId".
        /// The Code section declares another "CodeTypeId" item with the same label that reads
        /// through ReportBreakdownType.Code. A report can therefore use one name on both a code
        /// type row and a code row, while the dependency recorded differs by entity.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_CodeType_CodeTypeId = new ReportBindingItem(@"CodeTypeId", @"Code Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.CodeType, (int)CodeTypeBreakdownType.CodeTypeId));
        /// <summary>
        /// The code type id appears first, followed by its description.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_CodeType = new ReportBindingItem[]
        {
            _dataBindingItem_CodeType_CodeTypeId,
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.CodeType, (int)CodeTypeBreakdownType.Description)),
        };

        #endregion

        #region Code
        /// <summary>
        /// Parent code type id of a code, read through the Code breakdown
        /// (CodeBreakdownType.CodeTypeId), not through the CodeType breakdown. Its name and label
        /// match _dataBindingItem_CodeType_CodeTypeId exactly, so only the reference tells the two
        /// apart. It is the first entry of _dataBindingItems_Code.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Code_CodeTypeId = new ReportBindingItem(@"CodeTypeId", @"Code Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Code, (int)CodeBreakdownType.CodeTypeId));
        /// <summary>
        /// The code's own id is bound as "Code", not "CodeId". The bare entity name serves as the
        /// id binding here, as it does for "Group", "Person", "Audit", "Role" and others in this
        /// file. The three medical event category sections also bind their ids as "Code", each
        /// against its own breakdown type.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Code_CodeId = new ReportBindingItem(@"Code", @"Code Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Code, (int)CodeBreakdownType.CodeId));

        /// <summary>
        /// Both the code type id and the code id are held as separate fields so they can be reused.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Code = new ReportBindingItem[]
        {
            _dataBindingItem_Code_CodeTypeId,
            _dataBindingItem_Code_CodeId,
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Code, (int)CodeBreakdownType.Text)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Code, (int)CodeBreakdownType.Description)),
         };
        #endregion

        #region GroupEntity
        /// <summary>
        /// The group columns under their native field names. Several of them reuse the group
        /// breakdown entries also used by the Group list.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_GroupEntity = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Group", @"Group Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Id)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Name)),
            new ReportBindingItem(@"CreatorId", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Creator)),
            new ReportBindingItem(@"DateCreatedUTC", @"Date Created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateCutOffCentral", @"Date Cut Off Central", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateCutOff)),
            new ReportBindingItem(@"DateEndCentral", @"Date End Central", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateEnd)),
            new ReportBindingItem(@"DateModifiedUTC", @"Date Modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateModified)),
            new ReportBindingItem(@"DateStartCentral", @"Date Start Central", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.DateStart)),
            new ReportBindingItem(@"GroupType", @"Group Type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.GroupType)),
            new ReportBindingItem(@"IsActive", @"Is Active", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.IsActive)),
            new ReportBindingItem(@"IsPrivate", @"Is Private", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.IsPrivate)),
            new ReportBindingItem(@"IsVisibleOnlyToMembers", @"Is Visible Only To Members", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.IsVisibleOnlyToMembers)),
            new ReportBindingItem(@"IsVisibleToAthletes", @"Is Visible To Athletes", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.IsVisibleToAthletes)),
            new ReportBindingItem(@"LevelId", @"Level Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.LevelId)),
            new ReportBindingItem(@"Location", @"Location", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Location)),
            new ReportBindingItem(@"ModifiedById", @"Modified By Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Modifier)),
            new ReportBindingItem(@"ParentGroupId", @"ParentGroupId", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.ParentGroupId)),
            new ReportBindingItem(@"RegionId", @"Region Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Group, (int)GroupBreakdownType.Region)),
        };


        #endregion

        #region TournamentType

        /// <summary>
        /// Id of a tournament type, labelled just "Id" and bound as "TournamentTypeId". The
        /// Tournament section declares a field with the same binding name that reads
        /// TournamentBreakdownType.TournamentTypeId. A tournament row and a tournament type row
        /// therefore answer to one name, each from its own source.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_TournamentType_TournamentTypeId = new ReportBindingItem(@"TournamentTypeId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.TournamentTypeId));
        /// <summary>
        /// Color and Color2 share the label "Back color", and ForeColor and ForeColor2 share "Fore
        /// color". They differ only in their sources, the group and non-group colours.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_TournamentType = new ReportBindingItem[]
        {
            _dataBindingItem_TournamentType_TournamentTypeId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.Name)),
            new ReportBindingItem(@"Color", @"Back color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.BackgroundColor)),
            new ReportBindingItem(@"Color2", @"Back color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.GroupBackgroundColor)),
            new ReportBindingItem(@"ForeColor", @"Fore color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.ForegroundColor)),
            new ReportBindingItem(@"ForeColor2", @"Fore color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.GroupForegroundColor)),
            new ReportBindingItem(@"WildcardApplicationCutoffDays", @"Wildcard application cutoff days", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TournamentType, (int)TournamentTypeBreakdownType.WildcardApplicationCutoffDays)),
        };

        #endregion

        #region Tournament

        /// <summary>
        /// These should be copied into the tournament bindings if needed.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Tournament_TournamentId = new ReportBindingItem(@"TournamentId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Tournament, (int)TournamentBreakdownType.TournamentId));
        /// <summary>
        /// These single items are declared separately so they can be shared with other binding
        /// lists, as the summary above notes.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Tournament_TournamentTypeId = new ReportBindingItem(@"TournamentTypeId", @"Tournament type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Tournament, (int)TournamentBreakdownType.TournamentTypeId));
        /// <summary>
        /// Start date of a tournament as a Date value from TournamentBreakdownType.DateStart.
        /// Together with DateEnd it is listed by reference in _dataBindingItems_Tournament after
        /// the id, name and type id. The array keeps them in that position.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Tournament_DateStart = new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Tournament, (int)TournamentBreakdownType.DateStart));
        /// <summary>
        /// End date of a tournament from TournamentBreakdownType.DateEnd. The table only names the
        /// source. Any relation between the start and end dates is left to the data that is loaded.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Tournament_DateEnd = new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Tournament, (int)TournamentBreakdownType.DateEnd));

        /// <summary>
        /// Five items: id, name, type id, start date and end date. Four of them are the shared
        /// fields above, so this array must be declared after them. Only Name is created inline.
        /// Every entry references ReportBreakdownType.Tournament.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Tournament = new ReportBindingItem[]
        {
            _dataBindingItem_Tournament_TournamentId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Tournament, (int)TournamentBreakdownType.Name)),
            _dataBindingItem_Tournament_TournamentTypeId,
            _dataBindingItem_Tournament_DateStart,
            _dataBindingItem_Tournament_DateEnd,
        };

        #endregion

        #region ConversationLayout

        /// <summary>
        /// Conversation layout id from ConversationLayoutBreakdownType.ConversationLayoutId, bound
        /// as "ConversationLayoutId" with the short label "Id". The binding name, not the label,
        /// carries the entity, because several entities in this file use the label "Id".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationLayout_ConversationLayoutId = new ReportBindingItem(@"ConversationLayoutId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.ConversationLayoutId));
        /// <summary>
        /// The layout title, a string from ConversationLayoutBreakdownType.Title. This field and
        /// the ones after it are named with the prefix _dataBindingItem_Conversation_, yet every
        /// one of them references ReportBreakdownType.ConversationLayout. Go by the reference, not
        /// the field name, when working out which entity a value comes from.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_Title = new ReportBindingItem(@"Title", @"Title", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.Title));
        /// <summary>
        /// Integer sort position of a layout, from ConversationLayoutBreakdownType.SortOrder. The
        /// reference sits on a continuation line only because of the line's length. The item itself
        /// is an ordinary single-source integer.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_SortOrder = new ReportBindingItem(@"SortOrder", @"Sort Order", FPValueType.Integer, false, DataBindingFlags.AMS,
                                                                                                                    new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.SortOrder));
        /// <summary>
        /// Text from ConversationLayoutBreakdownType.FilterTitle, bound as "FilterTitle". It is a
        /// plain string value with a single source and no combined references.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_FilterTitle = new ReportBindingItem(@"FilterTitle", @"Filter Title", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.FilterTitle));
        /// <summary>
        /// Integer code type id read from ConversationLayoutBreakdownType.RatingCodeTypeId. It has
        /// a numbered partner, RatingCodeTypeId2, with its own breakdown member. Conversation
        /// threads separately expose RatingId and RatingId2 items from their own breakdown.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_RatingCodeTypeId = new ReportBindingItem(@"RatingCodeTypeId", @"Rating Code Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.RatingCodeTypeId));
        /// <summary>
        /// Second rating code type id of a layout, from
        /// ConversationLayoutBreakdownType.RatingCodeTypeId2. It sits beside the first in the
        /// array, and each declares only its own source.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_RatingCodeTypeId2 = new ReportBindingItem(@"RatingCodeTypeId2", @"Rating Code Type Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.RatingCodeTypeId2));
        /// <summary>
        /// Integer code type id from ConversationLayoutBreakdownType.TriggerCodeTypeId, bound as
        /// "TriggerCodeTypeId". Like the rating ids it has a numbered second form on the next line.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_TriggerCodeTypeId = new ReportBindingItem(@"TriggerCodeTypeId", @"Trigger Code Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.TriggerCodeTypeId));
        /// <summary>
        /// Second trigger code type id, from ConversationLayoutBreakdownType.TriggerCodeTypeId2. It
        /// is the last of the eight layout fields and the last entry of the layout array.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_TriggerCodeTypeId2 = new ReportBindingItem(@"TriggerCodeTypeId2", @"Trigger Code Type Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationLayout, (int)ConversationLayoutBreakdownType.TriggerCodeTypeId2));

        /// <summary>
        /// All eight layout items, built wholly from the fields above with none created inline,
        /// listed three per line. The order is id, title, sort order, filter title, the two rating
        /// code type ids and then the two trigger code type ids. Every field must stay declared
        /// above this initialiser.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_ConversationLayout = new ReportBindingItem[]
        {
            _dataBindingItem_ConversationLayout_ConversationLayoutId, _dataBindingItem_Conversation_Title, _dataBindingItem_Conversation_SortOrder,
            _dataBindingItem_Conversation_FilterTitle, _dataBindingItem_Conversation_RatingCodeTypeId, _dataBindingItem_Conversation_RatingCodeTypeId2,
            _dataBindingItem_Conversation_TriggerCodeTypeId, _dataBindingItem_Conversation_TriggerCodeTypeId2
        };

        #endregion

        #region Conversation

        /// <summary>
        /// Conversation id, labelled "Id" and bound as "ConversationId". ConversationThread
        /// declares its own "ConversationId" item that reads the thread's link to its conversation.
        /// That gives one binding name on both the conversation row and the thread row.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_ConversationId = new ReportBindingItem(@"ConversationId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.ConversationId));
        /// <summary>
        /// The field name says EntityType, but the binding name is "EntityTypeId" and the value
        /// type is Integer. Reports use the binding name, so "EntityTypeId" is what must be written
        /// in a report.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_EntityType = new ReportBindingItem(@"EntityTypeId", @"Entity type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.EntityType));
        /// <summary>
        /// Integer id of the entity a conversation is attached to, from
        /// ConversationBreakdownType.EntityId, bound as "EntityId".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_EntityId = new ReportBindingItem(@"EntityId", @"Entity Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.EntityId));
        /// <summary>
        /// Bound as "SubEntity" with the label "Sub-entity". It is an integer from
        /// ConversationBreakdownType.SubEntity. Unlike its neighbours, the binding name carries no
        /// "Id" suffix.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Conversation_SubEntityId = new ReportBindingItem(@"SubEntity", @"Sub-entity", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.SubEntity));
        /// <summary>
        /// Five conversation items: id, text, entity type id and the created and modified dates,
        /// which are labelled as UTC. The id and the entity type are the shared fields above. The
        /// text and both dates are created inline against ReportBreakdownType.Conversation.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Conversation = new ReportBindingItem[]
        {
            _dataBindingItem_Conversation_ConversationId,
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.Text)),
            _dataBindingItem_Conversation_EntityType,
            new ReportBindingItem(@"DateCreatedUtc", @"Date created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModifiedUtc", @"Date modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.DateModified)),
        };

        #endregion

        #region ConversationThreadRole
        /// <summary>
        /// Id of the thread a role entry belongs to, from
        /// ConversationThreadRoleBreakdownType.ThreadId, bound as "ThreadId". It is the first of
        /// the three role items and the first entry of the role array.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThreadRole_ThreadId = new ReportBindingItem(@"ThreadId", @"Thread Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.ThreadId));
        /// <summary>
        /// Role type of a thread role, an integer read from
        /// ConversationThreadRoleBreakdownType.RoleType and bound as "RoleTypeId". The breakdown
        /// member lacks the Id suffix that the binding name has.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThreadRole_RoleTypeId = new ReportBindingItem(@"RoleTypeId", @"Role Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.RoleType));
        /// <summary>
        /// Person holding a thread role, from ConversationThreadRoleBreakdownType.Person. Here the
        /// name is "PersonId". Most other entities in this file bind their person link as "Person".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThreadRole_PersonId = new ReportBindingItem(@"PersonId", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.Person));

        /// <summary>
        /// The three thread role items, id of thread, role type and person, in that order, all by
        /// reference to the fields above. None is created inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_ConversationThreadRole = new ReportBindingItem[]
        {
            _dataBindingItem_ConversationThreadRole_ThreadId,
            _dataBindingItem_ConversationThreadRole_RoleTypeId,
            _dataBindingItem_ConversationThreadRole_PersonId,
        };

        #endregion

        #region ConversationThread
        /// <summary>
        /// Trx id stored on a conversation thread, from ConversationThreadBreakdownType.TrxId. The
        /// thread list places it after InningId, among the match position fields, not with the
        /// other ids. Trx and TrxCricket each declare their own "TrxId" item on their own
        /// breakdowns.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThread_TrxId = new ReportBindingItem(@"TrxId", @"Trx Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.TrxId));
        /// <summary>
        /// Thread id, labelled "Id" and bound as "ConversationThreadId". ConversationThreadComment
        /// declares a "ConversationThreadId" item of its own that reads a comment's link to its
        /// thread.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThread_ConversationThreadId = new ReportBindingItem(@"ConversationThreadId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.ConversationThreadId));
        /// <summary>
        /// The thread's parent conversation id, read through
        /// ConversationThreadBreakdownType.ConversationId. It shares the binding name
        /// "ConversationId" with the conversation's own id item.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThread_ConversationId = new ReportBindingItem(@"ConversationId", @"Conversation Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.ConversationId));
        /// <summary>
        /// The thread list: id, text, parent conversation, created and modified dates, two rating
        /// ids, match position fields (match, call number, batting team, inning, trx, period), four
        /// mark times in milliseconds, an angle and the modifying user. The binding "Period" is
        /// labelled "Period Id", and "ModifiedById" reads ConversationThreadBreakdownType.UserId.
        /// The three shared fields are mixed into the order, not grouped at the top.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_ConversationThread = new ReportBindingItem[]
        {
            _dataBindingItem_ConversationThread_ConversationThreadId,
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.Text)),
            _dataBindingItem_ConversationThread_ConversationId,
            new ReportBindingItem(@"DateCreatedUtc", @"Date created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModifiedUtc", @"Date modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.DateModified)),
            new ReportBindingItem(@"RatingId", @"Rating Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.RatingId)),
            new ReportBindingItem(@"RatingId2", @"Rating Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.RatingId2)),
            new ReportBindingItem(@"MatchId", @"Match Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.MatchId)),
            new ReportBindingItem(@"CallNumber", @"Call number", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.CallNumber)),
            new ReportBindingItem(@"TeamBattingId", @"Team batting Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.TeamBattingId)),
            new ReportBindingItem(@"InningId", @"Inning Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.InningId)),
            _dataBindingItem_ConversationThread_TrxId,
            new ReportBindingItem(@"Period", @"Period Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.Period)),
            new ReportBindingItem(@"MarkInMillisecs", @"MarkIn Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.MarkIn)),
            new ReportBindingItem(@"MarkMillisecs", @"Mark Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.Mark)),
            new ReportBindingItem(@"MarkOutMillisecs", @"MarkOut Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.MarkOut)),
            new ReportBindingItem(@"MarkRawMillisecs", @"Mark Raw Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.MarkRaw)),
            new ReportBindingItem(@"Angle", @"Angle", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.Angle)),
            new ReportBindingItem(@"ModifiedById", @"Modified By Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.UserId)),
            new ReportBindingItem(@"ModifiedById", @"Modified By Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThread, (int)ConversationThreadBreakdownType.UserId)),
        };

        #endregion

        #region ConversationThreadComment

        /// <summary>
        /// Comment id, labelled "Id" and bound as "ConversationThreadCommentId". It is the first
        /// item of the comment list, and its source is
        /// ConversationThreadCommentBreakdownType.ConversationThreadCommentId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThreadComment_ConversationThreadCommentId = new ReportBindingItem(@"ConversationThreadCommentId", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int)ConversationThreadCommentBreakdownType.ConversationThreadCommentId));
        /// <summary>
        /// The comment's parent thread id, read through the comment breakdown. It shares the
        /// binding name "ConversationThreadId" with the thread's own id item.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ConversationThreadComment_ConversationThreadId = new ReportBindingItem(@"ConversationThreadId", @"Conversation thread Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int)ConversationThreadCommentBreakdownType.ConversationThreadId));
        /// <summary>
        /// Five comment items with the same shape as the conversation list: id, text, parent thread
        /// id and the two dates labelled UTC. Two are shared fields and three are inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_ConversationThreadComment = new ReportBindingItem[]
        {
            _dataBindingItem_ConversationThreadComment_ConversationThreadCommentId,
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int)ConversationThreadCommentBreakdownType.Text)),
            _dataBindingItem_ConversationThreadComment_ConversationThreadId,
            new ReportBindingItem(@"DateCreatedUtc", @"Date created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int)ConversationThreadCommentBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModifiedUtc", @"Date modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ConversationThreadComment, (int)ConversationThreadCommentBreakdownType.DateModified)),
        };

        #endregion

        #region Layout

        /// <summary>
        /// Layout id bound as "AssessmentLayout" with the label "Layout Id", from
        /// LayoutBreakdownType.Id. Assessments, medical events and consultations instead bind their
        /// layout link as "Layout", each reading it from its own breakdown.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Layout_LayoutId = new ReportBindingItem(@"AssessmentLayout", @"Layout Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Layout, (int)LayoutBreakdownType.Id));
        /// <summary>
        /// Two layout items: the id field above and the name from LayoutBreakdownType.LayoutName.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Layout = new ReportBindingItem[]
        {
            _dataBindingItem_Layout_LayoutId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Layout, (int)LayoutBreakdownType.LayoutName)),
         };

        #endregion

        #region Assessment

        /// <summary>
        /// Assessment id, bound as "Assessment". The assessment section holds only single fields.
        /// Its three person links are gathered in _assessment_PersonFields near the end of the
        /// file, which is why those fields must be declared before it.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_AssessmentId = new ReportBindingItem(@"Assessment", @"Assessment Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Id));
        /// <summary>
        /// Bound as "Layout", but it reads AssessmentBreakdownType.Template. The layout of an
        /// assessment is therefore the template member of its breakdown.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_LayoutId = new ReportBindingItem(@"Layout", @"Layout Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Template));
        /// <summary>
        /// These three references pass an extra trailing argument, 0, 1 and 2, which the other
        /// assessment references do not. Keep each value paired with its item.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_AthleteId = new ReportBindingItem(@"Person", @"Athlete Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Athlete, 0));
        /// <summary>
        /// Creator link bound as "Creator". Its trailing value 1 matches its position as the second
        /// entry of _assessment_PersonFields. The athlete with 0 comes first and the modifier with
        /// 2 comes third.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Creator, 1));
        /// <summary>
        /// Modifier link bound as "Modifier", with trailing value 2. It is the third and last entry
        /// of _assessment_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Modifier, 2));
        /// <summary>
        /// Date of an assessment as a Date value from AssessmentBreakdownType.Date. Unlike the
        /// three person links, its reference carries no trailing argument.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Assessment_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Assessment, (int)AssessmentBreakdownType.Date));

        #endregion

        #region MedicalEventCategory1

        /// <summary>
        /// Id of a category 1 code, bound as "Code" and labelled "Category 1 Id". It is the last
        /// entry of its array, after text and description. In the Code list the id comes first
        /// instead.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEventCategory1_CodeId = new ReportBindingItem(@"Code", @"Category 1 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory1, (int)MedicalEventCategory1BreakdownType.Category1Id));

        /// <summary>
        /// Three items for category 1: text, description and the id field above. Categories 2 and 3
        /// use the same three names, so a report written against one category binds the same names
        /// on the others.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_MedicalEventCategory1 = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory1, (int)MedicalEventCategory1BreakdownType.Text)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory1, (int)MedicalEventCategory1BreakdownType.Description)),
            _dataBindingItem_MedicalEventCategory1_CodeId,
        };

        #endregion

        #region MedicalEventCategory2

        /// <summary>
        /// Category 2 id, bound as "Code" and labelled "Category 2 Id", from
        /// MedicalEventCategory2BreakdownType.Category2Id. It mirrors the category 1 field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEventCategory2_CodeId = new ReportBindingItem(@"Code", @"Category 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory2, (int)MedicalEventCategory2BreakdownType.Category2Id));

        /// <summary>
        /// Text, description and id for category 2, all against
        /// ReportBreakdownType.MedicalEventCategory2. The id is a shared field, so it must stay
        /// declared above.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_MedicalEventCategory2 = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory2, (int)MedicalEventCategory2BreakdownType.Text)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory2, (int)MedicalEventCategory2BreakdownType.Description)),
            _dataBindingItem_MedicalEventCategory2_CodeId,
        };
        #endregion

        #region MedicalEventCategory3

        /// <summary>
        /// Category 3 id, bound as "Code" and labelled "Category 3 Id", from
        /// MedicalEventCategory3BreakdownType.Category3Id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEventCategory3_CodeId = new ReportBindingItem(@"Code", @"Category 3 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory3, (int)MedicalEventCategory3BreakdownType.Category3Id));

        /// <summary>
        /// Text, description and id for category 3, the same shape as categories 1 and 2 but
        /// against the category 3 breakdown.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_MedicalEventCategory3 = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory3, (int)MedicalEventCategory3BreakdownType.Text)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEventCategory3, (int)MedicalEventCategory3BreakdownType.Description)),
            _dataBindingItem_MedicalEventCategory3_CodeId,
        };

        #endregion

        #region MedicalEvent

        /// <summary>
        /// Medical event id, bound as "MedicalEvent". A consultation exposes its own "MedicalEvent"
        /// item that reads the consultation's link to its event, so one name identifies the event
        /// on both rows.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_MedicalEventId = new ReportBindingItem(@"MedicalEvent", @"Medical Event Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId));
        /// <summary>
        /// Bound as "Layout" but sourced from MedicalEventBreakdownType.AssessmentLayout, the
        /// layout link stored on the event.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_LayoutId = new ReportBindingItem(@"Layout", @"Layout Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.AssessmentLayout));
        /// <summary>
        /// The event's subject, bound as "Person" and labelled "Person Id", though it reads
        /// MedicalEventBreakdownType.Player. It is the first entry of _medicalEvent_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Player));
        /// <summary>
        /// Creator link of a medical event, bound as "Creator", from
        /// MedicalEventBreakdownType.Creator. It is the second entry of _medicalEvent_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Creator));
        /// <summary>
        /// Modifier link of a medical event, bound as "Modifier", from
        /// MedicalEventBreakdownType.Modifier. It is the third entry of _medicalEvent_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Modifier));
        /// <summary>
        /// Injury code id of an event, from MedicalEventBreakdownType.InjuryCode, bound as
        /// "InjuryCodeId". It is the last entry of the event list. Consultation has an item with
        /// the same name on its own breakdown.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_InjuryCodeId = new ReportBindingItem(@"InjuryCodeId", @"Injury Code Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.InjuryCode));
        /// <summary>
        /// Event date from MedicalEventBreakdownType.Date. It is second in the event list, directly
        /// after the id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_MedicalEvent_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Date));

        /// <summary>
        /// The day counts, totals and current status entries reference only MedicalEventId, so they
        /// are derived per event rather than read from a column.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_MedicalEvent = new ReportBindingItem[]
        {
            _dataBindingItem_MedicalEvent_MedicalEventId,
            _dataBindingItem_MedicalEvent_Date,
            new ReportBindingItem(@"DateCreated", @"Date created", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModified", @"Date modified", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.DateModified)),
            new ReportBindingItem(@"DaysAvailable", @"Days available", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"DaysModified", @"Days modified", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"DaysModifiedMinor", @"Days modified (minor)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"DaysUnavailable", @"Days unavailable", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"DaysNotKnown", @"Days not known", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"TotalDaysAvailable", @"Total Days available", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"TotalDaysModified", @"Total Days modified", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"TotalDaysModifiedMinor", @"Total Days modified (minor)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"TotalDaysUnavailable", @"Total Days unavailable", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"TotalDaysNotKnown", @"Total Days not known", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"CurrentInjuryStatus", @"Current Injury Status - Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"CurrentInjuryStatusCode", @"Current Injury Status - Code", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"CurrentInjuryStatusColor", @"Current Injury Status - Color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MedicalEventId)),
            new ReportBindingItem(@"MonitorInjuryStatus", @"Monitor Injury Status", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MonitorStatus)),
            new ReportBindingItem(@"MatchId", @"Match - Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.MatchId)),
            new ReportBindingItem(@"TeamBattingId", @"Match - Team Batting", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.TeamBattingId)),
            new ReportBindingItem(@"Inning", @"Match - Inning", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Inning)),
            new ReportBindingItem(@"Over", @"Match - Over", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Over)),
            new ReportBindingItem(@"Ball", @"Match - Ball", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.MedicalEvent, (int)MedicalEventBreakdownType.Ball)),
            _dataBindingItem_MedicalEvent_InjuryCodeId,
        };

        /// <summary>
        /// These are the person links of a medical event: the subject, the creator and the
        /// modifier.
        /// </summary>
        private static readonly ReportBindingItem[] _medicalEvent_PersonFields = new ReportBindingItem[]
        {
            _dataBindingItem_MedicalEvent_PersonId,
            _dataBindingItem_MedicalEvent_CreatorId,
            _dataBindingItem_MedicalEvent_ModifierId,
        };

        #endregion

        #region Consultation

        /// <summary>
        /// Consultation id, bound as "Consultation". It is the first entry of the consultation list
        /// and comes from ConsultationBreakdownType.ConsultationId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_ConsultationId = new ReportBindingItem(@"Consultation", @"Consultation Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.ConsultationId));
        /// <summary>
        /// Layout link of a consultation, bound as "Layout", from
        /// ConsultationBreakdownType.AssessmentLayout, the same pattern as the medical event.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_LayoutId = new ReportBindingItem(@"Layout", @"Layout Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.AssessmentLayout));
        /// <summary>
        /// The consultation's parent medical event, bound as "MedicalEvent". The name matches the
        /// event's own id item, so a report can use one name on both rows.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_MedicalEventId = new ReportBindingItem(@"MedicalEvent", @"Medical Event Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.MedicalEventId));
        /// <summary>
        /// Consultation subject, bound as "Person" from ConsultationBreakdownType.Person. It is the
        /// first of the four entries in _consultation_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.Person));
        /// <summary>
        /// Creator link of a consultation, bound as "Creator". It is the second entry of
        /// _consultation_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.Creator));
        /// <summary>
        /// Modifier link of a consultation, bound as "Modifier". It is the third entry of
        /// _consultation_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.Modifier));
        /// <summary>
        /// Consultant link, bound as "Consultant" from ConsultationBreakdownType.Consultant. It is
        /// the fourth person link, and only consultations carry it among the person-field groups.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_ConsultantId = new ReportBindingItem(@"Consultant", @"Consultant Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.Consultant));
        /// <summary>
        /// Consultation date, second in the consultation list, from ConsultationBreakdownType.Date.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.Date));
        /// <summary>
        /// Injury code id of a consultation, from ConsultationBreakdownType.InjuryCodeId, bound as
        /// "InjuryCodeId". It is third in the list, right after the date.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Consultation_InjuryCodeId = new ReportBindingItem(@"InjuryCodeId", @"Injury Code Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.InjuryCodeId));

        /// <summary>
        /// Each Id/text pair, such as ConsultationType and ConsultationTypeId, shares one breakdown
        /// source, so binding either form loads the same data. The three injury status entries
        /// likewise share InjuryStatusCodeId.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Consultation = new ReportBindingItem[]
        {
            _dataBindingItem_Consultation_ConsultationId,
            _dataBindingItem_Consultation_Date,
            _dataBindingItem_Consultation_InjuryCodeId,
            new ReportBindingItem(@"DateCreated", @"Date created", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModified", @"Date modified", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.DateModified)),
            new ReportBindingItem(@"ConsultationType", @"Consultation type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.ConsultationType)),
            new ReportBindingItem(@"ConsultationTypeId", @"Consultation type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.ConsultationType)),
            new ReportBindingItem(@"ConsultationMedicalType", @"Medical type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.ConsultationMedicalType)),
            new ReportBindingItem(@"ConsultationMedicalTypeId", @"Medical type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.ConsultationMedicalType)),
            new ReportBindingItem(@"InjuryStatusId", @"Injury status Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.InjuryStatusCodeId)),
            new ReportBindingItem(@"InjuryStatusText", @"Injury status text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.InjuryStatusCodeId)),
            new ReportBindingItem(@"InjuryStatusColor", @"Injury status color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Consultation, (int)ConsultationBreakdownType.InjuryStatusCodeId)),
        };

        /// <summary>
        /// The consultation's person links, including the consultant as a fourth person.
        /// </summary>
        private static readonly ReportBindingItem[] _consultation_PersonFields = new ReportBindingItem[]
        {
            _dataBindingItem_Consultation_PersonId,
            _dataBindingItem_Consultation_CreatorId,
            _dataBindingItem_Consultation_ModifierId,
            _dataBindingItem_Consultation_ConsultantId,
        };

        #endregion

        #region Audit

        /// <summary>
        /// Audit entry id, bound as "Audit", from AuditBreakdownType.AuditId. It is the first entry
        /// of the audit list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_AuditId = new ReportBindingItem(@"Audit", @"Audit Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.AuditId));
        /// <summary>
        /// Person the audit entry concerns, bound as "Person", from AuditBreakdownType.Person.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Person));
        /// <summary>
        /// Audit date, bound as "Date", though it reads AuditBreakdownType.AuditDate. It sits after
        /// the two action items in the list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.AuditDate));
        /// <summary>
        /// Role id of the audit entry, bound as "Role", from AuditBreakdownType.Role. The Role
        /// section's id item uses the same binding name with its own breakdown.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_RoleId = new ReportBindingItem(@"Role", @"Role Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Role));
        /// <summary>
        /// Region id of the audit entry, bound as "Region", from AuditBreakdownType.Region. The
        /// name matches the Region section's id item.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_RegionId = new ReportBindingItem(@"Region", @"Region Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Region));
        /// <summary>
        /// First integer key value of an audit entry, from AuditBreakdownType.KeyValue1. It is held
        /// as a field so the same instance is the one placed near the end of the list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_KeyValue1 = new ReportBindingItem(@"KeyValue1", @"Key value 1", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.KeyValue1));
        /// <summary>
        /// Second integer key value, from AuditBreakdownType.KeyValue2. It is the last entry of the
        /// audit list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Audit_KeyValue2 = new ReportBindingItem(@"KeyValue2", @"Key value 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.KeyValue2));

        /// <summary>
        /// Action and ActionId share one source, and so do AuditType and AuditTypeId. The text and
        /// numeric forms come from the same loaded value.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Audit = new ReportBindingItem[]
        {
            _dataBindingItem_Audit_AuditId,
            new ReportBindingItem(@"Action", @"Action", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Action)),
            new ReportBindingItem(@"ActionId", @"Action Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Action)),
            _dataBindingItem_Audit_Date,
            new ReportBindingItem(@"IPAddress", @"IP address", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.IPAddress)),
            new ReportBindingItem(@"Text", @"Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Notes)),
            new ReportBindingItem(@"AuditType", @"Type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Type)),
            new ReportBindingItem(@"AuditTypeId", @"Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Audit, (int)AuditBreakdownType.Type)),
            _dataBindingItem_Audit_RoleId,
            _dataBindingItem_Audit_RegionId,
            _dataBindingItem_Audit_KeyValue1,
            _dataBindingItem_Audit_KeyValue2,
        };
        #endregion

        #region ScheduleItem
        /// <summary>
        /// Schedule item id, bound as "ScheduleItem", from ScheduleItemBreakdownType.Id. It is the
        /// first entry of the schedule list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_ScheduleItemId = new ReportBindingItem(@"ScheduleItem", @"Schedule Item Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Id));
        /// <summary>
        /// Person a schedule item belongs to, bound as "Person". It is the first entry of
        /// _scheduleItem_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Person));
        /// <summary>
        /// Creator of a schedule item, bound as "Creator". It is the second entry of
        /// _scheduleItem_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Creator));
        /// <summary>
        /// Modifier of a schedule item, bound as "Modifier". It is the third entry of
        /// _scheduleItem_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Modifier));
        /// <summary>
        /// Start date of a schedule item, second in the list after the id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_DateStart = new ReportBindingItem(@"DateStart", @"Date Start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.DateStart));
        /// <summary>
        /// End date of a schedule item, third in the list, from ScheduleItemBreakdownType.DateEnd.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_ScheduleItem_DateEnd = new ReportBindingItem(@"DateEnd", @"Date End", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.DateEnd));

        /// <summary>
        /// The four colour entries all follow the path Type, then TypeBreakdownType.Color, so the
        /// colours are taken from the item's type rather than from the schedule item itself.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_ScheduleItem = new ReportBindingItem[]
        {
            _dataBindingItem_ScheduleItem_ScheduleItemId,
            _dataBindingItem_ScheduleItem_DateStart,
            _dataBindingItem_ScheduleItem_DateEnd,
            new ReportBindingItem(@"Type", @"Type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Type)),
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Name)),
            new ReportBindingItem(@"Location", @"Location", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Location)),
            new ReportBindingItem(@"Notes", @"Notes", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.Notes)),
            new ReportBindingItem(@"Color", @"Color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(
                    ReportBreakdownType.ScheduleItem, new int[] { (int)ScheduleItemBreakdownType.Type, (int)TypeBreakdownType.Color })),
            new ReportBindingItem(@"Color2", @"Color2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(
                    ReportBreakdownType.ScheduleItem, new int[] { (int)ScheduleItemBreakdownType.Type, (int)TypeBreakdownType.Color })),
            new ReportBindingItem(@"ForeColor", @"Fore color", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(
                    ReportBreakdownType.ScheduleItem, new int[] { (int)ScheduleItemBreakdownType.Type, (int)TypeBreakdownType.Color })),
            new ReportBindingItem(@"ForeColor2", @"Fore color 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(
                    ReportBreakdownType.ScheduleItem, new int[] { (int)ScheduleItemBreakdownType.Type, (int)TypeBreakdownType.Color })),
            new ReportBindingItem(@"DateCreatedUTC", @"Date created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.ScheduleItem, (int)ScheduleItemBreakdownType.DateCreated)),
        };

        #endregion

        #region SCPersonSession
        /// <summary>
        /// Person session id, bound as "SCPersonSession", from SCPersonSessionBreakdownType.Id.
        /// DurationDaysBasedOnStartEndDates and AllDay in the array reference the same Id member.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_PersonSessionId = new ReportBindingItem(@"SCPersonSession", @"Person Session Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Id));
        /// <summary>
        /// Id of the planned session a person session comes from, bound as "SessionId".
        /// SCSessionElement binds its parent session under the same name.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_SessionId = new ReportBindingItem(@"SessionId", @"Session Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.SessionId));
        /// <summary>
        /// Person a session belongs to, bound as "Person". It is the first entry of
        /// _scPersonSession_PersonFields at the end of the file.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Person));
        /// <summary>
        /// Creator of a person session, bound as "Creator". It is the second entry of
        /// _scPersonSession_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Creator));
        /// <summary>
        /// Modifier of a person session, bound as "Modifier". It is the third entry of
        /// _scPersonSession_PersonFields.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Modifier));
        /// <summary>
        /// Session date, the first entry of the person session list. DateWithoutTime, last in the
        /// list, reads the same SCPersonSessionBreakdownType.Date member but is declared as
        /// Integer.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Date));
        /// <summary>
        /// End date of a person session, second in the list, from
        /// SCPersonSessionBreakdownType.DateEnd.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_DateEnd = new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.DateEnd));
        /// <summary>
        /// Id of the person week a session sits in, bound as "PersonWeekId". The person week's own
        /// id item is bound as "SCPersonWeekId".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_PersonWeekId = new ReportBindingItem(@"PersonWeekId", @"Person Week Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.PersonWeekId));
        /// <summary>
        /// Bound as "ProgramType" with the label "Session Type Id", from
        /// SCPersonSessionBreakdownType.TypeId. SCProgram, SCPersonProgram and SCSession also bind
        /// their type ids as "ProgramType".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonSession_TypeId = new ReportBindingItem(@"ProgramType", @"Session Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.TypeId));

        /// <summary>
        /// The load entries list two references, the RPE value and TimeMinutes, so both sources are
        /// loaded whenever a load is bound. DurationDaysBasedOnStartEndDates and AllDay depend only
        /// on the row Id, which makes them derived values rather than stored columns.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCPersonSession = new ReportBindingItem[]
        {
            _dataBindingItem_SCPersonSession_Date,
            _dataBindingItem_SCPersonSession_DateEnd,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Description)),
            new ReportBindingItem(@"Location", @"Location", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Location)),
            new ReportBindingItem(@"LocationId", @"Location Id", FPValueType.Integer, false, DataBindingFlags.Location, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.LocationId)),
            new ReportBindingItem(@"TimeMinutes", @"Time (minutes)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.TimeMinutes)),
            new ReportBindingItem(@"ActualTimeMinutes", @"Actual Time (minutes)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.ActualTimeMinutes)),
            new ReportBindingItem(@"DurationDaysBasedOnStartEndDates", @"Duration Days Based On Start End Dates", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Id)),
            new ReportBindingItem(@"Distance", @"Distance", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Distance)),
            new ReportBindingItem(@"PredictedRPE", @"Predicted RPE", FPValueType.Double, false, DataBindingFlags.PredictedRPE, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.KgRPE)),
            new ReportBindingItem(@"ActualRPE", @"Actual RPE", FPValueType.Double, false, DataBindingFlags.ActualRPE, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.ActualKgRPE)), 
            new ReportBindingItem("PlannedLoad", "Planned Load", FPValueType.Double, false, DataBindingFlags.PredictedRPE, new ReportBindingReference[] { new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.KgRPE), new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.TimeMinutes) }), // Sneaky.
            new ReportBindingItem("ActualLoad", "Actual Load", FPValueType.Double, false, DataBindingFlags.ActualRPE, new ReportBindingReference[] { new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.ActualKgRPE), new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.TimeMinutes) }), // Sneaky.
            new ReportBindingItem(@"PlannedBalls", @"Planned Balls", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.PlannedBalls)),
            _dataBindingItem_SCPersonSession_TypeId,
            new ReportBindingItem(@"CustomHeading", @"Custom Heading", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.CustomHeading)),
            new ReportBindingItem(@"IsComplete", @"Is Complete", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.IsComplete)),
            new ReportBindingItem(@"IsNotComplete", @"Is Not Complete", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.IsNotComplete)),
            new ReportBindingItem(@"DateCreated", @"Date Created", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateUpdated", @"Date Updated", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.DateModified)),
            new ReportBindingItem(@"AllDay", @"All Day", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Id)),
            _dataBindingItem_SCPersonSession_PersonSessionId,
            _dataBindingItem_SCPersonSession_SessionId,
            _dataBindingItem_SCPersonSession_PersonWeekId,
            new ReportBindingItem(@"DateWithoutTime", @"Date Without Time", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonSession, (int)SCPersonSessionBreakdownType.Date)),
        };

        #endregion

        #region SCEntitySessionExercise
        /// <summary>
        /// Both of these entries reference PersonSessionId, even though the first one is labelled
        /// as the entity session exercise id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCEntitySessionExercise_EntitySessionExerciseId = new ReportBindingItem(@"SCPersonSessionElement", @"Entity Session Exercise Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCEntitySessionExercise, (int)SCEntitySessionExerciseBreakdownType.PersonSessionId));
        /// <summary>
        /// Bound as "PersonSessionId" and labelled "Person Session Id". It is the last entry of the
        /// entity session exercise list, directly after the item labelled as the exercise id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCEntitySessionExercise_PersonSessionId = new ReportBindingItem(@"PersonSessionId", @"Person Session Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCEntitySessionExercise, (int)SCEntitySessionExerciseBreakdownType.PersonSessionId));
        /// <summary>
        /// Exercise link id from SCEntitySessionExerciseBreakdownType.ExerciseLinkId, bound as
        /// "ExerciseLinkId". Of the three entity session exercise fields, it is the one whose
        /// reference names a member other than PersonSessionId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCEntitySessionExercise_ExerciseLinkId = new ReportBindingItem(@"ExerciseLinkId", @"Exercise Link Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCEntitySessionExercise, (int)SCEntitySessionExerciseBreakdownType.ExerciseLinkId));

        /// <summary>
        /// Every entry here uses ReportBindingReference.None, so none of them declares a source
        /// dependency. Their values must be supplied when the row is built.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCEntitySessionExercise = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance1", @"Distance 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance1Text", @"Distance 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance2", @"Distance 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance2Text", @"Distance 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance3", @"Distance 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance3Text", @"Distance 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance4", @"Distance 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance4Text", @"Distance 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance5", @"Distance 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Distance5Text", @"Distance 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Intensity", @"Intensity", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load1", @"Load 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load1Text", @"Load 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load2", @"Load 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load2Text", @"Load 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load3", @"Load 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load3Text", @"Load 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load4", @"Load 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load4Text", @"Load 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load5", @"Load 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Load5Text", @"Load 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad1", @"Actual Load 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad1Text", @"Actual Load 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad2", @"Actual Load 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad2Text", @"Actual Load 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad3", @"Actual Load 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad3Text", @"Actual Load 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad4", @"Actual Load 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad4Text", @"Actual Load 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad5", @"Actual Load 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualLoad5Text", @"Actual Load 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Loading1", @"Loading 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Loading2", @"Loading 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Loading3", @"Loading 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Loading4", @"Loading 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Loading5", @"Loading 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"RecoveryTime", @"Recovery time", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"RecoveryTimeText", @"Recovery time text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps1", @"Reps 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps1Text", @"Reps 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps2", @"Reps 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps2Text", @"Reps 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps3", @"Reps 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps3Text", @"Reps 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps4", @"Reps 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps4Text", @"Reps 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps5", @"Reps 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Reps5Text", @"Reps 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps1", @"Actual Reps 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps1Text", @"Actual Reps 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps2", @"Actual Reps 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps2Text", @"Actual Reps 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps3", @"Actual Reps 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps3Text", @"Actual Reps 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps4", @"Actual Reps 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps4Text", @"Actual Reps 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps5", @"Actual Reps 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualReps5Text", @"Actual Reps 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Sets", @"Sets", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"ActualSets", @"Actual Sets", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"SortOrder", @"Sort order", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"SuperSetText", @"Super set text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Tempo", @"Tempo", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time1", @"Time 1", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time1Text", @"Time 1 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time2", @"Time 2", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time2Text", @"Time 2 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time3", @"Time 3", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time3Text", @"Time 3 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time4", @"Time 4", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time4Text", @"Time 4 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time5", @"Time 5", FPValueType.Double, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Time5Text", @"Time 5 text", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Url", @"Url", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            _dataBindingItem_SCEntitySessionExercise_EntitySessionExerciseId,
            _dataBindingItem_SCEntitySessionExercise_PersonSessionId,
        };
        #endregion

        #region SCExercise
        /// <summary>
        /// Exercise id, bound as "ExerciseId", from SCExerciseBreakdownType.ExerciseId. It sits
        /// fifth in the exercise list, after the creator, two dates and description.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCExercise_ExerciseId = new ReportBindingItem(@"ExerciseId", @"Exercise Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ExerciseId));

        /// <summary>
        /// Each image, step and video slot is a separate numbered source. Adding a slot means
        /// adding a matching breakdown value.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCExercise = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.CreatorId)),
            new ReportBindingItem(@"DateCreatedUtc", @"Date Created Utc", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.DateCreatedUtc)),
            new ReportBindingItem(@"DateModifiedUtc", @"Date Modified Utc", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.DateModifiedUtc)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Description)),
            _dataBindingItem_SCExercise_ExerciseId,
            new ReportBindingItem(@"HasColumnSettings", @"Has Column Settings", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.HasColumnSettings)),
            new ReportBindingItem(@"ImageId0", @"Image Id 0", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId0)),
            new ReportBindingItem(@"ImageId1", @"Image Id 1", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId1)),
            new ReportBindingItem(@"ImageId2", @"Image Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId2)),
            new ReportBindingItem(@"ImageId3", @"Image Id 3", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId3)),
            new ReportBindingItem(@"ImageId4", @"Image Id 4", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId4)),
            new ReportBindingItem(@"ImageId5", @"Image Id 5", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId5)),
            new ReportBindingItem(@"ImageId6", @"Image Id 6", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId6)),
            new ReportBindingItem(@"ImageId7", @"Image Id 7", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId7)),
            new ReportBindingItem(@"ImageId8", @"Image Id 8", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId8)),
            new ReportBindingItem(@"ImageId9", @"Image Id 9", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageId9)),
            new ReportBindingItem(@"ImageMaxHeight", @"Image Max Height", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageMaxHeight)),
            new ReportBindingItem(@"ImageMaxWidth", @"Image Max Width", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageMaxWidth)),
            new ReportBindingItem(@"ImageTextId0", @"Image Text Id 0", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId0)),
            new ReportBindingItem(@"ImageTextId1", @"Image Text Id 1", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId1)),
            new ReportBindingItem(@"ImageTextId2", @"Image Text Id 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId2)),
            new ReportBindingItem(@"ImageTextId3", @"Image Text Id 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId3)),
            new ReportBindingItem(@"ImageTextId4", @"Image Text Id 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId4)),
            new ReportBindingItem(@"ImageTextId5", @"Image Text Id 5", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId5)),
            new ReportBindingItem(@"ImageTextId6", @"Image Text Id 6", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId6)),
            new ReportBindingItem(@"ImageTextId7", @"Image Text Id 7", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId7)),
            new ReportBindingItem(@"ImageTextId8", @"Image Text Id 8", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId8)),
            new ReportBindingItem(@"ImageTextId9", @"Image Text Id 9", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ImageTextId9)),
            new ReportBindingItem(@"ItemDate", @"Item Date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ItemDate)),
            new ReportBindingItem(@"ModifiedById", @"Modified By Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ModifierId)),
            new ReportBindingItem(@"ShowCustomColumn", @"Show Custom Column", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowCustomColumn)),
            new ReportBindingItem(@"ShowDistance", @"Show Distance", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowDistance)),
            new ReportBindingItem(@"ShowExerciseDetails", @"Show Exercise Details", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowExerciseDetails)),
            new ReportBindingItem(@"ShowLoad", @"Show Load", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowLoad)),
            new ReportBindingItem(@"ShowRecoveryTime", @"Show Recovery Time", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowRecoveryTime)),
            new ReportBindingItem(@"ShowReps", @"Show Reps", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowReps)),
            new ReportBindingItem(@"ShowSets", @"Show Sets", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowSets)),
            new ReportBindingItem(@"ShowSuperSets", @"Show Super Sets", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowSuperSets)),
            new ReportBindingItem(@"ShowTempo", @"Show Tempo", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowTempo)),
            new ReportBindingItem(@"ShowTime", @"Show Time", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowTime)),
            new ReportBindingItem(@"ShowUrl", @"Show Url", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowUrl)),
            new ReportBindingItem(@"ShowDescription", @"Show Description", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ShowDescription)),
            new ReportBindingItem(@"Step0", @"Step 0", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step0)),
            new ReportBindingItem(@"Step0Heading", @"Step 0 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step0Heading)),
            new ReportBindingItem(@"Step1", @"Step 1", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step1)),
            new ReportBindingItem(@"Step1Heading", @"Step 1 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step1Heading)),
            new ReportBindingItem(@"Step2", @"Step 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step2)),
            new ReportBindingItem(@"Step2Heading", @"Step 2 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step2Heading)),
            new ReportBindingItem(@"Step3", @"Step 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step3)),
            new ReportBindingItem(@"Step3Heading", @"Step 3 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step3Heading)),
            new ReportBindingItem(@"Step4", @"Step 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step4)),
            new ReportBindingItem(@"Step4Heading", @"Step 4 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step4Heading)),
            new ReportBindingItem(@"Step5", @"Step 5", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step5)),
            new ReportBindingItem(@"Step5Heading", @"Step 5 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step5Heading)),
            new ReportBindingItem(@"Step6", @"Step 6", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step6)),
            new ReportBindingItem(@"Step6Heading", @"Step 6 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step6Heading)),
            new ReportBindingItem(@"Step7", @"Step 7", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step7)),
            new ReportBindingItem(@"Step7Heading", @"Step 7 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step7Heading)),
            new ReportBindingItem(@"Step8", @"Step 8", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step8)),
            new ReportBindingItem(@"Step8Heading", @"Step 8 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step8Heading)),
            new ReportBindingItem(@"Step9", @"Step 9", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step9)),
            new ReportBindingItem(@"Step9Heading", @"Step 9 Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Step9Heading)),
            new ReportBindingItem(@"SummaryImageId", @"Summary Image Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.SummaryImageId)),
            new ReportBindingItem(@"ThumbnailId", @"Thumbnail Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.ThumbnailId)),
            new ReportBindingItem(@"Title", @"Title", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.Title)),
            new ReportBindingItem(@"VideoId1", @"Video Id 1", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoId1)),
            new ReportBindingItem(@"VideoId2", @"Video Id 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoId2)),
            new ReportBindingItem(@"VideoId3", @"Video Id 3", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoId3)),
            new ReportBindingItem(@"VideoId4", @"Video Id 4", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoId4)),
            new ReportBindingItem(@"VideoName1", @"Video Name 1", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoName1)),
            new ReportBindingItem(@"VideoName2", @"Video Name 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoName2)),
            new ReportBindingItem(@"VideoName3", @"Video Name 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoName3)),
            new ReportBindingItem(@"VideoName4", @"Video Name 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoName4)),
            new ReportBindingItem(@"VideoType", @"Video Type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoType)),
            new ReportBindingItem(@"VideoUrl1", @"Video Url 1", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrl1)),
            new ReportBindingItem(@"VideoUrl2", @"Video Url 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrl2)),
            new ReportBindingItem(@"VideoUrl3", @"Video Url 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrl3)),
            new ReportBindingItem(@"VideoUrl4", @"Video Url 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrl4)),
            new ReportBindingItem(@"VideoUrlName1", @"Video Url Name 1", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrlName1)),
            new ReportBindingItem(@"VideoUrlName2", @"Video Url Name 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrlName2)),
            new ReportBindingItem(@"VideoUrlName3", @"Video Url Name 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrlName3)),
            new ReportBindingItem(@"VideoUrlName4", @"Video Url Name 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCExercise, (int)SCExerciseBreakdownType.VideoUrlName4)),
        };
        #endregion

        #region SCProgram
        /// <summary>
        /// Program id, bound as "SCProgramId". SCPersonProgram and SCWeek each bind their link to a
        /// program under the same name, reading their own breakdowns.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCProgram_ProgramId = new ReportBindingItem(@"SCProgramId", @"Program Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.ProgramId));
        /// <summary>
        /// Creator of a program, bound as "Creator", from SCProgramBreakdownType.CreatorId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCProgram_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a program, bound as "Modifier", from SCProgramBreakdownType.ModifierId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCProgram_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.ModifierId));
        /// <summary>
        /// Program type id, bound as "ProgramType" and labelled "Program Type Id", from
        /// SCProgramBreakdownType.TypeId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCProgram_TypeId = new ReportBindingItem(@"ProgramType", @"Program Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.TypeId));

        /// <summary>
        /// Program list: name and description inline, then the type id and the program id by
        /// reference. The shared fields come last in the array.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCProgram = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCProgram, (int)SCProgramBreakdownType.Description)),
            _dataBindingItem_SCProgram_TypeId,
            _dataBindingItem_SCProgram_ProgramId,
        };
        #endregion

        #region SCPersonProgram
        /// <summary>
        /// Person program id, bound as "SCPersonProgramId". SCPersonWeek binds its link to a person
        /// program under the same name.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_PersonProgramId = new ReportBindingItem(@"SCPersonProgramId", @"Person Program Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.PersonProgramId));
        /// <summary>
        /// Person a program is assigned to, bound as "Person", from
        /// SCPersonProgramBreakdownType.Person.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.Person));
        /// <summary>
        /// Creator of a person program, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a person program, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.ModifierId));
        /// <summary>
        /// The program a person program was built from, bound as "SCProgramId". This is the same
        /// name as the program's own id item, which lets a report use one name across both rows.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_ProgramId = new ReportBindingItem(@"SCProgramId", @"Program Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.ProgramId));
        /// <summary>
        /// Type id of a person program, bound as "ProgramType", from
        /// SCPersonProgramBreakdownType.TypeId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonProgram_TypeId = new ReportBindingItem(@"ProgramType", @"Program Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.TypeId));

        /// <summary>
        /// Person program list: name, description and the start and end dates inline, followed by
        /// the type id and program id by reference.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCPersonProgram = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.Description)),
            new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.DateStart)),
            new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonProgram, (int)SCPersonProgramBreakdownType.DateEnd)),
            _dataBindingItem_SCPersonProgram_TypeId,
            _dataBindingItem_SCPersonProgram_ProgramId,
        };
        #endregion

        #region SCPersonWeek
        /// <summary>
        /// Person week id, bound as "SCPersonWeekId" with the label "Week Id". SCWeek's own id uses
        /// the label "Week Id" as well, under the name "SCWeekId".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonWeek_PersonWeekId = new ReportBindingItem(@"SCPersonWeekId", @"Week Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.PersonWeekId));
        /// <summary>
        /// Person a week belongs to, bound as "Person", from SCPersonWeekBreakdownType.Person.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonWeek_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.Person));
        /// <summary>
        /// Creator of a person week, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonWeek_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a person week, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonWeek_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.ModifierId));
        /// <summary>
        /// Bound as "SCPersonProgramId" but labelled "Program Id". It reads the week's link to its
        /// person program, SCPersonWeekBreakdownType.PersonProgramId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCPersonWeek_PersonProgramId = new ReportBindingItem(@"SCPersonProgramId", @"Program Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.PersonProgramId));

        /// <summary>
        /// Person week list: name, description, start date and end date inline, then the week id
        /// and person program id by reference.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCPersonWeek = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.Description)),
            new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.DateStart)),
            new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCPersonWeek, (int)SCPersonWeekBreakdownType.DateEnd)),
            _dataBindingItem_SCPersonWeek_PersonWeekId,
            _dataBindingItem_SCPersonWeek_PersonProgramId,
        };
        #endregion

        #region SCWeek
        /// <summary>
        /// Planned week id, bound as "SCWeekId", from SCWeekBreakdownType.WeekId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCWeek_WeekId = new ReportBindingItem(@"SCWeekId", @"Week Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.WeekId));
        /// <summary>
        /// Creator of a planned week, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCWeek_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a planned week, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCWeek_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.ModifierId));
        /// <summary>
        /// The program a planned week belongs to, bound as "SCProgramId", from
        /// SCWeekBreakdownType.ProgramId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCWeek_ProgramId = new ReportBindingItem(@"SCProgramId", @"Program Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.ProgramId));

        /// <summary>
        /// Planned week list: name and description inline, then the week id and program id by
        /// reference.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCWeek = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCWeek, (int)SCWeekBreakdownType.Description)),
            _dataBindingItem_SCWeek_WeekId,
            _dataBindingItem_SCWeek_ProgramId,
        };
        #endregion

        #region SCSession
        /// <summary>
        /// Planned session id, bound as "SCSession", from SCSessionBreakdownType.SessionId. It is
        /// the second-to-last entry of the session list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSession_SessionId = new ReportBindingItem(@"SCSession", @"Session Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.SessionId));
        /// <summary>
        /// Creator of a planned session, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSession_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a planned session, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSession_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.ModifierId));
        /// <summary>
        /// The week a planned session sits in, bound as "WeekId". It is the last entry of the
        /// session list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSession_WeekId = new ReportBindingItem(@"WeekId", @"Week Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.WeekId));
        /// <summary>
        /// Session type id, bound as "ProgramType" and labelled "Session Type Id", from
        /// SCSessionBreakdownType.TypeId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSession_TypeId = new ReportBindingItem(@"ProgramType", @"Session Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.TypeId));

        /// <summary>
        /// PlannedLoad carries both KgRPE and TimeMinutes as sources, the same pairing used by the
        /// person-session list.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCSession = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.Name)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.Description)),
            new ReportBindingItem(@"CustomHeading", @"Custom Heading", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.CustomHeading)),
            new ReportBindingItem(@"TimeMinutes", @"Time (minutes)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.TimeMinutes)),
            new ReportBindingItem(@"Distance", @"Distance", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.Distance)),
            new ReportBindingItem(@"PredictedRPE", @"Predicted RPE", FPValueType.Double, false, DataBindingFlags.PredictedRPE, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.KgRPE)),
            new ReportBindingItem("PlannedLoad", "Planned Load", FPValueType.Double, false, DataBindingFlags.PredictedRPE, new ReportBindingReference[] { new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.KgRPE), new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.TimeMinutes) }), // Sneaky.
            _dataBindingItem_SCSession_TypeId,
            new ReportBindingItem(@"DayIntoWeek1", @"Day Into Week 1", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek1)),
            new ReportBindingItem(@"DayIntoWeek2", @"Day Into Week 2", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek2)),
            new ReportBindingItem(@"DayIntoWeek3", @"Day Into Week 3", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek3)),
            new ReportBindingItem(@"DayIntoWeek4", @"Day Into Week 4", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek4)),
            new ReportBindingItem(@"DayIntoWeek5", @"Day Into Week 5", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek5)),
            new ReportBindingItem(@"DayIntoWeek6", @"Day Into Week 6", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek6)),
            new ReportBindingItem(@"DayIntoWeek7", @"Day Into Week 7", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.DayIntoWeek7)),
            new ReportBindingItem(@"TimeOfDay", @"Time Of Day", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSession, (int)SCSessionBreakdownType.TimeOfDay)),
            _dataBindingItem_SCSession_SessionId,
            _dataBindingItem_SCSession_WeekId,
        };
        #endregion

        #region SCSessionElement
        /// <summary>
        /// Session element id, bound as "SCSessionElement". It is the second-to-last entry of the
        /// element list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSessionElement_SessionElementId = new ReportBindingItem(@"SCSessionElement", @"Session Element Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.SessionElementId));
        /// <summary>
        /// Parent session of an element, bound as "SessionId". The name matches the person
        /// session's link to its planned session. It is the last entry of the element list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCSessionElement_SessionId = new ReportBindingItem(@"SessionId", @"Session Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.SessionId));

        /// <summary>
        /// Every numbered value and its text form come from separate sources.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCSessionElement = new ReportBindingItem[]
        {
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Description)),
            new ReportBindingItem(@"Distance1", @"Distance 1", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance1)),
            new ReportBindingItem(@"Distance1Text", @"Distance 1 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance1Text)),
            new ReportBindingItem(@"Distance2", @"Distance 2", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance2)),
            new ReportBindingItem(@"Distance2Text", @"Distance 2 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance2Text)),
            new ReportBindingItem(@"Distance3", @"Distance 3", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance3)),
            new ReportBindingItem(@"Distance3Text", @"Distance 3 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance3Text)),
            new ReportBindingItem(@"Distance4", @"Distance 4", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance4)),
            new ReportBindingItem(@"Distance4Text", @"Distance 4 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance4Text)),
            new ReportBindingItem(@"Distance5", @"Distance 5", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance5)),
            new ReportBindingItem(@"Distance5Text", @"Distance 5 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Distance5Text)),
            new ReportBindingItem(@"Intensity", @"Intensity", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Intensity)),
            new ReportBindingItem(@"Load1", @"Load 1", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load1)),
            new ReportBindingItem(@"Load1Text", @"Load 1 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load1Text)),
            new ReportBindingItem(@"Load2", @"Load 2", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load2)),
            new ReportBindingItem(@"Load2Text", @"Load 2 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load2Text)),
            new ReportBindingItem(@"Load3", @"Load 3", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load3)),
            new ReportBindingItem(@"Load3Text", @"Load 3 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load3Text)),
            new ReportBindingItem(@"Load4", @"Load 4", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load4)),
            new ReportBindingItem(@"Load4Text", @"Load 4 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load4Text)),
            new ReportBindingItem(@"Load5", @"Load 5", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load5)),
            new ReportBindingItem(@"Load5Text", @"Load 5 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Load5Text)),
            new ReportBindingItem(@"Loading1", @"Loading 1", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Loading1)),
            new ReportBindingItem(@"Loading2", @"Loading 2", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Loading2)),
            new ReportBindingItem(@"Loading3", @"Loading 3", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Loading3)),
            new ReportBindingItem(@"Loading4", @"Loading 4", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Loading4)),
            new ReportBindingItem(@"Loading5", @"Loading 5", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Loading5)),
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Name)),
            new ReportBindingItem(@"RecoveryTime", @"Recovery time", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.RecoveryTime)),
            new ReportBindingItem(@"RecoveryTimeText", @"Recovery time text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.RecoveryTimeText)),
            new ReportBindingItem(@"Reps1", @"Reps 1", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps1)),
            new ReportBindingItem(@"Reps1Text", @"Reps 1 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps1Text)),
            new ReportBindingItem(@"Reps2", @"Reps 2", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps2)),
            new ReportBindingItem(@"Reps2Text", @"Reps 2 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps2Text)),
            new ReportBindingItem(@"Reps3", @"Reps 3", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps3)),
            new ReportBindingItem(@"Reps3Text", @"Reps 3 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps3Text)),
            new ReportBindingItem(@"Reps4", @"Reps 4", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps4)),
            new ReportBindingItem(@"Reps4Text", @"Reps 4 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps4Text)),
            new ReportBindingItem(@"Reps5", @"Reps 5", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps5)),
            new ReportBindingItem(@"Reps5Text", @"Reps 5 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Reps5Text)),
            new ReportBindingItem(@"Sets", @"Sets", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Sets)),
            new ReportBindingItem(@"SortOrder", @"Sort order", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.SortOrder)),
            new ReportBindingItem(@"SuperSetText", @"Super set text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.SuperSetText)),
            new ReportBindingItem(@"Tempo", @"Tempo", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Tempo)),
            new ReportBindingItem(@"Time1", @"Time 1", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time1)),
            new ReportBindingItem(@"Time1Text", @"Time 1 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time1Text)),
            new ReportBindingItem(@"Time2", @"Time 2", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time2)),
            new ReportBindingItem(@"Time2Text", @"Time 2 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time2Text)),
            new ReportBindingItem(@"Time3", @"Time 3", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time3)),
            new ReportBindingItem(@"Time3Text", @"Time 3 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time3Text)),
            new ReportBindingItem(@"Time4", @"Time 4", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time4)),
            new ReportBindingItem(@"Time4Text", @"Time 4 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time4Text)),
            new ReportBindingItem(@"Time5", @"Time 5", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time5)),
            new ReportBindingItem(@"Time5Text", @"Time 5 text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCSessionElement, (int)SCSessionElementBreakdownType.Time5Text)),
            _dataBindingItem_SCSessionElement_SessionElementId,
            _dataBindingItem_SCSessionElement_SessionId,
        };
        #endregion

        #region SCType
        /// <summary>
        /// Type id, bound as "SCType", from SCTypeBreakdownType.TypeId. It is the first entry of
        /// the type list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_SCType_TypeId = new ReportBindingItem(@"SCType", @"Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.TypeId));

        /// <summary>
        /// The vivid and pastel colours, and the group colours, are separate sources, one per
        /// entry.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_SCType = new ReportBindingItem[]
        {
            _dataBindingItem_SCType_TypeId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.Name)),
            new ReportBindingItem(@"MasterType", @"Master type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.MasterType)),
            new ReportBindingItem(@"ColorVivid", @"Background color (vivid)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.ColorVivid)),
            new ReportBindingItem(@"ColorPastel", @"Background color (pastel)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.ColorPastel)),
            new ReportBindingItem(@"ColorForecolorVivid", @"Foreground color (vivid)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.ColorForecolorVivid)),
            new ReportBindingItem(@"ColorForecolorPastel", @"Foreground color (pastel)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.ColorForecolorPastel)),
            new ReportBindingItem(@"GroupBackgroundColor", @"Group background color (vivid)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.GroupBackgroundColor)),
            new ReportBindingItem(@"GroupBackgroundColorPastelized", @"Group background color (pastel)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.GroupBackgroundColorPastelized)),
            new ReportBindingItem(@"GroupForegroundColor", @"Group foreground color (vivid)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.GroupForegroundColor)),
            new ReportBindingItem(@"GroupForegroundColorPastelized", @"Group foreground color (pastel)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.GroupForegroundColorPastelized)),
            new ReportBindingItem(@"SortOrder", @"Sort order", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.SortOrder)),
            new ReportBindingItem(@"HideLoad", @"Hide load", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.HideLoad)),
            new ReportBindingItem(@"Image", @"Image", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.ImageId)),
            new ReportBindingItem(@"HasIsNotComplete", @"Has 'is not complete'", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.HasIsNotComplete)),
            new ReportBindingItem(@"HasIsComplete", @"Has 'is complete'", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.SCType, (int)SCTypeBreakdownType.HasIsComplete)),
        };

        #endregion

        #region Day
        /// <summary>
        /// Day, Week and Year dates have no source reference and are supplied by the period being
        /// reported on.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Day_Date = new ReportBindingItem(@"Date", @"Date", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None);

        /// <summary>
        /// The day list holds just the one date item above.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Day = new ReportBindingItem[]
        {
            _dataBindingItem_Day_Date,
        };
        #endregion

        #region Week
        /// <summary>
        /// Week start date, bound as "DateStart", with no source reference.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Week_DateStart = new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None);
        /// <summary>
        /// Week end date, bound as "DateEnd", with no source reference.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Week_DateEnd = new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None);

        /// <summary>
        /// Week list of start and end. The Year list below has the same names, labels and types,
        /// but its items are separate instances.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Week = new ReportBindingItem[]
        {
            _dataBindingItem_Week_DateStart,
            _dataBindingItem_Week_DateEnd,
        };
        #endregion
        #region Year
        /// <summary>
        /// Year start date, bound as "DateStart", with no source reference. It is equal in content
        /// to the week's start item but is its own object.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Year_DateStart = new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None);
        /// <summary>
        /// Year end date, bound as "DateEnd", with no source reference.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Year_DateEnd = new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, ReportBindingReference.None);

        /// <summary>
        /// Year list of start and end dates, shaped exactly like the week list.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Year = new ReportBindingItem[]
        {
            _dataBindingItem_Year_DateStart,
            _dataBindingItem_Year_DateEnd,
        };
        #endregion

        #region Role

        /// <summary>
        /// Role id, bound as "Role", from RoleBreakdownType.RoleId. Audit and RoleMembership bind
        /// their role links under the same name.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Role_RoleId = new ReportBindingItem(@"Role", @"Role Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Role, (int)RoleBreakdownType.RoleId));
        /// <summary>
        /// Role list: id, name, plural name and role type id. Only the id is a shared field.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Role = new ReportBindingItem[]
        {
            _dataBindingItem_Role_RoleId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Role, (int)RoleBreakdownType.RoleName)),
            new ReportBindingItem(@"NamePlural", @"Name Plural", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Role, (int)RoleBreakdownType.NamePlural)),
            new ReportBindingItem(@"RoleType", @"Role Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Role, (int)RoleBreakdownType.RoleType)),
        };
        #endregion

        #region RoleMembership

        /// <summary>
        /// Role membership id, bound as "RoleMembership", from
        /// RoleMembershipBreakdownType.RoleMembershipId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_RoleMembershipId = new ReportBindingItem(@"RoleMembership", @"Role Membership Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.RoleMembershipId));
        /// <summary>
        /// Member person, bound as "Person", from RoleMembershipBreakdownType.PersonId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_PersonId = new ReportBindingItem(@"Person", @"Person Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.PersonId));
        /// <summary>
        /// Creator of a membership, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a membership, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.ModifierId));
        /// <summary>
        /// Membership start date, second in the membership list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_DateStart = new ReportBindingItem(@"DateStart", @"Date start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.DateStart));
        /// <summary>
        /// Membership end date, third in the membership list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_DateEnd = new ReportBindingItem(@"DateEnd", @"Date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.DateEnd));
        /// <summary>
        /// The role a membership grants, bound as "Role", from RoleMembershipBreakdownType.RoleId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_RoleId = new ReportBindingItem(@"Role", @"Role Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.RoleId));
        /// <summary>
        /// Region of a membership, bound as "Region", from RoleMembershipBreakdownType.RegionId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_RoleMembership_RegionId = new ReportBindingItem(@"Region", @"Region Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.RegionId));

        /// <summary>
        /// Membership list: id, start date, end date, role and region by reference, then the
        /// created and modified dates labelled UTC inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_RoleMembership = new ReportBindingItem[]
        {
            _dataBindingItem_RoleMembership_RoleMembershipId,
            _dataBindingItem_RoleMembership_DateStart,
            _dataBindingItem_RoleMembership_DateEnd,
            _dataBindingItem_RoleMembership_RoleId,
            _dataBindingItem_RoleMembership_RegionId,
            new ReportBindingItem(@"DateCreatedUTC", @"Date created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.DateCreated)),
            new ReportBindingItem(@"DateModifiedUTC", @"Date modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.RoleMembership, (int)RoleMembershipBreakdownType.DateModified)),
        };

        #endregion

        #region StoredFile

        /// <summary>
        /// Stored file id, bound as "StoredFile" with the label "File Id".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StoredFile_StoredFileId = new ReportBindingItem(@"StoredFile", @"File Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.StoredFileId));
        /// <summary>
        /// Creator of a stored file, bound as "Creator".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StoredFile_CreatorId = new ReportBindingItem(@"Creator", @"Creator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.CreatorId));
        /// <summary>
        /// Modifier of a stored file, bound as "Modifier".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StoredFile_ModifierId = new ReportBindingItem(@"Modifier", @"Modifier Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.ModifierId));
        /// <summary>
        /// Bound as "Date" but labelled "Resource date", from StoredFileBreakdownType.Date. It is
        /// second in the file list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StoredFile_Date = new ReportBindingItem(@"Date", @"Resource date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.Date));
        /// <summary>
        /// Thumbnail id of a file, bound as "ThumbnailId", from
        /// StoredFileBreakdownType.ThumbnailId. SCExercise declares its own "ThumbnailId" item.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StoredFile_ThumbanilId = new ReportBindingItem(@"ThumbnailId", @"Thumbnail Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.ThumbnailId));

        /// <summary>
        /// The three parent-folder entries all come from ParentFolderPath and differ only in how
        /// the path is presented.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_StoredFile = new ReportBindingItem[]
        {
            _dataBindingItem_StoredFile_StoredFileId,
            _dataBindingItem_StoredFile_Date,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.Name)),
            new ReportBindingItem(@"Size", @"Size", FPValueType.Double, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.Size)),
            new ReportBindingItem(@"IsSensitive", @"Is sensitive", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.IsSensitive)),
            new ReportBindingItem(@"DateModifiedUTC", @"Date modified UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateModified)),
            new ReportBindingItem(@"DateUploadStartedUTC", @"Date upload started UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateUploadStarted)),
            new ReportBindingItem(@"DateUploadedUTC", @"Date upload succeeded UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateUploaded)),
            new ReportBindingItem(@"DateUploadFailedUTC", @"Date upload failed UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateUploadFailed)),
            new ReportBindingItem(@"DateEncodingStartedUTC", @"Date encoding started UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateEncodingStarted)),
            new ReportBindingItem(@"DateEncodedUTC", @"Date encoding succeeded UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateEncoded)),
            new ReportBindingItem(@"DateEncodingFailedUTC", @"Date encoding failed UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.DateEncodingFailed)),
            new ReportBindingItem(@"ParentFolderTypeText", @"Parent folder type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.ParentFolderPath)),
            new ReportBindingItem(@"ParentFolderPathWithFolderType", @"Parent folder path (with root folder type)", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.ParentFolderPath)),
            new ReportBindingItem(@"ParentFolderPathWithoutFolderType", @"Parent folder path (without root folder type)", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StoredFile, (int)StoredFileBreakdownType.ParentFolderPath)),
        };
        #endregion

        #region Match

        /// <summary>
        /// Match id, bound as "Match". The deprecated "MatchId" item near the end of the match list
        /// reads the same MatchBreakdownType.MatchId member.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_MatchId = new ReportBindingItem(@"Match", @"Match Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId));
        /// <summary>
        /// A two-step path: MatchBreakdownType.Date, then MatchDateBreakdownType.Date within it.
        /// The date is reached through the match's date breakdown rather than read as a flat field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_Date = new ReportBindingItem(@"Date", @"Match date", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, new int[] { (int)MatchBreakdownType.Date, (int)MatchDateBreakdownType.Date }));
        /// <summary>
        /// Same two-step path as the match date, ending at DateEnd instead of Date.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_DateEnd = new ReportBindingItem(@"DateEnd", @"Match date end", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, new int[] { (int)MatchBreakdownType.Date, (int)MatchDateBreakdownType.DateEnd }));
        /// <summary>
        /// Season of a match, bound as "SeasonId". The Season section binds its own id as "Season".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_SeasonId = new ReportBindingItem(@"SeasonId", @"Season Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.SeasonId));
        /// <summary>
        /// Series of a match, bound as "SeriesId", from MatchBreakdownType.SeriesId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_SeriesId = new ReportBindingItem(@"SeriesId", @"Series Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.SeriesId));
        /// <summary>
        /// Venue of a match, bound as "VenueId", from MatchBreakdownType.VenueId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_VenueId = new ReportBindingItem(@"VenueId", @"Venue Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.VenueId));
        /// <summary>
        /// First team of a match, bound as "TeamAId". The Description item lists
        /// MatchBreakdownType.TeamAId among its sources as well.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_TeamAId = new ReportBindingItem(@"TeamAId", @"Team A Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.TeamAId));
        /// <summary>
        /// Second team of a match, bound as "TeamBId". It is the other team id that Description
        /// depends on.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_TeamBId = new ReportBindingItem(@"TeamBId", @"Team B Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.TeamBId));
        /// <summary>
        /// First of six official slots, bound as "Official1Id", from
        /// MatchBreakdownType.OfficialId1. The binding names put the number before "Id", while the
        /// breakdown members put it after.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId1 = new ReportBindingItem(@"Official1Id", @"Official 1 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId1));
        /// <summary>
        /// Second official slot, bound as "Official2Id", from MatchBreakdownType.OfficialId2.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId2 = new ReportBindingItem(@"Official2Id", @"Official 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId2));
        /// <summary>
        /// Third official slot, bound as "Official3Id", from MatchBreakdownType.OfficialId3.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId3 = new ReportBindingItem(@"Official3Id", @"Official 3 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId3));
        /// <summary>
        /// Fourth official slot, bound as "Official4Id", from MatchBreakdownType.OfficialId4.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId4 = new ReportBindingItem(@"Official4Id", @"Official 4 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId4));
        /// <summary>
        /// Fifth official slot, bound as "Official5Id", from MatchBreakdownType.OfficialId5.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId5 = new ReportBindingItem(@"Official5Id", @"Official 5 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId5));
        /// <summary>
        /// Sixth and last official slot, bound as "Official6Id", from
        /// MatchBreakdownType.OfficialId6.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_OfficialId6 = new ReportBindingItem(@"Official6Id", @"Official 6 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.OfficialId6));
        /// <summary>
        /// First video official, bound as "VideoOfficial1Id", from
        /// MatchBreakdownType.VideoOfficialId1.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_VideoOfficialId1 = new ReportBindingItem(@"VideoOfficial1Id", @"Video Official 1 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.VideoOfficialId1));
        /// <summary>
        /// Second video official, bound as "VideoOfficial2Id". It is the last shared match field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Match_VideoOfficialId2 = new ReportBindingItem(@"VideoOfficial2Id", @"Video Official 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.VideoOfficialId2));

        /// <summary>
        /// The Description entry depends on the id, both team ids and the date path. All of them
        /// must be loaded before the description can be built.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Match = new ReportBindingItem[]
        {
            _dataBindingItem_Match_MatchId,
            _dataBindingItem_Match_Date,
            _dataBindingItem_Match_DateEnd,
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, new int[] { (int)MatchBreakdownType.MatchId, (int)MatchBreakdownType.TeamAId, (int)MatchBreakdownType.TeamBId, (int)MatchBreakdownType.Date, (int)MatchDateBreakdownType.Date, (int)MatchDateBreakdownType.DateEnd })),
            new ReportBindingItem(@"CallType", @"Call Type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.CallType)),
            _dataBindingItem_Match_SeasonId,
            _dataBindingItem_Match_SeriesId,
            new ReportBindingItem(@"PoolId", @"Pool Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.PoolId)),
            new ReportBindingItem(@"RoundId", @"Round Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.RoundId)),
            _dataBindingItem_Match_VenueId,
            _dataBindingItem_Match_TeamAId,
            _dataBindingItem_Match_TeamBId,
            _dataBindingItem_Match_OfficialId1,
            _dataBindingItem_Match_OfficialId2,
            _dataBindingItem_Match_OfficialId3,
            _dataBindingItem_Match_OfficialId4,
            _dataBindingItem_Match_OfficialId5,
            _dataBindingItem_Match_OfficialId6,
            _dataBindingItem_Match_VideoOfficialId1,
            _dataBindingItem_Match_VideoOfficialId2,
            new ReportBindingItem(@"CuratorId", @"Curator Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.CuratorRoleMembershipId)),
            new ReportBindingItem(@"CoderId", @"Coder Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.CoderRoleMembershipId)),
            new ReportBindingItem(@"ReviewerId", @"Reviewer Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.ReviewerRoleMembershipId)),
            new ReportBindingItem(@"GroundConditionId", @"Ground Condition Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.GroundConditionId)),
            new ReportBindingItem(@"GroundCondition2Id", @"Ground Condition 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.GroundCondition2Id)),
            new ReportBindingItem(@"WeatherConditionId", @"Weather Condition Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.WeatherConditionId)),
            new ReportBindingItem(@"WeatherCondition2Id", @"Weather Condition 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.WeatherCondition2Id)),
            new ReportBindingItem(@"WindConditionId", @"Wind Condition Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.WindConditionId)),
            new ReportBindingItem(@"WindCondition2Id", @"Wind Condition 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.WindCondition2Id)),

            // Deprecated
            new ReportBindingItem(@"MatchId", @"Match Id (deprecated)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"MatchDate", @"Match date (deprecated)", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, new int[] { (int)MatchBreakdownType.Date, (int)MatchDateBreakdownType.Date, (int)MatchDateBreakdownType.DateEnd })),
        };
        #endregion

        #region Match_Cricket

        /// <summary>
        /// The batting and bowling counts depend only on MatchId, which makes them aggregates
        /// worked out per match rather than stored fields. The four result entries share
        /// MatchResultTextId as their one source.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Match_Cricket = new ReportBindingItem[]
        {
            new ReportBindingItem(@"MatchLengthId", @"Match Length", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchLengthId)),
            new ReportBindingItem(@"BallTypeId", @"Ball Type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.BallTypeId)),
            new ReportBindingItem(@"DayNight", @"Is Day/Night", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.DayNight)),
            new ReportBindingItem(@"BatterRunCount", @"Batter Runs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"BatterBallCount", @"Batter Balls", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"BowlerOverCount", @"Bowler Overs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"BowlerMaidenCount", @"Bowler Maidens", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"BowlerRunCount", @"Bowler Runs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"BowlerWicketCount", @"Bowler Wickets", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"TeamAMatchResultId", @"Team A Match Result Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchResultTextId)),
            new ReportBindingItem(@"TeamAMatchResultText", @"Team A Match Result Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchResultTextId)),
            new ReportBindingItem(@"TeamBMatchResultId", @"Team B Match Result Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchResultTextId)),
            new ReportBindingItem(@"TeamBMatchResultText", @"Team B Match Result Text", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchResultTextId)),
        };

        #endregion

        #region Match_NonCricket

        /// <summary>
        /// The possession times depend only on MatchId. HasBeenCoded shares TrxCountSummary with
        /// StandardTrxCount, so requesting either one loads the same summary.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Match_NonCricket = new ReportBindingItem[]
        {
            new ReportBindingItem(@"PossessionMilliseconds", @"Possession time (ms)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"TeamAPossessionMilliseconds", @"Team A possession time (ms)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"TeamBPossessionMilliseconds", @"Team B possession time (ms)", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.MatchId)),
            new ReportBindingItem(@"StandardTrxCount", @"Standard trx count", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.TrxCountSummary)),
            new ReportBindingItem(@"OvercodeTrxCount", @"Overcode trx count", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.TrxCountOvercodeSummary)),
            new ReportBindingItem(@"HasBeenCoded", @"Has been coded", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Match, (int)MatchBreakdownType.TrxCountSummary)),
        };
        #endregion
        #region Region

        /// <summary>
        /// Region id, bound as "Region", from RegionBreakdownType.RegionId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Region_RegionId = new ReportBindingItem(@"Region", @"Region Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Region, (int)RegionBreakdownType.RegionId));
        /// <summary>
        /// Region list: the id above and a description.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Region = new ReportBindingItem[]
        {
            _dataBindingItem_Region_RegionId,
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Region, (int)RegionBreakdownType.Description)),
        };
        #endregion

        #region AppActivity

        /// <summary>
        /// App activity id, bound as "AppActivity", from AppActivityBreakdownType.AppActivityId.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_AppActivity_AppActivityId = new ReportBindingItem(@"AppActivity", @"App activity Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.AppActivityId));
        /// <summary>
        /// Role membership behind an activity, bound as "RoleMembershipId".
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_AppActivity_RoleMembershipId = new ReportBindingItem(@"RoleMembershipId", @"Role membership Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.RoleMembershipId));
        /// <summary>
        /// Last update time, labelled UTC, from AppActivityBreakdownType.DateTimeUpdatedUtc.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_AppActivity_DateTimeUpdatedUtc = new ReportBindingItem(@"DateTimeUpdatedUtc", @"Date time updated UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.DateTimeUpdatedUtc));
        /// <summary>
        /// Creation time, labelled UTC, from AppActivityBreakdownType.DateTimeCreatedUtc.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_AppActivity_DateTimeCreatedUtc = new ReportBindingItem(@"DateTimeCreatedUtc", @"Date time created UTC", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.DateTimeCreatedUtc));
        /// <summary>
        /// Activity list: the four fields above, then the device string, OS version, device type,
        /// app version and IP address inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_AppActivity = new ReportBindingItem[]
        {
            _dataBindingItem_AppActivity_AppActivityId,
            _dataBindingItem_AppActivity_RoleMembershipId,
            _dataBindingItem_AppActivity_DateTimeUpdatedUtc,
            _dataBindingItem_AppActivity_DateTimeCreatedUtc,
            new ReportBindingItem(@"DeviceString", @"Device string", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.DeviceString)),
            new ReportBindingItem(@"DeviceOSVersion", @"Device OS version", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.DeviceOSVersion)),
            new ReportBindingItem(@"DeviceType", @"Device type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.DeviceType)),
            new ReportBindingItem(@"AppVersion", @"App version", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.AppVersion)),
            new ReportBindingItem(@"IPAddress", @"IP address", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.AppActivity, (int)AppActivityBreakdownType.IPAddress)),
        };
        #endregion


        #region Player

        /// <summary>
        /// Player id, bound as "Player", from PlayerBreakdownType.Id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Player_PlayerId = new ReportBindingItem(@"Player", @"Player Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Player, (int)PlayerBreakdownType.Id));
        /// <summary>
        /// FullName combines last name, other names, initials and nickname, so all four are loaded
        /// when it is bound.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Player = new ReportBindingItem[]
        {
            _dataBindingItem_Player_PlayerId,
            new ReportBindingItem(@"FullName", @"Full name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Player, new int[] { (int)PlayerBreakdownType.LastName, (int)PlayerBreakdownType.OtherNames, (int)PlayerBreakdownType.Initials, (int)PlayerBreakdownType.NickName } )),
            new ReportBindingItem(@"Surname", @"Surname", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Player, (int)PlayerBreakdownType.LastName)),
            new ReportBindingItem(@"OtherNames", @"Other names", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Player, (int)PlayerBreakdownType.OtherNames)),
            new ReportBindingItem(@"Initials", @"Initials", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Player, (int)PlayerBreakdownType.Initials)),
        };
        #endregion

        #region Season

        // When added to bindings need to have name changed, to appear as a native column.
        // Note name change applies to report build only, not to create xml.
        private static readonly ReportBindingItem _dataBindingItem_Season_SeasonId = new ReportBindingItem(@"Season", @"Season Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Season, (int)SeasonBreakdownType.Id));

        /// <summary>
        /// Season list: the id, then name, start date and end date, all from SeasonBreakdownType.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Season = new ReportBindingItem[]
        {
            _dataBindingItem_Season_SeasonId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Season, (int)SeasonBreakdownType.Name)),
            new ReportBindingItem(@"DateStart", @"Date Start", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Season, (int)SeasonBreakdownType.DateStart)),
            new ReportBindingItem(@"DateEnd", @"Date End", FPValueType.Date, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Season, (int)SeasonBreakdownType.DateEnd)),
        };
        #endregion

        #region Series

        /// <summary>
        /// Series id, bound as "Series", from SeriesBreakdownType.Id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Series_SeriesId = new ReportBindingItem(@"Series", @"Series Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Series, (int)SeriesBreakdownType.Id));

        /// <summary>
        /// Image has no source reference, unlike Id and Name.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Series = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            _dataBindingItem_Series_SeriesId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Series, (int)SeriesBreakdownType.Name)),
            new ReportBindingItem(@"Image", @"Image", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region Pool

        /// <summary>
        /// Every entry uses ReportBindingReference.None, so these values are provided directly
        /// rather than through a breakdown dependency.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Pool = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Season", @"Season Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Series", @"Series Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Pool", @"Pool Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region Round

        /// <summary>
        /// Same as Pool, with Round added. There are no declared source references.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Round = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"Season", @"Season Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Series", @"Series Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Pool", @"Pool Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Round", @"Round Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region Venue
        /// <summary>
        /// Venue id, bound as "Venue", from VenueBreakdownType.Id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Venue_VenueId = new ReportBindingItem(@"Venue", @"Venue Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Venue, (int)VenueBreakdownType.Id));

        /// <summary>
        /// Only the id has a source reference. Name and City use None, so they are not tied to a
        /// loaded breakdown.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Venue = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            _dataBindingItem_Venue_VenueId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"City", @"City", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region GACode
        /// <summary>
        /// No source references are declared, so the values arrive already resolved.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_GACode = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            new ReportBindingItem(@"GACode", @"Id", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region GAOfficial
        /// <summary>
        /// Kept as a separate field so it can be reused outside this array. It declares no source
        /// reference.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Official_OfficialId = new ReportBindingItem(@"OfficialId", @"Id (GA)", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None);
        /// <summary>
        /// Game-analysis official list: the id field above, then names and a country id, all with
        /// no source reference and all labelled "(GA)".
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Official = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            _dataBindingItem_Official_OfficialId,
            new ReportBindingItem(@"FullName", @"Full name (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Surname", @"Surname (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"OtherNames", @"Other names (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Initials", @"Initials (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"CountryId", @"Country Id (GA)", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region GAPerson
        /// <summary>
        /// No source references are declared. The labels carry "(GA)" to tell these apart from the
        /// native Person fields with the same names.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_GAPerson = new ReportBindingItem[]
        {
            new ReportBindingItem(@"GAPersonId", @"Id (GA)", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"FullName", @"Full name (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Surname", @"Surname (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"OtherNames", @"Other names (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
            new ReportBindingItem(@"Initials", @"Initials (GA)", FPValueType.String, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region Club
        /// <summary>
        /// Club id, bound as "Club", from ClubBreakdownType.Id.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Club_ClubId = new ReportBindingItem(@"Club", @"Club Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.Id));

        /// <summary>
        /// Image is the only entry here with no source reference.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Club = new ReportBindingItem[]
        {
            // Names match css class names - do not modify.
            _dataBindingItem_Club_ClubId,
            new ReportBindingItem(@"Name", @"Name", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.Name)),
            new ReportBindingItem(@"CoachId", @"Coach Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.CoachId)),
            new ReportBindingItem(@"Code", @"Code", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.Code)),
            new ReportBindingItem(@"CountryId", @"Country Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.CountryId)),
            new ReportBindingItem(@"NickName", @"Nickname", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Club, (int)ClubBreakdownType.NickName)),
            new ReportBindingItem(@"Image", @"Image", FPValueType.Integer, false, DataBindingFlags.AMS, ReportBindingReference.None),
        };
        #endregion

        #region StatType
        /// <summary>
        /// Stat type code as a string, bound as "Code". It is the first entry of the stat type
        /// list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_StatType_Code = new ReportBindingItem(@"Code", @"Code", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Code));

        /// <summary>
        /// StatType and Code both come from StatTypeBreakdownType.Code, as a number and as a string
        /// respectively.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_StatType = new ReportBindingItem[]
        {
            _dataBindingItem_StatType_Code,
            new ReportBindingItem(@"AcquisitionType", @"Acquisition Type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.AcquisitionType)),
            new ReportBindingItem(@"ActiveFlag", @"Active Flag", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.ActiveFlag)),
            new ReportBindingItem(@"AllowsUnknownPlayer", @"Allows Unknown Player", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.AllowsUnknownPlayer)),
            new ReportBindingItem(@"AntiStatType", @"Anti Stat Type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.AntiStatType)),
            new ReportBindingItem(@"CallLevel", @"Call Level", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.CallLevel)),
            new ReportBindingItem(@"CallNumber", @"Call Number", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.CallNumber)),
            new ReportBindingItem(@"ContinuityEndMask", @"Continuity End Mask", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.ContinuityEndMask)),
            new ReportBindingItem(@"ContinuityStartMask", @"Continuity Start Mask", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.ContinuityStartMask)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Description)),
            new ReportBindingItem(@"IsAntiStat", @"Is Anti Stat", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.IsAntiStat)),
            new ReportBindingItem(@"LeadInMillisecs", @"Lead In Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.LeadInMillisecs)),
            new ReportBindingItem(@"LeadOutMillisecs", @"Lead Out Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.LeadOutMillisecs)),
            new ReportBindingItem(@"PlaylistBackColorArgb", @"Playlist Back Color Argb", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.PlaylistBackColorArgb)),
            new ReportBindingItem(@"PlaylistForeColorArgb", @"Playlist Fore Color Argb", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.PlaylistForeColorArgb)),
            new ReportBindingItem(@"Points", @"Points", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Points)),
            new ReportBindingItem(@"PossessionAction", @"Possession Action", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.PossessionAction)),
            new ReportBindingItem(@"Qualifier2", @"Qualifier 2", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier2)),
            new ReportBindingItem(@"Qualifier3", @"Qualifier 3", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier3)),
            new ReportBindingItem(@"Qualifier4", @"Qualifier 4", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier4)),
            new ReportBindingItem(@"Qualifier5", @"Qualifier 5", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier5)),
            new ReportBindingItem(@"Qualifier6", @"Qualifier 6", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier6)),
            new ReportBindingItem(@"Qualifier7", @"Qualifier 7", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier7)),
            new ReportBindingItem(@"Qualifier8", @"Qualifier 8", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier8)),
            new ReportBindingItem(@"Qualifier9", @"Qualifier 9", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Qualifier9)),
            new ReportBindingItem(@"RequiresDistance", @"Require sDistance", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresDistance)),
            new ReportBindingItem(@"RequiresElapsedMillisecs", @"Requires Elapsed Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresElapsedMillisecs)),
            new ReportBindingItem(@"RequiresFreeReason", @"Requires Free Reason", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresFreeReason)),
            new ReportBindingItem(@"RequiresOfficial", @"Requires Official", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresOfficial)),
            new ReportBindingItem(@"RequiresOpposition", @"Requires Opposition", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresOpposition)),
            new ReportBindingItem(@"RequiresOppositionPlayer", @"Requires Opposition Player", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresOppositionPlayer)),
            new ReportBindingItem(@"RequiresPlayer", @"Requires Player", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresPlayer)),
            new ReportBindingItem(@"RequiresPositionCode", @"Requires Position Code", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresPositionCode)),
            new ReportBindingItem(@"RequiresTackle", @"Requires Tackle", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresTackle)),
            new ReportBindingItem(@"RequiresTeam", @"Requires Team", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresTeam)),
            new ReportBindingItem(@"RequiresZone", @"Requires Zone", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.RequiresZone)),
            new ReportBindingItem(@"SortOrder", @"Sort Order", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.SortOrder)),
            new ReportBindingItem(@"StatType", @"Stat Type", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Code)),
            new ReportBindingItem(@"SummaryLevel", @"Summary Level", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.SummaryLevel)),
            new ReportBindingItem(@"TimelineBackColorArgb", @"Timeline Back Color Argb", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.TimelineBackColorArgb)),
            new ReportBindingItem(@"TimelineForeColorArgb", @"Timeline Fore Color Argb", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.TimelineForeColorArgb)),
            new ReportBindingItem(@"Visible", @"Visible", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.StatType, (int)StatTypeBreakdownType.Visible)),
        };
        #endregion

        #region QualifierValue

        /// <summary>
        /// Qualifier number, bound as "Qualifier", from QualifierValueBreakdownType.Qualifier.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_QualifierValue_Qualifier = new ReportBindingItem(@"Qualifier", @"Qualifier", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.QualifierValue, (int)QualifierValueBreakdownType.Qualifier));
        /// <summary>
        /// Qualifier value number, bound as "Value", from QualifierValueBreakdownType.Value.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_QualifierValue_Value = new ReportBindingItem(@"Value", @"Value", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.QualifierValue, (int)QualifierValueBreakdownType.Value));

        /// <summary>
        /// The qualifier and value items are held separately so they can be reused outside this
        /// list.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_QualifierValue = new ReportBindingItem[]
        {
            _dataBindingItem_QualifierValue_Qualifier,
            _dataBindingItem_QualifierValue_Value,
            new ReportBindingItem(@"ActiveFlag", @"Active Flag", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.QualifierValue, (int)QualifierValueBreakdownType.ActiveFlag)),
            new ReportBindingItem(@"Description", @"Description", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.QualifierValue, (int)QualifierValueBreakdownType.Description)),
        };
        #endregion

        #region Trx
        /// <summary>
        /// Match of a transaction, bound as "MatchId". It is the first entry of both the key-field
        /// list and the full list.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Trx_MatchId = new ReportBindingItem(@"MatchId", @"Match Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.MatchId));
        /// <summary>
        /// Call number of a transaction. It is the second key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Trx_CallNumber = new ReportBindingItem(@"CallNumber", @"Call number", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.CallNumber));
        /// <summary>
        /// Transaction id. It is the third key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Trx_TrxId = new ReportBindingItem(@"TrxId", @"Trx Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.TrxId));
        /// <summary>
        /// Club of a transaction, bound as "ClubId". It is not a key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Trx_ClubId = new ReportBindingItem(@"ClubId", @"Club Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.ClubId));
        /// <summary>
        /// Bound as "TrxType" but it reads TrxBreakdownType.StatType, as a string.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_Trx_StatType = new ReportBindingItem(@"TrxType", @"Trx Type", FPValueType.String, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.StatType));

        /// <summary>
        /// The subset of the Trx items that identifies a transaction: match, call number and trx
        /// id. The same instances also appear in the full list.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Trx_KeyFields = new ReportBindingItem[]
        {
            _dataBindingItem_Trx_MatchId,
            _dataBindingItem_Trx_CallNumber,
            _dataBindingItem_Trx_TrxId,
        };

        /// <summary>
        /// Full transaction list: the three key fields, the type, the club, then player, official,
        /// free reason, zone, timings and period inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_Trx = new ReportBindingItem[]
        {
            _dataBindingItem_Trx_MatchId,
            _dataBindingItem_Trx_CallNumber,
            _dataBindingItem_Trx_TrxId,
            _dataBindingItem_Trx_StatType,
            _dataBindingItem_Trx_ClubId,
            new ReportBindingItem(@"PlayerId", @"Player Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.PlayerId)),
            new ReportBindingItem(@"OfficialId", @"Official Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.OfficialId)),
            new ReportBindingItem(@"FreeReason", @"Free Reason", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.FreeReason)),
            new ReportBindingItem(@"ZoneId", @"Zone Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.ZoneId)),
            new ReportBindingItem(@"MilliSecs", @"Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.MilliSecs)),
            new ReportBindingItem(@"EndMillisecs", @"End Millisecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.EndMillisecs)),
            new ReportBindingItem(@"GameMilliSecs", @"Game MilliSecs", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.GameMilliSecs)),
            new ReportBindingItem(@"PeriodId", @"Period Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.Trx, (int)TrxBreakdownType.PeriodId)),
        };
        #endregion

        #region TrxCricket
        /// <summary>
        /// Match of a cricket transaction. It is the first key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_TrxCricket_MatchId = new ReportBindingItem(@"MatchId", @"Match Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.MatchId));
        /// <summary>
        /// Batting team of a cricket transaction. It is the second key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_TrxCricket_TeamBattingId = new ReportBindingItem(@"TeamBattingId", @"Team Batting Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.TeamBattingId));
        /// <summary>
        /// Inning of a cricket transaction. It is the third key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_TrxCricket_InningId = new ReportBindingItem(@"InningId", @"Inning Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.InningId));
        /// <summary>
        /// Cricket transaction id. It is the fourth key field.
        /// </summary>
        private static readonly ReportBindingItem _dataBindingItem_TrxCricket_TrxId = new ReportBindingItem(@"TrxId", @"Trx Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.TrxId));

        /// <summary>
        /// The identifying subset of the cricket transaction items: match, batting team, inning and
        /// trx id.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_TrxCricket_KeyFields = new ReportBindingItem[]
        {
            _dataBindingItem_TrxCricket_MatchId,
            _dataBindingItem_TrxCricket_TeamBattingId,
            _dataBindingItem_TrxCricket_InningId,
            _dataBindingItem_TrxCricket_TrxId,
        };

        /// <summary>
        /// Full cricket transaction list: the four key fields, then type, players, fielders,
        /// official and over and ball counts inline.
        /// </summary>
        private static readonly ReportBindingItem[] _dataBindingItems_TrxCricket = new ReportBindingItem[]
        {
            _dataBindingItem_TrxCricket_MatchId,
            _dataBindingItem_TrxCricket_TeamBattingId,
            _dataBindingItem_TrxCricket_InningId,
            _dataBindingItem_TrxCricket_TrxId,
            new ReportBindingItem(@"TrxTypeId", @"Trx Type Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.TrxTypeId)),
            new ReportBindingItem(@"StrikerId", @"Striker Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.StrikerId)),
            new ReportBindingItem(@"TeamBowlingId", @"Team Bowling Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.TeamBowlingId)),
            new ReportBindingItem(@"NonStrikerId", @"Non-striker Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.NonStrikerId)),
            new ReportBindingItem(@"BowlerId", @"Bowler Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.BowlerId)),
            new ReportBindingItem(@"Fielder1Id", @"Fielder 1 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Fielder1Id)),
            new ReportBindingItem(@"Fielder2Id", @"Fielder 2 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Fielder2Id)),
            new ReportBindingItem(@"Fielder3Id", @"Fielder 3 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Fielder3Id)),
            new ReportBindingItem(@"Fielder4Id", @"Fielder 4 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Fielder4Id)),
            new ReportBindingItem(@"Fielder5Id", @"Fielder 5 Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Fielder5Id)),
            new ReportBindingItem(@"OfficialId", @"Official Id", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.OfficialId)),
            new ReportBindingItem(@"Over", @"Over", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.Over)),
            new ReportBindingItem(@"BallsInOver", @"Ball in over", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.BallsInOver)),
            new ReportBindingItem(@"FairBallsInOver", @"Fair ball in over", FPValueType.Integer, false, DataBindingFlags.AMS, new ReportBindingReference(ReportBreakdownType.TrxCricket, (int)TrxCricketBreakdownType.FairBallsInOver)),
        };
        #endregion
        #endregion

        #region And now person details
        /// <summary>
        /// These are the person id items for each entity, gathered so that callers can treat all of
        /// an entity's person links together. Adding a person link to an entity means adding it
        /// here as well.
        /// </summary>
        private static readonly ReportBindingItem[] _assessment_PersonFields = new ReportBindingItem[]
        {
            _dataBindingItem_Assessment_AthleteId,
            _dataBindingItem_Assessment_CreatorId,
            _dataBindingItem_Assessment_ModifierId,
        };

        /// <summary>
        /// The person links of a schedule item.
        /// </summary>
        private static readonly ReportBindingItem[] _scheduleItem_PersonFields = new ReportBindingItem[]
        {
            _dataBindingItem_ScheduleItem_PersonId,
            _dataBindingItem_ScheduleItem_CreatorId,
            _dataBindingItem_ScheduleItem_ModifierId,
        };

        /// <summary>
        /// The person links of a person session.
        /// </summary>
        private static readonly ReportBindingItem[] _scPersonSession_PersonFields = new ReportBindingItem[]
        {
            _dataBindingItem_SCPersonSession_PersonId,
            _dataBindingItem_SCPersonSession_CreatorId,
            _dataBindingItem_SCPersonSession_ModifierId,
        };
        #endregion
    }
}

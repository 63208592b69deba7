/*
 * Turns one report field path into a typed value for a single Person, with the path already split
 * into its first token and its remainder. Plain fields, name formats, ages and injury status are
 * answered only when the remainder is empty. Code-table fields and numbered skill slots may
 * continue down the remainder through ResolveValue_Code or ResolveValue_PersonEntity. Ages and
 * dated injury status are measured against the date of whichever parent record the caller
 * supplies. Each path returns a ReportResolverValueType with the value in an out parameter, and an
 * unrecognised key ends as None with a null value.
 */
using DalneTor;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;
using DalneTor.Utilities;
using System;
namespace FenlaNor.AMS.ReportEngine
{
    //
    // Generating Reports
    // ------------------
    // When a report is generated, the generator first retrieves the datasource definition and the layout.
    // The required data from the datasource is retrieved from multiple sources.
    // The report generator asks each "item instance" to contribute fillins for string keys. 
    // Example 'item instances":
    //      - a Person
    //      - a InjuryStatus
    //      - an array of Results
    //      - each line of an array of Results
    //      - an array of Locations
    //      - etc.
    //      - a Site
    //      - the Stores.
    //      - also named "report fillin sources"
    // The keyPath passed to the report fillin source contains the full path from the root datasource entry point.
    // e.g. Person.Location.length
    // The report fillin source must keep track of the full path.
    // 
    // Although generating the fillins from each report fillin source may sound slow, most of the time, like in the case of a string field,
    //  this is likely to be a direct field value assignment which is likely to be fast anyway.
    //
    // When reports explicitly contain "collections" of objects, such as Results, only the requested objects need be calculated.
    // For example: Locations.First.LocationText
    //              person.LastInjuryStatus.Result.First.Test.Name
    //              person.Results.SingleWhereXbla02p2201OnThisDateXblazLocationOfTheTest2270662Xblz02p.Score2270670.First.Test.Name
    //
    // Generating CSVs
    // ---------------
    // For a CSV there are multiple CSV row definitions identified by a report.
    // In general there is just one, because if there were more than one there would be no point producing more than one CSV.
    // The ReportFillinableBase class exposes generic methods allowing it to ask for more rows, eg g_People[]
    //
    //
    // -----------------
    // Flow for a report
    // - CSV_INITIALERROR  - "No such report found"   (NOTE: The AMSServer.GetReport() method performs a similar role)
    // - CSV_PARSEERROR    - Any error returned by ....ParseITReportingExpression
    // - CSV_BADDATASOURCE - ?
    // - CSV_BADPARENTSDATASOURCE - ?
    // - report is ready to run.
    //

    // ----------- have now moved away from a single report based on an (xml) layout - to a more generic report format with a unified layout. -----------------
    // AMSServer.GetReportFillinValue() - this method, while not generic, is where a single field request is passed to the report fillin sources.
    //  It is better to parse it out rather than pass the string which has to be parsed again by each report fillin source.
    // It is likely that getting the parsing to the responsibility of each report fillin source is likely to require different return evaluations at each report fillin source.
    //
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Resolves keyFieldToken0, the person-level field name, for person, with keyFieldRemainder
        /// holding any deeper path. Checks run in a fixed order. First come the exact-name switch
        /// and the age and injury-status-on-date keys, which apply only when the remainder is
        /// empty. Then come the code-table keys, then SkillValueN, SkillTextN and SkillDateN. A key
        /// that matches an earlier group but cannot be answered there falls on to the later groups
        /// and normally ends as None. An example is an AgeOn key whose parent record is null.
        /// person is dereferenced without a check, so it must not be null. The parent record
        /// arguments may be null.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Person(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, Person person, InjurySummaryData personInjurySummaryData, InjuryStatusData personInjuryStatusData, DateTime dateFrom, DateTime dateTo, Assessment parentAssessment, MedicalEvent parentMedicalEvent, Consultation parentConsultation, Audit parentAudit, PersonScheduleItem parentScheduleItem, SCPersonSession parentSCPersonSession, RoleMember parentRoleMembership, StoredFile parentStoredFile, DalneTor.GameAnalysis.Metadata.Match parentMatch)
        {
            // benchmarkInfo is filled only by ResolveValue_Code and ResolveValue_PersonEntity;
            // every other return leaves it null. As an out parameter, it has to be assigned before
            // any return.
            benchmarkInfo = null;

            // Simple fields exist only at the end of a path. With a non-empty remainder such as
            // "Gender.Value", this whole switch is skipped, and only the code-table and skill
            // groups below can match.
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    // The DOB keys return None with a null value when the stored DOB equals
                    // FP.UnknownDate. In that case no date, year, month or day is reported.
                    case "DOB":
                        if (person.DOB != FP.UnknownDate)
                        {
                            value = person.DOB;
                            return ReportResolverValueType.DateTime;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    // DOBYear, DOBMonth and DOBDay return one part of DOB as Int32. A DOB on the
                    // 7th day of month 3 gives DOBMonth 3 and DOBDay 7.
                    case "DOBYear":
                        if (person.DOB != FP.UnknownDate)
                        {
                            value = person.DOB.Year;
                            return ReportResolverValueType.Int32;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "DOBMonth":
                        if (person.DOB != FP.UnknownDate)
                        {
                            value = person.DOB.Month;
                            return ReportResolverValueType.Int32;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "DOBDay":
                        if (person.DOB != FP.UnknownDate)
                        {
                            value = person.DOB.Day;
                            return ReportResolverValueType.Int32;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    // Contact, telephone and address keys return the stored strings as they are,
                    // with no formatting and no empty check.
                    case "Email":
                        value = person.Email;
                        return ReportResolverValueType.String;
                    case "Email2":
                        value = person.Email2;
                        return ReportResolverValueType.String;
                    // FullName and the Name_ variants hand the name parts to
                    // AlvoTix.FormatPlayerName together with a format and a separator. Only Name,
                    // Name_SmithCommaJohn and Description build their text here.
                    case "FullName":
                        value = AlvoTix.FormatPlayerName(person.PersonId, person.LastName, person.FirstName, person.Initials, PlayerNameFormat.LastNameFirstName, " ");
                        return ReportResolverValueType.String;

                    // These three keys share one result: LastName, a comma and a space, then
                    // FirstName. LastName "Smith" with FirstName "John" gives "Smith, John". Null
                    // parts concatenate as empty, so two null names give ", ".
                    case "Name_SmithCommaJohn":
                    case "Name":
                    case "Description":
                        value = person.LastName + ", " + person.FirstName;
                        return ReportResolverValueType.String;

                    // Name_SmithCommaJ and Name_JSmith differ from FullName only in the
                    // PlayerNameFormat and the separator passed.
                    case "Name_SmithCommaJ":
                        value = AlvoTix.FormatPlayerName(person.PersonId, person.LastName, person.FirstName, person.Initials, PlayerNameFormat.LastNameSpaceInitial, ", ");
                        return ReportResolverValueType.String;
                    case "Name_JSmith":
                        value = AlvoTix.FormatPlayerName(person.PersonId, person.LastName, person.FirstName, person.Initials, PlayerNameFormat.SpaceInitialLastName, " ");
                        return ReportResolverValueType.String;

                    case "FirstName":
                        value = person.FirstName;
                        return ReportResolverValueType.String;
                    case "OtherNames":
                        value = person.OtherNames;
                        return ReportResolverValueType.String;
                    case "LastName":
                        value = person.LastName;
                        return ReportResolverValueType.String;
                    case "Initials":
                        value = person.Initials;
                        return ReportResolverValueType.String;
                    // Builds Initials, a dot, then the first letter of LastName and a dot.
                    // Initials "J" with LastName "Smith" gives "J.S.".
                    case "BothInitials":
                        System.Text.StringBuilder stringBuilderBothInitials = new System.Text.StringBuilder();
                        System.Text.StringBuilder stringBuilderLastNameInitials = new System.Text.StringBuilder();
                        // An empty or null LastName adds nothing, so Initials "J" alone gives
                        // "J.". The dot after Initials is written in every case, so empty Initials
                        // with "Smith" gives ".S.".
                        if (!(string.IsNullOrEmpty(person.LastName)))
                        {
                            stringBuilderLastNameInitials.Append(person.LastName[0]).Append(".");
                        }
                        stringBuilderBothInitials.Append(person.Initials).Append(".").Append(stringBuilderLastNameInitials.ToString());
                        value = stringBuilderBothInitials.ToString();

                        return ReportResolverValueType.String;

                    case "KnownAs":
                        value = person.KnownAs;
                        return ReportResolverValueType.String;

                    case "FirstNameAlias":
                        value = person.FirstNameAlias;
                        return ReportResolverValueType.String;
                    case "LastNameAlias":
                        value = person.LastNameAlias;
                        return ReportResolverValueType.String;
                    // GenderId returns the raw id. The key "Gender" instead goes through the
                    // code-table lookup below to reach the code's fields.
                    case "GenderId":
                        value = person.GenderId;
                        return ReportResolverValueType.Int32;

                    // The key "Person" yields the numeric PersonId, not any name text.
                    case "Person":
                        value = person.PersonId;
                        return ReportResolverValueType.Int32;
                    case "GameAnalysisPlayerId":
                        value = person.GameAnalysisPlayerId;
                        return ReportResolverValueType.Int32;
                    case "GameAnalysisCoachId":
                        value = person.GameAnalysisCoachId;
                        return ReportResolverValueType.Int32;
                    case "GameAnalysisOfficialId":
                        value = person.GameAnalysisOfficialId;
                        return ReportResolverValueType.Int32;
                    case "GameAnalysisPersonId":
                        value = person.GameAnalysisPersonId;
                        return ReportResolverValueType.Int32;

                    case "Username":
                        value = person.Username;
                        return ReportResolverValueType.String;
                    // Booleans are reported as Int32 1 or 0, here and for UseResidentialForPostal.
                    case "IsActive":
                        value = person.IsActive ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    // MedicalConsentDateCentral is reported as None when it equals FP.UnknownDate.
                    case "MedicalConsentUntil":
                        if (person.MedicalConsentDateCentral != FP.UnknownDate)
                        {
                            value = person.MedicalConsentDateCentral;
                            return ReportResolverValueType.DateTime;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    // LastLogonDate returns None when the value equals FP.UnknownDate. The
                    // LastLogon key further down returns the stored value as a DateTime in every
                    // case.
                    case "LastLogonDate":
                        if (person.LastLogon != FP.UnknownDate)
                        {
                            value = person.LastLogon;
                            return ReportResolverValueType.DateTime;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "InternationalSMS":
                        value = person.InternationalSMS;
                        return ReportResolverValueType.String;
                    case "TelephoneHome":
                        value = person.TelephoneHome;
                        return ReportResolverValueType.String;
                    case "TelephoneHome2":
                        value = person.TelephoneHome2;
                        return ReportResolverValueType.String;
                    case "TelephoneMobile":
                        value = person.TelephoneMobile;
                        return ReportResolverValueType.String;
                    case "TelephoneWork":
                        value = person.TelephoneWork;
                        return ReportResolverValueType.String;
                    case "ResidentialAddressLine1":
                        value = person.ResidentialLine1;
                        return ReportResolverValueType.String;
                    case "ResidentialAddressLine2":
                        value = person.ResidentialLine2;
                        return ReportResolverValueType.String;
                    // The City keys read the person's Suburb fields, for both the residential and
                    // the postal address.
                    case "ResidentialAddressCity":
                        value = person.ResidentialSuburb;
                        return ReportResolverValueType.String;
                    case "ResidentialAddressPostCode":
                        value = person.ResidentialPostcode;
                        return ReportResolverValueType.String;
                    case "PostalAddressLine1":
                        value = person.PostalLine1;
                        return ReportResolverValueType.String;
                    case "PostalAddressLine2":
                        value = person.PostalLine2;
                        return ReportResolverValueType.String;
                    case "PostalAddressCity":
                        value = person.PostalSuburb;
                        return ReportResolverValueType.String;
                    case "PostalAddressPostCode":
                        value = person.PostalPostcode;
                        return ReportResolverValueType.String;
                    case "EmergencyContactName":
                        value = person.EmergencyContact;
                        return ReportResolverValueType.String;
                    case "EmergencyContactEmail":
                        value = person.EmergencyEMail;
                        return ReportResolverValueType.String;
                    case "EmergencyContactTelephoneHome":
                        value = person.EmergencyTelephoneHome;
                        return ReportResolverValueType.String;
                    case "EmergencyContactTelephoneMobile":
                        value = person.EmergencyTelephoneMobile;
                        return ReportResolverValueType.String;
                    case "EmergencyContactTelephoneWork":
                        value = person.EmergencyTelephoneWork;
                        return ReportResolverValueType.String;
                    case "UseResidentialForPostal":
                        value = person.UseResidentialForPostal ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "LastLogon":
                        value = person.LastLogon;
                        return ReportResolverValueType.DateTime;
                    // The offset is returned in minutes exactly as stored; it is not applied to
                    // LastLogon.
                    case "LastLogonTimeZoneOffsetMinutes":
                        value = person.LastLogonTimeZoneOffsetMinutes;
                        return ReportResolverValueType.Int32;
                    // The five InjuryDays keys count days in one status between dateFrom and
                    // dateTo through ResolveValue_InjuryStatus_DaysInZone_Single. They differ only
                    // in the InjuryStatus passed.
                    case "InjuryDaysAvailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, personInjuryStatusData, InjuryStatus.Good, dateFrom, dateTo, storeLevel.Environment.SiteParameters, true, false);
                    case "InjuryDaysModified":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, personInjuryStatusData, InjuryStatus.Modified, dateFrom, dateTo, storeLevel.Environment.SiteParameters, true, false);
                    case "InjuryDaysModifiedMinor":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, personInjuryStatusData, InjuryStatus.ModifiedMinor, dateFrom, dateTo, storeLevel.Environment.SiteParameters, true, false);
                    case "InjuryDaysUnavailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, personInjuryStatusData, InjuryStatus.Injured, dateFrom, dateTo, storeLevel.Environment.SiteParameters, true, false);
                    case "InjuryDaysNotKnown":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, personInjuryStatusData, InjuryStatus.Unknown, dateFrom, dateTo, storeLevel.Environment.SiteParameters, true, false);
                    // Lists the names of injury bars with status Injured that overlap the report
                    // period. The Gantt groups come from
                    // Common_InjuryStatus_Core.GetInjuryStatusGanttItems, built from this person's
                    // injury data for the dateFrom to dateTo window.
                    case "InjuryCodeTextsInjured":
                        SchedulerElementGroup[] seaGroupsTI = Common_InjuryStatus_Core.GetInjuryStatusGanttItems(personInjuryStatusData.PersonId, personInjuryStatusData.InjuryInfos, personInjuryStatusData.InjuryInfos, personInjuryStatusData.DateRangesByInjuryAll, personInjuryStatusData.DateRangesByInjuryMonitorOnly, dateFrom, dateTo, "", true, true, false, false, storeLevel.Environment.SiteParameters, "", false);
                        {
                            // injuryCodeTexts sits inside its own braces because all case sections
                            // of a C# switch share one declaration space. Without the braces,
                            // InjuryCodeTextsModified could not declare the same names.
                            // seaGroupsTI and seaGroupsTM are declared outside the braces, so they
                            // need distinct names for the same reason.
                            string injuryCodeTexts = "";
                            string injuryCodeTextsDelimiter = "";
                            foreach (SchedulerElementGroup sega in seaGroupsTI)
                            {
                                foreach (SchedulerElement sea in sega.RowElements)
                                {
                                    // An element counts when its range touches the window, with
                                    // both bounds inclusive. With dateFrom on day 10 and dateTo on
                                    // day 20, a bar from day 5 to day 10 is kept, and a bar
                                    // starting on day 21 is not. Elements with no name are
                                    // skipped, so no empty entries appear.
                                    if (sea.StartDate <= dateTo && sea.EndDate >= dateFrom && !string.IsNullOrEmpty(sea.Name))
                                    {
                                        if (sea.BarInjuryStatus == InjuryStatus.Injured)
                                        {
                                            // Names are appended in group and row order with ", "
                                            // between them. The delimiter starts empty, so there
                                            // is no leading separator. A name that appears in
                                            // several elements is repeated.
                                            injuryCodeTexts += injuryCodeTextsDelimiter + sea.Name;
                                            injuryCodeTextsDelimiter = ", ";
                                        }
                                    }
                                }
                            }
                            // With no matching element, the result is an empty string typed
                            // String, not None.
                            value = injuryCodeTexts;
                            return ReportResolverValueType.String;
                        }
                    // Same walk as InjuryCodeTextsInjured, but it keeps only bars whose status
                    // equals InjuryStatus.Modified.
                    case "InjuryCodeTextsModified":
                        SchedulerElementGroup[] seaGroupsTM = Common_InjuryStatus_Core.GetInjuryStatusGanttItems(personInjuryStatusData.PersonId, personInjuryStatusData.InjuryInfos, personInjuryStatusData.InjuryInfos, personInjuryStatusData.DateRangesByInjuryAll, personInjuryStatusData.DateRangesByInjuryMonitorOnly, dateFrom, dateTo, "", true, true, false, false, storeLevel.Environment.SiteParameters, "", false);
                        {
                            string injuryCodeTexts = "";
                            string injuryCodeTextsDelimiter = "";
                            foreach (SchedulerElementGroup sega in seaGroupsTM)
                            {
                                foreach (SchedulerElement sea in sega.RowElements)
                                {
                                    if (sea.StartDate <= dateTo && sea.EndDate >= dateFrom && !string.IsNullOrEmpty(sea.Name))
                                    {
                                        if (sea.BarInjuryStatus == InjuryStatus.Modified)
                                        {
                                            injuryCodeTexts += injuryCodeTextsDelimiter + sea.Name;
                                            injuryCodeTextsDelimiter = ", ";
                                        }
                                    }
                                }
                            }
                            value = injuryCodeTexts;
                            return ReportResolverValueType.String;
                        }
                    // The Current status keys evaluate the injury status as at dateTo, the end of
                    // the report period, not as at the environment's current date.
                    case "CurrentInjuryStatus":
                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, dateTo, storeLevel.Environment.SiteParameters);
                    case "CurrentInjuryStatusCode":
                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, dateTo, storeLevel.Environment.SiteParameters);
                    case "CurrentInjuryStatusDaysInZone":
                        return ResolveValue_InjuryStatus_InjuryStatusDaysInZone(out value, personInjuryStatusData, dateTo, storeLevel.Environment.SiteParameters);
                    case "CurrentInjuryStatusColor":
                        return ResolveValue_InjuryStatus_InjuryStatusColor(out value, personInjuryStatusData, dateTo, storeLevel.Environment.SiteParameters);

                    // The CurrentInjury summary keys join the matching list from
                    // personInjurySummaryData with Environment.NewLine, one entry per line, so two
                    // entries give two lines in one value. With no summary data they return None
                    // and null.
                    case "CurrentInjuryCodeTexts":
                        if (personInjurySummaryData != null)
                        {
                            // The summary lists are used as given; this code does not filter their
                            // entries by dateFrom or dateTo.
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjuryCodeText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryCategory1Texts":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjuryCodeCategory1Text);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryCategory2Texts":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjuryCodeCategory2Text);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryCategory3Texts":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjuryCodeCategory3Text);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryReturnToPlayDateText":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.ReturnToPlayDateText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjurySideText":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjurySideText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryRestrictionNotes":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.TrainingRestrictionsText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryDates":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.InjuryDateText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;
                    case "CurrentInjuryPlans":
                        if (personInjurySummaryData != null)
                        {
                            value = string.Join(Environment.NewLine, personInjurySummaryData.PlanText);
                            return ReportResolverValueType.String;
                        }
                        value = null;
                        return ReportResolverValueType.None;

                    // Portrait and PortraitSquare return stored file ids as Int32, not image data.
                    case "Portrait":
                        value = person.PortraitFileId;
                        return ReportResolverValueType.Int32;
                    case "PortraitSquare":
                        value = person.PortraitSquareFileId;
                        return ReportResolverValueType.Int32;

                    // Keys not named above are tried here. The age keys come first: a prefix from
                    // keyFieldTokenPrefixes, an optional "AfterCutOff", then an optional style
                    // suffix, as in "AgeOnConsultationDateAfterCutOffDays". Then come the
                    // injury-status-on-date keys.
                    default:
                        {
                            // AgeToday, InjuryStatusOnAssessmentDate, etc.
                            string[] keyFieldTokenPrefixes = new string[] { "AgeToday", "AgeOnAssessmentDate", "AgeOnMedicalGenericDate", "AgeOnPersonAssessmentDate", "AgeOnMedicalEventDate", "AgeOnConsultationDate", "AgeOnAuditDate", "AgeOnScheduleItemDate", "AgeOnSessionDate", "AgeOnRoleMembershipDateStart", "AgeOnRoleMembershipDateEnd", "AgeOnResourceDate" };
                            // Each prefix is tried in turn. The parsing below works from the whole
                            // keyFieldToken0, so the prefix only decides whether age parsing is
                            // attempted.
                            for (int keyFieldTokenPrefixIndex = 0; keyFieldTokenPrefixIndex < keyFieldTokenPrefixes.Length; keyFieldTokenPrefixIndex++)
                            {
                                string keyFieldTokenPrefix = keyFieldTokenPrefixes[keyFieldTokenPrefixIndex];
                                // The ordinal StartsWith is case-sensitive, so "agetoday" is not
                                // treated as an age key.
                                if (keyFieldToken0.StartsWith(keyFieldTokenPrefix, StringComparison.Ordinal))
                                {
                                    // keyFieldDatePoint is a working copy. It is trimmed one
                                    // suffix at a time until only the date source name should
                                    // remain.
                                    string keyFieldDatePoint = keyFieldToken0;
                                    CalculateAgeStyle cas;
                                    // The style suffix is removed first, and "YearsAndDays" must
                                    // be tested before "Days". Otherwise "AgeTodayYearsAndDays"
                                    // would lose only "Days", leave "AgeTodayYearsAnd", and match
                                    // no date source.
                                    if (keyFieldDatePoint.EndsWith("YearsFraction", StringComparison.Ordinal))
                                    {
                                        keyFieldDatePoint = keyFieldDatePoint.Substring(0, keyFieldDatePoint.Length - ("YearsFraction".Length));
                                        cas = CalculateAgeStyle.YearsFractionDouble;
                                    }
                                    else if (keyFieldDatePoint.EndsWith("YearsAndDays", StringComparison.Ordinal))
                                    {
                                        keyFieldDatePoint = keyFieldDatePoint.Substring(0, keyFieldDatePoint.Length - ("YearsAndDays".Length));
                                        cas = CalculateAgeStyle.YearsAndDaysString;
                                    }
                                    else if (keyFieldDatePoint.EndsWith("Days", StringComparison.Ordinal))
                                    {
                                        keyFieldDatePoint = keyFieldDatePoint.Substring(0, keyFieldDatePoint.Length - ("Days".Length));
                                        cas = CalculateAgeStyle.DaysFloorInt32;
                                    }
                                    else
                                    {
                                        // No style suffix selects
                                        // CalculateAgeStyle.YearsFloorInt32.
                                        cas = CalculateAgeStyle.YearsFloorInt32;
                                    }

                                    {
                                        // "AfterCutOff" is stripped after the style suffix, so it
                                        // must sit between the prefix and the style.
                                        // "AgeTodayAfterCutOffYearsFraction" strips to
                                        // "AgeTodayAfterCutOff" and then to "AgeToday".
                                        // "AgeTodayYearsFractionAfterCutOff" leaves
                                        // "AgeTodayYearsFraction", which matches no source.
                                        bool cutOffDate = false;
                                        if (keyFieldDatePoint.EndsWith("AfterCutOff", StringComparison.Ordinal))
                                        {
                                            keyFieldDatePoint = keyFieldDatePoint.Substring(0, keyFieldDatePoint.Length - ("AfterCutOff".Length));
                                            cutOffDate = true;
                                        }

                                        // aDate stays null when the remaining name is not an exact
                                        // source name, or when the parent record it needs is null.
                                        // The ?. operators give null rather than throwing on a
                                        // missing parent.
                                        DateTime? aDate = null;
                                        switch (keyFieldDatePoint)
                                        {
                                            // AgeToday uses the environment's current date with
                                            // the time removed, so the age does not depend on the
                                            // hour.
                                            case "AgeToday":
                                                aDate = storeLevel.Environment.DateNow.Date;
                                                break;
                                            // The medical-generic and person-assessment variants
                                            // share the assessment's TestDate.
                                            case "AgeOnAssessmentDate":
                                            case "AgeOnMedicalGenericDate":
                                            case "AgeOnPersonAssessmentDate":
                                                aDate = parentAssessment?.TestDate.Date;
                                                break;
                                            case "AgeOnMedicalEventDate":
                                                aDate = parentMedicalEvent?.InjuryDateTime.Date;
                                                break;
                                            case "AgeOnConsultationDate":
                                                aDate = parentConsultation?.DateConsulted.Date;
                                                break;
                                            case "AgeOnAuditDate":
                                                aDate = parentAudit?.DateTime.Date;
                                                break;
                                            case "AgeOnScheduleItemDate":
                                                aDate = parentScheduleItem?.DateStart.Date;
                                                break;
                                            case "AgeOnSessionDate":
                                                aDate = parentSCPersonSession?.DateSession.Date;
                                                break;
                                            // Role membership offers both ends of the membership
                                            // period as separate keys.
                                            case "AgeOnRoleMembershipDateStart":
                                                aDate = parentRoleMembership?.DateStartCentral.Date;
                                                break;
                                            case "AgeOnRoleMembershipDateEnd":
                                                aDate = parentRoleMembership?.DateEndCentral.Date;
                                                break;
                                            case "AgeOnResourceDate":
                                                aDate = parentStoredFile?.ResourceDate.Date;
                                                break;
                                        }
                                        // When aDate is null, the loop goes on. No other prefix
                                        // matches, so the key drops to the injury-status switch
                                        // and then to the checks below, normally ending as None.
                                        if (aDate.HasValue)
                                        {
                                            DateTime scanDate = aDate.Value;
                                            if (cutOffDate)
                                            {
                                                // With the cut-off flag, the age is taken on the
                                                // month and day of _cutOffDate in the year after the
                                                // reference date. A reference date in year Y gives
                                                // that day in year Y+1, whatever the reference
                                                // date's own month.
                                                scanDate = new DateTime(scanDate.Year + 1, _cutOffDate.Month, _cutOffDate.Day);
                                            }

                                            // CalculateAge works from person.DOB, scanDate and the
                                            // chosen style, and it supplies both the value and the
                                            // returned value type.
                                            return CalculateAge(person.DOB, scanDate, cas, out value);
                                        }

                                    }
                                }
                            }

                            // InjuryStatusOn keys give the status text, and InjuryStatusCodeOn
                            // keys give the status code, each as at the date of the named parent
                            // record. A null parent breaks out, and the key continues to the
                            // checks below.
                            switch (keyFieldToken0)
                            {
                                // The medical-generic variants read the assessment's TestDate, as
                                // the matching age keys do.
                                case "InjuryStatusOnAssessmentDate":
                                case "InjuryStatusOnMedicalGenericDate":
                                    if (parentAssessment != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentAssessment.TestDate.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusOnMedicalEventDate":
                                    if (parentMedicalEvent != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentMedicalEvent.InjuryDateTime.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusOnConsultationDate":
                                    if (parentConsultation != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentConsultation.DateConsulted.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusOnAuditDate":
                                    if (parentAudit != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentAudit.DateTime.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusOnScheduleItemDate":
                                    if (parentScheduleItem != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentScheduleItem.DateStart.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusOnSessionDate":
                                    if (parentSCPersonSession != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, personInjuryStatusData, parentSCPersonSession.DateSession.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnAssessmentDate":
                                case "InjuryStatusCodeOnMedicalGenericDate":
                                    if (parentAssessment != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentAssessment.TestDate.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnMedicalEventDate":
                                    if (parentMedicalEvent != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentMedicalEvent.InjuryDateTime.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnConsultationDate":
                                    if (parentConsultation != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentConsultation.DateConsulted.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnAuditDate":
                                    if (parentAudit != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentAudit.DateTime.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnScheduleItemDate":
                                    if (parentScheduleItem != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentScheduleItem.DateStart.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                                case "InjuryStatusCodeOnSessionDate":
                                    if (parentSCPersonSession != null)
                                    {
                                        return ResolveValue_InjuryStatus_InjuryStatus(out value, personInjuryStatusData, parentSCPersonSession.DateSession.Date, storeLevel.Environment.SiteParameters);
                                    }
                                    break;
                            }
                        }
                        // Breaking here, rather than returning None, lets an unanswered key still
                        // be tried as a code-table or skill key.
                        break;
                }
            }

            // These keys name a code table and the person's id within it. They are honoured
            // whether or not a remainder follows, because this switch runs outside the
            // empty-remainder block. A value of 0 for fpSkillCodeTypeId means no key matched.
            FPCodeTypeId fpSkillCodeTypeId = 0;
            int idSkill = 0;
            switch (keyFieldToken0)
            {
                case "Title":
                    fpSkillCodeTypeId = FPCodeTypeId.Title;
                    idSkill = person.TitleCode;
                    break;

                // The state and country keys share one code type between the residential and
                // postal addresses; only the id read from the person differs.
                case "Gender":
                    fpSkillCodeTypeId = FPCodeTypeId.Gender;
                    idSkill = person.GenderId;
                    break;

                case "ResidentialAddressStateName":
                    fpSkillCodeTypeId = FPCodeTypeId.State;
                    idSkill = person.ResidentialStateId;
                    break;

                case "ResidentialAddressCountryName":
                    fpSkillCodeTypeId = FPCodeTypeId.Country;
                    idSkill = person.ResidentialCountryId;
                    break;

                case "PostalAddressStateName":
                    fpSkillCodeTypeId = FPCodeTypeId.State;
                    idSkill = person.PostalStateId;
                    break;

                case "PostalAddressCountryName":
                    fpSkillCodeTypeId = FPCodeTypeId.Country;
                    idSkill = person.PostalCountryId;
                    break;

                case "EmergencyContactRelationship":
                    fpSkillCodeTypeId = FPCodeTypeId.EmergencyRelationship;
                    idSkill = person.EmergencyRelationshipId;
                    break;

                case "MaritalStatus":
                    fpSkillCodeTypeId = FPCodeTypeId.MaritalStatus;
                    idSkill = person.MaritalStatusId;
                    break;

                case "EthnicOrigin":
                    fpSkillCodeTypeId = FPCodeTypeId.EthnicOrigin;
                    idSkill = person.EthnicOriginId;
                    break;
            }

            if (fpSkillCodeTypeId != 0)
            {
                // The remainder, possibly empty, is passed to SplitField together with "Value".
                // The resulting token and rest pick what ResolveValue_Code returns for the code
                // with this type and id.
                SplitField(keyFieldRemainder, "Value", out string fieldNameToken1, out string fieldNameRemainder1);
                return ResolveValue_Code((int)fpSkillCodeTypeId, idSkill, fieldNameToken1, fieldNameRemainder1, out value, out benchmarkInfo, storeLevel, false);
            }

            // SkillValueN reads the person's skill slot N, where N is the text after the prefix.
            // "SkillValue3" reads slot 3. "SkillValue" alone or "SkillValueX" fails to parse, and
            // the key falls on to the later checks.
            if (keyFieldToken0.StartsWith("SkillValue", StringComparison.Ordinal))
            {
                // NumberStyles.Integer with the invariant culture accepts a leading sign and
                // surrounding white space, so "SkillValue-1" parses to slot -1.
                if (int.TryParse(keyFieldToken0.Substring("SkillValue".Length), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int slotIndex))
                {
                    // How the slot is read depends on the sport's control type for slot N, found
                    // through storeLevel.Environment.Sport.
                    if (storeLevel.Environment.Sport.GetSkillControlTypeByIndex(slotIndex) == FPControlType.TextBox)
                    {
                        // A text-box slot answers only when the remainder is empty and the text is
                        // exactly "Y" or "N", returned as 1 or 0. The match is case-sensitive. Any
                        // other text, or a remainder, falls through and ends as None, since the
                        // SkillText and SkillDate prefixes cannot match a SkillValue key.
                        if (string.IsNullOrEmpty(keyFieldRemainder))
                        {
                            string skillText = person.GetSkillTextByIndex(slotIndex);
                            switch (skillText)
                            {
                                case "Y":
                                    value = 1;
                                    return ReportResolverValueType.Int32;
                                case "N":
                                    value = 0;
                                    return ReportResolverValueType.Int32;
                            }
                        }

                        // this value has no value which an int can appropriately track.
                    }
                    else
                    {
                        // Any other control type stores an id in the slot, resolved either as a
                        // person or as a code in the slot's code type. Both branches return, so
                        // such a key never reaches the checks below.
                        int idSkillA = person.GetSkillCodeValueIdByIndex(slotIndex);
                        // The entity type for slot N is read from the sport's configuration, not
                        // from the stored id.
                        switch (storeLevel.Environment.Sport.GetEntityTypeByIndex(slotIndex))
                        {
                            // A person-valued slot is resolved as another person through
                            // ResolveValue_PersonEntity. "Description" is given to SplitField
                            // instead of "Value", and nulls are passed in place of the other
                            // arguments.
                            case EntityType.Person:
                                SplitField(keyFieldRemainder, "Description", out string entityFieldNameToken1, out string entityFieldNameRemainder1);
                                return ResolveValue_PersonEntity(entityFieldNameToken1, entityFieldNameRemainder1, idSkillA, out value, out benchmarkInfo, storeLevel, null, null, null, null, null, null, null, null, null, null);

                            default:
                                {
                                    // Other slots look up their code type by slot index from the
                                    // sport, then follow the same path as the fixed code-table
                                    // keys above.
                                    FPCodeTypeId skillCodeTypeId = storeLevel.Environment.Sport.GetSkillCodeTypeByIndex(slotIndex);
                                    SplitField(keyFieldRemainder, "Value", out string fieldNameToken1, out string fieldNameRemainder1);
                                    return ResolveValue_Code((int)skillCodeTypeId, idSkillA, fieldNameToken1, fieldNameRemainder1, out value, out benchmarkInfo, storeLevel, false);
                                }
                        }
                    }
                }
            }
            // SkillTextN returns the slot's raw text for any control type, and only when the path
            // ends here; "SkillText2.X" is not answered.
            if (keyFieldToken0.StartsWith("SkillText", StringComparison.Ordinal))
            {
                if (int.TryParse(keyFieldToken0.Substring("SkillText".Length), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int slotIndex))
                {
                    if (string.IsNullOrEmpty(keyFieldRemainder))
                    {
                        value = person.GetSkillTextByIndex(slotIndex);
                        return ReportResolverValueType.String;
                    }
                }
            }
            // SkillDateN reads the slot text as a date. Unlike DOB, it returns the DateTime type
            // even when no date is found, with value left as FP.UnknownDate. The same holds for
            // empty text.
            if (keyFieldToken0.StartsWith("SkillDate", StringComparison.Ordinal))
            {
                if (int.TryParse(keyFieldToken0.Substring("SkillDate".Length), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int slotIndex))
                {
                    if (string.IsNullOrEmpty(keyFieldRemainder))
                    {
                        // value is preset, so a parsed slot number with an empty remainder gives a
                        // DateTime-typed result whether or not the text parses.
                        value = FP.UnknownDate;
                        string skillText = person.GetSkillTextByIndex(slotIndex);
                        if (skillText.Length > 0)
                        {
                            DateTime skillDateTime = FP.UnknownDate;
                            // The invariant culture is tried first, then the current culture, so
                            // text that only the current culture accepts still parses. The ||
                            // stops after the first success. A failed first attempt does no harm,
                            // because the second attempt overwrites skillDateTime.
                            if (DateTime.TryParse(skillText, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out skillDateTime) || DateTime.TryParse(skillText, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out skillDateTime))
                            {
                                value = skillDateTime;
                            }
                        }
                        return ReportResolverValueType.DateTime;
                    }
                }
            }


            // Reached by any key that no group answered. This includes keys that matched a prefix
            // but lacked a date, a parent, or a parsable slot number.
            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Splits a key such as "SkillValue12.Description", with skillFieldKey "SkillValue", into
        /// skillIndex 12 and keyFieldSuffix "Description". Returns false when the key lacks the
        /// prefix, or when the text between the prefix and the next dot is not an integer.
        /// </summary>
        private static bool TryParseSkillField(string keyField, string skillFieldKey, out int skillIndex, out string keyFieldSuffix)
        {
            skillIndex = 0;
            keyFieldSuffix = "";
            // The ordinal comparison makes the prefix test case-sensitive and independent of
            // culture.
            if (!(keyField.StartsWith(skillFieldKey, StringComparison.Ordinal)))
            {
                return false;
            }
            // The number starts right after the prefix; for "SkillValue12.Description" that is
            // index 10.
            int skillFieldToken1StartIndex = skillFieldKey.Length;
            // The search starts after the prefix, so a dot inside skillFieldKey itself is never
            // taken as the separator.
            int dotIndex = keyField.IndexOf('.', skillFieldToken1StartIndex);

            // keyFieldSuffix is set before the number is parsed. So "SkillValueX.Name" returns
            // false but still leaves "Name" in keyFieldSuffix.
            if (dotIndex >= 0)
            {
                keyFieldSuffix = keyField.Substring(dotIndex + 1);
            }
            else
            {
                // With no dot, the number runs to the end of the key: "SkillValue12" gives index
                // 12 and an empty suffix.
                dotIndex = keyField.Length;
            }

            // NumberStyles.Integer allows a sign and surrounding spaces. An empty number, as in
            // "SkillValue" or "SkillValue.Name", fails, and on failure TryParse leaves skillIndex
            // at 0.
            return int.TryParse(keyField.Substring(skillFieldToken1StartIndex, dotIndex - skillFieldToken1StartIndex), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out skillIndex);
        }




    }


}

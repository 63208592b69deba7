/*
 * Maps report field keys to values for several record kinds: SC types, days, weeks, years, roles,
 * role memberships, stored files and matches. Two kinds of helper work together. The
 * GetDataBindingItems_* methods build the list of bindable items for a kind; several of them nest
 * child item sets, such as a person under "Creator.", through AppendChildDataBindingItems. The
 * ResolveValue_* methods take a key already split into its first token and a remainder. A plain
 * token gives a value straight from the record. A token with a remainder looks up the related
 * record and resolves the remainder against it, so dotted keys are resolved one level at a time.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Every match returns an Int32 or a String, and any unknown key gives a null value with
        /// None. The remainder argument is never read, so a dotted key such as "Name.X" still
        /// resolves as "Name".
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCType(string keyField, string keyfieldRemainder, out object value, SCType scType)
        {
            // Matching is ordinal and case-sensitive, as with any C# string switch. A key
            // differing only in case falls through to the default branch.
            switch (keyField)
            {
                case "SCType":
                    value = scType.TypeId;
                    return ReportResolverValueType.Int32;

                case "Name":
                    value = scType.Name;
                    return ReportResolverValueType.String;

                case "Image":
                    value = scType.Image;
                    return ReportResolverValueType.Int32;

                case "ColorForecolorPastel":
                    value = scType.ColorForecolorPastel;
                    return ReportResolverValueType.Int32;

                case "ColorForecolorVivid":
                    value = scType.ColorForecolorVivid;
                    return ReportResolverValueType.Int32;

                case "ColorPastel":
                    value = scType.ColorPastel;
                    return ReportResolverValueType.Int32;

                case "ColorVivid":
                    value = scType.ColorVivid;
                    return ReportResolverValueType.Int32;

                case "GroupBackgroundColor":
                    value = scType.GroupBackgroundColor;
                    return ReportResolverValueType.Int32;

                case "GroupBackgroundColorPastelized":
                    value = scType.GroupBackgroundColorPastelized;
                    return ReportResolverValueType.Int32;

                case "GroupForegroundColor":
                    value = scType.GroupForegroundColor;
                    return ReportResolverValueType.Int32;

                case "GroupForegroundColorPastelized":
                    value = scType.GroupForegroundColorPastelized;
                    return ReportResolverValueType.Int32;

                case "MasterType":
                    value = scType.MasterType;
                    return ReportResolverValueType.Int32;

                case "SortOrder":
                    value = scType.SortOrder;
                    return ReportResolverValueType.Int32;

                // Boolean flags are reported as Int32 1 or 0, not as a boolean type. The same
                // convention is used for the flags further down.
                case "HideLoad":
                    value = scType.HideLoad ? 1 : 0;
                    return ReportResolverValueType.Int32;

                case "HasIsNotComplete":
                    value = scType.HasIsNotComplete ? 1 : 0;
                    return ReportResolverValueType.Int32;

                case "HasIsComplete":
                    value = scType.HasIsComplete ? 1 : 0;
                    return ReportResolverValueType.Int32;

                // None with a null value is how every resolver in this class reports a key it
                // cannot answer.
                default:
                    value = null;
                    return ReportResolverValueType.None;
            }
        }

        /// <summary>
        /// Copies the static item array through a list, so each call returns a new array. A caller
        /// that changes it leaves _dataBindingItems_Day untouched, but the items inside are the
        /// same shared instances. The Week, Year and Role variants below follow the same pattern.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_Day()
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_Day);
            return items.ToArray();
        }

        /// <summary>
        /// Resolves a key against the day record at dayIndex. Only keys without a remainder are
        /// answered, because a day has no child records.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Day(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int dayIndex)
        {
            // The day is fetched before the key is checked, so a bad index is hit even for keys
            // that would otherwise return None.
            RecordData day = storeLevel.GetDayByIndex(dayIndex);

            // Any dotted key, such as "Day.X", is rejected here and reaches the None fallback.
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Day":
                        DateTime dayDate = day.GetDateTime(0);

                        // Packs the date into a sortable yyyymmdd integer. Year Y with month 3 and
                        // day 7 gives Y*10000 + 300 + 7, so later dates always give larger
                        // numbers. The time of day is dropped.
                        value = (dayDate.Year * 10000 + dayDate.Month * 100 + dayDate.Day);
                        return ReportResolverValueType.Int32;

                    // Unlike "Day", this returns the full DateTime, including any time part stored
                    // in field 0.
                    case "Date":
                        value = day.GetDateTime(0);
                        return ReportResolverValueType.DateTime;

                    default:
                        break;
                }
            }

            // Reached for unknown tokens and for every non-empty remainder.
            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportBindingItem[] GetDataBindingItems_Week()
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_Week);
            return items.ToArray();
        }

        /// <summary>
        /// Week records carry only their start in field 0. The "Week" integer and the "DateStart"
        /// value both come from that field, and the end is derived from it.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Week(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int weekIndex)
        {
            RecordData week = storeLevel.GetWeekByIndex(weekIndex);

            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Week":
                        DateTime weekDate = week.GetDateTime(0);

                        // Same yyyymmdd packing as in ResolveValue_Day, applied to the week's
                        // start date.
                        value = (weekDate.Year * 10000 + weekDate.Month * 100 + weekDate.Day);
                        return ReportResolverValueType.Int32;

                    case "DateStart":
                        DateTime dateStart = week.GetDateTime(0);

                        value = dateStart;
                        return ReportResolverValueType.DateTime;

                    case "DateEnd":
                        DateTime dateEnd = week.GetDateTime(0);

                        // Gives the last second of the week. A start at 00:00:00 becomes 23:59:59
                        // on the sixth day after it, so an inclusive range test with this end
                        // never takes in the next week's start.
                        value = dateEnd.AddDays(7).AddSeconds(-1);
                        return ReportResolverValueType.DateTime;

                    default:
                        break;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportBindingItem[] GetDataBindingItems_Year()
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_Year);
            return items.ToArray();
        }

        /// <summary>
        /// Field 0 of the year record is its start. "Year" reports only the calendar year number of
        /// that start.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Year(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int yearIndex)
        {
            RecordData year = storeLevel.GetYearByIndex(yearIndex);

            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Year":
                        DateTime yearDate = year.GetDateTime(0);

                        value = yearDate.Year;
                        return ReportResolverValueType.Int32;

                    case "DateStart":
                        DateTime dateStart = year.GetDateTime(0);

                        value = dateStart;
                        return ReportResolverValueType.DateTime;

                    case "DateEnd":
                        DateTime dateEnd = year.GetDateTime(0);

                        // Gives the last second before the same point one year later. A start at
                        // 00:00:00 on the first of a month ends at 23:59:59 on the day before that
                        // month's first a year on.
                        value = dateEnd.AddYears(1).AddSeconds(-1);
                        return ReportResolverValueType.DateTime;

                    default:
                        break;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportBindingItem[] GetDataBindingItems_Role()
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_Role);
            return items.ToArray();
        }

        /// <summary>
        /// Resolves plain keys against the role at roleIndex. Any key with a remainder gives None.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Role(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int roleIndex)
        {
            Role role = storeLevel.GetRoleByIndex(roleIndex);

            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Role":
                        value = role.RoleId;
                        return ReportResolverValueType.Int32;

                    case "Name":
                        value = role.Name;
                        return ReportResolverValueType.String;

                    case "NamePlural":
                        value = role.NamePlural;
                        return ReportResolverValueType.String;

                    case "RoleType":
                        // The enum is cast to int so the value matches the Int32 result type.
                        // Reordering or renumbering the enum members changes what reports see.
                        value = (int)role.RoleType;
                        return ReportResolverValueType.Int32;

                    default:
                        break;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Builds the role membership item list. Three person-valued fields, Person, Creator and
        /// Modifier, each get the same nested person items and age items, each under its own prefix
        /// and its own membership reference.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_RoleMembership(SiteParametersContext siteParams, Sport sport)
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_RoleMembership);

            // Built once and appended three times, so all three prefixes share the same base item
            // objects.
            var personItems = GetDataBindingItems_Person(siteParams, sport);

            // start age variants...

            var referencesTo_DateStart = new ReportBindingReference[] {
                new ReportBindingReference(ReportBreakdownType.Person, 14),
                new ReportBindingReference(ReportBreakdownType.RoleMembership, 4)
            };

            // Each age item references one person field and one membership field, the start date
            // column. This marks it as depending on both records.
            var agePersonItems_DateStart = new ReportBindingItem[] {
                new ReportBindingItem("AgeOnRoleMembershipDateStart", "Age on start date (years)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateStart),
                new ReportBindingItem("AgeOnRoleMembershipDateStartDays", "Age on start date (days into year)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateStart),
                new ReportBindingItem("AgeOnRoleMembershipDateStartYearsAndDays", "Age on start date (years and days)", FPValueType.Double, 0, FP.UnknownId, referencesTo_DateStart),
                new ReportBindingItem("AgeOnRoleMembershipDateStartYearsFraction", "Age on start date (years fraction)", FPValueType.Double, 0, FP.UnknownId, referencesTo_DateStart),
                new ReportBindingItem("AgeOnRoleMembershipDateStartAfterCutOff", "Age after birthday in start year", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateStart)
            };

            // end age variants...

            var referencesTo_DateEnd = new ReportBindingReference[] {
                new ReportBindingReference(ReportBreakdownType.Person, 14),
                new ReportBindingReference(ReportBreakdownType.RoleMembership, 5)
            };

            // Same five age variants as above, but tied to the membership's end date column
            // instead of the start.
            var agePersonItems_DateEnd = new ReportBindingItem[] {
                new ReportBindingItem("AgeOnRoleMembershipDateEnd", "Age on end date (years)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateEnd),
                new ReportBindingItem("AgeOnRoleMembershipDateEndDays", "Age on end date (days into year)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateEnd),
                new ReportBindingItem("AgeOnRoleMembershipDateEndYearsAndDays", "Age on end date (years and days)", FPValueType.Double, 0, FP.UnknownId, referencesTo_DateEnd),
                new ReportBindingItem("AgeOnRoleMembershipDateEndYearsFraction", "Age on end date (years fraction)", FPValueType.Double, 0, FP.UnknownId, referencesTo_DateEnd),
                new ReportBindingItem("AgeOnRoleMembershipDateEndAfterCutOff", "Age after birthday in end year", FPValueType.Integer, 0, FP.UnknownId, referencesTo_DateEnd)
            };

            // person...

            items.Add(_dataBindingItem_RoleMembership_PersonId);
            // The key prefix "Person." must match the "Person" token that
            // ResolveValue_RoleMembership handles in its remainder branch. Changing one without
            // the other leaves these items unresolved.
            AppendChildDataBindingItems(items, personItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 1));

            // The age items are appended under the same prefix as the person items. A key such as
            // "Person.AgeOnRoleMembershipDateStart" therefore reaches the person resolver, which
            // also receives the membership.
            AppendChildDataBindingItems(items, agePersonItems_DateStart, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 1));
            AppendChildDataBindingItems(items, agePersonItems_DateEnd, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 1));

            // creator...

            items.Add(_dataBindingItem_RoleMembership_CreatorId);
            // Creator items use the membership's creator reference rather than its person
            // reference, and their keys start with "Creator.".
            AppendChildDataBindingItems(items, personItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 6));

            AppendChildDataBindingItems(items, agePersonItems_DateStart, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 6));
            AppendChildDataBindingItems(items, agePersonItems_DateEnd, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 6));

            // modifier...

            items.Add(_dataBindingItem_RoleMembership_ModifierId);
            AppendChildDataBindingItems(items, personItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 7));

            AppendChildDataBindingItems(items, agePersonItems_DateStart, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 7));
            AppendChildDataBindingItems(items, agePersonItems_DateEnd, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.RoleMembership, 7));

            // Item order is fixed: own items first, then for each of Person, Creator and Modifier
            // the id item, the person items, start-age items and end-age items.
            return items.ToArray();
        }

        /// <summary>
        /// Resolves a membership key at roleMembershipIndex. A plain token returns a membership
        /// field. A token with a remainder, for Person, Creator or Modifier only, looks up that
        /// person and resolves the remainder against them.
        /// </summary>
        private static ReportResolverValueType ResolveValue_RoleMembership(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int roleMembershipIndex)
        {
            // Set up front so every return path, including the plain-field ones, leaves the out
            // value defined. Only the person branch can give a non-null one.
            benchmarkInfo = null;

            RoleMember roleMembership = storeLevel.GetRoleMembershipByIndex(roleMembershipIndex);

            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "RoleMembership":
                        value = roleMembership.RoleMembershipId;
                        return ReportResolverValueType.Int32;

                    // With no remainder, "Person" gives the person id. With a remainder, the same
                    // token switches to resolving a field of that person in the branch below.
                    case "Person":
                        value = roleMembership.PersonId;
                        return ReportResolverValueType.Int32;

                    case "Creator":
                        value = roleMembership.CreatorId;
                        return ReportResolverValueType.Int32;

                    case "Modifier":
                        value = roleMembership.ModifiedById;
                        return ReportResolverValueType.Int32;

                    case "DateStart":
                        value = roleMembership.DateStartCentral;
                        return ReportResolverValueType.DateTime;

                    case "DateEnd":
                        value = roleMembership.DateEndCentral;
                        return ReportResolverValueType.DateTime;

                    case "Role":
                        value = roleMembership.RoleId;
                        return ReportResolverValueType.Int32;

                    case "Region":
                        value = roleMembership.RegionId;
                        return ReportResolverValueType.Int32;

                    case "DateCreatedUTC":
                        value = roleMembership.DateCreatedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateModifiedUTC":
                        value = roleMembership.DateModifiedUTC;
                        return ReportResolverValueType.DateTime;

                    default:
                        break;
                }
            }
            else
            {
                // personId starts at -1 and is only replaced by one of the three recognised
                // tokens. Any other token leaves isPerson false and reaches the None fallback.
                bool isPerson = false;
                int personId = -1;

                switch (keyFieldToken0)
                {
                    case "Person":
                        isPerson = true;
                        personId = roleMembership.PersonId;
                        break;

                    case "Creator":
                        isPerson = true;
                        personId = roleMembership.CreatorId;
                        break;

                    case "Modifier":
                        isPerson = true;
                        personId = roleMembership.ModifiedById;
                        break;

                    default:
                        break;
                }

                if (isPerson)
                {
                    Person person;
                    InjurySummaryData injurySummary;
                    InjuryStatusData injuryStatus;

                    // A person id not found in the underlying store, such as a missing creator,
                    // gives None rather than failing.
                    if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummary, out injuryStatus))
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    string remainder_keyFieldToken0, remainder_keyFieldRemainder;
                    // Splits the remainder again, so "Person.Name" resolves here as token "Name"
                    // with an empty remainder in the person resolver.
                    SplitField(keyFieldRemainder, null, out remainder_keyFieldToken0, out remainder_keyFieldRemainder);
                    // Passes the environment's date range and this roleMembership in its own
                    // argument slot, with the other context slots left null. This lets the person
                    // resolver answer the membership-based age items.
                    return ResolveValue_Person(remainder_keyFieldToken0, remainder_keyFieldRemainder, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, roleMembership, null, null);
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Public builder for stored file items. With includeChildStoredFileItems true, it also
        /// nests a full stored file item set under "Thumbnail.".
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_StoredFile(SiteParametersContext siteParams, Sport sport, bool includeChildStoredFileItems)
        {
            var items = new List<ReportBindingItem>(_dataBindingItems_StoredFile);

            // The IsTactical item is offered only when the site supports tactical video. The
            // resolver answers "IsTactical" either way.
            if (siteParams.SiteSupportsTacticalVideo)
            {
                items.Add(new ReportBindingItem("IsTactical", "Is tactical video", FPValueType.Integer, 0, FP.UnknownId, new ReportBindingReference(ReportBreakdownType.StoredFile, 10)));
            }

            // One person item set, shared by the Creator and Modifier prefixes.
            var personItems = GetDataBindingItems_Person(siteParams, sport);

            // age variants...

            var referencesTo_ResourceDate = new ReportBindingReference[] {
                new ReportBindingReference(ReportBreakdownType.Person, 14),
                new ReportBindingReference(ReportBreakdownType.StoredFile, 9)
            };

            // These age items reference one person field and one stored file field, the resource
            // date column. There are no start or end variants, because a file has a single
            // resource date.
            var agePersonItems_ResourceDate = new ReportBindingItem[] {
                new ReportBindingItem("AgeOnResourceDate", "Age on resource date (years)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_ResourceDate),
                new ReportBindingItem("AgeOnResourceDateDays", "Age on resource date (days into year)", FPValueType.Integer, 0, FP.UnknownId, referencesTo_ResourceDate),
                new ReportBindingItem("AgeOnResourceDateYearsAndDays", "Age on resource date (years and days)", FPValueType.Double, 0, FP.UnknownId, referencesTo_ResourceDate),
                new ReportBindingItem("AgeOnResourceDateYearsFraction", "Age on resource date (years fraction)", FPValueType.Double, 0, FP.UnknownId, referencesTo_ResourceDate),
                new ReportBindingItem("AgeOnResourceDateAfterCutOff", "Age after birthday in resource year", FPValueType.Integer, 0, FP.UnknownId, referencesTo_ResourceDate)
            };

            // creator...

            items.Add(_dataBindingItem_StoredFile_CreatorId);
            // Stored files have no "Person" field, only Creator and Modifier.
            AppendChildDataBindingItems(items, personItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.StoredFile, 6));

            AppendChildDataBindingItems(items, agePersonItems_ResourceDate, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.StoredFile, 6));

            // modifier...

            items.Add(_dataBindingItem_StoredFile_ModifierId);
            AppendChildDataBindingItems(items, personItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.StoredFile, 7));

            AppendChildDataBindingItems(items, agePersonItems_ResourceDate, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.StoredFile, 7));

            // thumbnail...

            items.Add(_dataBindingItem_StoredFile_ThumbanilId);

            // Recursion is limited to one level. The nested call passes false, so the thumbnail's
            // own items do not include another "Thumbnail." set.
            if (includeChildStoredFileItems)
            {
                var thumbnailChildStoredFileItems = GetDataBindingItems_StoredFile(siteParams, sport, false);

                // Thumbnail keys take the form "Thumbnail.<stored file key>".
                // ResolveValue_StoredFile resolves them by looking up the thumbnail file and
                // calling itself again.
                AppendChildDataBindingItems(items, thumbnailChildStoredFileItems, "Thumbnail.", "Thumbnail ", new ReportBindingReference(ReportBreakdownType.StoredFile, 30));
            }

            return items.ToArray();
        }

        /// <summary>
        /// Index-based entry point. It fetches the stored file and hands it to the overload below,
        /// which is also used directly for thumbnails found by id.
        /// </summary>
        private static ReportResolverValueType ResolveValue_StoredFile(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int storedFileIndex)
        {
            StoredFile storedFile = storeLevel.GetStoredFileByIndex(storedFileIndex);
            return ResolveValue_StoredFile(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, storedFile);
        }

        /// <summary>
        /// Resolves plain file fields, folder texts and paths derived from the file's folder node,
        /// and dotted Creator, Modifier and Thumbnail keys.
        /// </summary>
        private static ReportResolverValueType ResolveValue_StoredFile(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, StoredFile storedFile)
        {
            benchmarkInfo = null;

            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "StoredFile":
                        value = storedFile.StoredFileId;
                        return ReportResolverValueType.Int32;

                    case "Name":
                        value = storedFile.FileName;
                        return ReportResolverValueType.String;

                    // The size is reported as a Double, not an Int32, unlike the other numeric
                    // fields here.
                    case "Size":
                        value = storedFile.FileSize;
                        return ReportResolverValueType.Double;

                    case "IsSensitive":
                        value = storedFile.IsSensitive ? 1 : 0;
                        return ReportResolverValueType.Int32;

                    case "IsTactical":
                        value = storedFile.IsTactical ? 1 : 0;
                        return ReportResolverValueType.Int32;

                    case "Creator":
                        value = storedFile.CreatorId;
                        return ReportResolverValueType.Int32;

                    case "Modifier":
                        value = storedFile.ModifiedById;
                        return ReportResolverValueType.Int32;

                    case "Date":
                        value = storedFile.ResourceDate;
                        return ReportResolverValueType.DateTime;

                    case "DateModifiedUTC":
                        value = storedFile.DateModifiedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateUploadStartedUTC":
                        value = storedFile.DateUploadStartedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateUploadedUTC":
                        value = storedFile.DateUploadedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateUploadFailedUTC":
                        value = storedFile.DateUploadFailedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateEncodingStartedUTC":
                        value = storedFile.DateEncodingStartedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateEncodedUTC":
                        value = storedFile.DateEncodedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateEncodingFailedUTC":
                        value = storedFile.DateEncodingFailedUTC;
                        return ReportResolverValueType.DateTime;

                    // Walks from the file's folder node up through Parent links and reports the
                    // text of the highest node reached.
                    case "ParentFolderTypeText":
                        FolderNode parentFolderTypeTextNode = storeLevel.GetStoredFileFolderNodeByStoredFileId(storedFile.StoredFileId);

                        FolderNode ffsTlkTheFile = null;

                        // At most 30 nodes are visited. In a deeper chain the 30th node counts as
                        // the top, and a cyclic Parent chain still ends.
                        for (int folderOrFile = 0; folderOrFile < 30; folderOrFile++)
                        {
                            if (parentFolderTypeTextNode == null)
                                break;

                            ffsTlkTheFile = parentFolderTypeTextNode;
                            parentFolderTypeTextNode = parentFolderTypeTextNode.Parent;
                        }

                        // When the file has no folder node, the result is an empty string rather
                        // than null.
                        if (ffsTlkTheFile == null)
                            value = string.Empty;
                        else
                            value = ffsTlkTheFile.Text;

                        return ReportResolverValueType.String;

                    // Both path keys share one walk and differ only in whether the top node's text
                    // is kept.
                    case "ParentFolderPathWithFolderType":
                    case "ParentFolderPathWithoutFolderType":
                        FolderNode parentFolderPathNode = storeLevel.GetStoredFileFolderNodeByStoredFileId(storedFile.StoredFileId);

                        var parentFolderPathNodeList = new List<string>();

                        // Texts are collected from the starting node upward, under the same
                        // 30-node limit. For a start node C with parent B and top A, the list is
                        // C, B, A.
                        for (int folderOrFile = 0; folderOrFile < 30; folderOrFile++)
                        {
                            if (parentFolderPathNode == null)
                                break;

                            parentFolderPathNodeList.Add(parentFolderPathNode.Text);
                            parentFolderPathNode = parentFolderPathNode.Parent;
                        }

                        // The last entry is the top node. Dropping it for the "Without" key turns
                        // C, B, A into C, B. With a single node, the path becomes empty.
                        if (parentFolderPathNodeList.Count > 0 && keyFieldToken0 == "ParentFolderPathWithoutFolderType")
                            parentFolderPathNodeList.RemoveAt(parentFolderPathNodeList.Count - 1); // remove the top-level folder type from the end of the list...

                        // Reversal puts the top first, so the joined result reads A/B/C with the
                        // folder type, or B/C without it.
                        parentFolderPathNodeList.Reverse();

                        // With no folder node the list is empty and the result is an empty string.
                        value = string.Join("/", parentFolderPathNodeList);
                        return ReportResolverValueType.String;

                    // Reported as a plain id. The dotted "Thumbnail." form, handled below,
                    // resolves fields of that file instead.
                    case "ThumbnailId":
                        value = storedFile.ThumbnailId;
                        return ReportResolverValueType.Int32;

                    default:
                        break;
                }
            }
            else
            {
                // The flags and ids are set by the token switch. Any other token leaves both flags
                // false and falls through to None.
                bool isPerson = false;
                bool isThumbnail = false;
                int personId = -1;
                int thumbnailId = -1;

                switch (keyFieldToken0)
                {
                    case "Creator":
                        isPerson = true;
                        personId = storedFile.CreatorId;
                        break;

                    case "Modifier":
                        isPerson = true;
                        personId = storedFile.ModifiedById;
                        break;

                    case "Thumbnail":
                        isThumbnail = true;
                        // Note that the plain-field key for this id is "ThumbnailId", while the
                        // dotted prefix is "Thumbnail".
                        thumbnailId = storedFile.ThumbnailId;
                        break;

                    default:
                        break;
                }

                if (isPerson)
                {
                    Person person;
                    InjurySummaryData injurySummary;
                    InjuryStatusData injuryStatus;

                    if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummary, out injuryStatus))
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    string remainder_keyFieldToken0, remainder_keyFieldRemainder;
                    SplitField(keyFieldRemainder, null, out remainder_keyFieldToken0, out remainder_keyFieldRemainder);
                    return ResolveValue_Person(remainder_keyFieldToken0, remainder_keyFieldRemainder, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, storedFile, null);
                }
                else if (isThumbnail)
                {
                    StoredFile thumbnail;

                    // A thumbnail id not found in the underlying store, for example when the file
                    // has none, gives None for every Thumbnail key.
                    if (!storeLevel.StoredFile_FindInUnderlyingStore(thumbnailId, out thumbnail))
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    string remainder_keyFieldToken0, remainder_keyFieldRemainder;
                    SplitField(keyFieldRemainder, null, out remainder_keyFieldToken0, out remainder_keyFieldRemainder);
                    // Recursion on the found thumbnail. The key alone bounds the depth, so
                    // "Thumbnail.Thumbnail.Name" would resolve two levels down.
                    return ResolveValue_StoredFile(remainder_keyFieldToken0, remainder_keyFieldRemainder, out value, out benchmarkInfo, storeLevel, thumbnail);
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Builds match items. It adds the base set, then a sport-dependent set, then nested child
        /// sets for season, series, pool, round, venue, both teams, officials and person roles,
        /// each under its own prefix.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_Match(SiteParametersContext siteParams, Sport sport)
        {
            // Sport id 5 selects the _Cricket set and the two extra code-based children. Any other
            // id, or a null sport, selects _NonCricket.
            bool isCricket = sport != null && sport.SportId == 5;

            var items = new List<ReportBindingItem>(_dataBindingItems_Match);

            // Exactly one of the two sport-specific sets is added, never both.
            if (isCricket)
                items.AddRange(_dataBindingItems_Match_Cricket);
            else
                items.AddRange(_dataBindingItems_Match_NonCricket);

            AppendChildDataBindingItems(items, GetDataBindingItems_Season(), "Season.", "Season ", new ReportBindingReference(ReportBreakdownType.Match, 1));
            AppendChildDataBindingItems(items, GetDataBindingItems_Series(), "Series.", "Series ", new ReportBindingReference(ReportBreakdownType.Match, 2));
            // Pool and Round items carry several match references each, one per listed field.
            // Their rows depend on all those fields together, not on one foreign key.
            AppendChildDataBindingItems(items, GetDataBindingItems_Pool(), "Pool.", "Pool ", new ReportBindingReference(ReportBreakdownType.Match, new int[] { 1, 2, 3 }));
            AppendChildDataBindingItems(items, GetDataBindingItems_Round(), "Round.", "Round ", new ReportBindingReference(ReportBreakdownType.Match, new int[] { 1, 2, 3, 4 }));

            AppendChildDataBindingItems(items, GetDataBindingItems_Venue(), "Venue.", "Venue ", new ReportBindingReference(ReportBreakdownType.Match, 18));
            AppendChildDataBindingItems(items, GetDataBindingItems_Club(siteParams, sport), "TeamA.", "Team A ", new ReportBindingReference(ReportBreakdownType.Match, 9));
            AppendChildDataBindingItems(items, GetDataBindingItems_Club(siteParams, sport), "TeamB.", "Team B ", new ReportBindingReference(ReportBreakdownType.Match, 12));

            // These two code-based children exist only for sport id 5. Their keys are not bindable
            // for any other sport.
            if (isCricket)
            {
                AppendChildDataBindingItems(items, GetDataBindingItems_GACode(), "MatchLength.", "Match Length ", new ReportBindingReference(ReportBreakdownType.Match, 103));
                AppendChildDataBindingItems(items, GetDataBindingItems_GACode(), "BallType.", "Ball Type ", new ReportBindingReference(ReportBreakdownType.Match, 166));
            }

            // Each official slot calls the builder again, so each prefix gets its own fresh item
            // array. Only the match field referenced differs between slots.
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official1.", "Official 1 ", new ReportBindingReference(ReportBreakdownType.Match, 29));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official2.", "Official 2 ", new ReportBindingReference(ReportBreakdownType.Match, 30));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official3.", "Official 3 ", new ReportBindingReference(ReportBreakdownType.Match, 31));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official4.", "Official 4 ", new ReportBindingReference(ReportBreakdownType.Match, 32));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official5.", "Official 5 ", new ReportBindingReference(ReportBreakdownType.Match, 33));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "Official6.", "Official 6 ", new ReportBindingReference(ReportBreakdownType.Match, 34));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "VideoOfficial1.", "Video Official 1 ", new ReportBindingReference(ReportBreakdownType.Match, 64));
            AppendChildDataBindingItems(items, GetDataBindingItems_Official(siteParams, sport), "VideoOfficial2.", "Video Official 2 ", new ReportBindingReference(ReportBreakdownType.Match, 65));

            // Curator, Coder and Reviewer items come from the GAPerson builder rather than the
            // Official one, each tied to its own match field.
            AppendChildDataBindingItems(items, GetDataBindingItems_GAPerson(siteParams, sport), "Curator.", "Curator ", new ReportBindingReference(ReportBreakdownType.Match, 179));
            AppendChildDataBindingItems(items, GetDataBindingItems_GAPerson(siteParams, sport), "Coder.", "Coder ", new ReportBindingReference(ReportBreakdownType.Match, 180));
            AppendChildDataBindingItems(items, GetDataBindingItems_GAPerson(siteParams, sport), "Reviewer.", "Reviewer ", new ReportBindingReference(ReportBreakdownType.Match, 182));

            return items.ToArray();
        }

        /// <summary>
        /// Resolves against a match found by id rather than by index. FindAllMatch supplies the
        /// match with its cricket stats and seconds summaries, and no parent person is passed.
        /// </summary>
        private static ReportResolverValueType ResolveValue_AllMatches(string keyFieldToken0, string keyFieldRemainder, int matchId, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
        {
            Match match;
            IList<StatsSummaryCricket> statsSummaryCricket;
            IList<SummarySecs> summarySecs;

            if (storeLevel.FindAllMatch(matchId, out match, out statsSummaryCricket, out summarySecs))
                return ResolveValue_Match(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, match, statsSummaryCricket, summarySecs, null);

            // When the match id is not found, both outs are cleared and None is returned, matching
            // the other resolvers' convention for a missing record.
            value = null;
            benchmarkInfo = null;
            return ReportResolverValueType.None;
        }

        private static ReportResolverValueType ResolveValue_Match(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int matchIndex, Person parentPerson)
        {
            // The match, its cricket stats summary and its seconds summary are each read at the
            // same matchIndex. The store must keep these three sequences aligned by index for the
            // values to belong to one match.
            return ResolveValue_Match(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, storeLevel.GetMatchByIndex(matchIndex), storeLevel.GetMatchStatsSummaryCricketByIndex(matchIndex), storeLevel.GetMatchSummarySecsByIndex(matchIndex), parentPerson);
        }
    }
}

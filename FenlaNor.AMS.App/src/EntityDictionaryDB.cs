/*
 * Builds an EntityDictionary holding the lookup values that a set of layout fields need, and turns
 * those values into list items for dropdown-style controls. LoadEntityDictionaryFromLayoutFields
 * scans the fields once. It fills some entity types right away and only records flags or ids for
 * others, which it then loads in batched calls after the loop. GetListControlValues later reads
 * the filled dictionary for one field and produces ListControlValue items with colors, sorting,
 * active filtering and benchmark coloring. For Roles fields it goes through
 * GetPersonDictionaryFromLayoutField, which filters role members by role id, date window and
 * layout permissions. Benchmark helpers map fields to one best-match benchmark per benchmark set,
 * and nested comparers give reusable sort orders for persons, matches, groups and codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Has no fields, so every method works only on its arguments and the data access objects it is
    /// given, and no state is shared between calls.
    /// </summary>
    public static class EntityDictionaryDB
    {
        /// <summary>
        /// Acts as a whitelist. LoadEntityDictionaryFromLayoutFields skips any field whose control
        /// type returns false here, so a new control type gets no entity values loaded unless it is
        /// added to this list.
        /// </summary>
        public static bool IsKnownControlType(FPControlType controlType)
        {
            switch (controlType)
            {
                case FPControlType.TextBox:
                case FPControlType.Selector:
                case FPControlType.CheckBox:
                case FPControlType.Memo:
                case FPControlType.WebLink:
                case FPControlType.MultiLineTextBox:
                case FPControlType.MultiHistoryLineTextBox:
                case FPControlType.DropDownList:
                case FPControlType.Label:
                case FPControlType.CheckBoxList:
                case FPControlType.RadioButtonList:
                case FPControlType.LayoutMultiTab:
                case FPControlType.Formula:
                case FPControlType.PersonPicker:
                case FPControlType.InjuryCodePicker:
                case FPControlType.Accordion:
                case FPControlType.TextList:
                case FPControlType.TableLayout:
                case FPControlType.ComboWithAdd:
                case FPControlType.Version:
                case FPControlType.VideoPlayer:
                case FPControlType.ListView:
                case FPControlType.GradientBar:
                case FPControlType.ImageLink:
                case FPControlType.PopupMessage:
                case FPControlType.DataEntrySpinEdit:
                case FPControlType.DataEntryCheckedListBox:
                case FPControlType.TupleUpDown:
                case FPControlType.SlideShow:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.DateTime:
                case FPControlType.Image:
                case FPControlType.Signature:
                case FPControlType.Slider:
                case FPControlType.Chart:
                case FPControlType.Button:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Splits on '~' and parses each piece with the invariant culture, so "3~17" gives [3, 17].
        /// An empty string, or an empty piece as in "3~~17" or a trailing '~', makes Int32.Parse
        /// throw a FormatException. The order and any duplicates from the input string are kept.
        /// </summary>
        public static int[] ParseRoleIdsFromDefaultStringValue(string defaultStringValue)
        {
            string[] s = defaultStringValue.Split('~');
            int[] roleIds = new int[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                roleIds[i] = Int32.Parse(s[i], CultureInfo.InvariantCulture);
            }

            return roleIds;
        }

        /// <summary>
        /// Queries the exercise library and adds each exercise under its ExerciseId only if that
        /// key is absent, so a repeated id keeps the first entry. Each SCExercise field in a layout
        /// triggers this again, and the key check stops those repeats from adding duplicates.
        /// </summary>
        public static void AddValuesForSCExercise(EntityDictionary entityDictionary, IDataAccess db)
        {
            IList<SCExercise> scExercises = db.GetSCExercises(VideoType.ExerciseLibrary);
            for (int index = 0; index < scExercises.Count; index++)
            {
                SCExercise scExercise = scExercises[index];
                if (!entityDictionary.SCExerciseDictionary.ContainsKey(scExercise.ExerciseId))
                {
                    entityDictionary.SCExerciseDictionary.Add(scExercise.ExerciseId, new SCExerciseDictionaryItem(scExercise));
                }
            }
        }

        /// <summary>
        /// Makes one pass over the fields. Entity types that are cheap, or have their own loader,
        /// are filled inside the switch, and those cases end with continue. Types that benefit from
        /// batching only set flags or collect ids, and those cases end with break. After the loop,
        /// the batched loads run once each: SC types, code types, groups, person role members, and
        /// then matches and clubs together. The returned dictionary is what GetListControlValues
        /// and GetPersonDictionaryFromLayoutField read later.
        /// </summary>
        public static EntityDictionary LoadEntityDictionaryFromLayoutFields(IDataAccess dal, IGADataAccess gaDataAccess, IList<LayoutField> layoutFields, UserContext userContext, int siteId, int personId,
                                                                            bool isCricket)
        {
            EntityDictionary entityDictionary = new EntityDictionary();
            // Stops injury codes from being added to the dictionary a second time when a layout
            // has several InjuryCode fields.
            bool injuryCodesAdded = false;
            bool hasFields_MatchEntityType = false;
            bool hasFields_ClubEntityType = false;
            // Set when any Roles field has bit 64 of its EntityId set. It is passed on to the
            // match and club load only when a match field is also present.
            bool LoadMatchClubCombo_AllClubsAllMatches = false;
            bool hasRolesEntityType = false;
            // Computed lazily for the first Roles field and reused for the rest, because
            // GetSelectedRoleIds falls back to it whenever a field's DefaultStringValue is empty.
            int[] accessibleRoleIds = null;
            // Collects role ids from every Roles field, duplicates included. They are made
            // distinct later, when wrapped in a HashSet for AddValuesPersonRoleMember.
            List<int> filterRoleIdsFromLayoutFieldRolesFilter = new List<int>();
            bool hasFieldsGroupControl = false;
            bool hasFieldsSCTypes = false; // GA Type
            // A HashSet, so a code type used by many fields is requested only once in the batched
            // AddValuesFromCodeTypes call.
            HashSet<int> codeTypeIds = new HashSet<int>();

            InjuryCode[] injuryCodes = null;
            List<int> personRoleMemberAgencyHasRemunerationContractWithForm = null;
            List<int> groupMemberRoleIds = null;

            // Fetched once for the user's region and role, then handed to every data access call
            // below that needs site parameters.
            var siteParametersContext = SiteHelper.GetStore(userContext.Region, userContext.Role);
            for (int i = 0; i < layoutFields.Count; i++)
            {
                LayoutField layoutField = layoutFields[i];
                if (IsKnownControlType(layoutField.ControlType))
                {
                    // Only control types that use entities reach the switch. A known control type
                    // that does not use entities contributes nothing.
                    if (LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
                    {
                        // Nothing follows the switch inside the loop, so continue and break both
                        // move on to the next field. The difference is only whether the work was
                        // done here or deferred to the batched loads after the loop.
                        switch (layoutField.EntityType)
                        {
                            // These entity types need no dictionary values, so their fields are
                            // skipped.
                            case EntityType.Unknown: // used in layourFieldLabels
                            case EntityType.Injury:
                            case EntityType.InjuryDate:
                            case EntityType.MedicalEventByType:
                            case EntityType.Match: // these are things like AssessmentCompleteDate, Calculation field
                            case EntityType.MatchStatus:
                            case EntityType.SupportingDocument:
                            case EntityType.VibeAccidentType: // 122
                            case EntityType.VibeImpactLocation:
                                continue;

                            case EntityType.CodeType:
                                // A CodeType field with an unknown EntityId adds nothing. For
                                // example, fields with code types 5, 5 and 9 leave {5, 9} in the
                                // set.
                                if (layoutField.EntityId != FP.UnknownId)
                                {
                                    codeTypeIds.Add(layoutField.EntityId);
                                }
                                continue;

                            case EntityType.Region:
                                // Runs for every Region field, so the loader's own handling of
                                // existing keys decides what a repeat does.
                                EntityDictionaryDataAccess.AddValuesForRegion(entityDictionary, dal.Orm, userContext.Region);
                                continue;

                            case EntityType.SCExercise:
                                AddValuesForSCExercise(entityDictionary, dal);
                                continue;

                            case EntityType.Tournament:
                                EntityDictionaryDataAccess.AddValuesForTournaments(entityDictionary, dal, null);
                                continue;

                            case EntityType.InjuryCode:
                                // After the first InjuryCode field has filled the dictionary,
                                // later ones skip straight to the next field.
                                if (injuryCodesAdded)
                                {
                                    continue;
                                }

                                if (injuryCodes == null)
                                {
                                    // this will load all injury codes
                                    injuryCodes = InjuryCodeOrm.FindAll(dal.Orm);
                                }

                                // Adds each code under its InjuryCodeId, keeping an entry that is
                                // already present, with the code's Name as the description.
                                foreach (InjuryCode injuryCode in injuryCodes)
                                {
                                    if (!entityDictionary.InjuryCodeDictionary.ContainsKey(injuryCode.InjuryCodeId))
                                    {
                                        entityDictionary.InjuryCodeDictionary.Add(injuryCode.InjuryCodeId, new InjuryCodeDictionaryItem(injuryCode.InjuryCodeId, injuryCode.Name, injuryCode));
                                    }
                                }

                                injuryCodesAdded = true;
                                // These three code type ids join the batched code-type load, so
                                // any InjuryCode field also brings those code types into
                                // CodeTypeDictionary.
                                codeTypeIds.Add(77);
                                codeTypeIds.Add(76);
                                codeTypeIds.Add(185);
                                continue;

                            case EntityType.ConsultationGroup:
                                // Loaded per field from the user's own group memberships. See
                                // AddValuesConsultationGroup.
                                AddValuesConsultationGroup(entityDictionary, dal, userContext, siteParametersContext);
                                continue;

                            case EntityType.Consultant:
                                // Consultant and Surgery fields get only a placeholder entry for
                                // the field's default value. No consultants or surgeons are
                                // queried here.
                                LoadDefaultEntityDictionary(entityDictionary.ConsultantDictionary, layoutField);
                                continue;

                            case EntityType.Surgery:
                                LoadDefaultEntityDictionary(entityDictionary.SurgeonDictionary, layoutField);
                                continue;

                            case EntityType.MedicalEvent:
                                // Medical events load right away for the current user's role
                                // member, with no extra filter argument.
                                EntityDictionaryDataAccess.AddValuesForMedicalEvents(userContext.ToRoleMember(), siteParametersContext, entityDictionary, dal, null);
                                continue;

                            case EntityType.GameAnalysisMatch:
                                // Deferred, so one combined load can fetch matches and clubs after
                                // the loop.
                                hasFields_MatchEntityType = true;
                                break;

                            case EntityType.TournamentType:
                                EntityDictionaryDataAccess.AddValuesForTournamentType(entityDictionary, dal.Orm);
                                continue;

                            case EntityType.Roles:
                                {
                                    // Tests a single bit of EntityId. Any Roles field with that
                                    // bit set turns the flag on for the whole layout.
                                    if ((layoutField.EntityId & 64) != 0)
                                    {
                                        LoadMatchClubCombo_AllClubsAllMatches = true;
                                    }

                                    if (accessibleRoleIds == null)
                                    {
                                        // The asset access cache and role cache both come from
                                        // dal.Orm. The result lists every role id that the user's
                                        // role may access.
                                        AssetAccessCache assetAccessCache = AssetAccessManager.GetCache(dal.Orm);
                                        accessibleRoleIds = RoleManager.GetCache(dal.Orm).AllAccessibleRoleIdsSelect(assetAccessCache, userContext.Role, false);
                                    }

                                    // the presence of Roles doesn't mean the RoleIds are used within GradientBar control. It could just mean that the form record has the DefaultStringValue set for the Entity RoleIds
                                    IList<int> roleIds = GetSelectedRoleIds(layoutField.DefaultStringValue, accessibleRoleIds);
                                    // Roles fields with an empty DefaultStringValue contribute
                                    // every accessible role id here.
                                    filterRoleIdsFromLayoutFieldRolesFilter.AddRange(roleIds);
                                    // Fields limited to current group members add the same
                                    // selected ids to a separate list. That list stays null when
                                    // no Roles field sets the option, and null is what the person
                                    // loader receives in that case.
                                    if (layoutField.CurrentGroupMembersOnly)
                                    {
                                        groupMemberRoleIds ??= new List<int>();
                                        groupMemberRoleIds.AddRange(GetSelectedRoleIds(layoutField.DefaultStringValue, accessibleRoleIds));
                                    }

                                    // let's add the roles involved so that we don't have to query the entire set of person role's
                                    hasRolesEntityType = true;
                                    break;
                                }
                            case EntityType.SCType: // GA Type
                                hasFieldsSCTypes = true;
                                break;
                            case EntityType.GameAnalysisClub:
                                hasFields_ClubEntityType = true;
                                break;
                            case EntityType.Group:
                                hasFieldsGroupControl = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // The batched loads run only after every field has been seen, so each one executes at
            // most once per call, however many fields need it.
            if (hasFieldsSCTypes)
            {
                EntityDictionaryDataAccess.AddValuesForSCTypes(entityDictionary, dal, null);
            }

            if (codeTypeIds.Count > 0)
            {
                // Example: two CodeType fields for type 5 plus one InjuryCode field produce one
                // call for {5, 77, 76, 185}.
                EntityDictionaryDataAccess.AddValuesFromCodeTypes(entityDictionary.CodeTypeDictionary, dal, codeTypeIds, siteParametersContext);
            }

            if (hasFieldsGroupControl)
            {
                // Only Standard groups are loaded for Group fields. Consultation groups use the
                // AllCombined type instead, in AddValuesConsultationGroup.
                EntityDictionaryDataAccess.AddValuesForGroups(userContext.ToRoleMember(), entityDictionary.GroupDictionary, dal, siteParametersContext, new CodeId_GroupType[]
                {
                    CodeId_GroupType.Standard
                }, null);
            }

            if (hasRolesEntityType)
            {
                // The HashSet removes duplicate role ids collected from several Roles fields
                // before the person role members are loaded.
                EntityDictionaryDataAccess.AddValuesPersonRoleMember(dal, userContext.ToRoleMember(), siteParametersContext, new HashSet<int>(filterRoleIdsFromLayoutFieldRolesFilter), groupMemberRoleIds, personRoleMemberAgencyHasRemunerationContractWithForm, entityDictionary);
            }

            // load Matches and Clubs at once
            if (hasFields_MatchEntityType | hasFields_ClubEntityType)
            {
                // pass empty collection - because it needs EXACTLY the type. Null is too ambiguous
                IList<int> matchIds = hasFields_MatchEntityType ? null : new int[0];
                // True only when a match field exists and some Roles field had bit 64 set. With
                // club fields alone it is false.
                bool clubIdsLimitToClubRoleMembership = hasFields_MatchEntityType ? LoadMatchClubCombo_AllClubsAllMatches : false;
                // Traced: a layout with match fields only passes matchIds = null and clubIds = an
                // empty array. One with club fields only passes the reverse. One with both passes
                // null for each.
                IList<int> clubIds = hasFields_ClubEntityType ? null : new int[0];
                CommonAMSData.LoadEntityDictionaryMatchesAndClubs(gaDataAccess, entityDictionary.GameAnalysisClubDictionary, entityDictionary.GameAnalysisMatchDictionary, isCricket,
                                                                  matchIds, clubIdsLimitToClubRoleMembership, clubIds);
            }

            return entityDictionary;
        }

        /// <summary>
        /// Collects every role membership of the current user, then the groups those memberships
        /// belong to. Next it asks GetCommonGroups for a wide set: inactive, past and future
        /// groups, with descendants but not ancestors. It keeps only the groups whose ids are among
        /// the user's memberships, sorts them by name and adds each under its GroupId if not
        /// already present.
        /// </summary>
        private static void AddValuesConsultationGroup(EntityDictionary entityDictionary, IDataAccess dal, UserContext roleMember, SiteParametersContext siteParametersContext)
        {
            RoleMember[] roleMembers = dal.FindAllByPersonRoleRegion(null, roleMember.User, -1, -1, -1, siteParametersContext);
            // Distinct membership ids keep the group member query from receiving the same
            // membership twice when several role rows share it.
            GroupMember[] groupMembers = dal.GetGroupMembersByRoleMembershipIds(roleMembers.Select(x => x.RoleMembershipId).Distinct().ToList());
            // Not made distinct, so a group reached through two memberships appears twice in this
            // list. It is only used for Contains checks below, so the repeat is harmless.
            List<int> groupIds = groupMembers.Select(x => x.GroupId).ToList();

            GetCommonGroupsParams commonGroupsParams = new GetCommonGroupsParams();
            commonGroupsParams.ActiveOnly = false;
            commonGroupsParams.IncludePastGroups = true;
            commonGroupsParams.IncludeFutureGroups = true;
            commonGroupsParams.RequireMembershipToday = false;
            commonGroupsParams.GroupTypes = new CodeId_GroupType[]
            {
                CodeId_GroupType.AllCombined
            };
            commonGroupsParams.IncludeRestricedMembership = false;
            commonGroupsParams.IncludeAncestors = false;
            commonGroupsParams.IncludeDescendants = true;
            // The four group visibility options are copied from the site parameters, so
            // GetCommonGroups sees the site's own settings.
            commonGroupsParams.GroupCanSeeAllWithinRegionWithoutMembership = siteParametersContext.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership;
            commonGroupsParams.GroupCanSelectSensitive = siteParametersContext.AssetId_Item_Group_SelectGroupsAllowSensitive;
            commonGroupsParams.CanCreateVisibleOnlyToMembers = siteParametersContext.AssetId_CanCreateVisibleOnlyToMembers;
            commonGroupsParams.GroupCanSelectSensitiveIfGroupMember = siteParametersContext.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember;
            // The Where filter keeps only groups the user is a member of. Descendants returned by
            // the query survive only if they are in groupIds too. Sorting by Name makes insertion
            // into the dictionary follow name order.
            FenlaNor.AMS.Metadata.Group[] groups = dal.GetCommonGroups(roleMember: roleMember.ToRoleMember(), store: siteParametersContext, fieldIndexes: new GroupFieldIndex[] { GroupFieldIndex.fldRegion, GroupFieldIndex.fldRegion },
                                                                          parameters: commonGroupsParams).Where(x => groupIds.Contains(x.GroupId)).ToList().OrderBy(x => x.Name).ToList().ToArray();
            foreach (FenlaNor.AMS.Metadata.Group group in groups)
            {
                DescriptionIdDictionaryItem descriptionIdDictionaryItem = new DescriptionIdDictionaryItem(group.GroupId, group.Name);
                // When a group id is already present, the existing entry is kept. Repeated
                // ConsultationGroup fields therefore do not overwrite earlier entries.
                if (!entityDictionary.ConsultationGroupDictionary.ContainsKey(group.GroupId))
                {
                    entityDictionary.ConsultationGroupDictionary.Add(group.GroupId, descriptionIdDictionaryItem);
                }
            }
        }

        /// <summary>
        /// When the list is null or empty, it returns the accessibleRoleIds list itself, not a
        /// copy. Callers such as AddRange copy its items, so the shared list is not changed.
        /// Otherwise it parses '~'-separated ids the same way ParseRoleIdsFromDefaultStringValue
        /// does, with the same FormatException on empty pieces.
        /// </summary>
        private static IList<int> GetSelectedRoleIds(string roleIdList, IList<int> accessibleRoleIds)
        {
            IList<int> selectedRoleIds;
            if (String.IsNullOrEmpty(roleIdList))
            {
                selectedRoleIds = accessibleRoleIds;
            }
            else
            {
                string[] s = roleIdList.Split('~');
                selectedRoleIds = new int[s.Length];
                for (int i = 0; i < s.Length; i++)
                {
                    selectedRoleIds[i] = Int32.Parse(s[i], CultureInfo.InvariantCulture);
                }
            }

            return selectedRoleIds;
        }

        #region Dropdown Lists
        // Calculates the list of options that control field controls such as dropdowns and comboboxes should display.
        private static List<IListItem> LoadListControlValuesFromDictionary(Dictionary<int, DescriptionIdDictionaryItem> dictionary, bool supportsDarkMode)
        {
            // Builds one default-colored item per dictionary entry, with Description as the text
            // and the key as the value.
            List<IListItem> codeItems = new List<IListItem>();
            foreach (KeyValuePair<int, DescriptionIdDictionaryItem> keyValuePair in dictionary)
            {
                var code = CreateListControlValue(supportsDarkMode);

                int key = keyValuePair.Key;
                string value = keyValuePair.Value.Description;
                code.Text = value;
                code.Value = key;
                codeItems.Add(code);
            }

            // OrderBy is a stable sort, so entries with equal Text keep the dictionary's
            // enumeration order.
            List<IListItem> sortedCodeItems = codeItems.OrderBy(x => x.Text).ToList();
            return sortedCodeItems;
        }

        /// <summary>
        /// Filtering and selection are left to LoadMedicalEventValuesFromDictionary. It receives
        /// the field's EntityId cast to MedicalEventEntityIdFlags, the main assessment person and
        /// accessors for each item property, and returns parallel arrays.
        /// </summary>
        private static List<IListItem> LoadListControlValuesFromDictionary(Dictionary<int, MedicalEventDictionaryItem> dictionary, int mainAssessmentPersonId, LayoutField layoutField, bool activeOnly, bool supportsDarkMode)
        {
            EntityDictionaryDataAccess.LoadMedicalEventValuesFromDictionary((MedicalEventEntityIdFlags)layoutField.EntityId, mainAssessmentPersonId, layoutField, dictionary,
                                                                            item => item.Description,
                                                                            item => item.InjuryDateTime,
                                                                            item => item.InjuryCodeAbbreviation,
                                                                            item => item.PersonId,
                                                                            out string[] retDescriptions, out int[] retIds, out string[] retInjuryCodeAbbreviations, out int[] retPersonIds, out int[] retInjuryDateTimes, out bool[] retIsActive);
            // The arrays are read by the same index i, so they are taken to be the same length as
            // retDescriptions. Only descriptions, ids and active flags are read here.
            int dictionaryItemCount = retDescriptions.Count();
            List<IListItem> medicalEvents = new List<IListItem>();
            for (int i = 0; i < dictionaryItemCount; i++)
            {
                bool isActive = retIsActive[i];
                // With activeOnly false every event is kept. With it true, an event whose flag is
                // false is dropped, not shown disabled.
                if (!activeOnly || isActive)
                {
                    var code = CreateListControlValue(supportsDarkMode);

                    int key = retIds[i];
                    string value = retDescriptions[i];
                    code.Text = value;
                    code.Value = key;
                    medicalEvents.Add(code);
                }
            }

            List<IListItem> sortedCodeItems = medicalEvents.OrderBy(x => x.Text).ToList();
            return sortedCodeItems;
        }

        /// <summary>
        /// Maps each field's FieldId to the best-match benchmark from its benchmark set. Fields
        /// without a set are left out. Each set is queried and matched only once, through
        /// benchmarkSetsLoaded. Two fields with the same FieldId make Dictionary.Add throw an
        /// ArgumentException.
        /// </summary>
        public static Dictionary<int, FenlaNor.AMS.Metadata.Benchmark> GetFieldsToDefaultBenchmark(IDataAccess dal, LayoutField[] layoutFields)
        {
            Dictionary<int, Benchmark> result = new Dictionary<int, Benchmark>();

            Dictionary<int, Benchmark> benchmarkSetsLoaded = new Dictionary<int, Benchmark>();
            foreach (LayoutField layoutField in layoutFields)
            {
                if (layoutField.BenchmarkSetId != FP.UnknownId)
                {
                    if (!benchmarkSetsLoaded.TryGetValue(layoutField.BenchmarkSetId, out Benchmark benchmark))
                    {
                        // Example: fields A and B use set 4 and field C uses set 9. That gives two
                        // queries, and A and B map to the same benchmark instance. The current UTC
                        // time is taken at the moment each set is first matched.
                        benchmark = Benchmark.SelectBestMatchBenchmarkNoDB(dal.GetBenchmarksByBenchmarkSetIds([layoutField.BenchmarkSetId]).ToArray(), -1, -1, DateTime.UtcNow, FP.UnknownDate);
                        benchmarkSetsLoaded.Add(layoutField.BenchmarkSetId, benchmark);
                    }

                    result.Add(layoutField.FieldId, benchmark);
                }
            }
            
            return result;
        }

        /// <summary>
        /// Works like GetFieldsToDefaultBenchmark but keys by the LayoutField object, so key
        /// equality follows LayoutField's Equals and GetHashCode. The same field object appearing
        /// twice throws on Add.
        /// </summary>
        public static Dictionary<LayoutField, FenlaNor.AMS.Metadata.Benchmark> GetAllFieldsToDefaultBenchmark(IDataAccess dal, LayoutField[] layoutFields)
        {
            Dictionary<LayoutField, Benchmark> result = new Dictionary<LayoutField, Benchmark>();

            Dictionary<int, Benchmark> benchmarkSetsLoaded = new Dictionary<int, Benchmark>();
            foreach (LayoutField layoutField in layoutFields)
            {
                if (layoutField.BenchmarkSetId != FP.UnknownId)
                {
                    if (!benchmarkSetsLoaded.TryGetValue(layoutField.BenchmarkSetId, out Benchmark benchmark))
                    {
                        benchmark = Benchmark.SelectBestMatchBenchmarkNoDB(dal.GetBenchmarksByBenchmarkSetIds([layoutField.BenchmarkSetId]).ToArray(), -1, -1, DateTime.UtcNow, FP.UnknownDate);
                        benchmarkSetsLoaded.Add(layoutField.BenchmarkSetId, benchmark);
                    }

                    result.Add(layoutField, benchmark);
                }
            }
            
            return result;
        }

        /// <summary>
        /// creates a ListControlValue with text, value, and color properties set
        /// </summary>
        public static ListControlValue CreateListControlValue(string text, int value, bool supportsDarkMode)
        {
            // The colors come from the bool-only overload. Text and value are set afterwards, so
            // callers get the usual color scheme.
            ListControlValue code = CreateListControlValue(supportsDarkMode);
            code.Text = text;
            code.Value = value;
            return code;
        }

        /// <summary>
        /// creates a ListControlValue with the backgroundColor, foregroundColor, selectedBackgroundColor, and selectedForegroundColor properties set
        /// </summary>
        public static ListControlValue CreateListControlValue(bool supportsDarkMode)
        {
            // Dark mode uses the default background and text colors. Otherwise items are black on
            // white. The selected colors are white on light blue in both modes, and callers may
            // override any of them afterwards.
            return new ListControlValue
            {
                BackgroundColorArgb = supportsDarkMode ? FPColor.DefaultBackgroundColor : FPColor.White,
                ForegroundColorArgb = supportsDarkMode ? FPColor.DefaultTextColor : FPColor.Black,
                SelectedBackgroundColorArgb = FPColor.LightBlue,
                SelectedForegroundColorArgb = FPColor.White
            };
        }

        /// <summary>
        /// looks at Roles, CodeTypes (Codes), GameAnalysisMatchDictionary (Matches), Tournaments, and TournamentTypes dictionaries to build a section list
        /// </summary>
        /// <param name="layoutField"></param>
        /// <param name="entityDictionary"></param>
        /// <param name="activeOnly"></param>
        /// <returns></returns>
        public static List<IListItem> GetListControlValues(LayoutField layoutField, EntityDictionary entityDictionary, bool activeOnly, Benchmark benchmarkIfAny, LayoutControlDatasource layoutControlDatasource,
                                                           SiteParametersContext store, PageAction pageAction, bool supportsDarkMode)
        {
            // Returns an empty list when entityDictionary is null, or when the field's EntityType
            // has no case below. Cases that assign list replace this instance with the one their
            // helper built.
            var list = new List<IListItem>();
            if (entityDictionary != null)
            {
                switch (layoutField.EntityType)
                {
                    case EntityType.CodeType:
                    {
                        // A CodeType field with an unknown id, or whose code type was never
                        // loaded, gives an empty list.
                        int codeTypeId = layoutField.EntityId;
                        if (codeTypeId != FP.UnknownId)
                        {
                            if (entityDictionary.CodeTypeDictionary.TryGetValue(codeTypeId, out var entry))
                            {
                                // Codes are ordered by SortOrder, not by text, so the control
                                // shows them in the configured order.
                                Code[] codes = entry.Codes.OrderBy(x => x.SortOrder).ToArray();
                                int idx = 0;
                                foreach (Code code in codes)
                                {
                                    // With activeOnly false, inactive codes are still listed, but
                                    // IsEnabled marks them as not selectable.
                                    if (!activeOnly || code.IsActive)
                                    {
                                        var code3 = CreateListControlValue(supportsDarkMode);
                                        code3.IsEnabled = code.IsActive; //other cells are insensitive
                                        code3.Text = code.Text;
                                        code3.Value = code.CodeId;
                                        code3.Tooltip = code.Description;
                                        // Code types that define colors replace all four default
                                        // colors with the code's own.
                                        if (entry.HasColors)
                                        {
                                            code3.BackgroundColorArgb = code.BackgroundColor;
                                            code3.ForegroundColorArgb = code.ForegroundColor;
                                            code3.SelectedBackgroundColorArgb = code.SelectedBackgroundColor;
                                            code3.SelectedForegroundColorArgb = code.SelectedForegroundColor;
                                        }

                                        // A benchmark only recolors background and foreground, and
                                        // only for Integer or Double code types. Example: an
                                        // Integer code with IntegerValue 3 looks up
                                        // FindCutOffIndex(3), and that index picks both colors.
                                        // The selected colors are left as they were.
                                        if (benchmarkIfAny != null)
                                        {
                                            double value;
                                            bool performColorUpdate;

                                            switch (entry.ValueType)
                                            {
                                                case FPValueType.Integer:
                                                    value = code.IntegerValue;
                                                    performColorUpdate = true;
                                                    break;
                                                case FPValueType.Double:
                                                    value = code.FloatValue;
                                                    performColorUpdate = true;
                                                    break;
                                                default:
                                                    value = 0;
                                                    performColorUpdate = false;
                                                    break;
                                            }

                                            if (performColorUpdate)
                                            {
                                                // highlight field with equivalent cut-off array color
                                                int cutOffIndex = benchmarkIfAny.FindCutOffIndex(value);
                                                code3.BackgroundColorArgb = benchmarkIfAny.GetCutOffFieldBackColorByIndex(cutOffIndex);
                                                code3.ForegroundColorArgb = benchmarkIfAny.GetCutOffFieldForeColorByIndex(cutOffIndex);
                                            }
                                        }

                                        list.Add(code3);
                                        idx++;
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case EntityType.Tournament:
                        list = LoadListControlValuesFromDictionary(entityDictionary.TournamentDictionary, supportsDarkMode);
                        break;

                    case EntityType.TournamentType:
                        list = LoadListControlValuesFromDictionary(entityDictionary.TournamentTypeDictionary, supportsDarkMode);
                        break;

                    case EntityType.Region:
                        list = LoadListControlValuesFromDictionary(entityDictionary.RegionDictionary, supportsDarkMode);
                        break;

                    case EntityType.SCExercise:
                    {
                        // Exercises are gathered first, then added in Title order, because the
                        // dictionary has no order of its own.
                        var sortedCodeItems = new List<ListControlValue>();

                        foreach (KeyValuePair<int, SCExerciseDictionaryItem> keyValuePair in entityDictionary.SCExerciseDictionary)
                        {
                            var key = keyValuePair.Key;
                            var value = keyValuePair.Value.SCExercise.Title;
                            sortedCodeItems.Add(CreateListControlValue(value, key, supportsDarkMode));
                        }

                        foreach (ListControlValue listControlValue in sortedCodeItems.OrderBy(x => x.Text).ToArray())
                        {
                            list.Add(listControlValue);
                        }

                        break;
                    }
                    case EntityType.GameAnalysisMatch:
                        // Matches, clubs and injury codes are added in dictionary enumeration
                        // order and are not sorted here.
                        foreach (KeyValuePair<int, GameAnalysisMatchDictionaryItem> keyValuePair in entityDictionary.GameAnalysisMatchDictionary)
                        {
                            int key = keyValuePair.Key;
                            string value = keyValuePair.Value.Description;
                            list.Add(CreateListControlValue(value, key, supportsDarkMode));
                        }

                        break;

                    case EntityType.GameAnalysisClub:
                        foreach (KeyValuePair<int, GameAnalysisClubDictionaryItem> keyValuePair in entityDictionary.GameAnalysisClubDictionary)
                        {
                            int key = keyValuePair.Key;
                            string value = keyValuePair.Value.Description;
                            list.Add(CreateListControlValue(value, key, supportsDarkMode));
                        }

                        break;

                    case EntityType.InjuryCode:
                        foreach (KeyValuePair<int, InjuryCodeDictionaryItem> keyValuePair in entityDictionary.InjuryCodeDictionary)
                        {
                            var code = CreateListControlValue(supportsDarkMode);

                            int key = keyValuePair.Key;
                            string value = keyValuePair.Value.Description;
                            code.Text = value;
                            code.Value = key;
                            list.Add(code);
                        }

                        break;

                    case EntityType.ConsultationGroup:
                        list = LoadListControlValuesFromDictionary(entityDictionary.ConsultationGroupDictionary, supportsDarkMode);
                        break;

                    case EntityType.Group:
                        // Groups are sorted by Name, and each group's own background and
                        // foreground colors replace the defaults.
                        foreach (FenlaNor.AMS.Metadata.Group group in entityDictionary.GroupDictionary.Values.OrderBy(x => x.Name).ToList())
                        {
                            var code = CreateListControlValue(supportsDarkMode);
                            code.Text = group.Name;
                            code.Value = group.GroupId;
                            code.BackgroundColorArgb = group.BackgroundColor;
                            code.ForegroundColorArgb = group.ForegroundColor;
                            list.Add(code);
                        }

                        break;

                    case EntityType.Consultant:
                        list = LoadListControlValuesFromDictionary(entityDictionary.ConsultantDictionary, supportsDarkMode);
                        break;

                    case EntityType.Surgery:
                        list = LoadListControlValuesFromDictionary(entityDictionary.SurgeonDictionary, supportsDarkMode);
                        break;

                    case EntityType.MedicalEvent:
                        // Only this case and the Roles case read layoutControlDatasource, so it
                        // must be non-null for those entity types.
                        list = LoadListControlValuesFromDictionary(entityDictionary.MedicalEventDictionary, layoutControlDatasource.MainAssessmentPersonId, layoutField, activeOnly, supportsDarkMode);
                        break;

                    case EntityType.SCType:
                        // SC types follow SortOrder. The vivid colors are used normally and the
                        // pastel colors when selected.
                        foreach (SCType scType in entityDictionary.SCTypeDictionary.Values.OrderBy(x => x.SortOrder).ToList())
                        {
                            var code = CreateListControlValue(supportsDarkMode);
                            code.Text = scType.Name;
                            code.Value = scType.TypeId;
                            code.BackgroundColorArgb = scType.ColorVivid;
                            code.ForegroundColorArgb = scType.ColorForecolorVivid;
                            code.SelectedBackgroundColorArgb = scType.ColorPastel;
                            code.SelectedForegroundColorArgb = scType.ColorForecolorPastel;
                            list.Add(code);
                        }

                        break;

                    case EntityType.Roles:
                        {
                            // create a dictionary ordered by the person's name so that the returned list keeps that order
                            var personDictionarySortedByItemValue = GetPersonDictionaryFromLayoutField(entityDictionary, layoutField, currentGroupMembersOnly: false, layoutControlDatasource.LayoutPermission, layoutControlDatasource.LayoutRole2RoleAccess, 
                                                                                                       layoutControlDatasource.UserContext, layoutControlDatasource.DescendantRegionIds, store, pageAction,
                                                                                                       layoutControlDatasource.Layout)
                                                                              .OrderBy(x => x.Value.Person.LastName + ", " + x.Value.Person.FirstName).ToDictionary(x => x.Key, x => x.Value);
                            // The generic overload keeps enumeration order. Building the
                            // dictionary in "LastName, FirstName" order first is what gives the
                            // returned list that order. Passing currentGroupMembersOnly as false
                            // means the date-window check lets every role member through.
                            list = LoadListControlValuesFromDictionary(personDictionarySortedByItemValue, x => x.Person.LastName + ", " + x.Person.FirstName, supportsDarkMode);
                        }
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// Creates a collection of person's named PersonDictionary for matching layoutField.EntityType Roles,
        /// that can be serialized to the client and consumed as part of the Layouts Endpoint call
        /// </summary>
        /// <param name="entityDictionary"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static Dictionary<int, PersonDictionaryItem> GetPersonDictionaryFromLayoutField(EntityDictionary entityDictionary, LayoutField field, bool currentGroupMembersOnly, LayoutPermission layoutPermission,
                                                                                               LayoutRole2RoleAccess[] role2RoleAccess, UserContext userContext, int[] descendantRegionIds, SiteParametersContext store, PageAction pageAction, Layout layout)
        {
            // An empty DefaultStringValue becomes the -1 sentinel, which matches every role below.
            // This differs from GetSelectedRoleIds, which falls back to the accessible role ids.
            int[] roleIds;
            if (String.IsNullOrEmpty(field.DefaultStringValue))
            {
                roleIds = new int[]
                {
                    -1
                };
            }
            else
            {
                string[] s = field.DefaultStringValue.Split('~');
                roleIds = new int[s.Length];
                for (int i = 0; i < s.Length; i++)
                {
                    roleIds[i] = Int32.Parse(s[i], CultureInfo.InvariantCulture);
                }
            }

            // Role ids that the user's role may reach on this field's layout, for the access type
            // derived from the page action and the layout type. Only the IncludeInAssessmentPerson
            // branch uses them.
            var roleIdsFromFormRecord = new HashSet<int>(role2RoleAccess.Where(x => x.RoleFromId == userContext.Role && x.LayoutId == field.LayoutId && x.AccessType == LayoutDataAccess.GetAccessType(pageAction, (LayoutType)layout.LayoutType)).Select(x => x.RoleToId).ToList());
            Dictionary<int, PersonDictionaryItem> personDictionary = new Dictionary<int, PersonDictionaryItem>();
            DateTime currentDateTimeUtc = DateTime.UtcNow;

            // The central-site local time is UTC plus the offset in minutes. For example, 20:00
            // UTC with an offset of 600 gives 06:00 on the next day.
            DateTime currentDateLocal = currentDateTimeUtc.AddMinutes(store.SiteCentralTimeZoneOffsetMinutes);

            foreach (RoleMember roleMember in entityDictionary.RoleMemberDictionary.Values)
            {
                if (roleIds.Contains(-1) || roleIds.Contains(roleMember.RoleId))
                {
                    // Both ends of the date window are inclusive. When currentGroupMembersOnly is
                    // false, every member passes whatever its dates.
                    if ((roleMember.DateStartCentral <= currentDateLocal && roleMember.DateEndCentral >= currentDateLocal) || !currentGroupMembersOnly)
                    {
                        if (field.IncludeInAssessmentPerson) // used for comment fields on this layout
                        {
                            // Starts false, so a user with none of the three permissions gets no
                            // persons in this branch.
                            bool hasPersonRoleRelevantForThisRecordType = false;

                            /*
                             * visible group based on the permission
                             */
                            if (layoutPermission.CanAddGroupsOtherRegions)
                            {
                                // CanAddGroupsOtherRegions checks only the role, in any region.
                                // CanAddGroupsMyRegion is used only without it, and also requires
                                // the member's region to be among descendantRegionIds.
                                hasPersonRoleRelevantForThisRecordType |= roleIdsFromFormRecord.Contains(roleMember.RoleId);
                            }
                            else if (layoutPermission.CanAddGroupsMyRegion)
                            {
                                hasPersonRoleRelevantForThisRecordType |= (descendantRegionIds.Contains(roleMember.RegionId) && roleIdsFromFormRecord.Contains(roleMember.RoleId));
                            }

                            if (layoutPermission.CanViewIfAboutMe)
                            {
                                // CanViewIfAboutMe adds the user's own memberships whatever their
                                // role or region, on top of the checks above.
                                hasPersonRoleRelevantForThisRecordType |= roleMember.PersonId == userContext.User;
                            }

                            if (hasPersonRoleRelevantForThisRecordType)
                            {
                                if (entityDictionary.PersonDictionary.TryGetValue(roleMember.PersonId, out PersonDictionaryItem person))
                                {
                                    // The indexer assignment collapses several memberships of one
                                    // person into a single entry. A member whose person is missing
                                    // from PersonDictionary is skipped.
                                    personDictionary[roleMember.PersonId] = person;
                                }
                            }
                        }
                        else // used for fields of this form such as Prepared By field
                        {
                            // Outside the IncludeInAssessmentPerson case, role id and date window
                            // are the only filters, and no permission checks apply.
                            if (entityDictionary.PersonDictionary.TryGetValue(roleMember.PersonId, out PersonDictionaryItem person))
                            {
                                personDictionary[roleMember.PersonId] = person;
                            }
                        }
                    }
                }
            }
            return personDictionary;
        }

        /// <summary>
        /// allows specialized conversions to be applied to the item in question. using lamba functions passed as parameters
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="getTextFromItem"></param>
        /// <returns></returns>
        private static List<IListItem> LoadListControlValuesFromDictionary<T>(Dictionary<int, T> dictionary, Func<T, string> getTextFromItem, bool supportsDarkMode)
        {
            // Adds items in dictionary enumeration order with no sorting, so callers that need an
            // order must supply an ordered dictionary.
            var list = new List<IListItem>();
            foreach (KeyValuePair<int, T> keyValuePair in dictionary)
            {
                var code = CreateListControlValue(supportsDarkMode);

                int key = keyValuePair.Key;
                string value = getTextFromItem(keyValuePair.Value);
                code.Text = value;
                code.Value = key;
                list.Add(code);
            }

            return list;
        }

        /// <summary>
        /// one entityDictionaryItem is created using the default value, if not already present
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="layoutField"></param>
        private static void LoadDefaultEntityDictionary(Dictionary<int, DescriptionIdDictionaryItem> dictionary, LayoutField layoutField)
        {
            // Example: with DefaultEntityValue 12, the dictionary gains {12: "Unknown"} unless key
            // 12 is already present, in which case nothing changes.
            int defaultEntityId = layoutField.DefaultEntityValue;

            if (!dictionary.ContainsKey(defaultEntityId))
            {
                dictionary.Add(defaultEntityId, new DescriptionIdDictionaryItem(defaultEntityId, "Unknown"));
            }
        }

        private static void LoadDefaultEntityDictionary(Dictionary<int, MedicalEventDictionaryItem> dictionary, LayoutField layoutField)
        {
            int defaultEntityId = layoutField.DefaultEntityValue;

            if (!dictionary.ContainsKey(defaultEntityId))
            {
                // The placeholder uses "Unknown" for both string fields, with the unknown id and
                // unknown date constants.
                dictionary.Add(defaultEntityId, new MedicalEventDictionaryItem(defaultEntityId, "Unknown", "Unknown", FP.UnknownId, FP.UnknownDate));
            }
        }

        #endregion


        #region Comparors
        /// <summary>
        /// Orders persons by FirstName and then by LastName. Passing null persons throws when their
        /// names are read.
        /// </summary>
        internal sealed class ComparerPersonByFirstNameLastName : IComparer<Person>
        {
            int IComparer<Person>.Compare(Person person1, Person person2)
            {
                // The interface method forwards to the private method, which always uses ordinal
                // comparison. Other comparison types go through the static Compare.
                return this.IComparer_Compare(person1, person2);
            }

            private int IComparer_Compare(Person person1, Person person2)
            {
                return Compare(person1, person2, StringComparison.Ordinal);
            }

            public static int Compare(Person person1, Person person2, StringComparison comparisonType)
            {
                // Example: "Ann Lee" and "Ann Kay" tie on first name, so the last names decide,
                // and "Kay" sorts before "Lee".
                int order = String.Compare(person1.FirstName, person2.FirstName, comparisonType);
                if (order == 0)
                {
                    order = String.Compare(person1.LastName, person2.LastName, comparisonType);
                }

                return order;
            }
        }

        internal sealed class ComparerMatchByDateDesc : IComparer<Match>
        {
            int IComparer<Match>.Compare(Match match1, Match match2)
            {
                return this.IComparer_Compare(match1, match2);
            }

            private int IComparer_Compare(Match match1, Match match2)
            {
                // The arguments are swapped relative to the interface call, so later match dates
                // sort first.
                return DateTime.Compare(match2.GetMatchDate(false), match1.GetMatchDate(false));
            }
        }

        internal sealed class ComparerGroupByName : IComparer<Group>
        {
            int IComparer<Group>.Compare(Group group1, Group group2)
            {
                return this.IComparer_Compare(group1, group2);
            }

            private int IComparer_Compare(Group group1, Group group2)
            {
                // Ordinal and case-insensitive, so "alpha" and "Alpha" compare equal.
                return String.Compare(group1.Name, group2.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// sorts codeTypeId, sortOrder, then code text
        /// </summary>
        internal sealed class ComparerCodeByCodeTypeSortOrder : IComparer<Code>
        {
            int IComparer<Code>.Compare(Code code1, Code code2)
            {
                return this.IComparer_Compare(code1, code2);
            }

            private int IComparer_Compare(Code code1, Code code2)
            {
                // Example: code types 5 and 7 give -2, so type 5 sorts first. Within one type,
                // sort orders 1 and 3 give -2 as well. Only when both tie does the
                // case-insensitive text decide.
                int order = code1.CodeTypeId - code2.CodeTypeId;
                if (order == 0)
                {
                    order = code1.SortOrder - code2.SortOrder;
                    if (order == 0)
                    {
                        order = String.Compare(code1.Text, code2.Text, StringComparison.OrdinalIgnoreCase);
                    }
                }

                return order;
            }
        }
        #endregion
    }
}

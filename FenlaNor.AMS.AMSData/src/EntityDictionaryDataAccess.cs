/*
 * Fills the lookup tables of an EntityDictionary (medical events, code types, groups, persons,
 * regions, exercises, tournaments, seasons and series) from IDataAccess, IGADataAccess or IOrm
 * queries, and builds filtered option arrays for combobox fields. Each AddValues method queries
 * one entity kind and writes id-keyed items into the dictionary it is given. Most of them skip ids
 * already present, so calling them again, or with overlapping ids, keeps the first item.
 * AddValuesForMedicalEvents, AddValuesForConsultationGroups and AddValuesForGroups assign through
 * the indexer instead, so a repeated id replaces the earlier item. The two Load methods share no
 * state with the others and only turn a caller-supplied dictionary into parallel arrays.
 */
namespace FenlaNor.AMS.AMSData
{
	using Core;
	using FenlaNor.AMS.Layouts;
	using FenlaNor.AMS.Metadata;
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalneTor.GameAnalysis.EventRef;
    using DalneTor.GameAnalysis.Metadata;
    using DalneTor.Utilities;
    using DalneTor.Metadata;


	/// <summary> <para>
	/// Subset class of DataAccess to provide preselected options to
	/// set up items for the EntityDictionary to be used in producing
	/// AMS reports ... </para>
	/// <para>... but this class may be used also from nonreporting modules. </para>
	/// </summary> 
	public static class EntityDictionaryDataAccess
	{
		#region Code added to implement partial/subset reporting

		/// <summary>
		/// 20090614 - Routine to add MedicalEvent property values to entityDictionary.MedicalEventDictionary
		/// </summary> 
		public static void AddValuesForMedicalEvents(UserContextRoleMember userContextRoleMember, SiteParametersContext store, EntityDictionary entityDictionary, IDataAccess dataAccess, ICollection<int> medicalEventIds)
		{
			// Only the events whose ids are in medicalEventIds are fetched. All injury codes are
			// then loaded once, with just their id, name and abbreviation fields, so that each
			// event can be resolved by a dictionary lookup instead of a query per event.
			MedicalEvent[] medicalEvents = dataAccess.GetCommonMedicalEvents(userContextRoleMember, store, medicalEventIds);

			Dictionary<int, InjuryCode> allInjuryCodesById = dataAccess.GetAllInjuryCodesIntoDictionary(new InjuryCodeFieldIndex[] { InjuryCodeFieldIndex.fldInjuryCode, InjuryCodeFieldIndex.fldName, InjuryCodeFieldIndex.fldAbbreviation });

			MedicalEventDictionaryItem medicalEventDictionaryItem;

			InjuryCode injuryCode;

			string medicalEventDescription;

			string injuryCodeAbbreviation;

			foreach (MedicalEvent medicalEvent in medicalEvents)
			{
				// The description is built in steps. For event 42 whose injury code is found it
				// reads "{date} {code name} [42]"; if the code id is missing from
				// allInjuryCodesById it reads "{date} [42]" and the abbreviation stays empty.
				medicalEventDescription = medicalEvent.InjuryDateTime.ToString(store.DateDayFormatString);

				injuryCodeAbbreviation = string.Empty;

				if (allInjuryCodesById.TryGetValue(medicalEvent.InjuryCodeId, out injuryCode))
				{
					medicalEventDescription = medicalEventDescription + " " + injuryCode.Name;
					injuryCodeAbbreviation = injuryCode.Abbreviation;
				}

				medicalEventDescription = medicalEventDescription + " [" + medicalEvent.MedicalEventId.ToString() + "]";

                medicalEventDictionaryItem = new MedicalEventDictionaryItem(medicalEvent.MedicalEventId, medicalEventDescription, injuryCodeAbbreviation, medicalEvent.PersonId, medicalEvent.InjuryDateTime);

                // Assignment through the indexer, not Add, so an id that is already present is
                // overwritten with the fresh item and never throws.
                entityDictionary.MedicalEventDictionary[medicalEvent.MedicalEventId] = medicalEventDictionaryItem;
			}
		}

		/// <summary>
		/// 20120119 - Routine to load values into combobox and combobox combobox style dropdownlist...
		/// </summary> 
		public static void LoadMedicalEventValuesFromDictionary<T, K>(MedicalEventEntityIdFlags flags, int mainAssessmentPersonId, LayoutField field, Dictionary<int, T> dictionary, Func<T, string> getTextFromItem, Func<T, K> sortOrderFromItem, Func<T, string> getAbbreviationTextFromItem, Func<T, int> getPersonIdFromItem, out string[] texts, out int[] values, out string[] tooltips, out int[] benchmarkBackColorsArgb, out int[] benchmarkForeColorsArgb, out bool[] active)
		{
			// The three flags are independent. P limits items to mainAssessmentPersonId, while N
			// and M each add a fixed list of abbreviations that an item must match.
			bool HasP = ((flags & MedicalEventEntityIdFlags.CurrentPerson) != 0);    //Suggested/Allowed Person
			bool HasN = ((flags & MedicalEventEntityIdFlags.HeadNeckInjuryCodes) != 0);
			bool HasM = ((flags & MedicalEventEntityIdFlags.ConcussionInjuryCodes) != 0);

			List<string> diagnosisAbbreviations = new List<string>();

			if (HasN)
			{
				diagnosisAbbreviations.AddRange(new string[] { "HN1", "HN2", "HNV", "HZN", "NLW" });
			}

			// When both N and M are set the two lists are concatenated, and some abbreviations
			// then appear twice; Contains below is unaffected by the duplicates.
			if (HasM)
			{
				diagnosisAbbreviations.AddRange(new string[] { "HF1", "HF3", "HFD", "HFE", "HFM", "HFS", "HFT", "HFX", "HFZ", "HIB", "HIK", "HIN", "HK1", "HKB", "HKBS", "HKC", "HKCS", "HKES", "HKHS", "HKJ", "HKK", "HKKS", "HKM", "HKNS", "HKZS", "HLJ", "HN1", "HN2", "HNI", "HO1", "HOU", "HV1", "HVE", "HVL", "HVM", "HVN", "HVO", "HVP", "HZN", "HZX", "NH1", "NLW", "NOL", "NZZ" });
			}

			int itemsCount = dictionary.Count;

			// The arrays are sized for the worst case, in which every item passes, and are trimmed
			// after the loop.
			texts = new string[itemsCount];
			values = new int[itemsCount];
			active = new bool[itemsCount];

			int itemsActiveCounter = 0;

			// Items are ordered by descending sort key, so the largest key comes first; the injury
			// code variant below sorts ascending.
			List<KeyValuePair<int, T>> dictionaryItems = dictionary.OrderByDescending(x => sortOrderFromItem(x.Value)).ToList();

			foreach (KeyValuePair<int, T> item in dictionaryItems)
			{
				bool allowed = true;

				// An item is kept only if it passes every active filter. An item is never skipped,
				// and only items that pass advance itemsActiveCounter, so texts, values and active
				// stay aligned index by index.
				if (allowed && HasP)
				{
					int itemPersonId = getPersonIdFromItem(item.Value);

					allowed = allowed && (mainAssessmentPersonId == itemPersonId);
				}

				if (allowed && (HasN || HasM))
				{
					string itemAbbreviation = getAbbreviationTextFromItem(item.Value);

					allowed = allowed && diagnosisAbbreviations.Contains(itemAbbreviation);
				}

				if (allowed)
				{
					texts[itemsActiveCounter] = getTextFromItem(item.Value);
					values[itemsActiveCounter] = item.Key;
					active[itemsActiveCounter] = true;
					checked { ++itemsActiveCounter; }
				}
			}

			// With no flag set every item passes and the counter equals dictionary.Count, so the
			// arrays are already full and need no trimming.
			if (HasP || (HasN || HasM))
			{
				itemsCount = itemsActiveCounter;
				Array.Resize<string>(ref texts, itemsCount);
				Array.Resize<int>(ref values, itemsCount);
				Array.Resize<bool>(ref active, itemsCount);
			}

			// Tooltips and both colour arrays are created with the final length and left at their
			// defaults (null and 0), one slot per kept item.
			tooltips = new string[itemsCount];
			benchmarkBackColorsArgb = new int[itemsCount];
			benchmarkForeColorsArgb = new int[itemsCount];
		}

		/// <summary>
		/// 20100119 - Routine to load values into combobox and combobox combobox style dropdownlist...
		/// </summary>
		public static void LoadInjuryCodeValuesFromDictionary<T, K>(InjuryCodeEntityIdFlags flags, bool IsPsychologicalOnly, Dictionary<int, T> dictionary, Func<T, string> getTextFromItem, Func<T, K> sortOrderFromItem, Func<T, string> getAbbreviationTextFromItem, Func<T, bool> getIsPsychologicalFromItem, Func<T, bool> getIsActiveFromItem, out string[] texts, out int[] values, out string[] tooltips, out int[] benchmarkBackColorsArgb, out int[] benchmarkForeColorsArgb, out bool[] active)
		{
			// Works like LoadMedicalEventValuesFromDictionary, but has no person filter. Instead
			// it first drops inactive items, and then drops non-psychological items when
			// IsPsychologicalOnly is set.
			bool HasN = ((flags & InjuryCodeEntityIdFlags.HeadNeckInjuryCodes) != 0);
			bool HasM = ((flags & InjuryCodeEntityIdFlags.ConcussionInjuryCodes) != 0);

			List<string> diagnosisAbbreviations = new List<string>();

			if (HasN)
			{
				diagnosisAbbreviations.AddRange(new string[] { "HN1", "HN2", "HNV", "HZN", "NLW" });
			}

			if (HasM)
			{
				diagnosisAbbreviations.AddRange(new string[] { "HF1", "HF3", "HFD", "HFE", "HFM", "HFS", "HFT", "HFX", "HFZ", "HIB", "HIK", "HIN", "HK1", "HKB", "HKBS", "HKC", "HKCS", "HKES", "HKHS", "HKJ", "HKK", "HKKS", "HKM", "HKNS", "HKZS", "HLJ", "HN1", "HN2", "HNI", "HO1", "HOU", "HV1", "HVE", "HVL", "HVM", "HVN", "HVO", "HVP", "HZN", "HZX", "NH1", "NLW", "NOL", "NZZ" });
			}

			int itemsCount = dictionary.Count;

			texts = new string[itemsCount];
			values = new int[itemsCount];
			active = new bool[itemsCount];

			int itemsActiveCounter = 0;

			// Ascending order by sort key, the reverse of the medical event list.
			List<KeyValuePair<int, T>> dictionaryItems = dictionary.OrderBy(x => sortOrderFromItem(x.Value)).ToList();

			foreach (KeyValuePair<int, T> item in dictionaryItems)
			{
				// The active check is always applied, so the arrays are trimmed unconditionally
				// after the loop. Example: 10 codes of which 7 are active and no flag set give
				// arrays of length 7.
				bool allowed = getIsActiveFromItem(item.Value);

				if (allowed && IsPsychologicalOnly)
				{
					allowed = allowed && getIsPsychologicalFromItem(item.Value);
				}

				if (allowed && (HasN || HasM))
				{
					string itemAbbreviation = getAbbreviationTextFromItem(item.Value);

					allowed = allowed && diagnosisAbbreviations.Contains(itemAbbreviation);
				}

				if (allowed)
				{
					texts[itemsActiveCounter] = getTextFromItem(item.Value);
					values[itemsActiveCounter] = item.Key;
					active[itemsActiveCounter] = true;
					checked { ++itemsActiveCounter; }
				}
			}

			itemsCount = itemsActiveCounter;
			Array.Resize<string>(ref texts, itemsCount);
			Array.Resize<int>(ref values, itemsCount);
			Array.Resize<bool>(ref active, itemsCount);

			tooltips = new string[itemsCount];
			benchmarkBackColorsArgb = new int[itemsCount];
			benchmarkForeColorsArgb = new int[itemsCount];
		}

		#endregion

		private static string FormatTournamentName(FenlaNor.AMS.Metadata.Tournament tournament)
		{
			// Produces, for example, "League (3 Mar 2014 - 9 Jun 2014)", with both dates in the
			// fixed "d MMM yyyy" pattern rather than the site date format used for medical events.
			return tournament.Name + " (" + tournament.DateStart.ToString("d MMM yyyy") + " - " + tournament.DateEnd.ToString("d MMM yyyy") + ")";
		}

		/// <summary>
		/// 20080927 - Add values
		/// </summary>
		public static void AddValuesForSCTypes(EntityDictionary entityDictionary, IDataAccess dataAccess, ICollection<int> scTypeIds)
		{
			// Whole SCType objects are stored, keyed by TypeId; ids already in the dictionary keep
			// their existing entry.
			foreach (SCType scType in dataAccess.GetSCTypesByIds(scTypeIds))
			{
				if (!entityDictionary.SCTypeDictionary.ContainsKey(scType.TypeId))
					entityDictionary.SCTypeDictionary.Add(scType.TypeId, scType);
			}
		}

		public static void AddValuesForRegion(EntityDictionary entityDictionary, IOrm orm, int regionId)
		{
			// Regions come from the cache RegionManager keeps for this orm, not from a query. Only
			// the regions GetAccessibleRegions returns for regionId are added, each as id plus
			// display text.
			var cachedRegions = RegionManager.GetCache(orm);
			foreach (Region region in cachedRegions.GetAccessibleRegions(regionId, true, true))
			{
				if (!entityDictionary.RegionDictionary.ContainsKey(region.RegionId))
					entityDictionary.RegionDictionary.Add(region.RegionId, new DescriptionIdDictionaryItem(region.RegionId, region.Text));
			}
		}

		/// <summary>
		/// 20080927 - Add values - 20150126 Exercise
		/// </summary>
		public static void AddValuesForSCExercise(EntityDictionary entityDictionary, IDataAccess dataAccess, UserContextRoleMember roleMember, SiteParametersContext store)
		{
			// Unlike the constructor defaults, this asks for every video type and passes an empty
			// PersonIds array. OnlyMeCreatorOrMyPersons stays true, and the site parameter decides
			// whether items of visible creators are included.
			GetExercisesParams parameters = new GetExercisesParams()
			{
				SearchText = null,
				CreatedBy = -1,
				VideoType = VideoType.AllCombined,
				PersonIds = new int[0],
				OrderByFieldIndexes = null,
				OnlyMeCreatorOrMyPersons = true,
				IncludeItemsForCreatorsICanSee = store.SCExercises_AllowAccessToItemsWhenCanSeeCreator
			};
			foreach (SCExercise scExercise in dataAccess.GetExercises(roleMember, store, parameters))
			{
				if (!entityDictionary.SCExerciseDictionary.ContainsKey(scExercise.ExerciseId))
					entityDictionary.SCExerciseDictionary.Add(scExercise.ExerciseId, new SCExerciseDictionaryItem(scExercise));
			}
		}

		public static void AddValuesForConsultationGroups(UserContextRoleMember userContextRoleMember, Dictionary<int, DescriptionIdDictionaryItem> dictionary, IDataAccess dataAccess, SiteParametersContext store, IList<FenlaNor.AMS.Core.CodeId_GroupType> groupTypes, ICollection<int> restrictToGroupIds)
		{
			// Only the group id and name fields are requested, because just those two go into each
			// DescriptionIdDictionaryItem.
			GroupFieldIndex[] groupFieldIndexes = new GroupFieldIndex[] 
			{ GroupFieldIndex.fldGroup,
				GroupFieldIndex.fldName };
			Group[] groups = dataAccess.GetCommonGroups(
							userContextRoleMember,
							store,
							groupFieldIndexes,
							new GetCommonGroupsParams()
							{
								IncludeAncestors = false,
								IncludeDescendants = true,
								GroupTypes = groupTypes == null ? null : groupTypes.ToArray(),
								ActiveOnly = false,
								IncludePastGroups = true,
								IncludeFutureGroups = true,
								RequireMembershipToday = true,
								IncludeRestricedMembership = false,
								GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
								GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
								CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
								GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
								ComparisonField = string.Empty,
								ParentIdShortList = new int[0],
								SearchText = string.Empty
							});

			for (int index = 0; index < groups.Length; ++index)
			{
				Group group = groups[index];
				// A null restrictToGroupIds keeps every returned group. Otherwise only listed ids
				// are written, and they overwrite existing entries.
				if (restrictToGroupIds == null || restrictToGroupIds.Contains(group.GroupId))
					dictionary[group.GroupId] = new DescriptionIdDictionaryItem(group.GroupId, group.Name);
			}
		}

		/// <summary>
		/// Add codeId/codeTypeId (and codeType.dominannColorArgb etc) values for report engine Legends
		/// 20120615 Added filters for CodeIds for CodeTypeIds 79, 92, 158 and 178
		/// </summary>
		public static void AddValuesFromCodeTypes(Dictionary<int, CodeTypeDictionaryItem> codeTypeDictionary, IDataAccess dataAccess, ICollection<int> codeTypeIds, SiteParametersContext store)
		{
			// Only code type ids not yet in codeTypeDictionary are collected. Example: for
			// codeTypeIds {5, 79} with 5 already present, only 79 is queried.
			HashSet<int> filteredCodeTypeIds = new HashSet<int>();

			foreach (int codeTypeId in codeTypeIds)
			{
				if (!codeTypeDictionary.ContainsKey(codeTypeId))
					filteredCodeTypeIds.Add(codeTypeId);
			}

			// Returning here spares both queries when every requested type is already loaded.
			if (filteredCodeTypeIds.Count == 0)
				return;

			Dictionary<int, CodeType> codeTypesInDictionary = dataAccess.GetCodeTypesByCodeTypeIds(new CodeTypeFieldIndex[]{ CodeTypeFieldIndex.fldCodeType, 
				CodeTypeFieldIndex.fldValueType, 
				CodeTypeFieldIndex.fldHasColors }, filteredCodeTypeIds).ToDictionary(x => x.CodeTypeId);

			// All codes of the fetched types arrive in one query and are grouped by CodeTypeId. A
			// type with no codes has no group and gets an empty list below.
			Dictionary<int, List<Code>> codesInDictionary = dataAccess.FindCodesByCodeTypeIds(null, codeTypesInDictionary.Keys).GroupBy(x => x.CodeTypeId).ToDictionary(x => x.Key, x => x.ToList());

            // Ids requested but not returned by GetCodeTypesByCodeTypeIds are absent from
            // codeTypesInDictionary and get no entry at all.
            foreach (int codeTypeId in codeTypesInDictionary.Keys)	//All codeTypes are in this dictionary
            {
				List<Code> codes;

			    if (!codesInDictionary.TryGetValue(codeTypeId, out codes))
				    codes = new List<Code>();

				if (!codeTypeDictionary.ContainsKey(codeTypeId))
				{
					CodeType codeType = codeTypesInDictionary[codeTypeId];

					Dictionary<int, Code> codesById = new Dictionary<int,Code>(codes.Count);

	                foreach (Code code in codes)
	                {
						//20120615 - Filter CodeIds for some CodeTypeIds...
						//Anything other than these CodeTypeIds ends up 'true'...
						bool selected;
						// For the four listed code types each code is kept only if
						// store.GetBooleanValue(code.CodeId) is true. Codes of every other type
						// are always kept.
						switch (code.CodeTypeId)
						{
							case 79:
							case 92:
							case 158:
							case 178:
								selected = store.GetBooleanValue(code.CodeId);
								break;
							default:
								selected = true;
								break;
						}
						if (selected)
							codesById.Add(code.CodeId, code);

	                }

					// The item carries the value type, the surviving codes and the HasColors flag.
					CodeTypeDictionaryItem codevalue = new CodeTypeDictionaryItem(codeTypeId, codeType.ValueType, codesById, codeType.HasColors);
					codeTypeDictionary.Add(codeTypeId, codevalue);
				}
            }
        }

		/// <summary>
		/// Add groupId values for reporting SearchParameters combobox (groupIds as a list)
		/// </summary>
		public static void AddValuesForGroups(UserContextRoleMember userContextRoleMember, Dictionary<int, Group> dictionary, IDataAccess dataAccess, SiteParametersContext store, IList<FenlaNor.AMS.Core.CodeId_GroupType> groupTypes, ICollection<int> restrictToGroupIds)
		{
			// Passing null field indexes asks GetCommonGroups for its default field set, because
			// whole Group objects are stored here instead of id and name items. The other options
			// match AddValuesForConsultationGroups.
			Group[] groups = dataAccess.GetCommonGroups(
							userContextRoleMember,
							store,
							null,
							new GetCommonGroupsParams()
							{
								GroupTypes = groupTypes == null ? null : groupTypes.ToArray(),
								ActiveOnly = false,
								IncludePastGroups = true,
								IncludeFutureGroups = true,
								RequireMembershipToday = true,
								IncludeRestricedMembership = false,
								IncludeAncestors = false,
								IncludeDescendants = true,
								GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
								GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
								CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
								GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
								ComparisonField = string.Empty,
								ParentIdShortList = new int[0],
								SearchText = string.Empty
							});

			for (int index = 0; index < groups.Length; ++index)
			{
				Group group = groups[index];
				// Same rule as for consultation groups: a null restriction keeps all groups, and
				// existing ids are overwritten.
				if (restrictToGroupIds == null || restrictToGroupIds.Contains(group.GroupId))
					dictionary[group.GroupId] = group;
			}
		}

		/// <summary> 20100330 - Tournament.TournamentTypeId dictionary (aka Matches, MatchListings) </summary> 
		public static void AddValuesForTournamentType(EntityDictionary entityDictionary, IOrm orm)
		{
            // Only id and name are loaded, which is all the dictionary item needs.
            TournamentTypeFieldIndex[] tournamentTypeFieldIndexes = { TournamentTypeFieldIndex.fldTournamentTypeId,
                TournamentTypeFieldIndex.fldName };

            TournamentType[] tournamentTypes = TournamentTypeOrm.FindAll(orm, tournamentTypeFieldIndexes, null, null, -1);

            foreach (TournamentType tournamentType in tournamentTypes)
            {
                if (!entityDictionary.TournamentTypeDictionary.ContainsKey(tournamentType.TournamentTypeId))
                    entityDictionary.TournamentTypeDictionary.Add(
                        tournamentType.TournamentTypeId, 
						new DescriptionIdDictionaryItem(tournamentType.TournamentTypeId, tournamentType.Name));
            }
		}

		/// <summary>
		/// Tournament.TournamentId dictionary: id and name of every tournament, or only of the
		/// given ids; tournaments already present are kept.
		/// </summary>
		public static void AddValuesForTournaments(EntityDictionary entityDictionary, IDataAccess dataAccess, ICollection<int> restrictToTournamentIds)
		{
			// restrictToTournamentIds goes straight to the query, and results come back ordered by
			// name.
			Tournament[] tournaments = dataAccess.GetTournamentsByTournamentIds(
				new TournamentFieldIndex[] { TournamentFieldIndex.fldTournament, TournamentFieldIndex.fldName },
				restrictToTournamentIds,
				new TournamentFieldIndex[] { TournamentFieldIndex.fldName });

			foreach (Tournament tournament in tournaments)
			{
				if (!entityDictionary.TournamentDictionary.ContainsKey(tournament.TournamentId))
					entityDictionary.TournamentDictionary.Add(
						tournament.TournamentId,
						new DescriptionIdDictionaryItem(tournament.TournamentId, tournament.Name));
			}
		}

		/// <summary>
		/// Person dictionary for role fields: the persons the role member may see who hold one of
		/// roleIds. For the roles in groupMemberRoleIds only current group members count; those
		/// persons are marked as current group members. A non-null restrictToPersonIds keeps only
		/// the persons listed there. Persons already present are kept.
		/// </summary>
		public static void AddValuesPersonRoleMember(IDataAccess dataAccess, UserContextRoleMember roleMember, SiteParametersContext store,
			ICollection<int> roleIds, ICollection<int> groupMemberRoleIds, ICollection<int> restrictToPersonIds, EntityDictionary entityDictionary)
		{
			// roleIds is split into two disjoint sets, with group member roles taking precedence.
			// Example: roleIds {1, 2} and groupMemberRoleIds {2, 3} give groupRoleIds {2, 3} and
			// otherRoleIds {1}, so role 3 is queried even though roleIds lacks it. roleIds must
			// not be null.
			HashSet<int> groupRoleIds = groupMemberRoleIds == null ? new HashSet<int>() : new HashSet<int>(groupMemberRoleIds);
			HashSet<int> otherRoleIds = new HashSet<int>(roleIds.Where(x => !groupRoleIds.Contains(x)));

			// An empty set skips its query instead of sending an empty role list.
			Person[] groupMembers = groupRoleIds.Count == 0 ? new Person[0] : GetPersonsWithRoles(dataAccess, roleMember, store, groupRoleIds, true);
			Person[] others = otherRoleIds.Count == 0 ? new Person[0] : GetPersonsWithRoles(dataAccess, roleMember, store, otherRoleIds, false);
			HashSet<int> groupMemberIds = new HashSet<int>(groupMembers.Select(x => x.PersonId));

			// Group members come first, but the flag comes from groupMemberIds. A person found by
			// both queries is therefore added once and marked as a group member whichever list
			// reaches them.
			foreach (Person person in groupMembers.Concat(others))
			{
				if (restrictToPersonIds != null && !restrictToPersonIds.Contains(person.PersonId))
					continue;
				if (!entityDictionary.PersonDictionary.ContainsKey(person.PersonId))
					entityDictionary.PersonDictionary.Add(person.PersonId, new PersonDictionaryItem(person, groupMemberIds.Contains(person.PersonId)));
			}
		}

		/// <summary>
		/// Both queries differ only in roleIds and whether current group membership is required.
		/// Both require a current role, include the caller, and pass Genders {-1} with an empty
		/// region set.
		/// </summary>
		private static Person[] GetPersonsWithRoles(IDataAccess dataAccess, UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> roleIds, bool currentGroupRequired)
		{
			return dataAccess.GetCommonPersons(roleMember, store,
				new GetCommonPersonsParams()
				{
					PersonIds = null,
					RoleIds = roleIds,
					RegionIds = new HashSet<int>(),
					SearchText = string.Empty,
					Genders = new int[] { -1 },
					CurrentRoleRequired = true,
					CurrentGroupRequired = currentGroupRequired,
					HideAthletesInNoGroups = false,
					IncludeSoundEx = false,
					IncludeSelf = true,
					GroupIds = null
				}, null, null);
		}

		/// <summary> 20100321 - Season.SeasonId dictionary </summary> 
		public static void AddValuesForSeasons(EntityDictionary entityDictionary, IGADataAccess gADataAccess, ICollection<int> restrictToSeasonIds)
		{
            // Only id and name are loaded, and seasons come back ordered by their sort order
            // field.
            Season[] seasons = gADataAccess.GetSeasonsBySeasonIds(
                new SeasonFieldIndex[]{ SeasonFieldIndex.fldSeason, 
                    SeasonFieldIndex.fldName },
                restrictToSeasonIds,
                false,
                new SeasonFieldIndex[]{ SeasonFieldIndex.fldSortOrder });

            foreach (Season season in seasons)
			{
				if (!entityDictionary.SeasonDictionary.ContainsKey(season.SeasonId))
                    entityDictionary.SeasonDictionary.Add(
                        season.SeasonId, 
						new DescriptionIdDictionaryItem(season.SeasonId, season.Name));
			}
		}

		/// <summary> 20100321 - Series.SeriesId dictionary (aka Competition, Tournaments, CompetitionGroups) </summary> 
		public static void AddValuesForSeries(EntityDictionary entityDictionary, IGADataAccess gADataAccess, ICollection<int> restrictToSeriesIds)
		{
			// Same pattern as the seasons query: id and name only, ordered by sort order, and ids
			// already present are kept.
			Series[] seriess = gADataAccess.GetSeriessBySeriesIds(
                new SeriesFieldIndex[]{ SeriesFieldIndex.fldSeries, 
                    SeriesFieldIndex.fldName },
                restrictToSeriesIds,
                false,
                new SeriesFieldIndex[]{ SeriesFieldIndex.fldSortOrder });

			foreach (Series series in seriess)
			{
				if (!entityDictionary.SeriesDictionary.ContainsKey(series.SeriesId))
                    entityDictionary.SeriesDictionary.Add(
                        series.SeriesId, 
						new DescriptionIdDictionaryItem(series.SeriesId, series.Name));
			}
		}
	}
}

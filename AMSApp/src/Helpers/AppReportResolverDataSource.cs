using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Xamarin.Forms;
using DalneTor;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.MatchView;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Every field is assigned once in the constructor and only read afterwards, so an instance
    /// keeps the user context, the two stores and the sub-group setting it was built with for its
    /// whole life.
    /// </summary>
    public class AppReportResolverDataSource : IReportResolverDataSource
    { 
        #region Parameters and constructor
        /// <summary>
        /// Supplies the user context, the store settings read by LoadGroups and
        /// LoadRoleMemberships, and the container handed to GetDataOnDemandHelper when match data
        /// has to be fetched.
        /// </summary>
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Read only by LoadGroupMembers, where it is passed to GroupManagerDal.AccessibleGroupIds
        /// when each requested group is expanded into the group ids whose members count for it.
        /// </summary>
        bool _includeSubGroupMembers;
        /// <summary>
        /// General store: persons, groups, codes, layouts, roles, assessments, conversations,
        /// stored files and the other non match entities are read through it or its Orm.
        /// </summary>
        IDataAccess _dataAccess;
        /// <summary>
        /// Game analysis store: clubs, matches, seasons, series, venues, officials, players,
        /// rounds, transactions, summary seconds, match players and cricket summaries come from it.
        /// </summary>
        IGADataAccess _gaDataAccess;
        /// <summary>
        /// Gives the current user's id, compared with CreatorId and attached person ids for
        /// assessment visibility, and the role and region used for permission and conversation
        /// lookups.
        /// </summary>
        UserContext _userContext;
        /// <summary>
        /// Only passed on to GetDataOnDemandHelper when requested matches have no local rows.
        /// </summary>
        IReachability _reachability;
        bool _isCricket;

        public AppReportResolverDataSource(DbAccessLayerContainer dalContainer, IDataAccess dal, IGADataAccess gaDataAccess, bool includeSubGroupMembers, IReachability reachability)
        {
            _reachability = reachability;
            _dalContainer = dalContainer;
            // The field keeps the UserContext object present at construction; LoadGroups and
            // LoadRoleMemberships also read _dalContainer.UserContext directly for the store, so a
            // later replacement of the container's context would split the two sources.
            _userContext = dalContainer.UserContext;
            _dataAccess = dal;
            _gaDataAccess = gaDataAccess;
            _includeSubGroupMembers = includeSubGroupMembers;
            _isCricket = MenuHelper.IsCricket(AppProductParams.GetProductParams(dal, _dalContainer.UserContext.Region), Resolver.Resolve<IPlatformApp>());
        }

        #endregion

        #region Interface

        public void CloseGADB()
        {
        }

        /// <summary>
        /// Returns empty text for every person and date; the other injury text lookups below behave
        /// the same way.
        /// </summary>
        public string GetInjuryCodeTexts(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        public string GetInjuryDates(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        public string GetInjuryPlans(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        public string GetInjuryRestrictionsNotes(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        /// <summary>
        /// Reports InjuryStatus.NotSet for any medical event or date, and GetInjuryStatusByPerson
        /// does the same per person.
        /// </summary>
        public InjuryStatus GetInjuryStatusByMedicalEvent(int medicalEventId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return InjuryStatus.NotSet;
        }

        public InjuryStatus GetInjuryStatusByPerson(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return InjuryStatus.NotSet;
        }

        /// <summary>
        /// Counts no days in any zone for any input; the per person variant below also returns 0.
        /// </summary>
        public int GetInjuryStatusDaysInZoneByMedicalEvent(int medicalEventId, InjuryStatus status, DateTime startDate, DateTime endDate, bool showSummary, bool showDetail, SiteParametersContext siteParams)
        {
            return 0;
        }

        public int GetInjuryStatusDaysInZoneByPerson(int personId, InjuryStatus status, DateTime startDate, DateTime endDate, bool showSummary, bool showDetail, SiteParametersContext siteParams)
        {
            return 0;
        }

        public string GetInjuryStatusTextByMedicalEvent(int medicalEventId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        public string GetInjuryStatusTextByPerson(int personId, DateTime asAtDate, SiteParametersContext siteParams)
        {
            return string.Empty;
        }

        /// <summary>
        /// An empty IOSAssessmentEntrySyncSpecificGroupIds preference (the groups picked in the group
        /// settings) gives every group. Otherwise only the listed groups are returned.
        /// </summary>
        public Group[] LoadAllGroups()
        {
            IList<int> groupAccessIds = new PersonPreferenceHelper(_dataAccess, _userContext).GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);
            if (groupAccessIds.Count == 0)
            {
                // Reads every group row with no role, membership or region check, unlike the Group
                // condition branch of LoadGroups, which goes through GetCommonGroups.
                return GroupOrm.FindAll(_dataAccess.Orm).ToArray();
            }
            // Only the ids listed in the preference are requested; an id with no stored group
            // simply produces nothing.
            return _dataAccess.GetGroupsByGroupIds(null, groupAccessIds).ToArray();
        }

        /// <summary>
        /// Passes personIds straight to GetPersonsByPersonIds with a null first argument and does
        /// no reordering, so the result is not aligned to personIds by this method.
        /// </summary>
        public Person[] LoadAllPersons(int[] personIds)
        {
            DateTime s = DateTime.UtcNow;
            var items = _dataAccess.GetPersonsByPersonIds(null, personIds).ToArray();
            DateTime f = DateTime.UtcNow;
            return items;
        }

        /// <summary>
        /// Works entirely in memory: it reads every assessment and every attached person row, keeps
        /// those passing the layout access lists and the layout id list, applies the person join
        /// filter, and sorts them. The condition never filters rows, so conditionFullyApplied comes
        /// back false for every input. The caller's LoadAssessments overloads take the returned
        /// order as their output order.
        /// </summary>
        private static IList<AssessmentRow> BuildAssessmentSql(IDataAccess db, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, UserContext roleMember, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
            ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds, out bool conditionFullyApplied)
        {
            LayoutFilter layoutFilter = null;
            if (layoutIds == null)
            {
                // A null layoutIds becomes the single entry array {-1}, the marker the id filter
                // further down checks for to mean no layout restriction; layoutFilter stays null,
                // so the access stage also keeps every assessment.
                layoutIds = new int[1] { -1 };
            }
            else
            {
                // With layoutIds given, each assessment must pass one of the three access lists
                // built here; an empty layoutIds yields three empty lists, so no assessment passes
                // and the result is empty.
                layoutFilter = BuildLayoutSqlCondition(layoutIds, layoutAccessFlags);
            }

            conditionFullyApplied = false;
            if (condition != null)
            {
                // no support for conditions on assessments yet
                conditionFullyApplied = false;
            }

            // Every AssessmentFieldPerson row is read once and bucketed by AssessmentId, so each
            // assessment finds its persons with one dictionary lookup instead of a scan of all
            // rows.
            AssessmentFieldPerson[] AfpItems = AssessmentFieldPersonOrm.FindAll(db.Orm);
            Dictionary<int, List<AssessmentFieldPerson>> AfpMap = new Dictionary<int, List<AssessmentFieldPerson>>();
            foreach (AssessmentFieldPerson AssessmentFieldPerson in AfpItems)
            {
                List<AssessmentFieldPerson> AssessmentFieldPersons;
                if (!AfpMap.TryGetValue(AssessmentFieldPerson.AssessmentId, out AssessmentFieldPersons))
                {
                    AssessmentFieldPersons = new List<AssessmentFieldPerson>();
                    AfpMap.Add(AssessmentFieldPerson.AssessmentId, AssessmentFieldPersons);
                }
                AssessmentFieldPersons.Add(AssessmentFieldPerson);
            }
            IList<AssessmentRow> assessmentRows = new List<AssessmentRow>();
            // The bucket is looked up with Assessment.TestId, so the persons attached to an
            // assessment are the rows whose AssessmentId equals its TestId.
            foreach (Assessment Assessment in AssessmentOrm.FindAll(db.Orm))
            {
                List<AssessmentFieldPerson> AssessmentFieldPersons;
                if (!AfpMap.TryGetValue(Assessment.TestId, out AssessmentFieldPersons))
                {
                    // An assessment without attached persons gets a fresh empty list, so
                    // AssessmentFieldPersons is never null afterwards; the about-me check and the
                    // Person join then simply find no match.
                    AssessmentFieldPersons = new List<AssessmentFieldPerson>();
                }

                bool include;
                if (layoutFilter == null)
                {
                    include = true;
                }
                else
                {
                    // The three checks run in order and each is skipped once include is true, so a
                    // layout listed in several access lists needs to pass only one of them.
                    include = false;
                    // A layout with either group view flag or Existence lands in AlwaysLayoutIds,
                    // so any assessment on it passes here regardless of creator or subject.
                    if (!include && layoutFilter.AlwaysLayoutIds.Contains(Assessment.AssessmentLayoutId))
                    {
                        include = true;
                    }
                    // Created-by-me passes only when the assessment's CreatorId equals the current
                    // user's id from the user context.
                    if (!include && layoutFilter.OnlyIfCreatedByMeLayoutIds.Contains(Assessment.AssessmentLayoutId))
                    {
                        if (Assessment.CreatorId == roleMember.User)
                        {
                            include = true;
                        }
                    }
                    // About-me passes when any attached person's PersonId equals the current
                    // user's id; the scan stops at the first match.
                    if (!include && layoutFilter.OnlyIfAboutMeLayoutIds.Contains(Assessment.AssessmentLayoutId))
                    {
                        foreach (var AssessmentFieldPerson in AssessmentFieldPersons)
                        {
                            if (AssessmentFieldPerson.PersonId == roleMember.User)
                            {
                                include = true;
                                break;
                            }
                        }
                    }
                }

                if (include)
                {
                    assessmentRows.Add(new AssessmentRow() { Assessment = Assessment, AssessmentFieldPersons = AssessmentFieldPersons });
                }
            }

            // Skipped only for the {-1} marker; a caller that passes exactly {-1} as layoutIds
            // gets the same no-restriction treatment here, although the access lists above were
            // built from it.
            if (layoutIds.Length != 1 || layoutIds[0] != -1)
            {
                // Each surviving row's layout id must appear in layoutIds; Contains scans the
                // array linearly for every row.
                assessmentRows = assessmentRows.Where(x =>
                {
                    return layoutIds.Contains(x.Assessment.AssessmentLayoutId);
                }).ToList();
            }
            
            // Person filtering runs last, on the list already reduced by the layout checks.
            assessmentRows = ApplyPersonCondition(assessmentRows, personJoinFields, personIds, AssessmentMetadata.Invariant);

            // Newest TestDate first; rows with equal TestDate are ordered by newest
            // DateModifiedUTC. Example: tests dated on the 3rd and the 1st come out 3rd then 1st,
            // and two on the 3rd are ordered by their modification times, latest first.
            return assessmentRows.OrderByDescending(x => x.Assessment.TestDate).ThenByDescending(p => p.Assessment.DateModifiedUTC).ToList();
        }

        /// <summary>
        /// Keeps the items where any listed record field holds one of personIds. The filter is
        /// skipped and the input list returned when personIds or personFieldIndexes is null,
        /// personFieldIndexes is empty, or any index lies outside the metadata's field count.
        /// Example: indexes {2, 4} with personIds {7} keep an item whose field 2 or field 4 reads
        /// 7.
        /// </summary>
        private static IList<T> ApplyPersonCondition<T>(IList<T> items, int[] personFieldIndexes, int[] personIds, RecordInvariantMetadata invariantMetadata, Func<T, RecordData> getRecordData)
        {
            if (personIds != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
            {
                var f = invariantMetadata.Fields;
                bool validIndexes = true;
                foreach (int personFieldIndex in personFieldIndexes)
                {
                    // One bad index, such as -1 or Fields.Count, disables the whole filter rather
                    // than dropping just that index, so every item comes back.
                    if (personFieldIndex < 0 || personFieldIndex >= f.Count)
                    {
                        validIndexes = false;
                        break;
                    }
                }

                if (validIndexes)
                {
                    // Capacity is the input count, the most that can be kept.
                    var results = new List<T>(items.Count);
                    foreach (T item in items)
                    {
                        bool include = false;
                        foreach (int personFieldIndex in personFieldIndexes)
                        {
                            // A non-null but empty personIds keeps nothing. getRecordData runs
                            // once per index tested, and personIds.Contains is a linear scan, so
                            // cost grows with items times indexes times person ids.
                            if (personIds.Contains(getRecordData(item).GetInt32(personFieldIndex)))
                            {
                                include = true;
                                break;
                            }
                        }
                        if (include)
                        {
                            results.Add(item);
                        }
                    }

                    return results;
                }
            }

            // The caller receives the very list it passed in, not a copy.
            return items;
        }

        /// <summary>
        /// Sentinel for the Person join (any attached person). It is negative so it can never collide with a real field index.
        /// </summary>
        private const int PersonAnyFieldIndex = -2;

        /// <summary>
        /// Assessment version of the person filter. Each join field maps to a record field index:
        /// Person uses the attached AssessmentFieldPerson rows, Creator reads field 5 and
        /// Modifier reads field 6. Any unknown join field disables the whole filter, and every row
        /// is returned.
        /// </summary>
        private static IList<AssessmentRow> ApplyPersonCondition(IList<AssessmentRow> items, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds, RecordInvariantMetadata invariantMetadata)
        {
            // A null personIds keeps every row, while a non-null empty one removes every row,
            // because no attached person or record field can match it.
            if (personIds != null && personJoinFields != null && personJoinFields.Length > 0)
            {
                int[] personFields = new int[personJoinFields.Length];
                bool validIndexes = true;
                for (int j = 0; j < personJoinFields.Length; j++)
                {
                    switch (personJoinFields[j])
                    {
                        case ReportResolverAssessmentPersonJoinField.Person:
                            personFields[j] = PersonAnyFieldIndex;
                            break;
                        case ReportResolverAssessmentPersonJoinField.Creator:
                            personFields[j] = 5;
                            break;
                        case ReportResolverAssessmentPersonJoinField.Modifier:
                            personFields[j] = 6;
                            break;
                        default:
                            // The loop still visits the remaining join fields after an unknown
                            // value, but validIndexes stays false, so the filtering block is
                            // skipped entirely.
                            validIndexes = false;
                            break;
                    }
                }

                if (validIndexes)
                {
                    var results = new List<AssessmentRow>(items.Count);
                    foreach (AssessmentRow row in items)
                    {
                        bool include = false;
                        // Join fields are tried in the given order and the first match ends the
                        // loop. Example: joins {Person, Creator} with personIds {7} keep a row if
                        // any attached person is 7, or else if record field 5 reads 7.
                        foreach (int personField in personFields)
                        {
                            // For the Person join, a match on any attached person keeps the row. If none
                            // match, the loop goes on to the next join field, so control never
                            // falls through to the RecordData lookup with the sentinel index.
                            if (personField == PersonAnyFieldIndex)
                            {
                                // The attached person list is never null for rows built by
                                // BuildAssessmentSql, which gives every row at least an empty
                                // list.
                                foreach (int assessmentFieldPersonPersonId in row.AssessmentFieldPersons.Select(x => x.PersonId).ToList())
                                {
                                    if (personIds.Contains(assessmentFieldPersonPersonId))
                                    {
                                        include = true;
                                        break;
                                    }
                                }
                                if (!include)
                                {
                                    continue;
                                }

                                // Leaves the join loop once a Person match has set include, so no
                                // record field is read for that row.
                                break;
                            }
                            
                            {
                                // Reached only for the Creator or Modifier join, so personField is
                                // 5 or 6 here.
                                if (personIds.Contains(row.Assessment.RecordData.GetInt32(personField)))
                                {
                                    include = true;
                                    break;
                                }
                            }
                        }
                        if (include)
                        {
                            results.Add(row);
                        }
                    }

                    return results;
                }
            }
            return items;
        }

        /// <summary>
        /// Holds three independent access lists. The constructor starts each as an empty List, and
        /// BuildLayoutSqlCondition replaces only the lists that receive entries, so none is null
        /// for a filter built there.
        /// </summary>
        public class LayoutFilter
        {
            public LayoutFilter()
            {
                AlwaysLayoutIds = new List<int>();
                OnlyIfAboutMeLayoutIds = new List<int>();
                OnlyIfCreatedByMeLayoutIds = new List<int>();
            }

            public IList<int> AlwaysLayoutIds { get; set; }
            /// <summary>
            /// Layouts whose assessments pass only when their CreatorId equals the current user's
            /// id.
            /// </summary>
            public IList<int> OnlyIfCreatedByMeLayoutIds { get; set; }
            /// <summary>
            /// Layouts whose assessments pass only when one of their attached persons is the
            /// current user.
            /// </summary>
            public IList<int> OnlyIfAboutMeLayoutIds { get; set; }
        }

        /// <summary>
        /// Splits layoutIds into the three access lists by their matching flags. A layout can
        /// appear in more than one list. layoutAccessFlags must be at least as long as layoutIds,
        /// because it is indexed in parallel. Each buffer is sized to the worst case and then
        /// trimmed to its count. For example, 3 layouts with only one group view flag yield an
        /// AlwaysLayoutIds of length 1.
        /// </summary>
        public static LayoutFilter BuildLayoutSqlCondition(int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags)
        {
            var layoutFilter = new LayoutFilter();
            var alwaysLayoutIds = new int[layoutIds.Length];
            var alwaysLayoutIdCount = 0;
            var layoutOnlyIfCreatedByMeIds = new int[layoutIds.Length];
            var layoutOnlyIfCreatedByMeIdCount = 0;
            var layoutOnlyIfAboutMeIds = new int[layoutIds.Length];
            var layoutOnlyIfAboutMeIdCount = 0;
            for (int i = 0; i < layoutIds.Length; i++)
            {
                int layoutId = layoutIds[i];
                // Indexing in step throws IndexOutOfRangeException when layoutAccessFlags is
                // shorter than layoutIds.
                ReportLayoutAccessFlags accessFlags = layoutAccessFlags[i];

                // Either group view flag or Existence alone is enough. Example: Existence with
                // CanViewIfAboutMe puts the layout both here and in the about-me list, and 3
                // layouts where only one carries such a flag leave a count of 1.
                if ((accessFlags & ReportLayoutAccessFlags.CanViewGroupsOtherRegions) != 0 || (accessFlags & ReportLayoutAccessFlags.CanViewGroupsMyRegion) != 0 || (accessFlags & ReportLayoutAccessFlags.Existence) != 0)
                {
                    alwaysLayoutIds[alwaysLayoutIdCount] = layoutId;
                    alwaysLayoutIdCount++;
                }
                if ((accessFlags & ReportLayoutAccessFlags.CanViewIfCreatedByMe) != 0)
                {
                    layoutOnlyIfCreatedByMeIds[layoutOnlyIfCreatedByMeIdCount] = layoutId;
                    layoutOnlyIfCreatedByMeIdCount++;
                }
                if ((accessFlags & ReportLayoutAccessFlags.CanViewIfAboutMe) != 0)
                {
                    layoutOnlyIfAboutMeIds[layoutOnlyIfAboutMeIdCount] = layoutId;
                    layoutOnlyIfAboutMeIdCount++;
                }
            }

            // A zero count leaves the constructor's empty List in place; otherwise the trimmed
            // array is assigned, so a property may hold a fixed size array, which supports
            // Contains through IList<int> but not Add or Remove.
            if (alwaysLayoutIdCount > 0)
            {
                Array.Resize(ref alwaysLayoutIds, alwaysLayoutIdCount);
                layoutFilter.AlwaysLayoutIds = alwaysLayoutIds;
            }
            if (layoutOnlyIfCreatedByMeIdCount > 0)
            {
                Array.Resize(ref layoutOnlyIfCreatedByMeIds, layoutOnlyIfCreatedByMeIdCount);
                layoutFilter.OnlyIfCreatedByMeLayoutIds = layoutOnlyIfCreatedByMeIds;
            }
            if (layoutOnlyIfAboutMeIdCount > 0)
            {
                Array.Resize(ref layoutOnlyIfAboutMeIds, layoutOnlyIfAboutMeIdCount);
                layoutFilter.OnlyIfAboutMeLayoutIds = layoutOnlyIfAboutMeIds;
            }
            return layoutFilter;
        }

        /// <summary>
        /// Pairs an assessment with its attached person rows so filtering and sorting keep them
        /// together until LoadAssessments splits them into parallel arrays.
        /// </summary>
        private class AssessmentRow
        {
            public Assessment Assessment;
            public List<AssessmentFieldPerson> AssessmentFieldPersons;
        }

        /// <summary>
        /// Returns no audits and reports neither flag, whatever the condition or person arguments.
        /// </summary>
        public Audit[] LoadAudits(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            conditionFullyApplied = false;
            anyConditionApplied = false;
            return new Audit[] { };
        }

        /// <summary>
        /// The result is parallel to benchmarkSetIds: slot i holds the benchmarks of set i, or null
        /// when none were found, never an empty array. A repeated set id gets its own copy in each
        /// of its slots, and each id rescans the whole fetched list.
        /// </summary>
        public Benchmark[][] LoadBenchmarkSets(int[] benchmarkSetIds)
        {
            var benchmarks = _dataAccess.GetBenchmarksByBenchmarkSetIds(benchmarkSetIds);
            var results = new Benchmark[benchmarkSetIds.Length][];
            // One scratch list is reused for every id; ToArray copies it before the next Clear, so
            // earlier slots are unaffected.
            var results2 = new List<Benchmark>(2);
            for (int i = 0; i < benchmarkSetIds.Length; i++)
            {
                int id = benchmarkSetIds[i];

                results2.Clear();
                foreach (var item in benchmarks)
                {
                    if (item.BenchmarkSetId != id)
                    {
                        continue;
                    }
                    results2.Add(item);
                }

                // Skipping an empty set leaves its slot null, so callers must tell a missing set
                // from a set with benchmarks by a null check.
                if (results2.Count > 0)
                {
                    results[i] = results2.ToArray();
                }
            }
            return results;
        }

        /// <summary>
        /// Reads every club with the requested field indexes and no id filter or sort, unlike the
        /// overload taking clubIds, which sorts by Name.
        /// </summary>
        public Club[] LoadClubs(ClubFieldIndex[] clubFieldIndexes)
        {
            return ClubOrm.FindAll(_gaDataAccess.Orm, clubFieldIndexes);
        }

        /// <summary>
        /// Both outputs are parallel to codeTypeIds. An id with no code type leaves both slots
        /// null; a found type gets every code of that type, possibly as an empty array. Example:
        /// ids {3, 9} where only type 3 exists give codeTypes {type 3, null} and codes {codes of
        /// type 3, null}.
        /// </summary>
        public void LoadCodeTypes(int[] codeTypeIds, out CodeType[] codeTypes, out Code[][] codes)
        {
            // Every code type and every code are read up front and then matched to each requested
            // id in memory.
            var codeTypesFound = CodeTypeOrm.FindAll(_dataAccess.Orm).Where(x => codeTypeIds.Contains(x.CodeTypeId)).ToArray();

            var codesFound = CodeOrm.FindAll(_dataAccess.Orm);

            codeTypes = new CodeType[codeTypeIds.Length];
            codes = new Code[codeTypeIds.Length][];

            List<Code> codes2 = new List<Code>(4);

            for (int i = 0; i < codeTypeIds.Length; i++)
            {
                int id = codeTypeIds[i];

                codeTypes[i] = null;
                codes[i] = null;

                foreach (var item in codeTypesFound)
                {
                    if (item.CodeTypeId != id)
                    {
                        continue;
                    }
                    codeTypes[i] = item;
                    // Breaking at the first match means only one code type fills the slot even if
                    // several rows share the id.
                    break;
                }

                if (codeTypes[i] != null)
                {
                    codes2.Clear();
                    foreach (var item in codesFound)
                    {
                        if (item.CodeTypeId != id)
                        {
                            continue;
                        }
                        codes2.Add(item);
                    }
                    // Codes are attached only when their type row was found, so codes whose type
                    // id is requested but has no type row are not returned.
                    codes[i] = codes2.ToArray();
                }
            }
        }

        /// <summary>
        /// Three cases: no condition returns LoadAllGroups with conditionFullyApplied true; a Group
        /// condition returns groups visible to the current role member through GetCommonGroups, cut
        /// to the condition ids and, when the sync preference lists groups, to those too; any other
        /// condition falls back to LoadAllGroups with both flags false.
        /// </summary>
        public Group[] LoadGroups(ReportBreakdownConditionParsed condition, ReportEnvironment environment, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            DateTime s = DateTime.UtcNow;
            Group[] groups = new Group[0];

            if (condition == null)
            {
                anyConditionApplied = false;
                conditionFullyApplied = true;
                groups = LoadAllGroups();
            }
            else if (condition.IdType == ReportBreakdownType.Group)
            {
                // The store settings feed the sensitivity and visibility options passed to
                // GetCommonGroups below.
                SiteParametersContext store = _dalContainer.UserContext.GetStore();
                anyConditionApplied = true;
                conditionFullyApplied = true;

                IList<int> groupAccessIds = new PersonPreferenceHelper(_dataAccess, _userContext).GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);

                // Unlike LoadAllGroups, this path starts from the groups the current role member
                // can see, with descendants, past and future groups included and only active
                // groups kept.
                var commonGroups = _dataAccess.GetCommonGroups(_userContext.ToRoleMember(), store, null, new GetCommonGroupsParams()
                {
                    RequireMembershipToday = false,
                    IncludeRestricedMembership = false,
                    IncludeAncestors = false,
                    IncludeDescendants = true,
                    IncludePastGroups = true,
                    IncludeFutureGroups = true,
                    ActiveOnly = true,
                    GroupTypes = new CodeId_GroupType[] { CodeId_GroupType.AllCombined },
                    GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                    GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                    CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                    GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember
                });

                // Example: condition ids {1, 2, 3} and preference {2, 3, 5} leave {2, 3}; an empty
                // preference leaves the condition ids {1, 2, 3} unchanged.
                HashSet<int> restrictTo = new HashSet<int>(condition.Ids);

                if (groupAccessIds.Count != 0)
                {
                    // Preference ids that are not among the condition ids are dropped.
                    restrictTo = new HashSet<int>(groupAccessIds.Where(x => restrictTo.Contains(x)));
                }

                // A condition id that GetCommonGroups did not return yields no group, while the
                // flags still report the condition as fully applied.
                groups = commonGroups.Where(x => restrictTo.Contains(x.GroupId)).ToArray();
            }
            else
            {
                anyConditionApplied = false;
                conditionFullyApplied = false;
                groups = LoadAllGroups();
            }
            
            DateTime f = DateTime.UtcNow;

            // Sorting after the branches puts every case in Name order.
            return groups.OrderBy(x => x.Name).ToArray();
        }

        public InjuryCode[] LoadInjuryCodes()
        {
            return new InjuryCode[0];
        }

        /// <summary>
        /// Returns one slot per entry of layoutIds, each holding that layout's field permissions
        /// for the current role.
        /// </summary>
        public LayoutFieldRolePermission[][] LoadLayoutFieldRolePermissions(LayoutFieldRolePermissionFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            // A null layoutIds throws here, unlike LoadSeasons and similar loaders where null
            // means every row.
            if (layoutIds == null)
            {
                throw new ArgumentNullException("layoutIds");
            }
            if (layoutIds.Length == 0)
            {
                return new LayoutFieldRolePermission[0][];
            }

            var layoutFieldRolePermissions = _dataAccess.GetLayoutFieldRolePermissions(layoutIds, _userContext.Role);

            // With a single layout every fetched row goes into the one slot without its LayoutId
            // being checked.
            if (layoutIds.Length == 1)
            {
                return new LayoutFieldRolePermission[][] { layoutFieldRolePermissions.ToArray() };
            }

            var results = new LayoutFieldRolePermission[layoutIds.Length][];

            var results2 = new List<LayoutFieldRolePermission>();
            for (int i = 0; i < layoutIds.Length; i++)
            {
                int layoutId = layoutIds[i];

                results2.Clear();
                foreach (var item in layoutFieldRolePermissions)
                {
                    if (item.LayoutId != layoutId)
                    {
                        continue;
                    }
                    results2.Add(item);
                }

                // Each slot receives an array, empty when the layout has no rows, unlike
                // LoadBenchmarkSets, which leaves null.
                results[i] = results2.ToArray();
            }
            return results;
        }

        /// <summary>
        /// Issues one query per layout id and returns the results in the same order as layoutIds;
        /// layoutIds must be non-null because its Length is read first.
        /// </summary>
        public LayoutField[][] LoadLayoutFields(LayoutFieldFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            var results = new LayoutField[layoutIds.Length][];
            for (int i = 0; i < layoutIds.Length; i++)
            {
                results[i] = _dataAccess.GetLayoutFieldsByLayoutId(layoutIds[i]);
            }
            return results;
        }

        /// <summary>
        /// Returns one entry per layout for the current role, parallel to layoutIds; each slot
        /// holds whatever GetPermissionByLayout returns for that layout.
        /// </summary>
        public LayoutPermission[] LoadLayoutPermissions(LayoutPermissionFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            if (layoutIds == null)
            {
                throw new ArgumentNullException("layoutIds");
            }

            if (layoutIds.Length == 0)
            {
                return new LayoutPermission[0];
            }

            LayoutPermission[] results = new LayoutPermission[layoutIds.Length];
            for (int i = 0; i < layoutIds.Length; i++)
            {
                results[i] = LayoutPermissionDB.GetPermissionByLayout(_dataAccess, layoutIds[i], _userContext.Role);
            }

            return results;
        }

        /// <summary>
        /// The CodeType condition branch returns straight from the query, so in that case
        /// codeTypeIds is not applied and the Description sort does not happen; the other two
        /// branches apply codeTypeIds when it is non-null and sort by Description.
        /// </summary>
        public CodeType[] LoadCodeTypes(CodeTypeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            CodeType[] codeTypes;
            if (condition == null)
            {
                anyConditionApplied = false;
                conditionFullyApplied = true;
                codeTypes = CodeTypeOrm.FindAll(_dataAccess.Orm, fieldIndexes);
            }
            else if (condition.IdType == ReportBreakdownType.CodeType)
            {
                anyConditionApplied = true;
                conditionFullyApplied = true;
                return _dataAccess.GetCodeTypesByCodeTypeIds(fieldIndexes, condition.Ids).ToArray();
            }
            else
            {
                anyConditionApplied = false;
                conditionFullyApplied = false;
                codeTypes = CodeTypeOrm.FindAll(_dataAccess.Orm, fieldIndexes);
            }

            if (codeTypeIds != null)
            {
                // A non-null but empty codeTypeIds removes every code type.
                codeTypes = codeTypes.Where(x => codeTypeIds.Contains(x.CodeTypeId)).ToArray();
            }

            return codeTypes.OrderBy(x => x.Description).ToArray();
        }

        /// <summary>
        /// As in LoadCodeTypes, a CodeType condition returns the codes of those types straight from
        /// the query, skipping the codeTypeIds filter and the sort below.
        /// </summary>
        public Code[] LoadCodes(CodeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Code[] codes;
            if (condition == null)
            {
                anyConditionApplied = false;
                conditionFullyApplied = true;
                codes = CodeOrm.FindAll(_dataAccess.Orm, fieldIndexes);
            }
            else if (condition.IdType == ReportBreakdownType.CodeType)
            {
                anyConditionApplied = true;
                conditionFullyApplied = true;
                return _dataAccess.FindCodesByCodeTypeIds(fieldIndexes, condition.Ids).ToArray();
            }
            else
            {
                anyConditionApplied = false;
                conditionFullyApplied = false;
                codes = CodeOrm.FindAll(_dataAccess.Orm, fieldIndexes);
            }

            if (codeTypeIds != null)
            {
                codes = codes.Where(x => codeTypeIds.Contains(x.CodeTypeId)).ToArray();
            }

            // Codes are grouped by CodeTypeId and ordered by SortOrder within each type; for
            // example type 2 with SortOrder 5 comes before type 3 with SortOrder 1.
            return codes.OrderBy(x => x.CodeTypeId).ThenBy(x => x.SortOrder).ToArray();
        }

        /// <summary>
        /// No condition or a non-Layout condition reads every layout; only a Layout condition
        /// narrows to its ids, and only then are both flags true.
        /// </summary>
        public Layout[] LoadLayouts(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            if (condition == null)
            {
                anyConditionApplied = false;
                conditionFullyApplied = true;
                return LayoutOrm.FindAll(_dataAccess.Orm);
            }
            if (condition.IdType == ReportBreakdownType.Layout)
            {
                anyConditionApplied = true;
                conditionFullyApplied = true;
                return _dataAccess.GetLayoutsByLayoutIds(condition.Ids).ToArray();
            }
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return LayoutOrm.FindAll(_dataAccess.Orm);
        }

        /// <summary>
        /// Passes the field indexes and match ids straight to the game analysis store, with no
        /// fetch of missing matches and no sort.
        /// </summary>
        public Match[] LoadMatches(MatchFieldIndex[] matchFieldIndexes, int[] matchIds)
        {
            return _gaDataAccess.GetMatchesByMatchIds(matchFieldIndexes, matchIds);
        }

        /// <summary>
        /// A null seasonIds reads every season; otherwise only the given ids are requested. Both
        /// branches replace the initial empty array.
        /// </summary>
        public Season[] LoadSeasons(SeasonFieldIndex[] fieldIndexes, int[] seasonIds)
        {
            Season[] seasons = new Season[0];
            if (seasonIds == null)
            {
                seasons = SeasonOrm.FindAll(_gaDataAccess.Orm, fieldIndexes);
            }
            else
            {
                seasons = _gaDataAccess.GetSeasonsBySeasonIds(fieldIndexes, seasonIds);
            }
            return seasons;
        }

        /// <summary>
        /// Same rule as LoadSeasons: null ids read every series, otherwise only the listed ones.
        /// </summary>
        public Series[] LoadSeries(SeriesFieldIndex[] fieldIndexes, int[] seriesIds)
        {
            Series[] series = new Series[0];
            if (seriesIds == null)
            {
                series = SeriesOrm.FindAll(_gaDataAccess.Orm, fieldIndexes);
            }
            else
            {
                series = _gaDataAccess.GetSeriessBySeriesIds(fieldIndexes, seriesIds);
            }
            return series;
        }

        /// <summary>
        /// Same rule as LoadSeasons: null ids read every venue, otherwise only the listed ones.
        /// </summary>
        public Venue[] LoadVenues(VenueFieldIndex[] fieldIndexes, int[] venueIds)
        {
            Venue[] venues = new Venue[0];
            if (venueIds == null)
            {
                venues = VenueOrm.FindAll(_gaDataAccess.Orm, fieldIndexes);
            }
            else
            {
                venues = _gaDataAccess.GetVenuesByVenueIds(fieldIndexes, venueIds);
            }
            return venues;
        }

        public Official[] LoadOfficials(OfficialFieldIndex[] fieldIndexes, int[] officialIds)
        {
            // A fixed field index array naming surname and other names and the flag true are
            // passed to GetOfficials on every call.
            return _gaDataAccess.GetOfficials(fieldIndexes, officialIds, true, new OfficialFieldIndex[] { OfficialFieldIndex.fldSurname, OfficialFieldIndex.fldOtherNames });
        }

        public StatsSummaryCricket[] LoadStatsSummaryCrickets(StatsSummaryCricketFieldIndex[] fieldIndexes, int[] matchIds)
        {
            return _gaDataAccess.GetStatsSummaryCrickets(matchIds);
        }

        public StatsSummaryCricket[] LoadStatsSummaryCrickets(StatsSummaryCricketFieldIndex[] fieldIndexes, int[] matchIds, StatsSummaryCricketType[] cricketTypes)
        {
            // This overload forwards cricketTypes with null for the two arguments between the
            // match ids and the types.
            return _gaDataAccess.GetStatsSummaryCrickets(matchIds, null, null, cricketTypes);
        }

        /// <summary>
        /// Reads transactions for matchIds; when some requested match returned none, it blocks on
        /// GetDataOnDemandHelper for the whole matchIds, passing the ids already found, then reads
        /// again. A null matchIds skips the check. The condition is not used, and both flags come
        /// back false.
        /// </summary>
        public Trx[] LoadTrxs(TrxFieldIndex[] trxFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            conditionFullyApplied = false;
            anyConditionApplied = false;
            var items = _gaDataAccess.GetTrxs(trxFieldIndexes, matchIds);

            if (matchIds != null)
            {
                // Ids of matches that returned at least one row; a match with no transactions at
                // all looks the same as one not yet stored, so it starts the fetch on each call.
                var foundTrxMatchIds = new HashSet<int>(items.Select((trx) => trx.MatchId));

                if (!matchIds.All(x => foundTrxMatchIds.Contains(x)))
                {
                    // Task.Run with Wait blocks the calling thread until the async fetch ends;
                    // running it on the thread pool keeps the await from needing the caller's
                    // context. A failure surfaces from Wait as an AggregateException.
                    Task.Run(async () =>
                    {
                        // The ids already found go in the sixth argument, the slot reserved for
                        // transactions in this helper call.
                        await GetDataOnDemandHelper.GetDataOnDemand(_dataAccess, _gaDataAccess, _dalContainer, matchIds, _reachability, foundTrxMatchIds);
                    }).Wait();

                    // The second read returns whatever the fetch stored; matches still missing are
                    // simply absent from the result.
                    items = _gaDataAccess.GetTrxs(trxFieldIndexes, matchIds);
                }
            }

            return items;
        }

        public SummarySecs[] LoadSummarySecs(SummarySecsFieldIndex[] fieldIndexes, int[] matchIds)
        {
            // Delegates with null summaryTypes, so the fetch of missing matches below applies to
            // this overload too.
            return LoadSummarySecs(fieldIndexes, matchIds, null);
        }

        public SummarySecs[] LoadSummarySecs(SummarySecsFieldIndex[] fieldIndexes, int[] matchIds, SummarySecsType[] summaryTypes)
        {
            var items = _gaDataAccess.GetSummarySecs(fieldIndexes, matchIds, summaryTypes);

            if (matchIds != null)
            {
                var foundSummarySecsMatchIds = new HashSet<int>(items.Select(x => x.MatchId));

                if (!matchIds.All(x => foundSummarySecsMatchIds.Contains(x)))
                {
                    Task.Run(async () =>
                    {
                        // Same fetch as in LoadTrxs, but the found ids go in the seventh argument
                        // and the sixth is null.
                        await GetDataOnDemandHelper.GetDataOnDemand(_dataAccess, _gaDataAccess, _dalContainer, matchIds, _reachability, null, foundSummarySecsMatchIds);
                    }).Wait();

                    items = _gaDataAccess.GetSummarySecs(fieldIndexes, matchIds, summaryTypes);
                }
            }

            return items;
        }

        /// <summary>
        /// Returns no cricket transactions and reports neither flag, for any input.
        /// </summary>
        public TrxCricket[] LoadTrxCrickets(TrxCricketFieldIndex[] trxCricketFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new TrxCricket[0];
        }

        /// <summary>
        /// Each branch sorts by the combined string LastName, comma, space, FirstName, so persons
        /// with the same last name are ordered by first name; for example Ng, Ann comes before Ng,
        /// Bob.
        /// </summary>
        public Person[] LoadPersons(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied, bool loadProfileData)
        {
            DateTime s = DateTime.UtcNow;
            Person[] persons = new Person[0];

            if (condition == null)
            {
                anyConditionApplied = false;
                conditionFullyApplied = true;
                persons = PersonOrm.FindAll(_dataAccess.Orm).OrderBy(x => x.LastName + ", " + x.FirstName).ToArray();
            }
            else if (condition.IdType == ReportBreakdownType.Person)
            {
                anyConditionApplied = true;
                conditionFullyApplied = true;
                // Only persons with the condition ids are requested; ids with no stored person
                // yield nothing, with both flags still true.
                persons = _dataAccess.GetPersonsByPersonIds(null, condition.Ids).OrderBy(x => x.LastName + ", " + x.FirstName).ToArray();
            }
            else
            {
                anyConditionApplied = false;
                conditionFullyApplied = false;
                persons = PersonOrm.FindAll(_dataAccess.Orm).OrderBy(x => x.LastName + ", " + x.FirstName).ToArray();
            }
            
            DateTime f = DateTime.UtcNow;

            return persons;
        }

        /// <summary>
        /// Returns no schedule items and reports neither flag, for any input.
        /// </summary>
        public PersonScheduleItem[] LoadPersonScheduleItems(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new PersonScheduleItem[] { };
        }

        public Region[] LoadRegions()
        {
            return RegionOrm.FindAll(_dataAccess.Orm);
        }

        /// <summary>
        /// Unlike LoadPersons and LoadGroups, the no-condition branch reports conditionFullyApplied
        /// false; only a RoleMembership condition sets both flags true.
        /// </summary>
        public RoleMember[] LoadRoleMembers(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            DateTime s = DateTime.UtcNow;
            IList<RoleMember> rores = new RoleMember[0];

            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = false;
                rores = RoleMemberOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.RoleMembership)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                rores = _dataAccess.GetRoleMembers(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = false;
                rores = RoleMemberOrm.FindAll(_dataAccess.Orm);
            }

            // Applies the generic person filter to the role member record fields named by
            // personFieldIndexes, after the condition branch has chosen the rows.
            rores = ApplyPersonCondition(rores, personFieldIndexes, personIds, RoleMemberMetadata.Invariant, x => x.RecordData);

            DateTime f = DateTime.UtcNow;

            return rores.ToArray();
        }

        /// <summary>
        /// Always returns every role from the role cache; anyConditionApplied is false for every
        /// input, and conditionFullyApplied is true only when no condition was given.
        /// </summary>
        public Role[] LoadRoles(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = condition == null;
            return RoleManager.GetCache(_dataAccess.Orm).AllRoles(true);
        }

        /// <summary>
        /// Same branch shape as LoadRoleMembers, with an SCPersonSession condition narrowing to its
        /// ids, then the person filter, then ascending DateSession order.
        /// </summary>
        public SCPersonSession[] LoadSCPersonSessions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<SCPersonSession> results = new List<SCPersonSession>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = false;
                results = SCPersonSessionOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.SCPersonSession)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                results = _dataAccess.GetSCPersonSessions(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = false;
                results = SCPersonSessionOrm.FindAll(_dataAccess.Orm);
            }

            results = ApplyPersonCondition(results, personFieldIndexes, personIds, SCPersonSessionMetadata.Invariant, x => x.RecordData);

            return results.OrderBy(x => x.DateSession).ToArray();
        }

        /// <summary>
        /// Reads every exercise and every exercise field, keeps exercises whose PersonSessionId is
        /// in scPersonSessionIds, or all when that is null, and returns fields parallel to
        /// exercises. The flags are fixed: anyConditionApplied true and conditionFullyApplied
        /// false, whatever the condition.
        /// </summary>
        public void LoadSCEntitySessionExercises(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] scPersonSessionIds, out bool anyConditionApplied, out bool conditionFullyApplied, out SCEntitySessionExercise[] exercises, out SCEntitySessionExerciseField[][] fields)
        {
            IList<SCEntitySessionExercise> results = new List<SCEntitySessionExercise>();
            conditionFullyApplied = false;
            anyConditionApplied = true;
            results = SCEntitySessionExerciseOrm.FindAll(_dataAccess.Orm);
            // Fields are grouped once by EntitySessionExerciseId, so each exercise finds its
            // fields with one lookup.
            Dictionary<int, List<SCEntitySessionExerciseField>> SCEntitySessionExerciseFields = SCEntitySessionExerciseFieldOrm.FindAll(_dataAccess.Orm).GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToList());

            // scPersonSessionIds.Contains is a linear scan per exercise; an empty but non-null
            // array keeps no exercises.
            results = results.Where(x => scPersonSessionIds == null || scPersonSessionIds.Contains(x.PersonSessionId)).ToList();
            exercises = results.ToArray();
            fields = new SCEntitySessionExerciseField[results.Count][];

            for (int index = 0; index < exercises.Length; index++)
            {
                // An exercise with no stored fields gets an empty array, never null.
                fields[index] = new SCEntitySessionExerciseField[0];
                List<SCEntitySessionExerciseField> o;
                if (SCEntitySessionExerciseFields.TryGetValue(exercises[index].EntitySessionExerciseId, out o))
                {
                    fields[index] = o.ToArray();
                }
            }
        }

        public SCSession[] LoadSCSessions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCSession[] { };
        }

        public SCSessionElement[] LoadSCSessionElements(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] scSessionIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCSessionElement[] { };
        }

        /// <summary>
        /// A null scTypeIds reads every type; otherwise only the given ids are requested.
        /// </summary>
        public SCType[] LoadSCTypes(int[] scTypeIds)
        {
            SCType[] scTypes = new SCType[0];
            if (scTypeIds == null)
            {
                scTypes = SCTypeOrm.FindAll(_dataAccess.Orm);
            }
            else
            {
                scTypes = _dataAccess.GetSCTypesByIds(scTypeIds);
            }
            return scTypes;
        }

        /// <summary>
        /// Passes the ids straight through; the result order is whatever GetStoredFiles returns.
        /// </summary>
        public StoredFile[] LoadStoredFiles(int[] storedFileIds)
        {
            DateTime s = DateTime.UtcNow;
            StoredFile[] results = _dataAccess.GetStoredFiles(storedFileIds).ToArray();
            DateTime f = DateTime.UtcNow;
            return results;
        }

        /// <summary>
        /// A condition on stored file ids is applied in the query; any other condition is left to
        /// the resolver. The person folders come only when asked for.
        /// </summary>
        public StoredFile[] LoadStoredFiles(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, bool loadPersonFolders, out bool anyConditionApplied, out bool conditionFullyApplied, out Dictionary<int, PersonFolder> personFolderDictionary)
        {
            IList<StoredFile> results;
            // A null condition takes the else branch, so it reads every stored file with
            // conditionFullyApplied false, unlike LoadPersons.
            if (condition != null && condition.IdType == ReportBreakdownType.StoredFile)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                results = _dataAccess.GetStoredFiles(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = false;
                results = StoredFileOrm.FindAll(_dataAccess.Orm);
            }

            // The generic person filter then runs over the stored file record fields named by
            // personFieldIndexes.
            results = ApplyPersonCondition(results, personFieldIndexes, personIds, StoredFileMetadata.Invariant, x => x.RecordData);

            // Folders are keyed by PersonFolderId, and ToDictionary throws ArgumentException on a
            // repeated id; when folders are not wanted an empty dictionary is returned, so the out
            // value is never null.
            personFolderDictionary = loadPersonFolders ? PersonFolderOrm.FindAll(_dataAccess.Orm).ToDictionary(x => x.PersonFolderId) : new Dictionary<int, PersonFolder>();
            return results.ToArray();
        }

        public Tournament[] LoadTournaments()
        {
            return TournamentOrm.FindAll(_dataAccess.Orm);
        }

        public TournamentType[] LoadTournamentTypes()
        {
            return TournamentTypeOrm.FindAll(_dataAccess.Orm);
        }

        /// <summary>
        /// Returns an array with one null entry per person, parallel to personIds; a null personIds
        /// throws at Length.
        /// </summary>
        public InjurySummaryData[] LoadInjurySummaryDataByPerson(int[] personIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            return new InjurySummaryData[personIds.Length];
        }

        /// <summary>
        /// Returns one null entry per person, parallel to personIds.
        /// </summary>
        public InjuryStatusData[] LoadInjuryStatusDataByPerson(int[] personIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            return new InjuryStatusData[personIds.Length];
        }

        /// <summary>
        /// Returns one null entry per medical event, parallel to medicalEventIds;
        /// medicalEventPersonIds is not needed for the length.
        /// </summary>
        public InjuryStatusData[] LoadInjuryStatusDataByMedicalEvent(int[] medicalEventIds, int[] medicalEventPersonIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            return new InjuryStatusData[medicalEventIds.Length];
        }

        /// <summary>
        /// Same fetch-on-demand pattern as LoadTrxs, for match players.
        /// </summary>
        public MatchPlayer[] LoadMatchPlayers(MatchPlayerFieldIndex[] fieldIndexes, int[] matchIds)
        {
            var matchPlayers = _gaDataAccess.GetMatchPlayers(fieldIndexes, matchIds);

            if (matchIds != null)
            {
                var foundMatchPlayerMatchIds = new HashSet<int>(matchPlayers.Select(x => x.MatchId));

                if (!matchIds.All(x => foundMatchPlayerMatchIds.Contains(x)))
                {
                    Task.Run(async () =>
                    {
                        // The found match ids go in the ninth argument, with the three before it
                        // null.
                        await GetDataOnDemandHelper.GetDataOnDemand(_dataAccess, _gaDataAccess, _dalContainer, matchIds, _reachability, null, null, null, foundMatchPlayerMatchIds);
                    }).Wait();

                    matchPlayers = _gaDataAccess.GetMatchPlayers(fieldIndexes, matchIds);
                }
            }
            return matchPlayers;
        }

        /// <summary>
        /// Reads every region, exactly as the parameterless LoadRegions does.
        /// </summary>
        public Region[] LoadAllRegions()
        {
            return RegionOrm.FindAll(_dataAccess.Orm);
        }

        /// <summary>
        /// The condition is not applied: every region is read and both flags come back false.
        /// </summary>
        public Region[] LoadRegions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return RegionOrm.FindAll(_dataAccess.Orm);
        }

        /// <summary>
        /// Produces no medical events and no field arrays, and reports neither flag, for any input.
        /// </summary>
        public void LoadMedicalEvents(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags, int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds, bool cacheResultsByConditionApplied, out bool anyConditionApplied, out bool conditionFullyApplied, out MedicalEvent[] medicalEvents, out MedicalEventField[][] medicalEventFields)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            medicalEvents = new MedicalEvent[0];
            medicalEventFields = new MedicalEventField[0][];
        }

        /// <summary>
        /// Produces no consultations and no field arrays, and reports neither flag, for any input.
        /// </summary>
        public void LoadConsultations(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags, int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds, int[] medicalEventIds, bool cacheResultsByConditionApplied, out bool anyConditionApplied, out bool conditionFullyApplied, out Consultation[] consultations, out ConsultationField[][] consultationFields)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            consultations = new Consultation[0];
            consultationFields = new ConsultationField[0][];
        }

        public AppActivity[] LoadAppActivities(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new AppActivity[] { };
        }

        /// <summary>
        /// The result is parallel to groupIds. Each slot holds one ReportMembership per distinct
        /// group membership found in the group's accessible groups, limited to memberships whose
        /// role membership belongs to one of groupMembershipRoleIds; dateFrom and dateTo are handed
        /// to GetGroupMembers.
        /// </summary>
        public ReportMembership[][] LoadGroupMembers(int[] groupIds, int[] groupMembershipRoleIds, DateTime dateFrom, DateTime dateTo)
        {
            DateTime s = DateTime.UtcNow;
            // Every group row is handed to GroupManagerDal on each call, before any group is
            // expanded below.
            GroupManagerDal.LoadGroupsFromDal(GroupOrm.FindAll(_dataAccess.Orm));

            bool includeSubGroupMembers = _includeSubGroupMembers;

            // One id set per requested group, plus their union, so the members of all requested
            // groups come from a single query.
            var accessibleGroupIds = new HashSet<int>[groupIds.Length];
            
            var allAccessibleGroupIds = new HashSet<int>();
            for (int i = 0; i < groupIds.Length; i++)
            {
                // The expansion depends on the sub-group setting fixed at construction; the same
                // accessible group can appear in several requested groups' sets.
                accessibleGroupIds[i] = new HashSet<int>(GroupManagerDal.AccessibleGroupIds(groupIds[i], false, includeSubGroupMembers));
                foreach (var item in accessibleGroupIds[i])
                {
                    allAccessibleGroupIds.Add(item);
                }
            }

            // One query for the whole union; the members are split back per requested group in
            // memory below.
            var convertedGroupMembers = _dataAccess.GetGroupMembers(allAccessibleGroupIds.ToList(), dateFrom, dateTo);

            var roleMembers = _dataAccess.GetRoleMembersByRoleIds(groupMembershipRoleIds);

            // The set holds RoleMembershipId values of the role memberships in the given roles,
            // and a group member is kept only when its RoleMembershipId is in it.
            var validRoleMemberRoleIds = new HashSet<int>(roleMembers.Select(x => x.RoleMembershipId));
            // This query is deferred, so the filter runs again for each of the two dictionaries
            // built from it.
            IEnumerable<GroupMember> relevantConvertedGroupMembers = convertedGroupMembers.Where(x => validRoleMemberRoleIds.Contains(x.RoleMembershipId));

            var groupMembersByGroupIdLookup = relevantConvertedGroupMembers.GroupBy(x => x.GroupId).ToDictionary(x => x.Key, x => x.ToList());
            // ToDictionary throws ArgumentException if two kept group members share a
            // GroupMembershipId.
            var groupMemberLookupByGroupMembershipId = relevantConvertedGroupMembers.ToDictionary(x => x.GroupMembershipId);

            var roleMemberByRoleMembershipId = new Dictionary<int, RoleMember>();
            foreach (var item in roleMembers)
            {
                // Indexer assignment lets a later row with the same RoleMembershipId replace an
                // earlier one instead of throwing.
                roleMemberByRoleMembershipId[item.RoleMembershipId] = item;
            }

            var ret = new ReportMembership[groupIds.Length][];
            
            var tmp = new List<ReportMembership>();
            for (int i = 0; i < groupIds.Length; i++)
            {
                tmp.Clear();


                var groupMemberNodes = new HashSet<int>();
                
                foreach (var accessibleGroupId in accessibleGroupIds[i])
                {
                    // TryGetValue replaces this list; an accessible group with no kept members
                    // contributes nothing.
                    var groupMembers = new List<GroupMember>();
                    if (groupMembersByGroupIdLookup.TryGetValue(accessibleGroupId, out groupMembers))
                    {
                        foreach (var groupMember in groupMembers)
                        {
                            // this eliminates duplicate groupMemberIds
                            groupMemberNodes.Add(groupMember.GroupMembershipId);
                        }
                    }
                }

                // A HashSet is used here, so the order of memberships within a slot is not
                // guaranteed.
                var relevantGroupMembers = new HashSet<GroupMember>();
                foreach (var groupMemberId in groupMemberNodes)
                {
                    GroupMember item;
                    if (groupMemberLookupByGroupMembershipId.TryGetValue(groupMemberId, out item))
                    {
                        relevantGroupMembers.Add(item);
                    }
                }

                // After the role filter above, every kept member has an entry in
                // roleMemberByRoleMembershipId, so none is skipped here.
                foreach (GroupMember groupMember in relevantGroupMembers)
                {
                    RoleMember roleMember;
                    if (roleMemberByRoleMembershipId.TryGetValue(groupMember.RoleMembershipId, out roleMember))
                    {
                        // Person, role and region come from the role membership, while the start
                        // and end dates come from the group membership.
                        tmp.Add(new ReportMembership(roleMember.RoleMembershipId, roleMember.PersonId, roleMember.RoleId, roleMember.RegionId, groupMember.DateStartCentral, groupMember.DateEndCentral));
                    }
                }

                // tmp is cleared and reused for each group; ToArray copies it, so every slot is
                // independent.
                ret[i] = tmp.ToArray();
            }

            DateTime f = DateTime.UtcNow;
            return ret;
        }

        /// <summary>
        /// The result is parallel to roleIds, with one query per role; each entry copies its dates
        /// from the role membership itself.
        /// </summary>
        public ReportMembership[][] LoadRoleMemberships(int[] roleIds, DateTime dateFrom, DateTime dateTo)
        {
            DateTime s = DateTime.UtcNow;
            var constrainedRoleMembers = new ReportMembership[roleIds.Length][];
            for (int i = 0; i < roleIds.Length; i++)
            {
                // date range is not provided currently, need to figure out caching strategy and then optionally further constrain data in memory (actually proper caching would allow the filtering to not occur on the db server at all)
                var items = _dataAccess.FindAllByPersonRoleRegion(null, -1, roleIds[i], -1, -1, _dalContainer.UserContext.GetStore());

                constrainedRoleMembers[i] = new ReportMembership[items.Length];
                for (int j = 0; j < items.Length; j++)
                {
                    var item = items[j];
                    constrainedRoleMembers[i][j] = new ReportMembership(item.RoleMembershipId, item.PersonId, item.RoleId, item.RegionId, item.DateStartCentral, item.DateEndCentral);
                }
            }
            DateTime f = DateTime.UtcNow;
            return constrainedRoleMembers;
        }

        /// <summary>
        /// Returns no codes for any type ids.
        /// </summary>
        public GACode[] LoadGACodes(GACodeFieldIndex[] fieldIndexes, int[] gaCodeTypeIds)
        {
            return new GACode[] { };
        }

        /// <summary>
        /// A null clubIds reads every club; otherwise only the listed ones. Both cases are sorted
        /// by Name.
        /// </summary>
        public Club[] LoadClubs(ClubFieldIndex[] fieldIndexes, int[] clubIds)
        {
            Club[] clubs = new Club[0];
            if (clubIds == null)
            {
                clubs = ClubOrm.FindAll(_gaDataAccess.Orm, fieldIndexes);
            }
            else
            {
                clubs = _gaDataAccess.GetClubsByClubIds(fieldIndexes, clubIds);
            }
            return clubs.OrderBy(x => x.Name).ToArray();
        }

        /// <summary>
        /// Passes the field indexes and player ids straight to the game analysis store.
        /// </summary>
        public Player[] LoadPlayers(PlayerFieldIndex[] fieldIndexes, int[] playerIds)
        {
            return _gaDataAccess.GetPlayers(fieldIndexes, playerIds);
        }

        /// <summary>
        /// anyConditionApplied follows tournamentIds rather than condition: it is true whenever ids
        /// are given, and conditionFullyApplied is false in both branches.
        /// </summary>
        public Tournament[] LoadTournaments(TournamentFieldIndex[] fieldIndexes, int[] tournamentIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Tournament[] tournaments = new Tournament[0];
            if (tournamentIds == null)
            {
                anyConditionApplied = false;
                tournaments = TournamentOrm.FindAll(_dataAccess.Orm, fieldIndexes);
            }
            else
            {
                anyConditionApplied = true;
                tournaments = _dataAccess.GetTournamentsByTournamentIds(fieldIndexes, tournamentIds);
            }
            conditionFullyApplied = false;
            return tournaments;
        }

        /// <summary>
        /// Same flag rule as LoadTournaments; listed ids are matched in memory against every stored
        /// tournament type.
        /// </summary>
        public TournamentType[] LoadTournamentTypes(TournamentTypeFieldIndex[] fieldIndexes, int[] tournamentTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            TournamentType[] tournamentTypes = new TournamentType[0];
            if (tournamentTypeIds == null)
            {
                anyConditionApplied = false;
                tournamentTypes = TournamentTypeOrm.FindAll(_dataAccess.Orm);
            }
            else
            {
                anyConditionApplied = true;
                tournamentTypes = TournamentTypeOrm.FindAll(_dataAccess.Orm).Where(x => tournamentTypeIds.Contains(x.TournamentTypeId)).ToArray();
            }
            conditionFullyApplied = false;
            return tournamentTypes;
        }

        /// <summary>
        /// Runs BuildAssessmentSql, splits its rows into parallel assessment and person arrays in
        /// its order, then for each assessment finds its layout's position in layoutIds and, if
        /// visible, fills one value per layout field from the stored fields.
        /// assessmentLayoutIndexes[i] is that position or -1, and assessmentFieldValues[i] is null
        /// when the layout is not listed.
        /// </summary>
        public void LoadAssessments(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags, int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
            out Assessment[] assessments, out AssessmentFieldPerson[][] assessmentFieldPersons, out int[] assessmentLayoutIndexes, out object[][] assessmentFieldValues, out bool conditionFullyApplied)
        {
            DateTime s = DateTime.UtcNow;

            // BuildAssessmentSql overwrites this, setting it false for every input.
            conditionFullyApplied = false;

            IList<AssessmentRow> assessmentRows = BuildAssessmentSql(_dataAccess, condition, environmentNameTable, _userContext, layoutType, layoutIds, layoutAccessFlags, personJoinFields, personIds, out conditionFullyApplied);

            int assessmentRowCount = assessmentRows.Count;

            assessments = new Assessment[assessmentRowCount];
            assessmentFieldPersons = new AssessmentFieldPerson[assessmentRowCount][];
            for (int i = 0; i < assessmentRowCount; i++)
            {
                assessments[i] = assessmentRows[i].Assessment;
                // ToArray copies each row's person list, so the output arrays do not share the row
                // lists.
                assessmentFieldPersons[i] = assessmentRows[i].AssessmentFieldPersons.ToArray();
            }

            // Allocated before the empty check, so the out arrays are zero length rather than null
            // when nothing matched.
            assessmentLayoutIndexes = new int[assessments.Length];
            assessmentFieldValues = new object[assessments.Length][];

            if (assessments.Length == 0)
            {
                // quit if there aren't any results, otherwise the search for relevant AssessmentFields does a full scan where it should be empty
                DateTime f_ = DateTime.UtcNow;
                _ = f_;
                return;
            }
            // Fields are fetched in one call, and only for the TestIds of the surviving
            // assessments.
            var assessmentIds = assessments.Select(x => x.TestId).ToList();
            var assessmentFields = _dataAccess.FindAssessmentFieldsByAssessmentIds(assessmentIds);
            // Two-level map from TestId, then field Id, to the field row; a repeated field Id for
            // one assessment keeps the last row seen.
            var assessmentMap = new Dictionary<int, Dictionary<int, AssessmentField>>();
            foreach (var item in assessmentFields)
            {
                Dictionary<int, AssessmentField> assessmentLookup;
                if (!assessmentMap.TryGetValue(item.TestId, out assessmentLookup))
                {
                    assessmentLookup = new Dictionary<int, AssessmentField>();
                    assessmentMap.Add(item.TestId, assessmentLookup);
                }
                // The inner key is the field's Id, which is what the layoutFieldIds entries are
                // matched against below.
                assessmentLookup[item.Id] = item;
            }

            for (int i = 0; i < assessments.Length; i++)
            {
                int assessmentLayoutId = assessments[i].AssessmentLayoutId;
                // -1 when the layout is not listed, or when layoutIds was null.
                int assessmentLayoutIndex = layoutIds == null ? -1 : Array.IndexOf(layoutIds, assessmentLayoutId);

                object[] values = null;
                // IndexOf returns the first position, so if a layout id appears twice in layoutIds
                // its first set of field ids, flags and types is used.
                if (assessmentLayoutIndex >= 0)
                {
                    // values is parallel to this layout's field ids; an entry stays null when
                    // access to the field is denied, the assessment is not visible, or no stored
                    // field matches.
                    values = new object[layoutFieldIds[assessmentLayoutIndex].Length];

                    // check the person has permission to see the Assessment if restricted, as stitching together fields into the SQL query would be too slow or complex
                    bool canSeeAssessment;
                    // When Existence is present, visibility must be earned through about-me,
                    // created-by-me or either group view flag. When it is absent, every assessment is
                    // visible.
                    if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.Existence) == ReportLayoutAccessFlags.Existence)
                    {
                        // Example: flags Existence and CanViewIfCreatedByMe with CreatorId equal
                        // to the current user give visible; with another creator and no about-me
                        // or group flag, values stays all null while the assessment remains in the
                        // output.
                        canSeeAssessment = false;
                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewIfAboutMe) == ReportLayoutAccessFlags.CanViewIfAboutMe)
                        {
                            // check if any person being assessed (most of the time its a single person id) is the current user
                            canSeeAssessment |= assessmentFieldPersons[i].Any(afp => afp.PersonId == _userContext.User);
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewIfCreatedByMe) == ReportLayoutAccessFlags.CanViewIfCreatedByMe)
                        {
                            // check if the current user created the assessment
                            canSeeAssessment |= assessments[i].CreatorId == _userContext.User;
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewGroupsMyRegion) == ReportLayoutAccessFlags.CanViewGroupsMyRegion)
                        {
                            canSeeAssessment = true;
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewGroupsOtherRegions) == ReportLayoutAccessFlags.CanViewGroupsOtherRegions)
                        {
                            canSeeAssessment = true;
                        }
                    }
                    else
                    {
                        canSeeAssessment = true;
                    }

                    // A hidden assessment keeps its slot and layout index, with an all-null values
                    // array.
                    if (canSeeAssessment)
                    {
                        var assessmentId = assessments[i].TestId;
                        for (int j = 0; j < layoutFieldIds[assessmentLayoutIndex].Length; j++)
                        {
                            // layoutFieldAccessAllowed and layoutFieldValueTypes must be parallel
                            // to layoutFieldIds for each layout, since all three are read at the
                            // same j.
                            if (layoutFieldAccessAllowed[assessmentLayoutIndex][j] == false)
                            {
                                continue; // no rights to view, remains null
                            }

                            var fieldId = layoutFieldIds[assessmentLayoutIndex][j];

                            Dictionary<int, AssessmentField> assessmentLookup;
                            AssessmentField assessmentField;
                            if (assessmentMap.TryGetValue(assessmentId, out assessmentLookup))
                            {
                                if (assessmentLookup.TryGetValue(fieldId, out assessmentField))
                                {
                                    if (assessmentField != null)
                                    {
                                        // The field's type in the layout picks which stored value
                                        // is returned; see GetAssessmentFieldValue.
                                        values[j] = GetAssessmentFieldValue(layoutFieldValueTypes[assessmentLayoutIndex][j], assessmentField);
                                    }
                                }
                            }
                        }
                    }
                }
                assessmentLayoutIndexes[i] = assessmentLayoutIndex;
                assessmentFieldValues[i] = values;
            }
            DateTime f = DateTime.UtcNow;
        }

        /// <summary>
        /// Returns the stored value that matches the value type, boxed as object; any other type
        /// returns IntegerValue. Example: a Double field yields the boxed FloatValue, and a Date
        /// field yields DateTimeValue.
        /// </summary>
        private static object GetAssessmentFieldValue(FPValueType valueType, AssessmentField assessmentField)
        {
            switch (valueType)
            {
                case FPValueType.Integer:
                    return assessmentField.IntegerValue;
                case FPValueType.Double:
                    return assessmentField.FloatValue;
                case FPValueType.String:
                    return assessmentField.StringValue;
                case FPValueType.Date:
                    return assessmentField.DateTimeValue;
            }

            // unknown
            return assessmentField.IntegerValue; // fallback to int
        }

        /// <summary>
        /// Same selection, filtering and order as the longer overload, but stops once the rows are
        /// split; LoadAssessmentChildValues can then compute layout indexes and values for the
        /// arrays returned here.
        /// </summary>
        public void LoadAssessments(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags, int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
            out Assessment[] assessments, out AssessmentFieldPerson[][] assessmentFieldPersons, out bool conditionFullyApplied)
        {
            DateTime s = DateTime.UtcNow;

            conditionFullyApplied = false;

            IList<AssessmentRow> assessmentRows = BuildAssessmentSql(_dataAccess, condition, environmentNameTable, _userContext, layoutType, layoutIds, layoutAccessFlags, personJoinFields, personIds, out conditionFullyApplied);

            int assessmentRowCount = assessmentRows.Count;

            assessments = new Assessment[assessmentRowCount];
            assessmentFieldPersons = new AssessmentFieldPerson[assessmentRowCount][];
            for (int i = 0; i < assessmentRowCount; i++)
            {
                assessments[i] = assessmentRows[i].Assessment;
                assessmentFieldPersons[i] = assessmentRows[i].AssessmentFieldPersons.ToArray();
            }

            DateTime f = DateTime.UtcNow;
        }

        /// <summary>
        /// Computes layout indexes and field values for assessments supplied by the caller, with
        /// the same visibility and field rules as the longer LoadAssessments.
        /// assessmentFieldPersons must be parallel to assessments, since the about-me check reads
        /// slot i.
        /// </summary>
        public void LoadAssessmentChildValues(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags, int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
            Assessment[] assessments, AssessmentFieldPerson[][] assessmentFieldPersons, out int[] assessmentLayoutIndexes, out object[][] assessmentFieldValues)
        {
            DateTime s = DateTime.UtcNow;

            assessmentLayoutIndexes = new int[assessments.Length];
            assessmentFieldValues = new object[assessments.Length][];

            if (assessments.Length == 0)
            {
                // quit if there aren't any results, otherwise the search for relevant AssessmentFields does a full scan where it should be empty
                DateTime f_ = DateTime.UtcNow;
                _ = f_;
                return;
            }

            // Fields are fetched once for all supplied assessments, keyed below by TestId and then
            // field Id.
            var assessmentIds = assessments.Select(x => x.TestId).ToList();
            var assessmentFields = _dataAccess.FindAssessmentFieldsByAssessmentIds(assessmentIds);

            // retrieve a useful lookup
            var assessmentFieldsLookup = new Dictionary<int, Dictionary<int, AssessmentField>>();
            foreach (var assessmentField in assessmentFields)
            {
                Dictionary<int, AssessmentField> assessmentLookup;
                if (!assessmentFieldsLookup.TryGetValue(assessmentField.TestId, out assessmentLookup))
                {
                    assessmentLookup = new Dictionary<int, AssessmentField>();
                    assessmentFieldsLookup.Add(assessmentField.TestId, assessmentLookup);
                }
                assessmentLookup[assessmentField.Id] = assessmentField;
            }

            for (int i = 0; i < assessments.Length; i++)
            {
                int assessmentLayoutId = assessments[i].AssessmentLayoutId;
                // A null layoutIds or an unlisted layout gives -1, leaving that assessment's
                // values null.
                int assessmentLayoutIndex = layoutIds == null ? -1 : Array.IndexOf(layoutIds, assessmentLayoutId);

                object[] values = null;
                if (assessmentLayoutIndex >= 0)
                {
                    values = new object[layoutFieldIds[assessmentLayoutIndex].Length];

                    // check the person has permission to see the Assessment if restricted, as stitching together fields into the SQL query would be too slow or complex
                    bool canSeeAssessment;
                    // Without Existence every listed assessment is visible; with it, visibility
                    // must come from about-me, created-by-me or either group view flag.
                    if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.Existence) == ReportLayoutAccessFlags.Existence)
                    {
                        canSeeAssessment = false;
                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewIfAboutMe) == ReportLayoutAccessFlags.CanViewIfAboutMe)
                        {
                            // check if any person being assessed (most of the time its a single person id) is the current user
                            canSeeAssessment |= assessmentFieldPersons[i].Any(afp => afp.PersonId == _userContext.User);
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewIfCreatedByMe) == ReportLayoutAccessFlags.CanViewIfCreatedByMe)
                        {
                            // check if the current user created the assessment
                            canSeeAssessment |= assessments[i].CreatorId == _userContext.User;
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewGroupsMyRegion) == ReportLayoutAccessFlags.CanViewGroupsMyRegion)
                        {
                            canSeeAssessment = true;
                        }

                        if ((layoutAccessFlags[assessmentLayoutIndex] & ReportLayoutAccessFlags.CanViewGroupsOtherRegions) == ReportLayoutAccessFlags.CanViewGroupsOtherRegions)
                        {
                            canSeeAssessment = true;
                        }
                    }
                    else
                    {
                        canSeeAssessment = true;
                    }

                    if (canSeeAssessment)
                    {
                        var assessmentId = assessments[i].TestId;
                        for (int j = 0; j < layoutFieldIds[assessmentLayoutIndex].Length; j++)
                        {
                            // A denied field keeps its null entry even when a stored value exists.
                            if (layoutFieldAccessAllowed[assessmentLayoutIndex][j] == false)
                            {
                                continue; // no rights to view, remains null
                            }

                            var fieldId = layoutFieldIds[assessmentLayoutIndex][j];

                            Dictionary<int, AssessmentField> perAssessmentFieldLookup;
                            AssessmentField assessmentField;
                            if (assessmentFieldsLookup.TryGetValue(assessmentId, out perAssessmentFieldLookup))
                            {
                                if (perAssessmentFieldLookup.TryGetValue(fieldId, out assessmentField))
                                {
                                    if (assessmentField != null)
                                    {
                                        values[j] = GetAssessmentFieldValue(layoutFieldValueTypes[assessmentLayoutIndex][j], assessmentField);
                                    }
                                }
                            }
                        }
                    }
                }
                assessmentLayoutIndexes[i] = assessmentLayoutIndex;
                assessmentFieldValues[i] = values;
            }
            DateTime f = DateTime.UtcNow;
        }

        /// <summary>
        /// A null medicalEventIds reads every medical event; otherwise only the listed ones.
        /// medicalEventFields is an empty array in every case.
        /// </summary>
        public void LoadAllMedicalEvents(int[] medicalEventIds, out MedicalEvent[] medicalEvents, out MedicalEventField[] medicalEventFields)
        {
            if (medicalEventIds == null)
            {
                medicalEvents = MedicalEventOrm.FindAll(_dataAccess.Orm);
            }
            else
            {
                medicalEvents = _dataAccess.GetMedicalEvents(medicalEventIds).ToArray();
            }
            medicalEventFields = new MedicalEventField[0];
        }

        /// <summary>
        /// The flags come from the arguments alone: conditionFullyApplied is true only when
        /// condition is null, and anyConditionApplied is true whenever matchIds is given.
        /// </summary>
        public Match[] LoadMatches(MatchFieldIndex[] fieldIndexes, int[] matchIds, int[] seriesIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            conditionFullyApplied = condition == null ? true : false;
            anyConditionApplied = matchIds == null ? false : true;

            var invariant = MatchMetadata.Invariant;
            var fields = invariant.Fields;
            
            // get the data
            var matches = _gaDataAccess.GetMatchesByMatchIds(fieldIndexes, matchIds);
            
            // filter series if required
            if (seriesIds != null)
            {
                // The series filter runs in memory after the match query; Contains scans seriesIds
                // once per match.
                matches = matches.Where(x => seriesIds.Contains(x.SeriesId)).ToArray();
            }

            return matches;
        }

        /// <summary>
        /// Returns no pools for any input.
        /// </summary>
        public Pool[] LoadPools(PoolFieldIndex[] fieldIndexes, Pool[] poolsToLoadKeyFieldsOnly)
        {
            return new Pool[0];
        }

        /// <summary>
        /// Reads every round, then, when key rounds are given, keeps rounds whose season, series,
        /// pool and round ids all match one of them. Example: a key round with ids 2, 5, 1, 3 keeps
        /// only stored rounds carrying exactly those four values.
        /// </summary>
        public Round[] LoadRounds(RoundFieldIndex[] fieldIndexes, Round[] roundsToLoadKeyFieldsOnly)
        {
            var allRounds = RoundOrm.FindAll(_gaDataAccess.Orm, fieldIndexes);
            Round[] rounds = allRounds;
            if (roundsToLoadKeyFieldsOnly != null)
            {
                // Tuple compares by value, so the HashSet matches rounds on their four ids rather
                // than on object identity.
                var keys = new HashSet<Tuple<int, int, int, int>>(roundsToLoadKeyFieldsOnly.Select(x => GetKey(x)).ToList());
                rounds = allRounds.Where(x => keys.Contains(GetKey(x))).ToArray();
            }
            return rounds;
        }

        /// <summary>
        /// Builds the four-part key in a fixed order: season, series, pool, round.
        /// </summary>
        private static Tuple<int, int, int, int> GetKey(Round x)
        {
            return Tuple.Create(x.SeasonId, x.SeriesId, x.PoolId, x.RoundId);
        }

        /// <summary>
        /// anyConditionApplied is true in every branch here; only a Conversation condition sets
        /// conditionFullyApplied true, loading its ids through MatchViewCentreHelper with the
        /// current role member and the store for the user's region and role.
        /// </summary>
        public Conversation[] LoadConversations(ConversationFieldIndex[] fieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<Conversation> conversations = new List<Conversation>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversations = ConversationOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.Conversation)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                conversations = MatchViewCentreHelper.FindAllConversationsByConversationIds(_dataAccess, _gaDataAccess, _userContext.ToRoleMember(), SiteHelper.GetStore(_userContext.Region, _userContext.Role), null, condition.Ids, null);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversations = ConversationOrm.FindAll(_dataAccess.Orm);
            }

            if (matchIds != null)
            {
                var matchIdsHashSet = new HashSet<int>(matchIds);
                // When matchIds is given, conversations on any other entity type are dropped, even
                // if their EntityId appears in matchIds.
                conversations = conversations.Where(x => (x.EntityType == (int)ConversationEntityType.Match && matchIdsHashSet.Contains(x.EntityId))).ToArray();
            }

            // Layouts are keyed by Id; ToDictionary throws ArgumentException on a repeated id.
            var conversationSubEntityCodes = ConversationLayoutOrm.FindAll(_dataAccess.Orm).ToDictionary(x => x.Id, x => x);

            // OrderBy is stable, so conversations with equal sort keys keep their earlier order.
            return conversations.OrderBy(x => GetSortKeyForConversation(conversationSubEntityCodes, x)).ToArray();
        }

        /// <summary>
        /// Looks up the conversation's layout by SubEntityId; with no matching layout the key is 0,
        /// so such a conversation sorts after layouts with SortOrder -1 and before those with 1.
        /// </summary>
        public static int GetSortKeyForConversation(Dictionary<int, ConversationLayout> conversationSubEntityCodes, Conversation x)
        {
            int sortOrder = 0;
            ConversationLayout item;
            if (conversationSubEntityCodes.TryGetValue(x.SubEntityId, out item))
            {
                sortOrder = item.SortOrder;
            }
            return sortOrder;
        }

        /// <summary>
        /// Same branch shape as LoadConversations, then two optional in-memory restrictions; when
        /// both are given, a thread must match a listed match id and a listed conversation id.
        /// </summary>
        public ConversationThread[] LoadConversationThreads(ConversationThreadFieldIndex[] fieldIndexes, int[] restrictToConversationIds, int[] restrictToMatchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<ConversationThread> conversationThreads = new List<ConversationThread>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationThreads = ConversationThreadOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.ConversationThread)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                conversationThreads = _dataAccess.GetConversationThreadsByConversationThreadIds(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationThreads = ConversationThreadOrm.FindAll(_dataAccess.Orm);
            }

            if (restrictToMatchIds != null)
            {
                var matchIdsHashSet = new HashSet<int>(restrictToMatchIds);
                conversationThreads = conversationThreads.Where(x => matchIdsHashSet.Contains(x.MatchId)).ToArray();
            }

            if (restrictToConversationIds != null)
            {
                var conversationIdsHashSet = new HashSet<int>(restrictToConversationIds);
                conversationThreads = conversationThreads.Where(x => conversationIdsHashSet.Contains(x.ConversationId)).ToArray();
            }

            return conversationThreads.ToArray();
        }

        /// <summary>
        /// Same branch shape as LoadConversationThreads; restrictToConversationThreadIds, when
        /// given, keeps comments whose ParentThreadId is listed.
        /// </summary>
        public ConversationThreadComment[] LoadConversationThreadComments(ConversationThreadCommentFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<ConversationThreadComment> conversationThreadComments = new List<ConversationThreadComment>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationThreadComments = ConversationThreadCommentOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.ConversationThreadComment)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                conversationThreadComments = _dataAccess.GetConversationThreadCommentsByConversationThreadCommentIds(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationThreadComments = ConversationThreadCommentOrm.FindAll(_dataAccess.Orm);
            }

            if (restrictToConversationThreadIds != null)
            {
                var threadIdsHashSet = new HashSet<int>(restrictToConversationThreadIds);
                conversationThreadComments = conversationThreadComments.Where(x => threadIdsHashSet.Contains(x.ParentThreadId)).ToArray();
            }

            return conversationThreadComments.ToArray();
        }

        public ConversationThreadComment[] LoadConversationThreadComments(ConversationThreadCommentFieldIndex[] fieldIndexes, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            // Passes a null thread restriction, so only the condition decides which comments are
            // returned.
            return LoadConversationThreadComments(fieldIndexes, null, condition, environmentNameTable, out anyConditionApplied, out conditionFullyApplied);
        }

        /// <summary>
        /// Reads files from the match attachment and tactical video folder types. With entityIds
        /// given, a file is kept only when its Description parses as an integer found in entityIds;
        /// for example Description 42 is kept for entityIds {42}, while abc is dropped.
        /// </summary>
        public StoredFile[] LoadGameAnalysisEntityStoredFiles(StoredFileFieldIndex[] fieldIndexes, FPFolderType folderType, int[] entityIds)
        {
            var storedFiles = _dataAccess.GetStoredFilesByFolderTypes(new FPFolderType[] { FPFolderType.MatchCenterAttachment, FPFolderType.TacticalVideo });

            if (entityIds != null)
            {
                var storedFiles2 = new List<StoredFile>();
                foreach (var item in storedFiles)
                {
                    int matchId;
                    // int.TryParse accepts a leading sign and surrounding white space, so a
                    // Description with spaces around 42 still matches 42.
                    if (int.TryParse(item.Description, out matchId))
                    {
                        if (entityIds.Contains(matchId))
                        {
                            storedFiles2.Add(item);
                        }
                    }
                }
                storedFiles = storedFiles2.ToArray();
            }

            return storedFiles;
        }

        /// <summary>
        /// Same flag rule as LoadConversations; a ConversationLayout condition is matched in memory
        /// against every stored layout's Id.
        /// </summary>
        public ConversationLayout[] LoadConversationLayouts(ConversationLayoutFieldIndex[] fieldIndexes, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<ConversationLayout> conversationLayouts = new List<ConversationLayout>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationLayouts = ConversationLayoutOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.ConversationLayout)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                conversationLayouts = ConversationLayoutOrm.FindAll(_dataAccess.Orm).Where(x => condition.Ids.Contains(x.Id)).ToList();
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                conversationLayouts = ConversationLayoutOrm.FindAll(_dataAccess.Orm);
            }

            return conversationLayouts.ToArray();
        }

        /// <summary>
        /// Returns no persons for any ids.
        /// </summary>
        public GAPerson[] LoadGAPersons(GAPersonFieldIndex[] fieldIndexes, int[] ids)
        {
            return new GAPerson[] { };
        }

        /// <summary>
        /// Returns no programs and reports neither flag, for any input; the program, week and
        /// session weeks loaders below behave the same way.
        /// </summary>
        public SCPersonProgram[] LoadSCPersonPrograms(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCPersonProgram[] { };
        }

        public SCPersonWeek[] LoadSCPersonWeeks(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCPersonWeek[] { };
        }

        public SCProgram[] LoadSCPrograms(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCProgram[] { };
        }

        public SCWeek[] LoadSCWeeks(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new SCWeek[] { };
        }

        /// <summary>
        /// anyConditionApplied is true in every branch; only an SCExercise condition narrows to its
        /// ids and sets conditionFullyApplied true.
        /// </summary>
        public SCExercise[] LoadSCExercises(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<SCExercise> scExercises = new List<SCExercise>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                scExercises = SCExerciseOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.SCExercise)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                scExercises = _dataAccess.GetSCExercises(condition.Ids);
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                scExercises = SCExerciseOrm.FindAll(_dataAccess.Orm);
            }

            return scExercises.ToArray();
        }

        /// <summary>
        /// Both restrictions apply when given: an SCType condition narrows to its ids, and a
        /// non-null scTypeIds narrows the result further.
        /// </summary>
        public SCType[] LoadSCTypes(SCTypeFieldIndex[] fieldIndexes, int[] scTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<SCType> scTypes = new List<SCType>();
            if (condition == null)
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                scTypes = SCTypeOrm.FindAll(_dataAccess.Orm);
            }
            else if (condition.IdType == ReportBreakdownType.SCType)
            {
                conditionFullyApplied = true;
                anyConditionApplied = true;
                scTypes = SCTypeOrm.FindAll(_dataAccess.Orm).Where(x => condition.Ids.Contains(x.TypeId)).ToList();
            }
            else
            {
                conditionFullyApplied = false;
                anyConditionApplied = true;
                scTypes = SCTypeOrm.FindAll(_dataAccess.Orm);
            }

            if (scTypeIds != null)
            {
                var scTypesHashSet = new HashSet<int>(scTypeIds);
                scTypes = scTypes.Where(x => scTypesHashSet.Contains(x.TypeId)).ToList();
            }

            return scTypes.ToArray();
        }

        /// <summary>
        /// Returns no series for any competition ids.
        /// </summary>
        public Series[] LoadCompetitions(SeriesFieldIndex[] fieldIndexes, int[] competitionIds)
        {
            return new Series[] { };
        }

        /// <summary>
        /// Returns no stat types and reports neither flag, for any input.
        /// </summary>
        public StatType[] LoadStatTypes(StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new StatType[] { };
        }

        public StatType[] LoadStatTypes(StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds)
        {
            return new StatType[] { };
        }

        /// <summary>
        /// Returns no qualifier values and reports neither flag, for any input.
        /// </summary>
        public QualifierValue[] LoadQualifierValues(QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = false;
            return new QualifierValue[] { };
        }

        public QualifierValue[] LoadQualifierValues(QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds)
        {
            return new QualifierValue[] { };
        }

        /// <summary>
        /// Reads every thread role and, when restrictToConversationThreadIds is given, keeps those
        /// whose ThreadId is listed. The flags are fixed at true and false, whatever the condition.
        /// </summary>
        public ConversationThreadRole[] LoadConversationThreadRoles(ConversationThreadRoleFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            IList<ConversationThreadRole> conversationThreadRoles = new List<ConversationThreadRole>();
            conditionFullyApplied = false;
            anyConditionApplied = true;
            conversationThreadRoles = ConversationThreadRoleOrm.FindAll(_dataAccess.Orm);

            if (restrictToConversationThreadIds != null)
            {
                var threadIdsHashSet = new HashSet<int>(restrictToConversationThreadIds);
                conversationThreadRoles = conversationThreadRoles.Where(x => threadIdsHashSet.Contains(x.ThreadId)).ToArray();
            }
            return conversationThreadRoles.ToArray();
        }

        #endregion
    }
}

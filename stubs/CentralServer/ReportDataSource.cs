// Stand-in for the central server: the report engine's data source (034 IReportResolverDataSource) over
// the server's store. Each loader reads its table through the metadata's Orm. Where a condition names
// the loaded entity's own ids it is applied here; any other condition is left to the resolver, which
// filters the rows itself when the source says it did not.
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DBStructures;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;

namespace CentralServer
{
    public sealed class StoreReportDataSource : IReportResolverDataSource
    {
        private readonly IOrm _orm;
        private readonly UserContextRoleMember _user;
        private readonly bool _includeSubGroupMembers;

        public StoreReportDataSource(IOrm orm, UserContextRoleMember user, bool includeSubGroupMembers)
        {
            _orm = orm;
            _user = user;
            _includeSubGroupMembers = includeSubGroupMembers;
        }

        #region Helpers

        /// <summary>Applies a condition that names this entity's ids; leaves any other to the resolver.</summary>
        private static T[] ByCondition<T>(T[] rows, ReportBreakdownConditionParsed condition, ReportBreakdownType type, Func<T, int> key, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            if (condition != null && condition.IdType == type && condition.Ids != null)
            {
                anyConditionApplied = conditionFullyApplied = true;
                var ids = new HashSet<int>(condition.Ids);
                return rows.Where(r => ids.Contains(key(r))).ToArray();
            }
            anyConditionApplied = false;
            conditionFullyApplied = condition == null;
            return rows;
        }

        private static T[] ByIds<T>(T[] rows, IEnumerable<int> ids, Func<T, int> key)
        {
            if (ids == null)
                return rows;
            var set = new HashSet<int>(ids);
            return rows.Where(r => set.Contains(key(r))).ToArray();
        }

        /// <summary>Keeps the rows whose record holds one of personIds in one of the given fields.</summary>
        private static T[] ByPerson<T>(T[] rows, int[] personFieldIndexes, int[] personIds, Func<T, RecordData> data)
        {
            if (personIds == null || personFieldIndexes == null || personFieldIndexes.Length == 0)
                return rows;
            var set = new HashSet<int>(personIds);
            return rows.Where(r => personFieldIndexes.Any(f => f >= 0 && f < data(r).InvariantMetadata.Fields.Count && set.Contains(data(r).GetInt32(f)))).ToArray();
        }

        private static TItem[][] SplitBy<TItem>(int[] keys, IEnumerable<TItem> items, Func<TItem, int> key)
        {
            ILookup<int, TItem> lookup = items.ToLookup(key);
            return keys.Select(k => lookup[k].ToArray()).ToArray();
        }

        private static object FieldValue(FPValueType valueType, int integerValue, double floatValue, string stringValue, DateTime dateTimeValue)
        {
            switch (valueType)
            {
                case FPValueType.Integer: return integerValue;
                case FPValueType.Double: return floatValue;
                case FPValueType.String: return stringValue;
                case FPValueType.Date: return dateTimeValue;
            }
            return integerValue;
        }

        /// <summary>Whether the layout's access flags let the user see the values of an entry about aboutPersonIds created by creatorId.</summary>
        private bool CanSee(ReportLayoutAccessFlags flags, int creatorId, IEnumerable<int> aboutPersonIds)
        {
            return (flags & (ReportLayoutAccessFlags.CanViewGroupsMyRegion | ReportLayoutAccessFlags.CanViewGroupsOtherRegions)) != 0
                || ((flags & ReportLayoutAccessFlags.CanViewIfCreatedByMe) != 0 && creatorId == _user.PersonId)
                || ((flags & ReportLayoutAccessFlags.CanViewIfAboutMe) != 0 && aboutPersonIds.Contains(_user.PersonId));
        }

        /// <summary>Whether the entry is listed at all: its values are seen, or its layout grants existence.</summary>
        private bool Exists(ReportLayoutAccessFlags flags, int creatorId, IEnumerable<int> aboutPersonIds)
        {
            return (flags & ReportLayoutAccessFlags.Existence) != 0 || CanSee(flags, creatorId, aboutPersonIds);
        }

        #endregion

        #region Codes, benchmarks, files, other

        public CodeType[] LoadCodeTypes(CodeTypeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            CodeType[] rows = ByIds(CodeTypeOrm.FindAll(_orm), codeTypeIds, x => x.CodeTypeId);
            return ByCondition(rows, condition, ReportBreakdownType.CodeType, x => x.CodeTypeId, out anyConditionApplied, out conditionFullyApplied).OrderBy(x => x.Description).ToArray();
        }

        public Code[] LoadCodes(CodeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Code[] rows = ByIds(CodeOrm.FindAll(_orm), codeTypeIds, x => x.CodeTypeId);
            return ByCondition(rows, condition, ReportBreakdownType.CodeType, x => x.CodeTypeId, out anyConditionApplied, out conditionFullyApplied).OrderBy(x => x.CodeTypeId).ThenBy(x => x.SortOrder).ToArray();
        }

        public void LoadCodeTypes(int[] codeTypeIds, out CodeType[] codeTypes, out Code[][] codes)
        {
            Dictionary<int, CodeType> types = CodeTypeOrm.FindAll(_orm).ToDictionary(x => x.CodeTypeId);
            ILookup<int, Code> byType = CodeOrm.FindAll(_orm).OrderBy(x => x.SortOrder).ToLookup(x => x.CodeTypeId);
            codeTypes = codeTypeIds.Select(id => types.TryGetValue(id, out CodeType t) ? t : null).ToArray();
            codes = codeTypeIds.Select(id => types.ContainsKey(id) ? byType[id].ToArray() : null).ToArray();
        }

        public Benchmark[][] LoadBenchmarkSets(int[] benchmarkSetIds)
        {
            ILookup<int, Benchmark> bySet = BenchmarkOrm.FindAll(_orm).ToLookup(x => x.BenchmarkSetId);
            return benchmarkSetIds.Select(id => bySet[id].Any() ? bySet[id].ToArray() : null).ToArray();
        }

        /// <summary>Match attachments and videos; a game-analysis file names its match in its description.</summary>
        public StoredFile[] LoadGameAnalysisEntityStoredFiles(StoredFileFieldIndex[] fieldIndexes, FPFolderType folderType, int[] entityIds)
        {
            StoredFile[] files = StoredFileOrm.FindAll(_orm).Where(x => x.Folder == (int)folderType).ToArray();
            if (entityIds == null)
                return files;
            return files.Where(x => int.TryParse(x.Description, out int id) && entityIds.Contains(id)).ToArray();
        }

        public StoredFile[] LoadStoredFiles(int[] storedFileIds)
        {
            return ByIds(StoredFileOrm.FindAll(_orm), storedFileIds, x => x.StoredFileId);
        }

        public Region[] LoadAllRegions()
        {
            return RegionOrm.FindAll(_orm);
        }

        public Tournament[] LoadTournaments(TournamentFieldIndex[] fieldIndexes, int[] tournamentIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Tournament[] rows = ByIds(TournamentOrm.FindAll(_orm), tournamentIds, x => x.TournamentId);
            return ByCondition(rows, condition, ReportBreakdownType.Tournament, x => x.TournamentId, out anyConditionApplied, out conditionFullyApplied);
        }

        public TournamentType[] LoadTournamentTypes(TournamentTypeFieldIndex[] fieldIndexes, int[] tournamentTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            TournamentType[] rows = ByIds(TournamentTypeOrm.FindAll(_orm, null, null, null, -1), tournamentTypeIds, x => x.TournamentTypeId);
            return ByCondition(rows, condition, ReportBreakdownType.TournamentType, x => x.TournamentTypeId, out anyConditionApplied, out conditionFullyApplied);
        }

        public StatType[] LoadStatTypes(StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = condition == null;
            return LoadStatTypes(fieldIndexes, statTypeIds);
        }

        public StatType[] LoadStatTypes(StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds)
        {
            StatType[] rows = StatTypeOrm.FindAll(_orm);
            return statTypeIds == null ? rows : rows.Where(x => statTypeIds.Contains(x.Code)).ToArray();
        }

        public QualifierValue[] LoadQualifierValues(QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(LoadQualifierValues(fieldIndexes, qualifierValueIds), condition, ReportBreakdownType.QualifierValue, x => x.Value, out anyConditionApplied, out conditionFullyApplied);
        }

        public QualifierValue[] LoadQualifierValues(QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds)
        {
            return ByIds(QualifierValueOrm.FindAll(_orm, null, null, null, -1), qualifierValueIds, x => x.Value);
        }

        public SCType[] LoadSCTypes(SCTypeFieldIndex[] fieldIndexes, int[] scTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            SCType[] rows = ByIds(SCTypeOrm.FindAll(_orm, null, null, null, -1), scTypeIds, x => x.TypeId);
            return ByCondition(rows, condition, ReportBreakdownType.SCType, x => x.TypeId, out anyConditionApplied, out conditionFullyApplied);
        }

        public InjuryCode[] LoadInjuryCodes()
        {
            return InjuryCodeOrm.FindAll(_orm);
        }

        #endregion

        #region Persons and groups

        public Group[] LoadAllGroups()
        {
            return GroupOrm.FindAll(_orm);
        }

        public Person[] LoadAllPersons(int[] personIds)
        {
            return ByIds(PersonOrm.FindAll(_orm), personIds, x => x.PersonId);
        }

        public void LoadAllMedicalEvents(int[] medicalEventIds, out MedicalEvent[] medicalEvents, out MedicalEventField[] medicalEventFields)
        {
            medicalEvents = ByIds(MedicalEventOrm.FindAll(_orm), medicalEventIds, x => x.MedicalEventId);
            medicalEventFields = ByIds(MedicalEventFieldOrm.FindAll(_orm), medicalEvents.Select(x => x.MedicalEventId), x => x.MedicalEventId);
        }

        public Group[] LoadGroups(ReportBreakdownConditionParsed condition, ReportEnvironment environment, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(GroupOrm.FindAll(_orm), condition, ReportBreakdownType.Group, x => x.GroupId, out anyConditionApplied, out conditionFullyApplied).OrderBy(x => x.Name).ToArray();
        }

        /// <summary>
        /// Per group, the memberships of the group (and of its sub-groups when asked) that overlap the
        /// dates and whose role is one of groupMembershipRoleIds.
        /// </summary>
        public ReportMembership[][] LoadGroupMembers(int[] groupIds, int[] groupMembershipRoleIds, DateTime dateFrom, DateTime dateTo)
        {
            Dictionary<int, RoleMember> roleMembers = RoleMemberOrm.FindAll(_orm)
                .Where(x => groupMembershipRoleIds == null || groupMembershipRoleIds.Length == 0 || groupMembershipRoleIds.Contains(x.RoleId))
                .ToDictionary(x => x.RoleMembershipId);
            GroupMember[] members = GroupMemberOrm.FindAll(_orm).Where(x => x.DateStartCentral <= dateTo && x.DateEndCentral >= dateFrom).ToArray();
            return groupIds.Select(groupId =>
            {
                var groups = new HashSet<int>(GroupManager.AccessibleGroupIds(_orm, groupId, false, _includeSubGroupMembers)) { groupId };
                return members.Where(m => groups.Contains(m.GroupId) && roleMembers.ContainsKey(m.RoleMembershipId))
                    .GroupBy(m => m.GroupMembershipId).Select(g => g.First())
                    .Select(m =>
                    {
                        RoleMember r = roleMembers[m.RoleMembershipId];
                        return new ReportMembership(r.RoleMembershipId, r.PersonId, r.RoleId, r.RegionId, m.DateStartCentral, m.DateEndCentral);
                    }).ToArray();
            }).ToArray();
        }

        public Person[] LoadPersons(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied, bool loadPersonProfileData)
        {
            return ByCondition(PersonOrm.FindAll(_orm), condition, ReportBreakdownType.Person, x => x.PersonId, out anyConditionApplied, out conditionFullyApplied)
                .OrderBy(x => x.LastName + ", " + x.FirstName).ToArray();
        }

        #endregion

        #region Game analysis

        public Match[] LoadMatches(MatchFieldIndex[] fieldIndexes, int[] matchIds, int[] seriesIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Match[] rows = ByIds(ByIds(MatchOrm.FindAll(_orm), matchIds, x => x.MatchId), seriesIds, x => x.SeriesId);
            return ByCondition(rows, condition, ReportBreakdownType.Match, x => x.MatchId, out anyConditionApplied, out conditionFullyApplied);
        }

        public Season[] LoadSeasons(SeasonFieldIndex[] fieldIndexes, int[] seasonIds)
        {
            return ByIds(SeasonOrm.FindAll(_orm), seasonIds, x => x.SeasonId);
        }

        public Series[] LoadSeries(SeriesFieldIndex[] fieldIndexes, int[] seriesIds)
        {
            return ByIds(SeriesOrm.FindAll(_orm), seriesIds, x => x.SeriesId);
        }

        public Pool[] LoadPools(PoolFieldIndex[] fieldIndexes, Pool[] poolsToLoadKeyFieldsOnly)
        {
            var keys = new HashSet<(int, int, int)>(poolsToLoadKeyFieldsOnly.Select(x => (x.SeasonId, x.SeriesId, x.PoolId)));
            return PoolOrm.FindAll(_orm).Where(x => keys.Contains((x.SeasonId, x.SeriesId, x.PoolId))).ToArray();
        }

        public Round[] LoadRounds(RoundFieldIndex[] fieldIndexes, Round[] roundsToLoadKeyFieldsOnly)
        {
            var keys = new HashSet<(int, int, int, int)>(roundsToLoadKeyFieldsOnly.Select(x => (x.SeasonId, x.SeriesId, x.PoolId, x.RoundId)));
            return RoundOrm.FindAll(_orm).Where(x => keys.Contains((x.SeasonId, x.SeriesId, x.PoolId, x.RoundId))).ToArray();
        }

        public Venue[] LoadVenues(VenueFieldIndex[] fieldIndexes, int[] venueIds)
        {
            return ByIds(VenueOrm.FindAll(_orm), venueIds, x => x.VenueId);
        }

        public GACode[] LoadGACodes(GACodeFieldIndex[] fieldIndexes, int[] gaCodeTypeIds)
        {
            return ByIds(GACodeOrm.FindAll(_orm), gaCodeTypeIds, x => x.CodeTypeId);
        }

        public Club[] LoadClubs(ClubFieldIndex[] fieldIndexes, int[] clubIds)
        {
            return ByIds(ClubOrm.FindAll(_orm), clubIds, x => x.ClubId).OrderBy(x => x.Name).ToArray();
        }

        public Player[] LoadPlayers(PlayerFieldIndex[] fieldIndexes, int[] playerIds)
        {
            return ByIds(PlayerOrm.FindAll(_orm), playerIds, x => x.PlayerId);
        }

        public Official[] LoadOfficials(OfficialFieldIndex[] fieldIndexes, int[] officialIds)
        {
            return ByIds(OfficialOrm.FindAll(_orm, null, null, null, -1), officialIds, x => x.OfficialId);
        }

        public GAPerson[] LoadGAPersons(GAPersonFieldIndex[] fieldIndexes, int[] gaPersonIds)
        {
            return ByIds(GAPersonOrm.FindAll(_orm), gaPersonIds, x => x.GAPersonId);
        }

        public MatchPlayer[] LoadMatchPlayers(MatchPlayerFieldIndex[] fieldIndexes, int[] matchIds)
        {
            return ByIds(MatchPlayerOrm.FindAll(_orm, null, null, null, -1), matchIds, x => x.MatchId);
        }

        public StatsSummaryCricket[] LoadStatsSummaryCrickets(StatsSummaryCricketFieldIndex[] fieldIndexes, int[] matchIds, StatsSummaryCricketType[] summaryTypes)
        {
            StatsSummaryCricket[] rows = ByIds(StatsSummaryCricketOrm.FindAll(_orm), matchIds, x => x.MatchId);
            return summaryTypes == null ? rows : rows.Where(x => summaryTypes.Contains(x.Type)).ToArray();
        }

        public SummarySecs[] LoadSummarySecs(SummarySecsFieldIndex[] fieldIndexes, int[] matchIds, SummarySecsType[] summaryTypes)
        {
            SummarySecs[] rows = ByIds(SummarySecsOrm.FindAll(_orm), matchIds, x => x.MatchId);
            return summaryTypes == null ? rows : rows.Where(x => summaryTypes.Contains(x.SummaryType)).ToArray();
        }

        public Trx[] LoadTrxs(TrxFieldIndex[] trxFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByIds(TrxOrm.FindAll(_orm), matchIds, x => x.MatchId), condition, ReportBreakdownType.Trx, x => x.Id, out anyConditionApplied, out conditionFullyApplied);
        }

        public TrxCricket[] LoadTrxCrickets(TrxCricketFieldIndex[] trxCricketFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = condition == null;
            return ByIds(TrxCricketOrm.FindAll(_orm), matchIds, x => x.MatchId);
        }

        /// <summary>Game analysis reads the same store; there is no separate connection to release.</summary>
        public void CloseGADB()
        {
        }

        #endregion

        #region Layouts and assessments

        public Layout[] LoadLayouts(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(LayoutOrm.FindAll(_orm), condition, ReportBreakdownType.Layout, x => x.LayoutId, out anyConditionApplied, out conditionFullyApplied);
        }

        public LayoutField[][] LoadLayoutFields(LayoutFieldFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            return SplitBy(layoutIds, LayoutFieldOrm.FindAll(_orm).OrderBy(x => x.TabOrder), x => x.LayoutId);
        }

        /// <summary>One permission per layout, for the user's role (null where the role has none).</summary>
        public LayoutPermission[] LoadLayoutPermissions(LayoutPermissionFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            LayoutPermission[] rows = LayoutPermissionOrm.FindAll(_orm, null, null, null, -1).Where(x => x.RoleId == _user.RoleId).ToArray();
            return layoutIds.Select(id => rows.FirstOrDefault(x => x.LayoutId == id && x.RegionId == _user.RegionId) ?? rows.FirstOrDefault(x => x.LayoutId == id)).ToArray();
        }

        public LayoutFieldRolePermission[][] LoadLayoutFieldRolePermissions(LayoutFieldRolePermissionFieldIndex[] fieldIndexes, int[] layoutIds)
        {
            return SplitBy(layoutIds, LayoutFieldRolePermissionOrm.FindAll(_orm).Where(x => x.RoleId == _user.RoleId), x => x.LayoutId);
        }

        private IList<int> AssessmentPersons(Assessment assessment, ILookup<int, AssessmentFieldPerson> persons)
        {
            List<int> ids = persons[assessment.TestId].Select(x => x.PersonId).ToList();
            ids.Add(assessment.AthleteId);
            return ids;
        }

        public void LoadAssessments(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
            int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
            out Assessment[] assessments, out AssessmentFieldPerson[][] assessmentPersons, out bool conditionFullyApplied)
        {
            ILookup<int, AssessmentFieldPerson> persons = AssessmentFieldPersonOrm.FindAll(_orm).ToLookup(x => x.AssessmentId);
            IEnumerable<Assessment> rows = AssessmentOrm.FindAll(_orm);
            if (layoutIds != null)
            {
                rows = rows.Where(a =>
                {
                    int index = Array.IndexOf(layoutIds, a.AssessmentLayoutId);
                    return index >= 0 && Exists(layoutAccessFlags[index], a.CreatorId, AssessmentPersons(a, persons));
                });
            }
            if (personIds != null && personJoinFields != null && personJoinFields.Any(j => j != ReportResolverAssessmentPersonJoinField.None))
            {
                var set = new HashSet<int>(personIds);
                rows = rows.Where(a => personJoinFields.Any(j =>
                    (j == ReportResolverAssessmentPersonJoinField.Person && AssessmentPersons(a, persons).Any(set.Contains))
                    || (j == ReportResolverAssessmentPersonJoinField.Creator && set.Contains(a.CreatorId))
                    || (j == ReportResolverAssessmentPersonJoinField.Modifier && set.Contains(a.ModifiedById))));
            }
            bool any;
            assessments = ByCondition(rows.ToArray(), condition, ReportBreakdownType.Assessment, x => x.TestId, out any, out conditionFullyApplied)
                .OrderByDescending(x => x.TestDate).ThenByDescending(x => x.DateModifiedUTC).ToArray();
            assessmentPersons = assessments.Select(a => persons[a.TestId].ToArray()).ToArray();
        }

        public void LoadAssessmentChildValues(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
            int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes, ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
            Assessment[] assessments, AssessmentFieldPerson[][] assessmentFieldPersons, out int[] assessmentLayoutIndexes, out object[][] assessmentFieldValues)
        {
            assessmentLayoutIndexes = new int[assessments.Length];
            assessmentFieldValues = new object[assessments.Length][];
            if (assessments.Length == 0)
                return;
            var ids = new HashSet<int>(assessments.Select(x => x.TestId));
            Dictionary<(int, int), AssessmentField> fields = AssessmentFieldOrm.FindAll(_orm).Where(x => ids.Contains(x.TestId)).ToDictionary(x => (x.TestId, x.Id));
            for (int i = 0; i < assessments.Length; i++)
            {
                Assessment a = assessments[i];
                int index = layoutIds == null ? -1 : Array.IndexOf(layoutIds, a.AssessmentLayoutId);
                assessmentLayoutIndexes[i] = index;
                if (index < 0)
                    continue;
                var values = new object[layoutFieldIds[index].Length];
                var about = assessmentFieldPersons[i].Select(x => x.PersonId).Append(a.AthleteId);
                if (CanSee(layoutAccessFlags[index], a.CreatorId, about))
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (layoutFieldAccessAllowed[index][j] && fields.TryGetValue((a.TestId, layoutFieldIds[index][j]), out AssessmentField f))
                            values[j] = FieldValue(layoutFieldValueTypes[index][j], f.IntegerValue, f.FloatValue, f.StringValue, f.DateTimeValue);
                    }
                }
                assessmentFieldValues[i] = values;
            }
        }

        #endregion

        #region Medical

        public void LoadMedicalEvents(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
            int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds, bool cacheResultsByConditionApplied,
            out bool anyConditionApplied, out bool conditionFullyApplied, out MedicalEvent[] medicalEvents, out MedicalEventField[][] medicalEventFields)
        {
            MedicalEvent[] rows = ByPerson(MedicalEventOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData);
            if (layoutIds != null)
                rows = rows.Where(x => { int i = Array.IndexOf(layoutIds, x.Layout); return i >= 0 && Exists(layoutAccessFlags[i], x.CreatorId, new[] { x.PersonId }); }).ToArray();
            medicalEvents = ByCondition(rows, condition, ReportBreakdownType.MedicalEvent, x => x.MedicalEventId, out anyConditionApplied, out conditionFullyApplied);
            medicalEventFields = SplitBy(medicalEvents.Select(x => x.MedicalEventId).ToArray(), MedicalEventFieldOrm.FindAll(_orm), x => x.MedicalEventId);
        }

        public void LoadConsultations(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
            int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds, int[] medicalEventIds, bool cacheResultsByConditionApplied,
            out bool anyConditionApplied, out bool conditionFullyApplied, out Consultation[] consultations, out ConsultationField[][] consultationFields)
        {
            Consultation[] rows = ByIds(ByPerson(ConsultationOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), medicalEventIds, x => x.MedicalEventId);
            if (layoutIds != null)
                rows = rows.Where(x => { int i = Array.IndexOf(layoutIds, x.LayoutId); return i >= 0 && Exists(layoutAccessFlags[i], x.CreatedBy, new[] { x.PersonId }); }).ToArray();
            consultations = ByCondition(rows, condition, ReportBreakdownType.Consultation, x => x.ConsultationId, out anyConditionApplied, out conditionFullyApplied);
            consultationFields = SplitBy(consultations.Select(x => x.ConsultationId).ToArray(), ConsultationFieldOrm.FindAll(_orm), x => x.ConsultationId);
        }

        /// <summary>Per person, the injury status date ranges that the person's consultations give (033 Common_InjuryStatus_Core).</summary>
        private InjuryStatusData InjuryStatusFor(int personId, IList<MedicalEvent> events, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            Consultation[] consultations = ConsultationOrm.FindAll(_orm).Where(x => x.PersonId == personId).OrderBy(x => x.DateConsulted).ToArray();
            Dictionary<int, Dictionary<int, ConsultationField>> fields = ConsultationFieldOrm.FindAll(_orm)
                .GroupBy(x => x.ConsultationId).ToDictionary(g => g.Key, g => g.GroupBy(f => f.LayoutFieldId).ToDictionary(f => f.Key, f => f.First()));
            Dictionary<int, DateTime> injuryDates = events.ToDictionary(x => x.MedicalEventId, x => x.InjuryDateTime);
            var monitored = new HashSet<int>(events.Where(x => x.MonitorInjuryStatus).Select(x => x.MedicalEventId));
            int prefixField = siteParams.InjuryPrefixConsultationListCodeFieldId;
            Dictionary<int, InjuryCode> codes = (injuryCodes ?? new InjuryCode[0]).ToDictionary(x => x.InjuryCodeId);
            var infos = events.Select(x =>
            {
                codes.TryGetValue(x.InjuryCodeId, out InjuryCode code);
                return new InjuryInfo
                {
                    PersonId = personId, MedicalEventId = x.MedicalEventId, QueryStringValue = x.MedicalEventId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    InjuryText = code?.Name ?? string.Empty, InjuryAbbreviation = code?.Abbreviation ?? string.Empty, InjuryDescription = x.Summary
                };
            }).ToList();
            return new InjuryStatusData(personId, infos, injuryDates,
                Common_InjuryStatus_Core.GetInjuryStatusDateRangesByInjury(DateTime.Today, consultations, false, null, prefixField, fields, injuryDates, siteParams),
                Common_InjuryStatus_Core.GetInjuryStatusDateRangesByInjury(DateTime.Today, consultations, true, monitored, prefixField, fields, injuryDates, siteParams));
        }

        public InjurySummaryData[] LoadInjurySummaryDataByPerson(int[] personIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            ILookup<int, MedicalEvent> events = MedicalEventOrm.FindAll(_orm).ToLookup(x => x.PersonId);
            Dictionary<int, InjuryCode> codes = (injuryCodes ?? new InjuryCode[0]).ToDictionary(x => x.InjuryCodeId);
            return personIds.Select(personId =>
            {
                InjuryStatusData status = InjuryStatusFor(personId, events[personId].ToList(), siteParams, injuryCodes);
                var summary = new InjurySummaryData { OutputStatus = Common_InjuryStatus_Core.GetSummaryStatusAsAt(DateTime.Today, status) };
                foreach (MedicalEvent e in events[personId].OrderByDescending(x => x.InjuryDateTime))
                {
                    codes.TryGetValue(e.InjuryCodeId, out InjuryCode code);
                    status.DateRangesByInjuryAll.TryGetValue(e.MedicalEventId, out List<InjuryStatusDateRange> ranges);
                    InjuryStatus current = ranges?.LastOrDefault(r => r.DateStart <= DateTime.Today)?.Status ?? InjuryStatus.Unknown;
                    summary.InjuryCodeText.Add(code?.Name ?? string.Empty);
                    summary.InjuryCodeCategory1Text.Add(string.Empty);
                    summary.InjuryCodeCategory2Text.Add(string.Empty);
                    summary.InjuryCodeCategory3Text.Add(string.Empty);
                    summary.InjurySideText.Add(string.Empty);
                    summary.InjuryDateText.Add(e.InjuryDateTime.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
                    summary.TrainingDateText.Add(e.DateReturnTraining.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
                    summary.TrainingRestrictionsText.Add(string.Empty);
                    summary.RehabTrainingManagementPlanText.Add(string.Empty);
                    summary.PlanText.Add(e.Summary);
                    summary.ReturnToPlayDateText.Add(e.DateReturnPlay.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
                    summary.InjuryOutputStatus.Add(current);
                    summary.CurrentRestrictionDateUpdated.Add(e.DateLastUpdated);
                    summary.CurrentRestrictionFieldStatus.Add(new Dictionary<int, InjuryStatus>());
                    summary.CurrentRestrictionFieldStatusTexts.Add(new Dictionary<int, string>());
                }
                return summary;
            }).ToArray();
        }

        public InjuryStatusData[] LoadInjuryStatusDataByPerson(int[] personIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            ILookup<int, MedicalEvent> events = MedicalEventOrm.FindAll(_orm).ToLookup(x => x.PersonId);
            return personIds.Select(id => InjuryStatusFor(id, events[id].ToList(), siteParams, injuryCodes)).ToArray();
        }

        public InjuryStatusData[] LoadInjuryStatusDataByMedicalEvent(int[] medicalEventIds, int[] medicalEventPersonIds, SiteParametersContext siteParams, InjuryCode[] injuryCodes)
        {
            Dictionary<int, MedicalEvent> events = MedicalEventOrm.FindAll(_orm).ToDictionary(x => x.MedicalEventId);
            return medicalEventIds.Select((id, i) => InjuryStatusFor(medicalEventPersonIds[i],
                events.TryGetValue(id, out MedicalEvent e) ? new[] { e } : new MedicalEvent[0], siteParams, injuryCodes)).ToArray();
        }

        #endregion

        #region Audit, schedule, strength and conditioning

        public Audit[] LoadAudits(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(AuditOrm.FindAll(_orm, null, null, null, -1), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.Audit, x => x.AuditId, out anyConditionApplied, out conditionFullyApplied);
        }

        public PersonScheduleItem[] LoadPersonScheduleItems(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(PersonScheduleItemOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.ScheduleItem, x => x.PersonScheduleItemId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCPersonProgram[] LoadSCPersonPrograms(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(SCPersonProgramOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.SCPersonProgram, x => x.PersonProgramId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCPersonWeek[] LoadSCPersonWeeks(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(SCPersonWeekOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.SCPersonWeek, x => x.PersonWeekId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCPersonSession[] LoadSCPersonSessions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(SCPersonSessionOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.SCPersonSession, x => x.PersonSessionId, out anyConditionApplied, out conditionFullyApplied)
                .OrderBy(x => x.DateSession).ToArray();
        }

        public void LoadSCEntitySessionExercises(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] scPersonSessionIds,
            out bool anyConditionApplied, out bool conditionFullyApplied, out SCEntitySessionExercise[] exercises, out SCEntitySessionExerciseField[][] exerciseFields)
        {
            exercises = ByCondition(ByIds(SCEntitySessionExerciseOrm.FindAll(_orm), scPersonSessionIds, x => x.PersonSessionId), condition, ReportBreakdownType.SCEntitySessionExercise,
                x => x.EntitySessionExerciseId, out anyConditionApplied, out conditionFullyApplied).OrderBy(x => x.SortOrder).ToArray();
            exerciseFields = SplitBy(exercises.Select(x => x.EntitySessionExerciseId).ToArray(), SCEntitySessionExerciseFieldOrm.FindAll(_orm), x => x.EntitySessionExerciseId);
        }

        public SCProgram[] LoadSCPrograms(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(SCProgramOrm.FindAll(_orm, null, null, null, -1), condition, ReportBreakdownType.SCProgram, x => x.ProgramId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCExercise[] LoadSCExercises(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(SCExerciseOrm.FindAll(_orm), condition, ReportBreakdownType.SCExercise, x => x.ExerciseId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCWeek[] LoadSCWeeks(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(SCWeekOrm.FindAll(_orm), condition, ReportBreakdownType.SCWeek, x => x.WeekId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCSession[] LoadSCSessions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(SCSessionOrm.FindAll(_orm), condition, ReportBreakdownType.SCSession, x => x.SessionId, out anyConditionApplied, out conditionFullyApplied);
        }

        public SCSessionElement[] LoadSCSessionElements(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] scSessionIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByIds(SCSessionElementOrm.FindAll(_orm), scSessionIds, x => x.SessionId), condition, ReportBreakdownType.SCSessionElement, x => x.SessionElementId, out anyConditionApplied, out conditionFullyApplied)
                .OrderBy(x => x.SortOrder).ToArray();
        }

        #endregion

        #region Administration

        public Role[] LoadRoles(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(RoleOrm.FindAll(_orm), condition, ReportBreakdownType.Role, x => x.RoleId, out anyConditionApplied, out conditionFullyApplied);
        }

        public Region[] LoadRegions(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(RegionOrm.FindAll(_orm), condition, ReportBreakdownType.Region, x => x.RegionId, out anyConditionApplied, out conditionFullyApplied);
        }

        public AppActivity[] LoadAppActivities(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(AppActivityOrm.FindAll(_orm), condition, ReportBreakdownType.AppActivity, x => x.AppActivityId, out anyConditionApplied, out conditionFullyApplied);
        }

        /// <summary>Per role, its memberships that overlap the dates.</summary>
        public ReportMembership[][] LoadRoleMemberships(int[] roleIds, DateTime dateFrom, DateTime dateTo)
        {
            RoleMember[] rows = RoleMemberOrm.FindAll(_orm).Where(x => x.DateStartCentral <= dateTo && x.DateEndCentral >= dateFrom).ToArray();
            return SplitBy(roleIds, rows.Select(x => (x.RoleId, Membership: new ReportMembership(x.RoleMembershipId, x.PersonId, x.RoleId, x.RegionId, x.DateStartCentral, x.DateEndCentral))), x => x.RoleId)
                .Select(x => x.Select(y => y.Membership).ToArray()).ToArray();
        }

        public RoleMember[] LoadRoleMembers(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ByPerson(RoleMemberOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.RoleMembership, x => x.RoleMembershipId, out anyConditionApplied, out conditionFullyApplied);
        }

        #endregion

        #region Files and conversations

        public StoredFile[] LoadStoredFiles(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, int[] personFieldIndexes, int[] personIds, bool loadPersonFolders,
            out bool anyConditionApplied, out bool conditionFullyApplied, out Dictionary<int, PersonFolder> personFolderDictionary)
        {
            personFolderDictionary = loadPersonFolders ? PersonFolderOrm.FindAll(_orm).ToDictionary(x => x.PersonFolderId) : new Dictionary<int, PersonFolder>();
            return ByCondition(ByPerson(StoredFileOrm.FindAll(_orm), personFieldIndexes, personIds, x => x.RecordData), condition, ReportBreakdownType.StoredFile, x => x.StoredFileId, out anyConditionApplied, out conditionFullyApplied);
        }

        public ConversationLayout[] LoadConversationLayouts(ConversationLayoutFieldIndex[] fieldIndexes, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            return ByCondition(ConversationLayoutOrm.FindAll(_orm), condition, ReportBreakdownType.ConversationLayout, x => x.Id, out anyConditionApplied, out conditionFullyApplied);
        }

        public Conversation[] LoadConversations(ConversationFieldIndex[] fieldIndexes, int[] restrictToMatchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            Conversation[] rows = ConversationOrm.FindAll(_orm, null, null, null, -1);
            if (restrictToMatchIds != null)
                rows = rows.Where(x => x.EntityType == (int)ConversationEntityType.Match && restrictToMatchIds.Contains(x.EntityId)).ToArray();
            Dictionary<int, int> sortOrders = ConversationLayoutOrm.FindAll(_orm).ToDictionary(x => x.Id, x => x.SortOrder);
            return ByCondition(rows, condition, ReportBreakdownType.Conversation, x => x.Id, out anyConditionApplied, out conditionFullyApplied)
                .OrderBy(x => sortOrders.TryGetValue(x.SubEntityId, out int s) ? s : 0).ToArray();
        }

        public ConversationThread[] LoadConversationThreads(ConversationThreadFieldIndex[] fieldIndexes, int[] restrictToConversationIds, int[] restrictToMatchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            ConversationThread[] rows = ByIds(ByIds(ConversationThreadOrm.FindAll(_orm), restrictToConversationIds, x => x.ConversationId), restrictToMatchIds, x => x.MatchId);
            return ByCondition(rows, condition, ReportBreakdownType.ConversationThread, x => x.Id, out anyConditionApplied, out conditionFullyApplied);
        }

        public ConversationThreadComment[] LoadConversationThreadComments(ConversationThreadCommentFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            ConversationThreadComment[] rows = ByIds(ConversationThreadCommentOrm.FindAll(_orm), restrictToConversationThreadIds, x => x.ParentThreadId);
            return ByCondition(rows, condition, ReportBreakdownType.ConversationThreadComment, x => x.Id, out anyConditionApplied, out conditionFullyApplied);
        }

        public ConversationThreadRole[] LoadConversationThreadRoles(ConversationThreadRoleFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied)
        {
            anyConditionApplied = false;
            conditionFullyApplied = condition == null;
            return ByIds(ConversationThreadRoleOrm.FindAll(_orm), restrictToConversationThreadIds, x => x.ThreadId);
        }

        #endregion
    }
}

/*
 * Gives the report resolver's nested Store read access, by position, to the entity collections it
 * holds in private fields, mostly one array per item type with a matching Count property. Several
 * other arrays, lists and dictionaries are read at the same position as a main collection, such as
 * members per group, fields per layout or injury data per person, so an index taken from one Count
 * is also used against those. GetGetItemFuncByType wraps the typed getters so generic breakdown
 * code can fetch a RecordData for any supported type by index. Lookups by layout field name or id,
 * and by group id, build dictionaries on first use and keep them in store fields for later calls.
 * LoadGroupsFromExisting turns a breakdown condition, an optional list of allowed group indexes,
 * or both, into an array of matching group indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Store interface
        private sealed partial class Store
        {
            #region item type helpers
            /// <summary>
            /// Given an item type, get the function to get a RecordData by index
            /// </summary>
            public Func<int, DalneTor.Metadata.RecordData> GetGetItemFuncByType(ReportBreakdownType itemType)
            {
                // Each returned accessor throws IndexOutOfRangeException for an index outside
                // 0..Count-1 of the matching collection; callers must pair it with the same type's
                // Count property.
                switch (itemType)
                {
                    // Each case returns a lambda that captures the store and calls the typed
                    // getter only when it is invoked, so a bad index fails when the returned
                    // function runs, not when the function is created here.
                    case ReportBreakdownType.Group: return index => GetGroupByIndex(index).RecordData;
                    case ReportBreakdownType.Person: return index => GetPersonByIndex(index).RecordData;
                    case ReportBreakdownType.Layout: return index => GetLayoutByIndex(index).RecordData;
                    case ReportBreakdownType.Assessment: return index => GetAssessmentByIndex(index).RecordData;
                    // The three medical event category levels are separate Code arrays, each with
                    // its own Count, so an index valid at one level says nothing about the other
                    // two.
                    case ReportBreakdownType.MedicalEventCategory1: return index => GetMedicalEventCategory1ByIndex(index).RecordData;
                    case ReportBreakdownType.MedicalEventCategory2: return index => GetMedicalEventCategory2ByIndex(index).RecordData;
                    case ReportBreakdownType.MedicalEventCategory3: return index => GetMedicalEventCategory3ByIndex(index).RecordData;
                    case ReportBreakdownType.MedicalEvent: return index => GetMedicalEventByIndex(index).RecordData;
                    case ReportBreakdownType.Consultation: return index => GetConsultationByIndex(index).RecordData;
                    case ReportBreakdownType.Audit: return index => GetAuditByIndex(index).RecordData;
                    case ReportBreakdownType.ScheduleItem: return index => GetScheduleItemByIndex(index).RecordData;
                    case ReportBreakdownType.SCPersonSession: return index => GetSCPersonSessionByIndex(index).RecordData;
                    // SCEntitySessionExercise yields only the entity's RecordData; its
                    // per-exercise field dictionary is reached separately through
                    // GetSCEntitySessionExerciseFieldsByIndex.
                    case ReportBreakdownType.SCEntitySessionExercise: return index => GetSCEntitySessionExerciseByIndex(index).RecordData;
                    case ReportBreakdownType.SCExercise: return index => GetSCExerciseByIndex(index).RecordData;
                    case ReportBreakdownType.SCSession: return index => GetSCSessionByIndex(index).RecordData;
                    case ReportBreakdownType.SCSessionElement: return index => GetSCSessionElementByIndex(index).RecordData;
                    // Day, Year and Week items are stored as RecordData directly, so
                    // these accessors return the element itself rather than a RecordData member.
                    case ReportBreakdownType.Day: return index => GetDayByIndex(index);
                    case ReportBreakdownType.Role: return index => GetRoleByIndex(index).RecordData;
                    case ReportBreakdownType.RoleMembership: return index => GetRoleMembershipByIndex(index).RecordData;
                    case ReportBreakdownType.StoredFile: return index => GetStoredFileByIndex(index).RecordData;
                    case ReportBreakdownType.Match: return index => GetMatchByIndex(index).RecordData;
                    case ReportBreakdownType.Region: return index => GetRegionByIndex(index).RecordData;
                    case ReportBreakdownType.AppActivity: return index => GetAppActivityByIndex(index).RecordData;
                    case ReportBreakdownType.Season: return index => GetSeasonByIndex(index).RecordData;
                    case ReportBreakdownType.Series: return index => GetSeriesByIndex(index).RecordData;
                    case ReportBreakdownType.Venue: return index => GetVenueByIndex(index).RecordData;
                    case ReportBreakdownType.Club: return index => GetClubByIndex(index).RecordData;
                    case ReportBreakdownType.Trx: return index => GetTrxByIndex(index).RecordData;
                    case ReportBreakdownType.TrxCricket: return index => GetTrxCricketByIndex(index).RecordData;
                    case ReportBreakdownType.TournamentType: return index => GetTournamentTypeByIndex(index).RecordData;
                    case ReportBreakdownType.Tournament: return index => GetTournamentByIndex(index).RecordData;
                    // ConversationThreadRole, Conversation, ConversationThread,
                    // ConversationThreadComment and ConversationLayout each read their own array,
                    // and each must be paired with its own Count property, some of which are
                    // declared in neighbouring regions.
                    case ReportBreakdownType.ConversationThreadRole: return index => GetConversationThreadRoleByIndex(index).RecordData;
                    case ReportBreakdownType.Conversation: return index => GetConversationByIndex(index).RecordData;
                    case ReportBreakdownType.ConversationThread: return index => GetConversationThreadByIndex(index).RecordData;
                    case ReportBreakdownType.ConversationThreadComment: return index => GetConversationThreadCommentByIndex(index).RecordData;
                    case ReportBreakdownType.ConversationLayout: return index => GetConversationLayoutByIndex(index).RecordData;
                    case ReportBreakdownType.SCProgram: return index => GetSCProgramByIndex(index).RecordData;
                    case ReportBreakdownType.SCPersonProgram: return index => GetSCPersonProgramByIndex(index).RecordData;
                    case ReportBreakdownType.SCPersonWeek: return index => GetSCPersonWeekByIndex(index).RecordData;
                    // The SCType getter is declared on its own between regions, while SCTypeCount
                    // sits further down; both read _scTypes.
                    case ReportBreakdownType.SCType: return index => GetSCTypeByIndex(index).RecordData;
                    case ReportBreakdownType.SCWeek: return index => GetSCWeekByIndex(index).RecordData;
                    case ReportBreakdownType.Player: return index => GetPlayerByIndex(index).RecordData;
                    case ReportBreakdownType.CodeType: return index => GetCodeTypeByIndex(index).RecordData;
                    case ReportBreakdownType.Code: return index => GetCodeByIndex(index).RecordData;
                    // Year and Week behave like Day: the stored element is already a RecordData
                    // and is returned as is.
                    case ReportBreakdownType.Year: return index => GetYearByIndex(index);
                    case ReportBreakdownType.Week: return index => GetWeekByIndex(index);
                    case ReportBreakdownType.StatType: return index => GetStatTypeByIndex(index).RecordData;
                    case ReportBreakdownType.QualifierValue: return index => GetQualifierValueByIndex(index).RecordData;
                    // Any breakdown type not listed here throws, so a new ReportBreakdownType
                    // value needs its own case added before reports can break down by it.
                    default: throw new ArgumentOutOfRangeException("itemType", "Unexpected item type = " + itemType.ToString());
                }
            }
            #endregion

            #region Groups
            /// <summary>
            /// Each Count property is the array's Length, so valid indexes for the matching ByIndex
            /// getter run from 0 to Count-1 and a Count of 0 means no index is valid.
            /// </summary>
            public int GroupCount { get { return _groups.Length; } }
            public Group GetGroupByIndex(int index) { return _groups[index]; }
            /// <summary>
            /// Reads the membership array at the given index from _groupMembers, a separate array
            /// from _groups, and returns the stored array itself.
            /// </summary>
            public ReportMembership[] GetGroupMembersByGroupIndex(int groupIndex)
            {
                return _groupMembers[groupIndex];
            }
            #endregion

            #region Person
            public int PersonCount { get { return _persons.Length; } }
            public Person GetPersonByIndex(int index) { return _persons[index]; }
            /// <summary>
            /// The injury summary and injury status getters read two further arrays, separate from
            /// _persons, at the index they are given.
            /// </summary>
            public InjurySummaryData GetPersonInjurySummaryDataByIndex(int index) { return _personInjurySummaryData[index]; }
            public InjuryStatusData GetPersonInjuryStatusDataByIndex(int index) { return _personInjuryStatusData[index]; }
            /// <summary>
            /// Looks the id up in a dictionary keyed by stored file id, which is separate from the
            /// _storedFiles array that GetStoredFileByIndex reads by position.
            /// </summary>
            public StoredFile GetStoredFileFromStoredFileId(int storedFileId)
            {
                // Returns null when the id has no entry in the thumbnail lookup.
                if (!_storedFileIdToStoredFileForThumbnails.TryGetValue(storedFileId, out var result))
                    return null;
                return result;
            }
            #endregion

            #region Layouts
            /// <summary>
            /// The layout index selects a layout in _layouts, and the same index is used for
            /// _layoutFields, _layoutFieldDetails and both cached field lookup arrays.
            /// </summary>
            public int LayoutCount { get { return _layouts.Length; } }
            public Layout GetLayoutByIndex(int index) { return _layouts[index]; }
            /// <summary>
            /// The order of this array defines the field indexes that the two Find methods below
            /// return and that the field getters take.
            /// </summary>
            public LayoutField[] GetLayoutFieldsByLayoutIndex(int layoutIndex)
            {
                return _layoutFields[layoutIndex];
            }
            /// <summary>
            /// Hands out the store's own arrays, not copies, so changes a caller makes to them are
            /// seen by every other user of the store.
            /// </summary>
            public void GetAllLayoutsAndFields(out Layout[] layouts, out LayoutField[][] layoutFields)
            {
                layouts = _layouts;
                layoutFields = _layoutFields;
            }
            /// <summary>
            /// Turns a field name into a position within the layout's field array, which can then
            /// be passed to GetLayoutFieldByLayoutIndexAndFieldIndex or
            /// GetLayoutFieldDetailsByLayoutIndexAndFieldIndex.
            /// </summary>
            public int FindLayoutFieldIndexByLayoutIndexAndFieldName(int layoutIndex, string fieldName)
            {
                int fieldIndex;
                // The name lookup for a layout is built on first use and cached per layout index,
                // so later lookups on the same layout cost one dictionary probe.
                if (_layoutFieldNameToFieldIndex[layoutIndex] == null)
                {
                    // The dictionary is built from the current contents of the layout's field
                    // array; the cached map is not rebuilt if that array is changed later.
                    var fields = _layoutFields[layoutIndex];
                    // Field names match without regard to case, so "Weight" and "weight" find the
                    // same field.
                    var nameToFieldIndex = new Dictionary<string, int>(fields.Length, StringComparer.OrdinalIgnoreCase);
                    for (var i = 0; i < fields.Length; ++i)
                    {
                        // When two fields share a name (ignoring case), the first one in the array
                        // wins and later duplicates are never reachable by name.
                        if (!nameToFieldIndex.TryGetValue(fields[i].Name, out _))
                        {
                            // The TryGetValue guard is needed because Add would throw
                            // ArgumentException on a name the case-insensitive comparer considers
                            // already present.
                            nameToFieldIndex.Add(fields[i].Name, i);
                        }
                    }
                    // The cache slot is filled only after the loop has finished, so a later call
                    // never sees a partly built map.
                    _layoutFieldNameToFieldIndex[layoutIndex] = nameToFieldIndex;
                }
                // A null fieldName makes the dictionary's TryGetValue throw ArgumentNullException
                // instead of returning -1.
                if (_layoutFieldNameToFieldIndex[layoutIndex].TryGetValue(fieldName, out fieldIndex))
                {
                    return fieldIndex;
                }
                // A return of -1 means the layout has no field with that name; callers must check
                // for it before indexing the field arrays.
                return -1;
            }
            /// <summary>
            /// Turns a field id into a position within the layout's field array, using the same
            /// field order as the name lookup.
            /// </summary>
            public int FindLayoutFieldIndexByLayoutIndexAndFieldId(int layoutIndex, int fieldId)
            {
                int fieldIndex;
                // The id lookup for a layout is likewise built once on first use and cached per
                // layout index.
                if (_layoutFieldIdToFieldIndex[layoutIndex] == null)
                {
                    var fields = _layoutFields[layoutIndex];
                    // Integer keys use default equality, so no comparer is supplied, and the
                    // capacity is set to the field count so the map does not need to grow.
                    var fieldIdToIndex = new Dictionary<int, int>(fields.Length);
                    for (var i = 0; i < fields.Length; ++i)
                    {
                        // Unlike the name lookup, Add throws ArgumentException here if two fields
                        // in one layout share a FieldId, so field ids must be unique within a
                        // layout.
                        fieldIdToIndex.Add(fields[i].FieldId, i);
                    }
                    // If a duplicate FieldId throws above, this assignment is never reached, so
                    // the slot stays null and the next call for that layout rebuilds the map and
                    // throws again.
                    _layoutFieldIdToFieldIndex[layoutIndex] = fieldIdToIndex;
                }
                if (_layoutFieldIdToFieldIndex[layoutIndex].TryGetValue(fieldId, out fieldIndex))
                {
                    return fieldIndex;
                }
                // A return of -1 means the layout has no field with that id.
                return -1;
            }
            /// <summary>
            /// Both indexes are used as they are, so a -1 returned by either Find method must be
            /// checked for before it is passed here.
            /// </summary>
            public LayoutField GetLayoutFieldByLayoutIndexAndFieldIndex(int layoutIndex, int fieldIndex)
            {
                return _layoutFields[layoutIndex][fieldIndex];
            }
            /// <summary>
            /// Reads from _layoutFieldDetails, a jagged array separate from _layoutFields, using
            /// the same pair of indexes.
            /// </summary>
            public LayoutFieldStoreDetails GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(int layoutIndex, int fieldIndex)
            {
                return _layoutFieldDetails[layoutIndex][fieldIndex];
            }
            #endregion

            #region Assessments
            public int AssessmentCount { get { return _assessments.Length; } }
            public Assessment GetAssessmentByIndex(int index) { return _assessments[index]; }
            /// <summary>
            /// Returns the list stored at the given index in _assessmentFieldPersons, a separate
            /// collection from _assessments.
            /// </summary>
            public IList<AssessmentFieldPersonLite> GetAssessmentFieldPersonsByIndex(int index) { return _assessmentFieldPersons[index]; }
            #endregion

            #region Medical Events
            public int MedicalEventCount { get { return _medicalEvents.Length; } }
            public MedicalEvent GetMedicalEventByIndex(int index) { return _medicalEvents[index]; }
            /// <summary>
            /// Reads _medicalEventInjuryStatusData, a separate array from _medicalEvents, at the
            /// given index; it returns the same InjuryStatusData type as the person-level getter.
            /// </summary>
            public InjuryStatusData GetMedicalEventInjuryStatusDataByIndex(int index) { return _medicalEventInjuryStatusData[index]; }
            #endregion

            #region Consultations
            public int ConsultationCount { get { return _consultations.Length; } }
            public Consultation GetConsultationByIndex(int index) { return _consultations[index]; }
            #endregion

            #region Audits
            public int AuditCount { get { return _audits.Length; } }
            public Audit GetAuditByIndex(int index) { return _audits[index]; }
            #endregion

            #region ScheduleItems
            public int ScheduleItemCount { get { return _scheduleItems.Length; } }
            /// <summary>
            /// The ScheduleItem breakdown type is served from an array of PersonScheduleItem
            /// elements.
            /// </summary>
            public PersonScheduleItem GetScheduleItemByIndex(int index) { return _scheduleItems[index]; }
            #endregion

            #region SCPersonPrograms
            public int SCPersonProgramCount { get { return _scPersonPrograms.Length; } }
            public SCPersonProgram GetSCPersonProgramByIndex(int index) { return _scPersonPrograms[index]; }
            #endregion

            #region SCPersonWeeks
            public int SCPersonWeekCount { get { return _scPersonWeeks.Length; } }
            public SCPersonWeek GetSCPersonWeekByIndex(int index) { return _scPersonWeeks[index]; }
            #endregion

            /// <summary>
            /// Its valid range comes from SCTypeCount, which is declared in the SCTypes region
            /// further down.
            /// </summary>
            public SCType GetSCTypeByIndex(int index) { return _scTypes[index]; }

            #region SCPersonSessions
            public int SCPersonSessionCount { get { return _scPersonSessions.Length; } }
            public SCPersonSession GetSCPersonSessionByIndex(int index) { return _scPersonSessions[index]; }
            #endregion

            #region SCEntitySessionExercise
            public int SCEntitySessionExerciseCount { get { return _scEntitySessionExercise.Length; } }
            public SCEntitySessionExercise GetSCEntitySessionExerciseByIndex(int index)
            {
                return _scEntitySessionExercise[index];
            }
            /// <summary>
            /// The returned dictionary is keyed by SCExerciseFieldType and holds values typed as
            /// object, so callers have to cast each value to the type they expect.
            /// </summary>
            public Dictionary<SCExerciseFieldType, object> GetSCEntitySessionExerciseFieldsByIndex(int index)
            {
                return _scEntitySessionExerciseFields[index];
            }
            #endregion

            #region ConsultationFields and MedicalEventFields
            /// <summary>
            /// The one-argument forms return the whole field array stored at that index; the
            /// two-argument overloads below index one level further and return a single field.
            /// </summary>
            public ConsultationField[] GetConsultationFields(int index) { return _consultationFields[index]; }
            public MedicalEventField[] GetMedicalEventFields(int index) { return _medicalEventFields[index]; }
            /// <summary>
            /// Overload that returns a single field of one medical event; both indexes must be in
            /// range.
            /// </summary>
            public MedicalEventField GetMedicalEventFields(int medicalEventIndex, int fieldIndex) { return _medicalEventFields[medicalEventIndex][fieldIndex]; }
            /// <summary>
            /// Overload that returns a single field of one consultation; both indexes must be in
            /// range.
            /// </summary>
            public ConsultationField GetConsultationFields(int consultationIndex, int fieldIndex) { return _consultationFields[consultationIndex][fieldIndex]; }
            #endregion

            #region SCPrograms
            public int SCProgramCount { get { return _scPrograms.Length; } }
            public SCProgram GetSCProgramByIndex(int index) { return _scPrograms[index]; }
            #endregion

            #region SCExercises
            public int SCExerciseCount { get { return _scExercises.Length; } }
            public SCExercise GetSCExerciseByIndex(int index) { return _scExercises[index]; }
            #endregion

            #region SCWeeks
            public int SCWeekCount { get { return _scWeeks.Length; } }
            public SCWeek GetSCWeekByIndex(int index) { return _scWeeks[index]; }
            #endregion

            #region SCSessions
            /// <summary>
            /// The SC program, exercise, week, session and session element collections each have
            /// their own Count and getter and share no indexes with one another.
            /// </summary>
            public int SCSessionCount { get { return _scSessions.Length; } }
            public SCSession GetSCSessionByIndex(int index) { return _scSessions[index]; }
            #endregion

            #region SCSessionElements
            public int SCSessionElementCount { get { return _scSessionElements.Length; } }
            public SCSessionElement GetSCSessionElementByIndex(int index) { return _scSessionElements[index]; }
            #endregion

            #region MedicalEventCategories
            public int MedicalEventCategory1Count { get { return _medicalEventCategory1s.Length; } }
            /// <summary>
            /// All three category levels hold Code items, the same type the CodeType and Code
            /// breakdowns work with.
            /// </summary>
            public Code GetMedicalEventCategory1ByIndex(int index) { return _medicalEventCategory1s[index]; }

            public int MedicalEventCategory2Count { get { return _medicalEventCategory2s.Length; } }
            public Code GetMedicalEventCategory2ByIndex(int index) { return _medicalEventCategory2s[index]; }

            public int MedicalEventCategory3Count { get { return _medicalEventCategory3s.Length; } }
            public Code GetMedicalEventCategory3ByIndex(int index) { return _medicalEventCategory3s[index]; }
            #endregion

            #region Days
            public int DayCount { get { return _days.Length; } }
            /// <summary>
            /// Day entries are stored as RecordData rather than as entity objects, so this getter
            /// has no RecordData member to unwrap.
            /// </summary>
            public RecordData GetDayByIndex(int index) { return _days[index]; }
            #endregion

            #region Roles
            public int RoleCount { get { return _roles.Length; } }
            public Role GetRoleByIndex(int index) { return _roles[index]; }
            #endregion

            #region RoleMemberships
            /// <summary>
            /// The membership count gives the range for GetRoleMembershipByIndex; GetRoleMemberById
            /// below reaches the same array through an id lookup instead.
            /// </summary>
            public int RoleMembershipCount { get { return _roleMemberships.Length; } }
            /// <summary>
            /// Returns null, rather than throwing, when no role membership has the given id.
            /// </summary>
            public RoleMember GetRoleMemberById(int id)
            {
                // The id is first mapped to a position through _roleMembershipIdToIndex, and that
                // position is then used to read _roleMemberships.
                if (!_roleMembershipIdToIndex.TryGetValue(id, out var index))
                    return null;
                return _roleMemberships[index];
            }
            public RoleMember GetRoleMembershipByIndex(int index) { return _roleMemberships[index]; }
            #endregion

            #region StoredFiles
            public int StoredFileCount { get { return _storedFiles.Length; } }
            public StoredFile GetStoredFileByIndex(int index) { return _storedFiles[index]; }
            /// <summary>
            /// Returns null when the stored file has no folder node entry.
            /// </summary>
            public FolderNode GetStoredFileFolderNodeByStoredFileId(int storedFileId)
            {
                // The dictionary is keyed by stored file id, not by position in _storedFiles, so
                // an id can be looked up without knowing the file's index.
                if (!_storedFileFolderNodes.TryGetValue(storedFileId, out var result))
                    return null;
                return result;
            }
            #endregion

            #region Matches
            public int MatchCount { get { return _matches.Length; } }
            public Match GetMatchByIndex(int index)
            {
                return _matches[index];
            }
            /// <summary>
            /// Returns the stored set of player ids kept at this match index; the set is not
            /// copied.
            /// </summary>
            public ISet<int> GetMatchPlayerIds(int matchIndex)
            {
                return _matchPlayerIds[matchIndex];
            }
            /// <summary>
            /// The cricket stats summaries and the SummarySecs lists are further collections read
            /// at the match index, each returned as the stored list.
            /// </summary>
            public IList<StatsSummaryCricket> GetMatchStatsSummaryCricketByIndex(int matchIndex)
            {
                return _matchStatsSummaryCricket[matchIndex];
            }
            public IList<SummarySecs> GetMatchSummarySecsByIndex(int matchIndex)
            {
                return _matchSummarySecs[matchIndex];
            }
            #endregion

            #region Regions
            public int RegionCount { get { return _regions.Length; } }
            public Region GetRegionByIndex(int index) { return _regions[index]; }
            #endregion

            #region AppActivities
            public int AppActivityCount { get { return _appActivities.Length; } }
            public AppActivity GetAppActivityByIndex(int index) { return _appActivities[index]; }
            #endregion

            #region Seasons
            public int SeasonCount { get { return _seasons.Length; } }
            public Season GetSeasonByIndex(int index) { return _seasons[index]; }
            #endregion

            #region Series
            public int SeriesCount { get { return _series.Length; } }
            public Series GetSeriesByIndex(int index) { return _series[index]; }
            #endregion

            #region Venues
            public int VenueCount { get { return _venues.Length; } }
            public Venue GetVenueByIndex(int index) { return _venues[index]; }
            #endregion

            #region Clubs
            public int ClubCount { get { return _clubs.Length; } }
            public Club GetClubByIndex(int index) { return _clubs[index]; }
            #endregion

            #region Players
            public int PlayerCount { get { return _players.Length; } }
            public Player GetPlayerByIndex(int index) { return _players[index]; }
            #endregion

            #region Trxs
            public int TrxCount { get { return _trxs.Length; } }
            /// <summary>
            /// Trx and TrxCricket are separate arrays with separate counts, so an index into one
            /// does not address the other.
            /// </summary>
            public Trx GetTrxByIndex(int index) { return _trxs[index]; }
            #endregion

            #region TrxCrickets
            public int TrxCricketCount { get { return _trxCrickets.Length; } }
            public TrxCricket GetTrxCricketByIndex(int index) { return _trxCrickets[index]; }
            #endregion

            #region SCTypes
            /// <summary>
            /// This count is the range for GetSCTypeByIndex, which is declared above outside any
            /// region.
            /// </summary>
            public int SCTypeCount { get { return _scTypes.Length; } }
            #endregion

            #region TournamentTypes
            public int TournamentTypeCount { get { return _tournamentTypes.Length; } }
            public TournamentType GetTournamentTypeByIndex(int index) { return _tournamentTypes[index]; }
            #endregion

            #region Tournaments
            public int TournamentCount { get { return _tournaments.Length; } }
            public Tournament GetTournamentByIndex(int index) { return _tournaments[index]; }
            #endregion

            #region Conversations
            public int ConversationCount { get { return _conversations.Length; } }
            public Conversation GetConversationByIndex(int index) { return _conversations[index]; }
            /// <summary>
            /// The thread role and conversation layout getters are declared in this region, while
            /// their counts are ConversationThreadRoleCount and ConversationLayoutCount in the
            /// regions that follow.
            /// </summary>
            public ConversationThreadRole GetConversationThreadRoleByIndex(int index) { return _conversationThreadRoles[index]; }
            public ConversationLayout GetConversationLayoutByIndex(int index) { return _conversationLayouts[index]; }
            #endregion

            #region ConversationThreads
            public int ConversationThreadCount { get { return _conversationThreads.Length; } }
            public int ConversationThreadRoleCount { get { return _conversationThreadRoles.Length; } }
            public ConversationThread GetConversationThreadByIndex(int index) { return _conversationThreads[index]; }
            #endregion

            #region ConversationThreadComments
            /// <summary>
            /// The comment count is declared here, but GetConversationThreadCommentByIndex is
            /// declared after the QualifierValues region.
            /// </summary>
            public int ConversationThreadCommentCount { get { return _conversationThreadComments.Length; } }
            public int ConversationLayoutCount { get { return _conversationLayouts.Length; } }
            #endregion

            #region StatTypes
            public int StatTypeCount { get { return _statTypes.Length; } }
            public StatType GetStatTypeByIndex(int index) { return _statTypes[index]; }
            #endregion

            #region QualifierValues
            public int QualifierValueCount { get { return _qualifierValues.Length; } }
            public QualifierValue GetQualifierValueByIndex(int index) { return _qualifierValues[index]; }
            #endregion
            /// <summary>
            /// Reads _conversationThreadComments; its valid range is
            /// ConversationThreadCommentCount.
            /// </summary>
            public ConversationThreadComment GetConversationThreadCommentByIndex(int index) { return _conversationThreadComments[index]; }

            #region Years
            public int YearCount { get { return _years.Length; } }
            /// <summary>
            /// Years and weeks are stored as RecordData like days, so GetGetItemFuncByType returns
            /// these elements without unwrapping.
            /// </summary>
            public RecordData GetYearByIndex(int index) { return _years[index]; }
            #endregion

            #region Weeks
            public int WeekCount { get { return _weeks.Length; } }
            public RecordData GetWeekByIndex(int index) { return _weeks[index]; }
            #endregion

            #region load groups
            /// <summary>
            /// Load any matching groups, straight from the store
            /// </summary>
            public int[] LoadGroupsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToGroupIndexes)
            {
                // The method takes one of three paths: no condition, a condition on group ids, or
                // a condition tested against each candidate group. Only the last two trim the
                // result to the number of matches.
                int[] result;
                if (condition == null)
                {
                    if (restrictToGroupIndexes == null)
                    {
                        // With neither a condition nor a restriction, the result is simply
                        // 0..GroupCount-1; for example 3 groups give [0, 1, 2].
                        result = new int[_groups.Length];
                        for (int i = 0; i < _groups.Length; ++i)
                        {
                            result[i] = i;
                        }
                    }
                    else
                    {
                        // The restricted indexes are copied as given, in their own order, without
                        // being checked against GroupCount or for duplicates.
                        result = new int[restrictToGroupIndexes.Length];
                        // The restriction array is copied, so the caller may change the returned
                        // array without touching its own.
                        Array.Copy(restrictToGroupIndexes, result, restrictToGroupIndexes.Length);
                    }
                }
                else
                {
                    // count is shared by both condition paths and drives the final trim below.
                    int count = 0;
                    // A condition whose ids are group ids is answered through a direct id lookup,
                    // so no per-group condition test is needed.
                    if (condition.IdType == ReportBreakdownType.Group)
                    {
                        // Sized for the worst case, where every requested id matches; it is
                        // trimmed to the real count further down.
                        result = new int[condition.Ids.Length];
                        // The id-to-index map is built lazily on the first id-based lookup and
                        // then reused by later calls.
                        if (_groupIdToIndex_LoadOnDemand == null)
                        {
                            // The map is kept in a store field, so it stays in place across calls
                            // and later lookups reuse it.
                            _groupIdToIndex_LoadOnDemand = LoadGroupIdToIndex(_groups);
                        }
                        // Worked example: with ids [7, 3, 9], group 7 at index 2, group 3 at index
                        // 0 and no group 9, the result is [2, 0]; with a restriction of [0, 1] it
                        // is just [0].
                        var ids = condition.Ids;
                        for (var j = 0; j < ids.Length; ++j)
                        {
                            // Ids with no matching group are skipped silently rather than
                            // reported.
                            if (_groupIdToIndex_LoadOnDemand.TryGetValue(ids[j], out var matchingIndex))
                            {
                                // Array.IndexOf does a linear scan, so this costs ids × restricted
                                // indexes. A duplicated id in the condition adds the same index
                                // twice.
                                if (restrictToGroupIndexes == null || Array.IndexOf(restrictToGroupIndexes, matchingIndex) >= 0)
                                {
                                    // Results follow the order of the ids in the condition, not
                                    // the order of the groups.
                                    result[count] = matchingIndex;
                                    count++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other id type is handled by testing the parsed condition against
                        // each candidate group, through a name table bound to the store.
                        result = null;
                        // One name table is reused for every group; only ItemIndex changes before
                        // each condition test.
                        var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Group, this, null, StoreLevelNameTableCacheMode.WithinItem);
                        // The candidates are either every group or only the restricted indexes;
                        // either way, this count bounds how many matches there can be.
                        int restrictToGroupIndexesCount;
                        if (restrictToGroupIndexes == null)
                            restrictToGroupIndexesCount = _groups.Length;
                        else
                            restrictToGroupIndexesCount = restrictToGroupIndexes.Length;
                        // Candidates are visited in restriction order, so a restriction of [4, 1]
                        // where both match gives [4, 1], not [1, 4].
                        for (var index = 0; index < restrictToGroupIndexesCount; index++)
                        {
                            int i;
                            if (restrictToGroupIndexes == null)
                                i = index;
                            else
                                i = restrictToGroupIndexes[index];

                            // Must be set before IsMatch so the condition is evaluated against
                            // group i.
                            nameTable.ItemIndex = i;
                            if (condition.IsMatch(nameTable))
                            {
                                // Nothing is allocated until the first match. Capacity starts at
                                // no more than 16 and doubles when full; for example 16 matches
                                // become 32 slots, then 64.
                                if (result == null)
                                    result = new int[Math.Min(16, restrictToGroupIndexesCount)];
                                else if (result.Length <= count)
                                    Array.Resize(ref result, 2 * count);
                                // Stores the group's position in _groups, not the restricted
                                // list's position, so the result can be passed straight to
                                // GetGroupByIndex.
                                result[count] = i;
                                count++;
                            }
                        }
                    }
                    // Trims the buffer to the number of matches. It also handles the case where
                    // nothing matched: with a null result this yields an empty array, since
                    // Array.Resize allocates a new array when its argument is null.
                    Array.Resize(ref result, count);
                }
                // The no-condition path returns either the full index range or the copied
                // restriction, while both condition paths return an array trimmed to the number of
                // matches.
                return result;
            }
            #endregion
        }
        #endregion
    }
}

/*
 * Holds the report data a ReportResolver works from: one array per entity kind, plus dictionaries
 * that map an entity's id or composite key to its position in that array. The constructor stores
 * the data source and environment, reads one site flag bit, gathers the code type ids the report
 * will always need, loads them in a single LoadAllCodeTypes call, and then loads only the
 * benchmark sets the report definition refers to. Each entity kind also has a flag or a nullable
 * "_LoadOnDemand" index that tracks how much of it has been fetched. GetItemCountByType turns a
 * breakdown type into the count of matching items, so callers can loop over any kind by index.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Stores some indexes to help load/find/translate basic report model data.
    /// </summary>
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Private types

        /// <summary>
        /// Extra per-field data kept next to each LayoutField. It is held in _layoutFieldDetails, a
        /// jagged array shaped like _layoutFields, so the same two indexes reach both the field and
        /// its details.
        /// </summary>
        private sealed class LayoutFieldStoreDetails
        {
            public LayoutFieldStoreFlags Flags;
            /// <summary>
            /// Keeps its -1 default when the field has no code table restriction, so readers must
            /// test for -1 before using it as a code type id.
            /// </summary>
            public int CodeTypeId = -1;        // For fields with a code table restriction, this defines that type id
            /// <summary>
            /// -1 means the field has no benchmark set; any value of zero or more is a position in
            /// the store's BenchmarkSets array, so it must be checked before indexing.
            /// </summary>
            public int BenchmarkSetIndex = -1; // For B/M fields, this indexes into the store's benchmark set list to get the benchmark entities
        }

        /// <summary>
        /// A folder in a tree that links only upward: a node knows its Parent but keeps no list of
        /// children, so a full folder path can only be built by following Parent links from a node.
        /// </summary>
        private sealed class FolderNode
        {
            public FolderNode Parent;
            public string Text;
        }

        private sealed partial class Store
        {
            #region Private fields

            private const bool _debugConditionSql = false;

            /// <summary>
            /// Source of every entity load; it is fixed when the store is built and never replaced.
            /// </summary>
            private readonly IReportResolverDataSource _dataSource;
            private readonly ReportEnvironment _environment;
            /// <summary>
            /// Set once in the constructor, true only when bit 0 of the site's ReportEngineFlags is
            /// clear.
            /// </summary>
            private readonly bool _enableDynamicIndexes;

            /// <summary>
            /// The "_all...Loaded" flags record whether the whole set of an entity kind has been
            /// fetched. The "_LoadOnDemand" dictionaries have no initializer, so they stay null
            /// until first built, and code that reads them must allow for null.
            /// </summary>
            private bool _allGroupsLoaded;
            private Dictionary<int, int> _groupIdToIndex_LoadOnDemand;
            private bool _allPersonsLoaded;
            private bool _allLayoutsLoaded;
            private Dictionary<int, int> _assessmentIdToIndex_LoadOnDemand;
            private Indexes _assessmentIndexes_LoadOnDemand;
            private bool _allMedicalEventsLoaded;
            private Dictionary<int, int> _auditIdToIndex_LoadOnDemand;
            /// <summary>
            /// Static fields are shared by every Store instance rather than held per report.
            /// </summary>
            private static readonly SCTypeFieldIndex[] _scTypeFieldIndexes;
            private bool _allSCTypesLoaded;
            private Dictionary<int, int> _medicalEventCategory1IdToIndex_LoadOnDemand;
            private Dictionary<int, int> _medicalEventCategory2IdToIndex_LoadOnDemand;
            private Dictionary<int, int> _medicalEventCategory3IdToIndex_LoadOnDemand;
            private static readonly RecordInvariantMetadata _dayMetadata;
            private Dictionary<int, int> _dayDateOffsetToIndex_LoadOnDemand;
            private Dictionary<int, int> _storedFileIdToIndex_LoadOnDemand;
            private Dictionary<int, int> _appActivityIdToIndex_LoadOnDemand;
            private bool _allMatchesLoaded;
            /// <summary>
            /// Shared empty placeholders for match data. Being static, one instance serves every
            /// Store, so they must never be modified; a HashSet is mutable, and an Add on it would
            /// appear in every place that hands out this set.
            /// </summary>
            private static readonly HashSet<int> _matchPlayerIdsEmpty = new HashSet<int>();
            private static readonly StatsSummaryCricket[] _matchStatsSummaryCricketEmpty = new StatsSummaryCricket[0];
            private static readonly SummarySecs[] _matchSummarySecsEmpty = new SummarySecs[0];
            private bool _allVenuesLoaded;
            private bool _allClubsLoaded;
            private static readonly StatTypeFieldIndex[] _statTypeFieldIndexes;
            private bool _allStatTypesLoaded;
            private static readonly QualifierValueFieldIndex[] _qualifierValueFieldIndexes;
            private bool _allQualifierValuesLoaded;
            private bool _allPlayersLoaded;
            /// <summary>
            /// Transactions are keyed by a three-int tuple; Tuple compares by value, so a new Tuple
            /// built from the same three ints finds the existing entry.
            /// </summary>
            private Dictionary<Tuple<int, int, int>, int> _trxIdToIndex_LoadOnDemand;
            private Indexes _trxIndexes_LoadOnDemand;
            private Dictionary<Tuple<int, int, int, int>, int> _trxCricketIdToIndex_LoadOnDemand;
            private static readonly TournamentTypeFieldIndex[] _tournamentTypeFieldIndexes;
            private bool _allTournamentTypesLoaded;
            private static readonly TournamentFieldIndex[] _tournamentFieldIndexes;
            private bool _allTournamentsLoaded;
            private static readonly RecordInvariantMetadata _yearMetadata;
            private Dictionary<int, int> _yearToIndex_LoadOnDemand;
            private static readonly RecordInvariantMetadata _weekMetadata;
            private Dictionary<int, int> _weekDateOffsetToIndex_LoadOnDemand;
            private bool _allPersonEntitiesLoaded;
            private bool _allMedicalEventEntitiesLoaded;

            /// <summary>
            /// Unlike the on-demand indexes, these arrays and dictionaries start empty rather than
            /// null, so counts read as zero and lookups simply miss before anything is loaded.
            /// </summary>
            private Group[] _groups = new Group[0];
            /// <summary>
            /// One membership array per group, kept parallel to _groups so the same index reaches a
            /// group and its members.
            /// </summary>
            private ReportMembership[][] _groupMembers = new ReportMembership[0][];
            private FenlaNor.AMS.Metadata.Person[] _persons = new FenlaNor.AMS.Metadata.Person[0];
            private Dictionary<int, int> _personIdToIndex = new Dictionary<int, int>();
            private FenlaNor.AMS.Metadata.InjurySummaryData[] _personInjurySummaryData = new FenlaNor.AMS.Metadata.InjurySummaryData[0];
            private FenlaNor.AMS.Metadata.InjuryStatusData[] _personInjuryStatusData = new FenlaNor.AMS.Metadata.InjuryStatusData[0];
            private FenlaNor.AMS.Metadata.Layout[] _layouts = new FenlaNor.AMS.Metadata.Layout[0];
            private Dictionary<int, int> _layoutIdToIndex = new Dictionary<int, int>();
            private ReportLayoutAccessFlags[] _layoutAccessFlags = new ReportLayoutAccessFlags[0];
            private LayoutField[][] _layoutFields = new LayoutField[0][];
            /// <summary>
            /// One name-to-index and one id-to-index dictionary per layout, parallel to _layouts,
            /// each giving a field's position inside that layout's _layoutFields row.
            /// </summary>
            private Dictionary<string, int>[] _layoutFieldNameToFieldIndex = new Dictionary<string, int>[0];
            private Dictionary<int, int>[] _layoutFieldIdToFieldIndex = new Dictionary<int, int>[0];
            private LayoutFieldStoreDetails[][] _layoutFieldDetails = new LayoutFieldStoreDetails[0][];
            private Assessment[] _assessments = new Assessment[0];
            private AssessmentFieldPersonLite[][] _assessmentFieldPersons = new AssessmentFieldPersonLite[0][];
            /// <summary>
            /// Store is a private nested type, so its public members are visible only inside
            /// ReportResolver; these public arrays are read there directly instead of through
            /// accessors.
            /// </summary>
            public object[][] AssessmentFieldValues = new object[0][];
            public int[] Assessment_LayoutIndexes = new int[0];
            private MedicalEvent[] _medicalEvents = new MedicalEvent[0];
            private MedicalEventField[][] _medicalEventFields = new MedicalEventField[0][];
            private Dictionary<int, int> _medicalEventIdToIndex = new Dictionary<int, int>();
            /// <summary>
            /// Two-level lookup: medical event id, then field id, giving the field's position
            /// within that event's row in _medicalEventFields.
            /// </summary>
            private Dictionary<int, Dictionary<int, int>> _medicalEventIdToFieldIdToIndex = new Dictionary<int, Dictionary<int, int>>();
            public int[] MedicalEvent_LayoutIndexes = new int[0];
            private FenlaNor.AMS.Metadata.InjuryStatusData[] _medicalEventInjuryStatusData = new FenlaNor.AMS.Metadata.InjuryStatusData[0];
            private Consultation[] _consultations = new Consultation[0];
            private ConsultationField[][] _consultationFields = new ConsultationField[0][];
            private Dictionary<int, int> _consultationIdToIndex = new Dictionary<int, int>();
            public int[] Consultation_LayoutIndexes = new int[0];
            public int[] Consultation_MedicalEventIndexes = new int[0];
            /// <summary>
            /// Jagged, with one inner array per row; each entry is a position into the medical
            /// event fields.
            /// </summary>
            public int[][] ConsultationLayoutField_MedicalEventFieldIndexes = new int[0][];
            private Audit[] _audits = new Audit[0];
            private PersonScheduleItem[] _scheduleItems = new PersonScheduleItem[0];
            private Dictionary<int, int> _scheduleItemIdToIndex = new Dictionary<int, int>();
            private SCPersonProgram[] _scPersonPrograms = new SCPersonProgram[0];
            private Dictionary<int, int> _scPersonProgramIdToIndex = new Dictionary<int, int>();
            private SCType[] _scTypes = new SCType[0];
            private Dictionary<int, int> _scTypeIdToIndex = new Dictionary<int, int>();
            private SCPersonWeek[] _scPersonWeeks = new SCPersonWeek[0];
            private Dictionary<int, int> _scPersonWeekIdToIndex = new Dictionary<int, int>();
            private SCPersonSession[] _scPersonSessions = new SCPersonSession[0];
            private Dictionary<int, int> _scPersonSessionIdToIndex = new Dictionary<int, int>();
            private SCEntitySessionExercise[] _scEntitySessionExercise = new SCEntitySessionExercise[0];
            private Dictionary<int, int> _scEntitySessionExerciseIdToIndex = new Dictionary<int, int>();
            /// <summary>
            /// One dictionary per session exercise, parallel to _scEntitySessionExercise, mapping
            /// each exercise field type to its stored value.
            /// </summary>
            private Dictionary<SCExerciseFieldType, object>[] _scEntitySessionExerciseFields = new Dictionary<SCExerciseFieldType, object>[0];
            private SCProgram[] _scPrograms = new SCProgram[0];
            private Dictionary<int, int> _scProgramIdToIndex = new Dictionary<int, int>();
            private SCExercise[] _scExercises = new SCExercise[0];
            private Dictionary<int, int> _scExerciseIdToIndex = new Dictionary<int, int>();
            private SCWeek[] _scWeeks = new SCWeek[0];
            private Dictionary<int, int> _scWeekIdToIndex = new Dictionary<int, int>();
            private SCSession[] _scSessions = new SCSession[0];
            private Dictionary<int, int> _scSessionIdToIndex = new Dictionary<int, int>();
            private SCSessionElement[] _scSessionElements = new SCSessionElement[0];
            private Dictionary<int, int> _scSessionElementIdToIndex = new Dictionary<int, int>();
            private Code[] _medicalEventCategory1s = new Code[0];
            private Code[] _medicalEventCategory2s = new Code[0];
            private Code[] _medicalEventCategory3s = new Code[0];
            private RecordData[] _days = new RecordData[0];
            private Role[] _roles = new Role[0];
            private Dictionary<int, int> _roleIdToIndex = new Dictionary<int, int>();
            public ReportMembership[][] RoleMembers = new ReportMembership[0][];
            private Region[] _regions = new Region[0];
            private Dictionary<int, int> _regionIdToIndex = new Dictionary<int, int>();
            private RoleMember[] _roleMemberships = new RoleMember[0];
            private Dictionary<int, int> _roleMembershipIdToIndex = new Dictionary<int, int>();
            private StoredFile[] _storedFiles = new StoredFile[0];
            /// <summary>
            /// Two folder maps are kept keyed by int; FolderNode objects can be shared between
            /// them, and changing a node's Text or Parent affects every path that passes through
            /// it.
            /// </summary>
            private Dictionary<int, FolderNode> _storedFileFolderNodes = new Dictionary<int, FolderNode>();
            private Dictionary<int, FolderNode> _storedFileAllFolderNodes = new Dictionary<int, FolderNode>();
            private Dictionary<int, StoredFile> _storedFileIdToStoredFileForThumbnails = new Dictionary<int, StoredFile>();
            private AppActivity[] _appActivities = new AppActivity[0];
            private Match[] _matches = new Match[0];
            private HashSet<int>[] _matchPlayerIds = new HashSet<int>[0];
            private IList<StatsSummaryCricket>[] _matchStatsSummaryCricket = new IList<StatsSummaryCricket>[0];
            private IList<SummarySecs>[] _matchSummarySecs = new IList<SummarySecs>[0];
            private Dictionary<int, int> _matchIdToIndex = new Dictionary<int, int>();
            private Season[] _seasons = new Season[0];
            private Dictionary<int, int> _seasonIdToIndex = new Dictionary<int, int>();
            private Series[] _series = new Series[0];
            private Dictionary<int, int> _seriesIdToIndex = new Dictionary<int, int>();
            private Dictionary<int, int> _seriesIdToImageStoredFileId = new Dictionary<int, int>();
            private Pool[] _pools = new Pool[0];
            /// <summary>
            /// Pools and rounds have no single id, so they are found by three- and four-int tuple
            /// keys that compare by value.
            /// </summary>
            private Dictionary<Tuple<int, int, int>, int> _poolKeyToIndex = new Dictionary<Tuple<int, int, int>, int>();
            private Round[] _rounds = new Round[0];
            private Dictionary<Tuple<int, int, int, int>, int> _roundKeyToIndex = new Dictionary<Tuple<int, int, int, int>, int>();
            private Venue[] _venues = new Venue[0];
            private Dictionary<int, int> _venueIdToIndex = new Dictionary<int, int>();
            private int[] _gaCodeTypeIds = new int[0];
            /// <summary>
            /// One code dictionary per entry in _gaCodeTypeIds, matched by position.
            /// </summary>
            private Dictionary<int, GACode>[] _gaCodes = new Dictionary<int, GACode>[0];
            private Official[] _officials = new Official[0];
            /// <summary>
            /// Parallel to _officials: each entry is a position in _persons for the official at the
            /// same index; _gaPersonPersonIndexes follows the same pattern for _gaPersons.
            /// </summary>
            private int[] _officialPersonIndexes = new int[0];
            private Dictionary<int, int> _officialIdToIndex = new Dictionary<int, int>();
            private GAPerson[] _gaPersons = new GAPerson[0];
            private int[] _gaPersonPersonIndexes = new int[0];
            private Dictionary<int, int> _gaPersonIdToIndex = new Dictionary<int, int>();
            private Club[] _clubs = new Club[0];
            private Dictionary<int, int> _clubIdToIndex = new Dictionary<int, int>();
            private Dictionary<int, int> _clubIdToImageStoredFileId = new Dictionary<int, int>();
            private StatType[] _statTypes = new StatType[0];
            private Dictionary<string, int> _statTypeToIndex = new Dictionary<string, int>();
            private QualifierValue[] _qualifierValues = new QualifierValue[0];
            private Dictionary<Tuple<int, int>, int> _qualifierValueToIndex = new Dictionary<Tuple<int, int>, int>();
            private Player[] _players = new Player[0];
            private Dictionary<int, int> _playerIdToIndex = new Dictionary<int, int>();
            private Trx[] _trxs = new Trx[0];
            private TrxCricket[] _trxCrickets = new TrxCricket[0];
            private CodeType[] _codeTypes = new CodeType[0];
            /// <summary>
            /// Per code type, a dictionary from code id to Code, parallel to _codeTypes;
            /// _codeTypeIdToIndex gives the position to use in both arrays.
            /// </summary>
            private Dictionary<int, Code>[] _codeTypes_codeDictionary = new Dictionary<int, Code>[0];
            private Dictionary<int, int> _codeTypeIdToIndex = new Dictionary<int, int>();
            private Code[] _codes = new Code[0];
            /// <summary>
            /// Codes are keyed by a pair of ints, so one lookup needs both values.
            /// </summary>
            private Dictionary<Tuple<int, int>, int> _codeKeyToIndex = new Dictionary<Tuple<int, int>, int>();
            private TournamentType[] _tournamentTypes = new TournamentType[0];
            private Dictionary<int, int> _tournamentTypeIdToIndex = new Dictionary<int, int>();
            private Tournament[] _tournaments = new Tournament[0];
            private Dictionary<int, int> _tournamentIdToIndex = new Dictionary<int, int>();
            private ConversationLayout[] _conversationLayouts = new ConversationLayout[0];
            private Dictionary<int, int> _conversationLayoutIdToIndex = new Dictionary<int, int>();
            private Conversation[] _conversations = new Conversation[0];
            private Dictionary<int, int> _conversationIdToIndex = new Dictionary<int, int>();
            private ConversationThread[] _conversationThreads = new ConversationThread[0];
            private Dictionary<int, int> _conversationThreadIdToIndex = new Dictionary<int, int>();
            private ConversationThreadRole[] _conversationThreadRoles = new ConversationThreadRole[0];
            private Dictionary<Tuple<int, int>, int> _conversationThreadRoleIdToIndex = new Dictionary<Tuple<int, int>, int>();
            private ConversationThreadComment[] _conversationThreadComments = new ConversationThreadComment[0];
            private Dictionary<int, int> _conversationThreadCommentIdToIndex = new Dictionary<int, int>();
            private RecordData[] _years = new RecordData[0];
            private RecordData[] _weeks = new RecordData[0];
            private Region[] _allRegions = new Region[0];
            public Dictionary<int, InjuryCode> InjuryCodes = new Dictionary<int, InjuryCode>();
            public Dictionary<int, Group> AllGroups = new Dictionary<int, Group>();
            /// <summary>
            /// A set, so a stored file id referenced many times is recorded only once.
            /// </summary>
            private HashSet<int> _referencedStoredFileIds = new HashSet<int>();
            /// <summary>
            /// Filled from the benchmark set keys the report definition returns; a field's
            /// BenchmarkSetIndex selects one row here.
            /// </summary>
            public Benchmark[][] BenchmarkSets = new Benchmark[0][];
            /// <summary>
            /// Entity dictionaries keyed by id; MedicalEventFieldEntities nests a second dictionary
            /// per medical event, keyed by field id.
            /// </summary>
            public Dictionary<int, FenlaNor.AMS.Metadata.Person> PersonEntities = new Dictionary<int, FenlaNor.AMS.Metadata.Person>();
            public Dictionary<int, MedicalEvent> MedicalEventEntities = new Dictionary<int, MedicalEvent>();
            public Dictionary<int, Dictionary<int, MedicalEventField>> MedicalEventFieldEntities = new Dictionary<int, Dictionary<int, MedicalEventField>>();

            #endregion

            #region Construction

            /// <summary>
            /// The order matters: the environment must be stored before anything reads site
            /// parameters or sport settings, and code types are loaded before benchmarks, so the
            /// store holds both once construction returns.
            /// </summary>
            public Store(IReportResolverDataSource dataSource, ReportDefinition reportDefinition, ReportEnvironment environment)
            {
                _dataSource = dataSource;
                _environment = environment;
                // Bit 0 of ReportEngineFlags turns dynamic indexes off. For example, flags 5 has
                // bit 0 set, giving false; flags 4 has it clear, giving true.
                _enableDynamicIndexes = (environment.SiteParameters.ReportEngineFlags & 1) == 0;

                // Code types that are always needed
                HashSet<int> codeTypeIds = new HashSet<int>() { 15, 2, 51, 5, 17, 18, 7, 6, 8, 174, 76, 77, 185, 74, 151, 172, 181, 199, 193, 194 };

                // Add the code types used by active entity-based skills
                Sport sport = environment.Sport;
                // When there is no sport, or no active skills, the scan is skipped and only the
                // fixed code type set is loaded.
                if (sport != null && sport.GetActiveSkillCount() > 0)
                {
                    // Exactly 50 skill slots, indexes 0 to 49, are scanned; any slot above 49 is
                    // never looked at.
                    for (int skillIndex = 0; skillIndex < 50; skillIndex++)
                    {
                        // A skill adds a code type only if all three tests pass: it is active, its
                        // control type uses entities, and its entity type is not Person.
                        // Person-based skills add nothing here.
                        if (sport.GetIsActiveByIndex(skillIndex)
                            && LayoutField.ControlTypeUsesEntities(sport.GetSkillControlTypeByIndex(skillIndex))
                            && sport.GetEntityTypeByIndex(skillIndex) != EntityType.Person)
                        {
                            // Skills whose code type is FP.UnknownId are skipped. Since
                            // codeTypeIds is a HashSet, an id already in the fixed list, or used
                            // by several skills, ends up in the set only once.
                            int codeTypeId = (int)sport.GetSkillCodeTypeByIndex(skillIndex);
                            if (codeTypeId != FP.UnknownId)
                                codeTypeIds.Add(codeTypeId);
                        }
                    }
                }
                // All code types are loaded in one call with the combined, duplicate-free set,
                // after the skill scan, so that skill code types are included.
                LoadAllCodeTypes(codeTypeIds);

                // Load the benchmark sets the report refers to
                List<int> benchmarkSetKeys = new List<int>();
                // GetReferences fills the list that is passed in; the list may end up empty.
                reportDefinition.GetReferences(benchmarkSetKeys);
                // With no referenced benchmark sets, nothing is loaded and BenchmarkSets stays an
                // empty array, so every field's BenchmarkSetIndex should then be -1.
                if (benchmarkSetKeys.Count > 0)
                    LoadBenchmarksFromDb(benchmarkSetKeys.ToArray());
            }

            #endregion

            #region Public store methods

            /// <summary>
            /// Gets access to the environment that this store is operating in.
            /// </summary>
            public ReportEnvironment Environment
            {
                get { return _environment; }
            }

            /// <summary>
            /// Gets the number of items held in the store for the given breakdown type.
            /// </summary>
            /// <exception cref="System.ArgumentOutOfRangeException">Thrown if the breakdown type isn't supported.</exception>
            public int GetItemCountByType(ReportBreakdownType itemType)
            {
                // Each case returns the count property for its own entity kind, so a caller can
                // loop from 0 to the returned count over that kind. A breakdown type with no case
                // here, including any newly added one, falls to the default and throws rather than
                // returning zero.
                switch (itemType)
                {
                    case ReportBreakdownType.Group:
                        return GroupCount;
                    case ReportBreakdownType.Person:
                        return PersonCount;
                    case ReportBreakdownType.Layout:
                        return LayoutCount;
                    case ReportBreakdownType.Assessment:
                        return AssessmentCount;
                    // The three medical event category levels are counted separately, each from
                    // its own code array.
                    case ReportBreakdownType.MedicalEventCategory1:
                        return MedicalEventCategory1Count;
                    case ReportBreakdownType.MedicalEventCategory2:
                        return MedicalEventCategory2Count;
                    case ReportBreakdownType.MedicalEventCategory3:
                        return MedicalEventCategory3Count;
                    case ReportBreakdownType.MedicalEvent:
                        return MedicalEventCount;
                    case ReportBreakdownType.Consultation:
                        return ConsultationCount;
                    case ReportBreakdownType.Audit:
                        return AuditCount;
                    case ReportBreakdownType.ScheduleItem:
                        return ScheduleItemCount;
                    case ReportBreakdownType.SCPersonSession:
                        return SCPersonSessionCount;
                    case ReportBreakdownType.SCEntitySessionExercise:
                        return SCEntitySessionExerciseCount;
                    case ReportBreakdownType.SCExercise:
                        return SCExerciseCount;
                    case ReportBreakdownType.SCSession:
                        return SCSessionCount;
                    case ReportBreakdownType.SCSessionElement:
                        return SCSessionElementCount;
                    case ReportBreakdownType.Day:
                        return DayCount;
                    case ReportBreakdownType.Role:
                        return RoleCount;
                    case ReportBreakdownType.RoleMembership:
                        return RoleMembershipCount;
                    case ReportBreakdownType.StoredFile:
                        return StoredFileCount;
                    case ReportBreakdownType.Match:
                        return MatchCount;
                    case ReportBreakdownType.Region:
                        return RegionCount;
                    case ReportBreakdownType.AppActivity:
                        return AppActivityCount;
                    case ReportBreakdownType.Season:
                        return SeasonCount;
                    case ReportBreakdownType.Series:
                        return SeriesCount;
                    case ReportBreakdownType.Venue:
                        return VenueCount;
                    case ReportBreakdownType.Club:
                        return ClubCount;
                    case ReportBreakdownType.Trx:
                        return TrxCount;
                    case ReportBreakdownType.TrxCricket:
                        return TrxCricketCount;
                    case ReportBreakdownType.TournamentType:
                        return TournamentTypeCount;
                    case ReportBreakdownType.SCType:
                        return SCTypeCount;
                    case ReportBreakdownType.Tournament:
                        return TournamentCount;
                    case ReportBreakdownType.Conversation:
                        return ConversationCount;
                    case ReportBreakdownType.ConversationThread:
                        return ConversationThreadCount;
                    case ReportBreakdownType.ConversationThreadRole:
                        return ConversationThreadRoleCount;
                    case ReportBreakdownType.ConversationThreadComment:
                        return ConversationThreadCommentCount;
                    case ReportBreakdownType.ConversationLayout:
                        return ConversationLayoutCount;
                    case ReportBreakdownType.Player:
                        return PlayerCount;
                    case ReportBreakdownType.CodeType:
                        return CodeTypeCount;
                    case ReportBreakdownType.Code:
                        return CodeCount;
                    // Year and Week are derived time buckets, counted like any stored entity kind.
                    case ReportBreakdownType.Year:
                        return YearCount;
                    case ReportBreakdownType.Week:
                        return WeekCount;
                    // The exception names "itemType" as the parameter and puts the value's name in
                    // the message, so an unsupported type shows up at once instead of becoming a
                    // silent zero count.
                    default:
                        throw new ArgumentOutOfRangeException("itemType", "Unexpected item type = " + itemType.ToString());
                }
            }

            #endregion
        }

        #endregion
    }
}

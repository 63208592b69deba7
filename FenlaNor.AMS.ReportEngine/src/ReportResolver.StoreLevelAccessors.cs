/*
 * Lets one report level read the shared data store by level-local indexes. Index getters pass
 * their index through GetStoreIndex, which looks up the array kept in _itemIndexes for that
 * breakdown type and turns a local index into a store index, or keeps it as is when the array is
 * null. The store then returns the item. The id-based FindAll lookups, the shared dictionaries and
 * the benchmark-set accessors go to the store without this translation. Small private enums, a
 * flags enum, an interface and a struct used elsewhere in ReportResolver are declared after the
 * class.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

using DalneTor.Core;
using DalneTor.Metadata;

using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;

#endregion

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class StoreLevel
        {
            /// <summary>
            /// This getter and the others built the same way convert a level-local index with
            /// GetStoreIndex, under their own breakdown type, before calling the store. When the
            /// level has a mapping array for that type, the caller must pass an index within that
            /// array's bounds.
            /// </summary>
            public PersonScheduleItem GetScheduleItemByIndex(int scheduleItemIndex) { return _store.GetScheduleItemByIndex(GetStoreIndex(ReportBreakdownType.ScheduleItem, scheduleItemIndex)); }
            public SCPersonProgram GetSCPersonProgramByIndex(int scPersonProgramIndex) { return _store.GetSCPersonProgramByIndex(GetStoreIndex(ReportBreakdownType.SCPersonProgram, scPersonProgramIndex)); }
            public SCPersonWeek GetSCPersonWeekByIndex(int scPersonWeekIndex) { return _store.GetSCPersonWeekByIndex(GetStoreIndex(ReportBreakdownType.SCPersonWeek, scPersonWeekIndex)); }

            public SCType GetSCTypeByIndex(int scTypeIndex) { return _store.GetSCTypeByIndex(GetStoreIndex(ReportBreakdownType.SCType, scTypeIndex)); }
            public SCPersonSession GetSCPersonSessionByIndex(int scPersonSessionIndex) { return _store.GetSCPersonSessionByIndex(GetStoreIndex(ReportBreakdownType.SCPersonSession, scPersonSessionIndex)); }
            public SCEntitySessionExercise GetSCEntitySessionExerciseByIndex(int scEntitySessionExerciseIndex) { return _store.GetSCEntitySessionExerciseByIndex(GetStoreIndex(ReportBreakdownType.SCEntitySessionExercise, scEntitySessionExerciseIndex)); }
            /// <summary>
            /// This uses the SCEntitySessionExercise mapping, as GetSCEntitySessionExerciseByIndex
            /// does. So one local index gives both the exercise and its field dictionary for the
            /// same store item.
            /// </summary>
            public Dictionary<SCExerciseFieldType, object> GetSCEntitySessionExerciseFieldsByIndex(int scEntitySessionExerciseIndex) { return _store.GetSCEntitySessionExerciseFieldsByIndex(GetStoreIndex(ReportBreakdownType.SCEntitySessionExercise, scEntitySessionExerciseIndex)); }

            public SCProgram GetSCProgramByIndex(int scProgramIndex) { return _store.GetSCProgramByIndex(GetStoreIndex(ReportBreakdownType.SCProgram, scProgramIndex)); }
            public SCExercise GetSCExerciseByIndex(int scExerciseIndex) { return _store.GetSCExerciseByIndex(GetStoreIndex(ReportBreakdownType.SCExercise, scExerciseIndex)); }
            public SCWeek GetSCWeekByIndex(int scWeekIndex) { return _store.GetSCWeekByIndex(GetStoreIndex(ReportBreakdownType.SCWeek, scWeekIndex)); }

            public SCSession GetSCSessionByIndex(int scSessionIndex) { return _store.GetSCSessionByIndex(GetStoreIndex(ReportBreakdownType.SCSession, scSessionIndex)); }
            public SCSessionElement GetSCSessionElementByIndex(int scSessionElementIndex) { return _store.GetSCSessionElementByIndex(GetStoreIndex(ReportBreakdownType.SCSessionElement, scSessionElementIndex)); }

            /// <summary>
            /// Each of the three category levels has its own breakdown type, so the same local
            /// index can map to different store indexes for categories 1, 2 and 3.
            /// </summary>
            public Code GetMedicalEventCategory1ByIndex(int medicalEventCategory1Index) { return _store.GetMedicalEventCategory1ByIndex(GetStoreIndex(ReportBreakdownType.MedicalEventCategory1, medicalEventCategory1Index)); }
            public Code GetMedicalEventCategory2ByIndex(int medicalEventCategory2Index) { return _store.GetMedicalEventCategory2ByIndex(GetStoreIndex(ReportBreakdownType.MedicalEventCategory2, medicalEventCategory2Index)); }
            public Code GetMedicalEventCategory3ByIndex(int medicalEventCategory3Index) { return _store.GetMedicalEventCategory3ByIndex(GetStoreIndex(ReportBreakdownType.MedicalEventCategory3, medicalEventCategory3Index)); }

            /// <summary>
            /// Day, Week and Year each map through their own breakdown type, so their local indexes
            /// are translated independently.
            /// </summary>
            public RecordData GetDayByIndex(int dayIndex) { return _store.GetDayByIndex(GetStoreIndex(ReportBreakdownType.Day, dayIndex)); }
            public RecordData GetWeekByIndex(int weekIndex) { return _store.GetWeekByIndex(GetStoreIndex(ReportBreakdownType.Week, weekIndex)); }
            public RecordData GetYearByIndex(int yearIndex) { return _store.GetYearByIndex(GetStoreIndex(ReportBreakdownType.Year, yearIndex)); }

            public Role GetRoleByIndex(int roleIndex) { return _store.GetRoleByIndex(GetStoreIndex(ReportBreakdownType.Role, roleIndex)); }
            public RoleMember GetRoleMembershipByIndex(int roleMembershipIndex) { return _store.GetRoleMembershipByIndex(GetStoreIndex(ReportBreakdownType.RoleMembership, roleMembershipIndex)); }

            public StoredFile GetStoredFileByIndex(int storedFileIndex) { return _store.GetStoredFileByIndex(GetStoreIndex(ReportBreakdownType.StoredFile, storedFileIndex)); }
            /// <summary>
            /// This takes a stored file id rather than an index, so it goes straight to the store
            /// with no GetStoreIndex step.
            /// </summary>
            public FolderNode GetStoredFileFolderNodeByStoredFileId(int storedFileId) { return _store.GetStoredFileFolderNodeByStoredFileId(storedFileId); }

            public Match GetMatchByIndex(int matchIndex) { return _store.GetMatchByIndex(GetStoreIndex(ReportBreakdownType.Match, matchIndex)); }
            /// <summary>
            /// Both match summary getters map through ReportBreakdownType.Match, as GetMatchByIndex
            /// does. If that mapping is {4, 9, 2}, local index 1 reaches store match 9 in all
            /// three.
            /// </summary>
            public IList<StatsSummaryCricket> GetMatchStatsSummaryCricketByIndex(int matchIndex) { return _store.GetMatchStatsSummaryCricketByIndex(GetStoreIndex(ReportBreakdownType.Match, matchIndex)); }
            public IList<SummarySecs> GetMatchSummarySecsByIndex(int matchIndex) { return _store.GetMatchSummarySecsByIndex(GetStoreIndex(ReportBreakdownType.Match, matchIndex)); }

            public Region GetRegionByIndex(int regionIndex) { return _store.GetRegionByIndex(GetStoreIndex(ReportBreakdownType.Region, regionIndex)); }

            public AppActivity GetAppActivityByIndex(int appActivityIndex) { return _store.GetAppActivityByIndex(GetStoreIndex(ReportBreakdownType.AppActivity, appActivityIndex)); }

            public Season GetSeasonByIndex(int seasonIndex) { return _store.GetSeasonByIndex(GetStoreIndex(ReportBreakdownType.Season, seasonIndex)); }
            public Series GetSeriesByIndex(int seriesIndex) { return _store.GetSeriesByIndex(GetStoreIndex(ReportBreakdownType.Series, seriesIndex)); }
            public Venue GetVenueByIndex(int venueIndex) { return _store.GetVenueByIndex(GetStoreIndex(ReportBreakdownType.Venue, venueIndex)); }
            public Club GetClubByIndex(int clubIndex) { return _store.GetClubByIndex(GetStoreIndex(ReportBreakdownType.Club, clubIndex)); }
            public StatType GetStatTypeByIndex(int statTypeIndex) { return _store.GetStatTypeByIndex(GetStoreIndex(ReportBreakdownType.StatType, statTypeIndex)); }
            public QualifierValue GetQualifierValueByIndex(int qualifierValueIndex) { return _store.GetQualifierValueByIndex(GetStoreIndex(ReportBreakdownType.QualifierValue, qualifierValueIndex)); }
            public Player GetPlayerByIndex(int playerIndex) { return _store.GetPlayerByIndex(GetStoreIndex(ReportBreakdownType.Player, playerIndex)); }
            public Trx GetTrxByIndex(int trxIndex) { return _store.GetTrxByIndex(GetStoreIndex(ReportBreakdownType.Trx, trxIndex)); }
            public TrxCricket GetTrxCricketByIndex(int trxCricketIndex) { return _store.GetTrxCricketByIndex(GetStoreIndex(ReportBreakdownType.TrxCricket, trxCricketIndex)); }

            public TournamentType GetTournamentTypeByIndex(int tournamentTypeIndex) { return _store.GetTournamentTypeByIndex(GetStoreIndex(ReportBreakdownType.TournamentType, tournamentTypeIndex)); }
            public Tournament GetTournamentByIndex(int tournamentIndex) { return _store.GetTournamentByIndex(GetStoreIndex(ReportBreakdownType.Tournament, tournamentIndex)); }

            public ConversationLayout GetConversationLayoutByIndex(int conversationLayoutIndex) { return _store.GetConversationLayoutByIndex(GetStoreIndex(ReportBreakdownType.ConversationLayout, conversationLayoutIndex)); }
            public Conversation GetConversationByIndex(int conversationIndex) { return _store.GetConversationByIndex(GetStoreIndex(ReportBreakdownType.Conversation, conversationIndex)); }
            public ConversationThread GetConversationThreadByIndex(int conversationThreadIndex) { return _store.GetConversationThreadByIndex(GetStoreIndex(ReportBreakdownType.ConversationThread, conversationThreadIndex)); }
            public ConversationThreadComment GetConversationThreadCommentByIndex(int conversationThreadCommentIndex) { return _store.GetConversationThreadCommentByIndex(GetStoreIndex(ReportBreakdownType.ConversationThreadComment, conversationThreadCommentIndex)); }
            public ConversationThreadRole GetConversationThreadRoleByIndex(int conversationThreadRoleIndex) { return _store.GetConversationThreadRoleByIndex(GetStoreIndex(ReportBreakdownType.ConversationThreadRole, conversationThreadRoleIndex)); }

            public CodeType GetCodeTypeByIndex(int codeTypeIndex) { return _store.GetCodeTypeByIndex(GetStoreIndex(ReportBreakdownType.CodeType, codeTypeIndex)); }
            public Dictionary<int, Code> GetCodeTypeByIndex_Codes(int codeTypeIndex) { return _store.GetCodeTypeByIndex_Codes(codeTypeIndex); }
            /// <summary>
            /// Looks up a code type by id and returns true with the code type and its codes when
            /// found. Otherwise it returns false and sets both outputs to null.
            /// </summary>
            public bool FindAllCodeType(int codeTypeId, out CodeType codeType, out Dictionary<int, Code> codes)
            {
                // The value returned here is already a store index, so it goes to the store
                // directly and does not pass through GetStoreIndex.
                int codeTypeItemIndex = _store.FindAllCodeTypeIndex(codeTypeId);

                // A negative index means no code type has this id. Both out parameters must still
                // be assigned on this path.
                if (codeTypeItemIndex < 0)
                {
                    codeType = null;
                    codes = null;

                    return false;
                }
                else
                {
                    // The same store index fetches the code type and its code dictionary, so the
                    // two results describe one store entry.
                    codeType = _store.GetCodeTypeByIndex(codeTypeItemIndex);
                    codes = _store.GetCodeTypeByIndex_Codes(codeTypeItemIndex);

                    return true;
                }
            }
            public Code GetCodeByIndex(int codeIndex) { return _store.GetCodeByIndex(GetStoreIndex(ReportBreakdownType.Code, codeIndex)); }

            /// <summary>
            /// The FindAll lookups take ids, or tuples of ids, rather than indexes. They call the
            /// store directly, and _itemIndexes does not limit them here.
            /// </summary>
            public Conversation FindAllConversation(int conversationId) { return _store.FindAllConversation(conversationId); }
            public ConversationLayout FindAllConversationLayout(int conversationLayoutId) { return _store.FindAllConversationLayout(conversationLayoutId); }
            public ConversationThread FindAllConversationThread(int conversationThreadId) { return _store.FindAllConversationThread(conversationThreadId); }

            public SCExercise FindAllSCExercise(int scExerciseId) { return _store.FindAllSCExercise(scExerciseId); }
            public Region FindAllRegion(int regionId) { return _store.FindAllRegion(regionId); }
            /// <summary>
            /// This passes the store's found flag and all three out values through unchanged.
            /// </summary>
            public bool FindAllMatch(int matchId, out Match match, out IList<StatsSummaryCricket> matchStatsSummaryCricket, out IList<SummarySecs> matchSummarySecs) { return _store.FindAllMatch(matchId, out match, out matchStatsSummaryCricket, out matchSummarySecs); }
            public Club FindAllClub(int clubId) { return _store.FindAllClub(clubId); }
            public StatType FindAllStatType(string statType) { return _store.FindAllStatType(statType); }
            /// <summary>
            /// A qualifier value is identified by a pair of ids, the qualifier and the value, both
            /// handed to the store as given.
            /// </summary>
            public QualifierValue FindAllQualifierValue(int qualiiferId, int valueId) { return _store.FindAllQualifierValue(qualiiferId, valueId); }
            public int FindAllSeriesImageStoredFileId(int seriesId) { return _store.FindAllSeriesImageStoredFileId(seriesId); }
            public int FindAllClubImageStoredFileId(int clubId) { return _store.FindAllClubImageStoredFileId(clubId); }
            public Player FindAllPlayer(int playerId) { return _store.FindAllPlayer(playerId); }

            /// <summary>
            /// A transaction is located by match id, call number and transaction id together.
            /// </summary>
            public Trx FindAllTrx(int matchId, int callNumber, int trxId) { return _store.FindAllTrx(matchId, callNumber, trxId); }
            public Season FindAllSeason(int seasonId) { return _store.FindAllSeason(seasonId); }
            public Series FindAllSeries(int seriesId) { return _store.FindAllSeries(seriesId); }
            public Pool FindAllPool(int seasonId, int seriesId, int poolId) { return _store.FindAllPool(seasonId, seriesId, poolId); }
            /// <summary>
            /// A round is addressed by its full chain of season, series, pool and round ids.
            /// FindAllPool likewise needs season and series along with the pool id.
            /// </summary>
            public Round FindAllRound(int seasonId, int seriesId, int poolId, int roundId) { return _store.FindAllRound(seasonId, seriesId, poolId, roundId); }
            public Venue FindAllVenue(int venueId) { return _store.FindAllVenue(venueId); }
            public GACode FindAllGACode(int gaCodeTypeId, int gaCodeId) { return _store.FindAllGACode(gaCodeTypeId, gaCodeId); }
            /// <summary>
            /// The return value is the store's found flag. personId is set from personIndex alone:
            /// a non-negative index gives that person's PersonId, and anything else gives
            /// FP.UnknownId. So a found official can still come with FP.UnknownId.
            /// </summary>
            public bool FindAllOfficial(int officialId, out DalneTor.GameAnalysis.Metadata.Official official, out int personId)
            {
                int personIndex;

                var found = _store.FindAllOfficial(officialId, out official, out personIndex);

                if (personIndex >= 0)
                {
                    // personIndex comes from the store, so it is read with _store.GetPersonByIndex
                    // directly and not through this level's mapping.
                    personId = _store.GetPersonByIndex(personIndex).PersonId;
                    return found;
                }
                else
                {
                    personId = FP.UnknownId;
                    return found;
                }
            }
            /// <summary>
            /// This follows the same pattern as FindAllOfficial. The found flag passes through
            /// unchanged, and personId is resolved from the store person index, or set to
            /// FP.UnknownId when that index is negative.
            /// </summary>
            public bool FindAllGAPerson(int gaPersonId, out DalneTor.GameAnalysis.Metadata.GAPerson gaPerson, out int personId)
            {
                int personIndex;

                var found = _store.FindAllGAPerson(gaPersonId, out gaPerson, out personIndex);

                if (personIndex >= 0)
                {
                    personId = _store.GetPersonByIndex(personIndex).PersonId;
                    return found;
                }
                else
                {
                    personId = FP.UnknownId;
                    return found;
                }
            }

            public Tournament FindAllTournament(int tournamentId) { return _store.FindAllTournament(tournamentId); }
            public TournamentType FindAllTournamentType(int tournamentTypeId) { return _store.FindAllTournamentType(tournamentTypeId); }

            /// <summary>
            /// These dictionaries come straight from the store and are keyed by int. No
            /// _itemIndexes filtering is applied, so they are not narrowed to this level's
            /// breakdown.
            /// </summary>
            public Dictionary<int, InjuryCode> InjuryCodes { get { return _store.InjuryCodes; } }
            public Dictionary<int, Group> AllGroups { get { return _store.AllGroups; } }
            public Dictionary<int, Person> PersonEntities { get { return _store.PersonEntities; } }
            public Dictionary<int, MedicalEvent> MedicalEventEntities { get { return _store.MedicalEventEntities; } }
            public Dictionary<int, Dictionary<int, MedicalEventField>> MedicalEventFieldEntities { get { return _store.MedicalEventFieldEntities; } }

            public SCType FindAllSCType(int scTypeId) { return _store.FindAllSCType(scTypeId); }

            /// <summary>
            /// This returns whatever index the store reports for the benchmark set id, without
            /// local-index translation.
            /// </summary>
            public int FindBenchmarkSetIndex(int benchmarkSetId) { return _store.FindBenchmarkSetIndex(benchmarkSetId); }

            /// <summary>
            /// This is the length of the store's benchmark set array. Valid arguments for
            /// GetBenchmarkSetsByIndex run from 0 to BenchmarkSetCount - 1.
            /// </summary>
            public int BenchmarkSetCount { get { return _store.BenchmarkSets.Length; } }
            /// <summary>
            /// This indexes the store's array directly, with no breakdown mapping. An index outside
            /// 0 to BenchmarkSetCount - 1 throws IndexOutOfRangeException.
            /// </summary>
            public Benchmark[] GetBenchmarkSetsByIndex(int benchmarkSetIndex) { return _store.BenchmarkSets[benchmarkSetIndex]; }

            /// <summary>
            /// This delegates straight to the store. The returned ids are not converted by any
            /// level mapping.
            /// </summary>
            public int[] GetReferencedStoredFileIdsFromUnderlyingStore() { return _store.GetReferencedStoredFileIds(); }

            /// <summary>
            /// Turns a level-local index into a store index. If _itemIndexes holds {4, 9, 2} for
            /// Match, local index 1 becomes store index 9. If it holds null, local index 1 stays 1.
            /// A local index outside the array throws IndexOutOfRangeException.
            /// </summary>
            private int GetStoreIndex(ReportBreakdownType itemType, int localIndex)
            {
                // _itemIndexes is indexed by the enum's integer value, so it needs a slot for
                // every ReportBreakdownType passed in.
                int[] storeIndexes = _itemIndexes[(int)itemType];

                // return identity if breakdown not relevant

                if (storeIndexes == null)
                    return localIndex;

                // map local index to store index otherwise

                return storeIndexes[localIndex];
            }
            /// <summary>
            /// This is the inverse of GetStoreIndex. It scans the mapping array linearly, so the
            /// cost grows with the array's length. With {4, 9, 2}, store index 9 gives 1 and store
            /// index 7 gives -1. If a store index appears twice, the earlier position is returned.
            /// </summary>
            private int GetLocalIndex(ReportBreakdownType itemType, int storeIndex)
            {
                int[] storeIndexes = _itemIndexes[(int)itemType];

                // return identity if breakdown not relevant

                if (storeIndexes == null)
                    return storeIndex;

                // map store index to first matching local index or -1 no matching local index

                return Array.IndexOf(storeIndexes, storeIndex);
            }
        }

        private enum StoreLevelNameTableCacheMode
        {
            None,           // do not maintain cache of StoreLevel name fields
            WithinItem,     // maintain cache of StoreLevel item name fields (lifetime limited to single item fetch)
            AcrossItems     // maintain cache of StoreLevel item name fields (lifetime for multiple item fetches)
        };

        /// <summary>
        /// Each member is a distinct power of two, so values combine with bitwise OR and are tested
        /// with AND or HasFlag. For example, AccessAllowed | UsesMatches | UsesPlayers is 1 + 32 +
        /// 128 = 161.
        /// </summary>
        [Flags]
        private enum LayoutFieldStoreFlags
        {
            None = 0,

            /// <summary>
            /// AccessAllowed has a bit of its own, separate from the Uses bits, so access can be
            /// recorded with or without any store usage.
            /// </summary>
            AccessAllowed = 1,

            UsesTournaments = 2,
            UsesTournamentTypes = 4,
            UsesInjuryCodes = 8,
            UsesRegions = 16,
            UsesMatches = 32,
            UsesClubs = 64,
            UsesPlayers = 128,
            UsesSeasons = 256,
            UsesSeries = 512,

            UsesStoredFiles = 1024,

            UsesConsultants = 2048,

            UsesPersonEntities = 4096,
            UsesGroupEntities = 8192,

            /// <summary>
            /// UsesMedicalEventEntities (16384) is the highest bit defined. A new flag would need
            /// the next power of two, 32768, to keep the bits disjoint.
            /// </summary>
            UsesMedicalEventEntities = 16384
        };

        /// <summary>
        /// Only the shape is declared here: one member returns a set of integer indexes, and the
        /// other returns a single yes-or-no result.
        /// </summary>
        private interface IBreakdownJoin
        {
            ISet<int> GetMatchingToItemIndexes();
            bool IsMatch();
        }

        /// <summary>
        /// This is a value type holding two ints. Copies are independent, and its default value has
        /// both Id and PersonId equal to zero.
        /// </summary>
        private struct AssessmentFieldPersonLite
        {
            public int Id;
            public int PersonId;
        }

        /// <summary>
        /// The members take the implicit values 0 to 3 in the order declared. Reordering or
        /// inserting members changes the number each name stands for.
        /// </summary>
        private enum CalculateAgeStyle
        {
            YearsFloorInt32,
            DaysFloorInt32,
            YearsAndDaysString,
            YearsFractionDouble
        }
    }
}

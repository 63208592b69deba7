/*
 * Filtering, adding and deleting helpers for the local strength-and-conditioning tables: programs,
 * weeks, person sessions, session histories, one-RM records, session batches and exercise fields.
 * Most methods build a predicate and pass it to _db.GetItems with a table id and a Create factory,
 * and get back the matching rows as an array. The sync methods instead walk an ORM FindAll result
 * and keep rows that pass an insert/update check against the caller's user id and last sync time.
 * The methods share only _db and the _minIDValue/_maxIDValue bounds, and need no fixed call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Utilities;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Xamarin.Core;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.SC;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {

        /// <summary>
        /// Returns every program whose ProgramType equals typeId, ordered by
        /// ComparerSCProgramByTypeName.
        /// </summary>
        public SCProgram[] GetSCProgramsByTypeId(int typeId)
        {
            SCProgram[] result = _db.GetItems<SCProgram>(
                (int)DbTable.SCProgram,
                SCProgram.Create,
                item => item.ProgramType == typeId
            );

            // Array.Sort reorders the array from GetItems in place, and it is not a stable sort,
            // so programs the comparer treats as equal may come back in any order.
            Array.Sort(result, new ComparerSCProgramByTypeName());

            return result;
        }


        /// <summary>
        /// Gets programs the accessor may see, narrowed by the optional filters in
        /// RestrictPrograms; the result is left unsorted.
        /// </summary>
        public SCProgram[] GetSCPrograms(int accessorUserId, int userRegionId, bool restrictToCloneable,
            int filterTypeId, int filterLevelId, string searchText, int createdBy, SCProgramFieldIndex[] fieldIndexes)
        {
            // The accessible region ids are worked out once, before the table scan, so every row's
            // check reuses the same array.
            var regionIds = RegionManager.GetCache(new AMSDataAccessDal(this).Orm).AccessibleRegionIds(userRegionId, true, true);

            return _db.GetItems<SCProgram>(
                (int)DbTable.SCProgram,
                SCProgram.Create,
                item => RestrictPrograms(accessorUserId, regionIds, restrictToCloneable, filterTypeId, filterLevelId, searchText, createdBy, item)
            );
        }

        /// <summary>
        /// Matches rows by ProgramId against the given ids, checking each row in constant time.
        /// Duplicate ids collapse, ids with no row match nothing, and a null array makes the
        /// HashSet constructor throw.
        /// </summary>
        public SCProgram[] FindSCPrograms(int[] programIds)
        {
            var scProgramIdsHashSet = new HashSet<int>(programIds);

            return _db.GetItems<SCProgram>(
                (int)DbTable.SCProgram,
                SCProgram.Create,
                item => scProgramIdsHashSet.Contains(item.ProgramId)
            );
        }


        #region "Deprecated method to retrieve SCPersonPrograms -- use SCPersonProgramOrm.FindAll instead"

        /// <summary>
        /// Returns the person programs whose PersonProgramId appears in personProgramIds, using a
        /// linear Contains over the array for each row.
        /// </summary>
        public SCPersonProgram[] FindSCPersonPrograms(int[] personProgramIds)
        {
            var personProgramIdsHashSet = new HashSet<int>(personProgramIds);

            return _db.GetItems<SCPersonProgram>(
                (int)DbTable.SCPersonProgram,
                SCPersonProgram.Create,
                item => personProgramIds.Contains(item.PersonProgramId)  // reverted from a hash set since for the current use case we regularly only have one id item
            );
        }
        #endregion

        /// <summary>
        /// Combines every condition with &amp;=, starting from true, so a row passes only if all
        /// active filters accept it. Example: with regionIds {3, 4}, a row in region 5 created by
        /// user 12 still passes the first test when accessorUserId is 12.
        /// </summary>
        private static bool RestrictPrograms(int accessorUserId, int[] regionIds, bool restrictToCloneable, int filterTypeId,
            int filterLevelId, string searchText, int createdBy, SCProgram item)
        {
            bool retval = true;

            retval &= regionIds.Contains(item.RegionId) || item.CreatedById == accessorUserId;

            // A createdBy of -1 turns the creator filter off.
            if (createdBy != -1)
            {
                retval &= (item.CreatedById == createdBy);
            }

            if (restrictToCloneable)
            {
                retval &= item.Cloneable;
            }

            // FP.UnknownId turns the type filter off, and the level filter below works the same
            // way.
            if (filterTypeId != FP.UnknownId)
            {
                retval &= item.ProgramType == filterTypeId;
            }

            if (filterLevelId != FP.UnknownId)
            {
                retval &= item.LevelId == filterLevelId;
            }

            // string.Contains is ordinal and case-sensitive, so "Squat" matches "Back Squat" but
            // "squat" does not.
            if (!string.IsNullOrEmpty(searchText))
            {
                retval &= item.Name.Contains(searchText);
            }

            return retval;
        }

        /// <summary>
        /// Filters programs only by name, type and level, where -1 turns off the type or level
        /// filter, and returns them sorted by ComparerSCProgramByTypeName.
        /// </summary>
        public SCProgram[] GetSCPrograms(int[] regionsIds, bool restrictToCloneable, int filterTypeId, int filterLevelId, string searchText)
        {
            Predicate<SCProgram> predicate = item =>
            {
                // The name test is a culture-aware, case-insensitive substring search, so "squat"
                // matches "Back Squat". An empty or null searchText skips it.
                if (
                    // Filter Text
                    (String.IsNullOrEmpty(searchText) || item.Name.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0) &&
                    // Filter Type
                    ((filterTypeId == -1) || (item.ProgramType == filterTypeId)) &&
                    // Filter Level
                    ((filterLevelId == -1) || (item.LevelId == filterLevelId))
                )
                {
                    return true;
                }

                return false;
            };

            var result = _db.GetItems<SCProgram>(
                (int)DbTable.SCProgram,
                SCProgram.Create,
                predicate
            );

            Array.Sort(result, new ComparerSCProgramByTypeName());

            return result;
        }

        /// <summary>
        /// Passing -1 for scProgramId returns every week in the table.
        /// </summary>
        public SCWeek[] GetSCWeeksBySCProgramId(int scProgramId)
        {
            var predicate = new Predicate<SCWeek>(
                item => scProgramId == -1 || item.ProgramId == scProgramId
            );

            return _db.GetItems<SCWeek>(
                (int)DbTable.SCWeek, SCWeek.Create, predicate);
        }

        /// <summary>
        /// Returns the weeks whose ProgramId is in programIds. A null list makes the HashSet
        /// constructor throw.
        /// </summary>
        public SCWeek[] GetSCWeeksBySCProgramIds(List<int> programIds)
        {
            var programIdsHashSet = new HashSet<int>(programIds);

            return _db.GetItems<SCWeek>(
                (int)DbTable.SCWeek, SCWeek.Create,
                item => programIdsHashSet.Contains(item.ProgramId)
            );
        }


        #region SCEntitySessionExerciseHistory

        /// <summary>
        /// Reads every row from SCEntitySessionExerciseHistoryOrm.FindAll and keeps those that
        /// IsForInsertUpdate accepts, judged by the history id, update date and updater. The list
        /// is returned as an array typed as IList.
        /// </summary>
        public IList<SCEntitySessionExerciseHistory> GetEntitySessionExerciseHistoryForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var results = new List<SCEntitySessionExerciseHistory>();

            foreach (var item in SCEntitySessionExerciseHistoryOrm.FindAll(new AMSDataAccessDal(this).Orm, null, null, null, -1))
            {
                if (IsForInsertUpdate(userId, item.HistoryId, lastSyncDate, item.DateUpdated, item.UpdatedById))
                {
                    results.Add(item);
                }

            }

            return results.ToArray();
        }
        #endregion


        #region SCPersonSessionHistory
        /// <summary>
        /// Each key pairs HistoryId (Item1) with PersonSessionId (Item2). Every row is tested
        /// against every key with Any, so the cost grows with rows times keys, and an empty key
        /// collection returns nothing.
        /// </summary>
        public IList<SCPersonSessionHistory> GetSCPersonSessionHistories(System.Collections.Generic.ICollection<Tuple<int, int>> primaryKeys)
        {
            return _db.GetItems<SCPersonSessionHistory>(
                (int)DbTable.SCPersonSessionHistory, SCPersonSessionHistory.Create,
                item => primaryKeys.Any(x => x.Item1 == item.HistoryId && x.Item2 == item.PersonSessionId)
            );
        }

        /// <summary>
        /// Uses the same selection as the exercise history method, applied to rows from
        /// SCPersonSessionHistoryOrm.FindAll.
        /// </summary>
        public IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var results = new List<SCPersonSessionHistory>();

            foreach (var item in SCPersonSessionHistoryOrm.FindAll(new AMSDataAccessDal(this).Orm, null, null, null, -1))
            {
                if (IsForInsertUpdate(userId, item.HistoryId, lastSyncDate, item.DateUpdated, item.UpdatedById))
                {
                    results.Add(item);
                }

            }

            return results.ToArray();
        }
        #endregion


        #region SCPersonOneRM

        /// <summary>
        /// Returns all one-RM rows whose Person field equals personId.
        /// </summary>
        public SCPersonOneRM[] GetSCPersonOneRMsByPersonId(int personId)
        {
            return _db.GetItems<SCPersonOneRM>(
                (int)DbTable.SCPersonOneRM, SCPersonOneRM.Create,
                item => item.Person == personId
            );
        }

        /// <summary>
        /// Every requested id is seeded with an empty list first, so callers get an entry even for
        /// people with no records. A duplicate id in personIds makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int, List<SCPersonOneRM>> GetSCPersonOneRMsByPersonIds(IList<int> personIds)
        {
            Dictionary<int, List<SCPersonOneRM>> personOneRms = new Dictionary<int, List<SCPersonOneRM>>();

            foreach (int id in personIds)
            {
                personOneRms.Add(id, new List<SCPersonOneRM>());
            }

            // personIds.Contains is a linear search on the IList for each scanned row.
            foreach (var item in _db.GetItems<SCPersonOneRM>(
                (int)DbTable.SCPersonOneRM, SCPersonOneRM.Create,
                item => personIds.Contains(item.Person)
            ))
            {
                // The predicate admits only rows whose Person is in personIds, and every such id
                // was added as a key above, so this guard keeps the indexer from throwing.
                if (personOneRms.ContainsKey(item.Person))
                {
                    personOneRms[item.Person].Add(item);
                }
            }

            return personOneRms;
        }
        #endregion


        #region "SCPersonSession"
        /// <summary>
        /// The lower bound compares full timestamps, so a session earlier in the day than
        /// sessionMinDate's time is left out. The upper bound compares date parts against the day
        /// after sessionMaxDate, so a session at 23:30 on the max day is kept. The rows are then
        /// nested by person, date and session id through GroupByPersonDateAndSession.
        /// </summary>
        public Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GetSCPersonSessionsByPersonDateSCSessionId(int personId, DateTime sessionMinDate, DateTime sessionMaxDate, int[] sessionIds, int personWeekId)
        {
            var items = _db.GetItems<SCPersonSession>(
              (int)DbTable.SCPersonSession, SCPersonSession.Create,
              item => (item.PersonId == personId) && (item.DateSession >= sessionMinDate) && (item.DateSession.Date < sessionMaxDate.Date.AddDays(1)) && sessionIds.Contains(item.SessionId) && (item.PersonWeekId == personWeekId)
            );

            return SCPersonSession.GroupByPersonDateAndSession(items);
        }

        /// <summary>
        /// Wraps the single id in a list and uses the multi-id overload, so an id of -1 lifts the
        /// id restriction there.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsByEntityId(int entityId, SCPersonSessionEntityType personSessionEntityType)
        {
            return GetSCPersonSessionsByEntityIds(new List<int>() { entityId }, personSessionEntityType);
        }

        /// <summary>
        /// The ids are compared with item.PersonId. When RestrictByEntityIds_Deprecated says not to
        /// restrict, only the entity type filter applies. That check runs again for each row.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsByEntityIds(IList<int> entityIds, SCPersonSessionEntityType personSessionEntityType)
        {
            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => (RestrictByEntityIds_Deprecated(entityIds) ? entityIds.Contains(item.PersonId) : true) && item.EntityType == (int)personSessionEntityType
            );
        }

        /// <summary>
        /// Returns false only for null or a list holding exactly one -1. For example, [-1, 4] still
        /// restricts and matches persons -1 and 4.
        /// </summary>
        private static bool RestrictByEntityIds_Deprecated(ICollection<int> ids)
        {
            bool retval = true;

            if ((ids == null) || ((ids.Count == 1) && (ids.First() == -1)))
            {
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Returns the sessions whose PersonSessionId is in the list; duplicate ids collapse in the
        /// hash set.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsByPersonSessionIds(IList<int> personSessionIds)
        {
            var personSessionIdsHashSet = new HashSet<int>(personSessionIds);

            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => personSessionIdsHashSet.Contains(item.PersonSessionId)
            );
        }

        /// <summary>
        /// Returns all person sessions made from the given session.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsBySessionId(int scSessionId)
        {
            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => item.SessionId == scSessionId
            );
        }

        public SCPersonSession[] GetSCPersonSessionsByPersonWeekId(int scPersonWeekId)
        {
            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => item.PersonWeekId == scPersonWeekId
            );
        }

        /// <summary>
        /// Same as the single-id overload, but matches any PersonWeekId in the list.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsByPersonWeekId(List<int> personWeekIds)
        {
            var personWeekIdsHashSet = new HashSet<int>(personWeekIds);

            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => personWeekIdsHashSet.Contains(item.PersonWeekId)
            );
        }

        /// <summary>
        /// Returns the sessions belonging to the given session group.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsBySessionGroupId(int scSessionGroupId)
        {
            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                item => item.SessionGroupId == scSessionGroupId
            );
        }

        /// <summary>
        /// Searches person sessions by name, program type, person, level, exercise presence and
        /// calendar day; -1 turns off type, person and level, and FP.UnknownDate turns off the day.
        /// </summary>
        public SCPersonSession[] GetSCPersonSessionsWithCondition(string searchText, int selectedProgramType, int personId, int levelId, bool requireExercises, DateTime searchDate)
        {
            var personSessionsWithExercises = new HashSet<int>();

            // The whole exercise table is read only when exercises are required. It becomes a set
            // of person-session ids, so each row is checked with one lookup.
            if (requireExercises)
            {
                foreach (var item in SCEntitySessionExerciseOrm.FindAll(new DALOrm(this), null, null, null, -1))
                {
                    personSessionsWithExercises.Add(item.PersonSessionId);
                }
            }

            // The day test compares year, month and day separately, so any time on searchDate's
            // day matches, whatever searchDate's own time is.
            var predicate = new Predicate<SCPersonSession>(
                item =>
                    // Filter Text
                    (
                        String.IsNullOrEmpty(searchText) ||
                        item.Name.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                    ) &&

                    // Filter Type
                    (
                        (selectedProgramType == -1) ||
                        (item.ProgramType == selectedProgramType)
                    ) &&

                    // Filter Person
                    (
                        (personId == -1) ||
                        (item.PersonId == personId)
                    ) &&

                    // Filter Level
                    (
                        (levelId == -1) ||
                        (item.LevelId == levelId)
                    ) &&

                    // Filter RequireExercises
                    (
                        requireExercises ? personSessionsWithExercises.Contains(item.PersonSessionId) : true
                    ) &&

                    // Filter Session Date
                    (
                        (searchDate == FP.UnknownDate) ||
                        (
                            (item.DateSession.Year == searchDate.Year) &&
                            (item.DateSession.Month == searchDate.Month) &&
                            (item.DateSession.Day == searchDate.Day)
                        )
                    )
            );

            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create,
                predicate
            );
        }

        /// <summary>
        /// Passes both grouped and ungrouped flags as true, so only the person and date filters
        /// decide which sessions come back.
        /// </summary>
        public SCPersonSession[] GetSCSessions(int[] personIds, DateTime sessionStartDate, DateTime sessionEndDate, bool showRehabSessions)
        {
            return GetSCSessions(personIds, sessionStartDate, sessionEndDate, true, true);
        }

        /// <summary>
        /// Returns a List rather than an array, unlike the history equivalents.
        /// </summary>
        public IList<SCPersonSession> GetSCPersonSessionsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            var results = new List<SCPersonSession>();

            foreach (var item in SCPersonSessionOrm.FindAll(new DALOrm(this), null, null, null, -1))
            {
                if (PersonSessionIsForInsertUpdate(userId, item.PersonSessionId, lastSyncDate, item.DateUpdated, item.UpdatedById))
                {
                    results.Add(item);
                }

            }

            return results;
        }

        /// <summary>
        /// Returns true for an id in the half-open range [_minIDValue, _maxIDValue) whatever its
        /// date. Otherwise it needs a known last sync time, a modification at or after it, and the
        /// caller as last modifier. Example: an id outside the range, last changed by another user,
        /// is excluded.
        /// </summary>
        private static bool PersonSessionIsForInsertUpdate(int userId, int personSessionId, DateTime lastSyncDate, DateTime dateModifiedUTC, int lastModifiedById)
        {
            bool retval = false;

            if (personSessionId >= _minIDValue && personSessionId < _maxIDValue)
            {
                retval = true;
            }
            else if (lastSyncDate != FP.UnknownDate && dateModifiedUTC >= lastSyncDate && lastModifiedById == userId)
            {
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// An empty personIds returns nothing. The end test is DateSession &lt;= sessionEndDate + 1
        /// day, so it reaches the same time of day on the following day. With both flags set, all
        /// sessions match; with grouped only, SessionGroupId must not be FP.UnknownId. Any other
        /// combination, including both false, keeps only sessions with SessionGroupId equal to
        /// FP.UnknownId.
        /// </summary>
        public SCPersonSession[] GetSCSessions(int[] personIds, DateTime sessionStartDate, DateTime sessionEndDate, bool includeGroupedSessions, bool includeUnGroupedSessions)
        {
            var personIdsHashSet = new HashSet<int>(personIds);

            Predicate<SCPersonSession> predicate = item =>
                   (personIds.Length > 0 && personIdsHashSet.Contains(item.PersonId)) &&
                       (sessionStartDate == FP.UnknownDate || item.DateSession >= sessionStartDate) &&
                       (sessionEndDate == FP.UnknownDate || item.DateSession <= sessionEndDate.AddDays(1)) &&
                       ((includeGroupedSessions && includeUnGroupedSessions) ? true : (includeGroupedSessions && !includeUnGroupedSessions) ? (item.SessionGroupId != FP.UnknownId) : (item.SessionGroupId == FP.UnknownId));
            
            return _db.GetItems<SCPersonSession>(
                (int)DbTable.SCPersonSession, SCPersonSession.Create, predicate);
        }

        /// <summary>
        /// Adds the RecordData of every session in one AddItems call.
        /// </summary>
        public void AddSCPersonSessions(IList<SCPersonSession> value)
        {
            _db.AddItems(
                (int)DbTable.SCPersonSession,
                value.Select(x => x.RecordData).ToArray()
            );
        }

        /// <summary>
        /// Returns the list's count when DeleteItems reports success and 0 otherwise, not a count
        /// of rows actually removed.
        /// </summary>
        public int DeleteSCPersonSessions(IList<SCPersonSession> personSessions)
        {
            if (!_db.DeleteItems((int)DbTable.SCPersonSession, personSessions.Select(x => x.RecordData).ToArray()))
            {
                return 0;
            }

            return personSessions.Count;
        }
        #endregion

        #region SCPersonSessionBatch
        /// <summary>
        /// Matches batches by BatchId against the given ids.
        /// </summary>
        public SCPersonSessionBatch[] GetPersonSessionBatchesByPersonSessionBatchIds(IList<int> personSessionBatchIds)
        {
            var personSessionBatchIdsHashSet = new HashSet<int>(personSessionBatchIds);

            return _db.GetItems<SCPersonSessionBatch>(
                (int)DbTable.SCPersonSessionBatch, SCPersonSessionBatch.Create,
                item => personSessionBatchIdsHashSet.Contains(item.BatchId)
            );
        }
        #endregion

        #region SCEntitySessionExerciseSet
        /// <summary>
        /// Deletes the given exercise field rows by their RecordData; the success flag from
        /// DeleteItems is not passed back to the caller.
        /// </summary>
        public void DeleteSCEntitySessionExerciseFields(IList<SCEntitySessionExerciseField> value)
        {
            _db.DeleteItems(
                (int)DbTable.SCEntitySessionExerciseField,
                value.Select(x => x.RecordData).ToArray()
            );
        }
        #endregion
    }
}

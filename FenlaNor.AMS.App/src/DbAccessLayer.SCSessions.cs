/*
 * Reads and writes the session-related records of a partial data-access class: session exercises
 * and their fields, sessions, session elements, person schedule items, pitch items, person
 * programs and person weeks. Each record lives in the shared _db store under a DbTable value cast
 * to int. Reads call _db.GetItems with a Create factory and a predicate that is tested against
 * records of the table, with null meaning no filter, or use _db.FindItem and
 * GetItemsByPrimaryKeyIds for key lookups. Writes convert each entity to its RecordData and pass
 * the resulting array to _db.AddItems or _db.DeleteItems. Two sync helpers pick out records that a
 * given user changed since the last sync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Utilities;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Core;
using RecordData = DalneTor.Metadata.RecordData;
namespace FenlaNor.AMS.App
{
	public sealed partial class DbAccessLayer
	{
		#region SCEntitySessionExerciseField

		public void AddSCEntitySessionExerciseFields(IList<SCEntitySessionExerciseField> value)
		{
			// The list is projected to one RecordData array, so the whole batch goes to a single
			// AddItems call.
			_db.AddItems((int)DbTable.SCEntitySessionExerciseField, value.Select(x => x.RecordData).ToArray());
		}

		public SCEntitySessionExerciseField[] GetSCEntitySessionExerciseFields()
		{
			// Passing null as the predicate returns every record in the table.
			return _db.GetItems<SCEntitySessionExerciseField>((int)DbTable.SCEntitySessionExerciseField, SCEntitySessionExerciseField.Create, null);
		}

		public SCEntitySessionExerciseField[] GetSCEntitySessionExerciseFieldsByPersonSessionId(int personSessionId)
		{
			// The filter compares the argument with EntitySessionId.
			return _db.GetItems<SCEntitySessionExerciseField>((int)DbTable.SCEntitySessionExerciseField, SCEntitySessionExerciseField.Create,
				item => item.EntitySessionId == personSessionId);
		}

		public SCEntitySessionExerciseField[] GetSCEntitySessionExerciseFieldsByPersonSessionIds(IList<int> personSessionIds)
		{
			// Copying the ids into a HashSet makes each record's Contains test a constant-time
			// lookup instead of a scan of the list; duplicate ids in the input collapse and do not
			// change the result.
			HashSet<int> personSessionIdsHashSet = new HashSet<int>(personSessionIds);
			return _db.GetItems<SCEntitySessionExerciseField>((int)DbTable.SCEntitySessionExerciseField, SCEntitySessionExerciseField.Create,
				item => personSessionIdsHashSet.Contains(item.EntitySessionId));
		}

		#endregion

		#region SCEntitySessionExercise

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByIds(ICollection<int> entitySessionExerciseIds)
		{
			// The selector names EntitySessionExerciseId as the primary-key field that
			// GetItemsByPrimaryKeyIds matches against the requested ids.
			return GetItemsByPrimaryKeyIds(
				entitySessionExerciseIds,
				(int)DbTable.SCEntitySessionExercise, SCEntitySessionExercise.Create,
				x => x.EntitySessionExerciseId);
		}

		public SCEntitySessionExercise[] GetSCEntitySessionExerciseMaxSortOrderBySessionIds(IList<int> personSessionIds)
		{
			HashSet<int> personSessionIdsHashSet = new HashSet<int>(personSessionIds);
			return _db.GetItems<SCEntitySessionExercise>((int)DbTable.SCEntitySessionExercise, SCEntitySessionExercise.Create,
				item => personSessionIdsHashSet.Contains(item.PersonSessionId));
		}

		public SCEntitySessionExercise[] GetSCEntitySessionExercisesByPersonSessionIds(IList<int> personSessionIds)
		{
			HashSet<int> personSessionIdsHashSet = new HashSet<int>(personSessionIds);
			return _db.GetItems<SCEntitySessionExercise>((int)DbTable.SCEntitySessionExercise, SCEntitySessionExercise.Create,
				item => personSessionIdsHashSet.Contains(item.PersonSessionId));
		}

		public int GetSCEntitySessionExerciseMaxSortOrderBySessionId(int scPersonSessionId)
		{
			// Starting from 0 means a session with no exercises, or with only negative sort
			// orders, yields 0; for sort orders 3, 7 and 5 the loop returns 7.
			int maxSortOrder = 0;
			SCEntitySessionExercise[] entitySessionExercises = _db.GetItems<SCEntitySessionExercise>((int)DbTable.SCEntitySessionExercise, SCEntitySessionExercise.Create,
				item => item.PersonSessionId == scPersonSessionId);
			for (int i = 0; i < entitySessionExercises.Length; ++i)
			{
				maxSortOrder = Math.Max(maxSortOrder, entitySessionExercises[i].SortOrder);
			}
			return maxSortOrder;
		}

		public SCEntitySessionExercise[] GetSCEntitySessionExercisesByPersonSessionId(int personSessionId)
		{
			return _db.GetItems<SCEntitySessionExercise>((int)DbTable.SCEntitySessionExercise, SCEntitySessionExercise.Create,
				item => item.PersonSessionId == personSessionId);
		}

		public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesForUpdate(int userId, DateTime lastSyncDate)
		{
			List<SCEntitySessionExercise> entitySessionExercises = new List<SCEntitySessionExercise>();
			// Candidate records come from the ORM through a DALOrm wrapping this layer, and each
			// one is then filtered in memory by the sync rule.
			foreach (SCEntitySessionExercise entitySessionExercise in SCEntitySessionExerciseOrm.FindAll(new DALOrm(this), null, null, null, -1))
			{
				if (SCEntitySessionExerciseIsForUpdate(userId, lastSyncDate, entitySessionExercise.DateUpdated, entitySessionExercise.UpdatedById))
				{
					entitySessionExercises.Add(entitySessionExercise);
				}
			}
			return entitySessionExercises;
		}

		/// <summary>
		/// Returns true only when a previous sync date is known, the record changed at or after
		/// that date, and the given user made the change. For example, with a last sync of 10:00
		/// and user 5, a record modified at 10:00 by user 5 qualifies, while one modified at 09:59
		/// does not, and neither does one modified at 10:30 by user 6.
		/// </summary>
		static bool SCEntitySessionExerciseIsForUpdate(int userId, DateTime lastSyncDate, System.DateTime dateModifiedUTC, int lastModifiedById)
		{
			bool ok = false;
			// When lastSyncDate equals FP.UnknownDate, no record is selected, whatever its dates.
			if (lastSyncDate != FP.UnknownDate && (dateModifiedUTC >= lastSyncDate) && (lastModifiedById == userId))
			{
				ok = true;
			}
			return ok;
		}

		public void AddSCEntitySessionExercises(IList<SCEntitySessionExercise> value)
		{
			_db.AddItems((int)DbTable.SCEntitySessionExercise, value.Select(x => x.RecordData).ToArray());
		}

		public void DeleteSCEntitySessionExercises(IList<SCEntitySessionExercise> value)
		{
			// Records to remove are identified by the same RecordData form that AddItems receives.
			_db.DeleteItems((int)DbTable.SCEntitySessionExercise, value.Select(x => x.RecordData).ToArray());
		}

		#endregion

		#region PitchItem

		public PitchItem[] GetPitchItemsByPitchId(ICollection<int> pitchIds)
		{
			// A pitch item is kept when its PitchId is among the given ids.
			HashSet<int> pitchIdsHashSet = new HashSet<int>(pitchIds);
			return _db.GetItems<PitchItem>((int)DbTable.PitchItem, PitchItem.Create,
				x => pitchIdsHashSet.Contains(x.PitchId));
		}

		#endregion

		#region SCSession

		public SCSession[] FindSCSessions(int[] scSessionIds)
		{
			// Sessions are matched on SessionId.
			HashSet<int> scSessionIdsHashSet = new HashSet<int>(scSessionIds);
			return _db.GetItems<SCSession>((int)DbTable.SCSession, SCSession.Create,
				item => scSessionIdsHashSet.Contains(item.SessionId));
		}

		public SCSession[] GetSCSessionsBySCWeekId(int scWeekId)
		{
			return _db.GetItems<SCSession>((int)DbTable.SCSession, SCSession.Create,
				item => item.WeekId == scWeekId);
		}

		public SCSession[] GetSCSessionsBySCWeekIds(int[] scWeekIds)
		{
			HashSet<int> weekIdsHashSet = new HashSet<int>(scWeekIds);
			return _db.GetItems<SCSession>((int)DbTable.SCSession, SCSession.Create,
				item => weekIdsHashSet.Contains(item.WeekId));
		}

		public SCSession[] GetSCSessionsWithCondition(string searchText, int selectedProgramType, int personId, int levelId)
		{
			HashSet<int> programTypeWeeks = new HashSet<int>();
			// -1 turns the program-type filter off. Any other value is resolved in two hops, from
			// type to programs to weeks, and a session later passes only if its WeekId is in that
			// week set. A type with no programs leaves the set empty, so no session passes.
			if (selectedProgramType != -1)
			{
				SCProgram[] programs = GetSCProgramsByTypeId(selectedProgramType);
				List<int> programIds = new List<int>();
				foreach (SCProgram item in programs)
				{
					programIds.Add(item.ProgramId);
				}

				foreach (SCWeek item in GetSCWeeksBySCProgramIds(programIds))
				{
					programTypeWeeks.Add(item.WeekId);
				}
			}	

			Predicate<SCSession> whereClause = delegate (SCSession item)
			{
				// A null or empty search text matches every name; otherwise a case-insensitive
				// substring match under the current culture applies, so "leg" matches "Heavy
				// Legs".
				if (string.IsNullOrEmpty(searchText) || item.Name.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					// -1 for levelId also disables that filter; all active filters must hold
					// together.
					if ((selectedProgramType == -1 || programTypeWeeks.Contains(item.WeekId)) && (levelId == -1 || item.LevelId == levelId))
					{
						return true;
					}
				}
				return false;
			};

			return _db.GetItems<SCSession>((int)DbTable.SCSession, SCSession.Create, whereClause);
		}

		#endregion

		#region PersonScheduleItem

		public PersonScheduleItem FindPersonScheduleItem(int personScheduleItemId)
		{
			// Fetches a single item by its primary key.
			return _db.FindItem<PersonScheduleItem>((int)DbTable.PersonScheduleItem, PersonScheduleItem.Create, personScheduleItemId);
		}

		public PersonScheduleItem[] GetPersonScheduleItems(ICollection<int> scheduleItemIds)
		{
			// The selector tells the helper that PersonScheduleItemId is the key compared with the
			// requested ids.
			return GetItemsByPrimaryKeyIds(
				scheduleItemIds,
				(int)DbTable.PersonScheduleItem, PersonScheduleItem.Create,
				x => x.PersonScheduleItemId);
		}

		public PersonScheduleItem[] GetPersonScheduleItems()
		{
			return _db.GetItems<PersonScheduleItem>((int)DbTable.PersonScheduleItem, PersonScheduleItem.Create, null);
		}

		public PersonScheduleItem[] GetPersonScheduleItemsByPersonId(int personId)
		{
			return _db.GetItems<PersonScheduleItem>((int)DbTable.PersonScheduleItem, PersonScheduleItem.Create,
				item => item.PersonId == personId);
		}

		public PersonScheduleItem[] GetPersonScheduleItemsByEntityIds(ICollection<int> personIds, SCPersonSessionEntityType entityType)
		{
			// When RestrictByEntityIds_Deprecated reports that personIds does not restrict, every
			// person passes and only the entity type, compared as an int, filters the items.
			return _db.GetItems<PersonScheduleItem>((int)DbTable.PersonScheduleItem, PersonScheduleItem.Create,
				item => (!RestrictByEntityIds_Deprecated(personIds) || personIds.Contains(item.PersonId)) && item.EntityType == (int)entityType);
		}

		public PersonScheduleItem[] GetPersonScheduleItemsByPersonIdTournamentId(int personId, int tournamentId)
		{
			Predicate<PersonScheduleItem> whereClause = delegate (PersonScheduleItem item)
			{
				// An item matches when its type is Tournament and Value1 holds the tournament id.
				if (item.PersonId == personId
					&& item.Type == (int)PersonScheduleItemType.Tournament
					&& item.Value1 == tournamentId

					)
					return true;
				return false;
			};
			return _db.GetItems<PersonScheduleItem>((int)DbTable.PersonScheduleItem, PersonScheduleItem.Create, whereClause);
		}

		public PersonScheduleItem[] GetPersonScheduleItemsForUpdate(int userId, DateTime lastSyncDate)
		{
			List<PersonScheduleItem> entitySessions = new List<PersonScheduleItem>();
			// Loads the whole table and then applies the sync rule in memory, one item at a time.
			foreach (PersonScheduleItem entitySession in GetPersonScheduleItems())
			{
				if (PersonScheduleItemIsForUpdate(userId, lastSyncDate, entitySession.DateModifiedUTC, entitySession.ModifiedById))
				{
					entitySessions.Add(entitySession);
				}
			}
			return entitySessions.ToArray();
		}

		/// <summary>
		/// Uses the same rule as SCEntitySessionExerciseIsForUpdate, applied to the DateModifiedUTC
		/// and ModifiedById values of a schedule item.
		/// </summary>
		static bool PersonScheduleItemIsForUpdate(int userId, DateTime lastSyncDate, System.DateTime dateModifiedUTC, int lastModifiedById)
		{
			bool ok = false;
			if (lastSyncDate != FP.UnknownDate && (dateModifiedUTC >= lastSyncDate) && (lastModifiedById == userId))
			{
				ok = true;
			}
			return ok;
		}
		#endregion

		#region SCSessionElement

		public SCSessionElement FindSCSessionElement(int scSessionElementId)
		{
			return _db.FindItem<SCSessionElement>((int)DbTable.SCSessionElement, SCSessionElement.Create, scSessionElementId);
		}

		public SCSessionElement[] GetSCSessionElements()
		{
			return _db.GetItems<SCSessionElement>((int)DbTable.SCSessionElement, SCSessionElement.Create, null);
		}

		public SCSessionElement[] GetSCSessionElementsBySCSessionId(int scSessionId)
		{
			SCSessionElement[] elements = _db.GetItems<SCSessionElement>((int)DbTable.SCSessionElement, SCSessionElement.Create,
				item => item.SessionId == scSessionId);

			// Sorting with ComparerSCSessionElementBySortOrderId gives callers the elements of one
			// session in order; the multi-session overload below returns them unsorted.
			Array.Sort(elements, new ComparerSCSessionElementBySortOrderId());

			return elements;
		}

		public SCSessionElement[] GetSCSessionElementsBySCSessionIds(int[] scSessionIds)
		{
			HashSet<int> sessionIdsHashSet = new HashSet<int>(scSessionIds);
			return _db.GetItems<SCSessionElement>((int)DbTable.SCSessionElement, SCSessionElement.Create,
				item => sessionIdsHashSet.Contains(item.SessionId));
		}

		public int GetSCSessionElementMaxSortOrderBySessionId(int scSessionId)
		{
			// Same maximum scan as for exercises: a session with no elements yields 0, and sort
			// orders 2, 9 and 4 yield 9.
			int maxSortOrder = 0;
			SCSessionElement[] elements = _db.GetItems<SCSessionElement>((int)DbTable.SCSessionElement, SCSessionElement.Create,
				item => item.SessionId == scSessionId);
			for (int i = 0; i < elements.Length; ++i)
			{
				maxSortOrder = Math.Max(maxSortOrder, elements[i].SortOrder);
			}
			return maxSortOrder;
		}

		#endregion

		/// <summary>
		/// Returns the people who created programs in any region reachable from the user's region.
		/// </summary>
		public Person[] GetSCProgramAuthors(int userRegionId)
		{
			AMSDataAccessDal dal = new AMSDataAccessDal(this);

			// The region cache is obtained through the ORM of a data-access wrapper built around
			// this layer.
			int[] regions = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userRegionId, true, true);
			HashSet<int> regionIdsHashSet = new HashSet<int>(regions);
			SCProgram[] programs = _db.GetItems<SCProgram>((int)DbTable.SCProgram, SCProgram.Create,
				item => regionIdsHashSet.Contains(item.RegionId));
			// The HashSet removes duplicate creator ids, so a person who authored several programs
			// appears once, and GetPersons is then filtered against it.
			HashSet<int> creatorIdsHashSet = new HashSet<int>(programs.Select(x => x.CreatedById).ToList());
			return GetPersons().Where(x => creatorIdsHashSet.Contains(x.PersonId)).ToArray();
		}

		#region SCPersonProgram

		public void AddSCPersonPrograms(IList<SCPersonProgram> personPrograms)
		{
			_db.AddItems((int)DbTable.SCPersonProgram, personPrograms.Select(x => x.RecordData).ToArray());
		}

		public int DeleteSCPersonPrograms(IList<SCPersonProgram> personPrograms)
		{
			// Returns 0 when the store reports that the delete failed; otherwise it returns the
			// number of items passed in, not a count confirmed by the store.
			if (!_db.DeleteItems((int)DbTable.SCPersonProgram, personPrograms.Select(x => x.RecordData).ToArray()))
			{
				return 0;
			}
			return personPrograms.Count;
		}

		public SCPersonProgram[] GetPersonPrograms(IOrm orm, SCPersonProgramFieldIndex[] fieldIndexes, int[] personProgramIds)
		{
			HashSet<int> personProgramIdsHashSet = new HashSet<int>(personProgramIds);
			// Person programs are matched only on PersonProgramId.
			return _db.GetItems<SCPersonProgram>((int)DbTable.SCPersonProgram, SCPersonProgram.Create,
				item => personProgramIdsHashSet.Contains(item.PersonProgramId));
		}

		#endregion

		#region SCPersonWeek

		public int DeleteSCPersonWeeks(IList<SCPersonWeek> personWeeks)
		{
			// Follows the same return rule as DeleteSCPersonPrograms: 0 on a reported failure,
			// otherwise the input count.
			if (!_db.DeleteItems((int)DbTable.SCPersonWeek, personWeeks.Select(x => x.RecordData).ToArray()))
			{
				return 0;
			}
			return personWeeks.Count;
		}

		public void AddSCPersonWeeks(IList<SCPersonWeek> personWeeks)
		{
			// Adds all the weeks as one RecordData batch.
			_db.AddItems((int)DbTable.SCPersonWeek, personWeeks.Select(x => x.RecordData).ToArray());
		}
		#endregion
	}
}

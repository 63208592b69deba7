/*
 * Loads SC exercises, programs, weeks, sessions and session elements, and three categories of
 * medical event codes, into the Store's arrays, and returns the store indexes of the items that
 * satisfy a ReportBreakdownConditionParsed. The SC FromExisting methods only filter what the store
 * already holds. When the condition lists IDs of the item's own type, they resolve it through an
 * ID-to-index dictionary; otherwise they evaluate it through a StoreLevelNameTable. The
 * FromDataSource methods fetch items from an IReportResolverDataSource, append those whose IDs are
 * not yet stored, keep the positions of stored ones, and record new IDs in the matching
 * dictionary. Depending on the item type, the SC loaders then also load referenced persons and SC
 * types, and they re-check the condition when the source did not apply it fully.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Metadata;
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		private sealed partial class Store
		{
			/// <summary>
			/// Fetches SC exercises for the condition, merges them into _scExercises and returns
			/// the store index of every returned exercise that passes the condition. Persons named
			/// as creator or modifier of newly added exercises are loaded too, and the bool flags
			/// are forwarded to that person load. Unlike the program, week and session loaders, it
			/// does not load SC types afterwards.
			/// </summary>
			public int[] LoadSCExercisesFromDataSource(
				IReportResolverDataSource dataSource,
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable,
				bool loadPersonPortraits,
				bool loadInjurySummaryDataByPerson,
				bool loadInjuryStatusDataByPerson,
				bool loadPersonProfileData
			)
			{
				// Captured before merging, so positions from existingCount onward are exactly the
				// exercises this call appends.
				int existingCount = _scExercises.Length;
				// fullyLoaded reports whether the source already applied the whole condition; when
				// it did not, the returned exercises are filtered again further down.
				SCExercise[] exercises = dataSource.LoadSCExercises(condition, environmentNameTable, out bool isSortedByIndex, out bool fullyLoaded);

				int[] indexes = new int[exercises.Length];
				int indexesCount = 0;
				if (exercises.Length > 0)
				{
					// Makes room for every returned exercise up front, and the resize after the
					// loop trims the slots not used. checked makes an overflowing total throw
					// OverflowException instead of wrapping to a negative size.
					Array.Resize(ref _scExercises, checked(existingCount + exercises.Length));
					int adjustment = existingCount;
					for (int index = 0; index < exercises.Length; index++)
					{
						int id = exercises[index].ExerciseId;
						// Deduplicates by ExerciseId: an ID already stored, whether by an earlier
						// call or earlier in this batch, reuses its index instead of being
						// appended, so the result can hold the same index twice. Example: with 5
						// stored items and B already at index 2, a batch A, B, A stores A at 5 and
						// yields indexes [5, 2, 5].
						if (!_scExerciseIdToIndex.TryGetValue(id, out int adjustedIndex))
						{
							_scExercises[adjustment] = exercises[index];
							adjustedIndex = adjustment;
							adjustment++;
							_scExerciseIdToIndex.Add(id, adjustedIndex);
						}
						// Every returned exercise gets a result slot, so indexesCount ends equal
						// to exercises.Length.
						indexes[indexesCount] = adjustedIndex;
						indexesCount++;
					}
					// Trims to the count actually stored; in the example above the array shrinks
					// from 8 slots to 6.
					Array.Resize(ref _scExercises, adjustment);
				}

				// Only exercises appended by this call are scanned for person references. If every
				// returned ID was already known, the length is back at existingCount and no
				// persons are loaded.
				if (_scExercises.Length > existingCount)
				{
					HashSet<int> personIds = new HashSet<int>();
					for (int index = existingCount; index < _scExercises.Length; index++)
					{
						SCExercise exercise = _scExercises[index];
						// Gathers both the creator and the modifier ID. UnknownId is skipped, as
						// are IDs already gathered or already found by FindPersonIndex, so a
						// single person request covers every missing person.
						foreach (int personId in new int[] { exercise.Creator, exercise.ModifiedBy })
						{
							if ((personId != FP.UnknownId) /*system*/ && (!personIds.Contains(personId)) && (FindPersonIndex(personId) < 0))
							{
								personIds.Add(personId);
							}
						}
					}
					if (personIds.Count > 0)
					{
						ReportBreakdownConditionParsed personCondition = BuildPersonIdCondition(personIds, environmentNameTable);
						// The missing persons are requested through a condition built from their
						// IDs, and the fixed false fills the slot that follows the injury status
						// flag.
						LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
					}
				}

				// Re-checks each returned exercise only when a condition exists and the source did
				// not fully apply it; otherwise the unfiltered indexes are returned.
				if ((condition != null) && (!fullyLoaded))
				{
					Array.Resize(ref indexes, indexesCount);
					// The table is built over the indexes array, so ItemIndex below is the
					// position within indexes. The FromExisting methods, which pass null here, set
					// it to a store index instead.
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCExercise, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					int[] filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
					indexes = filteredIndexes;
				}
				else
				{
					// No Resize necessary as we know the entire set matched the condition.
				}

				return indexes;
			}

			/// <summary>
			/// Filters SC programs already in the store without calling the data source. It returns
			/// the store indexes of programs that are inside the restriction when one is given and
			/// that match the condition when one is given. A condition keyed on SCProgram IDs is
			/// resolved through _scProgramIdToIndex; any other condition is evaluated per program
			/// through a level name table.
			/// </summary>
			public int[] LoadSCProgramsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSCProgramIndexes)
			{
				int[] indexesFromIds = null;
				StoreLevelNameTable levelNameTable = null;
				if (condition != null)
				{
					// The ID shortcut applies only when the condition names SCProgram IDs directly
					// and lists at least one.
					if ((condition.IdType == ReportBreakdownType.SCProgram) && (condition.Ids.Length > 0))
					{
						indexesFromIds = new int[condition.Ids.Length];
						int indexesFromIdsCount = 0;
						foreach (int programId in condition.Ids)
						{
							// TryGetValue writes into the next free slot. On a miss the count does
							// not advance, so the next ID overwrites that slot or the final resize
							// drops it, and IDs not held in the store are skipped.
							if (_scProgramIdToIndex.TryGetValue(programId, out indexesFromIds[indexesFromIdsCount]))
							{
								indexesFromIdsCount++;
							}
						}
						if (indexesFromIdsCount > 0)
						{
							Array.Resize(ref indexesFromIds, indexesFromIdsCount);
						}
						else
						{
							// When none of the listed IDs is stored, the ID list is dropped and
							// the condition is evaluated through a level name table instead.
							indexesFromIds = null;
						}
					}
					// Exactly one mechanism is prepared: resolved IDs make IsMatch unnecessary,
					// otherwise the level name table evaluates the condition per program.
					if (indexesFromIds == null)
					{
						levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCProgram, this, null, StoreLevelNameTableCacheMode.WithinItem);
					}
					else
					{
						// No level name table needed as all items were matched on ID.
					}
				}
				else
				{
					// No level name table needed without a condition.
				}

				// A null result of CombineIndexArrays means no restriction, and every stored
				// program becomes a candidate.
				restrictToSCProgramIndexes = CombineIndexArrays(restrictToSCProgramIndexes, indexesFromIds);

				int itemCountToCheck;
				// Without a restriction the loop visits store indexes 0 to Length-1; with one it
				// visits only the listed indexes, in their given order.
				if (restrictToSCProgramIndexes == null)
				{
					itemCountToCheck = _scPrograms.Length;
				}
				else
				{
					itemCountToCheck = restrictToSCProgramIndexes.Length;
				}
				int[] matchedIndexes = null;
				int matchedIndexesCount = 0;
				for (int index = 0; index < itemCountToCheck; index++)
				{
					int adjustedIndex;
					if (restrictToSCProgramIndexes == null)
					{
						adjustedIndex = index;
					}
					else
					{
						adjustedIndex = restrictToSCProgramIndexes[index];
					}

					bool match = true;
					if (match)
					{
						if (levelNameTable != null)
						{
							// This is a store index, because the table was created with a null
							// index array.
							levelNameTable.ItemIndex = adjustedIndex;
							if (!condition.IsMatch(levelNameTable))
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (matchedIndexes == null)
						{
							// The first match allocates at most 16 slots, or fewer when fewer
							// candidates exist, and the array doubles whenever it is full.
							// Example: 40 matches grow it to 16, then 32, then 64, and the final
							// resize trims it to 40.
							matchedIndexes = new int[Math.Min(16, itemCountToCheck)];
						}
						else if (matchedIndexes.Length <= matchedIndexesCount)
						{
							Array.Resize(ref matchedIndexes, checked(2 * matchedIndexesCount));
						}
						matchedIndexes[matchedIndexesCount] = adjustedIndex;
						matchedIndexesCount++;
					}
				}
				// When nothing matched, matchedIndexes is still null and Array.Resize creates a
				// new empty array, so callers get an empty array rather than null.
				Array.Resize(ref matchedIndexes, matchedIndexesCount);
				return matchedIndexes;
			}

			/// <summary>
			/// Same merge, person lookup and re-filter steps as the exercise loader, but for SC
			/// programs keyed by ProgramId, with CreatedById and UpdatedById as the person
			/// references. It then calls LoadAllSCTypesFromDataSource.
			/// </summary>
			public int[] LoadSCProgramsFromDataSource(
				IReportResolverDataSource dataSource,
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable,
				bool loadPersonPortraits,
				bool loadInjurySummaryDataByPerson,
				bool loadInjuryStatusDataByPerson,
				bool loadPersonProfileData
			)
			{
				int existingCount = _scPrograms.Length;
				SCProgram[] programs = dataSource.LoadSCPrograms(condition, environmentNameTable, out bool isSortedByIndex, out bool fullyLoaded);

				int[] indexes = new int[programs.Length];
				int indexesCount = 0;
				if (programs.Length > 0)
				{
					Array.Resize(ref _scPrograms, checked(existingCount + programs.Length));
					int adjustment = existingCount;
					for (int index = 0; index < programs.Length; index++)
					{
						int id = programs[index].ProgramId;
						// A ProgramId already stored keeps its index; only unseen programs are
						// appended after existingCount.
						if (!_scProgramIdToIndex.TryGetValue(id, out int adjustedIndex))
						{
							_scPrograms[adjustment] = programs[index];
							adjustedIndex = adjustment;
							adjustment++;
							_scProgramIdToIndex.Add(id, adjustedIndex);
						}
						indexes[indexesCount] = adjustedIndex;
						indexesCount++;
					}
					Array.Resize(ref _scPrograms, adjustment);
				}

				if (_scPrograms.Length > existingCount)
				{
					HashSet<int> personIds = new HashSet<int>();
					for (int index = existingCount; index < _scPrograms.Length; index++)
					{
						SCProgram program = _scPrograms[index];
						// Person references are taken only from programs appended by this call.
						foreach (int personId in new int[] { program.CreatedById, program.UpdatedById })
						{
							if ((personId != FP.UnknownId) /*system*/ && (!personIds.Contains(personId)) && (FindPersonIndex(personId) < 0))
							{
								personIds.Add(personId);
							}
						}
					}
					if (personIds.Count > 0)
					{
						ReportBreakdownConditionParsed personCondition = BuildPersonIdCondition(personIds, environmentNameTable);
						LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
					}
				}

				// Re-filters only when a condition exists and the source reported that it did not
				// apply it fully.
				if ((condition != null) && (!fullyLoaded))
				{
					Array.Resize(ref indexes, indexesCount);
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCProgram, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					int[] filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
					indexes = filteredIndexes;
				}
				else
				{
					// No Resize necessary as we know the entire set matched the condition.
				}

				// SC types are requested after the programs on every call, even when no program
				// was returned or matched.
				LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);

				return indexes;
			}

			/// <summary>
			/// Same ID shortcut and level name filtering as LoadSCProgramsFromExisting, applied to
			/// _scWeeks through _scWeekIdToIndex for conditions that list SCWeek IDs.
			/// </summary>
			public int[] LoadSCWeeksFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSCWeekIndexes)
			{
				int[] indexesFromIds = null;
				StoreLevelNameTable levelNameTable = null;
				if (condition != null)
				{
					if ((condition.IdType == ReportBreakdownType.SCWeek) && (condition.Ids.Length > 0))
					{
						indexesFromIds = new int[condition.Ids.Length];
						int indexesFromIdsCount = 0;
						foreach (int weekId in condition.Ids)
						{
							// A miss leaves a discarded value in the slot without advancing the
							// count.
							if (_scWeekIdToIndex.TryGetValue(weekId, out indexesFromIds[indexesFromIdsCount]))
							{
								indexesFromIdsCount++;
							}
						}
						if (indexesFromIdsCount > 0)
						{
							Array.Resize(ref indexesFromIds, indexesFromIdsCount);
						}
						else
						{
							indexesFromIds = null;
						}
					}
					if (indexesFromIds == null)
					{
						levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCWeek, this, null, StoreLevelNameTableCacheMode.WithinItem);
					}
					else
					{
						// No level name table needed as all items were matched on ID.
					}
				}
				else
				{
					// No level name table needed without a condition.
				}

				// A null result here means every stored week is a candidate.
				restrictToSCWeekIndexes = CombineIndexArrays(restrictToSCWeekIndexes, indexesFromIds);

				int itemCountToCheck;
				if (restrictToSCWeekIndexes == null)
				{
					itemCountToCheck = _scWeeks.Length;
				}
				else
				{
					itemCountToCheck = restrictToSCWeekIndexes.Length;
				}
				int[] matchedIndexes = null;
				int matchedIndexesCount = 0;
				for (int index = 0; index < itemCountToCheck; index++)
				{
					int adjustedIndex;
					if (restrictToSCWeekIndexes == null)
					{
						adjustedIndex = index;
					}
					else
					{
						adjustedIndex = restrictToSCWeekIndexes[index];
					}

					bool match = true;
					if (match)
					{
						if (levelNameTable != null)
						{
							levelNameTable.ItemIndex = adjustedIndex;
							if (!condition.IsMatch(levelNameTable))
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (matchedIndexes == null)
						{
							// Same growth pattern: up to 16 slots at first, doubled when full, and
							// trimmed at the end.
							matchedIndexes = new int[Math.Min(16, itemCountToCheck)];
						}
						else if (matchedIndexes.Length <= matchedIndexesCount)
						{
							Array.Resize(ref matchedIndexes, checked(2 * matchedIndexesCount));
						}
						matchedIndexes[matchedIndexesCount] = adjustedIndex;
						matchedIndexesCount++;
					}
				}
				// Returns an empty array, not null, when no week matched.
				Array.Resize(ref matchedIndexes, matchedIndexesCount);
				return matchedIndexes;
			}

			/// <summary>
			/// SC week counterpart of the program loader. It merges by WeekId, loads missing
			/// creator and updater persons, re-filters when the condition was not fully applied,
			/// and then loads SC types.
			/// </summary>
			public int[] LoadSCWeeksFromDataSource(
				IReportResolverDataSource dataSource,
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable,
				bool loadPersonPortraits,
				bool loadInjurySummaryDataByPerson,
				bool loadInjuryStatusDataByPerson,
				bool loadPersonProfileData
			)
			{
				int existingCount = _scWeeks.Length;
				SCWeek[] weeks = dataSource.LoadSCWeeks(condition, environmentNameTable, out bool isSortedByIndex, out bool fullyLoaded);

				int[] indexes = new int[weeks.Length];
				int indexesCount = 0;
				if (weeks.Length > 0)
				{
					Array.Resize(ref _scWeeks, checked(existingCount + weeks.Length));
					int adjustment = existingCount;
					for (int index = 0; index < weeks.Length; index++)
					{
						int id = weeks[index].WeekId;
						// A WeekId already stored reuses its index, so a batch that brings only
						// known weeks adds nothing.
						if (!_scWeekIdToIndex.TryGetValue(id, out int adjustedIndex))
						{
							_scWeeks[adjustment] = weeks[index];
							adjustedIndex = adjustment;
							adjustment++;
							_scWeekIdToIndex.Add(id, adjustedIndex);
						}
						indexes[indexesCount] = adjustedIndex;
						indexesCount++;
					}
					Array.Resize(ref _scWeeks, adjustment);
				}

				// Person references are gathered only from weeks appended by this call.
				if (_scWeeks.Length > existingCount)
				{
					HashSet<int> personIds = new HashSet<int>();
					for (int index = existingCount; index < _scWeeks.Length; index++)
					{
						SCWeek week = _scWeeks[index];
						foreach (int personId in new int[] { week.CreatedById, week.UpdatedById })
						{
							if ((personId != FP.UnknownId) /*system*/ && (!personIds.Contains(personId)) && (FindPersonIndex(personId) < 0))
							{
								personIds.Add(personId);
							}
						}
					}
					if (personIds.Count > 0)
					{
						ReportBreakdownConditionParsed personCondition = BuildPersonIdCondition(personIds, environmentNameTable);
						LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
					}
				}

				if ((condition != null) && (!fullyLoaded))
				{
					Array.Resize(ref indexes, indexesCount);
					// The table is built over the indexes array, so ItemIndex is the position in
					// it.
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCWeek, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					int[] filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
					indexes = filteredIndexes;
				}
				else
				{
					// No Resize necessary as we know the entire set matched the condition.
				}

				LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);

				return indexes;
			}

			/// <summary>
			/// SC session counterpart of LoadSCProgramsFromExisting, using _scSessionIdToIndex when
			/// the condition lists SCSession IDs.
			/// </summary>
			public int[] LoadSCSessionsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSCSessionIndexes)
			{
				int[] indexesFromIds = null;
				StoreLevelNameTable levelNameTable = null;
				if (condition != null)
				{
					if ((condition.IdType == ReportBreakdownType.SCSession) && (condition.Ids.Length > 0))
					{
						indexesFromIds = new int[condition.Ids.Length];
						int indexesFromIdsCount = 0;
						foreach (int sessionId in condition.Ids)
						{
							if (_scSessionIdToIndex.TryGetValue(sessionId, out indexesFromIds[indexesFromIdsCount]))
							{
								indexesFromIdsCount++;
							}
						}
						if (indexesFromIdsCount > 0)
						{
							Array.Resize(ref indexesFromIds, indexesFromIdsCount);
						}
						else
						{
							indexesFromIds = null;
						}
					}
					if (indexesFromIds == null)
					{
						// Built only when no listed ID resolved; with a null index array,
						// ItemIndex later takes store indexes.
						levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCSession, this, null, StoreLevelNameTableCacheMode.WithinItem);
					}
					else
					{
						// No level name table needed as all items were matched on ID.
					}
				}
				else
				{
					// No level name table needed without a condition.
				}

				restrictToSCSessionIndexes = CombineIndexArrays(restrictToSCSessionIndexes, indexesFromIds);

				int itemCountToCheck;
				if (restrictToSCSessionIndexes == null)
				{
					itemCountToCheck = _scSessions.Length;
				}
				else
				{
					itemCountToCheck = restrictToSCSessionIndexes.Length;
				}
				int[] matchedIndexes = null;
				int matchedIndexesCount = 0;
				for (int index = 0; index < itemCountToCheck; index++)
				{
					int adjustedIndex;
					if (restrictToSCSessionIndexes == null)
					{
						adjustedIndex = index;
					}
					else
					{
						adjustedIndex = restrictToSCSessionIndexes[index];
					}

					bool match = true;
					if (match)
					{
						if (levelNameTable != null)
						{
							levelNameTable.ItemIndex = adjustedIndex;
							// With no condition, or when the IDs already resolved, every candidate
							// session passes.
							if (!condition.IsMatch(levelNameTable))
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (matchedIndexes == null)
						{
							matchedIndexes = new int[Math.Min(16, itemCountToCheck)];
						}
						else if (matchedIndexes.Length <= matchedIndexesCount)
						{
							Array.Resize(ref matchedIndexes, checked(2 * matchedIndexesCount));
						}
						matchedIndexes[matchedIndexesCount] = adjustedIndex;
						matchedIndexesCount++;
					}
				}
				Array.Resize(ref matchedIndexes, matchedIndexesCount);
				return matchedIndexes;
			}

			/// <summary>
			/// SC session counterpart of the program loader. It merges by SessionId, loads missing
			/// creator and updater persons, re-filters unless the source fully applied the
			/// condition, and then loads SC types.
			/// </summary>
			public int[] LoadSCSessionsFromDataSource(
				IReportResolverDataSource dataSource,
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable,
				bool loadPersonPortraits,
				bool loadInjurySummaryDataByPerson,
				bool loadInjuryStatusDataByPerson,
				bool loadPersonProfileData
			)
			{
				int existingCount = _scSessions.Length;
				SCSession[] sessions = dataSource.LoadSCSessions(condition, environmentNameTable, out bool isSortedByIndex, out bool fullyLoaded);

				int[] indexes = new int[sessions.Length];
				int indexesCount = 0;
				if (sessions.Length > 0)
				{
					Array.Resize(ref _scSessions, checked(existingCount + sessions.Length));
					int adjustment = existingCount;
					for (int index = 0; index < sessions.Length; index++)
					{
						int id = sessions[index].SessionId;
						// A SessionId already stored reuses its index; only unseen sessions are
						// appended.
						if (!_scSessionIdToIndex.TryGetValue(id, out int adjustedIndex))
						{
							_scSessions[adjustment] = sessions[index];
							adjustedIndex = adjustment;
							adjustment++;
							_scSessionIdToIndex.Add(id, adjustedIndex);
						}
						indexes[indexesCount] = adjustedIndex;
						indexesCount++;
					}
					Array.Resize(ref _scSessions, adjustment);
				}

				if (_scSessions.Length > existingCount)
				{
					HashSet<int> personIds = new HashSet<int>();
					for (int index = existingCount; index < _scSessions.Length; index++)
					{
						SCSession session = _scSessions[index];
						foreach (int personId in new int[] { session.CreatedById, session.UpdatedById })
						{
							if ((personId != FP.UnknownId) /*system*/ && (!personIds.Contains(personId)) && (FindPersonIndex(personId) < 0))
							{
								personIds.Add(personId);
							}
						}
					}
					if (personIds.Count > 0)
					{
						ReportBreakdownConditionParsed personCondition = BuildPersonIdCondition(personIds, environmentNameTable);
						LoadPersonsFromDataSource(dataSource, personCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
					}
				}

				// Re-filters only for a condition that the source did not fully apply.
				if ((condition != null) && (!fullyLoaded))
				{
					Array.Resize(ref indexes, indexesCount);
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCSession, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					int[] filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
					indexes = filteredIndexes;
				}
				else
				{
					// No Resize necessary as we know the entire set matched the condition.
				}

				LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);

				return indexes;
			}

			/// <summary>
			/// Filters stored SC session elements. Besides the index restriction and condition
			/// handled as in the other FromExisting methods, restrictToSCSessionIndexes keeps only
			/// elements whose SessionId belongs to one of those sessions. Session indexes are first
			/// turned into IDs, because elements refer to their session by SessionId.
			/// </summary>
			public int[] LoadSCSessionElementsFromExisting(int[] restrictToSCSessionIndexes, ReportBreakdownConditionParsed condition, int[] restrictToSCSessionElementIndexes)
			{
				int[] restrictToSCSessionIds = null;
				if (restrictToSCSessionIndexes != null)
				{
					// A non-null but empty session index array yields an empty ID array, which
					// rejects every element; only null means no session restriction.
					restrictToSCSessionIds = new int[restrictToSCSessionIndexes.Length];
					for (int index = 0; index < restrictToSCSessionIndexes.Length; index++)
					{
						// Each session store index is resolved to its session so that its
						// SessionId can be compared with the elements' SessionId.
						restrictToSCSessionIds[index] = GetSCSessionByIndex(restrictToSCSessionIndexes[index]).SessionId;
					}
				}

				int[] indexesFromIds = null;
				StoreLevelNameTable levelNameTable = null;
				if (condition != null)
				{
					if ((condition.IdType == ReportBreakdownType.SCSessionElement) && (condition.Ids.Length > 0))
					{
						indexesFromIds = new int[condition.Ids.Length];
						int indexesFromIdsCount = 0;
						foreach (int sessionElementId in condition.Ids)
						{
							if (_scSessionElementIdToIndex.TryGetValue(sessionElementId, out indexesFromIds[indexesFromIdsCount]))
							{
								indexesFromIdsCount++;
							}
						}
						if (indexesFromIdsCount > 0)
						{
							Array.Resize(ref indexesFromIds, indexesFromIdsCount);
						}
						else
						{
							indexesFromIds = null;
						}
					}
					if (indexesFromIds == null)
					{
						levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCSessionElement, this, null, StoreLevelNameTableCacheMode.WithinItem);
					}
					else
					{
						// No level name table needed as all items were matched on ID.
					}
				}
				else
				{
					// No level name table needed without a condition.
				}

				restrictToSCSessionElementIndexes = CombineIndexArrays(restrictToSCSessionElementIndexes, indexesFromIds);

				int itemCountToCheck;
				if (restrictToSCSessionElementIndexes == null)
				{
					itemCountToCheck = _scSessionElements.Length;
				}
				else
				{
					itemCountToCheck = restrictToSCSessionElementIndexes.Length;
				}
				int[] matchedIndexes = null;
				int matchedIndexesCount = 0;
				for (int index = 0; index < itemCountToCheck; index++)
				{
					int adjustedIndex;
					if (restrictToSCSessionElementIndexes == null)
					{
						adjustedIndex = index;
					}
					else
					{
						adjustedIndex = restrictToSCSessionElementIndexes[index];
					}

					bool match = true;
					if (match)
					{
						if (restrictToSCSessionIds != null)
						{
							// Searches the session ID list linearly for each element. This test
							// runs before the condition, so IsMatch is skipped for elements
							// outside the chosen sessions.
							if (Array.IndexOf(restrictToSCSessionIds, _scSessionElements[adjustedIndex].SessionId) < 0)
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (levelNameTable != null)
						{
							levelNameTable.ItemIndex = adjustedIndex;
							if (!condition.IsMatch(levelNameTable))
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (matchedIndexes == null)
						{
							matchedIndexes = new int[Math.Min(16, itemCountToCheck)];
						}
						else if (matchedIndexes.Length <= matchedIndexesCount)
						{
							Array.Resize(ref matchedIndexes, checked(2 * matchedIndexesCount));
						}
						matchedIndexes[matchedIndexesCount] = adjustedIndex;
						matchedIndexesCount++;
					}
				}
				Array.Resize(ref matchedIndexes, matchedIndexesCount);
				return matchedIndexes;
			}

			/// <summary>
			/// Loads SC session elements, passing the session IDs derived from
			/// restrictToSCSessionIndexes so the data source can limit the load by session. The
			/// elements are merged by SessionElementId like the other loaders, re-filtered when
			/// needed, and SC types are loaded afterwards. Unlike the other SC loaders, it loads no
			/// persons and takes no person flags.
			/// </summary>
			public int[] LoadSCSessionElementsFromDataSource(
				IReportResolverDataSource dataSource,
				int[] restrictToSCSessionIndexes,
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable
			)
			{
				int[] restrictToSCSessionIds = null;
				if (restrictToSCSessionIndexes != null)
				{
					restrictToSCSessionIds = new int[restrictToSCSessionIndexes.Length];
					for (int index = 0; index < restrictToSCSessionIndexes.Length; index++)
					{
						restrictToSCSessionIds[index] = GetSCSessionByIndex(restrictToSCSessionIndexes[index]).SessionId;
					}
				}

				int existingCount = _scSessionElements.Length;
				// restrictToSCSessionIds is null when no session restriction was given.
				SCSessionElement[] sessionElements = dataSource.LoadSCSessionElements(condition, environmentNameTable, restrictToSCSessionIds, out bool isSortedByIndex, out bool fullyLoaded);

				int[] indexes = new int[sessionElements.Length];
				int indexesCount = 0;
				if (sessionElements.Length > 0)
				{
					Array.Resize(ref _scSessionElements, checked(existingCount + sessionElements.Length));
					int adjustment = existingCount;
					for (int index = 0; index < sessionElements.Length; index++)
					{
						int id = sessionElements[index].SessionElementId;
						if (!_scSessionElementIdToIndex.TryGetValue(id, out int adjustedIndex))
						{
							_scSessionElements[adjustment] = sessionElements[index];
							adjustedIndex = adjustment;
							adjustment++;
							_scSessionElementIdToIndex.Add(id, adjustedIndex);
						}
						indexes[indexesCount] = adjustedIndex;
						indexesCount++;
					}
					Array.Resize(ref _scSessionElements, adjustment);
				}

				// filteredIndexes holds the result in both branches; without re-filtering it is
				// the indexes array itself.
				int[] filteredIndexes;
				if ((condition != null) && (!fullyLoaded))
				{
					Array.Resize(ref indexes, indexesCount);
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCSessionElement, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
				}
				else
				{
					filteredIndexes = indexes;
					// No Resize necessary as we know the entire set matched the condition.
				}

				// As with programs, weeks and sessions, SC types are requested on every call.
				LoadAllSCTypesFromDataSource(dataSource, environmentNameTable);

				return filteredIndexes;
			}

			public int[] LoadMedicalEventCategory1sFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToMedicalEventCategory1Indexes)
			{
				// The current length of _medicalEventCategory1s bounds the candidates when no
				// restriction is given.
				return LoadMedicalEventCodesFromExistingInternal(condition, restrictToMedicalEventCategory1Indexes, ReportBreakdownType.MedicalEventCategory1, _medicalEventCategory1s.Length);
			}

			public int[] LoadMedicalEventCategory1sFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
			{
				// Category 1 codes come from code type InjuryBodyRegion and are kept in
				// _medicalEventCategory1s together with its on-demand ID map.
				return LoadMedicalEventCodesFromDataSourceInternal(dataSource, condition, environmentNameTable, (int)FPCodeTypeId.InjuryBodyRegion, ReportBreakdownType.MedicalEventCategory1, ref _medicalEventCategory1s, ref _medicalEventCategory1IdToIndex_LoadOnDemand);
			}

			public int[] LoadMedicalEventCategory2sFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToMedicalEventCategory2Indexes)
			{
				return LoadMedicalEventCodesFromExistingInternal(condition, restrictToMedicalEventCategory2Indexes, ReportBreakdownType.MedicalEventCategory2, _medicalEventCategory2s.Length);
			}

			public int[] LoadMedicalEventCategory2sFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
			{
				// Category 2 codes come from code type InjuryBodySite.
				return LoadMedicalEventCodesFromDataSourceInternal(dataSource, condition, environmentNameTable, (int)FPCodeTypeId.InjuryBodySite, ReportBreakdownType.MedicalEventCategory2, ref _medicalEventCategory2s, ref _medicalEventCategory2IdToIndex_LoadOnDemand);
			}

			public int[] LoadMedicalEventCategory3sFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToMedicalEventCategory3Indexes)
			{
				return LoadMedicalEventCodesFromExistingInternal(condition, restrictToMedicalEventCategory3Indexes, ReportBreakdownType.MedicalEventCategory3, _medicalEventCategory3s.Length);
			}

			public int[] LoadMedicalEventCategory3sFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable)
			{
				// Category 3 codes come from code type InjuryBodyRegionSpecific.
				return LoadMedicalEventCodesFromDataSourceInternal(dataSource, condition, environmentNameTable, (int)FPCodeTypeId.InjuryBodyRegionSpecific, ReportBreakdownType.MedicalEventCategory3, ref _medicalEventCategory3s, ref _medicalEventCategory3IdToIndex_LoadOnDemand);
			}

			/// <summary>
			/// Shared filter for the stored codes of one medical event category. loadedCodeCount is
			/// the length of that category's array and is used as the candidate count when no
			/// restriction is given. There is no ID shortcut here: any non-null condition is
			/// evaluated per code through a table created with a null index array, so ItemIndex is
			/// a store index. The result is empty rather than null when nothing matches.
			/// </summary>
			private int[] LoadMedicalEventCodesFromExistingInternal(ReportBreakdownConditionParsed condition, int[] restrictToCodeIndexes, ReportBreakdownType itemType, int loadedCodeCount)
			{
				StoreLevelNameTable levelNameTable = null;
				if (condition != null)
				{
					levelNameTable = StoreLevelNameTable.CreateForStore(itemType, this, null, StoreLevelNameTableCacheMode.WithinItem);
				}

				int itemCountToCheck;
				if (restrictToCodeIndexes == null)
				{
					itemCountToCheck = loadedCodeCount;
				}
				else
				{
					itemCountToCheck = restrictToCodeIndexes.Length;
				}
				int[] matchedIndexes = null;
				int matchedIndexesCount = 0;
				for (int index = 0; index < itemCountToCheck; index++)
				{
					int adjustedIndex;
					if (restrictToCodeIndexes == null)
					{
						adjustedIndex = index;
					}
					else
					{
						adjustedIndex = restrictToCodeIndexes[index];
					}

					bool match = true;
					if (match)
					{
						if (condition != null)
						{
							levelNameTable.ItemIndex = adjustedIndex;
							if (!condition.IsMatch(levelNameTable))
							{
								match = false;
							}
						}
					}

					if (match)
					{
						if (matchedIndexes == null)
						{
							// Same growth as the SC filters: up to 16 slots, doubled when full,
							// and trimmed by the final resize.
							matchedIndexes = new int[Math.Min(16, itemCountToCheck)];
						}
						else if (matchedIndexes.Length <= matchedIndexesCount)
						{
							Array.Resize(ref matchedIndexes, checked(2 * matchedIndexesCount));
						}
						matchedIndexes[matchedIndexesCount] = adjustedIndex;
						matchedIndexesCount++;
					}
				}
				Array.Resize(ref matchedIndexes, matchedIndexesCount);
				return matchedIndexes;
			}

			/// <summary>
			/// Loads every code of one code type and merges it into the category array passed by
			/// ref, together with its lazily built ID map. It returns the indexes of the loaded
			/// codes that match the condition. The condition is not passed to the data source, so
			/// whenever one is given the codes are filtered here.
			/// </summary>
			private int[] LoadMedicalEventCodesFromDataSourceInternal(
				IReportResolverDataSource dataSource, 
				ReportBreakdownConditionParsed condition,
				EnvironmentNameTable environmentNameTable,
				int codeTypeId, 
				ReportBreakdownType itemType,
				ref Code[] codes,
				ref Dictionary<int, int> codeIdToIndex_LoadOnDemand
			)
			{
				int existingCount = codes.Length;
				// noCondition is simply condition == null, so the filter test below runs exactly
				// when a condition is given.
				bool noCondition = (condition == null);

				// Only one code type is requested, so only the first entry of allCodesByType is
				// used; an empty result counts as no codes.
				dataSource.LoadCodeTypes(new int[] { codeTypeId }, out CodeType[] codeTypes, out Code[][] allCodesByType);
				Code[] newCodes;
				if (allCodesByType.Length > 0)
				{
					newCodes = allCodesByType[0];
				}
				else
				{
					newCodes = new Code[0];
				}

				int[] indexes = new int[newCodes.Length];
				int indexesCount = 0;
				if (newCodes.Length > 0)
				{
					// On the first load into an empty category, the loaded array becomes the
					// category array as it is and the returned indexes are 0 to n-1. The map is
					// reset to null, so a later load builds it from this array.
					if (existingCount == 0)
					{
						codeIdToIndex_LoadOnDemand = null;
						codes = newCodes;
						for (int index = 0; index < newCodes.Length; index++)
						{
							indexes[indexesCount] = index;
							indexesCount++;
						}
					}
					else
					{
						if (codeIdToIndex_LoadOnDemand == null)
						{
							// Built from the codes already held only when a later load needs it,
							// since the first-load path leaves it null.
							codeIdToIndex_LoadOnDemand = LoadCodeIdToIndex(codes);
						}
						// Same append-and-deduplicate step as the SC loaders, keyed by CodeId.
						// checked makes an overflowing size throw.
						Array.Resize(ref codes, checked(existingCount + newCodes.Length));
						int adjustment = existingCount;
						for (int index = 0; index < newCodes.Length; index++)
						{
							int id = newCodes[index].CodeId;
							if (!codeIdToIndex_LoadOnDemand.TryGetValue(id, out int adjustedIndex))
							{
								codes[adjustment] = newCodes[index];
								adjustedIndex = adjustment;
								adjustment++;
								codeIdToIndex_LoadOnDemand.Add(id, adjustedIndex);
							}
							indexes[indexesCount] = adjustedIndex;
							indexesCount++;
						}
						Array.Resize(ref codes, adjustment);
					}
				}

				int[] filteredIndexes;
				if ((condition != null) && (!noCondition))
				{
					Array.Resize(ref indexes, indexesCount);
					StoreLevelNameTable levelNameTable = StoreLevelNameTable.CreateForStore(itemType, this, indexes, StoreLevelNameTableCacheMode.WithinItem);
					filteredIndexes = new int[indexesCount];
					int filteredCount = 0;
					for (int index = 0; index < indexesCount; index++)
					{
						int adjustedIndex = indexes[index];
						// The table was built over the indexes array, so ItemIndex is the position
						// within it.
						levelNameTable.ItemIndex = index;
						if (condition.IsMatch(levelNameTable))
						{
							filteredIndexes[filteredCount] = adjustedIndex;
							filteredCount++;
						}
					}
					Array.Resize(ref filteredIndexes, filteredCount);
				}
				else
				{
					// With no condition, every loaded code is returned, including codes that were
					// already stored.
					filteredIndexes = indexes;
					// No Resize necessary as we know the entire set matched the condition.
				}

				return filteredIndexes;
			}

			/// <summary>
			/// Maps each CodeId to its position in codes, with the dictionary presized to the array
			/// length. Dictionary.Add throws ArgumentException if the same CodeId appears twice.
			/// </summary>
			private static Dictionary<int, int> LoadCodeIdToIndex(Code[] codes)
			{
				Dictionary<int, int> codeIdToIndex = new Dictionary<int, int>(codes.Length);
				for (int index = 0; index < codes.Length; index++)
				{
					codeIdToIndex.Add(codes[index].CodeId, index);
				}
				return codeIdToIndex;
			}
		}
	}
}

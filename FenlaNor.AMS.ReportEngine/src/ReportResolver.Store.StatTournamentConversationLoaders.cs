/*
 * Fills and filters the per-kind item arrays of the nested Store and returns store indexes of the
 * matching items. The kinds are SC types, stat types, qualifier values, tournament types,
 * tournaments, conversation layouts and conversations. FromExisting methods read only what is
 * already stored: they narrow candidates by resolved condition ids or caller index arrays, then
 * test each remaining item with a parsed breakdown condition through a StoreLevelNameTable moved
 * along by ItemIndex. FromDataSource methods query an IReportResolverDataSource, append only items
 * whose key is not yet in the matching id-to-index dictionary, and re-check the condition locally
 * unless the source reports it filtered fully. LoadAll methods run an unfiltered load and then set
 * an all-loaded flag, so later calls return at once; because these methods only append, indexes
 * handed out earlier keep pointing at the same items.
 */
namespace FenlaNor.AMS.ReportEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.XPath;
	using System.Runtime.CompilerServices;
	using DalneTor;
	using DalneTor.Core;
	using DalneTor.Metadata;
	using DalneTor.GameAnalysis.Metadata;
	using DalneTor.Utilities;
	using FenlaNor.AMS.Reporting;
	using FenlaNor.AMS.Expressions;
	using FenlaNor.AMS.Metadata;
	using FenlaNor.AMS.Layouts;
	public sealed partial class ReportResolver : IReportResolver
	{
		private sealed partial class Store
		{
			/// <summary>
			/// Returns store indexes of SC types that pass both the optional index restriction and
			/// the condition; a null condition keeps every candidate. When the condition lists SC
			/// type ids that are found in _scTypeIdToIndex, those indexes act as the filter and
			/// IsMatch is not evaluated; otherwise IsMatch runs for each candidate.
			/// </summary>
			public int[] LoadSCTypesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSCTypeIndexes)
			{
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null)
				{
					if (condition.IdType == ReportBreakdownType.SCType && condition.Ids.Length != 0)
					{
						idIndexes = new int[checked(condition.Ids.Length)];
						int found = 0;
						int[] ids = condition.Ids;
						for (int i = 0; i < ids.Length; i = checked(i + 1))
						{
							int id = ids[i];
							// On a miss, TryGetValue writes 0 into idIndexes[found], but found
							// does not advance, so the next hit overwrites that slot. Example: ids
							// {5, 9, 7} with only 5 and 7 stored leave idIndexes as {index of 5,
							// index of 7, 0} with found = 2, and the resize below drops the stale
							// slot.
							if (this._scTypeIdToIndex.TryGetValue(id, out idIndexes[found]))
							{
								found = checked(found + 1);
							}
						}
						// If none of the listed ids is stored, idIndexes goes back to null, and
						// the next step builds a name table and tests the condition on the
						// candidates instead.
						if (found > 0)
						{
							Array.Resize<int>(ref idIndexes, found);
						}
						else
						{
							idIndexes = null;
						}
					}
					if (idIndexes == null)
					{
						// Built with a null subset, so the loop below sets ItemIndex to the store
						// index itself.
						storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCType, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					}
				}
				// A null candidates array means no restriction applies, and the loop walks every
				// stored SC type by position.
				int[] candidates = ReportResolver.CombineIndexArrays(restrictToSCTypeIndexes, idIndexes);
				int count;
				if (candidates == null)
				{
					count = this._scTypes.Length;
				}
				else
				{
					count = candidates.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int j = 0; j < count; j = checked(j + 1))
				{
					int index;
					if (candidates == null)
					{
						index = j;
					}
					else
					{
						index = candidates[j];
					}
					bool include = true;
					// storeLevelNameTable is non-null only when condition is non-null, so IsMatch
					// is never called on a null condition.
					if (include && storeLevelNameTable != null)
					{
						// One table is reused for all items; ItemIndex must be set before each
						// IsMatch call so the condition reads the right item.
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							// Capacity starts at min(8, count) and doubles when full. Example:
							// count 20 with every item included gives capacity 8, grows to 16 at
							// the ninth hit and to 32 at the seventeenth, and is then trimmed to
							// 20.
							result = new int[Math.Min(8, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				// When nothing was included, result is still null here; Array.Resize then creates
				// an empty array, so callers get a zero-length array, not null.
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Same scan as the SC type version but with no id shortcut: idIndexes is always null,
			/// so a non-null condition is always tested item by item, and the restriction array is
			/// used directly as the candidate list.
			/// </summary>
			public int[] LoadStatTypesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToStatTypeIndexes)
			{
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null && idIndexes == null)
				{
					storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.StatType, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
				}
				int count;
				if (restrictToStatTypeIndexes == null)
				{
					count = this._statTypes.Length;
				}
				else
				{
					count = restrictToStatTypeIndexes.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int i = 0; i < count; i = checked(i + 1))
				{
					int index;
					if (restrictToStatTypeIndexes == null)
					{
						index = i;
					}
					else
					{
						index = restrictToStatTypeIndexes[i];
					}
					bool include = true;
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							// Starting capacity is min(16, count); growth by doubling and the
							// final trim work as in the SC type scan.
							result = new int[Math.Min(16, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Loads the stat types with the given codes, or all of them when statTypes is null,
			/// and appends the new ones to the store. Once a full load has happened, the early
			/// return skips every later call.
			/// </summary>
			private void LoadStatTypesFromDataSourceById(IReportResolverDataSource dataSource, string[] statTypes)
			{
				if (this._allStatTypesLoaded)
				{
					return;
				}
				StatType[] loaded = dataSource.LoadStatTypes(_statTypeFieldIndexes, statTypes);
				if (loaded.Length != 0)
				{
					int nextIndex = this._statTypes.Length;
					// The array is grown to fit every loaded item, filled only with codes not yet
					// in _statTypeToIndex, then trimmed to nextIndex, so skipped duplicates leave
					// no gaps. Example: 3 stored and 4 loaded, one of them already known, gives a
					// resize to 7, fills indexes 3 to 5, and trims to 6.
					Array.Resize<StatType>(ref this._statTypes, checked(nextIndex + checked(loaded.Length)));
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						StatType statType = loaded[i];
						// The dictionary is checked and updated in the same iteration, so a code
						// repeated inside one loaded batch is stored only once.
						if (!this._statTypeToIndex.ContainsKey(statType.Code))
						{
							this._statTypes[nextIndex] = statType;
							this._statTypeToIndex.Add(statType.Code, nextIndex);
							nextIndex = checked(nextIndex + 1);
						}
					}
					Array.Resize<StatType>(ref this._statTypes, nextIndex);
				}
				// Only an unrestricted load marks the set as complete; a load by codes leaves the
				// flag false, so later calls still reach the source.
				this._allStatTypesLoaded = (statTypes == null);
			}
			/// <summary>
			/// Queries stat types with the condition passed to the source, merges them into the
			/// store by code, and returns the store indexes of loaded items that satisfy the
			/// condition.
			/// </summary>
			public int[] LoadStatTypesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				int existingCount = this._statTypes.Length;
				bool filteredPartially;
				bool filteredFully;
				// filteredFully reports whether the source already applied the whole condition;
				// when it did, the local re-check below is skipped.
				StatType[] loaded = dataSource.LoadStatTypes(_statTypeFieldIndexes, null, condition, environmentNameTable, out filteredPartially, out filteredFully);
				int[] loadedIndexes = new int[checked(loaded.Length)];
				int loadedCount = 0;
				int[] result;
				if (loaded.Length != 0)
				{
					Array.Resize<StatType>(ref this._statTypes, checked(existingCount + checked(loaded.Length)));
					int nextIndex = existingCount;
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						StatType statType = loaded[i];
						string code = statType.Code;
						int index;
						// A code already stored keeps its existing index and the loaded copy is
						// dropped. Its index still goes into loadedIndexes, so the result covers
						// every item the source returned, not only new ones.
						if (!this._statTypeToIndex.TryGetValue(code, out index))
						{
							this._statTypes[nextIndex] = statType;
							index = nextIndex;
							nextIndex = checked(nextIndex + 1);
							this._statTypeToIndex.Add(code, index);
						}
						// loadedIndexes follows the source's order and holds the same store index
						// twice if the source returns a code twice.
						loadedIndexes[loadedCount] = index;
						loadedCount = checked(loadedCount + 1);
					}
					// Trims the slots reserved for loaded items that turned out to be already
					// stored.
					Array.Resize<StatType>(ref this._statTypes, nextIndex);
				}
				if (condition == null || filteredFully)
				{
					result = loadedIndexes;
				}
				else
				{
					// The table is built over loadedIndexes, so ItemIndex below is the position j
					// in that array, not a store index as in the FromExisting methods.
					ReportResolver.StoreLevelNameTable storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.StatType, this, loadedIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					// Sized for the case where every loaded item matches, then trimmed to
					// resultCount.
					result = new int[checked(loadedIndexes.Length)];
					int resultCount = 0;
					for (int j = 0; j < loadedIndexes.Length; j = checked(j + 1))
					{
						int index = loadedIndexes[j];
						bool include = true;
						if (include)
						{
							storeLevelNameTable.ItemIndex = j;
							include = condition.IsMatch(storeLevelNameTable);
						}
						if (include)
						{
							result[resultCount] = index;
							resultCount = checked(resultCount + 1);
						}
					}
					Array.Resize<int>(ref result, resultCount);
				}
				return result;
			}
			/// <summary>
			/// Loads every qualifier value once, appending only (Qualifier, Value) pairs not yet in
			/// _qualifierValueToIndex, then sets the all-loaded flag so repeat calls return
			/// immediately.
			/// </summary>
			private void LoadAllQualifierValuesFromDataSource(IReportResolverDataSource dataSource)
			{
				if (this._allQualifierValuesLoaded)
				{
					return;
				}
				QualifierValue[] loaded = dataSource.LoadQualifierValues(_qualifierValueFieldIndexes, null);
				if (loaded.Length != 0)
				{
					int nextIndex = this._qualifierValues.Length;
					Array.Resize<QualifierValue>(ref this._qualifierValues, checked(nextIndex + checked(loaded.Length)));
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						QualifierValue qualifierValue = loaded[i];
						// A qualifier value has no single id, so the pair of Qualifier and Value
						// is the dictionary key; Tuple compares by value, so equal pairs from
						// different loads map to one entry.
						Tuple<int, int> key = Tuple.Create<int, int>(qualifierValue.Qualifier, qualifierValue.Value);
						if (!this._qualifierValueToIndex.ContainsKey(key))
						{
							this._qualifierValues[nextIndex] = qualifierValue;
							this._qualifierValueToIndex.Add(key, nextIndex);
							nextIndex = checked(nextIndex + 1);
						}
					}
					Array.Resize<QualifierValue>(ref this._qualifierValues, nextIndex);
				}
				// Set only after the merge, so if the source call throws, the flag stays false and
				// the next call tries again.
				this._allQualifierValuesLoaded = true;
			}
			/// <summary>
			/// Filters stored qualifier values by the optional qualifier value index restriction
			/// and, when a condition is given, by IsMatch on each candidate; idIndexes stays null,
			/// so no id shortcut applies.
			/// </summary>
			public int[] LoadQualifierValuesFromExisting(int[] restrictToQualifierIndexes, ReportBreakdownConditionParsed condition, int[] restrictToQualifierValueIndexes)
			{
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null && idIndexes == null)
				{
					storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.QualifierValue, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
				}
				// The restriction parameter is replaced by the combined array; a null outcome
				// again means every stored qualifier value is a candidate.
				restrictToQualifierValueIndexes = ReportResolver.CombineIndexArrays(restrictToQualifierValueIndexes, idIndexes);
				int count;
				if (restrictToQualifierValueIndexes == null)
				{
					count = this._qualifierValues.Length;
				}
				else
				{
					count = restrictToQualifierValueIndexes.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int i = 0; i < count; i = checked(i + 1))
				{
					int index;
					if (restrictToQualifierValueIndexes == null)
					{
						index = i;
					}
					else
					{
						index = restrictToQualifierValueIndexes[i];
					}
					bool include = true;
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							result = new int[Math.Min(16, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Loads qualifier values from the source, limited to the qualifiers of the given
			/// entries when any are given, merges them by (Qualifier, Value), and returns the
			/// indexes that pass the condition.
			/// </summary>
			public int[] LoadQualifierValuesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable, int[] restrictToQualifierIndexes)
			{
				int[] qualifiers = null;
				if (restrictToQualifierIndexes != null)
				{
					// restrictToQualifierIndexes are store indexes of qualifier values; each one
					// is turned into its Qualifier number for the source query, so two entries
					// with the same Qualifier put that number in qualifiers twice.
					qualifiers = new int[restrictToQualifierIndexes.Length];
					for (int i = 0; i < restrictToQualifierIndexes.Length; i = checked(i + 1))
					{
						qualifiers[i] = this.GetQualifierValueByIndex(restrictToQualifierIndexes[i]).Qualifier;
					}
				}
				int existingCount = this._qualifierValues.Length;
				QualifierValueFieldIndex[] qualifierValueFieldIndexes = null;
				bool filteredPartially;
				bool filteredFully;
				QualifierValue[] loaded = dataSource.LoadQualifierValues(qualifierValueFieldIndexes, qualifiers, condition, environmentNameTable, out filteredPartially, out filteredFully);
				int[] loadedIndexes = new int[checked(loaded.Length)];
				int loadedCount = 0;
				if (loaded.Length != 0)
				{
					// Reserves room for every loaded item; the trim after the loop removes the
					// slots of pairs that were already stored.
					Array.Resize<QualifierValue>(ref this._qualifierValues, checked(existingCount + checked(loaded.Length)));
					int nextIndex = existingCount;
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						QualifierValue qualifierValue = loaded[i];
						Tuple<int, int> key = Tuple.Create<int, int>(qualifierValue.Qualifier, qualifierValue.Value);
						int index;
						// Matching existing items uses _qualifierValueToIndex with the same Qualifier and
						// Value pair. A pair already present there keeps its existing index.
						if (!this._qualifierValueToIndex.TryGetValue(key, out index))
						{
							this._qualifierValues[nextIndex] = qualifierValue;
							index = nextIndex;
							nextIndex = checked(nextIndex + 1);
							this._qualifierValueToIndex.Add(key, index);
						}
						loadedIndexes[loadedCount] = index;
						loadedCount = checked(loadedCount + 1);
					}
					Array.Resize<QualifierValue>(ref this._qualifierValues, nextIndex);
				}
				int[] result;
				if (condition == null || filteredFully)
				{
					result = loadedIndexes;
				}
				else
				{
					// As in the stat type loader, ItemIndex is the position within loadedIndexes,
					// and the store index is taken from loadedIndexes[j].
					ReportResolver.StoreLevelNameTable storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.QualifierValue, this, loadedIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					result = new int[checked(loadedIndexes.Length)];
					int resultCount = 0;
					for (int j = 0; j < loadedIndexes.Length; j = checked(j + 1))
					{
						int index = loadedIndexes[j];
						bool include = true;
						if (include)
						{
							storeLevelNameTable.ItemIndex = j;
							include = condition.IsMatch(storeLevelNameTable);
						}
						if (include)
						{
							result[resultCount] = index;
							resultCount = checked(resultCount + 1);
						}
					}
					Array.Resize<int>(ref result, resultCount);
				}
				return result;
			}
			/// <summary>
			/// Tournament type version of the SC type scan: condition ids resolved through
			/// _tournamentTypeIdToIndex act as the filter, otherwise IsMatch runs for each
			/// candidate.
			/// </summary>
			public int[] LoadTournamentTypesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToTournamentTypeIndexes)
			{
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null)
				{
					if (condition.IdType == ReportBreakdownType.TournamentType && condition.Ids.Length != 0)
					{
						idIndexes = new int[checked(condition.Ids.Length)];
						int found = 0;
						int[] ids = condition.Ids;
						for (int i = 0; i < ids.Length; i = checked(i + 1))
						{
							int id = ids[i];
							if (this._tournamentTypeIdToIndex.TryGetValue(id, out idIndexes[found]))
							{
								found = checked(found + 1);
							}
						}
						if (found > 0)
						{
							Array.Resize<int>(ref idIndexes, found);
						}
						else
						{
							idIndexes = null;
						}
					}
					if (idIndexes == null)
					{
						// Reached both when the condition is not id-based and when none of its ids
						// are stored.
						storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.TournamentType, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					}
				}
				int[] candidates = ReportResolver.CombineIndexArrays(restrictToTournamentTypeIndexes, idIndexes);
				int count;
				if (candidates == null)
				{
					count = this._tournamentTypes.Length;
				}
				else
				{
					count = candidates.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int j = 0; j < count; j = checked(j + 1))
				{
					int index;
					if (candidates == null)
					{
						index = j;
					}
					else
					{
						index = candidates[j];
					}
					bool include = true;
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							// Starting capacity here is min(8, count); growth by doubling and the
							// empty-array outcome are the same as in the SC type scan.
							result = new int[Math.Min(8, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Loads tournament types matching the condition and merges them by TournamentTypeId;
			/// existing entries keep their index and only new ids are appended.
			/// </summary>
			public int[] LoadTournamentTypesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				int existingCount = this._tournamentTypes.Length;
				bool filteredPartially;
				bool filteredFully;
				TournamentType[] loaded = dataSource.LoadTournamentTypes(_tournamentTypeFieldIndexes, null, condition, environmentNameTable, out filteredPartially, out filteredFully);
				int[] loadedIndexes = new int[checked(loaded.Length)];
				int loadedCount = 0;
				int[] result;
				if (loaded.Length != 0)
				{
					Array.Resize<TournamentType>(ref this._tournamentTypes, checked(existingCount + checked(loaded.Length)));
					int nextIndex = existingCount;
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						TournamentType tournamentType = loaded[i];
						int tournamentTypeId = tournamentType.TournamentTypeId;
						int index;
						if (!this._tournamentTypeIdToIndex.TryGetValue(tournamentTypeId, out index))
						{
							this._tournamentTypes[nextIndex] = tournamentType;
							index = nextIndex;
							nextIndex = checked(nextIndex + 1);
							this._tournamentTypeIdToIndex.Add(tournamentTypeId, index);
						}
						loadedIndexes[loadedCount] = index;
						loadedCount = checked(loadedCount + 1);
					}
					Array.Resize<TournamentType>(ref this._tournamentTypes, nextIndex);
				}
				// With no condition, or one the source applied in full, every loaded index is
				// returned as is, in source order and with any repeats.
				if (condition == null || filteredFully)
				{
					result = loadedIndexes;
				}
				else
				{
					ReportResolver.StoreLevelNameTable storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.TournamentType, this, loadedIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					result = new int[checked(loadedIndexes.Length)];
					int resultCount = 0;
					for (int j = 0; j < loadedIndexes.Length; j = checked(j + 1))
					{
						int index = loadedIndexes[j];
						bool include = true;
						if (include)
						{
							storeLevelNameTable.ItemIndex = j;
							include = condition.IsMatch(storeLevelNameTable);
						}
						if (include)
						{
							result[resultCount] = index;
							resultCount = checked(resultCount + 1);
						}
					}
					Array.Resize<int>(ref result, resultCount);
				}
				return result;
			}
			/// <summary>
			/// Loads every tournament type once. The condition passed to the source is null, so
			/// filteredFully is not used here.
			/// </summary>
			private void LoadAllTournamentTypesFromDataSource(IReportResolverDataSource dataSource, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				if (this._allTournamentTypesLoaded)
				{
					return;
				}
				bool filteredPartially;
				bool filteredFully;
				TournamentType[] loaded = dataSource.LoadTournamentTypes(_tournamentTypeFieldIndexes, null, null, environmentNameTable, out filteredPartially, out filteredFully);
				if (loaded.Length != 0)
				{
					int nextIndex = this._tournamentTypes.Length;
					Array.Resize<TournamentType>(ref this._tournamentTypes, checked(nextIndex + checked(loaded.Length)));
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						TournamentType tournamentType = loaded[i];
						if (!this._tournamentTypeIdToIndex.ContainsKey(tournamentType.TournamentTypeId))
						{
							this._tournamentTypes[nextIndex] = tournamentType;
							this._tournamentTypeIdToIndex.Add(tournamentType.TournamentTypeId, nextIndex);
							nextIndex = checked(nextIndex + 1);
						}
					}
					Array.Resize<TournamentType>(ref this._tournamentTypes, nextIndex);
				}
				// Set after the merge, so a source call that throws leaves the flag false and the
				// next call retries.
				this._allTournamentTypesLoaded = true;
			}
			/// <summary>
			/// Filters stored tournaments in three steps: the caller's tournament indexes combined
			/// with resolved condition ids, membership of each tournament's type in the given
			/// types, and IsMatch.
			/// </summary>
			public int[] LoadTournamentsFromExisting(int[] restrictToTournamentTypeIndexes, ReportBreakdownConditionParsed condition, int[] restrictToTournamentIndexes)
			{
				// Type indexes are turned into TournamentTypeId values because each tournament
				// refers to its type by id; a null restriction leaves the set null and turns the
				// type check off.
				HashSet<int> tournamentTypeIds = null;
				if (restrictToTournamentTypeIndexes != null)
				{
					tournamentTypeIds = new HashSet<int>();
					for (int i = 0; i < restrictToTournamentTypeIndexes.Length; i = checked(i + 1))
					{
						int typeIndex = restrictToTournamentTypeIndexes[i];
						tournamentTypeIds.Add(this.GetTournamentTypeByIndex(typeIndex).TournamentTypeId);
					}
				}
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null)
				{
					if (condition.IdType == ReportBreakdownType.Tournament && condition.Ids.Length != 0)
					{
						idIndexes = new int[checked(condition.Ids.Length)];
						int found = 0;
						int[] ids = condition.Ids;
						for (int j = 0; j < ids.Length; j = checked(j + 1))
						{
							int key = ids[j];
							if (this._tournamentIdToIndex.TryGetValue(key, out idIndexes[found]))
							{
								found = checked(found + 1);
							}
						}
						if (found > 0)
						{
							Array.Resize<int>(ref idIndexes, found);
						}
						else
						{
							idIndexes = null;
						}
					}
					if (idIndexes == null)
					{
						storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Tournament, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					}
				}
				// A null result means every stored tournament is a candidate, so the loop walks
				// _tournaments by position.
				int[] candidates = ReportResolver.CombineIndexArrays(restrictToTournamentIndexes, idIndexes);
				int count;
				if (candidates == null)
				{
					count = this._tournaments.Length;
				}
				else
				{
					count = candidates.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int k = 0; k < count; k = checked(k + 1))
				{
					int index;
					if (candidates == null)
					{
						index = k;
					}
					else
					{
						index = candidates[k];
					}
					bool include = true;
					// The type check runs before IsMatch, so excluded tournaments are never tested
					// against the condition. It also applies when condition ids were resolved,
					// whereas IsMatch does not.
					if (include && tournamentTypeIds != null && !tournamentTypeIds.Contains(this._tournaments[index].TournamentTypeId))
					{
						include = false;
					}
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							result = new int[Math.Min(16, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Loads tournaments matching the condition, merges them by TournamentId so known
			/// tournaments keep their index, and returns the indexes of loaded tournaments that
			/// pass the condition.
			/// </summary>
			public int[] LoadTournamentsFromDataSource(IReportResolverDataSource dataSource, int[] tournamentTypeIndexes, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				int existingCount = this._tournaments.Length;
				bool filteredPartially;
				bool filteredFully;
				Tournament[] loaded = dataSource.LoadTournaments(_tournamentFieldIndexes, null, condition, environmentNameTable, out filteredPartially, out filteredFully);
				int[] loadedIndexes = new int[checked(loaded.Length)];
				int loadedCount = 0;
				int[] result;
				if (loaded.Length != 0)
				{
					Array.Resize<Tournament>(ref this._tournaments, checked(existingCount + checked(loaded.Length)));
					int nextIndex = existingCount;
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						Tournament tournament = loaded[i];
						int tournamentId = tournament.TournamentId;
						int index;
						if (!this._tournamentIdToIndex.TryGetValue(tournamentId, out index))
						{
							this._tournaments[nextIndex] = tournament;
							index = nextIndex;
							nextIndex = checked(nextIndex + 1);
							this._tournamentIdToIndex.Add(tournamentId, index);
						}
						loadedIndexes[loadedCount] = index;
						loadedCount = checked(loadedCount + 1);
					}
					Array.Resize<Tournament>(ref this._tournaments, nextIndex);
				}
				if (condition == null || filteredFully)
				{
					result = loadedIndexes;
				}
				else
				{
					// ItemIndex below is the position j in loadedIndexes, matching the subset this
					// table is built over.
					ReportResolver.StoreLevelNameTable storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Tournament, this, loadedIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					result = new int[checked(loadedIndexes.Length)];
					int resultCount = 0;
					for (int j = 0; j < loadedIndexes.Length; j = checked(j + 1))
					{
						int index = loadedIndexes[j];
						bool include = true;
						if (include)
						{
							storeLevelNameTable.ItemIndex = j;
							include = condition.IsMatch(storeLevelNameTable);
						}
						if (include)
						{
							result[resultCount] = index;
							resultCount = checked(resultCount + 1);
						}
					}
					Array.Resize<int>(ref result, resultCount);
				}
				return result;
			}
			/// <summary>
			/// Loads every tournament once, appending only TournamentId values not yet in
			/// _tournamentIdToIndex, then sets the flag that makes later calls return at once.
			/// </summary>
			private void LoadAllTournamentsFromDataSource(IReportResolverDataSource dataSource, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				if (this._allTournamentsLoaded)
				{
					return;
				}
				bool filteredPartially;
				bool filteredFully;
				Tournament[] loaded = dataSource.LoadTournaments(_tournamentFieldIndexes, null, null, environmentNameTable, out filteredPartially, out filteredFully);
				if (loaded.Length != 0)
				{
					int nextIndex = this._tournaments.Length;
					Array.Resize<Tournament>(ref this._tournaments, checked(nextIndex + checked(loaded.Length)));
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						Tournament tournament = loaded[i];
						if (!this._tournamentIdToIndex.ContainsKey(tournament.TournamentId))
						{
							this._tournaments[nextIndex] = tournament;
							this._tournamentIdToIndex.Add(tournament.TournamentId, nextIndex);
							nextIndex = checked(nextIndex + 1);
						}
					}
					Array.Resize<Tournament>(ref this._tournaments, nextIndex);
				}
				this._allTournamentsLoaded = true;
			}
			/// <summary>
			/// Conversation layout version of the id-or-IsMatch scan, using
			/// _conversationLayoutIdToIndex for condition ids and a starting result capacity of
			/// min(16, count).
			/// </summary>
			public int[] LoadConversationLayoutsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToConversationLayoutIndexes)
			{
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null)
				{
					if (condition.IdType == ReportBreakdownType.ConversationLayout && condition.Ids.Length != 0)
					{
						idIndexes = new int[checked(condition.Ids.Length)];
						int found = 0;
						int[] ids = condition.Ids;
						for (int i = 0; i < ids.Length; i = checked(i + 1))
						{
							int id = ids[i];
							if (this._conversationLayoutIdToIndex.TryGetValue(id, out idIndexes[found]))
							{
								found = checked(found + 1);
							}
						}
						if (found > 0)
						{
							Array.Resize<int>(ref idIndexes, found);
						}
						else
						{
							idIndexes = null;
						}
					}
					if (idIndexes == null)
					{
						storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.ConversationLayout, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					}
				}
				int[] candidates = ReportResolver.CombineIndexArrays(restrictToConversationLayoutIndexes, idIndexes);
				int count;
				if (candidates == null)
				{
					count = this._conversationLayouts.Length;
				}
				else
				{
					count = candidates.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int j = 0; j < count; j = checked(j + 1))
				{
					int index;
					if (candidates == null)
					{
						index = j;
					}
					else
					{
						index = candidates[j];
					}
					bool include = true;
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							result = new int[Math.Min(16, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
			/// <summary>
			/// Loads conversation layouts and merges them by Id. It then adds the integer values of
			/// every code in the code types the stored layouts refer to into
			/// _referencedStoredFileIds, and finally filters the loaded indexes by the condition.
			/// </summary>
			public int[] LoadConversationLayoutsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
			{
				int existingCount = this._conversationLayouts.Length;
				bool filteredPartially;
				bool filteredFully;
				ConversationLayoutFieldIndex[] conversationLayoutFieldIndex = null;
				ConversationLayout[] loaded = dataSource.LoadConversationLayouts(conversationLayoutFieldIndex, condition, environmentNameTable, out filteredPartially, out filteredFully);
				int[] loadedIndexes = new int[checked(loaded.Length)];
				int loadedCount = 0;
				if (loaded.Length != 0)
				{
					Array.Resize<ConversationLayout>(ref this._conversationLayouts, checked(existingCount + checked(loaded.Length)));
					int nextIndex = existingCount;
					for (int i = 0; i < loaded.Length; i = checked(i + 1))
					{
						ConversationLayout conversationLayout = loaded[i];
						int id = conversationLayout.Id;
						int index;
						if (!this._conversationLayoutIdToIndex.TryGetValue(id, out index))
						{
							this._conversationLayouts[nextIndex] = conversationLayout;
							index = nextIndex;
							nextIndex = checked(nextIndex + 1);
							this._conversationLayoutIdToIndex.Add(id, index);
						}
						loadedIndexes[loadedCount] = index;
						loadedCount = checked(loadedCount + 1);
					}
					Array.Resize<ConversationLayout>(ref this._conversationLayouts, nextIndex);
				}
				// This pass walks every stored layout, not only the ones just loaded, so layouts
				// from earlier calls contribute again; the set drops repeats.
				HashSet<int> codeTypeIds = new HashSet<int>();
				ConversationLayout[] conversationLayouts = this._conversationLayouts;
				for (int j = 0; j < conversationLayouts.Length; j = checked(j + 1))
				{
					ConversationLayout layout = conversationLayouts[j];
					int codeTypeId = layout.RatingCodeTypeId;
					// Ids equal to FP.UnknownId are left out; each layout can add up to four code
					// type ids.
					if (codeTypeId != FP.UnknownId)
					{
						codeTypeIds.Add(codeTypeId);
					}
					codeTypeId = layout.RatingCodeTypeId2;
					if (codeTypeId != FP.UnknownId)
					{
						codeTypeIds.Add(codeTypeId);
					}
					codeTypeId = layout.TriggerCodeTypeId;
					if (codeTypeId != FP.UnknownId)
					{
						codeTypeIds.Add(codeTypeId);
					}
					codeTypeId = layout.ThreadRoleCodeTypeId;
					if (codeTypeId != FP.UnknownId)
					{
						codeTypeIds.Add(codeTypeId);
					}
				}
				// Code types are loaded before their codes are read; any id still missing from
				// _codeTypeIdToIndex afterwards is skipped in the loop below.
				this.LoadAllCodeTypes(codeTypeIds);
				HashSet<int> integerValues = new HashSet<int>();
				foreach (int typeId in codeTypeIds)
				{
					int codeTypeIndex;
					if (this._codeTypeIdToIndex.TryGetValue(typeId, out codeTypeIndex))
					{
						// Every code of a referenced code type is taken, not only codes some
						// layout actually selects.
						foreach (Code code in this._codeTypes_codeDictionary[codeTypeIndex].Values)
						{
							integerValues.Add(code.IntegerValue);
						}
					}
				}
				if (integerValues.Count > 0)
				{
					// UnionWith adds only values not already present, so repeated calls add no
					// duplicates to _referencedStoredFileIds.
					this._referencedStoredFileIds.UnionWith(integerValues);
				}
				int[] result;
				if (condition == null || filteredFully)
				{
					result = loadedIndexes;
				}
				else
				{
					// ItemIndex below is the position k in loadedIndexes, matching the subset
					// passed here.
					ReportResolver.StoreLevelNameTable storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.ConversationLayout, this, loadedIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					result = new int[checked(loadedIndexes.Length)];
					int resultCount = 0;
					for (int k = 0; k < loadedIndexes.Length; k = checked(k + 1))
					{
						int index = loadedIndexes[k];
						bool include = true;
						if (include)
						{
							storeLevelNameTable.ItemIndex = k;
							include = condition.IsMatch(storeLevelNameTable);
						}
						if (include)
						{
							result[resultCount] = index;
							resultCount = checked(resultCount + 1);
						}
					}
					Array.Resize<int>(ref result, resultCount);
				}
				return result;
			}
			/// <summary>
			/// Filters stored conversations in three steps: the caller's conversation indexes
			/// combined with resolved condition ids, the match restriction, and IsMatch.
			/// </summary>
			public int[] LoadConversationsFromExisting(int[] restrictMatchIndexes, ReportBreakdownConditionParsed condition, int[] restrictToConversationIndexes)
			{
				// When this returns null, the match check in the loop is skipped and every
				// candidate passes that step.
				HashSet<int> matchIdsForExisting = this.GetMatchIdsForExisting(restrictMatchIndexes);
				int[] idIndexes = null;
				ReportResolver.StoreLevelNameTable storeLevelNameTable = null;
				if (condition != null)
				{
					if (condition.IdType == ReportBreakdownType.Conversation && condition.Ids.Length != 0)
					{
						idIndexes = new int[checked(condition.Ids.Length)];
						int found = 0;
						int[] ids = condition.Ids;
						for (int i = 0; i < ids.Length; i = checked(i + 1))
						{
							int key = ids[i];
							if (this._conversationIdToIndex.TryGetValue(key, out idIndexes[found]))
							{
								found = checked(found + 1);
							}
						}
						if (found > 0)
						{
							Array.Resize<int>(ref idIndexes, found);
						}
						else
						{
							idIndexes = null;
						}
					}
					if (idIndexes == null)
					{
						storeLevelNameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Conversation, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
					}
				}
				// A null result means every stored conversation is a candidate.
				int[] candidates = ReportResolver.CombineIndexArrays(restrictToConversationIndexes, idIndexes);
				int count;
				if (candidates == null)
				{
					count = this._conversations.Length;
				}
				else
				{
					count = candidates.Length;
				}
				int[] result = null;
				int resultCount = 0;
				for (int j = 0; j < count; j = checked(j + 1))
				{
					int index;
					if (candidates == null)
					{
						index = j;
					}
					else
					{
						index = candidates[j];
					}
					bool include = true;
					// Only conversations with EntityType 100 are checked against the match ids, by
					// their EntityId; conversations with any other entity type pass this step
					// unchanged.
					if (include && matchIdsForExisting != null && this._conversations[index].EntityType == 100 && !matchIdsForExisting.Contains(this._conversations[index].EntityId))
					{
						include = false;
					}
					if (include && storeLevelNameTable != null)
					{
						storeLevelNameTable.ItemIndex = index;
						if (!condition.IsMatch(storeLevelNameTable))
						{
							include = false;
						}
					}
					if (include)
					{
						if (result == null)
						{
							result = new int[Math.Min(16, count)];
						}
						else if (result.Length <= resultCount)
						{
							Array.Resize<int>(ref result, checked(2 * resultCount));
						}
						result[resultCount] = index;
						resultCount = checked(resultCount + 1);
					}
				}
				// An empty result comes back as a zero-length array, because Array.Resize creates
				// one when result is still null.
				Array.Resize<int>(ref result, resultCount);
				return result;
			}
		}
	}
}

using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DalneTor.Utilities;
using System.Collections;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Implements the <see cref="IReportResolver"/> interface.
	/// 
	/// This particular resolver has the following key construction and processing semantics:
	/// - It loads data from a <see cref="IReportResolverDataSource"/> in order to resolve identifiers
	/// for assessments, persons, locations, etc. into the content for those assessments, persons, people, etc.
	/// - It loads data in two stages, first the core data for the data sources (e.g. assessments, persons, etc.,
	/// excluding fields that have to be calculationed such as age), then "expressions", which are complex calculated
	/// fields such as "age", "distance covered", etc.
	/// - It loads all of the data for all of the persons and assessments needed for resolving everything all at once
	/// (with the exception of lazy report sections, but even the lazy report sections are loaded all at once the first time
	/// one is encountered), which, while conceptually simple and potentially neccessary for performance, has the potential
	/// to consume large amounts of memory for report sets with many persons and assessments.
	///
	/// OPTIMIZABLE: It would be possible to construct better data loading strategies for the different breakdown types or report sets in
	/// order to prevent loading data that isn't needed for the resolution of that report set. This may be beneficial in terms
	/// of performance or memory usage - especially if we loaded data in stages during processing (i.e. when a Layout was added
	/// to a Layout by a BreakdownResult, it would request the additional data at that point).
	/// </summary>
	public sealed partial class ReportResolver : IReportResolver
	{
		#region Private nested classes

		/// <summary>
		/// A wrapper around all of the internal data structures required by the report resolver.
		/// </summary>
		private sealed partial class Store
		{
			/// <summary>
			/// Given a collection of expression values, find all of the indexes into a collection of values
			/// based on an equality matching inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="values">The collection of values.</param>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="indexedNameToTypedLookup">A lookup on a per-column basis which is establish on first request for or lazily.</param>
			/// <param name="comparer">An equality comparer for the desired type.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values.</returns>
			private static int[] GetMatchingIndexesForReferenceType<T>(ExpressionValue[] values, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, Dictionary<string, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>>> indexedNameToTypedLookup, IEqualityComparer<T> comparer)
				where T : class
			{
				// The lookup for a column is built once and cached under its name, so later calls
				// reuse it without rescanning the table. The cache is never refreshed here, so it
				// reflects the table's contents at the time of the first request for that column.
				Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> matchingLookup;

				// TryGetValue followed by Add is not atomic. Concurrent first requests for the
				// same column on a shared dictionary would race, and the second Add would throw.
				if (!indexedNameToTypedLookup.TryGetValue(name, out matchingLookup))
				{
					matchingLookup = LoadLookupForReferenceType<T>(nameTable, name, getValueFromExpression, comparer);
					indexedNameToTypedLookup.Add(name, matchingLookup);
				}

				// Building the lookup walks every item once, which is O(n). Each later lookup
				// costs one hash probe per requested value.
				return LookUpMatchingIndexesForReferenceType<T>(values, matchingLookup, getValueFromExpression);
			}

			/// <summary>
			/// Constructs a required lookup based on the equality matching inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <returns>The indexes of the items in the name table, constructed in a way that it can be determined which items match a collection of values in a non O(n) way.</returns>
			private static Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> LoadLookupForValueType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression)
				where T : struct
			{
				// Item1 of the result maps each distinct typed value to the set of item indexes
				// holding it. Item2 holds the items whose value could not be read or converted.
				// Every item index ends up in exactly one of the two.
				Dictionary<T, HashSet<int>> typedToIndexSet = new Dictionary<T, HashSet<int>>();
				HashSet<int> untyped = new HashSet<int>();

				int item_count = nameTable.ItemCount;
				for (int item_index = 0; item_index < item_count; item_index = checked(item_index + 1))
				{
					// ItemIndex acts as a cursor on the name table, and GetValue reads the column
					// for the current item. After the loop the cursor is left on the last item, so
					// anything relying on the cursor position must reset it.
					nameTable.ItemIndex = item_index;

					ExpressionValue lvalue;

					// A failing read is treated as a null value, not as an error. Such items land
					// in the "untyped" set, so a search for a null value will match them.
					try
					{
						lvalue = nameTable.GetValue(name);
					}
					catch (Exception)
					{
						lvalue = ExpressionValue.Null;
					}

					T? desired_value = getValueFromExpression(lvalue);
					if (desired_value != null)
					{
						HashSet<int> typed_values_indexes;
						if (!typedToIndexSet.TryGetValue(desired_value.Value, out typed_values_indexes))
						{
							typed_values_indexes = new HashSet<int>();
							typedToIndexSet.Add(desired_value.Value, typed_values_indexes);
						}

						typed_values_indexes.Add(item_index);
					}
					else
					{
						untyped.Add(item_index);
					}
				}

				// With items [5, 7, 5, null], the result is ({5:{0,2}, 7:{1}}, {3}).
				return Tuple.Create<Dictionary<T, HashSet<int>>, HashSet<int>>(typedToIndexSet, untyped);
			}

			/// <summary>
			/// Constructs a required lookup based on the equality matching inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="comparer">An equality comparer for the desired type.</param>
			/// <returns>The indexes of the items in the name table, constructed in a way that it can be determined which items match a collection of values in a non O(n) way.</returns>
			private static Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> LoadLookupForReferenceType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, IEqualityComparer<T> comparer)
				where T : class
			{
				// The comparer decides which values count as equal. Values that the comparer
				// treats as equal share one index set, for example strings that differ only in
				// case under a case-insensitive comparer.
				Dictionary<T, HashSet<int>> typedToIndexSet = new Dictionary<T, HashSet<int>>(comparer);
				HashSet<int> untyped = new HashSet<int>();

				int item_count = nameTable.ItemCount;
				for (int item_index = 0; item_index < item_count; item_index = checked(item_index + 1))
				{
					nameTable.ItemIndex = item_index;

					ExpressionValue lvalue;

					// A failing read falls back to null, exactly as in the value-type loader. The
					// item is placed in the untyped set.
					try
					{
						lvalue = nameTable.GetValue(name);
					}
					catch (Exception)
					{
						lvalue = ExpressionValue.Null;
					}

					T desired_value = getValueFromExpression(lvalue);
					if (desired_value == null)
					{
						untyped.Add(item_index);
						continue;
					}

					HashSet<int> typed_values_indexes;
					if (!typedToIndexSet.TryGetValue(desired_value, out typed_values_indexes))
					{
						typed_values_indexes = new HashSet<int>();
						typedToIndexSet.Add(desired_value, typed_values_indexes);
					}

					typed_values_indexes.Add(item_index);
				}

				return Tuple.Create<Dictionary<T, HashSet<int>>, HashSet<int>>(typedToIndexSet, untyped);
			}

			/// <summary>
			/// Given a collection of expression values and a previously established lookup,
			/// efficiently finds all of the indexes into the corresponding collection of values
			/// based on an equality matching inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="values">The collection of values.</param>
			/// <param name="lookup">A lookup.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values.</returns>
			private static int[] LookUpMatchingIndexesForValueType<T>(ExpressionValue[] values, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup, Func<ExpressionValue, T?> getValueFromExpression)
				where T : struct
			{
				// A HashSet is used so that items matched by several requested values appear only
				// once in the result.
				HashSet<int> matching_indexes = new HashSet<int>();
				foreach (ExpressionValue value in values)
				{
					T? dst_value = getValueFromExpression(value);
					if (dst_value != null)
					{
						HashSet<int> typed_indexes;
						if (lookup.Item1.TryGetValue(dst_value.Value, out typed_indexes))
						{
							matching_indexes.UnionWith(typed_indexes);
						}
					}
					else
					{
						// A requested value that converts to null matches every item whose column
						// was null, unreadable or not convertible. Duplicate null requests add
						// nothing further.
						matching_indexes.UnionWith(lookup.Item2);
					}
				}
				// The result is deduplicated and sorted ascending. An empty values array yields an
				// empty array. A value that is absent from the lookup contributes nothing.
				int[] desired_indexes = new int[matching_indexes.Count];
				matching_indexes.CopyTo(desired_indexes, 0);
				Array.Sort(desired_indexes);

				return desired_indexes;
			}

			/// <summary>
			/// Given a collection of expression values and a previously established lookup,
			/// efficiently finds all of the indexes into the corresponding collection of values
			/// based on an equality matching inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="values">The collection of values.</param>
			/// <param name="lookup">A lookup.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values.</returns>
			private static int[] LookUpMatchingIndexesForReferenceType<T>(ExpressionValue[] values, Tuple<Dictionary<T, HashSet<int>>, HashSet<int>> lookup, Func<ExpressionValue, T> getValueFromExpression)
				where T : class
			{
				HashSet<int> matching_indexes = new HashSet<int>();
				foreach (ExpressionValue value in values)
				{
					T dst_value = getValueFromExpression(value);
					if (dst_value == null)
					{
						// A null request here behaves the same as in the value-type lookup: it
						// matches the untyped item set.
						matching_indexes.UnionWith(lookup.Item2);
						continue;
					}

					HashSet<int> typed_indexes;
					// Lookups use the dictionary's own comparer, meaning the one supplied when the
					// lookup was built.
					if (lookup.Item1.TryGetValue(dst_value, out typed_indexes))
					{
						matching_indexes.UnionWith(typed_indexes);
					}
				}
				int[] desired_indexes = new int[matching_indexes.Count];
				matching_indexes.CopyTo(desired_indexes, 0);
				Array.Sort(desired_indexes);

				return desired_indexes;
			}

			/// <summary>
			/// Given a collection of expression value ranges, find all of the indexes into a collection of values
			/// based on an inclusive/exclusive range inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="ranges">The collection of value ranges.</param>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="indexedNameToItemsSortedByKey">A lookup on a per-column basis which is establish on first request for or lazily.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values.</returns>
			private static int[] GetMatchingIndexesForValueType<T>(ExpressionValueRange[] ranges, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression, Dictionary<string, Tuple<List<Tuple<T, int>>, HashSet<int>>> indexedNameToItemsSortedByKey)
				where T : struct
			{
				Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey;
				if (!indexedNameToItemsSortedByKey.TryGetValue(name, out itemsSortedByKey))
				{
					itemsSortedByKey = LoadItemsSortedByKeyForValueType<T>(nameTable, name, getValueFromExpression);
					indexedNameToItemsSortedByKey.Add(name, itemsSortedByKey);
				}

				// The range lookup may return null, which means "every item". Callers must handle
				// null separately from an empty array.
				return LookUpMatchingIndexesForValueType<T>(ranges, nameTable.ItemCount, itemsSortedByKey, getValueFromExpression);
			}

			/// <summary>
			/// Given a collection of expression value ranges, find all of the indexes into a collection of values
			/// based on an inclusive/exclusive range inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="ranges">The collection of value ranges.</param>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="indexedNameToItemsSortedByKey">A lookup on a per-column basis which is establish on first request for or lazily.</param>
			/// <param name="keyComparer">A descending comparer for the desired type i.e. values greater than the other values are considered smaller, and values less than the other values are considered larger.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values.</returns>
			private static int[] GetMatchingIndexesForReferenceType<T>(ExpressionValueRange[] ranges, StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, Dictionary<string, Tuple<List<Tuple<T, int>>, HashSet<int>>> indexedNameToItemsSortedByKey, IComparer<T> keyComparer)
				where T : class
			{
				// The tuple wrapper must be the same comparer for both sorting and binary
				// searching. Searching a list with an ordering different from the one it was
				// sorted with gives undefined positions.
				IComparer<Tuple<T, int>> tupleKeyComparer = new TupleKeyComparerWrapper<T>(keyComparer);

				Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey;
				if (!indexedNameToItemsSortedByKey.TryGetValue(name, out itemsSortedByKey))
				{
					itemsSortedByKey = LoadItemsSortedByKeyForReferenceType<T>(nameTable, name, getValueFromExpression, tupleKeyComparer);
					indexedNameToItemsSortedByKey.Add(name, itemsSortedByKey);
				}

				return LookUpMatchingIndexesForReferenceType<T>(ranges, nameTable.ItemCount, itemsSortedByKey, getValueFromExpression, tupleKeyComparer);
			}

			/// <summary>
			/// Given an inclusive/exclusive range inspection of a particular column within a particular name table,
			/// constructs a collection of indexes into the name table, sorted on the key constructed from the column.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <returns>The sorted key/index tuples from the name table, sorted using the natural ordering of the column typed value; tuples whose value cannot be ascertained are provided as well.</returns>
			private static Tuple<List<Tuple<T, int>>, HashSet<int>> LoadItemsSortedByKeyForValueType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T?> getValueFromExpression)
				where T : struct
			{
				// Only items with a usable key go into this list. Items without one go into the
				// unknown-key set, so the list can be shorter than the table's item count.
				List<Tuple<T, int>> itemsSortedByKey = new List<Tuple<T, int>>();
				HashSet<int> itemsWithUnknownKeys = new HashSet<int>();

				int item_count = nameTable.ItemCount;
				for (int item_index = 0; item_index < item_count; item_index = checked(item_index + 1))
				{
					nameTable.ItemIndex = item_index;

					ExpressionValue lvalue;

					try
					{
						lvalue = nameTable.GetValue(name);
					}
					catch (Exception)
					{
						lvalue = ExpressionValue.Null;
					}

					T? desired_value = getValueFromExpression(lvalue);
					if (desired_value != null)
					{
						itemsSortedByKey.Add(Tuple.Create<T, int>(desired_value.Value, item_index));
					}
					else
					{
						itemsWithUnknownKeys.Add(item_index);
					}
				}

				// The default Tuple ordering compares Item1 and then Item2. Entries are therefore
				// ordered by key, and equal keys are ordered by ascending item index. The range
				// search's sentinel indexes depend on this tie order.
				itemsSortedByKey.Sort();

				return Tuple.Create<List<Tuple<T, int>>, HashSet<int>>(itemsSortedByKey, itemsWithUnknownKeys);
			}

			/// <summary>
			/// Given an inclusive/exclusive range inspection of a particular column within a particular name table,
			/// constructs a collection of indexes into the name table, sorted on the key constructed from the column.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="nameTable">The name table containing the item to inspect for each value.</param>
			/// <param name="name">The name of the column to inspect.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="comparer">The descending comparer to use to sort the name table.</param>
			/// <returns>The sorted key/index tuples from the name table, sorted using the given descending comparer; tuples whose value cannot be ascertained are provided as well.</returns>
			private static Tuple<List<Tuple<T, int>>, HashSet<int>> LoadItemsSortedByKeyForReferenceType<T>(StoreLevelNameTable nameTable, string name, Func<ExpressionValue, T> getValueFromExpression, IComparer<Tuple<T, int>> comparer)
				where T : class
			{
				List<Tuple<T, int>> itemsSortedByKey = new List<Tuple<T, int>>();
				HashSet<int> itemsWithUnknownKeys = new HashSet<int>();

				int item_count = nameTable.ItemCount;
				for (int item_index = 0; item_index < item_count; item_index = checked(item_index + 1))
				{
					nameTable.ItemIndex = item_index;

					ExpressionValue lvalue;

					try
					{
						lvalue = nameTable.GetValue(name);
					}
					catch (Exception)
					{
						lvalue = ExpressionValue.Null;
					}

					T desired_value = getValueFromExpression(lvalue);
					if (desired_value == null)
					{
						itemsWithUnknownKeys.Add(item_index);
					}
					else
					{
						itemsSortedByKey.Add(Tuple.Create<T, int>(desired_value, item_index));
					}
				}

				// The sort uses the caller-supplied tuple comparer. The same comparer must be
				// passed to the later binary searches.
				itemsSortedByKey.Sort(comparer);

				return Tuple.Create<List<Tuple<T, int>>, HashSet<int>>(itemsSortedByKey, itemsWithUnknownKeys);
			}

			/// <summary>
			/// Given a collection of expression value ranges and a previously established lookup,
			/// efficiently finds all of the indexes into the corresponding collection of values
			/// based on an inclusive/exclusive range inspection of a particular column within a particular name table.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="ranges">The collection of value ranges.</param>
			/// <param name="itemCount">The number of items in the name table.</param>
			/// <param name="itemsSortedByKey">A lookup established when first establishing a binary search lookup for a given name.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values; null if a range covered every item of the name table.</returns>
			private static int[] LookUpMatchingIndexesForValueType<T>(ExpressionValueRange[] ranges, int itemCount, Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey, Func<ExpressionValue, T?> getValueFromExpression)
				where T : struct
			{
				// Ranges are combined as a union. An item inside any one range is included, and
				// overlaps are deduplicated.
				HashSet<int> matching_indexes = new HashSet<int>();

				foreach (ExpressionValueRange range in ranges)
				{
					int min_index;
					int max_index;

					if (range.Minimum.Type == ExpressionValueType.None)
					{
						min_index = 0;
					}
					else
					{
						T? min_value = getValueFromExpression(range.Minimum);
						if (min_value != null)
						{
							int dst_index_as_min;
							if (range.MinimumIsInclusive)
							{
								// Real item indexes are never negative, so Int32.MinValue sorts
								// before every entry that shares this key. BinarySearch then finds
								// no exact match and reports the position of the first entry with
								// this key. For example, in the list [(3,0),(5,1),(5,4),(8,2)],
								// searching for (5,MinValue) gives ~1, so the inclusive minimum
								// starts at position 1.
								dst_index_as_min = Int32.MinValue; // Pretend to be a tuple first-item matching t index which precedes all others
							}
							else
							{
								// Int32.MaxValue sorts after every entry with the same key, so the
								// search lands just past them. In the same example, (5,MaxValue)
								// gives ~3, and the exclusive minimum starts at position 3, which
								// holds (8,2).
								dst_index_as_min = Int32.MaxValue; // Pretend to be a tuple first-item matching t index which follows all others
							}

							min_index = itemsSortedByKey.Item1.BinarySearch(Tuple.Create<T, int>(min_value.Value, dst_index_as_min));

							// Because of the sentinel second item, BinarySearch is expected to
							// miss and return the complement of the insertion point. Complementing
							// it back gives the first position at or above the bound.
							if (min_index < 0)
							{
								min_index = ~min_index;
							}
						}
						else
						{
							// A bound that does not convert to the column's type is ignored. It
							// acts as if it were unbounded.
							min_index = 0;
						}
					}

					if (range.Maximum.Type == ExpressionValueType.None)
					{
						max_index = checked(itemsSortedByKey.Item1.Count - 1);
					}
					else
					{
						T? max_value = getValueFromExpression(range.Maximum);
						if (max_value != null)
						{
							int dst_index_as_max;
							if (range.MaximumIsInclusive)
							{
								// For an inclusive maximum the search key is placed after all
								// equal keys. In the example list, (5,MaxValue) gives ~3, and
								// after the adjustment below max_index becomes 2, which is the
								// last entry with key 5.
								dst_index_as_max = Int32.MaxValue; // Pretend to be a tuple first-item matching t index which follows all others
							}
							else
							{
								// For an exclusive maximum the search key is placed before all
								// equal keys. In the example list, (5,MinValue) gives ~1, so
								// max_index becomes 0 and both 5s are excluded.
								dst_index_as_max = Int32.MinValue; // Pretend to be a tuple first-item matching t index which precedes all others
							}

							max_index = itemsSortedByKey.Item1.BinarySearch(Tuple.Create<T, int>(max_value.Value, dst_index_as_max));

							if (max_index < 0)
							{
								// The insertion point is the first position past the bound.
								// Subtracting one makes max_index the last included position. When
								// nothing is at or below the bound, this gives -1, and the loop
								// below then adds nothing.
								max_index = ~max_index;
								max_index = checked(max_index - 1);
							}
						}
						else
						{
							max_index = checked(itemsSortedByKey.Item1.Count - 1);
						}
					}

					// The positions above are in the sorted list, which leaves out the items with
					// unknown keys. Only a range spanning positions 0 to itemCount - 1, so a list
					// holding every item, is treated as "everything": the whole result becomes
					// null and the remaining ranges are skipped. Items with unknown keys hold no
					// value inside any range, so they are never added.
					if (min_index == 0 && max_index == checked(itemCount - 1))
					{
						matching_indexes = null;
						break;
					}

					// When min_index is greater than max_index, for example a range whose lower
					// bound is above its upper bound, the loop runs zero times and the range
					// matches nothing.
					for (int dst_sorted_index = min_index; dst_sorted_index <= max_index; dst_sorted_index = checked(dst_sorted_index + 1))
					{
						// The list positions refer to sorted order. Item2 maps a position back to
						// the item's index in the name table.
						matching_indexes.Add(itemsSortedByKey.Item1[dst_sorted_index].Item2);
					}
				}

				// This null comes from the "everything" case above. It is distinct from an empty
				// array, which means no item matched.
				if (matching_indexes == null)
				{
					return null;
				}

				// The result is returned as a sorted, duplicate-free array of name-table item
				// indexes.
				int[] desired_indexes = new int[matching_indexes.Count];
				matching_indexes.CopyTo(desired_indexes, 0);
				Array.Sort(desired_indexes);

				return desired_indexes;
			}

			/// <summary>
			/// Given a collection of expression value ranges and a previously constructed mapping of the column values to the indexes of the items within the name table,
			/// finds all of the indexes of the items whose value for the given column falls within one of the inclusive/exclusive ranges.
			/// </summary>
			/// <typeparam name="T">The type of value being inspected.</typeparam>
			/// <param name="ranges">The collection of value ranges.</param>
			/// <param name="itemCount">The number of items in the name table.</param>
			/// <param name="itemsSortedByKey">The lookup constructed when the name table for a given column was loaded and sorted.</param>
			/// <param name="getValueFromExpression">A delegate to convert the expression value being inspected into its desired type.</param>
			/// <param name="comparer">The ascending or descending comparer with which the name table lookup was sorted based on the given desired type.</param>
			/// <returns>The indexes of the items in the name table whose value for the given column matched one of the inspected values; null if a range covered every item of the name table.</returns>
			private static int[] LookUpMatchingIndexesForReferenceType<T>(ExpressionValueRange[] ranges, int itemCount, Tuple<List<Tuple<T, int>>, HashSet<int>> itemsSortedByKey, Func<ExpressionValue, T> getValueFromExpression, IComparer<Tuple<T, int>> comparer)
				where T : class
			{
				HashSet<int> matching_indexes = new HashSet<int>();

				foreach (ExpressionValueRange range in ranges)
				{
					int min_index;
					int max_index;

					if (range.Minimum.Type == ExpressionValueType.None)
					{
						min_index = 0;
					}
					else
					{
						T min_value = getValueFromExpression(range.Minimum);
						if (min_value != null)
						{
							int dst_index_as_min;
							if (range.MinimumIsInclusive)
							{
								dst_index_as_min = Int32.MinValue; // Pretend to be a tuple first-item matching t index which precedes all others
							}
							else
							{
								dst_index_as_min = Int32.MaxValue; // Pretend to be a tuple first-item matching t index which follows all others
							}

							// The search must use the same comparer that sorted the list. If that
							// comparer is descending, "before" and "after" follow its ordering,
							// and the sentinel second items still bracket the run of equal keys
							// only if the wrapper breaks ties on Item2 the way the default Tuple
							// ordering does.
							min_index = itemsSortedByKey.Item1.BinarySearch(Tuple.Create<T, int>(min_value, dst_index_as_min), comparer);

							if (min_index < 0)
							{
								min_index = ~min_index;
							}
						}
						else
						{
							// A bound that converts to null is ignored and behaves as if
							// unbounded.
							min_index = 0;
						}
					}

					if (range.Maximum.Type == ExpressionValueType.None)
					{
						max_index = checked(itemsSortedByKey.Item1.Count - 1);
					}
					else
					{
						T max_value = getValueFromExpression(range.Maximum);
						if (max_value != null)
						{
							int dst_index_as_max;
							if (range.MaximumIsInclusive)
							{
								dst_index_as_max = Int32.MaxValue; // Pretend to be a tuple first-item matching t index which follows all others
							}
							else
							{
								dst_index_as_max = Int32.MinValue; // Pretend to be a tuple first-item matching t index which precedes all others
							}

							max_index = itemsSortedByKey.Item1.BinarySearch(Tuple.Create<T, int>(max_value, dst_index_as_max), comparer);

							if (max_index < 0)
							{
								// The complemented insertion point is the first position past the
								// bound. One less is the last position included, and -1 means
								// nothing qualifies.
								max_index = ~max_index;
								max_index = checked(max_index - 1);
							}
						}
						else
						{
							max_index = checked(itemsSortedByKey.Item1.Count - 1);
						}
					}

					// A range reaching both ends of a list that holds every item of the table means
					// "all items", so the result collapses to null exactly as in the value-type
					// version.
					if (min_index == 0 && max_index == checked(itemCount - 1))
					{
						matching_indexes = null;
						break;
					}

					for (int dst_sorted_index = min_index; dst_sorted_index <= max_index; dst_sorted_index = checked(dst_sorted_index + 1))
					{
						matching_indexes.Add(itemsSortedByKey.Item1[dst_sorted_index].Item2);
					}
				}

				if (matching_indexes == null)
				{
					return null;
				}

				int[] desired_indexes = new int[matching_indexes.Count];
				matching_indexes.CopyTo(desired_indexes, 0);
				Array.Sort(desired_indexes);

				return desired_indexes;
			}

			private static double? ExpressionValueAsNullableDouble(ExpressionValue value)
			{
				return value.AsNullableDouble();
			}


			private static DateTime? ExpressionValueAsNullableDate(ExpressionValue value)
			{
				return value.AsNullableDate();
			}

			private static string ExpressionValueAsString(ExpressionValue value)
			{
				return value.AsString();
			}

			/// <summary>
			/// Loads assessments from a data source, performing the raw loading and resolving of the data, as well as loading of the expressions later.
			/// </summary>
			/// <param name="dataSource">The data source from which to load.</param>
			/// <param name="restrictToLayoutIndexes">An optional filter indicating which layouts to load.</param>
			/// <param name="condition">The condition which may aid in inclusion/exclusion of assessments.</param>
			/// <param name="environmentNameTable">The top-level name table with which to evaluate conditions within this data source; in fact, this only makes sense as a method on <see cref="DynamicReport"/>, but it must operate against <see cref="Store"/>.</param>
			/// <returns>The IndexedAssessmentLite collection of integer indexes (e.g. sequence numbers) of the persons indicated as included on each assessment.</returns>
			public int[] LoadAssessmentsFromDataSource(IReportResolverDataSource dataSource, ReportResolverAssessmentPersonJoinField[] personJoinFieldIds, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadClubImages, bool loadSeriesImages, bool loadStatsSummaryCricket, bool loadSummarySecs, bool loadPersonProfileData, bool loadThumbnailImages)
			{
				// This overload targets the assessment breakdown. It loads into this store's own
				// assessment, person, index and field-value collections, which are passed by
				// reference so the loader can replace them.
				return LoadAssessmentsFromDataSource(dataSource, personJoinFieldIds, restrictToPersonIndexes, restrictToLayoutIndexes, condition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, Reporting.ReportBreakdownType.Assessment, ref _assessments, ref _assessmentFieldPersons, ref _assessmentIdToIndex_LoadOnDemand, ref Assessment_LayoutIndexes, ref AssessmentFieldValues, loadClubImages, loadSeriesImages, loadStatsSummaryCricket, loadSummarySecs, loadPersonProfileData, loadThumbnailImages);
			}
		}

		#endregion
	}
}

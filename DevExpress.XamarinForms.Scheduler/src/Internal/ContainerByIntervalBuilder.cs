/*
 * Rebuilds lists of interval containers in place so they match a new ordered list of date ranges.
 * Containers whose interval start is already present are reused, and the rest are created through
 * a factory. Every public overload funnels into BuildIncrementallyCore. The two- and three-list
 * forms wrap their extra lists in add, insert and remove callbacks, so those lists get the same
 * edits at the same indexes as the first list and stay aligned with it. Logical indexes of newly
 * created day and month cells, and of discarded day cells, are reported to the UpdateDescriptor.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	internal static class ContainerByIntervalBuilder {
		internal static void BuildIncrementally<T>(UpdateDescriptor updateDescriptor, IList<DateTimeRange> newIntervals, IList<T> containers, Func<DateTimeRange, T> create) where T : IIntervalContainer {
			BuildIncrementallyCore(updateDescriptor, newIntervals, containers, create, null, null, null, null);
		}
		internal static void BuildIncrementally<T>(UpdateDescriptor updateDescriptor, IList<DateTimeRange> newIntervals, IList<T> containers, Func<DateTimeRange, T> create, Action<T> update) where T : IIntervalContainer {
			BuildIncrementallyCore(updateDescriptor, newIntervals, containers, create, null, null, null, update);
		}
		internal static void BuildIncrementally<T1, T2>(UpdateDescriptor updateDescriptor, IList<DateTimeRange> newIntervals,
			IList<T1> containers1, Func<DateTimeRange, T1> create1,
			IList<T2> containers2, Func<DateTimeRange, T2> create2)
			where T1 : IIntervalContainer where T2 : IIntervalContainer {
			// Secondary entries are always created fresh from the interval. They change only when
			// the first list is edited, so an entry left in place keeps its partner.
			Action<DateTimeRange> add = x => containers2.Add(create2(x));
			Action<DateTimeRange, int> insert = (x, i) => containers2.Insert(i, create2(x));
			Action<int> remove = i => containers2.RemoveAt(i);
			BuildIncrementallyCore(updateDescriptor, newIntervals, containers1, create1, add, insert, remove, null);
		}
		internal static void BuildIncrementally<T1, T2, T3>(UpdateDescriptor updateDescriptor, IList<DateTimeRange> newIntervals,
			IList<T1> containers1, Func<DateTimeRange, T1> create1,
			IList<T2> containers2, Func<DateTimeRange, T2> create2,
			IList<T3> containers3, Func<DateTimeRange, T3> create3)
			where T1 : IIntervalContainer where T2 : IIntervalContainer where T3 : IIntervalContainer {
			Action<DateTimeRange> add = x => {
				containers2.Add(create2(x));
				containers3.Add(create3(x));
			};
			Action<DateTimeRange, int> insert = (x, i) => {
				containers2.Insert(i, create2(x));
				containers3.Insert(i, create3(x));
			};
			Action<int> remove = i => {
				containers2.RemoveAt(i);
				containers3.RemoveAt(i);
			};
			BuildIncrementallyCore(updateDescriptor, newIntervals, containers1, create1, add, insert, remove, null);
		}
		/// <summary>
		/// Invariant of the first loop: after step i, containers[0..i] hold the containers for
		/// newIntervals[0..i] in order. Example: containers [Mon, Tue] with new [Mon, Tue, Wed]
		/// keep Mon and Tue in place and append a created Wed. Containers [Mon, Tue, Wed] with new
		/// [Mon] keep Mon and remove indexes 2 and then 1.
		/// </summary>
		static void BuildIncrementallyCore<T>(UpdateDescriptor updateDescriptor, IList<DateTimeRange> newIntervals, IList<T> containers,
			Func<DateTimeRange, T> createContainerHandler, Action<DateTimeRange> add, Action<DateTimeRange, int> insert, Action<int> remove, Action<T> update)
			where T : IIntervalContainer {
			int intervalCount = newIntervals.Count;
			// LogicalIndex values of containers moved from another position, so the cleanup loop
			// does not report them as old when a slot still holding them is removed.
			HashSet<int> reusedIndexes = new HashSet<int>();
			for(int i = 0; i < intervalCount; i++) {
				DateTimeRange interval = newIntervals[i];
				// The binary search by interval start assumes the containers are ordered by start;
				// -1 is taken as not found.
				int index = IListExtentions.BinarySearch(containers, interval.Start, (T c) => c.Interval.Start);
				// Already in the right slot: only the optional update runs, and the secondary
				// lists are left as they are.
				if(index >= 0 && index == i) {
					if(update != null)
						update(containers[index]);
					continue;
				}
				T container;
				// Day and month containers carry a LogicalIndex, which is recorded as new; other
				// container types are only inserted.
				if(index == -1) {
					container = createContainerHandler(interval);
					var dayContainer = container as DayCellContainerViewModel;
					if(dayContainer != null)
						updateDescriptor.AddNewContainer(dayContainer.LogicalIndex);
					else {
						var monthContainer = container as MonthCellContainerViewModel;
						if(monthContainer != null)
							updateDescriptor.AddNewContainer(monthContainer.LogicalIndex);
					}
				}
				else {
					// Found at another index: the same instance is inserted again at i, and its
					// earlier slot shifts one place to the right.
					container = containers[index];
					var dayContainer = container as DayCellContainerViewModel;
					if(dayContainer != null)
						reusedIndexes.Add(dayContainer.LogicalIndex);
					else {
						var monthContainer = container as MonthCellContainerViewModel;
						if(monthContainer != null)
							reusedIndexes.Add(monthContainer.LogicalIndex);
					}
				}
				// Appending when i equals Count avoids inserting past the end; the secondary lists
				// mirror the same operation.
				if(i == containers.Count) {
					containers.Add(container);
					if(add != null)
						add(interval);
				}
				else {
					containers.Insert(i, container);
					if(insert != null)
						insert(interval, i);
				}
			}
			// Trims everything past the new count, working from the end backwards so the remaining
			// indexes do not shift and remove(i) hits the same index in the secondary lists. Only
			// day containers that were not recorded as new or reused are reported as old.
			for(int i = containers.Count - 1; i >= intervalCount; i--) {
				var dayContainer = containers[i] as DayCellContainerViewModel;
				if(dayContainer != null && !updateDescriptor.NewContainers.Contains(dayContainer.LogicalIndex) && !reusedIndexes.Contains(dayContainer.LogicalIndex))
					updateDescriptor.AddOldContainer(dayContainer.LogicalIndex);
				containers.RemoveAt(i);
				if(remove != null)
					remove(i);
			}
		}
	}
}

/*
 * An observable list of date-time ranges, expected to be ordered by start, that reports its
 * overall span from the first start to the latest end. TransformTo changes the list in place to
 * match a new ordered sequence and raises one Add or Remove notification for each changed item.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class DateTimeRangeCollection : DXObservableCollection<DateTimeRange> {
		public DateTimeRangeCollection() { }
		public DateTimeRangeCollection(List<DateTimeRange> list) : base(list) { }
		/// <summary>
		/// Reads only the first item, so this is the earliest start only while the list is sorted;
		/// an empty list gives DateTime.MinValue.
		/// </summary>
		public DateTime Start {
			get {
				if(Count <= 0)
					return DateTime.MinValue;
				return this[0].Start;
			}
		}
		public DateTime End {
			get {
				return CalculateEnd();
			}
		}
		public TimeSpan Duration { get { return End - Start; } }
		public DateTimeRange Interval {
			get {
				return new DateTimeRange(Start, End);
			}
		}
		/// <summary>
		/// Walks both lists with one index: an item with the same start and duration is kept, stale
		/// earlier starts are removed, otherwise the source range is inserted, and any leftovers
		/// are removed at the end. Example with one-hour ranges: current 9:00, 10:00, 12:00 and
		/// source 9:00, 11:00 keeps 9:00, removes 10:00, inserts 11:00, then removes 12:00.
		/// </summary>
		internal virtual void TransformTo(IList<DateTimeRange> sourceIntervals) {
			int count = sourceIntervals.Count;
			List<DateTimeRange> list1 = Items;
			int index = 0;
			foreach(DateTimeRange range in sourceIntervals) {
				if(index >= list1.Count) {
					list1.Insert(index, range);
					RaiseCollectionChanged(NotifyCollectionChangedAction.Add, range, index);
				} else {
					DateTimeRange range1 = list1[index];
					if(range1.Start > range.Start) {
						list1.Insert(index, range);
						RaiseCollectionChanged(NotifyCollectionChangedAction.Add, range, index);
					} else {
						if(range1.Start < range.Start)
							while(range1.Start < range.Start) {
								list1.RemoveAt(index);
								RaiseCollectionChanged(NotifyCollectionChangedAction.Remove, range1, index);
								if(index >= list1.Count) 
									break;
								range1 = list1[index];
							}
						if(index >= list1.Count || range1.Start != range.Start) {
							list1.Insert(index, range);
							RaiseCollectionChanged(NotifyCollectionChangedAction.Add, range, index);
						} else {
							// The same start with a different length is reported as a remove
							// followed by an add at the same index.
							if(range1.Duration != range.Duration) {
								list1.RemoveAt(index);
								RaiseCollectionChanged(NotifyCollectionChangedAction.Remove, range1, index);
								list1.Insert(index, range);
								RaiseCollectionChanged(NotifyCollectionChangedAction.Add, range, index);
							} 
						}
					}
				}
				index++;
			}
			count = list1.Count;
			// Each pass removes at the same index because the next leftover shifts into it.
			for(int i = index; i < count; i++) {
				DateTimeRange range = list1[index];
				list1.RemoveAt(index);
				RaiseCollectionChanged(NotifyCollectionChangedAction.Remove, range, index);
			}
		}
		void RaiseCollectionChanged(NotifyCollectionChangedAction action, object changedItem, int index) {
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, changedItem, index));
		}
		/// <summary>
		/// Checks every item, because a range that starts earlier can end later.
		/// </summary>
		protected internal virtual DateTime CalculateEnd() {
			int count = this.Count;
			if(count <= 0)
				return DateTime.MinValue;
			long result = this[0].End.Ticks;
			for(int i = 1; i < count; i++)
				result = Math.Max(this[i].End.Ticks, result);
			return new DateTime(result);
		}
	}
}

// Stand-ins for the scheduler library's appointment controllers (PatternController,
// AppointmentTreeController, AppointmentsCache, ActionQueue, the custom work-time caches): that
// library is not served.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    /// <summary>
    /// Holds the recurring patterns by recurrence id with their exceptions (changed and deleted
    /// occurrences by index), and makes the plain occurrences of a pattern on demand.
    /// </summary>
    class PatternController {
        class PatternEntry {
            public AppointmentItem Pattern;
            public readonly Dictionary<int, AppointmentItem> Exceptions = new Dictionary<int, AppointmentItem>();
            public readonly Dictionary<int, AppointmentItem> Occurrences = new Dictionary<int, AppointmentItem>();
        }
        readonly Func<AppointmentItem, int, DateTime, AppointmentItem> createOccurrence;
        readonly Action<AppointmentItem> disposeOccurrence;
        readonly Dictionary<object, PatternEntry> entries = new Dictionary<object, PatternEntry>();
        int addRangeCount;

        public PatternController(Func<AppointmentItem, int, DateTime, AppointmentItem> createOccurrence, Action<AppointmentItem> disposeOccurrence) {
            this.createOccurrence = createOccurrence;
            this.disposeOccurrence = disposeOccurrence;
        }
        public bool IsAddingRange { get { return addRangeCount > 0; } }
        public void BeginAddRange() { addRangeCount++; }
        public void EndAddRange() { if (addRangeCount > 0) addRangeCount--; }

        public void Add(object recurrenceInfoId, AppointmentItem pattern) {
            if (recurrenceInfoId == null)
                return;
            GetEntry(recurrenceInfoId, true).Pattern = pattern;
        }
        /// <summary>Drops the pattern; with keepExceptions its exceptions stay for a pattern added later under the same id.</summary>
        public void Remove(object recurrenceInfoId, bool keepExceptions) {
            PatternEntry entry;
            if (recurrenceInfoId == null || !entries.TryGetValue(recurrenceInfoId, out entry))
                return;
            ReleaseOccurrences(entry);
            entry.Pattern = null;
            if (!keepExceptions || entry.Exceptions.Count == 0)
                entries.Remove(recurrenceInfoId);
        }
        public void AddException(object recurrenceInfoId, int recurrenceIndex, AppointmentItem exception) {
            if (recurrenceInfoId == null)
                return;
            var entry = GetEntry(recurrenceInfoId, true);
            entry.Exceptions[recurrenceIndex] = exception;
            entry.Occurrences.Remove(recurrenceIndex);
        }
        public void RemoveException(object recurrenceInfoId, int recurrenceIndex) {
            PatternEntry entry;
            if (recurrenceInfoId != null && entries.TryGetValue(recurrenceInfoId, out entry))
                entry.Exceptions.Remove(recurrenceIndex);
        }
        /// <summary>Makes item the plain occurrence at recurrenceIndex again.</summary>
        public void AttachOccurrence(object recurrenceInfoId, int recurrenceIndex, AppointmentItem occurrence) {
            if (recurrenceInfoId == null)
                return;
            var entry = GetEntry(recurrenceInfoId, true);
            entry.Exceptions.Remove(recurrenceIndex);
            entry.Occurrences[recurrenceIndex] = occurrence;
        }
        public IEnumerable<AppointmentItem> GetExceptions(object recurrenceInfoId) {
            PatternEntry entry;
            if (recurrenceInfoId == null || !entries.TryGetValue(recurrenceInfoId, out entry))
                return Enumerable.Empty<AppointmentItem>();
            return entry.Exceptions.OrderBy(x => x.Key).Select(x => x.Value).ToList();
        }
        public AppointmentItem GetPattern(object recurrenceInfoId) {
            PatternEntry entry;
            return recurrenceInfoId != null && entries.TryGetValue(recurrenceInfoId, out entry) ? entry.Pattern : null;
        }
        public DateTime GetOccurrenceStart(object recurrenceInfoId, int recurrenceIndex) {
            var pattern = GetPattern(recurrenceInfoId);
            if (pattern == null || recurrenceIndex < 0)
                return DateTime.MinValue;
            var info = (RecurrenceInfo)pattern.RecurrenceInfo;
            return info.EnumerateOccurrenceStarts().Skip(recurrenceIndex).Select(x => (DateTime?)x).FirstOrDefault() ?? DateTime.MinValue;
        }
        /// <summary>The occurrence or exception at recurrenceIndex, or null when the pattern has none there.</summary>
        public AppointmentItem GetAppointment(object recurrenceInfoId, int recurrenceIndex) {
            PatternEntry entry;
            if (recurrenceInfoId == null || recurrenceIndex < 0 || !entries.TryGetValue(recurrenceInfoId, out entry))
                return null;
            AppointmentItem result;
            if (entry.Exceptions.TryGetValue(recurrenceIndex, out result))
                return result;
            if (entry.Pattern == null)
                return null;
            DateTime start = GetOccurrenceStart(recurrenceInfoId, recurrenceIndex);
            if (start == DateTime.MinValue)
                return null;
            return GetOrCreateOccurrence(entry, recurrenceIndex, start);
        }
        /// <summary>Occurrences and changed occurrences of the pattern that fall in interval (deleted ones left out).</summary>
        public IEnumerable<AppointmentItem> GetAppointments(object recurrenceInfoId, DateTimeRange interval) {
            PatternEntry entry;
            var result = new List<AppointmentItem>();
            if (recurrenceInfoId == null || !entries.TryGetValue(recurrenceInfoId, out entry) || entry.Pattern == null)
                return result;
            TimeSpan duration = entry.Pattern.Duration;
            int index = 0;
            foreach (DateTime start in ((RecurrenceInfo)entry.Pattern.RecurrenceInfo).EnumerateOccurrenceStarts()) {
                if (start >= interval.End)
                    break;
                var occurrenceInterval = new DateTimeRange(start, start + duration);
                AppointmentItem exception;
                if (entry.Exceptions.TryGetValue(index, out exception)) {
                    if (exception.Type == AppointmentType.ChangedOccurrence && exception.Interval.IntersectsWithExcludingBoundsEx(interval))
                        result.Add(exception);
                } else if (occurrenceInterval.IntersectsWithExcludingBoundsEx(interval)) {
                    result.Add(GetOrCreateOccurrence(entry, index, start));
                }
                index++;
            }
            foreach (var exception in entry.Exceptions.Where(x => x.Key >= index).Select(x => x.Value))
                if (exception.Type == AppointmentType.ChangedOccurrence && exception.Interval.IntersectsWithExcludingBoundsEx(interval))
                    result.Add(exception);
            return result;
        }
        public AppointmentItem FindFirstOccurrence(object recurrenceInfoId, DateTimeRange interval) {
            return GetAppointments(recurrenceInfoId, interval).OrderBy(x => x.Start).FirstOrDefault();
        }
        /// <summary>Forgets the occurrences made so far, so they are made again from the changed pattern.</summary>
        public void Reload(object recurrenceInfoId) {
            PatternEntry entry;
            if (recurrenceInfoId != null && entries.TryGetValue(recurrenceInfoId, out entry))
                ReleaseOccurrences(entry);
        }
        public void Clear(bool disposeOccurrences) {
            if (disposeOccurrences)
                foreach (var entry in entries.Values)
                    ReleaseOccurrences(entry);
            entries.Clear();
        }
        PatternEntry GetEntry(object id, bool create) {
            PatternEntry entry;
            if (!entries.TryGetValue(id, out entry) && create) {
                entry = new PatternEntry();
                entries.Add(id, entry);
            }
            return entry;
        }
        AppointmentItem GetOrCreateOccurrence(PatternEntry entry, int index, DateTime start) {
            AppointmentItem occurrence;
            if (!entry.Occurrences.TryGetValue(index, out occurrence)) {
                occurrence = createOccurrence(entry.Pattern, index, start);
                entry.Occurrences[index] = occurrence;
            }
            return occurrence;
        }
        void ReleaseOccurrences(PatternEntry entry) {
            foreach (var occurrence in entry.Occurrences.Values)
                disposeOccurrence(occurrence);
            entry.Occurrences.Clear();
        }
    }

    /// <summary>
    /// The stored normal appointments and patterns, ordered by their query interval, answering which
    /// appointments fall in an interval (patterns give their occurrences there).
    /// </summary>
    class AppointmentTreeController {
        readonly PatternController patternController;
        readonly List<KeyValuePair<DateTimeRange, AppointmentItem>> items = new List<KeyValuePair<DateTimeRange, AppointmentItem>>();
        public AppointmentTreeController(PatternController patternController) {
            this.patternController = patternController;
        }
        public void Add(DateTimeRange queryInterval, AppointmentItem item) {
            int index = items.FindIndex(x => x.Key.Start > queryInterval.Start);
            var pair = new KeyValuePair<DateTimeRange, AppointmentItem>(queryInterval, item);
            if (index < 0)
                items.Add(pair);
            else
                items.Insert(index, pair);
        }
        public void Remove(DateTimeRange queryInterval, AppointmentItem item) {
            int index = items.FindIndex(x => x.Value == item && x.Key == queryInterval);
            if (index < 0)
                index = items.FindIndex(x => x.Value == item);
            if (index >= 0)
                items.RemoveAt(index);
        }
        public void Clear() {
            items.Clear();
        }
        /// <summary>
        /// Normal appointments whose interval meets interval, in start order; with expandPatterns,
        /// the occurrences of each pattern there (and, with includeChangedOccurrences, its changed
        /// occurrences), else the patterns themselves.
        /// </summary>
        public List<AppointmentItem> GetAppointments(DateTimeRange interval, bool expandPatterns, bool includeChangedOccurrences) {
            var result = new List<AppointmentItem>();
            foreach (var pair in items) {
                AppointmentItem item = pair.Value;
                if (item.Type == AppointmentType.Pattern) {
                    if (!expandPatterns) {
                        result.Add(item);
                        continue;
                    }
                    foreach (var occurrence in patternController.GetAppointments(item.RecurrenceInfoId, interval))
                        if (includeChangedOccurrences || occurrence.Type == AppointmentType.Occurrence)
                            result.Add(occurrence);
                    continue;
                }
                if (pair.Key.Start >= interval.End && !(pair.Key.IsEmpty && pair.Key.Start == interval.End && interval.IsEmpty))
                    break;
                if (item.Interval.IntersectsWithExcludingBoundsEx(interval))
                    result.Add(item);
            }
            return result.OrderBy(x => x.Start).ThenByDescending(x => x.Duration).ToList();
        }
    }

    /// <summary>
    /// The appointments of a view's visible intervals, loaded once per interval, plus temporary
    /// items (an appointment being dragged in place) that live only here.
    /// </summary>
    class AppointmentsCache {
        readonly Func<DateTimeRange, List<AppointmentItem>> loader;
        readonly Dictionary<DateTimeRange, List<AppointmentItem>> cache = new Dictionary<DateTimeRange, List<AppointmentItem>>();
        readonly List<AppointmentItem> temporaryItems = new List<AppointmentItem>();
        public AppointmentsCache(Func<DateTimeRange, List<AppointmentItem>> loader) {
            this.loader = loader;
        }
        public void Clear() {
            cache.Clear();
        }
        /// <summary>Keeps the loaded intervals still wanted and loads the new ones.</summary>
        public void UpdateIntervals(IList<DateTimeRange> intervals) {
            foreach (var stale in cache.Keys.Where(x => !intervals.Contains(x)).ToList())
                cache.Remove(stale);
            foreach (var interval in intervals)
                if (!cache.ContainsKey(interval))
                    cache[interval] = loader(interval);
        }
        public IEnumerable<AppointmentItem> GetAppointments(IEnumerable<DateTimeRange> intervals) {
            return intervals.SelectMany(x => GetAppointments(x)).Distinct().ToList();
        }
        public IEnumerable<AppointmentItem> GetAppointments(DateTimeRange interval) {
            List<AppointmentItem> loaded;
            IEnumerable<AppointmentItem> result;
            if (cache.TryGetValue(interval, out loaded))
                result = loaded;
            else {
                var covering = cache.Where(x => x.Key.Contains(interval)).Select(x => x.Value).FirstOrDefault();
                result = (covering ?? loader(interval)).Where(x => x.Interval.IntersectsWithExcludingBoundsEx(interval));
            }
            return result.Concat(temporaryItems.Where(x => x.Interval.IntersectsWithExcludingBoundsEx(interval))).Distinct().ToList();
        }
        public void AddTemporaryItem(AppointmentItem item) {
            if (!temporaryItems.Contains(item))
                temporaryItems.Add(item);
        }
        public void RemoveTemporaryItem(AppointmentItem item) {
            temporaryItems.Remove(item);
        }
    }

    /// <summary>
    /// Collects a view's change actions and applies them together. Nothing runs before the view is
    /// initialized (it is when it first gets a parent); after that each change is applied at once,
    /// and changes made while one pass runs are applied in a following pass.
    /// </summary>
    class ActionQueue {
        readonly ViewBase view;
        SchedulerChangeActions queued;
        bool running;
        public ActionQueue(ViewBase view) {
            this.view = view;
            view.PropertyChanged += (s, e) => {
                if (e.PropertyName == "Parent" && view.Parent != null)
                    EnsureInitialized();
            };
        }
        public bool IsInitialized { get; private set; }
        public void EnsureInitialized() {
            if (IsInitialized)
                return;
            IsInitialized = true;
            view.OnInitialized();
        }
        public void EnqueueChangeActions(SchedulerChangeActions actions) {
            queued |= actions;
            if (IsInitialized && !running)
                ForceRunAllQueuedActions();
        }
        public void ForceRunAllQueuedActions() {
            if (running)
                return;
            running = true;
            try {
                while (queued != SchedulerChangeActions.None) {
                    SchedulerChangeActions actions = queued;
                    queued = SchedulerChangeActions.None;
                    if (view.VisualData == null)
                        actions |= SchedulerChangeActions.ActiveViewChanged;
                    view.ApplyChangesCore(actions);
                }
            }
            finally {
                running = false;
            }
        }
    }

    abstract class CustomWorkTimesCacheBase {
        protected readonly Dictionary<DateTimeRange, List<TimeSpanRange>> ranges = new Dictionary<DateTimeRange, List<TimeSpanRange>>();
        public void Clear() { ranges.Clear(); }
        public void AddRanges(DateTimeRange interval, IEnumerable<TimeSpanRange> workTimes) {
            ranges[interval] = workTimes.ToList();
        }
        /// <summary>The work times stored for the interval that holds the given one's start.</summary>
        public IEnumerable<TimeSpanRange> FindRanges(DateTimeRange interval) {
            foreach (var pair in ranges)
                if (pair.Key.Contains(interval.Start) || pair.Key == interval)
                    return pair.Value;
            return new List<TimeSpanRange>();
        }
        /// <summary>From the earliest start to the latest end of all stored work times.</summary>
        public TimeSpanRange TotalRange {
            get {
                var all = ranges.Values.SelectMany(x => x).Where(x => x.IsValid).ToList();
                if (all.Count == 0)
                    return TimeSpanRange.Empty;
                return new TimeSpanRange(all.Min(x => x.Start), all.Max(x => x.End));
            }
        }
    }

    /// <summary>Work times per day of a day view.</summary>
    class CustomDayWorkTimesCache : CustomWorkTimesCacheBase { }
}

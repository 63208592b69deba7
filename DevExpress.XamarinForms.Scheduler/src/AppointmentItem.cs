/*
 * Holds one scheduler appointment's times, text, recurrence and reminders, raising a change
 * notification for each property it sets, and when bound copies mapped fields to and from a source
 * object. Start, End and AllDay are coupled. Setting Start moves End so Duration stays the same.
 * Coercion keeps End from falling before Start and snaps all-day values to whole days, and
 * UpdateInterval then recomputes Interval and Duration, with Locker objects stopping handlers from
 * re-entering. Reminders are kept in two collections, a public TimeSpan list and an internal
 * ReminderItem list, and each one's change handler mirrors into the other under a bool flag so the
 * sync cannot loop. A TimeZoneEngine must be set, as Init does, before Bind runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.XamarinForms.Scheduler.Internal;
using System.Collections.Specialized;
using System.Collections.Generic;
namespace DevExpress.XamarinForms.Scheduler {
	public class AppointmentItem : SourceObjectContainer {
		/// <summary>
		/// Casts the base mappings, so a base Mappings object of another type makes this getter
		/// throw InvalidCastException.
		/// </summary>
		internal AppointmentMappings Mappings { get { return (AppointmentMappings)base.Mappings; } }
		/// <summary>
		/// Nulls both binders after disposing them, so later reminder changes skip UpdateSource
		/// until Bind creates new binders.
		/// </summary>
		protected override void UnBind() {
			if(customFieldsBinder != null) {
				customFieldsBinder.Dispose();
				customFieldsBinder = null;
			}
			if(binder != null) {
				binder.Dispose();
				binder = null;
			}
			CustomFields.Clear();
		}
		/// <summary>
		/// Each field is bound only when its mapping is set. Custom fields are bound on every call,
		/// through a second binder over the CustomFields dictionary.
		/// </summary>
		protected override void Bind() {
			// Date and recurrence bindings depend on time zone handling, so binding without an
			// engine fails at once.
			if (TimeZoneEngine == null) {
				throw new InvalidOperationException();
			}
			binder = DataBinder.New<AppointmentItem>(this, SourceObject);
			customFieldsBinder = DataBinder.New<ExpandoDictionaryObject>(this.CustomFields, SourceObject);			
			if(Mappings.Id != null)
				MappingsHelper.BindObject(this, binder, "Id", x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
			if(Mappings.Type != null)
				MappingsHelper.BindAppointmentType(this, binder);
			if(Mappings.TimeZoneId != null)
				MappingsHelper.BindTimeZoneId(this, binder, dateTimeSavingMode);
			if(Mappings.AllDay != null)
				MappingsHelper.BindBoolean(this, binder, "AllDay", x => x.Mappings.AllDay, x => x.AllDay, (x, v) => x.AllDay = v);
			if(Mappings.Start != null)
				MappingsHelper.BindDateTime(this, binder, "Start", x => x.Mappings.Start, x => x.Start, (x, v) => x.Start = v, dateTimeSavingMode);
			if(Mappings.End != null)
				MappingsHelper.BindDateTime(this, binder, "End", x => x.Mappings.End, x => x.End, (x, v) => x.End = v, dateTimeSavingMode);
			if(Mappings.Subject != null)
				MappingsHelper.BindString(this, binder, "Subject", x => x.Mappings.Subject, x => x.Subject, (x, v) => x.Subject = v);
			if(Mappings.Location != null)
				MappingsHelper.BindString(this, binder, "Location", x => x.Mappings.Location, x => x.Location, (x, v) => x.Location = v);
			if(Mappings.Description != null)
				MappingsHelper.BindString(this, binder, "Description", x => x.Mappings.Description, x => x.Description, (x, v) => x.Description = v);
			if(Mappings.LabelId != null)
				MappingsHelper.BindObject(this, binder, "LabelId", x => x.Mappings.LabelId, x => x.LabelId, (x, v) => x.LabelId = v);
			if(Mappings.StatusId != null)
				MappingsHelper.BindObject(this, binder, "StatusId", x => x.Mappings.StatusId, x => x.StatusId, (x, v) => x.StatusId = v);
			if(Mappings.RecurrenceInfo != null)
				MappingsHelper.BindRecurrenceInfo(this, binder, dateTimeSavingMode);
			if(Mappings.QueryStart != null)
				MappingsHelper.BindDateTime(this, binder, "QueryStart", x => x.Mappings.QueryStart, x => x.QueryStart, (x, v) => {}, dateTimeSavingMode);
			if(Mappings.QueryEnd != null)
				MappingsHelper.BindDateTime(this, binder, "QueryEnd", x => x.Mappings.QueryEnd, x => x.QueryEnd, (x, v) => {}, dateTimeSavingMode);
			if(Mappings.Reminder != null)
				MappingsHelper.BindAppointmentReminders(this, binder);
			MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);			
		}
		/// <summary>
		/// -1 means the item holds no pattern reference; SetRecurrenceInfoCore sets it back to -1
		/// for a real rule or null.
		/// </summary>
		int recurrenceIndex = -1;
		IDataBinder<AppointmentItem> binder;
		IDataBinder<ExpandoDictionaryObject> customFieldsBinder;
		AppointmentType type;
		DateTime start;
		DateTime end;
		TimeSpan duration;
		bool allDay;
		DateTimeRange interval;
		string subject;
		string location;
		string description;
		object labelId;
		object statusId;
		string timeZoneId;
		IRecurrenceInfo recurrenceInfo;
		object recurrenceInfoId;
		DateTime queryStart;
		DateTime queryEnd;
		DateTimeRange queryInterval;
		/// <summary>
		/// Public TimeSpan view of the reminders, kept in step with internalReminders by the two
		/// collection-changed handlers.
		/// </summary>
		readonly DXObservableCollection<TimeSpan> reminders;
		readonly DXObservableCollection<ReminderItem> internalReminders;
		/// <summary>
		/// Defaults to Storage in the constructor and is passed to every date binding in Bind.
		/// </summary>
		DateTimeSavingMode dateTimeSavingMode;
		SchedulerDataStorage storage;
		/// <summary>
		/// Set while AssignRecurrenceInfo copies values, so the many property changes of Assign
		/// collapse into one notification.
		/// </summary>
		bool lockRecurrenceInfoPropertyChanged;
		/// <summary>
		/// Raw values passed to the Start and End setters before all-day snapping, kept so that
		/// turning AllDay off can bring back the exact times.
		/// </summary>
		DateTime originalStart;
		DateTime originalEnd;
		/// <summary>
		/// Set while the public list is written from internal data, so OnRemindersCollectionChanged
		/// does not echo the change back.
		/// </summary>
		bool lockInternalRemindersCollectionChanged;
		/// <summary>
		/// Set while public edits are mirrored into the internal list, so the internal handler does
		/// not rewrite the public list.
		/// </summary>
		bool lockRemindersCollectionChanged;
		Locker updateIntervalLocker = new Locker();
		Locker startChangedLocker = new Locker();
		Locker endChangedLocker = new Locker();
		public AppointmentItem()
			: this(AppointmentType.Normal) {
		}
		/// <summary>
		/// Type is set before the reminder collections are built. LabelId and StatusId start as
		/// boxed int 0, not null.
		/// </summary>
		public AppointmentItem(AppointmentType type) {
			this.dateTimeSavingMode = DateTimeSavingMode.Storage;
			this.Type = type;
			this.internalReminders = new InternalRemindersCollection();
			this.internalReminders.CollectionChanged += OnInternalRemindersCollectionChanged;
			this.internalReminders.BeforeClear += OnInternalRemindersBeforeClear;
			this.reminders = new RemindersCollection();
			this.reminders.CollectionChanged += OnRemindersCollectionChanged;
			this.labelId = 0;
			this.statusId = 0;
		}
		public AppointmentType Type {
			get { return type; }
			set { this.SetProperty<AppointmentType>(ref type, value, "Type", null, OnTypeChanged); }
		}
		public DateTime Start {
			get { return start; }
			// The value passes through CoerceStart, which also records it as originalStart.
			set { this.SetProperty<DateTime>(ref start, CoerceStart(value), "Start", null, OnStartChanged); }
		}
		public DateTime End {
			get { return end; }
			// CoerceEnd clamps the value to Start or later and rounds it to whole days when AllDay
			// is set.
			set { this.SetProperty<DateTime>(ref end, CoerceEnd(value), "End", null, OnEndChanged); }
		}
		public bool AllDay {
			get { return allDay; }
			set { this.SetProperty<bool>(ref allDay, value, "AllDay", null, OnAllDayChanged); }
		}
		public TimeSpan Duration {
			get { return duration; }
			private set { this.SetProperty<TimeSpan>(ref duration, value, "Duration"); }
		}
		public DateTimeRange Interval {
			get { return interval; }
			private set { this.SetProperty<DateTimeRange>(ref interval, value, "Interval"); }
		}
		public string Subject {
			get { return subject; }
			set { this.SetProperty<string>(ref subject, value, "Subject"); }
		}
		public string Location {
			get { return location; }
			set { this.SetProperty<string>(ref location, value, "Location"); }
		}
		public string Description {
			get { return description; }
			set { this.SetProperty<string>(ref description, value, "Description"); }
		}
		public object LabelId {
			get { return labelId; }
			set { this.SetProperty<object>(ref labelId, value, "LabelId"); }
		}
		public object StatusId {
			get { return statusId; }
			set { this.SetProperty<object>(ref statusId, value, "StatusId"); }
		}
		public object RecurrenceInfoId {
			get { return recurrenceInfoId; }
			private set { this.SetProperty<object>(ref recurrenceInfoId, value, "RecurrenceInfoId"); }
		}
		public IRecurrenceInfo RecurrenceInfo {
			get { return recurrenceInfo; }
			private set { this.SetProperty<IRecurrenceInfo>(ref recurrenceInfo, value, "RecurrenceInfo", null, OnRecurrenceInfoChanged); }
		}
		public int RecurrenceIndex {
			get { return recurrenceIndex; }
			private set { this.SetProperty<int>(ref recurrenceIndex, value, "RecurrenceIndex"); }
		}
		public DateTime QueryStart {
			get { return queryStart; }
			private set { this.SetProperty<DateTime>(ref queryStart, value, "QueryStart"); }
		}
		public DateTime QueryEnd {
			get { return queryEnd; }
			private set { this.SetProperty<DateTime>(ref queryEnd, value, "QueryEnd"); }
		}
		internal DateTimeRange QueryInterval {
			get { return queryInterval; }
			private set { this.SetProperty<DateTimeRange>(ref queryInterval, value, "QueryInterval"); }
		}
		public string TimeZoneId {
			get { return timeZoneId; }
			set {
				this.SetProperty<string>(ref timeZoneId, value, "TimeZoneId");
			}
		}
		public DXObservableCollection<TimeSpan> Reminders { get { return reminders; } }
		public bool HasReminder { get { return reminders.Any(); } }
		/// <summary>
		/// Example: Start 5 Jan 10:00 and End 6 Jan 00:00 have different dates, but Duration is 14h
		/// and End equals the next midnight, so the result is true.
		/// </summary>
		public bool SameDay {
			get { 
				if(Start.Date == End.Date)
					return true;
				return Duration < DateTimeHelper.DaySpan && End == Start.Date + DateTimeHelper.DaySpan;
			}
		}
		public bool LongerThanADay { get { return Duration >= DateTimeHelper.DaySpan; } }
		public bool IsRecurring { get { return Type != AppointmentType.Normal; } }
		public bool IsException { get { return Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; } }
		public bool IsBase { get { return Type == AppointmentType.Pattern || Type == AppointmentType.Normal; } }
		public bool IsOccurrence { get { return Type == AppointmentType.Occurrence || IsException ; } }
		/// <summary>
		/// Only the first internal reminder is exposed; null when there are none.
		/// </summary>
		internal ReminderItem InternalReminder { get { return internalReminders.Count > 0 ? internalReminders[0] : null; } }
		internal TimeZoneEngine TimeZoneEngine { get; set; }
		internal DXObservableCollection<ReminderItem> InternalReminders { get { return internalReminders; } }
		/// <summary>
		/// A plain Occurrence with a storage reads the reminders of its pattern, looked up by
		/// RecurrenceInfoId. Every other case uses its own list.
		/// </summary>
		internal DXObservableCollection<ReminderItem> ActualInternalReminders { 
			get { 
				if(Type != AppointmentType.Occurrence || storage == null)
					return InternalReminders;
				return storage.GetPattern(RecurrenceInfoId).InternalReminders;
			} 
		}
		internal event EventHandler RemindersChanged;
		/// <summary>
		/// Only exceptions return to Occurrence; other types stay as they are.
		/// </summary>
		public void RestoreOccurrence() {
			if(Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence)
				Type = AppointmentType.Occurrence;
		}
		/// <summary>
		/// Stores only the pattern's RecurrenceInfoId and this index; the rule object itself is
		/// cleared.
		/// </summary>
		public void SetPatternReference(AppointmentItem pattern, int recurrenceIndex) {
			SetRecurrenceInfoCore(new PatternReference(pattern.RecurrenceInfoId, recurrenceIndex));
		}
		public void SetPatternReference(object recurrenceInfoId, int recurrenceIndex) {
			SetRecurrenceInfoCore(new PatternReference(recurrenceInfoId, recurrenceIndex));
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AssignRecurrenceInfo(IRecurrenceInfo editRecurrenceInfo) {
			// Copies into the existing rule instance rather than replacing it, so the subscription
			// made in OnRecurrenceInfoChanged stays in place. One RecurrenceInfo change is raised
			// at the end.
			if(RecurrenceInfo == editRecurrenceInfo)
				return;
			lockRecurrenceInfoPropertyChanged = true;
			this.RecurrenceInfo.Assign(editRecurrenceInfo);
			lockRecurrenceInfoPropertyChanged = false;
			RaisePropertyChanged("RecurrenceInfo", this.RecurrenceInfo);
		}
		internal void Init(SchedulerDataStorage storage, TimeZoneEngine timeZoneEngine, DateTimeSavingMode dateTimeSavingMode) {
			this.storage = storage;
			this.TimeZoneEngine = timeZoneEngine;
			this.dateTimeSavingMode = dateTimeSavingMode;
			// Every existing reminder gets the new storage and this item as its owner.
			InternalReminders.ForEach(x => x.Init(storage, this), false);
		}
		internal void UnInit() {
			this.storage = null;
			InternalReminders.ForEach(x => x.UnInit(), false);
		}
		internal void SetRecurrenceInfo(IRecurrenceInfo recurrenceInfo) {
			SetRecurrenceInfoCore(recurrenceInfo);
		}
		/// <summary>
		/// Takes a rule, a PatternReference or null. A rule is cast to the concrete RecurrenceInfo
		/// for time zone setup, which makes its own Id the RecurrenceInfoId. A reference sets Id
		/// and index. Null clears all three. Any other object throws.
		/// </summary>
		internal void SetRecurrenceInfoCore(object recurrenceInfo) {
			IRecurrenceInfo recurrenceInfo2 = recurrenceInfo as IRecurrenceInfo;
			if(recurrenceInfo2 != null) {
				((RecurrenceInfo)recurrenceInfo2).SetTimeZoneId(this.TimeZoneId);
				this.RecurrenceInfo = recurrenceInfo2;
				this.RecurrenceInfoId = recurrenceInfo2.Id;
				this.RecurrenceIndex = -1;
			} else {
				PatternReference patternReference = recurrenceInfo as PatternReference;
				if(patternReference != null) {
					this.RecurrenceInfoId = patternReference.Id;
					this.RecurrenceIndex = patternReference.RecurrenceIndex;
					// Writes the field directly, so OnRecurrenceInfoChanged does not run, and
					// raises the change by hand.
					this.recurrenceInfo = null;
					RaisePropertyChanged("RecurrenceInfo", null);
				} else if(recurrenceInfo == null) {
					this.RecurrenceInfoId = null;
					this.RecurrenceIndex = -1;
					this.recurrenceInfo = null;
					RaisePropertyChanged("RecurrenceInfo", null);
				} else
					throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Shares the pattern's rule instance by direct field write, without notification or
		/// subscription.
		/// </summary>
		internal void AssignRecurrenceInfoFromPattern(AppointmentItem pattern) {
			if(pattern == null)
				this.recurrenceInfo = null;
			else
				this.recurrenceInfo = pattern.RecurrenceInfo;
		}
		internal void SetQueryTime(DateTimeRange interval) {
			QueryStart = interval.Start;
			QueryEnd = interval.End;
			QueryInterval = interval;
		}
		/// <summary>
		/// For a plain Occurrence only the public TimeSpan list changes; the lock keeps the handler
		/// from turning it into a ChangedOccurrence or touching internal items. Otherwise the
		/// internal list is replaced, with clones owned by this item when requested so two
		/// appointments do not share reminder objects.
		/// </summary>
		internal void SetReminders(IList<ReminderItem> value, bool shouldCreateNewInstances = false) {
			if(Type == AppointmentType.Occurrence) {
				lockInternalRemindersCollectionChanged = true;
				SetCollectionProperty(reminders, value.Select(r => r.TimeBeforeStart).ToList());
				lockInternalRemindersCollectionChanged = false;
			} else {
				var collectionToSetValues = shouldCreateNewInstances 
				? value.Select(r => r.Clone(this)).ToList()
				: value;
				SetCollectionProperty(internalReminders, collectionToSetValues);
			}
		}
		/// <summary>
		/// Runs the stored raw value back through the setter so the current AllDay rule is applied
		/// to it.
		/// </summary>
		void CoerceStart() {
			Start = this.originalStart;
		}
		void CoerceEnd() {
			End = this.originalEnd;
		}
		/// <summary>
		/// Example: with AllDay set, 5 Jan 10:30 becomes 5 Jan 00:00, while originalStart keeps
		/// 10:30.
		/// </summary>
		DateTime CoerceStart(DateTime value) {
			this.originalStart = value;
			return AllDay ? value.Date : value;
		}
		/// <summary>
		/// An End before Start is raised to Start. With AllDay, Start 5 Jan 00:00 and a value of 5
		/// Jan 15:00, End rounds up to 6 Jan 00:00. A value of 5 Jan 00:00 first equals Start, then
		/// gets a day added, so an all-day item never has zero length.
		/// </summary>
		DateTime CoerceEnd(DateTime value) {
			this.originalEnd = value;
			DateTime end = Start > value ? Start : value;
			if(AllDay) {
				if(end.Date < end)
					end = end.Date.AddDays(1);
				else
					end = end.Date;
				if(Start == end)
					end = end.AddDays(1);
			}
			return end;
		}
		/// <summary>
		/// Duration still holds the old length because UpdateInterval is blocked while End moves.
		/// Example: 9:00–10:00, and Start set to 11:00, gives End 12:00; the interval is then
		/// recomputed once.
		/// </summary>
		void OnStartChanged(DateTime oldVal, DateTime newVal) {
			if(startChangedLocker.IsLocked)
				return;
			updateIntervalLocker.Lock();
			End = Start + Duration;
			updateIntervalLocker.Unlock();
			UpdateInterval();
		}
		/// <summary>
		/// Suppressed while OnAllDayChanged re-coerces; UpdateInterval also returns early while its
		/// own locker is held.
		/// </summary>
		void OnEndChanged(DateTime oldVal, DateTime newVal) {
			if(endChangedLocker.IsLocked)
				return;
			UpdateInterval();
		}
		/// <summary>
		/// Start is coerced before End because CoerceEnd compares against the new Start. The
		/// lockers stop OnStartChanged from shifting End by the old Duration, and the interval is
		/// updated once at the end.
		/// </summary>
		void OnAllDayChanged(bool oldVal, bool newVal) {
			updateIntervalLocker.Lock();
			startChangedLocker.Lock();
			endChangedLocker.Lock();
			CoerceStart();
			CoerceEnd();
			startChangedLocker.Unlock();
			endChangedLocker.Unlock();
			updateIntervalLocker.Unlock();
			UpdateInterval();
		}
		/// <summary>
		/// Duration is taken from the new Interval, and OnStartChanged relies on it for the next
		/// move.
		/// </summary>
		void UpdateInterval() {
			if(updateIntervalLocker.IsLocked)
				return;
			Interval = new DateTimeRange(Start, End);
			Duration = Interval.Duration;
		}
		/// <summary>
		/// Switching to Pattern replaces any existing rule with a default daily rule with no end,
		/// spanning Start to Start + Duration. Every other type drops the rule through the setter.
		/// </summary>
		void OnTypeChanged(AppointmentType oldVal, AppointmentType newVal) {
			if (Type == AppointmentType.Pattern)
				SetRecurrenceInfoCore(new RecurrenceInfo() { Type = RecurrenceType.Daily, Range = RecurrenceRange.NoEndDate, Periodicity = 1, Start = Start, End = Start + Duration });
			else
				RecurrenceInfo = null;
		}
		/// <summary>
		/// Moves the PropertyChanged subscription from the old rule to the new one, and pushes this
		/// item's time zone id and engine into it.
		/// </summary>
		void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
			if (oldValue != null)
				oldValue.PropertyChanged -= OnRecurrenceInfoPropertyChanged;
			RecurrenceInfo recurrenceInfo = (RecurrenceInfo)RecurrenceInfo;
			if (recurrenceInfo == null)
				return;
			recurrenceInfo.SetTimeZoneId(TimeZoneId);
			recurrenceInfo.TimeZoneEngine = TimeZoneEngine;
			RecurrenceInfo.PropertyChanged += OnRecurrenceInfoPropertyChanged;
		}
		void OnRecurrenceInfoPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (lockRecurrenceInfoPropertyChanged)
				return;
			RaisePropertyChanged("RecurrenceInfo", this.RecurrenceInfo);
		}
		/// <summary>
		/// An edit to the public list turns a plain Occurrence into a ChangedOccurrence and replays
		/// the edit on ReminderItems. A removed TimeSpan with no matching item makes First throw.
		/// </summary>
		void OnRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if(lockInternalRemindersCollectionChanged)
				return;
			lockRemindersCollectionChanged = true;
			if(Type == AppointmentType.Occurrence)
				Type = AppointmentType.ChangedOccurrence;
			if(e.Action == NotifyCollectionChangedAction.Reset) {
				InternalReminders.Clear();
			} else {
				if(e.OldItems != null)
					foreach(TimeSpan item in e.OldItems)
						InternalReminders.Remove(InternalReminders.First(r => r.TimeBeforeStart == item));
				if(e.NewItems != null)
					foreach(TimeSpan item in e.NewItems)
						InternalReminders.Add(new ReminderItem(item));
			}
			UpdateReminder();
			lockRemindersCollectionChanged = false;
		}
		/// <summary>
		/// Removed items are unsubscribed and uninitialised; added items are subscribed and given
		/// storage and owner. Unless a public edit is being mirrored, the public list is then
		/// rebuilt from the internal items.
		/// </summary>
		void OnInternalRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if(e.OldItems != null)
				foreach(ReminderItem item in e.OldItems) {
					UnsubscribeReminder(item);
					item.UnInit();
				}
			if(e.NewItems != null)
				foreach(ReminderItem item in e.NewItems) {
					SubscribeReminder(item);
					item.Init(storage, this);
				}
			if(!lockRemindersCollectionChanged) {
				lockInternalRemindersCollectionChanged = true;
				SetCollectionProperty(reminders, internalReminders.Select(r => r.TimeBeforeStart).ToList());
				lockInternalRemindersCollectionChanged = false;
				UpdateReminder();
			}
		}
		/// <summary>
		/// The handler does the cleanup before a clear because a Reset event carries no OldItems to
		/// walk.
		/// </summary>
		void OnInternalRemindersBeforeClear(object sender, EventArgs e) {
			foreach(ReminderItem item in InternalReminders) {
				UnsubscribeReminder(item);
				item.UnInit();
			}
		}
		void SubscribeReminder(ReminderItem item) {
			item.PropertyChanged += OnReminderPropertyChanged;
		}
		void UnsubscribeReminder(ReminderItem item) {
			item.PropertyChanged -= OnReminderPropertyChanged;
		}
		/// <summary>
		/// A change inside a reminder is passed on as a Reminder change and written back to the
		/// bound source.
		/// </summary>
		void OnReminderPropertyChanged(object sender, PropertyChangedEventArgs e) {
			this.RaisePropertyChanged("Reminder", InternalReminder);
			if(binder != null)
				binder.UpdateSource("InternalReminders");
		}
		/// <summary>
		/// Raises the internal event, writes reminders to the source when bound, and refreshes the
		/// three reminder-related properties.
		/// </summary>
		void UpdateReminder() {
			if(RemindersChanged != null)
				RemindersChanged(this, EventArgs.Empty);
			if(binder != null)
				binder.UpdateSource("InternalReminders");
			RaisePropertyChanged("HasReminder");
			RaisePropertyChanged("Reminder");
			RaisePropertyChanged("Reminders");
		}
		/// <summary>
		/// Uses the fewest changes for the common single-item case. Example: items [a] and value
		/// [b] give one replace. Items [a, b] and value [c] are cleared and refilled, then the
		/// first-item check returns. An empty or null value clears the collection.
		/// </summary>
		void SetCollectionProperty<T>(DXObservableCollection<T> items, System.Collections.Generic.IList<T> value) {
			if(value == null || value.Count == 0) {
				items.Clear();
				return;
			}
			if(value.Count > 1 || items.Count > 1) {
				items.Clear();
				items.AddRange(value);
			}
			if(items.Count == 0)
				items.Add(value[0]);
			else {
				if(Equals(items[0], value[0]))
					return;
				items[0] = value[0];
			}
		}
		/// <summary>
		/// Start is set before End so End is coerced against the new Start. AllDay comes after and
		/// re-coerces both from the raw values. Reminders are cloned so the target owns its own
		/// items.
		/// </summary>
		internal static void CopyProperties(AppointmentItem source, AppointmentItem target, DateTime start, DateTime end) {
			target.Start = start;
			target.End = end;
			target.AllDay = source.AllDay;
			target.Subject = source.Subject;
			target.Location = source.Location;
			target.Description = source.Description;
			target.LabelId = source.LabelId;
			target.StatusId = source.StatusId;
			target.TimeZoneId = source.TimeZoneId;
			target.SetReminders(source.InternalReminders, shouldCreateNewInstances: true);
			source.CustomFields.CopyTo(target.CustomFields);
		}
		#region RemindersCollection
		/// <summary>
		/// Skips a TimeSpan that is already present, so a duplicate insert raises no change event
		/// and the list holds each offset once.
		/// </summary>
		class RemindersCollection : DXObservableCollection<TimeSpan> {
			protected override void InsertItem(int index, TimeSpan item) {
				if(Contains(item))
					return;
				base.InsertItem(index, item);
			}
		}
		#endregion
		#region InternalRemindersCollection
		/// <summary>
		/// Skips inserting an item the collection already contains, so the same reminder cannot be
		/// subscribed twice.
		/// </summary>
		class InternalRemindersCollection : DXObservableCollection<ReminderItem> {
			protected override void InsertItem(int index, ReminderItem item) {
				if(Contains(item))
					return;
				base.InsertItem(index, item);
			}
		}
		#endregion
	}
}

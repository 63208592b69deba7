// Stand-ins for the scheduler library's collection bases (DXObservableCollection, BoundCollectionBase,
// ExpandoDictionaryObject, BindableBase): that library is not served.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    /// <summary>
    /// An observable collection that adds ranges in one notification and tells listeners before it
    /// is cleared (a Reset notification carries no old items).
    /// </summary>
    public class DXObservableCollection<T> : ObservableCollection<T> {
        public DXObservableCollection() { }
        public DXObservableCollection(List<T> list) : base(list) { }
        public DXObservableCollection(IEnumerable<T> items) : base(items) { }
        public event EventHandler BeforeClear;
        protected new List<T> Items { get { return (List<T>)base.Items; } }

        public void AddRange(IEnumerable<T> items) {
            var added = items.ToList();
            if (added.Count == 0)
                return;
            CheckReentrancy();
            int index = Count;
            Items.AddRange(added);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, index));
        }
        /// <summary>Runs action for each item; with overCopy the items are first copied, so action may change the collection.</summary>
        public void ForEach(Action<T> action, bool overCopy) {
            IEnumerable<T> items = overCopy ? Items.ToList() : (IEnumerable<T>)Items;
            foreach (T item in items)
                action(item);
        }
        protected override void ClearItems() {
            BeforeClear?.Invoke(this, EventArgs.Empty);
            base.ClearItems();
        }
    }

    /// <summary>
    /// A collection of items made from the objects of a source list. While SourceCore is set, each
    /// source object gets an item (CreateItemCore), source changes are followed, and items added or
    /// removed here are added to or removed from the source list.
    /// </summary>
    public abstract class BoundCollectionBase<T> : DXObservableCollection<T> where T : class {
        object sourceCore;
        bool syncingFromSource;
        Dictionary<object, T> idCache;
        Dictionary<object, T> sourceObjectCache;

        [Obsolete("Use the constructor of the derived collection.")]
        protected BoundCollectionBase() { }

        protected virtual bool UseIdCache { get { return false; } }
        protected virtual bool UseIndexCache { get { return false; } }
        protected virtual bool UseSourceObjectCache { get { return false; } }
        protected virtual bool UseParallelGeneration { get { return false; } }
        public bool IsBound { get { return sourceCore != null; } }

        protected object SourceCore {
            get { return sourceCore; }
            set {
                if (ReferenceEquals(sourceCore, value))
                    return;
                OnSourceChanging(sourceCore, value);
                if (sourceCore is INotifyCollectionChanged oldNotify)
                    oldNotify.CollectionChanged -= OnSourceCollectionChanged;
                sourceCore = value;
                if (sourceCore is INotifyCollectionChanged newNotify)
                    newNotify.CollectionChanged += OnSourceCollectionChanged;
                Rebuild();
            }
        }

        protected abstract T CreateItemCore(object sourceObject);
        protected abstract object GetSourceObjectCore(T item);
        protected abstract object GetIdCore(T item);
        protected abstract int GetIndexCore(T item);
        protected abstract void SetIndexCore(T item, int value);
        protected virtual void OnSourceChanging(object oldValue, object newValue) { }
        protected virtual void OnCollectionClearing() { }

        /// <summary>A new object of the source list's item type (null when that type has no public parameterless constructor).</summary>
        protected virtual object CreateSourceObjectCore() {
            Type itemType = sourceCore == null ? null : GetSourceObjectType(sourceCore.GetType());
            if (itemType == null || itemType.IsAbstract || itemType.IsInterface || itemType.GetConstructor(Type.EmptyTypes) == null)
                return null;
            return Activator.CreateInstance(itemType);
        }
        protected T GetByIdCore(object id) {
            if (id == null)
                return null;
            if (!UseIdCache)
                return this.FirstOrDefault(x => Equals(GetIdCore(x), id));
            if (idCache == null) {
                idCache = new Dictionary<object, T>();
                foreach (T item in this) {
                    object itemId = GetIdCore(item);
                    if (itemId != null && !idCache.ContainsKey(itemId))
                        idCache.Add(itemId, item);
                }
            }
            T result;
            if (idCache.TryGetValue(id, out result) && Equals(GetIdCore(result), id))
                return result;
            idCache = null;
            return this.FirstOrDefault(x => Equals(GetIdCore(x), id));
        }
        protected T GetBySourceObjectCore(object sourceObject) {
            if (sourceObject == null)
                return null;
            if (!UseSourceObjectCache)
                return this.FirstOrDefault(x => ReferenceEquals(GetSourceObjectCore(x), sourceObject));
            if (sourceObjectCache == null) {
                sourceObjectCache = new Dictionary<object, T>(ReferenceEqualityComparer.Instance);
                foreach (T item in this) {
                    object so = GetSourceObjectCore(item);
                    if (so != null && !sourceObjectCache.ContainsKey(so))
                        sourceObjectCache.Add(so, item);
                }
            }
            T result;
            return sourceObjectCache.TryGetValue(sourceObject, out result) ? result : null;
        }
        /// <summary>Makes the items again from the source list.</summary>
        public void Refresh() {
            if (IsBound)
                Rebuild();
        }
        /// <summary>The item type of a list type: T of IEnumerable&lt;T&gt;, or null when it has none.</summary>
        public static Type GetSourceObjectType(Type collectionType) {
            if (collectionType == null)
                return null;
            if (collectionType.IsArray)
                return collectionType.GetElementType();
            if (collectionType.IsGenericType && collectionType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return collectionType.GetGenericArguments()[0];
            Type enumerable = collectionType.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        protected override void ClearItems() {
            OnCollectionClearing();
            base.ClearItems();
        }
        protected override void InsertItem(int index, T item) {
            base.InsertItem(index, item);
            if (!syncingFromSource && sourceCore is IList list) {
                object so = GetSourceObjectCore(item);
                if (so != null && !list.Contains(so))
                    RunFromCollection(() => list.Add(so));
            }
        }
        protected override void RemoveItem(int index) {
            T item = this[index];
            base.RemoveItem(index);
            if (!syncingFromSource && sourceCore is IList list) {
                object so = GetSourceObjectCore(item);
                if (so != null && list.Contains(so))
                    RunFromCollection(() => list.Remove(so));
            }
        }
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            idCache = null;
            sourceObjectCache = null;
            if (UseIndexCache) {
                for (int i = 0; i < Count; i++)
                    SetIndexCore(this[i], i);
            }
            base.OnCollectionChanged(e);
        }

        void RunFromCollection(Action action) {
            bool old = syncingFromSource;
            syncingFromSource = true;
            try { action(); }
            finally { syncingFromSource = old; }
        }
        void Rebuild() {
            RunFromCollection(() => {
                Clear();
                if (sourceCore is IEnumerable source)
                    AddRange(source.Cast<object>().Select(CreateItemCore).ToList());
            });
        }
        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (syncingFromSource)
                return;
            RunFromCollection(() => {
                switch (e.Action) {
                    case NotifyCollectionChangedAction.Add:
                        AddRange(e.NewItems.Cast<object>().Select(CreateItemCore).ToList());
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object so in e.OldItems) {
                            T item = GetBySourceObjectCore(so);
                            if (item != null)
                                Remove(item);
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        foreach (object so in e.OldItems) {
                            T item = GetBySourceObjectCore(so);
                            if (item != null)
                                Remove(item);
                        }
                        AddRange(e.NewItems.Cast<object>().Select(CreateItemCore).ToList());
                        break;
                    case NotifyCollectionChangedAction.Move:
                        break;
                    default:
                        Clear();
                        if (sourceCore is IEnumerable source)
                            AddRange(source.Cast<object>().Select(CreateItemCore).ToList());
                        break;
                }
            });
        }
    }

    /// <summary>
    /// A bag of named values (an appointment's custom fields) that tells of each change under the
    /// value's name, with the old and new value.
    /// </summary>
    public class ExpandoDictionaryObject : NotifyPropertyChangedBase, IEnumerable<KeyValuePair<string, object>> {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public object this[string name] {
            get {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
            set {
                object old = this[name];
                if (values.ContainsKey(name) && Equals(old, value))
                    return;
                RaisePropertyChanging(name, value);
                values[name] = value;
                RaisePropertyChanged(name, old);
            }
        }
        public int Count { get { return values.Count; } }
        public bool ContainsKey(string name) { return values.ContainsKey(name); }
        public void Clear() {
            foreach (string name in values.Keys.ToList()) {
                object old = values[name];
                RaisePropertyChanging(name, null);
                values.Remove(name);
                RaisePropertyChanged(name, old);
            }
        }
        /// <summary>Sets each value of this bag in target, under the same name.</summary>
        public void CopyTo(ExpandoDictionaryObject target) {
            foreach (var pair in values.ToList())
                target[pair.Key] = pair.Value;
        }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>INotifyPropertyChanged base whose SetProperty can run an action after a change.</summary>
    public abstract class BindableBase : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null) {
            return SetProperty(ref storage, value, propertyName, null);
        }
        protected bool SetProperty<T>(ref T storage, T value, Action changedCallback, [CallerMemberName] string propertyName = null) {
            return SetProperty(ref storage, value, propertyName, changedCallback);
        }
        protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback) {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            changedCallback?.Invoke();
            RaisePropertyChanged(propertyName);
            return true;
        }
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Base for scheduler item collections that are bound to a data source. The collection is bound
 * only when both Source and Mappings are set. Changing either one runs Bind again, which hands
 * Source to the base class's SourceCore or clears it. The overrides turn on the id, index and
 * source-object caches, turn off parallel generation, and read ids, source objects and indexes
 * from the SourceObjectContainer items.
 */
using System.ComponentModel;
using DevExpress.Utils;
namespace DevExpress.XamarinForms.Scheduler.Internal {
    public abstract class SchedulerBoundCollectionBase<T> : BoundCollectionBase<T> where T : SourceObjectContainer {
        object source;
#pragma warning disable 0618
        protected SchedulerBoundCollectionBase(SchedulerDataStorage storage) : base() {
#pragma warning restore 0618
            DataStorage = storage;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public T GetById(object id) {
            return GetByIdCore(id);
        }
        internal T CreateItem(object sourceObject) {
            return CreateItemCore(sourceObject);
        }
        internal object CreateSourceObject() {
            return CreateSourceObjectCore();
        }
        internal virtual T GetBySourceObject(object sourceObject) {
            return GetBySourceObjectCore(sourceObject);
        }
        protected SchedulerDataStorage DataStorage { get; private set; }
        protected override bool UseIdCache { get { return true; } }
        protected override bool UseIndexCache { get { return true; } }
        protected override bool UseSourceObjectCache { get { return true; } }
        protected override bool UseParallelGeneration { get { return false; } }
        protected override object GetSourceObjectCore(T item) {
            return item.SourceObject;
        }
        protected override object GetIdCore(T item) {
            return item.Id;
        }
        /// <summary>
        /// The position is stored in the item's own index field, so the index cache reads and
        /// writes it there.
        /// </summary>
        protected override int GetIndexCore(T item) {
            return item.index;
        }
        protected override void SetIndexCore(T item, int value) {
            item.index = value;
        }
        internal object Source {
            get { return source; }
            set {
                // Assigning the current value does nothing and does not trigger a rebind.
                if(source == value)
                    return;
                source = value;
                Bind();
            }
        }
        MappingsBase mappings;
        internal MappingsBase Mappings {
            get {
                return mappings;
            }
            set {
                if(mappings == value)
                    return;
                mappings = value;
                Bind();
            }
        }
        /// <summary>
        /// If either part is missing, SourceCore is set to null and the collection is unbound; for
        /// example, setting Mappings to null after binding clears the source.
        /// </summary>
        void Bind() {
            if(Source == null || Mappings == null) {
                SourceCore = null;
                return;
            }
            SourceCore = Source;
        }
    }
}

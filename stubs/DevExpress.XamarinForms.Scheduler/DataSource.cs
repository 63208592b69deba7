// Stand-ins for the scheduler library's data source and mappings (DataSource, IDataSource, Mapping,
// MappingConverter, MappingsBase, AppointmentMappings, AppointmentLabelMappings,
// AppointmentStatusMappings, SchedulerElement): that library is not served.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>
    /// Base of the scheduler's non-visual elements (storage, data source, styles). Bindable
    /// children set through its properties get its binding context.
    /// </summary>
    public abstract class SchedulerElement : Element, IBindingContextParent {
        readonly List<BindableObject> childElements = new List<BindableObject>();
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            foreach (var child in childElements)
                SetInheritedBindingContext(child, BindingContext);
        }
        void IBindingContextParent.ChildChanged(BindableObject oldObj, BindableObject newObj) {
            if (oldObj != null) {
                childElements.Remove(oldObj);
                if (oldObj is Element oldElement && oldElement.Parent == this)
                    oldElement.Parent = null;
            }
            if (newObj != null) {
                childElements.Add(newObj);
                if (newObj is Element newElement && newElement.Parent == null && !(newElement is VisualElement))
                    newElement.Parent = this;
                else
                    SetInheritedBindingContext(newObj, BindingContext);
            }
        }
    }

    /// <summary>
    /// Names the member of a bound item that a scheduler item property reads and writes, with an
    /// optional converter. A plain string converts to a Mapping of that member.
    /// </summary>
    [Xamarin.Forms.TypeConverter(typeof(MappingConverter))]
    public class Mapping : BindableObject {
        public static readonly BindableProperty FieldNameProperty = BindableProperty.Create(nameof(FieldName), typeof(string), typeof(Mapping), null);
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(Mapping), null);
        public static readonly BindableProperty ConversionBehaviorProperty = BindableProperty.Create(nameof(ConversionBehavior), typeof(MappingConversionBehavior), typeof(Mapping), default(MappingConversionBehavior));
        public Mapping() { }
        public Mapping(string fieldName) { FieldName = fieldName; }
        public string FieldName {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }
        public IValueConverter Converter {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }
        public MappingConversionBehavior ConversionBehavior {
            get { return (MappingConversionBehavior)GetValue(ConversionBehaviorProperty); }
            set { SetValue(ConversionBehaviorProperty, value); }
        }
        /// <summary>The converter the mapping helpers apply: Converter, wrapped with the storage when one is known.</summary>
        internal IValueConverter ActualConverter {
            get { return Storage == null ? Converter : SchedulerMappingConverterWrapper.Create(this, Storage); }
        }
        internal SchedulerDataStorage Storage { get; set; }
        public static implicit operator Mapping(string fieldName) {
            return string.IsNullOrEmpty(fieldName) ? null : new Mapping(fieldName);
        }
        public override string ToString() { return FieldName; }
    }

    public class MappingConverter : Xamarin.Forms.TypeConverter {
        public override object ConvertFromInvariantString(string value) {
            return string.IsNullOrWhiteSpace(value) ? null : new Mapping(value.Trim());
        }
    }

    public class CustomFieldMapping : BindableObject {
        public string Name { get; set; }
        public Mapping Mapping { get; set; }
    }

    /// <summary>A set of mappings; a change to any of them is reported through Changed.</summary>
    public abstract class MappingsBase : BindableObject {
        protected MappingsBase() {
            CustomFieldMappings = new ObservableCollection<CustomFieldMapping>();
            CustomFieldMappings.CollectionChanged += (s, e) => RaiseChanged();
        }
        public ObservableCollection<CustomFieldMapping> CustomFieldMappings { get; }
        internal event EventHandler Changed;
        protected static BindableProperty CreateMappingProperty<TOwner>(string name) where TOwner : MappingsBase {
            return BindableProperty.Create(name, typeof(Mapping), typeof(TOwner), null, propertyChanged: (b, o, n) => ((MappingsBase)b).RaiseChanged());
        }
        void RaiseChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class AppointmentMappings : MappingsBase {
        public static readonly BindableProperty IdProperty = CreateMappingProperty<AppointmentMappings>(nameof(Id));
        public static readonly BindableProperty TypeProperty = CreateMappingProperty<AppointmentMappings>(nameof(Type));
        public static readonly BindableProperty StartProperty = CreateMappingProperty<AppointmentMappings>(nameof(Start));
        public static readonly BindableProperty EndProperty = CreateMappingProperty<AppointmentMappings>(nameof(End));
        public static readonly BindableProperty AllDayProperty = CreateMappingProperty<AppointmentMappings>(nameof(AllDay));
        public static readonly BindableProperty SubjectProperty = CreateMappingProperty<AppointmentMappings>(nameof(Subject));
        public static readonly BindableProperty LocationProperty = CreateMappingProperty<AppointmentMappings>(nameof(Location));
        public static readonly BindableProperty DescriptionProperty = CreateMappingProperty<AppointmentMappings>(nameof(Description));
        public static readonly BindableProperty LabelIdProperty = CreateMappingProperty<AppointmentMappings>(nameof(LabelId));
        public static readonly BindableProperty StatusIdProperty = CreateMappingProperty<AppointmentMappings>(nameof(StatusId));
        public static readonly BindableProperty TimeZoneIdProperty = CreateMappingProperty<AppointmentMappings>(nameof(TimeZoneId));
        public static readonly BindableProperty RecurrenceInfoProperty = CreateMappingProperty<AppointmentMappings>(nameof(RecurrenceInfo));
        public static readonly BindableProperty QueryStartProperty = CreateMappingProperty<AppointmentMappings>(nameof(QueryStart));
        public static readonly BindableProperty QueryEndProperty = CreateMappingProperty<AppointmentMappings>(nameof(QueryEnd));
        public static readonly BindableProperty ReminderProperty = CreateMappingProperty<AppointmentMappings>(nameof(Reminder));
        public Mapping Id { get { return (Mapping)GetValue(IdProperty); } set { SetValue(IdProperty, value); } }
        public Mapping Type { get { return (Mapping)GetValue(TypeProperty); } set { SetValue(TypeProperty, value); } }
        public Mapping Start { get { return (Mapping)GetValue(StartProperty); } set { SetValue(StartProperty, value); } }
        public Mapping End { get { return (Mapping)GetValue(EndProperty); } set { SetValue(EndProperty, value); } }
        public Mapping AllDay { get { return (Mapping)GetValue(AllDayProperty); } set { SetValue(AllDayProperty, value); } }
        public Mapping Subject { get { return (Mapping)GetValue(SubjectProperty); } set { SetValue(SubjectProperty, value); } }
        public Mapping Location { get { return (Mapping)GetValue(LocationProperty); } set { SetValue(LocationProperty, value); } }
        public Mapping Description { get { return (Mapping)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }
        public Mapping LabelId { get { return (Mapping)GetValue(LabelIdProperty); } set { SetValue(LabelIdProperty, value); } }
        public Mapping StatusId { get { return (Mapping)GetValue(StatusIdProperty); } set { SetValue(StatusIdProperty, value); } }
        public Mapping TimeZoneId { get { return (Mapping)GetValue(TimeZoneIdProperty); } set { SetValue(TimeZoneIdProperty, value); } }
        public Mapping RecurrenceInfo { get { return (Mapping)GetValue(RecurrenceInfoProperty); } set { SetValue(RecurrenceInfoProperty, value); } }
        public Mapping QueryStart { get { return (Mapping)GetValue(QueryStartProperty); } set { SetValue(QueryStartProperty, value); } }
        public Mapping QueryEnd { get { return (Mapping)GetValue(QueryEndProperty); } set { SetValue(QueryEndProperty, value); } }
        public Mapping Reminder { get { return (Mapping)GetValue(ReminderProperty); } set { SetValue(ReminderProperty, value); } }
    }

    public class AppointmentLabelMappings : MappingsBase {
        public static readonly BindableProperty IdProperty = CreateMappingProperty<AppointmentLabelMappings>(nameof(Id));
        public static readonly BindableProperty CaptionProperty = CreateMappingProperty<AppointmentLabelMappings>(nameof(Caption));
        public static readonly BindableProperty ColorProperty = CreateMappingProperty<AppointmentLabelMappings>(nameof(Color));
        public Mapping Id { get { return (Mapping)GetValue(IdProperty); } set { SetValue(IdProperty, value); } }
        public Mapping Caption { get { return (Mapping)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public Mapping Color { get { return (Mapping)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }
        public ColorSavingType ColorSavingType { get; set; }
    }

    public class AppointmentStatusMappings : MappingsBase {
        public static readonly BindableProperty IdProperty = CreateMappingProperty<AppointmentStatusMappings>(nameof(Id));
        public static readonly BindableProperty CaptionProperty = CreateMappingProperty<AppointmentStatusMappings>(nameof(Caption));
        public static readonly BindableProperty ColorProperty = CreateMappingProperty<AppointmentStatusMappings>(nameof(Color));
        public Mapping Id { get { return (Mapping)GetValue(IdProperty); } set { SetValue(IdProperty, value); } }
        public Mapping Caption { get { return (Mapping)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public Mapping Color { get { return (Mapping)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }
        public ColorSavingType ColorSavingType { get; set; }
    }

    public interface IDataSource {
        IEnumerable AppointmentsSource { get; }
        AppointmentMappings AppointmentMappings { get; }
    }

    /// <summary>
    /// The bound lists of a storage (appointments, labels, statuses) and their mappings. Once
    /// given to a SchedulerDataStorage, each source and mapping set is passed on to the storage's
    /// collection, which makes an item per source object.
    /// </summary>
    public class DataSource : SchedulerElement, IDataSource {
        public static readonly BindableProperty AppointmentsSourceProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, IEnumerable>(o => o.AppointmentsSource, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).UpdateStorage());
        public static readonly BindableProperty AppointmentMappingsProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, AppointmentMappings>(o => o.AppointmentMappings, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).OnMappingsChanged((MappingsBase)o, (MappingsBase)n));
        public static readonly BindableProperty AppointmentLabelsSourceProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, IEnumerable>(o => o.AppointmentLabelsSource, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).UpdateStorage());
        public static readonly BindableProperty AppointmentLabelMappingsProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, AppointmentLabelMappings>(o => o.AppointmentLabelMappings, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).OnMappingsChanged((MappingsBase)o, (MappingsBase)n));
        public static readonly BindableProperty AppointmentStatusesSourceProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, IEnumerable>(o => o.AppointmentStatusesSource, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).UpdateStorage());
        public static readonly BindableProperty AppointmentStatusMappingsProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, AppointmentStatusMappings>(o => o.AppointmentStatusMappings, null, BindingMode.OneWay, null, (b, o, n) => ((DataSource)b).OnMappingsChanged((MappingsBase)o, (MappingsBase)n));
        public static readonly BindableProperty DateTimeSavingModeProperty = BindingUtils.Instance.CreateBindableProperty<DataSource, DateTimeSavingMode>(o => o.DateTimeSavingMode, DateTimeSavingMode.Storage);
        SchedulerDataStorage dataStorage;

        public IEnumerable AppointmentsSource {
            get { return (IEnumerable)GetValue(AppointmentsSourceProperty); }
            set { SetValue(AppointmentsSourceProperty, value); }
        }
        public AppointmentMappings AppointmentMappings {
            get { return (AppointmentMappings)GetValue(AppointmentMappingsProperty); }
            set { SetValue(AppointmentMappingsProperty, value); }
        }
        public IEnumerable AppointmentLabelsSource {
            get { return (IEnumerable)GetValue(AppointmentLabelsSourceProperty); }
            set { SetValue(AppointmentLabelsSourceProperty, value); }
        }
        public AppointmentLabelMappings AppointmentLabelMappings {
            get { return (AppointmentLabelMappings)GetValue(AppointmentLabelMappingsProperty); }
            set { SetValue(AppointmentLabelMappingsProperty, value); }
        }
        public IEnumerable AppointmentStatusesSource {
            get { return (IEnumerable)GetValue(AppointmentStatusesSourceProperty); }
            set { SetValue(AppointmentStatusesSourceProperty, value); }
        }
        public AppointmentStatusMappings AppointmentStatusMappings {
            get { return (AppointmentStatusMappings)GetValue(AppointmentStatusMappingsProperty); }
            set { SetValue(AppointmentStatusMappingsProperty, value); }
        }
        /// <summary>How bound date-times are read: Storage takes them as they are.</summary>
        public DateTimeSavingMode DateTimeSavingMode {
            get { return (DateTimeSavingMode)GetValue(DateTimeSavingModeProperty); }
            set { SetValue(DateTimeSavingModeProperty, value); }
        }
        public event CreateSourceObjectEventHandler CreateSourceObject;

        internal SchedulerDataStorage DataStorage {
            get { return dataStorage; }
            set {
                if (dataStorage == value)
                    return;
                if (dataStorage != null)
                    Bind(dataStorage, null, null, null, null, null, null);
                dataStorage = value;
                UpdateStorage();
            }
        }
        internal void RaiseCreateSourceObject(CreateSourceObjectEventArgs args) {
            CreateSourceObject?.Invoke(this, args);
        }
        internal void OnInitialized() {
            UpdateStorage();
        }
        void OnMappingsChanged(MappingsBase oldValue, MappingsBase newValue) {
            if (oldValue != null)
                oldValue.Changed -= OnMappingsContentChanged;
            if (newValue != null)
                newValue.Changed += OnMappingsContentChanged;
            UpdateStorage();
        }
        void OnMappingsContentChanged(object sender, EventArgs e) {
            if (dataStorage == null)
                return;
            if (sender == AppointmentMappings)
                dataStorage.AppointmentItems.Refresh();
            else if (sender == AppointmentLabelMappings)
                dataStorage.LabelItems.Refresh();
            else if (sender == AppointmentStatusMappings)
                dataStorage.StatusItems.Refresh();
        }
        void UpdateStorage() {
            if (dataStorage != null)
                Bind(dataStorage, AppointmentsSource, AppointmentMappings, AppointmentLabelsSource, AppointmentLabelMappings, AppointmentStatusesSource, AppointmentStatusMappings);
        }
        static void Bind(SchedulerDataStorage storage, IEnumerable appointments, AppointmentMappings appointmentMappings,
            IEnumerable labels, AppointmentLabelMappings labelMappings, IEnumerable statuses, AppointmentStatusMappings statusMappings) {
            BindItems(storage.AppointmentItems, appointments, appointmentMappings);
            if (labels != null && labelMappings != null) {
                BindItems(storage.LabelItems, labels, labelMappings);
            } else if (storage.LabelItems.IsBound) {
                storage.LabelItems.Source = null;
                storage.LabelItems.FillDefaultLabels();
            }
            if (statuses != null && statusMappings != null) {
                BindItems(storage.StatusItems, statuses, statusMappings);
            } else if (storage.StatusItems.IsBound) {
                storage.StatusItems.Source = null;
                storage.StatusItems.FillDefaultStatuses();
            }
        }
        /// <summary>New mappings over the same source list make the items again.</summary>
        static void BindItems<T>(SchedulerBoundCollectionBase<T> items, IEnumerable source, MappingsBase mappings) where T : SourceObjectContainer {
            bool sameSource = ReferenceEquals(items.Source, source);
            bool newMappings = !ReferenceEquals(items.Mappings, mappings);
            items.Mappings = mappings;
            items.Source = source;
            if (sameSource && newMappings && items.IsBound)
                items.Refresh();
        }
    }
}

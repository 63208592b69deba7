// Stand-ins for the scheduler library's label and status collections (AppointmentLabelItemCollection,
// AppointmentStatusItemCollection, LabelColorCollection): that library is not served.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>Colours given to the labels in order: the first to label 0, and so on.</summary>
    public class LabelColorCollection : ObservableCollection<Color> {
        /// <summary>The colours of the default labels (None, Important, Business, ... Phone Call).</summary>
        internal static readonly Color[] DefaultColors = {
            Color.FromRgb(255, 255, 255), Color.FromRgb(255, 194, 190), Color.FromRgb(168, 213, 255), Color.FromRgb(193, 244, 156),
            Color.FromRgb(243, 228, 199), Color.FromRgb(244, 206, 147), Color.FromRgb(199, 244, 255), Color.FromRgb(207, 219, 152),
            Color.FromRgb(224, 207, 233), Color.FromRgb(141, 233, 223), Color.FromRgb(255, 247, 165)
        };
    }

    /// <summary>
    /// The appointment labels: bound ones from the data source, or else the default set, whose
    /// colours follow the storage's label colours.
    /// </summary>
    public class AppointmentLabelItemCollection : SchedulerBoundCollectionBase<AppointmentLabelItem> {
        public AppointmentLabelItemCollection(SchedulerDataStorage storage) : base(storage) { }
        protected override AppointmentLabelItem CreateItemCore(object sourceObject) {
            var item = new AppointmentLabelItem();
            item.Bind(sourceObject, Mappings);
            return item;
        }
        /// <summary>Replaces the labels with the eleven default ones, ids 0 to 10.</summary>
        internal void FillDefaultLabels() {
            if (IsBound)
                return;
            Clear();
            var names = Enum.GetNames(typeof(SchedulerStringId)).Where(x => x.StartsWith("AppointmentLabel_", StringComparison.Ordinal)).ToList();
            AddRange(names.Select((name, i) => {
                var label = new AppointmentLabelItem { Id = i, Caption = SplitWords(name.Substring("AppointmentLabel_".Length)) };
                label.SetColor(LabelColorCollection.DefaultColors[i % LabelColorCollection.DefaultColors.Length], true);
                return label;
            }).ToList());
            UpdateColors();
        }
        /// <summary>Gives each label the colour at its position in the storage's label colours, where it has none set by hand.</summary>
        internal void UpdateColors() {
            var colors = DataStorage.ActualLabelColors;
            if (colors == null || colors.Count == 0)
                return;
            for (int i = 0; i < Count && i < colors.Count; i++)
                this[i].SetColor(colors[i], true);
        }
        internal static string SplitWords(string name) {
            var sb = new System.Text.StringBuilder();
            foreach (char c in name) {
                if (char.IsUpper(c) && sb.Length > 0)
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>The appointment statuses: bound ones from the data source, or else the default set.</summary>
    public class AppointmentStatusItemCollection : SchedulerBoundCollectionBase<AppointmentStatusItem> {
        static readonly Color[] DefaultColors = { Color.White, Color.FromRgb(65, 105, 225), Color.FromRgb(135, 206, 250), Color.FromRgb(128, 0, 128), Color.FromRgb(128, 0, 0) };
        public AppointmentStatusItemCollection(SchedulerDataStorage storage) : base(storage) { }
        protected override AppointmentStatusItem CreateItemCore(object sourceObject) {
            var item = new AppointmentStatusItem();
            item.Bind(sourceObject, Mappings);
            return item;
        }
        /// <summary>Replaces the statuses with the five default ones (Free, Busy, Tentative, Working Elsewhere, Out Of Office), ids 0 to 4.</summary>
        internal void FillDefaultStatuses() {
            if (IsBound)
                return;
            Clear();
            string[] names = { nameof(SchedulerStringId.Caption_Free), nameof(SchedulerStringId.Caption_Busy), nameof(SchedulerStringId.Caption_Tentative),
                nameof(SchedulerStringId.Caption_WorkingElsewhere), nameof(SchedulerStringId.Caption_OutOfOffice) };
            AddRange(names.Select((name, i) => new AppointmentStatusItem {
                Id = i, Caption = AppointmentLabelItemCollection.SplitWords(name.Substring("Caption_".Length)), Color = DefaultColors[i]
            }).ToList());
        }
    }
}

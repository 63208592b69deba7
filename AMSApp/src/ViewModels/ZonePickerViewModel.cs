/*
 * Drives a zone check-list picker drawn over a pitch. The constructor copies the incoming groups
 * into AllItems, treats the first group's items as the zone checkboxes, and loads the pitch, its
 * items and all zones through a resolved data-access object that is disposed once loading
 * finishes. SelectAll and SelectNone flip the Checked flag on those zone items. Done merges Items
 * back into AllItems by group key and pops the page. NavigationManager must be assigned before
 * DoneCommand runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.Checkable;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public class ZonePickerViewModel : ISupportNavigationManager
    {
        /// <summary>
        /// Resolved when the field initializer runs, before the constructor body, and used to build
        /// the three lazily created commands.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();

        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Holds the Checked state that each item in the first group had at construction.
        /// </summary>
        private Dictionary<ICheckableItem, bool> _cache = new Dictionary<ICheckableItem, bool>();
        public double PitchWidth { get; set; } = 400;
        public double PitchHeight { get; set; } = 200;
        public bool PitchIsVertial { get; set; }
        public double PitchOffsetX { get; set; } = 30;
        public double PitchOffsetY { get; set; } = 30;
        public PitchItem[] PitchItems { get; set; }
        public Pitch Pitch { get; set; }
        public Zones Zones { get; set; }
        /// <summary>
        /// Read from Store on each access, so it is only valid after the constructor has assigned
        /// Store.
        /// </summary>
        public int ButtonBackgroundColor => Store.IOSAssessmentEntryAppNavBarBackgroundColor;

        public int ButtonTextColor => Store.IOSAssessmentEntryAppNavBarForeColor;
        public string OKText => _amsStrings.OK;
        public string AllText => _amsStrings.All;
        public string NoneText => _amsStrings.None;

        public SiteParametersContext Store { get; set; }

        private DbAccessLayerContainer DALContainer { get; set; }

        public RangeObservableCollection<Grouping<string, ICheckableItem>> Items { get; set; }
        public IList<Grouping<string, ICheckableItem>> AllItems { get; set; }

        private IAMSStrings _amsStrings;
        public string Title { get; set; }

        public ZonePickerViewModel(RangeObservableCollection<Grouping<string, ICheckableItem>> items, string title, SiteParametersContext store, string searchText)
        {
            _amsStrings = Resolver.Resolve<IAMSStrings>();
            Title = title;
            Items = items;
            // Each group is rebuilt with its own list, so AllItems does not share Grouping objects
            // with Items, although the item objects themselves are shared.
            AllItems = new List<Grouping<string, ICheckableItem>>(items.Select(x => new Grouping<string, ICheckableItem>(x.Key, x.ToList())));
            // The first group must exist, because Select on a null FirstOrDefault result throws
            // ArgumentNullException. Every item in it must also be a ZoneCheckableItem, otherwise
            // ToArray throws InvalidCastException.
            ZoneCheckableItems = Items.FirstOrDefault().Select(x => (ZoneCheckableItem)x).ToArray();
            _cache.Clear();
            foreach (ICheckableItem i in Items.FirstOrDefault())
                _cache[i] = i.Checked;
            Store = store;
            // The using block disposes the data-access object as soon as LoadData returns, so it
            // cannot be kept for later queries.
            using (IGADataAccess dal = Resolver.Resolve<IGADataAccess>())
            {
                LoadData(dal);
            }
        }

        public void LoadData(IGADataAccess gaDataAccess)
        {
            Pitch pitch = new Pitch();
            // Pitch id 1 is fixed. When Find reports no match, Pitch keeps its earlier value,
            // which is null on first load.
            if (PitchOrm.Find(pitch, gaDataAccess.Orm, 1, false))
            {
                Pitch = pitch;
            }

            // Uses the same fixed pitch id 1 as the pitch lookup above.
            PitchItems = GetPitchItems(gaDataAccess, 1);

            Zone[] allZones = ZoneOrm.FindAll(gaDataAccess.Orm);

            string Uom = string.Empty;
            string UomFlags = string.Empty;

            Zones = new Zones(allZones, Uom, UomFlags);
        }

        /// <summary>
        /// Wraps the single id in an array for the batch lookup and passes null as the first
        /// argument.
        /// </summary>
        public static PitchItem[] GetPitchItems(IGADataAccess dal, int pitchId)
        {
            return dal.GetPitchItemsByPitchIds(null, new int[] { pitchId });
        }

        public ICommand SelectAllCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always get the
                // same instance.
                _selectAllCommand = _selectAllCommand ?? _commandFactory.Create(s =>
                {
                    // ZoneCheckableItems holds the same objects as Items' first group, so the
                    // checkboxes shown in the list update directly.
                    ZoneCheckableItems.ForEach(x => x.Checked = true);
                });
                return _selectAllCommand;
            }
        }

        public ICommand SelectNoneCommand
        {
            get
            {
                _selectNoneCommand = _selectNoneCommand ?? _commandFactory.Create(s =>
                {
                    // Clears Checked on the same first-group zone items that SelectAllCommand
                    // sets.
                    ZoneCheckableItems.ForEach(x => x.Checked = false);
                });
                return _selectNoneCommand;
            }
        }

        private ICommand _selectAllCommand;
        private ICommand _selectNoneCommand;
        private ICommand _doneCommand;

        public ZoneCheckableItem[] ZoneCheckableItems { get; set; }

        public ICommand DoneCommand
        {
            get
            {
                // The async lambda first merges the current Items into AllItems, matching groups
                // by Key and items within a matched pair by identity, and then awaits the page
                // pop.
                _doneCommand = _doneCommand ?? _commandFactory.Create(async s =>
                {
                    AllItems.UpdateItems(Items, x => x.Key, (a, b) =>
                    {
                        b.UpdateItems(a, x => x);
                    });
                    // Dereferences NavigationManager, so it throws if the manager was never
                    // assigned.
                    await NavigationManager.GetNavigation().PopAsync();
                });
                return _doneCommand;
            }
        }
    }
}

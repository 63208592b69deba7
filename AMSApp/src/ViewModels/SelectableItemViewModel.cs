using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A list of checkable items in groups, searched by text. SelectableItemPage shows the items
    /// themselves; FilterPage shows one row per group, and a tapped group opens its items on a
    /// SelectableItemPage of its own. The items are the caller's: ticks change them directly, and
    /// Done hands the groups back through OnDone, back through OnCancel.
    /// </summary>
    public class SelectableItemViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        public delegate void DoneEventHandler(object sender, TypedEventArgs<IList<Grouping<string, ICheckableItem>>> e);

        /// <summary>
        /// A group tapped on the filter page. A handler that shows the group itself sets Handled,
        /// and the group's own item page is then not opened.
        /// </summary>
        public class ItemSelectedEventArgs : EventArgs
        {
            public Grouping<string, ICheckableItem> SelectedItem { get; private set; }
            public bool Handled { get; set; }

            public ItemSelectedEventArgs(Grouping<string, ICheckableItem> selectedItem)
            {
                SelectedItem = selectedItem;
            }
        }

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _check;
        private ICommand _doneCommand;
        private ICommand _itemSelectedCommand;
        private string _searchText = string.Empty;
        private bool _isBusy;
        private bool _okIsEnabled = true;
        private string _okText;
        private string _searchDotDotDotText;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public SiteParametersContext Store { get; set; }
        public string Title { get; set; }

        public event DoneEventHandler OnDone;
        public event DoneEventHandler OnCancel;
        public event EventHandler<ItemSelectedEventArgs> OnItemSelected;

        /// <summary>
        /// The groups shown: all of them, or while a search is typed, copies holding only the
        /// matching items.
        /// </summary>
        public RangeObservableCollection<Grouping<string, ICheckableItem>> Items { get; set; }

        /// <summary>
        /// The groups as given, whatever the search.
        /// </summary>
        public IList<Grouping<string, ICheckableItem>> AllItems { get; set; }

        public int ButtonBackgroundColor => Store.IOSAssessmentEntryAppNavBarBackgroundColor;
        public int ButtonTextColor => Store.IOSAssessmentEntryAppNavBarForeColor;
        public string SearchDotDotDotText => _searchDotDotDotText;
        public string SearchBarText => AMSStrings.SearchBar;
        public string EmptyText => AMSStrings.NoItemsFound;
        public string DoneLabel => AMSStrings.Apply;

        public bool HasItems => Items.Any(x => x.Count > 0);

        /// <summary>
        /// Group headers show when there is more than one group or the group has a name.
        /// </summary>
        public bool IsGrouped => AllItems.Count > 1 || AllItems.Any(x => !string.IsNullOrEmpty(x.Key));

        public string OKText
        {
            get { return _okText; }
            set { _okText = value; OnPropertyChanged(); }
        }

        public bool OKIsEnabled
        {
            get { return _okIsEnabled; }
            set { _okIsEnabled = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                string searchText = value ?? string.Empty;
                if (searchText != _searchText)
                {
                    _searchText = searchText;
                    OnPropertyChanged();
                    Filter();
                }
            }
        }

        public SelectableItemViewModel(RangeObservableCollection<Grouping<string, ICheckableItem>> items, string title, SiteParametersContext store)
            : this(items, title, store, null)
        {
        }

        public SelectableItemViewModel(RangeObservableCollection<Grouping<string, ICheckableItem>> items, string title, SiteParametersContext store, string searchText)
        {
            Items = items;
            AllItems = items.ToList();
            Title = title;
            Store = store;
            _okText = AMSStrings.OK;
            _searchDotDotDotText = string.IsNullOrEmpty(searchText) ? AMSStrings.SearchDotDotDot : searchText;
        }

        /// <summary>
        /// A tapped row: the select-all row sets every row of its group to its new state, a radio
        /// row becomes the only checked row of its group, any other row toggles.
        /// </summary>
        public ICommand Check
        {
            get
            {
                return _check ?? (_check = _commandFactory.Create(parameter =>
                {
                    ICheckableItem item = parameter as ICheckableItem;
                    if (item == null || !item.IsEnabled)
                        return;

                    Grouping<string, ICheckableItem> group = AllItems.FirstOrDefault(x => x.Contains(item));
                    switch (item.Type)
                    {
                        case CheckableItemType.SelectAll:
                            bool value = !item.Checked;
                            item.Checked = value;
                            if (group != null)
                            {
                                foreach (ICheckableItem other in group.Where(x => x.Type == CheckableItemType.SelectionCheckBox && x.IsEnabled))
                                {
                                    other.Checked = value;
                                }
                            }
                            break;
                        case CheckableItemType.SelectionRadioButton:
                            if (group != null)
                            {
                                foreach (ICheckableItem other in group.Where(x => x != item && x.Type == CheckableItemType.SelectionRadioButton))
                                {
                                    other.Checked = false;
                                }
                            }
                            item.Checked = true;
                            break;
                        default:
                            item.Checked = !item.Checked;
                            break;
                    }
                }));
            }
        }

        /// <summary>
        /// The search is cleared first, so the groups handed on hold every item.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                return _doneCommand ?? (_doneCommand = _commandFactory.Create(nothing =>
                {
                    if (!OKIsEnabled)
                        return;
                    SearchText = string.Empty;
                    OnDone?.Invoke(this, new TypedEventArgs<IList<Grouping<string, ICheckableItem>>>(Items));
                }));
            }
        }

        /// <summary>
        /// A group tapped on the filter page opens its items, unless a handler shows it itself.
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ?? (_itemSelectedCommand = _commandFactory.Create(async parameter =>
                {
                    Grouping<string, ICheckableItem> group = parameter as Grouping<string, ICheckableItem>;
                    if (group == null)
                        return;

                    var args = new ItemSelectedEventArgs(group);
                    OnItemSelected?.Invoke(this, args);
                    if (!args.Handled)
                    {
                        var groupModel = new SelectableItemViewModel(new RangeObservableCollection<Grouping<string, ICheckableItem>> { group }, group.Key, Store, _searchDotDotDotText);
                        DoneEventHandler handler = null;
                        handler = async (s, e) =>
                        {
                            groupModel.OnDone -= handler;
                            await NavigationManager.GetNavigation().PopAsync();
                        };
                        groupModel.OnDone += handler;
                        await NavigationManager.GetNavigation().PushAsync(groupModel, NavigationHelperMappings.Pages.SelectableItemPage);
                    }
                }));
            }
        }

        /// <summary>
        /// Leaving with back counts as cancel: the caller may put back the ticks it had.
        /// </summary>
        public void OnBack()
        {
            SearchText = string.Empty;
            OnCancel?.Invoke(this, new TypedEventArgs<IList<Grouping<string, ICheckableItem>>>(Items));
        }

        /// <summary>
        /// With no search the groups as given are shown; otherwise each group keeps the rows whose
        /// text holds the search (any case), and groups left empty drop out.
        /// </summary>
        private void Filter()
        {
            IList<Grouping<string, ICheckableItem>> shown;
            if (string.IsNullOrWhiteSpace(_searchText))
            {
                shown = AllItems;
            }
            else
            {
                string search = _searchText.Trim();
                shown = AllItems
                    .Select(g => new Grouping<string, ICheckableItem>(g.Key, g.Where(x => x.Type != CheckableItemType.SelectAll && x.Text != null && x.Text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0)))
                    .Where(g => g.Count > 0)
                    .ToList();
            }

            Items.BeginTransaction();
            Items.Clear();
            foreach (Grouping<string, ICheckableItem> group in shown)
            {
                Items.Add(group);
            }
            Items.CommitTransactionDirty();
            OnPropertyChanged(nameof(HasItems));
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

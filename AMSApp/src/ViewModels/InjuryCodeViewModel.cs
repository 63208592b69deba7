/*
 * Drives a modal picker in which the user narrows injury codes by body area, then by injury
 * category, then picks a code with a laterality, and reports the choice through ValueSelected
 * before the modal is popped. The constructor stores the code lists, fills the body-area list, and
 * either replays a preselected code or shows the initial state. View-bound commands, or a
 * SelectedValue set by the view, update the shared fields _selectedCategory1, _selectedCategory2,
 * _selectedInjuryCode and _selectedLaterality. They then rebuild the category and injury-code
 * collections from those fields and call GotoState and LoadHeadings. GotoState decides which
 * panels are visible and raises InjuryPageStateChanged, while LoadHeadings fills the heading texts
 * from the same fields. The view must assign NavigationManager and both
 * Clear...BodyManSelectedElements commands before the commands that use them run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.ViewModels
{
    public class InjuryCodeViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        public INavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Receives the chosen injury code id and the value held in _selectedLaterality when OK
        /// succeeds.
        /// </summary>
        internal delegate void ValueSelectedEventHandler(int injuryCode, int injuryCodeLaterality);

        internal event ValueSelectedEventHandler ValueSelected;

        ConsultationMedicalType _consultationMedicalType;

        /// <summary>
        /// These lists are handed in by the constructor and are only read afterwards, so they must
        /// be non-null before LoadInitialData and any command runs.
        /// </summary>
        IList<InjuryCode> _injuryCodes;
        Code[] _bodyRegions;
        Code[] _injuryCategories;

        /// <summary>
        /// Chosen body area; LoadInjuryListBox keeps only codes whose Category1 equals it.
        /// </summary>
        BodyArea _selectedCategory1;
        /// <summary>
        /// Chosen injury category; -1 means no filter, so LoadInjuryListBox accepts every Category2
        /// within the body area.
        /// </summary>
        int _selectedCategory2;
        /// <summary>
        /// At construction, a value below zero or equal to FP.UnknownId means that nothing is
        /// preselected.
        /// </summary>
        int _selectedInjuryCode;
        
        /// <summary>
        /// Passed to ValueSelected on OK; it is set from the constructor, from SelectedValue, or to
        /// 4 when an area is picked from the list.
        /// </summary>
        int _selectedLaterality;

        /// <summary>
        /// Plain auto-property that raises no PropertyChanged; the constructor sets it true and
        /// LoadInitialData sets it back to false before construction ends.
        /// </summary>
        public bool IsLoading { get; set; }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only by the InjuryPageState setter and separately from PropertyChanged, so
        /// listeners for the page state must subscribe here.
        /// </summary>
        public event PropertyChangedEventHandler InjuryPageStateChanged;
        private void OnInjuryPageStateChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            
            PropertyChangedEventHandler handler = InjuryPageStateChanged;
            if (handler != null)
            {
              
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ObservableCollection<ListControlValue> CategoryItems { get; set; }

        ListControlValue _selectedCategoryItem;
        public ListControlValue SelectedCategoryItem
        {
            get
            {
                return _selectedCategoryItem;
            }
            set
            {
                _selectedCategoryItem = value;
                OnPropertyChanged("SelectedCategoryItem");
            }
        }



        ListControlValue _selectedMedicalItem;
        public ListControlValue SelectedMedicalItem
        {
            get
            {
                return _selectedMedicalItem;
            }
            set
            {
                _selectedMedicalItem = value;
                OnPropertyChanged("SelectedMedicalItem");
            }
        }
        public ObservableCollection<ListControlValue> MedicalItems { get; set; }

        string _bodyAreaText;
        public string BodyAreaText
        {
            get
            {
                return _bodyAreaText;
            }
            set
            {
                _bodyAreaText = value;
                OnPropertyChanged("BodyAreaText");
            }
        }

        string _subCategoryText;
        public string SubCategoryText
        {
            get
            {
                return _subCategoryText;
            }
            set
            {
                _subCategoryText = value;
                OnPropertyChanged("SubCategoryText");
            }
        }

        bool _isBodyAreaVisible;
        public bool IsBodyAreaVisible
        {
            get
            {
                return _isBodyAreaVisible;
            }
            set
            {
                _isBodyAreaVisible = value;
                OnPropertyChanged("IsBodyAreaVisible");
            }
        }

        bool _isSubCategoryVisible;
        public bool IsSubCategoryVisible
        {
            get
            {
                return _isSubCategoryVisible;
            }
            set
            {
                _isSubCategoryVisible = value;
                OnPropertyChanged("IsSubCategoryVisible");
            }
        }



        bool _isCategoryVisible;
        public bool IsCategoryVisible
        {
            get
            {
                return _isCategoryVisible;
            }
            set
            {
                _isCategoryVisible = value;
                OnPropertyChanged("IsCategoryVisible");
            }
        }

        bool _isMedicalVisible;
        public bool IsMedicalVisible
        {
            get
            {
                return _isMedicalVisible;
            }
            set
            {
                _isMedicalVisible = value;
                OnPropertyChanged("IsMedicalVisible");
            }
        }

        bool _isInjuryCodeVisible;
        public bool IsInjuryCodeVisible
        {
            get
            {
                return _isInjuryCodeVisible;
            }
            set
            {
                _isInjuryCodeVisible = value;
                OnPropertyChanged("IsInjuryCodeVisible");
            }
        }

        ListControlValue _selectedInjuryCodeItem;
        public ListControlValue SelectedInjuryCodeItem
        {
            get
            {
                return _selectedInjuryCodeItem;
            }
            set
            {
                _selectedInjuryCodeItem = value;
                OnPropertyChanged("SelectedInjuryCodeItem");
            }
        }

        public ObservableCollection<ListControlValue> InjuryCodeItems { get; set; }

        BodyAreaWithLaterality _selectedValue;

        /// <summary>
        /// A non-null value immediately runs OnCategorySelected, which rebuilds both lists and
        /// moves the page to SelectCategory; null only raises PropertyChanged, which is how the
        /// other handlers clear the pick.
        /// </summary>
        public BodyAreaWithLaterality SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                OnPropertyChanged("SelectedValue");
                if (_selectedValue != null)
                {
                    OnCategorySelected(_selectedValue.Laterality, _selectedValue.BodyArea);
                }
            }
        }

        InjuryCodePageState _pageState;
        public InjuryCodePageState InjuryPageState
        {
            get
            {
                return _pageState;
            }
            set
            {
                _pageState = value;
                OnInjuryPageStateChanged("InjuryPageState");
            }
        }

        /// <summary>
        /// Resolved when the instance is created, before the constructor body runs; the commands
        /// below are created through it on first read and then cached.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();

        /// <summary>
        /// The three collections must exist before LoadInitialData fills them. Calling LoadHeadings
        /// before the lists are stored does no harm, because Loading matches none of its cases and
        /// setDefaultMedicalHeading2 is false.
        /// </summary>
        public InjuryCodeViewModel(ConsultationMedicalType consultationMedicalType, int selectedInjuryCode, int selectedLaterality, IList<InjuryCode> injuryCodes,
                                            Code[] bodyRegions, Code[] injuryCategories)
        {

            MedicalItems = new ObservableCollection<ListControlValue>();
            CategoryItems = new ObservableCollection<ListControlValue>();
            InjuryCodeItems = new ObservableCollection<ListControlValue>();
            _consultationMedicalType = consultationMedicalType;
            _selectedInjuryCode = selectedInjuryCode;
            _selectedLaterality = selectedLaterality;

            LoadHeadings(InjuryCodePageState.Loading, false);
            GotoState(InjuryCodePageState.Loading, false);
            IsLoading = true;
         
            LoadInitialData(injuryCodes, bodyRegions, injuryCategories);
        }

        void LoadInitialData(IList<InjuryCode> injuryCodes, Code[] bodyRegions, Code[] injuryCategorie)
        {
            _injuryCodes = injuryCodes;
            _bodyRegions = bodyRegions;
            _injuryCategories = injuryCategorie;

            IsLoading = false;

            LoadMedicalListBox();

            // Example: a selectedInjuryCode of -1 or FP.UnknownId opens in the Initial state with
            // every panel hidden; any other value is looked up in the code list.
            if (_selectedInjuryCode >= 0 && _selectedInjuryCode != FP.UnknownId)
                LoadPreSelectedState();
            else
                LoadInitialState();
        }

        /// <summary>
        /// Replays the selection path for the first code whose id matches; if no code has that id,
        /// nothing changes and the page stays in the Loading state set by the constructor.
        /// </summary>
        private void LoadPreSelectedState()
        {
            for (int index = 0; index < _injuryCodes.Count; index++)
            {
                if (_injuryCodes[index].InjuryCodeId == _selectedInjuryCode)
                {
                    _selectedCategory1 = (BodyArea)_injuryCodes[index].Category1;
                    // Using -1 here makes LoadInjuryListBox list every code of the body area, so
                    // foundCategories gathers all of that area's categories before the code's own
                    // Category2 is applied.
                    _selectedCategory2 = -1;

                    int[] foundCategories = new int[] { };

                    LoadInjuryListBox(ref foundCategories);
                    LoadCategoryListBox(foundCategories);

                    _selectedCategory2 = _injuryCodes[index].Category2;
                    _selectedInjuryCode = _injuryCodes[index].InjuryCodeId;

                    LoadHeadings(InjuryCodePageState.SelectInjuryCode, false);
                    GotoState(InjuryCodePageState.SelectInjuryCode, false);

                    for (int index2 = 0; index2 < InjuryCodeItems.Count; index2++)
                    {
                        ListControlValue item = InjuryCodeItems[index2];
                        if (item.Value == _selectedInjuryCode)
                        {
                            SelectedInjuryCodeItem = item;
                            break;
                        }
                    }
                    // Assigned last because the setter runs OnCategorySelected, which resets
                    // _selectedCategory2 to -1, refills InjuryCodeItems with new items and
                    // switches the page to SelectCategory.
                    SelectedValue = new BodyAreaWithLaterality() { BodyArea = _selectedCategory1, Laterality = (CodeId_InjuryLaterality)_selectedLaterality };
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds CategoryItems in the order of _injuryCategories, keeping only codes whose
        /// CodeId is in foundCategories; an empty array leaves the list empty, and the FP.UnknownId
        /// code is shown as Unspecified.
        /// </summary>
        private void LoadCategoryListBox(int[] foundCategories)
        {
            CategoryItems.Clear();
            for (int index = 0; index < _injuryCategories.Length; index++)
            {
                if (Array.IndexOf(foundCategories, _injuryCategories[index].CodeId) >= 0)
                {
                    ListControlValue controlValue = new ListControlValue();
                    controlValue.Value = _injuryCategories[index].CodeId;
                    if (_injuryCategories[index].CodeId == FP.UnknownId)
                        controlValue.Text = "Unspecified";
                    else
                        controlValue.Text = _injuryCategories[index].Text;
                    CategoryItems.Add(controlValue);
                }
            }
        }

        /// <summary>
        /// Rebuilds InjuryCodeItems from the codes that match the area and category filter, and
        /// appends each new Category2 to foundCategories, which is passed by ref because
        /// Array.Resize replaces the array. Example: matching Category2 values 5, 5, 7 with an
        /// empty array in give {5, 7} out.
        /// </summary>
        private void LoadInjuryListBox(ref int[] foundCategories)
        {
            InjuryCodeItems.Clear();
            for (int index = 0; index < _injuryCodes.Count; index++)
            {
                if (_injuryCodes[index].Category1 == (int)_selectedCategory1)
                {
                    if (_selectedCategory2 < 0 || _injuryCodes[index].Category2 == _selectedCategory2)
                    {
                        ListControlValue controlValue = new ListControlValue() { Value = _injuryCodes[index].InjuryCodeId, Text = _injuryCodes[index].Name };
                        InjuryCodeItems.Add(controlValue);
                        if (Array.IndexOf(foundCategories, _injuryCodes[index].Category2) < 0)
                        {
                            Array.Resize<int>(ref foundCategories, foundCategories.Length + 1);
                            foundCategories[foundCategories.Length - 1] = _injuryCodes[index].Category2;
                        }
                    }
                }
            }
        }

        private ICommand _medicalBoxClicked;

        public ICommand MedicalBoxClicked
        {
            get
            {
                // Executes both Clear commands, which throws a NullReferenceException if the view
                // has not assigned them, then shows only the medical list.
                _medicalBoxClicked = _medicalBoxClicked ?? _commandFactory.Create((check) =>
                {
                    ClearFrontBodyManSelectedElements.Execute(null);
                    ClearBackBodyManSelectedElements.Execute(null);
                    GotoState(InjuryCodePageState.SelectMedicalArea,false);
                    LoadHeadings(InjuryCodePageState.SelectMedicalArea,false);
                   });
                return _medicalBoxClicked;
            }
        }
        public ICommand HighlightOppositeBodyPartFront { get; set; }
        public ICommand HighlightOppositeBodyPartBack { get; set; }

        /// <summary>
        /// Assigned by the view; MedicalBoxClicked and ResetCommand execute both, so both must be
        /// set before those commands run.
        /// </summary>
        public ICommand ClearBackBodyManSelectedElements { get; set; }
        public ICommand ClearFrontBodyManSelectedElements { get; set; }
        private ICommand _injurySelectedCommand;

        public ICommand InjurySelectedCommand
        {
            get
            {
                _injurySelectedCommand = _injurySelectedCommand ?? _commandFactory.Create((check) =>
                {
                    InjuryCodesListBox_SelectionChanged();
                });
                return _injurySelectedCommand;
            }
        }

        private ICommand _categorySelectedCommand;

        public ICommand CategorySelectedCommand
        {
            get
            {
                _categorySelectedCommand = _categorySelectedCommand ?? _commandFactory.Create((check) =>
                {
                    CategoryListBox_SelectionChanged();
                });
                return _categorySelectedCommand;
            }
        }

        /// <summary>
        /// Records the chosen code and refreshes the headings for CompletedSelection, but calls no
        /// GotoState, so panel visibility and InjuryPageState stay as they were; a null selection
        /// changes nothing.
        /// </summary>
        private void InjuryCodesListBox_SelectionChanged()
        {
            if (SelectedInjuryCodeItem != null)
            {
                _selectedInjuryCode = SelectedInjuryCodeItem.Value;
                LoadHeadings(InjuryCodePageState.CompletedSelection, false);
            }
        }

        /// <summary>
        /// With no category item selected, _selectedCategory2 keeps its previous value. The injury
        /// list is then refiltered by area and category, but the category list is not rebuilt, so
        /// the collected foundCategories is discarded.
        /// </summary>
        private async void CategoryListBox_SelectionChanged()
        {
            if (SelectedCategoryItem != null)
                _selectedCategory2 = SelectedCategoryItem.Value;

            int[] foundCategories = new int[] { };
            LoadInjuryListBox(ref foundCategories);
         
            GotoState(InjuryCodePageState.SelectInjuryCode, false);
            LoadHeadings(InjuryCodePageState.SelectInjuryCode, false);
        }

        private ICommand _medicalSelectedCommand;

        public ICommand MedicalSelectedCommand
        {
            get
            {
                _medicalSelectedCommand = _medicalSelectedCommand ?? _commandFactory.Create((check) =>
                {
                    SelectMedicalListBoxItem();
                });
                return _medicalSelectedCommand;
            }
        }

        private async void SelectMedicalListBoxItem()
        {
            // Clearing SelectedValue drops any body-area pick made elsewhere without triggering
            // OnCategorySelected.
            SelectedValue = null;

            try
            {
                // With no item selected, both categories keep their old values and the lists below
                // are rebuilt from them.
                if (SelectedMedicalItem != null)
                {
                    _selectedCategory1 = (BodyArea)SelectedMedicalItem.Value;
                    _selectedCategory2 = -1;
                }
            }
            catch (Exception exception)
            {
                await NavigationManager.GetDialog().DisplayAlert("Error", exception.Message, "OK");
            }

            int[] foundCategories = new int[] { };

            LoadInjuryListBox(ref foundCategories);
            LoadCategoryListBox(foundCategories);

            // Picks made from this list always use the fixed laterality value 4.
            _selectedLaterality = 4;
            // GotoState must run before LoadHeadings, because it resets IsSubCategoryVisible to
            // false and LoadHeadings with true turns it back on with the Unspecified heading.
            // Passing true also hides the category list and shows the injury codes directly.
            GotoState(InjuryCodePageState.SelectCategory, true);
            LoadHeadings(InjuryCodePageState.SelectCategory, true);
        }

        /// <summary>
        /// Runs once, from LoadInitialData, and appends without clearing; only regions whose CodeId
        /// is above 118 are listed.
        /// </summary>
        private void LoadMedicalListBox()
        {
            for (int index = 0; index < _bodyRegions.Length; index++)
            {
                if (_bodyRegions[index].CodeId > 118)
                {
                    ListControlValue controlValue = new ListControlValue() { Value = _bodyRegions[index].CodeId, Text = _bodyRegions[index].Text };
                    MedicalItems.Add(controlValue);
                }
            }
        }

        private void LoadInitialState()
        {
            LoadHeadings(InjuryCodePageState.Initial, false);
            GotoState(InjuryCodePageState.Initial, false);
        }
        /// <summary>
        /// Fills the heading texts from the shared selection fields, and only overwrites a text
        /// when a matching code is found, so otherwise the earlier text stays. Example: for
        /// SelectCategory only BodyAreaText is looked up, and SubCategoryText changes only when
        /// setDefaultMedicalHeading2 is true.
        /// </summary>
        void LoadHeadings(InjuryCodePageState pageState, bool setDefaultMedicalHeading2)
        {
            switch (pageState)
            {
                case InjuryCodePageState.SelectCategory:
                case InjuryCodePageState.SelectInjuryCode:
                case InjuryCodePageState.CompletedSelection:
                    for (int i = 0; i < _bodyRegions.Length; i++)
                    {
                        if (_bodyRegions[i].CodeId == (int)_selectedCategory1)
                        {
                            BodyAreaText = _bodyRegions[i].Text;
                            break;
                        }
                    }

                    break;
            }

            if (setDefaultMedicalHeading2)
            {
                // This branch also makes the sub-category heading visible, which is otherwise left
                // to GotoState.
                IsSubCategoryVisible = true;
                SubCategoryText = "Unspecified";
            }
            else
            {
                switch (pageState)
                {
                    case InjuryCodePageState.SelectInjuryCode:
                    case InjuryCodePageState.CompletedSelection:
                        for (int i = 0; i < _injuryCategories.Length; i++)
                        {
                            if (_injuryCategories[i].CodeId == _selectedCategory2)
                            {
                                if (_injuryCategories[i].CodeId == FP.UnknownId)
                                    SubCategoryText = "Unspecified";
                                else
                                    SubCategoryText = _injuryCategories[i].Text;
                                break;
                            }
                        }

                        break;
                }
            }
            switch (pageState)
            {
                case InjuryCodePageState.CompletedSelection:
                    for (int index = 0; index < _injuryCodes.Count; index++)
                    {
                        if (_injuryCodes[index].InjuryCodeId == _selectedInjuryCode)
                        {
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides all five panels before raising InjuryPageStateChanged and only then shows the ones
        /// for the new state, so a handler of that event sees every flag false. CompletedSelection
        /// has no case here and would reach the throw, so callers pass it only to LoadHeadings.
        /// </summary>
        private void GotoState(InjuryCodePageState state, bool skipToInjuryCodeIfMedical)
        {
            IsBodyAreaVisible = false;
            IsSubCategoryVisible = false;
            IsCategoryVisible = false;
            IsMedicalVisible = false;
            IsInjuryCodeVisible = false;
            InjuryPageState = state;

            switch (state)
            {
                case InjuryCodePageState.SelectCategory:
                    IsBodyAreaVisible = true;
                    IsCategoryVisible = true;
                    // Set only by the medical-list path, it shows the injury codes in place of the
                    // category list.
                    if (skipToInjuryCodeIfMedical)
                    {
                        IsInjuryCodeVisible = true;
                        IsCategoryVisible = false;
                    }
                    break;
                case InjuryCodePageState.SelectMedicalArea:
                    IsMedicalVisible = true;
                    break;
                case InjuryCodePageState.SelectInjuryCode:
                    IsBodyAreaVisible = true;
                    IsSubCategoryVisible = true;
                    IsInjuryCodeVisible = true;
                    break;
                case InjuryCodePageState.Loading:
                case InjuryCodePageState.Initial:
                    break;
                default:
                    throw new InvalidOperationException("Unexpected state=" + state);
            }
        }

        private ICommand _okCommand;

        public ICommand OKCommand
        {
            get
            {
                _okCommand = _okCommand ?? _commandFactory.Create((check) =>
                {
                    OnOK();
                });
                return _okCommand;
            }
        }

        private ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? _commandFactory.Create((check) =>
                {
                    OnCancel();
                   });
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Without a selected code it shows an alert and keeps the modal open. Otherwise it reports
        /// the selected item's Value, not _selectedInjuryCode, together with _selectedLaterality,
        /// and then closes.
        /// </summary>
        async void OnOK()
        {
            if (SelectedInjuryCodeItem == null)
            {
                await NavigationManager.GetDialog().DisplayAlert(null, "Please select an injury code", _amsStrings.OK);
                return;
            }

            if (ValueSelected != null)
            {
                ValueSelected(SelectedInjuryCodeItem.Value, _selectedLaterality);
            }

            Close();
        }

        /// <summary>
        /// Closes without raising ValueSelected.
        /// </summary>
        void OnCancel()
        {
            Close();
        }

        /// <summary>
        /// Because this is async void, callers do not wait for the modal to pop, and an exception
        /// from the navigation call does not reach them.
        /// </summary>
        async void Close()
        {
            await NavigationManager.GetNavigation().PopModalFormSheetAsync();
        }

        private ICommand _resetCommand;

        public ICommand ResetCommand
        {
            get
            {
                _resetCommand = _resetCommand ?? _commandFactory.Create((check) =>
                {
                    OnReset();
                    ClearFrontBodyManSelectedElements.Execute(null);
                    ClearBackBodyManSelectedElements.Execute(null);
                });
                return _resetCommand;
            }
        }

        private ICommand _selectMedicalCommand;

        public ICommand SelectMedicalCommand
        {
            get
            {
                _selectMedicalCommand = _selectMedicalCommand ?? _commandFactory.Create((check) =>
                {
                    OnSelectMedical();
                });
                return _selectMedicalCommand;
            }
        }

        /// <summary>
        /// Unlike MedicalBoxClicked, this neither executes the Clear commands nor updates the
        /// headings.
        /// </summary>
        private void OnSelectMedical()
        {
            SelectedValue = null;
            GotoState(InjuryCodePageState.SelectMedicalArea,false);
        }

        /// <summary>
        /// Drops the category filter and SelectedValue and hides every panel. _selectedCategory1,
        /// the built lists and the heading texts stay as they were, because LoadHeadings with
        /// Initial matches none of its cases.
        /// </summary>
        private void OnReset()
        {
            _selectedCategory2 = -1;
            SelectedValue = null;
          
            LoadHeadings(InjuryCodePageState.Initial, false);
            GotoState(InjuryCodePageState.Initial, false);
        }

        /// <summary>
        /// Called only from the SelectedValue setter, so SelectedValue is non-null here; it starts
        /// a fresh pick for the given area with no category filter.
        /// </summary>
        private void OnCategorySelected(CodeId_InjuryLaterality laterality, BodyArea bodyArea)
        {
            _selectedCategory1 = bodyArea;
            _selectedCategory2 = -1;

            int[] foundCategories = new int[] { };

            // When both BodyArea and Laterality are zero, foundCategories starts with the
            // BodyAreas values as ints, so LoadCategoryListBox also keeps categories whose CodeId
            // equals one of them; otherwise it starts empty.
            if (SelectedValue.BodyArea == 0 && SelectedValue.Laterality == 0)
            {
                var _bodyAreas = SelectedValue.BodyAreas;
                foundCategories = new int[_bodyAreas.Length];
                for (int index = 0; index < _bodyAreas.Length; index++)
                {
                    var _bodyArea = _bodyAreas[index];
                    foundCategories[index] = (int)_bodyArea;
                }
            }

            LoadInjuryListBox(ref foundCategories);
            LoadCategoryListBox(foundCategories);
            _selectedLaterality = (int)laterality;

            // GotoState gets false here, so the category list is shown instead of skipping
            // straight to the injury codes.
            GotoState(InjuryCodePageState.SelectCategory, false);
            LoadHeadings(InjuryCodePageState.SelectCategory, false);
        }

        private ICommand _hoverBodyPart;

        public ICommand HoverBodyPart
        {
            get
            {
                _hoverBodyPart = _hoverBodyPart ?? _commandFactory.Create((check) => {  });
                return _hoverBodyPart;
            }
        }

        private ICommand _leaveBodyPart;

        public ICommand LeaveBodyPart
        {
            get
            {
                _leaveBodyPart = _leaveBodyPart ?? _commandFactory.Create((check) => {   });
                return _leaveBodyPart;
            }
        }
    
        
        private void OnHoverBodyPart(int foundIndex, CodeId_InjuryLaterality laterality, BodyArea bodyArea)
        {
        }

        private void OnLeaveBodyPart(int foundIndex, CodeId_InjuryLaterality laterality, BodyArea bodyArea)
        {
        }
    }
}

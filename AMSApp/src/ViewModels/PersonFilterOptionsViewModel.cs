/*
 * Lets the user change person filter options on a private copy, offering only the choices the
 * store and the caller allow. The constructor reads groups, show modes and, with assessment
 * filters on, layouts in one DAL. It preselects the entries matching the given options, or else
 * the first, then loads roles and creators. Changing the show mode reloads roles and changing the
 * layout reloads creators, and each keeps the current pick while it is still offered. DoneCommand
 * copies the options again, writes the picks into it with -1 for none, and raises
 * PersonFilterOptionsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Edits a copy of person filter options: group, athletes or staff (show mode), role, current
    /// group members only and users in no groups; with the assessment filters also creator, layout
    /// and date range. Done hands the edited copy to PersonFilterOptionsChanged.
    /// </summary>
    public class PersonFilterOptionsViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        public delegate void PersonFilterOptionsChangedEventHandler(object sender, PersonFiltersEventArgs e);

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _doneCommand;
        /// <summary>
        /// The working copy; the two checkboxes write straight into it, and Done copies it once
        /// more so later edits don't reach an options object already handed out.
        /// </summary>
        private PersonFilterOptions _options;
        private IList<AssessmentDefaultShowMode> _availableShowModes;
        private IList<int> _availableRoleIds;
        private SiteParametersContext _store;
        private IList<IListItem> _roles;
        private IList<IListItem> _creators;
        private IListItem _selectedGroup;
        private IListItem _selectedRoleType;
        private IListItem _selectedRole;
        private IListItem _selectedCreator;
        private IListItem _selectedLayout;
        private DateTime _fromDate;
        private DateTime _toDate;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; private set; }

        public event PersonFilterOptionsChangedEventHandler PersonFilterOptionsChanged;

        public string FilterText => AMSStrings.Filter;
        public string DoneText => AMSStrings.Done;
        public string GroupText => AMSStrings.Group;
        public string AthletesOrStaffText => AMSStrings.AthletesOrStaff;
        public string RoleText => AMSStrings.Role;
        public string CurrentGroupMembersOnlyText => AMSStrings.CurrentGroupMembersOnly;
        public string IncludeUsersInNoGroupsText => AMSStrings.IncludeUsersInNoGroups;
        public string CreatorText => AMSStrings.Creator;
        public string LayoutText => AMSStrings.Layout;

        /// <summary>
        /// Creator, layout and dates filter assessments, so they show only where assessments are
        /// listed.
        /// </summary>
        public bool ShowAssessmentFilters { get; private set; }

        public IList<IListItem> Groups { get; private set; }
        public IList<ListControlValue> RoleTypes { get; private set; }
        public IList<IListItem> Layouts { get; private set; }

        public IList<IListItem> Roles
        {
            get { return _roles; }
            private set { _roles = value; OnPropertyChanged(); }
        }

        public IList<IListItem> Creators
        {
            get { return _creators; }
            private set { _creators = value; OnPropertyChanged(); }
        }

        public IListItem SelectedGroup
        {
            get { return _selectedGroup; }
            set { _selectedGroup = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A new show mode offers only its own roles, and a role outside them is cleared.
        /// </summary>
        public IListItem SelectedRoleType
        {
            get { return _selectedRoleType; }
            set
            {
                _selectedRoleType = value;
                OnPropertyChanged();
                if (value != null)
                {
                    // The role picked so far is passed on so LoadRoles keeps it when the new show
                    // mode still offers it; with none picked, -1 selects All roles.
                    LoadRoles((AssessmentDefaultShowMode)value.Value, _selectedRole == null ? -1 : _selectedRole.Value);
                }
            }
        }

        public IListItem SelectedRole
        {
            get { return _selectedRole; }
            set { _selectedRole = value; OnPropertyChanged(); }
        }

        public IListItem SelectedCreator
        {
            get { return _selectedCreator; }
            set { _selectedCreator = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A chosen layout offers the creators of its assessments only.
        /// </summary>
        public IListItem SelectedLayout
        {
            get { return _selectedLayout; }
            set
            {
                _selectedLayout = value;
                OnPropertyChanged();
                if (value != null && ShowAssessmentFilters)
                {
                    // Creators are reloaded only with assessment filters on; the current creator
                    // stays picked if the new layout's list still has it.
                    LoadCreators(value.Value, _selectedCreator == null ? -1 : _selectedCreator.Value);
                }
            }
        }

        public bool CurrentGroupMembersOnly
        {
            get { return _options.CurrentGroupMembersOnly; }
            set { _options.CurrentGroupMembersOnly = value; OnPropertyChanged(); }
        }

        public bool IncludeUsersInNoGroups
        {
            get { return _options.IncludeUsersInNoGroups; }
            set { _options.IncludeUsersInNoGroups = value; OnPropertyChanged(); }
        }

        public DateTime FromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; OnPropertyChanged(); }
        }

        public DateTime ToDate
        {
            get { return _toDate; }
            set { _toDate = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// availableRoleIds, when given, limits the roles offered (null: every role of the show
        /// mode). The options are copied; the caller's stay as they are until Done.
        /// </summary>
        public PersonFilterOptionsViewModel(DbAccessLayerContainer dalContainer, PersonFilterOptions options, IList<AssessmentDefaultShowMode> availableShowModes, bool showAssessmentFilters, IList<int> availableRoleIds)
        {
            DALContainer = dalContainer;
            ShowAssessmentFilters = showAssessmentFilters;
            _availableRoleIds = availableRoleIds;
            _store = dalContainer.UserContext.GetStore();
            // A null or empty list falls back to every show mode the store offers, which both
            // GetShowModeItems and LoadRoles then use.
            _availableShowModes = availableShowModes != null && availableShowModes.Count > 0 ? availableShowModes : AssessmentHelper.GetShowModes(_store);
            // Copying here keeps the checkbox bindings, which write into _options, away from the
            // caller's object.
            _options = Copy(options);

            // The date pickers need real dates: an unset bound shows today.
            _fromDate = _options.FromDate == FP.UnknownDate ? DateTime.Now.Date : _options.FromDate;
            _toDate = _options.ToDate == FP.UnknownDate ? DateTime.Now.Date : _options.ToDate;

            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                Groups = GroupHelper.GetGroupListItems(AMSStrings, SelectPersonViewModel.GetVisibleGroups(dal, DALContainer.UserContext, _store), DALContainer.Preferences.GetStoredSiteId(), true);
                // The backing fields are set directly, not through the properties, so the
                // SelectedRoleType and SelectedLayout setters don't reload while this DAL is open;
                // the loads follow after it. An id not in the list falls back to the first entry,
                // or to null when the list is empty.
                _selectedGroup = Groups.FirstOrDefault(x => x.Value == _options.GroupId) ?? Groups.FirstOrDefault();

                RoleTypes = PersonFilterOptions.GetShowModeItems(_store, AMSStrings, _availableShowModes);
                _selectedRoleType = RoleTypes.FirstOrDefault(x => x.Value == (int)_options.ShowMode) ?? RoleTypes.FirstOrDefault();

                if (ShowAssessmentFilters)
                {
                    // Only assessment layouts with wizards that are visible on the assessments
                    // menu are offered.
                    IList<Layout> layouts = dal.GetLayoutsWithWizards(new[] { LayoutType.Assessment }).Where(x => x.IsVisibleOnAssessmentsMenu).ToList();
                    Layouts = LayoutHelper.GetListItems(AMSStrings, layouts);
                }
                else
                {
                    Layouts = new List<IListItem>();
                }
                _selectedLayout = Layouts.FirstOrDefault(x => x.Value == _options.LayoutId) ?? Layouts.FirstOrDefault();
            }

            if (_selectedRoleType != null)
            {
                // The options' own role id is kept when the show mode offers it.
                LoadRoles((AssessmentDefaultShowMode)_selectedRoleType.Value, _options.RoleId);
            }
            else
            {
                Roles = new List<IListItem>();
            }

            if (ShowAssessmentFilters)
            {
                // With no layout, -1 is passed as the layout id.
                LoadCreators(_selectedLayout == null ? -1 : _selectedLayout.Value, _options.CreatorId);
            }
            else
            {
                Creators = new List<IListItem>();
            }
        }

        public ICommand DoneCommand
        {
            get
            {
                return _doneCommand ?? (_doneCommand = _commandFactory.Create(nothing =>
                {
                    // Starting from a fresh copy carries over what this page doesn't edit, such as
                    // SearchText, along with the two checkbox values.
                    PersonFilterOptions result = Copy(_options);
                    result.GroupId = SelectedGroup == null ? -1 : SelectedGroup.Value;
                    // With no show mode picked, the copied ShowMode stays as it was.
                    if (SelectedRoleType != null)
                    {
                        result.ShowMode = (AssessmentDefaultShowMode)SelectedRoleType.Value;
                    }
                    result.RoleId = SelectedRole == null ? -1 : SelectedRole.Value;
                    // Without assessment filters, layout, creator and dates stay as the caller had
                    // them.
                    if (ShowAssessmentFilters)
                    {
                        result.LayoutId = SelectedLayout == null ? -1 : SelectedLayout.Value;
                        result.CreatorId = SelectedCreator == null ? -1 : SelectedCreator.Value;
                        // Both dates are written whenever assessment filters are on, so a bound
                        // that was unset and shown as today comes back as today's date.
                        result.FromDate = FromDate.Date;
                        result.ToDate = ToDate.Date;
                    }
                    PersonFilterOptionsChanged?.Invoke(this, new PersonFiltersEventArgs(result));
                }));
            }
        }

        /// <summary>
        /// "All roles" (-1) and the roles of the show mode, by name.
        /// </summary>
        private void LoadRoles(AssessmentDefaultShowMode showMode, int selectedRoleId)
        {
            // The All entry comes first, so roles is never empty and roles[0] is always a valid
            // fallback; for example, a role id 7 that the new show mode doesn't offer falls back
            // to All roles (-1).
            var roles = new List<IListItem> { new ListControlValue(AMSStrings.All + " " + AMSStrings.Roles, -1) };
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                // The role ids allowed for the user's role under this show mode, narrowed by the
                // available show modes and role ids.
                HashSet<int> roleIds = SelectAssessmentViewModel.GetFilterRoleIds(dal, DALContainer.UserContext.Role, showMode, _availableShowModes, _availableRoleIds);
                // Every role is read and then filtered in memory against that set, sorted by name.
                roles.AddRange(RoleOrm.FindAll(dal.Orm).Where(x => roleIds.Contains(x.RoleId)).OrderBy(x => x.Name).Select(x => new ListControlValue(x.Name, x.RoleId)));
            }
            Roles = roles;
            SelectedRole = roles.FirstOrDefault(x => x.Value == selectedRoleId) ?? roles[0];
        }

        private void LoadCreators(int layoutId, int selectedCreatorId)
        {
            IList<IListItem> creators;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                creators = AssessmentHelper.GetCreatorListItems(dal, layoutId);
            }
            Creators = creators;
            // If GetCreatorListItems returns an empty list, SelectedCreator becomes null and Done
            // writes -1.
            SelectedCreator = creators.FirstOrDefault(x => x.Value == selectedCreatorId) ?? creators.FirstOrDefault();
        }

        private static PersonFilterOptions Copy(PersonFilterOptions options)
        {
            // A field-by-field copy: a property added to PersonFilterOptions but not here is lost,
            // both at the constructor's copy and again at Done.
            return new PersonFilterOptions
            {
                CurrentGroupMembersOnly = options.CurrentGroupMembersOnly,
                IncludeUsersInNoGroups = options.IncludeUsersInNoGroups,
                SearchText = options.SearchText,
                GroupId = options.GroupId,
                ShowMode = options.ShowMode,
                RoleId = options.RoleId,
                CreatorId = options.CreatorId,
                LayoutId = options.LayoutId,
                FromDate = options.FromDate,
                ToDate = options.ToDate
            };
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

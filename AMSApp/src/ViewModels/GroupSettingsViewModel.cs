/*
 * Backs a screen where the user picks which standard groups to sync for assessment entry, storing
 * the choice as a person preference. The constructor loads every visible standard group, puts
 * favourites first, and checks those already saved; `_allItems` keeps that full list while `Items`
 * holds only what matches `SearchText`. Item check changes and the `SelectAll` flag keep each
 * other in step through `item_PropertyChanged` and `_ignoreChanged`. `Save` writes the checked
 * ids, queues the preference for upload and pops the page; popping unhooks item handlers.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
	public class GroupSettingsViewModel : INotifyPropertyChanged, Helpers.ISupportNavigationManager, Helpers.ISupportPopped
	{
		IAMSStrings _amsStrings = Helpers.Resolver.Resolve< IAMSStrings>();
		public Helpers.INavigationManager NavigationManager { get; set; }
		public DbAccessLayerContainer DALContainer { get; set;}
		
		private string _searchText;
		public string SearchText
		{
			get
			{
				return _searchText;
			}
			set
			{
				_searchText = value;
				// Each assignment rebuilds the visible list right away.
				Filter();
			}
		}
		public string SearchBarText
		{
			get
			{
				return _amsStrings.SearchBar;
			}
		}
		/// <summary>
		/// Copies matching items from `_allItems` back into `Items` by case-insensitive substring
		/// match on `Text`; a null or empty search shows every item, e.g. "mat" keeps "Maths 7A".
		/// </summary>
		void Filter()
		{
			if (Items != null)
			{
				Items.BeginTransaction();
				Items.Clear();
				foreach (var item in _allItems)
				{
					if (string.IsNullOrEmpty(_searchText) || item.Text.IndexOf(_searchText, StringComparison.OrdinalIgnoreCase) >= 0)
						Items.Add(item);
				}
				Items.CommitTransaction();
			}
		}
		public string SearchDotDotDotText
		{
			get
			{
				return _amsStrings.SearchDotDotDot;
			}
		}
		public string CancelText
		{
			get
			{
				return _amsStrings.Cancel;
			}
		}
		public string SelectAllText
		{
			get
			{
				return _amsStrings.SelectAll;
			}
		}
		public string GroupsText
		{
			get
			{
				return _amsStrings.Groups;
			}
		}
		public string SaveText
		{
			get
			{
				return _amsStrings.Save;
			}
		}
		
		ICommand _saveCommand;
		Helpers.ICommandFactory _commandFactory = Helpers.Resolver.Resolve<Helpers.ICommandFactory>();
		public ICommand SaveCommand
		{
			get
			{
				// Created on first access and cached, so bindings always get the same command
				// instance.
				_saveCommand = _saveCommand ?? _commandFactory.Create(async s =>
				{
					await Save();
				}
			   );

				return _saveCommand;
			}
		}
		async Task Save()
		{
			using (var dal = DALContainer.OpenDAL())
			{
				// Reads `_allItems`, not `Items`, so checked groups hidden by the current search
				// are still saved; an empty list is read back by the constructor as `SelectAll`.
				var ids = _allItems.Where(x=> x.Checked).Select(x => x.Value ).ToList();
				var userContext = DALContainer.UserContext;
				var pref = new PersonPreferenceHelper(dal, userContext);
				pref.SetInt32CSVArray( FenlaNor.AMS.Metadata.PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds, ids);
				// Queued for upload, so the next sync does not bring back the server's copy.
				var preference = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, FenlaNor.AMS.Metadata.PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);
				if (preference != null)
					SyncParams.WritePendingUpload(dal, preference.RecordData);
				// Runs after the upload is queued so both changes go out in the same save.
				DALContainer.Manager.SaveWithoutWaitingToComplete();
				await NavigationManager.GetNavigation().PopAsync();
			}
		}

		ICommand _cancelCommand;
		public ICommand CancelCommand
		{
			get
			{
				_cancelCommand = _cancelCommand ?? _commandFactory.Create(async s => await NavigationManager.GetNavigation().PopAsync());
				return _cancelCommand;
			}
		}

		ICommand _selectAllCheckedCommand;
		public ICommand SelectAllCheckedCommand
		{
			get
			{
				_selectAllCheckedCommand = _selectAllCheckedCommand ?? _commandFactory.Create(s =>
				{
					// `_ignoreChanged` is true only while `item_PropertyChanged` raises the
					// `SelectAll` notification, so a toggle caused by item changes does not
					// rewrite the items.
					if (!_ignoreChanged)
						ChangeSelectAll(SelectAll);
				}
			   );

				return _selectAllCheckedCommand;
			}
		}
		
		public Helpers.RangeObservableCollection<GroupListItem> Items { get; set; }
		bool _selectAll = false;
		/// <summary>
		/// True means no specific group is chosen, which is also how an empty saved list is shown.
		/// </summary>
		public bool SelectAll
		{
			get
			{
				return _selectAll;
			}
			set
			{
				_selectAll = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Sets every visible item to the opposite of the flag, so turning `SelectAll` on clears
		/// all checks. The handler is detached around each write so these changes do not feed back
		/// into `SelectAll`; items hidden by the search are left as they are.
		/// </summary>
		void ChangeSelectAll(bool selectAll)
		{
			foreach (var item in Items)
			{
				item.PropertyChanged -= item_PropertyChanged;
				item.Checked = !selectAll;
				item.PropertyChanged += item_PropertyChanged;
			}
		}

		public bool ShowGroupSelection
		{
			get
			{
				return Items.Count > 0;
			}
		}

		public GroupSettingsViewModel(FenlaNor.AMS.App.DbAccessLayerContainer dalContainer)
		{
			DALContainer = dalContainer;
			using ( IAppDataAccess dal = dalContainer.OpenDAL())
			{
				// Needs an open DAL, so this is read inside the using block.
				var pref = new PersonPreferenceHelper(dal, dalContainer.UserContext);
				var selectedGroups = pref.GetInt32CSVArray(FenlaNor.AMS.Metadata.PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);

				var favouriteGroupIds = GetFavouriteGroupIds(pref);

				var store = DALContainer.UserContext.GetStore();

				// Loads standard groups with past and future groups and descendants included; the
				// store's asset ids decide which restricted or sensitive groups can be seen.
				var allGroups = dal.GetCommonGroups(dalContainer.UserContext.ToRoleMember(), store, null, new GetCommonGroupsParams
				{
					ActiveOnly = false,
					IncludePastGroups = true,
					IncludeFutureGroups = true,
					RequireMembershipToday = false,
					GroupTypes = new FenlaNor.AMS.Core.CodeId_GroupType[] { FenlaNor.AMS.Core.CodeId_GroupType.Standard },
					IncludeRestricedMembership = false,
					IncludeAncestors = false,
					IncludeDescendants = true,
					GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
					GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
					CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
					GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember
				});

				var groups = GetSortedGroups(allGroups, favouriteGroupIds);

				if (selectedGroups.Count == 0)
				{
					SelectAll = true;
				}

				Items = new Helpers.RangeObservableCollection<GroupListItem>(
				   groups.Select(x => new GroupListItem(x)).ToList()
				);
				_allItems = Items.ToList();
				// The handler is attached after `Checked` is set, so loading the saved selection
				// does not change `SelectAll`.
				foreach (var item in Items)
				{
					if (selectedGroups.Contains(item.Value))
					{
						item.Checked = true;
					}
					item.PropertyChanged += item_PropertyChanged;
				}
			}
		}

		public static IList<FenlaNor.AMS.Metadata.Group> GetSortedGroups(IList<FenlaNor.AMS.Metadata.Group> groups, IList<int> favouriteGroupIds)
		{
			return GetSortedGroups(groups, favouriteGroupIds, x=> x.Name, x=> x.GroupId);
		}
		/// <summary>
		/// Sorts by name, then returns favourites followed by the rest, each part keeping name
		/// order. Example: B(1), A(2), C(3) with favourites {3} gives C, A, B.
		/// </summary>
		public static List<T> GetSortedGroups<T>(IList<T> groups, IList<int> favouriteGroupIds, Func<T, string> getName, Func<T, int> getId)
		{
			var ret = new List<T>();
			groups = groups.OrderBy(x => getName(x)).ToList();
			foreach (var g in groups)
			{
				if (favouriteGroupIds.Contains(getId(g)))
				{
					ret.Add(g);
				}
			}

			foreach (var g in groups)
			{
				if (!favouriteGroupIds.Contains(getId(g)))
				{
					ret.Add(g);
				}
			}

			return ret;
		}

		/// <summary>
		/// Parses a '~'-separated id string with empty entries dropped, so "12~~7" gives [12, 7]; a
		/// non-numeric entry makes `int.Parse` throw.
		/// </summary>
		public static IList<int> GetFavouriteGroupIds(IPersonPreferenceHelper prefs)
		{
			var favouriteGroupIds = new List<int>();
			var favouriteGroupsStr = prefs.GetString(FenlaNor.AMS.Metadata.PreferenceStringIds.Favourite_Groups);
			if (!string.IsNullOrEmpty(favouriteGroupsStr))
			{
				foreach (var favouriteGroupStr in favouriteGroupsStr.Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries))
				{
					favouriteGroupIds.Add(int.Parse(favouriteGroupStr, CultureInfo.InvariantCulture));
				}
			}
			return favouriteGroupIds;
		}

		System.Collections.Generic.IList<GroupListItem> _allItems;
		bool _ignoreChanged = false;
		/// <summary>
		/// Checks only visible items: if `SelectAll` is on and any item is checked it turns off; if
		/// it is off and nothing is checked it turns back on.
		/// </summary>
		void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			bool anyItemSelected = false;
			foreach (var item in Items)
			{
				if (item.Checked)
				{
					anyItemSelected = true;
					break;
				}
			}
			_ignoreChanged = true;
			if (_selectAll && anyItemSelected)
			{
				_selectAll = false;
				OnPropertyChanged(nameof(SelectAll));
			}
			else
			if (!_selectAll && !anyItemSelected)
			{
				_selectAll = true;
				OnPropertyChanged(nameof(SelectAll));
			}
			_ignoreChanged = false;
		}
		
		/// <summary>
		/// Called from `OnPopped` to detach handlers from the items in `Items` when the page leaves
		/// the navigation stack.
		/// </summary>
		public void Dispose()
		{
			if (Items != null)
			{
				foreach (var item in Items)
				{
					item.PropertyChanged -= item_PropertyChanged;
				}
			}
		}

		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
	            handler(this, new PropertyChangedEventArgs(propertyName));
		}
		public void OnPopped()
		{
			Dispose();
		}
		public event PropertyChangedEventHandler PropertyChanged;
		
	}
}

/*
 * Builds the app's main menu for one user from site settings in the store, app capabilities in
 * appInfo and per-user preferences read through PersonPreferenceDataAccess. GetMenuItems decides
 * which items appear and is the base for GetSortedMenuItems and GetDefaultMenuItem.
 * GetSortedMenuItems reorders them by per-item sort preferences. GetDefaultMenuItem picks the
 * start item. GetMenuItemText gives each item its label. CanAccessMatchScorecard and
 * CanAccessMatchCentre are shared by the menu and the match pages, so changing them changes both.
 */
using DalneTor.GameAnalysis;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.AMSData
{
	public static class MenuHelper
	{
		public const int MenuColor = -12763843;

		/// <summary>
		/// When productParams is null the answer falls back to the application type, where four
		/// cricket variants give true and anything else gives false. Otherwise only the product
		/// number decides, and the application type is ignored.
		/// </summary>
		public static bool IsCricket(ProductParams v, IAppInfo appInfo)
		{
			bool result = false;
			if (v == null)
			{
				// get it from the appinfo
				switch (appInfo.OfflineApplicationType)
				{
					case OfflineApplicationType.Cricket:
					case OfflineApplicationType.NcaaCricket:
					case OfflineApplicationType.HsCricket:
					case OfflineApplicationType.CricketOnlineLibraries:
						result = true;
						break;
				}
			}
			else
			{
				result = v.ProductNumber == ProductNumber.Cricket;
			}


			return result;
		}
		/// <summary>
		/// Labels come from localized strings, store literals or user preferences depending on the
		/// item; an item with no case returns String.Empty.
		/// </summary>
		public static string GetMenuItemText(IDataAccess dal, IMenuAMSStrings amsStrings, MenuItem item, SiteParametersContext store, int personId, int roleId, int roleMembershipId, int regionId, ProductParams productParams, IAppInfo appInfo)
		{
			var result = String.Empty;
			switch (item)
			{
				case MenuItem.Assessments:
					result = amsStrings.Assessments;
					break;
				case MenuItem.Calendar:
					result = amsStrings.Calendar;
					break;
				case MenuItem.Resources:
					result = store.ResourcesLiteral;
					break;
				case MenuItem.Settings:
					result = amsStrings.Settings;
					break;
				case MenuItem.Home1:
					// Home labels are the user's saved screen names; GetMenuItems only adds a Home
					// item when this same preference is non-empty.
					result = PersonPreferenceDataAccess.GetStringValue(dal, personId, roleId, roleMembershipId, regionId, PreferenceStringIds.AppHomePageScreen1Name);
					break;
				case MenuItem.Home2:
					result = PersonPreferenceDataAccess.GetStringValue(dal, personId, roleId, roleMembershipId, regionId,
						PreferenceStringIds.AppHomePageScreen2Name);
					break;
				case MenuItem.Home3:
					result = PersonPreferenceDataAccess.GetStringValue(dal, personId, roleId, roleMembershipId, regionId,
						PreferenceStringIds.AppHomePageScreen3Name);
					break;
				case MenuItem.Home4:
					result = PersonPreferenceDataAccess.GetStringValue(dal, personId, roleId, roleMembershipId, regionId,
						PreferenceStringIds.AppHomePageScreen4Name);
					break;
				case MenuItem.Users:
					result = "Users";
					break;
				case MenuItem.Notifications:
					result = amsStrings.Notifications;
					break;
				case MenuItem.Medical:
					result = amsStrings.Medical;
					break;
				case MenuItem.SelectEvents:
					result = amsStrings.SelectEvents;
					break;
				case MenuItem.Videos:

					// Collects one label per video feature the user can reach; a single feature
					// names the item directly, otherwise the store's generic name is used.
					var videoText = new List<string>();
					if (store.AssetId_App_CanViewExerciseLibrary)
						videoText.Add("Exercise Library");
					if (store.AssetId_App_CanViewVideoLibrary)
						videoText.Add("Video Library");
					if (CanAccessMatchScorecard(dal, personId, roleId, roleMembershipId, regionId, store, productParams, appInfo))
						videoText.Add("Matches");
					if (CanAccessMatchCentre(dal, personId, roleId, roleMembershipId, regionId, store, productParams, appInfo))
					videoText.Add("Match View Centre");
					// For example, with only the video library allowed the list is ["Video
					// Library"] and that becomes the label; with two or more features, or none,
					// AppVideosMenuItemName is used.
					if (videoText.Count == 1)
						result = videoText[0];
					else
						result = store.AppVideosMenuItemName;
					break;

			}
			return result;
		}

		public static MenuItem GetDefaultMenuItem( IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, IAppInfo appInfo, ProductParams productParams)
		{
			// Settings is the fallback because GetMenuItems adds it unconditionally, so it is the
			// one item sure to be on the menu.
			MenuItem result = MenuItem.Settings; // default

			var menuItems = GetMenuItems(amsDAL, personId, roleId, roleMembershipId, regionId, store, appInfo, productParams);

			var defaultMenuItem = PersonPreferenceDataAccess.GetInt32Value(amsDAL, personId, roleId, roleMembershipId,
				regionId, FenlaNor.AMS.Metadata.PreferenceInt32Ids.AMSDataApp_FavouriteMenuItem);

			// A saved favourite of Videos is not used directly; the cascade below picks the first
			// of its entries that is on the menu.
			if (defaultMenuItem == (int) MenuItem.Videos)
			{
				// if 'videos' is the default, then work out which item to select on the menu
				// this will be the sort order 
				var defaultCascadeList = new List<MenuItem>();
				defaultCascadeList.Add(MenuItem.Assessments);
				defaultCascadeList.Add(MenuItem.Medical);
				defaultCascadeList.Add(MenuItem.Calendar);
				defaultCascadeList.Add(MenuItem.Resources);
				defaultCascadeList.Add(MenuItem.Settings);
				defaultCascadeList.Add(MenuItem.Videos);
				defaultCascadeList.Add(MenuItem.SelectEvents);

				// go through until get a match
				foreach (var t in defaultCascadeList)
					if (menuItems.Contains(t))
					{
						result = t;
						break;
					}
			}
			else if (menuItems.Contains((MenuItem) defaultMenuItem))
				result = (MenuItem) defaultMenuItem;

			return result;
		}

		// used for the main menu and the matches page
		public static bool CanAccessMatchScorecard(IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, ProductParams productParams, IAppInfo appInfo)
		{
			// Needs the game analysis preference and a cricket product; CanAccessMatchCentre needs
			// the same preference but a non-cricket product, so for the same inputs at most one of
			// the two returns true.
			var result = PersonPreferenceDataAccess.GetBooleanValue(amsDAL, personId, roleId, roleMembershipId, regionId, PreferenceBooleanIds.AppSupportsGameAnalysis);
			if (result)
				result = IsCricket(productParams, appInfo);
			return result;
		}
		// used for the main menu and the match view page
		public static bool CanAccessMatchCentre(IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, ProductParams productParams, IAppInfo appInfo)
		{
			// The store flag is checked first, so when it is off the && short-circuits and the
			// preference is never read.
			var result = store.MatchViewCentreIsVisibleOnMenu  &&
				PersonPreferenceDataAccess.GetBooleanValue(amsDAL, personId, roleId, roleMembershipId, regionId,
					PreferenceBooleanIds.AppSupportsGameAnalysis);
			if (result)
				result = !IsCricket(productParams, appInfo);
			return result;

		}
		// this exists so other code can access the preference of each item
		// it could get quiet messy with the queries
		public static int GetSortOrder(MenuItem item, IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId)
		{
			// Throws ArgumentOutOfRangeException for an item with no sort-order preference, so a
			// new MenuItem needs a case there before it can be sorted.
			var pref = GetSortOrderPreferenceFromMenuItem(item);

			return PersonPreferenceDataAccess.GetInt32Value(amsDAL, personId, roleId, roleMembershipId, regionId, pref);
	}

	/// <summary>
	/// Maps each menu item to the integer preference that stores its position; any unmapped item
	/// falls to the default branch and throws.
	/// </summary>
	public static PreferenceInt32Ids GetSortOrderPreferenceFromMenuItem(MenuItem item)
	{
	PreferenceInt32Ids result;
		switch (item)
		{
			case MenuItem.Assessments:
				result = PreferenceInt32Ids.AppMenuSortOrderAssessments;
				break;
			case MenuItem.Resources:
				result = PreferenceInt32Ids.AppMenuSortOrderResources;
				break;
			case MenuItem.Settings:
				result = PreferenceInt32Ids.AppMenuSortOrderSettings;
				break;
			case MenuItem.Calendar:
				result = PreferenceInt32Ids.AppMenuSortOrderCalendar;
				break;
			case MenuItem.Home1:
				result = PreferenceInt32Ids.AppMenuSortOrderHome1;
				break;
			case MenuItem.Home2:
				result = PreferenceInt32Ids.AppMenuSortOrderHome2;
				break;
			case MenuItem.Home3:
				result = PreferenceInt32Ids.AppMenuSortOrderHome3;
				break;
			case MenuItem.Home4:
				result = PreferenceInt32Ids.AppMenuSortOrderHome4;
				break;
			case MenuItem.Notifications:
				result = PreferenceInt32Ids.AppMenuSortOrderNotifications;
				break;
			case MenuItem.Medical:
				result = PreferenceInt32Ids.AppMenuSortOrderMedical;
				break;
			case MenuItem.Videos:
				result = PreferenceInt32Ids.AppMenuSortOrderVideos;
				break;
			case MenuItem.SelectEvents:
				result = PreferenceInt32Ids.AppMenuSortOrderSelectEvents;
				break;
			case MenuItem.Users:
				result = PreferenceInt32Ids.AppMenuSortOrderUsers;
				break;
			default:
				throw new ArgumentOutOfRangeException(item.ToString());
		}
	return result;
	}

	public static IList<MenuItem> GetSortedMenuItems(IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, IAppInfo appInfo, ProductParams productParams)
	{
		var menuItems = GetMenuItems(amsDAL, personId, roleId, roleMembershipId, regionId, store, appInfo, productParams);

		// Each item's sort order is read once into the dictionary rather than on every comparison.
		// ToDictionary would throw on a duplicate item, but GetMenuItems adds each item at most
		// once.
		var s = menuItems.ToDictionary(x => x, x => GetSortOrder(x, amsDAL, personId, roleId, roleMembershipId, regionId));
		// OrderBy is a stable sort, so items with equal sort values keep the order GetMenuItems
		// added them in, with Settings last among them.
		var sortedMenu = menuItems.OrderBy(x => s[x]);
		return sortedMenu.ToList();

	}

	public static bool IsExerciseLibraryOnMenu(SiteParametersContext store, IAppInfo appInfo)
	{
		// All three must hold: the permission, app support, and the site flag that shows the
		// library on the menu.
		var result = store.AssetId_App_CanViewExerciseLibrary && appInfo.SupportsExerciseVideoLibrary && store.AssetId_App_ExerciseLibraryIsVisibleOnMenu;
		return result;
	}

	public static IList<MenuItem> GetMenuItems(IDataAccess amsDAL, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, IAppInfo appInfo, ProductParams productParams)
		{
			// The order items are added here is the unsorted menu order and the order used for
			// ties in GetSortedMenuItems.
			var result = new List<MenuItem>();

		// Both the view permission and the menu flag are required, so removing the item from the
		// menu hides it even for users with access.
		if (store.AssetId_CanViewAssessments && (store.App_Has_Assessments_Menu)) // note that permissions must be OK.  people could lose access to assessments by manually deleting them from the menu
			result.Add(MenuItem.Assessments);
		
		// Medical needs app support, site support and the user's own menu preference; the
		// preference is only read when the first two pass.
		if (appInfo.SupportsMedical && store.SiteSupportsMedical)
		{
			if (PersonPreferenceDataAccess.GetBooleanValue(amsDAL, personId, roleId,
					roleMembershipId,
					regionId, PreferenceBooleanIds.App_Has_Medical_Menu))
			result.Add(MenuItem.Medical);

		}

		if (store.SiteSupportsConditioning && store.AssetId_App_Calendar && appInfo.SupportsCalendar)
			result.Add(MenuItem.Calendar);
		if (store.AssetId_App_Resources)
			result.Add(MenuItem.Resources);
		// Any one video source is enough to show Videos; GetMenuItemText then decides whether it
		// gets a specific or a generic label.
		if (
			IsExerciseLibraryOnMenu(store, appInfo)
			|| (store.AssetId_App_CanViewVideoLibrary && appInfo.SupportsExerciseVideoLibrary)
			|| CanAccessMatchScorecard(amsDAL, personId, roleId, roleMembershipId, regionId, store, productParams, appInfo)
			|| CanAccessMatchCentre(amsDAL, personId, roleId, roleMembershipId, regionId, store, productParams, appInfo)
		)
		{
			result.Add(MenuItem.Videos);
		}
			// select events only if the PPM is set AND you are allowed to use PPM
			if (PersonPreferenceDataAccess.GetBooleanValue(amsDAL, personId, roleId,
				    roleMembershipId,
				    regionId, PreferenceBooleanIds.AppSupportsSelectEventsOnMenu) && (PersonPreferenceDataAccess.GetBooleanValue(
					    amsDAL, personId, roleId,
					    roleMembershipId,
					    regionId, PreferenceBooleanIds.AppSupportsSelectEvents))
					    && (PersonPreferenceDataAccess.GetBooleanValue(amsDAL, personId, roleId,
						    roleMembershipId,
						    regionId, PreferenceBooleanIds.AppSupportsGameAnalysis) && appInfo.SupportsSelectEvents))
				result.Add(MenuItem.SelectEvents);

		// Notifications
		if (store.AppAllowNotificationsMenuItem && appInfo.SupportsNotifications)
			result.Add(MenuItem.Notifications);

		// home menu
			if (store.AssetId_App_Reports)
			{
				// Each Home item appears only when its saved screen name is non-empty, and only
				// when the site allows reports.
				if (!String.IsNullOrEmpty(PersonPreferenceDataAccess.GetStringValue(amsDAL, personId, roleId, roleMembershipId, regionId, FenlaNor.AMS.Metadata.PreferenceStringIds.AppHomePageScreen1Name)))
					result.Add(MenuItem.Home1);

				if (!String.IsNullOrEmpty(PersonPreferenceDataAccess.GetStringValue(amsDAL, personId, roleId, roleMembershipId, regionId, FenlaNor.AMS.Metadata.PreferenceStringIds.AppHomePageScreen2Name)))
					result.Add(MenuItem.Home2);

				if (!String.IsNullOrEmpty(PersonPreferenceDataAccess.GetStringValue(amsDAL, personId, roleId, roleMembershipId, regionId, FenlaNor.AMS.Metadata.PreferenceStringIds.AppHomePageScreen3Name)))
					result.Add(MenuItem.Home3);

				if (!String.IsNullOrEmpty(PersonPreferenceDataAccess.GetStringValue(amsDAL, personId, roleId, roleMembershipId, regionId, FenlaNor.AMS.Metadata.PreferenceStringIds.AppHomePageScreen4Name)))
					result.Add(MenuItem.Home4);


		}

		if (appInfo.SupportsUsers && store.AppAllowUsersMenuItem)
		{
				// for now everyone will have this
				result.Add(MenuItem.Users);
		}


		// always show last 
		result.Add(MenuItem.Settings);
			return result;
		}
	}

}

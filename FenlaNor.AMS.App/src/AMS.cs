/*
 * Keeps a per-site list of known users in a key-value settings store, finds a stored user by name
 * and role membership, and keeps device calendars in step with the app's session data.
 * SettingsHelper writes users under numbered keys ending in a zero terminator and reads them back
 * until that terminator. SaveSettings and UserContext.GetUserContext both start from
 * LoadSettingsFromDisk. AMSCalendarSyncHelper keeps a JSON map in a person preference, from each
 * device's installation identifier to pairs of app calendar id and native calendar id; each public
 * method reads it and finds or adds this device's entry, and the methods that change it write it
 * back. SyncCalendarsAsync rebuilds calendar contents by clearing calendars and adding
 * SCPersonSessionCalendarEvent wrappers before one Commit. Site parameter lookups go through the
 * single static SiteParamManager on SiteHelper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Net;
using System.Globalization;
using System.Threading.Tasks;
using FenlaNor.AMS.Metadata;
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Metadata.Serialization;
using FenlaNor.Central.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Used for serializing a subset of user context
    /// </summary>
    public class PartialUserContext
    {
        /// <summary>
        /// User and RoleMembership start as FP.UnknownId in the constructor. LoadSettingsFromDisk
        /// only creates entries whose User is above zero.
        /// </summary>
        public int User { get; set; }
        public int RoleMembership { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// SaveSettingsToDisk never writes PasswordHash or RefreshToken. Entries read back have
        /// both set to null, and GetUserContext fills them from its arguments.
        /// </summary>
        public string PasswordHash { get; set; }
        /// <summary>
        /// Stays an empty string after loading and is set only by GetUserContext.
        /// </summary>
        public string PasswordHashOld { get; set; }
        public string RefreshToken { get; set; }

        /// <summary>
        /// Starts with empty strings and FP.UnknownId so a new entry holds no null strings.
        /// SaveSettings overwrites every field except PasswordHashOld before storing it.
        /// </summary>
        public PartialUserContext()
        {
            RefreshToken = string.Empty;
            User = FP.UnknownId;
            RoleMembership = FP.UnknownId;
            UserName = string.Empty;
            PasswordHash = string.Empty;
            PasswordHashOld = string.Empty;
        }
    }

    public static class SettingsHelper
    {
        /// <summary>
        /// These keys are stored once per settings file. User keys reuse some of the same letters
        /// (UserSettings.RoleMembershipId and VersionMajor are both "f"), but user keys are always
        /// written with a "u{n}_" prefix, so the two never collide.
        /// </summary>
        public sealed class GlobalSettings
        {
            public const string SiteId = "c";
            public const string CacheId = "e";
            public const string VersionMajor = "f";
            public const string VersionMinor = "g";
            public const string VersionBuild = "h";

            private GlobalSettings()
            {
            }
        }

        /// <summary>
        /// These are per-user key suffixes. The full key is the "u{n}_" prefix plus the letter,
        /// e.g. "u0_a" for the first stored user's id.
        /// </summary>
        public sealed class UserSettings
        {
            /// <summary>
            /// Person.PersonId
            /// </summary>
            public const string UserId = "a";

            /// <summary>
            /// Person.PersonName
            /// </summary>
            public const string UserName = "d";

            /// <summary>
            /// Person.PersonRoleMembershipId
            /// </summary>
            public const string RoleMembershipId = "f";

            private UserSettings()
            {
            }
        }

        /// <summary>
        /// There is one settings file per site, and the number is formatted with the invariant
        /// culture, so site 12 always gives "settings_12.xml".
        /// </summary>
        public static string GetFileName(int siteId)
        {
            return string.Format(CultureInfo.InvariantCulture, "settings_{0}.xml", siteId);
        }

        /// <summary>
        /// Upserts the given user into the stored list, matched by role membership, then rewrites
        /// the whole list. Only User, RoleMembership and UserName of each entry reach the store.
        /// </summary>
        public static void SaveSettings(int siteId, UserContext userContext, IFPFileStorage store,
            ISettingsManager settings)
        {
            List<PartialUserContext> users = new List<PartialUserContext>();

            // These are defaults for the version and id values. LoadSettingsFromDisk replaces them
            // only when the store holds the matching keys, and nothing here writes them back.
            int VersionMajor = 28;
            int VersionMinor = 28;
            int VersionBuild = 28;

            int CurrentCacheId = 0;
            int CurrentSiteId = 0;

            // Reads the users already stored, so the rewrite below keeps them alongside the new or
            // updated one.
            LoadSettingsFromDisk(settings, ref CurrentCacheId, ref CurrentSiteId, ref VersionMajor, ref VersionMinor, ref VersionBuild, users);

            // Check to see if the role membership id AND user name exists
            int roleMembershipIndex = -1;
            PartialUserContext partialUserContext = new PartialUserContext();
            // Matching is on role membership alone. The first stored entry with the same
            // RoleMembership is reused, whatever its user name.
            for (int i = 0; i < users.Count; i++)
            {
                if (users[i].RoleMembership == userContext.RoleMembership)
                {
                    partialUserContext = users[i];
                    roleMembershipIndex = i;
                    break;
                }
            }

            // Set properties
            partialUserContext.PasswordHash = userContext.PasswordHash;
            partialUserContext.RoleMembership = userContext.RoleMembership;
            partialUserContext.User = userContext.User;
            partialUserContext.UserName = userContext.UserName;
            partialUserContext.RefreshToken = userContext.RefreshToken;
            // A reused entry is already in the list and was updated in place, so only a fresh one
            // is appended. With stored role memberships 5 and 9, an incoming 7 yields three
            // entries, while an incoming 9 leaves two.
            if (roleMembershipIndex == -1)
            {
                // We are added a new one
                users.Add(partialUserContext);
            }

            SaveSettingsToDisk(settings, siteId, users);
        }

        /// <summary>
        /// Writes the site id, then each user in list order under its index prefix. After the last
        /// user it writes a User value of 0 at index users.Count, which tells LoadSettingsFromDisk
        /// where to stop. For two users the keys are u0_a, u0_f, u0_d, u1_a, u1_f, u1_d, then u2_a
        /// = 0. The store is saved to the site's file only after every key is set.
        /// </summary>
        public static void SaveSettingsToDisk(ISettingsManager settings, int siteId, List<PartialUserContext> users)
        {
            settings.SetInt32(GlobalSettings.SiteId, siteId);

            int i = 0;
            while (true)
            {
                string userPostFix = string.Format(CultureInfo.InvariantCulture, "u{0}_", i);

                // The check sits at the top of the loop, so an empty list still writes u0_a = 0.
                if (i == users.Count)
                {
                    // Put a "terminator"
                    settings.SetInt32(userPostFix + UserSettings.UserId, 0);

                    // No more to save, so just bail!
                    break;
                }

                // On load, a User of zero or less ends the list. An entry saved with such an id
                // therefore hides itself and every entry after it.
                settings.SetInt32(userPostFix + UserSettings.UserId, users[i].User);
                settings.SetInt32(userPostFix + UserSettings.RoleMembershipId, users[i].RoleMembership);
                settings.SetString(userPostFix + UserSettings.UserName, users[i].UserName);

                i += 1;
            }

            settings.Save(GetFileName(siteId));
        }

        /// <summary>
        /// Fills the ref values and appends stored users to users. When the site id key is missing,
        /// nothing else is read, leaving users and the other ref values as they were. Each other
        /// global value is replaced only when its own key exists.
        /// </summary>
        public static void LoadSettingsFromDisk(ISettingsManager settings, ref int siteId, ref int cacheId,
            ref int versionMajor, ref int versionMinor, ref int versionBuild, List<PartialUserContext> users)
        {
            if (!settings.TryGetInt32(GlobalSettings.SiteId, out siteId))
            {
                return;
            }

            int value;
            if (settings.TryGetInt32(GlobalSettings.CacheId, out value))
            {
                cacheId = value;
            }

            if (settings.TryGetInt32(GlobalSettings.VersionMajor, out value))
            {
                versionMajor = value;
            }

            if (settings.TryGetInt32(GlobalSettings.VersionMinor, out value))
            {
                versionMinor = value;
            }

            if (settings.TryGetInt32(GlobalSettings.VersionBuild, out value))
            {
                versionBuild = value;
            }

            // Reads u0_, u1_ and so on until a user id key is missing or holds zero or less. This
            // matches the terminator that SaveSettingsToDisk writes.
            int userCounter = 0;

            while (true)
            {
                string userPostFix = string.Format(CultureInfo.InvariantCulture, "u{0}_", userCounter);
                int userId = 0;

                if (!settings.TryGetInt32(userPostFix + UserSettings.UserId, out userId) || userId <= 0)
                {
                    break;
                }

                // Role membership and name use the non-Try getters because SaveSettingsToDisk
                // writes all three keys together for each index.
                int roleMembershipId = settings.GetInt32(userPostFix + UserSettings.RoleMembershipId);
                string userName = settings.GetString(userPostFix + UserSettings.UserName);

                // Password hash and refresh token are not stored, so they are left null here for
                // GetUserContext to supply.
                users.Add(new PartialUserContext()
                {
                    User = userId,
                    RoleMembership = roleMembershipId,
                    UserName = userName,
                    PasswordHash = null,
                    RefreshToken = null
                });

                userCounter += 1;
            }
        }
    }

    public static class SiteHelper
    {
        public const string AssessmentEntryUrl2 = "/api/AppService";

        /// <summary>
        /// Gets the client timestamp
        /// </summary>
        public static int GetClientTimestamp()
        {
            // Truncate double AS int
            return checked((int)DateTime.UtcNow.Subtract(new DateTime(2000, 1, 1)).TotalSeconds);
        }

        /// <summary>
        /// Delegates to the shared static SiteParamManager, so the result depends on what has been
        /// loaded into that instance through SiteParamManagerDal.LoadSiteParamsFromDal.
        /// </summary>
        public static SiteParametersContext GetStore(int regionId, int roleId)
        {
            return SiteParamManager.GetStore(regionId, roleId);
        }

        /// <summary>
        /// A single instance shared by every caller of GetStore. It is created with the class and
        /// filled when passed to LoadSiteParamsFromDal.
        /// </summary>
        public static SiteParamManager SiteParamManager = new SiteParamManager();
    }

    public static class SiteParamManagerDal
    {
        /// <summary>
        /// Public entry point that hands the work to the nested private class.
        /// </summary>
        public static void LoadSiteParamsFromDal(IOrm orm, IList<SiteParams> siteParams,
            SiteParamManager spm)
        {
            SiteParamStore.LoadSiteParamsFromDal(orm, siteParams, spm);
        }

        private static class SiteParamStore
        {
            /// <summary>
            /// Passes LoadSiteParamsFromMetaData the parameters ordered by ParamId and then
            /// RegionId. It also passes a map from every region id to the array
            /// GetAncestorsInAscendingOrder returns for that region.
            /// </summary>
            public static void LoadSiteParamsFromDal(IOrm orm, IList<SiteParams> siteParams,
                SiteParamManager spm)
            {
                // Sorting produces a new list in the parameter variable, so the caller's list
                // keeps its original order.
                siteParams = siteParams.OrderBy(x => x.ParamId).ThenBy(x => x.RegionId).ToList();
                var cache = RegionManager.GetCache(orm);
                var regions = cache.GetAllRegions();
                // Sized to the region count. Dictionary.Add throws if two regions share an id.
                var dict = new Dictionary<int, int[]>(regions.Length);
                foreach (Region region in regions)
                {
                    int regionId = region.RegionId;
                    dict.Add(regionId, cache.GetAncestorsInAscendingOrder(regionId, true));
                }

                spm.LoadSiteParamsFromMetaData(siteParams, dict);
            }
        }
    }

    /// <summary>
    /// Pairs a site reference with user contexts. The constructor sets nothing, so UserContexts
    /// stays null until assigned.
    /// </summary>
    public sealed class SiteToMembers
    {
        public SiteReference Site { get; set; }
        public List<UserContext> UserContexts { get; set; }

        public SiteToMembers()
        {
        }
    }

    /// <summary>
    /// Full in-memory user context. SettingsHelper.SaveSettings copies part of it into a
    /// PartialUserContext for storage.
    /// </summary>
    public sealed class UserContext
    {
        /// <summary>
        /// Looks up site parameters for this user's Region and Role through the shared manager on
        /// SiteHelper.
        /// </summary>
        public SiteParametersContext GetStore()
        {
            return SiteHelper.GetStore(Region, Role);
        }

        public int User { get; set; }

        public int Region { get; set; }

        public int Role { get; set; }

        public int RoleMembership { get; set; }

        public string UserName { get; set; }

        public string PasswordHash { get; set; }
        public string PasswordHashOld { get; set; }

        public DateTime RoleMembershipStartDate
        {
            get;
            set;
        }

        public DateTime RoleMembershipEndDate
        {
            get;
            set;
        }

        public string RefreshToken
        {
            get; set;
        }
        /// <summary>
        /// Builds a role member record from the membership, user, region, role and membership date
        /// range.
        /// </summary>
        public UserContextRoleMember ToRoleMember()
        {
            return new UserContextRoleMember(RoleMembership, User, Region, Role,
            RoleMembershipStartDate, RoleMembershipEndDate);
        }

        /// <summary>
        /// Returns the stored entry whose user name matches (ignoring case under the current
        /// culture) and whose RoleMembership equals roleMembershipId, after setting the passed
        /// hashes and refresh token on it. It returns null when nothing is stored, when no name
        /// matches, or when a name matches but no role membership does. For example, stored ("Ann",
        /// 4) and ("ann", 6) with a request for "ANN" and 6 return the second entry.
        /// </summary>
        public static PartialUserContext GetUserContext(int roleMembershipId, string userName, string passwordHash,
            string passwordHashOld, ISettingsManager settings, string refreshToken)
        {
            List<PartialUserContext> users = new List<PartialUserContext>();

            int VersionMajor = 28;
            int VersionMinor = 28;
            int VersionBuild = 28;

            int CurrentCacheId = 0;
            int CurrentSiteId = 0;

            SettingsHelper.LoadSettingsFromDisk(settings, ref CurrentCacheId, ref CurrentSiteId, ref VersionMajor, ref VersionMinor, ref VersionBuild, users);

            if (users.Count > 0)
            {
                // Find a partial user context matching this user name
                var partials = new List<PartialUserContext>();
                foreach (PartialUserContext u in users)
                {
                    // Several entries can share a name because SaveSettings matches entries by
                    // role membership. All name matches are therefore collected before role
                    // membership is checked.
                    if (string.Equals(u.UserName, userName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        partials.Add(u);
                    }
                }

                // If we have any
                if (partials.Count > 0)
                {
                    // Check for its role membership
                    foreach (PartialUserContext u in partials)
                    {
                        // If we found matching role membership
                        if (u.RoleMembership == roleMembershipId)
                        {
                            // These values are set on the freshly loaded object only; nothing here
                            // writes them back to the settings store.
                            u.PasswordHash = passwordHash;
                            u.PasswordHashOld = passwordHashOld;
                            u.RefreshToken = refreshToken;
                            return u;
                        }
                    }
                }
                else
                {
                    // No partial user contexts were found matching this user name, return null
                    return null;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The calendar map lives as JSON in the CalendarData person preference. Each method finds this
    /// device's entry by platformApp.InstallationIdentifier and creates it when absent.
    /// </summary>
    public static class AMSCalendarSyncHelper
    {
        /// <summary>
        /// Turns sync on or off for this device only, leaving other devices' entries as they were.
        /// The preference is written inside the DAL scope, and the manager save starts after the
        /// DAL is disposed, without waiting for it to finish.
        /// </summary>
        public static async Task SetSyncEnabledAsync(DbAccessLayerContainer DALContainer, IAppInfo platformApp, bool value)
        {
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                PersonPreferenceHelper preferences = new PersonPreferenceHelper(dal, DALContainer.UserContext);
                AllDeviceCalendarData allData = await GetCalendarDataAsync(preferences, DALContainer.JsonSerializer);
                if (allData == null)
                {
                    allData = new AllDeviceCalendarData();
                }

                // A device seen for the first time gets an entry added to allData, so the write
                // below stores it.
                var settingsDevice = allData.Data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
                if (settingsDevice == null)
                {
                    settingsDevice = new DeviceCalendarData() { UUID = platformApp.InstallationIdentifier };
                    allData.Data.Add(settingsDevice);
                }

                settingsDevice.EnableSync = value;

                await SetCalendarDataAsync(preferences, DALContainer.JsonSerializer, allData);
            }

            DALContainer.Manager.SaveWithoutWaitingToComplete();
        }

        /// <summary>
        /// Returns this device's entry from the stored map. Nothing is written back, so an entry
        /// created here for a new device exists only in the returned object.
        /// </summary>
        public static async Task<DeviceCalendarData> GetDeviceCalendarDataAsync(IDataAccess dal, UserContext userContext, IAppInfo platformApp, IObjectSerializer jsonSerializer)
        {
            var Preferences = new PersonPreferenceHelper(dal, userContext);
            AllDeviceCalendarData allData = await GetCalendarDataAsync(Preferences, jsonSerializer);
            if (allData == null)
            {
                allData = new AllDeviceCalendarData();
            }

            var settingsDevice = allData.Data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
            if (settingsDevice == null)
            {
                settingsDevice = new DeviceCalendarData() { UUID = platformApp.InstallationIdentifier };
                allData.Data.Add(settingsDevice);
            }

            return settingsDevice;
        }

        /// <summary>
        /// Removes from the device every native calendar that this device's map records, then
        /// empties the map entry and stores it. Recorded calendars no longer present on the device
        /// are skipped, and their records are dropped with the rest.
        /// </summary>
        public static async Task ClearCalendarsAsync(DbAccessLayerContainer DALContainer, IAppInfo platformApp, IEventManager eventManager)
        {
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                PersonPreferenceHelper preferences = new PersonPreferenceHelper(dal, DALContainer.UserContext);
                AllDeviceCalendarData allData = await GetCalendarDataAsync(preferences, DALContainer.JsonSerializer);
                if (allData == null)
                {
                    allData = new AllDeviceCalendarData();
                }

                var settingsDevice = allData.Data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
                if (settingsDevice == null)
                {
                    settingsDevice = new DeviceCalendarData() { UUID = platformApp.InstallationIdentifier };
                    allData.Data.Add(settingsDevice);
                }

                // Native calendars are keyed by Id to check which recorded calendars still exist.
                // Duplicate ids would make ToDictionary throw.
                var deviceCalendars = eventManager.GetCalendars().ToDictionary(x => x.Id);
                foreach (CalendarData appCalendar in settingsDevice.Data)
                {
                    if (deviceCalendars.ContainsKey(appCalendar.NativeCalendarIdentifier))
                    {
                        // Events are cleared before the calendar is deleted, and one Commit
                        // follows after the loop.
                        eventManager.ClearCalendar(appCalendar.NativeCalendarIdentifier, false);
                        eventManager.DeleteCalendar(appCalendar.NativeCalendarIdentifier, false);
                    }
                }

                settingsDevice.Data = new List<CalendarData>();
                eventManager.Commit();

                await SetCalendarDataAsync(preferences, DALContainer.JsonSerializer, allData);
            }

            DALContainer.Manager.SaveWithoutWaitingToComplete();
        }

        /// <summary>
        /// Turns HTML into plain text for calendar notes. Closing p and div tags and the two br
        /// forms become line breaks first; then every character between a '&lt;' and its '&gt;' is
        /// dropped. For example, "&lt;p&gt;Hi&lt;/p&gt;&lt;b&gt;you&lt;/b&gt;" becomes "Hi", a
        /// newline, then "you". The replacements are case-sensitive, so "&lt;BR&gt;" is stripped
        /// without leaving a break. A null input throws on the first Replace.
        /// </summary>
        public static string StripHtmlFormatting(string htmlValue)
        {
            htmlValue = htmlValue.Replace("</p>", Environment.NewLine);
            htmlValue = htmlValue.Replace("</div>", Environment.NewLine);
            htmlValue = htmlValue.Replace("<br>", Environment.NewLine);
            htmlValue = htmlValue.Replace("<br/>", Environment.NewLine);

            StringBuilder resultValue = new StringBuilder(htmlValue.Length);
            // Counts tag nesting so text is kept only at depth zero. A '>' with no earlier '<'
            // takes the count below zero, and text is then dropped until a later '<' brings the
            // count back to zero.
            int openTagCount = 0;
            
            for (int i = 0; i < htmlValue.Length; ++i)
            {
                char chr = htmlValue[i];

                if (chr == '<')
                {
                    ++openTagCount;
                }
                else if (chr == '>')
                {
                    --openTagCount;
                }
                else
                {
                    if (openTagCount == 0)
                    {
                        resultValue.Append(chr);
                    }
                }
            }

            // Entities are decoded after tags are stripped, so "&lt;" ends up as a literal '<' in
            // the output instead of being treated as a tag.
            return WebUtility.HtmlDecode(resultValue.ToString());
        }

        /// <summary>
        /// Ensures a personal calendar keyed by the user id and one calendar per SC group calendar
        /// keyed by its id, and clears them. It then adds events, deletes mapped native calendars
        /// no longer backed by a group or the user, commits once and stores the updated map. Errors
        /// the event manager reports as strings are logged and the sync continues. Any exception is
        /// logged and ends the sync without storing the map.
        /// </summary>
        public static async Task SyncCalendarsAsync(IDataAccess dal, UserContext userContext, IAppInfo platformApp, IEventManager eventManager, SiteParametersContext store, IErrorLogger errorLogger, IObjectSerializer jsonSerializer)
        {
            try
            {
                // Device UUID, app calendar id, native id
                PersonPreferenceHelper preferences = new PersonPreferenceHelper(dal, userContext);
                AllDeviceCalendarData allData = await GetCalendarDataAsync(preferences, jsonSerializer);

                if (allData == null)
                {
                    allData = new AllDeviceCalendarData();
                }

                var settingsDevice = allData.Data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
                if (settingsDevice == null)
                {
                    settingsDevice = new DeviceCalendarData() { UUID = platformApp.InstallationIdentifier };
                    allData.Data.Add(settingsDevice);
                }

                // This calendar list is taken before any calendars are created. CreateCalendar
                // uses it to see whether recorded native calendars still exist.
                var deviceCalendars = eventManager.GetCalendars();

                // Go with my calendar
                NativeCalendar deviceCalendar = CreateCalendar("My AMS Calendar", userContext.User, settingsDevice, deviceCalendars, eventManager, store.IOSAssessmentEntryAppNavBarBackgroundColor, errorLogger);

                // GET ALL SC PERSON SESSIONS
                SCPersonSession[] personSessions = SCPersonSessionOrm.FindAll(dal.Orm, null);

                // ADD ALL SC GROUP CALENDARS
                SCGroupCalendar[] groupCalendars = SCGroupCalendarOrm.FindAll(dal.Orm, null);
                // Each group calendar gets a native calendar, created or reused and then cleared,
                // using its name and background color.
                foreach (SCGroupCalendar groupCalendar in groupCalendars)
                {
                    // If we don't have this group calendar record, add it
                    CreateCalendar(groupCalendar.Name, groupCalendar.SCGroupCalendarId, settingsDevice, deviceCalendars, eventManager, groupCalendar.BackgroundColor, errorLogger);
                }

                // Refresh calendars
                var calendarDictionary = eventManager.GetCalendars().ToDictionary(x => x.Id);

                // GET SC GROUP CALENDARS
                var groupCalendarDictionary = groupCalendars.ToDictionary(x => x.SCGroupCalendarId);

                // FOR EACH APP PERSON SESSION, MAP NATIVE ID
                var dictionaryCalendarData = settingsDevice.Data.ToDictionary(x => x.AppCalendarId);
                // Sessions are routed by EntityType. Type 1 with PersonId equal to the current
                // user goes to the personal calendar; type 3 treats PersonId as a group calendar
                // id; any other session is skipped. A type 3 session is added only when that group
                // calendar exists, has a map entry, and its recorded native calendar is in the
                // refreshed list.
                foreach (var personSession in personSessions)
                {
                    // PERSON CALENDAR, ADD THIS TO MY CALENDAR
                    if (personSession.EntityType == 1 && personSession.PersonId == userContext.User)
                    {
                        // The wrapper reads from the session, so the event takes its title, dates,
                        // location and stripped notes from it.
                        var errorResultAddEvent = eventManager.AddEvent(new SCPersonSessionCalendarEvent(personSession, deviceCalendar.Id), false);
                        if (!string.IsNullOrEmpty(errorResultAddEvent))
                        {
                            // an error had occurred, log the message
                            errorLogger.LogError(new Exception(errorResultAddEvent));
                        }
                    }
                    else if (personSession.EntityType == 3)
                    {
                        // GROUP CALENDAR, ADD THIS TO THE GROUP CALENDAR
                        SCGroupCalendar groupCalendar;
                        // Here PersonId holds the group calendar id. A session with EntityType 3
                        // and PersonId 12 goes to the native calendar recorded for group calendar
                        // 12.
                        if (groupCalendarDictionary.TryGetValue(personSession.PersonId, out groupCalendar))
                        {
                            CalendarData calendarSettings;
                            NativeCalendar calendar;
                            if (dictionaryCalendarData.TryGetValue(groupCalendar.SCGroupCalendarId, out calendarSettings) && calendarDictionary.TryGetValue(calendarSettings.NativeCalendarIdentifier, out calendar))
                            {
                                var errorResultAddEvent = eventManager.AddEvent(new SCPersonSessionCalendarEvent(personSession, calendar.Id), false);
                                if (!string.IsNullOrEmpty(errorResultAddEvent))
                                {
                                    // an error had occurred, log the message
                                    errorLogger.LogError(new Exception(errorResultAddEvent));
                                }
                            }
                        }
                    }
                }

                // Deletes mapped native calendars whose app id is neither a current group calendar
                // nor the user's own id, when they still exist on the device. Their map entries
                // stay in settingsDevice.Data.
                foreach (CalendarData app in settingsDevice.Data)
                {
                    if (!groupCalendarDictionary.ContainsKey(app.AppCalendarId) && app.AppCalendarId != userContext.User &&
                        calendarDictionary.ContainsKey(app.NativeCalendarIdentifier))
                    {
                        // Need to remove calendar
                        var errorResultDelete = eventManager.DeleteCalendar(app.NativeCalendarIdentifier, false);
                        if (!string.IsNullOrEmpty(errorResultDelete))
                        {
                            // an error had occurred, log the message
                            errorLogger.LogError(new Exception(errorResultDelete));
                        }
                    }
                }

                // Now commit, make sure we commit at the appropriate time
                var errorResult = eventManager.Commit();
                // Commit runs once, after all adds and deletes. Its error is logged without
                // stopping the preference write.
                if (!string.IsNullOrEmpty(errorResult))
                {
                    // an error had occurred, log the message
                    errorLogger.LogError(new Exception(errorResult));
                }

                // Stores the map, including entries CreateCalendar added, only after the commit.
                await SetCalendarDataAsync(preferences, jsonSerializer, allData);
            }
            catch(Exception ex)
            {
                // an error had occurred, log the message
                errorLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Returns the native calendar mapped to calendarId on this device. If there is no map
        /// entry, or the recorded native calendar is not in calendars, it creates a calendar and
        /// records it in thisDevice.Data. A stale record is removed before the new one is added, so
        /// each calendarId keeps one entry. The map stores deviceCalendar.Id as read after
        /// AddCalendar returns, even when AddCalendar reports an error. The returned calendar is
        /// cleared so the caller can add fresh events.
        /// </summary>
        private static NativeCalendar CreateCalendar(string myCalendarName, int calendarId, DeviceCalendarData thisDevice, IList<NativeCalendar> calendars, IEventManager eventManager, int color, IErrorLogger errorLogger)
        {
            // Refresh calendars
            var myCalendar = thisDevice.Data.FirstOrDefault(x => x.AppCalendarId == calendarId);
            NativeCalendar deviceCalendar;
            if (myCalendar == null)
            {
                // Need to create a new my calendar
                deviceCalendar = new NativeCalendar() { Title = myCalendarName, Color = color };
                var errorResultAddCalendar = eventManager.AddCalendar(deviceCalendar);
                if (!string.IsNullOrEmpty(errorResultAddCalendar))
                {
                    // an error had occurred, log the message
                    errorLogger.LogError(new Exception(errorResultAddCalendar));
                }

                thisDevice.Data.Add(new CalendarData() { NativeCalendarIdentifier = deviceCalendar.Id, AppCalendarId = calendarId });
            }
            else
            {
                // calendars is the list the caller took before this sync created any calendars.
                deviceCalendar = calendars.FirstOrDefault(x => x.Id == myCalendar.NativeCalendarIdentifier);
                if (deviceCalendar == null)
                {
                    // Remove the app calendar record
                    thisDevice.Data.Remove(myCalendar);

                    // Need to create a new my calendar
                    deviceCalendar = new NativeCalendar() { Title = myCalendarName, Color = color };
                    var errorResultAddCalendar = eventManager.AddCalendar(deviceCalendar);
                    if (!string.IsNullOrEmpty(errorResultAddCalendar))
                    {
                        // an error had occurred, log the message
                        errorLogger.LogError(new Exception(errorResultAddCalendar));
                    }

                    thisDevice.Data.Add(new CalendarData() { NativeCalendarIdentifier = deviceCalendar.Id, AppCalendarId = calendarId });
                }
            }

            if (deviceCalendar != null)
            {
                // Clear my calendar for fresh data
                eventManager.ClearCalendar(deviceCalendar.Id, false);
            }

            return deviceCalendar;
        }

        /// <summary>
        /// Returns null when the preference is unset or empty. Otherwise it encodes the text as
        /// UTF-8 and deserializes it through the stream-based serializer.
        /// </summary>
        private static async Task<AllDeviceCalendarData> GetCalendarDataAsync(PersonPreferenceHelper preferences, IObjectSerializer jsonSerializer)
        {
            string json = preferences.GetString(PreferenceStringIds.CalendarData);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            using (MemoryStream fileSystemStreamRawData = new MemoryStream(new UTF8Encoding(false).GetBytes(json)))
            {
                return await jsonSerializer.ReadAsync<AllDeviceCalendarData>(fileSystemStreamRawData);
            }
        }

        /// <summary>
        /// Serializes the map to UTF-8 text without a byte order mark and stores it in the
        /// preference. A null map stores an empty string, which GetCalendarDataAsync reads back as
        /// null.
        /// </summary>
        private static async Task SetCalendarDataAsync(PersonPreferenceHelper preferences, IObjectSerializer jsonSerializer, AllDeviceCalendarData data)
        {
            string json;
            if (data == null)
            {
                // Empty
                json = string.Empty;
            }
            else
            {
                using (MemoryStream fileSystemStreamRawData = new MemoryStream())
                {
                    await jsonSerializer.WriteAsync(fileSystemStreamRawData, data);
                    byte[] arr = fileSystemStreamRawData.ToArray();

                    json = new UTF8Encoding(false).GetString(arr, 0, arr.Length);
                }
            }

            preferences.SetString(PreferenceStringIds.CalendarData, json);
        }
    }

    /// <summary>
    /// Links an app-side calendar id to the device's native calendar id. The app-side id is the
    /// user id for the personal calendar and an SC group calendar id otherwise.
    /// </summary>
    public class CalendarData
    {
        public string NativeCalendarIdentifier { get; set; }

        public int AppCalendarId { get; set; }
    }

    /// <summary>
    /// Per-device calendar state, keyed by UUID, which the helper methods set to the installation
    /// identifier. The constructor makes Data an empty list so callers can add without a null
    /// check.
    /// </summary>
    public class DeviceCalendarData
    {
        public bool EnableSync { get; set; }

        public string UUID { get; set; }

        public List<CalendarData> Data { get; set; }

        public DeviceCalendarData()
        {
            Data = new List<CalendarData>();
        }
    }

    /// <summary>
    /// Root of the JSON stored in the calendar preference, with one entry per device.
    /// </summary>
    public class AllDeviceCalendarData
    {
        public List<DeviceCalendarData> Data { get; set; }

        public AllDeviceCalendarData()
        {
            Data = new List<DeviceCalendarData>();
        }
    }

    /// <summary>
    /// Presents an SCPersonSession as a calendar event in the given native calendar. Setters write
    /// through to the wrapped session object.
    /// </summary>
    public class SCPersonSessionCalendarEvent : ICalendarEvent
    {
        SCPersonSession _personSession;
        string _calendarId;

        public SCPersonSessionCalendarEvent(SCPersonSession personSession, string calendarId)
        {
            _calendarId = calendarId;
            _personSession = personSession;
        }

        public DateTime StartDate
        {
            get
            {
                return _personSession.DateSession;
            }
            set
            {
                _personSession.DateSession = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _personSession.DateSessionEnd;
            }
            set
            {
                _personSession.DateSessionEnd = value;
            }
        }

        public string Title
        {
            get
            {
                return _personSession.Name;
            }
            set
            {
                _personSession.Name = value;
            }
        }

        public string Notes
        {
            get
            {
                // Notes are stripped of HTML on every read, while the setter stores the value
                // exactly as given.
                return AMSCalendarSyncHelper.StripHtmlFormatting(_personSession.Description);
            }
            set
            {
                _personSession.Description = value;
            }
        }

        /// <summary>
        /// An event is all-day when both start and end are at hour 0, minute 0; seconds are not
        /// checked. For example, 00:00 to the next day's 00:00 is all-day, while 00:00 to 00:30 is
        /// not.
        /// </summary>
        public bool IsAllDay
        {
            get
            {
                return _personSession.DateSession.Hour == 0 && _personSession.DateSession.Minute == 0 &&
                    _personSession.DateSessionEnd.Hour == 0 && _personSession.DateSessionEnd.Minute == 0;
            }
        }

        public string Location
        {
            get
            {
                return _personSession.Location;
            }
            set
            {
                _personSession.Location = value;
            }
        }

        public string CalendarId
        {
            get
            {
                return _calendarId;
            }
            set
            {
                _calendarId = value;
            }
        }
    }
}

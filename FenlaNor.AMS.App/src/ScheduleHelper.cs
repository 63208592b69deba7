/*
 * Answers calendar and schedule-item questions: which calendars a user may view, which show modes
 * are offered, and how an item's title, creation text, type name and location are rendered. Items
 * are split by their integer Type into Normal and everything else. Non-normal items resolve their
 * type name through a tournament lookup that uses Value1 as the id.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public static class ScheduleHelper
    {
        public static bool CanViewStaffCalendars(IDataAccess dal, UserContext userContext,SiteParametersContext store)
        {
            // Only the site parameters decide the result; dal and userContext are not read. It is
            // true only when both flags are set.
            return store.SiteSupportsStaffSchedules && store.AssetId_CanAccessStaffSchedules;
        }

        public static bool CanViewGroupMembersCalendars(IDataAccess dal, SiteParametersContext store)
        {
            bool canView = false;
            // The AssessmentHelper check runs only when the site flag is on; otherwise false is
            // returned without calling it.
            if (store.AssetId_App_GroupMembersCalendars)
            {
                canView = AssessmentHelper.CanSelectUser(dal);
            }
            return canView;
        }

        public static IList<AssessmentDefaultShowMode> GetAllowedShowModesForCalendar(IDataAccess dal, UserContext userContext, SiteParametersContext store)
        {
            List<AssessmentDefaultShowMode> modes = new List<AssessmentDefaultShowMode>()
            { 
               AssessmentDefaultShowMode.CurrentUser //default to this
            };
            // CurrentUser is always offered. The team and all-editable modes are added together
            // only when staff calendars are viewable, so the list has either one or three entries.
            if (ScheduleHelper.CanViewStaffCalendars(dal, userContext, store))
            {
                modes.Add(AssessmentDefaultShowMode.CurrentUserTeam); 
                modes.Add(AssessmentDefaultShowMode.AllEditablePeople); 
            }
            return modes;
        }

        public static string GetTitle(IAMSStrings amsStrings, SiteParametersContext store, PersonScheduleItem item)
        {
            string title = string.Empty;
            // Types other than Normal and Tournament match no case and yield an empty title.
            switch ((PersonScheduleItemType)item.Type)
            {
                case PersonScheduleItemType.Normal:
                    title = amsStrings.Schedule + " " + amsStrings.Item;
                    break;
                case PersonScheduleItemType.Tournament:
                    title = store.TournamentLiteralUL;
                    break;
            }
            return title;
        }

        public static string GetDateCreated(PersonScheduleItem item, Person creator, IAMSStrings amsStrings)
        {
            string dateCreated = string.Empty;
            // The creation time is stored in UTC and converted to local time before formatting.
            // With no creator, an empty string is returned.
            if (creator != null)
            {
                return DateTimeFormatter.GetDateCreated(amsStrings, item.DateCreatedUTC.ToLocalTime(), creator);
            }
            return dateCreated;
        }

        public static bool IsNormalScheduleItem(PersonScheduleItem item)
        {
            return item.Type == (int)PersonScheduleItemType.Normal;
        }

        /// <summary>
        /// returns the scheduleItemType
        /// </summary>
        public static string TypeText(IDataAccess dal, PersonScheduleItem item)
        {
            string typeText = string.Empty;
            if (item != null)
            {
                if (item.Type == (int)PersonScheduleItemType.Normal)
                {
                    var scType = new SCType();
                    // For normal items Value1 is looked up as an SCType id; if the lookup fails,
                    // the text stays empty.
                    if (SCTypeOrm.Find(scType, dal.Orm, item.Value1, false))
                    {
                        typeText = scType.Name;
                    }
                }
                else
                {
                    var tournament = new Tournament();
                    // For any other type, Value1 is looked up as a tournament id, and the name
                    // comes from that tournament's type. If either lookup misses, the text stays
                    // empty.
                    if (TournamentOrm.Find(tournament, dal.Orm, item.Value1, false))
                    {
                        var tournamentType = new TournamentType();
                        if (TournamentTypeOrm.Find(tournamentType, dal.Orm, tournament.TournamentTypeId, false))
                        {
                            typeText = tournamentType.Name;
                        }
                    }
                }
            }
            return typeText;
        }

        public static string Location(PersonScheduleItem item)
        {
            string location = string.Empty;
            if (item != null)
            {
                if (item.Type == (int)PersonScheduleItemType.Normal)
                {
                    location = item.Location;
                }
                else
                {
                    // Non-normal items prefix the location with State, so State "North" and
                    // Location "Hall 2" give "North, Hall 2".
                    location = item.State + ", " + item.Location;
                }
            }
            return location;
        }

        
    }
}

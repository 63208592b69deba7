/*
 * Answers calendar-item questions for group calendars. Editing, deleting and changing session
 * dates all use one group-calendar edit check for the current user's role membership, and actual
 * values can never be entered. The name and image come from the group calendar record looked up by
 * its ID.
 */
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using StoredFileHelper = FenlaNor.AMS.App.StoredFileHelper;

namespace AMSApp.Helpers
{
    public class GroupCalendarItemHelper : ICalendarItemHelper
    {
        private UserContext _userContext;

        public GroupCalendarItemHelper(UserContext userContext)
        {
            _userContext = userContext;
        }

        public bool CanDelete(IDataAccess dal, int entityId, int calendarItemCreatorId)
        {
            // Deleting follows the same rule as editing, with no separate delete permission for
            // group calendars.
            return CanEdit(dal, entityId, calendarItemCreatorId);
        }

        public bool CanEdit(IDataAccess dal, int groupCalendarId, int calendarItemCreatorId)
        {
            return CalendarItemHelper.CanEditGroupCalendarCalendarItem(dal, _userContext.ToRoleMember(), groupCalendarId, calendarItemCreatorId);
        }

        public bool CanEditSessionDate(IDataAccess dal, int entityId, int calendarItemCreatorId)
        {
            return CanEdit(dal, entityId, calendarItemCreatorId);
        }

        public bool CanEnterActuals(IDataAccess dal)
        {
            // Always false for group calendars, whatever the data or the user.
            return false;
        }

        public string GetImageUrl(IDataAccess dal, int entityId, int siteId)
        {
            string imageUrl = string.Empty;
            var groupCalendar = new SCGroupCalendar();
            // Find fills the new instance in place. When it returns false, the empty URL is
            // returned.
            if (SCGroupCalendarOrm.Find(groupCalendar, dal.Orm, entityId))
            {
                // A calendar with an unknown image ID yields an empty string rather than a path.
                if (groupCalendar.Image != FP.UnknownId)
                {
                    imageUrl = StoredFileHelper.GetStoredFileFullPath(siteId, StoredFileHelper.GetStoredFileName(groupCalendar.Image));
                }
            }

            return imageUrl;
        }

        public string GetName(IDataAccess dal, int entityId)
        {
            string name = string.Empty;
            var groupCalendar = new SCGroupCalendar();
            if (SCGroupCalendarOrm.Find(groupCalendar, dal.Orm, entityId))
            {
                // A calendar that is not found yields an empty name, not null.
                name = groupCalendar.Name;
            }
            return name;
        }
    }
}

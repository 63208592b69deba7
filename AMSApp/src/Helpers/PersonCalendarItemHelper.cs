/*
 * Answers calendar-item questions for personal calendars, where the calendar ID is compared
 * against the current user's ID and looked up as a person. Permissions combine site access flags
 * with whether the user owns the calendar or created the item. The image and name come from the
 * person record. Choosing another calendar is offered only when the user may view group members'
 * calendars.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using StoredFileHelper = FenlaNor.AMS.App.StoredFileHelper;

namespace AMSApp.Helpers
{
    public class PersonCalendarItemHelper : ICalendarItemHelper
    {
        private UserContext _userContext;
        private SiteParametersContext _store;

        public PersonCalendarItemHelper(UserContext userContext, SiteParametersContext store)
        {
            _store = store;
            _userContext = userContext;
        }

        public bool CanEdit(IDataAccess dal, int calendarId, int calendarItemCreatorId)
        {
            return CalendarItemHelper.CanEditPersonCalendarItem(_userContext.ToRoleMember(), _store, calendarId, calendarItemCreatorId);
        }

        public bool CanDelete(IDataAccess dal, int calendarId, int calendarItemCreatorId)
        {
            // Each flag grants deletion on its own. For example, a user deleting an item they
            // created on someone else's calendar is allowed if DeleteCreated or DeleteGroup is
            // set.
            bool canDelete = false;
            if (calendarId == _userContext.User)
            {
                canDelete |= _store.AssetId_SandC_Calendar_Access_DeleteAboutMe;
            }
            if (calendarItemCreatorId == _userContext.User)
            {
                canDelete |= _store.AssetId_SandC_Calendar_Access_DeleteCreated;
            }
            // DeleteGroup grants deletion regardless of who owns the calendar or created the item.
            canDelete |= _store.AssetId_SandC_Calendar_Access_DeleteGroup;
            return canDelete;
        }

        public bool CanEditSessionDate(IDataAccess dal, int calendarId, int calendarItemCreatorId)
        {
            // Anyone who can edit may change session dates, and on the user's own calendar
            // EditSessionDateAboutMe also allows it.
            return CanEdit(dal, calendarId, calendarItemCreatorId)
            || (calendarId == _userContext.User && _store.AssetId_SandC_Calendar_Access_EditSessionDateAboutMe);
        }

        public bool CanEnterActuals(IDataAccess dal)
        {
            return _store.AssetId_App_EnterActuals;
        }

        public int GetDefaultEntityId(IDataAccess dal)
        {
            // The default calendar is the current user's own.
            return _userContext.User;
        }

        public string GetImageUrl(IDataAccess dal, int entityId, int siteId)
        {
            string imageUrl = string.Empty;

            var person = new Person();
            // Both the person lookup and the portrait lookup must succeed, or the URL stays empty.
            if (PersonOrm.Find(person, dal.Orm, entityId, false))
            {
                var storedFile = new StoredFile();
                if (StoredFileOrm.Find(storedFile, dal.Orm, person.PortraitSquareFileId))
                {
                    // The path is built from the ID of the stored file found through the person's
                    // square portrait ID.
                    imageUrl = StoredFileHelper.GetPortraitPath(StoredFileHelper.GetStoredFileName(storedFile.StoredFileId), siteId);
                }
            }

            return imageUrl;
        }

        public string GetName(IDataAccess dal, int entityId)
        {
            string name = string.Empty;

            var person = new Person();
            if (PersonOrm.Find(person, dal.Orm, entityId, false))
            {
                name = PersonHelper.GetName(person);
            }

            return name;
        }

        public bool SelectDefaultEntityIsVisible(IDataAccess dal)
        {
            // Selecting the default calendar and selecting any calendar share the same visibility
            // rule.
            return SelectEntityIsVisible(dal);
        }

        public bool SelectEntityIsVisible(IDataAccess dal)
        {
            return ScheduleHelper.CanViewGroupMembersCalendars(dal, _store);
        }
    }
}

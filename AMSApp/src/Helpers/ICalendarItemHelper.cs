using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The rules and display details of one kind of calendar (a person's or a group's): who may
    /// edit, delete or move its items, and its name and image.
    /// </summary>
    public interface ICalendarItemHelper
    {
        bool CanEdit(IDataAccess dal, int calendarId, int calendarItemCreatorId);
        bool CanDelete(IDataAccess dal, int calendarId, int calendarItemCreatorId);
        bool CanEditSessionDate(IDataAccess dal, int calendarId, int calendarItemCreatorId);
        bool CanEnterActuals(IDataAccess dal);
        string GetImageUrl(IDataAccess dal, int entityId, int siteId);
        string GetName(IDataAccess dal, int entityId);
    }
}

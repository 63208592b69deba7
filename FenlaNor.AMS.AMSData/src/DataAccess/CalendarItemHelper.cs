/*
 * Decides whether the current role member may edit a calendar item. On a person's calendar this
 * comes from site parameter flags, and on a group calendar from the member's stored link to that
 * calendar. Both methods start at false.
 */
using DalneTor.Core;

namespace FenlaNor.AMS.AMSData.DataAccess
{
    public static class CalendarItemHelper
    {
        /// <summary>
        /// Grants are ORed, so any one suffices, and the group-edit flag applies whatever the ids
        /// are. Example: person 7 editing an item on calendar 7 that person 9 created gets
        /// EditAboutMe or EditGroup, but not EditCreated.
        /// </summary>
        public static bool CanEditPersonCalendarItem(Metadata.UserContextRoleMember userContextRoleMember, Metadata.SiteParametersContext store, int calendarId, int calendarItemCreatorId)
        {
            bool retval = false;

            if (calendarId == userContextRoleMember.PersonId)
            {
                retval |= store.AssetId_SandC_Calendar_Access_EditAboutMe;
            }
            if (calendarItemCreatorId == userContextRoleMember.PersonId)
            {
                retval |= store.AssetId_SandC_Calendar_Access_EditCreated;
            }
            retval |= store.AssetId_SandC_Calendar_Access_EditGroup;

            return retval;
        }

        /// <summary>
        /// Without a stored link for this calendar and role membership, the result is false.
        /// CanEditAll wins outright; CanEditOwn covers only items created by this person or with
        /// the creator FP.UnknownId.
        /// </summary>
        public static bool CanEditGroupCalendarCalendarItem(IDataAccess dal, Metadata.UserContextRoleMember userContextRoleMember, int groupCalendarId, int calendarItemCreatorId)
        {
            bool retval = false;

            Metadata.SCGroupCalendar2RoleMember scGroupCalendar2RoleMember = new Metadata.SCGroupCalendar2RoleMember();

            if (Metadata.SCGroupCalendar2RoleMemberOrm.Find(scGroupCalendar2RoleMember, dal.Orm, groupCalendarId, userContextRoleMember.RoleMembershipId, false))
            {
                if (scGroupCalendar2RoleMember.CanEditAll)
                {
                    retval = true;
                }
                else if (scGroupCalendar2RoleMember.CanEditOwn)
                {
                    if ((calendarItemCreatorId == userContextRoleMember.PersonId) || (calendarItemCreatorId == FP.UnknownId))
                    {
                        retval = true;
                    }
                }
            }

            return retval;
        }

    }
}

using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenlaNor.AMS.AMSData
{
    public static class RoleMemberManager
    {
        /// <summary>
        /// MinValue makes the first GetCache call load from the database.
        /// </summary>
        private static DateTime _validUntil = DateTime.MinValue;
        private static RoleMemberCache _cache;

        /// <summary>
        /// Even without invalidation, date-based logon status can be up to ten minutes stale.
        /// </summary>
        private const int _timeoutMins = 10;

        // This static cache is OK, because it can only correctly contain the data from the given Datasource anyway.
        // Currently it is invalidated manually in certain situations:
        // - When Approvals update RoleMember.DateStartCentral/DateEndCentral

        private static void LoadCacheFromDb(IOrm orm, int siteCentralTimeZoneOffsetMinutes)
        {
            RoleMember[] allRoleMemberships = RoleMemberOrm.FindAll(orm, null, null, null, -1);
            ISet<int> roleIdsThatCanLogOn = new HashSet<int>(
                Array.FindAll(RoleManager.GetCache(orm).AllRoles(false), role => role.CanLogOn).Select(role => role.RoleId));
            _cache = new RoleMemberCache(allRoleMemberships, roleIdsThatCanLogOn, siteCentralTimeZoneOffsetMinutes);
            // The expiry is set only after a successful build, so a failed load leaves the old
            // cache and retries on the next call.
            _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
        }

        private static async Task LoadCacheFromDbAsync(IOrm orm, int siteCentralTimeZoneOffsetMinutes)
        {
            RoleMember[] allRoleMemberships = await RoleMemberOrm.FindAllAsync(orm, null, null, null, -1);
            ISet<int> roleIdsThatCanLogOn = new HashSet<int>(
                Array.FindAll((await RoleManager.GetCacheAsync(orm)).AllRoles(false), role => role.CanLogOn).Select(role => role.RoleId));
            _cache = new RoleMemberCache(allRoleMemberships, roleIdsThatCanLogOn, siteCentralTimeZoneOffsetMinutes);
            _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
        }

        /// <summary>
        /// Invalidates the cache immediately.  Next subsequent time one of
        /// the GetCache functions is called,
        /// the cache will be fully reloaded.
        /// </summary>
        public static void InvalidateCache()
        {
            // The old cache is still returned until the next GetCache call reloads it.
            _validUntil = DateTime.MinValue;
        }

        public static async Task<RoleMemberCache> GetCacheAsync(IOrm orm, int siteCentralTimeZoneOffsetMinutes)
        {
            // The time zone offset only matters at reload, so callers passing different offsets
            // get whichever snapshot was built last.
            if (DateTime.UtcNow > _validUntil)
            {
                await LoadCacheFromDbAsync(orm, siteCentralTimeZoneOffsetMinutes);
            }
            return _cache;
        }

        public static RoleMemberCache GetCache(IOrm orm, int siteCentralTimeZoneOffsetMinutes)
        {
            if (DateTime.UtcNow > _validUntil)
            {
                LoadCacheFromDb(orm, siteCentralTimeZoneOffsetMinutes);
            }
            return _cache;
        }
    }
}

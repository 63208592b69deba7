/*
 * Decides whether a user has dark mode on, using two lookup tables filled only in the constructor:
 * one keyed by person, one by role and region. HasDarkMode first checks the person table. It then
 * walks the user's role up from their region through each ancestor region, then does the same walk
 * under role -1, and returns false if nothing matches.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.AMSData
{
    public sealed class DarkModeCache
    {
        private readonly Dictionary<Int32, Boolean> _personIdHasDarkMode;
        private readonly Dictionary<RoleRegionKey, Boolean> _roleRegionHasDarkMode;

        /// <summary>
        /// If two records share a person, or share a role and region, the later one in the array
        /// wins because the indexer overwrites.
        /// </summary>
        public DarkModeCache(PersonPreference[] preferences, RolePreference[] rolePreferences)
        {
            if (preferences == null)
                throw new ArgumentNullException("preferences");

            if (rolePreferences == null)
                throw new ArgumentNullException("rolePreferences");

            _personIdHasDarkMode = new Dictionary<Int32, Boolean>(preferences.Length);
            foreach (PersonPreference personPreference in preferences)
                _personIdHasDarkMode[personPreference.PersonId] = AlvoTix.CToTF(personPreference.Value);

            _roleRegionHasDarkMode = new Dictionary<RoleRegionKey, Boolean>(rolePreferences.Length);
            foreach (RolePreference rolePreference in rolePreferences)
                _roleRegionHasDarkMode[new RoleRegionKey(rolePreference.RoleId, rolePreference.RegionId)] = AlvoTix.CToTF(rolePreference.Value);
        }

        /// <summary>
        /// Walks from the key's region up through its parents and returns the first stored value. A
        /// region whose parent id is its own id is the root. Example: role 5 in region 12, whose
        /// parent is root 3, tries (5,12), then (5,3), then returns null. If the starting region is
        /// not in the region cache, no entry is checked at all.
        /// </summary>
        private Boolean? GetValueFromRolePreferences(RoleRegionKey key, RegionCache regionCache)
        {
            Region region = regionCache.Find(key.RegionId, false);
            while (region != null)
            {
                Boolean value;
                if (_roleRegionHasDarkMode.TryGetValue(key, out value))
                    return value;

                region = region.ParentRegionId == region.RegionId ? null : regionCache.Find(region.ParentRegionId, false);
                if (region != null)
                    key.RegionId = region.RegionId;
            }

            return null;
        }

        public Boolean HasDarkMode(UserContextRoleMember userContextRoleMember)
        {
            Boolean value;
            if (_personIdHasDarkMode.TryGetValue(userContextRoleMember.PersonId, out value))
                return value;

            RegionCache regionCache = RegionManager.GetCacheNoDB();

            RoleRegionKey key = new RoleRegionKey(userContextRoleMember.RoleId, userContextRoleMember.RegionId);
            Boolean? roleRegionValue = GetValueFromRolePreferences(key, regionCache);
            if (roleRegionValue != null)
                return roleRegionValue.Value;

            // Role -1 holds the value that applies to every role, and it is searched through the
            // same region chain.
            RoleRegionKey globalKey = new RoleRegionKey(-1, userContextRoleMember.RegionId);
            Boolean? globalValue = GetValueFromRolePreferences(globalKey, regionCache);

            return globalValue != null && globalValue.Value;
        }
    }
}

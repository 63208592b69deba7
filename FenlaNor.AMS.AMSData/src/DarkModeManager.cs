/*
 * Holds one shared DarkModeCache, loaded from the person and role rows of the dark-mode
 * preference. GetCache reloads it from the database once its lifetime has passed. InvalidateCache
 * only forces the next GetCache to reload. GetCacheNoDB never loads and returns null before the
 * first load.
 */
using System;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.AMSData
{
    public static class DarkModeManager
    {
        /// <summary>
        /// MinValue makes the first GetCache call load.
        /// </summary>
        private static DateTime _validUntil = DateTime.MinValue;
        /// <summary>
        /// Used as minutes, so the cache lives 300 minutes, or five hours.
        /// </summary>
        private const int _timeoutMins = 5 * 60;
        private static DarkModeCache _cache;

        public static void LoadCacheFromDb(IOrm orm)
        {
            SqlBuilder whereClause = orm.CreateSqlBuilder();
            whereClause.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldPreference, PreferenceBooleanIds.UseDarkMode);

            PersonPreference[] personPreferences = PersonPreferenceOrm.FindAll(orm, null, whereClause.ToString(), null, -1);

            whereClause = orm.CreateSqlBuilder();
            whereClause.AppendNameEqualsValue(RolePreferenceFieldIndex.fldPreference, PreferenceBooleanIds.UseDarkMode);

            RolePreference[] rolePreferences = RolePreferenceOrm.FindAll(orm, null, whereClause.ToString(), null, -1);

            _cache = new DarkModeCache(personPreferences, rolePreferences);
            _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
        }

        public static void InvalidateCache()
        {
            _validUntil = DateTime.MinValue;
        }

        public static DarkModeCache GetCache(IOrm orm)
        {
            if (DateTime.UtcNow > _validUntil)
                LoadCacheFromDb(orm);

            return _cache;
        }

        public static DarkModeCache GetCacheNoDB()
        {
            return _cache;
        }
    }

}

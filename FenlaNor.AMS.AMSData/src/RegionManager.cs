/*
 * Holds one shared RegionCache in static fields and rebuilds it from the database through
 * RegionOrm after thirty minutes or after invalidation. GetCache and GetCacheAsync reload on
 * demand, while GetCacheNoDB returns whatever is held, which is null before the first load. If a
 * load throws, _validUntil keeps its old value, so the next call tries again.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class RegionManager
    {
        public static void LoadCacheFromDb(IOrm orm)
        {
            _cache = new RegionCache(RegionOrm.FindAll(orm, null, null, null, -1));
            _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
        }

        public static async Task LoadCacheFromDbAsync(IOrm orm)
        {
            _cache = new RegionCache(await RegionOrm.FindAllAsync(orm, null, null, null, -1));
            _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
        }

        public static void InvalidateCache()
        {
            // Setting the time to MinValue makes the next GetCache or GetCacheAsync call reload.
            _validUntil = DateTime.MinValue;
        }

        public static async Task<RegionCache> GetCacheAsync(IOrm orm)
        {
            if (DateTime.UtcNow > _validUntil)
            {
                //Reload the cache if it is out of date.
                await LoadCacheFromDbAsync(orm);
            }
            return _cache;
        }

        public static RegionCache GetCache(IOrm orm)
        {
            if (DateTime.UtcNow > _validUntil)
            {
                //Reload the cache if it is out of date.
                LoadCacheFromDb(orm);
            }
            return _cache;
        }

        public static RegionCache GetCacheNoDB()
        {
            return _cache;
        }

        private const int _timeoutMins = 30;

        private static DateTime _validUntil = DateTime.MinValue;

        private static RegionCache _cache;
    }
}

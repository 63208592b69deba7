/*
 * Holds one process-wide AssetAccessCache, reloaded from every access row once its 90-minute
 * expiry passes. The sync and async getters check the expiry and reload first if needed, and
 * InvalidateCache only resets the expiry so the next getter call reloads. The statics have no
 * lock, so concurrent callers may each reload, each replacing the cache whole.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.AMSData
{
	/// <summary>
    /// Manages the cache of asset access data.
	/// </summary>
	public static class AssetAccessManager
	{
		const int _timeoutMins = 90;
		static AssetAccessCache _cache;

		//Remember when cached item should expire:
		private static DateTime _validUntil = DateTime.MinValue;

		#region Load and Re-load

		public static void LoadCacheFromDb(IOrm orm)
		{
			_cache = new AssetAccessCache(AssetAccessOrm.FindAll(orm, null, null, null, -1));
			// The expiry is set only after the load succeeds, so a failed load leaves both the old
			// cache and old expiry.
			_validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
		}

		public static async Task LoadCacheFromDbAsync(IOrm orm)
		{
			_cache = new AssetAccessCache(await AssetAccessOrm.FindAllAsync(orm, null, null, null, -1));
			_validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
		}

		public static void InvalidateCache()
		{
			// MinValue makes the next UtcNow comparison true, forcing a reload.
			_validUntil = DateTime.MinValue;
		}
		#endregion Load and Re-load

		#region Getters

		/// <summary>
        /// Returns a FROZEN state object. 
		/// </summary>
		public static AssetAccessCache GetCache(IOrm orm)
		{
			if (DateTime.UtcNow > _validUntil)
			{
				LoadCacheFromDb(orm);
			}
			return _cache;
		}

	    public static async Task<AssetAccessCache> GetCacheAsync(IOrm orm)
	    {
	        if (DateTime.UtcNow > _validUntil)
	        {
	            await LoadCacheFromDbAsync(orm);
	        }
	        return _cache;
	    }
	    #endregion Getters
	}
}

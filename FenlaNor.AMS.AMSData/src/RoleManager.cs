/*
 * Keeps one process-wide RoleCache built from every role RoleOrm.FindAll returns, and stamps it
 * with an expiry 30 minutes ahead. GetCache and GetCacheAsync compare UtcNow with that expiry and
 * reload before returning, while InvalidateCache only moves the expiry back so the next call
 * reloads. GetCacheNoDB never loads. Static lookups expose the KnownRoleType values and names, and
 * map a show mode to its role-type filter.
 */
using System;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.AMSData
{
	public static class RoleManager
	{
		public static void LoadCacheFromDb(IOrm orm)
		{
			_cache = new RoleCache(RoleOrm.FindAll(orm, null, null, null, -1));
			// The expiry is set only after the new cache is assigned, so a failed load leaves the
			// old expiry in place.
			_validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
		}

		public static async Task LoadCacheFromDbAsync(IOrm orm)
		{
			_cache = new RoleCache(await RoleOrm.FindAllAsync(orm, null, null, null, -1));
			_validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
		}

		public static void InvalidateCache()
		{
			// Mark as expired
			_validUntil = DateTime.MinValue;
		}

		public static RoleCache GetCache(IOrm orm)
		{
			// check if cache is stale
			if (DateTime.UtcNow > _validUntil)
			{
				LoadCacheFromDb(orm);
			}
			return _cache;
		}

		public static async Task<RoleCache> GetCacheAsync(IOrm orm)
		{
			// check if cache is stale
			if (DateTime.UtcNow > _validUntil)
			{
				await LoadCacheFromDbAsync(orm);
			}
			return _cache;
		}

		// NOTE:  May be null if the cache has not been loaded
		public static RoleCache GetCacheNoDB()
		{
			return _cache;
		}

		public static KnownRoleType[] AllKnownRoleTypeIds()
		{
			// The shared static array itself is returned, so a caller that changes it changes it
			// for every caller.
			return _allKnownRoleTypeIds;
		}

		public static string[] AllKnownRoleTypeNames()
		{
			return _allKnownRoleTypeNames;
		}

		public static Role[] AllAccessibleRolesSetup(bool activeOnly, UserContextRoleMember userContext, IOrm orm)
		{
			var roleCache = GetCache(orm);
			var roleAccessCache = AssetAccessManager.GetCache(orm);
			var roles = roleCache.AllAccessibleRolesSetup(roleAccessCache, userContext.RoleId, activeOnly);
			// The array is sorted in place by name, ignoring case.
			Array.Sort(roles, (role1, role2) => StringComparer.OrdinalIgnoreCase.Compare(role1.Name, role2.Name));
			return roles;
		}

		public static KnownRoleType[] GetKnownRoleTypesFromShowMode(AssessmentDefaultShowMode showMode)
		{
			switch (showMode)
			{
				case AssessmentDefaultShowMode.All: // NoDefault
					// Null means no role-type filter, so every type matches.
					return null;
				case AssessmentDefaultShowMode.BothAthletesAndStaff:
					return new[] { KnownRoleType.Athlete, KnownRoleType.StaffOrAdmin };
				case AssessmentDefaultShowMode.Athletes:
					return new[] { KnownRoleType.Athlete };
				case AssessmentDefaultShowMode.Staff:
					return new[] { KnownRoleType.StaffOrAdmin };
				case AssessmentDefaultShowMode.Opponents:
					return new[] { KnownRoleType.Opponent };
				case AssessmentDefaultShowMode.BothAthletesAndOpponents:
					return new[] { KnownRoleType.Opponent, KnownRoleType.Athlete };
				default:
					// An empty array matches no role type.
					return new KnownRoleType[0];
			}

		}

		#region VARIABLES

		private static readonly KnownRoleType[] _allKnownRoleTypeIds = Enum.GetValues(typeof(KnownRoleType)) as KnownRoleType[];
		private static readonly string[] _allKnownRoleTypeNames = Enum.GetNames(typeof(KnownRoleType));

		private const int _timeoutMins = 30; // 30 minutes

		private static RoleCache _cache;
		/// <summary>
		/// Starts as DateTime.MinValue, so the first GetCache or GetCacheAsync call always loads.
		/// </summary>
		private static DateTime _validUntil;
		#endregion

	}
}

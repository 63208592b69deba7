using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
	/// <summary>
	/// Immutable after construction: roles are keyed by RoleId and never added or removed, so one
	/// instance can be shared and replaced whole on refresh.
	/// </summary>
	public sealed class RoleCache
	{
		public RoleCache(Role[] roles)
		{
			if (roles == null)
			{
				throw new ArgumentNullException("roles");
			}

			// Dictionary.Add throws on a duplicate RoleId, so two roles with the same id fail the
			// whole load rather than one silently winning.
			_roleIdToRole = new Dictionary<int, Role>(roles.Length);
			foreach (var role in roles)
			{
				_roleIdToRole.Add(role.RoleId, role);
			}
		}

		public string GetRoleName(int roleId)
		{
			var role = GetRole(roleId);
			if (role != null)
			{
				return role.Name;
			}
			// Unknown ids yield an empty name rather than null, so callers can display the result
			// without a check.
			return string.Empty;
		}

		public Role GetRole(int roleId)
		{
			Role info;
			// Return value is not checked because default(Role) is null
			_roleIdToRole.TryGetValue(roleId, out info);
			return info;
		}

		public bool GetRoleIsActive(int roleId)
		{
			var role = GetRole(roleId);
			// An unknown id counts as inactive.
			return (role != null && role.IsActive);
		}

		/// <summary>
		/// Return all roleIds based on show mode for load into html hidden variable for gameplan data
		/// </summary>
		/// <param name="showMode">show mode</param>
		/// <returns>array of integers</returns>
		public int[] GetAllRoleIdsByShowMode(AssessmentDefaultShowMode showMode)
		{
			switch (showMode)
			{
				case AssessmentDefaultShowMode.All: // NoDefault
					return AllRoleIds();
				case AssessmentDefaultShowMode.BothAthletesAndStaff:
					return AthleteAndStaffRoleIds();
				case AssessmentDefaultShowMode.Athletes:
					return AthleteRoleIds();
				case AssessmentDefaultShowMode.Staff:
					return StaffRoleIds();
				case AssessmentDefaultShowMode.Opponents:
					return OpponentRoleIds();
				case AssessmentDefaultShowMode.BothAthletesAndOpponents:
					return AthleteAndOpponentRoleIds();
				default:
					// Unrecognised show modes return an empty array, unlike GetRoleIdsByShowMode,
					// which falls back to athletes.
					return new int[0];
			}
		}

		public int[] AllAccessibleRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			return RoleIdsFromRoles(AllAccessibleRolesSelect(assetAccessCache, accessorRoleId, useActiveOnly));
		}

		public Role[] AllAccessibleRolesSelect(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			// Select lists are filtered by the Assets access entries; setup lists use RoleSetup
			// entries instead.
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			return RolesByRoleType(null, useActiveOnly, assetAccesses, accessorRoleId);
		}

		public int[] AllAccessibleRoleIdsSetup(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			return RoleIdsFromRoles(AllAccessibleRolesSetup(assetAccessCache, accessorRoleId, useActiveOnly));
		}

		public Role[] AllAccessibleRolesSetup(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanAdd);
			return RolesByRoleType(null, useActiveOnly, assetAccesses, accessorRoleId);
		}

		public int[] GetRoleIdsByShowMode(AssetAccessCache assetAccessCache, int accessorRoleId,
			AssessmentDefaultShowMode showMode)
		{
			switch (showMode)
			{
				case AssessmentDefaultShowMode.All: // NoDefault
					// Every case here passes useActiveOnly false, so inactive roles are still
					// offered.
					return AllAccessibleRoleIdsSelect(assetAccessCache, accessorRoleId, false);
				case AssessmentDefaultShowMode.BothAthletesAndStaff:
					return AccessibleAthleteOrStaffOrAdminRoleIdsSelect(assetAccessCache, accessorRoleId);
				case AssessmentDefaultShowMode.Athletes:
					return AccessibleAthleteRoleIdsSelect(assetAccessCache, accessorRoleId, false);
				case AssessmentDefaultShowMode.Staff:
					return AccessibleStaffOrAdminRoleIdsSelect(assetAccessCache, accessorRoleId, false);
				case AssessmentDefaultShowMode.Opponents:
					return AccessibleOpponentRoleIdsSelect(assetAccessCache, accessorRoleId);
				case AssessmentDefaultShowMode.BothAthletesAndOpponents:
					return AccessibleAthleteOrOpponentRoleIdsSelect(assetAccessCache, accessorRoleId, false);
				default:
					// Unrecognised show modes fall back to athlete roles.
					return AccessibleAthleteRoleIdsSelect(assetAccessCache, accessorRoleId, false);
			}
		}

		public int[] AccessibleAthleteRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			return RoleIdsFromRoles(
				RolesByRoleType(new[] { KnownRoleType.Athlete }, useActiveOnly, assetAccesses, accessorRoleId));
		}

		public int[] AccessibleAthleteOrOpponentRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			var roles = RolesByRoleType(new[] { KnownRoleType.Athlete, KnownRoleType.Opponent }, useActiveOnly, assetAccesses, accessorRoleId);
			return RoleIdsFromRoles(roles);
		}

		/// <summary>
		/// Return all athlete roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] AthleteRoleIds()
		{
			// A null access list and -1 accessor skip access filtering entirely, so these
			// unfiltered lists return every role of the type.
			int[] idArray =
				RoleIdsFromRoles(RolesByRoleType(new[] { KnownRoleType.Athlete }, false, null, -1));
			return idArray;
		}

		/// <summary>
		/// Return all staff roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] StaffRoleIds()
		{
			int[] idArray =
				RoleIdsFromRoles(RolesByRoleType(new[] { KnownRoleType.StaffOrAdmin }, false, null, -1));
			return idArray;
		}

		/// <summary>
		/// Return all Opponent roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] OpponentRoleIds()
		{
			int[] idArray =
				RoleIdsFromRoles(RolesByRoleType(new[] { KnownRoleType.Opponent }, false, null, -1));
			return idArray;
		}

		/// <summary>
		/// Return all athlete and Opponent roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] AthleteAndOpponentRoleIds()
		{
			int[] idArray =
				RoleIdsFromRoles(
					RolesByRoleType(
						new[] { KnownRoleType.Athlete, KnownRoleType.Opponent }, false, null, -1));
			return idArray;
		}

		/// <summary>
		/// Return all athlete and staff roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] AthleteAndStaffRoleIds()
		{
			int[] idArray =
				RoleIdsFromRoles(
					RolesByRoleType(
						new[] { KnownRoleType.Athlete, KnownRoleType.StaffOrAdmin }, false, null, -1));
			return idArray;
		}

		/// <summary>
		/// Return all roleIds for load into html hidden variable for gameplan data
		/// </summary>
		/// <returns>array of integers</returns>
		public int[] AllRoleIds()
		{
			int[] idArray =
				RoleIdsFromRoles(AllRoles(false));
			return idArray;

		}

		public Role[] AllRoles(bool useActiveOnly)
		{
			return RolesByRoleType(null, useActiveOnly, null, -1);
		}

		public int[] AccessibleAthleteOrStaffOrAdminRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			// athlete + staff + admin(which is within staff)
			return RoleIdsFromRoles(
				RolesByRoleType(new[] { KnownRoleType.Athlete, KnownRoleType.StaffOrAdmin }, false, assetAccesses, accessorRoleId));
		}

		public int[] AccessibleStaffOrAdminOrOpponentRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			return RoleIdsFromRoles(
				RolesByRoleType(new[] { KnownRoleType.StaffOrAdmin, KnownRoleType.Opponent }, false, assetAccesses, accessorRoleId));
		}

		public int[] AccessibleStaffOrAdminRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId, bool useActiveOnly)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			return RoleIdsFromRoles(RolesByRoleType(new[] { KnownRoleType.StaffOrAdmin }, useActiveOnly, assetAccesses, accessorRoleId));
		}

		public int[] AccessibleOpponentRoleIdsSelect(AssetAccessCache assetAccessCache, int accessorRoleId)
		{
			return RoleIdsFromRoles(AccessibleOpponentRolesSelect(assetAccessCache, accessorRoleId));
		}

		public Role[] AccessibleOpponentRolesSelect(AssetAccessCache assetAccessCache, int accessorRoleId)
		{
			var assetAccesses = GetAssetAccesses(assetAccessCache, AssetId.UserRoles_CanSee);
			return RolesByRoleType(new[] { KnownRoleType.Opponent }, false, assetAccesses, accessorRoleId);
		}

		/// <summary>
		/// Keeps the input order; an empty input gives an empty array.
		/// </summary>
		private static int[] RoleIdsFromRoles(Role[] roles)
		{
			int[] ids = new int[roles.Length];
			for (int ii = 0; ii < roles.Length; ii++)
			{
				ids[ii] = roles[ii].RoleId;
			}
			return ids;
		}

		public bool IsAnAthlete(int roleId)
		{
			return IsAnAthlete(new[] { roleId });
		}

		public bool IsAnAthlete(int[] roleIds)
		{
			return IsInRoleType(new[] { KnownRoleType.Athlete }, roleIds);
		}

		public bool IsStaffOrAdmin(int[] roleIds)
		{
			return IsInRoleType(new[] { KnownRoleType.StaffOrAdmin }, roleIds);
		}

		public bool IsOpponent(int[] roleIds)
		{
			return IsInRoleType(new[] { KnownRoleType.Opponent }, roleIds);
		}

		private bool IsInRoleType(KnownRoleType[] roleTypes, int[] roleIds)
		{
			// Inactive roles are included, so an inactive athlete role still counts as an athlete.
			var athleteOrOpponentIds = RoleIdsFromRoles(RolesByRoleType(roleTypes, false, null, -1));
			for (int ii = 0; ii < roleIds.Length; ii++)
			{
				// True as soon as any one id matches; an empty roleIds array gives false.
				if (Array.IndexOf(athleteOrOpponentIds, roleIds[ii]) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		// IMPORTANT:  roleTypes can be NULL and will default to all
		private Role[] RolesByRoleType(KnownRoleType[] roleTypes, bool useActiveOnly, IList<AssetAccess> assetAccesses,
			int accessorRoleId)
		{
			List<Role> roles = new List<Role>(_roleIdToRole.Count);
			// Order follows dictionary enumeration, which is not guaranteed to be sorted; callers
			// needing an order sort the result themselves.
			foreach (var item in _roleIdToRole)
			{
				var role = item.Value;
				// if use active only is selected and role is not active then skip
				if (useActiveOnly && !role.IsActive)
				{
					continue;
				}
				// if roleType is set and role does not match then skip
				if (roleTypes != null && Array.IndexOf(roleTypes, role.RoleType) < 0)
				{
					continue;
				}
				// If assetRoles are supplied and accessor is not allowed to see this role, skip
				if (assetAccesses != null && !Asset.AccessAllowed(assetAccesses, accessorRoleId, role.RoleId))
				{
					continue;
				}
				roles.Add(role);
			}
			return roles.ToArray();
		}

		private static IList<AssetAccess> GetAssetAccesses(AssetAccessCache assetAccessCache, AssetId assetId)
		{
			if (assetAccessCache == null)
			{
				throw new ArgumentNullException("assetAccessCache");
			}
			IList<AssetAccess> assetAccesses;
			// An asset with no entries gets a shared empty list instead of null, so the caller
			// still applies access filtering rather than skipping it.
			if (!assetAccessCache.GetAssetAccessDictionary().TryGetValue(assetId, out assetAccesses))
			{
				assetAccesses = _emptyAssetAccesses;
			}
			return assetAccesses;
		}
		/// <summary>
		/// Shared across calls; a zero-length array cannot be modified.
		/// </summary>
		private static readonly AssetAccess[] _emptyAssetAccesses = new AssetAccess[0];

		// PRIVATE MEMBERS
		private readonly Dictionary<int, Role> _roleIdToRole;
	}
}

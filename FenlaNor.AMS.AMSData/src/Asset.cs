/*
 * Decides whether an accessor role may reach an asset by looking up that asset's access records in
 * the shared AssetAccessManager cache and granting access if any one record matches. The overloads
 * narrow from an ORM, to the cache, to the asset's record list, and -1 acts as a wildcard.
 */
using System.Collections.Generic;
using FenlaNor.AMS.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.AMSData
{
	public static class Asset
	{
		private const int _assetRoleIdDontCare = -1;

		public static bool AccessAllowed(IOrm orm, AssetId assetId, int accessorRoleId)
		{
			return AccessAllowed(orm, assetId, accessorRoleId, _assetRoleIdDontCare);
		}

		public static bool AccessAllowed(IOrm orm, AssetId assetId, int accessorRoleId, int assetRoleId)
		{
			AssetAccessCache cache = AssetAccessManager.GetCache(orm);

			return AccessAllowed(cache, assetId, accessorRoleId, assetRoleId);
		}

		public static bool AccessAllowed(AssetAccessCache assetAccessCache, AssetId assetId, int accessorRoleId, int assetRoleId)
		{
			Dictionary<AssetId, IList<AssetAccess>> dictionary = assetAccessCache.GetAssetAccessDictionary();
			IList<AssetAccess> assetAccesses;
			// An asset with no access records is always denied.
			if (dictionary.TryGetValue(assetId, out assetAccesses))
			{
				// if none of the assets access records provide access, then return false:
				return AccessAllowed(assetAccesses, accessorRoleId, assetRoleId);
			}

			return false;
		}

		internal static bool AccessAllowed(IList<AssetAccess> assetAccesses, int accessorRoleId, int assetRoleId)
		{
			foreach (AssetAccess assetAccess in assetAccesses)
			{
				// Example: a record with AssetRole -1 and AccessorRole 4 admits accessor 4 for any
				// asset role and rejects accessor 5. A caller passing -1 as accessor role matches
				// only records whose AccessorRole is -1.
				if (assetRoleId == _assetRoleIdDontCare || assetAccess.AssetRole == _assetRoleIdDontCare || assetAccess.AssetRole == assetRoleId)
				{
					if (assetAccess.AccessorRole == _assetRoleIdDontCare || assetAccess.AccessorRole == accessorRoleId)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}

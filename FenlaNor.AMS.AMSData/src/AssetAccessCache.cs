/*
 * Groups a flat array of asset access records into lists keyed by asset, built once in the
 * constructor. The getter hands out that same dictionary instance to every caller, so lookups in
 * Asset all read this one shared grouping.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
	public sealed class AssetAccessCache
	{
		private readonly Dictionary<AssetId, IList<AssetAccess>>	_assetAccessDictionary;		

		#region Instantiation

		public AssetAccessCache(AssetAccess[] assetAccesses)
		{
			// An empty array is allowed and yields an empty dictionary, under which every asset is
			// denied.
			if (assetAccesses == null )
			{
				throw new ArgumentNullException("assetAccesses");
			}
			
            _assetAccessDictionary = LoadAssetAccessDictionary(assetAccesses);
		}

		private static Dictionary<AssetId, IList<AssetAccess>> LoadAssetAccessDictionary(AssetAccess[] assetAccesses)
		{
            Dictionary<AssetId, IList<AssetAccess>> assetAccessDictionary = new Dictionary<AssetId, IList<AssetAccess>>();

			foreach (AssetAccess assetAccess in assetAccesses)
			{
				// Records for the same asset keep their array order within the list.
				AssetId key = (AssetId)assetAccess.Asset;
                IList<AssetAccess> value;
				if (!assetAccessDictionary.TryGetValue(key, out value))
				{
                    value = new List<AssetAccess>();

                    assetAccessDictionary.Add(key, value);
				}
				value.Add(assetAccess);
			}
			return assetAccessDictionary;
		}
		#endregion

		public Dictionary<AssetId, IList<AssetAccess>> GetAssetAccessDictionary()
        {
            return _assetAccessDictionary;
		}
	}
}

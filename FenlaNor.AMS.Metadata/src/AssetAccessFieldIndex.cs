/*
 * Numbers four fields pairing an asset with an asset role and accessor role; Count 4.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssetAccessFieldIndex
	{
		fldAssetAccess = 0,
		fldAsset = 1,
		fldAssetRole = 2,
		fldAccessorRole = 3,
		Count = 4
	}
}

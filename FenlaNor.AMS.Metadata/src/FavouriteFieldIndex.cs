/*
 * Zero-based positions of a favourite's four fields, so Count is 4.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;


	[ObfuscationAttribute(Exclude = true)]
	public enum FavouriteFieldIndex
	{
		fldFavourite,
		fldPerson,
		fldType,
		fldId,
		Count
	}
}

/*
 * Column positions of a country record; external id slots fill indexes 5 to 16, and Count is 19.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CountryFieldIndex
	{
		fldCountry				=	0,
		fldCode,
		fldDescription,
		fldSortOrder,
		fldDefault,
		fldExternalIds0,
		fldExternalIds1,
		fldExternalIds2,
		fldExternalIds3,
		fldExternalIds4,
		fldExternalIds5,
		fldExternalIds6,
		fldExternalIds7,
		fldExternalIds8,
		fldExternalIds9,
		fldExternalIds10,
		fldExternalIds11
		,fldUpdateDateTimeUtc
		,fldUpdateLicenceNumber
		,Count
	}
}

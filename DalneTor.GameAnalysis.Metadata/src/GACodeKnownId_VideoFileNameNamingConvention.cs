/*
 * Video file naming choices in hundred bands; resolution variants within a band step by 10, for
 * 480, 720 and 1080.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GACodeKnownId_VideoFileNameNamingConvention
	{
		RetainExisting							=	100		,
		UseImportFormat							=	200		,
		Opta480ForAll							=	300		,
		Opta720ForAll							=	310	,
		Opta1080ForAll							=	320	,
		SANZAARforAll							=	400		,
		Opta480forMain_SANZAARforOthers			=	500		,
		Opta720forMain_SANZAARforOthers			=	510	,
		Opta1080forMain_SANZAARforOthers		=	520
	}
}

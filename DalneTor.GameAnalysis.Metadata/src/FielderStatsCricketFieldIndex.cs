/*
 * Column positions of fielder stats: catches fill 4 to 7 and run-outs 8 to 11, each ungraded then
 * grades 1 to 3.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum FielderStatsCricketFieldIndex
	{
		Invalid_			=	-1,
		fldPlayer			=	0,
		fldMatch,
		fldTeam,
		fldInning,
		fldCatchesUngraded,
		fldCatchesGrade1,
		fldCatchesGrade2,
		fldCatchesGrade3,
		fldRunOutsUngraded,
		fldRunOutsGrade1,
		fldRunOutsGrade2,
		fldRunOutsGrade3
		,Count
	}
}

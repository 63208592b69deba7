/*
 * Turns a show mode into a plural label, joining the site's configurable athletes word with the
 * fixed word "Staff" or "Opponents".
 */
namespace FenlaNor.AMS.Metadata
{
	public static class AssessmentDefaultShowModeHelper
	{
		public static string GetPluralText(SiteParametersContext store, AssessmentDefaultShowMode showMode)
		{
			switch (showMode)
			{
				case AssessmentDefaultShowMode.BothAthletesAndStaff:
					return store.AthletesLiteral + " and Staff";
				case AssessmentDefaultShowMode.Athletes:
					return store.AthletesLiteral;
				case AssessmentDefaultShowMode.Staff:
					return "Staff";
				case AssessmentDefaultShowMode.Opponents:
					return "Opponents";
				case AssessmentDefaultShowMode.BothAthletesAndOpponents:
					return store.AthletesLiteral + " and Opponents";
			}

			// Any mode without a case above falls through to the generic label.
			return "People";
		}
	}
}

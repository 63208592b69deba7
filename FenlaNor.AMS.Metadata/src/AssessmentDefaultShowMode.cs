namespace FenlaNor.AMS.Metadata
{
	public enum AssessmentDefaultShowMode
	{
		/// <summary>
		/// All is -1 and Unknown is 28, both outside the 0 to 4 range of role choices; 5 to 7 are
		/// the calendar choices (the user alone, the user's groups, everyone the user may edit).
		/// </summary>
		All = -1,
		BothAthletesAndStaff = 0,
		Athletes = 1,
		Staff = 2,
		Opponents = 3,
		BothAthletesAndOpponents = 4,
		Unknown = 28,
		CurrentUser = 5,
		CurrentUserTeam = 6,
		AllEditablePeople = 7,

	}
}

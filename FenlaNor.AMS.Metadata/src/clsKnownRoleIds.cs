/*
 * Holds two enums, role ids and role types, with explicit values and gaps, and several role ids
 * carry two names.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum KnownRoleId
	{
		Athlete = 1,
		/// <summary>
		/// SupportStaff takes 2 implicitly after Athlete, and no member has the value 3.
		/// </summary>
		SupportStaff,
		Coach = 4,
		Physio = 5,
		Doctor = 6,
		Referee = 7,
		CoachAdmin = 8,
		DalneTorConsultant = 9,
		ITStaff = 10,
		GeneralManager = 11,
		RegionalManager = 12,
		StrengthAndConditioner = 13,
		DataEntryAssessments = 14,
		PlayerDevelopmentManager = 15,
		Administrator = 16,
		MasterAdministrator = 17,
		Selector = 18,
		SelectorAdministrator = 19,
		Psychologist = 20,
		RefereeManagerPerformanceEnhancement = 21,
		RefereeDirector = 22,
		SportsScientist = 23,
		MasterDoctor = 24,
		MasterSportsScientist = 25,
		Nurse = 26,
		MasterPhysio = 27,
		/// <summary>
		/// No role id has the value 28, so this list runs from 27 to 29.
		/// </summary>
		TalentManager = 29,
		Other = 30,
		Dietitian = 31,
		Opponent = 32,
		PerformanceAnalyst = 33,
		TalentScout = 34,
		MassageTherapist = 35,
		Staffer = 36,
		RefereeManagerPerformanceMeasurement = 37,
		/// <summary>
		/// This name shares 37 with the line above, so the two compare equal, and Enum.GetName or
		/// ToString on 37 returns only one of them, without saying which.
		/// </summary>
		DORLELORUmpireAdministrator = 37,
		MasterDietitian = 38,
		MasterStrengthAndConditioner = 39,
		MasterPsychologist = 40,
		/// <summary>
		/// The ids jump from 40 to 64, and no member uses any value in between.
		/// </summary>
		MedicalConsultant = 64,
		EducationOfficer = 65,
		RefereeCoach = 66,
		RefereeStaff = 67,
		RefereeReviewer = 69,
		/// <summary>
		/// This name shares 69 with RefereeReviewer, and the same rule holds for 81, which
		/// DORLELORUmpire shares with VideoMatchOfficial.
		/// </summary>
		DORLELORUmpireEvaluator = 69,
		RefereeSelector = 70,
		SystemManager = 71,
		PrivateCoach = 72,
		WebService1 = 73,
		WebService2 = 74,
		AssistantRefereeReviewer = 75,
		SeniorManager = 76,
		ExternalCoach = 77,
		CollegeCoach = 78,
		SELVATECReferee = 79,
		SELVATECRefereeReviewer = 80,
		VideoMatchOfficial = 81,
		DORLELORUmpire = 81,
		Shared01 = 82,
		Shared02 = 83,
		Shared03 = 84,
		Shared04 = 85,
		Shared05 = 86,
		Shared06 = 87,
		Shared07 = 88,
		Shared08 = 89,
		Shared09 = 90,
		Shared10 = 91
	}

	/// <summary>
	/// Role types include AllCombined at -1, a value below every role id, and an Unknown type at
	/// 28.
	/// </summary>
	public enum KnownRoleType
	{
		AllCombined = -1,
		Athlete = 1,
		StaffOrAdmin = 2,
		Opponent = 5,
		Unknown = 28
	}
}

/*
 * Identifiers for the sources an export can come from, mostly reports and listings. Every member
 * has an explicit value and none repeats, so declaration order does not matter. Ranges roughly
 * follow the area: the 100s hold administration listings and audits, the 200s assessments, the
 * 400s medical reports, 500 e-learning, and the 600s analysis, planning and file listings. Some
 * low numbers, such as 10, 22, 28 and 40 to 46, fall outside these ranges.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ExportSourceIds
    {
        AthleteListing = 100,
        GroupMembership = 102,
        GroupListing = 104,
        UserAudit = 105,
        MembershipExpiry = 10,
        /// <summary>
        /// Unknown is 28, the same number FormulaType uses for its Unknown.
        /// </summary>
        Unknown = 28,
        RoleMembership = 108,
        AmsUsage = 40,
        HealthCheck = 45,
        SecurityCheckReport = 46,
        RoleExpiry = 109,
        AnalyticViewer = 111,
        USTADashboard = 112,
        AmsVideoEncodingAuditReport = 113,
        MatchVideoSummaryReport = 114,
        MatchVideoDetailReport = 115,
        LastSignInReport = 116,
        AssessmentByAssessment = 201,
        AssessmentCompletionReport = 203,
        AssessmentBySpecificAssessments = 204,
        DraftAssessmentsListing = 41,
        DraftAssessmentReminders = 43,
        MedicalAthleteInjuryStatusReport = 400,
        MedicalConsultationSummaryReport = 401,
        MedicalConsentStatusReport = 22,
        MedicalInjuryInformationByInjuryDateReport = 405,
        MedicalConsultationDetailsReportPhysioBrief = 406,
        MedicalConsultationDetailsReportDoctorBrief = 407,
        MedicalInjuryInformationByConsultationDateReport = 408,
        MedicalConsultationDetailsReportFull = 409,
        MedicalConsultationMassageTherapy = 410,
        MedicalGroupTimelineReport = 411,
        MedicalGroupInjuryStatusReport = 412,
        MedicalConsultationNutrition = 413,
        MedicalConsultationPsych = 416,
        DraftMedicalConsultationsListing = 42,
        DraftConsultationReminders = 44,
        ELearningUserProgressReport = 500,
        DepthAnalysisReport = 600,
        OppositionAnalysisAssessmentReport = 601,
        MissingPlayerLinks = 602,
        PlanningSessionListingReport = 603,
        PlanningSessionListingWithExercisesReport = 604,
        PlanningTournamentListingReport = 605,
        PlanningProgramLibraryReport = 607,
        PlanningExerciseLibraryListingReport = 608,
        AdministrationFileListingReport = 609,
    }
}

/*
 * Declares numeric code sets for access, layouts, legal agreements, locks, notifications,
 * applications, parameters and person ranking and scheduling. Unlike the field-position enums,
 * every member here has an explicit value, so reordering lines changes nothing, while editing a
 * number changes which member any integer with that number converts to. Eight of these enums use
 * 28 for Unknown, and LockType and NotificationType both use -1 for AllCombined.
 */
using System;


namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Unknown is 28 while the real access types are 100 and 101; no member is 0, so
    /// default(LayoutRole2RoleAccessType) is an unnamed value.
    /// </summary>
    public enum LayoutRole2RoleAccessType
    {
        Unknown = 28,
        View = 100,
        Edit = 101,
    }
    /// <summary>
    /// Values run from 1 to 53 with gaps at 15, 21, 22, 27 and 29, and there is no 0; casting one
    /// of those integers yields an unnamed value for which Enum.IsDefined returns false.
    /// </summary>
    public enum LayoutType
    {
        Assessment = 1,
        ReportDetail = 2,
        ReportPageHeader = 3,
        ReportPageFooter = 4,
        PsychConsultationInitial = 5,
        DoctorConsultationInitial = 6,
        PhysioConsultationInitial = 7,
        MassageTherapyConsultationInitial = 8,
        PsychConsultationFollowup = 9,
        DoctorConsultationFollowup = 10,
        PhysioConsultationFollowup = 11,
        MassageTherapyConsultationFollowup = 12,
        MedicalEvent_Injury = 13,
        ProfileTab = 14,
        NutritionInitial = 16,
        NutritionFollowup = 17,
        InjuryStatusUpdate = 18,
        ReportGroupHeader = 19,
        ReportGroupFooter = 20,
        AssessmentWizard = 23,
        ReportReportHeader = 24,
        ReportReportFooter = 25,
        ReportEmptyDataSource = 26,
        /// <summary>
        /// Unknown shares 28 with the Unknown member of seven other enums here, so an integer 28
        /// reads as Unknown whichever of them it is cast to.
        /// </summary>
        Unknown = 28,
        EntitySession = 30,
        PhysioInterventionInitial = 31,
        PhysioInterventionFollowup = 32,
        SAndCConsultationInitial = 33,
        SAndCConsultationFollowup = 34,
        WizardGroupTemplate = 35,
        SportsCode = 36,
        GameAnalysis = 37,
        InjuryAssessment = 38,
        MedicalAttention = 39,
        MedicalInformation = 40,
        IllnessAssessment = 41,
        TreatmentSummary = 42,
        TreatmentSession = 43,
        Referral = 44,
        PreparticipationExam = 45,
        Surgery = 46,
        Consultation = 47,
        Medication = 48,
        Rehabilitation = 49,
        PlayerLoadGeneral = 50,
        PlayerLoadParticipation = 51,
        PlayerLoadCondition = 52,
        PlayerLoadWellness = 53,
    }
    /// <summary>
    /// Most ids are spaced ten apart from 100 to 190, with Password set apart at 50.
    /// </summary>
    public enum LegalAgreementIds
    {
        Password = 50,
        DalneTorEULA=100,
        ClientEULA=110,
        ClientPrivacy=120,
        DalneTorPrivacy=130,
        DalneTorCookiePolicy=140,
        ClientCookiePolicy=150,
        DalneTorConsent=160,
        ClientConsent=170,
        GdprGetMyData=180,
        GdprForgetMe=190,
    }
    /// <summary>
    /// No member is 0, so an uninitialised LockStrength holds neither Read nor Write.
    /// </summary>
    public enum LockStrength
    {
        Read = 1,
        Write = 2,
    }
    /// <summary>
    /// AllCombined is -1, below every real lock type; 28 is Unknown, and 0, 1, 2, 4, 6, 7, 15, 19,
    /// 32, 35 and 39 have no member.
    /// </summary>
    public enum LockType
    {
        AllCombined = -1,
        Group = 3,
        Person = 5,
        Code = 8,
        File = 9,
        Folder = 10,
        Assessment = 11,
        TestBatch = 12,
        Layout = 13,
        ReportLayout = 14,
        Role = 16,
        Sport = 17,
        Position = 18,
        Immunization = 20,
        Consultation = 21,
        AssessmentArea = 22,
        ELearnCourse = 23,
        ELearnModule = 24,
        ELearnSlide = 25,
        ELearnViewingSlides = 26,
        ELearnDoingExam = 27,
        Unknown = 28,
        SeroConverted = 29,
        Tournament = 30,
        Venue = 31,
        PersonMedicalAlert = 33,
        Followup = 34,
        ResourceCategory = 36,
        ResourceSubCatagory = 37,
        Region = 38,
        Season = 40,
        Series = 41,
        Club = 42,
        Player = 43,
        Round = 44,
        Match = 45,
        Coach = 46,
        Country = 47,
        Official = 48,
        LegalAgreement = 49,
        DepthChart = 50,
    }
    /// <summary>
    /// 5 is skipped: Notifications is 4 and Notes 6.
    /// </summary>
    public enum MedicalTabType
    {
        Consultation = 1,
        Injury = 2,
        Attachments = 3,
        Notifications = 4,
        Notes = 6,
        Report = 7,
    }
    public enum NotificationCategory
    {
        All = 1,
        Group = 2,
        Athlete = 3,
        Unknown = 28,
    }
    public enum NotificationContentType
    {
        Plain = 1,
        Content = 2,
        ClearPDFAttachment = 3,
        EncryptedPDFAttachment = 4,
    }
    /// <summary>
    /// PushNotifications is 4 rather than 3, so 1, 2 and 4 each occupy a separate bit; without a
    /// Flags attribute, ToString on a combination such as 3 prints the number instead of member
    /// names.
    /// </summary>
    public enum NotificationDestination
    {
        PrimaryEmail = 1,
        SecondaryEmail = 2,
        PushNotifications = 4,
        Unknown = 28,
    }
    public enum NotificationMechanism
    {
        Email = 1,
        PushNotification = 2,
        Unknown = 28,
    }
    /// <summary>
    /// AllCombined is -1 and Unknown 28, as in LockType; 0, 1, 24, 38, 39, 45, 46 and 55 have no
    /// member.
    /// </summary>
    public enum NotificationType
    {
        AllCombined = -1,
        DoctorConsultation = 2,
        PhysioConsultation = 3,
        GroupSMS = 4,
        GroupEmail = 5,
        PsychologistConsultation = 6,
        ELearningModuleCompleted = 7,
        AssessmentAddedForMeByAnyone = 8,
        AssessmentAddedForGroupMember = 9,
        NoCurrentRole = 10,
        GroupResourceUploaded = 11,
        GlobalResourceUploaded = 12,
        MassageTherapyConsultation = 13,
        PersonAdded = 14,
        AssessmentAlerts = 15,
        AssessmentUpdated = 16,
        NutritionConsultation = 17,
        Wildcard = 18,
        PersonFirstTimeLogon = 19,
        PersonLongTimeLogon = 20,
        FailedDraftAssessmentNotification = 21,
        EncodingCompletedNotification = 22,
        StatusUpdate = 23,
        PlanningDailySessionNotification = 25,
        PersonalResourceUploaded = 26,
        ScheduledTask = 27,
        Unknown = 28,
        PasswordReset = 29,
        DraftAssessmentNotification = 30,
        DraftConsultationNotification = 31,
        PlanningComingWeekNotification = 32,
        PlanningComingWeekNotificationGroupWithNames = 33,
        PlanningComingWeekNotificationGroupWithoutNames = 34,
        MatchImportWithTrx = 35,
        PlanningComingWeekAndDailyNotification = 36,
        PlanningComingWeeklyProgramNotification = 37,
        InjuryStatusChangeUnavailable = 40,
        InjuryStatusChange = 41,
        MatchImportNoTrx = 42,
        AppFirstTimeRun_Rolemembership = 43,
        GroupPlaylistUploaded = 44,
        ConsultationAddedPendingConsent = 47,
        ConsultationAddedWithoutPlayerAccess = 48,
        PersonalPlaylistUploaded = 49,
        MedicalAssessmentAddedPendingConsent = 50,
        MedicalAssessmentAddedWithoutPlayerAccess = 51,
        AppAuthenticationFailed = 52,
        JuniorWildcard = 53,
        AppLargeDownloadNotification = 54,
        LegacyAppRunNotification = 56,
        ConsultationAddedPendingConsentWithCurrentGroupMembership = 57,
        MedicalAssessmentAddedPendingConsentWithCurrentGroupMembership = 58,
        ConsultationAddedWithoutPlayerAccessWithCurrentGroupMembership = 59,
        MedicalAssessmentAddedWithoutPlayerAccessWithCurrentGroupMembership = 60,
        ConversationThreadCommentAdded = 61,
        ConversationThreadAdded = 62,
        RequestAccessToPerson = 63,
        AssessmentAddedForMeNotByMe = 64,
        MatchImportFeaturingMeWithTrx = 65,
        MatchImportFeaturingMeNoTrx = 66,
        VideoLibraryItemAddedAboutMe = 67,
        GroupPlaylistUpdated = 68,
        PersonalPlaylistUpdated = 69,
        GroupMemberPlaylistUpdated = 70,
        PhysioInterventionConsultation = 71,
        SAndCConsultation = 72,
    }
    /// <summary>
    /// None is 0, so default(OfflineApplicationType) is None; 19 to 27 have no member, which leaves
    /// Unknown at 28 apart from the real values 1 to 18.
    /// </summary>
    public enum OfflineApplicationType
    {
        None = 0,
        AssessmentEntrySilverlight = 1,
        MedicalDashboardSilverlight = 2,
        SCDashboardSilverlight = 3,
        AMSAppiOS = 4,
        MedicalDashboardiOS = 5,
        SCDashboardiOS = 6,
        AMSAppAndroid = 7,
        AMSAppWindows = 8,
        GerAMSiOS = 9,
        GerAMSAndroid = 10,
        GerAMSWindows = 11,
        AMSAppMacOS = 12,
        GerAMSMacOS = 13,
        AnalyzerWindows = 14,
        Cricket = 15,
        NcaaCricket = 16,
        HsCricket = 17,
        CricketOnlineLibraries = 18,
        Unknown = 28,
    }
    /// <summary>
    /// Int32 through DateTime take 0 to 4, Count at 5 is their number and can size a per-type
    /// array, and None at -1 lies outside that range.
    /// </summary>
    public enum ParameterType
    {
        None = -1,
        Int32 = 0,
        String = 1,
        Double = 2,
        Boolean = 3,
        DateTime = 4,
        Count = 5,
    }
    /// <summary>
    /// No member is 0, so default(PersonRankStatus) is an unnamed value rather than OK.
    /// </summary>
    public enum PersonRankStatus
    {
        OK = 1,
        Away = 2,
        Injured = 3,
    }
    /// <summary>
    /// Tournament 2 and Session 3 follow Normal 1; with no 0 member,
    /// default(PersonScheduleItemType) is not Normal.
    /// </summary>
    public enum PersonScheduleItemType
    {
        Normal = 1,
        Tournament = 2,
        Session = 3,
    }
}

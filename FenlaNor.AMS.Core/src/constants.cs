/*
 * Gives names to numeric ids through enums whose values are fixed integers rather than positions.
 * Code such as common_medical compares them by numeric value, so renumbering a member changes
 * those results. Seven enums give 28 to an unknown, none or no-value member, the same number
 * FPCodeTypeId gives Unknown. CodeId_Gender and CodeId_GroupType hold codes within the code types
 * FPCodeTypeId names Gender (15) and GroupType (170). MedicalField groups numbered fields into
 * contiguous blocks closed by Max aliases that range checks read.
 */
using System.Drawing;

namespace FenlaNor.AMS.Core
{
    /// <summary>
    /// Only 149 and 166 are named. Casting any other integer yields an unnamed AssetId rather than
    /// an error, so a cast alone never rejects an id.
    /// </summary>
    public enum AssetId
    {
        // For fp_asset_id
        UserRoles_CanAdd = 149,
        UserRoles_CanSee = 166
    }

    /// <summary>
    /// Body regions run unbroken from Ankle (101) to Unspecified (119), then the numbering jumps to
    /// 221 through 226 for six further members. A test such as value &lt;= 119 would therefore
    /// separate the first group from the second.
    /// </summary>
    public enum BodyArea
    {
        // For fp_code_type_id codetype
        Ankle = 101,
        Pelvis_Buttock = 102,
        Chest = 103,
        Thoracic_Spine = 104,
        Elbow = 105,
        Foot = 106,
        Hip_and_Groin = 107,
        Head = 108,
        Knee = 109,
        Lumbar_Spine = 110,
        Neck = 111,
        Trunk_and_Abdominal = 112,
        Lower_Leg = 113,
        Forearm = 114,
        Shoulder = 115,
        Thigh = 116,
        Upper_Arm = 117,
        Wrist = 118,
        Unspecified = 119,
        Congenital = 221,
        Paediatric = 222,
        Medical = 223,
        Disabled = 224,
        PostSurgical = 225,
        NoPresentingIllnessInjury = 226
    }

    /// <summary>
    /// Codes start at 1, so default(CodeId_Gender), which is 0, matches no member. An unset field
    /// of this type is therefore none of the three.
    /// </summary>
    public enum CodeId_Gender
    {
        // For fp_code_id code type id 15 Gender
        Male = 1,
        Female = 2,
        DoesNotConsider = 3
    }

    /// <summary>
    /// AllCombined is -1, below the 100-step codes Standard, Camp and Private, so it cannot collide
    /// with any of them. The enum's comment ties the other members to code type 170, which
    /// FPCodeTypeId names GroupType.
    /// </summary>
    public enum CodeId_GroupType
    {
        // For fp_code_id code type id 170
        AllCombined = -1,
        Standard = 100,
        Camp = 200,
        Private = 300
    }

    /// <summary>
    /// Unknown is declared first but holds 28, after the codes 1 to 4. Declaration order does not
    /// affect values, and default(CodeId_InjuryLaterality) is 0, not Unknown.
    /// </summary>
    public enum CodeId_InjuryLaterality
    {
        // For fp_code_id code_type_id codetype
        Unknown = 28,
        Left = 1,
        Right = 2,
        BiLateral = 3,
        NotApplicable = 4
    }

    /// <summary>
    /// Yes and No carry the same numbers (1 and 2) here and in CodeId_YesNoUnknown, so casting
    /// through Int32 converts one enum to the other. Unknown (3) exists only in the second enum and
    /// has no counterpart here.
    /// </summary>
    public enum CodeId_YesNo
    {
        // For fp_code_id code_type_id codetype
        Yes = 1,
        No = 2
    }

    public enum CodeId_YesNoUnknown
    {
        // For fp_code_id code_type_id codetype
        Yes = 1,
        No = 2,
        Unknown = 3
    }

    /// <summary>
    /// Consultation kinds step by 100 from Doctor (100) to SAndC (800), with Unknown at 28 below
    /// them all. Sorting by value therefore puts Unknown first.
    /// </summary>
    public enum ConsultationMedicalType
    {
        // For md_consult_type
        Doctor = 100,
        Physio = 200,
        Psychologist = 300,
        MassageTherapy = 400,
        Nutritionist = 500,
        StatusUpdate = 600,
        PhysioIntervention = 700,
        SAndC = 800,
        Unknown = 28
    }

    /// <summary>
    /// Each number is a code type id. CodeId_Gender cites 15 and CodeId_GroupType cites 170, which
    /// are Gender and GroupType below. The numbering has gaps, so ids cannot be stepped through one
    /// by one.
    /// </summary>
    public enum FPCodeTypeId
    {
        // For fp_code_type_id
        MaritalStatus = 2,
        BattingGroup = 3,
        BowlingGroup = 4,
        State = 5,
        HealthFundSubscriber = 6,
        HealthFundProvider = 7,
        BloodGroup = 8,
        Gender = 15,
        Country = 17,
        EmergencyRelationship = 18,
        SystemValues = 24,
        Unknown = 28,
        DalnetorSupport = 35,
        SiteNumber = 39,
        Switches = 44,
        EthnicOrigin = 51,
        DbVersion = 52,
        InjuryOnsetActivity = 63,
        InjuryPresentation = 65,
        InjuryMechanism = 70,
        InjuryLaterality = 74,
        InjuryBodyRegion = 76,
        InjuryBodySite = 77,
        NotificationTemplates = 78,
        SecurityLevelDoctorPhysio = 79,
        Handedness = 81,
        PlayingSurface = 82,
        LegalFrequency_Deprecated = 84,
        SyncOptions = 85,
        SecurityLevelPsychology = 92,
        InjuryPlayingPosition = 94,
        SurgeryLocation = 97,
        SurgeryOperation = 98,
        SurgeryRecovery = 102,
        MedicalAlert = 103,
        /// <summary>
        /// The ten onset code types run from 104 to 113, so index n maps to 104 + n; for example,
        /// MedicalEventOnsetValueCodeType7 is 104 + 7 = 111. The formula stops at 9, because 114 is
        /// not a member and the tournament block begins at 115.
        /// </summary>
        MedicalEventOnsetValueCodeType0 = 104,
        MedicalEventOnsetValueCodeType1 = 105,
        MedicalEventOnsetValueCodeType2 = 106,
        MedicalEventOnsetValueCodeType3 = 107,
        MedicalEventOnsetValueCodeType4 = 108,
        MedicalEventOnsetValueCodeType5 = 109,
        MedicalEventOnsetValueCodeType6 = 110,
        MedicalEventOnsetValueCodeType7 = 111,
        MedicalEventOnsetValueCodeType8 = 112,
        MedicalEventOnsetValueCodeType9 = 113,
        /// <summary>
        /// The tournament block (115 + n) runs to 124 and is followed directly by the outcome block
        /// (125 + n), so outcome 3 is 125 + 3 = 128. Neither block can gain an eleventh member
        /// without taking the next block's first number.
        /// </summary>
        TournamentInt32ValueCodeType0 = 115,
        TournamentInt32ValueCodeType1 = 116,
        TournamentInt32ValueCodeType2 = 117,
        TournamentInt32ValueCodeType3 = 118,
        TournamentInt32ValueCodeType4 = 119,
        TournamentInt32ValueCodeType5 = 120,
        TournamentInt32ValueCodeType6 = 121,
        TournamentInt32ValueCodeType7 = 122,
        TournamentInt32ValueCodeType8 = 123,
        TournamentInt32ValueCodeType9 = 124,
        MedicalEventOutcomeValueCodeType0 = 125,
        MedicalEventOutcomeValueCodeType1 = 126,
        MedicalEventOutcomeValueCodeType2 = 127,
        MedicalEventOutcomeValueCodeType3 = 128,
        MedicalEventOutcomeValueCodeType4 = 129,
        MedicalEventOutcomeValueCodeType5 = 130,
        MedicalEventOutcomeValueCodeType6 = 131,
        MedicalEventOutcomeValueCodeType7 = 132,
        MedicalEventOutcomeValueCodeType8 = 133,
        MedicalEventOutcomeValueCodeType9 = 134,
        /// <summary>
        /// After 134 the numbers resume at 147 with no block pattern, so each remaining id must be
        /// read by its name.
        /// </summary>
        MedicationCode = 147,
        ConsultationChronicity = 149,
        Title = 151,
        SecurityLevelMassageTherapist = 158,
        TournamentType = 162,
        PersonEventType = 163,
        TUE = 165,
        InjuryOnsetLocation = 166,
        ConsultationConsentOption = 169,
        GroupType = 170,
        GroupLevel = 172,
        DorlelorDashboardFinancial = 173,
        PersonScheduleItemType = 174,
        DorlelorSpecific = 175,
        SecurityLevelNutritionist = 178,
        FeatureSupportTemplates = 179,
        Layout = 180,
        SandCActualRPECodes = 181,
        SeroConvertions = 182,
        Immunizations = 183,
        ELearnLevels = 184,
        InjuryBodyRegionSpecific = 185,
        CalendarSnippets = 186,
        HealthData_QuantityType = 187,
        HealthData_CategoryType = 188,
        HealthData_CategoryValue = 189,
        Load_Planner_Overlay_Options = 190,
        TournamentImportSource = 191,
        ConversationMatchStatsRating = 192,
        ConversationSubEntityType = 193,
        Location = 194,
        CalendarItemSurface = 195,
        SecurityLevelPhysioIntervention = 197,
        SecurityLevelSAndC = 198,
        SandCPlannedRPECodes = 199
    }

    /// <summary>
    /// Folder types start at 0 (Group), so default(FPFolderType) is Group, unlike most enums here,
    /// whose 0 names nothing. An unset value of this type therefore reads as a real folder type.
    /// </summary>
    public enum FPFolderType
    {
        // For to_folder_type
        Group = 0,
        PersonPrivate = 1,
        Global = 2,
        GroupMember = 3,
        Search = 4,
        Consultation = 6,
        PersonPublic = 7,
        GameReport = 8,
        ReportFiles_Global = 9,
        SetReport = 10,
        MedicalGeneral = 11,
        TacticalVideo = 13,
        LayoutSpecific = 14,
        DartfishTab = 15,
        ConsultationLayoutImages = 16,
        AssessmentLayoutImages = 17,
        ImportFiles = 18,
        AssessmentFiles = 19,
        Region = 20,
        MyPlayLists = 21,
        System = 22,
        OpponentNote = 24,
        MatchImport = 25,
        Exercises = 26,
        ELearnVideo = 27,
        /// <summary>
        /// Unknown keeps the shared 28 inside the running sequence, between ordinary folder types
        /// at 27 and 29. A range test across this part of the enum would include Unknown.
        /// </summary>
        Unknown = 28,
        ELearnResource = 29,
        ELearnAudio = 30,
        Portrait = 31,
        PortraitSquare = 32,
        ELearnImage = 33,
        GroupImages = 34,
        ReportLayout_Images = 35,
        CoreTennisImport = 36,
        SCType = 37,
        TournamentType = 38,
        GroupCalendarImages = 39,
        ReportFiles_Specific = 40,
        Club = 41,
        SeriesLogo = 42,
        DomoExport = 43,
        MatchCenterAttachment = 44,
        /// <summary>
        /// The numbering skips 45, 46 and 48 here, and 5, 12 and 23 earlier, so neighbouring folder
        /// types are not always consecutive integers.
        /// </summary>
        SonicHealthImport = 47,
        VideoThumbnail = 49,
        SCPersonSession = 50,
        FTPFolder = 51,
        Folder = 52,
        Area = 53,
        FilesLibrary = 54,
        ItemsLibrary = 55,
        LabResults = 56,
        CoachLibrary = 57,
        Root = 58
    }

    /// <summary>
    /// None takes 28 while the real checks are 1 to 3. A test such as value &gt; 0 therefore cannot
    /// tell "no validation" apart from a real check.
    /// </summary>
    public enum FPValidationType
    {
        // For fp_validation_type
        None = 28,
        Text = 1,
        Email = 2,
        PositiveInteger = 3
    }

    /// <summary>
    /// Members fall into several id ranges. Small ids run from 100 to 218, and event blocks start
    /// at 1000 and 2000. Person-level ids start at 7001 and boolean events at 8000. Profile fields
    /// run from 9000, four standalone ids sit at 9500 to 9800, and entity session fields start at
    /// 10000.
    /// </summary>
    public enum MedicalField
    {
        // For ml_code_type field value (can be used for html ids and/or i-form editable fields)

        // The shared unknown id: the layout field maps to no medical field
        NoValue = 28,

        // These ids can be used for html
        ConsentCheckbox = 100,
        ConsentDropDown = 101,
        PsychologistSummaryTextbox = 102,

        // Constant string ids
        ConsentNotesTextbox = 103,
        HistoryTextbox = 104,
        FollowUpRequiredAthleteTextbox = 105,
        FollowUpRequiredPsychologistTextbox = 106,
        TrainingPerformanceImplicationsTextbox = 107,
        PhysicalExaminationTextbox = 108,
        DiagnosticTestResultsTextbox = 109,
        DiagnosisTextbox = 110,
        TreatmentTextbox = 111,
        ManagementPlanTextbox = 112,
        TrainingRestrictionsTextbox = 113,
        TrainingRestrictionDropDown = 114,
        PlayingRestrictionsTextbox = 115,
        PlayingRestrictionDropDown = 116,

        // Used by ammi editor
        InjuryMechanismTextbox = 117,
        OnsetActivityDropDown = 118,
        AcuteChronicRadioButtonList = 119,

        // Do not use the following constant string ids in any DB - will be translated into other different constants
        WitnessedByTextbox = 120,
        PartOfDayRadioButtonList = 121,
        InjuryMechanismDropDown = 122,
        InjurySurfaceDropDown = 123,

        /// <summary>
        /// The numbering jumps from 123 to 178 here. From this point the members run unbroken up to
        /// InjuryOver at 218.
        /// </summary>
        OnsetLocationDropDown = 178,
        ConsultationLengthTextBox = 179,

        InjuryLaterality = 180,

        InjuryImmediateOutcome = 181,
        InjurySeason = 182,
        InjuryVenue = 183,
        InjuryMatch = 184,
        InjuryPresentation = 185,
        InjuryPosition = 186,

        InjuryRestriction0 = 187,
        InjuryRestriction1 = 188,
        InjuryRestriction2 = 189,
        InjuryRestriction3 = 190,
        InjuryRestriction4 = 191,
        /// <summary>
        /// Each Max member is an alias sharing its block's last value; here 191 is also
        /// InjuryRestriction4. When two names share a value, Enum.ToString and Enum.GetName may
        /// return either one, so the text output for such a value is not fixed.
        /// </summary>
        InjuryRestrictionMax = 191,

        SurveyStatus0 = 192,
        SurveyStatus1 = 193,
        SurveyStatus2 = 194,
        SurveyStatus3 = 195,
        SurveyStatus4 = 196,
        SurveyStatusMax = 196,

        ExpectedMissedGames0 = 197,
        ExpectedMissedGames1 = 198,
        ExpectedMissedGames2 = 199,
        ExpectedMissedGames3 = 200,
        ExpectedMissedGames4 = 201,
        ExpectedMissedGamesMax = 201,

        OnsetInt32Value00 = 202,
        OnsetInt32Value01 = 203,
        OnsetInt32Value02 = 204,
        OnsetInt32Value03 = 205,
        OnsetInt32Value04 = 206,
        OnsetInt32Value05 = 207,
        OnsetInt32Value06 = 208,
        OnsetInt32Value07 = 209,
        OnsetInt32Value08 = 210,
        OnsetInt32Value09 = 211,
        OnsetInt32Value10 = 212,
        OnsetInt32Value11 = 213,
        /// <summary>
        /// OnsetInt32Value00 to 11 are 202 + n. The next number, 214, is already
        /// ConsultationAutoNotificationEnabled, so an OnsetInt32Value12 placed at 214 would collide
        /// with it.
        /// </summary>
        OnsetInt32ValueMax = 213,
        ConsultationAutoNotificationEnabled = 214,

        InjuryTeamBatting = 215,
        InjuryInning = 216,
        InjuryBall = 217,
        InjuryOver = 218,

        // Contant String
        MedicalEventTextBox00 = 1000,
        MedicalEventTextBox01 = 1001,
        MedicalEventTextBox02 = 1002,
        MedicalEventTextBox03 = 1003,
        MedicalEventTextBox04 = 1004,
        MedicalEventTextBox05 = 1005,
        MedicalEventTextBox06 = 1006,
        MedicalEventTextBox07 = 1007,
        MedicalEventTextBox08 = 1008,
        MedicalEventTextBox09 = 1009,
        MedicalEventTextBox10 = 1010,
        MedicalEventTextBox11 = 1011,
        MedicalEventTextBox12 = 1012,
        MedicalEventTextBox13 = 1013,
        MedicalEventTextBox14 = 1014,
        MedicalEventTextBoxMax = 1014,

        /// <summary>
        /// There are ten list slots at 2000 + n, closed by MedicalEventListMax at 2009, which the
        /// same injury-field range check reads as its upper bound.
        /// </summary>
        MedicalEventList00 = 2000,
        MedicalEventList01 = 2001,
        MedicalEventList02 = 2002,
        MedicalEventList03 = 2003,
        MedicalEventList04 = 2004,
        MedicalEventList05 = 2005,
        MedicalEventList06 = 2006,
        MedicalEventList07 = 2007,
        MedicalEventList08 = 2008,
        MedicalEventList09 = 2009,
        MedicalEventListMax = 2009,

        // From ml.core.Person
        SecurityLevel = 7001,
        InjuryCode = 7002,
        InjuryDate = 7003,
        InjuryDateReturnTraining = 7004,
        InjuryDateReturnPlay = 7005,
        Ignore = 7006,
        ConsultationGroup = 7007,
        ConsultationDate = 7008,
        ConsultationConsultant = 7009,
        MonitorInjuryStatusCheckbox = 7010,
        ConsultationInjuryStatus = 7011,
        InjuryCodeLateralityCombination = 7012,

        // From ml.core.Person.MedicalEvents
        MedicalEventBoolean0 = 8000,
        MedicalEventBoolean1 = 8001,
        MedicalEventBoolean2 = 8002,
        MedicalEventBoolean3 = 8003,
        MedicalEventBoolean4 = 8004,
        MedicalEventBoolean5 = 8005,
        MedicalEventBoolean6 = 8006,
        MedicalEventBoolean7 = 8007,
        MedicalEventBoolean8 = 8008,
        MedicalEventBoolean9 = 8009,
        MedicalEventBooleanMax = 8009,

        // From ml.core.Person.person_aliases
        // Please note for fp_code_type_id, fp_code_type_id.dropdownWithModalPersonDetails is the same as fp_code_type_id.Gender
        ProfileTitle = 9000, //DropDown or ProfileEditableModalPersonDetailsTitleDropDown,  // dp_title.title_code_link
        ProfileFirstName = 9001,  // Textbox or ProfileEditableModalPersonDetailsFirstNameTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.First]
        ProfileFirstNameAlias = 9002,  // Textbox or ProfileEditableModalPersonDetailsFirstNameAliasTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.FirstAlias]
        ProfileOtherNames = 9003,  // Textbox or ProfileEditableModalPersonDetailsOtherNamesTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.OtherAniasNames]
        ProfileInitials = 9004,  // Textbox or ProfileEditableModalPersonDetailsInitialsTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.Initials]
        ProfileLastName = 9005,  // Textbox or ProfileEditableModalPersonDetailsLastNameTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.Last]
        ProfileLastNameAlias = 9006,  // Textbox or ProfileEditableModalPersonDetailsLastNameAliasTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.LastAlias]
        ProfileKnownAs = 9007,  // Textbox or ProfileEditableModalPersonDetailsKnownAsTextbox,  // ml.core.PersonAlias.AliasName[SetIdentity.KnownAs]
        /// <summary>
        /// The code type numbers quoted in these comments are FPCodeTypeId values: 15 is Gender, 2
        /// is MaritalStatus and 51 is EthnicOrigin.
        /// </summary>
        ProfileGender = 9008,  //DropDown or ProfileEditableModalPersonDetailsGenderDropDown,  // code_type : 15 - Gender
        ProfileDOB = 9009,  // Date or ProfileEditableModalPersonDetailsDOBDate,  // ml.core.PersonAlias.DateOfBirth
        ProfileMaritalStatus = 9010,  //DropDown or ProfileEditableModalPersonDetailsMaritalStatusDropDown,  // code_type : 2 - Marital Status
        ProfileEthnicOrigin = 9011,  //DropDown or ProfileEditableModalPersonDetailsEthnicOriginDropDown,  // code_type : 51 - Ethnic Origin

        ProfilePersonLinkCode = 9012,  // Textbox or ProfileEditableModalPersonDetailsPersonLinkCodeTextbox,  // dp_person.person_link_code

        ProfilePrimaryEmail = 9013,  // email or ProfileEditableModalPersonDetailsPrimaryEmailTextbox,  // pr_id 11 - Primary Email
        /// <summary>
        /// SecondaryEmail is 9015 and HomePhone is 9017, so 9014 and 9016 are unnamed. Later gaps
        /// include 9022 to 9023, 9047 to 9052, 9054 to 9094 and 9107 to 9139.
        /// </summary>
        ProfileSecondaryEmail = 9015,  // email or ProfileEditableModalPersonDetailsSecondaryEmailTextbox,  // pr_id 20 - Secondary Email

        ProfileHomePhone = 9017,  // number or ProfileEditableModalPersonDetailsHomePhoneTextbox,  // pr_id  4 - Personal Phone : pr_id 25 - Home Phone
        ProfileHomePhone2 = 9018,  // number or ProfileEditableModalPersonDetailsHomePhone2Textbox,  // pr_id 26 - Home Phone 2        
        ProfileMobilePhone = 9019,  // number or ProfileEditableModalPersonDetailsMobilePhoneTextbox,  // pr_id 14 - Mobile Phone or SMS Phone
        ProfileInternationalSMS = 9020,  // number or ProfileEditableModalPersonDetailsInternationalSMSTextbox,  // pr_id 12 - International SMS Format
        ProfileWorkPhone = 9021,  // number or ProfileEditableModalPersonDetailsWorkPhoneTextbox,  // pr_id  6 - Work Phone

        ProfileHomePhoneSilent = 9024,
        ProfileHomePhone2Silent = 9025,
        ProfileMobilePhoneSilent = 9026,

        ProfileEmergencyContact = 9027,  // Textbox or ProfileEditableModalPersonDetailsEmergencyContactTextbox, // dp_person.emergency_contact
        ProfileEmergencyContactRelationship = 9028,  //DropDown or ProfileEditableModalPersonDetailsEmergencyContactRelationshipDropDown,  // code_type : 18 - emergency_relationship
        ProfileEmergencyContactHomePhone = 9029,  // number or ProfileEditableModalPersonDetailsEmergencyContactHomePhoneTextbox,  // pr_id 25 - Home Phone
        ProfileEmergencyContactMobilePhone = 9030,  // number or ProfileEditableModalPersonDetailsEmergencyContactMobilePhoneTextbox,  // pr_id 14 - Mobile Phone
        ProfileEmergencyContactWorkPhone = 9031,  // number or ProfileEditableModalPersonDetailsEmergencyContactWorkPhoneTextbox,  // pr_id  6 - Work Phone
        ProfileEmergencyContactEmail = 9032,  // email or ProfileEditableModalPersonDetailsEmergencyContactEmailTextbox,  // pr_id 11 - Primary Email
        ProfileEmergencyContactHomePhoneSilent = 9033,
        ProfileEmergencyContactMobilePhoneSilent = 9034,

        /// <summary>
        /// The residential fields (9035 to 9040) and postal fields (9041 to 9046) are in the same
        /// order, six apart. Residential + 6 therefore gives the postal twin; for example, state is
        /// 9038 + 6 = 9044. The state and country members quote code types 5 and 17, which are
        /// FPCodeTypeId.State and Country.
        /// </summary>
        ProfileAddressResidential1 = 9035,  // Textbox or ProfileEditableModalPersonDetailsAddressResidential1Textbox, // addr_record.address_1
        ProfileAddressResidential2 = 9036,  // Textbox or ProfileEditableModalPersonDetailsAddressResidential2Textbox, // addr_record.address_2
        ProfileAddressResidentialSuburb = 9037,  // Textbox or ProfileEditableModalPersonDetailsAddressResidentialSuburbTextbox, // addr_record.suburb
        ProfileAddressResidentialState = 9038,  //DropDown or ProfileEditableModalPersonDetailsAddressResidentialStateDropDown,  // addr_record.state,  // code_type : 5 - State
        ProfileAddressResidentialPostcode = 9039,  // Textbox or ProfileEditableModalPersonDetailsAddressResidentialPostcodeTextbox, // addr_record.postcode
        ProfileAddressResidentialCountry = 9040,  //DropDown or ProfileEditableModalPersonDetailsAddressResidentialCountryDropDown,  // addr_record.country,  // code_type : 17 - Country
        ProfileAddressPostal1 = 9041,  // Textbox or ProfileEditableModalPersonDetailsAddressPostal1Textbox, // addr_record.address_1
        ProfileAddressPostal2 = 9042,  // Textbox or ProfileEditableModalPersonDetailsAddressPostal2Textbox, // addr_record.address_2
        ProfileAddressPostalSuburb = 9043,  // Textbox or ProfileEditableModalPersonDetailsAddressPostalSuburbTextbox, // addr_record.suburb
        ProfileAddressPostalState = 9044,  //DropDown or ProfileEditableModalPersonDetailsAddressPostalStateDropDown,  // addr_record.state,  // code_type : 5 - State
        ProfileAddressPostalPostcode = 9045,  // Textbox or ProfileEditableModalPersonDetailsAddressPostalPostcodeTextbox, // addr_record.postcode
        ProfileAddressPostalCountry = 9046,  //DropDown or ProfileEditableModalPersonDetailsAddressPostalCountryDropDown,  // addr_record.country,  // code_type : 17 - Country
        ProfileAddressPostalUseResidential = 9053,

        ProfileMedicareNumber = 9095,  // Textbox or ProfileEditableModalPersonDetailsMedicareNumberTextbox,  //dp_person.medicare_number
        /// <summary>
        /// The provider and subscriber members quote code types 7 and 6, which FPCodeTypeId names
        /// HealthFundProvider and HealthFundSubscriber.
        /// </summary>
        ProfileHealthFund = 9096,  // code_type : 7 - Health Fund Provider
        ProfileMedicalSubscriber = 9097,  // code_type : 6 - Health Fund Subscriber
        ProfileHealthFundPolicy = 9098,  //dp_person.health_fund_policy_number
        ProfileHealthFundLevel = 9099,
        ProfileHealthFundExpiryDate = 9100,  // Date or ProfileEditableModalPersonDetailsHealthFundExpiryDateTextbox,  //dp_person.health_fund_expiry_date
        ProfileHealthFundPhoneNumber = 9101,  // Textbox or ProfileEditableModalPersonDetailsHealthFundPhoneNumberTextbox,  //dp_person.private_phone_hospital_cover
        ProfileMedicalConsentUntil = 9102,
        ProfileMedicalMonitorPendingExpiry = 9103,
        ProfilePersonalDoctor = 9104,  // Textbox or ProfileEditableModalPersonDetailsMedicalPersonalDoctor,  //dp_person.personal_doctor
        ProfilePersonalDoctorPhoneNumber = 9105,  // Textbox or ProfileEditableModalPersonDetailsMedicalPersonalDoctorPhoneNumber,  //dp_person.personal_doctor_phone_number
        ProfilePersonalDoctorNotes = 9106,  // Textbox or ProfileEditableModalPersonDetailsMedicalPersonalDoctorNotes,  //dp_person.personal_doctor_notes

        /// <summary>
        /// The quoted code type 8 is FPCodeTypeId.BloodGroup.
        /// </summary>
        ProfileBloodGroupId = 9140,  // code_type : 8 - Blood Group
        ProfilePersonId = 9141,
        ProfileELearnLevelId = 9142,
        ProfileGameAnalysisPlayerId = 9143,
        ProfileGameAnalysisCoachId = 9144,
        ProfileGameAnalysisOfficialId = 9145,
        ProfileGameAnalysisPersonId = 9146,

        AssessmentTestDate = 9500,

        ConsultationField = 9600,

        /// <summary>
        /// A member may share its enum's name and is reached as MedicalField.MedicalField. It and
        /// its three neighbours stand apart in hundred steps from 9500 to 9800.
        /// </summary>
        MedicalField = 9700,
        EntitySessionField = 9800,

        // DataServices.AMS_SmartCoachV3DataService
        EntitySessionActualRPE = 10000,
        EntitySessionActualRPE2 = 10001,
        EntitySessionActualTimeMinutes = 10002,
        EntitySessionConsultationId = 10003,
        EntitySessionCustomHeading = 10004,
        EntitySessionDateSession = 10005,
        EntitySessionDateSessionEnd = 10006,
        EntitySessionDescription = 10007,
        EntitySessionDistance = 10008,
        EntitySessionDoublesLosses = 10009,
        EntitySessionDoublesWins = 10010,
        EntitySessionIsComplete = 10011,
        EntitySessionIsNotComplete = 10012,
        EntitySessionLevelId = 10013,
        EntitySessionLocationText = 10014,
        EntitySessionLocationId = 10015,
        EntitySessionName = 10016,
        EntitySessionPersonId = 10017,
        EntitySessionPlannedBalls = 10018,
        EntitySessionPredictedRPE = 10019,
        EntitySessionProgramType = 10020,
        EntitySessionSinglesLosses = 10021,
        EntitySessionSinglesWins = 10022,
        EntitySessionSurfaceId = 10023,
        EntitySessionTagList = 10024,
        EntitySessionTimeMinutes = 10025,
        EntitySessionTournamentLinkId = 10026,

        // DataServices.AMS_SharedDataService
        EntitySessionAllDay = 10027,
        EntitySessionRecur = 10028,
        EntitySessionRecurEvery = 10029,
        EntitySessionRecurrenceType = 10030,
        EntitySessionRecurrenceOptionsMonday = 10031,
        EntitySessionRecurrenceOptionsTuesday = 10032,
        EntitySessionRecurrenceOptionsWednesday = 10033,
        EntitySessionRecurrenceOptionsThursday = 10034,
        EntitySessionRecurrenceOptionsFriday = 10035,
        EntitySessionRecurrenceOptionsSaturday = 10036,
        EntitySessionRecurrenceOptionsSunday = 10037,
        EntitySessionRecurrenceEndType = 10038,
        EntitySessionRecurrenceCount = 10039,
        EntitySessionRecurrenceEndDate = 10040,
        EntitySessionShowRecurrenceOptions = 10041,
        EntitySessionIsWeekly = 10042
    }

    /// <summary>
    /// Actions 1 to 4 are consecutive, then Delete jumps to 6 and later actions to 10, 20, 21 and
    /// 22, with Unknown at the shared 28. No member has 5, and default(PageAction), which is 0,
    /// names no action.
    /// </summary>
    public enum PageAction
    {
        // For fp_id code type id 28 - (Unknown)
        Add = 1,
        Edit = 2,
        View = 3,
        Draft = 4,
        Delete = 6,
        Search = 10,
        Open = 20,
        Copy = 21,
        AddConsent = 22,
        Unknown = 28
    }
}

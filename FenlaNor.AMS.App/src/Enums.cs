/*
 * Holds the shared constants used across the app: page identifiers, authentication result codes,
 * storage provider kinds, database table identifiers, list item capabilities, file access choices,
 * field value kinds, password fix outcomes and grouping options. Only the enum values carry
 * meaning here. Alias members let one numeric value go by several names. Count_ closes the table
 * list so the table values can size arrays.
 */
namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Values start at 1, so default(AMSPage), which is 0, names no page.
    /// </summary>
    public enum AMSPage
    {
        SelectAssessment = 1,
        SelectPerson = 2,
        AssessmentEntry = 3,
    }

    /// <summary>
    /// Success is 100 so it stays apart from the failure codes 0 to 11 and Unknown.
    /// </summary>
    public enum AppAuthenticationStatusCode
    {
        /// <summary>
        /// Being 0, this is also the default value, so an unset status reads as a failure and never
        /// as Success.
        /// </summary>
        RoleMembershipExpired = 0,
        TimestampMismatch = 1,
        RoleMembershipIdMismatch = 2,
        RoleMembershipNotFound = 3,
        PasswordMismatch = 4,
        NotActive = 5,
        PersonNotFound = 6,
        PasswordExpired = 7,
        Unauthorized = 8,
        InvalidVersion = 9,
        Creds = 10,
        NetworkError = 11,
        /// <summary>
        /// Unknown is 28 rather than 12, so the values 12 to 27 have no name.
        /// </summary>
        Unknown = 28,
        Success = 100,
    }

    /// <summary>
    /// FileStorage is the encrypted file cache (also named DataAccessLayer and Json by callers);
    /// SQLite is the encrypted database (also named Database).
    /// </summary>
    public enum DbAccessProviderType
    {
        FileStorage = 0,
        SQLite = 1,
        /// <summary>
        /// Each alias has the same value as its target, so comparisons treat the names as one
        /// provider, and a switch may list only one name per value.
        /// </summary>
        DataAccessLayer = FileStorage,
        Json = FileStorage,
        Database = SQLite,
    }

    /// <summary>
    /// Values are consecutive from 0, so they can index per-table arrays sized by Count_.
    /// </summary>
    public enum DbTable
    {
        CodeType = 0,
        Code = 1,
        Person = 2,
        Group = 3,
        Layout = 4,
        Assessment = 5,
        AssessmentField = 6,
        Benchmark = 7,
        GroupMember = 8,
        RoleMember = 9,
        LayoutField = 10,
        StoredFile = 11,
        Role = 12,
        LayoutValidationRule = 13,
        Match = 14,
        Club = 15,
        TournamentType = 16,
        SiteParams = 17,
        Region = 18,
        PersonPreference = 19,
        RolePreference = 20,
        LayoutPermission = 21,
        LayoutFieldRolePermission = 22,
        PersonFolder = 23,
        Tournament = 24,
        AssetAccess = 25,
        SCLevel = 26,
        SCPersonWeek = 27,
        SCPersonProgram = 28,
        SCSessionElement = 29,
        SCSession = 30,
        SCTag = 31,
        SCType = 32,
        SCProgram = 33,
        SCWeek = 34,
        PersonScheduleItem = 35,
        SCPersonSession = 36,
        Notification = 37,
        SCExercise = 38,
        SCExerciseTag = 39,
        SCExerciseType = 40,
        SCExerciseToExerciseTag = 41,
        Sport = 42,
        ReportLayout = 43,
        VideoQualityLevel = 44,
        LayoutRole2RoleAccess = 45,
        AssessmentFieldPerson = 46,
        SCGroupCalendar = 47,
        DeleteQueue = 48,
        HealthDataPoint = 49,
        HealthDataField = 50,
        Consultation = 51,
        MedicalEvent = 52,
        InjuryCode = 53,
        Season = 54,
        SeasonSeries = 55,
        Series = 56,
        Round = 57,
        SCExerciseToPerson = 58,
        Venue = 59,
        MatchPlayer = 60,
        Player = 61,
        StatsSummaryCricket = 62,
        MatchVideo = 63,
        Conversation = 64,
        ConversationThread = 65,
        ConversationThreadComment = 66,
        Trx = 67,
        LegalAgreement = 68,
        PersonLegalAgreement = 69,
        Audit = 70,
        Zone = 71,
        Period = 72,
        StatType = 73,
        SummarySecs = 74,
        ConversationLayout = 75,
        Official = 76,
        ReportLayoutAssessmentLayout = 77,
        EventCricket = 78,
        SCEntitySessionExercise = 79,
        SCEntitySessionExerciseField = 80,
        SCOneRM = 81,
        SCOneRMTag = 82,
        SCPersonOneRM = 83,
        SCPersonSessionHistory = 84,
        SCEntitySessionExerciseHistory = 85,
        SCEntitySessionExerciseFieldHistory = 86,
        PendingUpload = 87,
        PitchItem = 88,
        Pitch = 89,
        AutoNumber = 90,
        ConsultationField = 91,
        GroupDescendant = 92,
        AppActivity = 93,
        SCPersonSessionBatch = 94,
        MedicalEventField = 95,
        SCEntitySessionField = 96,
        ConversationThreadRole = 97,
        SCExerciseComment = 98,
        SCGroupCalendar2RoleMember = 99,

        // Always the last in the list.
        Count_ = 100
    }

    /// <summary>
    /// Adds permission flags, item kind and progress state to the basic list item contract.
    /// </summary>
    public interface ExtendedIListItem : IListItem
    {
        bool CanEdit { get; }
        bool CanView { get; }
        bool CanDelete { get; }
        /// <summary>
        /// Combined with the flags above, it lets list code decide per item what to show and allow.
        /// </summary>
        ListItemType ItemType { get; }
        bool HasProgress { get; }
    }

    public enum FPFileAccess
    {
        /// <summary>
        /// Implicit values run Read 0, ReadWrite 1, Write 2. These do not match
        /// System.IO.FileAccess numbers, so convert by name or switch rather than by cast.
        /// </summary>
        Read,
        ReadWrite,
        Write,
    }

    public enum FPFileMode
    {
        /// <summary>
        /// Implicit values start with Append at 0. They differ from System.IO.FileMode numbers, so
        /// a direct cast would pick the wrong mode.
        /// </summary>
        Append,
        Create,
        CreateNew,
        Open,
        OpenOrCreate,
        Truncate
    }

    public enum FieldValueType
    {
        /// <summary>
        /// Implicit values run from Int32 at 0 to Unknown at 7, so an unset value reads as Int32
        /// and not Unknown.
        /// </summary>
        Int32,
        String,
        DateTime,
        Double,
        Bool,
        Soreness,
        File,
        Unknown,
    }

    public enum FixPasswordResult
    {
        /// <summary>
        /// Being 0, Success is also the default, so an unassigned result reads as success.
        /// </summary>
        Success,
        UnableToUpdatePassword
    }
    
    /// <summary>
    /// Values are explicit, so stored or transmitted numbers keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum GroupBy
    {
        /// <summary>
        /// None is 0, so an unset grouping means no grouping.
        /// </summary>
        None = 0,
        FirstName = 1,
        LastName = 2,
        Role = 3,
        Group = 4,
        Date = 5,
    }
}

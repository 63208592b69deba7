/*
 * Declares the enumerations that report definitions use for grouping, aggregation, breakdowns,
 * charts, gauges, links, grids, dates and summaries. Most of them give each member an explicit
 * number, so a value keeps its meaning when it is stored or compared as an integer. Those with
 * implicit numbers take them from declaration order, counting from 0 or from the first explicit
 * value. Several reserve None_, None or Unspecified at -1, below the real range, and several carry
 * a Count_ sentinel that bounds loops over the real values.
 */
using System;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// Numbers are implicit, so None is 0 and is also the default value of an unset field of this
    /// type; WithLastDetail is 1.
    /// </summary>
    public enum FooterGroupUnion
    {
        None,
        WithLastDetail
    }

    /// <summary>
    /// Implicit numbering gives None 0, WholePage 1 and WithFirstDetail 2, so reordering the
    /// members would change the meaning of any stored number.
    /// </summary>
    public enum HeaderGroupUnion
    {
        None,
        WholePage,
        WithFirstDetail
    }

    /// <summary>
    /// None_ at -1 lies outside the range 0 to Count_ - 1. A loop from 0 up to, but not including,
    /// Count_ (16) therefore visits each function from Count to Difference once. Enum.GetValues
    /// still returns None_ and Count_, so code that enumerates members must filter them out.
    /// </summary>
    public enum ReportAggregateFunction
    {
        None_ = -1,
        Count = 0,
        CountDistinct = 1,
        CountNonZero = 2,
        NthFromStart = 3,
        NthFromEnd = 4,
        NthFromStartNonNull = 5,
        NthFromEndNonNull = 6,
        Min = 7,
        Max = 8,
        Sum = 9,
        Mean = 10,
        Median = 11,
        Mode = 12,
        StDev = 13,
        Percentile = 14,
        Difference = 15,
        Count_ = 16
    }

    /// <summary>
    /// Values 0 to 5 are the comparisons and 6 to 8 are the combinators And, Or and Not. A test
    /// such as value &lt;= GreaterThanOrEqualTo therefore picks out the comparisons, and Count_ is
    /// 9, one past Not.
    /// </summary>
    public enum ReportBreakdownConditionType
    {
        None_ = -1,
        Equals = 0,
        NotEquals = 1,
        LessThan = 2,
        LessThanOrEqualTo = 3,
        GreaterThan = 4,
        GreaterThanOrEqualTo = 5,
        And = 6,
        Or = 7,
        Not = 8,
        Count_ = 9
    }

    /// <summary>
    /// Each breakdown kind has a fixed number from 0 to 47 and Count_ is 48. A new kind needs the
    /// next free number and a raised Count_, because reusing a number would change what stored
    /// values mean.
    /// </summary>
    public enum ReportBreakdownType
    {
        None_ = -1,
        Group = 0,
        Person = 1,
        Layout = 2,
        Assessment = 3,
        Consultation = 4,
        MedicalEvent = 5,
        Audit = 6,
        ScheduleItem = 7,
        MedicalEventCategory1 = 8,
        MedicalEventCategory2 = 9,
        MedicalEventCategory3 = 10,
        SCPersonSession = 11,
        Day = 12,
        Role = 13,
        RoleMembership = 14,
        StoredFile = 15,
        Match = 16,
        SCEntitySessionExercise = 17,
        SCSession = 18,
        SCSessionElement = 19,
        Region = 20,
        AppActivity = 21,
        Season = 22,
        Series = 23,
        Venue = 24,
        Club = 25,
        Trx = 26,
        TrxCricket = 27,
        TournamentType = 28,
        Tournament = 29,
        Conversation = 30,
        ConversationThread = 31,
        ConversationThreadComment = 32,
        ConversationLayout = 33,
        SCProgram = 34,
        SCWeek = 35,
        SCPersonProgram = 36,
        SCPersonWeek = 37,
        Player = 38,
        CodeType = 39,
        Code = 40,
        Year = 41,
        SCType = 42,
        Week = 43,
        SCExercise = 44,
        StatType = 45,
        QualifierValue = 46,
        ConversationThreadRole = 47,
        Count_ = 48
    }

    /// <summary>
    /// Count_ is 4, yet RadarValueAxis (5) and Z (6) are declared after it. A loop from 0 to Count_
    /// therefore covers only X, Y, Y2 and X2 and passes over those two.
    /// </summary>
    public enum ReportChartAxisTarget
    {
        None_ = -1,
        X = 0,
        Y = 1,
        Y2 = 2,
        X2 = 3,
        Count_ = 4,
        RadarValueAxis = 5,
        Z = 6
    }

    /// <summary>
    /// There are no explicit numbers, so Unset is 0 and is the default. The units then run from
    /// Year (1) down to Millisecond (9), in order of shrinking length.
    /// </summary>
    public enum ReportChartAxisTickTimeInterval
    {
        Unset,
        Year,
        Quarter,
        Month,
        Week,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond,
    }

    /// <summary>
    /// Category is 0 and Value is 1, with Count_ at 2 as the bound for loops over the real axis
    /// types.
    /// </summary>
    public enum ReportChartAxisType
    {
        None_ = -1,
        Category = 0,
        Value = 1,
        Count_ = 2
    }

    /// <summary>
    /// The even values 0 to 6 are the plain arrangements, and each odd value is the staggered form
    /// of the one before it; for example, Angle60 is 4 and Angle60Staggered is 5. Auto (8) and
    /// Unspecified (-1) stand outside that pairing.
    /// </summary>
    public enum ReportChartLabelArrangement
    {
        Unspecified = -1,
        Normal = 0,
        NormalStaggered = 1,
        Angle30 = 2,
        Angle30Staggered = 3,
        Angle60 = 4,
        Angle60Staggered = 5,
        Angle90 = 6,
        Angle90Staggered = 7,
        Auto = 8,
    }

    /// <summary>
    /// From 0 to 23 each even value is an Outside position and the next odd value is its Inside
    /// form, grouped by side in the order Top, Bottom, Left, Right; for example, LeftCenterOutside
    /// is 14 and LeftCenterInside is 15. The values 24 to 30 follow no such pattern.
    /// </summary>
    public enum ReportChartLegendPosition
    {
        Unspecified = -1,
        TopLeftOutside = 0,
        TopLeftInside = 1,
        TopCenterOutside = 2,
        TopCenterInside = 3,
        TopRightOutside = 4,
        TopRightInside = 5,
        BottomLeftOutside = 6,
        BottomLeftInside = 7,
        BottomCenterOutside = 8,
        BottomCenterInside = 9,
        BottomRightOutside = 10,
        BottomRightInside = 11,
        LeftTopOutside = 12,
        LeftTopInside = 13,
        LeftCenterOutside = 14,
        LeftCenterInside = 15,
        LeftBottomOutside = 16,
        LeftBottomInside = 17,
        RightTopOutside = 18,
        RightTopInside = 19,
        RightCenterOutside = 20,
        RightCenterInside = 21,
        RightBottomOutside = 22,
        RightBottomInside = 23,
        Top = 24,
        Bottom = 25,
        Hidden = 26,
        LeftOutsideBottom = 27,
        LeftOutsideBottomOutside = 28,
        MiddleRight = 29,
        TopOutsideRightOutside = 30,
    }

    /// <summary>
    /// Near is 0, so a field that is never set aligns Near.
    /// </summary>
    public enum ReportChartOverlayLineTitleAlignment
    {
        Near,
        Far,
    }

    /// <summary>
    /// Implicit numbering makes Solid (0) the default fill mode.
    /// </summary>
    public enum ReportChartOverlayStripFillMode
    {
        Solid,
        Gradient,
        Hatch,
        FillAxisLabelAreaBackground,
    }

    /// <summary>
    /// Unspecified is -1, so default(ReportChartSeriesArgumentScaleType) is Qualitative (0), not
    /// Unspecified.
    /// </summary>
    public enum ReportChartSeriesArgumentScaleType
    {
        Unspecified = -1,
        Qualitative = 0,
        DateTime = 1,
        Numerical = 2,
    }

    /// <summary>
    /// Auto is explicitly 0 and is therefore the default fill mode.
    /// </summary>
    public enum ReportChartSeriesFillMode
    {
        Auto = 0,
        Solid = 1,
        Gradient = 2,
        Hatch = 3,
        Lighter = 4,
    }

    /// <summary>
    /// LeftToRight is 0 and is therefore the default.
    /// </summary>
    public enum ReportChartSeriesGradientMode
    {
        LeftToRight,
        TopToBottom
    }

    /// <summary>
    /// Members have no explicit numbers, so each style's value is its position counting from 0
    /// (Horizontal 0, Vertical 1 and so on). Inserting or reordering entries would shift the number
    /// of every later style.
    /// </summary>
    public enum ReportChartSeriesHatchStyle
    {
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        DiagonalCross,
        LargeConfetti,
        HorizontalBrick,
        Percent05,
        Percent10,
        Percent20,
        Percent25,
        Percent30,
        Percent40,
        Percent50,
        Percent60,
        Percent70,
        Percent75,
        Percent80,
        Percent90,
        Plaid,
        LargeGrid,
        DarkDownwardDiagonal,
        DarkHorizontal,
        DarkUpwardDiagonal,
        DarkVertical,
        DashedDownwardDiagonal,
        DashedHorizontal,
        DashedUpwardDiagonal,
        DashedVertical,
        DiagonalBrick,
        Divot,
        DottedDiamond,
        DottedGrid,
        LargeCheckerBoard,
        LightDownwardDiagonal,
        LightHorizontal,
        LightUpwardDiagonal,
        LightVertical,
        NarrowHorizontal,
        NarrowVertical,
        OutlinedDiamond,
        Shingle,
        SmallCheckerBoard,
        SmallConfetti,
        SmallGrid,
        Sphere,
        Trellis,
        Wave,
        Weave,
        WideDownwardDiagonal,
        WideUpwardDiagonal,
        ZigZag,
    }

    /// <summary>
    /// None is declared last and gets 6, so the default value, 0, is Circle rather than None.
    /// </summary>
    public enum ReportChartSeriesMarkerType
    {
        Circle,
        Triangle,
        Square,
        Plus,
        Cross,
        Diamond,
        None,
    }

    /// <summary>
    /// Auto is 28 while Circle and Polygon are 1 and 2. default(ReportChartSeriesRadarDrawingStyle)
    /// is therefore 0, which names no member, and Auto is not the default.
    /// </summary>
    public enum ReportChartSeriesRadarDrawingStyle
    {
        Auto = 28,
        Circle = 1,
        Polygon = 2
    }

    /// <summary>
    /// The numbers are explicit and continuous from 0 to 77. New chart types should be added at the
    /// end so stored numbers keep their meaning.
    /// </summary>
    public enum ReportChartType
    {
        /// <summary>
        /// Unspecified at -1 is the only value below Area2D, and it is also not the default, which
        /// is Area2D (0).
        /// </summary>
        Unspecified = -1,
        Area2D = 0,

        Bar2D = 1,

        Doughnut2D = 2,

        FullStackedArea2D = 3,

        FullStackedBar2D = 4,

        Line2D = 5,

        Pie2D = 6,

        Spline2D = 7,

        SplineArea2D = 8,

        StackedArea2D = 9,

        StackedBar2D = 10,

        StepLine2D = 11,

        StepArea2D = 12,

        RangeArea2D = 13,

        Area3D = 14,

        Bar3D = 15,

        Doughnut3D = 16,

        FullStackedArea3D = 17,

        FullStackedBar3D = 18,

        Line3D = 19,

        Pie3D = 20,

        Spline3D = 21,

        SplineArea3D = 22,

        StackedArea3D = 23,

        StackedBar3D = 24,

        StepLine3D = 25,

        Point = 26,

        RadarArea = 27,

        RadarLine = 28,

        RadarPoint = 29,

        RangeBar2D = 30,

        Gantt2D = 31,

        Stock = 32,

        CandleStick = 33,

        StackedLine2D = 34,

        FullStackedLine2D = 35,

        StackedSplineArea2D = 36,

        FullStackedSplineArea2D = 37,

        SideBySideGantt = 38,

        Bubble = 39,

        NestedDoughnut2D = 40,

        SideBySideStackedBar2D = 41,

        SparklineLine = 42,

        SparklineArea = 43,

        SparklineBar = 44,

        SparklineWinLoss = 45,

        SparklineSpline = 46,

        SparklineSplineArea = 47,

        SparklineStepArea = 48,

        SparklineStepLine = 49,

        GantRasterBand = 50,

        BarBandRangeDashed = 51,

        PointFromTo = 52,

        GantBarMilestone = 53,

        // Chart kinds the app's chart builder names that have no stored counterpart above.

        FastLine = 54,

        SideBySideFullStackedBar = 55,

        SideBySideFullStackedBar3D = 56,

        SideBySideBar3D = 57,

        StackedBarGantt = 58,

        FullStackedBarGantt = 59,

        SplineRangeArea = 60,

        SplineRangeArea2D = 61,

        StackedBar100 = 62,

        Spine = 63,

        Spine2D = 64,

        FunnelSeriesQualitative = 65,

        ScatterLine2DSeriesPoint = 66,

        Spline2DSeriesPoint = 67,

        PointSeriesPoint2D = 68,

        ScatterLineSeriesPoint = 69,

        SeriesPoint = 70,

        Point2DSeries = 71,

        RangeArea2DSeriesPoint = 72,

        PointSeriesTime = 73,

        StackedBar2Series2DQualitative = 74,

        StackedBar2Series3DQualitative = 75,

        FullStackedBar2SeriesQualitative = 76,

        StackedBar2Series100 = 77,
    }

    /// <summary>
    /// Numbering starts at 1, giving String 1 through Image 6. An unset field therefore holds 0,
    /// which matches no member and is distinct from String.
    /// </summary>
    public enum ReportColumnDataType
    {
        String = 1,
        Number,
        Date,
        Boolean,
        DateTime,
        Image
    }

    /// <summary>
    /// None is 0 and the rest follow implicitly, from Literal (1) through DaysBeforeRowBinding (6).
    /// </summary>
    public enum ReportDateStyle
    {
        None = 0,
        Literal,
        DaysBeforeDateFrom,
        DaysBeforeDateTo,
        DaysBeforeDateNow,
        Formula,
        DaysBeforeRowBinding
    }

    /// <summary>
    /// Unlike most enums here, None_ is 0 rather than -1, so it is also the default; LiteralString
    /// is 1 and DataGridCellReference is 8.
    /// </summary>
    public enum ReportExpressionType
    {
        None_ = 0,
        LiteralString,
        LiteralDouble,
        LiteralInt32,
        LiteralDateTime,
        Binding,
        Formula,
        ControlReference,
        DataGridCellReference
    }

    /// <summary>
    /// Unspecified is -1, so a zero-initialised field reads as Linear, not Unspecified.
    /// </summary>
    public enum ReportGaugeType
    {
        Unspecified = -1,
        Linear = 0,
        Radial = 1,
        Arc = 2,
        Ring = 3,
    }

    /// <summary>
    /// Numbering starts at 1 (XLSX 1, PDF 2), so 0 names no export format.
    /// </summary>
    public enum ReportGridExportFormat
    {
        XLSX = 1,
        PDF = 2
    }

    public enum ReportGridOrientation
    {
        /// <summary>
        /// Portrant is 0 and is therefore the default orientation.
        /// </summary>
        Portrant = 0,
        Landscape = 1
    }

    /// <summary>
    /// These three names also occur in ReportItemLinkMode but with other numbers: 72, 73 and 75
    /// there against 0 to 2 here. Converting between the two enums must go by name, not by casting
    /// the integer.
    /// </summary>
    public enum ReportItemEditMode
    {
        None = -1,
        NewAssessmentSetValue = 0,
        EditAssessmentSetValue = 1,
        NewEditAssessmentSetValue = 2
    }

    /// <summary>
    /// Unlike the enums that use Count_, here Count is one past the last link mode (184), so it
    /// must be raised when a mode is added.
    /// </summary>
    public enum ReportItemLinkMode
    {
        /// <summary>
        /// None at -1 lies below the range 0 to Count - 1, so a counting loop never visits it.
        /// </summary>
        None = -1,
        ViewAssessment = 0,
        PersonReport = 1,
        AssessmentReport = 2,
        GroupReport = 3,
        NewAssessment = 4,
        ViewConsultation = 5,
        MedicalDashboard = 6,
        ViewAssessmentPopup = 7,
        NewAssessmentPopup = 8,
        PersonReportPopup = 9,
        PlannerTabLink_Bowling = 10,
        GroupReportPopup = 11,
        AssessmentReportPopup = 12,
        Profile = 13,
        PersonReportReplacePopup = 14,
        GroupReportReplacePopup = 15,
        AssessmentReportReplacePopup = 16,
        Download = 17,
        Camp = 18,
        GroupInjuryStatusPopup = 19,
        ViewMedicalGeneric = 20,
        ViewMedicalGenericPopup = 21,
        LinkedControl = 22,
        AssessmentReportPopupWithAssessmentRowCondition = 23,
        EnvironmentReport = 24,
        EnvironmentReportReplacePopup = 25,
        EnvironmentReportPopup = 26,
        NewAssessmentByAssessmentPerson = 27,
        NewAssessmentPopupByAssessmentPerson = 28,
        PlannerTabLink_OverallLoad = 29,
        NewAssessmentWizardPopup = 30,
        EditAssessmentWizardPopup = 31,
        NewAssessmentWizardPopupByEnvironmentPerson = 32,
        NewAssessmentPopupByEnvironmentPerson = 33,
        EnvironmentReportPopupWithAssessmentRowCondition = 34,
        PlannerTabLink_IndividualCalendar = 35,
        MatchScoreCard = 36,
        GroupReportWithSubGroups = 37,
        GroupReportPopupWithSubGroups = 38,
        GroupReportReplacePopupWithSubGroups = 39,
        CallMobilePhone = 40,
        CallHomePhone1 = 41,
        CallHomePhone2 = 42,
        CallWorkPhone = 43,
        EmailPrimary = 44,
        EmailSecondary = 45,
        SMSMobilePhone = 46,
        GroupReportPopupWithPersonRowCondition = 47,
        Call = 48,
        Email = 49,
        SMS = 50,
        PlannerPopupDailyBarChart_OverallLoad = 51,
        PlannerPopupWeeklyBarChart_OverallLoad = 52,
        PlannerPopupDailyLineAcuteChronicChart_OverallLoad = 53,
        PlannerPopupDailyLineAcuteChronicTSBChart_OverallLoad = 54,
        PlannerPopupDailyBarChart_BallLoad = 55,
        PlannerPopupWeeklyBarChart_BallLoad = 56,
        PlannerPopupDailyLineAcuteChronicChart_BallLoad = 57,
        PlannerPopupDailyLineAcuteChronicTSBChart_BallLoad = 58,
        MatchReport = 59,
        MatchReportPopup = 60,
        MatchReportReplacePopup = 61,
        WebLink = 62,
        ViewPlaylist = 63,
        ViewPlaylistPopup = 64,
        MatchCenter = 65,
        ClubReport = 66,
        ClubReportPopup = 67,
        ClubReportReplacePopup = 68,
        PersonPublicFolder = 69,
        GeneratePlaylist = 70,
        GeneratePlaylistPopup = 71,
        EditAssessmentSetValue = 72,
        NewAssessmentSetValue = 73,
        EnvironmentReportReplaceWithAssessmentRowCondition = 74,
        NewEditAssessmentSetValue = 75,
        GroupFolder = 76,
        EnvironmentReportReplaceWithAssessmentCondition = 77,
        EnvironmentReportPopupWithAssessmentCondition = 78,
        SelectEvents = 79,
        ResourcesRootFolder = 80,
        MatchView = 81,
        WatchAMatch = 82,
        EnvironmentReportReplaceWithoutUpdatingNavigationStack = 83,
        AllPersonsReport = 84,
        AllPersonsReportPopup = 85,
        AllPersonsReportReplacePopup = 86,
        Notifications = 87,
        Videos = 88,
        VideoLibrary = 89,
        VideoLibraryPopup = 90,
        ConversationThreadVideoPopup = 91,
        ViewPersonLayout = 92,
        GroupMatchCenter = 93,
        CalendarItem = 94,
        GeneratePlaylistFromLayoutField = 95,
        ViewImage = 96,
        AddCalendarItem = 97,
        ConversationThreadVideoPopupUsingThreadSortOrder = 98,
        ViewVideo = 99,
        OpenInjuryVideo = 100,
        GameAnalysisPopupLink = 101,

        // Modes the engine's link resolution handles; no XML name reads or writes them.
        CurrentAssessment = 102,
        ViewOnlyAssessment = 103,
        ViewAndEditAssessment = 104,
        AssessmentChart = 105,
        NewReporter = 106,
        MedicalReporter = 107,
        NewMedical = 108,
        MedicalReporterWebPage = 109,
        ReportNewAssessment = 110,
        ReportNewMedical = 111,
        MatchProfile = 112,
        PersonAssessmentSummary = 113,
        PersonAssessmentSummaryFor14Day = 114,
        PersonAnalysisDetailLink = 115,
        PersonAnalysisDetailLinkWithSeriesParameter = 116,
        Group = 117,
        ExerciseLink = 118,
        ExerciseLinkWebPage = 119,
        ConversationThread = 120,
        ConversationThreadInbox = 121,
        Period = 122,
        PeriodByPerson = 123,
        PersonTimeline = 124,
        PersonCalendar = 125,
        PersonDiary = 126,
        PersonWellness = 127,
        PersonTrainingLoad = 128,
        PersonAvailability = 129,
        EditPlayer = 130,
        EditConsultation = 131,
        EditMedicalEvent = 132,
        PersonOverview = 133,
        AssessmentOverview = 134,
        InjuryOverview = 135,
        GroupAttendanceOverview = 136,
        Group1 = 137,
        GroupWithSortByControlName = 138,
        GroupsComparison = 139,
        GroupSeriesComparisonByGroup = 140,
        ImpairmentsByGroup = 141,
        ImpairmentsByGroupAggregateByGroup = 142,
        AssessmentComparison = 143,
        BatterySeriesComparison = 144,
        SeriesComparison = 145,
        PersonSeriesComparison = 146,
        GroupAssessmentSeriesComparison = 147,
        GroupSeriesComparison = 148,
        ExerciseSeriesComparison = 149,
        AssessmentByDate1 = 150,
        FullReportSeriesComparison = 151,
        PersonAssessmentTableWithFilters = 152,
        PersonSummaryTableWithFilters = 153,
        PersonAssessmentChartWithFilters = 154,
        PersonMultipleAssessmentTableWithFilters = 155,
        Match = 156,
        TeamBattingSummaryPage = 157,
        TeamBattingSummaryBalls = 158,
        PersonMedicalTableWithFilterByClub = 159,
        PersonMedicalListWithFilterByClub = 160,
        PersonMedicalChartWithFilterByClub = 161,
        PersonMedicalTableWithFilters = 162,
        PersonMedicalTableWithFiltersRaw = 163,
        PersonMedicalListWithFilters = 164,
        StoredFile = 165,
        Dosing = 166,
        Series = 167,
        PersonSummary = 168,
        NewConversation = 169,
        NewConversationForSeries = 170,
        NewConversationForSeriesComparison = 171,
        NewConversationForGroup = 172,
        Document = 173,
        MedicalEventBall = 174,
        CustomLinkParams = 175,
        PlayerMultipleAssessmentTable = 176,
        SelectPerson = 177,
        Scouting = 178,
        ScoutingOverview = 179,
        IccMatchBreakdown = 180,
        IccMatchGUIDBreakdown = 181,
        AssessmentRating = 182,
        ReportRating = 183,
        CategoricalRating = 184,

        /// <summary>
        /// A loop from 0 to Count - 1 reaches every mode, including those from CurrentAssessment
        /// onward.
        /// </summary>
        Count = 185
    }

    /// <summary>
    /// None is -1, so a zero-initialised field means Top, not None.
    /// </summary>
    public enum ReportItemTooltipPlacement
    {
        None = -1,
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
    }

    /// <summary>
    /// None is 0 and is the default, followed by TopN 1, TopNDistinct 2 and TopNPerDistinctValue 3.
    /// </summary>
    public enum ReportLimitStyle
    {
        None = 0,
        TopN,
        TopNDistinct,
        TopNPerDistinctValue
    }

    /// <summary>
    /// Sum starts at 1, so Min is 2, Max 3, Avg 4, Count 5 and Custom 6, and 0 names no summary
    /// type.
    /// </summary>
    public enum SummaryType
    {
        Sum = 1,
        Min,
        Max,
        Avg,
        Count,
        Custom
    }

    /// <summary>
    /// None (0) is separate from Solid (1), so the default value is None rather than Solid.
    /// </summary>
    public enum ReportLineDashStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        FineDot = 5
    }
}

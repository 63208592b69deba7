/*
 * Declares the numbered enums the library shares: preference keys and value kinds, health quantity
 * kinds, recurrence settings, report export, target, menu and load options, exercise field kinds,
 * and enums that give column positions within stored rows. Each ...FieldIndex enum numbers its
 * columns from 0 with no gaps and ends with Count, the number of columns, so (int)Count can size a
 * per-column array. RecurrenceDays and ReportLayoutLoadFlags are bit sets combined with |, and the
 * rest hold one value at a time. Seven enums use 28 for Unknown, and all of them except
 * ReportExportTarget leave 0 unnamed, so a default value of those types matches no member.
 */
namespace FenlaNor.AMS.Metadata {
	using System;

	/// <summary>
	/// Each value is the key a preference is stored under, so a member's number must never change.
	/// New members need numbers that no other member uses.
	/// </summary>
	public enum PreferenceStringIds {
		/// <summary>
		/// Lo holds 30000. Numbers such as 30003 and 30005 to 30010 belong to no member here, but
		/// any number reused for a new key must still pass the rule that no other member uses it.
		/// </summary>
		Lo = 30000,
		RankingColumnVisibility = 30001,
		RankingColumnSkillArea = 30002,
		AthleteListingPreferenceColumns = 30004,
		AssessmentReportSelection = 30011,
		AssessmentCompletionAthleteFieldsPreference = 30018,
		AthleteListingRolesPreferences = 30042,
		TacticalVideo_VisibleDisplayColumns = 30043,
		TacticalTextFontType = 30044,
		/// <summary>
		/// The Column1 keys for pages 1 to 4 (30046, 30072, 30079, 30081) have no fixed step, so
		/// one page's key cannot be found from another's.
		/// </summary>
		HomePage1Column1Preferences = 30046,
		AthleteProfileAssessmentColumnGroupingPreference = 30053,
		RecentPlaylists = 30057,
		ConditioningPersonMultiIds = 30059,
		CultureString = 30060,
		DashboardColumn1Preferences = 30062,
		ConditioningCalendarPersonMultiIds = 30064,
		ConditioningCalendarRestrictedLayoutIds = 30065,
		ProfileReportPreferences = 30067,
		LoadPlannerTournamentTypes = 30068,
		/// <summary>
		/// The visibility index key (30069) and the visibility key (30070) are two separate stored
		/// preferences that work as a pair.
		/// </summary>
		GroupInjuryStatusColumnVisibilityIndexPreference = 30069,
		GroupInjuryStatusColumnVisibilityPreference = 30070,
		/// <summary>
		/// Screen names are not numbered in screen order: HomeScreen2Name is 30071, HomeScreen3Name
		/// 30083, HomeScreen4Name 30084 and HomeScreen1Name 30131, so a key cannot be computed from
		/// the screen number.
		/// </summary>
		HomeScreen2Name = 30071,
		HomePage2Column1Preferences = 30072,
		PortraitSquareCoords = 30074,
		ResourcesSelectedFolderId = 30075,
		IOSAssessmentEntrySyncSpecificGroupIds = 30076,
		IOSAssessmentEntryReminder = 30077,
		IOSAssessmentEntryLayoutDefaultShowMode = 30078,
		HomePage3Column1Preferences = 30079,
		HomePage4Column1Preferences = 30081,
		HomeScreen3Name = 30083,
		HomeScreen4Name = 30084,
		FavouriteNewUserFields = 30085,
		Planning_SecondaryAxisOptions = 30086,
		Favourite_Groups = 30087,
		LoadPlanner_Ball_RecentPersonIds = 30088,
		LoadPlanner_RPE_RecentPersonIds = 30089,
		RecentPersonIds_MedicalDashboard = 30090,
		RecentReportIds = 30091,
		ConditioningCalendarHiddenCalendarTypes = 30092,
		ConditioningCalendarHiddenTournamentTypes = 30094,
		RecentPersonIds_AssessmentEntry = 30095,
		IOSAssessmentEntrySyncSpecificLayoutIds = 30096,
		/// <summary>
		/// AppHomePageScreenNName is 30096 + N and AppHomePageNPreferences is 30100 + N, so screen
		/// 3 uses 30099 for its name and 30103 for its preferences.
		/// </summary>
		AppHomePageScreen1Name = 30097,
		AppHomePageScreen2Name = 30098,
		AppHomePageScreen3Name = 30099,
		AppHomePageScreen4Name = 30100,
		AppHomePage1Preferences = 30101,
		AppHomePage2Preferences = 30102,
		AppHomePage3Preferences = 30103,
		AppHomePage4Preferences = 30104,
		App_Layout_Time_Ranges = 30105,
		RecentPersonIds_SelectAuditTrail = 30106,
		RecentPersonIds_IndividualCalendar = 30107,
		ResourcesSortOrder = 30108,
		LoadPlanner_Ball_CompareToPersonIds = 30109,
		LoadPlanner_RPE_CompareToPersonIds = 30110,
		RecentPersonIds_VideoLibrary = 300111,
		RecentPersonIds_AssessmentImport = 300112,
		RecentPersonIds_DreamCharts = 300113,
		ActivePersonIds_DreamCharts = 300114,
		RecentPersonIds_ConfigureHomePage = 300115,
		ConditioningCalendarGroupMultiIds = 300116,
		/// <summary>
		/// These four keys step by one, so page N uses 30116 + N and HomePage4ColumnPreferences is
		/// 30120.
		/// </summary>
		HomePage1ColumnPreferences = 30117,
		HomePage2ColumnPreferences = 30118,
		HomePage3ColumnPreferences = 30119,
		HomePage4ColumnPreferences = 30120,
		AppConditioningCalendarGroupMultiIds = 30121,
		RecentPersonIds_AMSAppSetup = 30122,
		LoadPlanner_GPS_CompareToPersonIds = 30123,
		LoadPlanner_GPS_RecentPersonIds = 30124,
		LoadPlannerSCTypes = 30125,
		SCComingWeekReportHiddenLayoutIds = 30126,
		AppiOSHealthKitAnchor = 30127,
		LoadPlanner_RPE_AxisOptions = 30128,
		LoadPlanner_Ball_AxisOptions = 30129,
		LoadPlanner_GPS_AxisOptions = 30130,
		HomeScreen1Name = 30131,
		HiddenCalendars = 30132,
		CalendarSortOrder = 30133,
		OpenFieldMappingIdentities = 30134,
		RecentPersonIds_OppositionAnalysis = 30135,
		AppMatchRestrictionsSettings = 30136,
		RecentPersonIds_ManageGroupCalendarsByPerson = 30137,
		LoadPlanner_Ball_RestrictedTypeIds = 30138,
		LoadPlanner_RPE_RestrictedTypeIds = 30139,
		LoadPlanner_GPS_RestrictedTypeIds = 30140,
		RecentPersonIds_SetupBenchmark = 30141,
		CalendarData = 30142,
		ConditioningCalendarPersonGroupIds = 30143,
		ConditioningCalendarHiddenLocationIds = 30144,
		RecentPersonIds_Profile = 30145,
		AdditionalProfileFixedReportLayoutIds = 30146,
		ConditioningGroupCalendarPersonGroupIds = 30147,
		/// <summary>
		/// Modern screen N stores its name under 30147 + N and its preferences under 30151 + N, so
		/// screen 2 uses 30149 and 30153.
		/// </summary>
		HomeScreenModern1Name = 30148,
		HomeScreenModern2Name = 30149,
		HomeScreenModern3Name = 30150,
		HomeScreenModern4Name = 30151,
		HomePageModern1Preferences = 30152,
		HomePageModern2Preferences = 30153,
		HomePageModern3Preferences = 30154,
		HomePageModern4Preferences = 30155,
		ValdForceDeckMappingIdentities = 30156,
		ValdDashBordMappingIdentities = 30157,
		ConversationThreadSortOrders = 30158,
		PlannerChartBlocks_RPE = 30159,
		PlannerChartBlocks_Ball = 30160,
		PlannerChartBlocks_GPS = 30161,
		ProgramLibrary_Grid_GroupBy = 30162,
		ConditioningSearchGroupMultiIds = 30163,
		/// <summary>
		/// Each select-layout table has a Visible key followed by a VisibilityIndex key one higher,
		/// as with 30164 and 30165.
		/// </summary>
		SelectReportLayout_Columns_Visible = 30164,
		SelectReportLayout_Columns_VisibilityIndex = 30165,
		SelectAssessmentLayout_Columns_Visible = 30166,
		SelectAssessmentLayout_Columns_VisibilityIndex = 30167,
	}

	/// <summary>
	/// None is -1 so it stays outside the 0..Count-1 range that the real types occupy.
	/// </summary>
	public enum PreferenceType {
		None = -1,
		/// <summary>
		/// Int32, String and Boolean are 0, 1 and 2, so (int)type indexes an array of length
		/// (int)Count directly. Boolean is index 2 of 3, and None has to be checked before
		/// indexing.
		/// </summary>
		Int32 = 0,
		String = 1,
		Boolean = 2,
		/// <summary>
		/// Count is not a real type. It equals the number of real types (3), so it can size arrays
		/// or bound loops over Int32, String and Boolean. New types must go before it.
		/// </summary>
		Count
	}

	/// <summary>
	/// Positions 0 to 9 name the columns of a published report row. Count (10) gives one array slot
	/// per column.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum PublishedReportFieldIndex {
		fldPublishedReportId = 0,
		fldReportLayoutId = 1,
		fldRoleMemberId = 2,
		fldName = 3,
		fldIsActive = 4,
		fldSettings = 5,
		fldCreatorId = 6,
		fldModifiedById = 7,
		fldDateCreatedUTC = 8,
		fldDateModifiedUTC = 9,
		Count = 10
	}

	/// <summary>
	/// No member has the value 0, which is what default(PushNotificationMessageType) and an
	/// uninitialised field hold. Code reading the value must handle 0 as unnamed.
	/// </summary>
	public enum PushNotificationMessageType {
		/// <summary>
		/// The four message kinds take 1 to 4 in a row, so a stored number above 4 matches none of
		/// them.
		/// </summary>
		Default = 1,
		StoreFile = 2,
		ConversationThreadComment = 3,
		ConversationThread = 4
	}

	/// <summary>
	/// Platform health kinds are numbered from 1000 and are contiguous up to 1074. A second range
	/// starts at 6000 and has gaps. Unknown (28) lies outside both ranges.
	/// </summary>
	public enum QuantityType {
		Unknown = 28,
		/// <summary>
		/// The first range holds 75 kinds. BodyMassIndex is 1000 and RestingHeartRate is 1074, so
		/// the k-th kind of this range, counting from 0, is 1000 + k.
		/// </summary>
		BodyMassIndex = 1000,
		BodyFatPercentage = 1001,
		Height = 1002,
		BodyMass = 1003,
		LeanBodyMass = 1004,
		HeartRate = 1005,
		StepCount = 1006,
		DistanceWalkingRunning = 1007,
		DistanceCycling = 1008,
		BasalEnergyBurned = 1009,
		ActiveEnergyBurned = 1010,
		FlightsClimbed = 1011,
		NikeFuel = 1012,
		OxygenSaturation = 1013,
		BloodGlucose = 1014,
		BloodPressureSystolic = 1015,
		BloodPressureDiastolic = 1016,
		BloodAlcoholContent = 1017,
		PeripheralPerfusionIndex = 1018,
		ForcedVitalCapacity = 1019,
		ForcedExpiratoryVolume1 = 1020,
		PeakExpiratoryFlowRate = 1021,
		NumberOfTimesFallen = 1022,
		InhalerUsage = 1023,
		RespiratoryRate = 1024,
		BodyTemperature = 1025,
		DietaryFatTotal = 1026,
		DietaryFatPolyunsaturated = 1027,
		DietaryFatMonounsaturated = 1028,
		DietaryFatSaturated = 1029,
		DietaryCholesterol = 1030,
		DietarySodium = 1031,
		DietaryCarbohydrates = 1032,
		DietaryFiber = 1033,
		DietarySugar = 1034,
		DietaryEnergyConsumed = 1035,
		DietaryProtein = 1036,
		DietaryVitaminA = 1037,
		DietaryVitaminB6 = 1038,
		DietaryVitaminB12 = 1039,
		DietaryVitaminC = 1040,
		DietaryVitaminD = 1041,
		DietaryVitaminE = 1042,
		DietaryVitaminK = 1043,
		DietaryCalcium = 1044,
		DietaryIron = 1045,
		DietaryThiamin = 1046,
		DietaryRiboflavin = 1047,
		DietaryNiacin = 1048,
		DietaryFolate = 1049,
		DietaryBiotin = 1050,
		DietaryPantothenicAcid = 1051,
		DietaryPhosphorus = 1052,
		DietaryIodine = 1053,
		DietaryMagnesium = 1054,
		DietaryZinc = 1055,
		DietarySelenium = 1056,
		DietaryCopper = 1057,
		DietaryManganese = 1058,
		DietaryChromium = 1059,
		DietaryMolybdenum = 1060,
		DietaryChloride = 1061,
		DietaryPotassium = 1062,
		DietaryCaffeine = 1063,
		BasalBodyTemperature = 1064,
		DietaryWater = 1065,
		UVExposure = 1066,
		ElectrodermalActivity = 1067,
		AppleExerciseTime = 1068,
		DistanceWheelchair = 1069,
		PushCount = 1070,
		DistanceSwimming = 1071,
		SwimmingStrokeCount = 1072,
		WalkingHeartRateAverage = 1073,
		RestingHeartRate = 1074,
		/// <summary>
		/// The 6000 range has 14 members. 6002, 6003, 6009 to 6011, 6018 and 6019 name nothing, so
		/// a loop from 6000 to 6020 meets numbers that match no member.
		/// </summary>
		ActivitySamples = 6000,
		ActivitySegment = 6001,
		CyclingPedalingCadence = 6004,
		CyclingPedalingCumulative = 6005,
		CyclingWheelRevolution = 6006,
		CyclingWheelRPM = 6007,
		DistanceDelta = 6008,
		LocationSample = 6012,
		LocationTrack = 6013,
		Nutrition = 6014,
		PowerSample = 6015,
		Speed = 6016,
		StepCountCadence = 6017,
		WorkoutExercise = 6020
	}

	/// <summary>
	/// Each day has its own bit, so any set of days fits in one int. Monday, Wednesday and Friday
	/// are 1 + 4 + 16 = 21, and all seven days are 127. Unlike System.DayOfWeek, Monday is the
	/// lowest bit and Sunday the highest.
	/// </summary>
	[Flags]
	public enum RecurrenceDays {
		/// <summary>
		/// None (0) means no day is selected, so test it with == rather than HasFlag. HasFlag(None)
		/// is true for every value.
		/// </summary>
		None = 0,
		/// <summary>
		/// Monday is 1 &lt;&lt; 0 and Sunday is 1 &lt;&lt; 6. A System.DayOfWeek value d, where
		/// Sunday is 0, maps to 1 &lt;&lt; (((int)d + 6) % 7): Sunday gives 1 &lt;&lt; 6 = 64 and
		/// Tuesday (2) gives 1 &lt;&lt; 1 = 2. Monday to Friday together are 31 and the weekend is
		/// 96.
		/// </summary>
		Monday = 1,
		Tuesday = 2,
		Wednesday = 4,
		Thursday = 8,
		Friday = 16,
		Saturday = 32,
		Sunday = 64
	}

	/// <summary>
	/// No member is 0, so a default value matches neither Date nor Count. Unknown (28) is the named
	/// fallback.
	/// </summary>
	public enum RecurrenceEndType {
		/// <summary>
		/// Unknown (28) sits far from Date and Count, so code should compare against named members
		/// rather than a numeric range.
		/// </summary>
		Date = 1,
		Count = 2,
		Unknown = 28
	}

	/// <summary>
	/// The units run from 1 (Minute) to 6 (Year) in increasing length. A default of 0 is not a
	/// named member.
	/// </summary>
	public enum RecurrencePattern {
		/// <summary>
		/// Unknown (28) is greater than Year (6), so an ordering test such as pattern &gt;= Week is
		/// also true for Unknown unless Unknown is excluded first.
		/// </summary>
		Minute = 1,
		Hour = 2,
		Day = 3,
		Week = 4,
		Month = 5,
		Year = 6,
		Unknown = 28
	}

	/// <summary>
	/// There are two positions, 0 and 1, for the region and descendant columns, and Count is 2.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RegionDescendantFieldIndex {
		fldRegionId = 0,
		fldDescendantId = 1,
		Count = 2
	}

	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RegionFieldIndex {
		fldRegion = 0,
		fldParentRegion = 1,
		fldText = 2,
		fldSortOrder = 3,
		fldIsActive = 4,
		fldCssFileName = 5,
		/// <summary>
		/// The five code triples sit at CodeTypeN = 3 + 3N, CodeValueN = 4 + 3N and TextN = 5 + 3N.
		/// For N = 4 that gives 15, 16 and 17.
		/// </summary>
		fldCodeType1 = 6,
		fldCodeValue1 = 7,
		fldText1 = 8,
		fldCodeType2 = 9,
		fldCodeValue2 = 10,
		fldText2 = 11,
		fldCodeType3 = 12,
		fldCodeValue3 = 13,
		fldText3 = 14,
		fldCodeType4 = 15,
		fldCodeValue4 = 16,
		fldText4 = 17,
		fldCodeType5 = 18,
		fldCodeValue5 = 19,
		fldText5 = 20,
		fldCreatedBy = 21,
		fldDateCreatedUtc = 22,
		fldUpdatedBy = 23,
		fldDateUpdatedUtc = 24,
		/// <summary>
		/// Positions 25 to 33 follow the audit columns. Count (34) is one past fldShortName and
		/// must move up with any column added after it.
		/// </summary>
		fldDnsHint = 25,
		fldGameAnalysisConnectionStringName = 26,
		fldGameAnalysisCallType = 27,
		fldGameAnalysisCodingLevel = 28,
		fldProductNumber = 29,
		fldGridXmlReportTemplate = 30,
		fldBackgroundColor = 31,
		fldForegroundColor = 32,
		fldShortName = 33,
		Count = 34
	}

	/// <summary>
	/// The three statuses take 1 to 3, Unknown is 28, and 0 names no member.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RegistrationStatusId {
		AppliedForWildcard = 1,
		Imported = 2,
		RefusedImport = 3,
		Unknown = 28
	}

	/// <summary>
	/// Enumerated values used for exporting to an arbitrary stream.
	/// </summary>
	public enum ReportExportFormat {
		/// <summary>
		/// None (-1) lies below every real format. Formats start at 8, and 0 to 7 and 13 name no
		/// format, so casting a stored number can give an unnamed value.
		/// </summary>
		None = -1,
		Csv = 8,
		Text = 9,
		Excel_97_2003 = 10,
		Excel_2007_13 = 11,
		Word = 12,
		Mht = 14,
		Pdf = 15,
		Image = 16,
		Html = 17
	}

	/// <summary>
	/// Targets are not contiguous. 1, 2, 3 and 5 name no member, so targets cannot be enumerated by
	/// counting up from ToMainScreen.
	/// </summary>
	public enum ReportExportTarget {
		/// <summary>
		/// ToMainScreen is 0, so a default or unset target reads as ToMainScreen rather than
		/// Unknown.
		/// </summary>
		ToMainScreen = 0,
		ToGrid = 4,
		ToPivotGrid = 6,
		ToReport = 7,
		Unknown = 28
	}

	/// <summary>
	/// Positions 0 to 2 of a row linking a report layout to an assessment layout, with Count 3.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum ReportLayoutAssessmentLayoutFieldIndex {
		fldReportLayout = 0,
		fldAssessmentLayout = 1,
		fldIncludeAllLayoutFields = 2,
		Count = 3
	}

	/// <summary>
	/// Positions run from 0 to 26, and the four created and modified columns come last (23 to 26).
	/// A setting inserted before them shifts their positions and raises Count above 27.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum ReportLayoutChartSettingsFieldIndex {
		fldChartSettings = 0,
		fldReportLayout = 1,
		fldName = 2,
		fldChartViewType = 3,
		fldSeriesHeading = 4,
		fldArgumentHeading = 5,
		fldValueHeading = 6,
		fldWidth = 7,
		fldHeight = 8,
		fldShowLabels = 9,
		fldShowEmptyValues = 10,
		fldTitle = 11,
		fldXTitle = 12,
		fldYTitle = 13,
		fldXLabelArrangement = 14,
		fldLegendPosition = 15,
		fldPalette = 16,
		fldAppearanceName = 17,
		fldMinValue = 18,
		fldMaxValue = 19,
		fldShowBenchmarksIfAvailable = 20,
		fldShowBenchmarksInLegend = 21,
		fldColorBarsAsPerBenchMarks = 22,
		fldDateCreated = 23,
		fldCreator = 24,
		fldDateModified = 25,
		fldModifier = 26,
		Count = 27
	}

	/// <summary>
	/// Positions 0 to 3 with Count 4.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum ReportLayoutFieldFieldIndex {
		fldReportLayout = 0,
		fldSourceType = 1,
		fldSource = 2,
		fldField = 3,
		Count = 4
	}

	/// <summary>
	/// Column positions 0 to 80 of a report layout row. Each name maps to exactly one position.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum ReportLayoutFieldIndex {
		fldReportLayout = 0,
		fldArea = 1,
		fldName = 2,
		fldCreator = 3,
		fldDateCreated = 4,
		fldModifiedBy = 5,
		fldDateModified = 6,
		fldIsActive = 7,
		fldRegion = 8,
		fldHasDefinition = 9,
		fldDefinition = 10,
		fldIsFeatured = 11,
		fldPdfOpenPassword = 12,
		fldEnableGridReporting = 13,
		fldEnableChartReporting = 14,
		fldEnablePivotGridReporting = 15,
		fldEnableWebPageReporting = 16,
		fldEnableReportReporting = 17,
		fldHideDateStart = 18,
		fldDefaultDateStartOffset = 19,
		fldHideDateEnd = 20,
		fldDefaultDateEndOffset = 21,
		fldDefaultDateRange = 22,
		fldMenuLocation = 23,
		fldDescription = 24,
		fldAllowCaching = 25,
		/// <summary>
		/// The report-area flags run from 26 (administration) to 31 (scholarships), and the
		/// home-page flags follow at 32 to 34. The scheduled-task flags come much later at 72 to
		/// 74, so these related flags do not form one contiguous block.
		/// </summary>
		fldIsAdministrationReport = 26,
		fldIsAssessmentReport = 27,
		fldIsMedicalReport = 28,
		fldIsStrengthAndConditioningReport = 29,
		fldIsCampReport = 30,
		fldIsScholarshipsReport = 31,
		fldIsHomePageAdministrationReport = 32,
		fldIsHomePageAssessmentReport = 33,
		fldIsHomePageMedicalReport = 34,
		fldAllowCurrentGroupMemberRestriction = 35,
		fldDefaultCurrentGroupMemberSetting = 36,
		fldDefaultShowMode = 37,
		fldRunCount = 38,
		fldLastRunUtc = 39,
		fldStatsLastUpdatedUtc = 40,
		fldIsMobileAppReport = 41,
		/// <summary>
		/// The FixedLocationsOn columns are scattered: profile 42, medical dashboard 43, opposition
		/// analysis 60, injury tab 67 and groups 69.
		/// </summary>
		fldFixedLocationsOnProfile = 42,
		fldFixedLocationsOnMedicalDashboard = 43,
		/// <summary>
		/// The include options are split. Opponents is at 44, then athletes, athletes and staff,
		/// athletes and opponents, and staff take 46 to 49, with fldImage at 45 between them.
		/// </summary>
		fldIncludeOpponents = 44,
		fldImage = 45,
		fldIncludeAthletes = 46,
		fldIncludeAthletesAndStaff = 47,
		fldIncludeAthletesAndOpponents = 48,
		fldIncludeStaff = 49,
		fldAllowFullScreen = 50,
		fldIsCalendarReport = 51,
		fldIconImage = 52,
		fldShortName = 53,
		fldWidthEstimate = 54,
		fldAllowRefresh = 55,
		fldAllowPdf = 56,
		fldAllowExcel = 57,
		fldIsMatchCenterReport = 58,
		/// <summary>
		/// The stored value is a combination of ReportLayoutLoadFlags bits.
		/// </summary>
		fldLoadFlags = 59,
		fldFixedLocationsOnOppositionAnalysis = 60,
		fldIsProgramLibraryReport = 61,
		fldProfileSortOrder = 62,
		fldPreviewImage = 63,
		fldNavBarBackgroundColor = 64,
		fldNavBarTextColor = 65,
		fldSupportsZoom = 66,
		fldFixedLocationsOnInjuryTab = 67,
		fldAllowEmail = 68,
		fldFixedLocationsOnGroups = 69,
		fldIncludeBooleanPreferenceIds = 70,
		fldExportToImageForEmail = 71,
		fldIsScheduledTaskAdministrationReport = 72,
		fldIsScheduledTaskAssessmentReport = 73,
		fldIsScheduledTaskMedicalReport = 74,
		fldShowPersonSelection = 75,
		/// <summary>
		/// Count (81) is one past this last position and must move up with any column added after
		/// it.
		/// </summary>
		fldAspect = 76,
		fldAppRunFromAMS = 77,
		fldDefaultIncludeSubGroupMembers = 78,
		fldDefaultIncludeSubGroups = 79,
		fldAllowImage = 80,
		Count = 81
	}

	public enum ReportLayoutFieldSourceType {
		/// <summary>
		/// AllCombined is -1 so it cannot collide with a single source type, all of which are
		/// positive.
		/// </summary>
		AllCombined = -1,
		/// <summary>
		/// Person to Assessment take 1 to 4. Unknown (28) is also positive, so a test on sign alone
		/// would treat Unknown as a single source type.
		/// </summary>
		Person = 1,
		Layout = 2,
		LayoutPerson = 3,
		Assessment = 4,
		Unknown = 28
	}

	/// <summary>
	/// Each option is one bit, so options combine with |. PersonPortraits | GroupImages = 1 + 32 =
	/// 33, and all sixteen options together make 65535. A new option must take the next unused
	/// power of two (65536).
	/// </summary>
	[Flags]
	public enum ReportLayoutLoadFlags {
		/// <summary>
		/// None (0) means no extra data, and HasFlag(None) is true for any value, so test for None
		/// with ==. An option is set when (flags &amp; option) != 0: for a value of 24,
		/// InjuryStatusByMedicalEvent (8) and InjuryStatusByGroup (16) are set.
		/// </summary>
		None = 0,
		PersonPortraits = 1,
		InjurySummaryDataByPerson = 2,
		InjuryStatusByPerson = 4,
		InjuryStatusByMedicalEvent = 8,
		InjuryStatusByGroup = 16,
		GroupImages = 32,
		ClubImages = 64,
		MatchStatsSummaryCricket = 128,
		MatchSummarySecs = 256,
		SeriesImages = 512,
		SCTypeImages = 1024,
		StoredFileParentFolders = 2048,
		StatTypes = 4096,
		QualifierValues = 8192,
		PersonProfileData = 16384,
		ThumbnailImages = 32768
	}

	/// <summary>
	/// Positions 0 to 2 hold the layout and the from and to roles, and Count is 3.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum ReportLayoutRole2RoleAccessFieldIndex {
		fldReportLayout = 0,
		fldRoleFrom = 1,
		fldRoleTo = 2,
		Count = 3
	}

	/// <summary>
	/// Locations step by 100, and None is 50 so that it sorts before every real location.
	/// </summary>
	public enum ReportMenuLocation {
		None = 50,
		/// <summary>
		/// The n-th real location in declaration order is n × 100, so Medical, the third, is 300.
		/// The values are not bits and cannot be combined with |.
		/// </summary>
		Administration = 100,
		Assessment = 200,
		Medical = 300,
		StrengthAndConditioning = 400,
		Camp = 500,
		Scholarships = 600,
		MatchCenter = 700,
		OppositionAnalysis = 800
	}

	/// <summary>
	/// Positions 0 to 8 with Count 9.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RoleFieldIndex {
		fldRole = 0,
		fldName = 1,
		fldNamePlural = 2,
		fldAName = 3,
		fldPossessionName = 4,
		fldPossessionNamePlural = 5,
		fldIsActive = 6,
		fldRoleType = 7,
		fldCanLogOn = 8,
		Count = 9
	}

	/// <summary>
	/// Positions 0 to 9 with Count 10. RoleMemberHistoryFieldIndex repeats these columns one
	/// position higher.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RoleMemberFieldIndex {
		fldId = 0,
		fldPerson = 1,
		fldRole = 2,
		fldRegion = 3,
		fldDateStart = 4,
		fldDateEnd = 5,
		fldCreator = 6,
		fldModifiedBy = 7,
		fldDateCreatedUTC = 8,
		fldDateModifiedUTC = 9,
		Count = 10
	}

	/// <summary>
	/// fldRoleMemberHistoryId takes position 0, so each column shared with RoleMemberFieldIndex
	/// sits one higher: fldPerson is 1 there and 2 here. Positions 11 and 12 are extra, which gives
	/// Count 13.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RoleMemberHistoryFieldIndex {
		fldRoleMemberHistoryId = 0,
		fldId = 1,
		fldPerson = 2,
		fldRole = 3,
		fldRegion = 4,
		fldDateStart = 5,
		fldDateEnd = 6,
		fldCreator = 7,
		fldModifiedBy = 8,
		fldDateCreatedUTC = 9,
		fldDateModifiedUTC = 10,
		fldDateLastUpdatedUtc = 11,
		fldLastUpdatedById = 12,
		Count = 13
	}

	/// <summary>
	/// Positions 0 to 7 with Count 8, and fldPreference and fldValue are 2 and 3.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum RolePreferenceFieldIndex {
		fldRole = 0,
		fldRegionId = 1,
		fldPreference = 2,
		fldValue = 3,
		fldCreatorId = 4,
		fldDateCreatedUTC = 5,
		fldDateModifiedUTC = 6,
		fldModifiedById = 7,
		Count = 8
	}

	/// <summary>
	/// Positions 0 to 5, with the value columns in the order Integer, Float, String (3, 4, 5).
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCEntitySessionExerciseFieldFieldIndex {
		fldEntitySessionExerciseId = 0,
		fldExerciseFieldId = 1,
		fldEntitySessionId = 2,
		fldIntegerValue = 3,
		fldFloatValue = 4,
		fldStringValue = 5,
		Count = 6
	}

	/// <summary>
	/// fldHistoryId is added at 0 and every other column moves up by one, so fldStringValue is 5 in
	/// the base enum and 6 here, and Count goes from 6 to 7.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCEntitySessionExerciseFieldHistoryFieldIndex {
		fldHistoryId = 0,
		fldEntitySessionExerciseId = 1,
		fldExerciseFieldId = 2,
		fldEntitySessionId = 3,
		fldIntegerValue = 4,
		fldFloatValue = 5,
		fldStringValue = 6,
		Count = 7
	}

	/// <summary>
	/// Positions 0 to 9 with Count 10.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCEntitySessionExerciseHistoryFieldIndex {
		fldHistoryId = 0,
		fldEntitySessionExerciseId = 1,
		fldPersonSessionId = 2,
		fldName = 3,
		fldCreatedById = 4,
		fldUpdatedById = 5,
		fldDateCreated = 6,
		fldDateUpdated = 7,
		fldSortOrder = 8,
		fldExerciseId = 9,
		Count = 10
	}

	/// <summary>
	/// Here the value columns run String, Integer, Float (2, 3, 4), not the Integer, Float, String
	/// order of SCEntitySessionExerciseFieldFieldIndex, so value positions cannot be shared between
	/// the two.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCEntitySessionFieldFieldIndex {
		fldPersonSessionId = 0,
		fldId = 1,
		fldStringValue = 2,
		fldIntegerValue = 3,
		fldFloatValue = 4,
		Count = 5
	}

	/// <summary>
	/// Position 0 holds the history id, so fldPersonSessionId and the value columns sit one higher
	/// than in SCEntitySessionFieldFieldIndex. Position 2 holds fldSCEntitySessionFieldId, where
	/// the base enum has fldId at 1.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCEntitySessionFieldHistoryFieldIndex {
		fldSCEntitySessionFieldHistoryId = 0,
		fldPersonSessionId = 1,
		fldSCEntitySessionFieldId = 2,
		fldStringValue = 3,
		fldIntegerValue = 4,
		fldFloatValue = 5,
		Count = 6
	}

	/// <summary>
	/// Positions 0 to 6 with Count 7.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseCommentFieldIndex {
		fldExerciseCommentId = 0,
		fldExerciseId = 1,
		fldText = 2,
		fldCreatorId = 3,
		fldDateCreatedUTC = 4,
		fldModifierId = 5,
		fldDateModifiedUTC = 6,
		Count = 7
	}

	/// <summary>
	/// Numbered columns are laid out in runs. ImageIdN is at 4 + N, StepN at 18 + N and
	/// StepNHeading at 33 + N, so Step2Heading = 35. ImageTextIdN is at 49 + N.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseFieldIndex {
		fldExerciseId = 0,
		fldTitle = 1,
		fldSummaryImageId = 2,
		fldDescription = 3,
		fldImageId0 = 4,
		fldImageId1 = 5,
		fldImageId2 = 6,
		fldImageId3 = 7,
		fldImageId4 = 8,
		fldImageId5 = 9,
		fldImageId6 = 10,
		fldImageId7 = 11,
		fldImageId8 = 12,
		fldImageId9 = 13,
		/// <summary>
		/// fldVideoId (14) acts as slot 1 of the video ids. fldVideoIdN is 13 + N, so fldVideoId4
		/// is 17.
		/// </summary>
		fldVideoId = 14,
		fldVideoId2 = 15,
		fldVideoId3 = 16,
		fldVideoId4 = 17,
		fldStep0 = 18,
		fldStep1 = 19,
		fldStep2 = 20,
		fldStep3 = 21,
		fldStep4 = 22,
		fldStep5 = 23,
		fldStep6 = 24,
		fldStep7 = 25,
		fldStep8 = 26,
		fldStep9 = 27,
		fldCreator = 28,
		fldModifiedBy = 29,
		fldDateCreatedUtc = 30,
		fldDateModifiedUtc = 31,
		fldThumbnailId = 32,
		fldStep0Heading = 33,
		fldStep1Heading = 34,
		fldStep2Heading = 35,
		fldStep3Heading = 36,
		fldStep4Heading = 37,
		fldStep5Heading = 38,
		fldStep6Heading = 39,
		fldStep7Heading = 40,
		fldStep8Heading = 41,
		fldStep9Heading = 42,
		fldImageMaxHeight = 43,
		fldImageMaxWidth = 44,
		/// <summary>
		/// The other video runs use 1-based numbers: VideoNameN is 44 + N, VideoUrlN is 60 + N and
		/// VideoUrlNameN is 64 + N, so VideoUrl3 is 63.
		/// </summary>
		fldVideoName1 = 45,
		fldVideoName2 = 46,
		fldVideoName3 = 47,
		fldVideoName4 = 48,
		fldImageTextId0 = 49,
		fldImageTextId1 = 50,
		fldImageTextId2 = 51,
		fldImageTextId3 = 52,
		fldImageTextId4 = 53,
		fldImageTextId5 = 54,
		fldImageTextId6 = 55,
		fldImageTextId7 = 56,
		fldImageTextId8 = 57,
		fldImageTextId9 = 58,
		fldVideoType = 59,
		fldItemDate = 60,
		fldVideoUrl1 = 61,
		fldVideoUrl2 = 62,
		fldVideoUrl3 = 63,
		fldVideoUrl4 = 64,
		fldVideoUrlName1 = 65,
		fldVideoUrlName2 = 66,
		fldVideoUrlName3 = 67,
		fldVideoUrlName4 = 68,
		fldHasColumnSettings = 69,
		/// <summary>
		/// Positions 70 to 81 are twelve show flags. fldRegionId at 82 is the last column, and
		/// Count is 83.
		/// </summary>
		fldShowSuperSet = 70,
		fldShowLoad = 71,
		fldShowExerciseDetails = 72,
		fldShowSets = 73,
		fldShowReps = 74,
		fldShowDistance = 75,
		fldShowTime = 76,
		fldShowCustomColumn = 77,
		fldShowTempo = 78,
		fldShowRecoveryTime = 79,
		fldShowUrl = 80,
		fldShowDescription = 81,
		fldRegionId = 82,
		Count = 83
	}

	/// <summary>
	/// Field types are numbered in blocks. Each kind of value has its own hundred (Reps 10100, Load
	/// 10300, Time 10500, Distance 10800) and a slot number 1..5 added as an offset. Load3 = 10300
	/// + 2 = 10302. Text forms sit one hundred above their numeric block.
	/// </summary>
	public enum SCExerciseFieldType {
		/// <summary>
		/// The Unknown value 28 is shared by several enums here. It lies below every real field
		/// type number.
		/// </summary>
		Unknown = 28,
		/// <summary>
		/// Description to Url (10000 to 10010) are single kinds with no slot, so the block and slot
		/// arithmetic below does not apply to them.
		/// </summary>
		Description = 10000,
		Sets = 10001,
		RecoveryTime = 10002,
		Tempo = 10003,
		Intensity = 10004,
		SuperSetText = 10005,
		IsComplete = 10006,
		ExerciseLinkId = 10007,
		ActualSets = 10008,
		RecoveryTimeText = 10009,
		Url = 10010,
		/// <summary>
		/// For a slotted kind in the hundreds blocks, value / 100 * 100 gives the block and value %
		/// 100 + 1 gives the slot. Reps3 = 10102 gives block 10100 and slot 3.
		/// </summary>
		Reps1 = 10100,
		Reps2 = 10101,
		Reps3 = 10102,
		Reps4 = 10103,
		Reps5 = 10104,
		Reps1Text = 10200,
		Reps2Text = 10201,
		Reps3Text = 10202,
		Reps4Text = 10203,
		Reps5Text = 10204,
		Load1 = 10300,
		Load2 = 10301,
		Load3 = 10302,
		Load4 = 10303,
		Load5 = 10304,
		Load1Text = 10400,
		Load2Text = 10401,
		Load3Text = 10402,
		Load4Text = 10403,
		Load5Text = 10404,
		Time1 = 10500,
		Time2 = 10501,
		Time3 = 10502,
		Time4 = 10503,
		Time5 = 10504,
		Time1Text = 10600,
		Time2Text = 10601,
		Time3Text = 10602,
		Time4Text = 10603,
		Time5Text = 10604,
		/// <summary>
		/// Loading (10700) has no Text block. Its hundred is followed directly by Distance at
		/// 10800.
		/// </summary>
		Loading1 = 10700,
		Loading2 = 10701,
		Loading3 = 10702,
		Loading4 = 10703,
		Loading5 = 10704,
		Distance1 = 10800,
		Distance2 = 10801,
		Distance3 = 10802,
		Distance4 = 10803,
		Distance5 = 10804,
		Distance1Text = 10900,
		Distance2Text = 10901,
		Distance3Text = 10902,
		Distance4Text = 10903,
		Distance5Text = 10904,
		/// <summary>
		/// The Actual... kinds step by thousands instead of hundreds, but keep the same 1..5
		/// offset. ActualLoad4Text = 14000 + 3 = 14003.
		/// </summary>
		ActualReps1 = 11000,
		ActualReps2 = 11001,
		ActualReps3 = 11002,
		ActualReps4 = 11003,
		ActualReps5 = 11004,
		ActualReps1Text = 12000,
		ActualReps2Text = 12001,
		ActualReps3Text = 12002,
		ActualReps4Text = 12003,
		ActualReps5Text = 12004,
		/// <summary>
		/// Here value / 1000 * 1000 gives the block and value % 1000 + 1 the slot, so ActualLoad2 =
		/// 13001 gives block 13000 and slot 2.
		/// </summary>
		ActualLoad1 = 13000,
		ActualLoad2 = 13001,
		ActualLoad3 = 13002,
		ActualLoad4 = 13003,
		ActualLoad5 = 13004,
		ActualLoad1Text = 14000,
		ActualLoad2Text = 14001,
		ActualLoad3Text = 14002,
		ActualLoad4Text = 14003,
		ActualLoad5Text = 14004,
		/// <summary>
		/// The 1RM loading kinds of set 1..5 follow the same pattern from 15000: each kind has its
		/// own hundred and the set number is the 1..5 offset.
		/// </summary>
		Set1555555 = 15000,
		Set2555555 = 15001,
		Set3555555 = 15002,
		Set4555555 = 15003,
		Set5555555 = 15004,
		Set1LoadingWeight = 15100,
		Set2LoadingWeight = 15101,
		Set3LoadingWeight = 15102,
		Set4LoadingWeight = 15103,
		Set5LoadingWeight = 15104,
		Set1LoadingWeight1RM = 15200,
		Set2LoadingWeight1RM = 15201,
		Set3LoadingWeight1RM = 15202,
		Set4LoadingWeight1RM = 15203,
		Set5LoadingWeight1RM = 15204,
		Set1LoadingWeightLIAmount = 15300,
		Set2LoadingWeightLIAmount = 15301,
		Set3LoadingWeightLIAmount = 15302,
		Set4LoadingWeightLIAmount = 15303,
		Set5LoadingWeightLIAmount = 15304,
		Set1LoadingWeightLIPercent = 15400,
		Set2LoadingWeightLIPercent = 15401,
		Set3LoadingWeightLIPercent = 15402,
		Set4LoadingWeightLIPercent = 15403,
		Set5LoadingWeightLIPercent = 15404,
		Set1LoadingWeightLITeligibility = 15500,
		Set2LoadingWeightLITeligibility = 15501,
		Set3LoadingWeightLITeligibility = 15502,
		Set4LoadingWeightLITeligibility = 15503,
		Set5LoadingWeightLITeligibility = 15504,
		Set1LoadingWeightLIValue = 15600,
		Set2LoadingWeightLIValue = 15601,
		Set3LoadingWeightLIValue = 15602,
		Set4LoadingWeightLIValue = 15603,
		Set5LoadingWeightLIValue = 15604,
		/// <summary>
		/// Session element kinds (recurrences, sport, climbing, ski touring, work and waiting times)
		/// from 16000; the instalment groups each take a hundred from 16100 with Total/TotalWork,
		/// X1, X2, X3 and Reps as offsets 0..4.
		/// </summary>
		MaxRecurrenceCount = 16000,
		SkiTourSession = 16001,
		ClimbingRoutCategory = 16002,
		ClimbingRoutDifficulty = 16003,
		ClimbingWay = 16004,
		SportType = 16005,
		FactRBHSum = 16006,
		PlanRBHSum = 16007,
		FactLBHSum = 16008,
		PlanLBHSum = 16009,
		ExerciseFieldIndex = 16010,
		CompleteExercise = 16011,
		CommonInfo = 16012,
		FactWorkTimePerRecurrence = 16013,
		FactWorkTimeOnWay = 16014,
		FactWaitingTimeOnWay = 16015,
		PlanWorkTimePerRecurrence = 16016,
		PlanWorkTimeOnWay = 16017,
		PlanWaitingTimeOnWay = 16018,
		Angle = 16019,
		Height = 16020,
		InstalmentFactLoadTotalWork = 16100,
		InstalmentFactLoadX1 = 16101,
		InstalmentFactLoadX2 = 16102,
		InstalmentFactLoadX3 = 16103,
		InstalmentFactLoadReps = 16104,
		InstalmentPlanLoadTotalWork = 16200,
		InstalmentPlanLoadX1 = 16201,
		InstalmentPlanLoadX2 = 16202,
		InstalmentPlanLoadX3 = 16203,
		InstalmentPlanLoadReps = 16204,
		InstalmentManualLoadTotalWork = 16300,
		InstalmentManualLoadX1 = 16301,
		InstalmentManualLoadX2 = 16302,
		InstalmentManualLoadX3 = 16303,
		InstalmentManualLoadReps = 16304,
		InstalmentTrainingLoadTotalWork = 16400,
		InstalmentTrainingLoadX1 = 16401,
		InstalmentTrainingLoadX2 = 16402,
		InstalmentTrainingLoadX3 = 16403,
		InstalmentTrainingLoadReps = 16404,
		InstalmentFactSpeedTotal = 16500,
		InstalmentFactSpeedX1 = 16501,
		InstalmentFactSpeedX2 = 16502,
		InstalmentFactSpeedX3 = 16503,
		InstalmentFactSpeedReps = 16504,
		InstalmentPlanSpeedTotal = 16600,
		InstalmentPlanSpeedX1 = 16601,
		InstalmentPlanSpeedX2 = 16602,
		InstalmentPlanSpeedX3 = 16603,
		InstalmentPlanSpeedReps = 16604,
		InstalmentManualSpeedTotal = 16700,
		InstalmentManualSpeedX1 = 16701,
		InstalmentManualSpeedX2 = 16702,
		InstalmentManualSpeedX3 = 16703,
		InstalmentManualSpeedReps = 16704,
		InstalmentTrainingSpeedTotal = 16800,
		InstalmentTrainingSpeedX1 = 16801,
		InstalmentTrainingSpeedX2 = 16802,
		InstalmentTrainingSpeedX3 = 16803,
		InstalmentTrainingSpeedReps = 16804,
		/// <summary>
		/// Distance has only Fact and Plan groups (16900, 17000) and Time only a Plan group
		/// (17100), so the Fact, Plan, Manual, Training cycle of Load and Speed stops after 16800.
		/// Load uses TotalWork at offset 0, while Speed, Distance and Time use Total.
		/// </summary>
		InstalmentFactDistanceTotal = 16900,
		InstalmentFactDistanceX1 = 16901,
		InstalmentFactDistanceX2 = 16902,
		InstalmentFactDistanceX3 = 16903,
		InstalmentFactDistanceReps = 16904,
		InstalmentPlanDistanceTotal = 17000,
		InstalmentPlanDistanceX1 = 17001,
		InstalmentPlanDistanceX2 = 17002,
		InstalmentPlanDistanceX3 = 17003,
		InstalmentPlanDistanceReps = 17004,
		InstalmentPlanTimeTotal = 17100,
		InstalmentPlanTimeX1 = 17101,
		InstalmentPlanTimeX2 = 17102,
		InstalmentPlanTimeX3 = 17103,
		InstalmentPlanTimeReps = 17104
	}

	/// <summary>
	/// Positions 0 to 5 with Count 6.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseTagFieldIndex {
		fldExerciseTagId = 0,
		fldText = 1,
		fldExerciseTypeId = 2,
		fldSortOrder = 3,
		fldTextColor = 4,
		fldBackgroundColor = 5,
		Count = 6
	}

	/// <summary>
	/// The tag id is at 0 and the exercise id at 1, while SCExerciseToPersonFieldIndex puts
	/// fldExerciseId at 0, so the exercise column's position differs between these two link rows.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseToExerciseTagFieldIndex {
		fldExerciseTagId = 0,
		fldExerciseId = 1,
		Count = 2
	}

	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseToPersonFieldIndex {
		fldExerciseId = 0,
		fldPersonId = 1,
		Count = 2
	}

	/// <summary>
	/// Positions 0 to 4 with Count 5.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCExerciseTypeFieldIndex {
		fldExerciseTypeId = 0,
		fldName = 1,
		fldSortOrder = 2,
		fldUseInExerciseLibrary = 3,
		fldUseInVideoLibrary = 4,
		Count = 5
	}

	/// <summary>
	/// Positions 0 and 1 with Count 2.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCGroupCalendar2GroupFieldIndex {
		fldGroupCalendar = 0,
		fldGroup = 1,
		Count = 2
	}

	/// <summary>
	/// The permission flags sit at 2, 3 and 4 here and in SCGroupCalendar2RoleMemberFieldIndex.
	/// Only position 1 differs between the two, holding a person here and a role membership there.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCGroupCalendar2PersonFieldIndex {
		fldGroupCalendar = 0,
		fldPerson = 1,
		fldCanViewAll = 2,
		fldCanEditOwn = 3,
		fldCanEditAll = 4,
		Count = 5
	}

	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCGroupCalendar2RoleMemberFieldIndex {
		fldGroupCalendar = 0,
		fldRoleMembership = 1,
		fldCanViewAll = 2,
		fldCanEditOwn = 3,
		fldCanEditAll = 4,
		Count = 5
	}

	/// <summary>
	/// Positions 0 to 10 with Count 11, and fldRegion is last at 10.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCGroupCalendarFieldIndex {
		fldGroupCalendar = 0,
		fldName = 1,
		fldCreator = 2,
		fldModifiedBy = 3,
		fldDateCreated = 4,
		fldDateLastUpdated = 5,
		fldImage = 6,
		fldBackgroundColor = 7,
		fldForegroundColor = 8,
		fldAccessGrantedViaGroupMembership = 9,
		fldRegion = 10,
		Count = 11
	}

	/// <summary>
	/// Positions 0 to 2 with Count 3.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public enum SCLevelFieldIndex {
		fldLevelId = 0,
		fldName = 1,
		fldSortOrder = 2,
		Count = 3
	}
}

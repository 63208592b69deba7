/*
 * Gives typed, read-only access to site settings for one region and role. Each getter sends an
 * integer key, together with the region and role fixed at construction, to a shared parameter
 * store and returns its answer. The many named properties each tie one key to one of those
 * getters, so the getter chosen decides the value's type. Nothing is cached: every property read
 * goes back to the store. One flag is computed from another property instead of reading a key of
 * its own.
 */
using System;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Sealed, and its constructor is internal, so code outside this assembly can read settings but
    /// cannot call the constructor to pick its own region or role.
    /// </summary>
    public sealed class SiteParametersContext
    {
        /// <summary>
        /// Every getter delegates to this store. It is set once in the constructor and never
        /// checked for null, so a null store shows up as a NullReferenceException on the first
        /// property read, not at construction.
        /// </summary>
        private readonly ParameterStore _siteParameterStore;
        /// <summary>
        /// Region sent with every lookup. It is readonly, so a context stays tied to one region for
        /// its lifetime, and reading for another region needs a new context.
        /// </summary>
        private readonly int _currentRegionId;
        /// <summary>
        /// Role sent with every lookup next to the region. Like the region, it is fixed once
        /// construction ends.
        /// </summary>
        private readonly int _currentRoleId;

        /// <summary>
        /// Takes the store and both identifiers as given, with no validation. Any int, including
        /// zero or a negative value, becomes the region or role for every later lookup.
        /// </summary>
        internal SiteParametersContext(ParameterStore siteParameterStore, int currentRegionId, int currentRoleId)
        {
            _siteParameterStore = siteParameterStore;
            _currentRegionId = currentRegionId;
            _currentRegionId = currentRegionId;
            _currentRoleId = currentRoleId;
        }

        /// <summary>
        /// All integer settings below end here. The key is paired with this context's region and
        /// role, and the store's result is returned unchanged, so the store decides what an unknown
        /// key yields.
        /// </summary>
        public int GetInt32Value(int key)
        {
            return _siteParameterStore.GetInt32Value(key, _currentRegionId, _currentRoleId);
        }

        /// <summary>
        /// String counterpart of the integer getter. The store's string is passed straight through,
        /// so a null or empty value reaches the caller as is; SiteSupportsPushNotifications depends
        /// on that.
        /// </summary>
        public string GetStringValue(int key)
        {
            return _siteParameterStore.GetStringValue(key, _currentRegionId, _currentRoleId);
        }

        /// <summary>
        /// Boolean lookup behind the many feature and permission flags below. This method adds no
        /// default or fallback of its own.
        /// </summary>
        public bool GetBooleanValue(int key)
        {
            return _siteParameterStore.GetBooleanValue(key, _currentRegionId, _currentRoleId);
        }

        /// <summary>
        /// Same forwarding for double values. Like the other public getters, it can be called with
        /// a raw key when no named property exists for it.
        /// </summary>
        public double GetDoubleValue(int key)
        {
            return _siteParameterStore.GetDoubleValue(key, _currentRegionId, _currentRoleId);
        }

        /// <summary>
        /// DateTime lookup. Among the properties, only the match start date property near the end
        /// of the class uses it.
        /// </summary>
        public DateTime GetDateTimeValue(int key)
        {
            return _siteParameterStore.GetDateTimeValue(key, _currentRegionId, _currentRoleId);
        }

        #region Categories:Site
        
        /// <summary>
        /// From here on, each property ties a fixed key to a typed getter. The key, not the name or
        /// the position, picks the stored value, and every access repeats the store call.
        /// </summary>
        public int SiteId => GetInt32Value(100);

        public string SiteName => GetStringValue(101);

        public bool GroupsOnMainMenu => GetBooleanValue(102);

        public bool StaffOnMainMenu => GetBooleanValue(103);

        public bool SiteUsesEthnicOrigin => GetBooleanValue(104);

        /// <summary>
        /// The string at key 105 is read independently of the flag at 104, so it is returned even
        /// when that flag reads false.
        /// </summary>
        public string EthnicOrigin => GetStringValue(105);

        public bool SiteSupportsOppositionAnalysis => GetBooleanValue(106);

        public bool SiteSupportsDepthAnalysis => GetBooleanValue(107);

        /// <summary>
        /// Neighbouring properties can use distant keys, such as 110 and 279 here. When adding a
        /// setting, check its key against the whole list, not just the lines around it.
        /// </summary>
        public bool SiteSupportsMatchPerformance => GetBooleanValue(110);
        public bool SiteSupportsMatchScoreCard => GetBooleanValue(279);

        /// <summary>
        /// This group uses four consecutive keys, 1248 to 1251, in the order flag, consultation
        /// text, injury code name, tab. The physio intervention group below follows the same order
        /// at 1231 to 1234.
        /// </summary>
        public bool SiteSupportsSAndCConsultations => GetBooleanValue(1248);
        public string ConsultationTypeTextSAndC => GetStringValue(1249);
        public string InjuryCodeNameSAndC => GetStringValue(1250);
        /// <summary>
        /// The tab number is returned as a raw int; this class gives no meaning to particular
        /// values.
        /// </summary>
        public int GoToTabAfterAddingConsultationSAndC => GetInt32Value(1251);

        public bool SiteSupportsPhysioInterventions => GetBooleanValue(1231);
        public string ConsultationTypeTextPhysioIntervention => GetStringValue(1232);
        public string InjuryCodeNamePhysioIntervention => GetStringValue(1233);
        public int GoToTabAfterAddingConsultationPhysioIntervention => GetInt32Value(1234);

        /// <summary>
        /// Sessions and session exercises are separate keys, 997 and 998, so one can be true while
        /// the other is false; nothing here ties them together.
        /// </summary>
        public bool SiteSupportsSessions => GetBooleanValue(997);
        public bool SiteSupportsSessionExercises => GetBooleanValue(998);

        public bool SiteSupportsVideoTimeStepButtons => GetBooleanValue(283);

        /// <summary>
        /// Returned as the stored string; this class builds no address from it.
        /// </summary>
        public string DnsNameAndPath => GetStringValue(112);

        /// <summary>
        /// An int read from the store, separate from the region this context was built with.
        /// Nothing here compares the two.
        /// </summary>
        public int DefaultRegionId => GetInt32Value(114);

        public string SuburbLabel => GetStringValue(115);

        public string SilentPhoneLabel => GetStringValue(118);

        public bool AssignUserToGroupWhenAdding => GetBooleanValue(119);

        public bool AssignUserToGroupWhenAddingIsOptional => GetBooleanValue(120);

        public bool RespectMembershipStartDates => GetBooleanValue(122);

        /// <summary>
        /// Returned with no range check, so whatever integer is stored, such as 0, reaches callers
        /// unchanged.
        /// </summary>
        public int FirstMonthInYear => GetInt32Value(123);

        public string ResourcesLiteral => GetStringValue(124);

        public bool SiteSupportsGlobalResources => GetBooleanValue(125);
        /// <summary>
        /// The singular and plural literals are separate keys, 254 and 255, so neither is derived
        /// from the other, and changing one leaves the other as stored.
        /// </summary>
        public string AthleteLiteral => GetStringValue(254);
        public string AthletesLiteral => GetStringValue(255);

        public bool StampConsultationWithGroup => GetBooleanValue(126);

        /// <summary>
        /// The training and playing restriction code ids read separate keys, 128 and 129, and are
        /// never compared here.
        /// </summary>
        public int TrainingRestrictionsDropDownNotInjuredCodeId => GetInt32Value(128);

        public int PlayingRestrictionsDropDownNotInjuredCodeId => GetInt32Value(129);

        public bool SiteSupportsConsultationDetailReports => GetBooleanValue(130);

        public bool SiteSupportsShowingSourceWebSiteForConsultations => GetBooleanValue(131);
        public bool LoadPlanner_ScheduleView => GetBooleanValue(490);
        public bool SiteSupportsTacticalVideo => GetBooleanValue(134);

        /// <summary>
        /// The label and menu text read keys 251 and 252, independently of the flag at 134, so they
        /// return whatever is stored even when that flag is false.
        /// </summary>
        public string TacticalVideoLiteral => GetStringValue(251);
        public string TacticalVideoMenuText => GetStringValue(252);
        /// <summary>
        /// Video paths and servers: the root folder and three file paths use keys 135 to 138.
        /// Server 1's address and description pair is 139 and 140, and server 2's is 141 and 142.
        /// Every value is a raw string.
        /// </summary>
        public string StreamingVideoRootFolder => GetStringValue(135);
        public string StreamingVideoSourceFilePath => GetStringValue(136);
        public string StreamingVideoPreEncodingFilePath => GetStringValue(137);
        public string StreamingVideoEncodedFilePath => GetStringValue(138);
        public string StreamingVideoUrl1 => GetStringValue(139);
        public string StreamingVideoServerDescription1 => GetStringValue(140);
        public string StreamingVideoUrl2 => GetStringValue(141);
        public string StreamingVideoServerDescription2 => GetStringValue(142);

        /// <summary>
        /// Credential pairs per server: username 1194 with password 1195 for server 1, and 1196
        /// with 1197 for server 2. The strings are returned exactly as stored; this class does
        /// nothing to them.
        /// </summary>
        public string StreamingVideoApiUsername1 => GetStringValue(1194);
        public string StreamingVideoApiPassword1 => GetStringValue(1195);
        public string StreamingVideoApiUsername2 => GetStringValue(1196);
        public string StreamingVideoApiPassword2 => GetStringValue(1197);

        /// <summary>
        /// The cloud address slots are not contiguous. Slot 1 is key 143, slots 2 and 3 are 445 and
        /// 446, and slot 4 is 1068, so the key of a further slot cannot be found by adding one.
        /// </summary>
        public string StreamingVideoUrlCloud => GetStringValue(143);

        public string StreamingVideoUrlCloud2 => GetStringValue(445);

        public string StreamingVideoUrlCloud3 => GetStringValue(446);

        public string StreamingVideoUrlCloud4 => GetStringValue(1068);

        /// <summary>
        /// Unlike the address slots, the CDN host slots are contiguous: slot n reads key 1265 plus
        /// n, so slot 3 reads 1268.
        /// </summary>
        public string StreamingVideoCdnHostCloud1 => GetStringValue(1266);

        public string StreamingVideoCdnHostCloud2 => GetStringValue(1267);

        public string StreamingVideoCdnHostCloud3 => GetStringValue(1268);

        public string StreamingVideoCdnHostCloud4 => GetStringValue(1269);

        public bool SiteSupportsMassageTherapists => GetBooleanValue(180);

        public bool SiteUsesGenericInjuryReport => GetBooleanValue(144);

        /// <summary>
        /// The flags with keys 1050 to 1061 are spread through the next lines and are each read
        /// independently. The player, possessions and phases selection flags, 1051 to 1053, do not
        /// imply one another.
        /// </summary>
        public bool CalendarGroupsRequireMembershipTodayRegardlessOfIfCanSeeAllWithoutGroupMembership
                        => GetBooleanValue(1050);

        public bool PlayersEventsSupportsPlayerSelection
                        => GetBooleanValue(1051);

        public bool PlayersEventsSupportsPossessionsSelection
                        => GetBooleanValue(1052);

        public bool PlayersEventsSupportsPhasesSelection
                        => GetBooleanValue(1053);

        /// <summary>
        /// The gender and round selection flags use keys 1058 and 1059, while the officials
        /// selection flag a few lines down uses 1060.
        /// </summary>
        public bool SelectMatchSupportsGenderSelection
                => GetBooleanValue(1058);

        public bool SelectMatchSupportsRoundSelection
                => GetBooleanValue(1059);

        public bool PlayersEventsSupportsOfficialsSelection => GetBooleanValue(1060);

        public bool AppAllowUsersMenuItem => GetBooleanValue(1054);

        public bool SupportsOfficialTextOnSelectMatchUI => GetBooleanValue(1055);

        /// <summary>
        /// The day offset is returned as a signed int, so a negative stored value passes through
        /// unchanged.
        /// </summary>
        public int PlanningCalendarDefaultDateEndOffsetDays => GetInt32Value(1056);

        /// <summary>
        /// Minutes are returned raw, so a stored 0 reaches callers unchanged; this class performs
        /// no division or check on it.
        /// </summary>
        public int CalendarItemTimePickerIntervalMinutes => GetInt32Value(1057);
        public bool NewCalendarItemDefaultIsNoCalendarsSelected => GetBooleanValue(1061);

        /// <summary>
        /// The category name slots use 149, 150 and then 443 for the third, so slot numbers do not
        /// map to keys by a fixed step.
        /// </summary>
        public string InjuryCodeCategory1Name => GetStringValue(149);

        public string InjuryCodeCategory2Name => GetStringValue(150);

        public string InjuryCodeCategory3Name => GetStringValue(443);

        /// <summary>
        /// The label strings from here to the health fund texts use keys 152 to 159 with gaps. Each
        /// is returned raw, and an empty value is not replaced by a default.
        /// </summary>
        public string StateProvince => GetStringValue(152);

        public string MedicareNumberText => GetStringValue(156);

        public string HealthFundText => GetStringValue(157);

        public string HealthFundPolicyText => GetStringValue(158);

        public string HealthFundLevelText => GetStringValue(159);

        /// <summary>
        /// The flag at 160 and the label at 161 are separate reads. The validation type at 162
        /// comes back as a raw int whose values this class does not interpret.
        /// </summary>
        public bool SupportsPersonExternalId1 => GetBooleanValue(160);

        public string PersonExternalIdText => GetStringValue(161);

        public int PersonExternalIdValidationType => GetInt32Value(162);

        public string MobileLabel => GetStringValue(163);

        public bool CanAddUsersOnSelectMedical => GetBooleanValue(176);

        /// <summary>
        /// The culture name comes back as a string and is not parsed here, so an invalid name only
        /// fails where a caller parses it.
        /// </summary>
        public string FallbackCulture => GetStringValue(177);

        /// <summary>
        /// The format string is returned unvalidated, so a bad pattern only fails at the caller's
        /// formatting call.
        /// </summary>
        public string DateDayFormatString => GetStringValue(178);

        public bool SiteSupportsMedical => GetBooleanValue(185);

        public bool SiteSupportsConsultationInjuryTab => GetBooleanValue(186);

        public bool MedicalDashboardShowEmergencyContact => GetBooleanValue(189);

        /// <summary>
        /// The tournament flags at 190 and 191 are independent; a true value for mixed tournaments
        /// does not make the plain tournament flag true.
        /// </summary>
        public bool SiteSupportsTournaments => GetBooleanValue(190);
        
        public bool SiteSupportsMixedTournaments => GetBooleanValue(191);

        /// <summary>
        /// The offset is a signed number of minutes returned raw. For example, a stored -300 comes
        /// back as -300, with no conversion to hours or TimeSpan.
        /// </summary>
        public int SiteCentralTimeZoneOffsetMinutes => GetInt32Value(193);

        public bool SiteSupportsRegistrationRequests => GetBooleanValue(195);

        /// <summary>
        /// The layout id is returned raw. Zero is passed through like any other value, so this
        /// class gives no special meaning to an unset id.
        /// </summary>
        public int WildcardAssessmentLayoutId => GetInt32Value(196);

        public bool SiteSupportAthleteBulkImport => GetBooleanValue(197);

        public bool SiteSupportsCamps => GetBooleanValue(208);

        public string HealthFundSubscriber => GetStringValue(210);

        public bool SiteSupportsRegionalFolders => GetBooleanValue(211);

        public bool SiteSupportsRecentActivityOnHomePage => GetBooleanValue(213);

        public bool SiteSupportsColouredInjuryStatus => GetBooleanValue(214);
        public bool SiteSupportsSchedules => GetBooleanValue(221);
        
        public bool SiteSupportsOldInjuryStatusReport => GetBooleanValue(226);

        /// <summary>
        /// Status texts: injured is 227, modified is 228, good is 229, and modified minor is 995,
        /// with its enabling flag at 994. The minor text is read even when that flag is false.
        /// </summary>
        public string InjuredStatusText => GetStringValue(227);
        public string ModifiedStatusText => GetStringValue(228);
        public bool ModifiedMinorStatusEnabled => GetBooleanValue(994);
        /// <summary>
        /// The multi-angle flag, the angle names and the angle combinations, keys 1034 to 1036, are
        /// separate reads. Both strings come back unparsed.
        /// </summary>
        public bool VideoPlayerSupportsMultiAngle => GetBooleanValue(1034);
        public string VideoAngleNames => GetStringValue(1035);
        public string SupportedAngleCombinations => GetStringValue(1036);

        /// <summary>
        /// The white list arrives as one raw string; splitting and matching are left to callers.
        /// </summary>
        public string TacticalVideoFileNamePrefixWhiteList => GetStringValue(1037);
        
        public string ModifiedMinorStatusText => GetStringValue(995);

        public string GoodStatusText => GetStringValue(229);

        public string PersonalDoctorCaption => GetStringValue(231);

        /// <summary>
        /// The singular and plural literals at 232 and 233 are stored separately, so neither is
        /// built from the other.
        /// </summary>
        public string TournamentLiteralUL => GetStringValue(232);
        public string TournamentLiteralPluralUL => GetStringValue(233);

        /// <summary>
        /// Tournament field flags: entry date through venue use consecutive keys 234 to 239. Venue
        /// location jumps to 287, wins and losses to 246, and importance rating to 520.
        /// </summary>
        public bool SiteSupportsTournamentEntryDate => GetBooleanValue(234);

        public bool SiteSupportsTournamentSurface => GetBooleanValue(235);

        public bool SiteSupportsTournamentPrizeMoney => GetBooleanValue(236);

        public bool SiteSupportsTournamentUrl => GetBooleanValue(237);

        public bool SiteSupportsTournamentContact => GetBooleanValue(238);

        public bool SiteSupportsTournamentVenue => GetBooleanValue(239);
        public bool SiteSupportsTournamentVenueLocation => GetBooleanValue(287);

        /// <summary>
        /// A cut-off in milliseconds, returned as a raw int with no unit conversion.
        /// </summary>
        public int DbTraceCutoffMillisecs => GetInt32Value(240);

        public int InjuryStatusNotesAssessmentFieldId => GetInt32Value(241);

        public bool SiteSupportsTournamentWinsLosses => GetBooleanValue(246);

        public bool SiteSupportsTournamentImportanceRating => GetBooleanValue(520);

        public int FPAdminId => GetInt32Value(247);

        /// <summary>
        /// Assessment link strings per load source: ball uses 250 for actual and 265 for planned,
        /// and GPS uses 499 and 500. Skin folds has only the single link at 249.
        /// </summary>
        public string SkinFoldsInjuryStatusAssessmentLink => GetStringValue(249);

        public string LoadPlanner_Ball_InjuryStatusAssessmentLink => GetStringValue(250);

        public string LoadPlanner_Ball_PlannedInjuryStatusAssessmentLink => GetStringValue(265);
        public string LoadPlanner_GPS_InjuryStatusAssessmentLink => GetStringValue(499);

        public string LoadPlanner_GPS_PlannedInjuryStatusAssessmentLink => GetStringValue(500);

        public bool SiteSupportsRemoteLookupControl => GetBooleanValue(278);

        public bool SiteSupportsConditioning => GetBooleanValue(266);

        /// <summary>
        /// The read-only flags for actual values are set per load source: RPE 317, ball 508 and GPS
        /// 509.
        /// </summary>
        public bool LoadPlanner_RPE_ActualReadOnly => GetBooleanValue(317);

        public bool LoadPlanner_Ball_ActualReadOnly => GetBooleanValue(508);

        public bool LoadPlanner_GPS_ActualReadOnly => GetBooleanValue(509);

        public bool CanAccessAppManagementPortal => GetBooleanValue(510);

        /// <summary>
        /// An image id returned as a raw int; zero is not treated as a missing image here.
        /// </summary>
        public int AppNoCalendarItemsTodayImage => GetInt32Value(511);

        public bool SiteSupportsConsentExtensionWhenAssigningGroupMembers => GetBooleanValue(267);

        /// <summary>
        /// A colour stored as an int and returned raw. It is not converted to any colour type here,
        /// so callers decide how the value is packed.
        /// </summary>
        public int ScheduleHeaderBackColor => GetInt32Value(269);

        public string TacticalVideoDefaultPlaylistNotesFormat => GetStringValue(270);

        /// <summary>
        /// Ball assessment field lists: planned training 271, planned playing 272, actual training
        /// 273 and actual playing 274. Each list is a single unparsed string.
        /// </summary>
        public string LoadPlanner_Ball_PlannedTrainingAssessmentFields => GetStringValue(271);

        public string LoadPlanner_Ball_PlannedPlayingAssessmentFields => GetStringValue(272);

        public string LoadPlanner_Ball_ActualTrainingAssessmentFields => GetStringValue(273);

        public string LoadPlanner_Ball_ActualPlayingAssessmentFields => GetStringValue(274);

        public string BowlingLoadPlanningExportTitle => GetStringValue(280);

        /// <summary>
        /// The day cut-offs here and at 327 are signed ints with no range check, so zero or
        /// negative values reach callers as stored.
        /// </summary>
        public int MedicalRecordCutOffDays => GetInt32Value(282);

        /// <summary>
        /// Layout and field id pairs for weekly planned load and max chronic: ball 284/285 and
        /// 289/290, RPE 315/316 and 295/296, GPS 496/497 and 494/495. The two halves of each pair
        /// are read independently.
        /// </summary>
        public int LoadPlanner_Ball_WeeklyPlannedLoadLayoutId => GetInt32Value(284);

        public int LoadPlanner_Ball_WeeklyPlannedLoadFieldId => GetInt32Value(285);

        public int InjuryStatusCutoffDays => GetInt32Value(286);

        public int LoadPlanner_Ball_MaxChronicLayoutId => GetInt32Value(289);

        public int LoadPlanner_Ball_MaxChronicFieldId => GetInt32Value(290);

        /// <summary>
        /// Ancestor groups at 291 and ancestor regions at 1019 are separate flags for files; one
        /// does not imply the other.
        /// </summary>
        public bool SiteIncludesAncestorGroupsForFiles => GetBooleanValue(291);
        public bool SiteIncludesAncestorRegionsForFiles => GetBooleanValue(1019);

        public string WeightUnitText => GetStringValue(293);

        public int LoadPlanner_RPE_MaxChronicLayoutId => GetInt32Value(295);

        public int LoadPlanner_RPE_MaxChronicFieldId => GetInt32Value(296);

        public int LoadPlanner_GPS_MaxChronicLayoutId => GetInt32Value(494);

        public int LoadPlanner_GPS_MaxChronicFieldId => GetInt32Value(495);

        /// <summary>
        /// The extra column indexes read keys 305 and 306. Each index is returned raw, with no
        /// bounds check against any column list.
        /// </summary>
        public int GroupInjuryStatusExtraColumn1FieldIndex => GetInt32Value(305);

        public int GroupInjuryStatusExtraColumn2FieldIndex => GetInt32Value(306);

        /// <summary>
        /// Overall load unit strings: actual training 297, actual playing 298, planned training
        /// 299, planned playing 300, export title 301, and links 302 and 303. The volume
        /// counterparts later use 417 to 422 in a different order, with the links first.
        /// </summary>
        public string OverallLoadsActualTrainingAssessmentFields_LoadUnits => GetStringValue(297);

        public string OverallLoadsActualPlayingAssessmentFields_LoadUnits => GetStringValue(298);

        public string OverallLoadsPlannedTrainingAssessmentFields_LoadUnits => GetStringValue(299);

        public string OverallLoadsPlannedPlayingAssessmentFields_LoadUnits => GetStringValue(300);

        public string OverallLoadPlanningExportTitle => GetStringValue(301);

        public string OverallLoadsInjuryStatusAssessmentLink_LoadUnits => GetStringValue(302);

        public string OverallLoadsPlannedInjuryStatusAssessmentLink_LoadUnits => GetStringValue(303);

        /// <summary>
        /// The ball and GPS support flags use 304 and 493; there is no matching RPE support flag
        /// here.
        /// </summary>
        public bool LoadPlanner_Ball_SiteSupports => GetBooleanValue(304);
        public bool LoadPlanner_GPS_SiteSupports => GetBooleanValue(493);

        /// <summary>
        /// The opponent note layout is at 307, and its five field ids are at 308 to 312 in the
        /// order opponent, hand, surface, text, author. The field ids are read independently of the
        /// layout id.
        /// </summary>
        public int OpponentNoteLayoutId => GetInt32Value(307);

        public int OpponentNoteOpponentLayoutFieldId => GetInt32Value(308);

        public int OpponentNoteHandLayoutFieldId => GetInt32Value(309);

        public int OpponentNoteSurfaceLayoutFieldId => GetInt32Value(310);

        public int OpponentNoteTextLayoutFieldId => GetInt32Value(311);

        public int OpponentNoteAuthorLayoutFieldId => GetInt32Value(312);

        /// <summary>
        /// Label texts per load source, training then match: RPE 313/314, GPS 505/506 and, further
        /// down, ball 439/440.
        /// </summary>
        public string LoadPlanner_RPE_TrainingLabelText => GetStringValue(313);

        public string LoadPlanner_RPE_MatchLabelText => GetStringValue(314);
        public string LoadPlanner_GPS_TrainingLabelText => GetStringValue(505);

        public string LoadPlanner_GPS_MatchLabelText => GetStringValue(506);

        public int LoadPlanner_RPE_WeeklyPlannedLoadLayoutId => GetInt32Value(315);

        public int LoadPlanner_RPE_WeeklyPlannedLoadFieldId => GetInt32Value(316);
        public int LoadPlanner_GPS_WeeklyPlannedLoadLayoutId => GetInt32Value(496);

        public int LoadPlanner_GPS_WeeklyPlannedLoadFieldId => GetInt32Value(497);

        /// <summary>
        /// Planning tab titles per load source: RPE 318, ball 437 and GPS 507.
        /// </summary>
        public string LoadPlanner_RPE_PlanningTabTitle => GetStringValue(318);

        /// <summary>
        /// Group injury status column options: training date 319, return to play 1243, rehab plan
        /// 1279 and the notes column name 1280. Each is an independent read.
        /// </summary>
        public bool GroupInjuryStatusShowTrainingDateColumn => GetBooleanValue(319);
        public bool GroupInjuryStatusShowReturnToPlayColumn => GetBooleanValue(1243);

        public string GroupInjuryStatusRestrictionsNotesColumnName => GetStringValue(1280);
        public bool GroupInjuryStatusShowRehabManagementPlanColumn => GetBooleanValue(1279);

        public int ConsultationDetailsReportFullExtraColumn1FieldIndex => GetInt32Value(320);

        /// <summary>
        /// The tabs after adding a consultation use consecutive keys 323 to 328 in the order
        /// doctor, physio, psychologist, massage therapy, nutritionist, status update. S and C and
        /// physio intervention use 1251 and 1234 instead.
        /// </summary>
        public int GoToTabAfterAddingConsultationDoctor => GetInt32Value(323);

        public int GoToTabAfterAddingConsultationPhysio => GetInt32Value(324);

        public int GoToTabAfterAddingConsultationPsychologist => GetInt32Value(325);

        public int GoToTabAfterAddingConsultationMassageTherapy => GetInt32Value(326);

        public int GoToTabAfterAddingConsultationNutritionist => GetInt32Value(327);

        public int GoToTabAfterAddingConsultationStatusUpdate => GetInt32Value(328);

        /// <summary>
        /// Injury code names follow the same six-way order at 329 to 334, and consultation type
        /// texts repeat it at 480 to 485. For psychologist, that makes the tab 325, the code name
        /// 331 and the type text 482.
        /// </summary>
        public string InjuryCodeNameDoctor => GetStringValue(329);

        public string InjuryCodeNamePhysio => GetStringValue(330);

        public string InjuryCodeNamePsychologist => GetStringValue(331);

        public string InjuryCodeNameMassageTherapy => GetStringValue(332);

        public string InjuryCodeNameNutritionist => GetStringValue(333);

        public string InjuryCodeNameStatusUpdate => GetStringValue(334);

        /// <summary>
        /// The column values for the default playlist arrive as one raw string.
        /// </summary>
        public string TacticalVideoDefaultPlaylistColumnsValues => GetStringValue(335);

        /// <summary>
        /// The flags for including planned sessions in planned load are set per source: RPE 338,
        /// GPS 498 and, further down, ball 441.
        /// </summary>
        public bool LoadPlanner_RPE_IncludePlannedSessionsInPlannedLoad => GetBooleanValue(338);
        public bool LoadPlanner_GPS_IncludePlannedSessionsInPlannedLoad => GetBooleanValue(498);

        /// <summary>
        /// Acute and chronic windows: day counts at 339 and 340, unit counts at 341 and 342. They
        /// are read separately, so nothing here requires the chronic window to be longer than the
        /// acute one.
        /// </summary>
        public int LoadAcuteDayCount => GetInt32Value(339);

        public int LoadChronicDayCount => GetInt32Value(340);

        public int LoadAcuteUnitCount => GetInt32Value(341);

        public int LoadChronicUnitCount => GetInt32Value(342);

        /// <summary>
        /// Headings for actual and planned acute and chronic values are four separate strings at
        /// 343 to 346.
        /// </summary>
        public string LoadAcuteHeading => GetStringValue(343);

        public string LoadChronicHeading => GetStringValue(344);

        public string LoadAcutePlannedHeading => GetStringValue(345);

        public string LoadChronicPlannedHeading => GetStringValue(346);

        /// <summary>
        /// Mapping strings: overall loads code type 347, planned code type 1030, planned S and C
        /// type 1029, and overall S and C type at 415 further down. Each is returned as stored,
        /// with any format read by callers.
        /// </summary>
        public string OverallLoadsFieldsCodeTypeMapping => GetStringValue(347);

        public string OverallPlannedLoadsFieldsCodeTypeMapping => GetStringValue(1030);

        public string OverallPlannedLoadsFieldsSCTypeMapping => GetStringValue(1029);
        public string PlanningGroupCalendarTitleText => GetStringValue(348);

        /// <summary>
        /// The default state at 349 and the default used when none is set, at 425, are distinct
        /// keys.
        /// </summary>
        public int InjuryStatusDefaultState => GetInt32Value(349);

        public bool ShowDOBOnSelectAthlete => GetBooleanValue(350);

        /// <summary>
        /// App appearance values: a background image file id at 353, then colours and a style at
        /// 356 to 360. Each is a raw int, and this class assigns no meaning to the style value.
        /// </summary>
        public int IOSAssessmentEntryAppBackgroundImageStoredFileId => GetInt32Value(353);

        public int IOSAssessmentEntryAppNavBarBackgroundColor => GetInt32Value(356);

        public int IOSAssessmentEntryAppNavBarForeColor => GetInt32Value(357);

        public int IOSAssessmentEntryAppStatusBarStyle => GetInt32Value(358);

        public int IOSAssessmentEntryAppContentTextColor => GetInt32Value(359);

        public int IOSAssessmentEntryAppContentBackgroundColor => GetInt32Value(360);

        /// <summary>
        /// Tile text and background colours are at 473 and 474, and the corner radius is at 1047.
        /// The radius is returned as an int with no unit conversion.
        /// </summary>
        public int AppTileTextColor => GetInt32Value(473);

        public int AppTileBackgroundColor => GetInt32Value(474);
        public int AppTileCornerRadius => GetInt32Value(1047);

        public bool IOSAssessmentEntryAppDownloadAssessmentData => GetBooleanValue(362);

        /// <summary>
        /// The plan column flag at 363 and its field id at 364 are independent; the field id is
        /// read even when the flag is false.
        /// </summary>
        public bool SiteSupportsPlanInInjuryStatusReport => GetBooleanValue(363);

        public int InjuryStatusPlanAssessmentFieldId => GetInt32Value(364);

        /// <summary>
        /// Notes settings: link 375, days cut-off 377 and report drop-off 403. The notes field id
        /// earlier in the class uses 241, a different key from this link.
        /// </summary>
        public string InjuryStatusNotesAssessmentLink => GetStringValue(375);

        /// <summary>
        /// The custom groups arrive as one raw string, unparsed.
        /// </summary>
        public string CustomInjuryCodeGroups => GetStringValue(376);

        public int InjuryStatusNotesDaysCutoff => GetInt32Value(377);

        public int InjuryStatusReportNotesDropoffPeriod => GetInt32Value(403);

        public bool ReportingOnlyIncludeConsultationStampedWithGroup => GetBooleanValue(378);
        
        public bool SiteSupportsPathways => GetBooleanValue(379);

        /// <summary>
        /// A skill index returned as a raw int, with no bounds check here.
        /// </summary>
        public int WildcardImportMobilePhoneSkillIndex => GetInt32Value(381);

        /// <summary>
        /// Chronic spike warning flags: ball 384, RPE 383 and GPS 492. The ball key is one above
        /// the RPE key even though ball is listed first.
        /// </summary>
        public bool LoadPlanner_Ball_ChronicSpikeWarningsEnabled => GetBooleanValue(384);

        public bool LoadPlanner_RPE_ChronicSpikeWarningsEnabled => GetBooleanValue(383);
        public bool LoadPlanner_GPS_ChronicSpikeWarningsEnabled => GetBooleanValue(492);

        /// <summary>
        /// The header flag at 385 and its log-off sub-option at 386 are separate. The sub-option
        /// reads as stored whatever 385 holds.
        /// </summary>
        public bool SiteUsesModernHeader => GetBooleanValue(385);

        public bool SiteUsesModernHeader_LeaveLogOffOnMainMenu => GetBooleanValue(386);

        public bool IncludeAMSIdInProfileHeader => GetBooleanValue(387);

        public bool IncludeAgeNowInProfileHeaderIfAthlete => GetBooleanValue(388);

        /// <summary>
        /// The height and weight links are separate strings at 389 and 390.
        /// </summary>
        public string HeightAssessmentLink => GetStringValue(389);

        public string WeightAssessmentLink => GetStringValue(390);

        public bool AllowHomePhoneOnProfileHeader => GetBooleanValue(391);

        public string Planning_SecondaryAxisOptions => GetStringValue(392);

        public bool IncludeResourcesInMenu => GetBooleanValue(394);

        public bool Planning_IncludeLayoutCountInWeekSummary => GetBooleanValue(395);

        public bool LoadPlanner_IncludeBulkCopyValues => GetBooleanValue(396);

        /// <summary>
        /// Depth analysis code types: athletes 398, coaches 399 and umpires 491. The rating tool
        /// links string at 397 comes back unparsed.
        /// </summary>
        public string DepthAnalysis_RatingToolLinks => GetStringValue(397);

        public int DepthAnalysisCodeType_Athletes => GetInt32Value(398);

        public int DepthAnalysisCodeType_Coaches => GetInt32Value(399);

        public int DepthAnalysisCodeType_Umpires => GetInt32Value(491);

        public bool SiteSupportsStaffSchedules => GetBooleanValue(400);

        /// <summary>
        /// The encryption version and upload server are raw ints at 401 and 427; this class does
        /// not act on particular values.
        /// </summary>
        public int StoredFileEncryptionVersion => GetInt32Value(401);

        public int StoredFileUploadServer => GetInt32Value(427);

        public string PersonPublicFolderName => GetStringValue(404);

        /// <summary>
        /// The weightings and mapping strings at 405 and 987 come back unparsed.
        /// </summary>
        public string SC_1RM_Rep_Weightings => GetStringValue(405);
        public string LoadPlanning_CodeId_To_SCType_Mapping => GetStringValue(987);

        /// <summary>
        /// Immunizations use layout 407, with type, admin-by and notes fields at 408 to 410.
        /// Seroconversions mirror that with layout 411 and type, converted and notes at 412 to 414,
        /// so each field id is its layout key plus 1 to 3.
        /// </summary>
        public int Immunizations_LayoutId => GetInt32Value(407);

        public int Immunizations_Type_FieldId => GetInt32Value(408);

        public int Immunizations_AdminBy_FieldId => GetInt32Value(409);

        public int Immunizations_Notes_FieldId => GetInt32Value(410);

        public int Seroconversions_LayoutId => GetInt32Value(411);

        public int Seroconversions_Type_FieldId => GetInt32Value(412);

        public int Seroconversions_Converted_FieldId => GetInt32Value(413);

        public int Seroconversions_Notes_FieldId => GetInt32Value(414);

        public string OverallLoadsFieldsSCTypeMapping => GetStringValue(415);

        /// <summary>
        /// The id list arrives as one raw string; parsing and membership tests are left to callers.
        /// </summary>
        public string IllegalAthleteRoleTypeRegionIds => GetStringValue(416);

        public string OverallLoadsPlannedInjuryStatusAssessmentLink_Volume => GetStringValue(417);

        public string OverallLoadsInjuryStatusAssessmentLink_Volume => GetStringValue(418);

        public string OverallLoadsPlannedTrainingAssessmentFields_Volume => GetStringValue(419);

        public string OverallLoadsPlannedPlayingAssessmentFields_Volume => GetStringValue(420);

        public string OverallLoadsActualTrainingAssessmentFields_Volume => GetStringValue(421);

        public string OverallLoadsActualPlayingAssessmentFields_Volume => GetStringValue(422);

        public string AthleteListingReportName => GetStringValue(424);

        public int DefaultInjuryStatusWhenNotSet => GetInt32Value(425);

        public bool SiteSupportsAssessments => GetBooleanValue(426);

        public bool AppSupportsTacticalVideo => GetBooleanValue(428);

        /// <summary>
        /// The stored-file address slots are spread like the video slots: 430, 467, 468, then 1070
        /// for slot 4.
        /// </summary>
        public string StoredFileUrlCloud => GetStringValue(430);

        public string StoredFileUrlCloud2 => GetStringValue(467);

        public string StoredFileUrlCloud3 => GetStringValue(468);

        public string StoredFileUrlCloud4 => GetStringValue(1070);

        /// <summary>
        /// A hundred name slots, 00 to 99, on consecutive keys 1071 to 1170. Slot n reads 1071 plus
        /// n, so slot 42 reads 1113.
        /// </summary>
        public string ReportingCustomOptionName00 => GetStringValue(1071);
        public string ReportingCustomOptionName01 => GetStringValue(1072);
        public string ReportingCustomOptionName02 => GetStringValue(1073);
        public string ReportingCustomOptionName03 => GetStringValue(1074);
        public string ReportingCustomOptionName04 => GetStringValue(1075);
        public string ReportingCustomOptionName05 => GetStringValue(1076);
        public string ReportingCustomOptionName06 => GetStringValue(1077);
        public string ReportingCustomOptionName07 => GetStringValue(1078);
        public string ReportingCustomOptionName08 => GetStringValue(1079);
        public string ReportingCustomOptionName09 => GetStringValue(1080);
        public string ReportingCustomOptionName10 => GetStringValue(1081);
        public string ReportingCustomOptionName11 => GetStringValue(1082);
        public string ReportingCustomOptionName12 => GetStringValue(1083);
        public string ReportingCustomOptionName13 => GetStringValue(1084);
        public string ReportingCustomOptionName14 => GetStringValue(1085);
        public string ReportingCustomOptionName15 => GetStringValue(1086);
        public string ReportingCustomOptionName16 => GetStringValue(1087);
        public string ReportingCustomOptionName17 => GetStringValue(1088);
        public string ReportingCustomOptionName18 => GetStringValue(1089);
        public string ReportingCustomOptionName19 => GetStringValue(1090);
        public string ReportingCustomOptionName20 => GetStringValue(1091);
        public string ReportingCustomOptionName21 => GetStringValue(1092);
        public string ReportingCustomOptionName22 => GetStringValue(1093);
        public string ReportingCustomOptionName23 => GetStringValue(1094);
        public string ReportingCustomOptionName24 => GetStringValue(1095);
        public string ReportingCustomOptionName25 => GetStringValue(1096);
        public string ReportingCustomOptionName26 => GetStringValue(1097);
        public string ReportingCustomOptionName27 => GetStringValue(1098);
        public string ReportingCustomOptionName28 => GetStringValue(1099);
        public string ReportingCustomOptionName29 => GetStringValue(1100);
        public string ReportingCustomOptionName30 => GetStringValue(1101);
        public string ReportingCustomOptionName31 => GetStringValue(1102);
        public string ReportingCustomOptionName32 => GetStringValue(1103);
        public string ReportingCustomOptionName33 => GetStringValue(1104);
        public string ReportingCustomOptionName34 => GetStringValue(1105);
        public string ReportingCustomOptionName35 => GetStringValue(1106);
        public string ReportingCustomOptionName36 => GetStringValue(1107);
        public string ReportingCustomOptionName37 => GetStringValue(1108);
        public string ReportingCustomOptionName38 => GetStringValue(1109);
        public string ReportingCustomOptionName39 => GetStringValue(1110);
        public string ReportingCustomOptionName40 => GetStringValue(1111);
        public string ReportingCustomOptionName41 => GetStringValue(1112);
        public string ReportingCustomOptionName42 => GetStringValue(1113);
        public string ReportingCustomOptionName43 => GetStringValue(1114);
        public string ReportingCustomOptionName44 => GetStringValue(1115);
        public string ReportingCustomOptionName45 => GetStringValue(1116);
        public string ReportingCustomOptionName46 => GetStringValue(1117);
        public string ReportingCustomOptionName47 => GetStringValue(1118);
        public string ReportingCustomOptionName48 => GetStringValue(1119);
        public string ReportingCustomOptionName49 => GetStringValue(1120);
        /// <summary>
        /// Halfway through the run: slot 50 reads 1121, which is 1071 plus 50.
        /// </summary>
        public string ReportingCustomOptionName50 => GetStringValue(1121);
        public string ReportingCustomOptionName51 => GetStringValue(1122);
        public string ReportingCustomOptionName52 => GetStringValue(1123);
        public string ReportingCustomOptionName53 => GetStringValue(1124);
        public string ReportingCustomOptionName54 => GetStringValue(1125);
        public string ReportingCustomOptionName55 => GetStringValue(1126);
        public string ReportingCustomOptionName56 => GetStringValue(1127);
        public string ReportingCustomOptionName57 => GetStringValue(1128);
        public string ReportingCustomOptionName58 => GetStringValue(1129);
        public string ReportingCustomOptionName59 => GetStringValue(1130);
        public string ReportingCustomOptionName60 => GetStringValue(1131);
        public string ReportingCustomOptionName61 => GetStringValue(1132);
        public string ReportingCustomOptionName62 => GetStringValue(1133);
        public string ReportingCustomOptionName63 => GetStringValue(1134);
        public string ReportingCustomOptionName64 => GetStringValue(1135);
        public string ReportingCustomOptionName65 => GetStringValue(1136);
        public string ReportingCustomOptionName66 => GetStringValue(1137);
        public string ReportingCustomOptionName67 => GetStringValue(1138);
        public string ReportingCustomOptionName68 => GetStringValue(1139);
        public string ReportingCustomOptionName69 => GetStringValue(1140);
        public string ReportingCustomOptionName70 => GetStringValue(1141);
        public string ReportingCustomOptionName71 => GetStringValue(1142);
        public string ReportingCustomOptionName72 => GetStringValue(1143);
        public string ReportingCustomOptionName73 => GetStringValue(1144);
        public string ReportingCustomOptionName74 => GetStringValue(1145);
        public string ReportingCustomOptionName75 => GetStringValue(1146);
        public string ReportingCustomOptionName76 => GetStringValue(1147);
        public string ReportingCustomOptionName77 => GetStringValue(1148);
        public string ReportingCustomOptionName78 => GetStringValue(1149);
        public string ReportingCustomOptionName79 => GetStringValue(1150);
        public string ReportingCustomOptionName80 => GetStringValue(1151);
        public string ReportingCustomOptionName81 => GetStringValue(1152);
        public string ReportingCustomOptionName82 => GetStringValue(1153);
        public string ReportingCustomOptionName83 => GetStringValue(1154);
        public string ReportingCustomOptionName84 => GetStringValue(1155);
        public string ReportingCustomOptionName85 => GetStringValue(1156);
        public string ReportingCustomOptionName86 => GetStringValue(1157);
        public string ReportingCustomOptionName87 => GetStringValue(1158);
        public string ReportingCustomOptionName88 => GetStringValue(1159);
        public string ReportingCustomOptionName89 => GetStringValue(1160);
        public string ReportingCustomOptionName90 => GetStringValue(1161);
        public string ReportingCustomOptionName91 => GetStringValue(1162);
        public string ReportingCustomOptionName92 => GetStringValue(1163);
        public string ReportingCustomOptionName93 => GetStringValue(1164);
        public string ReportingCustomOptionName94 => GetStringValue(1165);
        public string ReportingCustomOptionName95 => GetStringValue(1166);
        public string ReportingCustomOptionName96 => GetStringValue(1167);
        public string ReportingCustomOptionName97 => GetStringValue(1168);
        public string ReportingCustomOptionName98 => GetStringValue(1169);
        /// <summary>
        /// Last slot, key 1170. The next key, 1171, belongs to a match centre setting near the end
        /// of the class.
        /// </summary>
        public string ReportingCustomOptionName99 => GetStringValue(1170);

        /// <summary>
        /// The week-by-week flag at 433 and its tab title at 434 are read separately; the title is
        /// returned even when the flag is false.
        /// </summary>
        public bool Planning_ShowWeekByWeekTab => GetBooleanValue(433);

        public string Planning_WeekByWeekTabTitle => GetStringValue(434);

        public bool Profile_UseProfileLayoutIdPreference => GetBooleanValue(435);

        public bool Profile_UseCloudFriendlyVersion => GetBooleanValue(436);

        public string LoadPlanner_Ball_PlanningTabTitle => GetStringValue(437);

        public string LoadPlanner_GPS_PlanningTabTitle => GetStringValue(507);

        /// <summary>
        /// The colour list arrives as one raw string.
        /// </summary>
        public string SiteColorsList => GetStringValue(438);

        public string LoadPlanner_Ball_TrainingLabelText => GetStringValue(439);

        public string LoadPlanner_Ball_MatchLabelText => GetStringValue(440);

        public bool LoadPlanner_Ball_IncludePlannedSessionsInPlannedLoad => GetBooleanValue(441);

        public bool AllowMedicalDataWithoutMedicalConsent => GetBooleanValue(442);

        public bool AppCanManageVideo => GetBooleanValue(444);

        public bool ResourcesSendEmailNotificationSelectAllAsDefault => GetBooleanValue(447);

        /// <summary>
        /// Session completion settings are independent flags: RPE and duration at 449, actual RPE
        /// at 1024 and actual duration at 1207.
        /// </summary>
        public bool PersonSessionsRequireRPEAndDuration => GetBooleanValue(449);

        public bool PersonSessionsIncludeActualRPE => GetBooleanValue(1024);

        public bool SessionIsCompleteRequiresActualDuration => GetBooleanValue(1207);

        /// <summary>
        /// Default schedule item code at 450 and competition code at 451; the mapping string they
        /// sit beside is at 452, a few lines down.
        /// </summary>
        public int ScheduleItemTypeToSCType_DefaultScheduleItemCode => GetInt32Value(450);

        public int ScheduleItemTypeToSCType_DefaultCompetitionCode => GetInt32Value(451);
        
        /// <summary>
        /// The code index at 464 and the code field id at 1066 are separate ints.
        /// </summary>
        public int InjuryPrefixConsultationListCodeIndex => GetInt32Value(464);

        public int InjuryPrefixConsultationListCodeFieldId => GetInt32Value(1066);

        public bool CalendarShowEndTimeOnCalendarItems => GetBooleanValue(1067);

        public string ScheduleItemTypeToSCType_Mapping => GetStringValue(452);

        public bool ShowTSBRatioBackgroundColors => GetBooleanValue(465);

        public bool SupportsDreamCharts => GetBooleanValue(466);

        /// <summary>
        /// Cloud descriptions use 469, 470, 471 and 1069, matching the irregular spread of the
        /// cloud address slots.
        /// </summary>
        public string StreamingVideoCloud1Description => GetStringValue(469);

        public string StreamingVideoCloud2Description => GetStringValue(470);

        public string StreamingVideoCloud3Description => GetStringValue(471);

        public string StreamingVideoCloud4Description => GetStringValue(1069);

        /// <summary>
        /// Hub path at 475, then listen and full signatures at 476 and 477, returned exactly as
        /// stored.
        /// </summary>
        public string NotificationHubPath => GetStringValue(475);

        public string NotificationHubListenSharedAccessSignature => GetStringValue(476);

        public string NotificationHubFullSharedAccessSignature => GetStringValue(477);

        public bool Planning_EnablePercentiles => GetBooleanValue(478);

        /// <summary>
        /// Derived, with no key of its own. It calls NotificationHubPath, which reads 475, and is
        /// true for any non-null, non-empty string. A null or "" gives false, while a single space
        /// gives true, because IsNullOrEmpty does not trim.
        /// </summary>
        public bool SiteSupportsPushNotifications => !string.IsNullOrEmpty(NotificationHubPath);
        
        public bool Page_SetupNotifications => GetBooleanValue(486);

        /// <summary>
        /// These six type texts line up with the tab and injury code name groups above. The S and C
        /// and physio intervention texts are at 1249 and 1232.
        /// </summary>
        public string ConsultationTypeTextDoctor => GetStringValue(480);

        public string ConsultationTypeTextPhysio => GetStringValue(481);

        public string ConsultationTypeTextPsychologist => GetStringValue(482);

        public string ConsultationTypeTextMassageTherapy => GetStringValue(483);

        public string ConsultationTypeTextNutritionist => GetStringValue(484);

        public string ConsultationTypeTextStatusUpdate => GetStringValue(485);

        /// <summary>
        /// The group calendar view, edit and app flags at 487 to 489 are independent; a true edit
        /// flag does not force the view flag true.
        /// </summary>
        public bool Calendar_GroupCalendarView => GetBooleanValue(487);

        public bool Calendar_GroupCalendarEdit => GetBooleanValue(488);

        public bool Calendar_GroupCalendarApp => GetBooleanValue(489);

        /// <summary>
        /// GPS assessment field lists at 501 to 504 use the same planned-then-actual,
        /// training-then-playing order as the ball lists at 271 to 274.
        /// </summary>
        public string LoadPlanner_GPS_PlannedTrainingAssessmentFields => GetStringValue(501);

        public string LoadPlanner_GPS_PlannedPlayingAssessmentFields => GetStringValue(502);

        public string LoadPlanner_GPS_ActualTrainingAssessmentFields => GetStringValue(503);

        public string LoadPlanner_GPS_ActualPlayingAssessmentFields => GetStringValue(504);

        public int LoadPlanner_RPE_MasterTypeCodeTypeId => GetInt32Value(512);

        public bool IncludePersonNameInEmailFromDisplayName => GetBooleanValue(513);

        public string PlanningCalendarExportPDFTitle => GetStringValue(514);

        /// <summary>
        /// The test user ids arrive as one raw string, unparsed.
        /// </summary>
        public string AppTestUserIds => GetStringValue(516);

        public bool AppUseHealthData => GetBooleanValue(517);

        /// <summary>
        /// Health type strings: quantity 518, workout 982, category 522, with the type-to-layout
        /// mapping at 519. Each is unparsed.
        /// </summary>
        public string AppiOSHealthKitQuantityTypes => GetStringValue(518);

        public string AppHealthKitWorkoutActivityTypes => GetStringValue(982);

        public string AppiOSHealthKitCategoryTypes => GetStringValue(522);

        public string HealthData_TypeToLayoutId => GetStringValue(519);

        /// <summary>
        /// The code type for the importance rating is at 521, one above the rating flag at 520.
        /// </summary>
        public int TournamentImportanceRatingCodeType => GetInt32Value(521);

        public string CalendarLocationText => GetStringValue(1044);

        public bool HideCalendarEndDatePickerIfAllDayNotSelected => GetBooleanValue(1065);

        public bool IncludeAncestorsWhenGroupSelected => GetBooleanValue(524);

        /// <summary>
        /// The AssetId flags from here on are ordinary boolean reads. The region and role sent with
        /// each read are the ones fixed at construction, so checking another role needs another
        /// context.
        /// </summary>
        public bool AssetId_Tab_PersonPersonal => GetBooleanValue(525);

        /// <summary>
        /// The sub-flags for assigned athletes, 526, and assigned staff, 527, are separate keys
        /// from the base tab flag at 525; reading one does not consult the others.
        /// </summary>
        public bool AssetId_Tab_PersonPersonal_OfAssignedAthletes => GetBooleanValue(526);

        public bool AssetId_Tab_PersonPersonal_OfAssignedStaff => GetBooleanValue(527);

        public bool AssetId_Alerts_CanViewAlerts => GetBooleanValue(529);

        public bool AssetId_Alerts_CanSetupAlerts => GetBooleanValue(530);

        public bool AssetId_Menu_Athletes => GetBooleanValue(531);

        public bool AssetId_Tab_PersonAccessRolesAndGroups => GetBooleanValue(532);

        public bool AssetId_Tab_PersonAccessRolesAndGroups_OfAssignedAthletes => GetBooleanValue(533);

        public bool AssetId_Tab_PersonNotifications => GetBooleanValue(534);

        public bool AssetId_Tab_PersonNotifications_OfAssignedAthletes => GetBooleanValue(535);

        public bool AssetId_App_Reports => GetBooleanValue(543);

        public bool AssetId_App_Calendar => GetBooleanValue(544);

        /// <summary>
        /// The group read flag at 545 and write flag at 549 are independent reads.
        /// </summary>
        public bool AssetId_Item_GroupR => GetBooleanValue(545);

        public bool AssetId_Item_Group_SelectGroupsAllowSensitive => GetBooleanValue(546);

        /// <summary>
        /// The if-member variant at 547 is a separate key from 546, and this class does not combine
        /// them.
        /// </summary>
        public bool AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember => GetBooleanValue(547);

        public bool AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership => GetBooleanValue(548);

        public bool AssetId_Item_GroupW => GetBooleanValue(549);

        public bool AssetId_Item_GroupAssignPersonToGroup => GetBooleanValue(550);

        public bool AssetId_Groups_CanSeeInactiveGroupsNonSetup => GetBooleanValue(551);

        public bool AssetId_Groups_CanControlGroupHierarchy => GetBooleanValue(552);

        public bool AssetId_SelectPerson_SeeUnassignedPersons => GetBooleanValue(553);

        public bool AssetId_CanCreateVisibleOnlyToMembers => GetBooleanValue(554);

        public bool AssetId_Item_CampAssignPersonToCamp => GetBooleanValue(555);

        /// <summary>
        /// Seeing camps at 556 and creating or editing them at 557 are independent flags.
        /// </summary>
        public bool AssetId_Camps_CanSee => GetBooleanValue(556);

        public bool AssetId_Camps_CanCreateNewAndEdit => GetBooleanValue(557);

        public bool AssetId_Groups_CanSetCannotBeDeletedOption => GetBooleanValue(558);

        public bool AssetId_Page_Resources => GetBooleanValue(559);

        public bool AssetId_Page_FilesUpload => GetBooleanValue(560);

        /// <summary>
        /// File visibility flags: personal 561, groups 562, global 563, and group members at 569
        /// further down.
        /// </summary>
        public bool AssetId_Files_CanSeePersonal => GetBooleanValue(561);

        public bool AssetId_Files_CanSeeGroups => GetBooleanValue(562);

        public bool AssetId_Files_CanSeeGlobal => GetBooleanValue(563);

        public bool AssetId_Item_Files_AllowSeeSensitiveFiles => GetBooleanValue(564);

        /// <summary>
        /// Resource change flags: global 565, group 566, group members 567 and region 568. Uploads
        /// use 572 for group and 1038 for global.
        /// </summary>
        public bool AssetId_Resources_CanAddUpdateDeleteGlobal => GetBooleanValue(565);

        public bool AssetId_Resources_CanAddUpdateDeleteGroup => GetBooleanValue(566);

        public bool AssetId_Resources_CanAddUpdateDeleteGroupMembers => GetBooleanValue(567);

        public bool AssetId_Resources_CanAddUpdateDeleteRegion => GetBooleanValue(568);

        public bool AssetId_Files_CanSeeGroupMembers => GetBooleanValue(569);

        public bool AssetId_App_Resources => GetBooleanValue(571);

        public bool AssetId_Resources_CanUploadGroup => GetBooleanValue(572);

        /// <summary>
        /// Load planner access and edit: RPE 573/574, ball 575/577 with past plans at 576, and GPS
        /// 578/579.
        /// </summary>
        public bool AssetId_LoadPlanner_RPE_SandC => GetBooleanValue(573);

        public bool AssetId_LoadPlanner_RPE_SandC_allowEdit => GetBooleanValue(574);

        public bool AssetId_LoadPlanner_Ball_SandC => GetBooleanValue(575);

        public bool AssetId_LoadPlanner_Ball_SandC_ViewPastPlan => GetBooleanValue(576);

        public bool AssetId_LoadPlanner_Ball_SandC_AllowEdit => GetBooleanValue(577);

        public bool AssetId_LoadPlanner_GPS_SandC => GetBooleanValue(578);

        public bool AssetId_LoadPlanner_GPS_SandC_allowEdit => GetBooleanValue(579);

        /// <summary>
        /// Calendar access: group view 580, individual view 581, and edit for about-me 582, created
        /// 583 and group 584. The delete counterparts are at 1026 to 1028, and editing session
        /// dates for about-me is at 1020.
        /// </summary>
        public bool AssetId_SandC_Group_Calendar_Access_View => GetBooleanValue(580);

        public bool AssetId_SandC_Individual_Calendar_Access_View => GetBooleanValue(581);

        public bool AssetId_SandC_Calendar_Access_EditAboutMe => GetBooleanValue(582);

        public bool AssetId_SandC_Calendar_Access_EditCreated => GetBooleanValue(583);

        public bool AssetId_SandC_Calendar_Access_EditGroup => GetBooleanValue(584);

        public bool AssetId_SandC_Dashboard => GetBooleanValue(585);

        public bool AssetId_SandC_Administration => GetBooleanValue(586);

        public bool AssetId_SandC_ProgramManager => GetBooleanValue(587);

        public bool AssetId_SandC_ExerciseManager => GetBooleanValue(588);

        public bool AssetId_SandC_VideoLibrary => GetBooleanValue(589);

        public bool AssetId_SandC_ExerciseManager_AllowEdit => GetBooleanValue(590);

        public bool AssetId_SandC_ProgramManager_AllowEdit => GetBooleanValue(591);

        public bool AssetId_SandC_ProgramManager_HasWeekExercisePlanner => GetBooleanValue(1241);

        /// <summary>
        /// Named like the surrounding flags but read through the string getter at 1242, so it
        /// returns unparsed text, not a bool.
        /// </summary>
        public string AssetId_SandC_ProgramManager_AlwaysIncludeExercisesInWeekPlanner => GetStringValue(1242);

        public bool AssetId_SandC_AccessInjuryStatus => GetBooleanValue(592);

        public bool AssetId_SandC_AccessSchedule => GetBooleanValue(593);

        public bool AssetId_SandC_AccessGroupMemberData => GetBooleanValue(594);

        public bool AssetId_SandC_Calendar_Access_OneRM_Setup => GetBooleanValue(596);

        public bool AssetId_App_EnterActuals => GetBooleanValue(597);

        public bool AssetId_CanAccessStaffSchedules => GetBooleanValue(598);

        public bool AssetId_App_GroupMembersCalendars => GetBooleanValue(599);

        /// <summary>
        /// Exercise library view at 600, its menu visibility at 1209 and the video library at 929
        /// are separate flags.
        /// </summary>
        public bool AssetId_App_CanViewExerciseLibrary => GetBooleanValue(600);

        public bool AssetId_App_ExerciseLibraryIsVisibleOnMenu => GetBooleanValue(1209);

        public bool AssetId_App_CanViewVideoLibrary => GetBooleanValue(929);

        public bool AssetId_App_CanConfigureAppTiles => GetBooleanValue(601);

        public bool AssetId_Page_ScheduleTournaments => GetBooleanValue(602);

        /// <summary>
        /// Assessment flags use keys 603 to 613, each read on its own.
        /// </summary>
        public bool AssetId_Assessments_IncludeMenu => GetBooleanValue(603);

        public bool AssetId_CanViewAssessments => GetBooleanValue(604);

        public bool AssetId_Assessments_CanViewGroupMembersAssessments => GetBooleanValue(605);

        public bool AssetId_Assessments_CanViewDraftsOfOthers => GetBooleanValue(606);

        public bool AssetId_Item_MigrateAssessmentLayoutData => GetBooleanValue(608);

        public bool AssetId_CanAccessDuplicateAssessmentDetector => GetBooleanValue(609);

        public bool AssetId_App_CanSendAssessmentNotifications => GetBooleanValue(610);

        public bool AssetId_Assessments_ShowWhoCanSeeLink => GetBooleanValue(611);

        public bool AssetId_Assessments_ShowAssessmentHistory => GetBooleanValue(612);

        public bool AssetId_Assessments_App_Security => GetBooleanValue(613);

        public bool AddTournamentDefaultSourceToImport => GetBooleanValue(614);

        public bool AssetId_Page_SelectArea => GetBooleanValue(615);

        public bool AssetId_Page_SelectAssessmentLayout => GetBooleanValue(616);

        public bool AssetId_Item_AdminAutomaticNotifications => GetBooleanValue(617);

        public bool AssetId_Page_SetupBenchMarks => GetBooleanValue(618);

        public bool AssetId_Page_SelectCodeType => GetBooleanValue(619);

        public bool AssetId_Codes_MergeCodes => GetBooleanValue(620);

        public bool AssetId_Page_SetupRole => GetBooleanValue(622);

        public bool AssetId_Setup_Regions => GetBooleanValue(623);

        public bool AssetId_Page_SelectReportLayout => GetBooleanValue(624);

        public bool AssetId_Page_SetupTournaments => GetBooleanValue(626);

        public bool AssetId_Page_SetupAlertTemplates => GetBooleanValue(627);

        public bool AssetId_AssessmentImportTemplate_Setup => GetBooleanValue(628);

        public bool AssetId_Page_SystemUtility_ImportData => GetBooleanValue(629);

        public bool AssetId_Page_SystemUtility_Wildcards => GetBooleanValue(630);

        public bool AssetId_Page_SystemUtility_AddWildcard => GetBooleanValue(631);

        public bool AssetId_Page_SystemUtility_ManageWildcardsJunior => GetBooleanValue(632);

        public bool AssetId_Page_SystemUtility_ImportWildcardsJunior => GetBooleanValue(633);

        public bool AssetId_Page_SystemUtility_AddWildcardJunior => GetBooleanValue(634);

        public bool AssetId_Reporting_IncludeMenu => GetBooleanValue(635);

        /// <summary>
        /// Administration report flags mostly use 636 to 648, with later ones at 1282, 1286 and
        /// 1287. The base flag at 636 is read separately from each report flag.
        /// </summary>
        public bool AssetId_Item_AccessAdministrationReports => GetBooleanValue(636);

        public bool AssetId_Item_AccessAdministrationReports_DraftAssessment => GetBooleanValue(637);

        public bool AssetId_Item_AccessAdministrationReports_GroupListing => GetBooleanValue(639);

        public bool AssetId_Item_AccessAdministrationReports_UserAudit => GetBooleanValue(640);

        public bool AssetId_Item_AccessAdministrationReports_AssessmentCompletionReport => GetBooleanValue(641);

        public bool AssetId_Item_AccessAdministrationReports_AthleteListing => GetBooleanValue(642);

        public bool AssetId_Item_AccessAdministrationReports_GroupMembership => GetBooleanValue(643);

        public bool AssetId_Item_AccessAdministrationReports_RoleMembership => GetBooleanValue(644);

        public bool AssetId_Item_AccessAdministrationReports_MembershipExpiry => GetBooleanValue(645);

        public bool AssetId_Item_AccessAdministrationReports_RoleExpiry => GetBooleanValue(646);

        public bool AssetId_Item_AccessAssessmentReports => GetBooleanValue(647);

        public bool AssetId_Item_AccessAdministrationReports_AmsUsageReport => GetBooleanValue(648);

        /// <summary>
        /// Medical reports at 650 and medical extraction reports at 1281 are separate flags.
        /// </summary>
        public bool AssetId_Item_AccessMedicalReports => GetBooleanValue(650);

        public bool AssetId_Item_AccessMedicalExtractionReports => GetBooleanValue(1281);

        public bool AssetId_Item_AccessAdministrationReports_SecurityReport => GetBooleanValue(1282);

        public bool AssetId_Item_AccessAdministrationReports_FileListingReport => GetBooleanValue(1286);

        public bool AssetId_Item_AccessAdministrationReports_TacticalVideoReports => GetBooleanValue(1287);

        public bool AssetId_Medical_Dashboard_Search => GetBooleanValue(1283);

        /// <summary>
        /// Viewing published reports at 1284 and publishing at 1285 are independent flags.
        /// </summary>
        public bool CanViewPublishedReports => GetBooleanValue(1284);

        public bool CanPublishReports => GetBooleanValue(1285);

        public bool AssetId_CanSendReportEmails => GetBooleanValue(652);

        public bool AssetId_OppositionAnalysis => GetBooleanValue(653);

        public bool AssetId_Page_SelectAuditTrail => GetBooleanValue(654);

        public bool AssetId_Page_SelectNotificationTrail => GetBooleanValue(655);

        public bool AssetId_Page_SelectLocks => GetBooleanValue(656);

        public bool AssetId_Page_SecurityRules => GetBooleanValue(657);

        /// <summary>
        /// Subscription flags use 658 to 661, plus 992 for access requests, each read on its own.
        /// </summary>
        public bool AssetId_CanSubscribeToExpiredRolesNotifications => GetBooleanValue(658);

        public bool AssetId_CanSubscribeToNewPersonAddedNotifications => GetBooleanValue(659);

        public bool AssetId_CanSubscribeToPersonFirstTimeLogonNotifications => GetBooleanValue(660);

        public bool AssetId_CanSubscribeToPersonLongTimeLogonNotifications => GetBooleanValue(661);

        public bool CanSubscribeToRequestAccessToPersonNotifications => GetBooleanValue(992);

        public bool AssetId_CanSetupScheduledTasks => GetBooleanValue(662);

        /// <summary>
        /// Two field names for actual RPE at 1198 and 1199, placed among the permission flags but
        /// returned as strings.
        /// </summary>
        public string ActualRPEField1Name => GetStringValue(1198);

        public string ActualRPEField2Name => GetStringValue(1199);

        public bool AssetId_App_CanViewItemsPendingUploadInLocalCache => GetBooleanValue(663);

        public bool AssetId_CanSubscribeToAppAuthenticationFailedNotifications => GetBooleanValue(664);

        public bool AssetId_Menu_Admin => GetBooleanValue(665);

        public bool AssetId_CanAccessAuditData => GetBooleanValue(666);

        public bool AssetId_Page_SystemUtility_BulkPersonUpdate_Education => GetBooleanValue(668);

        /// <summary>
        /// The match view flag is at 957, with timeline rows at 951, the template at 950 and the
        /// event reference at 952 as raw strings. Its menu visibility flag is at 1011.
        /// </summary>
        public bool MatchViewCentre => GetBooleanValue(957);

        public bool AssetId_Page_SystemUtility_BulkPersonUpdate_LoginCredentials => GetBooleanValue(949);

        public string MatchTimelineViewRows => GetStringValue(951);

        public string MatchViewTemplate => GetStringValue(950);

        /// <summary>
        /// The XML arrives as a plain string; this class does not parse it.
        /// </summary>
        public string EventRefXML => GetStringValue(952);

        /// <summary>
        /// Returns what key 1206 holds; this class resolves no connection from it.
        /// </summary>
        public string ConsolidatedExportConnectionStringName => GetStringValue(1206);


        public bool AssetId_Page_SystemUtility_PreferenceManager => GetBooleanValue(672);

        public bool AssetId_Page_SystemUtility_RolePreferenceManager => GetBooleanValue(673);

        public bool AssetId_Menu_AboutOption => GetBooleanValue(674);

        public bool AssetId_Item_WhoIsOnline => GetBooleanValue(675);

        /// <summary>
        /// Active session flags: view all 1261, view own 1262, edit all 1263, edit own 1264.
        /// </summary>
        public bool AssetId_Item_ActiveSessions_View_All => GetBooleanValue(1261);

        public bool AssetId_Item_ActiveSessions_View_Own => GetBooleanValue(1262);

        public bool AssetId_Item_ActiveSessions_EditAll => GetBooleanValue(1263);

        public bool AssetId_Item_ActiveSessions_EditOwn => GetBooleanValue(1264);

        /// <summary>
        /// Import flags at 1265 and 1270, repository username and password at 1217 and 1218, team
        /// names at 1254 and a test type white list at 1275. The strings come back unparsed.
        /// </summary>
        public bool Vald_UseGenericDashBordImport => GetBooleanValue(1265);

        public string ValdRepositoryUserName => GetStringValue(1217);

        public string ValdRepositoryPassword => GetStringValue(1218);

        public bool Vald_UseGenericForceFrameImport => GetBooleanValue(1270);

        public string ValdRepositoryTeamNames => GetStringValue(1254);

        public string Vald_GenericForceFrameImportTestTypeWhiteList => GetStringValue(1275);

        public bool AssetId_CanReceive_AppFirstTimeRunNotifications => GetBooleanValue(676);

        public bool AssetId_CanReceive_AppLargeDownloadNotifications => GetBooleanValue(677);

        /// <summary>
        /// The pending-consent subscription flags for consultations and medical assessments are at
        /// 678 and 679.
        /// </summary>
        public bool AssetId_Can_Subscribe_To_ConsultationAddedPendingConsent => GetBooleanValue(678);

        public bool AssetId_Can_Subscribe_To_MedicalAssessmentAddedPendingConsent => GetBooleanValue(679);

        public bool AssetId_MatchPerformanceAdmin => GetBooleanValue(680);

        /// <summary>
        /// Two near-identical names, viewer at 681 and view at 684, read different keys; choose by
        /// key, not by how the name reads.
        /// </summary>
        public bool AssetId_CanAccessTacticalMatchViewer => GetBooleanValue(681);

        public bool AssetId_TacticalVideo_CanCreatePlaylistsFromVideoFiles => GetBooleanValue(683);

        public bool AssetId_CanAccessTacticalMatchView => GetBooleanValue(684);

        public bool AssetId_CanSeeMatchImportNotifications => GetBooleanValue(685);

        public bool AssetId_CanSeeEncodingCompletedNotifications => GetBooleanValue(686);

        public bool AssetId_CanAccessTacticalSelectEvents => GetBooleanValue(687);

        public bool AssetId_CanAccessTacticalEditPlaylist => GetBooleanValue(688);

        /// <summary>
        /// Tactical video content: access 689, manage 690 and manage players 691.
        /// </summary>
        public bool AssetId_Files_CanAccessVideoContentTactical => GetBooleanValue(689);

        public bool AssetId_Files_CanManageVideoContentTactical => GetBooleanValue(690);

        public bool AssetId_Files_CanManageVideoContentTacticalPlayers => GetBooleanValue(691);

        public bool AssetId_Files_CanAccessMatchScorecardVideo => GetBooleanValue(693);

        /// <summary>
        /// Depth analysis in three groups: athletes 695 to 697, coaches 698 to 700 and umpires 701
        /// to 703, each ordered base, see all, edit all.
        /// </summary>
        public bool AssetId_DepthAnalysis_Athletes => GetBooleanValue(695);

        public bool AssetId_DepthAnalysis_CanSeeAllWithoutAssignment_Athletes => GetBooleanValue(696);

        public bool AssetId_DepthAnalysis_CanEditAllWithoutAssignment_Athletes => GetBooleanValue(697);

        public bool AssetId_DepthAnalysis_Coaches => GetBooleanValue(698);

        public bool AssetId_DepthAnalysis_CanSeeAllWithoutAssignment_Coaches => GetBooleanValue(699);

        public bool AssetId_DepthAnalysis_CanEditAllWithoutAssignment_Coaches => GetBooleanValue(700);

        public bool AssetId_DepthAnalysis_Umpires => GetBooleanValue(701);

        public bool AssetId_DepthAnalysis_CanSeeAllWithoutAssignment_Umpires => GetBooleanValue(702);

        public bool AssetId_DepthAnalysis_CanEditAllWithoutAssignment_Umpires => GetBooleanValue(703);

        public bool AssetId_CanAccessPathways => GetBooleanValue(704);

        public bool AssetId_CanAccessDreamChart => GetBooleanValue(705);

        public bool AssetId_SetupLegalAgreements => GetBooleanValue(706);

        public bool AssetId_CanLogonToDisabledDb => GetBooleanValue(707);

        public bool AssetId_Page_SystemUtility_CollapseOverlappingMemberships => GetBooleanValue(709);

        public bool AssetId_Page_SystemUtility_MergeRoleMembership => GetBooleanValue(710);

        public bool AssetId_Profile_AssessmentsTab_Reports_Configure => GetBooleanValue(711);

        public bool AssetId_Page_SystemUtility_ExtractData => GetBooleanValue(712);

        public bool AssetId_Page_SystemUtility_QueryRunner => GetBooleanValue(713);

        /// <summary>
        /// The manual sync page flags are at 1033 and 1216.
        /// </summary>
        public bool AssetId_Page_OpenField_Manual_Sync => GetBooleanValue(1033);

        public bool AssetId_Page_Vald_Manual_Sync => GetBooleanValue(1216);

        public bool AssetId_Page_EMailSender => GetBooleanValue(715);

        /// <summary>
        /// Medical menu flags use scattered keys, 718 to 730. Each is independent of the others.
        /// </summary>
        public bool AssetId_Menu_Medical => GetBooleanValue(718);

        public bool AssetId_Menu_MedicalPhysio => GetBooleanValue(719);

        public bool AssetId_Medical_CanEditAnyRecord => GetBooleanValue(720);

        public bool AssetId_MedicalConsultations_CanViewDraftsOfOthers => GetBooleanValue(721);

        public bool AssetId_Menu_MedicalMassage => GetBooleanValue(723);

        public bool AssetId_Report_CanSeeMedicalTimelineReport => GetBooleanValue(724);

        public bool AssetId_Menu_MedicalNutrition => GetBooleanValue(725);

        public bool AssetId_Item_AccessNutritionReports => GetBooleanValue(726);

        public bool AssetId_Page_Medical_MergeMedicalEvents => GetBooleanValue(727);

        public bool AssetId_Page_Medical_MergeConsultations => GetBooleanValue(728);

        public bool AssetId_MedicalEnableHistoricDataEntry => GetBooleanValue(729);

        public bool AssetId_Medical_HasOwnMedicalMenu => GetBooleanValue(730);

        public bool AssetId_Item_AccessPsychReports => GetBooleanValue(731);

        public bool AssetId_Item_AccessImmunizations => GetBooleanValue(734);

        public bool AssetId_Item_AccessMedicalAlerts => GetBooleanValue(737);

        public bool AssetId_Applications_EnablePlatforms => GetBooleanValue(738);

        /// <summary>
        /// Six access levels per consultation kind, with level n at base plus n minus 1: S and C
        /// 780, consultation 800, psychologist 810, massage 820, nutrition 830, physio intervention
        /// 840. So massage level 4 reads 823.
        /// </summary>
        public bool AssetId_SAndCConsultLevel1 => GetBooleanValue(780);
        public bool AssetId_SAndCConsultLevel2 => GetBooleanValue(781);
        public bool AssetId_SAndCConsultLevel3 => GetBooleanValue(782);
        public bool AssetId_SAndCConsultLevel4 => GetBooleanValue(783);
        public bool AssetId_SAndCConsultLevel5 => GetBooleanValue(784);
        public bool AssetId_SAndCConsultLevel6 => GetBooleanValue(785);

        public bool AssetId_ConsultationLevel1 => GetBooleanValue(800);
        public bool AssetId_ConsultationLevel2 => GetBooleanValue(801);
        public bool AssetId_ConsultationLevel3 => GetBooleanValue(802);
        public bool AssetId_ConsultationLevel4 => GetBooleanValue(803);
        public bool AssetId_ConsultationLevel5 => GetBooleanValue(804);
        public bool AssetId_ConsultationLevel6 => GetBooleanValue(805);

        public bool AssetId_PsychologistConsult1 => GetBooleanValue(810);
        public bool AssetId_PsychologistConsult2 => GetBooleanValue(811);
        public bool AssetId_PsychologistConsult3 => GetBooleanValue(812);
        public bool AssetId_PsychologistConsult4 => GetBooleanValue(813);
        public bool AssetId_PsychologistConsult5 => GetBooleanValue(814);
        public bool AssetId_PsychologistConsult6 => GetBooleanValue(815);

        public bool AssetId_MassageConsultLevel1 => GetBooleanValue(820);
        public bool AssetId_MassageConsultLevel2 => GetBooleanValue(821);
        public bool AssetId_MassageConsultLevel3 => GetBooleanValue(822);
        public bool AssetId_MassageConsultLevel4 => GetBooleanValue(823);
        public bool AssetId_MassageConsultLevel5 => GetBooleanValue(824);
        public bool AssetId_MassageConsultLevel6 => GetBooleanValue(825);

        public bool AssetId_NutritionConsultLevel1 => GetBooleanValue(830);
        public bool AssetId_NutritionConsultLevel2 => GetBooleanValue(831);
        public bool AssetId_NutritionConsultLevel3 => GetBooleanValue(832);
        public bool AssetId_NutritionConsultLevel4 => GetBooleanValue(833);
        public bool AssetId_NutritionConsultLevel5 => GetBooleanValue(834);
        public bool AssetId_NutritionConsultLevel6 => GetBooleanValue(835);

        public bool AssetId_PhysioInterventionConsultLevel1 => GetBooleanValue(840);
        public bool AssetId_PhysioInterventionConsultLevel2 => GetBooleanValue(841);
        public bool AssetId_PhysioInterventionConsultLevel3 => GetBooleanValue(842);
        public bool AssetId_PhysioInterventionConsultLevel4 => GetBooleanValue(843);
        public bool AssetId_PhysioInterventionConsultLevel5 => GetBooleanValue(844);
        public bool AssetId_PhysioInterventionConsultLevel6 => GetBooleanValue(845);

        /// <summary>
        /// Warning counterparts: the kinds at 800 to 840 add 50 to the access key, so nutrition
        /// level 2 at 831 warns at 881. S and C adds only 10, so 781 warns at 791.
        /// </summary>
        public bool AssetId_SAndCConsultLevel1_WarnIfAccessAndNotConsultant => GetBooleanValue(790);
        public bool AssetId_SAndCConsultLevel2_WarnIfAccessAndNotConsultant => GetBooleanValue(791);
        public bool AssetId_SAndCConsultLevel3_WarnIfAccessAndNotConsultant => GetBooleanValue(792);
        public bool AssetId_SAndCConsultLevel4_WarnIfAccessAndNotConsultant => GetBooleanValue(793);
        public bool AssetId_SAndCConsultLevel5_WarnIfAccessAndNotConsultant => GetBooleanValue(794);
        public bool AssetId_SAndCConsultLevel6_WarnIfAccessAndNotConsultant => GetBooleanValue(795);

        public bool AssetId_ConsultationLevel1_WarnIfAccessAndNotConsultant => GetBooleanValue(850);
        public bool AssetId_ConsultationLevel2_WarnIfAccessAndNotConsultant => GetBooleanValue(851);
        public bool AssetId_ConsultationLevel3_WarnIfAccessAndNotConsultant => GetBooleanValue(852);
        public bool AssetId_ConsultationLevel4_WarnIfAccessAndNotConsultant => GetBooleanValue(853);
        public bool AssetId_ConsultationLevel5_WarnIfAccessAndNotConsultant => GetBooleanValue(854);
        public bool AssetId_ConsultationLevel6_WarnIfAccessAndNotConsultant => GetBooleanValue(855);

        /// <summary>
        /// The psychologist names drop the word Level, like their access flags at 810 to 815, but
        /// follow the plus-50 rule at 860 to 865.
        /// </summary>
        public bool AssetId_PsychologistConsult1_WarnIfAccessAndNotConsultant => GetBooleanValue(860);

        public bool AssetId_PsychologistConsult2_WarnIfAccessAndNotConsultant => GetBooleanValue(861);
        public bool AssetId_PsychologistConsult3_WarnIfAccessAndNotConsultant => GetBooleanValue(862);
        public bool AssetId_PsychologistConsult4_WarnIfAccessAndNotConsultant => GetBooleanValue(863);
        public bool AssetId_PsychologistConsult5_WarnIfAccessAndNotConsultant => GetBooleanValue(864);
        public bool AssetId_PsychologistConsult6_WarnIfAccessAndNotConsultant => GetBooleanValue(865);

        public bool AssetId_MassageConsultLevel1_WarnIfAccessAndNotConsultant => GetBooleanValue(870);
        public bool AssetId_MassageConsultLevel2_WarnIfAccessAndNotConsultant => GetBooleanValue(871);
        public bool AssetId_MassageConsultLevel3_WarnIfAccessAndNotConsultant => GetBooleanValue(872);
        public bool AssetId_MassageConsultLevel4_WarnIfAccessAndNotConsultant => GetBooleanValue(873);
        public bool AssetId_MassageConsultLevel5_WarnIfAccessAndNotConsultant => GetBooleanValue(874);
        public bool AssetId_MassageConsultLevel6_WarnIfAccessAndNotConsultant => GetBooleanValue(875);

        public bool AssetId_NutritionConsultLevel1_WarnIfAccessAndNotConsultant => GetBooleanValue(880);
        public bool AssetId_NutritionConsultLevel2_WarnIfAccessAndNotConsultant => GetBooleanValue(881);
        public bool AssetId_NutritionConsultLevel3_WarnIfAccessAndNotConsultant => GetBooleanValue(882);
        public bool AssetId_NutritionConsultLevel4_WarnIfAccessAndNotConsultant => GetBooleanValue(883);
        public bool AssetId_NutritionConsultLevel5_WarnIfAccessAndNotConsultant => GetBooleanValue(884);
        public bool AssetId_NutritionConsultLevel6_WarnIfAccessAndNotConsultant => GetBooleanValue(885);

        /// <summary>
        /// The last warning group, 890 to 895, pairs with the physio intervention levels at 840 to
        /// 845.
        /// </summary>
        public bool AssetId_PhysioInterventionConsultLevel1_WarnIfAccessAndNotConsultant => GetBooleanValue(890);
        public bool AssetId_PhysioInterventionConsultLevel2_WarnIfAccessAndNotConsultant => GetBooleanValue(891);
        public bool AssetId_PhysioInterventionConsultLevel3_WarnIfAccessAndNotConsultant => GetBooleanValue(892);
        public bool AssetId_PhysioInterventionConsultLevel4_WarnIfAccessAndNotConsultant => GetBooleanValue(893);
        public bool AssetId_PhysioInterventionConsultLevel5_WarnIfAccessAndNotConsultant => GetBooleanValue(894);
        public bool AssetId_PhysioInterventionConsultLevel6_WarnIfAccessAndNotConsultant => GetBooleanValue(895);

        public bool CanAccessAllSettings => GetBooleanValue(900);

        /// <summary>
        /// Planning flags use 901, 902, 903, 905, 907 and 908, each independent.
        /// </summary>
        public bool Planning_ShowExerciseRecords => GetBooleanValue(901);

        public bool Planning_ShowRPESettings => GetBooleanValue(902);

        public bool Planning_Show1RMSettings => GetBooleanValue(903);

        public bool Planning_SupportsCalendarWeekByWeek => GetBooleanValue(905);

        public bool Planning_SupportsCalendarTimeline => GetBooleanValue(907);

        public bool Planning_SupportsCalendarOriginal => GetBooleanValue(908);

        public string App_Name => GetStringValue(909);

        public string Group_ExternalId1_Name => GetStringValue(910);

        public string Group_ExternalId2_Name => GetStringValue(911);

        /// <summary>
        /// The extension white list at 912 and black list at 913 are read separately as raw
        /// strings. This class does not compare them or resolve an extension found in both.
        /// </summary>
        public string StoredFileExtensionWhitelist => GetStringValue(912);

        public string StoredFileExtensionBlacklist => GetStringValue(913);

        public bool AppAllowNotificationsMenuItem => GetBooleanValue(914);

        /// <summary>
        /// The HTML templates at 915, 916 and 944 are returned as stored, with no placeholder
        /// substitution here.
        /// </summary>
        public string NewUserEmailTemplateHtml => GetStringValue(915);

        public string PasswordChangeEmailTemplateHtml => GetStringValue(916);

        public string PasswordResetEmailTemplateHtml => GetStringValue(944);

        /// <summary>
        /// Password policy ints are at 917, 958, 959 and 990. There is no range check, so a stored
        /// 0 comes back as 0.
        /// </summary>
        public int MinimumPasswordLengthChars => GetInt32Value(917);

        public int OldPasswordCountToBlock => GetInt32Value(958);

        public int OldPasswordAgeDaysToBlock => GetInt32Value(959);

        public int PasswordFrequencyDays => GetInt32Value(990);

        public bool NewUserAllowSeePersonExistsWithoutAccess => GetBooleanValue(991);

        /// <summary>
        /// The bowling layout is at 918, with repository and max intensity fields at 919 and 920,
        /// and id lists at 921 to 924 as strings. The max effort layout and field are at 925 and
        /// 926.
        /// </summary>
        public int OpenFieldBowling_LayoutId => GetInt32Value(918);

        public int OpenFieldBowling_RepositoryFieldId => GetInt32Value(919);

        public int OpenFieldBowling_MaxIntensityFieldId => GetInt32Value(920);

        public string OpenFieldBowling_PlayerLoadFieldIds => GetStringValue(921);

        public string OpenFieldBowling_ResultantFieldIds => GetStringValue(922);

        public string OpenFieldBowling_RollFieldIds => GetStringValue(923);

        public string OpenFieldBowling_YawFieldIds => GetStringValue(924);

        public int OpenFieldBowling_MaxEffort_LayoutId => GetInt32Value(925);

        public int OpenFieldBowling_MaxEffort_FieldId => GetInt32Value(926);

        /// <summary>
        /// Two pairs differ only by an underscore: max runup speed reads 1244 and 1246, and max
        /// release speed reads 1245 and 1247. Swapping one name for its twin reads a different
        /// stored value.
        /// </summary>
        public int OpenFieldBowling_MaxRunupSpeedFieldId => GetInt32Value(1244);

        public int OpenFieldBowling_MaxReleaseSpeedFieldId => GetInt32Value(1245);

        public int OpenFieldBowling_MaxRunupSpeed_FieldId => GetInt32Value(1246);

        public int OpenFieldBowling_MaxReleaseSpeed_FieldId => GetInt32Value(1247);

        /// <summary>
        /// The plural names each hold one string; any splitting into several names or passwords is
        /// left to callers.
        /// </summary>
        public string OpenFieldRepositoryUserNames => GetStringValue(927);

        public string OpenFieldRepositoryPasswords => GetStringValue(928);

        public string AssessmentGridInclusionLayoutsAndFields => GetStringValue(936);

        public string AppVideosMenuItemName => GetStringValue(937);

        public bool AssetId_CanReceive_LegacyAppRunNotifications => GetBooleanValue(940);

        /// <summary>
        /// Legacy ids arrive as a string at 941; the test app id is an int at 942.
        /// </summary>
        public string LegacyAppIds => GetStringValue(941);

        public int TestAppDownloadAppId => GetInt32Value(942);

        public string PlanningBallLoadTitle => GetStringValue(943);

        public bool SiteSupportsCalendarItemsLinkingToConsultations => GetBooleanValue(945);

        /// <summary>
        /// The load layout at 946 and its repository field at 947 are read separately.
        /// </summary>
        public int OpenFieldLoad_LayoutId => GetInt32Value(946);

        public int OpenFieldLoad_RepositoryFieldId => GetInt32Value(947);

        public bool AssetId_Match_CanExportTrxFile => GetBooleanValue(948);

        /// <summary>
        /// Runup id lists at 954, 955, 956 and 960 are raw strings.
        /// </summary>
        public string OpenFieldBowling_PlayerRunupDistanceIds => GetStringValue(954);

        public string OpenFieldBowling_PlayerRunupMaxSpeedIds => GetStringValue(955);

        public string OpenFieldBowling_PlayerRunupMeanSpeedIds => GetStringValue(956);

        public string OpenFieldBowling_PlayerRunupSpeedIds => GetStringValue(960);

        public bool AssetId_App_CanExportPlaylist => GetBooleanValue(964);

        public bool App_Has_Assessments_Menu => GetBooleanValue(965);

        public bool AppCanAddConversations => GetBooleanValue(966);

        public bool AppLoadReportsFromAMS => GetBooleanValue(1223);

        /// <summary>
        /// Timeline colours are raw ints at 967 to 976 and 978; the token expiry at 977 sits
        /// between them.
        /// </summary>
        public int MatchCenterTimelineRowBackgroundColor => GetInt32Value(967);

        public int MatchCenterTimelineAltRowBackgroundColor => GetInt32Value(968);

        public int MatchCenterTimelineTitleTextColor => GetInt32Value(969);

        public int MatchCenterTimelineTeamABackgroundColor => GetInt32Value(970);

        public int MatchCenterTimelineTeamBBackgroundColor => GetInt32Value(971);

        public int MatchCenterTimelineHeaderRowBackgroundColor1 => GetInt32Value(972);

        public int MatchCenterTimelineHeaderRowBackgroundColor2 => GetInt32Value(973);

        public int MatchCenterTimelineHeaderRowTextColor => GetInt32Value(974);

        public int MatchCenterTimelineConversationRowBackgroundColor => GetInt32Value(975);

        public int MatchCenterTimelineConversationRowStatBackgroundColor => GetInt32Value(976);

        /// <summary>
        /// Expiry in minutes as a raw int, with no conversion or clamping here.
        /// </summary>
        public int StreamingVideoSasTokenExpiryMinutes => GetInt32Value(977);

        public int MatchCenterTimelineBothTeamsBackgroundColor => GetInt32Value(978);

        public int AppMatchIconStoredFileId => GetInt32Value(979);

        public bool NotificationWriteDebugAudits => GetBooleanValue(980);

        public bool SiteSupportsIWatchWellnessImport => GetBooleanValue(981);

        public bool Planning_ShowBin => GetBooleanValue(983);

        public bool Planning_CanSeeOtherUsersDeletedItems => GetBooleanValue(984);

        public int TacticalVideoDownloadMaxAgeDays => GetInt32Value(985);

        /// <summary>
        /// A percentage returned as an int, with no check that it lies between 0 and 100.
        /// </summary>
        public int TacticalVideoBlobUrlSecondaryPercent => GetInt32Value(986);

        public string OpenFieldBowling_PlayerDeliveryDateTimeUtcIds => GetStringValue(988);

        public int StreamingVideoPreferredTranscoderId => GetInt32Value(993);

        public bool SCExercises_AllowAccessToItemsWhenCanSeeCreator => GetBooleanValue(996);

        /// <summary>
        /// A client id at 999, a secret at 1000, and a data set name and description at 1001 and
        /// 1002, all returned as stored strings.
        /// </summary>
        public string DomoClientId => GetStringValue(999);
        public string DomoClientSecret => GetStringValue(1000);
        public string DomoDataSetName => GetStringValue(1001);
        public string DomoDataSetDescription => GetStringValue(1002);
        public string VisibleConversationSubEntityIds => GetStringValue(1004);

        /// <summary>
        /// The only DateTime property; the store's conversion decides what comes back for an absent
        /// value.
        /// </summary>
        public DateTime DomoMatchDateFrom => GetDateTimeValue(1005);

        /// <summary>
        /// The sub-entity id lists at 1004, 1012 and 1185 are raw strings read independently.
        /// </summary>
        public string AddAccessConversationSubEntityIds => GetStringValue(1012);

        public bool AllowAccessUpdateConversationThreadRating => GetBooleanValue(1008);

        /// <summary>
        /// Returned as a single raw int; nothing here splits it further.
        /// </summary>
        public int ReportEngineFlags => GetInt32Value(1009);

        /// <summary>
        /// Header report ids: profile 1010, opposition analysis 1021 and medical 1015.
        /// </summary>
        public int ProfileHeaderReportId => GetInt32Value(1010);

        public int OppositionAnalysisHeaderReportId => GetInt32Value(1021);

        public bool MatchViewCentreIsVisibleOnMenu => GetBooleanValue(1011);

        public int DomoRecentMatchAgeDays => GetInt32Value(1013);

        public int MedicalHeaderReportId => GetInt32Value(1015);

        public bool AssetId_Groups_AllowMerge => GetBooleanValue(1017);

        public bool SiteSupportsIWatchActivityImport => GetBooleanValue(1018);

        public bool AssetId_SandC_Calendar_Access_EditSessionDateAboutMe => GetBooleanValue(1020);

        public bool AssetId_CanSeePersonPrivateFolder => GetBooleanValue(1022);

        public bool CanRollBackLayouts => GetBooleanValue(1023);

        public bool Planning_SupportsSessionView => GetBooleanValue(1025);

        public bool AssetId_SandC_Calendar_Access_DeleteAboutMe => GetBooleanValue(1026);

        public bool AssetId_SandC_Calendar_Access_DeleteCreated => GetBooleanValue(1027);

        public bool AssetId_SandC_Calendar_Access_DeleteGroup => GetBooleanValue(1028);

        /// <summary>
        /// Sign-in flags: OAuth 1031, local logon first 1259, dark mode 1260 and identity
        /// management 1032.
        /// </summary>
        public bool CanUseOAuth => GetBooleanValue(1031);

        public bool ShowLocalLogonInitially => GetBooleanValue(1259);

        public bool UseDarkModeInLogonPage => GetBooleanValue(1260);

        public bool CanManageOAuthIdentitiesForGroupMembers => GetBooleanValue(1032);

        public bool AssetId_Resources_CanUploadGlobal => GetBooleanValue(1038);

        public bool AssetId_SupportsCopyScheduleItemsFromPreviousTournament => GetBooleanValue(1039);

        public bool AppSupportsSyncAMSCalendarToDeviceCalendar => GetBooleanValue(1040);

        /// <summary>
        /// Ball warm-up label at 1041, planned and actual field lists at 1042 and 1043, and a chart
        /// black list at 1045.
        /// </summary>
        public string LoadPlanner_Ball_WarmUpLabelText => GetStringValue(1041);

        public string LoadPlanner_Ball_PlannedWarmUpAssessmentFields => GetStringValue(1042);

        public string LoadPlanner_Ball_ActualWarmUpAssessmentFields => GetStringValue(1043);

        public string LoadPlanner_Ball_LineChart_AssessmentField_BlackList => GetStringValue(1045);

        public bool AssetId_SandC_ExerciseManagerSupportsVideo => GetBooleanValue(1048);

        /// <summary>
        /// A client id and secret pair at 1062 and 1063, returned as stored.
        /// </summary>
        public string DorlelorComClientId => GetStringValue(1062);

        public string DorlelorComClientSecret => GetStringValue(1063);

        public int LocationSummaryReportLayoutId => GetInt32Value(1064);

        public bool MatchCenterShowSelectVideoFolder => GetBooleanValue(1173);

        /// <summary>
        /// File drop credentials are at 1174 and 1175. Below are user names, passwords and lab
        /// codes at 1180 to 1182, and an address at 1186.
        /// </summary>
        public string CoreTennisFileDropUsername => GetStringValue(1174);

        public string CoreTennisFileDropPassword => GetStringValue(1175);

        public string SonicHealthUserNames => GetStringValue(1180);

        public string SonicHealthPasswords => GetStringValue(1181);

        public string SonicHealthLabCodes => GetStringValue(1182);

        public bool AssetId_SandC_VideoLibrary_AllowEdit => GetBooleanValue(1183);

        public bool TacticalVideoSearchRegionsAsKnownFolders => GetBooleanValue(1184);

        public string AllowEditAnyThreadForConversationSubEntityIds => GetStringValue(1185);

        public string SonicHealthApiUrl => GetStringValue(1186);

        public string SeriesIdWhitelist => GetStringValue(1188);

        /// <summary>
        /// Two more names that differ by one underscore: the max velocity layout at 1189 with its
        /// field at 1190, and a separate field id at 1191.
        /// </summary>
        public int OpenFieldLoad_MaxVelocity_LayoutId => GetInt32Value(1189);

        public int OpenFieldLoad_MaxVelocity_FieldId => GetInt32Value(1190);

        public int OpenFieldLoad_MaxVelocityFieldId => GetInt32Value(1191);

        public int MatchCenterIcon => GetInt32Value(1192);

        public string MatchCenterGroupTabTitle => GetStringValue(1193);

        /// <summary>
        /// The entity type at 1171 is the key right after the hundred reporting name slots; the
        /// video folder layout follows at 1172.
        /// </summary>
        public int MatchCenterConversationSelectionEntityType => GetInt32Value(1171);

        public int MatchCenterVideoFolderConversationLayoutId => GetInt32Value(1172);

        /// <summary>
        /// The type of the second group external id is an int at 1210; its name is at 911.
        /// </summary>
        public int Group_ExternalId2_Type => GetInt32Value(1210);

        public string PersonSessionIsCompleteLabelText => GetStringValue(1211);

        /// <summary>
        /// The layouts flag at 1212 and the web and app layout ids at 1213 and 1214 are read
        /// independently.
        /// </summary>
        public bool SiteSupportsCalendarItemLayouts => GetBooleanValue(1212);

        public int WebCalendarItemLayoutId => GetInt32Value(1213);

        public int AppCalendarItemLayoutId => GetInt32Value(1214);

        public bool EnableNotificationBadges => GetBooleanValue(1215);

        /// <summary>
        /// Max age days at 1219, delete-old flag at 1220 and layout at 1221.
        /// </summary>
        public int SonicHealthMaxAgeDays => GetInt32Value(1219);

        public bool SonicHealthDeleteOldFiles => GetBooleanValue(1220);

        public int SonicHealthLayoutId => GetInt32Value(1221);

        /// <summary>
        /// Import addresses at 1222, drop point at 1227, and folder create and delete day counts at
        /// 1229 and 1230, all raw.
        /// </summary>
        public string XYVideoImportCloudUrls => GetStringValue(1222);

        public string VideoDropPointCloudUrl => GetStringValue(1227);

        /// <summary>
        /// The supported date formats arrive as one unparsed string.
        /// </summary>
        public string NewUserDateParserSupportedFormats => GetStringValue(1228);

        public int XYVideoImportCreateFoldersForNDaysAgo => GetInt32Value(1229);

        public int XYVideoImportDeleteFoldersForNDaysAgo => GetInt32Value(1230);

        /// <summary>
        /// A custom colours flag at 1235 and four colour ints at 1236 to 1239; the colours are read
        /// whether or not the flag is true.
        /// </summary>
        public bool DefaultAppCalendarGroupHeaderUseCustomColors => GetBooleanValue(1235);

        public int DefaultAppCalendarGroupHeaderTextColor => GetInt32Value(1236);

        public int DefaultAppCalendarGroupHeaderBackgroundColor => GetInt32Value(1237);

        public int DefaultAppCalendarGroupHeaderTodayTextColor => GetInt32Value(1238);

        public int DefaultAppCalendarGroupHeaderTodayBackgroundColor => GetInt32Value(1239);

        /// <summary>
        /// An amount in GB as a raw int, with no unit conversion.
        /// </summary>
        public int XYVideoImportMaxGBToTransfer => GetInt32Value(1252);

        public bool AppSupportsBiometricAuthentication => GetBooleanValue(1253);
        /// <summary>
        /// The selection thresholds at 1255 to 1257 are raw ints; zero or negative values pass
        /// through.
        /// </summary>
        public int SelectAssessmentRemainingItemsThreshold => GetInt32Value(1255);
        public int SelectAssessmentDateStepSizeDays => GetInt32Value(1256);
        public int SelectAssessmentTopN => GetInt32Value(1257);
        public bool PlanningCalendarPlannedRPEUseCodeText => GetBooleanValue(1271);
        public bool PlanningGroupCalendarShowPlannedRPE => GetBooleanValue(1272);

        /// <summary>
        /// The palette definitions at 1273 are one raw string; the setup flag at 1274 is separate.
        /// </summary>
        public string ChartPalettes => GetStringValue(1273);

        public bool CanSetupPalettes => GetBooleanValue(1274);

        public bool AllowLocalUserAccount => GetBooleanValue(1276);

        public bool AssetId_Item_GroupAccessHistory => GetBooleanValue(1277);

        public bool AppCalendarWeeklyCalendarItemsVisible => GetBooleanValue(1278);

        /// <summary>
        /// Offline allowed minutes at 1288 and log-out minutes at 1289 are independent ints;
        /// nothing here checks their relative order.
        /// </summary>
        public int AppOfflineAllowedMinutes => GetInt32Value(1288);

        public int AppOfflineLogOutMinutes => GetInt32Value(1289);

        public int RecentMatchesOnlyMonths => GetInt32Value(1290);

        public bool ExcludeInjuryOnsetDayInInjuryStats => GetBooleanValue(1291);

        public bool AssetId_Item_AppActivity => GetBooleanValue(1292);

        public string HealthKitExcludeDeviceNames => GetStringValue(1293);

        /// <summary>
        /// The other-region view flags for group calendars at 1294 and calendars at 1295 are
        /// independent.
        /// </summary>
        public bool AssetId_GroupCalendars_OtherRegionViewGroupAccess => GetBooleanValue(1294);

        public bool AssetId_Calendars_OtherRegionViewGroupAccess => GetBooleanValue(1295);

        /// <summary>
        /// Restrictions: support flag 1296, captions 1297, field ids 1299 and text field ids 1300.
        /// The three strings are unparsed, and nothing here checks that they list the same number
        /// of entries.
        /// </summary>
        public bool GISCurrentRestrictionsSupported => GetBooleanValue(1296);

        public string GISCurrentRestrictionsCaptions => GetStringValue(1297);

        public string GISCurrentRestrictionsFieldIds => GetStringValue(1299);

        public string GISCurrentRestrictionsTextFieldIds => GetStringValue(1300);

        /// <summary>
        /// The last two flags are at 1301 and 1302. A new setting needs a key used nowhere above,
        /// since a reused key makes two properties return the same value.
        /// </summary>
        public bool GISSupportsRegion => GetBooleanValue(1301);

        public bool GISSupportsGroupT20Domestic => GetBooleanValue(1302);

        #endregion
    }
}

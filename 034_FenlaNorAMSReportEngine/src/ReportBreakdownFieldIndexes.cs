namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Metadata field indexes of the AppActivity breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AppActivityFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AppActivityBreakdownType
	{
		AppActivityId = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldAppActivity,
		RoleMembershipId = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldRoleMembership,
		DateTimeUpdatedUtc = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDateTimeUpdatedUtc,
		DateTimeCreatedUtc = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDateTimeCreatedUtc,
		DeviceString = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceString,
		DeviceOSVersion = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceOSVersion,
		DeviceType = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceType,
		AppVersion = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldAppVersion,
		IPAddress = (int)FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldIPAddress,
	}

	/// <summary>
	/// Metadata field indexes of the Assessment breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AssessmentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AssessmentBreakdownType
	{
		Id = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTest,
		Template = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTestTemplate,
		Athlete = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldAthlete,
		Creator = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldCreator,
		Modifier = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldModifiedBy,
		Date = (int)FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTestDate,
	}

	/// <summary>
	/// Metadata field indexes of the Audit breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AuditFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AuditBreakdownType
	{
		AuditId = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldAudit,
		Person = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldPerson,
		AuditDate = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldDateTime,
		Role = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldRole,
		Region = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldRegion,
		KeyValue1 = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldKeyValue1,
		KeyValue2 = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldKeyValue2,
		Action = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldAction,
		IPAddress = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldIPAddress,
		Notes = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldText,
		Type = (int)FenlaNor.AMS.Metadata.AuditFieldIndex.fldAction,
	}

	/// <summary>
	/// Metadata field indexes of the Club breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.ClubFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ClubBreakdownType
	{
		Id = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldClub,
		Name = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldName,
		CoachId = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCoach,
		Code = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCode,
		CountryId = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCountry,
		NickName = (int)DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldNickName,
	}

	/// <summary>
	/// Metadata field indexes of the Code breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.CodeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum CodeBreakdownType
	{
		CodeTypeId = (int)FenlaNor.AMS.Metadata.CodeFieldIndex.fldCodeType,
		CodeId = (int)FenlaNor.AMS.Metadata.CodeFieldIndex.fldCode,
		Text = (int)FenlaNor.AMS.Metadata.CodeFieldIndex.fldText,
		Description = (int)FenlaNor.AMS.Metadata.CodeFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the CodeType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.CodeTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum CodeTypeBreakdownType
	{
		CodeTypeId = (int)FenlaNor.AMS.Metadata.CodeTypeFieldIndex.fldCodeType,
		Description = (int)FenlaNor.AMS.Metadata.CodeTypeFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the Consultation breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConsultationFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConsultationBreakdownType
	{
		ConsultationId = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultation,
		AssessmentLayout = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldLayout,
		MedicalEventId = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldMedicalEvent,
		Person = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldPerson,
		Creator = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldCreatedBy,
		Modifier = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldUpdatedBy,
		Consultant = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultant,
		Date = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateConsulted,
		InjuryCodeId = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldInjuryCode,
		DateCreated = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateCreated,
		DateModified = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateUpdated,
		ConsultationType = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultationType,
		ConsultationMedicalType = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultationMedicalType,
		InjuryStatusCodeId = (int)FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldInjuryStatus,
	}

	/// <summary>
	/// Metadata field indexes of the Conversation breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationBreakdownType
	{
		ConversationId = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldId,
		EntityType = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldEntityType,
		EntityId = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldEntityId,
		SubEntity = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldSubEntityId,
		Text = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldText,
		DateCreated = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldDateCreatedUtc,
		DateModified = (int)FenlaNor.AMS.Metadata.ConversationFieldIndex.fldDateModifiedUtc,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationLayout breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationLayoutBreakdownType
	{
		ConversationLayoutId = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldId,
		Title = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTitle,
		SortOrder = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldSortOrder,
		FilterTitle = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldFilterTitle,
		RatingCodeTypeId = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldRatingCodeTypeId,
		RatingCodeTypeId2 = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldRatingCodeTypeId2,
		TriggerCodeTypeId = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTriggerCodeTypeId,
		TriggerCodeTypeId2 = (int)FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTriggerCodeTypeId2,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThread breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadBreakdownType
	{
		TrxId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTrxId,
		ConversationThreadId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldId,
		ConversationId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldConversationId,
		Text = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldText,
		DateCreated = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldDateCreatedUtc,
		DateModified = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldDateModifiedUtc,
		RatingId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldRating,
		RatingId2 = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldRating2,
		TriggerAreaId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTriggerAreaId,
		TriggerAreaId2 = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTriggerAreaId2,
		MatchId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMatchId,
		CallNumber = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldCallNumber,
		TeamBattingId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTeamBatting,
		InningId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldInning,
		Period = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldPeriod,
		MarkIn = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkInMillisecs,
		Mark = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkMillisecs,
		MarkOut = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkOutMillisecs,
		MarkRaw = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkRawMillisecs,
		Angle = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldAngle,
		UserId = (int)FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldModifiedBy,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThreadComment breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadCommentBreakdownType
	{
		ConversationThreadCommentId = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldId,
		ConversationThreadId = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldParentThreadId,
		Text = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldText,
		Creator = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldCreator,
		ModifiedBy = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldModifiedBy,
		DateCreated = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldDateCreatedUtc,
		DateModified = (int)FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldDateModifiedUtc,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThreadRole breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadRoleBreakdownType
	{
		ThreadId = (int)FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldThreadId,
		RoleType = (int)FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldRoleTypeId,
		Person = (int)FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldPersonId,
	}

	/// <summary>
	/// Metadata field indexes of the Group breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.GroupFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum GroupBreakdownType
	{
		Id = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldGroup,
		Region = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldRegion,
		ExternalId2 = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldExternalId2,
		Name = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDescription,
		DateCreated = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateCreatedUTC,
		Creator = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldCreator,
		DateModified = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateModifiedUTC,
		Modifier = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldModifiedBy,
		DateStart = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateEnd,
		ImageId = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldImage,
		ExternalId1 = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldExternalId1,
		DateCutOff = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateCutOff,
		GroupType = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldGroupType,
		IsActive = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsActive,
		IsPrivate = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsPrivate,
		IsVisibleOnlyToMembers = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsVisibleOnlyToMembers,
		IsVisibleToAthletes = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsVisibleToAthletes,
		LevelId = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldLevel,
		Location = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldLocation,
		ParentGroupId = (int)FenlaNor.AMS.Metadata.GroupFieldIndex.fldParentGroupId,
	}

	/// <summary>
	/// Metadata field indexes of the Layout breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.LayoutFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum LayoutBreakdownType
	{
		Id = (int)FenlaNor.AMS.Metadata.LayoutFieldIndex.fldLayout,
		LayoutName = (int)FenlaNor.AMS.Metadata.LayoutFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the Match breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.MatchFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum MatchBreakdownType
	{
		MatchId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatch,
		Date = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatchDate,
		SeasonId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldSeason,
		SeriesId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldSeries,
		VenueId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVenue,
		TeamAId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldTeamA,
		TeamBId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldTeamB,
		OfficialId1 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial1,
		OfficialId2 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial2,
		OfficialId3 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial3,
		OfficialId4 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial4,
		OfficialId5 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial5,
		OfficialId6 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial6,
		VideoOfficialId1 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVideoOfficial,
		VideoOfficialId2 = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVideoOfficial2,
		CallType = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCallType,
		PoolId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldPool,
		RoundId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldRound,
		CuratorRoleMembershipId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCurator,
		CoderRoleMembershipId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCoder,
		ReviewerRoleMembershipId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldReviewer,
		GroundConditionId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldGroundCondition,
		GroundCondition2Id = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldGroundCondition2,
		WeatherConditionId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWeatherCondition,
		WeatherCondition2Id = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWeatherCondition2,
		WindConditionId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWindCondition,
		WindCondition2Id = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWindCondition2,
		MatchLengthId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatchLength,
		BallTypeId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldBallType,
		DayNight = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldDayNight,
		MatchResultTextId = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldResult,
		TrxCountSummary = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldStandardTrxCount,
		TrxCountOvercodeSummary = (int)DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOvercodeTrxCount,
	}

	/// <summary>
	/// Metadata field indexes of the MatchDate breakdown, a value the resolver derives rather than a
	/// stored record, numbered in the order its items are listed.
	/// </summary>
	public enum MatchDateBreakdownType
	{
		Date = 0,
		DateEnd = 1,
	}

	/// <summary>
	/// Metadata field indexes of the MedicalEvent breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.MedicalEventFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum MedicalEventBreakdownType
	{
		MedicalEventId = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMedicalEvent,
		AssessmentLayout = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldLayout,
		Player = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldPerson,
		Creator = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldCreator,
		Modifier = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldLastUpdator,
		InjuryCode = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInjuryCode,
		Date = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInjuryDateTime,
		DateCreated = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldDateCreated,
		DateModified = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldDateLastUpdated,
		MonitorStatus = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMonitorInjuryStatus,
		MatchId = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMatch,
		TeamBattingId = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldTeamBatting,
		Inning = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInning,
		Over = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldOver,
		Ball = (int)FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldBall,
	}

	/// <summary>
	/// Metadata field indexes of the MedicalEventCategory1 breakdown, a value the resolver derives rather than a
	/// stored record, numbered in the order its items are listed.
	/// </summary>
	public enum MedicalEventCategory1BreakdownType
	{
		Category1Id = 0,
		Text = 1,
		Description = 2,
	}

	/// <summary>
	/// Metadata field indexes of the MedicalEventCategory2 breakdown, a value the resolver derives rather than a
	/// stored record, numbered in the order its items are listed.
	/// </summary>
	public enum MedicalEventCategory2BreakdownType
	{
		Category2Id = 0,
		Text = 1,
		Description = 2,
	}

	/// <summary>
	/// Metadata field indexes of the MedicalEventCategory3 breakdown, a value the resolver derives rather than a
	/// stored record, numbered in the order its items are listed.
	/// </summary>
	public enum MedicalEventCategory3BreakdownType
	{
		Category3Id = 0,
		Text = 1,
		Description = 2,
	}

	/// <summary>
	/// Metadata field indexes of the Person breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.PersonFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum PersonBreakdownType
	{
		Dob = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldDOB,
		Id = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPerson,
		GAPlayerId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisPlayerId,
		GACoachId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisCoachId,
		GAOfficialId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisOfficialId,
		GAPersonId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisPersonId,
		LastName = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastName,
		FirstName = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldFirstName,
		Initials = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldInitials,
		Title = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldTitleCode,
		OtherNames = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldOtherNames,
		KnownAs = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldKnownAs,
		FirstNameAlias = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldFirstNameAlias,
		LastNameAlias = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastNameAlias,
		Email = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmail,
		Email2 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmail2,
		Gender = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldGender,
		MaritalStatus = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldMaritalStatus,
		IsActive = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldIsActive,
		MedicalConsentUntilDate = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldMedicalConsentUntil,
		Username = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldUsername,
		ActivityDate = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastLogon,
		InternationalSMS = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldInternationalSMS,
		TelephoneHome = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneHome,
		TelephoneHome2 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneHome2,
		TelephoneMobile = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneMobile,
		TelephoneWork = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneWork,
		ResidentialLine1 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialLine1,
		ResidentialLine2 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialLine2,
		ResidentialCity = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialSuburb,
		ResidentialState = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialState,
		ResidentialPostCode = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialPostcode,
		ResidentialCountry = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialCountry,
		PostalLine1 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalLine1,
		PostalLine2 = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalLine2,
		PostalCity = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalSuburb,
		PostalState = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalState,
		PostalPostCode = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalPostcode,
		PostalCountry = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalCountry,
		EmergencyContactName = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyContact,
		EmergencyContactRelationship = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyRelationship,
		EmergencyContactEmail = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyEMail,
		EmergencyContactHome = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneHome,
		EmergencyContactMobile = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneMobile,
		EmergencyContactWork = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneWork,
		EthnicOrigin = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldEthnicOrigin,
		UseResidentialForPostal = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldUseResidentialForPostal,
		ActivityTimeZoneOffsetMinutes = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes,
		PortraitImageId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPortraitFileId,
		PortraitSquareImageId = (int)FenlaNor.AMS.Metadata.PersonFieldIndex.fldPortraitSquareFileId,
	}

	/// <summary>
	/// Metadata field indexes of the Player breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.PlayerFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum PlayerBreakdownType
	{
		Id = (int)DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldPlayer,
		LastName = (int)DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldSurname,
		OtherNames = (int)DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldOtherNames,
		Initials = (int)DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldInitials,
		NickName = (int)DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldNickName,
	}

	/// <summary>
	/// Metadata field indexes of the QualifierValue breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum QualifierValueBreakdownType
	{
		Qualifier = (int)DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldQualifier,
		Value = (int)DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldValue,
		ActiveFlag = (int)DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldActiveFlag,
		Description = (int)DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the Region breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RegionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RegionBreakdownType
	{
		RegionId = (int)FenlaNor.AMS.Metadata.RegionFieldIndex.fldRegion,
		Description = (int)FenlaNor.AMS.Metadata.RegionFieldIndex.fldText,
	}

	/// <summary>
	/// Metadata field indexes of the Role breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RoleFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RoleBreakdownType
	{
		RoleId = (int)FenlaNor.AMS.Metadata.RoleFieldIndex.fldRole,
		RoleName = (int)FenlaNor.AMS.Metadata.RoleFieldIndex.fldName,
		NamePlural = (int)FenlaNor.AMS.Metadata.RoleFieldIndex.fldNamePlural,
		RoleType = (int)FenlaNor.AMS.Metadata.RoleFieldIndex.fldRoleType,
	}

	/// <summary>
	/// Metadata field indexes of the RoleMembership breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RoleMemberFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RoleMembershipBreakdownType
	{
		RoleMembershipId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldId,
		PersonId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldPerson,
		CreatorId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldCreator,
		ModifierId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldModifiedBy,
		DateStart = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateEnd,
		RoleId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldRole,
		RegionId = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldRegion,
		DateCreated = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateCreatedUTC,
		DateModified = (int)FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateModifiedUTC,
	}

	/// <summary>
	/// Metadata field indexes of the SCEntitySessionExercise breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCEntitySessionExerciseBreakdownType
	{
		PersonSessionId = (int)FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex.fldPersonSessionId,
		ExerciseLinkId = (int)FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex.fldExerciseId,
	}

	/// <summary>
	/// Metadata field indexes of the SCExercise breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCExerciseFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCExerciseBreakdownType
	{
		ExerciseId = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldExerciseId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldCreator,
		DateCreatedUtc = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDateCreatedUtc,
		DateModifiedUtc = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDateModifiedUtc,
		Description = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDescription,
		HasColumnSettings = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldHasColumnSettings,
		ImageId0 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId0,
		ImageId1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId1,
		ImageId2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId2,
		ImageId3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId3,
		ImageId4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId4,
		ImageId5 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId5,
		ImageId6 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId6,
		ImageId7 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId7,
		ImageId8 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId8,
		ImageId9 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId9,
		ImageMaxHeight = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageMaxHeight,
		ImageMaxWidth = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageMaxWidth,
		ImageTextId0 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId0,
		ImageTextId1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId1,
		ImageTextId2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId2,
		ImageTextId3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId3,
		ImageTextId4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId4,
		ImageTextId5 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId5,
		ImageTextId6 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId6,
		ImageTextId7 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId7,
		ImageTextId8 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId8,
		ImageTextId9 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId9,
		ItemDate = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldItemDate,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldModifiedBy,
		ShowCustomColumn = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowCustomColumn,
		ShowDistance = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowDistance,
		ShowExerciseDetails = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowExerciseDetails,
		ShowLoad = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowLoad,
		ShowRecoveryTime = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowRecoveryTime,
		ShowReps = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowReps,
		ShowSets = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowSets,
		ShowSuperSets = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowSuperSet,
		ShowTempo = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowTempo,
		ShowTime = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowTime,
		ShowUrl = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowUrl,
		ShowDescription = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowDescription,
		Step0 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep0,
		Step0Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep0Heading,
		Step1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep1,
		Step1Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep1Heading,
		Step2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep2,
		Step2Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep2Heading,
		Step3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep3,
		Step3Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep3Heading,
		Step4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep4,
		Step4Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep4Heading,
		Step5 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep5,
		Step5Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep5Heading,
		Step6 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep6,
		Step6Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep6Heading,
		Step7 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep7,
		Step7Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep7Heading,
		Step8 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep8,
		Step8Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep8Heading,
		Step9 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep9,
		Step9Heading = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep9Heading,
		SummaryImageId = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldSummaryImageId,
		ThumbnailId = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldThumbnailId,
		Title = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldTitle,
		VideoId1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId,
		VideoId2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId2,
		VideoId3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId3,
		VideoId4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId4,
		VideoName1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName1,
		VideoName2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName2,
		VideoName3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName3,
		VideoName4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName4,
		VideoType = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoType,
		VideoUrl1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl1,
		VideoUrl2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl2,
		VideoUrl3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl3,
		VideoUrl4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl4,
		VideoUrlName1 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName1,
		VideoUrlName2 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName2,
		VideoUrlName3 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName3,
		VideoUrlName4 = (int)FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName4,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonProgram breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonProgramBreakdownType
	{
		PersonProgramId = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldPersonProgramId,
		Person = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldPersonId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldCreatedById,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldUpdatedById,
		ProgramId = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldProgramId,
		TypeId = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldProgramType,
		Name = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDescription,
		DateStart = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonSession breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonSessionBreakdownType
	{
		Id = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonSessionId,
		SessionId = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldSessionId,
		Person = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonId,
		Creator = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldCreatedById,
		Modifier = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldUpdatedById,
		Date = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateSession,
		DateEnd = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateSessionEnd,
		PersonWeekId = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonWeekId,
		TypeId = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldProgramType,
		Name = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDescription,
		Location = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldLocation,
		LocationId = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldLocationId,
		TimeMinutes = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldTimeMinutes,
		ActualTimeMinutes = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldActualTimeMinutes,
		Distance = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDistance,
		KgRPE = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPredictedRPE,
		ActualKgRPE = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldActualRPE,
		PlannedBalls = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPlannedBalls,
		CustomHeading = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldCustomHeading,
		IsComplete = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldIsComplete,
		IsNotComplete = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldIsNotComplete,
		DateCreated = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateCreated,
		DateModified = (int)FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateUpdated,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonWeek breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonWeekBreakdownType
	{
		PersonWeekId = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonWeekId,
		Person = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldCreatedById,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldUpdatedById,
		PersonProgramId = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonProgramId,
		Name = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDescription,
		DateStart = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the SCProgram breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCProgramFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCProgramBreakdownType
	{
		ProgramId = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldProgramId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldCreatedById,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldUpdatedById,
		TypeId = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldProgramType,
		Name = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the SCSession breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCSessionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCSessionBreakdownType
	{
		SessionId = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldSessionId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldCreatedById,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldUpdatedById,
		WeekId = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldWeekId,
		TypeId = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldProgramType,
		Name = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDescription,
		CustomHeading = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldCustomHeading,
		TimeMinutes = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldTimeMinutes,
		Distance = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDistance,
		KgRPE = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldPredictedRPE,
		DayIntoWeek1 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek1,
		DayIntoWeek2 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek2,
		DayIntoWeek3 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek3,
		DayIntoWeek4 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek4,
		DayIntoWeek5 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek5,
		DayIntoWeek6 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek6,
		DayIntoWeek7 = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek7,
		TimeOfDay = (int)FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldTimeOfDay,
	}

	/// <summary>
	/// Metadata field indexes of the SCSessionElement breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCSessionElementFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCSessionElementBreakdownType
	{
		SessionElementId = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSessionElementId,
		SessionId = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSessionId,
		Description = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDescription,
		Distance1 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance,
		Distance1Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistanceText,
		Distance2 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance2,
		Distance2Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance2Text,
		Distance3 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance3,
		Distance3Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance3Text,
		Distance4 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance4,
		Distance4Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance4Text,
		Distance5 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance5,
		Distance5Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance5Text,
		Intensity = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldIntensity,
		Load1 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad,
		Load1Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoadText,
		Load2 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad2,
		Load2Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad2Text,
		Load3 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad3,
		Load3Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad3Text,
		Load4 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad4,
		Load4Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad4Text,
		Load5 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad5,
		Load5Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad5Text,
		Loading1 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading1,
		Loading2 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading2,
		Loading3 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading3,
		Loading4 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading4,
		Loading5 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading5,
		Name = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldName,
		RecoveryTime = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldRecoveryTime,
		RecoveryTimeText = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldRecoveryTimeText,
		Reps1 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps1,
		Reps1Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps1Text,
		Reps2 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps2,
		Reps2Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps2Text,
		Reps3 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps3,
		Reps3Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps3Text,
		Reps4 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps4,
		Reps4Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps4Text,
		Reps5 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps5,
		Reps5Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps5Text,
		Sets = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSets,
		SortOrder = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSortOrder,
		SuperSetText = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSuperSetText,
		Tempo = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTempo,
		Time1 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime,
		Time1Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTimeText,
		Time2 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime2,
		Time2Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime2Text,
		Time3 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime3,
		Time3Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime3Text,
		Time4 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime4,
		Time4Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime4Text,
		Time5 = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime5,
		Time5Text = (int)FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime5Text,
	}

	/// <summary>
	/// Metadata field indexes of the SCType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCTypeBreakdownType
	{
		TypeId = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldTypeId,
		Name = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldName,
		MasterType = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldMasterType,
		ColorVivid = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorVivid,
		ColorPastel = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorPastel,
		ColorForecolorVivid = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorForecolorVivid,
		ColorForecolorPastel = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorForecolorPastel,
		GroupBackgroundColor = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupBackgroundColor,
		GroupBackgroundColorPastelized = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupBackgroundColorPastelized,
		GroupForegroundColor = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupForegroundColor,
		GroupForegroundColorPastelized = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupForegroundColorPastelized,
		SortOrder = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldSortOrder,
		HideLoad = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHideLoad,
		ImageId = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldImage,
		HasIsNotComplete = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHasIsNotComplete,
		HasIsComplete = (int)FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHasIsComplete,
	}

	/// <summary>
	/// Metadata field indexes of the SCWeek breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCWeekFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCWeekBreakdownType
	{
		WeekId = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldWeekId,
		CreatorId = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldCreatedById,
		ModifierId = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldUpdatedById,
		ProgramId = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldProgramId,
		Name = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldName,
		Description = (int)FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the ScheduleItem breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ScheduleItemBreakdownType
	{
		Id = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldPersonScheduleItem,
		Person = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldPerson,
		Creator = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldCreatedBy,
		Modifier = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldModifiedBy,
		DateStart = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateEnd,
		Type = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldType,
		Name = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldName,
		Location = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldLocation,
		Notes = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldNotes,
		DateCreated = (int)FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateCreatedUTC,
	}

	/// <summary>
	/// Metadata field indexes of the Season breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.SeasonFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SeasonBreakdownType
	{
		Id = (int)DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldSeason,
		Name = (int)DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldName,
		DateStart = (int)DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldDateStart,
		DateEnd = (int)DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the Series breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.SeriesFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SeriesBreakdownType
	{
		Id = (int)DalneTor.GameAnalysis.Metadata.SeriesFieldIndex.fldSeries,
		Name = (int)DalneTor.GameAnalysis.Metadata.SeriesFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the StatType breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum StatTypeBreakdownType
	{
		Code = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldStatType,
		AcquisitionType = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAcquisitionType,
		ActiveFlag = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldActiveFlag,
		AllowsUnknownPlayer = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAllowsUnknownPlayer,
		AntiStatType = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAntiStatType,
		CallLevel = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldCallLevel,
		CallNumber = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldCallNumber,
		ContinuityEndMask = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldContinuityEndMask,
		ContinuityStartMask = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldContinuityStartMask,
		Description = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldDescription,
		IsAntiStat = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldIsAntiStat,
		LeadInMillisecs = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldLeadInMillisecs,
		LeadOutMillisecs = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldLeadOutMillisecs,
		PlaylistBackColorArgb = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPlaylistBackColorArgb,
		PlaylistForeColorArgb = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPlaylistForeColorArgb,
		Points = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPoints,
		PossessionAction = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPossessionAction,
		Qualifier2 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier2,
		Qualifier3 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier3,
		Qualifier4 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier4,
		Qualifier5 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier5,
		Qualifier6 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier6,
		Qualifier7 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier7,
		Qualifier8 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier8,
		Qualifier9 = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier9,
		RequiresDistance = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresDistance,
		RequiresElapsedMillisecs = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresElapsedMillisecs,
		RequiresFreeReason = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresFreeReason,
		RequiresOfficial = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOfficial,
		RequiresOpposition = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOpposition,
		RequiresOppositionPlayer = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOppositionPlayer,
		RequiresPlayer = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresPlayer,
		RequiresPositionCode = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresPositionCode,
		RequiresTackle = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresTackle,
		RequiresTeam = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresTeam,
		RequiresZone = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresZone,
		SortOrder = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldSortOrder,
		SummaryLevel = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldSummaryLevel,
		TimelineBackColorArgb = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldTimelineBackColorArgb,
		TimelineForeColorArgb = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldTimelineForeColorArgb,
		Visible = (int)DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldVisible,
	}

	/// <summary>
	/// Metadata field indexes of the StoredFile breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.StoredFileFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum StoredFileBreakdownType
	{
		StoredFileId = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFile,
		CreatorId = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldCreator,
		ModifierId = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldModifiedBy,
		Date = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldResourceDate,
		ThumbnailId = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldThumbnailId,
		Name = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFilename,
		Size = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFileSize,
		IsSensitive = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldIsSensitive,
		DateModified = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateModifiedUTC,
		DateUploadStarted = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadStartedUTC,
		DateUploaded = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadedUTC,
		DateUploadFailed = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadFailedUTC,
		DateEncodingStarted = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodingStartedUTC,
		DateEncoded = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodedUTC,
		DateEncodingFailed = (int)FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodingFailedUTC,
		ParentFolderPath = 31 + 0,
	}

	/// <summary>
	/// Metadata field indexes of the Tournament breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.TournamentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TournamentBreakdownType
	{
		TournamentId = (int)FenlaNor.AMS.Metadata.TournamentFieldIndex.fldTournament,
		TournamentTypeId = (int)FenlaNor.AMS.Metadata.TournamentFieldIndex.fldTournamentType,
		DateStart = (int)FenlaNor.AMS.Metadata.TournamentFieldIndex.fldDateStart,
		DateEnd = (int)FenlaNor.AMS.Metadata.TournamentFieldIndex.fldDateEnd,
		Name = (int)FenlaNor.AMS.Metadata.TournamentFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the TournamentType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.TournamentTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TournamentTypeBreakdownType
	{
		TournamentTypeId = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldTournamentTypeId,
		Name = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldName,
		BackgroundColor = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldColor,
		GroupBackgroundColor = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldColor2,
		ForegroundColor = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldForeColor,
		GroupForegroundColor = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldForeColor2,
		WildcardApplicationCutoffDays = (int)FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldWildcardCutoffDays,
	}

	/// <summary>
	/// Metadata field indexes of the Trx breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.TrxFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TrxBreakdownType
	{
		MatchId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldMatch,
		CallNumber = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldCallNumber,
		TrxId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldId,
		ClubId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldClub,
		StatType = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldTrxType,
		PlayerId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldPlayer,
		OfficialId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldOfficial,
		FreeReason = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldFreeReason,
		ZoneId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldZone,
		MilliSecs = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldMilliSecs,
		EndMillisecs = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldEndMillisecs,
		GameMilliSecs = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldGameMilliSecs,
		PeriodId = (int)DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldPeriod,
	}

	/// <summary>
	/// Metadata field indexes of the TrxCricket breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TrxCricketBreakdownType
	{
		MatchId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldMatch,
		TeamBattingId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTeamBatting,
		InningId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldInning,
		TrxId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldId,
		TrxTypeId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTrxTypeId,
		StrikerId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldStriker,
		TeamBowlingId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTeamBowling,
		NonStrikerId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldNonStriker,
		BowlerId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldBowler,
		Fielder1Id = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder,
		Fielder2Id = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder2,
		Fielder3Id = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder3,
		Fielder4Id = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder4,
		Fielder5Id = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder5,
		OfficialId = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldOfficial,
		Over = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldOver,
		BallsInOver = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldBallInOver,
		FairBallsInOver = (int)DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFairBallInOver,
	}

	/// <summary>
	/// Metadata field indexes of the Type breakdown, a value the resolver derives rather than a
	/// stored record, numbered in the order its items are listed.
	/// </summary>
	public enum TypeBreakdownType
	{
		Color = 0,
	}

	/// <summary>
	/// Metadata field indexes of the Venue breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.VenueFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum VenueBreakdownType
	{
		Id = (int)DalneTor.GameAnalysis.Metadata.VenueFieldIndex.fldVenue,
	}
}

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Metadata field indexes of the AppActivity breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AppActivityFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AppActivityBreakdownType
	{
		AppActivityId = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldAppActivity,
		RoleMembershipId = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldRoleMembership,
		DateTimeUpdatedUtc = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDateTimeUpdatedUtc,
		DateTimeCreatedUtc = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDateTimeCreatedUtc,
		DeviceString = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceString,
		DeviceOSVersion = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceOSVersion,
		DeviceType = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldDeviceType,
		AppVersion = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldAppVersion,
		IPAddress = FenlaNor.AMS.Metadata.AppActivityFieldIndex.fldIPAddress,
	}

	/// <summary>
	/// Metadata field indexes of the Assessment breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AssessmentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AssessmentBreakdownType
	{
		Id = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTest,
		Template = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTestTemplate,
		Athlete = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldAthlete,
		Creator = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldCreator,
		Modifier = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldModifiedBy,
		Date = FenlaNor.AMS.Metadata.AssessmentFieldIndex.fldTestDate,
	}

	/// <summary>
	/// Metadata field indexes of the Audit breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.AuditFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum AuditBreakdownType
	{
		AuditId = FenlaNor.AMS.Metadata.AuditFieldIndex.fldAudit,
		Person = FenlaNor.AMS.Metadata.AuditFieldIndex.fldPerson,
		AuditDate = FenlaNor.AMS.Metadata.AuditFieldIndex.fldDateTime,
		Role = FenlaNor.AMS.Metadata.AuditFieldIndex.fldRole,
		Region = FenlaNor.AMS.Metadata.AuditFieldIndex.fldRegion,
		KeyValue1 = FenlaNor.AMS.Metadata.AuditFieldIndex.fldKeyValue1,
		KeyValue2 = FenlaNor.AMS.Metadata.AuditFieldIndex.fldKeyValue2,
		Action = FenlaNor.AMS.Metadata.AuditFieldIndex.fldAction,
		IPAddress = FenlaNor.AMS.Metadata.AuditFieldIndex.fldIPAddress,
		Notes = FenlaNor.AMS.Metadata.AuditFieldIndex.fldText,
		Type = FenlaNor.AMS.Metadata.AuditFieldIndex.fldAction,
	}

	/// <summary>
	/// Metadata field indexes of the Club breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.ClubFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ClubBreakdownType
	{
		Id = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldClub,
		Name = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldName,
		CoachId = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCoach,
		Code = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCode,
		CountryId = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldCountry,
		NickName = DalneTor.GameAnalysis.Metadata.ClubFieldIndex.fldNickName,
	}

	/// <summary>
	/// Metadata field indexes of the Code breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.CodeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum CodeBreakdownType
	{
		CodeTypeId = FenlaNor.AMS.Metadata.CodeFieldIndex.fldCodeType,
		CodeId = FenlaNor.AMS.Metadata.CodeFieldIndex.fldCode,
		Text = FenlaNor.AMS.Metadata.CodeFieldIndex.fldText,
		Description = FenlaNor.AMS.Metadata.CodeFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the CodeType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.CodeTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum CodeTypeBreakdownType
	{
		CodeTypeId = FenlaNor.AMS.Metadata.CodeTypeFieldIndex.fldCodeType,
		Description = FenlaNor.AMS.Metadata.CodeTypeFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the Consultation breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConsultationFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConsultationBreakdownType
	{
		ConsultationId = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultation,
		AssessmentLayout = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldLayout,
		MedicalEventId = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldMedicalEvent,
		Person = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldPerson,
		Creator = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldCreatedBy,
		Modifier = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldUpdatedBy,
		Consultant = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultant,
		Date = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateConsulted,
		InjuryCodeId = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldInjuryCode,
		DateCreated = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateCreated,
		DateModified = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldDateUpdated,
		ConsultationType = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultationType,
		ConsultationMedicalType = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldConsultationMedicalType,
		InjuryStatusCodeId = FenlaNor.AMS.Metadata.ConsultationFieldIndex.fldInjuryStatus,
	}

	/// <summary>
	/// Metadata field indexes of the Conversation breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationBreakdownType
	{
		ConversationId = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldId,
		EntityType = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldEntityType,
		EntityId = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldEntityId,
		SubEntity = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldSubEntityId,
		Text = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldText,
		DateCreated = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldDateCreatedUtc,
		DateModified = FenlaNor.AMS.Metadata.ConversationFieldIndex.fldDateModifiedUtc,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationLayout breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationLayoutBreakdownType
	{
		ConversationLayoutId = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldId,
		Title = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTitle,
		SortOrder = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldSortOrder,
		FilterTitle = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldFilterTitle,
		RatingCodeTypeId = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldRatingCodeTypeId,
		RatingCodeTypeId2 = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldRatingCodeTypeId2,
		TriggerCodeTypeId = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTriggerCodeTypeId,
		TriggerCodeTypeId2 = FenlaNor.AMS.Metadata.ConversationLayoutFieldIndex.fldTriggerCodeTypeId2,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThread breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadBreakdownType
	{
		TrxId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTrxId,
		ConversationThreadId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldId,
		ConversationId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldConversationId,
		Text = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldText,
		DateCreated = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldDateCreatedUtc,
		DateModified = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldDateModifiedUtc,
		RatingId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldRating,
		RatingId2 = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldRating2,
		TriggerAreaId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTriggerAreaId,
		TriggerAreaId2 = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTriggerAreaId2,
		MatchId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMatchId,
		CallNumber = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldCallNumber,
		TeamBattingId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldTeamBatting,
		InningId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldInning,
		Period = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldPeriod,
		MarkIn = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkInMillisecs,
		Mark = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkMillisecs,
		MarkOut = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkOutMillisecs,
		MarkRaw = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldMarkRawMillisecs,
		Angle = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldAngle,
		UserId = FenlaNor.AMS.Metadata.ConversationThreadFieldIndex.fldModifiedBy,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThreadComment breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadCommentBreakdownType
	{
		ConversationThreadCommentId = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldId,
		ConversationThreadId = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldParentThreadId,
		Text = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldText,
		Creator = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldCreator,
		ModifiedBy = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldModifiedBy,
		DateCreated = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldDateCreatedUtc,
		DateModified = FenlaNor.AMS.Metadata.ConversationThreadCommentFieldIndex.fldDateModifiedUtc,
	}

	/// <summary>
	/// Metadata field indexes of the ConversationThreadRole breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ConversationThreadRoleBreakdownType
	{
		ThreadId = FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldThreadId,
		RoleType = FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldRoleTypeId,
		Person = FenlaNor.AMS.Metadata.ConversationThreadRoleFieldIndex.fldPersonId,
	}

	/// <summary>
	/// Metadata field indexes of the Group breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.GroupFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum GroupBreakdownType
	{
		Id = FenlaNor.AMS.Metadata.GroupFieldIndex.fldGroup,
		Region = FenlaNor.AMS.Metadata.GroupFieldIndex.fldRegion,
		ExternalId2 = FenlaNor.AMS.Metadata.GroupFieldIndex.fldExternalId2,
		Name = FenlaNor.AMS.Metadata.GroupFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDescription,
		DateCreated = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateCreatedUTC,
		Creator = FenlaNor.AMS.Metadata.GroupFieldIndex.fldCreator,
		DateModified = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateModifiedUTC,
		Modifier = FenlaNor.AMS.Metadata.GroupFieldIndex.fldModifiedBy,
		DateStart = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateEnd,
		ImageId = FenlaNor.AMS.Metadata.GroupFieldIndex.fldImage,
		ExternalId1 = FenlaNor.AMS.Metadata.GroupFieldIndex.fldExternalId1,
		DateCutOff = FenlaNor.AMS.Metadata.GroupFieldIndex.fldDateCutOff,
		GroupType = FenlaNor.AMS.Metadata.GroupFieldIndex.fldGroupType,
		IsActive = FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsActive,
		IsPrivate = FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsPrivate,
		IsVisibleOnlyToMembers = FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsVisibleOnlyToMembers,
		IsVisibleToAthletes = FenlaNor.AMS.Metadata.GroupFieldIndex.fldIsVisibleToAthletes,
		LevelId = FenlaNor.AMS.Metadata.GroupFieldIndex.fldLevel,
		Location = FenlaNor.AMS.Metadata.GroupFieldIndex.fldLocation,
		ParentGroupId = FenlaNor.AMS.Metadata.GroupFieldIndex.fldParentGroupId,
	}

	/// <summary>
	/// Metadata field indexes of the Layout breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.LayoutFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum LayoutBreakdownType
	{
		Id = FenlaNor.AMS.Metadata.LayoutFieldIndex.fldLayout,
		LayoutName = FenlaNor.AMS.Metadata.LayoutFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the Match breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.MatchFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum MatchBreakdownType
	{
		MatchId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatch,
		Date = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatchDate,
		SeasonId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldSeason,
		SeriesId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldSeries,
		VenueId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVenue,
		TeamAId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldTeamA,
		TeamBId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldTeamB,
		OfficialId1 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial1,
		OfficialId2 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial2,
		OfficialId3 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial3,
		OfficialId4 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial4,
		OfficialId5 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial5,
		OfficialId6 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOfficial6,
		VideoOfficialId1 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVideoOfficial,
		VideoOfficialId2 = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldVideoOfficial2,
		CallType = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCallType,
		PoolId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldPool,
		RoundId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldRound,
		CuratorRoleMembershipId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCurator,
		CoderRoleMembershipId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldCoder,
		ReviewerRoleMembershipId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldReviewer,
		GroundConditionId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldGroundCondition,
		GroundCondition2Id = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldGroundCondition2,
		WeatherConditionId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWeatherCondition,
		WeatherCondition2Id = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWeatherCondition2,
		WindConditionId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWindCondition,
		WindCondition2Id = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldWindCondition2,
		MatchLengthId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldMatchLength,
		BallTypeId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldBallType,
		DayNight = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldDayNight,
		MatchResultTextId = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldResult,
		TrxCountSummary = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldStandardTrxCount,
		TrxCountOvercodeSummary = DalneTor.GameAnalysis.Metadata.MatchFieldIndex.fldOvercodeTrxCount,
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
		MedicalEventId = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMedicalEvent,
		AssessmentLayout = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldLayout,
		Player = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldPerson,
		Creator = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldCreator,
		Modifier = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldLastUpdator,
		InjuryCode = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInjuryCode,
		Date = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInjuryDateTime,
		DateCreated = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldDateCreated,
		DateModified = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldDateLastUpdated,
		MonitorStatus = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMonitorInjuryStatus,
		MatchId = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldMatch,
		TeamBattingId = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldTeamBatting,
		Inning = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldInning,
		Over = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldOver,
		Ball = FenlaNor.AMS.Metadata.MedicalEventFieldIndex.fldBall,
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
		Dob = FenlaNor.AMS.Metadata.PersonFieldIndex.fldDOB,
		Id = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPerson,
		GAPlayerId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisPlayerId,
		GACoachId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisCoachId,
		GAOfficialId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisOfficialId,
		GAPersonId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldGameAnalysisPersonId,
		LastName = FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastName,
		FirstName = FenlaNor.AMS.Metadata.PersonFieldIndex.fldFirstName,
		Initials = FenlaNor.AMS.Metadata.PersonFieldIndex.fldInitials,
		Title = FenlaNor.AMS.Metadata.PersonFieldIndex.fldTitleCode,
		OtherNames = FenlaNor.AMS.Metadata.PersonFieldIndex.fldOtherNames,
		KnownAs = FenlaNor.AMS.Metadata.PersonFieldIndex.fldKnownAs,
		FirstNameAlias = FenlaNor.AMS.Metadata.PersonFieldIndex.fldFirstNameAlias,
		LastNameAlias = FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastNameAlias,
		Email = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmail,
		Email2 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmail2,
		Gender = FenlaNor.AMS.Metadata.PersonFieldIndex.fldGender,
		MaritalStatus = FenlaNor.AMS.Metadata.PersonFieldIndex.fldMaritalStatus,
		IsActive = FenlaNor.AMS.Metadata.PersonFieldIndex.fldIsActive,
		MedicalConsentUntilDate = FenlaNor.AMS.Metadata.PersonFieldIndex.fldMedicalConsentUntil,
		Username = FenlaNor.AMS.Metadata.PersonFieldIndex.fldUsername,
		ActivityDate = FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastLogon,
		InternationalSMS = FenlaNor.AMS.Metadata.PersonFieldIndex.fldInternationalSMS,
		TelephoneHome = FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneHome,
		TelephoneHome2 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneHome2,
		TelephoneMobile = FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneMobile,
		TelephoneWork = FenlaNor.AMS.Metadata.PersonFieldIndex.fldTelephoneWork,
		ResidentialLine1 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialLine1,
		ResidentialLine2 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialLine2,
		ResidentialCity = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialSuburb,
		ResidentialState = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialState,
		ResidentialPostCode = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialPostcode,
		ResidentialCountry = FenlaNor.AMS.Metadata.PersonFieldIndex.fldResidentialCountry,
		PostalLine1 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalLine1,
		PostalLine2 = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalLine2,
		PostalCity = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalSuburb,
		PostalState = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalState,
		PostalPostCode = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalPostcode,
		PostalCountry = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPostalCountry,
		EmergencyContactName = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyContact,
		EmergencyContactRelationship = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyRelationship,
		EmergencyContactEmail = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyEMail,
		EmergencyContactHome = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneHome,
		EmergencyContactMobile = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneMobile,
		EmergencyContactWork = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEmergencyTelephoneWork,
		EthnicOrigin = FenlaNor.AMS.Metadata.PersonFieldIndex.fldEthnicOrigin,
		UseResidentialForPostal = FenlaNor.AMS.Metadata.PersonFieldIndex.fldUseResidentialForPostal,
		ActivityTimeZoneOffsetMinutes = FenlaNor.AMS.Metadata.PersonFieldIndex.fldLastLogonTimeZoneOffsetMinutes,
		PortraitImageId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPortraitFileId,
		PortraitSquareImageId = FenlaNor.AMS.Metadata.PersonFieldIndex.fldPortraitSquareFileId,
	}

	/// <summary>
	/// Metadata field indexes of the Player breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.PlayerFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum PlayerBreakdownType
	{
		Id = DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldPlayer,
		LastName = DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldSurname,
		OtherNames = DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldOtherNames,
		Initials = DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldInitials,
		NickName = DalneTor.GameAnalysis.Metadata.PlayerFieldIndex.fldNickName,
	}

	/// <summary>
	/// Metadata field indexes of the QualifierValue breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum QualifierValueBreakdownType
	{
		Qualifier = DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldQualifier,
		Value = DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldValue,
		ActiveFlag = DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldActiveFlag,
		Description = DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the Region breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RegionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RegionBreakdownType
	{
		RegionId = FenlaNor.AMS.Metadata.RegionFieldIndex.fldRegion,
		Description = FenlaNor.AMS.Metadata.RegionFieldIndex.fldText,
	}

	/// <summary>
	/// Metadata field indexes of the Role breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RoleFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RoleBreakdownType
	{
		RoleId = FenlaNor.AMS.Metadata.RoleFieldIndex.fldRole,
		RoleName = FenlaNor.AMS.Metadata.RoleFieldIndex.fldName,
		NamePlural = FenlaNor.AMS.Metadata.RoleFieldIndex.fldNamePlural,
		RoleType = FenlaNor.AMS.Metadata.RoleFieldIndex.fldRoleType,
	}

	/// <summary>
	/// Metadata field indexes of the RoleMembership breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.RoleMemberFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum RoleMembershipBreakdownType
	{
		RoleMembershipId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldId,
		PersonId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldPerson,
		CreatorId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldCreator,
		ModifierId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldModifiedBy,
		DateStart = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateEnd,
		RoleId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldRole,
		RegionId = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldRegion,
		DateCreated = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateCreatedUTC,
		DateModified = FenlaNor.AMS.Metadata.RoleMemberFieldIndex.fldDateModifiedUTC,
	}

	/// <summary>
	/// Metadata field indexes of the SCEntitySessionExercise breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCEntitySessionExerciseBreakdownType
	{
		PersonSessionId = FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex.fldPersonSessionId,
		ExerciseLinkId = FenlaNor.AMS.Metadata.SCEntitySessionExerciseFieldIndex.fldExerciseId,
	}

	/// <summary>
	/// Metadata field indexes of the SCExercise breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCExerciseFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCExerciseBreakdownType
	{
		ExerciseId = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldExerciseId,
		CreatorId = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldCreator,
		DateCreatedUtc = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDateCreatedUtc,
		DateModifiedUtc = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDateModifiedUtc,
		Description = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldDescription,
		HasColumnSettings = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldHasColumnSettings,
		ImageId0 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId0,
		ImageId1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId1,
		ImageId2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId2,
		ImageId3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId3,
		ImageId4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId4,
		ImageId5 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId5,
		ImageId6 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId6,
		ImageId7 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId7,
		ImageId8 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId8,
		ImageId9 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageId9,
		ImageMaxHeight = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageMaxHeight,
		ImageMaxWidth = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageMaxWidth,
		ImageTextId0 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId0,
		ImageTextId1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId1,
		ImageTextId2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId2,
		ImageTextId3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId3,
		ImageTextId4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId4,
		ImageTextId5 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId5,
		ImageTextId6 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId6,
		ImageTextId7 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId7,
		ImageTextId8 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId8,
		ImageTextId9 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldImageTextId9,
		ItemDate = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldItemDate,
		ModifierId = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldModifiedBy,
		ShowCustomColumn = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowCustomColumn,
		ShowDistance = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowDistance,
		ShowExerciseDetails = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowExerciseDetails,
		ShowLoad = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowLoad,
		ShowRecoveryTime = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowRecoveryTime,
		ShowReps = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowReps,
		ShowSets = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowSets,
		ShowSuperSets = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowSuperSet,
		ShowTempo = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowTempo,
		ShowTime = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowTime,
		ShowUrl = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowUrl,
		ShowDescription = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldShowDescription,
		Step0 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep0,
		Step0Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep0Heading,
		Step1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep1,
		Step1Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep1Heading,
		Step2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep2,
		Step2Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep2Heading,
		Step3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep3,
		Step3Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep3Heading,
		Step4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep4,
		Step4Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep4Heading,
		Step5 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep5,
		Step5Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep5Heading,
		Step6 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep6,
		Step6Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep6Heading,
		Step7 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep7,
		Step7Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep7Heading,
		Step8 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep8,
		Step8Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep8Heading,
		Step9 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep9,
		Step9Heading = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldStep9Heading,
		SummaryImageId = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldSummaryImageId,
		ThumbnailId = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldThumbnailId,
		Title = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldTitle,
		VideoId1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId,
		VideoId2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId2,
		VideoId3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId3,
		VideoId4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoId4,
		VideoName1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName1,
		VideoName2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName2,
		VideoName3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName3,
		VideoName4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoName4,
		VideoType = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoType,
		VideoUrl1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl1,
		VideoUrl2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl2,
		VideoUrl3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl3,
		VideoUrl4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrl4,
		VideoUrlName1 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName1,
		VideoUrlName2 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName2,
		VideoUrlName3 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName3,
		VideoUrlName4 = FenlaNor.AMS.Metadata.SCExerciseFieldIndex.fldVideoUrlName4,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonProgram breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonProgramBreakdownType
	{
		PersonProgramId = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldPersonProgramId,
		Person = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldPersonId,
		CreatorId = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldCreatedById,
		ModifierId = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldUpdatedById,
		ProgramId = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldProgramId,
		TypeId = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldProgramType,
		Name = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDescription,
		DateStart = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.SCPersonProgramFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonSession breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonSessionBreakdownType
	{
		Id = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonSessionId,
		SessionId = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldSessionId,
		Person = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonId,
		Creator = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldCreatedById,
		Modifier = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldUpdatedById,
		Date = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateSession,
		DateEnd = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateSessionEnd,
		PersonWeekId = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPersonWeekId,
		TypeId = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldProgramType,
		Name = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDescription,
		Location = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldLocation,
		LocationId = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldLocationId,
		TimeMinutes = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldTimeMinutes,
		ActualTimeMinutes = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldActualTimeMinutes,
		Distance = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDistance,
		KgRPE = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPredictedRPE,
		ActualKgRPE = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldActualRPE,
		PlannedBalls = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldPlannedBalls,
		CustomHeading = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldCustomHeading,
		IsComplete = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldIsComplete,
		IsNotComplete = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldIsNotComplete,
		DateCreated = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateCreated,
		DateModified = FenlaNor.AMS.Metadata.SCPersonSessionFieldIndex.fldDateUpdated,
	}

	/// <summary>
	/// Metadata field indexes of the SCPersonWeek breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCPersonWeekBreakdownType
	{
		PersonWeekId = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonWeekId,
		Person = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonId,
		CreatorId = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldCreatedById,
		ModifierId = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldUpdatedById,
		PersonProgramId = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldPersonProgramId,
		Name = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDescription,
		DateStart = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.SCPersonWeekFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the SCProgram breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCProgramFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCProgramBreakdownType
	{
		ProgramId = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldProgramId,
		CreatorId = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldCreatedById,
		ModifierId = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldUpdatedById,
		TypeId = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldProgramType,
		Name = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCProgramFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the SCSession breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCSessionFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCSessionBreakdownType
	{
		SessionId = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldSessionId,
		CreatorId = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldCreatedById,
		ModifierId = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldUpdatedById,
		WeekId = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldWeekId,
		TypeId = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldProgramType,
		Name = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDescription,
		CustomHeading = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldCustomHeading,
		TimeMinutes = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldTimeMinutes,
		Distance = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDistance,
		KgRPE = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldPredictedRPE,
		DayIntoWeek1 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek1,
		DayIntoWeek2 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek2,
		DayIntoWeek3 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek3,
		DayIntoWeek4 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek4,
		DayIntoWeek5 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek5,
		DayIntoWeek6 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek6,
		DayIntoWeek7 = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldDayIntoWeek7,
		TimeOfDay = FenlaNor.AMS.Metadata.SCSessionFieldIndex.fldTimeOfDay,
	}

	/// <summary>
	/// Metadata field indexes of the SCSessionElement breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCSessionElementFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCSessionElementBreakdownType
	{
		SessionElementId = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSessionElementId,
		SessionId = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSessionId,
		Description = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDescription,
		Distance1 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance,
		Distance1Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistanceText,
		Distance2 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance2,
		Distance2Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance2Text,
		Distance3 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance3,
		Distance3Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance3Text,
		Distance4 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance4,
		Distance4Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance4Text,
		Distance5 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance5,
		Distance5Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldDistance5Text,
		Intensity = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldIntensity,
		Load1 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad,
		Load1Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoadText,
		Load2 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad2,
		Load2Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad2Text,
		Load3 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad3,
		Load3Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad3Text,
		Load4 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad4,
		Load4Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad4Text,
		Load5 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad5,
		Load5Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoad5Text,
		Loading1 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading1,
		Loading2 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading2,
		Loading3 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading3,
		Loading4 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading4,
		Loading5 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldLoading5,
		Name = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldName,
		RecoveryTime = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldRecoveryTime,
		RecoveryTimeText = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldRecoveryTimeText,
		Reps1 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps1,
		Reps1Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps1Text,
		Reps2 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps2,
		Reps2Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps2Text,
		Reps3 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps3,
		Reps3Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps3Text,
		Reps4 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps4,
		Reps4Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps4Text,
		Reps5 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps5,
		Reps5Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldReps5Text,
		Sets = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSets,
		SortOrder = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSortOrder,
		SuperSetText = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldSuperSetText,
		Tempo = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTempo,
		Time1 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime,
		Time1Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTimeText,
		Time2 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime2,
		Time2Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime2Text,
		Time3 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime3,
		Time3Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime3Text,
		Time4 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime4,
		Time4Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime4Text,
		Time5 = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime5,
		Time5Text = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex.fldTime5Text,
	}

	/// <summary>
	/// Metadata field indexes of the SCType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCTypeBreakdownType
	{
		TypeId = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldTypeId,
		Name = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldName,
		MasterType = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldMasterType,
		ColorVivid = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorVivid,
		ColorPastel = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorPastel,
		ColorForecolorVivid = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorForecolorVivid,
		ColorForecolorPastel = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldColorForecolorPastel,
		GroupBackgroundColor = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupBackgroundColor,
		GroupBackgroundColorPastelized = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupBackgroundColorPastelized,
		GroupForegroundColor = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupForegroundColor,
		GroupForegroundColorPastelized = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldGroupForegroundColorPastelized,
		SortOrder = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldSortOrder,
		HideLoad = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHideLoad,
		ImageId = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldImage,
		HasIsNotComplete = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHasIsNotComplete,
		HasIsComplete = FenlaNor.AMS.Metadata.SCTypeFieldIndex.fldHasIsComplete,
	}

	/// <summary>
	/// Metadata field indexes of the SCWeek breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.SCWeekFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SCWeekBreakdownType
	{
		WeekId = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldWeekId,
		CreatorId = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldCreatedById,
		ModifierId = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldUpdatedById,
		ProgramId = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldProgramId,
		Name = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldName,
		Description = FenlaNor.AMS.Metadata.SCWeekFieldIndex.fldDescription,
	}

	/// <summary>
	/// Metadata field indexes of the ScheduleItem breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum ScheduleItemBreakdownType
	{
		Id = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldPersonScheduleItem,
		Person = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldPerson,
		Creator = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldCreatedBy,
		Modifier = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldModifiedBy,
		DateStart = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateEnd,
		Type = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldType,
		Name = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldName,
		Location = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldLocation,
		Notes = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldNotes,
		DateCreated = FenlaNor.AMS.Metadata.PersonScheduleItemFieldIndex.fldDateCreatedUTC,
	}

	/// <summary>
	/// Metadata field indexes of the Season breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.SeasonFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SeasonBreakdownType
	{
		Id = DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldSeason,
		Name = DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldName,
		DateStart = DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldDateStart,
		DateEnd = DalneTor.GameAnalysis.Metadata.SeasonFieldIndex.fldDateEnd,
	}

	/// <summary>
	/// Metadata field indexes of the Series breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.SeriesFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum SeriesBreakdownType
	{
		Id = DalneTor.GameAnalysis.Metadata.SeriesFieldIndex.fldSeries,
		Name = DalneTor.GameAnalysis.Metadata.SeriesFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the StatType breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum StatTypeBreakdownType
	{
		Code = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldStatType,
		AcquisitionType = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAcquisitionType,
		ActiveFlag = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldActiveFlag,
		AllowsUnknownPlayer = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAllowsUnknownPlayer,
		AntiStatType = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldAntiStatType,
		CallLevel = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldCallLevel,
		CallNumber = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldCallNumber,
		ContinuityEndMask = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldContinuityEndMask,
		ContinuityStartMask = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldContinuityStartMask,
		Description = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldDescription,
		IsAntiStat = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldIsAntiStat,
		LeadInMillisecs = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldLeadInMillisecs,
		LeadOutMillisecs = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldLeadOutMillisecs,
		PlaylistBackColorArgb = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPlaylistBackColorArgb,
		PlaylistForeColorArgb = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPlaylistForeColorArgb,
		Points = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPoints,
		PossessionAction = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldPossessionAction,
		Qualifier2 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier2,
		Qualifier3 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier3,
		Qualifier4 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier4,
		Qualifier5 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier5,
		Qualifier6 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier6,
		Qualifier7 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier7,
		Qualifier8 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier8,
		Qualifier9 = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldQualifier9,
		RequiresDistance = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresDistance,
		RequiresElapsedMillisecs = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresElapsedMillisecs,
		RequiresFreeReason = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresFreeReason,
		RequiresOfficial = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOfficial,
		RequiresOpposition = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOpposition,
		RequiresOppositionPlayer = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresOppositionPlayer,
		RequiresPlayer = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresPlayer,
		RequiresPositionCode = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresPositionCode,
		RequiresTackle = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresTackle,
		RequiresTeam = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresTeam,
		RequiresZone = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldRequiresZone,
		SortOrder = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldSortOrder,
		SummaryLevel = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldSummaryLevel,
		TimelineBackColorArgb = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldTimelineBackColorArgb,
		TimelineForeColorArgb = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldTimelineForeColorArgb,
		Visible = DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex.fldVisible,
	}

	/// <summary>
	/// Metadata field indexes of the StoredFile breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.StoredFileFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum StoredFileBreakdownType
	{
		StoredFileId = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFile,
		CreatorId = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldCreator,
		ModifierId = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldModifiedBy,
		Date = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldResourceDate,
		ThumbnailId = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldThumbnailId,
		Name = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFilename,
		Size = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldFileSize,
		IsSensitive = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldIsSensitive,
		DateModified = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateModifiedUTC,
		DateUploadStarted = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadStartedUTC,
		DateUploaded = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadedUTC,
		DateUploadFailed = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateUploadFailedUTC,
		DateEncodingStarted = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodingStartedUTC,
		DateEncoded = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodedUTC,
		DateEncodingFailed = FenlaNor.AMS.Metadata.StoredFileFieldIndex.fldDateEncodingFailedUTC,
		ParentFolderPath = 31 + 0,
	}

	/// <summary>
	/// Metadata field indexes of the Tournament breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.TournamentFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TournamentBreakdownType
	{
		TournamentId = FenlaNor.AMS.Metadata.TournamentFieldIndex.fldTournament,
		TournamentTypeId = FenlaNor.AMS.Metadata.TournamentFieldIndex.fldTournamentType,
		DateStart = FenlaNor.AMS.Metadata.TournamentFieldIndex.fldDateStart,
		DateEnd = FenlaNor.AMS.Metadata.TournamentFieldIndex.fldDateEnd,
		Name = FenlaNor.AMS.Metadata.TournamentFieldIndex.fldName,
	}

	/// <summary>
	/// Metadata field indexes of the TournamentType breakdown: each column member is the record column of
	/// <see cref="FenlaNor.AMS.Metadata.TournamentTypeFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TournamentTypeBreakdownType
	{
		TournamentTypeId = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldTournamentTypeId,
		Name = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldName,
		BackgroundColor = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldColor,
		GroupBackgroundColor = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldColor2,
		ForegroundColor = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldForeColor,
		GroupForegroundColor = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldForeColor2,
		WildcardApplicationCutoffDays = FenlaNor.AMS.Metadata.TournamentTypeFieldIndex.fldWildcardCutoffDays,
	}

	/// <summary>
	/// Metadata field indexes of the Trx breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.TrxFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TrxBreakdownType
	{
		MatchId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldMatch,
		CallNumber = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldCallNumber,
		TrxId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldId,
		ClubId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldClub,
		StatType = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldTrxType,
		PlayerId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldPlayer,
		OfficialId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldOfficial,
		FreeReason = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldFreeReason,
		ZoneId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldZone,
		MilliSecs = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldMilliSecs,
		EndMillisecs = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldEndMillisecs,
		GameMilliSecs = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldGameMilliSecs,
		PeriodId = DalneTor.GameAnalysis.Metadata.TrxFieldIndex.fldPeriod,
	}

	/// <summary>
	/// Metadata field indexes of the TrxCricket breakdown: each column member is the record column of
	/// <see cref="DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex"/>; the values the resolver derives from other data follow the
	/// columns.
	/// </summary>
	public enum TrxCricketBreakdownType
	{
		MatchId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldMatch,
		TeamBattingId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTeamBatting,
		InningId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldInning,
		TrxId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldId,
		TrxTypeId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTrxTypeId,
		StrikerId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldStriker,
		TeamBowlingId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldTeamBowling,
		NonStrikerId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldNonStriker,
		BowlerId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldBowler,
		Fielder1Id = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder,
		Fielder2Id = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder2,
		Fielder3Id = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder3,
		Fielder4Id = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder4,
		Fielder5Id = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFielder5,
		OfficialId = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldOfficial,
		Over = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldOver,
		BallsInOver = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldBallInOver,
		FairBallsInOver = DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex.fldFairBallInOver,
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
		Id = DalneTor.GameAnalysis.Metadata.VenueFieldIndex.fldVenue,
	}
}

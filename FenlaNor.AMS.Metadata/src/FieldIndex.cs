
/*
 * Declares one enum per record type, each listing that record's fields in a fixed order so a field
 * can be named by its position. No member carries an explicit value, so each takes its zero-based
 * position: the first is 0 and each later one is one higher. Every enum ends in Count, whose value
 * is therefore the number of fields before it and can size an array with one slot per field.
 * Because values come from order alone, inserting, removing or reordering a member shifts every
 * member after it, and Count with them.
 */
namespace FenlaNor.AMS.Metadata
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LayoutHistoryFieldIndex
    {
        /// <summary>
        /// fldLayoutHistoryId is 0; the enum lists 71 fields, so valid positions run 0 through 70
        /// and Count is 71.
        /// </summary>
        fldLayoutHistoryId,
        fldLayoutId,
        fldName,
        fldDateCreated,
        fldCreatorId,
        fldDateModified,
        fldModifierId,
        fldLayoutHeight,
        fldLayoutWidth,
        fldLayoutBackColor,
        fldVividBackColor,
        fldVividForeColor,
        fldPaleBackColor,
        fldPaleForeColor,
        fldIsActive,
        fldLayoutType,
        fldRegionId,
        fldArea,
        fldAllowGridViewEntry,
        fldDraftInitialToleranceDays,
        fldDraftResendEveryDays,
        fldAllowNotification,
        fldNotificationReportId,
        fldNotificationEarliestCutoffDate,
        fldSiteId,
        fldAllowFutureDateDays,
        fldAllowPastDateDays,
        fldFieldIdsAreLocked,
        fldMaximumAssessmentsPerDay,
        fldAllowDrafts,
        fldSummaryLayoutFieldId,
        fldSortOrder,
        fldHtmlSummaryFormula,
        fldDesignIsLocked,
        fldIsVisibleOnProfile,
        fldParentLayoutId,
        fldRespectMembershipStartDates,
        fldImageId,
        fldTimelineReportId,
        fldBackgroundImageId,
        fldShortName,
        fldDefaultShowMode,
        fldAllowCopy,
        fldAthleteDefault,
        fldIsWeekly,
        fldIsVisibleOnMedical,
        fldIsForAthletes,
        fldIsForStaff,
        fldIsForAthletesAndStaff,
        fldIsForOpponents,
        fldIsForAthletesAndOpponents,
        fldCurrentGroupMembersOnlyDefault,
        fldIncludeUsersInNoGroupsDefault,
        fldIconImage,
        fldAppSummaryReportId,
        fldNewText,
        fldIsVisibleOnAssessmentsMenu,
        fldRespectMembershipEndDates,
        /// <summary>
        /// A member inserted above this point would move fldDateLastUpdatedUtc from 58 to 59 and
        /// every later position with it, so new fields keep existing positions only when added just
        /// before Count.
        /// </summary>
        fldDateLastUpdatedUtc,
        fldLastUpdatedById,
        fldIsVisibleInOppositionAnaylsis,
        fldIgnoreAppSyncTimeRanges,
        fldIsFeaturedOnMedicalProfile,
        fldIsFeaturedOnMedicalProfileLatest,
        fldWidthFormula,
        fldHeightFormula,
        fldAllowedInPlanningCalendar,
        fldDownloadPDFReportId,
        fldDownloadExcelReportId,
        fldShowJumpToReport,
        fldViewModeReportId,
        /// <summary>
        /// Count is 71, one past fldViewModeReportId at 70; it names no field, so a loop over
        /// positions stops below it.
        /// </summary>
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LayoutPermissionFieldIndex
    {
        /// <summary>
        /// fldLayout is 0 and fldRole 1; sixteen fields in all, so Count is 16.
        /// </summary>
        fldLayout,
        fldRole,
        fldExistence,
        fldCanAdd,
        fldCanViewOwn,
        fldCanEditOwn,
        fldCanViewIfAboutMe,
        fldCanEditIfAboutMe,
        fldCanViewGroupsMyRegion,
        fldCanEditGroupsMyRegion,
        fldCanViewGroupsOtherRegions,
        fldCanEditGroupsOtherRegions,
        fldCanAccessViaApp,
        fldCanAddGroupsMyRegion,
        fldCanAddGroupsOtherRegions,
        /// <summary>
        /// fldRegion takes 15 because it is declared last, not next to fldRole; positions follow
        /// declaration order, not meaning.
        /// </summary>
        fldRegion,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LayoutRole2RoleAccessFieldIndex
    {
        /// <summary>
        /// Four fields, 0 to 3: fldRoleFrom is 1, fldRoleTo 2 and fldAccessType 3, so Count is 4.
        /// </summary>
        fldLayout,
        fldRoleFrom,
        fldRoleTo,
        fldAccessType,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LayoutValidationRuleFieldIndex
    {
        /// <summary>
        /// fldLayout 0, fldId 1, fldRule 2, fldErrorText 3, giving Count 4.
        /// </summary>
        fldLayout,
        fldId,
        fldRule,
        fldErrorText,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LegalAgreementFieldIndex
    {
        /// <summary>
        /// Twenty fields, 0 through 19, with fldDateUpdatedUtc last at 19, so Count is 20.
        /// </summary>
        fldLegalAgreementId,
        fldText,
        fldUrl,
        fldFrequency,
        fldTitle,
        fldPrivacyTitle,
        fldAcceptButtonText,
        fldCancelButtonText,
        fldPrivacyButtonText,
        fldShowPrivacyAcceptButton,
        fldPrivacyConfirmationText,
        fldPrivacyNotificationEmailToList,
        fldPrivacyNotificationEmailSubject,
        fldPrivacyNotificationEmailBody,
        fldUseForPrivacy,
        fldPrivacySortOrder,
        fldUseForClickThrough,
        fldClickThroughSortOrder,
        fldUpdatedById,
        fldDateUpdatedUtc,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum LockFieldIndex
    {
        /// <summary>
        /// Five fields, fldLockType 0 through fldLockStrength 4, so Count is 5.
        /// </summary>
        fldLockType,
        fldLockValue,
        fldUser,
        fldDateTimeRelease,
        fldLockStrength,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum MedicalEventFieldFieldIndex
    {
        /// <summary>
        /// fldStringValue, fldIntegerValue and fldFloatValue sit at adjacent positions 2, 3 and 4;
        /// Count is 5.
        /// </summary>
        fldMedicalEventId,
        fldLayoutFieldId,
        fldStringValue,
        fldIntegerValue,
        fldFloatValue,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum MedicalEventFieldIndex
    {
        /// <summary>
        /// 105 fields, 0 through 104, so Count is 105; fldMedicalEvent is 0 and fldPerson 1.
        /// </summary>
        fldMedicalEvent,
        fldPerson,
        fldInjuryCode,
        fldInjuryMechanismText,
        fldInjuryDateTime,
        fldDateReturnTraining,
        fldDateReturnPlay,
        fldActivity,
        fldImmediateOutcome,
        fldInjuryPresentation,
        fldInjurySeverity,
        /// <summary>
        /// fldInjuryRestriction0 is 11 and the four after it are 12 to 15, so restriction k (0 to
        /// 4) is at fldInjuryRestriction0 + k; fldSurveyStatus0 at 22 and fldExpectedMissedGames0
        /// at 27 follow the same pattern.
        /// </summary>
        fldInjuryRestriction0,
        fldInjuryRestriction1,
        fldInjuryRestriction2,
        fldInjuryRestriction3,
        fldInjuryRestriction4,
        fldSummary,
        fldSeason,
        fldMatch,
        fldVenue,
        fldPosition,
        fldInjuryLaterality,
        fldSurveyStatus0,
        fldSurveyStatus1,
        fldSurveyStatus2,
        fldSurveyStatus3,
        fldSurveyStatus4,
        fldExpectedMissedGames0,
        fldExpectedMissedGames1,
        fldExpectedMissedGames2,
        fldExpectedMissedGames3,
        fldExpectedMissedGames4,
        fldBrief,
        fldDateCreated,
        fldCreator,
        fldDateLastUpdated,
        fldLastUpdator,
        /// <summary>
        /// fldOnsetInt32Value0 through fldOnsetInt32Value11 are 37 to 48 and the outcome run
        /// continues at 49 to 60, so onset slot k is 37 + k and outcome slot k is 49 + k for k from
        /// 0 to 11.
        /// </summary>
        fldOnsetInt32Value0,
        fldOnsetInt32Value1,
        fldOnsetInt32Value2,
        fldOnsetInt32Value3,
        fldOnsetInt32Value4,
        fldOnsetInt32Value5,
        fldOnsetInt32Value6,
        fldOnsetInt32Value7,
        fldOnsetInt32Value8,
        fldOnsetInt32Value9,
        fldOnsetInt32Value10,
        fldOnsetInt32Value11,
        fldOutcomeInt32Value0,
        fldOutcomeInt32Value1,
        fldOutcomeInt32Value2,
        fldOutcomeInt32Value3,
        fldOutcomeInt32Value4,
        fldOutcomeInt32Value5,
        fldOutcomeInt32Value6,
        fldOutcomeInt32Value7,
        fldOutcomeInt32Value8,
        fldOutcomeInt32Value9,
        fldOutcomeInt32Value10,
        fldOutcomeInt32Value11,
        fldInjuryLocationId,
        fldInjuryMechanismId,
        fldInjurySurfaceId,
        /// <summary>
        /// fldTextValue0 to fldTextValue14 take 64 to 78, and fldListCodeType0 to fldListCodeType9
        /// follow directly at 79 to 88.
        /// </summary>
        fldTextValue0,
        fldTextValue1,
        fldTextValue2,
        fldTextValue3,
        fldTextValue4,
        fldTextValue5,
        fldTextValue6,
        fldTextValue7,
        fldTextValue8,
        fldTextValue9,
        fldTextValue10,
        fldTextValue11,
        fldTextValue12,
        fldTextValue13,
        fldTextValue14,
        fldListCodeType0,
        fldListCodeType1,
        fldListCodeType2,
        fldListCodeType3,
        fldListCodeType4,
        fldListCodeType5,
        fldListCodeType6,
        fldListCodeType7,
        fldListCodeType8,
        fldListCodeType9,
        /// <summary>
        /// fldLayout is 89 and fldMonitorInjuryStatus 90, placed after the numbered runs;
        /// fldBooleanValue0 through fldBooleanValue9 then take 91 to 100.
        /// </summary>
        fldLayout,
        fldMonitorInjuryStatus,
        fldBooleanValue0,
        fldBooleanValue1,
        fldBooleanValue2,
        fldBooleanValue3,
        fldBooleanValue4,
        fldBooleanValue5,
        fldBooleanValue6,
        fldBooleanValue7,
        fldBooleanValue8,
        fldBooleanValue9,
        /// <summary>
        /// fldTeamBatting, fldInning, fldBall and fldOver are 101 to 104, the last fields before
        /// Count at 105.
        /// </summary>
        fldTeamBatting,
        fldInning,
        fldBall,
        fldOver,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum NotificationFieldIndex
    {
        /// <summary>
        /// Nineteen fields, fldNotification 0 through fldIsDeletedByRecipient 18, so Count is 19.
        /// </summary>
        fldNotification,
        fldType,
        fldItemId,
        fldRecipient,
        fldEmail,
        fldDateSentUTC,
        fldSender,
        fldSubject,
        fldContent,
        fldMessageTemplate,
        fldMechanism,
        fldIsRead,
        fldDateModifiedUTC,
        fldModifiedById,
        fldThreadId,
        fldFirstName,
        fldLastName,
        fldIsDeletedBySender,
        fldIsDeletedByRecipient,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum OnlineActivityFieldIndex
    {
        /// <summary>
        /// Eleven fields, fldPerson 0 through fldCurrentRegion 10, so Count is 11.
        /// </summary>
        fldPerson,
        fldPage,
        fldDateTime,
        fldIPAddress,
        fldAction,
        fldAuditItem,
        fldKeyValue1,
        fldKeyValue2,
        fldText,
        fldCurrentRole,
        fldCurrentRegion,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PendingRegistrationFieldIndex
    {
        /// <summary>
        /// 28 fields, 0 through 27, so Count is 28; fldRank1 and fldRank2 are adjacent at 22 and
        /// 23.
        /// </summary>
        fldPendingRegistration,
        fldPerson,
        fldFirstName,
        fldLastName,
        fldDOB,
        fldGender,
        fldTelephoneHome,
        fldTelephoneMobile,
        fldEMail,
        fldLinkCode,
        fldCountry,
        fldTournament,
        fldIncludeQualifying,
        fldIncludeMainDraw,
        fldRegistrationStatus,
        fldCreatedBy,
        fldDateCreatedUTC,
        fldModifiedBy,
        fldDateModifiedUTC,
        fldNotes,
        fldMembershipNumber,
        fldAreaId,
        fldRank1,
        fldRank2,
        fldAgree,
        fldIsMeritBased,
        fldMeritFromTournamentId,
        fldAgeDivision,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PendingUploadFieldIndex
    {
        /// <summary>
        /// Three fields, 0 to 2, so Count is 3.
        /// </summary>
        fldPendingUploadId,
        fldTable,
        fldPKFieldList,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum Person2DepthChartFieldIndex
    {
        /// <summary>
        /// Three fields, fldPerson 0, fldDepthChart 1 and fldCanEdit 2, so Count is 3.
        /// </summary>
        fldPerson,
        fldDepthChart,
        fldCanEdit,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonAutomaticNotificationFieldIndex
    {
        /// <summary>
        /// Nine fields, fldId 0 through fldUpdatedBy 8, so Count is 9.
        /// </summary>
        fldId,
        fldPerson,
        fldNotificationType,
        fldNotificationCategory,
        fldContentType,
        fldDestinationType,
        fldValue,
        fldCreatedBy,
        fldUpdatedBy,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonFieldIndex
    {
        /// <summary>
        /// The largest enum here: 170 fields, 0 through 169, so Count is 170; fldPerson is 0 and
        /// fldUsername 1.
        /// </summary>
        fldPerson,
        fldUsername,
        fldPassword,
        fldEmail,
        fldEmail2,
        fldIsActive,
        fldFirstName,
        fldFirstNameAlias,
        fldOtherNames,
        fldKnownAs,
        fldInitials,
        fldLastName,
        fldLastNameAlias,
        fldGender,
        fldDOB,
        fldResidentialLine1,
        fldResidentialLine2,
        fldResidentialSuburb,
        fldResidentialPostcode,
        fldResidentialState,
        fldResidentialCountry,
        fldTelephoneHome,
        fldTelephoneHomeIsSilent,
        fldTelephoneHome2,
        fldTelephoneHome2IsSilent,
        fldTelephoneMobile,
        fldTelephoneMobileIsSilent,
        fldTelephoneWork,
        fldUseResidentialForPostal,
        fldPostalLine1,
        fldPostalLine2,
        fldPostalSuburb,
        fldPostalPostcode,
        fldPostalState,
        fldPostalCountry,
        fldMaritalStatus,
        fldEthnicOrigin,
        fldEmergencyContact,
        fldEmergencyRelationship,
        fldEmergencyTelephoneHome,
        fldEmergencyTelephoneHomeIsSilent,
        fldEmergencyTelephoneMobile,
        fldEmergencyTelephoneMobileIsSilent,
        fldEmergencyTelephoneWork,
        fldEmergencyEMail,
        fldLinkCode,
        /// <summary>
        /// fldSkillCodeValue1 is 46 and fldSkillCodeValue50 is 95; numbering starts at 1, so skill
        /// code n (1 to 50) is at fldSkillCodeValue1 + (n - 1), not + n.
        /// </summary>
        fldSkillCodeValue1,
        fldSkillCodeValue2,
        fldSkillCodeValue3,
        fldSkillCodeValue4,
        fldSkillCodeValue5,
        fldSkillCodeValue6,
        fldSkillCodeValue7,
        fldSkillCodeValue8,
        fldSkillCodeValue9,
        fldSkillCodeValue10,
        fldSkillCodeValue11,
        fldSkillCodeValue12,
        fldSkillCodeValue13,
        fldSkillCodeValue14,
        fldSkillCodeValue15,
        fldSkillCodeValue16,
        fldSkillCodeValue17,
        fldSkillCodeValue18,
        fldSkillCodeValue19,
        fldSkillCodeValue20,
        fldSkillCodeValue21,
        fldSkillCodeValue22,
        fldSkillCodeValue23,
        fldSkillCodeValue24,
        fldSkillCodeValue25,
        fldSkillCodeValue26,
        fldSkillCodeValue27,
        fldSkillCodeValue28,
        fldSkillCodeValue29,
        fldSkillCodeValue30,
        fldSkillCodeValue31,
        fldSkillCodeValue32,
        fldSkillCodeValue33,
        fldSkillCodeValue34,
        fldSkillCodeValue35,
        fldSkillCodeValue36,
        fldSkillCodeValue37,
        fldSkillCodeValue38,
        fldSkillCodeValue39,
        fldSkillCodeValue40,
        fldSkillCodeValue41,
        fldSkillCodeValue42,
        fldSkillCodeValue43,
        fldSkillCodeValue44,
        fldSkillCodeValue45,
        fldSkillCodeValue46,
        fldSkillCodeValue47,
        fldSkillCodeValue48,
        fldSkillCodeValue49,
        fldSkillCodeValue50,
        /// <summary>
        /// fldSkillText1 to fldSkillText50 take 96 to 145, so skill text n sits exactly 50
        /// positions after skill code n, as in 46 + 50 = 96 for n = 1.
        /// </summary>
        fldSkillText1,
        fldSkillText2,
        fldSkillText3,
        fldSkillText4,
        fldSkillText5,
        fldSkillText6,
        fldSkillText7,
        fldSkillText8,
        fldSkillText9,
        fldSkillText10,
        fldSkillText11,
        fldSkillText12,
        fldSkillText13,
        fldSkillText14,
        fldSkillText15,
        fldSkillText16,
        fldSkillText17,
        fldSkillText18,
        fldSkillText19,
        fldSkillText20,
        fldSkillText21,
        fldSkillText22,
        fldSkillText23,
        fldSkillText24,
        fldSkillText25,
        fldSkillText26,
        fldSkillText27,
        fldSkillText28,
        fldSkillText29,
        fldSkillText30,
        fldSkillText31,
        fldSkillText32,
        fldSkillText33,
        fldSkillText34,
        fldSkillText35,
        fldSkillText36,
        fldSkillText37,
        fldSkillText38,
        fldSkillText39,
        fldSkillText40,
        fldSkillText41,
        fldSkillText42,
        fldSkillText43,
        fldSkillText44,
        fldSkillText45,
        fldSkillText46,
        fldSkillText47,
        fldSkillText48,
        fldSkillText49,
        fldSkillText50,
        /// <summary>
        /// fldLastUpdated is 146, the first field after both fifty-member runs; lengthening either
        /// run shifts it and every field below.
        /// </summary>
        fldLastUpdated,
        fldLastUpdator,
        fldLastLogon,
        fldCurrentLogon,
        fldLastChangedPasswordUtc,
        fldInternationalSMS,
        fldMedicalConsentUntil,
        fldMonitorMedicalConsentExpiry,
        fldTitleCode,
        fldSoundExFirstName,
        fldSoundExLastName,
        fldLastLogonTimeZoneOffsetMinutes,
        fldMedicalConsentUntilUpdatedUTC,
        fldMedicalConsentUntilUpdator,
        fldGameAnalysisPlayerId,
        fldGameAnalysisCoachId,
        fldGameAnalysisOfficialId,
        fldGameAnalysisPersonId,
        fldElearnLevelId,
        fldPortraitFileId,
        fldPortraitSquareFileId,
        /// <summary>
        /// The three password-reset fields are 167, 168 and 169, the last positions before Count at
        /// 170.
        /// </summary>
        fldPasswordResetIssueDateUtc,
        fldPasswordResetToken,
        fldPasswordResetExpiryMinutes,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonFolderFieldIndex
    {
        /// <summary>
        /// Nine fields, fldPersonFolder 0 through fldDateModifiedUTC 8, so Count is 9.
        /// </summary>
        fldPersonFolder,
        fldName,
        fldPersonOrGroupId,
        fldFolderType,
        fldParentFolder,
        fldCreatorId,
        fldModifiedById,
        fldDateCreatedUTC,
        fldDateModifiedUTC,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonHistoryFieldIndex
    {
        /// <summary>
        /// Six fields, 0 through 5, so Count is 6.
        /// </summary>
        fldPersonHistory,
        fldPerson,
        fldPasswordHash,
        fldDateLastUpdatedUTC,
        fldLastUpdator,
        fldUsername,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonIdentityFieldIndex
    {
        /// <summary>
        /// Twelve fields, fldPersonIdentityId 0 through fldModifiedById 11, so Count is 12.
        /// </summary>
        fldPersonIdentityId,
        fldPersonId,
        fldExternalId,
        fldIdentityProvider,
        fldDisplayName,
        fldEmailAddresses,
        fldGivenName,
        fldSurname,
        fldDateCreatedUTC,
        fldCreatorId,
        fldDateModifiedUTC,
        fldModifiedById,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonLegalAgreementFieldIndex
    {
        /// <summary>
        /// Six fields, 0 through 5, so Count is 6.
        /// </summary>
        fldPersonLegalAgreementId,
        fldPersonId,
        fldLegalAgreementId,
        fldDateAgreedUtc,
        fldDateUpdatedUtc,
        fldUpdatedById,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonMatchExceptionFieldIndex
    {
        /// <summary>
        /// fldPersonId1 is 0 and fldPersonId2 1; four fields, so Count is 4.
        /// </summary>
        fldPersonId1,
        fldPersonId2,
        fldDateCreatedUTC,
        fldCreatorId,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonMedicalAlertFieldIndex
    {
        /// <summary>
        /// Ten fields, fldId 0 through fldDateCreatedUTC 9, so Count is 10.
        /// </summary>
        fldId,
        fldPerson,
        fldMedicalAlert,
        fldMedicalAlertLevel,
        fldSecurityLevel,
        fldDateStart,
        fldDateEnd,
        fldNote,
        fldCreator,
        fldDateCreatedUTC,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonPreferenceFieldIndex
    {
        /// <summary>
        /// Eight fields, fldPerson 0 through fldModifiedById 7, so Count is 8.
        /// </summary>
        fldPerson,
        fldRoleMembership,
        fldPreference,
        fldValue,
        fldCreatorId,
        fldDateCreatedUTC,
        fldDateModifiedUTC,
        fldModifiedById,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonRankFieldIndex
    {
        /// <summary>
        /// Ten fields, so Count is 10; fldRank is 4 and fldPerson 5.
        /// </summary>
        fldPersonRank,
        fldDepthChart,
        fldRankArea,
        fldSkill,
        fldRank,
        fldPerson,
        fldComment,
        fldRanker,
        fldDateRanked,
        fldStatus,
        Count,
    }
    [global::System.Reflection.Obfuscation(Exclude = true)]
    public enum PersonScheduleItemFieldIndex
    {
        /// <summary>
        /// 22 fields, fldPersonScheduleItem 0 through fldImportanceRating 21, so Count is 22.
        /// </summary>
        fldPersonScheduleItem,
        fldPerson,
        fldName,
        fldDateStart,
        fldDateEnd,
        fldType,
        fldSinglesWins,
        fldSinglesLosses,
        fldDoublesWins,
        fldDoublesLosses,
        fldValue1,
        fldCreatedBy,
        fldDateCreatedUTC,
        fldModifiedBy,
        fldDateModifiedUTC,
        fldLocation,
        fldNotes,
        fldState,
        fldPredictedRPE,
        fldTimeMinutes,
        fldEntityType,
        fldImportanceRating,
        Count,
    }
}

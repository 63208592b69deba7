/*
 * Picks the join factory that links rows of one report breakdown type to rows of another.
 * GetJoinFactory switches first on the source type and then on the target type, and each matched
 * pair returns a newly built factory. The factory arguments are the resolver's static binding
 * items, sometimes extended with fields found in the parent layouts. A pair of the same type gets
 * a self-join on that type's key, pairs sharing a key get a field-equality join, date pairs get a
 * range join, and a few pairs go through group membership, roles, matches or injury codes. Any
 * pair with no case gets the shared no-join instance.
 */
namespace FenlaNor.AMS.ReportEngine
{
	using System;
	using FenlaNor.AMS.Core;
	using FenlaNor.AMS.Expressions;
	using FenlaNor.AMS.Metadata;
	using FenlaNor.AMS.Reporting;
	using DalneTor;
	using DalneTor.Core;
	using DalneTor.GameAnalysis.Metadata;

	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// Reads only static binding-item fields and its arguments, so the result depends on
		/// nothing but the two types and the parent layout data. parentLayoutIdsAndNames and
		/// parentLayoutFields are read only by AddLayoutFieldBindingItemsByEntityType. They matter
		/// only when one side of the pair is Assessment, MedicalEvent, Consultation, ScheduleItem
		/// or SCPersonSession. Every return builds a new factory with fresh arrays, except the
		/// final fallback, which returns the shared BreakdownJoinFactoryNone.Instance.
		/// </summary>
		private static BreakdownJoinFactory GetJoinFactory(ReportBreakdownType breakdownTypeFrom, ReportBreakdownType breakdownTypeTo, Layout[] parentLayoutIdsAndNames, LayoutField[] parentLayoutFields)
		{
			// Each source block ends in break because C# does not let one case section fall into
			// the next. The break sends any target that block does not list to the no-join
			// fallback at the end. For example, (SCExercise, SCExercise) enters the SCExercise
			// block, matches no inner case, breaks, and gets BreakdownJoinFactoryNone.Instance.
			switch (breakdownTypeFrom)
			{
				// From Group, links to person-based records use
				// BreakdownJoinFactoryGroupMembership with true as the first argument. The blocks
				// that join back to Group build the same factory with false and the same binding
				// items and integer pair, so only that flag tells the two directions apart.
				case ReportBreakdownType.Group: // 0
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// A same-type pair joins Group rows to themselves on the group id.
							// Every other source block that has a same-type case handles it the
							// same way, keyed on that type's own identifier.
							return new BreakdownJoinFactorySelf(_dataBindingItem_Group_GroupId);
						case ReportBreakdownType.Person: // 1
							// Only the second item slot, the person side, is filled, with the
							// person id; the group-side and role-membership slots are
							// ReportBindingItem.None. Person→Group passes the same items and the
							// same -1, -1 pair, with false.
							return new BreakdownJoinFactoryGroupMembership(true, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_Person_PersonId }, ReportBindingItem.None, -1, -1);
						case ReportBreakdownType.Assessment: // 3
							// The group side is built from None plus any parent layout fields
							// typed GameAnalysisClub, Group or Camp. The person side starts from
							// _assessment_PersonFields and adds layout fields typed Person.
							// Assessment→Group repeats both calls and the 4, 4 pair.
							return new BreakdownJoinFactoryGroupMembership(true, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_assessment_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.MedicalEvent: // 5
							// Same shape as the Assessment case, but the person side starts from
							// _medicalEvent_PersonFields. MedicalEvent→Group mirrors it with false
							// and the same 4, 4 pair.
							return new BreakdownJoinFactoryGroupMembership(true, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_medicalEvent_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.Consultation: // 4
							// Consultation uses _consultation_PersonFields and the pair 5, 5, and
							// Consultation→Group repeats 5, 5. The integer pair must change in
							// both places together.
							return new BreakdownJoinFactoryGroupMembership(true, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_consultation_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 5, 5);
						case ReportBreakdownType.Audit: // 6
							// The person side is just the audit's person id, with no layout
							// lookup, and the pair is 2, 2, matching Audit→Group.
							return new BreakdownJoinFactoryGroupMembership(true, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_Audit_PersonId }, ReportBindingItem.None, 2, 2);
						case ReportBreakdownType.ScheduleItem: // 7
							// ScheduleItem is the only layout-based case here whose two integers
							// differ (3, 4). ScheduleItem→Group passes the same 3, 4.
							return new BreakdownJoinFactoryGroupMembership(true, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_scheduleItem_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 3, 4);
						case ReportBreakdownType.SCPersonSession: // 11
							// SCPersonSession follows the Assessment pattern with
							// _scPersonSession_PersonFields and 4, 4, as SCPersonSession→Group
							// does.
							return new BreakdownJoinFactoryGroupMembership(true, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_scPersonSession_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.RoleMembership: // 14
							// The person side is the role membership's person id, with the pair 4,
							// 5 that RoleMembership→Group also uses.
							return new BreakdownJoinFactoryGroupMembership(true, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_RoleMembership_PersonId }, ReportBindingItem.None, 4, 5);
						case ReportBreakdownType.StoredFile: // 15
							// Two person-side items are given, the creator id and the modifier id,
							// so the join can go through either one. The pair 9, 9 is repeated in
							// StoredFile→Group.
							return new BreakdownJoinFactoryGroupMembership(true, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_StoredFile_CreatorId, _dataBindingItem_StoredFile_ModifierId }, ReportBindingItem.None, 9, 9);
						case ReportBreakdownType.Region: // 20
							// Region is a plain field match: the group's region id against the
							// region id. Region→Group passes the same two items swapped.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Group_RegionId, _dataBindingItem_Region_RegionId);
						case ReportBreakdownType.AppActivity: // 21
							// Unlike the other membership cases, the person slot is None and the
							// third slot holds the activity's role membership id, with the pair 3,
							// 3. AppActivity→Group mirrors this.
							return new BreakdownJoinFactoryGroupMembership(true, ReportBindingItem.None, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_AppActivity_RoleMembershipId }, 3, 3);
						case ReportBreakdownType.Series: // 23
							// The group's ExternalId2 is matched with the series id through
							// BreakdownJoinFactoryGroupSeries, with true here and false in
							// Series→Group. AllowNullOverride is set to true in both directions.
							return new BreakdownJoinFactoryGroupSeries(true, _dataBindingItem_Group_ExternalId2, _dataBindingItem_Series_SeriesId) { AllowNullOverride = true };
					}
					// Reached when the Group block lists no case for the target, for example
					// (Group, Layout). It leads to the no-join fallback.
					break;

				// From Person, most joins use the person id. The Match and Player cases use the
				// game-analysis id fields on the person instead.
				case ReportBreakdownType.Person: // 1
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→Person: same item slots and -1, -1, but false as the
							// first argument.
							return new BreakdownJoinFactoryGroupMembership(false, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_Person_PersonId }, ReportBindingItem.None, -1, -1);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactorySelf(_dataBindingItem_Person_PersonId);
						case ReportBreakdownType.Assessment: // 3
							// A single person id is compared with an array of candidates:
							// _assessment_PersonFields plus any parent layout fields typed Person.
							// The cases that follow use the same pattern with their own
							// person-field seed arrays.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, AddLayoutFieldBindingItemsByEntityType(_assessment_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }));
						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, AddLayoutFieldBindingItemsByEntityType(_medicalEvent_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }));
						case ReportBreakdownType.Consultation: // 4
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, AddLayoutFieldBindingItemsByEntityType(_consultation_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }));
						case ReportBreakdownType.Audit: // 6
							// The audit's person id is the only candidate, and AllowNullOverride
							// is set. Audit→Person sets it too, with the two items swapped.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, _dataBindingItem_Audit_PersonId) { AllowNullOverride = true };
						case ReportBreakdownType.ScheduleItem: // 7
							// ScheduleItem uses its own seed array _scheduleItem_PersonFields,
							// extended with Person-typed layout fields, as the Assessment case
							// does.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, AddLayoutFieldBindingItemsByEntityType(_scheduleItem_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }));
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, AddLayoutFieldBindingItemsByEntityType(_scPersonSession_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }));
						case ReportBreakdownType.Role: // 13
							// BreakdownJoinFactoryRolePerson takes false from this side and true
							// from Role→Person. Both pass the person id and -1, -1.
							return new BreakdownJoinFactoryRolePerson(false, _dataBindingItem_Person_PersonId, -1, -1);
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, _dataBindingItem_RoleMembership_PersonId);
						case ReportBreakdownType.StoredFile: // 15
							// The person id may equal either the creator id or the modifier id of
							// a stored file. AllowNullOverride is set here and in
							// StoredFile→Person.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, new ReportBindingItem[] { _dataBindingItem_StoredFile_CreatorId, _dataBindingItem_StoredFile_ModifierId }) { AllowNullOverride = true };
						case ReportBreakdownType.Match: // 16
							// Four person-side game-analysis ids (player, coach, official, person)
							// are given against eight match official slots, six official and two
							// video official. Match→Person passes the same two arrays in the same
							// order, with true instead of false.
							return new BreakdownJoinFactoryMatchPerson(false, new ReportBindingItem[] { _dataBindingItem_Person_GameAnalysisPlayerId, _dataBindingItem_Person_GameAnalysisCoachId, _dataBindingItem_Person_GameAnalysisOfficialId, _dataBindingItem_Person_GameAnalysisPersonId }, new ReportBindingItem[] { _dataBindingItem_Match_OfficialId1, _dataBindingItem_Match_OfficialId2, _dataBindingItem_Match_OfficialId3, _dataBindingItem_Match_OfficialId4, _dataBindingItem_Match_OfficialId5, _dataBindingItem_Match_OfficialId6, _dataBindingItem_Match_VideoOfficialId1, _dataBindingItem_Match_VideoOfficialId2 });
						case ReportBreakdownType.AppActivity: // 21
							// BreakdownJoinFactoryRoleMemberPerson links the person id to the
							// activity's role membership id with the pair 3, 3.
							return new BreakdownJoinFactoryRoleMemberPerson(false, _dataBindingItem_Person_PersonId, _dataBindingItem_AppActivity_RoleMembershipId, 3, 3);
						case ReportBreakdownType.Player: // 38
							// Player rows are joined on the person's game-analysis player id, not
							// the person id. Player→Person uses the same two items swapped.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_GameAnalysisPlayerId, _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.ConversationThreadRole: // 47
							// Conversation thread roles carry a person id, which is compared
							// directly with the person id.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Person_PersonId, _dataBindingItem_ConversationThreadRole_PersonId);
					}
					break;

				// Layout joins only to itself and to the three record types that carry a layout
				// id. Any other target falls to the no-join result.
				case ReportBreakdownType.Layout: // 2
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Layout: // 2
							return new BreakdownJoinFactorySelf(_dataBindingItem_Layout_LayoutId);
						case ReportBreakdownType.Assessment:
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Layout_LayoutId, _dataBindingItem_Assessment_LayoutId);
						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Layout_LayoutId, _dataBindingItem_MedicalEvent_LayoutId);
						case ReportBreakdownType.Consultation:
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Layout_LayoutId, _dataBindingItem_Consultation_LayoutId);
					}
					break;

				// From Assessment, most targets are reached through parent layout fields chosen by
				// entity type rather than through a fixed column. Each case asks
				// AddLayoutFieldBindingItemsByEntityType for the fields of the entity type it
				// needs.
				case ReportBreakdownType.Assessment: // 3
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→Assessment: the same two layout-based item sets and
							// 4, 4, with false as the first argument.
							return new BreakdownJoinFactoryGroupMembership(false, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_assessment_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.Person: // 1
							// Here the array of candidate person fields comes first and the person
							// id second, the reverse of Person→Assessment.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(_assessment_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.Assessment: // 3
							return new BreakdownJoinFactorySelf(_dataBindingItem_Assessment_AssessmentId);
						case ReportBreakdownType.MedicalEvent: // 5
							// Layout fields typed MedicalEvent, with no seed items, are compared
							// with the medical event id. MedicalEvent→Assessment swaps the two
							// sides.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.MedicalEvent }), _dataBindingItem_MedicalEvent_MedicalEventId);
						case ReportBreakdownType.Day: // 12
							// The two-argument range form links the assessment date to the day
							// date. Day→Assessment passes the same pair swapped.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Assessment_Date, _dataBindingItem_Day_Date);
						case ReportBreakdownType.Code: // 40
							// Layout fields typed CodeType are compared with the code id.
							// Code→Assessment passes the same pair swapped.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.CodeType }), _dataBindingItem_Code_CodeId);
						case ReportBreakdownType.StoredFile: // 15
							// Only layout fields typed StoredFile link an assessment to a stored
							// file. StoredFile→Assessment uses the same call.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.StoredFile }), _dataBindingItem_StoredFile_StoredFileId);
						case ReportBreakdownType.Match: // 16
							// Layout fields typed GameAnalysisMatch link directly to the match id.
							// The same match-typed fields are also passed to the via-match
							// factories below.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Club: // 25
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub }), _dataBindingItem_Club_ClubId);
						case ReportBreakdownType.Season: // 22
							// BreakdownJoinFactoryFieldEqualsViaMatch gets
							// MatchFieldIndex.fldSeason, the Season-typed layout fields, the
							// GameAnalysisMatch-typed fields and then the season id.
							// Season→Assessment passes the season id first and the two layout sets
							// after it.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeason, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeason }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Season_SeasonId);
						case ReportBreakdownType.Series: // 23
							// Same as the Season case, but with fldSeries,
							// GameAnalysisSeries-typed fields and the series id.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeries, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeries }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Series_SeriesId);
						case ReportBreakdownType.Venue: //24
							// The direct-items slot is ReportBindingItem.None, so only the
							// match-typed layout fields and fldVenue link an assessment to a
							// venue.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldVenue, ReportBindingItem.None, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Venue_VenueId);
						case ReportBreakdownType.Player: // 38
							// Layout fields typed GameAnalysisPlayer are compared with the player
							// id. Player→Assessment uses the same call.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisPlayer }), _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.Year: // 41
							// The point-in-range form gives an array holding the assessment date,
							// then the year start and year end. Year→Assessment puts the range
							// first and the array last.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Assessment_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							// The same point-in-range form, with the week's start and end dates.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Assessment_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Each injury category type links to medical events through
				// BreakdownJoinFactoryFieldEqualsViaInjuryCode. The field index picks the
				// category, here fldCategory1. The flag is false from the category side and true
				// from MedicalEvent.
				case ReportBreakdownType.MedicalEventCategory1: // 8
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.MedicalEvent: // 5
							// The category code id comes first and the medical event's injury code
							// id second. MedicalEvent→MedicalEventCategory1 swaps them.
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(false, InjuryCodeFieldIndex.fldCategory1, _dataBindingItem_MedicalEventCategory1_CodeId, _dataBindingItem_MedicalEvent_InjuryCodeId);
						case ReportBreakdownType.MedicalEventCategory1: // 8
							return new BreakdownJoinFactorySelf(_dataBindingItem_MedicalEventCategory1_CodeId);
					}
					break;

				case ReportBreakdownType.MedicalEventCategory2: // 9
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.MedicalEvent: // 5
							// Same as the first category, with fldCategory2 and the second
							// category's code id.
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(false, InjuryCodeFieldIndex.fldCategory2, _dataBindingItem_MedicalEventCategory2_CodeId, _dataBindingItem_MedicalEvent_InjuryCodeId);
						case ReportBreakdownType.MedicalEventCategory2: // 9
							return new BreakdownJoinFactorySelf(_dataBindingItem_MedicalEventCategory2_CodeId);
					}
					break;

				case ReportBreakdownType.MedicalEventCategory3: // 10
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.MedicalEvent: // 5
							// Same as the first category, with fldCategory3 and the third
							// category's code id.
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(false, InjuryCodeFieldIndex.fldCategory3, _dataBindingItem_MedicalEventCategory3_CodeId, _dataBindingItem_MedicalEvent_InjuryCodeId);
						case ReportBreakdownType.MedicalEventCategory3: // 10
							return new BreakdownJoinFactorySelf(_dataBindingItem_MedicalEventCategory3_CodeId);
					}
					break;

				// MedicalEvent's targets mostly repeat Assessment's, using
				// _medicalEvent_PersonFields for person links and the medical event date for time
				// links.
				case ReportBreakdownType.MedicalEvent: // 5
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→MedicalEvent with false and 4, 4.
							return new BreakdownJoinFactoryGroupMembership(false, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_medicalEvent_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(_medicalEvent_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.Assessment: // 3
							// The medical event id is compared with layout fields typed
							// MedicalEvent, the reverse of Assessment→MedicalEvent.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_MedicalEvent_MedicalEventId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.MedicalEvent }));

						case ReportBreakdownType.MedicalEventCategory1: // 8
							// The flag is true from this side, and the injury code id comes first.
							// The category cases pass false and the category code id first.
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(true, InjuryCodeFieldIndex.fldCategory1, _dataBindingItem_MedicalEvent_InjuryCodeId, _dataBindingItem_MedicalEventCategory1_CodeId);
						case ReportBreakdownType.MedicalEventCategory2: // 9
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(true, InjuryCodeFieldIndex.fldCategory2, _dataBindingItem_MedicalEvent_InjuryCodeId, _dataBindingItem_MedicalEventCategory2_CodeId);
						case ReportBreakdownType.MedicalEventCategory3: // 10
							return new BreakdownJoinFactoryFieldEqualsViaInjuryCode(true, InjuryCodeFieldIndex.fldCategory3, _dataBindingItem_MedicalEvent_InjuryCodeId, _dataBindingItem_MedicalEventCategory3_CodeId);

						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactorySelf(_dataBindingItem_MedicalEvent_MedicalEventId);
						case ReportBreakdownType.Consultation: // 4
							// Consultations link to medical events through their own
							// MedicalEventId column, not through layout fields.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_MedicalEvent_MedicalEventId, _dataBindingItem_Consultation_MedicalEventId);
						case ReportBreakdownType.Day: // 12
							// The same point-to-point date form as Assessment→Day, with the
							// medical event date.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_MedicalEvent_Date, _dataBindingItem_Day_Date);
						case ReportBreakdownType.Match: // 16
							// Links to match, club and player use layout fields typed
							// GameAnalysisMatch, GameAnalysisClub and GameAnalysisPlayer, the same
							// calls Assessment makes.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Club: // 25
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub }), _dataBindingItem_Club_ClubId);
						case ReportBreakdownType.Season: // 22
							// Season through a match: fldSeason, Season-typed fields, match-typed
							// fields and the season id, in the same order as the Assessment case.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeason, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeason }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Season_SeasonId);
						case ReportBreakdownType.Series: // 23
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeries, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeries }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Series_SeriesId);
						case ReportBreakdownType.Venue: //24
							// As in the Assessment block, venue has no direct layout items and
							// depends only on match-typed fields and fldVenue.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldVenue, ReportBindingItem.None, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Venue_VenueId);
						case ReportBreakdownType.Player: // 38
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisPlayer }), _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.Year: // 41
							// The point-in-range form for year: the medical event date inside year
							// start and end.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_MedicalEvent_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_MedicalEvent_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Consultation's targets repeat MedicalEvent's with consultation fields.
				// Consultation has no cases for Assessment or the injury categories, so those
				// pairs get the no-join result.
				case ReportBreakdownType.Consultation: // 4
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→Consultation, keeping the pair 5, 5 that only
							// consultations use among the layout-based membership joins.
							return new BreakdownJoinFactoryGroupMembership(false, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_consultation_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 5, 5);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(_consultation_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.MedicalEvent: // 5
							// The consultation's MedicalEventId is compared with the medical event
							// id, the reverse of MedicalEvent→Consultation.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Consultation_MedicalEventId, _dataBindingItem_MedicalEvent_MedicalEventId);
						case ReportBreakdownType.Consultation: // 4
							return new BreakdownJoinFactorySelf(_dataBindingItem_Consultation_ConsultationId);
						case ReportBreakdownType.Day: // 12
							// The same point-to-point date form as the other activity types.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Consultation_Date, _dataBindingItem_Day_Date);
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Club: // 25
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub }), _dataBindingItem_Club_ClubId);
						case ReportBreakdownType.Season: // 22
							// Season through a match, with the same argument order as the
							// Assessment case.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeason, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeason }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Season_SeasonId);
						case ReportBreakdownType.Series: // 23
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeries, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeries }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Series_SeriesId);
						case ReportBreakdownType.Venue: //24
							// Venue passes ReportBindingItem.None for direct items, as in the
							// other activity blocks.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldVenue, ReportBindingItem.None, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }), _dataBindingItem_Venue_VenueId);
						case ReportBreakdownType.Player:
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisPlayer }), _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.Year: // 41
							// The consultation date as the point inside the year range.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Consultation_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Consultation_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Audit rows link to other types through fixed columns.
				// _dataBindingItem_Audit_KeyValue1 serves as the key for both StoredFile and
				// SCPersonSession targets.
				case ReportBreakdownType.Audit: // 6
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→Audit with false and 2, 2.
							return new BreakdownJoinFactoryGroupMembership(false, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_Audit_PersonId }, ReportBindingItem.None, 2, 2);
						case ReportBreakdownType.Person: // 1
							// AllowNullOverride is set, as in Person→Audit.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Audit_PersonId, _dataBindingItem_Person_PersonId) { AllowNullOverride = true };
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactorySelf(_dataBindingItem_Audit_AuditId);
						case ReportBreakdownType.Day: // 12
							// The audit date to the day date, using the two-argument form.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Audit_Date, _dataBindingItem_Day_Date);
						case ReportBreakdownType.Role: // 13
							// The audit's role id is compared with the role id, the reverse of
							// Role→Audit.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Audit_RoleId, _dataBindingItem_Role_RoleId);
						case ReportBreakdownType.StoredFile: // 15
							// KeyValue1 is compared with the stored file id. StoredFile→Audit
							// compares the same two items the other way.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Audit_KeyValue1, _dataBindingItem_StoredFile_StoredFileId);
						case ReportBreakdownType.Region: // 20
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Audit_RegionId, _dataBindingItem_Region_RegionId);

						case ReportBreakdownType.SCPersonSession: // 11
							// The same KeyValue1 column is compared with the person session id, so
							// one audit column serves both stored-file and session links.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Audit_KeyValue1, _dataBindingItem_SCPersonSession_PersonSessionId);

						case ReportBreakdownType.Year: // 41
							// The audit date as the point inside the year range. The Week case
							// below uses the week bounds.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Audit_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Audit_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// ScheduleItem has a start and an end date, so its time joins use the overloads
				// that take a range on the schedule item side.
				case ReportBreakdownType.ScheduleItem: // 7
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→ScheduleItem with false and the same 3, 4 pair.
							return new BreakdownJoinFactoryGroupMembership(false, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_scheduleItem_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 3, 4);
						case ReportBreakdownType.Person: // 1
							// The schedule item's person field candidates are compared with the
							// person id.
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(_scheduleItem_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.ScheduleItem: // 7
							return new BreakdownJoinFactorySelf(_dataBindingItem_ScheduleItem_ScheduleItemId);
						case ReportBreakdownType.Day: // 12
							// The range-contains-point form: schedule start and end first, then an
							// array holding the day date. Day→ScheduleItem puts the day array
							// first.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.Tournament: // 29
							// The tournament item comes from
							// GetDataBindingItem_ScheduleItem_TournamentId("Tournament"), called
							// anew on each request. Tournament→ScheduleItem calls it with the same
							// argument, so both directions compare the same column.
							return new BreakdownJoinFactoryFieldEquals(GetDataBindingItem_ScheduleItem_TournamentId("Tournament"), _dataBindingItem_Tournament_TournamentId);
						case ReportBreakdownType.Year: // 41
							// The four-argument form compares two ranges: schedule start/end
							// against year start/end. The Week case below uses the same form.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// SCPersonSession has both a Date and a DateEnd, so its time joins treat it as a
				// range. Its links to sessions and session elements go through SessionId.
				case ReportBreakdownType.SCPersonSession: // 11
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→SCPersonSession with false and 4, 4.
							return new BreakdownJoinFactoryGroupMembership(false, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub, EntityType.Group, EntityType.Camp }), AddLayoutFieldBindingItemsByEntityType(_scPersonSession_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), ReportBindingItem.None, 4, 4);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactoryFieldEquals(AddLayoutFieldBindingItemsByEntityType(_scPersonSession_PersonFields, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.Person }), _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCPersonSession_PersonSessionId);
						case ReportBreakdownType.SCEntitySessionExercise: // 17
							// Exercises are linked by PersonSessionId. Sessions and session
							// elements below use SessionId instead.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonSession_PersonSessionId, _dataBindingItem_SCEntitySessionExercise_PersonSessionId);
						case ReportBreakdownType.SCSession: // 18
							// The person session's SessionId is compared with the session id, the
							// reverse of SCSession→SCPersonSession.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonSession_SessionId, _dataBindingItem_SCSession_SessionId);
						case ReportBreakdownType.SCSessionElement: // 19
							// Session elements share the SessionId key, so a person session links
							// to every element of its session.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonSession_SessionId, _dataBindingItem_SCSessionElement_SessionId);
						case ReportBreakdownType.Day: // 12
							// The range-contains-point form: session Date and DateEnd around an
							// array holding the day date.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });

						case ReportBreakdownType.Audit: // 6
							// The person session id is compared with the audit's KeyValue1,
							// matching Audit→SCPersonSession.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonSession_PersonSessionId, _dataBindingItem_Audit_KeyValue1);

						case ReportBreakdownType.Year: // 41
							// Range to range: session Date/DateEnd against year start/end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
						case ReportBreakdownType.SCType: // 42
							// The person session's TypeId is compared with the SC type id.
							// SCType→SCPersonSession swaps them.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonSession_TypeId, _dataBindingItem_SCType_TypeId);
					}
					break;

				// SCExercise has a single case and no self case, so (SCExercise, SCExercise) and
				// every other target get the no-join result.
				case ReportBreakdownType.SCExercise: // 44
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCEntitySessionExercise: // 17
							// The exercise id is compared with the exercise's ExerciseLinkId, not
							// an ExerciseId column.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCExercise_ExerciseId, _dataBindingItem_SCEntitySessionExercise_ExerciseLinkId);

					}
					break;

				// The entity session exercise keys itself on EntitySessionExerciseId and links out
				// through PersonSessionId and ExerciseLinkId.
				case ReportBreakdownType.SCEntitySessionExercise: // 17
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCEntitySessionExercise_PersonSessionId, _dataBindingItem_SCPersonSession_PersonSessionId);
						case ReportBreakdownType.SCEntitySessionExercise: // 17
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCEntitySessionExercise_EntitySessionExerciseId);
						case ReportBreakdownType.SCExercise: // 44
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCEntitySessionExercise_ExerciseLinkId, _dataBindingItem_SCExercise_ExerciseId);
					}
					break;

				// SCSession links to person sessions and elements through SessionId, and to weeks
				// and types through its own WeekId and TypeId.
				case ReportBreakdownType.SCSession: // 18
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSession_SessionId, _dataBindingItem_SCPersonSession_SessionId);
						case ReportBreakdownType.SCSession: // 18
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCSession_SessionId);
						case ReportBreakdownType.SCSessionElement: // 19
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSession_SessionId, _dataBindingItem_SCSessionElement_SessionId);
						case ReportBreakdownType.SCWeek: // 35
							// The session's WeekId is compared with the SC week id.
							// SCWeek→SCSession swaps them.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSession_WeekId, _dataBindingItem_SCWeek_WeekId);
						case ReportBreakdownType.SCType: // 42
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSession_TypeId, _dataBindingItem_SCType_TypeId);
					}
					break;

				// Session elements join to themselves on SessionElementId and to the session types
				// through their SessionId.
				case ReportBreakdownType.SCSessionElement: // 19
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSessionElement_SessionId, _dataBindingItem_SCPersonSession_SessionId);
						case ReportBreakdownType.SCSession: // 18
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCSessionElement_SessionId, _dataBindingItem_SCSession_SessionId);
						case ReportBreakdownType.SCSessionElement: // 19
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCSessionElement_SessionElementId);
					}
					break;

				// Day is a single date. Point-dated targets use the two-argument form, and
				// range-dated targets use an array holding the day date followed by the target's
				// start and end.
				case ReportBreakdownType.Day: // 12
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
							// The two-argument form with the day first. Assessment→Day passes the
							// same items swapped.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Day_Date, _dataBindingItem_Assessment_Date);
						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Day_Date, _dataBindingItem_MedicalEvent_Date);
						case ReportBreakdownType.Consultation: // 4
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Day_Date, _dataBindingItem_Consultation_Date);
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Day_Date, _dataBindingItem_Audit_Date);
						case ReportBreakdownType.ScheduleItem: // 7
							// The day inside schedule start and end. ScheduleItem→Day puts the
							// range first.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd);
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd);
						case ReportBreakdownType.Day: // 12
							// Day rows join to themselves on the day date, which serves as the
							// key.
							return new BreakdownJoinFactorySelf(_dataBindingItem_Day_Date);
						case ReportBreakdownType.RoleMembership: // 14
							// The day inside the role membership's start and end dates.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd);
						case ReportBreakdownType.StoredFile: // 15
							// The stored file date is passed as both start and end, so the range
							// form compares the day with that single date.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_StoredFile_Date, _dataBindingItem_StoredFile_Date);
						case ReportBreakdownType.Match: // 16
							// The day inside the match's Date and DateEnd.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd);
						case ReportBreakdownType.AppActivity: // 21
							// The overload taking two arrays: the day date against the activity's
							// DateTimeUpdatedUtc.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, new ReportBindingItem[] { _dataBindingItem_AppActivity_DateTimeUpdatedUtc });
						case ReportBreakdownType.Tournament: // 29
							// The day inside the tournament's start and end dates.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd);
						case ReportBreakdownType.Year: // 41
							// The day inside year start and end. The Week case below uses the week
							// bounds.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_Day_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Role links to persons through BreakdownJoinFactoryRolePerson and to audits and
				// memberships through its role id.
				case ReportBreakdownType.Role: // 13
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Person: // 1
							// The flag is true from Role and false from Person→Role. Both pass the
							// person id and -1, -1.
							return new BreakdownJoinFactoryRolePerson(true, _dataBindingItem_Person_PersonId, -1, -1);
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Role_RoleId, _dataBindingItem_Audit_RoleId);
						case ReportBreakdownType.Role: // 13
							return new BreakdownJoinFactorySelf(_dataBindingItem_Role_RoleId);
						case ReportBreakdownType.RoleMembership: // 14
							// The role id is compared with the membership's RoleId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Role_RoleId, _dataBindingItem_RoleMembership_RoleId);
					}
					break;

				// RoleMembership carries a person id, a role id, a region id and a start/end date
				// range.
				case ReportBreakdownType.RoleMembership: // 14
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→RoleMembership with false and the same 4, 5 pair.
							return new BreakdownJoinFactoryGroupMembership(false, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_RoleMembership_PersonId }, ReportBindingItem.None, 4, 5);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_RoleMembership_PersonId, _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.Day: // 12
							// The range-contains-point form: membership start/end around the day
							// date.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.Role: // 13
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_RoleMembership_RoleId, _dataBindingItem_Role_RoleId);
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactorySelf(_dataBindingItem_RoleMembership_RoleMembershipId);
						case ReportBreakdownType.Region: // 20
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_RoleMembership_RegionId, _dataBindingItem_Region_RegionId);
						case ReportBreakdownType.AppActivity: // 21
							// The membership id is compared with the activity's RoleMembershipId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_RoleMembership_RoleMembershipId, _dataBindingItem_AppActivity_RoleMembershipId);
						case ReportBreakdownType.Year: // 41
							// Range to range: membership start/end against year start/end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// A stored file links to people through two candidate columns, creator and
				// modifier, and to audits through the audit's KeyValue1.
				case ReportBreakdownType.StoredFile: // 15
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→StoredFile with false and 9, 9.
							return new BreakdownJoinFactoryGroupMembership(false, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_StoredFile_CreatorId, _dataBindingItem_StoredFile_ModifierId }, ReportBindingItem.None, 9, 9);
						case ReportBreakdownType.Person: // 1
							// The creator/modifier array comes first here, the reverse of
							// Person→StoredFile. AllowNullOverride is set in both.
							return new BreakdownJoinFactoryFieldEquals(new ReportBindingItem[] { _dataBindingItem_StoredFile_CreatorId, _dataBindingItem_StoredFile_ModifierId }, _dataBindingItem_Person_PersonId) { AllowNullOverride = true };
						case ReportBreakdownType.Audit: // 6
							// The stored file id is compared with the audit's KeyValue1.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_StoredFile_StoredFileId, _dataBindingItem_Audit_KeyValue1);
						case ReportBreakdownType.Day: // 12
							// The two-argument form with the file date first.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_StoredFile_Date, _dataBindingItem_Day_Date);
						case ReportBreakdownType.StoredFile: // 15
							return new BreakdownJoinFactorySelf(_dataBindingItem_StoredFile_StoredFileId);
						case ReportBreakdownType.Year: // 41
							// The file date as the point inside the year range.
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_StoredFile_Date }, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(new ReportBindingItem[] { _dataBindingItem_StoredFile_Date }, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
						case ReportBreakdownType.Assessment:
							// The stored file id is compared with layout fields typed StoredFile,
							// the reverse of Assessment→StoredFile.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_StoredFile_StoredFileId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.StoredFile }));
					}
					break;

				// Match has a Date/DateEnd range, two team ids, season/series/venue ids and the
				// official id slots used for person links.
				case ReportBreakdownType.Match: // 16
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Person: // 1
							// True from Match and false from Person→Match. The two id arrays are
							// passed in the same order in both directions.
							return new BreakdownJoinFactoryMatchPerson(true, new ReportBindingItem[] { _dataBindingItem_Person_GameAnalysisPlayerId, _dataBindingItem_Person_GameAnalysisCoachId, _dataBindingItem_Person_GameAnalysisOfficialId, _dataBindingItem_Person_GameAnalysisPersonId }, new ReportBindingItem[] { _dataBindingItem_Match_OfficialId1, _dataBindingItem_Match_OfficialId2, _dataBindingItem_Match_OfficialId3, _dataBindingItem_Match_OfficialId4, _dataBindingItem_Match_OfficialId5, _dataBindingItem_Match_OfficialId6, _dataBindingItem_Match_VideoOfficialId1, _dataBindingItem_Match_VideoOfficialId2 });
						case ReportBreakdownType.Assessment: // 3
							// The match id is compared with layout fields typed GameAnalysisMatch.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_MatchId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }));
						case ReportBreakdownType.Day: // 12
							// The range-contains-point form: match Date/DateEnd around the day
							// date.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactorySelf(_dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Season: // 22
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_SeasonId, _dataBindingItem_Season_SeasonId);
						case ReportBreakdownType.Series: // 23
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_SeriesId, _dataBindingItem_Series_SeriesId);
						case ReportBreakdownType.Venue: // 24
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_VenueId, _dataBindingItem_Venue_VenueId);
						case ReportBreakdownType.Club: // 25
							// A club matches a match when it is team A or team B. Club→Match
							// passes the club id first and the team array second.
							return new BreakdownJoinFactoryFieldEquals(new ReportBindingItem[] { _dataBindingItem_Match_TeamAId, _dataBindingItem_Match_TeamBId }, _dataBindingItem_Club_ClubId);
						case ReportBreakdownType.Trx: // 26
							// Ball-by-ball rows of both kinds link to the match through their own
							// MatchId column.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_MatchId, _dataBindingItem_Trx_MatchId);
						case ReportBreakdownType.TrxCricket: // 27
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_MatchId, _dataBindingItem_TrxCricket_MatchId);
						case ReportBreakdownType.Conversation: // 30
							// The match id is compared with the conversation's EntityId.
							// Conversation→Match swaps them.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Match_MatchId, _dataBindingItem_Conversation_EntityId);
						case ReportBreakdownType.Player: // 38
							// BreakdownJoinFactoryMatchPlayer takes true here. Player→Match passes
							// false but keeps the match id first and the player id second, so the
							// flag alone marks the direction.
							return new BreakdownJoinFactoryMatchPlayer(true, _dataBindingItem_Match_MatchId, _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.Year: // 41
							// Range to range: match Date/DateEnd against year start/end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Region links only through region id columns on groups, audits and role
				// memberships.
				case ReportBreakdownType.Region: // 20
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Region_RegionId, _dataBindingItem_Group_RegionId);
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Region_RegionId, _dataBindingItem_Audit_RegionId);
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Region_RegionId, _dataBindingItem_RoleMembership_RegionId);
						case ReportBreakdownType.Region: // 20
							return new BreakdownJoinFactorySelf(_dataBindingItem_Region_RegionId);
					}
					break;

				// AppActivity links to groups and role memberships only through its
				// RoleMembershipId, and joins to itself on AppActivityId.
				case ReportBreakdownType.AppActivity: // 21
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Group: // 0
							// Mirror of Group→AppActivity: person slot None, role membership slot
							// filled, pair 3, 3, flag false.
							return new BreakdownJoinFactoryGroupMembership(false, ReportBindingItem.None, ReportBindingItem.None, new ReportBindingItem[] { _dataBindingItem_AppActivity_RoleMembershipId }, 3, 3);
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_AppActivity_RoleMembershipId, _dataBindingItem_RoleMembership_RoleMembershipId);
						case ReportBreakdownType.AppActivity: // 21
							return new BreakdownJoinFactorySelf(_dataBindingItem_AppActivity_AppActivityId);
					}
					break;

				// Season→Assessment, Season→MedicalEvent and Season→Consultation share one case
				// and build the same factory. Only the layout fields passed in make the result
				// differ.
				case ReportBreakdownType.Season: // 22
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
						case ReportBreakdownType.MedicalEvent: // 5
						case ReportBreakdownType.Consultation: // 4
							// Here the season id comes second, after the field index, and is
							// followed by the Season-typed and match-typed layout fields. The
							// activity→Season cases place the season id last.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeason, _dataBindingItem_Season_SeasonId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeason }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }));
						case ReportBreakdownType.Match: // 16
							// The season id is compared with the match's SeasonId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Season_SeasonId, _dataBindingItem_Match_SeasonId);
						case ReportBreakdownType.Season: // 22
							return new BreakdownJoinFactorySelf(_dataBindingItem_Season_SeasonId);
					}
					break;

				// Series follows the Season block with fldSeries and series fields, and it also
				// links back to groups.
				case ReportBreakdownType.Series: // 23
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
						case ReportBreakdownType.MedicalEvent: // 5
						case ReportBreakdownType.Consultation: // 4
							// The series id comes second, followed by the Series-typed and
							// match-typed layout fields.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldSeries, _dataBindingItem_Series_SeriesId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisSeries }), AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }));
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Series_SeriesId, _dataBindingItem_Match_SeriesId);
						case ReportBreakdownType.Series: // 23
							return new BreakdownJoinFactorySelf(_dataBindingItem_Series_SeriesId);
						case ReportBreakdownType.Group: // 0
							// False from the Series side, with the same group ExternalId2 and
							// series id as Group→Series, and AllowNullOverride set.
							return new BreakdownJoinFactoryGroupSeries(false, _dataBindingItem_Group_ExternalId2, _dataBindingItem_Series_SeriesId) { AllowNullOverride = true };
					}
					break;

				// Venue follows the Season and Series blocks, but it has no Venue-typed layout
				// field.
				case ReportBreakdownType.Venue: // 24
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
						case ReportBreakdownType.MedicalEvent: // 5
						case ReportBreakdownType.Consultation: // 4
							// The direct-fields slot after the venue id is ReportBindingItem.None.
							// Only the match-typed layout fields and fldVenue reach the activity.
							return new BreakdownJoinFactoryFieldEqualsViaMatch(MatchFieldIndex.fldVenue, _dataBindingItem_Venue_VenueId, ReportBindingItem.None, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisMatch }));
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Venue_VenueId, _dataBindingItem_Match_VenueId);
						case ReportBreakdownType.Venue: // 24
							return new BreakdownJoinFactorySelf(_dataBindingItem_Venue_VenueId);
					}
					break;

				// Club reaches the activity types through Club-typed layout fields alone and uses
				// no via-match route.
				case ReportBreakdownType.Club: // 25
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
						case ReportBreakdownType.MedicalEvent: // 5
						case ReportBreakdownType.Consultation: // 4
							// The club id is compared with layout fields typed GameAnalysisClub.
							// One case serves all three activity types.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Club_ClubId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisClub }));
						case ReportBreakdownType.Match: // 16
							// The club id may equal either team id of the match.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Club_ClubId, new ReportBindingItem[] { _dataBindingItem_Match_TeamAId, _dataBindingItem_Match_TeamBId });
						case ReportBreakdownType.Club: // 25
							return new BreakdownJoinFactorySelf(_dataBindingItem_Club_ClubId);
						case ReportBreakdownType.Trx: // 26
							// The club id is compared with the ball-by-ball row's ClubId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Club_ClubId, _dataBindingItem_Trx_ClubId);
					}
					break;

				// Trx rows link to matches, clubs, conversation threads and stat types.
				case ReportBreakdownType.Trx: // 26
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Trx_MatchId, _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Trx: // 26
							// The self-join uses _dataBindingItems_Trx_KeyFields rather than one
							// id item.
							return new BreakdownJoinFactorySelf(_dataBindingItems_Trx_KeyFields);
						case ReportBreakdownType.ConversationThread: // 31
							// The Trx id is compared with the conversation thread's TrxId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Trx_TrxId, _dataBindingItem_ConversationThread_TrxId);
						case ReportBreakdownType.Club: // 25
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Trx_ClubId, _dataBindingItem_Club_ClubId);
						case ReportBreakdownType.StatType: // 45
							// The Trx row's StatType is compared with the stat type's Code column,
							// not with an id.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Trx_StatType, _dataBindingItem_StatType_Code);
					}
					break;

				// StatType has a case only for Trx and no self case.
				case ReportBreakdownType.StatType: // 45
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Trx: // 26
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_StatType_Code, _dataBindingItem_Trx_StatType);
					}
					break;

				// TrxCricket links only to its match and to itself.
				case ReportBreakdownType.TrxCricket: // 27
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_TrxCricket_MatchId, _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.TrxCricket: // 27
							// Like Trx, the self-join uses a key-field set,
							// _dataBindingItems_TrxCricket_KeyFields.
							return new BreakdownJoinFactorySelf(_dataBindingItems_TrxCricket_KeyFields);
					}
					break;

				// Tournament types join to themselves and to tournaments through TournamentTypeId.
				case ReportBreakdownType.TournamentType: // 28
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.TournamentType: // 28
							return new BreakdownJoinFactorySelf(_dataBindingItem_TournamentType_TournamentTypeId);
						case ReportBreakdownType.Tournament: // 29
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_TournamentType_TournamentTypeId, _dataBindingItem_Tournament_TournamentTypeId);
					}
					break;

				// Tournament has a start/end range and links to schedule items through the item
				// GetDataBindingItem_ScheduleItem_TournamentId returns.
				case ReportBreakdownType.Tournament: // 29
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.ScheduleItem: // 7
							// The same "Tournament" argument as in ScheduleItem→Tournament, with
							// the two sides swapped.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Tournament_TournamentId, GetDataBindingItem_ScheduleItem_TournamentId("Tournament"));
						case ReportBreakdownType.Day: // 12
							// The range-contains-point form: tournament start/end around the day
							// date.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.TournamentType: // 28
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Tournament_TournamentTypeId, _dataBindingItem_TournamentType_TournamentTypeId);
						case ReportBreakdownType.Tournament: // 29
							return new BreakdownJoinFactorySelf(_dataBindingItem_Tournament_TournamentId);
						case ReportBreakdownType.Year: // 41
							// Range to range: tournament start/end against year start/end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
						case ReportBreakdownType.Week: // 43
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
					}
					break;

				// Conversation links to matches through EntityId, to threads through
				// ConversationId and to layouts through SubEntityId.
				case ReportBreakdownType.Conversation: // 30
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Match: // 16
							// The conversation's EntityId is compared with the match id.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Conversation_EntityId, _dataBindingItem_Match_MatchId);
						case ReportBreakdownType.Conversation: // 30
							return new BreakdownJoinFactorySelf(_dataBindingItem_Conversation_ConversationId);
						case ReportBreakdownType.ConversationThread: // 31
							// The conversation id is compared with the thread's ConversationId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Conversation_ConversationId, _dataBindingItem_ConversationThread_ConversationId);
						case ReportBreakdownType.ConversationLayout: // 33
							// Conversation to ConversationLayout compares
							// Conversation_SubEntityId with
							// ConversationLayout_ConversationLayoutId. The reverse case below
							// compares ConversationLayout_ConversationLayoutId with
							// Conversation_SubEntityId, so the two directions use the same
							// conversation item.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Conversation_SubEntityId, _dataBindingItem_ConversationLayout_ConversationLayoutId);
					}
					break;

				// ConversationLayout has only the Conversation case and no self case.
				case ReportBreakdownType.ConversationLayout: // 33
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Conversation: // 30
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationLayout_ConversationLayoutId, _dataBindingItem_Conversation_SubEntityId);
					}
					break;

				// ConversationThread reaches conversations, comments, roles and Trx rows.
				case ReportBreakdownType.ConversationThread: // 31
					switch (breakdownTypeTo)
					{
						// These three targets are listed but only break, so they get the same
						// no-join result as targets with no case at all. For example,
						// (ConversationThread, Tournament) returns
						// BreakdownJoinFactoryNone.Instance.
						case ReportBreakdownType.TrxCricket: // 27
						case ReportBreakdownType.TournamentType: // 28
						case ReportBreakdownType.Tournament: // 29
							break;
						case ReportBreakdownType.Conversation: // 30
							// The thread's ConversationId is compared with the conversation id.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThread_ConversationId, _dataBindingItem_Conversation_ConversationId);
						case ReportBreakdownType.ConversationThread: // 31
							return new BreakdownJoinFactorySelf(_dataBindingItem_ConversationThread_ConversationThreadId);
						case ReportBreakdownType.ConversationThreadComment: // 32
							// The thread id is compared with the comment's ConversationThreadId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThread_ConversationThreadId, _dataBindingItem_ConversationThreadComment_ConversationThreadId);
						case ReportBreakdownType.ConversationThreadRole: // 47
							// The thread id is compared with the role's ThreadId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThread_ConversationThreadId, _dataBindingItem_ConversationThreadRole_ThreadId);

						case ReportBreakdownType.Trx: // 26
							// The thread's TrxId is compared with the Trx id, the reverse of
							// Trx→ConversationThread.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThread_TrxId, _dataBindingItem_Trx_TrxId);
					}
					break;

				// ConversationThreadRole links to threads through ThreadId and to people through
				// PersonId.
				case ReportBreakdownType.ConversationThreadRole: // 47
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.ConversationThread: // 31
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThreadRole_ThreadId, _dataBindingItem_ConversationThread_ConversationThreadId);
						case ReportBreakdownType.Person: // 1
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThreadRole_PersonId, _dataBindingItem_Person_PersonId);
						case ReportBreakdownType.ConversationThreadRole: // 47
							// The self-join key is the pair of thread id and role type id.
							// PersonId is not part of it.
							return new BreakdownJoinFactorySelf(new ReportBindingItem[] { _dataBindingItem_ConversationThreadRole_ThreadId, _dataBindingItem_ConversationThreadRole_RoleTypeId });
					}
					break;

				// Comments link only to their thread and to themselves.
				case ReportBreakdownType.ConversationThreadComment: // 32
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.ConversationThread: // 31
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_ConversationThreadComment_ConversationThreadId, _dataBindingItem_ConversationThread_ConversationThreadId);
						case ReportBreakdownType.ConversationThreadComment: // 32
							return new BreakdownJoinFactorySelf(_dataBindingItem_ConversationThreadComment_ConversationThreadCommentId);
					}
					break;

				// SCType links to programs, person programs, person sessions and sessions through
				// their TypeId columns.
				case ReportBreakdownType.SCType: // 42
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCType: // 42
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCType_TypeId);
						case ReportBreakdownType.SCProgram: // 34
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCType_TypeId, _dataBindingItem_SCProgram_TypeId);
						case ReportBreakdownType.SCPersonProgram: // 36
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCType_TypeId, _dataBindingItem_SCPersonProgram_TypeId);

						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCType_TypeId, _dataBindingItem_SCPersonSession_TypeId);

						case ReportBreakdownType.SCSession: // 18
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCType_TypeId, _dataBindingItem_SCSession_TypeId);
					}
					break;

				// Programs join to weeks through ProgramId and to types through TypeId.
				case ReportBreakdownType.SCProgram: // 34
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCProgram: // 34
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCProgram_ProgramId);
						case ReportBreakdownType.SCWeek: // 35
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCProgram_ProgramId, _dataBindingItem_SCWeek_ProgramId);
						case ReportBreakdownType.SCType: // 42
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCProgram_TypeId, _dataBindingItem_SCType_TypeId);
					}
					break;

				// SCWeek links sessions through WeekId and programs through ProgramId.
				case ReportBreakdownType.SCWeek: // 35
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCSession: // 18
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCWeek_WeekId, _dataBindingItem_SCSession_WeekId);
						case ReportBreakdownType.SCProgram: // 34
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCWeek_ProgramId, _dataBindingItem_SCProgram_ProgramId);
						case ReportBreakdownType.SCWeek: // 35
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCWeek_WeekId);
					}
					break;

				// Person programs join to person weeks through PersonProgramId.
				case ReportBreakdownType.SCPersonProgram: // 36
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCPersonProgram: // 36
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCPersonProgram_PersonProgramId);
						case ReportBreakdownType.SCPersonWeek: // 37
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonProgram_PersonProgramId, _dataBindingItem_SCPersonWeek_PersonProgramId);
						case ReportBreakdownType.SCType: // 42
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonProgram_TypeId, _dataBindingItem_SCType_TypeId);
					}
					break;

				// Person weeks link to person sessions through the session's PersonWeekId and to
				// programs through PersonProgramId.
				case ReportBreakdownType.SCPersonWeek: // 37
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonWeek_PersonWeekId, _dataBindingItem_SCPersonSession_PersonWeekId);
						case ReportBreakdownType.SCPersonProgram: // 36
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_SCPersonWeek_PersonProgramId, _dataBindingItem_SCPersonProgram_PersonProgramId);
						case ReportBreakdownType.SCPersonWeek: // 37
							return new BreakdownJoinFactorySelf(_dataBindingItem_SCPersonWeek_PersonWeekId);
					}
					break;

				// Player links to people through the person's game-analysis player id, to the
				// activity types through GameAnalysisPlayer layout fields, and to matches through
				// BreakdownJoinFactoryMatchPlayer.
				case ReportBreakdownType.Player: // 38
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Person: // 1
							// The player id is compared with the person's GameAnalysisPlayerId.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Player_PlayerId, _dataBindingItem_Person_GameAnalysisPlayerId);
						case ReportBreakdownType.Assessment: // 3
						case ReportBreakdownType.MedicalEvent: // 5
						case ReportBreakdownType.Consultation: // 4
							// One case serves Assessment, MedicalEvent and Consultation: the
							// player id against GameAnalysisPlayer-typed layout fields.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Player_PlayerId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.GameAnalysisPlayer }));
						case ReportBreakdownType.Match: // 16
							// False from Player, with the match id still first and the player id
							// second, as in Match→Player.
							return new BreakdownJoinFactoryMatchPlayer(false, _dataBindingItem_Match_MatchId, _dataBindingItem_Player_PlayerId);
						case ReportBreakdownType.Player: // 38
							return new BreakdownJoinFactorySelf(_dataBindingItem_Player_PlayerId);
					}
					break;

				// Code types join to codes through the code's CodeTypeId.
				case ReportBreakdownType.CodeType: // 39
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.CodeType: // 39
							return new BreakdownJoinFactorySelf(_dataBindingItem_CodeType_CodeTypeId);
						case ReportBreakdownType.Code: // 40
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_CodeType_CodeTypeId, _dataBindingItem_Code_CodeTypeId);
					}
					break;

				// Code links to assessments through CodeType-typed layout fields and to code types
				// through CodeTypeId.
				case ReportBreakdownType.Code: // 40
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
							// The code id is compared with layout fields typed CodeType, the
							// reverse of Assessment→Code.
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Code_CodeId, AddLayoutFieldBindingItemsByEntityType(ReportBindingItem.None, parentLayoutIdsAndNames, parentLayoutFields, new EntityType[] { EntityType.CodeType }));
						case ReportBreakdownType.CodeType: // 39
							return new BreakdownJoinFactoryFieldEquals(_dataBindingItem_Code_CodeTypeId, _dataBindingItem_CodeType_CodeTypeId);
						case ReportBreakdownType.Code: // 40
							return new BreakdownJoinFactorySelf(_dataBindingItem_Code_CodeId);
					}
					break;

				// In every Year case the year start and end come first. Point-dated targets then
				// follow as a one-item array, and ranged targets as their own start and end.
				case ReportBreakdownType.Year: // 41
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_Assessment_Date });
						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_MedicalEvent_Date });
						case ReportBreakdownType.Consultation: // 4
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_Consultation_Date });
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_Audit_Date });
						case ReportBreakdownType.ScheduleItem: // 7
							// Range to range with the schedule item's start and end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd);
						case ReportBreakdownType.SCPersonSession: // 11
							// Range to range with the person session's Date and DateEnd.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd);
						case ReportBreakdownType.Day: // 12
							// An array holding the day date inside the year range.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.Week: // 43
							// Year against week as range to range. Week→Year passes the week range
							// first.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd);
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd);
						case ReportBreakdownType.StoredFile: // 15
							// The stored file date is given as both start and end, as in the Week
							// case below.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_StoredFile_Date, _dataBindingItem_StoredFile_Date);
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd);
						case ReportBreakdownType.AppActivity: // 21
							// An array holding the activity's DateTimeUpdatedUtc inside the year
							// range.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, new ReportBindingItem[] { _dataBindingItem_AppActivity_DateTimeUpdatedUtc });
						case ReportBreakdownType.Tournament: // 29
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd, _dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd);
						case ReportBreakdownType.Year: // 41
							// Years join to themselves on the year start date alone.
							return new BreakdownJoinFactorySelf(_dataBindingItem_Year_DateStart);
					}
					break;

				// Week mirrors the Year block with the week's start and end, and adds a Year case.
				case ReportBreakdownType.Week: // 43
					switch (breakdownTypeTo)
					{
						case ReportBreakdownType.Assessment: // 3
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_Assessment_Date });
						case ReportBreakdownType.MedicalEvent: // 5
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_MedicalEvent_Date });
						case ReportBreakdownType.Consultation: // 4
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_Consultation_Date });
						case ReportBreakdownType.Audit: // 6
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_Audit_Date });
						case ReportBreakdownType.ScheduleItem: // 7
							// Range to range with the schedule item's start and end.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_ScheduleItem_DateStart, _dataBindingItem_ScheduleItem_DateEnd);
						case ReportBreakdownType.SCPersonSession: // 11
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_SCPersonSession_Date, _dataBindingItem_SCPersonSession_DateEnd);
						case ReportBreakdownType.Day: // 12
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_Day_Date });
						case ReportBreakdownType.RoleMembership: // 14
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_RoleMembership_DateStart, _dataBindingItem_RoleMembership_DateEnd);
						case ReportBreakdownType.StoredFile: // 15
							// The stored file date as both bounds, as in the Year block.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_StoredFile_Date, _dataBindingItem_StoredFile_Date);
						case ReportBreakdownType.Match: // 16
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_Match_Date, _dataBindingItem_Match_DateEnd);
						case ReportBreakdownType.AppActivity: // 21
							// An array holding the activity's DateTimeUpdatedUtc inside the week
							// range.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, new ReportBindingItem[] { _dataBindingItem_AppActivity_DateTimeUpdatedUtc });
						case ReportBreakdownType.Tournament: // 29
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_Tournament_DateStart, _dataBindingItem_Tournament_DateEnd);
						case ReportBreakdownType.Week: // 43
							// Weeks join to themselves on the week start date alone.
							return new BreakdownJoinFactorySelf(_dataBindingItem_Week_DateStart);
						case ReportBreakdownType.Year: // 41
							// Week start/end first, then year start/end. Year→Week passes the same
							// four items in the opposite order.
							return new BreakdownJoinFactoryFieldEqualsRange(_dataBindingItem_Week_DateStart, _dataBindingItem_Week_DateEnd, _dataBindingItem_Year_DateStart, _dataBindingItem_Year_DateEnd);
					}
					break;
			}

			// Reached for any source type without a block and for any target its block does not
			// list. All such calls share the one BreakdownJoinFactoryNone instance instead of a
			// new object.
			return BreakdownJoinFactoryNone.Instance;
		}
	}
}

/*
 * Builds one level of a report's data store. It files the requested breakdowns by type number,
 * then loads the matching items for each type and records their store indexes in a 48-slot array.
 * For each type, a child data source with a subset breakdown filters items already held at the
 * parent level; every other case queries the data source. Order matters: person and layout indexes
 * feed the joined types, and slots such as matches, sessions, conversations and code types feed
 * later types. The method then adds the current person for a top-level source, applies the joins
 * and wraps everything in a StoreLevel.
 */
using System;
using System.Xml.XPath;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// Returns the loaded level for one data source. The many load flags are passed through to
		/// the individual loaders, and the injury flags are mostly reduced to false unless the
		/// breakdown is a subset. Each breakdown's Type is used as an array index, so a value of 48
		/// or more throws IndexOutOfRangeException.
		/// </summary>
		private static ReportResolver.StoreLevel LoadStoreLevel(IReportResolverDataSource dataSource, ReportBreakdown[] breakdowns, ReportResolver.Store store, ReportResolver.EnvironmentNameTable environmentNameTable, bool isChildDataSource, ReportResolver.StoreLevel parentStoreLevel, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent, bool loadGroupImages, bool loadInjuryStatusDataByGroup, bool loadClubImages, bool loadSeriesImages, bool loadMatchStatsSummaryCricket, bool loadMatchSummarySecs, bool loadSCTypeImages, bool loadStoredFileParentFolders, bool loadStatTypes, bool loadQualifierValues, bool loadPersonProfileData, bool loadThumbnailImages, ReportDefinition definition)
		{
			// One slot per breakdown type number, filled from the breakdowns array. The code
			// treats slot 1 as Person, 2 as Layout, 3 as Assessment, 4 as Consultation and 5 as
			// MedicalEvent, matching the enum values passed to GetItemIndexesRaw in each branch.
			ReportBreakdown[] breakdownsByType = new ReportBreakdown[48];
			// For each type, records whether slot 2 already held a layout breakdown when that
			// type's entry was visited. GetLayoutIndexes later reads this flag for assessments,
			// medical events and consultations.
			bool[] hasLayoutBreakdown = new bool[48];
			// Layout ids read from each parent-layout type's own condition. They are passed to
			// GetLayoutIndexes, and when no explicit layout breakdown exists they are merged into
			// a derived layout condition.
			int[][] parentLayoutIds = new int[48][];
			// The result of this method: one index array per type, or null when that type is not
			// loaded. LoadGroups, LoadSeriess and LoadMatches also receive it, so slots can be
			// filled outside this method before being read here.
			int[][] itemIndexes = new int[48][];
			// Set when any breakdown carries parent layout ids, so that layouts get loaded even
			// without an explicit layout breakdown.
			bool hasParentLayoutBreakdown = false;
			foreach (ReportBreakdown reportBreakdown in breakdowns)
			{
				// If two breakdowns share a Type, the later one replaces the earlier one here.
				// ApplyJoins still receives the full original array.
				breakdownsByType[(int)reportBreakdown.Type] = reportBreakdown;
				// This depends on array order. If the layout breakdown appears after, say, the
				// assessment breakdown, hasLayoutBreakdown[3] stays false even though a layout
				// breakdown exists.
				hasLayoutBreakdown[(int)reportBreakdown.Type] = (breakdownsByType[2] != null);
				if (ReportBreakdown.GetBreakdownTypeHasParentLayout(reportBreakdown.Type))
				{
					// The field name searched in the condition is the type's item name from
					// _breakdownTypeItemNames with ".Layout" appended.
					parentLayoutIds[(int)reportBreakdown.Type] = ReportResolver.GetLayoutIdsFromBreakdownCondition(reportBreakdown.Condition, ReportResolver._breakdownTypeItemNames[(int)reportBreakdown.Type] + ".Layout");
					hasParentLayoutBreakdown = true;
				}
			}
			// startedOn and now come only from LoadGroups and are handed unchanged to the
			// StoreLevel at the end.
			DateTime startedOn;
			DateTime now;
			// Runs before every other loader and receives breakdownsByType and itemIndexes, so it
			// both reads the filed breakdowns and may write slots. Any slot this method later sets
			// to null overwrites what LoadGroups put there.
			ReportResolver.LoadGroups(dataSource, store, environmentNameTable, isChildDataSource, parentStoreLevel, loadPersonPortraits, loadInjurySummaryDataByPerson, loadGroupImages, loadInjuryStatusDataByGroup, breakdownsByType, itemIndexes, out startedOn, out now, loadPersonProfileData);
			// Defaults for the level's date range. Only the person breakdown can replace them,
			// further down.
			DateTime dateFrom = store.Environment.DateFrom;
			DateTime dateTo = store.Environment.DateTo;
			// Kept in a local because every joined type below passes it to GetJoinFields,
			// including when it is null.
			ReportBreakdown personBreakdown = breakdownsByType[1];
			if (personBreakdown == null)
			{
				// Newly allocated jagged-array slots are already null, so this only overwrites a
				// value LoadGroups may have stored. The same applies to every "= null" branch
				// below.
				itemIndexes[1] = null;
			}
			else
			{
				// The stored condition and its formula are parsed against the environment's
				// external functions and the name table. Every branch below repeats this step
				// before loading.
				ReportBreakdownConditionParsed condition = ReportResolver.ParseBreakdownCondition(personBreakdown.Condition, personBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				// This is the branching rule used for every type. A child data source with a
				// subset breakdown narrows the items the store already holds; anything else loads
				// from dataSource.
				if (isChildDataSource && personBreakdown.IsSubset)
				{
					int[] parentItemIndexes = null;
					// A child source may have no parent level. In that case null parent indexes
					// are passed on to the FromExisting loader.
					if (parentStoreLevel != null)
					{
						parentItemIndexes = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Person);
					}
					itemIndexes[1] = store.LoadPersonsFromExisting(condition, parentItemIndexes);
				}
				else
				{
					// Injury summary and status data are requested only when both the caller's
					// flag and the breakdown's IsSubset are true. For example,
					// loadInjurySummaryDataByPerson=true with IsSubset=false passes false.
					itemIndexes[1] = store.LoadPersonsFromDataSource(dataSource, condition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && personBreakdown.IsSubset, loadInjuryStatusDataByPerson && personBreakdown.IsSubset, true, loadPersonProfileData);
				}
				// A null result keeps the current value. For example, if FieldDateFrom resolves to
				// null and FieldDateTo resolves to a date, dateFrom keeps the environment's
				// DateFrom and only dateTo changes.
				dateFrom = (ReportResolver.ResolveDateExpression(personBreakdown.FieldDateFrom, store.Environment.ExternalFunctions, environmentNameTable) ?? dateFrom);
				dateTo = (ReportResolver.ResolveDateExpression(personBreakdown.FieldDateTo, store.Environment.ExternalFunctions, environmentNameTable) ?? dateTo);
			}
			ReportBreakdown layoutBreakdown = breakdownsByType[2];
			// Layouts are skipped only when there is neither an explicit layout breakdown nor any
			// parent layout ids. Either one alone forces a layout load.
			if (layoutBreakdown == null && !hasParentLayoutBreakdown)
			{
				itemIndexes[2] = null;
			}
			else
			{
				bool isSubset;
				ReportBreakdownCondition condition2;
				string conditionFormula;
				// An explicit layout breakdown takes precedence; the derived path is used only
				// when layouts are needed for parent-layout types alone.
				if (layoutBreakdown != null)
				{
					isSubset = layoutBreakdown.IsSubset;
					condition2 = layoutBreakdown.Condition;
					conditionFormula = layoutBreakdown.ConditionFormula;
				}
				else
				{
					// A derived layout load counts as a subset, so a child source filters the
					// parent's layouts instead of querying the data source.
					isSubset = true;
					// Builds the condition from every type's collected parentLayoutIds. Slots for
					// types without parent layouts stay null in that array.
					condition2 = ReportResolver.DeriveLayoutBreakdownCondition(parentLayoutIds);
					conditionFormula = null;
				}
				ReportBreakdownConditionParsed condition3 = ReportResolver.ParseBreakdownCondition(condition2, conditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				// This uses the non-short-circuit &. Both operands are plain locals, so the result
				// equals &&.
				if (isChildDataSource & isSubset)
				{
					int[] parentItemIndexes2 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes2 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Layout);
					}
					itemIndexes[2] = store.LoadLayoutsFromExisting(condition3, parentItemIndexes2);
				}
				else
				{
					// Layout loads from the data source take only the club and series image flags
					// of all the load flags.
					itemIndexes[2] = store.LoadLayoutsFromDataSource(dataSource, condition3, environmentNameTable, loadClubImages, loadSeriesImages);
				}
			}
			ReportBreakdown assessmentBreakdown = breakdownsByType[3];
			if (assessmentBreakdown == null)
			{
				itemIndexes[3] = null;
			}
			else
			{
				// Null when no layouts were loaded. GetLayoutIndexes decides what that means for
				// assessments.
				int[] layoutIndexes = itemIndexes[2];
				bool joinForPersonBreakdownOnly;
				ReportBreakdownConditionType joinBreakdownType;
				string[] joinFields;
				// Returns, through out parameters, whether the join targets the person breakdown
				// only, the join condition type and the join field names. The same call shape is
				// repeated for every joined type below.
				ReportResolver.GetJoinFields(assessmentBreakdown, personBreakdown, out joinForPersonBreakdownOnly, out joinBreakdownType, out joinFields);
				// When joinForPersonBreakdownOnly is true, no person index list is passed.
				// Otherwise slot 1 is passed, which is itself null when there is no person
				// breakdown.
				int[] joinForPersonBreakdownOnlyPersonIndexes = joinForPersonBreakdownOnly ? null : itemIndexes[1];
				// The last two literals vary by type: assessments pass true and 0, while the
				// others pass false with 1, 2 or 6. The definition is passed to every such call.
				int[] joinFieldIds = ReportResolver.GetJoinFieldIds(store.Environment, assessmentBreakdown, joinFields, true, 0, definition);
				// Only assessments convert the join field ids, by a plain cast to
				// ReportResolverAssessmentPersonJoinField. Every other joined type passes the raw
				// int ids.
				ReportResolverAssessmentPersonJoinField[] joinFields2 = Utilities.ArrayConvertAll<int, ReportResolverAssessmentPersonJoinField>(joinFieldIds, (int fieldId) => (ReportResolverAssessmentPersonJoinField)fieldId);
				// The breakdown's own condition is combined with a join condition built from the
				// join fields, their ids and, when present, the person indexes.
				ReportBreakdownCondition condition4 = ReportBreakdownCondition.CombineConditions(assessmentBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType, joinFields, joinFieldIds, store, joinForPersonBreakdownOnlyPersonIndexes));
				// Combines the loaded layouts with this type's flag from hasLayoutBreakdown and
				// its parent layout ids to give the layout filter for assessments.
				int[] layoutIndexesRaw = ReportResolver.GetLayoutIndexes(store, layoutIndexes, hasLayoutBreakdown[3], parentLayoutIds[3]);
				// The formula is parsed together with the combined condition, so the join
				// restriction is part of the parsed condition the loader receives.
				ReportBreakdownConditionParsed condition5 = ReportResolver.ParseBreakdownCondition(condition4, assessmentBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && assessmentBreakdown.IsSubset)
				{
					int[] parentItemIndexes3 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes3 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Assessment);
					}
					// The FromExisting path receives the same join, person and layout inputs as
					// the data-source path, plus the parent's assessment indexes.
					itemIndexes[3] = store.LoadAssessmentsFromExisting(joinFields2, joinForPersonBreakdownOnlyPersonIndexes, layoutIndexesRaw, condition5, parentItemIndexes3);
				}
				else
				{
					// Unlike the person load, thumbnail images are requested here too. The image
					// and match-summary flags pass through without regard to IsSubset.
					itemIndexes[3] = store.LoadAssessmentsFromDataSource(dataSource, joinFields2, joinForPersonBreakdownOnlyPersonIndexes, layoutIndexesRaw, condition5, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && assessmentBreakdown.IsSubset, loadInjuryStatusDataByPerson && assessmentBreakdown.IsSubset, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadPersonProfileData, loadThumbnailImages);
				}
			}
			// Slots 8, 9 and 10 use the plain pattern with no join, layout or parent-type input,
			// and their data-source loaders take no load flags.
			ReportBreakdown medicalEventCategory1Breakdown = breakdownsByType[8];
			if (medicalEventCategory1Breakdown == null)
			{
				itemIndexes[8] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition6 = ReportResolver.ParseBreakdownCondition(medicalEventCategory1Breakdown.Condition, medicalEventCategory1Breakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && medicalEventCategory1Breakdown.IsSubset)
				{
					int[] parentItemIndexes4 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes4 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.MedicalEventCategory1);
					}
					itemIndexes[8] = store.LoadMedicalEventCategory1sFromExisting(condition6, parentItemIndexes4);
				}
				else
				{
					itemIndexes[8] = store.LoadMedicalEventCategory1sFromDataSource(dataSource, condition6, environmentNameTable);
				}
			}
			// Same plain pattern as slot 8, for the second medical event category.
			ReportBreakdown medicalEventCategory2Breakdown = breakdownsByType[9];
			if (medicalEventCategory2Breakdown == null)
			{
				itemIndexes[9] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition7 = ReportResolver.ParseBreakdownCondition(medicalEventCategory2Breakdown.Condition, medicalEventCategory2Breakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && medicalEventCategory2Breakdown.IsSubset)
				{
					int[] parentItemIndexes5 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes5 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.MedicalEventCategory2);
					}
					itemIndexes[9] = store.LoadMedicalEventCategory2sFromExisting(condition7, parentItemIndexes5);
				}
				else
				{
					itemIndexes[9] = store.LoadMedicalEventCategory2sFromDataSource(dataSource, condition7, environmentNameTable);
				}
			}
			// Same plain pattern, for the third medical event category in slot 10.
			ReportBreakdown medicalEventCategory3Breakdown = breakdownsByType[10];
			if (medicalEventCategory3Breakdown == null)
			{
				itemIndexes[10] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition8 = ReportResolver.ParseBreakdownCondition(medicalEventCategory3Breakdown.Condition, medicalEventCategory3Breakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && medicalEventCategory3Breakdown.IsSubset)
				{
					int[] parentItemIndexes6 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes6 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.MedicalEventCategory3);
					}
					itemIndexes[10] = store.LoadMedicalEventCategory3sFromExisting(condition8, parentItemIndexes6);
				}
				else
				{
					itemIndexes[10] = store.LoadMedicalEventCategory3sFromDataSource(dataSource, condition8, environmentNameTable);
				}
			}
			// Must stay before consultations, which read slot 5 as their medical event indexes.
			ReportBreakdown medicalEventBreakdown = breakdownsByType[5];
			if (medicalEventBreakdown == null)
			{
				itemIndexes[5] = null;
			}
			else
			{
				// Read from slot 2 after the layout load above, so it reflects either the explicit
				// or the derived layout load.
				int[] layoutIndexes2 = itemIndexes[2];
				bool joinForPersonBreakdownOnly2;
				ReportBreakdownConditionType joinBreakdownType2;
				string[] joinFields3;
				ReportResolver.GetJoinFields(medicalEventBreakdown, personBreakdown, out joinForPersonBreakdownOnly2, out joinBreakdownType2, out joinFields3);
				int[] joinForPersonBreakdownOnlyPersonIndexes2 = joinForPersonBreakdownOnly2 ? null : itemIndexes[1];
				// The medical event join uses false and 1 in GetJoinFieldIds. Audits, schedule
				// items, SC person programs and role memberships use the same pair.
				int[] joinFieldIds2 = ReportResolver.GetJoinFieldIds(store.Environment, medicalEventBreakdown, joinFields3, false, 1, definition);
				ReportBreakdownCondition condition9 = ReportBreakdownCondition.CombineConditions(medicalEventBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType2, joinFields3, joinFieldIds2, store, joinForPersonBreakdownOnlyPersonIndexes2));
				// Uses this type's own hasLayoutBreakdown and parentLayoutIds entries (slot 5),
				// not those for assessments.
				int[] layoutIndexesRaw2 = ReportResolver.GetLayoutIndexes(store, layoutIndexes2, hasLayoutBreakdown[5], parentLayoutIds[5]);
				ReportBreakdownConditionParsed condition10 = ReportResolver.ParseBreakdownCondition(condition9, medicalEventBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && medicalEventBreakdown.IsSubset)
				{
					int[] parentItemIndexes7 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes7 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.MedicalEvent);
					}
					itemIndexes[5] = store.LoadMedicalEventsFromExisting(joinFieldIds2, joinForPersonBreakdownOnlyPersonIndexes2, layoutIndexesRaw2, condition10, parentItemIndexes7);
				}
				else
				{
					// Medical events and consultations are the data-source loaders that also
					// receive isChildDataSource. They additionally gate the medical-event injury
					// status flag by IsSubset.
					itemIndexes[5] = store.LoadMedicalEventsFromDataSource(dataSource, isChildDataSource, joinFieldIds2, joinForPersonBreakdownOnlyPersonIndexes2, layoutIndexesRaw2, condition10, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && medicalEventBreakdown.IsSubset, loadInjuryStatusDataByPerson && medicalEventBreakdown.IsSubset, loadInjuryStatusDataByMedicalEvent && medicalEventBreakdown.IsSubset, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadPersonProfileData);
				}
			}
			ReportBreakdown consultationBreakdown = breakdownsByType[4];
			if (consultationBreakdown == null)
			{
				itemIndexes[4] = null;
			}
			else
			{
				int[] layoutIndexes3 = itemIndexes[2];
				// Null when there is no medical event breakdown. It is passed to both consultation
				// loaders as an additional filter input.
				int[] medicalEventIndexes = itemIndexes[5];
				bool joinForPersonBreakdownOnly3;
				ReportBreakdownConditionType joinBreakdownType3;
				string[] joinFields5;
				ReportResolver.GetJoinFields(consultationBreakdown, personBreakdown, out joinForPersonBreakdownOnly3, out joinBreakdownType3, out joinFields5);
				int[] joinForPersonBreakdownOnlyPersonIndexes3 = joinForPersonBreakdownOnly3 ? null : itemIndexes[1];
				// Consultations pass 2 to GetJoinFieldIds, as SC person weeks and sessions do.
				int[] joinFieldIds3 = ReportResolver.GetJoinFieldIds(store.Environment, consultationBreakdown, joinFields5, false, 2, definition);
				ReportBreakdownCondition condition11 = ReportBreakdownCondition.CombineConditions(consultationBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType3, joinFields5, joinFieldIds3, store, joinForPersonBreakdownOnlyPersonIndexes3));
				int[] layoutIndexesRaw3 = ReportResolver.GetLayoutIndexes(store, layoutIndexes3, hasLayoutBreakdown[4], parentLayoutIds[4]);
				ReportBreakdownConditionParsed condition12 = ReportResolver.ParseBreakdownCondition(condition11, consultationBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && consultationBreakdown.IsSubset)
				{
					int[] parentItemIndexes8 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes8 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Consultation);
					}
					// Takes the medical event indexes between the layout indexes and the
					// condition, unlike the other joined FromExisting loaders.
					itemIndexes[4] = store.LoadConsultationsFromExisting(joinFieldIds3, joinForPersonBreakdownOnlyPersonIndexes3, layoutIndexesRaw3, medicalEventIndexes, condition12, parentItemIndexes8);
				}
				else
				{
					itemIndexes[4] = store.LoadConsultationsFromDataSource(dataSource, isChildDataSource, joinFieldIds3, joinForPersonBreakdownOnlyPersonIndexes3, layoutIndexesRaw3, medicalEventIndexes, condition12, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && consultationBreakdown.IsSubset, loadInjuryStatusDataByPerson && consultationBreakdown.IsSubset, loadInjuryStatusDataByMedicalEvent && consultationBreakdown.IsSubset, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadPersonProfileData);
				}
			}
			ReportBreakdown auditBreakdown = breakdownsByType[6];
			if (auditBreakdown == null)
			{
				itemIndexes[6] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly4;
				ReportBreakdownConditionType joinBreakdownType4;
				string[] joinFields7;
				ReportResolver.GetJoinFields(auditBreakdown, personBreakdown, out joinForPersonBreakdownOnly4, out joinBreakdownType4, out joinFields7);
				int[] joinForPersonBreakdownOnlyPersonIndexes4 = joinForPersonBreakdownOnly4 ? null : itemIndexes[1];
				int[] joinFieldIds4 = ReportResolver.GetJoinFieldIds(store.Environment, auditBreakdown, joinFields7, false, 1, definition);
				// Audits combine, join and parse in one expression and carry no layout filter,
				// unlike assessments, medical events and consultations.
				ReportBreakdownConditionParsed condition13 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(auditBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType4, joinFields7, joinFieldIds4, store, joinForPersonBreakdownOnlyPersonIndexes4)), auditBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && auditBreakdown.IsSubset)
				{
					int[] parentItemIndexes9 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes9 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Audit);
					}
					// Join field ids and person indexes are passed even on the FromExisting path,
					// so the join restriction also applies when filtering the parent's audits.
					itemIndexes[6] = store.LoadAuditsFromExisting(joinFieldIds4, joinForPersonBreakdownOnlyPersonIndexes4, condition13, parentItemIndexes9);
				}
				else
				{
					itemIndexes[6] = store.LoadAuditsFromDataSource(dataSource, joinFieldIds4, joinForPersonBreakdownOnlyPersonIndexes4, condition13, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && auditBreakdown.IsSubset, loadInjuryStatusDataByPerson && auditBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// Schedule items follow the same joined pattern as audits, with no layout filter.
			ReportBreakdown scheduleItemBreakdown = breakdownsByType[7];
			if (scheduleItemBreakdown == null)
			{
				itemIndexes[7] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly5;
				ReportBreakdownConditionType joinBreakdownType5;
				string[] joinFields9;
				ReportResolver.GetJoinFields(scheduleItemBreakdown, personBreakdown, out joinForPersonBreakdownOnly5, out joinBreakdownType5, out joinFields9);
				int[] joinForPersonBreakdownOnlyPersonIndexes5 = joinForPersonBreakdownOnly5 ? null : itemIndexes[1];
				int[] joinFieldIds5 = ReportResolver.GetJoinFieldIds(store.Environment, scheduleItemBreakdown, joinFields9, false, 1, definition);
				ReportBreakdownConditionParsed condition14 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(scheduleItemBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType5, joinFields9, joinFieldIds5, store, joinForPersonBreakdownOnlyPersonIndexes5)), scheduleItemBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scheduleItemBreakdown.IsSubset)
				{
					int[] parentItemIndexes10 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes10 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.ScheduleItem);
					}
					itemIndexes[7] = store.LoadScheduleItemsFromExisting(joinFieldIds5, joinForPersonBreakdownOnlyPersonIndexes5, condition14, parentItemIndexes10);
				}
				else
				{
					itemIndexes[7] = store.LoadScheduleItemsFromDataSource(dataSource, joinFieldIds5, joinForPersonBreakdownOnlyPersonIndexes5, condition14, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scheduleItemBreakdown.IsSubset, loadInjuryStatusDataByPerson && scheduleItemBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// SC person programs (slot 36) are joined to persons like schedule items.
			ReportBreakdown scPersonProgramBreakdown = breakdownsByType[36];
			if (scPersonProgramBreakdown == null)
			{
				itemIndexes[36] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly6;
				ReportBreakdownConditionType joinBreakdownType6;
				string[] joinFields11;
				ReportResolver.GetJoinFields(scPersonProgramBreakdown, personBreakdown, out joinForPersonBreakdownOnly6, out joinBreakdownType6, out joinFields11);
				int[] joinForPersonBreakdownOnlyPersonIndexes6 = joinForPersonBreakdownOnly6 ? null : itemIndexes[1];
				int[] joinFieldIds6 = ReportResolver.GetJoinFieldIds(store.Environment, scPersonProgramBreakdown, joinFields11, false, 1, definition);
				ReportBreakdownConditionParsed condition15 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(scPersonProgramBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType6, joinFields11, joinFieldIds6, store, joinForPersonBreakdownOnlyPersonIndexes6)), scPersonProgramBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scPersonProgramBreakdown.IsSubset)
				{
					int[] parentItemIndexes11 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes11 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCPersonProgram);
					}
					itemIndexes[36] = store.LoadSCPersonProgramsFromExisting(joinFieldIds6, joinForPersonBreakdownOnlyPersonIndexes6, condition15, parentItemIndexes11);
				}
				else
				{
					itemIndexes[36] = store.LoadSCPersonProgramsFromDataSource(dataSource, joinFieldIds6, joinForPersonBreakdownOnlyPersonIndexes6, condition15, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scPersonProgramBreakdown.IsSubset, loadInjuryStatusDataByPerson && scPersonProgramBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// SC types are loaded before SC person weeks and sessions but are not passed to them.
			// Only loadSCTypeImages reaches the data-source loader.
			ReportBreakdown scTypeBreakdown = breakdownsByType[42];
			if (scTypeBreakdown == null)
			{
				itemIndexes[42] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition16 = ReportResolver.ParseBreakdownCondition(scTypeBreakdown.Condition, scTypeBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scTypeBreakdown.IsSubset)
				{
					int[] parentItemIndexes12 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes12 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCType);
					}
					itemIndexes[42] = store.LoadSCTypesFromExisting(condition16, parentItemIndexes12);
				}
				else
				{
					itemIndexes[42] = store.LoadSCTypesFromDataSource(dataSource, condition16, environmentNameTable, loadSCTypeImages);
				}
			}
			// SC person weeks pass 2 to GetJoinFieldIds and otherwise follow the audit pattern.
			ReportBreakdown scPersonWeekBreakdown = breakdownsByType[37];
			if (scPersonWeekBreakdown == null)
			{
				itemIndexes[37] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly7;
				ReportBreakdownConditionType joinBreakdownType7;
				string[] joinFields13;
				ReportResolver.GetJoinFields(scPersonWeekBreakdown, personBreakdown, out joinForPersonBreakdownOnly7, out joinBreakdownType7, out joinFields13);
				int[] joinForPersonBreakdownOnlyPersonIndexes7 = joinForPersonBreakdownOnly7 ? null : itemIndexes[1];
				int[] joinFieldIds7 = ReportResolver.GetJoinFieldIds(store.Environment, scPersonWeekBreakdown, joinFields13, false, 2, definition);
				ReportBreakdownConditionParsed condition17 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(scPersonWeekBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType7, joinFields13, joinFieldIds7, store, joinForPersonBreakdownOnlyPersonIndexes7)), scPersonWeekBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scPersonWeekBreakdown.IsSubset)
				{
					int[] parentItemIndexes13 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes13 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCPersonWeek);
					}
					itemIndexes[37] = store.LoadSCPersonWeeksFromExisting(joinFieldIds7, joinForPersonBreakdownOnlyPersonIndexes7, condition17, parentItemIndexes13);
				}
				else
				{
					itemIndexes[37] = store.LoadSCPersonWeeksFromDataSource(dataSource, joinFieldIds7, joinForPersonBreakdownOnlyPersonIndexes7, condition17, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scPersonWeekBreakdown.IsSubset, loadInjuryStatusDataByPerson && scPersonWeekBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// Must stay before slot 17, which reads these SC person session indexes.
			ReportBreakdown scPersonSessionBreakdown = breakdownsByType[11];
			if (scPersonSessionBreakdown == null)
			{
				itemIndexes[11] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly8;
				ReportBreakdownConditionType joinBreakdownType8;
				string[] joinFields15;
				ReportResolver.GetJoinFields(scPersonSessionBreakdown, personBreakdown, out joinForPersonBreakdownOnly8, out joinBreakdownType8, out joinFields15);
				int[] joinForPersonBreakdownOnlyPersonIndexes8 = joinForPersonBreakdownOnly8 ? null : itemIndexes[1];
				int[] joinFieldIds8 = ReportResolver.GetJoinFieldIds(store.Environment, scPersonSessionBreakdown, joinFields15, false, 2, definition);
				ReportBreakdownConditionParsed condition18 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(scPersonSessionBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType8, joinFields15, joinFieldIds8, store, joinForPersonBreakdownOnlyPersonIndexes8)), scPersonSessionBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scPersonSessionBreakdown.IsSubset)
				{
					int[] parentItemIndexes14 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes14 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCPersonSession);
					}
					itemIndexes[11] = store.LoadSCPersonSessionsFromExisting(joinFieldIds8, joinForPersonBreakdownOnlyPersonIndexes8, condition18, parentItemIndexes14);
				}
				else
				{
					itemIndexes[11] = store.LoadSCPersonSessionsFromDataSource(dataSource, joinFieldIds8, joinForPersonBreakdownOnlyPersonIndexes8, condition18, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scPersonSessionBreakdown.IsSubset, loadInjuryStatusDataByPerson && scPersonSessionBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// Slot 17 depends on slot 11 loaded just above. A null slot 11 is passed through
			// as-is.
			ReportBreakdown scEntitySessionExerciseBreakdown = breakdownsByType[17];
			if (scEntitySessionExerciseBreakdown == null)
			{
				itemIndexes[17] = null;
			}
			else
			{
				int[] scPersonSessionIndexes = itemIndexes[11];
				ReportBreakdownConditionParsed condition19 = ReportResolver.ParseBreakdownCondition(scEntitySessionExerciseBreakdown.Condition, scEntitySessionExerciseBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scEntitySessionExerciseBreakdown.IsSubset)
				{
					int[] parentItemIndexes15 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes15 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCEntitySessionExercise);
					}
					// The existing-data loader name is used exactly as declared on the store.
					itemIndexes[17] = store.LoadSCEntitySessionExercFromExisting(scPersonSessionIndexes, condition19, parentItemIndexes15);
				}
				else
				{
					itemIndexes[17] = store.LoadSCEntitySessionExercisesFromDataSource(dataSource, scPersonSessionIndexes, condition19, environmentNameTable);
				}
			}
			// SC exercises get no join or parent-type input.
			ReportBreakdown scExerciseBreakdown = breakdownsByType[44];
			if (scExerciseBreakdown == null)
			{
				itemIndexes[44] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition20 = ReportResolver.ParseBreakdownCondition(scExerciseBreakdown.Condition, scExerciseBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scExerciseBreakdown.IsSubset)
				{
					int[] parentItemIndexes16 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes16 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCExercise);
					}
					itemIndexes[44] = store.LoadSCExercisesFromExisting(condition20, parentItemIndexes16);
				}
				else
				{
					// Here the injury flags are passed as given, without the IsSubset gating used
					// in most other branches.
					itemIndexes[44] = store.LoadSCExercisesFromDataSource(dataSource, condition20, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadPersonProfileData);
				}
			}
			// SC programs and weeks (slots 34 and 35) are not joined to persons, yet their
			// data-source loaders still take the person-related flags gated by IsSubset.
			ReportBreakdown scProgramBreakdown = breakdownsByType[34];
			if (scProgramBreakdown == null)
			{
				itemIndexes[34] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition21 = ReportResolver.ParseBreakdownCondition(scProgramBreakdown.Condition, scProgramBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scProgramBreakdown.IsSubset)
				{
					int[] parentItemIndexes17 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes17 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCProgram);
					}
					itemIndexes[34] = store.LoadSCProgramsFromExisting(condition21, parentItemIndexes17);
				}
				else
				{
					itemIndexes[34] = store.LoadSCProgramsFromDataSource(dataSource, condition21, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scProgramBreakdown.IsSubset, loadInjuryStatusDataByPerson && scProgramBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			ReportBreakdown scWeekBreakdown = breakdownsByType[35];
			if (scWeekBreakdown == null)
			{
				itemIndexes[35] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition22 = ReportResolver.ParseBreakdownCondition(scWeekBreakdown.Condition, scWeekBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scWeekBreakdown.IsSubset)
				{
					int[] parentItemIndexes18 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes18 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCWeek);
					}
					itemIndexes[35] = store.LoadSCWeeksFromExisting(condition22, parentItemIndexes18);
				}
				else
				{
					itemIndexes[35] = store.LoadSCWeeksFromDataSource(dataSource, condition22, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scWeekBreakdown.IsSubset, loadInjuryStatusDataByPerson && scWeekBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			// Must stay before slot 19, which reads these SC session indexes.
			ReportBreakdown scSessionBreakdown = breakdownsByType[18];
			if (scSessionBreakdown == null)
			{
				itemIndexes[18] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition23 = ReportResolver.ParseBreakdownCondition(scSessionBreakdown.Condition, scSessionBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scSessionBreakdown.IsSubset)
				{
					int[] parentItemIndexes19 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes19 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCSession);
					}
					itemIndexes[18] = store.LoadSCSessionsFromExisting(condition23, parentItemIndexes19);
				}
				else
				{
					itemIndexes[18] = store.LoadSCSessionsFromDataSource(dataSource, condition23, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson && scSessionBreakdown.IsSubset, loadInjuryStatusDataByPerson && scSessionBreakdown.IsSubset, loadPersonProfileData);
				}
			}
			ReportBreakdown scSessionElementBreakdown = breakdownsByType[19];
			if (scSessionElementBreakdown == null)
			{
				itemIndexes[19] = null;
			}
			else
			{
				// Null when there is no session breakdown; it is passed to both session element
				// loaders.
				int[] scSessionIndexes = itemIndexes[18];
				ReportBreakdownConditionParsed condition24 = ReportResolver.ParseBreakdownCondition(scSessionElementBreakdown.Condition, scSessionElementBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && scSessionElementBreakdown.IsSubset)
				{
					int[] parentItemIndexes20 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes20 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.SCSessionElement);
					}
					itemIndexes[19] = store.LoadSCSessionElementsFromExisting(scSessionIndexes, condition24, parentItemIndexes20);
				}
				else
				{
					itemIndexes[19] = store.LoadSCSessionElementsFromDataSource(dataSource, scSessionIndexes, condition24, environmentNameTable);
				}
			}
			// Years, weeks and days load from the data source with store.Environment instead of
			// the name table.
			ReportBreakdown yearBreakdown = breakdownsByType[41];
			if (yearBreakdown == null)
			{
				itemIndexes[41] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition25 = ReportResolver.ParseBreakdownCondition(yearBreakdown.Condition, yearBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && yearBreakdown.IsSubset)
				{
					int[] parentItemIndexes21 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes21 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Year);
					}
					itemIndexes[41] = store.LoadYearsFromExisting(condition25, parentItemIndexes21);
				}
				else
				{
					// The name table is used only for parsing here; the loader receives the
					// environment instead.
					itemIndexes[41] = store.LoadYearsFromDataSource(dataSource, condition25, store.Environment);
				}
			}
			ReportBreakdown weekBreakdown = breakdownsByType[43];
			if (weekBreakdown == null)
			{
				itemIndexes[43] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition26 = ReportResolver.ParseBreakdownCondition(weekBreakdown.Condition, weekBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && weekBreakdown.IsSubset)
				{
					int[] parentItemIndexes22 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes22 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Week);
					}
					itemIndexes[43] = store.LoadWeeksFromExisting(condition26, parentItemIndexes22);
				}
				else
				{
					// Same data-source shape as years, for weeks in slot 43.
					itemIndexes[43] = store.LoadWeeksFromDataSource(dataSource, condition26, store.Environment);
				}
			}
			ReportBreakdown dayBreakdown = breakdownsByType[12];
			if (dayBreakdown == null)
			{
				itemIndexes[12] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition27 = ReportResolver.ParseBreakdownCondition(dayBreakdown.Condition, dayBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && dayBreakdown.IsSubset)
				{
					int[] parentItemIndexes23 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes23 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Day);
					}
					itemIndexes[12] = store.LoadDaysFromExisting(condition27, parentItemIndexes23);
				}
				else
				{
					// Same data-source shape as years, for days in slot 12.
					itemIndexes[12] = store.LoadDaysFromDataSource(dataSource, condition27, store.Environment);
				}
			}
			ReportBreakdown roleBreakdown = breakdownsByType[13];
			if (roleBreakdown == null)
			{
				itemIndexes[13] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition28 = ReportResolver.ParseBreakdownCondition(roleBreakdown.Condition, roleBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && roleBreakdown.IsSubset)
				{
					int[] parentItemIndexes24 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes24 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Role);
					}
					itemIndexes[13] = store.LoadRolesFromExisting(condition28, parentItemIndexes24);
				}
				else
				{
					// Roles are the one calendar-style type whose loader gets both the environment
					// and the name table.
					itemIndexes[13] = store.LoadRolesFromDataSource(dataSource, condition28, store.Environment, environmentNameTable);
				}
			}
			// Role memberships are joined to persons but do not read the roles slot loaded just
			// above.
			ReportBreakdown roleMembershipBreakdown = breakdownsByType[14];
			if (roleMembershipBreakdown == null)
			{
				itemIndexes[14] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly9;
				ReportBreakdownConditionType joinBreakdownType9;
				string[] joinFields17;
				ReportResolver.GetJoinFields(roleMembershipBreakdown, personBreakdown, out joinForPersonBreakdownOnly9, out joinBreakdownType9, out joinFields17);
				int[] joinForPersonBreakdownOnlyPersonIndexes9 = joinForPersonBreakdownOnly9 ? null : itemIndexes[1];
				int[] joinFieldIds9 = ReportResolver.GetJoinFieldIds(store.Environment, roleMembershipBreakdown, joinFields17, false, 1, definition);
				ReportBreakdownConditionParsed condition29 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(roleMembershipBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType9, joinFields17, joinFieldIds9, store, joinForPersonBreakdownOnlyPersonIndexes9)), roleMembershipBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && roleMembershipBreakdown.IsSubset)
				{
					int[] parentItemIndexes25 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes25 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.RoleMembership);
					}
					itemIndexes[14] = store.LoadRoleMembershipsFromExisting(joinFieldIds9, joinForPersonBreakdownOnlyPersonIndexes9, condition29, parentItemIndexes25);
				}
				else
				{
					itemIndexes[14] = store.LoadRoleMembershipsFromDataSource(dataSource, joinFieldIds9, joinForPersonBreakdownOnlyPersonIndexes9, condition29, environmentNameTable);
				}
			}
			ReportBreakdown storedFileBreakdown = breakdownsByType[15];
			if (storedFileBreakdown == null)
			{
				itemIndexes[15] = null;
			}
			else
			{
				bool joinForPersonBreakdownOnly10;
				ReportBreakdownConditionType joinBreakdownType10;
				string[] joinFields19;
				ReportResolver.GetJoinFields(storedFileBreakdown, personBreakdown, out joinForPersonBreakdownOnly10, out joinBreakdownType10, out joinFields19);
				int[] joinForPersonBreakdownOnlyPersonIndexes10 = joinForPersonBreakdownOnly10 ? null : itemIndexes[1];
				// Stored files pass 6 to GetJoinFieldIds, the only type here using that value.
				int[] joinFieldIds10 = ReportResolver.GetJoinFieldIds(store.Environment, storedFileBreakdown, joinFields19, false, 6, definition);
				ReportBreakdownConditionParsed condition30 = ReportResolver.ParseBreakdownCondition(ReportBreakdownCondition.CombineConditions(storedFileBreakdown.Condition, ReportResolver.GetJoinCondition(joinBreakdownType10, joinFields19, joinFieldIds10, store, joinForPersonBreakdownOnlyPersonIndexes10)), storedFileBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && storedFileBreakdown.IsSubset)
				{
					int[] parentItemIndexes26 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes26 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.StoredFile);
					}
					itemIndexes[15] = store.LoadStoredFilesFromExisting(joinFieldIds10, joinForPersonBreakdownOnlyPersonIndexes10, condition30, parentItemIndexes26);
				}
				else
				{
					// Only the stored-file loader receives loadStoredFileParentFolders.
					itemIndexes[15] = store.LoadStoredFilesFromDataSource(dataSource, joinFieldIds10, joinForPersonBreakdownOnlyPersonIndexes10, condition30, environmentNameTable, loadStoredFileParentFolders);
				}
			}
			// Seasons load before LoadSeriess and LoadMatches, which receive itemIndexes and can
			// therefore read this slot.
			ReportBreakdown seasonBreakdown = breakdownsByType[22];
			if (seasonBreakdown == null)
			{
				itemIndexes[22] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition31 = ReportResolver.ParseBreakdownCondition(seasonBreakdown.Condition, seasonBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && seasonBreakdown.IsSubset)
				{
					int[] parentItemIndexes27 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes27 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Season);
					}
					itemIndexes[22] = store.LoadSeasonsFromExisting(condition31, parentItemIndexes27);
				}
				else
				{
					itemIndexes[22] = store.LoadSeasonsFromDataSource(dataSource, condition31, environmentNameTable);
				}
			}
			// This call and the next are not in this method's per-type branches. Slot 16, read
			// below as match indexes by trxs, trx crickets, conversations and threads, is not
			// written here, so both calls must stay ahead of those readers.
			ReportResolver.LoadSeriess(dataSource, store, environmentNameTable, isChildDataSource, parentStoreLevel, loadSeriesImages, breakdownsByType, itemIndexes, definition);
			ReportResolver.LoadMatches(dataSource, store, environmentNameTable, isChildDataSource, parentStoreLevel, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, breakdownsByType, itemIndexes, definition, loadPersonProfileData);
			// Regions, app activities, venues and clubs (slots 20, 21, 24, 25) follow the plain
			// pattern and depend on no other slot.
			ReportBreakdown regionBreakdown = breakdownsByType[20];
			if (regionBreakdown == null)
			{
				itemIndexes[20] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition32 = ReportResolver.ParseBreakdownCondition(regionBreakdown.Condition, regionBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && regionBreakdown.IsSubset)
				{
					int[] parentItemIndexes28 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes28 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Region);
					}
					itemIndexes[20] = store.LoadRegionsFromExisting(condition32, parentItemIndexes28);
				}
				else
				{
					itemIndexes[20] = store.LoadRegionsFromDataSource(dataSource, condition32, environmentNameTable);
				}
			}
			ReportBreakdown appActivityBreakdown = breakdownsByType[21];
			if (appActivityBreakdown == null)
			{
				itemIndexes[21] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition33 = ReportResolver.ParseBreakdownCondition(appActivityBreakdown.Condition, appActivityBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && appActivityBreakdown.IsSubset)
				{
					int[] parentItemIndexes29 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes29 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.AppActivity);
					}
					itemIndexes[21] = store.LoadAppActivitiesFromExisting(condition33, parentItemIndexes29);
				}
				else
				{
					itemIndexes[21] = store.LoadAppActivitiesFromDataSource(dataSource, condition33, environmentNameTable);
				}
			}
			ReportBreakdown venueBreakdown = breakdownsByType[24];
			if (venueBreakdown == null)
			{
				itemIndexes[24] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition34 = ReportResolver.ParseBreakdownCondition(venueBreakdown.Condition, venueBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && venueBreakdown.IsSubset)
				{
					int[] parentItemIndexes30 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes30 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Venue);
					}
					itemIndexes[24] = store.LoadVenuesFromExisting(condition34, parentItemIndexes30);
				}
				else
				{
					itemIndexes[24] = store.LoadVenuesFromDataSource(dataSource, condition34, environmentNameTable);
				}
			}
			ReportBreakdown clubBreakdown = breakdownsByType[25];
			if (clubBreakdown == null)
			{
				itemIndexes[25] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition35 = ReportResolver.ParseBreakdownCondition(clubBreakdown.Condition, clubBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && clubBreakdown.IsSubset)
				{
					int[] parentItemIndexes31 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes31 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Club);
					}
					itemIndexes[25] = store.LoadClubsFromExisting(condition35, parentItemIndexes31);
				}
				else
				{
					// Clubs are the only type among these four whose loader takes an image flag.
					itemIndexes[25] = store.LoadClubsFromDataSource(dataSource, condition35, environmentNameTable, loadClubImages);
				}
			}
			ReportBreakdown trxBreakdown = breakdownsByType[26];
			if (trxBreakdown == null)
			{
				itemIndexes[26] = null;
			}
			else
			{
				// Null when no match indexes are present. It is passed to both trx loaders.
				int[] matchIndexes = itemIndexes[16];
				// The trx formula is built by the helper from the breakdown and the environment's
				// FindEventRefLevel, instead of using ConditionFormula directly. Conversation
				// threads do the same.
				string conditionFormula2 = ReportBreakdownHelper.GetOverallBreakdownConditionFormulaIncludingEventRefCondition(store.Environment.FindEventRefLevel, trxBreakdown);
				ReportBreakdownConditionParsed condition36 = ReportResolver.ParseBreakdownCondition(trxBreakdown.Condition, conditionFormula2, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && trxBreakdown.IsSubset)
				{
					int[] parentItemIndexes32 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes32 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Trx);
					}
					itemIndexes[26] = store.LoadTrxsFromExisting(matchIndexes, condition36, parentItemIndexes32);
				}
				else
				{
					// Only the trx data-source load receives loadStatTypes and
					// loadQualifierValues.
					itemIndexes[26] = store.LoadTrxsFromDataSource(dataSource, matchIndexes, condition36, environmentNameTable, loadStatTypes, loadQualifierValues);
				}
			}
			ReportBreakdown trxCricketBreakdown = breakdownsByType[27];
			if (trxCricketBreakdown == null)
			{
				itemIndexes[27] = null;
			}
			else
			{
				// Trx crickets use the breakdown's own formula, unlike trxs, while still reading
				// the match slot.
				int[] matchIndexes = itemIndexes[16];
				ReportBreakdownConditionParsed condition37 = ReportResolver.ParseBreakdownCondition(trxCricketBreakdown.Condition, trxCricketBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && trxCricketBreakdown.IsSubset)
				{
					int[] parentItemIndexes33 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes33 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.TrxCricket);
					}
					itemIndexes[27] = store.LoadTrxCricketsFromExisting(matchIndexes, condition37, parentItemIndexes33);
				}
				else
				{
					itemIndexes[27] = store.LoadTrxCricketsFromDataSource(dataSource, matchIndexes, condition37, environmentNameTable);
				}
			}
			// Stat types and qualifier values are loaded as their own slots, 45 and 46, with no
			// input from the trx slot.
			ReportBreakdown statTypeBreakdown = breakdownsByType[45];
			if (statTypeBreakdown == null)
			{
				itemIndexes[45] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition38 = ReportResolver.ParseBreakdownCondition(statTypeBreakdown.Condition, statTypeBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && statTypeBreakdown.IsSubset)
				{
					int[] parentItemIndexes34 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes34 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.StatType);
					}
					itemIndexes[45] = store.LoadStatTypesFromExisting(condition38, parentItemIndexes34);
				}
				else
				{
					itemIndexes[45] = store.LoadStatTypesFromDataSource(dataSource, condition38, environmentNameTable);
				}
			}
			ReportBreakdown qualifierValueBreakdown = breakdownsByType[46];
			if (qualifierValueBreakdown == null)
			{
				itemIndexes[46] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition39 = ReportResolver.ParseBreakdownCondition(qualifierValueBreakdown.Condition, qualifierValueBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				// Stays null within this method, so both qualifier value loaders receive null
				// filter indexes.
				int[] filterIndexes = null;
				if (isChildDataSource && qualifierValueBreakdown.IsSubset)
				{
					int[] parentItemIndexes35 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes35 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.QualifierValue);
					}
					itemIndexes[46] = store.LoadQualifierValuesFromExisting(filterIndexes, condition39, parentItemIndexes35);
				}
				else
				{
					itemIndexes[46] = store.LoadQualifierValuesFromDataSource(dataSource, condition39, environmentNameTable, filterIndexes);
				}
			}
			// Players (slot 38) use the plain pattern.
			ReportBreakdown playerBreakdown = breakdownsByType[38];
			if (playerBreakdown == null)
			{
				itemIndexes[38] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition40 = ReportResolver.ParseBreakdownCondition(playerBreakdown.Condition, playerBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && playerBreakdown.IsSubset)
				{
					int[] parentItemIndexes36 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes36 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Player);
					}
					itemIndexes[38] = store.LoadPlayersFromExisting(condition40, parentItemIndexes36);
				}
				else
				{
					itemIndexes[38] = store.LoadPlayersFromDataSource(dataSource, condition40, environmentNameTable);
				}
			}
			// Must stay before slot 29, which reads these tournament type indexes.
			ReportBreakdown tournamentTypeBreakdown = breakdownsByType[28];
			if (tournamentTypeBreakdown == null)
			{
				itemIndexes[28] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition41 = ReportResolver.ParseBreakdownCondition(tournamentTypeBreakdown.Condition, tournamentTypeBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && tournamentTypeBreakdown.IsSubset)
				{
					int[] parentItemIndexes37 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes37 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.TournamentType);
					}
					itemIndexes[28] = store.LoadTournamentTypesFromExisting(condition41, parentItemIndexes37);
				}
				else
				{
					itemIndexes[28] = store.LoadTournamentTypesFromDataSource(dataSource, condition41, environmentNameTable);
				}
			}
			ReportBreakdown tournamentBreakdown = breakdownsByType[29];
			if (tournamentBreakdown == null)
			{
				itemIndexes[29] = null;
			}
			else
			{
				// Null when there is no tournament type breakdown. It is passed unchanged to both
				// tournament loaders.
				int[] tournamentTypeIndexes = itemIndexes[28];
				ReportBreakdownConditionParsed condition42 = ReportResolver.ParseBreakdownCondition(tournamentBreakdown.Condition, tournamentBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && tournamentBreakdown.IsSubset)
				{
					int[] parentItemIndexes38 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes38 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Tournament);
					}
					itemIndexes[29] = store.LoadTournamentsFromExisting(tournamentTypeIndexes, condition42, parentItemIndexes38);
				}
				else
				{
					itemIndexes[29] = store.LoadTournamentsFromDataSource(dataSource, tournamentTypeIndexes, condition42, environmentNameTable);
				}
			}
			// Conversation layouts (slot 33) load on their own and are not passed to the
			// conversation loaders.
			ReportBreakdown conversationLayoutBreakdown = breakdownsByType[33];
			if (conversationLayoutBreakdown == null)
			{
				itemIndexes[33] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition43 = ReportResolver.ParseBreakdownCondition(conversationLayoutBreakdown.Condition, conversationLayoutBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && conversationLayoutBreakdown.IsSubset)
				{
					int[] parentItemIndexes39 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes39 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.ConversationLayout);
					}
					itemIndexes[33] = store.LoadConversationLayoutsFromExisting(condition43, parentItemIndexes39);
				}
				else
				{
					itemIndexes[33] = store.LoadConversationLayoutsFromDataSource(dataSource, condition43, environmentNameTable);
				}
			}
			// Must stay before slot 31, which reads these conversation indexes.
			ReportBreakdown conversationBreakdown = breakdownsByType[30];
			if (conversationBreakdown == null)
			{
				itemIndexes[30] = null;
			}
			else
			{
				int[] matchIndexes = itemIndexes[16];
				ReportBreakdownConditionParsed condition44 = ReportResolver.ParseBreakdownCondition(conversationBreakdown.Condition, conversationBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && conversationBreakdown.IsSubset)
				{
					int[] parentItemIndexes40 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes40 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Conversation);
					}
					itemIndexes[30] = store.LoadConversationsFromExisting(matchIndexes, condition44, parentItemIndexes40);
				}
				else
				{
					itemIndexes[30] = store.LoadConversationsFromDataSource(dataSource, matchIndexes, condition44, environmentNameTable);
				}
			}
			ReportBreakdown conversationThreadBreakdown = breakdownsByType[31];
			if (conversationThreadBreakdown == null)
			{
				itemIndexes[31] = null;
			}
			else
			{
				// Conversation threads read both the conversation slot and the match slot, so they
				// must come after both.
				int[] conversationIndexes = itemIndexes[30];
				int[] matchIndexes = itemIndexes[16];
				// Like trxs, the thread formula is built by the event-ref helper, not read from
				// ConditionFormula.
				string conditionFormula3 = ReportBreakdownHelper.GetOverallBreakdownConditionFormulaIncludingEventRefCondition(store.Environment.FindEventRefLevel, conversationThreadBreakdown);
				ReportBreakdownConditionParsed condition45 = ReportResolver.ParseBreakdownCondition(conversationThreadBreakdown.Condition, conditionFormula3, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && conversationThreadBreakdown.IsSubset)
				{
					int[] parentItemIndexes41 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes41 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.ConversationThread);
					}
					itemIndexes[31] = store.LoadConversationThreadsFromExisting(conversationIndexes, matchIndexes, condition45, parentItemIndexes41);
				}
				else
				{
					// Injury flags pass through without IsSubset gating here, as with SC
					// exercises.
					itemIndexes[31] = store.LoadConversationThreadsFromDataSource(dataSource, conversationIndexes, matchIndexes, condition45, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadPersonProfileData);
				}
			}
			// Slot 47 and slot 32 both read the thread indexes, so both must follow slot 31. Their
			// order relative to each other does not matter here.
			ReportBreakdown conversationThreadRoleBreakdown = breakdownsByType[47];
			if (conversationThreadRoleBreakdown == null)
			{
				itemIndexes[47] = null;
			}
			else
			{
				int[] conversationThreadIndexes = itemIndexes[31];
				ReportBreakdownConditionParsed condition46 = ReportResolver.ParseBreakdownCondition(conversationThreadRoleBreakdown.Condition, conversationThreadRoleBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && conversationThreadRoleBreakdown.IsSubset)
				{
					int[] parentItemIndexes42 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes42 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.ConversationThreadRole);
					}
					itemIndexes[47] = store.LoadConversationThreadRolesFromExisting(conversationThreadIndexes, condition46, parentItemIndexes42);
				}
				else
				{
					itemIndexes[47] = store.LoadConversationThreadRolesFromDataSource(dataSource, conversationThreadIndexes, condition46, environmentNameTable);
				}
			}
			ReportBreakdown conversationThreadCommentBreakdown = breakdownsByType[32];
			if (conversationThreadCommentBreakdown == null)
			{
				itemIndexes[32] = null;
			}
			else
			{
				int[] conversationThreadIndexes = itemIndexes[31];
				ReportBreakdownConditionParsed condition47 = ReportResolver.ParseBreakdownCondition(conversationThreadCommentBreakdown.Condition, conversationThreadCommentBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && conversationThreadCommentBreakdown.IsSubset)
				{
					int[] parentItemIndexes43 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes43 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.ConversationThreadComment);
					}
					itemIndexes[32] = store.LoadConversationThreadCommentsFromExisting(conversationThreadIndexes, condition47, parentItemIndexes43);
				}
				else
				{
					itemIndexes[32] = store.LoadConversationThreadCommentsFromDataSource(dataSource, conversationThreadIndexes, condition47, environmentNameTable);
				}
			}
			// Must stay before slot 40, which reads these code type indexes.
			ReportBreakdown codeTypeBreakdown = breakdownsByType[39];
			if (codeTypeBreakdown == null)
			{
				itemIndexes[39] = null;
			}
			else
			{
				ReportBreakdownConditionParsed condition48 = ReportResolver.ParseBreakdownCondition(codeTypeBreakdown.Condition, codeTypeBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && codeTypeBreakdown.IsSubset)
				{
					int[] parentItemIndexes44 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes44 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.CodeType);
					}
					itemIndexes[39] = store.LoadCodeTypesFromExisting(condition48, parentItemIndexes44);
				}
				else
				{
					itemIndexes[39] = store.LoadCodeTypesFromDataSource(dataSource, condition48, environmentNameTable);
				}
			}
			ReportBreakdown codeBreakdown = breakdownsByType[40];
			if (codeBreakdown == null)
			{
				itemIndexes[40] = null;
			}
			else
			{
				// Null when there is no code type breakdown, and passed to both code loaders.
				int[] codeTypeIndexes = itemIndexes[39];
				ReportBreakdownConditionParsed condition49 = ReportResolver.ParseBreakdownCondition(codeBreakdown.Condition, codeBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
				if (isChildDataSource && codeBreakdown.IsSubset)
				{
					int[] parentItemIndexes45 = null;
					if (parentStoreLevel != null)
					{
						parentItemIndexes45 = parentStoreLevel.GetItemIndexesRaw(ReportBreakdownType.Code);
					}
					itemIndexes[40] = store.LoadCodesFromExisting(codeTypeIndexes, condition49, parentItemIndexes45);
				}
				else
				{
					itemIndexes[40] = store.LoadCodesFromDataSource(dataSource, codeTypeIndexes, condition49, environmentNameTable);
				}
			}
			// Only a top-level source does this, and only when the current person is not already
			// in the store (FindPersonIndex returns a negative value).
			if (!isChildDataSource && store.FindPersonIndex(store.Environment.CurrentPerson.PersonId) < 0)
			{
				// Builds a condition matching only the current person's id, so the load fetches
				// just that person.
				ReportBreakdownConditionParsed condition50 = ReportResolver.Store.BuildPersonIdCondition(new int[]
				{
					store.Environment.CurrentPerson.PersonId
				}, environmentNameTable);
				// The environment's own Person object is supplied to the loader along with the
				// query.
				Person[] appendPersonPersonObjects = new Person[]
				{
					store.Environment.CurrentPerson
				};
				// The returned indexes are discarded, so slot 1 is unchanged and the current
				// person is added to the store without joining the person breakdown's results.
				// Portrait and injury loads are off for this call.
				store.LoadPersonsFromDataSource(dataSource, condition50, environmentNameTable, false, false, false, false, appendPersonPersonObjects, true, true);
			}
			// Runs only after every slot is final. It receives the original breakdowns array, not
			// the per-type table, so duplicate types reach it too.
			ReportResolver.ApplyJoins(breakdowns, store, itemIndexes, environmentNameTable);
			// The dates here are either the environment defaults or the person breakdown's
			// resolved overrides. startedOn and now come from LoadGroups.
			return new ReportResolver.StoreLevel(store, itemIndexes, startedOn, now, dateFrom, dateTo);
		}
	}
}

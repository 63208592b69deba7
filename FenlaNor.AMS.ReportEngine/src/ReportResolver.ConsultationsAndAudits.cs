/*
 * Resolves report values and lists the bindable fields for consultation and audit rows, and counts
 * injury-status days for one person or for a group. The binding-item builders assemble flat arrays
 * of field descriptors by appending person, layout, injury-code and medical-event child items
 * under dotted prefixes. The resolvers take a key already split into a first token and a remainder
 * and follow the same paths: simple tokens are answered directly, and dotted remainders go to the
 * person, layout, code and entity resolvers. Consultation keys that match no fixed token fall
 * through to the consultation's layout fields, where the field's control and entity type decide
 * how the stored value is read. Unanswerable keys come back as ReportResolverValueType.None with a
 * null value.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// Wraps the group day count as a boxed Int32, so a group result always has a value, even
		/// when it is zero.
		/// </summary>
		private static ReportResolverValueType ResolveValue_InjuryStatus_DaysInZone_Group(out object value, ReportMembership[] groupMembers, StoreLevel storeLevel, InjuryStatus status, DateTime startDate, DateTime endDate)
		{
			value = GetInjuryStatusDaysInZone_Group(groupMembers, storeLevel, status, startDate, endDate);
			return ReportResolverValueType.Int32;
		}

		/// <summary>
		/// Adds up each member's days in the given status over that member's trimmed date range, so
		/// one shared window is never applied to the whole group. A member gets counted once for
		/// each trimmed range returned, so two ranges for the same person add both counts. If no
		/// ranges come back the result is 0. People missing from the underlying store, or who have
		/// no injury status data, add nothing.
		/// </summary>
		private static int GetInjuryStatusDaysInZone_Group(ReportMembership[] groupMembers, StoreLevel storeLevel, InjuryStatus status, DateTime startDate, DateTime endDate)
		{
			IList<ReportPersonDateRange> trimmedPersonDateRanges = InjuryStatusDataSourceGroup.GetTrimmedPersonDateRanges(groupMembers, startDate, endDate);
			int totalDays = 0;
			Person personInfo;
			InjurySummaryData injurySummaryData;
			InjuryStatusData injuryStatusData;
			foreach (ReportPersonDateRange item in trimmedPersonDateRanges)
			{
				// Both conditions are needed: a person can be found in the store and still have
				// null injuryStatusData, which the single-person count dereferences.
				if (storeLevel.Person_FindInUnderlyingStore(item.PersonId, out personInfo, out injurySummaryData, out injuryStatusData) && injuryStatusData != null)
				{
					// The checked block makes a total beyond int.MaxValue throw OverflowException
					// instead of wrapping to a negative count.
					checked
					{
						// Group totals always use the summary view with detail off, whatever
						// settings a single-person field uses.
						totalDays += GetInjuryStatusDaysInZone_Single(injuryStatusData, status, item.DateStart, item.DateEnd, storeLevel.Environment.SiteParameters, showSummary: true, showDetail: false);
					}
				}
			}
			return totalDays;
		}

		private static ReportResolverValueType ResolveValue_InjuryStatus_DaysInZone_Single(out object value, InjuryStatusData injuryStatusData, InjuryStatus status, DateTime startDate, DateTime endDate, SiteParametersContext siteParams, bool showSummary, bool showDetail)
		{
			// A person with no injury status data resolves to None rather than to 0, so a report
			// can tell "no data" apart from "zero days".
			if (injuryStatusData == null)
			{
				value = null;
				return ReportResolverValueType.None;
			}
			value = GetInjuryStatusDaysInZone_Single(injuryStatusData, status, startDate, endDate, siteParams, showSummary, showDetail);
			return ReportResolverValueType.Int32;
		}

		/// <summary>
		/// Builds the Gantt items for this person across the requested window, then counts the days
		/// spent in the requested status within that same window. InjuryInfos is passed for two
		/// parameters in a row.
		/// </summary>
		private static int GetInjuryStatusDaysInZone_Single(InjuryStatusData injuryStatusData, InjuryStatus status, DateTime startDate, DateTime endDate, SiteParametersContext siteParams, bool showSummary, bool showDetail)
		{
			return Common_InjuryStatus_Core.GetDaysInZone(Common_InjuryStatus_Core.GetInjuryStatusGanttItems(injuryStatusData.PersonId, injuryStatusData.InjuryInfos, injuryStatusData.InjuryInfos, injuryStatusData.DateRangesByInjuryAll, injuryStatusData.DateRangesByInjuryMonitorOnly, startDate, endDate, "", showSummary, showDetail, false, true, siteParams, "", false), status, startDate, endDate);
		}

		/// <summary>
		/// Builds the consultation field list in a fixed order: base items, then the layout id and
		/// Layout children, then InjuryCode and MedicalEvent children, then for each of the four
		/// person roles the id item, the person items and the age-at-consultation items. The append
		/// order is the order of the returned array.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_Consultation(SiteParametersContext siteParams, Sport sport)
		{
			// Copies the static base list so the appends below never change the shared
			// _dataBindingItems_Consultation.
			List<ReportBindingItem> list = new List<ReportBindingItem>(_dataBindingItems_Consultation);
			list.Add(_dataBindingItem_Consultation_LayoutId);
			AppendChildDataBindingItems(list, GetDataBindingItems_Layout(), "Layout.", "Layout ", new ReportBindingReference(ReportBreakdownType.Consultation, 35));
			AppendChildDataBindingItems(list, GetDataBindingItems_InjuryCode(siteParams), "InjuryCode.", "InjuryCode ", new ReportBindingReference(ReportBreakdownType.Consultation, 37));
			AppendChildDataBindingItems(list, GetDataBindingItems_MedicalEvent(siteParams, sport, includeChildPersonItems: true), "MedicalEvent.", "MedicalEvent ", new ReportBindingReference(ReportBreakdownType.Consultation, 3));
			ReportBindingItem[] dataBindingItems_Person = GetDataBindingItems_Person(siteParams, sport);
			// One references array is shared by all five age items, and the same five items are
			// reused for every person role below.
			ReportBindingReference[] references = new ReportBindingReference[2]
			{
				new ReportBindingReference(ReportBreakdownType.Person, 14),
				new ReportBindingReference(ReportBreakdownType.Consultation, 5)
			};
			ReportBindingItem[] items = new ReportBindingItem[5]
			{
				new ReportBindingItem("AgeOnConsultationDate", "Age at time (years)", FPValueType.Integer, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnConsultationDateDays", "Age at time (days into year)", FPValueType.Integer, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnConsultationDateYearsAndDays", "Age at time (years and days)", FPValueType.String, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnConsultationDateYearsFraction", "Age at time (years fraction)", FPValueType.Double, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnConsultationDateAfterCutOff", "Age after birthday in consultation year", FPValueType.Integer, 0, FP.UnknownId, references)
			};
			list.Add(_dataBindingItem_Consultation_PersonId);
			// The Person role uses the prefix "Person." with the display label "Athlete ", so
			// field keys and display names differ for this role.
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Person.", "Athlete ", new ReportBindingReference(ReportBreakdownType.Consultation, 2));
			AppendChildDataBindingItems(list, items, "Person.", "Athlete ", new ReportBindingReference(ReportBreakdownType.Consultation, 2));
			list.Add(_dataBindingItem_Consultation_CreatorId);
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Consultation, 19));
			AppendChildDataBindingItems(list, items, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Consultation, 19));
			list.Add(_dataBindingItem_Consultation_ModifierId);
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.Consultation, 21));
			AppendChildDataBindingItems(list, items, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.Consultation, 21));
			list.Add(_dataBindingItem_Consultation_ConsultantId);
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Consultant.", "Consultant ", new ReportBindingReference(ReportBreakdownType.Consultation, 4));
			AppendChildDataBindingItems(list, items, "Consultant.", "Consultant ", new ReportBindingReference(ReportBreakdownType.Consultation, 4));
			return list.ToArray();
		}

		/// <summary>
		/// Resolves one key against the consultation at consultationIndex. An optional "layoutId~"
		/// prefix on the first token limits the key to consultations of that layout. Fixed tokens
		/// are answered first, then Layout, InjuryCode, MedicalEvent and the four person-role
		/// sub-keys. Anything else is looked up as a field of the consultation's layout. The out
		/// benchmark values start null and are filled only by branches that find benchmarks.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Consultation(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, int benchmarkSetId, out Benchmark[] benchmarks, StoreLevel storeLevel, int consultationIndex, out BenchmarkContext benchmarkContext)
		{
			benchmarkInfo = null;
			benchmarks = null;
			benchmarkContext = null;
			// A negative layout index means the consultation has no layout. Tilde keys, Layout
			// sub-keys and layout-field lookups then all resolve to None.
			int layoutIndex = storeLevel.GetConsultationByIndex_LayoutIndex(consultationIndex);
			// Example: token "12~Weight" for a consultation on layout 12 continues as "Weight".
			// The same key on a layout-7 consultation returns None, so a layout-specific column
			// stays empty for rows of other layouts.
			int tildeIndex = keyFieldToken0.IndexOf('~');
			if (tildeIndex >= 0)
			{
				if (layoutIndex < 0)
				{
					value = null;
					return ReportResolverValueType.None;
				}
				string layoutIdText = keyFieldToken0.Substring(0, tildeIndex);
				// Parsing uses the invariant culture with NumberStyles.Integer, which accepts
				// surrounding whitespace and a leading sign. Text before the tilde that is not an
				// integer makes the key resolve to None.
				if (!int.TryParse(layoutIdText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int layoutId))
				{
					value = null;
					return ReportResolverValueType.None;
				}
				Layout layoutByIndex = storeLevel.GetLayoutByIndex(layoutIndex);
				if (layoutId != layoutByIndex.LayoutId)
				{
					value = null;
					return ReportResolverValueType.None;
				}
				checked
				{
					keyFieldToken0 = keyFieldToken0.Substring(tildeIndex + 1);
				}
			}
			// The benchmark context carries the consultation date and, when the store has the
			// person, that person. The MedicalEvent branch below replaces it with the context
			// returned by the medical-event resolver.
			Consultation consultationByIndex = storeLevel.GetConsultationByIndex(consultationIndex);
			if (consultationByIndex != null)
			{
				benchmarkContext = new BenchmarkContext
				{
					DateAsOf = consultationByIndex.DateConsulted
				};
				Person personInfo;
				InjurySummaryData injurySummaryData;
				InjuryStatusData injuryStatusData;
				if (storeLevel.Person_FindInUnderlyingStore(consultationByIndex.PersonId, out personInfo, out injurySummaryData, out injuryStatusData))
				{
					benchmarkContext.Person = personInfo;
				}
			}
			// With no remainder, only the tokens listed here are answered directly. Any other
			// token leaves the switch and goes on to the layout-field lookup after it.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
				case "Consultation":
					value = consultationByIndex.ConsultationId;
					return ReportResolverValueType.Int32;
				case "Layout":
					value = consultationByIndex.LayoutId;
					return ReportResolverValueType.Int32;
				case "MedicalEvent":
					value = consultationByIndex.MedicalEventId;
					return ReportResolverValueType.Int32;
				case "Person":
					value = consultationByIndex.PersonId;
					return ReportResolverValueType.Int32;
				case "Consultant":
					value = consultationByIndex.Consultant;
					return ReportResolverValueType.Int32;
				case "Creator":
					value = consultationByIndex.CreatedBy;
					return ReportResolverValueType.Int32;
				case "Modifier":
					value = consultationByIndex.UpdatedBy;
					return ReportResolverValueType.Int32;
				case "Date":
					value = consultationByIndex.DateConsulted;
					return ReportResolverValueType.DateTime;
				case "DateCreated":
					value = consultationByIndex.DateCreated;
					return ReportResolverValueType.DateTime;
				case "DateModified":
					value = consultationByIndex.DateUpdated;
					return ReportResolverValueType.DateTime;
				case "ConsultationType":
					// The stored integer is cast to the enum and rendered by name. A value with no
					// matching enum member renders as its number.
					value = ((ConsultationType)consultationByIndex.ConsultationType).ToString();
					return ReportResolverValueType.String;
				case "ConsultationTypeId":
					value = consultationByIndex.ConsultationType;
					return ReportResolverValueType.Int32;
				case "ConsultationMedicalType":
					value = ((ConsultationMedicalType)consultationByIndex.MedicalType).ToString();
					return ReportResolverValueType.String;
				case "MedicalType":
				// "MedicalType" and "ConsultationMedicalTypeId" are two keys for the same integer.
				case "ConsultationMedicalTypeId":
					value = consultationByIndex.MedicalType;
					return ReportResolverValueType.Int32;
				case "InjuryStatusId":
					value = consultationByIndex.InjuryStatus;
					return ReportResolverValueType.Int32;
				case "InjuryStatusText":
					value = Common_InjuryStatus_Core.GetStatusText(storeLevel.Environment.SiteParameters, (InjuryStatus)consultationByIndex.InjuryStatus);
					return ReportResolverValueType.String;
				case "InjuryStatusColor":
					// The status colour is returned as an ARGB integer from the site parameters,
					// not as text.
					value = Common_InjuryStatus_Core.GetColorCssColorArgb(storeLevel.Environment.SiteParameters, (InjuryStatus)consultationByIndex.InjuryStatus, false);
					return ReportResolverValueType.Int32;
				}
			}
			else
			{
				// personId is meaningful only when isPersonField is set. Tokens other than the
				// ones handled here leave the switch unchanged and fall through to the
				// layout-field lookup.
				bool isPersonField = false;
				int personId = -1;
				switch (keyFieldToken0)
				{
				case "Layout":
				{
					if (layoutIndex < 0)
					{
						value = null;
						return ReportResolverValueType.None;
					}
					string keyFieldToken0_layout;
					string keyFieldRemainder_layout;
					// The Layout remainder is split again and resolved against the consultation's
					// own layout. The layout index check comes first because the layout lookup
					// needs a valid index.
					SplitField(keyFieldRemainder, null, out keyFieldToken0_layout, out keyFieldRemainder_layout);
					Layout layout = storeLevel.GetLayoutByIndex(layoutIndex);
					return ResolveValue_Layout(keyFieldToken0_layout, keyFieldRemainder_layout, out value, layout);
				}
				case "InjuryCode":
				{
					string keyFieldToken0_sub;
					string keyFieldRemainder_sub;
					// InjuryCode sub-keys resolve against the consultation's InjuryCodeId, passing
					// "Name" as SplitField's second argument.
					SplitField(keyFieldRemainder, "Name", out keyFieldToken0_sub, out keyFieldRemainder_sub);
					return ResolveValue_InjuryCode(keyFieldToken0_sub, keyFieldRemainder_sub, consultationByIndex.InjuryCodeId, out value, out benchmarkInfo, storeLevel);
				}
				case "MedicalEvent":
				{
					string keyFieldToken0_event;
					string keyFieldRemainder_sub2;
					SplitField(keyFieldRemainder, "Name", out keyFieldToken0_event, out keyFieldRemainder_sub2);
					// Medical-event sub-keys resolve against the event linked to this
					// consultation. That call supplies benchmarkInfo, benchmarks and
					// benchmarkContext, so the context set above is replaced.
					int medicalEventIndexByConsultationIndex = storeLevel.GetMedicalEventIndexByConsultationIndex(consultationIndex);
					return ResolveValue_MedicalEvent(keyFieldToken0_event, keyFieldRemainder_sub2, out value, benchmarkSetId, out benchmarkInfo, out benchmarks, storeLevel, medicalEventIndexByConsultationIndex, out benchmarkContext);
				}
				case "Person":
					isPersonField = true;
					personId = consultationByIndex.PersonId;
					break;
				case "Creator":
					isPersonField = true;
					personId = consultationByIndex.CreatedBy;
					break;
				case "Modifier":
					isPersonField = true;
					personId = consultationByIndex.UpdatedBy;
					break;
				case "Consultant":
					isPersonField = true;
					personId = consultationByIndex.Consultant;
					break;
				}
				if (isPersonField)
				{
					Person personInfo2;
					InjurySummaryData injurySummaryData2;
					InjuryStatusData injuryStatusData2;
					// A role whose person id is not in the underlying store resolves to None
					// instead of reaching the person resolver with nulls.
					if (!storeLevel.Person_FindInUnderlyingStore(personId, out personInfo2, out injurySummaryData2, out injuryStatusData2))
					{
						value = null;
						return ReportResolverValueType.None;
					}
					string keyFieldToken0_sub2;
					string keyFieldRemainder_sub3;
					SplitField(keyFieldRemainder, null, out keyFieldToken0_sub2, out keyFieldRemainder_sub3);
					Consultation consultation_Injury = consultationByIndex;
					// Person sub-keys use the environment's report window, and the consultation is
					// passed as context, which the person resolver can use for the
					// consultation-dated age items listed in the binding items.
					return ResolveValue_Person(keyFieldToken0_sub2, keyFieldRemainder_sub3, out value, out benchmarkInfo, storeLevel, personInfo2, injurySummaryData2, injuryStatusData2, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, consultation_Injury, null, null, null, null, null, null);
				}
			}
			if (layoutIndex < 0)
			{
				value = null;
				return ReportResolverValueType.None;
			}
			int layoutFieldIndex = -1;
			// TryParseKeyFieldAsLayoutField gives either a field name or a numeric id. The name is
			// tried first, and an id is used only when it is positive. If no field matches,
			// layoutFieldIndex stays -1 and the key resolves to None.
			if (TryParseKeyFieldAsLayoutField(keyFieldToken0, out string fieldName, out int fieldID, out string keyFieldRemainder_Entity))
			{
				if (!string.IsNullOrEmpty(fieldName))
				{
					layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldName(layoutIndex, fieldName);
				}
				else if (fieldID > 0)
				{
					layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldId(layoutIndex, fieldID);
				}
			}
			// Text left over after the field part is accepted only as ".sub" with no separate
			// remainder. Example: trailing ".Value" with an empty remainder makes
			// keyFieldRemainder "Value". Any other leftover, or a leftover together with a
			// remainder, drops the field match.
			if (!string.IsNullOrEmpty(keyFieldRemainder_Entity))
			{
				if (string.IsNullOrEmpty(keyFieldRemainder))
				{
					if (keyFieldRemainder_Entity[0] == '.')
					{
						keyFieldRemainder = keyFieldRemainder_Entity.Substring(1);
					}
					else
					{
						layoutFieldIndex = -1;
					}
				}
				else
				{
					layoutFieldIndex = -1;
				}
			}
			if (layoutFieldIndex >= 0)
			{
				LayoutField layoutFieldByLayoutIndexAndFieldIndex = storeLevel.GetLayoutFieldByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);
				LayoutFieldStoreDetails layoutFieldDetailsByLayoutIndexAndFieldIndex = storeLevel.GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);
				// Benchmarks are taken from the field's own benchmark set only when benchmarkSetId
				// is -1 and that field has a set (index 0 or more).
				if (benchmarkSetId != FP.UnknownId && benchmarkSetId == -1)
				{
					int benchmarkSetIndex = layoutFieldDetailsByLayoutIndexAndFieldIndex.BenchmarkSetIndex;
					if (benchmarkSetIndex >= 0)
					{
						benchmarks = storeLevel.GetBenchmarkSetsByIndex(benchmarkSetIndex);
					}
				}
				MedicalEvent medicalEvent = storeLevel.GetConsultationByIndex_MedicalEvent(consultationIndex);
				int medicalEventIndexByConsultationIndex2 = storeLevel.GetMedicalEventIndexByConsultationIndex(consultationIndex);
				int medicalEventFieldIndexByConsultationIndexLayoutFieldIndex = storeLevel.GetMedicalEventFieldIndexByConsultationIndexLayoutFieldIndex(consultationIndex, layoutFieldIndex);
				ConsultationField consultationFieldByConsultationIndexFieldIndex = storeLevel.GetConsultationFieldByConsultationIndexFieldIndex(consultationIndex, layoutFieldIndex);
				MedicalEventField medicalEventFieldsByMedicalEventIndexFieldIndex = storeLevel.GetMedicalEventFieldsByMedicalEventIndexFieldIndex(medicalEventIndexByConsultationIndex2, medicalEventFieldIndexByConsultationIndexLayoutFieldIndex);
				// An empty MedicalEvent stands in when the consultation has none, so the values
				// object below always gets an event.
				if (medicalEvent == null)
				{
					medicalEvent = new MedicalEvent();
				}
				// Each array holds exactly one element, so index 0 in every Get*Value call below
				// reads this one field. The value may come from the consultation's field or from
				// the medical event's matching field.
				ConsultationLayoutValues consultationLayoutValues = new ConsultationLayoutValues(new LayoutField[1]
				{
					layoutFieldByLayoutIndexAndFieldIndex
				}, consultationByIndex, medicalEvent, new ConsultationField[1]
				{
					consultationFieldByConsultationIndexFieldIndex
				}, new MedicalEventField[1]
				{
					medicalEventFieldsByMedicalEventIndexFieldIndex
				});
				switch (layoutFieldByLayoutIndexAndFieldIndex.ControlType)
				{
				case FPControlType.CheckBox:
				{
					// Checkbox values go out as the integers 1 and 0, not as booleans.
					bool booleanValue = consultationLayoutValues.GetBooleanValue(0);
					value = (booleanValue ? 1 : 0);
					return ReportResolverValueType.Int32;
				}
				case FPControlType.TextBox:
					value = consultationLayoutValues.GetStringValue(0);
					return ReportResolverValueType.String;
				case FPControlType.DatePicker:
				case FPControlType.DateTime:
				{
					DateTime dateTimeValue = consultationLayoutValues.GetDateTimeValue(0);
					// The unknown-date sentinel means no date was entered, so it becomes None
					// instead of a real DateTime.
					if (!(dateTimeValue == FP.UnknownDate))
					{
						value = dateTimeValue;
						return ReportResolverValueType.DateTime;
					}
					value = null;
					return ReportResolverValueType.None;
				}
				case FPControlType.CheckBoxList:
				case FPControlType.DropDownList:
				case FPControlType.DropDownList_CodeDecimal:
				case FPControlType.DropDownList_Code:
				{
					// List and dropdown fields store an integer id. The field's EntityType decides
					// which resolver turns that id into a value. Entity types not handled here,
					// and code fields without a positive CodeTypeId, end at the None below.
					int int32Value = consultationLayoutValues.GetInt32Value(0);
					switch (layoutFieldByLayoutIndexAndFieldIndex.EntityType)
					{
					case EntityType.CodeType:
					{
						int codeTypeId = layoutFieldDetailsByLayoutIndexAndFieldIndex.CodeTypeId;
						if (codeTypeId > 0)
						{
							SplitField(keyFieldRemainder, "Value", out string keyFieldToken0_sub4, out string keyFieldRemainder_sub5);
							// The code lookup gets the field's UseCodeColors flag, with "Value"
							// passed as SplitField's second argument.
							return ResolveValue_Code(codeTypeId, int32Value, keyFieldToken0_sub4, keyFieldRemainder_sub5, out value, out benchmarkInfo, storeLevel, layoutFieldByLayoutIndexAndFieldIndex.UseCodeColors);
						}
						break;
					}
					case EntityType.Tournament:
					{
						SplitField(keyFieldRemainder, "Description", out string keyFieldToken0_sub2, out string keyFieldRemainder_sub3);
						return ResolveValue_AllTournament(keyFieldToken0_sub2, keyFieldRemainder_sub3, int32Value, out value, storeLevel);
					}
					case EntityType.TournamentType:
					{
						SplitField(keyFieldRemainder, "Description", out string keyFieldToken0_sub6, out string keyFieldRemainder_sub7);
						return ResolveValue_AllTournamentType(keyFieldToken0_sub6, keyFieldRemainder_sub7, int32Value, out value, storeLevel);
					}
					case EntityType.Region:
					{
						SplitField(keyFieldRemainder, "Description", out string keyFieldToken0_sub12, out string keyFieldRemainder_sub13);
						return ResolveValue_AllRegions(keyFieldToken0_sub12, keyFieldRemainder_sub13, int32Value, out value, storeLevel);
					}
					case EntityType.GameAnalysisMatch:
					{
						SplitField(keyFieldRemainder, "Description", out string keyFieldToken0_sub8, out string keyFieldRemainder_sub9);
						return ResolveValue_AllMatches(keyFieldToken0_sub8, keyFieldRemainder_sub9, int32Value, out value, out benchmarkInfo, storeLevel);
					}
					case EntityType.GameAnalysisClub:
					{
						SplitField(keyFieldRemainder, "Description", out string keyFieldToken0_sub16, out string keyFieldRemainder_sub17);
						return ResolveValue_AllClubs(keyFieldToken0_sub16, keyFieldRemainder_sub17, int32Value, out value, storeLevel);
					}
					case EntityType.InjuryCode:
					{
						// Passes the medical event's laterality along with the picked injury code,
						// using FP.UnknownId when there is no event.
						int medicalEvent_InjuryLateralityId = ((medicalEvent != null) ? medicalEvent.InjuryLateralityId : FP.UnknownId);
						SplitField(keyFieldRemainder, "Name", out string keyFieldToken0_sub14, out string keyFieldRemainder_sub15);
						return ResolveValue_InjuryCodePicker(keyFieldToken0_sub14, keyFieldRemainder_sub15, int32Value, medicalEvent_InjuryLateralityId, out value, out benchmarkInfo, storeLevel, layoutFieldByLayoutIndexAndFieldIndex.UseCodeColors);
					}
					case EntityType.Person:
						// Person picker fields always resolve the fixed "Description" sub-key,
						// whatever remainder the key has.
						return ResolveValue_PersonEntity("Description", "", int32Value, out value, out benchmarkInfo, storeLevel, null, null, consultationByIndex, null, null, null, null, null, null, null);
					case EntityType.Group:
					case EntityType.Camp:
					case EntityType.ConsultationGroup:
					{
						// These group ids go through the group resolver with the whole
						// remainder as one token, defaulting to "Description".
						string keyFieldToken0_sub10 = keyFieldRemainder;
						if (string.IsNullOrEmpty(keyFieldToken0_sub10))
						{
							keyFieldToken0_sub10 = "Description";
						}
						return ResolveValue_GroupEntity(keyFieldToken0_sub10, int32Value, out value, storeLevel);
					}
					case EntityType.MedicalEvent:
					{
						SplitField(keyFieldRemainder, "MedicalEvent", out string keyFieldToken0_sub, out string keyFieldRemainder_sub);
						ReportResolverValueType result = ResolveValue_MedicalEventEntity(keyFieldToken0_sub, keyFieldRemainder_sub, int32Value, out value, benchmarkSetId, out benchmarkInfo, out Benchmark[] benchmarks_MedicalEvent, storeLevel);
						// A benchmark array already loaded from the layout field takes priority.
						// The nested medical-event benchmarks are used only to fill an empty slot.
						if (benchmarks == null && benchmarks_MedicalEvent != null)
						{
							benchmarks = benchmarks_MedicalEvent;
						}
						return result;
					}
					}
					value = null;
					return ReportResolverValueType.None;
				}
				// Display-only controls carry no stored value, so they resolve to None.
				case FPControlType.Label:
				case FPControlType.TextBoxCaption:
				case FPControlType.DropDownListToBeImplemented:
				case FPControlType.WebLink:
				case FPControlType.Panel:
				case FPControlType.Button:
				case FPControlType.PopupMessage:
				case FPControlType.Line:
					value = null;
					return ReportResolverValueType.None;
				// Single-line text boxes return a double or a string according to the field's
				// value type. Other value types resolve to None.
				case FPControlType.TextBox_SLE:
					switch (layoutFieldByLayoutIndexAndFieldIndex.ValueType)
					{
					case FPValueType.Double:
						value = consultationLayoutValues.GetDoubleValue(0);
						return ReportResolverValueType.Double;
					case FPValueType.String:
						value = consultationLayoutValues.GetStringValue(0);
						return ReportResolverValueType.String;
					default:
						value = null;
						return ReportResolverValueType.None;
					}
				default:
					// Any control type not listed throws InvalidOperationException, so a new
					// control type must be added here before reports can use it.
					throw new InvalidOperationException("Unexpected control type = " + layoutFieldByLayoutIndexAndFieldIndex.ControlType);
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Builds the audit field list: the static base items, the person id item, then the person
		/// items and the age-at-audit items under the "Person." prefix. The base list is copied, so
		/// _dataBindingItems_Audit is never changed.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_Audit(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> list = new List<ReportBindingItem>(_dataBindingItems_Audit);
			ReportBindingItem[] dataBindingItems_Person = GetDataBindingItems_Person(siteParams, sport);
			ReportBindingReference[] references = new ReportBindingReference[2]
			{
				new ReportBindingReference(ReportBreakdownType.Person, 14),
				new ReportBindingReference(ReportBreakdownType.Audit, 2)
			};
			// These mirror the consultation age items, with the audit references and audit-dated
			// key names.
			ReportBindingItem[] items = new ReportBindingItem[5]
			{
				new ReportBindingItem("AgeOnAuditDate", "Age at time (years)", FPValueType.Integer, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnAuditDateDays", "Age at time (days into year)", FPValueType.Integer, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnAuditDateYearsAndDays", "Age at time (years and days)", FPValueType.String, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnAuditDateYearsFraction", "Age at time (years fraction)", FPValueType.Double, 0, FP.UnknownId, references),
				new ReportBindingItem("AgeOnAuditDateAfterCutOff", "Age after birthday in audit year", FPValueType.Integer, 0, FP.UnknownId, references)
			};
			list.Add(_dataBindingItem_Audit_PersonId);
			AppendChildDataBindingItems(list, dataBindingItems_Person, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.Audit, 1));
			AppendChildDataBindingItems(list, items, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.Audit, 1));
			return list.ToArray();
		}

		/// <summary>
		/// Resolves one key against the audit at auditIndex. With no remainder, the fixed tokens
		/// are answered directly; with a remainder, only "Person" goes further, to the person
		/// resolver. Every other key returns None with a null value.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Audit(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int auditIndex)
		{
			benchmarkInfo = null;
			Audit auditByIndex = storeLevel.GetAuditByIndex(auditIndex);
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
				case "Audit":
					value = auditByIndex.AuditId;
					return ReportResolverValueType.Int32;
				case "Person":
					value = auditByIndex.PersonId;
					return ReportResolverValueType.Int32;
				case "Action":
					// Action and AuditItem can each be read as text through ToString or as an
					// integer through the Id key, so reports can show one and filter on the other.
					value = auditByIndex.Action.ToString();
					return ReportResolverValueType.String;
				case "ActionId":
					value = (int)auditByIndex.Action;
					return ReportResolverValueType.Int32;
				case "Date":
					value = auditByIndex.DateTime;
					return ReportResolverValueType.DateTime;
				case "IPAddress":
					value = auditByIndex.IPAddress;
					return ReportResolverValueType.String;
				case "Text":
					value = auditByIndex.Text;
					return ReportResolverValueType.String;
				case "AuditType":
					value = auditByIndex.AuditItem.ToString();
					return ReportResolverValueType.String;
				case "AuditTypeId":
					value = (int)auditByIndex.AuditItem;
					return ReportResolverValueType.Int32;
				case "Role":
					value = auditByIndex.RoleId;
					return ReportResolverValueType.Int32;
				case "Region":
					value = auditByIndex.RegionId;
					return ReportResolverValueType.Int32;
				case "KeyValue1":
					value = auditByIndex.KeyValue1;
					return ReportResolverValueType.Int32;
				case "KeyValue2":
					value = auditByIndex.KeyValue2;
					return ReportResolverValueType.Int32;
				}
			}
			else
			{
				bool isPersonField = false;
				int personId = -1;
				if (keyFieldToken0 == "Person")
				{
					isPersonField = true;
					personId = auditByIndex.PersonId;
				}
				if (isPersonField)
				{
					Person personInfo;
					InjurySummaryData injurySummaryData;
					InjuryStatusData injuryStatusData;
					// An audit whose person is not in the underlying store resolves to None.
					if (!storeLevel.Person_FindInUnderlyingStore(personId, out personInfo, out injurySummaryData, out injuryStatusData))
					{
						value = null;
						return ReportResolverValueType.None;
					}
					string keyFieldToken0_sub;
					string keyFieldRemainder_sub;
					SplitField(keyFieldRemainder, null, out keyFieldToken0_sub, out keyFieldRemainder_sub);
					// The audit is passed in a different context parameter slot than a
					// consultation, so the person resolver gets the audit as its context for
					// audit-dated values.
					return ResolveValue_Person(keyFieldToken0_sub, keyFieldRemainder_sub, out value, out benchmarkInfo, storeLevel, personInfo, injurySummaryData, injuryStatusData, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, auditByIndex, null, null, null, null, null);
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}
	}
}

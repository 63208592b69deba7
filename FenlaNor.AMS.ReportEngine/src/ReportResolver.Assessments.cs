/*
 * Describes and resolves the report fields available for an assessment row.
 * GetDataBindingItems_Assessment builds the list of bindable keys, grafting the layout's keys and
 * three copies of the person keys under the prefixes Layout, Person, Creator and Modifier.
 * ResolveValue_Assessment later receives such a key, split into a first token and a remainder, and
 * turns it into a value for one assessment addressed by its item index in a StoreLevel. Tokens
 * that are not fixed assessment properties are read as layout field references by
 * TryParseKeyFieldAsLayoutField, and ResolveAssessmentFieldValue converts the stored value,
 * falling back to the field's default and passing id-valued fields to ResolveEntityValue. A key
 * that cannot be resolved yields ReportResolverValueType.None with a null value, and several steps
 * check for None before trying a fallback.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using System.Globalization;
using DalneTor.Utilities;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.GameAnalysis.EventRef;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		#region private static

		/// <summary>
		/// Builds the flat binding list for the assessment breakdown in a fixed order: the four
		/// direct assessment items, then each id item followed by the child items reached through
		/// it. The key prefixes used below ("Layout.", "Person.", "Creator.", "Modifier.") spell
		/// the same tokens that ResolveValue_Assessment compares against, so a prefix renamed here
		/// no longer resolves there.
		/// </summary>
		static ReportBindingItem[] GetDataBindingItems_Assessment(SiteParametersContext siteParams, Sport sport)
		{	List <ReportBindingItem> items = new List<ReportBindingItem>(	new ReportBindingItem[]
																			{
																				_dataBindingItem_Assessment_AssessmentId,
																				_dataBindingItem_Assessment_Date,
																				new ReportBindingItem(	"DateCreated",
																										"Date created",
																										FPValueType.Date,
																										0, //parentLayoutId
																										FP.UnknownId,
																										new ReportBindingReference(ReportBreakdownType.Assessment, 7)),
																				new ReportBindingItem(	"DateModified",
																										"Date modified",
																										FPValueType.Date,
																										0, //parentLayoutId
																										FP.UnknownId,
																										new ReportBindingReference(ReportBreakdownType.Assessment, 9))

																			});

			// The layout id item goes immediately before the layout's own items, so the id and its
			// children appear together in the list.
			items.Add(_dataBindingItem_Assessment_LayoutId);
			// Every layout item is re-exposed under the "Layout." key prefix and the "Layout "
			// display prefix, and is tied to the assessment through the reference built here.
			AppendChildDataBindingItems(items, GetDataBindingItems_Layout(), "Layout.", "Layout ", new ReportBindingReference(ReportBreakdownType.Assessment, 1));

			// Built once and reused for all three person roles below, so the athlete, creator and
			// modifier groups offer the same set of person items.
			ReportBindingItem[] dataBindingItem_Person = GetDataBindingItems_Person(siteParams, sport);
			// Both age and injury-at-time items depend on a person value and the assessment's test
			// date, so each item carries both references.
			ReportBindingReference[] athleteDateReferences = new ReportBindingReference[]
			{	new ReportBindingReference(ReportBreakdownType.Person, 14),	//date of birth
				new ReportBindingReference(ReportBreakdownType.Assessment, 4)	//test date
			};
			// Derived age items; they are computed from the person's date of birth against the
			// assessment's test date rather than read from a stored field.
			ReportBindingItem[] dataBindingItem_AthleteDate = new ReportBindingItem[]
			{	new ReportBindingItem(	"AgeOnAssessmentDate",
										"Age at time (years)",
										FPValueType.Integer,
										0, //parentLayoutId
										FP.UnknownId,
										athleteDateReferences),

				new ReportBindingItem(	"AgeOnAssessmentDateDays",
										"Age at time (days into year)",
										FPValueType.Integer,
										0, //parentLayoutId
										FP.UnknownId,
										athleteDateReferences),

				new ReportBindingItem(	"AgeOnAssessmentDateYearsAndDays",
										"Age at time (years and days)",
										FPValueType.String,
										0, //parentLayoutId
										FP.UnknownId,
										athleteDateReferences),

				new ReportBindingItem(	"AgeOnAssessmentDateYearsFraction",
										"Age at time (years fraction)",
										FPValueType.Double,
										0, //parentLayoutId
										FP.UnknownId,
										athleteDateReferences),

				new ReportBindingItem(	"AgeOnAssessmentDateAfterCutOff",
										"Age after birthday in assessment year",
										FPValueType.Integer,
										0, //parentLayoutId
										FP.UnknownId,
										athleteDateReferences)

			};
			// Shares the test date reference with the age items but pairs it with a different
			// person reference.
			ReportBindingReference[] injuryDataReferences = new ReportBindingReference[]
			{	new ReportBindingReference(ReportBreakdownType.Person, 0),	//Injury status
				new ReportBindingReference(ReportBreakdownType.Assessment, 4)	//Test Date
			};
			// Two views of the same status at the test date: a display string and its integer
			// code.
			ReportBindingItem[] dataBindingItem_InjuryData = new ReportBindingItem[]
			{	new ReportBindingItem(	"InjuryStatusOnAssessmentDate",
										"Injury status at time",
										FPValueType.String,
										0, //parentLayoutId
										FP.UnknownId,
										injuryDataReferences),

				new ReportBindingItem(	"InjuryStatusCodeOnAssessmentDate",
										"Injury status code at time",
										FPValueType.Integer,
										0, //parentLayoutId
										FP.UnknownId,
										injuryDataReferences)
			};

			// The athlete id item precedes its person, age and injury groups, matching the order
			// used for creator and modifier.
			items.Add(_dataBindingItem_Assessment_AthleteId);
			// Each prefix group is bound through a different assessment field (2, 5 or 6) with its
			// matching ReportResolverAssessmentPersonJoinField; the three must stay paired.
			AppendChildDataBindingItems(items, dataBindingItem_Person, "Person.", "Athlete ", new ReportBindingReference(ReportBreakdownType.Assessment, 2, (int)ReportResolverAssessmentPersonJoinField.Person));
			AppendChildDataBindingItems(items, dataBindingItem_AthleteDate, "Person.", "Athlete ", new ReportBindingReference(ReportBreakdownType.Assessment, 2, (int)ReportResolverAssessmentPersonJoinField.Person));
			AppendChildDataBindingItems(items, dataBindingItem_InjuryData, "Person.", "Athlete ", new ReportBindingReference(ReportBreakdownType.Assessment, 2, (int)ReportResolverAssessmentPersonJoinField.Person));

			// Creator group; same three child arrays as the athlete group, only the prefixes and
			// the join field differ.
			items.Add(_dataBindingItem_Assessment_CreatorId);
			AppendChildDataBindingItems(items, dataBindingItem_Person, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Assessment, 5, (int)ReportResolverAssessmentPersonJoinField.Creator));
			AppendChildDataBindingItems(items, dataBindingItem_AthleteDate, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Assessment, 5, (int)ReportResolverAssessmentPersonJoinField.Creator));
			AppendChildDataBindingItems(items, dataBindingItem_InjuryData, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Assessment, 5, (int)ReportResolverAssessmentPersonJoinField.Creator));

			// Modifier group, built the same way as the creator group.
			items.Add(_dataBindingItem_Assessment_ModifierId);
			AppendChildDataBindingItems(items, dataBindingItem_Person, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.Assessment, 6, (int)ReportResolverAssessmentPersonJoinField.Modifier));
			AppendChildDataBindingItems(items, dataBindingItem_AthleteDate, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.Assessment, 6, (int)ReportResolverAssessmentPersonJoinField.Modifier));
			AppendChildDataBindingItems(items, dataBindingItem_InjuryData, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.Assessment, 6, (int)ReportResolverAssessmentPersonJoinField.Modifier));

			// The list is copied to an array so callers receive a fixed snapshot of the bindings.
			return items.ToArray();
		}

		#endregion

		#region Value Resolution

		/// <summary>
		/// Resolves one assessment key for the assessment at itemIndex. Fixed properties and person
		/// or layout sub-keys are handled first; anything else is treated as a layout field
		/// reference and delegated to ResolveAssessmentFieldValue. When benchmarkSetId is -1 the
		/// field's own benchmark set is returned in benchmarks; benchmarkContext carries the test
		/// date and the default athlete for benchmark evaluation.
		/// </summary>
		static ReportResolverValueType ResolveValue_Assessment(	string keyFieldToken0,
																string keyFieldRemainder,
																out object value,
																out ReportBenchmarkInfo benchmarkInfo,
																int benchmarkSetId,
																out Benchmark[] benchmarks,
																StoreLevel storeLevel,
																int itemIndex,
																out BenchmarkContext benchmarkContext)
		{	benchmarks = null;
			// Every out parameter is given a value up front so each early return below leaves them
			// defined.
			benchmarkInfo = null;
			benchmarkContext = null;

			// A negative index means the assessment has no layout in this store level;
			// layout-dependent branches below check this before touching layouts.
			int layoutIndex = storeLevel.GetAssessmentByIndex_LayoutIndex(itemIndex);

			// A token of the form "layoutId~field" restricts the key to one layout. For example,
			// "42~[Weight]" on an assessment whose layout id is 42 continues as "[Weight]", while
			// the same key on a layout with id 17 yields None.
			int delimIndex = keyFieldToken0.IndexOf('~');
			if (delimIndex >= 0)
			{	if (layoutIndex < 0)	//if there is no layout, we can't find the field, as we don't know what fields belong to it
				{	value = null;
					return ReportResolverValueType.None;
				}

				// The part before '~' must parse as an invariant-culture integer; text such as
				// "abc~[Weight]" yields None.
				int layoutId;
				if (!int.TryParse(	keyFieldToken0.Substring(0, delimIndex),
									NumberStyles.Integer,
									CultureInfo.InvariantCulture,
									out layoutId))
				{	value = null;
					return ReportResolverValueType.None;
				}

				Layout layout = storeLevel.GetLayoutByIndex(layoutIndex);

				if (layoutId != layout.LayoutId)
				{	value = null;
					return ReportResolverValueType.None;
				}

				// The layout prefix has been checked, so resolution continues with only the field
				// part after '~'.
				keyFieldToken0 = keyFieldToken0.Substring(delimIndex + 1);
			}

			Assessment assessment = storeLevel.GetAssessmentByIndex(itemIndex);

			// The benchmark context is dated by the assessment's test date, so benchmarks are
			// judged as of the day the assessment was taken.
			if (assessment != null)
			{	benchmarkContext = new BenchmarkContext() {	DateAsOf = assessment.TestDate};
				Person person;
				InjurySummaryData injurySummary;
				InjuryStatusData injuryStatus;
				// The person is attached only when the default athlete is found; otherwise the
				// context keeps only the date.
				if (storeLevel.Person_FindInUnderlyingStore(GetDefaultAthleteFieldId(), out person, out injurySummary, out injuryStatus))
					benchmarkContext.Person = person;
			}

			// With no remainder the token names a scalar property of the assessment itself; a
			// token that matches none of these falls through to the layout field lookup below.
			if (String.IsNullOrEmpty(keyFieldRemainder))
			{	if (String.Equals(keyFieldToken0, _dataBindingItem_Assessment_AssessmentId.Key, StringComparison.Ordinal))
				{	value = assessment.TestId;
					return ReportResolverValueType.Int32;
				}
				else if (String.Equals(keyFieldToken0, "Layout", StringComparison.Ordinal))
				{	value = assessment.AssessmentLayoutId;
					return ReportResolverValueType.Int32;
				}
				else if (String.Equals(keyFieldToken0, "Person", StringComparison.Ordinal))
				{
					// The athlete is not a direct assessment property; it is taken from the
					// assessment's field persons by the local function below.
					value = GetDefaultAthleteFieldId();

					return ReportResolverValueType.Int32;
				}
				else if (String.Equals(keyFieldToken0, "Creator", StringComparison.Ordinal))
				{	value = assessment.CreatorId;
					return ReportResolverValueType.Int32;
				}
				else if (String.Equals(keyFieldToken0, "Modifier", StringComparison.Ordinal))
				{	value = assessment.ModifiedById;
					return ReportResolverValueType.Int32;
				}
				else if (String.Equals(keyFieldToken0, "Date", StringComparison.Ordinal))
				{	value = assessment.TestDate;
					return ReportResolverValueType.DateTime;
				}
				else if (String.Equals(keyFieldToken0, "DateCreated", StringComparison.Ordinal))
				{	value = assessment.DateCreatedUTC;
					return ReportResolverValueType.DateTime;
				}
				else if (String.Equals(keyFieldToken0, "DateModified", StringComparison.Ordinal))
				{	value = assessment.DateModifiedUTC;
					return ReportResolverValueType.DateTime;
				}
			}
			else
			{	if (String.Equals(keyFieldToken0, "Layout", StringComparison.Ordinal))
				{	if (layoutIndex < 0)
					{	value = null;
						return ReportResolverValueType.None;
					}

					string keyFieldToken;
					string remainder;
					// The remainder is split again so the layout resolver sees its own first token
					// and the rest of the path.
					SplitField(keyFieldRemainder, null, out keyFieldToken, out remainder);

					Layout layout = storeLevel.GetLayoutByIndex(layoutIndex);

					return ResolveValue_Layout(	keyFieldToken,
												remainder,
												out value,
												layout);
				}
				else
				{	bool isPerson = false;
					// Only Person, Creator and Modifier lead to a person lookup; any other token
					// with a remainder falls through to the layout field lookup.
					int personId = -1;

					if (String.Equals(keyFieldToken0, "Person", StringComparison.Ordinal))
					{
						isPerson = true;

						// Person resolves to the default athlete, whereas Creator and Modifier
						// read the ids held on the assessment record.
						personId = GetDefaultAthleteFieldId();

					}
					else if (String.Equals(keyFieldToken0, "Creator", StringComparison.Ordinal))
					{	isPerson = true;
						personId = assessment.CreatorId;
					}
					else if (String.Equals(keyFieldToken0, "Modifier", StringComparison.Ordinal))
					{	isPerson = true;
						personId = assessment.ModifiedById;
					}

					if (isPerson)
					{	Person person;
						InjurySummaryData injurySummary;
						InjuryStatusData injuryStatus;
						// A person id that is not in the underlying store, including FP.UnknownId
						// when no athlete was found, yields None rather than resolving further.
						if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummary, out injuryStatus))
						{	value = null;
							return ReportResolverValueType.None;
						}

						string keyFieldToken;
						string remainder;
						SplitField(keyFieldRemainder, null, out keyFieldToken, out remainder);

						// The assessment is passed as the owning record so person values that
						// depend on context, such as age or injury status at the time, can use it;
						// the environment date range is passed alongside it.
						return ResolveValue_Person(	keyFieldToken,
													remainder,
													out value,
													out benchmarkInfo,
													storeLevel,
													person,
													injurySummary,
													injuryStatus,
													storeLevel.Environment.DateFrom,
													storeLevel.Environment.DateTo,
													assessment,
													null,	//medicalEvent,
													null,	//consultation,
													null,	//audit,
													null,	//supplement,
													null,	//scheduleItem,
													null,	//scPersonSession,
													null,	//roleMembership,
													null);	//storedFile);
					}
				}
			}

			// Reached for keys not handled above; field lookups need the layout, so without one
			// there is nothing to find.
			if (layoutIndex < 0)
			{	value = null;
				return ReportResolverValueType.None;
			}

			// Stays -1 unless the token names a field that exists in this assessment's layout and
			// any suffix is acceptable.
			int layoutFieldIndex = -1;
			{	string layoutFieldName;
				int layoutFieldId;
				string keyFieldSuffix;
				// A bracketed name is looked up by name; a numeric token is looked up by id, and
				// only ids above zero are tried, so "[]" or "0" finds no field.
				if (TryParseKeyFieldAsLayoutField(keyFieldToken0, out layoutFieldName, out layoutFieldId, out keyFieldSuffix))
				{	if (!String.IsNullOrEmpty(layoutFieldName))
						layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldName(layoutIndex, layoutFieldName);
					else if (layoutFieldId > 0)
						layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldId(layoutIndex, layoutFieldId);

					// A suffix glued to the field token is accepted only as a dotted path when no
					// separate remainder was given. For example, "[Injury].Name" becomes field
					// Injury with remainder "Name", while "12abc", or "[Injury].Name" with a
					// remainder already present, rejects the field.
					if (!String.IsNullOrEmpty(keyFieldSuffix))
					{	if (String.IsNullOrEmpty(keyFieldRemainder))
						{	if (keyFieldSuffix[0] == '.')
								keyFieldRemainder = keyFieldSuffix.Substring(1);
							else
								layoutFieldIndex = -1;
						}
						else
							layoutFieldIndex = -1;
					}
				}
			}

			// The field and its store details are fetched by the same layout and field indices, so
			// the value array below lines up with them.
			if (layoutFieldIndex >= 0)
			{	LayoutField layoutField = storeLevel.GetLayoutFieldByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);

				LayoutFieldStoreDetails layoutFieldDetails = storeLevel.GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);

				// -1 asks for the field's own benchmark set; any other id leaves the choice to the
				// value resolver.
				if (benchmarkSetId == -1)
				{	int benchmarkSetIndex = layoutFieldDetails.BenchmarkSetIndex;
					if (benchmarkSetIndex >= 0)
						benchmarks = storeLevel.GetBenchmarkSetsByIndex(benchmarkSetIndex);
				}

				// The raw stored values for this assessment, indexed by layout field index.
				object[] values = storeLevel.GetAssessmentByIndex_FieldValues(itemIndex);
				Benchmark[] itemBenchmarks;
				ReportResolverValueType result = ResolveAssessmentFieldValue(	layoutField,
																				layoutFieldDetails.Flags,
																				layoutFieldDetails.CodeTypeId,
																				assessment,
																				null,	//parentMedicalEvent
																				null,	//parentConsultation
																				null,	//parentAudit
																				null,	//parentSupplement
																				null,	//parentScheduleItem
																				null,	//parentSCPersonSession
																				null,	//parentRoleMembership
																				null,	//parentStoredFile
																				null,	//parentMatch
																				values[layoutFieldIndex],
																				keyFieldRemainder,
																				storeLevel,
																				out value,
																				benchmarkSetId,
																				out benchmarkInfo,
																				out itemBenchmarks);

				// A set found on the layout field takes precedence; benchmarks found during value
				// resolution are used only when none was set here.
				if (benchmarks == null && itemBenchmarks != null)
					benchmarks = itemBenchmarks;

				return result;
			}

			// Reached when the token named no known property, person role or layout field.
			value = null;
			return ReportResolverValueType.None;

			// Finds the assessment's athlete as the field-person entry whose Id equals
			// FP.UnknownId, taking the first such entry. Returns FP.UnknownId when no entry
			// matches or the list is empty. Captures storeLevel and itemIndex and may run more
			// than once per call.
			int GetDefaultAthleteFieldId()
			{
				IList<AssessmentFieldPersonLite> assessmentFieldPersons = storeLevel.GetAssessmentFieldPersonsByIndex(itemIndex);

				int athleteId = FP.UnknownId;
				foreach (AssessmentFieldPersonLite afPerson in assessmentFieldPersons)
				{	if (afPerson.Id == FP.UnknownId)
					{	athleteId = afPerson.PersonId;
						break;
					}
				}

				return athleteId;
			}

		}


		/// <summary>
		/// Parses a key token as a layout field reference, returning the name or id and whatever
		/// text follows it. "[Weight].Max" gives name "Weight", id -1 and suffix ".Max"; "12.Max"
		/// gives a null name, id 12 and suffix ".Max". Every out parameter is set on every path.
		/// </summary>
		public static bool TryParseKeyFieldAsLayoutField(	string keyField,
															out string layoutFieldName,
															out int layoutFieldId,
															out string keyFieldSuffix)
		{	if (!String.IsNullOrEmpty(keyField))
			{	if (keyField[0] == '[')
				{	int index = keyField.IndexOf(']', 1);
					// Without a closing bracket the token is not a field reference and the method
					// falls through to return false.
					if (index >= 0)
					{	layoutFieldName = keyField.Substring(1, index - 1);
						layoutFieldId = -1;
						keyFieldSuffix = keyField.Substring(index + 1);
						return true;
					}
				}
				else if (Char.IsDigit(keyField[0]))
				{	int index = 1;
					for (; index < keyField.Length; ++index)
					{	if (!Char.IsDigit(keyField, index))
							break;
					}

					int outLayoutFieldId;
					// A digit run too large for Int32, such as "99999999999", fails to parse and
					// the method returns false.
					if (Int32.TryParse(	keyField.Substring(0, index),
										NumberStyles.Integer,
										CultureInfo.InvariantCulture,
										out outLayoutFieldId))
					{	layoutFieldName = null;
						layoutFieldId = outLayoutFieldId;
						keyFieldSuffix = keyField.Substring(index);
						return true;
					}
				}
			}

			// Failure leaves id -1 and null name and suffix, matching the values the caller treats
			// as no field.
			layoutFieldName = null;
			layoutFieldId = -1;
			keyFieldSuffix = null;
			return false;
		}

		/// <summary>
		/// Converts one stored layout field value into a report value, following a sub-path in
		/// keyFieldSuffix for fields that refer to other records. The value is read by control type
		/// first; when it is null or does not resolve, the field's default value is used instead.
		/// The parent records are passed through unchanged to entity resolution.
		/// </summary>
		private static ReportResolverValueType ResolveAssessmentFieldValue(	LayoutField layoutField,
																			LayoutFieldStoreFlags layoutFieldFlags,
																			int codeTypeId,
																			Assessment parentAssessment,
																			MedicalEvent parentMedicalEvent,
																			Consultation parentConsultation,
																			Audit parentAudit,
																			Assessment parentSupplement,
																			PersonScheduleItem parentScheduleItem,
																			SCPersonSession parentSCPersonSession,
																			RoleMember parentRoleMembership,
																			StoredFile parentStoredFile,
																			Match parentMatch,
																			object assessmentFieldValue,
																			string keyFieldSuffix,
																			StoreLevel storeLevel,
																			out object value,
																			int benchmarkSetId,
																			out ReportBenchmarkInfo benchmarkInfo,
																			out Benchmark[] benchmarks)
		{	value = null;
			benchmarkInfo = null;
			benchmarks = null;

			// Decides whether a sub-path is allowed. Image, thumbnail, injury status and map
			// controls always accept one; person, group, file and medical event pickers accept one
			// unless the field's entity type is Benchmark; every other control rejects any suffix.
			bool checkEmptyKeyFieldSuffix;
			FPControlType layoutFieldControlType = layoutField.ControlType;
			switch (layoutFieldControlType)
			{	case FPControlType.ThumbnailButton:
				case FPControlType.InjuryStatus:
				case FPControlType.Image:
				case FPControlType.MapV2:
					checkEmptyKeyFieldSuffix = false;
					break;
				case FPControlType.PersonPicker:
				case FPControlType.Group:
				case FPControlType.FilePicker:
				case FPControlType.MedicalEvent:
					checkEmptyKeyFieldSuffix = (layoutField.EntityType == EntityType.Benchmark);
					break;
				default:
					checkEmptyKeyFieldSuffix = true;
					break;
			}

			// A rejected suffix returns None at once, before the default value is considered.
			if (checkEmptyKeyFieldSuffix && !String.IsNullOrEmpty(keyFieldSuffix))
				return ReportResolverValueType.None;

			// A null stored value skips straight to the default value handling below.
			if (assessmentFieldValue != null)
			{	switch (layoutFieldControlType)
				{	case FPControlType.CheckBox:
					{	value = (AlvoTix.CToTF((string)assessmentFieldValue) ? 1 : 0);
						return ReportResolverValueType.Int32;
					}
					// Image and thumbnail values are stored file ids; without a suffix the id
					// itself is returned.
					case FPControlType.Image:
					case FPControlType.ThumbnailButton:
					{	int storedFileId = (int)assessmentFieldValue;
						if (!String.IsNullOrEmpty(keyFieldSuffix))
						{	string keyFieldToken;
							string remainder;
							// The suffix is split with "Name" as the second argument so the stored
							// file resolver gets its own first token and remainder.
							SplitField(keyFieldSuffix, "Name", out keyFieldToken, out remainder);

							StoredFile storedFile;
							// The file is looked up in the underlying store first, then among
							// thumbnail files by the same id.
							if (!storeLevel.StoredFile_FindInUnderlyingStore(storedFileId, out storedFile))
								storedFile = storeLevel.FindThumbnailStoredFileByStoredFileId(storedFileId);

							// An unknown file yields None; default values are not tried for this
							// control.
							if (storedFile == null)
								return ReportResolverValueType.None;

							return ResolveValue_StoredFile(	keyFieldToken,
															remainder,
															out value,
															out benchmarkInfo,
															storeLevel,
															storedFile);
						}
						else
						{	value = storedFileId;
							return ReportResolverValueType.Int32;
						}
					}
					// Injury status is stored as text of the form "codeId~statusId"; for example
					// "15~3" gives injury code 15 and status code 3.
					case FPControlType.InjuryStatus:
					{	string tokenString = (string)assessmentFieldValue;
						int delimIndex = tokenString.IndexOf('~');
						int injuryCodeId;
						int injuryStatusCodeId;
						// The '~' must have text on both sides and both parts must parse as
						// integers; "~3" or "15~" fail. Any failure, or a None result, ends in
						// None without using the default value.
						if (	delimIndex > 0 &&
								delimIndex < tokenString.Length - 1 &&
								Int32.TryParse(	tokenString.Substring(0, delimIndex),
												NumberStyles.Integer,
												CultureInfo.InvariantCulture,
												out injuryCodeId) &&
								Int32.TryParse(	tokenString.Substring(delimIndex + 1),
												NumberStyles.Integer,
												CultureInfo.InvariantCulture,
												out injuryStatusCodeId)	)
						{	string keyFieldToken;
							string remainder;
							SplitField(keyFieldSuffix, "Name", out keyFieldToken, out remainder);

							ReportResolverValueType result = ResolveValue_InjuryCodePicker(	keyFieldToken,
																							remainder,
																							injuryCodeId,
																							injuryStatusCodeId,
																							out value,
																							out benchmarkInfo,
																							storeLevel,
																							layoutField.UseCodeColors);
							if (result != ReportResolverValueType.None)
								return result;
						}

						return ReportResolverValueType.None;
					}
					default:
					{	FPValueType layoutFieldValueType = GetLayoutFieldValueTypeOnAssessment(layoutField);
						switch (layoutFieldValueType)
						{	case FPValueType.Integer:
							{	value = (int)assessmentFieldValue;
								return ReportResolverValueType.Int32;
							}
							case FPValueType.Double:
							{	value = (double)assessmentFieldValue;
								return ReportResolverValueType.Double;
							}
							case FPValueType.String:
							{	value = (string)assessmentFieldValue;
								return ReportResolverValueType.String;
							}
							case FPValueType.Date:
							{	DateTime dateValue = (DateTime)assessmentFieldValue;
								// FP.UnknownDate marks a date with no entry; it falls through to
								// the field's default value instead of being returned.
								if (dateValue != FP.UnknownDate)
								{	value = dateValue;
									return ReportResolverValueType.DateTime;
								}

								break;
							}
							// Any other value type is an id into some entity, resolved below; None
							// falls through to the default value.
							default:
							{	ReportResolverValueType result = ResolveEntityValue(	(int)assessmentFieldValue,
																						keyFieldSuffix,
																						layoutFieldFlags,
																						codeTypeId,
																						parentAssessment,
																						parentMedicalEvent,
																						parentConsultation,
																						parentAudit,
																						parentSupplement,
																						parentScheduleItem,
																						parentSCPersonSession,
																						parentRoleMembership,
																						parentStoredFile,
																						parentMatch,
																						storeLevel,
																						out value,
																						benchmarkSetId,
																						out benchmarkInfo,
																						out benchmarks,
																						layoutField.UseCodeColors);
								if (result != ReportResolverValueType.None)
									return result;

								break;
							}
						}
						break;
					}
				}
			}

			// Default handling switches on the declared value type, not the on-assessment type
			// used above.
			FPValueType valueType = layoutField.ValueType;
			switch (valueType)
			{	case FPValueType.Date:
					if (	DateTime.TryParse(	layoutField.DefaultStringValue,
												CultureInfo.InvariantCulture,
												DateTimeStyles.None,
												out DateTime dateValue) ||
							DateTime.TryParse(	layoutField.DefaultStringValue,
												CultureInfo.CurrentCulture,
												DateTimeStyles.None,
												out dateValue))
					{	value = dateValue;
						return ReportResolverValueType.DateTime;
					}

					break;

				// Thousands separators and exponents are accepted, so "1,234.5" parses as 1234.5
				// and "1e3" as 1000 under the invariant culture.
				case FPValueType.Double:
					if (Double.TryParse(layoutField.DefaultStringValue,
										NumberStyles.AllowLeadingWhite |
											NumberStyles.AllowTrailingWhite |
											NumberStyles.AllowLeadingSign |
											NumberStyles.AllowDecimalPoint |
											NumberStyles.AllowThousands |
											NumberStyles.AllowExponent,
										CultureInfo.InvariantCulture,
										out double dblValue) ||
						Double.TryParse(layoutField.DefaultStringValue,
										NumberStyles.AllowLeadingWhite |
											NumberStyles.AllowTrailingWhite |
											NumberStyles.AllowLeadingSign |
											NumberStyles.AllowDecimalPoint |
											NumberStyles.AllowThousands |
											NumberStyles.AllowExponent,
										CultureInfo.CurrentCulture,
										out dblValue)	)
					{	value = dblValue;
						return ReportResolverValueType.Double;
					}

					break;

				// Integers allow only surrounding whitespace and a sign; "12.0" or "1,200" do not
				// parse and give None.
				case FPValueType.Integer:
					if (Int32.TryParse(	layoutField.DefaultStringValue,
										NumberStyles.AllowLeadingWhite |
											NumberStyles.AllowTrailingWhite |
											NumberStyles.AllowLeadingSign,
										CultureInfo.InvariantCulture,
										out int intValue) ||
						Int32.TryParse(	layoutField.DefaultStringValue,
										NumberStyles.AllowLeadingWhite |
											NumberStyles.AllowTrailingWhite |
											NumberStyles.AllowLeadingSign,
										CultureInfo.CurrentCulture,
										out intValue)	)

					{	value = intValue;
						return ReportResolverValueType.Int32;
					}

					break;

				case FPValueType.String:
					// Video player fields return no default string, so they end in None.
					if (layoutField.ControlType != FPControlType.VideoPlayer)
					{	value = layoutField.DefaultStringValue;
						return ReportResolverValueType.String;
					}

					break;

				default:
					// Fields with no simple declared type are handled by control: check box and
					// date picker parse the default text, and all others resolve
					// DefaultEntityValue as an entity id.
					switch (layoutField.ControlType)
					{	case FPControlType.CheckBox:
						{	value = (AlvoTix.CToTF(layoutField.DefaultStringValue) ? 1 : 0);
							return ReportResolverValueType.Int32;
						}
						case FPControlType.DatePicker:
						{	if (	DateTime.TryParse(	layoutField.DefaultStringValue,
														CultureInfo.InvariantCulture,
														DateTimeStyles.None,
														out dateValue) ||
									DateTime.TryParse(	layoutField.DefaultStringValue,
														CultureInfo.CurrentCulture,
														DateTimeStyles.None,
														out dateValue))
							{	value = dateValue;
								return ReportResolverValueType.DateTime;
							}

							break;
						}
						default:
						{	ReportResolverValueType result = ResolveEntityValue(	layoutField.DefaultEntityValue,
																					keyFieldSuffix,
																					layoutFieldFlags,
																					codeTypeId,
																					parentAssessment,
																					parentMedicalEvent,
																					parentConsultation,
																					parentAudit,
																					parentSupplement,
																					parentScheduleItem,
																					parentSCPersonSession,
																					parentRoleMembership,
																					parentStoredFile,
																					parentMatch,
																					storeLevel,
																					out value,
																					benchmarkSetId,
																					out benchmarkInfo,
																					out benchmarks,
																					layoutField.UseCodeColors);
							if (result != ReportResolverValueType.None)
								return result;

							break;
						}
					}

					break;
			}

			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Gives the type a field's value is stored with on an assessment. Image, thumbnail, file
		/// picker and injury summary values are integer ids, and check box values are text, which
		/// is why the check box branch above casts the stored value to string. Other controls use
		/// their declared value type.
		/// </summary>
		private static FPValueType GetLayoutFieldValueTypeOnAssessment(LayoutField layoutField)
		{	switch (layoutField.ControlType)
			{	case FPControlType.InjurySummary:
					return FPValueType.Integer;
				case FPControlType.Image:
					return FPValueType.Integer;
				case FPControlType.ThumbnailButton:
					return FPValueType.Integer;
				case FPControlType.DatePicker:
					return FPValueType.Date;
				case FPControlType.CheckBox:
					return FPValueType.String;
				case FPControlType.FilePicker:
					return FPValueType.Integer;
				default:
					return layoutField.ValueType;
			}
		}

		/// <summary>
		/// Resolves an id-valued field to the record it points at and then follows keyFieldSuffix
		/// into that record. A positive codeTypeId wins over every flag; after that the flags are
		/// tested in a fixed order and the first one set decides, so a field flagged for both
		/// tournaments and regions resolves as a tournament. With no code type and no matching flag
		/// the result is None.
		/// </summary>
		private static ReportResolverValueType ResolveEntityValue(	int selectedValue,
																	string keyFieldSuffix,
																	LayoutFieldStoreFlags layoutFieldFlags,
																	int codeTypeId,
																	Assessment parentAssessment,
																	MedicalEvent parentMedicalEvent,
																	Consultation parentConsultation,
																	Audit parentAudit,
																	Assessment parentSupplement,
																	PersonScheduleItem parentScheduleItem,
																	SCPersonSession parentSCPersonSession,
																	RoleMember parentRoleMembership,
																	StoredFile parentStoredFile,
																	Match parentMatch,
																	StoreLevel storeLevel,
																	out object value,
																	int benchmarkSetId,
																	out ReportBenchmarkInfo benchmarkInfo,
																	out Benchmark[] benchmarks,
																	bool hasColors)
		{	benchmarkInfo = null;
			benchmarks = null;

			// Code fields pass "Value" as the second SplitField argument; the entity branches
			// below pass "Description", "FullName" or "Name" depending on the kind of entity.
			if (codeTypeId > 0)
			{	SplitField(keyFieldSuffix, "Value", out string keyFieldToken, out string remainder);
				return ResolveValue_Code(	codeTypeId,
											selectedValue,
											keyFieldToken,
											remainder,
											out value,
											out benchmarkInfo,
											storeLevel,
											hasColors);
			}

			// Each flag test requires every bit of that flag to be set, not just any overlapping
			// bit.
			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesTournaments) == LayoutFieldStoreFlags.UsesTournaments)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_AllTournament(	keyFieldToken,
													remainder,
													selectedValue,
													out value,
													storeLevel);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesRegions) == LayoutFieldStoreFlags.UsesRegions)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_AllRegions(	keyFieldToken,
												remainder,
												selectedValue,
												out value,
												storeLevel);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesMatches) == LayoutFieldStoreFlags.UsesMatches)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_AllMatches(	keyFieldToken,
												remainder,
												selectedValue,
												out value,
												out benchmarkInfo,
												storeLevel);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesClubs) == LayoutFieldStoreFlags.UsesClubs)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_AllClubs(	keyFieldToken,
												remainder,
												selectedValue,
												out value,
												storeLevel);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesPlayers) == LayoutFieldStoreFlags.UsesPlayers)
			{	SplitField(keyFieldSuffix, "FullName", out string keyFieldToken, out string remainder);
				return ResolveValue_AllPlayers(	keyFieldToken,
												remainder,
												out value,
												storeLevel,
												selectedValue);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesSeasons) == LayoutFieldStoreFlags.UsesSeasons)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_AllSeasons(	keyFieldToken,
												remainder,
												out value,
												storeLevel,
												selectedValue);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesSeries) == LayoutFieldStoreFlags.UsesSeries)
			{	SplitField(keyFieldSuffix, "Name", out string keyFieldToken, out string remainder);
				return ResolveValue_AllSeries(	keyFieldToken,
												remainder,
												out value,
												storeLevel,
												selectedValue);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesTournamentTypes) == LayoutFieldStoreFlags.UsesTournamentTypes)
			{	SplitField(keyFieldSuffix, "Name", out string keyFieldToken, out string remainder);
				return ResolveValue_AllTournamentType(	keyFieldToken,
														remainder,
														selectedValue,
														out value,
														storeLevel);
			}

			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesInjuryCodes) == LayoutFieldStoreFlags.UsesInjuryCodes)
			{	SplitField(keyFieldSuffix, "Name", out string keyFieldToken, out string remainder);
				return ResolveValue_InjuryCode(	keyFieldToken,
												remainder,
												selectedValue,
												out value,
												out benchmarkInfo,
												storeLevel);
			}

			// Person entities also receive all parent records, so the person resolver can work
			// relative to whichever record owns the field.
			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesPersonEntities) == LayoutFieldStoreFlags.UsesPersonEntities)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_PersonEntity(	keyFieldToken,
													remainder,
													selectedValue,
													out value,
													out benchmarkInfo,
													storeLevel,
													parentAssessment,
													parentMedicalEvent,
													parentConsultation,
													parentAudit,
													parentSupplement,
													parentScheduleItem,
													parentSCPersonSession,
													parentRoleMembership,
													parentStoredFile,
													parentMatch);
			}

			// Group entities take the whole suffix unsplit, with "Description" substituted when it
			// is empty.
			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesGroupEntities) == LayoutFieldStoreFlags.UsesGroupEntities)
			{	if (String.IsNullOrEmpty(keyFieldSuffix))
					keyFieldSuffix = "Description";
				return ResolveValue_GroupEntity(keyFieldSuffix, selectedValue, out value, storeLevel);
			}

			// Only the medical event branch passes benchmarkSetId and returns benchmarks; the
			// other branches leave benchmarks null.
			if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesMedicalEventEntities) == LayoutFieldStoreFlags.UsesMedicalEventEntities)
			{	SplitField(keyFieldSuffix, "Description", out string keyFieldToken, out string remainder);
				return ResolveValue_MedicalEventEntity(	keyFieldToken,
														remainder,
														selectedValue,
														out value,
														benchmarkSetId,
														out benchmarkInfo,
														out benchmarks,
														storeLevel);
			}

			// No code type and no recognised entity flag, so the id cannot be interpreted.
			value = null;
			return ReportResolverValueType.None;
		}
		#endregion //value resolution
	}
}

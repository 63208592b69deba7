/*
 * Resolves report field keys against strength-and-conditioning person sessions and session
 * exercises held in a StoreLevel, returning the value through an out parameter and its kind as a
 * ReportResolverValueType. Each key arrives as a first token plus a remainder. An empty remainder
 * names a field read straight off the record. A non-empty remainder is split again by SplitField
 * and handed to the resolver for a related record: a person, a program type, a code or a linked
 * exercise. Keys that match nothing come back as ReportResolverValueType.None with a null value.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using DalneTor.Metadata;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Layouts;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		#region Data Binding Items (Static)

		#endregion

		/// <summary>
		/// Resolves one key against the person session at the given index. It has three stages:
		/// direct fields when the remainder is empty, then person and program-type navigation when
		/// it is not, then a shared code lookup that both cases can fall through to.
		/// </summary>
		private static ReportResolverValueType ResolveValue_SCPersonSession
		(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			ReportResolver.StoreLevel storeLevel,
			int scPersonSessionIndex
		)
		{
			// Only the person and code branches pass benchmarkInfo on to another resolver, so
			// every other path leaves it null here.
			benchmarkInfo = null;

			// The result is used without a null check, so the index must refer to an existing
			// session at this store level.
			var obj = storeLevel.GetSCPersonSessionByIndex(scPersonSessionIndex);

			// With no remainder, the token must name a leaf value of the session itself. Tokens
			// not matched in this switch drop to the code lookup below.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "SCPersonSession":
						value = obj.PersonSessionId;
						return ReportResolverValueType.Int32;

					case "SessionId":
						value = obj.SessionId;
						return ReportResolverValueType.Int32;

					case "PersonWeekId":
						value = obj.PersonWeekId;
						return ReportResolverValueType.Int32;

					case "Person":
						value = obj.PersonId;
						return ReportResolverValueType.Int32;

					case "Creator":
						value = obj.CreatedById;
						return ReportResolverValueType.Int32;

					case "Modifier":
						value = obj.UpdatedById;
						return ReportResolverValueType.Int32;

					case "Date":
						value = obj.DateSession;
						return ReportResolverValueType.DateTime;

					case "AllDay":
						// Booleans are reported as Int32 values of 1 or 0 rather than as a
						// separate boolean type. The same holds for IsComplete and IsNotComplete.
						value = obj.AllDay ? 1 : 0;
						return ReportResolverValueType.Int32;

					case "DateWithoutTime":
						// Taking .Date keeps the day and sets the time to midnight, so sessions on
						// the same day group together.
						value = obj.DateSession.Date;
						return ReportResolverValueType.DateTime;

					case "DateCreated":
						value = obj.DateCreated;
						return ReportResolverValueType.DateTime;

					case "DateUpdated":
						value = obj.DateUpdated;
						return ReportResolverValueType.DateTime;

					case "DateEnd":
						value = obj.DateSessionEnd;
						return ReportResolverValueType.DateTime;

					case "Name":
						value = obj.Name;
						return ReportResolverValueType.String;

					case "Description":
						value = obj.Description;
						return ReportResolverValueType.String;

					case "CustomHeading":
						value = obj.CustomHeading;
						return ReportResolverValueType.String;

					case "TimeMinutes":
						value = obj.TimeMinutes;
						return ReportResolverValueType.Int32;

					case "ActualTimeMinutes":
						value = obj.ActualTimeMinutes;
						return ReportResolverValueType.Int32;

					case "Location":
						value = obj.Location;
						return ReportResolverValueType.String;

					case "Distance":
						value = obj.Distance;
						return ReportResolverValueType.Int32;

					case "IsComplete":
						value = obj.IsComplete ? 1 : 0;
						return ReportResolverValueType.Int32;

					case "IsNotComplete":
						value = obj.IsNotComplete ? 1 : 0;
						return ReportResolverValueType.Int32;

					case "LocationId":
						value = obj.LocationId;
						return ReportResolverValueType.Int32;

					case "DurationDaysBasedOnStartEndDates":
						{
							// The span is end minus start, so an end before the start gives a
							// negative span.
							var ts = obj.DateSessionEnd.Subtract(obj.DateSession);
							// Partial days round up: a span of 1 day 23 hours has TotalDays of
							// about 1.96 and yields 2. The result is boxed as a double, matching
							// the Double return type.
							value = Math.Ceiling(ts.TotalDays);
							return ReportResolverValueType.Double;
						}

					case "PlannedLoad":
						{
							object itnsyRaw = null;
							ReportBenchmarkInfo rbi = null;
							// Recursing with "PredictedRPE" and an empty remainder misses the leaf
							// switch and reaches the code lookup below. The load is computed only
							// when that lookup reports Double; any other outcome makes PlannedLoad
							// resolve to None.
							if (ResolveValue_SCPersonSession("PredictedRPE", "", out itnsyRaw, out rbi, storeLevel, scPersonSessionIndex) != ReportResolverValueType.Double)
							{
								value = null;
								return ReportResolverValueType.None;
							}
							// This unboxing cast depends on the Double check above. A different
							// boxed type would throw here.
							var itnsy = (double)itnsyRaw;

							var time = obj.TimeMinutes;

							// Load is minutes multiplied by intensity: 60 planned minutes at an
							// intensity of 7.0 gives 420.
							value = time * itnsy;
							return ReportResolverValueType.Double;
						}

					case "ActualLoad":
						{
							object itnsyRaw = null;
							ReportBenchmarkInfo rbi = null;
							// Same pattern as PlannedLoad, except the intensity comes from the
							// ActualRPE code.
							if (ResolveValue_SCPersonSession("ActualRPE", "", out itnsyRaw, out rbi, storeLevel, scPersonSessionIndex) != ReportResolverValueType.Double)
							{
								value = null;
								return ReportResolverValueType.None;
							}
							var itnsy = (double)itnsyRaw;

							// A site parameter picks the minutes used. With it set, 45 actual
							// minutes at 8.0 give 360. Without it, the planned TimeMinutes is used
							// even though the intensity is the actual one.
							if (storeLevel.Environment.SiteParameters.PersonSessionsIncludeActualRPE)
							{
								value = obj.ActualTimeMinutes * itnsy;
							}
							else
							{
								value = obj.TimeMinutes * itnsy;
							}
							return ReportResolverValueType.Double;
						}

					case "PlannedBalls":
						value = obj.PlannedBalls;
						return ReportResolverValueType.Int32;

					case "ProgramType":
						value = obj.ProgramType;
						return ReportResolverValueType.Int32;

				}
			}
			else
			{
				// With a remainder present, Person, Creator and Modifier all select a person id
				// from the session and then resolve the rest of the key against that person.
				var isPerson = false;
				var personId = -1;
				switch (keyFieldToken0)
				{
					case "Person":
						isPerson = true;
						personId = obj.PersonId;
						break;

					case "Creator":
						isPerson = true;
						personId = obj.CreatedById;
						break;

					case "Modifier":
						isPerson = true;
						personId = obj.UpdatedById;
						break;
				}
				if (isPerson)
				{
					Person person;
					InjurySummaryData injurySummaryData;
					InjuryStatusData injuryStatusData;
					// A person id absent from the underlying store resolves to None rather than
					// failing.
					if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummaryData, out injuryStatusData))
					{
						value = null;
						return ReportResolverValueType.None;
					}

					string kft0, kfr;
					// The remainder is split again so its first segment becomes the token for the
					// person resolver. Passing null gives no default token.
					SplitField(keyFieldRemainder, null, out kft0, out kfr);

					// The person resolver receives the environment's date range and the current
					// session in its positional slots, so person values can be evaluated in the
					// context of this session.
					return ResolveValue_Person(kft0, kfr, out value, out benchmarkInfo, storeLevel, person, injurySummaryData, injuryStatusData, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, obj, null, null, null);
				}

				// A ProgramType key with a remainder resolves against the program type id. Without
				// a remainder it returns the raw id at the leaf switch above.
				if (string.Equals(keyFieldToken0, "ProgramType", StringComparison.Ordinal))
				{
					benchmarkInfo = null;
					return ResolveValue_AllSCTypes(keyFieldRemainder, out value, storeLevel, obj.ProgramType);
				}
			}

			// This tail is reached both by leaf tokens not handled above (PredictedRPE, ActualRPE)
			// and by remainder keys not handled above. LocationId returns early at the leaf switch
			// when the remainder is empty, so it only reaches the code lookup with a remainder.
			FPCodeTypeId codeTypeId = FPCodeTypeId.Unknown;
			int codeId = default(int);
			switch (keyFieldToken0)
			{
				case "PredictedRPE":
					codeTypeId = FPCodeTypeId.SandCPlannedRPECodes;
					codeId = obj.PredictedRPE;
					break;

				case "ActualRPE":
					codeTypeId = FPCodeTypeId.SandCActualRPECodes;
					codeId = obj.ActualRPE;
					break;

				case "LocationId":
					codeTypeId = FPCodeTypeId.Location;
					codeId = obj.LocationId;
					break;
			}
			if (codeTypeId != FPCodeTypeId.Unknown)
			{
				string kft0, kfr;
				// "Value" is passed as SplitField's default token. The PlannedLoad and ActualLoad
				// recursion reaches this point with nothing to split.
				SplitField(keyFieldRemainder, "Value", out kft0, out kfr);

				return ResolveValue_Code((int)codeTypeId, codeId, kft0, kfr, out value, out benchmarkInfo, storeLevel, false);
			}

			// Tokens matching no branch resolve to None.
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Builds the bindable field list for session exercises. Entries from the nested exercise
		/// fields are added under the "ExerciseLinkId." key prefix and the "Exercise Link " label,
		/// so they resolve through the ExerciseLinkId branch of
		/// ResolveValue_SCEntitySessionExercise.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_SCEntitySessionExercise(SiteParametersContext siteParams, Sport sport)
		{
			// A new list is built from the static items so that appending leaves the shared static
			// collection unchanged.
			var items = new List<ReportBindingItem>(_dataBindingItems_SCEntitySessionExercise) { _dataBindingItem_SCEntitySessionExercise_ExerciseLinkId };

			AppendChildDataBindingItems(items, GetDataBindingItems_SCExercise(), "ExerciseLinkId.", "Exercise Link ", new ReportBindingReference(ReportBreakdownType.SCEntitySessionExercise, 8));

			return items.ToArray();
		}

		/// <summary>
		/// Returns the caller's value type when the field dictionary holds the field, and None
		/// otherwise. On a miss, TryGetValue leaves result null.
		/// </summary>
		private static ReportResolverValueType GetSCExerciseValue(SCExerciseFieldType fieldType, Dictionary<SCExerciseFieldType, object> fields, ReportResolverValueType resultValueType, out object result)
		{
			if (!fields.TryGetValue(fieldType, out result))
			{
				resultValueType = ReportResolverValueType.None;
			}
			return resultValueType;
		}

		/// <summary>
		/// Gives the reported type of each exercise field: text variants and descriptive fields are
		/// String, counts and the link id are Int32, and time, distance, load and loading amounts
		/// are Double. Any other value, including Unknown, maps to None, which makes an
		/// unrecognised token resolve to None.
		/// </summary>
		private static ReportResolverValueType GetSCExerciseValueType(SCExerciseFieldType fieldType)
		{
			var valueType = ReportResolverValueType.None;

			switch (fieldType)
			{
				case SCExerciseFieldType.Description:
				case SCExerciseFieldType.Tempo:
				case SCExerciseFieldType.Intensity:
				case SCExerciseFieldType.SuperSetText:
				case SCExerciseFieldType.RecoveryTimeText:
				case SCExerciseFieldType.Url:
				case SCExerciseFieldType.Reps1Text:
				case SCExerciseFieldType.Reps2Text:
				case SCExerciseFieldType.Reps3Text:
				case SCExerciseFieldType.Reps4Text:
				case SCExerciseFieldType.Reps5Text:
				case SCExerciseFieldType.ActualReps1Text:
				case SCExerciseFieldType.ActualReps2Text:
				case SCExerciseFieldType.ActualReps3Text:
				case SCExerciseFieldType.ActualReps4Text:
				case SCExerciseFieldType.ActualReps5Text:
				case SCExerciseFieldType.Time1Text:
				case SCExerciseFieldType.Time2Text:
				case SCExerciseFieldType.Time3Text:
				case SCExerciseFieldType.Time4Text:
				case SCExerciseFieldType.Time5Text:
				case SCExerciseFieldType.Distance1Text:
				case SCExerciseFieldType.Distance2Text:
				case SCExerciseFieldType.Distance3Text:
				case SCExerciseFieldType.Distance4Text:
				case SCExerciseFieldType.Distance5Text:
				case SCExerciseFieldType.Load1Text:
				case SCExerciseFieldType.Load2Text:
				case SCExerciseFieldType.Load3Text:
				case SCExerciseFieldType.Load4Text:
				case SCExerciseFieldType.Load5Text:
				case SCExerciseFieldType.ActualLoad1Text:
				case SCExerciseFieldType.ActualLoad2Text:
				case SCExerciseFieldType.ActualLoad3Text:
				case SCExerciseFieldType.ActualLoad4Text:
				case SCExerciseFieldType.ActualLoad5Text:
					valueType = ReportResolverValueType.String;
					break;

				case SCExerciseFieldType.Sets:
				case SCExerciseFieldType.RecoveryTime:
				case SCExerciseFieldType.ActualSets:
				case SCExerciseFieldType.Reps1:
				case SCExerciseFieldType.Reps2:
				case SCExerciseFieldType.Reps3:
				case SCExerciseFieldType.Reps4:
				case SCExerciseFieldType.Reps5:
				case SCExerciseFieldType.ActualReps1:
				case SCExerciseFieldType.ActualReps2:
				case SCExerciseFieldType.ActualReps3:
				case SCExerciseFieldType.ActualReps4:
				case SCExerciseFieldType.ActualReps5:
				case SCExerciseFieldType.ExerciseLinkId:
					valueType = ReportResolverValueType.Int32;
					break;

				case SCExerciseFieldType.Time1:
				case SCExerciseFieldType.Time2:
				case SCExerciseFieldType.Time3:
				case SCExerciseFieldType.Time4:
				case SCExerciseFieldType.Time5:
				case SCExerciseFieldType.Distance1:
				case SCExerciseFieldType.Distance2:
				case SCExerciseFieldType.Distance3:
				case SCExerciseFieldType.Distance4:
				case SCExerciseFieldType.Distance5:
				case SCExerciseFieldType.Load1:
				case SCExerciseFieldType.Load2:
				case SCExerciseFieldType.Load3:
				case SCExerciseFieldType.Load4:
				case SCExerciseFieldType.Load5:
				case SCExerciseFieldType.Loading1:
				case SCExerciseFieldType.Loading2:
				case SCExerciseFieldType.Loading3:
				case SCExerciseFieldType.Loading4:
				case SCExerciseFieldType.Loading5:
				case SCExerciseFieldType.ActualLoad1:
				case SCExerciseFieldType.ActualLoad2:
				case SCExerciseFieldType.ActualLoad3:
				case SCExerciseFieldType.ActualLoad4:
				case SCExerciseFieldType.ActualLoad5:
					valueType = ReportResolverValueType.Double;
					break;
			}

			return valueType;
		}

		/// <summary>
		/// Maps a key token to its exercise field type using an exact, case-sensitive switch. Any
		/// spelling not listed, such as "reps1", maps to Unknown.
		/// </summary>
		private static SCExerciseFieldType GetSCExerciseFieldType(string keyField)
		{
			switch (keyField)
			{
				case "ActualReps1":
					return SCExerciseFieldType.ActualReps1;
				case "ActualReps1Text":
					return SCExerciseFieldType.ActualReps1Text;
				case "ActualReps2":
					return SCExerciseFieldType.ActualReps2;
				case "ActualReps2Text":
					return SCExerciseFieldType.ActualReps2Text;
				case "ActualReps3":
					return SCExerciseFieldType.ActualReps3;
				case "ActualReps3Text":
					return SCExerciseFieldType.ActualReps3Text;
				case "ActualReps4":
					return SCExerciseFieldType.ActualReps4;
				case "ActualReps4Text":
					return SCExerciseFieldType.ActualReps4Text;
				case "ActualReps5":
					return SCExerciseFieldType.ActualReps5;
				case "ActualReps5Text":
					return SCExerciseFieldType.ActualReps5Text;
				case "ActualSets":
					return SCExerciseFieldType.ActualSets;
				case "ActualLoad1":
					return SCExerciseFieldType.ActualLoad1;
				case "ActualLoad1Text":
					return SCExerciseFieldType.ActualLoad1Text;
				case "ActualLoad2":
					return SCExerciseFieldType.ActualLoad2;
				case "ActualLoad2Text":
					return SCExerciseFieldType.ActualLoad2Text;
				case "ActualLoad3":
					return SCExerciseFieldType.ActualLoad3;
				case "ActualLoad3Text":
					return SCExerciseFieldType.ActualLoad3Text;
				case "ActualLoad4":
					return SCExerciseFieldType.ActualLoad4;
				case "ActualLoad4Text":
					return SCExerciseFieldType.ActualLoad4Text;
				case "ActualLoad5":
					return SCExerciseFieldType.ActualLoad5;
				case "ActualLoad5Text":
					return SCExerciseFieldType.ActualLoad5Text;
				case "Description":
					return SCExerciseFieldType.Description;
				case "Distance1":
					return SCExerciseFieldType.Distance1;
				case "Distance1Text":
					return SCExerciseFieldType.Distance1Text;
				case "Distance2":
					return SCExerciseFieldType.Distance2;
				case "Distance2Text":
					return SCExerciseFieldType.Distance2Text;
				case "Distance3":
					return SCExerciseFieldType.Distance3;
				case "Distance3Text":
					return SCExerciseFieldType.Distance3Text;
				case "Distance4":
					return SCExerciseFieldType.Distance4;
				case "Distance4Text":
					return SCExerciseFieldType.Distance4Text;
				case "Distance5":
					return SCExerciseFieldType.Distance5;
				case "Distance5Text":
					return SCExerciseFieldType.Distance5Text;
				case "Intensity":
					return SCExerciseFieldType.Intensity;
				case "Load1":
					return SCExerciseFieldType.Load1;
				case "Load1Text":
					return SCExerciseFieldType.Load1Text;
				case "Load2":
					return SCExerciseFieldType.Load2;
				case "Load2Text":
					return SCExerciseFieldType.Load2Text;
				case "Load3":
					return SCExerciseFieldType.Load3;
				case "Load3Text":
					return SCExerciseFieldType.Load3Text;
				case "Load4":
					return SCExerciseFieldType.Load4;
				case "Load4Text":
					return SCExerciseFieldType.Load4Text;
				case "Load5":
					return SCExerciseFieldType.Load5;
				case "Load5Text":
					return SCExerciseFieldType.Load5Text;
				case "Loading1":
					return SCExerciseFieldType.Loading1;
				case "Loading2":
					return SCExerciseFieldType.Loading2;
				case "Loading3":
					return SCExerciseFieldType.Loading3;
				case "Loading4":
					return SCExerciseFieldType.Loading4;
				case "Loading5":
					return SCExerciseFieldType.Loading5;
				case "RecoveryTime":
					return SCExerciseFieldType.RecoveryTime;
				case "RecoveryTimeText":
					return SCExerciseFieldType.RecoveryTimeText;
				case "Reps1":
					return SCExerciseFieldType.Reps1;
				case "Reps1Text":
					return SCExerciseFieldType.Reps1Text;
				case "Reps2":
					return SCExerciseFieldType.Reps2;
				case "Reps2Text":
					return SCExerciseFieldType.Reps2Text;
				case "Reps3":
					return SCExerciseFieldType.Reps3;
				case "Reps3Text":
					return SCExerciseFieldType.Reps3Text;
				case "Reps4":
					return SCExerciseFieldType.Reps4;
				case "Reps4Text":
					return SCExerciseFieldType.Reps4Text;
				case "Reps5":
					return SCExerciseFieldType.Reps5;
				case "Reps5Text":
					return SCExerciseFieldType.Reps5Text;
				case "Sets":
					return SCExerciseFieldType.Sets;
				case "SuperSetText":
					return SCExerciseFieldType.SuperSetText;
				case "Tempo":
					return SCExerciseFieldType.Tempo;
				case "Time1":
					return SCExerciseFieldType.Time1;
				case "Time1Text":
					return SCExerciseFieldType.Time1Text;
				case "Time2":
					return SCExerciseFieldType.Time2;
				case "Time2Text":
					return SCExerciseFieldType.Time2Text;
				case "Time3":
					return SCExerciseFieldType.Time3;
				case "Time3Text":
					return SCExerciseFieldType.Time3Text;
				case "Time4":
					return SCExerciseFieldType.Time4;
				case "Time4Text":
					return SCExerciseFieldType.Time4Text;
				case "Time5":
					return SCExerciseFieldType.Time5;
				case "Time5Text":
					return SCExerciseFieldType.Time5Text;
				case "ExerciseLinkId":
					return SCExerciseFieldType.ExerciseLinkId;
				case "Url":
					return SCExerciseFieldType.Url;
				default:
					return SCExerciseFieldType.Unknown;
			}
		}

		/// <summary>
		/// Resolves one key against the session exercise at the given index. Fixed properties come
		/// from the exercise object, the numbered and text fields come from a per-index field
		/// dictionary, and an ExerciseLinkId key with a remainder follows the link into the
		/// exercise record.
		/// </summary>
		private static ReportResolverValueType ResolveValue_SCEntitySessionExercise
		(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			ReportResolver.StoreLevel storeLevel,
			int scEntitySessionExerciseIndex
		)
		{
			benchmarkInfo = null;

			var obj = storeLevel.GetSCEntitySessionExerciseByIndex(scEntitySessionExerciseIndex);
			// The field dictionary is fetched with the same index, so the object and the
			// dictionary must describe the same session exercise.
			var objFields = storeLevel.GetSCEntitySessionExerciseFieldsByIndex(scEntitySessionExerciseIndex);
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "SCPersonSessionElement":
						value = obj.EntitySessionExerciseId;
						return ReportResolverValueType.Int32;

					case "PersonSessionId":
						value = obj.PersonSessionId;
						return ReportResolverValueType.Int32;

					case "Name":
						value = obj.Name;
						return ReportResolverValueType.String;

					case "SortOrder":
						value = obj.SortOrder;
						return ReportResolverValueType.Int32;

					// Without a remainder, ExerciseLinkId yields the linked id itself. With a
					// remainder, it navigates into the exercise below.
					case "ExerciseLinkId":
						value = obj.ExerciseId;
						return ReportResolverValueType.Int32;

					// Any other leaf token goes through the field tables. For example, "Load3"
					// maps to Load3, then to Double, and its value is read from the dictionary;
					// "Sets" yields Int32 only if the dictionary holds a Sets entry.
					default:
						{
							var fieldType = GetSCExerciseFieldType(keyFieldToken0);
							var resultType = GetSCExerciseValueType(fieldType);
							return GetSCExerciseValue(fieldType, objFields, resultType, out value);
						}
				}
			}
			else
			{
				if (string.Equals(keyFieldToken0, "ExerciseLinkId", StringComparison.Ordinal))
				{
					// The UnknownId sentinel marks an exercise with no link, so no lookup is
					// attempted and the key resolves to None.
					if (obj.ExerciseId != FP.UnknownId)
					{
						var childObj = storeLevel.FindAllSCExercise(obj.ExerciseId);
						// A link id that no longer finds an exercise also resolves to None instead
						// of failing.
						if (childObj != null)
						{
							string kft0, kfr;
							// "SCExerciseId" is the default token passed when splitting the
							// remainder for the linked exercise.
							SplitField(keyFieldRemainder, "SCExerciseId", out kft0, out kfr);

							return ResolveValue_SCExercise(kft0, kfr, out value, out benchmarkInfo, childObj);
						}
					}
					value = null;
					return ReportResolverValueType.None;
				}
			}

			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Index-based entry point for exercise rows. It fetches the exercise at the index and
		/// shares the object-based resolver with the ExerciseLinkId navigation above, so both paths
		/// resolve keys the same way.
		/// </summary>
		private static ReportResolverValueType ResolveValue_SCExercise
		(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			ReportResolver.StoreLevel storeLevel,
			int scExerciseIndex
		)
		{
			var obj = storeLevel.GetSCExerciseByIndex(scExerciseIndex);

			return ResolveValue_SCExercise(keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, obj);
		}
	}
}

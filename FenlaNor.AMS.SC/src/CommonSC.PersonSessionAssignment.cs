/*
 * Clones a stored person session (its fields, exercises and exercise fields) onto a list of
 * entities and writes the new rows in four bulk inserts. It also converts recurrence day flags
 * into weekday arrays. AssignEntitiesToSCPersonSession reserves id blocks up front and builds
 * every row in memory. It then passes each copied exercise through ApplyLoadingValues, using a
 * per-person OneRM lookup built by LoadPersonToExerciseToValueDictionary. That lookup reads all
 * SCOneRM and SCOneRMTag rows once and resolves a value, rounding amount and loading type for each
 * person and tag. AssignEntitiesToSCSession instead reads a session and its batch and forwards
 * their settings to another overload with recurrence enabled.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.SC
{
	public static partial class CommonSC
	{
		/// <summary>
		/// Tests each flag on its own, so the result is in Monday-to-Sunday order whatever order
		/// the flags were combined in. For example, Friday | Monday gives [Monday, Friday], and
		/// RecurrenceDays.None gives an empty array.
		/// </summary>
		public static DayOfWeek[] GetDaysOfWeek(RecurrenceDays days)
		{
			List<DayOfWeek> list = new List<DayOfWeek>();
			if (days.HasFlag(RecurrenceDays.Monday))
			{
				list.Add(DayOfWeek.Monday);
			}
			if (days.HasFlag(RecurrenceDays.Tuesday))
			{
				list.Add(DayOfWeek.Tuesday);
			}
			if (days.HasFlag(RecurrenceDays.Wednesday))
			{
				list.Add(DayOfWeek.Wednesday);
			}
			if (days.HasFlag(RecurrenceDays.Thursday))
			{
				list.Add(DayOfWeek.Thursday);
			}
			if (days.HasFlag(RecurrenceDays.Friday))
			{
				list.Add(DayOfWeek.Friday);
			}
			if (days.HasFlag(RecurrenceDays.Saturday))
			{
				list.Add(DayOfWeek.Saturday);
			}
			if (days.HasFlag(RecurrenceDays.Sunday))
			{
				list.Add(DayOfWeek.Sunday);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns null when either the session or the batch id does not match a row. Otherwise the
		/// result comes entirely from the other overload.
		/// </summary>
		public static AssignEntitiesToSCSessionResult? AssignEntitiesToSCSession(IDataAccess dataAccess, SiteParametersContext store, int userId, int personSessionId, int batchId, int[] entityIds, int[] entityTypes)
		{
			SCPersonSession firstTargetSession = new SCPersonSession();
			if (SCPersonSessionOrm.Find(firstTargetSession, dataAccess.Orm, personSessionId, mustBeFound: false))
			{
				SCPersonSessionBatch targetBatch = new SCPersonSessionBatch();
				if (SCPersonSessionBatchOrm.Find(targetBatch, dataAccess.Orm, batchId, mustBeFound: false))
				{
					IList<SCEntitySessionField> sessionFields = dataAccess.GetSCEntitySessionFields(personSessionId);
					// TagList is stored as '~'-separated integers; empty segments are dropped
					// before Convert.ToInt32, so "3~~7~" yields [3, 7]. The day flags are passed
					// as null rather than an empty array when the batch has no days set.
					return AssignEntitiesToSCSession(dataAccess, store, userId, firstTargetSession.DateSession, firstTargetSession.DateSessionEnd, entityIds, entityTypes, FP.UnknownId, firstTargetSession.PersonSessionId, firstTargetSession.Name, firstTargetSession.Description, firstTargetSession.Distance, firstTargetSession.TimeMinutes, 0, firstTargetSession.ProgramType, includeExercises: true, firstTargetSession.PredictedRPE, FP.UnknownId, (from x in firstTargetSession.TagList.Split(new char[1] { '~' }, StringSplitOptions.RemoveEmptyEntries)
						select Convert.ToInt32(x)).ToArray(), firstTargetSession.Location, recurrenceEnabled: true, targetBatch.RecurrencePattern, targetBatch.RecurrenceRecurEvery, targetBatch.RecurrenceCount, firstTargetSession.PlannedBalls, firstTargetSession.ConsultationId, firstTargetSession.LocationId, (targetBatch.RecurrenceDays != RecurrenceDays.None) ? GetDaysOfWeek(targetBatch.RecurrenceDays) : null, targetBatch.RecurrenceEndType, targetBatch.RecurrenceEndDate, firstTargetSession.SurfaceId, targetBatch.BatchId, firstTargetSession.ActualRPE2, firstTargetSession.IsComplete, firstTargetSession.IsNotComplete, sessionFields, isWeekly: false);
				}
			}
			return null;
		}

		/// <summary>
		/// Gives every entity its own copy of the template session and returns the new person
		/// session ids in entityIds order. entityTypes is read with the same index, so it must be
		/// at least as long as entityIds. With no entities, or no matching session, nothing is
		/// inserted and an empty array is returned.
		/// </summary>
		public static int[] AssignEntitiesToSCPersonSession(IDataAccess dataAccess, SiteParametersContext store, int userId, int[] entityIds, int[] entityTypes, int personSessionId, int sessionGroupId)
		{
			List<int> list = new List<int>();
			if (entityIds.Length != 0)
			{
				SCPersonSession firstTargetSession = new SCPersonSession();
				if (SCPersonSessionOrm.Find(firstTargetSession, dataAccess.Orm, personSessionId, mustBeFound: false))
				{
					Dictionary<int, OneRMPersonalDictionary> personToExerciseToValueDictionary = LoadPersonToExerciseToValueDictionary(dataAccess, entityIds);
					IList<SCEntitySessionField> list2 = dataAccess.GetSCEntitySessionFields(personSessionId);
					IList<SCEntitySessionExercise> scEntitySessionExercises = dataAccess.GetSCEntitySessionExercises(personSessionId);
					// Groups the template's exercise fields by EntitySessionId, then by
					// EntitySessionExerciseId, then by ExerciseFieldId. The innermost ToDictionary
					// throws if one exercise has two fields of the same type.
					Dictionary<int, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>> valueDictionary = dataAccess.GetSCEntitySessionExerciseFields(personSessionId).GroupBy((SCEntitySessionExerciseField x) => x.EntitySessionId).ToDictionary((IGrouping<int, SCEntitySessionExerciseField> x) => x.Key, (IGrouping<int, SCEntitySessionExerciseField> x) => x.GroupBy((SCEntitySessionExerciseField y) => y.EntitySessionExerciseId)
						.ToDictionary((IGrouping<int, SCEntitySessionExerciseField> y) => y.Key, (IGrouping<int, SCEntitySessionExerciseField> y) => y.ToDictionary((SCEntitySessionExerciseField q) => q.ExerciseFieldId)));
					DateTime now = DateTime.UtcNow;
					// Reserves one contiguous block of ids, so entity i gets nN + i.
					int nN = dataAccess.GetNextNumber(AutoNumberType.SCPersonSession, entityIds.Length);
					// Each entity receives a copy of every template exercise; for example, 3
					// entities and 4 exercises need 12 exercise ids. Checked arithmetic throws on
					// overflow instead of wrapping.
					int num = checked(entityIds.Length * scEntitySessionExercises.Count);
					int num2 = 0;
					int num3 = 0;
					// Skips reserving exercise ids when the template has no exercises; num3 then
					// stays 0 and the exercise loop never runs.
					if (num > 0)
					{
						num3 = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, num);
					}
					SCPersonSession[] array = new SCPersonSession[entityIds.Length];
					List<SCEntitySessionField> list3 = new List<SCEntitySessionField>();
					SCEntitySessionExercise[] array2 = new SCEntitySessionExercise[num];
					List<SCEntitySessionExerciseField> list4 = new List<SCEntitySessionExerciseField>();
					for (int i = 0; i < entityIds.Length; i = checked(i + 1))
					{
						int num4 = entityIds[i];
						int num5 = entityTypes[i];
						SCPersonSession obj = new SCPersonSession
						{
							PersonSessionId = checked(nN + i)
						};
						list.Add(obj.PersonSessionId);
						obj.PersonId = num4;
						obj.EntityType = num5;
						obj.CalendarItemType = firstTargetSession.CalendarItemType;
						obj.DateSession = firstTargetSession.DateSession;
						// Most values are copied straight from the template. PersonWeekId is
						// reset, the group and the audit users come from the caller, and one
						// UtcNow stamp is shared by every row.
						obj.PersonWeekId = FP.UnknownId;
						obj.Description = firstTargetSession.Description;
						obj.Distance = firstTargetSession.Distance;
						obj.Name = firstTargetSession.Name.Trim();
						obj.Location = firstTargetSession.Location.Trim();
						obj.LocationId = firstTargetSession.LocationId;
						obj.SurfaceId = firstTargetSession.SurfaceId;
						obj.TimeMinutes = firstTargetSession.TimeMinutes;
						obj.DateSessionEnd = firstTargetSession.DateSessionEnd;
						obj.WeekId = firstTargetSession.WeekId;
						obj.DayIntoWeek = firstTargetSession.DayIntoWeek;
						obj.SessionId = firstTargetSession.SessionId;
						obj.ProgramType = firstTargetSession.ProgramType;
						obj.CustomHeading = firstTargetSession.CustomHeading;
						obj.ColumnSortOrder = firstTargetSession.ColumnSortOrder;
						obj.TagList = firstTargetSession.TagList;
						obj.PredictedRPE = firstTargetSession.PredictedRPE;
						obj.LevelId = firstTargetSession.LevelId;
						obj.BatchId = firstTargetSession.BatchId;
						obj.PlannedBalls = firstTargetSession.PlannedBalls;
						obj.ConsultationId = firstTargetSession.ConsultationId;
						obj.SessionGroupId = sessionGroupId;
						obj.CreatedById = userId;
						obj.UpdatedById = userId;
						obj.DateCreated = now;
						obj.DateUpdated = now;
						array[i] = obj;
						// Session-level fields are copied unchanged apart from being re-pointed at
						// the new session id.
						foreach (SCEntitySessionField item in list2)
						{
							list3.Add(new SCEntitySessionField
							{
								PersonSessionId = obj.PersonSessionId,
								Id = item.Id,
								StringValue = item.StringValue,
								IntegerValue = item.IntegerValue,
								FloatValue = item.FloatValue
							});
						}
							for (int j = 0; j < scEntitySessionExercises.Count; j = checked(j + 1))
							{
								SCEntitySessionExercise sCEntitySessionExercise = scEntitySessionExercises[j];
								// Looks up the template exercise's fields, keyed first by the
								// exercise's PersonSessionId and then by its own id, with empty
								// dictionaries passed as the fallback for each level.
								Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> valueMemDictionary = GetValue(GetValue(valueDictionary, sCEntitySessionExercise.PersonSessionId, new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>()), sCEntitySessionExercise.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());
								SCEntitySessionExercise obj2 = new SCEntitySessionExercise
								{
									EntitySessionExerciseId = checked(num3 + num2)
								};
								SCEntitySessionExercise sCEntitySessionExercise2 = obj2;
								sCEntitySessionExercise2.PersonSessionId = obj.PersonSessionId;
								sCEntitySessionExercise2.Name = sCEntitySessionExercise.Name;
								sCEntitySessionExercise2.ExerciseId = sCEntitySessionExercise.ExerciseId;
								// Clones only the fields for which IsActualField is false, then
								// points each clone at the new exercise and session. The template
								// rows themselves are never modified.
								List<SCEntitySessionExerciseField> list5 = (from x in valueMemDictionary
									where !IsActualField(x.Key)
									select x).Select((KeyValuePair<SCExerciseFieldType, SCEntitySessionExerciseField> x) => x.Value.Clone()).ToList();
								foreach (SCEntitySessionExerciseField item2 in list5)
								{
									item2.EntitySessionExerciseId = obj2.EntitySessionExerciseId;
									item2.EntitySessionId = obj2.PersonSessionId;
								}
								Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> valueMemDictionaryClone = list5.ToDictionary((SCEntitySessionExerciseField x) => x.ExerciseFieldId);
								// Sort order is renumbered from 1 in template list order, not
								// copied from the template.
								obj2.SortOrder = checked(j + 1);
								obj2.CreatedById = userId;
								obj2.UpdatedById = userId;
								obj2.DateCreated = now;
								obj2.DateUpdated = now;
								SessionExerciseField crossover = new SessionExerciseField(valueMemDictionary);
								// The original fields are wrapped as the source, and the clone
								// dictionary is the target. Because the clones are collected only
								// after this call, whatever it writes into them is what gets
								// inserted.
								CommonSC.ApplyLoadingValues(num4, personToExerciseToValueDictionary, crossover, sCEntitySessionExercise2, valueMemDictionaryClone, GetRepWeightings(store));
								array2[num2] = obj2;
								num2 = checked(num2 + 1);
								list4.AddRange(valueMemDictionaryClone.Values);
							}
						}
					// Sessions are inserted first, then the rows that carry their ids, in
					// parent-to-child order.
					SCPersonSessionOrm.InsertAll(dataAccess.Orm, array);
					SCEntitySessionFieldOrm.InsertAll(dataAccess.Orm, list3);
					SCEntitySessionExerciseOrm.InsertAll(dataAccess.Orm, array2);
					SCEntitySessionExerciseFieldOrm.InsertAll(dataAccess.Orm, list4);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Loads every SCOneRM and SCOneRMTag row once, then builds the lookup for the given people
		/// from those full sets.
		/// </summary>
		private static Dictionary<int, OneRMPersonalDictionary> LoadPersonToExerciseToValueDictionary(IDataAccess dataAccess, IList<int> personIds)
		{
			SCOneRM[] array = SCOneRMOrm.FindAll(dataAccess.Orm, null, null, null, -1);
			SCOneRMTag[] array2 = SCOneRMTagOrm.FindAll(dataAccess.Orm, null, null, null, -1);
			return LoadPersonToExerciseToValueDictionary(dataAccess, personIds, array, array2);
		}

		/// <summary>
		/// Builds one entry per distinct person id; repeated ids are skipped by the ContainsKey
		/// check. A person with no matching values still gets an entry, holding empty dictionaries.
		/// </summary>
		private static Dictionary<int, OneRMPersonalDictionary> LoadPersonToExerciseToValueDictionary(IDataAccess dataAccess, IList<int> personIds, SCOneRM[] allOptions, SCOneRMTag[] alltags)
		{
			Dictionary<int, OneRMPersonalDictionary> dictionary = new Dictionary<int, OneRMPersonalDictionary>();
			Dictionary<int, List<SCPersonOneRM>> scPersonOneRMsByPersonIds = dataAccess.GetSCPersonOneRMsByPersonIds(personIds);
			foreach (int personId in personIds)
			{
				if (!dictionary.ContainsKey(personId))
				{
					Dictionary<string, OneRMContainer> dictionary2 = new Dictionary<string, OneRMContainer>();
					Dictionary<int, OneRMContainer> dictionary3 = new Dictionary<int, OneRMContainer>();
					// Starts from an empty array so that a person with no stored rows falls
					// through to the default values.
					SCPersonOneRM[] array = new SCPersonOneRM[0];
					if (scPersonOneRMsByPersonIds.ContainsKey(personId))
					{
						array = scPersonOneRMsByPersonIds[personId].ToArray();
					}
					SCOneRMTag[] array2 = alltags;
					foreach (SCOneRMTag sCOneRMTag in array2)
					{
						string key = sCOneRMTag.Name.ToUpper();
						double? num = null;
						// These defaults apply when no SCOneRM option matches the tag's OneRM.
						double roundingAmount = 2.5;
						int num2 = 1;
						SCPersonOneRM[] array3 = array;
						// The person's own value takes priority; the first row with the same OneRM
						// wins.
						foreach (SCPersonOneRM sCPersonOneRM in array3)
						{
							if (sCPersonOneRM.OneRM == sCOneRMTag.OneRM)
							{
								num = sCPersonOneRM.Value;
								break;
							}
						}
						SCOneRM[] array4 = allOptions;
						foreach (SCOneRM sCOneRM in array4)
						{
							if (sCOneRM.OneRM == sCOneRMTag.OneRM)
							{
								roundingAmount = sCOneRM.RoundingAmount;
								num2 = sCOneRM.LoadingType;
								break;
							}
						}
						if (!num.HasValue)
						{
							// Falls back to the option's DefaultValue, but only when it is above
							// zero. For example, with no personal row and DefaultValue 100, the
							// container's Value becomes 100.
							SCOneRM[] array5 = allOptions;
							foreach (SCOneRM sCOneRM2 in array5)
							{
								if (sCOneRM2.OneRM == sCOneRMTag.OneRM && sCOneRM2.DefaultValue > 0.0)
								{
									num = sCOneRM2.DefaultValue;
									break;
								}
							}
						}
						// Tags with neither a personal value nor a positive default are left out
						// of both dictionaries.
						if (!num.HasValue)
						{
							continue;
						}
						// Tags tied to an exercise are keyed by exercise id; the others are keyed
						// by their upper-cased name, with empty names skipped. In both
						// dictionaries the first tag for a key wins, so "bench" and "BENCH"
						// collapse into a single entry.
						if (sCOneRMTag.ExerciseId != FP.UnknownId)
						{
							if (!dictionary3.ContainsKey(sCOneRMTag.ExerciseId))
							{
								dictionary3.Add(sCOneRMTag.ExerciseId, new OneRMContainer
								{
									Value = num.Value,
									LoadingType = (LoadingType)num2,
									RoundingAmount = roundingAmount
								});
							}
						}
						else if (!string.IsNullOrEmpty(key) && !dictionary2.ContainsKey(key))
						{
							dictionary2.Add(key, new OneRMContainer
							{
								Value = num.Value,
								LoadingType = (LoadingType)num2,
								RoundingAmount = roundingAmount
							});
						}
					}
					// Keeps the two lookups separate: ExerciseIdDictionary for exercise-specific
					// tags and FreeTextDictionary for name-based ones.
					dictionary.Add(personId, new OneRMPersonalDictionary
					{
						FreeTextDictionary = dictionary2,
						ExerciseIdDictionary = dictionary3
					});
				}
			}
			return dictionary;
		}
	}
}

/*
 * Copies one session's exercises into other sessions, checks edit rights on group-calendar
 * sessions, and deletes sessions along with everything attached to them. Deleting runs from
 * DeleteSCPersonSession into DeleteSCPersonSessions, which loads a session's fields, exercises and
 * exercise fields. It hands them to WriteHistorySnapshot, which uses the ToHistory overloads,
 * before removing anything. New ids for copies and history rows are reserved as a block from
 * GetNextNumber, and row i takes the first id plus i. A session group is removed once its last
 * session has been deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.SC;

public static partial class CommonSC
{
	/// <summary>
	/// Replaces every exercise in each target session with a copy of the selected session's
	/// exercises. The copies have their actual results cleared, so each target starts with the same
	/// plan but nothing performed; the store parameter is not read here.
	/// </summary>
	public static void CopySessionExercisesIntoOtherSessions(IDataAccess dataAccess, int userId, SiteParametersContext store, int selectedPersonSessionId, IList<int> otherPersonSessionIds)
	{
		IList<SCEntitySessionExercise> sessionExercises = dataAccess.GetSCEntitySessionExercises(selectedPersonSessionId);

		// Groups the source exercise fields by exercise and then keys them by field type;
		// ToDictionary throws if one exercise has two fields of the same type.
		Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> sessionExerciseIdToExerciseFields
			= dataAccess.GetSCEntitySessionExerciseFields(selectedPersonSessionId).GroupBy(x => x.EntitySessionExerciseId)
				.ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

		// One timestamp is taken up front so every copied row gets the same created and updated
		// time.
		DateTime dateNow = DateTime.UtcNow;

		foreach (int otherPersonSessionId in otherPersonSessionIds)
		{
			IList<SCEntitySessionExercise> otherSessionExercises = dataAccess.GetSCEntitySessionExercises(otherPersonSessionId);

			Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> otherSessionExerciseIdToExerciseFields
				= dataAccess.GetSCEntitySessionExerciseFields(otherPersonSessionId).GroupBy(x => x.EntitySessionExerciseId)
					.ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

			// Existing fields of the target session are collected exercise by exercise so they can
			// be deleted alongside their exercises.
			List<SCEntitySessionExerciseField> otherSessionExerciseFieldsToDelete = new List<SCEntitySessionExerciseField>();

			foreach (SCEntitySessionExercise otherSessionExercise in otherSessionExercises)
			{
				Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> otherExerciseFields
					= GetValue(otherSessionExerciseIdToExerciseFields, otherSessionExercise.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

				otherSessionExerciseFieldsToDelete.AddRange(otherExerciseFields.Values);
			}

			// Delete existing
			SCEntitySessionExerciseOrm.DeleteAll(dataAccess.Orm, otherSessionExercises);
			// The target's old rows are deleted before inserting, so a target ends up holding only
			// the copied exercises; if the source has none, the target is simply emptied.
			SCEntitySessionExerciseFieldOrm.DeleteAll(dataAccess.Orm, otherSessionExerciseFieldsToDelete);

			if (sessionExercises.Count > 0)
			{
				// The reserved value is used as the first of Count consecutive ids: with nextId
				// 500 and three exercises, the copies get 500, 501 and 502.
				int nextId = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, sessionExercises.Count);
				SCEntitySessionExercise[] otherSessionExercisesToInsert = new SCEntitySessionExercise[sessionExercises.Count];

				List<SCEntitySessionExerciseField> otherSessionExerciseFieldsToInsert = new List<SCEntitySessionExerciseField>();

				for (int i = 0; i < sessionExercises.Count; i++)
				{
					SCEntitySessionExercise selectedSessionExercise = sessionExercises[i];

					// An empty dictionary is passed as the default so a source exercise without
					// fields still produces a copy with no field rows.
					Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> exerciseFields
						= GetValue(sessionExerciseIdToExerciseFields, selectedSessionExercise.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

					SCEntitySessionExercise newSessionExercise = selectedSessionExercise.Clone();
					newSessionExercise.EntitySessionExerciseId = nextId + i;
					newSessionExercise.PersonSessionId = otherPersonSessionId;

					foreach (var x in exerciseFields)
					{
						// The field objects are pointed at the new exercise id and target session
						// before insertion, so they attach to the copy rather than the source
						// exercise.
						x.Value.EntitySessionExerciseId = newSessionExercise.EntitySessionExerciseId;
						x.Value.EntitySessionId = newSessionExercise.PersonSessionId;
					}

					newSessionExercise.CreatedById = userId;
					newSessionExercise.UpdatedById = userId;
					newSessionExercise.DateCreated = dateNow;
					newSessionExercise.DateUpdated = dateNow;

					// Load and reps are cleared for slots 1 through 5 in both numeric and text
					// form, together with actual sets and completion, using zero, empty or false
					// values.
					SetActualLoad(newSessionExercise, exerciseFields, 0.0, 1);
					SetActualLoadText(newSessionExercise, exerciseFields, string.Empty, 1);
					SetActualLoad(newSessionExercise, exerciseFields, 0.0, 2);
					SetActualLoadText(newSessionExercise, exerciseFields, string.Empty, 2);
					SetActualLoad(newSessionExercise, exerciseFields, 0.0, 3);
					SetActualLoadText(newSessionExercise, exerciseFields, string.Empty, 3);
					SetActualLoad(newSessionExercise, exerciseFields, 0.0, 4);
					SetActualLoadText(newSessionExercise, exerciseFields, string.Empty, 4);
					SetActualLoad(newSessionExercise, exerciseFields, 0.0, 5);
					SetActualLoadText(newSessionExercise, exerciseFields, string.Empty, 5);
					SetActualReps(newSessionExercise, exerciseFields, 0, 1);
					SetActualRepsText(newSessionExercise, exerciseFields, string.Empty, 1);
					SetActualReps(newSessionExercise, exerciseFields, 0, 2);
					SetActualRepsText(newSessionExercise, exerciseFields, string.Empty, 2);
					SetActualReps(newSessionExercise, exerciseFields, 0, 3);
					SetActualRepsText(newSessionExercise, exerciseFields, string.Empty, 3);
					SetActualReps(newSessionExercise, exerciseFields, 0, 4);
					SetActualRepsText(newSessionExercise, exerciseFields, string.Empty, 4);
					SetActualReps(newSessionExercise, exerciseFields, 0, 5);
					SetActualRepsText(newSessionExercise, exerciseFields, string.Empty, 5);
					SetActualSets(newSessionExercise, exerciseFields, 0);
					SetIsComplete(newSessionExercise, exerciseFields, false);

					otherSessionExercisesToInsert[i] = newSessionExercise;

					otherSessionExerciseFieldsToInsert.AddRange(exerciseFields.Values);
				}

				// Exercises are inserted before their fields, matching the delete order above in
				// reverse.
				SCEntitySessionExerciseOrm.InsertAll(dataAccess.Orm, otherSessionExercisesToInsert);
				SCEntitySessionExerciseFieldOrm.InsertAll(dataAccess.Orm, otherSessionExerciseFieldsToInsert);
			}
		}
	}

	/// <summary>
	/// Deletes a single session only if it can be found, passing FP.UnknownId so that no
	/// session-group cleanup is attempted.
	/// </summary>
	public static void DeleteSCPersonSession(IDataAccess dataAccess, SiteParametersContext store, int userId, int personSessionId)
	{
		SCPersonSession personSession = new SCPersonSession();

		if (SCPersonSessionOrm.Find(personSession, dataAccess.Orm, personSessionId, false, new SCPersonSessionFieldIndex[1]))
		{
			int[] personSessionIds = new[] { personSessionId };

			DeleteSCPersonSessions(dataAccess, store, userId, personSessionIds, FP.UnknownId);
		}
	}

	/// <summary>
	/// Reports how many of the given sessions the role member may not edit or delete; isError is
	/// set when at least one fails. Only sessions with EntityType 3 are checked, and all other
	/// sessions always pass.
	/// </summary>
	public static void CanEditDeleteSCPersonSessions(IDataAccess dataAccess, UserContextRoleMember userContextRoleMember, IList<SCPersonSession> personSessions, out bool isError, out string message)
	{
		isError = false;
		message = "";

		List<SCPersonSession> personGroupCalendarSessions = new List<SCPersonSession>();

		foreach (SCPersonSession personSession in personSessions)
		{
			if (personSession.EntityType == 3)
			{
				personGroupCalendarSessions.Add(personSession);
			}
		}

		if (personGroupCalendarSessions.Count > 0)
		{
			int count = 0;
			// For these sessions PersonId is matched against SCGroupCalendarId, so a session is
			// allowed when a calendar grant on that id has CanEditAll. It is also allowed when the
			// grant has CanEditOwn and the session was created by this member's person.
			SCGroupCalendar2RoleMember[] scGroupCalendar2RoleMembers = dataAccess.FindSCGroupCalendarsWithEditAccess(userContextRoleMember.RoleMembershipId);

			foreach (SCPersonSession personSession in personGroupCalendarSessions)
			{
				bool foundEdit = false;

				foreach (SCGroupCalendar2RoleMember scGroupCalendar2RoleMember in scGroupCalendar2RoleMembers)
				{
					if (scGroupCalendar2RoleMember.SCGroupCalendarId == personSession.PersonId)
					{
						if (scGroupCalendar2RoleMember.CanEditAll)
						{
							foundEdit = true;
							break;
						}

						if (scGroupCalendar2RoleMember.CanEditOwn && personSession.CreatedById == userContextRoleMember.PersonId)
						{
							foundEdit = true;
							break;
						}
					}
				}

				// Every session without a matching grant counts once, even if the member has
				// grants on other calendars.
				if (!foundEdit)
				{
					isError = true;
					count++;
				}
			}

			if (isError)
			{
				// With two blocked sessions the message reads "2 calendar items could not be
				// modified due to access restrictions."; with one it uses the singular.
				if (count == 1)
				{
					message = count + " calendar item";
				}
				else
				{
					message = count + " calendar items";
				}

				message += " could not be modified due to access restrictions.";
			}
		}
	}

	/// <summary>
	/// Records each session and its dependent rows under one history id per session, so all rows of
	/// a session can be tied back together. Sessions missing from the lookup dictionaries get only
	/// their session row. Nothing is written for an empty list.
	/// </summary>
	public static void WriteHistorySnapshot(IDataAccess dataAccess, SiteParametersContext store, int userId, HistoryActionType actionType, IList<SCPersonSession> personSessions, Dictionary<int, List<SCEntitySessionField>> personSessionIdToFields, Dictionary<int, List<SCEntitySessionExercise>> sessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> sessionExerciseFields)
	{
		if (personSessions.Count > 0)
		{
			// History ids follow the same block convention: with start 80 and two sessions, the
			// first session's rows use 80 and the second's use 81.
			int startHistoryId = dataAccess.GetNextNumber(AutoNumberType.PersonSessionHistory, personSessions.Count);
			DateTime dateNow = DateTime.UtcNow;

			SCPersonSessionHistory[] personSessionHistories = new SCPersonSessionHistory[personSessions.Count];

			var personSessionFieldHistories = new List<SCEntitySessionFieldHistory>();
			var sessionExerciseHistories = new List<SCEntitySessionExerciseHistory>();
			var sessionExerciseFieldHistories = new List<SCEntitySessionExerciseFieldHistory>();

			for (int i = 0; i < personSessions.Count; i++)
			{
				SCPersonSession temp = personSessions[i];
				int currentRowHistoryId = startHistoryId + i;

				// Add the SCPersonSession
				SCPersonSessionHistory personSessionHistory = CreateSCPersonSessionHistory(currentRowHistoryId, actionType, temp, userId, dateNow);
				personSessionHistories[i] = personSessionHistory;

				// Add the SCEntitySessionFields
				if (personSessionIdToFields.TryGetValue(temp.PersonSessionId, out var fields))
				{
					// Every field row of this session is stamped with the session's history id
					// rather than an id of its own.
					personSessionFieldHistories.AddRange(fields.Select(x => Create(currentRowHistoryId, x)).ToList());
				}

				// Add the SCEntitySessionExercises and fields
				if (sessionExercises.TryGetValue(temp.PersonSessionId, out var exercises))
				{
					foreach (SCEntitySessionExercise sessionExercise in exercises)
					{
						// Exercises whose id has no entry in the field dictionary contribute an
						// exercise history row but no field history rows.
						var exerciseFields = GetValue(sessionExerciseFields, sessionExercise.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

						var sessionExerciseHistory = ToHistory(currentRowHistoryId, sessionExercise);
						sessionExerciseHistories.Add(sessionExerciseHistory);

						var exerciseFieldHistories = exerciseFields.Values.Select(x => ToHistory(currentRowHistoryId, x)).ToList();
						sessionExerciseFieldHistories.AddRange(exerciseFieldHistories);
					}
				}
			}

			// All four tables are written in bulk after the loop, session histories first.
			SCPersonSessionHistoryOrm.InsertAll(dataAccess.Orm, personSessionHistories);
			SCEntitySessionFieldHistoryOrm.InsertAll(dataAccess.Orm, personSessionFieldHistories);
			SCEntitySessionExerciseHistoryOrm.InsertAll(dataAccess.Orm, sessionExerciseHistories);
			SCEntitySessionExerciseFieldHistoryOrm.InsertAll(dataAccess.Orm, sessionExerciseFieldHistories);
		}
	}

	/// <summary>
	/// Copies the exercise's columns into a history row tagged with the given history id.
	/// </summary>
	public static SCEntitySessionExerciseHistory ToHistory(int historyId, SCEntitySessionExercise temp)
	{
		return new SCEntitySessionExerciseHistory
		{
			CreatedById = temp.CreatedById,
			DateCreated = temp.DateCreated,
			DateUpdated = temp.DateUpdated,
			EntitySessionExerciseId = temp.EntitySessionExerciseId,
			HistoryId = historyId,
			Name = temp.Name,
			ExerciseId = temp.ExerciseId,
			PersonSessionId = temp.PersonSessionId,
			SortOrder = temp.SortOrder,
			UpdatedById = temp.UpdatedById
		};
	}

	/// <summary>
	/// Copies all four value columns, whichever one the field type uses, so the snapshot keeps the
	/// field exactly as stored.
	/// </summary>
	public static SCEntitySessionExerciseFieldHistory ToHistory(int historyId, SCEntitySessionExerciseField x)
	{
		return new SCEntitySessionExerciseFieldHistory
		{
			BooleanValue = x.BooleanValue,
			EntitySessionExerciseId = x.EntitySessionExerciseId,
			EntitySessionId = x.EntitySessionId,
			ExerciseFieldId = x.ExerciseFieldId,
			FloatValue = x.FloatValue,
			HistoryId = historyId,
			IntegerValue = x.IntegerValue,
			StringValue = x.StringValue
		};
	}

	/// <summary>
	/// Deletes the given sessions and their fields, exercises and exercise fields after
	/// snapshotting them as a Delete action. When a session group id is given, it then removes that
	/// group if this left it without sessions.
	/// </summary>
	public static void DeleteSCPersonSessions(IDataAccess dataAccess, SiteParametersContext store, int userId, IList<int> personSessionIds, int sessionGroupId)
	{
		SCPersonSession[] personSessions = dataAccess.FindSCPersonSessions(personSessionIds);
		// Only ids of sessions that were actually found are used to load dependents, so unknown
		// ids in the input are dropped here.
		List<int> EntityTypeIds = personSessions.Select(x => x.PersonSessionId).ToList();
		IList<SCEntitySessionField> fields = dataAccess.GetSCEntitySessionFields(EntityTypeIds);
		IList<SCEntitySessionExercise> exercises = dataAccess.GetSCEntitySessionExercises(EntityTypeIds);
		IList<SCEntitySessionExerciseField> exerciseFields = dataAccess.GetSCEntitySessionExerciseFields(EntityTypeIds);

		if (personSessions.Length > 0)
		{
			Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseFieldDict
				= exerciseFields.GroupBy(x => x.EntitySessionExerciseId)
					.ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

			// The snapshot is taken before any delete so the history reflects the rows as they
			// were; it is skipped when no sessions were found.
			WriteHistorySnapshot(dataAccess, store, userId, HistoryActionType.Delete, personSessions, fields.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()), exercises.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()), exerciseFieldDict);
		}

		// Deletion goes from the innermost rows outward: exercise fields, exercises, session
		// fields, then the sessions themselves.
		SCEntitySessionExerciseFieldOrm.DeleteAll(dataAccess.Orm, exerciseFields);
		SCEntitySessionExerciseOrm.DeleteAll(dataAccess.Orm, exercises);
		SCEntitySessionFieldOrm.DeleteAll(dataAccess.Orm, fields);
		SCPersonSessionOrm.DeleteAll(dataAccess.Orm, personSessions);

		if (sessionGroupId != FP.UnknownId)
		{
			// The group is looked up again after the deletes, so it is removed only when no
			// session at all still belongs to it.
			if (dataAccess.GetPersonSessionsForSessionGroup(sessionGroupId).Length == 0)
			{
				SCSessionGroup sessionGroup = new SCSessionGroup();

				if (SCSessionGroupOrm.Find(sessionGroup, dataAccess.Orm, sessionGroupId, false))
				{
					SCSessionGroupOrm.Delete(sessionGroup, dataAccess.Orm, false);
				}
			}
		}
	}
}

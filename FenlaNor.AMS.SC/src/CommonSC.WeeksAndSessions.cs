/*
 * Creates, copies and edits SC weeks and sessions, and builds the SCPersonSession rows that place
 * a person's sessions on the calendar. AssignSCSessionsToSCPersonWeek compares the person's
 * existing rows for a seven-day window with per-session day flags. It creates the missing rows
 * with their exercises and fields, collapses duplicates to one, and deletes rows for unchecked
 * days after writing a history snapshot. AddSCWeek inserts a week and can copy another week's
 * sessions and elements under freshly reserved id blocks. The update methods overwrite an existing
 * record and return quietly when it is not found, and AddTime steps a date by a recurrence unit.
 * All writes go through dataAccess.Orm, and new ids come from GetNextNumber.
 */
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FenlaNor.AMS.SC
{
	public static partial class CommonSC
	{
		/// <summary>
		/// Reconciles the person week's calendar with sessionDayMappings, whose keys are SC session
		/// ids and whose values are seven day flags counted from initialDate. Rows are created,
		/// kept or deleted per session and per day. If personWeekId does not exist, nothing is
		/// written.
		/// </summary>
		public static void AssignSCSessionsToSCPersonWeek (IDataAccess dataAccess, int userId, SiteParametersContext store, DateTime initialDate, int personWeekId, Dictionary<int, bool[]> sessionDayMappings)
		{
			// One timestamp is taken once and reused for every created or updated record, so a
			// single call stamps them all with the same time.
			DateTime now = DateTime.UtcNow;
			SCPersonWeek personSCWeek;
			// Find fills the freshly created object; a false result is treated as not found.
			if (!SCPersonWeekOrm.Find (personSCWeek = new SCPersonWeek (), dataAccess.Orm, personWeekId, false))
				personSCWeek = null;
			if (personSCWeek == null)
				return;
			// These audit fields are set on the in-memory object only; no Update call for
			// personSCWeek follows in this method.
			personSCWeek.UpdatedById = userId;
			personSCWeek.DateUpdated = now;
			// One-rep-max values are loaded for this single person and passed to
			// ApplyLoadingValues when exercise fields are built.
			Dictionary<int, OneRMPersonalDictionary> personToOneRM = LoadPersonToExerciseToValueDictionary (dataAccess, new int[1] { personSCWeek.PersonId });
			List<int> idList = new List<int> ();
			int num;
			Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>> dictionary;
			// Only sessions whose ids are keys of sessionDayMappings are looked up below.
			foreach (KeyValuePair<int, bool[]> sessionDayMapping in sessionDayMappings)
				idList.Add (sessionDayMapping.Key);
			num = personSCWeek.PersonId;
			// Existing person sessions in the seven days from initialDate are grouped as person →
			// date → session id → list. If this person has none, TryGetValue leaves dictionary
			// null, and every null check below depends on that.
			dataAccess.GetSCPersonSessionsByPersonDateSCSessionId (personSCWeek.PersonId, initialDate, initialDate.AddDays (7.0), idList.ToArray (), personWeekId).TryGetValue (num, out dictionary);
			foreach (SCSession scSession in dataAccess.FindSCSessions (idList.ToArray ())) {
				bool[] flagArray;
				// The session's own DayIntoWeek1..7 flags are used when no mapping is found or
				// when the supplied array is not exactly seven long, so a short or long array
				// cannot cause an index error.
				if (!sessionDayMappings.TryGetValue (scSession.SessionId, out flagArray) || flagArray.Length != 7)
					flagArray = new bool[7] {
                            scSession.DayIntoWeek1,
                            scSession.DayIntoWeek2,
                            scSession.DayIntoWeek3,
                            scSession.DayIntoWeek4,
                            scSession.DayIntoWeek5,
                            scSession.DayIntoWeek6,
                            scSession.DayIntoWeek7
                        };
				// Turns flag index into a day number: index 0 is day 1, which is initialDate
				// itself after the minus one below.
				int[] numArray = new int[7]
				{
					1,
					2,
					3,
					4,
					5,
					6,
					7
				};
				for (int index1 = 0; index1 < flagArray.Length; ++index1) {
					// Example: initialDate Monday 00:00, index 2 and TimeOfDay 18:30 give
					// Wednesday 18:30. Any time already on initialDate is kept and the session
					// time is added on top of it.
					DateTime dateTime = initialDate.AddDays (numArray [index1] - 1).AddHours (scSession.TimeOfDay.Hour).AddMinutes (scSession.TimeOfDay.Minute);
					int sessionId = scSession.SessionId;
					List<SCPersonSession> scPersonSessionList = null;
					Dictionary<int, List<SCPersonSession>> idToPersonSession;
					// Existing rows are matched by calendar date only, so a row at a different
					// time on the same day still counts as this day's assignment.
					if (dictionary != null && dictionary.TryGetValue (dateTime.Date, out idToPersonSession))
						idToPersonSession.TryGetValue (sessionId, out scPersonSessionList);
					// A checked day keeps exactly one row. It keeps an existing row if there is
					// one and creates a row only when none exists.
					if (flagArray [index1]) {
						if (scPersonSessionList != null && scPersonSessionList.Count > 0) {
							// Duplicate rows for the same session and day: the first in the list
							// is kept and the others are snapshotted and then deleted.
							if (scPersonSessionList.Count > 1) {
								int saveId = scPersonSessionList [0].PersonSessionId;
								List<SCPersonSession> subsumedSessions = scPersonSessionList.Where<SCPersonSession> (existingAssignment => existingAssignment.PersonSessionId != saveId).ToList<SCPersonSession> ();
								// The history snapshot is written before the delete so the removed
								// rows are recorded. The empty dictionaries mean no field or
								// exercise detail goes into the snapshot.
								CommonSC.WriteHistorySnapshot (dataAccess, store, userId, HistoryActionType.Update, subsumedSessions, new Dictionary<int, List<SCEntitySessionField>> (), new Dictionary<int, List<SCEntitySessionExercise>> (), new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> ());
								SCPersonSessionOrm.DeleteAll (dataAccess.Orm, subsumedSessions);
							}
						} else {
							// The new row copies its descriptive fields from the SC session
							// template and is linked back through SessionId, WeekId and
							// PersonWeekId.
							SCPersonSession newEntity1 = new SCPersonSession ();
							newEntity1.CalendarItemType = PersonScheduleItemType.Session;
							// Reserves a single id for this person session.
							newEntity1.PersonSessionId = dataAccess.GetNextNumber (AutoNumberType.SCPersonSession, 1);
							newEntity1.PersonId = num;
							newEntity1.EntityType = 1;
							newEntity1.DateSession = dateTime;
							newEntity1.PersonWeekId = personSCWeek.PersonWeekId;
							newEntity1.SessionId = scSession.SessionId;
							newEntity1.Description = scSession.Description;
							newEntity1.Distance = scSession.Distance;
							// Trim is called on Name, so a null template name would throw here.
							newEntity1.Name = scSession.Name.Trim ();
							newEntity1.TimeMinutes = scSession.TimeMinutes;
							newEntity1.WeekId = scSession.WeekId;
							newEntity1.ProgramType = scSession.ProgramType;
							newEntity1.LevelId = scSession.LevelId;
							newEntity1.CustomHeading = scSession.CustomHeading;
							newEntity1.PredictedRPE = scSession.PredictedRPE;
							newEntity1.ColumnSortOrder = scSession.ColumnSortOrder;
							newEntity1.TagList = "";
							// The end date is derived from the start and TimeMinutes by
							// GetPersonSessionEndDate.
							newEntity1.DateSessionEnd = CommonSC.GetPersonSessionEndDate (newEntity1.DateSession, newEntity1.TimeMinutes);
							newEntity1.CreatedById = userId;
							newEntity1.UpdatedById = userId;
							newEntity1.DateCreated = now;
							newEntity1.DateUpdated = now;
							// The person session is inserted before its exercises and fields,
							// which carry its PersonSessionId.
							SCPersonSessionOrm.AddNew (newEntity1, dataAccess.Orm);
							SCSessionElement[] sessionElements = dataAccess.GetSCSessionElements (scSession.SessionId);
							if (((IList<SCSessionElement>)sessionElements).Count > 0) {
								// Reserves a contiguous block, one id per element. Example: block
								// start 500 with three elements gives exercise ids 500, 501 and
								// 502.
								int num1 = dataAccess.GetNextNumber (AutoNumberType.SCEntitySessionExercise, ((IList<SCSessionElement>)sessionElements).Count);
								SCEntitySessionExercise[] newEntities = new SCEntitySessionExercise[((IList<SCSessionElement>)sessionElements).Count];
								List<SCEntitySessionExerciseField> sessionExerciseFieldList = new List<SCEntitySessionExerciseField> ();
								for (int index2 = 0; index2 < ((IList<SCSessionElement>)sessionElements).Count; ++index2) {
									int idValue = num1 + index2;
									SCSessionElement scSessionElement = sessionElements [index2];
									// The fields built from the element are keyed by
									// ExerciseFieldId. ToDictionary throws if ToFields yields two
									// fields of the same type.
									Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fieldsByType = CommonSC.ToFields (scSessionElement, idValue, newEntity1.PersonSessionId).ToDictionary<SCEntitySessionExerciseField, SCExerciseFieldType> (x => x.ExerciseFieldId);
									SCEntitySessionExercise newEntity2 = new SCEntitySessionExercise ();
									newEntity2.EntitySessionExerciseId = idValue;
									newEntity2.PersonSessionId = newEntity1.PersonSessionId;
									newEntity2.Name = scSessionElement.Name;
									newEntity2.ExerciseId = scSessionElement.ExerciseLinkId;
									// SortOrder is 1-based and follows the order of the elements
									// returned by GetSCSessionElements.
									newEntity2.SortOrder = index2 + 1;
									newEntity2.CreatedById = userId;
									newEntity2.UpdatedById = userId;
									newEntity2.DateCreated = now;
									newEntity2.DateUpdated = now;
									CommonSC.SCSessionElementExerciseField exerciseField = new CommonSC.SCSessionElementExerciseField (scSessionElement);
									// Called before the fields are gathered on the next lines, so
									// any values it writes into fieldsByType or newEntity2 are the
									// ones saved.
									CommonSC.ApplyLoadingValues (num, personToOneRM, exerciseField, newEntity2, fieldsByType, CommonSC.GetRepWeightings (store));
									newEntities [index2] = newEntity2;
									List<SCEntitySessionExerciseField> list = fieldsByType.Values.ToList<SCEntitySessionExerciseField> ();
									sessionExerciseFieldList.AddRange (list);
								}
								// Exercises and their fields are inserted in two batches after the
								// loop, with exercises first.
								SCEntitySessionExerciseOrm.InsertAll (dataAccess.Orm, newEntities);
								SCEntitySessionExerciseFieldOrm.InsertAll (dataAccess.Orm, sessionExerciseFieldList);
							}
						}
					} else if (scPersonSessionList != null) {
						// An unchecked day with existing rows: every row for that session and date
						// is snapshotted and deleted. An unchecked day with no rows does nothing.
						CommonSC.WriteHistorySnapshot (dataAccess, store, userId, HistoryActionType.Update, scPersonSessionList, new Dictionary<int, List<SCEntitySessionField>> (), new Dictionary<int, List<SCEntitySessionExercise>> (), new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> ());
						SCPersonSessionOrm.DeleteAll (dataAccess.Orm, scPersonSessionList);
					}
				}
			}
		}

		/// <summary>
		/// Inserts a new week under programId and returns its id. When cloneFromWeekId is set and
		/// includeSessions is true, it also copies that week's sessions and their elements into the
		/// new week.
		/// </summary>
		public static int AddSCWeek (IDataAccess dataAccess, int userId, int programId, string name, string description, bool includeSessions, int cloneFromWeekId)
		{
			DateTime utcNow = DateTime.UtcNow;
			SCWeek newEntity = new SCWeek ();
			newEntity.WeekId = dataAccess.GetNextNumber (AutoNumberType.SCWeek, 1);
			newEntity.Name = name;
			newEntity.ProgramId = programId;
			newEntity.Description = description;
			newEntity.DateCreated = utcNow;
			newEntity.DateUpdated = utcNow;
			newEntity.CreatedById = userId;
			newEntity.UpdatedById = userId;
			// The week is saved before any cloning, so it exists even if the source week has no
			// sessions.
			SCWeekOrm.AddNew (newEntity, dataAccess.Orm);
			SCProgram scProgram;
			// The program is read so that cloned sessions take Cloneable and LevelId from it. If
			// it is missing, those fields keep their defaults.
			if (!SCProgramOrm.Find (scProgram = new SCProgram (), dataAccess.Orm, programId, false))
				scProgram = null;
			// Both conditions are required; with FP.UnknownId or includeSessions false, only the
			// empty week is created.
			if (cloneFromWeekId != FP.UnknownId && includeSessions) {
				SCSession[] scSessionsForWeek1 = dataAccess.GetSCSessionsForWeek (cloneFromWeekId);
				if (((IList<SCSession>)scSessionsForWeek1).Count > 0) {
					// Elements for every source session are loaded first so their total is known
					// before element ids are reserved in one block.
					SCSessionElement[][] scSessionElementArray = new SCSessionElement[scSessionsForWeek1.Count<SCSession> ()][];
					int length = 0;
					for (int index = 0; index < ((IList<SCSession>)scSessionsForWeek1).Count; ++index) {
						scSessionElementArray [index] = dataAccess.GetSCSessionElements (scSessionsForWeek1 [index].SessionId);
						// checked makes an overflowing element total throw instead of wrapping.
						checked { length += scSessionElementArray [index].Length; }
					}
					// Reserves one id per source session; session i gets num1 + i.
					int num1 = dataAccess.GetNextNumber (AutoNumberType.SCSession, ((IList<SCSession>)scSessionsForWeek1).Count);
					int num2 = 0;
					// Element ids are reserved only when there are elements; otherwise num2 stays
					// 0 and is never used.
					if (length > 0)
						num2 = dataAccess.GetNextNumber (AutoNumberType.SCSessionElement, length);
					// A running counter across all sessions, so element ids are consecutive over
					// the whole week. Example: num2 = 100 and sessions with 2 and 3 elements give
					// 100, 101, then 102, 103, 104.
					int num3 = 0;
					SCSession[] newEntities1 = new SCSession[((IList<SCSession>)scSessionsForWeek1).Count];
					List<SCSessionElement> scSessionElementList = new List<SCSessionElement> ();
					for (int index1 = 0; index1 < ((IList<SCSession>)scSessionsForWeek1).Count; ++index1) {
						SCSession scSession = new SCSession ();
						scSession.SessionId = checked(num1 + index1);
						scSession.Name = scSessionsForWeek1[index1].Name;
						// The copy is attached to the new week, not the source week.
						scSession.WeekId = newEntity.WeekId;
						scSession.ProgramType = scSessionsForWeek1[index1].ProgramType;
						scSession.Description = scSessionsForWeek1[index1].Description;
						scSession.DayIntoWeek = scSessionsForWeek1[index1].DayIntoWeek;
						scSession.DayIntoWeek1 = scSessionsForWeek1[index1].DayIntoWeek1;
						scSession.DayIntoWeek2 = scSessionsForWeek1[index1].DayIntoWeek2;
						scSession.DayIntoWeek3 = scSessionsForWeek1[index1].DayIntoWeek3;
						scSession.DayIntoWeek4 = scSessionsForWeek1[index1].DayIntoWeek4;
						scSession.DayIntoWeek5 = scSessionsForWeek1[index1].DayIntoWeek5;
						scSession.DayIntoWeek6 = scSessionsForWeek1[index1].DayIntoWeek6;
						scSession.DayIntoWeek7 = scSessionsForWeek1[index1].DayIntoWeek7;
						scSession.CustomHeading = scSessionsForWeek1[index1].CustomHeading;
						scSession.ColumnSortOrder = scSessionsForWeek1[index1].ColumnSortOrder;
						scSession.Distance = scSessionsForWeek1[index1].Distance;
						scSession.TimeOfDay = scSessionsForWeek1[index1].TimeOfDay;
						scSession.DateCreated = utcNow;
						scSession.DateUpdated = utcNow;
						scSession.CreatedById = userId;
						scSession.UpdatedById = userId;
						scSession.TimeMinutes = scSessionsForWeek1[index1].TimeMinutes;
						// Cloneable and LevelId come from the program, not from the source
						// session.
						if (scProgram != null) {
							scSession.Cloneable = scProgram.Cloneable;
							scSession.LevelId = scProgram.LevelId;
						}
						scSession.PredictedRPE = scSessionsForWeek1[index1].PredictedRPE;
						scSession.StreamIndex = scSessionsForWeek1[index1].StreamIndex;
						scSession.AnyDayCount = scSessionsForWeek1[index1].AnyDayCount;
						newEntities1 [index1] = scSession;
						SCSessionElement[] scSessionElementArray2 = scSessionElementArray [index1];
						// Each element is copied field by field into a new object with a new id
						// and the new SessionId, so the source rows are not modified.
						for (int index2 = 0; index2 < scSessionElementArray2.Count<SCSessionElement>(); ++index2) {
							SCSessionElement scSessionElement1 = scSessionElementArray2[index2];
								SCSessionElement scSessionElement2 = new SCSessionElement();
								scSessionElement2.SessionElementId = num2 + num3;
								scSessionElement2.SessionId = scSession.SessionId;
								scSessionElement2.Name = scSessionElement1.Name;
								scSessionElement2.Description = scSessionElement1.Description;
								scSessionElement2.ExerciseLinkId = scSessionElement1.ExerciseLinkId;
								scSessionElement2.Sets = scSessionElement1.Sets;
								scSessionElement2.Reps1 = scSessionElement1.Reps1;
								scSessionElement2.Reps2 = scSessionElement1.Reps2;
								scSessionElement2.Reps3 = scSessionElement1.Reps3;
								scSessionElement2.Reps4 = scSessionElement1.Reps4;
								scSessionElement2.Reps5 = scSessionElement1.Reps5;
								scSessionElement2.Time = scSessionElement1.Time;
								scSessionElement2.Time2 = scSessionElement1.Time2;
								scSessionElement2.Time3 = scSessionElement1.Time3;
								scSessionElement2.Time4 = scSessionElement1.Time4;
								scSessionElement2.Time5 = scSessionElement1.Time5;
								scSessionElement2.TimeText = scSessionElement1.TimeText;
								scSessionElement2.Time2Text = scSessionElement1.Time2Text;
								scSessionElement2.Time3Text = scSessionElement1.Time3Text;
								scSessionElement2.Time4Text = scSessionElement1.Time4Text;
								scSessionElement2.Time5Text = scSessionElement1.Time5Text;
								scSessionElement2.RecoveryTime = scSessionElement1.RecoveryTime;
								scSessionElement2.Tempo = scSessionElement1.Tempo;
								scSessionElement2.Intensity = scSessionElement1.Intensity;
								scSessionElement2.SuperSetText = scSessionElement1.SuperSetText;
								scSessionElement2.Reps1Text = scSessionElement1.Reps1Text;
								scSessionElement2.Reps2Text = scSessionElement1.Reps2Text;
								scSessionElement2.Reps3Text = scSessionElement1.Reps3Text;
								scSessionElement2.Reps4Text = scSessionElement1.Reps4Text;
								scSessionElement2.Reps5Text = scSessionElement1.Reps5Text;
								scSessionElement2.Load1 = scSessionElement1.Load1;
								scSessionElement2.Load2 = scSessionElement1.Load2;
								scSessionElement2.Load3 = scSessionElement1.Load3;
								scSessionElement2.Load4 = scSessionElement1.Load4;
								scSessionElement2.Load5 = scSessionElement1.Load5;
								scSessionElement2.Load1Text = scSessionElement1.Load1Text;
								scSessionElement2.Load2Text = scSessionElement1.Load2Text;
								scSessionElement2.Load3Text = scSessionElement1.Load3Text;
								scSessionElement2.Load4Text = scSessionElement1.Load4Text;
								scSessionElement2.Load5Text = scSessionElement1.Load5Text;
								scSessionElement2.Loading1 = scSessionElement1.Loading1;
								scSessionElement2.Loading2 = scSessionElement1.Loading2;
								scSessionElement2.Loading3 = scSessionElement1.Loading3;
								scSessionElement2.Loading4 = scSessionElement1.Loading4;
								scSessionElement2.Loading5 = scSessionElement1.Loading5;
								scSessionElement2.RecoveryTimeText = scSessionElement1.RecoveryTimeText;
								scSessionElement2.Distance = scSessionElement1.Distance;
								scSessionElement2.Distance2 = scSessionElement1.Distance2;
								scSessionElement2.Distance3 = scSessionElement1.Distance3;
								scSessionElement2.Distance4 = scSessionElement1.Distance4;
								scSessionElement2.Distance5 = scSessionElement1.Distance5;
								scSessionElement2.DistanceText = scSessionElement1.DistanceText;
								scSessionElement2.Distance2Text = scSessionElement1.Distance2Text;
								scSessionElement2.Distance3Text = scSessionElement1.Distance3Text;
								scSessionElement2.Distance4Text = scSessionElement1.Distance4Text;
								scSessionElement2.Distance5Text = scSessionElement1.Distance5Text;
								// SortOrder is copied so the copied elements keep their source
								// order.
								scSessionElement2.SortOrder = scSessionElement1.SortOrder;
								scSessionElement2.DateCreated = utcNow;
								scSessionElement2.DateUpdated = utcNow;
								scSessionElement2.CreatedById = userId;
								scSessionElement2.UpdatedById = userId;
								scSessionElementList.Add(scSessionElement2);
								checked { ++num3; }
						}
					}
					// Sessions are inserted before elements, which refer to them by SessionId.
					SCSessionOrm.InsertAll (dataAccess.Orm, newEntities1);
					SCSessionElementOrm.InsertAll (dataAccess.Orm, scSessionElementList);
				}
			}
			// The new week's id is returned whether or not anything was copied.
			return newEntity.WeekId;
		}

		/// <summary>
		/// Overwrites name and description of an existing week and stamps the update. It returns
		/// without error when weekId is not found.
		/// </summary>
		public static void UpdateSCWeek (IDataAccess dataAccess, int userId, int weekId, string name, string description)
		{
			SCWeek personSCWeek;
			if (!SCWeekOrm.Find (personSCWeek = new SCWeek (), dataAccess.Orm, weekId, false))
				personSCWeek = null;
			if (personSCWeek == null)
				return;
			personSCWeek.Name = name;
			personSCWeek.Description = description;
			personSCWeek.DateUpdated = DateTime.UtcNow;
			personSCWeek.UpdatedById = userId;
			SCWeekOrm.Update (personSCWeek, dataAccess.Orm);
		}

		/// <summary>
		/// Overwrites every listed field of an existing SC session and returns quietly if sessionId
		/// is not found. Only the SCSession row changes; SCPersonSession rows copied from it
		/// earlier are not touched here.
		/// </summary>
		public static void UpdateSCSession (IDataAccess dataAccess, int userId, int sessionId, string name, string description, int timeMinutes, int distance, bool daysIntoWeek1, bool daysIntoWeek2, bool daysIntoWeek3, bool daysIntoWeek4, bool daysIntoWeek5, bool daysIntoWeek6, bool daysIntoWeek7, string customHeading, int levelId, int predictedRPECodeId, DateTime timeOfDay, int programType, int streamIndex, int anyDayCount)
		{
			SCSession personSCSession;
			if (!SCSessionOrm.Find (personSCSession = new SCSession (), dataAccess.Orm, sessionId, false))
				personSCSession = null;
			if (personSCSession == null)
				return;
			personSCSession.Name = name;
			personSCSession.Description = description;
			personSCSession.DateUpdated = DateTime.UtcNow;
			personSCSession.UpdatedById = userId;
			personSCSession.TimeMinutes = timeMinutes;
			personSCSession.Distance = distance;
			personSCSession.DayIntoWeek1 = daysIntoWeek1;
			personSCSession.DayIntoWeek2 = daysIntoWeek2;
			personSCSession.DayIntoWeek3 = daysIntoWeek3;
			personSCSession.DayIntoWeek4 = daysIntoWeek4;
			personSCSession.DayIntoWeek5 = daysIntoWeek5;
			personSCSession.DayIntoWeek6 = daysIntoWeek6;
			personSCSession.DayIntoWeek7 = daysIntoWeek7;
			personSCSession.CustomHeading = customHeading;
			personSCSession.LevelId = levelId;
			personSCSession.PredictedRPE = predictedRPECodeId;
			personSCSession.TimeOfDay = timeOfDay;
			personSCSession.ProgramType = programType;
			personSCSession.StreamIndex = streamIndex;
			personSCSession.AnyDayCount = anyDayCount;
			SCSessionOrm.Update (personSCSession, dataAccess.Orm);
		}

		/// <summary>
		/// Moves value forward by recurrenceEvery units of the pattern. A negative count moves it
		/// backward.
		/// </summary>
		public static DateTime AddTime (DateTime value, RecurrencePattern recurrencePattern, int recurrenceEvery)
		{
			DateTime dateTime1;
			switch (recurrencePattern) {
			case RecurrencePattern.Minute:
				dateTime1 = value.AddMinutes (recurrenceEvery);
				break;
			case RecurrencePattern.Hour:
				dateTime1 = value.AddHours (recurrenceEvery);
				break;
			case RecurrencePattern.Day:
				dateTime1 = value.AddDays (recurrenceEvery);
				break;
			case RecurrencePattern.Week:
				// A week is counted as seven days. Example: recurrenceEvery 2 gives 14 days, and a
				// product that overflows int throws.
				dateTime1 = value.AddDays (checked (7 * recurrenceEvery));
				break;
			case RecurrencePattern.Month:
				// AddMonths clamps to the month's last day. Example: 31 January plus one month
				// gives the last day of February.
				dateTime1 = value.AddMonths (recurrenceEvery);
				break;
			case RecurrencePattern.Year:
				dateTime1 = value.AddYears (recurrenceEvery);
				break;
			default:
				// Any other pattern returns value unchanged, so the caller sees no step.
				dateTime1 = value;
				break;
			}
			return dateTime1;
		}
	}
}

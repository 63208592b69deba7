/*
 * Turns one session booking for a list of entities into per-entity session records, repeated over
 * a generated list of start/end pairs when recurrence is on. The list overload of
 * AssignEntitiesToSCSession loads the shared inputs once: the template session, the source person
 * session with its exercises and fields, and one-RM data. It then fills an SCPersonSessionBatch
 * describing the series and asks GenerateRecurrencesByCount or GenerateRecurrencesByEndDate for
 * the occurrence times. Finally it calls a per-entity overload for every occurrence and entity.
 * StartOfWeek anchors weekly patterns to Monday. AssignEntitiesToExistingBatch rebuilds the
 * arguments from a stored person session and batch, and the single-entity overload wraps one
 * entity into the list form with a count-ended series and FP.UnknownId as batch id.
 */
namespace FenlaNor.AMS.SC
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DalneTor.Core;
	using FenlaNor.AMS.AMSData;
	using FenlaNor.AMS.Metadata;

	public static partial class CommonSC
	{
        /// <summary>
        /// Returns a result whose Batch is set only when recurrenceEnabled, and whose Data holds
        /// one entry per occurrence per entity, with occurrences outermost. entityIds and
        /// entityTypes are parallel lists, so entityTypes must have at least entityIds.Count items.
        /// An id equal to FP.UnknownId, or one that is not found, leaves the matching session or
        /// person session null. In that case empty elements, exercises and field maps are passed on
        /// instead. Example: two entities and three occurrences give six Data entries.
        /// </summary>
        public static AssignEntitiesToSCSessionResult AssignEntitiesToSCSession(IDataAccess dataAccess, SiteParametersContext store, int userId, DateTime sessionStartDateTime, DateTime sessionEndDateTime, IList<int> entityIds, IList<int> entityTypes, int sessionId, int personSessionId, string name, string description, int distance, int duration, int actualDuration, int programType, bool includeExercises, int predictedRPECodeId, int actualRPECodeId, int[] tagIds, string location, bool recurrenceEnabled, RecurrencePattern recurrencePattern, int recurrenceEvery, int recurrenceCount, int plannedBalls, int consultationId, int locationId, DayOfWeek[] recurrenceDays, RecurrenceEndType recurrenceEndType, DateTime recurrenceEndDate, int surfaceId, int batchId, int actualRPE2CodeId, bool isComplete, bool isNotComplete, IList<SCEntitySessionField> sourceEntitySessionFields, bool isWeekly)
        {
            // Taken once so a new batch's created and updated stamps share the same UTC instant.
            DateTime now = DateTime.UtcNow;

            SCSession session = null;
            SCPersonSession personSession = null;

            // Empty defaults, so the per-entity overload gets non-null collections when no
            // template or source person session is found.
            SCSessionElement[] elements = new SCSessionElement[0];
            IList<SCEntitySessionExercise> exercises = new List<SCEntitySessionExercise>();
            Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> dictionarySCEntitySessionExerciseFields = new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>();

            if (sessionId != FP.UnknownId)
            {
                session = new SCSession();
                // Find fills the given object and reports whether the row existed. On a miss the
                // object is dropped, so later code sees null rather than an empty session.
                if (!SCSessionOrm.Find(session, dataAccess.Orm, sessionId))
                {
                    session = null;
                }
                else
                {
                    elements = dataAccess.GetSCSessionElements(session.SessionId);
                }
            }

            if (personSessionId != FP.UnknownId)
            {
                personSession = new SCPersonSession();
                if (!SCPersonSessionOrm.Find(personSession, dataAccess.Orm, personSessionId))
                {
                    personSession = null;
                }
                else
                {
                    exercises = dataAccess.GetSCEntitySessionExercises(personSession.PersonSessionId);
                    // Fields are grouped by EntitySessionId, then keyed by ExerciseFieldId inside
                    // each group. ToDictionary throws ArgumentException if one entity session has
                    // two fields with the same ExerciseFieldId.
                    dictionarySCEntitySessionExerciseFields =
                        dataAccess.GetSCEntitySessionExerciseFields(personSession.PersonSessionId).GroupBy(x => x.EntitySessionId)
                            .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));
                }
            }

            AssignEntitiesToSCSessionResult result = new AssignEntitiesToSCSessionResult();

            // Every one-RM row and tag is read once here and shared by every occurrence and
            // entity.
            SCOneRM[] rms = SCOneRMOrm.FindAll(dataAccess.Orm, null, null, null, -1);
            SCOneRMTag[] tags = SCOneRMTagOrm.FindAll(dataAccess.Orm);

            // Built once for all entityIds and handed unchanged to each per-entity call.
            Dictionary<int, OneRMPersonalDictionary> oneRMPersonalDictionary = LoadPersonToExerciseToValueDictionary(dataAccess, entityIds, rms, tags);

            if (recurrenceEnabled)
            {
                SCPersonSessionBatch batch = new SCPersonSessionBatch();
                // With no batch id, a new number is reserved and written back into batchId, so
                // every per-entity call below links its session to this batch. A known id loads
                // the stored batch, whose recurrence settings are then overwritten by the
                // arguments.
                if (batchId == FP.UnknownId)
                {
                    batchId = dataAccess.GetNextNumber(AutoNumberType.SCPersonSessionBatch, 1);
                    batch.BatchId = batchId;
                    batch.CreatedById = userId;
                    batch.DateCreated = now;
                }
                else
                {
                    SCPersonSessionBatchOrm.Find(batch, dataAccess.Orm, batchId, false);
                }

                // Update stamps and all recurrence settings are written for both new and existing
                // batches.
                batch.UpdatedById = userId;
                batch.DateUpdated = now;

                batch.RecurrencePattern = recurrencePattern;
                batch.RecurrenceRecurEvery = recurrenceEvery;
                batch.RecurrenceEndType = recurrenceEndType;
                batch.RecurrenceEndDate = recurrenceEndDate;
                // A null recurrenceDays clears all seven day flags. GetDaysOfWeek reads the same
                // flags back in Monday-to-Sunday order.
                batch.RecurMonday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Monday));
                batch.RecurTuesday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Tuesday));
                batch.RecurWednesday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Wednesday));
                batch.RecurThursday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Thursday));
                batch.RecurFriday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Friday));
                batch.RecurSaturday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Saturday));
                batch.RecurSunday = (recurrenceDays != null) && (recurrenceDays.Contains(DayOfWeek.Sunday));
                batch.RecurrenceCount = recurrenceCount;

                result.Batch = batch;
            }

            // With no entities nothing is generated or assigned, but the result still carries the
            // batch when recurrence is on.
            if (entityIds.Count > 0)
            {
                List<Tuple<DateTime, DateTime>> sessionDayTimes = new List<Tuple<DateTime, DateTime>>();

                if (recurrenceEnabled)
                {
                    // Only the Date and Count end types are handled; any other value throws before
                    // anything is assigned.
                    switch (recurrenceEndType)
                    {
                        case RecurrenceEndType.Date:
                            sessionDayTimes = GenerateRecurrencesByEndDate(sessionStartDateTime, sessionEndDateTime, recurrencePattern, recurrenceEvery, recurrenceDays, recurrenceEndDate);
                            break;

                        case RecurrenceEndType.Count:
                            sessionDayTimes = GenerateRecurrencesByCount(sessionStartDateTime, sessionEndDateTime, recurrencePattern, recurrenceEvery, recurrenceDays, recurrenceCount);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException("recurrenceEndType", "Unhandled recurrenceEndType = " + recurrenceEndType.ToString());
                    }

                    // Checked again after generation, so the limit holds whichever generator ran.
                    if (sessionDayTimes.Count > _maxRecurrenceCount)
                    {
                        throw new InvalidOperationException("Max items exceeded = " + _maxRecurrenceCount + " (recurrenceEndType = " + recurrenceEndType.ToString() + ")");
                    }
                }
                else
                {
                    // Without recurrence the series is just the single pair given.
                    sessionDayTimes.Add(Tuple.Create(sessionStartDateTime, sessionEndDateTime));
                }

                // outer loop = recurrences (i.e. sessions), inner loop = athletes
                foreach (Tuple<DateTime, DateTime> sessionDayTimesElement in sessionDayTimes)
                {
                    DateTime start = sessionDayTimesElement.Item1;
                    DateTime end = sessionDayTimesElement.Item2;

                    // One block of entityIds.Count consecutive numbers is requested per
                    // occurrence, and the post-increment below hands them out in order. Example: a
                    // block starting at 500 for three entities gives 500, 501 and 502.
                    int nextAvailableEntitySessionId = dataAccess.GetNextNumber(AutoNumberType.SCPersonSession, entityIds.Count);
                    for (int i = 0; i < entityIds.Count; ++i)
                    {
                        int entityId = entityIds[i];
                        int entityType = entityTypes[i];

                        // Each call gets the same loaded session, person session, elements,
                        // exercises, field map and one-RM dictionary, plus this occurrence's start
                        // and end and the current batchId.
                        AssignEntityToSCSessionResult tempResult = AssignEntitiesToSCSession(dataAccess, store, userId, start, end, entityId, entityType, session, personSession, elements, exercises, dictionarySCEntitySessionExerciseFields, oneRMPersonalDictionary, nextAvailableEntitySessionId++, name, description, distance, duration, actualDuration, programType, includeExercises, predictedRPECodeId, actualRPECodeId, tagIds, location, batchId, plannedBalls, consultationId, locationId, surfaceId, actualRPE2CodeId, isComplete, isNotComplete, sourceEntitySessionFields, isWeekly);
                        result.Data.Add(tempResult);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each pair is offset from the original start by i * recurrenceEvery units, so every end
        /// keeps the original session length. For every pattern except Week with listed days it
        /// returns exactly recurrenceCount pairs, or none when that is zero or less. For Week with
        /// listed days the count is of sessions, not weeks: days before the series start are
        /// skipped and taken up by later weeks, and an empty day array gives no pairs.
        /// </summary>
        private static List<Tuple<DateTime, DateTime>> GenerateRecurrencesByCount(DateTime sessionStartDateTime, DateTime sessionEndDateTime, RecurrencePattern recurrencePattern, int recurrenceEvery, DayOfWeek[] recurrenceDays, int recurrenceCount)
        {
            // create a list of recurring sessions
            List<Tuple<DateTime, DateTime>> sessionDayTimes = new List<Tuple<DateTime, DateTime>>();

            // establish a starting start and end datetime
            DateTime start = sessionStartDateTime;
            DateTime end = sessionEndDateTime;

            // The second clause allows exactly one extra pass, at i == recurrenceCount, and only
            // for Week with listed days while still short. Example: count 1, days [Monday], start
            // on a Wednesday. Pass 0 drops that week's Monday, and pass 1 adds the next Monday.
            for (int i = 0; i < recurrenceCount || (recurrencePattern == RecurrencePattern.Week && recurrenceDays != null && i == recurrenceCount && sessionDayTimes.Count < recurrenceCount); ++i)
            {
                bool breakOutOfFor = false;

                // determine the next start and end datetime
                DateTime nextStart = start;
                DateTime nextEnd = end;
                switch (recurrencePattern)
                {
                    case RecurrencePattern.Minute: // each minute
                        // Offsets grow from the original start rather than from the previous item.
                        // So an every-2 minute series starting at 10:00 gives 10:00, 10:02, 10:04.
                        nextStart = start.AddMinutes(i * recurrenceEvery);
                        nextEnd = end.AddMinutes(i * recurrenceEvery);
                        sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        break;
                    case RecurrencePattern.Hour: // each hour
                        nextStart = start.AddHours(i * recurrenceEvery);
                        nextEnd = end.AddHours(i * recurrenceEvery);
                        sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        break;
                    case RecurrencePattern.Day: // each day
                        nextStart = start.AddDays(i * recurrenceEvery);
                        nextEnd = end.AddDays(i * recurrenceEvery);
                        sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        break;
                    case RecurrencePattern.Week: // on certain days
                        if (recurrenceDays == null)
                        {
                            // Without listed days the series stays on the start's own weekday,
                            // stepping recurrenceEvery weeks each pass.
                            nextStart = start.AddDays((i * recurrenceEvery * 7));
                            nextEnd = end.AddDays((i * recurrenceEvery * 7));
                            sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        }
                        else
                        {
                            foreach (var day in recurrenceDays)
                            {
                                // The pass's week is found by shifting the original start and end
                                // by i * recurrenceEvery weeks; only that week, the time of day
                                // and the length are kept.
                                nextStart = start.AddDays((i * recurrenceEvery * 7));
                                nextEnd = end.AddDays((i * recurrenceEvery * 7));

                                TimeSpan startTimeSpan = nextStart.TimeOfDay;
                                TimeSpan endMinusStartTimeSpan = nextEnd - nextStart;

                                DateTime tempWeekStart = StartOfWeek(nextStart, DayOfWeek.Monday);
                                // Maps DayOfWeek, where Sunday is 0, onto an offset from Monday:
                                // Monday 0, Wednesday 2, Saturday 5, Sunday 6.
                                int tempWeekConversion = day == DayOfWeek.Sunday ? 6 : ((int)day) - 1;

                                nextStart = tempWeekStart.AddDays(tempWeekConversion) + startTimeSpan;
                                // Rebuilding the end from the original length keeps sessions that
                                // cross midnight intact.
                                nextEnd = nextStart + endMinusStartTimeSpan;

                                // Listed days that fall earlier in the first week than the series
                                // start would land before it, so they are dropped; one more week
                                // makes up the count.
                                if (nextStart >= sessionStartDateTime)
                                {
                                    sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                                }
                                
                                // Stops mid-week once the count is met. Days are taken in array
                                // order, so the order of recurrenceDays decides which days of the
                                // last week are included.
                                if (sessionDayTimes.Count >= recurrenceCount)
                                {
                                    breakOutOfFor = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case RecurrencePattern.Month: // on a day
                        // AddMonths clamps a day-of-month that the target month lacks to its last
                        // day. Since each offset is taken from the original start, later months go
                        // back to the original day.
                        nextStart = start.AddMonths((i * recurrenceEvery));
                        nextEnd = end.AddMonths((i * recurrenceEvery));
                        sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        break;
                    case RecurrencePattern.Year: // on a date
                        // A leap-day start lands on the last day of February in non-leap years, by
                        // the same clamping.
                        nextStart = start.AddYears((i * recurrenceEvery));
                        nextEnd = end.AddYears((i * recurrenceEvery));
                        sessionDayTimes.Add(Tuple.Create(nextStart, nextEnd));
                        break;
                }

                // Checked each pass, so an oversized count fails before the whole list is built.
                if (sessionDayTimes.Count > _maxRecurrenceCount)
                {
                    throw new InvalidOperationException("Max items exceeded = " + _maxRecurrenceCount + " (recurrenceCount = " + recurrenceCount + ")");
                }

                // The inner break only leaves the foreach; this flag ends the for as well.
                if (breakOutOfFor)
                {
                    break;
                }
            }
            return sessionDayTimes;
        }

        /// <summary>
        /// Walks occurrences from the start up to recurrenceEndDate, widened to the end of its
        /// minute, hour, day, week, month or year. It keeps each one that falls on or after the
        /// start and within the pattern's bound. Every pair keeps the original session length.
        /// Stepping between passes is done by AddTime with the pattern and recurrenceEvery.
        /// </summary>
        private static List<Tuple<DateTime, DateTime>> GenerateRecurrencesByEndDate(DateTime sessionStartDateTime, DateTime sessionEndDateTime, RecurrencePattern recurrencePattern, int recurrenceEvery, DayOfWeek[] recurrenceDays, DateTime recurrenceEndDate)
        {
            // create a list of recurring sessions
            List<Tuple<DateTime, DateTime>> sessionDayTimes = new List<Tuple<DateTime, DateTime>>();

            // establish a starting start and end datetime
            DateTime start = sessionStartDateTime;
            // The session length, reapplied to every generated start.
            TimeSpan endMinusStart = sessionEndDateTime - start;
            // Overwritten below for every listed pattern; a pattern not listed keeps the raw end
            // date.
            DateTime end = recurrenceEndDate;

            // convert recurrenceEndDate to the end of its time period e.g:
            // each-minute  => recurrenceEndDate - change seconds to 59
            // each-hour    => recurrenceEndDate - change minutes to 59, seconds to 59
            // each-day     => recurrenceEndDate - change hours to 23, minutes to 59, seconds to 59
            // each week    => end of the week - change hours to 23, minutes to 59, seconds to 59
            // each month   => end of the month - change hours to 23, minutes to 59, seconds to 59
            // each year    => end of the year - change hours to 23, minutes to 59, seconds to 59
            switch (recurrencePattern)
            {
                case RecurrencePattern.Minute: // each minute
                    // we want the end of the current minute
                    DateTime endDate = new DateTime(recurrenceEndDate.Year, recurrenceEndDate.Month, recurrenceEndDate.Day, recurrenceEndDate.Hour, recurrenceEndDate.Minute, 0);
                    endDate = endDate.AddMinutes(1); // go to the 0th second of the next minute
                    end = endDate.AddSeconds(-1); // = go to the last second of the current minute
                    break;
                case RecurrencePattern.Hour: // each hour
                    // we want the end of the current hour
                    endDate = new DateTime(recurrenceEndDate.Year, recurrenceEndDate.Month, recurrenceEndDate.Day, recurrenceEndDate.Hour, 0, 0);
                    endDate = endDate.AddHours(1); // go to the 0th second of the next hour
                    end = endDate.AddSeconds(-1); // = go to the last second of the current hour
                    break;
                case RecurrencePattern.Day: // each day
                    // we want the end of the current day
                    endDate = new DateTime(recurrenceEndDate.Year, recurrenceEndDate.Month, recurrenceEndDate.Day);
                    endDate = endDate.AddDays(1); // go to the 0th second of the next day
                    end = endDate.AddSeconds(-1); // = go to the last second of the current day
                    break;
                case RecurrencePattern.Week: // on certain days
                    // we want the end of the current week
                    endDate = StartOfWeek(recurrenceEndDate, DayOfWeek.Monday);
                    endDate = endDate.AddDays(7); // go to the 0th second of the next week
                    end = endDate.AddSeconds(-1); // = go to the last second of the current week
                    break;
                case RecurrencePattern.Month: // on a day
                    // we want the end of the current month
                    endDate = new DateTime(recurrenceEndDate.Year, recurrenceEndDate.Month, 1);
                    endDate = endDate.AddMonths(1); // go to the 0th second of the next month
                    end = endDate.AddSeconds(-1); // = go to the last second of the current month
                    break;
                case RecurrencePattern.Year: // on a date
                    // we want the end of the current year
                    endDate = new DateTime(recurrenceEndDate.Year, 1, 1);
                    endDate = endDate.AddYears(1); // go to the 0th second of the next year
                    end = endDate.AddSeconds(-1); // = go to the last second of the current year
                    break;
            }

            // The loop bound is the widened end, so a step that lands after recurrenceEndDate but
            // inside its period is still visited. The per-item checks below then trim anything
            // past recurrenceEndDate itself. For weeks with listed days, this lets earlier days of
            // the final week still be added.
            for (DateTime dt = start; dt <= end; dt = AddTime(dt, recurrencePattern, recurrenceEvery))
            {
                switch (recurrencePattern)
                {
                    case RecurrencePattern.Minute: // each minute
                    case RecurrencePattern.Hour: // each hour
                        DateTime tempEnd = dt + endMinusStart;
                        // Minute and Hour keep starts up to recurrenceEndDate exactly, including
                        // its time of day.
                        if ((dt >= sessionStartDateTime) && (dt <= recurrenceEndDate))
                        {
                            sessionDayTimes.Add(Tuple.Create(dt, tempEnd));
                        }
                        break;
                    case RecurrencePattern.Day: // each day
                    case RecurrencePattern.Month: // on a day
                    case RecurrencePattern.Year: // on a date
                        tempEnd = dt + endMinusStart;
                        // Adding a day less one second makes the bound cover the whole end day
                        // when recurrenceEndDate is at midnight: 00:00 becomes 23:59:59 of that
                        // day.
                        if ((dt >= sessionStartDateTime) && (dt <= recurrenceEndDate.AddDays(1).AddSeconds(-1)))
                        {
                            sessionDayTimes.Add(Tuple.Create(dt, tempEnd));
                        }
                        break;
                    case RecurrencePattern.Week: // on certain days
                        if (recurrenceDays == null)
                        {
                            tempEnd = dt + endMinusStart;
                            // Here the bound is recurrenceEndDate as given, with no widening to
                            // the day's end.
                            if ((dt >= sessionStartDateTime) && (dt <= recurrenceEndDate))
                            {
                                sessionDayTimes.Add(Tuple.Create(dt, tempEnd));
                            }
                        }
                        else
                        {
                            foreach (var day in recurrenceDays)
                            {
                                TimeSpan startTimeSpan = dt.TimeOfDay;
                                DateTime tempWeekStart = StartOfWeek(dt, DayOfWeek.Monday);
                                int tempWeekConversion = day == DayOfWeek.Sunday ? 6 : ((int)day) - 1;
                                // The loop variable itself is moved to each listed day, keeping
                                // the time of day. So the next step is taken from the last listed
                                // day's position, and the for bound is tested against it.
                                dt = tempWeekStart.AddDays(tempWeekConversion) + startTimeSpan;

                                tempEnd = dt + endMinusStart;
                                if ((dt >= sessionStartDateTime) && (dt <= recurrenceEndDate.AddDays(1).AddSeconds(-1)))
                                {
                                    sessionDayTimes.Add(Tuple.Create(dt, tempEnd));
                                }
                            }
                        }
                        break;
                }

                // Checked after each pass, so a long range fails before the whole list is built.
                if (sessionDayTimes.Count > _maxRecurrenceCount)
                {
                    throw new InvalidOperationException("Max items exceeded = " + _maxRecurrenceCount + " (total days = " + endMinusStart.TotalDays.ToString("#0.0") + ")");
                }
            }

            return sessionDayTimes;
        }

        /// <returns>beginning of the week (example: Jan 1 2012 Sunday => Dec 26 2011 Monday)</returns>
        public static DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            // Subtracting the enum values gives -6..6; adding 7 and taking the remainder gives the
            // days back to the week start, in 0..6. Example with Monday as start: Sunday gives (7
            // - 1) % 7 = 6, Wednesday gives 2 and Monday gives 0.
            int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
            // .Date drops the time, so the result is midnight of the week's first day.
            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Reads the batch's seven day flags back into a list, Monday first and Sunday last; none
        /// set gives an empty list.
        /// </summary>
        private static List<DayOfWeek> GetDaysOfWeek(SCPersonSessionBatch batch)
        {
            List<DayOfWeek> recurrenceDays = new List<DayOfWeek>();

            if (batch.RecurMonday)
            {
                recurrenceDays.Add(DayOfWeek.Monday);
            }

            if (batch.RecurTuesday)
            {
                recurrenceDays.Add(DayOfWeek.Tuesday);
            }

            if (batch.RecurWednesday)
            {
                recurrenceDays.Add(DayOfWeek.Wednesday);
            }

            if (batch.RecurThursday)
            {
                recurrenceDays.Add(DayOfWeek.Thursday);
            }

            if (batch.RecurFriday)
            {
                recurrenceDays.Add(DayOfWeek.Friday);
            }

            if (batch.RecurSaturday)
            {
                recurrenceDays.Add(DayOfWeek.Saturday);
            }

            if (batch.RecurSunday)
            {
                recurrenceDays.Add(DayOfWeek.Sunday);
            }

            return recurrenceDays;
        }

        /// <summary>
        /// Adds more entities to an existing series by replaying the stored person session and
        /// batch through the list overload. The series is generated again for the new entities,
        /// starting from that person session's own start and end. Returns null when either the
        /// person session or the batch is not found.
        /// </summary>
        public static AssignEntitiesToSCSessionResult AssignEntitiesToExistingBatch(IDataAccess dataAccess, SiteParametersContext store, int userId, int personSessionId, int batchId, int[] entityIds, int[] entityTypes)
        {
            SCPersonSession session = new SCPersonSession();
            if (SCPersonSessionOrm.Find(session, dataAccess.Orm, personSessionId))
            {
                SCPersonSessionBatch batch = new SCPersonSessionBatch();
                if (SCPersonSessionBatchOrm.Find(batch, dataAccess.Orm, batchId, false))
                {
                    IList<SCEntitySessionField> sourceEntitySessionFields = dataAccess.GetSCEntitySessionFields(personSessionId);

                    // TagList holds ids separated by '~'. Empty parts are dropped, and a
                    // non-numeric part makes Convert.ToInt32 throw FormatException.
                    int[] tagIds =
                        session.TagList
                            .Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => Convert.ToInt32(x)).ToArray();
                    // includeExercises and recurrenceEnabled are forced true and isWeekly false.
                    // Passing batch.BatchId makes the list overload load this batch instead of
                    // numbering a new one, and personSessionId makes it copy exercises from this
                    // person session. An empty day list becomes null, so a weekly pattern falls
                    // back to the start's own weekday.
                    return
                        AssignEntitiesToSCSession(
                            dataAccess,
                            store,
                            userId,
                            session.DateSession,
                            session.DateSessionEnd,
                            entityIds,
                            entityTypes,
                            session.SessionId,
                            session.PersonSessionId,
                            session.Name,
                            session.Description,
                            session.Distance,
                            session.TimeMinutes,
                            session.ActualTimeMinutes,
                            session.ProgramType,
                            true,
                            session.PredictedRPE,
                            session.ActualRPE,
                            tagIds,
                            session.Location,
                            true,
                            batch.RecurrencePattern,
                            batch.RecurrenceRecurEvery,
                            batch.RecurrenceCount,
                            session.PlannedBalls,
                            session.ConsultationId,
                            session.LocationId,
                            GetDaysOfWeek(batch).Count > 0 ? GetDaysOfWeek(batch).ToArray() : null,
                            batch.RecurrenceEndType,
                            batch.RecurrenceEndDate,
                            session.SurfaceId,
                            batch.BatchId,
                            session.ActualRPE2,
                            session.IsComplete,
                            session.IsNotComplete,
                            sourceEntitySessionFields,
                        false);
                }
            }
            return null;
        }

		/// <summary>
		/// Single-entity form: wraps entityId and entityType into one-item arrays and calls the
		/// list overload. It passes no listed days, a Count end type, FP.UnknownDate as end date
		/// and FP.UnknownId as batch id. So a new batch is numbered when recurrence is on, and a
		/// weekly pattern keeps the start's weekday.
		/// </summary>
		public static AssignEntitiesToSCSessionResult AssignEntitiesToSCSession(IDataAccess dataAccess, SiteParametersContext store, int userId, DateTime sessionStartDateTime, DateTime sessionEndDateTime, int entityId, int entityType, int sessionId, int personSessionId, string name, string description, int distance, int duration, int actualDuration, int programType, bool includeExercises, int predictedRPECodeId, int actualRPECodeId, int[] tagIds, string location, bool recurrenceEnabled, RecurrencePattern recurrencePattern, int recurrenceEvery, int recurrenceCount, int plannedBalls, int consultationId, int locationId, int surfaceId, int actualRPE2CodeId, bool isComplete, bool isNotComplete, SCEntitySessionField[] sourceEntitySessionFields, bool isWeekly)
		{
			return
				AssignEntitiesToSCSession(
					dataAccess,
					store,
					userId,
					sessionStartDateTime,
					sessionEndDateTime,
					new[] {entityId},
					new[] {entityType},
					sessionId,
					personSessionId,
					name,
					description,
					distance,
					duration,
					actualDuration,
					programType,
					includeExercises,
					predictedRPECodeId,
					actualRPECodeId,
					tagIds,
					location,
					recurrenceEnabled,
					recurrencePattern,
					recurrenceEvery,
					recurrenceCount,
					plannedBalls,
					consultationId,
					locationId,
					null,
					RecurrenceEndType.Count,
					DalneTor.Core.FP.UnknownDate,
                    surfaceId,
					FP.UnknownId,
					actualRPE2CodeId,
					isComplete,
					isNotComplete,
					sourceEntitySessionFields, isWeekly);
		}
	}
}

/*
 * Expands a program's weeks, sessions and session elements into per-person records held in memory.
 * For every entity and every repeat of the program it creates a person program, one person week
 * per program week, person sessions on each chosen weekday, and exercises with their fields. All
 * of these are numbered by local counters that start at zero. The counters are shared across
 * entities and repeats, so each id is unique within one call and child records point at their
 * parents by it. While exercises are built, ApplyLoadingValues rewrites loading fields from the
 * person's stored values, using GetOneRMValue and rep weightings parsed by GetRepWeightings from a
 * site parameter. Results leave only through the out lists and the field dictionary keyed by
 * exercise id.
 */
namespace FenlaNor.AMS.SC
{
    using DalneTor.Core;
    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.Metadata;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class CommonSC.
    /// </summary>
    public static partial class CommonSC
    {

        /// <summary>
        /// Gets the program details for a user
        /// </summary>
        public static void GetPersonProgramWeeksSessionsExercisesFieldsWithTempIds(
            IDataAccess dataAccess,
            int userId,
            DateTime initialDate,
            int[] entityIds,
            int[] entityTypes,
            int scProgramId,
            int recurrences,
            Dictionary<int, bool[]> sessionDayMappings,
            Dictionary<int, int> sessionAllDayCount,
            int locationId,
            Dictionary<int, DateTime> sessionIdToTimeOfDayOverrides,
            SCProgram program,
            Dictionary<int, SCSession[]> weekIdToSessions,
            SCWeek[] weeks,
            Dictionary<int, List<SCSessionElement>> sessionIdToElements,
            Dictionary<int, SCType> scTypes,
            int surfaceId,
            SiteParametersContext store,
            int batchId,
            out List<SCPersonProgram> scPersonProgramsList,
            out List<SCPersonWeek> scPersonWeekList,
            out List<SCPersonSession> scPersonSessionList,
            out List<SCEntitySessionExercise> scEntitySessionExerciseList,
            out Dictionary<int, List<SCEntitySessionExerciseField>> scEntitySessionExerciseFieldDictionary)
        {


            // Start dates of every program instance: the first starts on initialDate and each
            // repeat starts one full program length later. With 4 weeks and recurrences of 2, the
            // list holds initialDate, initialDate + 28 days and initialDate + 56 days.
            var datesList = new List<DateTime>();
            datesList.Add(initialDate);

            // Repeats are only added when the program has weeks. With no weeks, or with
            // recurrences of zero or less, the list keeps just initialDate, so one person program
            // per entity is still made.
            if (recurrences > 0)
                if (weeks.Length > 0)
                {
                    for (int x = 0; x < recurrences; x++)
                    {
                        // x + 1 skips the first instance, which already sits at index zero, so
                        // repeat x starts (x + 1) * 7 * weekCount days after initialDate.
                        datesList.Add(initialDate.AddDays((x + 1) * 7 * weeks.Length));
                    }
                }

            // Maps person id to that person's stored personal values; it is loaded once for all
            // entities and read by ApplyLoadingValues for each exercise.
            Dictionary<int, CommonSC.OneRMPersonalDictionary> personLookupFieldDictionary;

            
            // The out collections are created before any work, so callers get non-null collections
            // that are empty when entityIds is empty.
            scPersonProgramsList = new List<SCPersonProgram>();
            scPersonWeekList = new List<SCPersonWeek>();
            scPersonSessionList = new List<SCPersonSession>();
            scEntitySessionExerciseList = new List<SCEntitySessionExercise>();
            scEntitySessionExerciseFieldDictionary =
                new Dictionary<int, List<SCEntitySessionExerciseField>>();

            // contains person to exercise to value
            personLookupFieldDictionary = LoadPersonToExerciseToValueDictionary(dataAccess, entityIds);
            // Taken once so every record built in this call shares the same created and updated
            // timestamp.
            DateTime now = DateTime.UtcNow;

            // Temporary ids for exercises, person programs, person weeks and person sessions. They
            // keep rising across all entities and instances rather than restarting per person,
            // which keeps each id unique in this call's output so weeks, sessions and fields can
            // link to their parent by it.
            int pesId = 0;
            int ppId = 0;
            int pwId = 0;
            int psId = 0;
            // for each person we need add one program, the weeks and session plans, exercise specific fields
            for (int x = 0; x < entityIds.Length; x++)
            {
                // entityIds and entityTypes are read by the same index, so entityTypes must be at
                // least as long as entityIds.
                int entId = entityIds[x];
                int entType = entityTypes[x];

                // Each start date gives this entity a separate person program with its own weeks
                // and sessions.
                foreach (DateTime date in datesList)
                {
                    // ppId++ hands out the current value and then advances, so the first program
                    // gets id zero and the next gets one.
                    SCPersonProgram person_program = new SCPersonProgram
                    {
                        PersonProgramId = ppId++,
                        PersonId = entId,
                        Name = program.Name,
                        Description = program.Description,
                        ProgramType = program.ProgramType,
                        RegionId = program.RegionId,
                        LevelId = program.LevelId,
                        BatchId = batchId,
                        CreatedById = userId,
                        UpdatedById = userId,
                        DateCreated = now,
                        DateUpdated = now,
                        ProgramId = program.ProgramId
                    };

                    scPersonProgramsList.Add(person_program);

                    // With no weeks the person program is still added, but it gets no weeks,
                    // sessions or exercises.
                    if (weeks.Length > 0)
                    {
                        // Week y starts 7 * y days after the instance start and ends six days
                        // later; with y = 2 it runs from day 14 to day 20. Its ProgramId comes
                        // from the scProgramId argument, while the person program above takes
                        // program.ProgramId.
                        for (int y = 0; y < weeks.Length; y++)
                        {
                            SCPersonWeek person_week = new SCPersonWeek
                            {
                                PersonWeekId = pwId++,
                                PersonProgramId = person_program.PersonProgramId,
                                ProgramId = scProgramId,
                                PersonId = entId,
                                Name = weeks[y].Name,
                                Description = weeks[y].Description,
                                WeekId = weeks[y].WeekId,
                                DateStart = date.AddDays(7 * y),
                                DateEnd = date.AddDays(7 * y).AddDays(6),
                                CreatedById = userId,
                                UpdatedById = userId,
                                DateCreated = now,
                                DateUpdated = now
                            };

                            // Each week is added even when it ends up with no sessions.
                            scPersonWeekList.Add(person_week);

                            SCSession[] sessions;
                            // A week with no entry in weekIdToSessions gets no sessions; the null
                            // check below also covers a null array stored under the week id.
                            if (!weekIdToSessions.TryGetValue(weeks[y].WeekId, out sessions))
                                sessions = new SCSession[0];

                            if (sessions != null)
                            {
                                // Sessions are taken in the order stored for the week, which sets
                                // the order of person sessions and their temporary ids.
                                foreach (SCSession session in sessions)
                                {
                                    bool[] daysIntoWeek;
                                    // A mapping from sessionDayMappings is used only when it has
                                    // exactly seven flags, one per day of the week; otherwise the
                                    // session's own seven day flags apply.
                                    if (sessionDayMappings.TryGetValue(session.SessionId, out daysIntoWeek) && daysIntoWeek.Length == 7)
                                        daysIntoWeek = daysIntoWeek;
                                    else
                                        daysIntoWeek = new bool[] {session.DayIntoWeek1, session.DayIntoWeek2, session.DayIntoWeek3, session.DayIntoWeek4, session.DayIntoWeek5, session.DayIntoWeek6, session.DayIntoWeek7};

                                    int allDaysCount;
                                    // Extra weekly occurrences for this session; a session with no
                                    // entry adds none.
                                    if (!sessionAllDayCount.TryGetValue(session.SessionId, out allDaysCount))
                                        allDaysCount = 0;
                                    // Sized for the largest case of every flag set plus the weekly
                                    // extras, then trimmed to the filled count below.
                                    var sourceWeekDayValues = new int[daysIntoWeek.Length + allDaysCount];
                                    var sourceWeeklyValues = new bool[daysIntoWeek.Length + allDaysCount];

                                    int wIdx = 0;
                                    // Each true flag at index w yields day number w + 1, so flags
                                    // at index 0 and 3 give days 1 and 4, each marked as not
                                    // weekly.
                                    for (int w = 0; w < daysIntoWeek.Length; w++)
                                    {
                                        if (daysIntoWeek[w])
                                        {
                                            sourceWeekDayValues[wIdx] = w + 1;
                                            sourceWeeklyValues[wIdx] = false;
                                            wIdx++;
                                        }
                                    }

                                    // Each weekly extra is placed on day 1 and marked as weekly.
                                    // With days 1 and 4 set and an all-day count of 1, the arrays
                                    // become [1, 4, 1] and [false, false, true].
                                    for (int w = 0; w < allDaysCount; w++)
                                    {
                                        sourceWeekDayValues[wIdx] = 1;
                                        sourceWeeklyValues[wIdx] = true;
                                        wIdx++;
                                    }

                                    // When no day is set and there are no weekly extras, no person
                                    // session is made for this session in this week.
                                    if (wIdx > 0)
                                    {
                                        // Trimming drops the unused tail so both arrays hold
                                        // exactly wIdx entries, one per person session to create.
                                        Array.Resize(ref sourceWeekDayValues, wIdx);
                                        Array.Resize(ref sourceWeeklyValues, wIdx);
                                        for (int d = 0; d < wIdx; d++)
                                        {
                                            // A time from sessionIdToTimeOfDayOverrides replaces
                                            // the session's own time of day.
                                            DateTime timeOfDay = session.TimeOfDay;
                                            DateTime tempTimeOfDay;
                                            if (sessionIdToTimeOfDayOverrides.TryGetValue(session.SessionId, out tempTimeOfDay))
                                                timeOfDay = tempTimeOfDay;

                                            // One person session is made per selected day, so a
                                            // session set on three days yields three person
                                            // sessions, each with its own exercises and fields.
                                            SCPersonSession person_session = new SCPersonSession
                                            {
                                                CalendarItemType = PersonScheduleItemType.Session,
                                                PersonSessionId = psId++,
                                                PersonId = entId,
                                                EntityType = entType,
                                                IsWeekly = sourceWeeklyValues[d],
                                                DateSession = date.AddDays(7 * y + (sourceWeekDayValues[d] - 1))
                                                    .AddHours(timeOfDay.Hour).AddMinutes(timeOfDay.Minute),

                                                PersonWeekId = person_week.PersonWeekId,
                                                SessionId = session.SessionId,
                                                Description = session.Description,
                                                Distance = session.Distance,
                                                Name = session.Name.Trim(),
                                                TimeMinutes = session.TimeMinutes,

                                                WeekId = session.WeekId,
                                                ProgramType = session.ProgramType,
                                                LevelId = program.LevelId,
                                                CustomHeading = session.CustomHeading,
                                                PredictedRPE = session.PredictedRPE,
                                                ColumnSortOrder = session.ColumnSortOrder,
                                                TagList = "",
                                                CreatedById = userId,
                                                UpdatedById = userId,
                                                DateCreated = now,
                                                DateUpdated = now
                                            };
                                            // The session date is the instance start plus 7 * y
                                            // days plus the day number less one, then the hour and
                                            // minute of the time of day, with seconds dropped; for
                                            // week y = 1, day 4 and a time of 09:30 that is start
                                            // + 10 days at 09:30. The end is then derived from
                                            // this start and TimeMinutes by
                                            // GetPersonSessionEndDate.
                                            person_session.DateSessionEnd = GetPersonSessionEndDate(person_session.DateSession,
                                                person_session.TimeMinutes);
                                           
                                            SCType mytype;
                                            // Location and surface are only set here when the
                                            // session's program type is found in scTypes;
                                            // otherwise this code leaves both untouched.
                                            if (scTypes.TryGetValue(session.ProgramType, out mytype))
                                            {
                                                // Types that take a location entity get the caller's
                                                // locationId and others get the type's default
                                                // location entity; the surface is set only for types
                                                // that have one.
                                                if (mytype.HasLocationEntity)
                                                    person_session.LocationId = locationId;
                                                else
                                                    person_session.LocationId = mytype.DefaultLocationEntity;

                                                if (mytype.HasSurface)
                                                    person_session.SurfaceId = surfaceId;
                                            }

                                            // Add session template part of exercises
                                            scPersonSessionList.Add(person_session);

                                            List<SCSessionElement> sessionElements;
                                            // A session with no elements gets no exercises.
                                            if (!sessionIdToElements.TryGetValue(session.SessionId, out sessionElements))
                                                sessionElements = new List<SCSessionElement>();

                                            if (sessionElements.Count > 0)
                                                for (int e = 0; e < sessionElements.Count; e++)
                                                {
                                                    // Exercises keep the element order, with SortOrder
                                                    // counting from 1.
                                                    var element = sessionElements[e];
                                                    // Fields are built with pesId before it is advanced
                                                    // below, so they carry the same id the exercise
                                                    // receives. They are keyed by ExerciseFieldId, and
                                                    // ToDictionary throws if two fields share one.
                                                    var fields = ToFields(element, pesId, person_session.PersonSessionId).ToDictionary(f => f.ExerciseFieldId);

                                                    // Create session exercise
                                                    SCEntitySessionExercise person_session_exercise = new SCEntitySessionExercise
                                                    {
                                                        EntitySessionExerciseId = pesId++,
                                                        PersonSessionId = person_session.PersonSessionId,
                                                        Name = element.Name,
                                                        ExerciseId = element.ExerciseLinkId,
                                                        SortOrder = e + 1,
                                                        CreatedById = userId,
                                                        UpdatedById = userId,
                                                        DateCreated = now,
                                                        DateUpdated = now
                                                    };

                                                    ///////////////////////////////////////////////////////////////////
                                                    //
                                                    // Start 1RM loading handling per exercise per person
                                                    //
                                                    var adapter = new SCSessionElementExerciseField(element);
                                                    // May add, replace or remove entries in fields using
                                                    // the person's stored values; the rep weightings are
                                                    // parsed from the site parameter again for each
                                                    // exercise.
                                                    ApplyLoadingValues(entId, personLookupFieldDictionary, adapter, person_session_exercise, fields,
                                                        GetRepWeightings(store));
                                                    //
                                                    // End 1RM loading handling per exercise per person
                                                    //
                                                    ///////////////////////////////////////////////////////////////////

                                                    // Add field to lookup preserving any change made above
                                                    scEntitySessionExerciseList.Add(person_session_exercise);
                                                    // Keyed by the exercise's temporary id; the indexer
                                                    // replaces any list already stored under that id.
                                                    scEntitySessionExerciseFieldDictionary[person_session_exercise.EntitySessionExerciseId] =
                                                        fields.Values.ToList();
                                                    
                                                } // each exercise of the session
                                        } // each day of the session
                                    }
                                }
                            }
                        } // each week of the program

                    } // entities in one instance of the program
                } // foreach program instances 
            } // for each entity
        }

        /// <summary>
        /// Computes one set's load from the set's lift value, the personal value taken as a
        /// percentage and the weighting for the set's rep count, then passes it to Nearest with the
        /// personal rounding amount. Example: lift value 80, personal value 100 and reps 5 weighted
        /// at 90 give 80 * 100 / 100 * 0.9 = 72 before rounding.
        /// </summary>
        static double GetOneRMValue(IExerciseField sourceField, SCExerciseFieldType loadingFieldType,
            SCExerciseFieldType repsFieldType, OneRMContainer personalLoad, 
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> targetFields,
            Dictionary<int, double> repWeightings)
        {

            // If 1RM who rounding amount
            double roundingAmountMultiplier = personalLoad.RoundingAmount;
            // Personal lift personal lift amount
            double personalLoadAmnt = personalLoad.Value;
            // lift value from 1RM Test
            double liftAmount = sourceField.GetDouble(loadingFieldType);
            // Number of reps
            int reps = 1;
            // Rep weighting by default 100%
            double percent = 100;
            SCEntitySessionExerciseField repsField;
            // The rep count comes from the already built target fields, not from the source; with
            // no reps field it stays 1.
            if (targetFields.TryGetValue(repsFieldType, out repsField))
                reps = repsField.IntegerValue;
            // A rep count with no configured weighting uses 100, leaving the load unscaled.
            if (repWeightings.ContainsKey(reps))
                percent = repWeightings[reps];
            // Both divisions by 100 treat the personal value and the weighting as percentages; a
            // personal value of 100 with a weighting of 100 passes the lift value through
            // unchanged before rounding.
            return Nearest(liftAmount*personalLoadAmnt/100 * (percent/100), roundingAmountMultiplier);
        }

        /// <summary>
        /// Parses the site parameter as pairs of rep count and percentage, each joined by ':' and
        /// separated by '~'; "1:100~5:90" gives {1: 100, 5: 90}. A null or empty value gives an
        /// empty dictionary.
        /// </summary>
        private static Dictionary<int, double> GetRepWeightings(SiteParametersContext store)
        {
            var ret = new Dictionary<int, double>();
            if (!string.IsNullOrEmpty(store.SC_1RM_Rep_Weightings))
            {
                // A trailing '~' yields an empty entry, which fails the length check below and is
                // skipped.
                var repWeightings = store.SC_1RM_Rep_Weightings.Split('~');
                foreach (var repWeighting in repWeightings)
                {
                    var repWeightingValues = repWeighting.Split(':');
                    // Entries without exactly one ':' are skipped, as are entries whose parts do
                    // not parse; the percentage is parsed with the current culture's number
                    // format.
                    if (repWeightingValues.Length == 2)
                    {
                        string repValue = repWeightingValues[0];
                        string percentageValue = repWeightingValues[1];
                        int repNumber = 0;
                        double percentageNumber = 0;
                        if (Int32.TryParse(repValue, out repNumber) && double.TryParse(percentageValue, out percentageNumber))
                        {
                            // Add throws when the same rep count appears twice in the parameter.
                            ret.Add(repNumber, percentageNumber);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Rewrites one exercise's target fields from the person's stored entry for that exercise.
        /// The entry's loading type picks one of three rules, each applied to sets 1 to 5
        /// separately. A loading type with no case here leaves the fields unchanged, as does a
        /// person or exercise with no stored entry.
        /// </summary>
        private static void ApplyLoadingValues(int personId, Dictionary<int, CommonSC.OneRMPersonalDictionary> lookupDictionary,
            IExerciseField sourceField,
            SCEntitySessionExercise targetField,
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> targetFields,
            Dictionary<int, double> repWeightings)
        {
            // No Fields, no loading on fields
            if (sourceField.GetDouble(SCExerciseFieldType.Set1555555) > 0 ||
                sourceField.GetDouble(SCExerciseFieldType.Set2555555) > 0 ||
                sourceField.GetDouble(SCExerciseFieldType.Set3555555) > 0 ||
                sourceField.GetDouble(SCExerciseFieldType.Set4555555) > 0 ||
                sourceField.GetDouble(SCExerciseFieldType.Set5555555) > 0)
            {
                // Persons with no stored values are skipped.
                CommonSC.OneRMPersonalDictionary personal;
                if (lookupDictionary.TryGetValue(personId, out personal))
                {
                    // The exercise could be a exercise id or it could be a free text exercise, depending on the
                    // exercise id, find one RM Personal that is relevant for this exercise
                    CommonSC.OneRMContainer fieldLookup = null;
                    // Linked exercises are matched by ExerciseId; an exercise with the
                    // FP.UnknownId id is matched by its upper-cased name in FreeTextDictionary,
                    // and one with an empty name finds nothing.
                    string exerciseName = targetField.Name.ToUpper();
                    if (targetField.ExerciseId != FP.UnknownId)
                        personal.ExerciseIdDictionary.TryGetValue(targetField.ExerciseId, out fieldLookup);
                    else if (!string.IsNullOrEmpty(exerciseName))
                        personal.FreeTextDictionary.TryGetValue(exerciseName, out fieldLookup);

                    // We found a relevant 1 RM personal
                    if (fieldLookup != null)
                    {

                        // Based on the 1RM personal type, apply it to every Load and Reps field

                        switch (fieldLookup.LoadingType)
                        {
                            // For each set with a positive Set…555555 value, the
                            // Set…LoadingWeight1RM field is replaced by the value from
                            // GetOneRMValue, which reads that set's Reps field for the weighting,
                            // and the set's LoadingWeightLITeligibility field is dropped. Sets
                            // with a zero value keep their fields.
                            case CommonSC.LoadingType.OneRM:
                                if (sourceField.GetDouble(SCExerciseFieldType.Set1555555) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set1LoadingWeight1RM] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId,
                                        targetField.PersonSessionId, SCExerciseFieldType.Set1LoadingWeight1RM, 
                                        GetOneRMValue(sourceField, SCExerciseFieldType.Set1555555,
                                        SCExerciseFieldType.Reps1, fieldLookup, targetFields, repWeightings));
                                    // Set Load is not needed on Loading LoadingType = OneRM
                                    targetFields.Remove((SCExerciseFieldType.Set1LoadingWeightLITeligibility));
                                }
                                // Set 2 follows the same rule, weighted by Reps2.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set2555555) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set2LoadingWeight1RM] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId,
                                        targetField.PersonSessionId, SCExerciseFieldType.Set2LoadingWeight1RM, 
                                        GetOneRMValue(sourceField, SCExerciseFieldType.Set2555555,
                                        SCExerciseFieldType.Reps2, fieldLookup, targetFields, repWeightings));
                                    // Set Load is not needed on Loading LoadingType = OneRM
                                    targetFields.Remove((SCExerciseFieldType.Set2LoadingWeightLITeligibility));
                                }
                                // Set 3 follows the same rule, weighted by Reps3.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set3555555) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set3LoadingWeight1RM] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId,
                                        targetField.PersonSessionId, SCExerciseFieldType.Set3LoadingWeight1RM, 
                                        GetOneRMValue(sourceField, SCExerciseFieldType.Set3555555,
                                        SCExerciseFieldType.Reps3, fieldLookup, targetFields, repWeightings));
                                    // Set Load is not needed on Loading LoadingType = OneRM
                                    targetFields.Remove((SCExerciseFieldType.Set3LoadingWeightLITeligibility));
                                }
                                // Set 4 follows the same rule, weighted by Reps4.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set4555555) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set4LoadingWeight1RM] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId,
                                        targetField.PersonSessionId, SCExerciseFieldType.Set4LoadingWeight1RM, 
                                        GetOneRMValue(sourceField, SCExerciseFieldType.Set4555555,
                                        SCExerciseFieldType.Reps4, fieldLookup, targetFields, repWeightings));
                                    // Set Load is not needed on Loading LoadingType = OneRM
                                    targetFields.Remove((SCExerciseFieldType.Set4LoadingWeightLITeligibility));
                                }
                                // Set 5 follows the same rule, weighted by Reps5.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set5555555) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set5LoadingWeight1RM] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId,
                                        targetField.PersonSessionId, SCExerciseFieldType.Set5LoadingWeight1RM, 
                                        GetOneRMValue(sourceField, SCExerciseFieldType.Set5555555,
                                        SCExerciseFieldType.Reps5, fieldLookup, targetFields, repWeightings));
                                    // Set Load is not needed on Loading LoadingType = OneRM
                                    targetFields.Remove((SCExerciseFieldType.Set5LoadingWeightLITeligibility));
                                }
                                break;
                            // A set needs both a positive Set…555555 value and a positive
                            // LoadingWeightLIAmount. Its LoadingWeight field becomes the product
                            // of the two and the personal value, divided by 100 and scaled by a
                            // factor of 1, then rounded by Nearest; 2, 50 and a personal value of
                            // 100 give 2 * 50 * 100 * 1 / 100 = 100. The set's
                            // LoadingWeightLIValue field is removed.
                            case CommonSC.LoadingType.CondByTime:

                                // These factors are fixed at 1 here and in the next case, so they
                                // leave the products unchanged.
                                double percent1 = 1;
                                double percent2 = 1;
                                double percent3 = 1;
                                double percent4 = 1;
                                double percent5 = 1;

                                if (sourceField.GetDouble(SCExerciseFieldType.Set1555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set1LoadingWeightLIAmount) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set1LoadingWeight] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set1LoadingWeight, 
                                        Nearest(sourceField.GetDouble(SCExerciseFieldType.Set1555555) * 
                                        sourceField.GetDouble(SCExerciseFieldType.Set1LoadingWeightLIAmount) * 
                                        fieldLookup.Value * percent1/100, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByTime                            
                                    targetFields.Remove((SCExerciseFieldType.Set1LoadingWeightLIValue));
                                }
                                // Set 2 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set2555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set2LoadingWeightLIAmount) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set2LoadingWeight] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set2LoadingWeight, 
                                        Nearest(sourceField.GetDouble(SCExerciseFieldType.Set2555555) *
                                        sourceField.GetDouble(SCExerciseFieldType.Set2LoadingWeightLIAmount) *
                                        fieldLookup.Value * percent2/100, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByTime                            
                                    targetFields.Remove((SCExerciseFieldType.Set2LoadingWeightLIValue));
                                }
                                // Set 3 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set3555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set3LoadingWeightLIAmount) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set3LoadingWeight] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set3LoadingWeight, 
                                        Nearest(sourceField.GetDouble(SCExerciseFieldType.Set3555555) *
                                        sourceField.GetDouble(SCExerciseFieldType.Set3LoadingWeightLIAmount) *
                                        fieldLookup.Value * percent3/100, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByTime                            
                                    targetFields.Remove((SCExerciseFieldType.Set3LoadingWeightLIValue));
                                }
                                // Set 4 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set4555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set4LoadingWeightLIAmount) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set4LoadingWeight] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set4LoadingWeight, 
                                        Nearest(sourceField.GetDouble(SCExerciseFieldType.Set4555555) *
                                        sourceField.GetDouble(SCExerciseFieldType.Set4LoadingWeightLIAmount) *
                                        fieldLookup.Value * percent4/100, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByTime                            
                                    targetFields.Remove((SCExerciseFieldType.Set4LoadingWeightLIValue));
                                }
                                // Set 5 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set5555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set5LoadingWeightLIAmount) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set5LoadingWeight] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set5LoadingWeight, 
                                        Nearest(sourceField.GetDouble(SCExerciseFieldType.Set5555555) *
                                        sourceField.GetDouble(SCExerciseFieldType.Set5LoadingWeightLIAmount) *
                                        fieldLookup.Value * percent5/100, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByTime                            
                                    targetFields.Remove((SCExerciseFieldType.Set5LoadingWeightLIValue));
                                }
                                break;
                            // Works the other way round: with a positive Set…555555 value and a
                            // positive LoadingWeight, the LoadingWeightLIAmount becomes 100 *
                            // LoadingWeight * factor / Set…555555 / personal value before
                            // rounding. A weight of 100, a value of 2 and a personal value of 50
                            // give 100 * 100 * 1 / 2 / 50 = 100. The set's LoadingWeightLIPercent
                            // field is removed.
                            case CommonSC.LoadingType.CondByDistance:
                                
                                // The factors are declared in the CondByTime section, whose
                                // initializers do not run on this path, so C# requires them to be
                                // assigned again here before use.
                                percent1 = 1;
                                percent2 = 1;
                                percent3 = 1;
                                percent4 = 1;
                                percent5 = 1;

                                // The positive check on Set1555555 also keeps the division below
                                // from dividing by zero.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set1555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set1LoadingWeight) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set1LoadingWeightLIAmount] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set1LoadingWeightLIAmount, 
                                        Nearest(100 * sourceField.GetDouble(SCExerciseFieldType.Set1LoadingWeight) * 
                                        percent1 / sourceField.GetDouble(SCExerciseFieldType.Set1555555) /
                                        fieldLookup.Value, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByDistance                            
                                    targetFields.Remove((SCExerciseFieldType.Set1LoadingWeightLIPercent));
                                }
                                // Set 2 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set2555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set2LoadingWeight) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set2LoadingWeightLIAmount] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set2LoadingWeightLIAmount, 
                                        Nearest(100 * sourceField.GetDouble(SCExerciseFieldType.Set2LoadingWeight) *
                                        percent2 / sourceField.GetDouble(SCExerciseFieldType.Set2555555) /
                                        fieldLookup.Value, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByDistance                            
                                    targetFields.Remove((SCExerciseFieldType.Set2LoadingWeightLIPercent));
                                }
                                // Set 3 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set3555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set3LoadingWeight) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set3LoadingWeightLIAmount] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set3LoadingWeightLIAmount, 
                                        Nearest(100 * sourceField.GetDouble(SCExerciseFieldType.Set3LoadingWeight) *
                                        percent3 / sourceField.GetDouble(SCExerciseFieldType.Set3555555) /
                                        fieldLookup.Value, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByDistance                            
                                    targetFields.Remove((SCExerciseFieldType.Set3LoadingWeightLIPercent));
                                }
                                // Set 4 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set4555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set4LoadingWeight) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set4LoadingWeightLIAmount] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set4LoadingWeightLIAmount, 
                                        Nearest(100 * sourceField.GetDouble(SCExerciseFieldType.Set4LoadingWeight) *
                                        percent4 / sourceField.GetDouble(SCExerciseFieldType.Set4555555) /
                                        fieldLookup.Value, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByDistance                            
                                    targetFields.Remove((SCExerciseFieldType.Set4LoadingWeightLIPercent));
                                }
                                // Set 5 repeats the rule with its own fields.
                                if (sourceField.GetDouble(SCExerciseFieldType.Set5555555) > 0 && sourceField.GetDouble(SCExerciseFieldType.Set5LoadingWeight) > 0)
                                {
                                    targetFields[SCExerciseFieldType.Set5LoadingWeightLIAmount] = 
                                        GetExerciseField(targetField.EntitySessionExerciseId, 
                                        targetField.PersonSessionId, SCExerciseFieldType.Set5LoadingWeightLIAmount, 
                                        Nearest(100 * sourceField.GetDouble(SCExerciseFieldType.Set5LoadingWeight) *
                                        percent5 / sourceField.GetDouble(SCExerciseFieldType.Set5555555) /
                                        fieldLookup.Value, fieldLookup.RoundingAmount));

                                    // Set Load is not needed on Loading LoadingType = CondByDistance                            
                                    targetFields.Remove((SCExerciseFieldType.Set5LoadingWeightLIPercent));
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}

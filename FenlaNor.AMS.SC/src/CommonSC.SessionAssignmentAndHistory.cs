/*
 * Builds and converts SC session records. AssignEntitiesToSCSession takes a session number
 * allocated by the caller, optional source sessions, library elements and source exercises, and
 * builds a new SCPersonSession with cloned session fields, exercises and exercise fields. All of
 * these are gathered in an AssignEntityToSCSessionResult for the caller to store. The Create and
 * FromHistory helpers map live rows to history rows and back, property by property, so a property
 * must appear in both mappings to survive a round trip. UpdateSCSessionElement loads one library
 * element by id, overwrites its prescription values and writes it back.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;


namespace FenlaNor.AMS.SC
{
    public static partial class CommonSC
    {
        /// <summary>
        /// Assign an entity to the session and build the entity session with its exercises and fields.
        /// </summary>
        /// <param name="dataAccess"></param>
        /// <param name="store"></param>
        /// <param name="sessionStartDateTime"></param>
        /// <param name="sessionEndDateTime"></param>
        /// <param name="sourceSession"></param>
        /// <param name="sourceSessionElements"></param>
        /// <param name="sourceEntitySessionExercises"></param>
        /// <param name="sourceEntitySessionExerciseFields"></param>
        /// <param name="personToExerciseToValueDictionary"></param>
        /// <param name="personSesssionNextNumber"></param>
        /// <returns></returns>
        private static AssignEntityToSCSessionResult AssignEntitiesToSCSession(
              IDataAccess dataAccess
            , SiteParametersContext store
            , int userId
            , DateTime sessionStartDateTime
            , DateTime sessionEndDateTime
            , int entityId
            , int entityType
            , SCSession sourceSession
            , SCPersonSession sourcePersonSession
            , SCSessionElement[] sourceSessionElements
            , IList<SCEntitySessionExercise> sourceEntitySessionExercises
            , Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> sourceEntitySessionExerciseFields
            , Dictionary<int, OneRMPersonalDictionary> personToExerciseToValueDictionary                                
            , int personSesssionNextNumber
            , string name
            , string description
            , int distance
            , int duration
            , int actualDuration
            , int programType
            , bool includeExercises
            , int predictedRPECodeId
            , int actualRPECodeId
            , int[] tagIds
            , String location
            , int batchId
            , int plannedBalls
            , int consultationId
            , int locationId
            , int surfaceId
            , int actualRPE2CodeId
            , bool isComplete
            , bool isNotComplete
            , IList<SCEntitySessionField> sourceEntitySessionFields
            , bool isWeekly
        )
        {
            // Everything built below is collected in this result. The only data access call made
            // directly in this method is GetNextNumber, which reserves exercise ids, so storing
            // the session, its fields, exercises and exercise fields is left to the caller.
            AssignEntityToSCSessionResult result = new AssignEntityToSCSessionResult();

            // create entity session
            SCPersonSession entitySession = new SCPersonSession();
            // The calendar item type is fixed to Session for every session this method creates.
            entitySession.CalendarItemType = PersonScheduleItemType.Session;
            // The session id is not allocated here. The caller passes personSesssionNextNumber,
            // and every cloned session field, exercise and exercise field below is linked to this
            // id, so it must be the id the session will be stored under.
            entitySession.PersonSessionId = personSesssionNextNumber;
            entitySession.PersonId = entityId;
            entitySession.EntityType = entityType;
            entitySession.DateSession = sessionStartDateTime;
            entitySession.BatchId = batchId;
            entitySession.PlannedBalls = plannedBalls;
            entitySession.IsComplete = isComplete;
            entitySession.IsNotComplete = isNotComplete;
            // name, location and description are trimmed, so none of them may be null; a null
            // would throw before any record is built.
            entitySession.Name = name.Trim();
            entitySession.Location = location.Trim();
            entitySession.LocationId = locationId;
            entitySession.SurfaceId = surfaceId;
            entitySession.Description = description.Trim();
            entitySession.Distance = distance;
            // duration fills the planned TimeMinutes and actualDuration fills ActualTimeMinutes;
            // both are stored as given.
            entitySession.TimeMinutes = duration;
            entitySession.ActualTimeMinutes = actualDuration;
            entitySession.DateSessionEnd = sessionEndDateTime;
            entitySession.ProgramType = programType;
            // These RPE values are code ids. PredictedRPE and ProgramType set here may be replaced
            // below when includeExercises copies values from a source session.
            entitySession.PredictedRPE = predictedRPECodeId;
            entitySession.ActualRPE = actualRPECodeId;
            entitySession.ActualRPE2 = actualRPE2CodeId;
            entitySession.ConsultationId = consultationId;
            // IsWeekly, ActualRPE, ActualRPE2, SurfaceId, IsComplete and IsNotComplete come only
            // from the arguments; the source session blocks below never touch them.
            entitySession.IsWeekly = isWeekly;

            // add the tags
            if (tagIds != null && tagIds.Length > 0)
            {
                // Tag ids are stored as one tilde-separated string. For example, tagIds {3, 17}
                // gives "3~17", and a single id gives just that number with no separator.
                entitySession.TagList = string.Join("~", tagIds.Select(x => x.ToString()).ToArray());
            }
            else
            {
                // A null or empty tag array stores an empty string rather than null.
                entitySession.TagList = "";
            }

            // set the fields that are supposed to be copied over from the curriculm (in case we have a curriculum)
            if (includeExercises)
            {
                // Source values are copied only when includeExercises is true. Otherwise the
                // session keeps exactly the argument values set above, even if source sessions are
                // passed.
                if (sourceSession != null)
                {
                    entitySession.WeekId = sourceSession.WeekId;
                    // ProgramType is taken only from sourceSession, not from sourcePersonSession,
                    // so with a session source it replaces the programType argument.
                    entitySession.ProgramType = sourceSession.ProgramType;
                    entitySession.DayIntoWeek = sourceSession.DayIntoWeek;
                    entitySession.SessionId = sourceSession.SessionId;
                    entitySession.CustomHeading = sourceSession.CustomHeading;
                    entitySession.LevelId = sourceSession.LevelId;
                    entitySession.ColumnSortOrder = sourceSession.ColumnSortOrder;
                    // A session source clears the tags passed in tagIds, so the new session has no
                    // tags unless a person session source supplies them next.
                    entitySession.TagList = "";
                }
                // The person session source is applied second, so where both sources are given,
                // its values win for WeekId, DayIntoWeek, SessionId, CustomHeading,
                // ColumnSortOrder, TagList and LevelId.
                if (sourcePersonSession != null)
                {
                    entitySession.WeekId = sourcePersonSession.WeekId;
                    entitySession.DayIntoWeek = sourcePersonSession.DayIntoWeek;
                    entitySession.SessionId = sourcePersonSession.SessionId;
                    entitySession.CustomHeading = sourcePersonSession.CustomHeading;
                    entitySession.ColumnSortOrder = sourcePersonSession.ColumnSortOrder;
                    entitySession.TagList = sourcePersonSession.TagList;
                    // PredictedRPE is copied only from a person session source; a sourceSession
                    // alone leaves the predictedRPECodeId argument in place.
                    entitySession.PredictedRPE = sourcePersonSession.PredictedRPE;
                    entitySession.LevelId = sourcePersonSession.LevelId;
                }
            }

            // set the remaining session fields
            DateTime now = DateTime.UtcNow;
            // The same user and the same UtcNow timestamp are used for the session and for every
            // exercise created below, so all records of one assignment share identical audit
            // values.
            entitySession.CreatedById = userId;
            entitySession.UpdatedById = userId;
            entitySession.DateCreated = now;
            entitySession.DateUpdated = now;

            // sourceEntitySessionFields is iterated unconditionally, so it must not be null even
            // when there is nothing to copy. Null entries inside it are skipped.
            foreach (SCEntitySessionField field in sourceEntitySessionFields)
            {
                if (field != null)
                {
                    // Each field is cloned and re-pointed at the new session id, so the source
                    // field objects keep their original session link.
                    SCEntitySessionField clonedField = field.Clone();
                    clonedField.PersonSessionId = entitySession.PersonSessionId;
                    result.EntitySessionFields.Add(clonedField);
                }
            }

            // The exercises below only need the session's PersonSessionId, which is already fixed.
            // When includeExercises is true, sourceSessionElements and
            // sourceEntitySessionExercises are read for their length and count, so both must be
            // non-null; empty collections simply add nothing.
            result.PersonSession = entitySession;
            
            // copy exercises from the library - only add to exercise lists if there are any, otherwises leave them out
            // this is so that if we copy a training session we leave the fields in tact if there are no exercises in the training session
            if (includeExercises)
            {
                // links to library
                if (sourceSessionElements.Length > 0)
                {
                    // exercises
                    SCEntitySessionExercise[] exercises =
                        new SCEntitySessionExercise[sourceSessionElements.Length];

                    // exercise fields
                    var fields = new List<SCEntitySessionExerciseField>();

                    // next number
                    int nextEntitySessionExerciseId = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, sourceSessionElements.Length);

                    // loop through the exercises in the library
                    for (int i = 0; i < sourceSessionElements.Length; i++)
                    {
                        // source exercise
                        var element = sourceSessionElements[i];

                        // exercise
                        SCEntitySessionExercise exercise = new SCEntitySessionExercise();
                        // The code treats the number returned by GetNextNumber as the first of a
                        // block of consecutive ids, one per element. For example, a start of 500
                        // with three elements gives ids 500, 501 and 502, in array order.
                        exercise.EntitySessionExerciseId = nextEntitySessionExerciseId + i;
                        exercise.PersonSessionId = entitySession.PersonSessionId;
                        // The library element's ExerciseLinkId becomes the exercise's ExerciseId,
                        // so the new exercise points at the library exercise rather than at the
                        // element itself.
                        exercise.Name = sourceSessionElements[i].Name;
                        exercise.ExerciseId = sourceSessionElements[i].ExerciseLinkId;
                        // SortOrder follows the element's position in the array, starting at 1.
                        exercise.SortOrder = (i + 1);
                        exercise.CreatedById = userId;
                        exercise.UpdatedById = userId;
                        exercise.DateCreated = now;
                        exercise.DateUpdated = now;

                        // the exercise fields of the library element, by field type
                        var fieldsForExercise = ToFields(element, exercise.EntitySessionExerciseId, exercise.PersonSessionId).ToDictionary(
                            x => x.ExerciseFieldId);

                        // convert the legacy format into a more easy to use format
                        var sce = new SCSessionElementExerciseField(element);

                        // apply the loading values
                        ApplyLoadingValues(entityId, personToExerciseToValueDictionary, sce, exercise, fieldsForExercise, 
                            GetRepWeightings(store));

                        // add the exercise
                        exercises[i] = exercise;

                        // add the fields
                        fields.AddRange(fieldsForExercise.Values);
                    }

                    // add the exercises to the result (they are all inserted at once afterwards)
                    result.Exercises.AddRange(exercises);
                    // Fields are appended in the same order as their exercises, and the values
                    // added are whatever each dictionary holds after ApplyLoadingValues has run.
                    // Because each dictionary is keyed by ExerciseFieldId, ToDictionary throws if
                    // one element yields two fields with the same ExerciseFieldId.
                    result.Fields.AddRange(fields);
                }

                // copy the exercises of the source session (if there are any)
                if (sourceEntitySessionExercises.Count > 0)
                {
                    // exercises
                    SCEntitySessionExercise[] exercises =
                        new SCEntitySessionExercise[sourceEntitySessionExercises.Count];

                    // exercise fields
                    var fields = new List<SCEntitySessionExerciseField>();

                    // next number
                    int nextEntitySessionExerciseId = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, sourceEntitySessionExercises.Count);

                    // copy the exercise over
                    for (int i = 0; i < sourceEntitySessionExercises.Count; i++)
                    {
                        // source exercise
                        var sessionExercise = sourceEntitySessionExercises[i];

                        // source fields
                        var sessionExerciseFieldsBySessionId = GetValue(sourceEntitySessionExerciseFields, sessionExercise.EntitySessionExerciseId,
                            new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

                        // the exercise to insert
                        SCEntitySessionExercise exercise = new SCEntitySessionExercise();
                        // These ids come from a second GetNextNumber call, separate from the block
                        // taken for library elements above, so copied exercises are numbered from
                        // their own starting value plus their index.
                        exercise.EntitySessionExerciseId = nextEntitySessionExerciseId + i;
                        exercise.PersonSessionId = entitySession.PersonSessionId;
                        exercise.Name = sessionExercise.Name;
                        // The copy keeps the source's Name and ExerciseId but gets a new id and
                        // session, so the source exercise itself is not changed.
                        exercise.ExerciseId = sessionExercise.ExerciseId;

                        // clone the fields for the new exercise
                        // we only copy over the 'actual' fields
                        // - we don't copy the expected fields over from a meta-data template
                        var fieldsForExercise = sessionExerciseFieldsBySessionId.Where(x => IsActualField(x.Key)).Select(x => x.Value.Clone()).ToList();
                        // Only the clones are re-pointed; the values in the source dictionary stay
                        // linked to the source exercise and session.
                        foreach(var field in fieldsForExercise)
                        {
                            field.EntitySessionExerciseId = exercise.EntitySessionExerciseId;
                            // EntitySessionExerciseField.EntitySessionId holds the person session
                            // id, here the new session's id.
                            field.EntitySessionId = exercise.PersonSessionId;
                        }

                        // convert from a list to a lookup
                        var fieldDictionary = fieldsForExercise.ToDictionary(x => x.ExerciseFieldId);

                        // SortOrder restarts at 1 for copied exercises and counts only their
                        // position in sourceEntitySessionExercises, independent of any library
                        // exercises added above.
                        exercise.SortOrder = (i + 1);
                        exercise.CreatedById = userId;
                        exercise.UpdatedById = userId;
                        exercise.DateCreated = now;
                        exercise.DateUpdated = now;

                        // apply the loading values
                        var element = new SessionExerciseField(sessionExerciseFieldsBySessionId);
                        // ApplyLoadingValues receives the full source field dictionary, wrapped as
                        // the element argument, including fields that were not copied.
                        // fieldDictionary holds only the cloned actual fields, and only its values
                        // reach the result.
                        ApplyLoadingValues(entityId, personToExerciseToValueDictionary, element, exercise, fieldDictionary, 
                            GetRepWeightings(store));

                        // add the exercise
                        exercises[i] = exercise;
                        // An exercise whose source has no actual fields is still added, just with
                        // no exercise fields in the result.
                        fields.AddRange(fieldDictionary.Values);
                    }

                    // add the exercises to the result
                    result.Exercises.AddRange(exercises);
                    result.Fields.AddRange(fields);

                }
            } 
            // When includeExercises is false, neither exercise block runs, so the result holds
            // only the session and its cloned session fields.
            return result;
        }

        /// <summary>
        /// Creates a SC session field history
        /// </summary>
        /// <param name="historyId"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private static SCEntitySessionFieldHistory Create(int historyId, SCEntitySessionField field)
        {
            // The history row takes its own key from the historyId supplied by the caller and
            // keeps the live field's Id in SCEntitySessionFieldId. Only the string, float and
            // integer values and the session id are captured.
            return new SCEntitySessionFieldHistory()
            {
                StringValue = field.StringValue,
                FloatValue = field.FloatValue,
                IntegerValue = field.IntegerValue,
                PersonSessionId = field.PersonSessionId,
                SCEntitySessionFieldId = field.Id,
                SCEntitySessionFieldHistoryId = historyId,
            };
        }

        /// <summary>
        /// Creates a SC session history
        /// </summary>
        /// <param name="historyId"></param>
        /// <param name="actionType"></param>
        /// <param name="element"></param>
        /// <param name="lastUpdatedById"></param>
        /// <param name="dateLastUpdatedUtc"></param>
        /// <returns></returns>
        private static SCPersonSessionHistory CreateSCPersonSessionHistory(int historyId, 
            HistoryActionType actionType, 
            SCPersonSession element, int lastUpdatedById, DateTime dateLastUpdatedUtc)
        {
            // history
            return new SCPersonSessionHistory()
    		{
	    		HistoryId = historyId,
		    	ActionType = actionType,
                DateSessionEnd = element.DateSessionEnd,
                SessionGroupId = element.SessionGroupId,
                LevelId = element.LevelId,
                PredictedRPE = element.PredictedRPE,
                CustomHeading = element.CustomHeading,
                ColumnSortOrder = element.ColumnSortOrder,
                TagList = element.TagList,
                Location = element.Location,
                LocationId = element.LocationId,
                CalendarItemType = element.CalendarItemType,
                SinglesWins = element.SinglesWins,
                SinglesLosses = element.SinglesLosses,
                DoublesWins = element.DoublesWins,
                DoublesLosses = element.DoublesLosses,
                TournamentLinkId = element.TournamentLinkId,
                BatchId = element.BatchId,
                ProgramType = element.ProgramType,
                DayIntoWeek = element.DayIntoWeek,
                Distance = element.Distance,
                TimeMinutes = element.TimeMinutes,
                ActualTimeMinutes = element.ActualTimeMinutes,
                PersonSessionId = element.PersonSessionId,
                PersonWeekId = element.PersonWeekId,
                PersonId = element.PersonId,
                EntityType = element.EntityType,
                PlannedBalls = element.PlannedBalls,
                SessionId = element.SessionId,
                DateSession = element.DateSession,
                WeekId = element.WeekId,
                CreatedById = element.CreatedById,
                UpdatedById = element.UpdatedById,
                DateCreated = element.DateCreated,
                DateUpdated = element.DateUpdated,
                Description = element.Description,
                Name = element.Name,
                ConsultationId = element.ConsultationId,
                DateLastUpdatedUtc = dateLastUpdatedUtc,
                LastUpdatedById = lastUpdatedById
            };
        }

        /// <summary>
        /// Converts a SCPersonSessionHistory to a SCPersonSession
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static SCPersonSession CreateSCPersonSessionFromSCPersonSessionHistory(SCPersonSessionHistory element)
        {
            // Reverses the history mapping property by property. HistoryId, ActionType,
            // DateLastUpdatedUtc and LastUpdatedById are dropped, and properties absent from both
            // mappings, such as ActualRPE, SurfaceId, IsComplete, IsNotComplete and IsWeekly, stay
            // at their defaults on the returned session.
            return new SCPersonSession()
            {
                DateSessionEnd = element.DateSessionEnd,
                SessionGroupId = element.SessionGroupId,
                LevelId = element.LevelId,
                PredictedRPE = element.PredictedRPE,
                CustomHeading = element.CustomHeading,
                ColumnSortOrder = element.ColumnSortOrder,
                TagList = element.TagList,
                Location = element.Location,
                LocationId = element.LocationId,
                CalendarItemType = element.CalendarItemType,
                SinglesWins = element.SinglesWins,
                SinglesLosses = element.SinglesLosses,
                DoublesWins = element.DoublesWins,
                DoublesLosses = element.DoublesLosses,
                TournamentLinkId = element.TournamentLinkId,
                BatchId = element.BatchId,
                ProgramType = element.ProgramType,
                DayIntoWeek = element.DayIntoWeek,
                Distance = element.Distance,
                TimeMinutes = element.TimeMinutes,
                ActualTimeMinutes = element.ActualTimeMinutes,
                PersonSessionId = element.PersonSessionId,
                PersonWeekId = element.PersonWeekId,
                PersonId = element.PersonId,
                EntityType = element.EntityType,
                PlannedBalls = element.PlannedBalls,
                SessionId = element.SessionId,
                DateSession = element.DateSession,
                WeekId = element.WeekId,
                CreatedById = element.CreatedById,
                UpdatedById = element.UpdatedById,
                DateCreated = element.DateCreated,
                DateUpdated = element.DateUpdated,
                Description = element.Description,
                Name = element.Name,
                ConsultationId = element.ConsultationId,
            };
        }

        /// <summary>
        /// Converts a SCEntitySessionFieldHistory to a SCEntitySessionField
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static SCEntitySessionField FromHistory(SCEntitySessionFieldHistory element)
        {
            // The restored field takes its Id from SCEntitySessionFieldId, so it identifies the
            // original live field rather than the history row.
            return new SCEntitySessionField()
            {
                StringValue = element.StringValue,
                FloatValue = element.FloatValue,
                IntegerValue = element.IntegerValue,
                PersonSessionId = element.PersonSessionId,
                Id = element.SCEntitySessionFieldId
            };
        }

        /// <summary>
        /// Maps a session exercise history to a session exercise
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static SCEntitySessionExercise FromHistory(SCEntitySessionExerciseHistory element)
        {
            // The exercise keeps the EntitySessionExerciseId and PersonSessionId stored in the
            // history row, so it refers to the same ids the history row was taken from.
            return new SCEntitySessionExercise()
            {
                CreatedById = element.CreatedById,
                DateCreated = element.DateCreated,
                DateUpdated = element.DateUpdated,
                EntitySessionExerciseId = element.EntitySessionExerciseId,
                Name = element.Name,
                ExerciseId = element.ExerciseId,
                PersonSessionId = element.PersonSessionId,
                SortOrder = element.SortOrder,
                UpdatedById = element.UpdatedById
            };        
        }

        /// <summary>
        /// Maps a session exercise field history to a session exercise field
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static SCEntitySessionExerciseField FromHistory(SCEntitySessionExerciseFieldHistory element)
        {
            // Each value column is copied as stored, including BooleanValue, together with the
            // ExerciseFieldId and the exercise and session ids the field belongs to.
            return new SCEntitySessionExerciseField()
            {
                BooleanValue = element.BooleanValue,
                EntitySessionExerciseId = element.EntitySessionExerciseId,
                EntitySessionId = element.EntitySessionId,
                ExerciseFieldId = element.ExerciseFieldId,
                FloatValue = element.FloatValue,
                IntegerValue = element.IntegerValue,
                StringValue = element.StringValue
            };
        }

        /// <summary>
        /// Update SC session element
        /// </summary>
        public static void UpdateSCSessionElement(        
            IDataAccess dataAccess,
            
            // for the instrumentation
            int userId,
            
            // exercise library session element (as opposed to the session session exercise)
            int sessionElementId, string name, int sets,  
            int reps1, string reps1Text, 
            int reps2, string reps2Text, 
            int reps3, string reps3Text, 
            int reps4, string reps4Text, 
            int reps5, string reps5Text,  
            double load1, string load1Text, 
            double load2, string load2Text, 
            double load3, string load3Text, 
            double load4, string load4Text, 
            double load5, string load5Text,  
            double distance1, 
            double distance2, 
            double distance3, 
            double distance4, 
            double distance5, 
            double time1, 
            double time2, 
            double time3, 
            double time4, 
            double time5, 
            string timeText, 
            string time2Text, 
            string time3Text, 
            string time4Text, 
            string time5Text, 
            int recoveryTime, 
            string tempo, 
            string intensity, 
            string superSetText, 
            string recoveryTimeText, 
            string distance1Text, 
            string distance2Text, 
            string distance3Text,
            string distance4Text, 
            string distance5Text, 
            string url, 
            int exerciseLibraryLinkId,
            string description)
        {
            // session element
            SCSessionElement element = new SCSessionElement();
            // Find fills the new element in place and returns whether a row with sessionElementId
            // was found.
            if (!SCSessionElementOrm.Find(element, dataAccess.Orm, sessionElementId, false))
            {
                // An unknown id sets element to null, so the update below is skipped and the
                // method returns without error and without telling the caller that nothing was
                // saved.
                element = null;
            }

            // save it
            if (element != null)
            {
                // name, tempo, intensity and superSetText are trimmed, so none of them may be null
                // when the element exists.
                element.Name = name.Trim();
                // exerciseLibraryLinkId becomes ExerciseLinkId, which AssignEntitiesToSCSession
                // later copies into ExerciseId for each exercise built from this element.
                element.ExerciseLinkId = exerciseLibraryLinkId;
                element.Sets = sets;
                // Reps and loads are kept as five numeric-and-text pairs, one pair per slot, each
                // written from the matching argument.
                element.Reps1 = reps1;
                element.Reps1Text = reps1Text;
                element.Reps2 = reps2;
                element.Reps2Text = reps2Text;
                element.Reps3 = reps3;
                element.Reps3Text = reps3Text;
                element.Reps4 = reps4;
                element.Reps4Text = reps4Text;
                element.Reps5 = reps5;
                element.Reps5Text = reps5Text;
                element.Load1 = load1;
                element.Load1Text = load1Text;
                element.Load2 = load2;
                element.Load2Text = load2Text;
                element.Load3 = load3;
                element.Load3Text = load3Text;
                element.Load4 = load4;
                element.Load4Text = load4Text;
                element.Load5 = load5;
                element.Load5Text = load5Text;
                // Slot 1 of distance goes into the unsuffixed Distance property, and distance1Text
                // goes into DistanceText further down.
                element.Distance = distance1;
                element.Distance2 = distance2;
                element.Distance3 = distance3;
                element.Distance4 = distance4;
                element.Distance5 = distance5;
                // Likewise, time1 goes into the unsuffixed Time property and timeText into
                // TimeText.
                element.Time = time1;
                element.Time2 = time2;
                element.Time3 = time3;
                element.Time4 = time4;
                element.Time5 = time5;
                element.TimeText = timeText;
                element.Time2Text = time2Text;
                element.Time3Text = time3Text;
                element.Time4Text = time4Text;
                element.Time5Text = time5Text;
                element.RecoveryTime = recoveryTime;
                element.Tempo = tempo.Trim();
                element.Intensity = intensity.Trim();
                element.SuperSetText = superSetText.Trim();
                element.Tempo = tempo;
                element.Intensity = intensity;
                element.SuperSetText = superSetText;
                element.RecoveryTimeText = recoveryTimeText;
                element.DistanceText = distance1Text;
                element.Distance2Text = distance2Text;
                element.Distance3Text = distance3Text;
                element.Distance4Text = distance4Text;
                element.Distance5Text = distance5Text;
                // Only DateUpdated and UpdatedById are stamped; the created values already on the
                // loaded row are left unchanged.
                element.DateUpdated = DateTime.UtcNow;
                element.UpdatedById = userId;
                element.Url = url;
                element.Description = description;
                // The changed element is written back through the same ORM used to load it.
                SCSessionElementOrm.Update(element, dataAccess.Orm);
            }
        }
    }
}

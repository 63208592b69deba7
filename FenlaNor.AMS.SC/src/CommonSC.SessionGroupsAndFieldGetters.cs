/*
 * Updates session groups and their person sessions, adds tournament entries to schedules, and
 * reads typed values out of exercise field dictionaries. UpdateSCSessionGroup writes the same
 * date, time and load settings to a group and to each listed person session, then can copy one
 * session's fields and exercises onto the others by deleting and reinserting rows. The tournament
 * methods build schedule items in memory and skip any person or calendar that already has one for
 * that tournament. They then reserve a block of ids from GetNextNumber before one bulk insert. The
 * field getters all go through GetValue, which falls back to a per-type default when a field is
 * absent, and the numbered getters turn a set number from 1 to 5 into an offset from the first
 * enum member.
 */
using DalneTor.Core;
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
        /// Writes the shared schedule settings to the group and to every listed person session.
        /// When applyToAll is set, it also replaces each other listed session's fields and
        /// exercises with copies from the session named by applyToAllPersonSessionId. Only the time
        /// of day comes from the hour and minute arguments; the date parts come from sessionDate
        /// and sessionEndDate. Hours outside 0 to 23 or minutes outside 0 to 59 make the DateTime
        /// constructor throw.
        /// </summary>
        public static void UpdateSCSessionGroup(
           IDataAccess dataAccess,
           int userId,
           int sessionGroupId,
           int[] personSessionIds,
           bool applyToAll,
           int applyToAllPersonSessionId,
           string name,
           DateTime sessionDate,
           int timeOfDayHours,
           int timeOfDayMinutes,
           DateTime sessionEndDate,
           int endTimeOfDayHours,
           int endTimeOfDayMinutes,
           int timeMinutes,
           int predictedRPECodeId,
           int sessionType,
           int[] tagIds)
        {
            // One timestamp is taken up front, so the group, every person session and every copied
            // exercise get the same DateUpdated and DateCreated value.
            DateTime dtUTCNow = DateTime.UtcNow;

            SCSessionGroup sessionGroup = new SCSessionGroup();
            // When no group with this id is found, the group is left as it is, but the
            // person-session updates below still run.
            if (SCSessionGroupOrm.Find(sessionGroup, dataAccess.Orm, sessionGroupId, false))
            {
                // The name is trimmed before saving; a null name throws here, and only on this
                // found branch.
                sessionGroup.Name = name.Trim();
                sessionGroup.TimeMinutes = timeMinutes;
                // Keeps only the calendar day of sessionDate and replaces its time. For
                // timeOfDayHours 14 and timeOfDayMinutes 30, the stored value is that day at
                // 14:30:00, whatever time sessionDate carried.
                sessionGroup.DateSession = new DateTime(sessionDate.Year, sessionDate.Month, sessionDate.Day, timeOfDayHours, timeOfDayMinutes, 0);
                sessionGroup.UpdatedById = userId;
                sessionGroup.DateUpdated = dtUTCNow;
                sessionGroup.DateSessionEnd = new DateTime(sessionEndDate.Year, sessionEndDate.Month, sessionEndDate.Day, endTimeOfDayHours, endTimeOfDayMinutes, 0);
                // The group is saved on its own, before any person session is touched.
                SCSessionGroupOrm.Update(sessionGroup, dataAccess.Orm);
            }


            // Each id is looked up on its own, and ids with no matching row are passed over
            // without error. A null personSessionIds array throws here.
            foreach (var personSessionId in personSessionIds)
            {
                SCPersonSession personSession = new SCPersonSession();
                if (!SCPersonSessionOrm.Find(personSession, dataAccess.Orm, personSessionId))
                {
                    // Setting the object to null is how a failed lookup is marked for the check
                    // below.
                    personSession = null;
                }

                if (personSession != null)
                {
                    // The person session gets the same start and end as the group. It also takes
                    // the predicted RPE code and the session type, which the group itself is not
                    // given here.
                    personSession.DateSession = new DateTime(sessionDate.Year, sessionDate.Month, sessionDate.Day, timeOfDayHours, timeOfDayMinutes, 0);
                    personSession.TimeMinutes = timeMinutes;
                    personSession.DateSessionEnd = new DateTime(sessionEndDate.Year, sessionEndDate.Month, sessionEndDate.Day, endTimeOfDayHours, endTimeOfDayMinutes, 0);
                    personSession.PredictedRPE = predictedRPECodeId;
                    personSession.UpdatedById = userId;
                    personSession.DateUpdated = dtUTCNow;
                    personSession.ProgramType = sessionType;

                    // Tags are stored as one string joined by a tilde, so tagIds {4, 9} becomes
                    // "4~9". A null or empty array clears the list to an empty string.
                    if (tagIds != null && tagIds.Length > 0)
                    {
                        personSession.TagList = string.Join("~", tagIds.Select(x => x.ToString()).ToArray());
                    }
                    else
                    {
                        personSession.TagList = "";
                    }

                    SCPersonSessionOrm.Update(personSession, dataAccess.Orm);
                }
            }

            // Apply to All - Field Label Individual
            if (applyToAll)
            {
                // The template session is loaded to confirm it exists and to read its
                // CustomHeading; if it is missing, nothing is copied.
                SCPersonSession spTemplate = new SCPersonSession();
                if (!SCPersonSessionOrm.Find(spTemplate, dataAccess.Orm, applyToAllPersonSessionId))
                {
                    spTemplate = null;
                }

                if (spTemplate != null)
                {
                    // The template's three row sets are read once, before the loop, so each target
                    // gets copies of the same source rows.
                    IList<SCEntitySessionField> entitySessionFields = dataAccess.GetSCEntitySessionFields(applyToAllPersonSessionId);
                    IList<SCEntitySessionExercise> entitySessionExercises = dataAccess.GetSCEntitySessionExercises(applyToAllPersonSessionId);
                    IList<SCEntitySessionExerciseField> entitySessionExerciseFields = dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionId(applyToAllPersonSessionId);

                    foreach (int targetPersonSessionId in personSessionIds)
                    {
                        // The template is skipped so its own rows are never deleted and recopied
                        // onto itself.
                        if (targetPersonSessionId != applyToAllPersonSessionId)
                        {
                            SCPersonSession spTarget = new SCPersonSession();
                            if (!SCPersonSessionOrm.Find(spTarget, dataAccess.Orm, targetPersonSessionId))
                            {
                                spTarget = null;
                            }

                            if (spTarget != null)
                            {
                                // Only the heading is copied from the template; the predicted RPE
                                // comes from the argument, the same value already written in the
                                // first loop.
                                spTarget.CustomHeading = spTemplate.CustomHeading;
                                spTarget.PredictedRPE = predictedRPECodeId;
                                SCPersonSessionOrm.Update(spTarget, dataAccess.Orm);
                            }

                            // Delete EntitySessionField
                            IList<SCEntitySessionField> targetEntitySessionFields = dataAccess.GetSCEntitySessionFields(targetPersonSessionId);
                            // The target's existing rows are cleared before the copies go in, so
                            // the target ends up with exactly the template's set rather than a
                            // merge. These deletes and the inserts below run whether or not the
                            // target row itself was found above.
                            SCEntitySessionFieldOrm.DeleteAll(dataAccess.Orm, targetEntitySessionFields);

                            // Delete EntitySessionExercise
                            IList<SCEntitySessionExercise> targetEntitySessionExercises = dataAccess.GetSCEntitySessionExercises(targetPersonSessionId);
                            SCEntitySessionExerciseOrm.DeleteAll(dataAccess.Orm, targetEntitySessionExercises);

                            // Delete EntitySessionExerciseField
                            IList<SCEntitySessionExerciseField> targetEntitySessionExerciseFields= dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionId(targetPersonSessionId);
                            SCEntitySessionExerciseFieldOrm.DeleteAll(dataAccess.Orm, targetEntitySessionExerciseFields);

                            // Insert new EntitySessionField
                            if (entitySessionFields.Count > 0)
                            {
                                // Each field row is copied value by value, keeping the template
                                // row's Id and pointing PersonSessionId at the target.
                                List<SCEntitySessionField> cEntitySessionFields = new List<SCEntitySessionField>();
                                foreach (SCEntitySessionField item in entitySessionFields)
                                {
                                    SCEntitySessionField nEntitySessionField = new SCEntitySessionField();
                                    nEntitySessionField.StringValue = item.StringValue;
                                    nEntitySessionField.IntegerValue = item.IntegerValue;
                                    nEntitySessionField.FloatValue = item.FloatValue;
                                    nEntitySessionField.Id = item.Id;
                                    nEntitySessionField.PersonSessionId = targetPersonSessionId;
                                    cEntitySessionFields.Add(nEntitySessionField);
                                }
                                // All copied field rows for this target go in with one bulk
                                // insert.
                                SCEntitySessionFieldOrm.InsertAll(dataAccess.Orm, cEntitySessionFields);
                            }

                            // Insert new EntitySessionExercise
                            if (entitySessionExercises.Count > 0)
                            {
                                List<SCEntitySessionExercise> cEntitySessionExercises = new List<SCEntitySessionExercise>();
                                List<SCEntitySessionExerciseField> cEntitySessionExerciseFields = new List<SCEntitySessionExerciseField>();

                                // Reserves one consecutive block of ids sized to the exercise
                                // count; with nextNumber 500 and three exercises, the copies get
                                // 500, 501 and 502.
                                int nextNumber = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, entitySessionExercises.Count);

                                for (int i = 0; i < entitySessionExercises.Count; i++)
                                {
                                    // Clone gives a new object, so the template rows in
                                    // entitySessionExercises keep their ids for the field matching
                                    // below.
                                    SCEntitySessionExercise nEntitySessionExercise = entitySessionExercises[i].Clone();
                                    nEntitySessionExercise.EntitySessionExerciseId = nextNumber + i;
                                    nEntitySessionExercise.PersonSessionId = targetPersonSessionId;
                                    nEntitySessionExercise.CreatedById = userId;
                                    nEntitySessionExercise.UpdatedById = userId;
                                    nEntitySessionExercise.DateCreated = dtUTCNow;
                                    nEntitySessionExercise.DateUpdated = dtUTCNow;

                                    cEntitySessionExercises.Add(nEntitySessionExercise);

                                    // Fields are matched by the template exercise's original id
                                    // and then repointed to the new id, which keeps each field
                                    // with its copied exercise.
                                    foreach (SCEntitySessionExerciseField fld in entitySessionExerciseFields.Where((f) => f.EntitySessionExerciseId == entitySessionExercises[i].EntitySessionExerciseId).ToList())
                                    {
                                        // Fields for which IsActualField returns true are left out
                                        // of the copy; all other fields of the exercise are
                                        // cloned.
                                        if (!IsActualField(fld.ExerciseFieldId))
                                        {
                                            SCEntitySessionExerciseField cEntitySessionExerciseField = fld.Clone();
                                            cEntitySessionExerciseField.EntitySessionExerciseId = nEntitySessionExercise.EntitySessionExerciseId;
                                            // The target person session id is written into
                                            // EntitySessionId on the copied field.
                                            cEntitySessionExerciseField.EntitySessionId = targetPersonSessionId;

                                            cEntitySessionExerciseFields.Add(cEntitySessionExerciseField);
                                        }
                                    }
                                }

                                // Exercises are inserted before their fields, with one bulk insert
                                // per table for each target.
                                SCEntitySessionExerciseOrm.InsertAll(dataAccess.Orm, cEntitySessionExercises);
                                SCEntitySessionExerciseFieldOrm.InsertAll(dataAccess.Orm, cEntitySessionExerciseFields);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each type id to its ColorVivid value for the given regions. Dictionary.Add throws
        /// if two returned types share a TypeId, and an empty result gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, int> GetSCTypeVividColorDictionary(
            IDataAccess dataAccess,
            int[] regionIds)
        {
            Dictionary<int, int> data = new Dictionary<int, int>();

            SCType[] scTypes = dataAccess.GetSCTypes(regionIds);
            for (int i = 0; i < scTypes.Length; i++)
            {
                data.Add(scTypes[i].TypeId, scTypes[i].ColorVivid);
            }

            return data;

        }

        /// <summary>
        /// Creates one tournament schedule item per person and per group calendar for each
        /// assignment whose tournament exists, unless one is already stored. It then inserts them
        /// all at once with ids from a reserved block.
        /// </summary>
        public static void AddTournamentScheduleItems(IDataAccess dataAccess,
            int userId,
            int[] personIds,
            int[] groupCalendarIds,
            IList<TournamentAssignment> tournamentAssignments)
        {
            // The set drops repeated tournament ids, so all needed tournaments are fetched in a
            // single call.
            HashSet<int> hsTournamentIds = new HashSet<int>();
            foreach (TournamentAssignment tournamentAssignment in tournamentAssignments)
            {
                hsTournamentIds.Add(tournamentAssignment.TournamentId);
            }
            List<PersonScheduleItem> personScheduleItems = new List<PersonScheduleItem>();
            DateTime dtUTCNow = DateTime.UtcNow;

            // The returned array may hold fewer tournaments than requested; the lookup below
            // handles any that are absent.
            Tournament[] tournaments = dataAccess.GetTournamentsByTournamentIds(null, hsTournamentIds, null);

            foreach (TournamentAssignment tournamentAssignment in tournamentAssignments)
            {
                // Matches the assignment to its loaded tournament; an assignment whose tournament
                // was not returned yields null and is skipped.
                Tournament tournament = Array.Find(tournaments, (Tournament t) => { return t.TournamentId == tournamentAssignment.TournamentId; });
                if (tournament != null)
                {
                    foreach (int personId in personIds)
                    {
                        // The existence check reads stored rows only, not items gathered earlier
                        // in this call, so a tournament id repeated in the assignments gives one
                        // new item per repeat.
                        if (dataAccess.FindMultiPersonScheduleItemByPersonTournament(personId, tournamentAssignment.TournamentId).Length == 0)
                        {
                            PersonScheduleItem personScheduleItem
                                = CreateTournamentScheduleItemWithoutPrimaryKey(userId,
                                    tournamentAssignment,
                                    tournament,
                                    personId,
                                    SCPersonSessionEntityType.Person,
                                    dtUTCNow);

                            personScheduleItems.Add(personScheduleItem);
                        }
                    }

                    foreach (int groupCalendarId in groupCalendarIds)
                    {
                        // Group calendar ids go through the same lookup as person ids; the entity
                        // type set on the new item is what tells them apart.
                        if (dataAccess.FindMultiPersonScheduleItemByPersonTournament(groupCalendarId, tournamentAssignment.TournamentId).Length == 0)
                        {
                            PersonScheduleItem personScheduleItem
                                = CreateTournamentScheduleItemWithoutPrimaryKey(userId,
                                    tournamentAssignment,
                                    tournament,
                                    groupCalendarId,
                                    SCPersonSessionEntityType.GroupCalendar,
                                    dtUTCNow);

                            personScheduleItems.Add(personScheduleItem);
                        }
                    }
                }
            }

            // Nothing is reserved or inserted when every item was skipped or the inputs were
            // empty.
            if (personScheduleItems.Count > 0)
            {
                // Ids are taken as one block; four items with nextNumber 100 get 100, 101, 102 and
                // 103.
                int nextNumber = dataAccess.GetNextNumber(AutoNumberType.PersonScheduleItem, personScheduleItems.Count);

                for (int i = 0; i < personScheduleItems.Count; i++)
                {
                    // Primary keys are filled in only here, after all items are known, so the
                    // reserved block matches the item count exactly.
                    personScheduleItems[i].PersonScheduleItemId = nextNumber + i;
                }

                PersonScheduleItemOrm.InsertAll(dataAccess.Orm, personScheduleItems);
            }
        }

        /// <summary>
        /// Builds an item with every field except PersonScheduleItemId, which the caller fills from
        /// the reserved block. Name, dates and venue come from the tournament; RPE, duration and
        /// importance rating come from the assignment.
        /// </summary>
        private static PersonScheduleItem CreateTournamentScheduleItemWithoutPrimaryKey(
            int userId,
            TournamentAssignment tournamentAssignment,
            Tournament tournament,
            int entityId,
            SCPersonSessionEntityType entityType,
            DateTime dateTimeUtcNow)
        {
            // PersonId holds the entity id for both entity types, and EntityType records which
            // kind it is.
            return new PersonScheduleItem()
            {
                EntityType = (int)entityType,
                PersonId = entityId,
                Name = tournament.Name,
                DateStart = tournament.DateStart,
                DateEnd = tournament.DateEnd,
                Type = (int)PersonScheduleItemType.Tournament,
                Value1 = tournamentAssignment.TournamentId,
                Notes = string.Empty,
                CreatedById = userId,
                DateCreatedUTC = dateTimeUtcNow,
                ModifiedById = userId,
                DateModifiedUTC = dateTimeUtcNow,
                Location = tournament.VenueLocation,
                State = tournament.VenueState,
                PredictedRPE = tournamentAssignment.RPE,
                TimeMinutes = tournamentAssignment.Duration,
                ImportanceRating = tournamentAssignment.ImportanceRating,
            };
        }

        /// <summary>
        /// Overload for callers with bare tournament ids. Each id is wrapped in a
        /// TournamentAssignment built with fixed second and third arguments and passed to the other
        /// overload.
        /// </summary>
        public static void AddTournamentScheduleItems(IDataAccess dataAccess,
            int userId,
            int[] personIds,
            int[] groupCalendarIds,
            int[] tournamentIds)
        {
            AddTournamentScheduleItems(dataAccess,
                userId,
                personIds,
                groupCalendarIds,
                tournamentIds
                    .Select(x => new TournamentAssignment(x, FP.UnknownId, 0))
                    .ToArray());
        }

        /// <summary>
        /// Passes the search straight to the data access layer, with no filtering or sorting of its
        /// own.
        /// </summary>
        public static Tournament[] GetTournamentList(
            IDataAccess dataAccess,
            string matchString,
            int tournamentTypeId,
            DateTime startDate,
            DateTime endDate)
        {
            return dataAccess.GetTournamentList(matchString, tournamentTypeId, startDate, endDate);
        }



        /// <summary>
        /// Returns getT applied to the field stored under fieldType, or the supplied value
        /// unchanged when the dictionary has no such key. For example, with no Reps2 entry,
        /// GetIntegerValue returns whatever GetDefaultIntegerValue gives for Reps2. A null
        /// dictionary throws.
        /// </summary>
        public static T GetValue<T>(
          Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
          SCExerciseFieldType fieldType,
          T value,
          Func<SCEntitySessionExerciseField, T> getT
          )
        {
            SCEntitySessionExerciseField entitySessionExerciseField;
            if (fields.TryGetValue(fieldType, out entitySessionExerciseField))
            {
                value = getT(entitySessionExerciseField);
            }

            return value;
        }

        public static string GetActualLoadText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            // Set numbers run from 1 to 5 and are added as an offset to the first member of the
            // enum. This relies on the five members being consecutive; for example, no = 3 maps to
            // ActualLoad1Text + 2. Any other number returns an empty string.
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.ActualLoad1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same numbering scheme as the actual load text: no = 1 reads Load1Text itself,
        /// and a number outside 1 to 5 gives an empty string without touching the dictionary.
        /// </summary>
        public static string GetLoadText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.Load1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// A set number outside 1 to 5 returns 0 rather than a per-type default, while a valid
        /// number with no stored field returns the default from GetDoubleValue.
        /// </summary>
        public static double GetActualLoad(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// no = 2 reads Load1 + 1; out-of-range numbers return 0.
        /// </summary>
        public static double GetLoad(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetDoubleValue(fields, SCExerciseFieldType.Load1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// Reads the integer value for set no as an offset from Reps1, returning 0 for numbers
        /// outside 1 to 5.
        /// </summary>
        public static int GetReps(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetIntegerValue(fields, SCExerciseFieldType.Reps1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// Time is read as a double from FloatValue, as an offset from Time1.
        /// </summary>
        public static double GetTime(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetDoubleValue(fields, SCExerciseFieldType.Time1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// Text form of the set's time, as an offset from Time1Text; returns an empty string
        /// outside 1 to 5.
        /// </summary>
        public static string GetTimeText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.Time1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// Distance for set no, read from FloatValue as an offset from Distance1.
        /// </summary>
        public static double GetDistance(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetDoubleValue(fields, SCExerciseFieldType.Distance1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// Offset from Distance1Text; no = 4 reads Distance1Text + 3.
        /// </summary>
        public static string GetDistanceText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.Distance1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// Offset from Reps1Text; returns an empty string outside 1 to 5.
        /// </summary>
        public static string GetRepsText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.Reps1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// Offset from ActualReps1; returns 0 for set numbers outside 1 to 5.
        /// </summary>
        public static int GetActualReps(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetIntegerValue(fields, SCExerciseFieldType.ActualReps1 + (no - 1));
            }

            return 0;
        }

        /// <summary>
        /// Offset from ActualReps1Text; returns an empty string outside 1 to 5.
        /// </summary>
        public static string GetActualRepsText(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            int no)
        {
            if (no > 0 && no <= 5)
            {
                return GetStringValue(fields, SCExerciseFieldType.ActualReps1Text + (no - 1));
            }

            return string.Empty;
        }

        /// <summary>
        /// The default is computed by GetDefaultDoubleValue before the lookup, so it is called even
        /// when the field exists; the stored number is read from FloatValue.
        /// </summary>
        public static double GetDoubleValue(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            SCExerciseFieldType fieldType
            )
        {
            return CommonSC.GetValue<double>(
                  fields,
                  fieldType,
                  GetDefaultDoubleValue(fieldType),
                  (x) => x.FloatValue
                  );
        }

        /// <summary>
        /// Reads StringValue, falling back to GetDefaultStringValue for the type when the field is
        /// absent.
        /// </summary>
        public static string GetStringValue(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            SCExerciseFieldType fieldType
            )
        {
            return CommonSC.GetValue<string>(
                  fields,
                  fieldType,
                  GetDefaultStringValue(fieldType),
                  (x) => x.StringValue
                  );

        }

        /// <summary>
        /// Reads IntegerValue, falling back to GetDefaultIntegerValue for the type when the field
        /// is absent.
        /// </summary>
        public static int GetIntegerValue(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SCExerciseFieldType fieldType)
        {
            return CommonSC.GetValue<int>(
                  fields,
                  fieldType,
                  GetDefaultIntegerValue(fieldType),
                  (x) => x.IntegerValue
                  );
        }


        /// <summary>
        /// Reads BooleanValue, falling back to GetDefaultBooleanValue for the type when the field
        /// is absent.
        /// </summary>
        public static bool GetBooleanValue(
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
            SCExerciseFieldType fieldType)
        {
            return CommonSC.GetValue<bool>(
                 fields,
                 fieldType,
                 GetDefaultBooleanValue(fieldType),
                 (x) => x.BooleanValue
                 );
        }

        /// <summary>
        /// Fixed-slot shortcut that names Load5 directly, without the range check the numbered
        /// getters apply.
        /// </summary>
        public static double GetLoad5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Load5);
        }

        public static double GetLoad4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Load4);
        }

        public static double GetLoad3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Load3);
        }

        public static double GetLoad2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Load2);
        }

        /// <summary>
        /// GetLoad(fields, 1) reaches the same member, Load1 + 0, through the numbered path.
        /// </summary>
        public static double GetLoad1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Load1);
        }

        /// <summary>
        /// Fixed-slot shortcut for Distance5Text; returns that type's default when the field is
        /// absent.
        /// </summary>
        public static string GetDistance5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Distance5Text);
        }

        public static string GetDistance4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Distance4Text);
        }

        public static string GetDistance3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Distance3Text);
        }

        public static string GetDistance2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Distance2Text);
        }

        public static string GetDistance1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Distance1Text);
        }

        /// <summary>
        /// The fixed-slot load text shortcuts follow the same pattern, each naming its enum member
        /// directly.
        /// </summary>
        public static string GetLoad5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Load5Text);
        }

        public static string GetLoad4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Load4Text);
        }

        public static string GetLoad3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Load3Text);
        }

        public static string GetLoad2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Load2Text);
        }

        public static string GetLoad1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Load1Text);
        }

        /// <summary>
        /// Reads Time5Text directly, whereas GetTimeText(fields, 5) reaches Time1Text + 4 instead.
        /// </summary>
        public static string GetTime5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Time5Text);
        }

        public static string GetTime4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Time4Text);
        }

        public static string GetTime3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Time3Text);
        }

        public static string GetTime2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Time2Text);
        }
    }
}

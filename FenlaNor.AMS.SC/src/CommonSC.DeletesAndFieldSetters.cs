/*
 * Deletes training data either by person program or by a single person week, and writes exercise
 * field values into a per-exercise field dictionary. Deletion walks down the hierarchy: programs
 * lead to weeks, weeks to sessions, and session ids to exercises, exercise fields and session
 * fields. Sessions are snapshotted to history before any row is removed, and rows are then deleted
 * with children ahead of their parents. The setters share one pattern: shift the field type by the
 * item number, then drop the entry if the value equals that type's default, or else store a fresh
 * field record. The setters change only the dictionary they are given; saving it is left to the
 * caller.
 */
namespace FenlaNor.AMS.SC
{
    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.Metadata;
    using System.Collections.Generic;
    using System.Linq;

    public static partial class CommonSC
    {
        /// <summary>
        /// Gathers the records level by level before deleting anything, so each lookup uses ids
        /// from the level above it. The week lookup is given a List copy of the program ids. Unlike
        /// DeleteSCPersonWeek, this always writes history whenever there are sessions and always
        /// deletes the weeks and programs themselves.
        /// </summary>
        public static void DeleteSCPersonPrograms(IDataAccess dataAccess, SiteParametersContext store, int userId, int[] personProgramIds)
        {
            //delete all sesions there
            var sessionsToDelete = new List<SCPersonSession>();
            var weeksToDelete = new List<SCPersonWeek>();
            var programsToDelete = new List<SCPersonProgram>();
            var sessionIdsToDelete = new List<int>();
            var personWeekIds = new List<int>();
            var keys = new List<int>();
            keys.AddRange(personProgramIds);
            programsToDelete.AddRange(dataAccess.FindSCPersonPrograms(personProgramIds));
            var weeks = dataAccess.GetSCPersonWeeksForPersonPrograms(keys);
            
            weeksToDelete.AddRange(weeks);
            // Week ids are collected because the session lookup is keyed by week, not by program.
            for (int i = 0; i < weeks.Length; i++)
            {
                personWeekIds.Add(weeks[i].PersonWeekId);
            }
            var sessions = dataAccess.GetPersonSessionsForPersonWeeks(personWeekIds);
            
            sessionsToDelete.AddRange(sessions);
            for (int i = 0; i < sessions.Length; i++)
            {
                sessionIdsToDelete.Add(sessions[i].PersonSessionId);
            }

            // Exercises, exercise fields and session fields are all fetched by session id, which
            // is why session ids are collected first.
            var sec = dataAccess.GetSCEntitySessionExercises(sessionIdsToDelete);
            var secFields = dataAccess.GetSCEntitySessionExerciseFields(sessionIdsToDelete);

            var sesFields = dataAccess.GetSCEntitySessionFields(sessionIdsToDelete);
            // History is written only when at least one session exists, because the snapshot is
            // built around the session list.
            if (sessionsToDelete.Count > 0)
            {
                // Nests exercise fields as exercise id, then field id, to field. The inner
                // ToDictionary throws if one exercise has two fields with the same
                // ExerciseFieldId.
                var dict = secFields
                    .GroupBy(x => x.EntitySessionExerciseId)
                    .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

                // The snapshot is taken while the rows still exist. Session fields and exercises
                // are grouped by PersonSessionId so each session's data can be matched to it.
                WriteHistorySnapshot(dataAccess, store, userId, HistoryActionType.Delete, sessionsToDelete,
                    sesFields.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()),
                    sec.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()),
                    dict);
            }
            // Exercise-level rows go first, then sessions and session fields, then weeks, and
            // programs last, so no parent is removed before the rows that point at it.
            SCEntitySessionExerciseFieldOrm.DeleteAll(dataAccess.Orm, secFields);
            SCEntitySessionExerciseOrm.DeleteAll(dataAccess.Orm, sec);
            SCPersonSessionOrm.DeleteAll(dataAccess.Orm, sessionsToDelete);
            SCEntitySessionFieldOrm.DeleteAll(dataAccess.Orm, sesFields);
            SCPersonWeekOrm.DeleteAll(dataAccess.Orm, weeksToDelete);
            SCPersonProgramOrm.DeleteAll(dataAccess.Orm, programsToDelete);
        }


        /// <summary>
        /// keepSCPersonWeek clears everything under the week but keeps the week row. writeHistory
        /// turns the snapshot off, for example when the week is being rebuilt.
        /// </summary>
        public static void DeleteSCPersonWeek(IDataAccess dataAccess, SiteParametersContext store, int userId, int scPersonWeekId,

                                               bool keepSCPersonWeek, bool writeHistory)
        {
            var o = new SCPersonWeek();
            // Find fills the new object in place and reports whether a row exists. When no row
            // exists, nothing is deleted and no error is raised.
            bool found = SCPersonWeekOrm.Find(o, dataAccess.Orm, scPersonWeekId, false);

            if (!found)
            {
                o = null;
            }
            if (o != null)
            {
                var sess = dataAccess.GetPersonSessionsForPersonWeek(scPersonWeekId);

                var sessionIdsToDelete = sess.Select(x => x.PersonSessionId).ToList();
                var sec = dataAccess.GetSCEntitySessionExercises(sessionIdsToDelete);
                var secFields = dataAccess.GetSCEntitySessionExerciseFields(sessionIdsToDelete);
                var sesFields = dataAccess.GetSCEntitySessionFields(sessionIdsToDelete);

                // The snapshot is skipped if the week has no sessions or if the caller turned
                // history off.
                if (sess.Length != 0 && writeHistory)
                {
                    var dict = secFields.GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

                    WriteHistorySnapshot(dataAccess, store, userId, HistoryActionType.Delete, sess,
                        sesFields.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()),
                        sec.GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList()),
                        dict
                    );
                }
                // Session fields are removed before the sessions here. The week row goes last, and
                // only if the caller did not ask to keep it.
                SCEntitySessionExerciseFieldOrm.DeleteAll(dataAccess.Orm, secFields);
                SCEntitySessionExerciseOrm.DeleteAll(dataAccess.Orm, sec);
                SCEntitySessionFieldOrm.DeleteAll(dataAccess.Orm, sesFields);
                SCPersonSessionOrm.DeleteAll(dataAccess.Orm, sess);
                if (!keepSCPersonWeek)
                {
                    SCPersonWeekOrm.Delete(o, dataAccess.Orm, false);
                }
            }
        }

        /// <summary>
        /// Item number 1 leaves the field type as given, so single-valued fields use their enum
        /// member directly.
        /// </summary>
        public static void SetStringValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value, SCExerciseFieldType type)
        {
            SetStringValue(element, fields, value, type, 1);
        }

        static void SetStringValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value, SCExerciseFieldType type, int itemNumber)
        {
            // Enum arithmetic picks the numbered variant. For example, ActualLoad1Text with
            // itemNumber 3 becomes the member two places after ActualLoad1Text. This relies on the
            // numbered members being consecutive, and nothing checks that itemNumber is at least
            // 1.
            type += itemNumber - 1;

            // Default values are not stored. Setting a field back to its default removes its
            // entry, so the dictionary holds only values that differ from the default. String ==
            // compares the characters.
            if (value == GetDefaultStringValue(type))
            {
                fields.Remove(type);
            }
            else
            {
                // The indexer replaces any existing entry with a new record instead of changing
                // the old object. The record takes its exercise id and session id from the
                // element.
                fields[type]
                    = new SCEntitySessionExerciseField {
                        StringValue = value,
                        EntitySessionExerciseId = element.EntitySessionExerciseId,
                        EntitySessionId = element.PersonSessionId,
                        ExerciseFieldId = type };
            }
        }

        public static void SetDoubleValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, double value, SCExerciseFieldType type)
        {
            SetDoubleValue(element, fields, value, type, 1);
        }

        /// <summary>
        /// Load and reps have several numbered slots, and itemNumber chooses which slot is written.
        /// </summary>
        public static void SetActualLoadText(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value, int itemNumber)
        {
            SetStringValue(element, fields, value, SCExerciseFieldType.ActualLoad1Text, itemNumber);
        }

        public static void SetActualRepsText(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value, int itemNumber)
        {
            SetStringValue(element, fields, value, SCExerciseFieldType.ActualReps1Text, itemNumber);
        }

        public static void SetActualLoad(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, double value, int itemNumber)
        {
            SetDoubleValue(element, fields, value, SCExerciseFieldType.ActualLoad1, itemNumber);
        }

        public static void SetActualReps(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value, int itemNumber)
        {
            SetIntegerValue(element, fields, value, SCExerciseFieldType.ActualReps1, itemNumber);
        }

        /// <summary>
        /// Set counts have a single slot, so they use the overload that fixes the item number at 1.
        /// </summary>
        public static void SetActualSets(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value)
        {
            SetIntegerValue(element, fields, value, SCExerciseFieldType.ActualSets);
        }

        public static void SetSets(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value)
        {
            SetIntegerValue(element, fields, value, SCExerciseFieldType.Sets);
        }

        /// <summary>
        /// The super-set text and the URL are single-slot string fields and follow the same rule:
        /// removed at the default, replaced otherwise.
        /// </summary>
        public static void SetSuperSets(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value)
        {
            SetStringValue(element, fields, value, SCExerciseFieldType.SuperSetText);
        }

        public static void SetUrl(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value)
        {
            SetStringValue(element, fields, value, SCExerciseFieldType.Url);
        }

        public static void SetIsComplete(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool value)
        {
            SetBooleanValue(element, fields, value, SCExerciseFieldType.IsComplete);
        }

        /// <summary>
        /// Same pattern as the string setter, but the value goes into FloatValue. The default check
        /// uses exact double equality, so a value that differs only by rounding is still stored.
        /// </summary>
        static void SetDoubleValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, double value, SCExerciseFieldType type, int itemNumber)
        {
            type += itemNumber - 1;
            if (value == GetDefaultDoubleValue(type))
            {
                fields.Remove(type);
            }
            else
            {
                fields[type]
                    = new SCEntitySessionExerciseField {
                        FloatValue = value,
                        EntitySessionExerciseId = element.EntitySessionExerciseId,
                        EntitySessionId = element.PersonSessionId,
                        ExerciseFieldId = type };
            }
        }

        /// <summary>
        /// Public entry for integer fields without numbered slots. It passes item 1 so the type is
        /// used unchanged.
        /// </summary>
        public static void SetIntegerValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value, SCExerciseFieldType type)
        {
            SetIntegerValue(element, fields, value, type, 1);
        }

        /// <summary>
        /// IntegerValue carries the value, and an entry equal to the type's integer default is
        /// removed.
        /// </summary>
        static void SetIntegerValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value, SCExerciseFieldType type, int itemNumber)
        {
            type += itemNumber - 1;
            if (value == GetDefaultIntegerValue(type))
            {
                fields.Remove(type);
            }
            else
            {
                fields[type]
                    = new SCEntitySessionExerciseField {
                         IntegerValue = value,
                         EntitySessionExerciseId = element.EntitySessionExerciseId,
                         EntitySessionId = element.PersonSessionId,
                         ExerciseFieldId = type };
            }
        }

        /// <summary>
        /// Public entry for flag fields such as IsComplete. It passes item 1 so the type is used
        /// unchanged.
        /// </summary>
        public static void SetBooleanValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool value, SCExerciseFieldType type)
        {
            SetBooleanValue(element, fields, value, type, 1);
        }

        /// <summary>
        /// A flag equal to the type's default is removed. Otherwise a record holding BooleanValue
        /// replaces any earlier entry.
        /// </summary>
        static void SetBooleanValue(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool value, SCExerciseFieldType type, int itemNumber)
        {
            type += itemNumber - 1;
            if (value == GetDefaultBooleanValue(type))
            {
                fields.Remove(type);
            }
            else
            {
                fields[type]
                    = new SCEntitySessionExerciseField {
                        BooleanValue = value,
                        EntitySessionExerciseId = element.EntitySessionExerciseId,
                        EntitySessionId = element.PersonSessionId,
                        ExerciseFieldId = type };
            }
        }
    }
}

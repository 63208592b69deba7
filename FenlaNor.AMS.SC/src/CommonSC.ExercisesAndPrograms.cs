/*
 * Decides which display columns an exercise session shows and in what order, and creates, updates,
 * filters and clones strength-and-conditioning exercises and programs through the data-access
 * layer and the ORM helper classes. Both column methods first collect every column that at least
 * one exercise actually uses, then order them by the session's stored '~'-separated order followed
 * by a fixed default order. Exercise saving fills fixed-size step, video and image slots from the
 * caller's arrays. Program creation can deep-copy an existing program's weeks, sessions and
 * elements, reserving id blocks up front so each copied child can point at its new parent.
 */
using DalneTor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Net.Mail;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.SC
{
	public static partial class CommonSC
    {
        /// <summary>
        /// Builds the column list from per-exercise field dictionaries, where having a field key at
        /// all makes its column applicable, whatever the field's value. Exercise is added first so
        /// it is present even when the array is empty. Each column is added at most once because of
        /// the Contains checks. Intensity fields map to the CustomColumn key.
        /// </summary>
        public static List<SessionColumnSortKey> GetApplicableColumnsInOrder(SCEntitySessionExercise[] entitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFieldDictionary, string sessionSortOrder)
        {
            List<SessionColumnSortKey> applicableColumns = new List<SessionColumnSortKey>();
            applicableColumns.Add(SessionColumnSortKey.Exercise);
            //build applicable columns
            foreach (SCEntitySessionExercise ses in entitySessionExercises)
            {
                // An empty dictionary is passed as the default value, so an exercise without a
                // field entry contributes no columns and the lookup does not need a null check.
                Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fieldDictionary = GetValue(exerciseIdToFieldDictionary, ses.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

                if (fieldDictionary.ContainsKey(SCExerciseFieldType.SuperSetText) && !applicableColumns.Contains(SessionColumnSortKey.SuperSets))
                {
                    applicableColumns.Add(SessionColumnSortKey.SuperSets);
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Sets) && !applicableColumns.Contains(SessionColumnSortKey.Sets))
                {
                    applicableColumns.Add(SessionColumnSortKey.Sets);
                }
                // Reps, Weight, Distance, Time and RecoveryTime each count as used if either the
                // numeric field or its text field is present.
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Reps1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Reps1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Reps))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Reps);
                    }
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Load1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Load1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Weight))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Weight);
                    }
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Distance1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Distance1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Distance))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Distance);
                    }
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Time1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Time1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Time))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Time);
                    }
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Intensity) && !applicableColumns.Contains(SessionColumnSortKey.CustomColumn))
                {
                    applicableColumns.Add(SessionColumnSortKey.CustomColumn);
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Tempo) && !applicableColumns.Contains(SessionColumnSortKey.Tempo))
                {
                    applicableColumns.Add(SessionColumnSortKey.Tempo);
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.RecoveryTime) || fieldDictionary.ContainsKey(SCExerciseFieldType.RecoveryTimeText))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.RecoveryTime))
                    {
                        applicableColumns.Add(SessionColumnSortKey.RecoveryTime);
                    }
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Url) && !applicableColumns.Contains(SessionColumnSortKey.Url))
                {
                    applicableColumns.Add(SessionColumnSortKey.Url);
                }
                if (fieldDictionary.ContainsKey(SCExerciseFieldType.Description) && !applicableColumns.Contains(SessionColumnSortKey.Description))
                {
                    applicableColumns.Add(SessionColumnSortKey.Description);
                }
            }
            List<SessionColumnSortKey> columnsInOrder = new List<SessionColumnSortKey>();
            //build default order
            SessionColumnSortKey[] columnsDefaultOrder = { SessionColumnSortKey.SuperSets, SessionColumnSortKey.Exercise, SessionColumnSortKey.Sets, SessionColumnSortKey.Reps, SessionColumnSortKey.Weight, SessionColumnSortKey.Distance, SessionColumnSortKey.Time, SessionColumnSortKey.CustomColumn, SessionColumnSortKey.Tempo, SessionColumnSortKey.RecoveryTime, SessionColumnSortKey.Url, SessionColumnSortKey.Description };
            //build the column order
            if (sessionSortOrder.Length > 0)
            {
                string[] tokens = sessionSortOrder.Split('~');
                for (int i = 0; i < tokens.Length; i++)
                {
                    // Each token must be an integer, or int.Parse throws FormatException. Keys in
                    // the stored order that no exercise uses are dropped here, so a stale order
                    // cannot add empty columns.
                    SessionColumnSortKey key = (SessionColumnSortKey)(int.Parse(tokens[i]));
                    if (applicableColumns.Contains(key))
                    {
                        columnsInOrder.Add(key);
                    }
                }
            }
            //add default order columns
            for (int i = 0; i < columnsDefaultOrder.Length; i++)
            {
                if (!columnsInOrder.Contains(columnsDefaultOrder[i]) && applicableColumns.Contains(columnsDefaultOrder[i]))
                {
                    columnsInOrder.Add(columnsDefaultOrder[i]);
                }
            }
            return columnsInOrder;
        }

        /// <summary>
        /// Same column selection as the overload above, but it inspects session element values
        /// rather than field presence. A number counts only when above zero, and a text counts only
        /// when non-null and non-empty. A zero Sets with no other data therefore hides the Sets
        /// column.
        /// </summary>
        public static List<SessionColumnSortKey> GetApplicableColumnsInOrder(SCSessionElement[] scSessionElements, string sessionSortOrder)
        {
            List<SessionColumnSortKey> applicableColumns = new List<SessionColumnSortKey>();
            applicableColumns.Add(SessionColumnSortKey.Exercise);
            for (int k = 0; k < scSessionElements.Length; ++k)
            {
                if (!string.IsNullOrEmpty(scSessionElements[k].SuperSetText) && !applicableColumns.Contains(SessionColumnSortKey.SuperSets))
                {
                    applicableColumns.Add(SessionColumnSortKey.SuperSets);
                }
                if (scSessionElements[k].Sets > 0 && !applicableColumns.Contains(SessionColumnSortKey.Sets))
                {
                    applicableColumns.Add(SessionColumnSortKey.Sets);
                }
                if (scSessionElements[k].Reps1 > 0 || !string.IsNullOrEmpty(scSessionElements[k].Reps1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Reps))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Reps);
                    }
                }
                if (scSessionElements[k].Load1 > 0 || !string.IsNullOrEmpty(scSessionElements[k].Load1Text))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Weight))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Weight);
                    }
                }
                // Distance and Time here read the unnumbered Distance, DistanceText, Time and
                // TimeText members of the element, alongside the first Reps and Load slots.
                if (scSessionElements[k].Distance > 0 || !string.IsNullOrEmpty(scSessionElements[k].DistanceText))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Distance))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Distance);
                    }
                }
                if (scSessionElements[k].Time > 0 || !string.IsNullOrEmpty(scSessionElements[k].TimeText))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.Time))
                    {
                        applicableColumns.Add(SessionColumnSortKey.Time);
                    }
                }
                if (!string.IsNullOrEmpty(scSessionElements[k].Intensity) && !applicableColumns.Contains(SessionColumnSortKey.CustomColumn))
                {
                    applicableColumns.Add(SessionColumnSortKey.CustomColumn);
                }
                if (!string.IsNullOrEmpty(scSessionElements[k].Tempo) && !applicableColumns.Contains(SessionColumnSortKey.Tempo))
                {
                    applicableColumns.Add(SessionColumnSortKey.Tempo);
                }
                if (scSessionElements[k].RecoveryTime > 0 || !string.IsNullOrEmpty(scSessionElements[k].RecoveryTimeText))
                {
                    if (!applicableColumns.Contains(SessionColumnSortKey.RecoveryTime))
                    {
                        applicableColumns.Add(SessionColumnSortKey.RecoveryTime);
                    }
                }
                if (!string.IsNullOrEmpty(scSessionElements[k].Url) && !applicableColumns.Contains(SessionColumnSortKey.Url))
                {
                    applicableColumns.Add(SessionColumnSortKey.Url);
                }
                if (!string.IsNullOrEmpty(scSessionElements[k].Description) && !applicableColumns.Contains(SessionColumnSortKey.Description))
                {
                    applicableColumns.Add(SessionColumnSortKey.Description);
                }
            }
            List<SessionColumnSortKey> columnsInOrder = new List<SessionColumnSortKey>();
            //build default order
            SessionColumnSortKey[] columnsDefaultOrder = { SessionColumnSortKey.SuperSets, SessionColumnSortKey.Exercise, SessionColumnSortKey.Sets, SessionColumnSortKey.Reps, SessionColumnSortKey.Weight, SessionColumnSortKey.Distance, SessionColumnSortKey.Time, SessionColumnSortKey.CustomColumn, SessionColumnSortKey.Tempo, SessionColumnSortKey.RecoveryTime, SessionColumnSortKey.Url, SessionColumnSortKey.Description };
            //build the column order
            if (sessionSortOrder.Length > 0)
            {
                // Same parsing and filtering rule as the other overload: each token is cast to a
                // column key and kept only if some element uses that column.
                string[] tokens = sessionSortOrder.Split('~');
                for (int i = 0; i < tokens.Length; i++)
                {
                    SessionColumnSortKey key = (SessionColumnSortKey)(int.Parse(tokens[i]));
                    if (applicableColumns.Contains(key))
                    {
                        columnsInOrder.Add(key);
                    }
                }
            }
            //add default order columns
            for (int i = 0; i < columnsDefaultOrder.Length; i++)
            {
                if (!columnsInOrder.Contains(columnsDefaultOrder[i]) && applicableColumns.Contains(columnsDefaultOrder[i]))
                {
                    columnsInOrder.Add(columnsDefaultOrder[i]);
                }
            }
            return columnsInOrder;
        }

		/// <summary>
		/// Creates an exercise when exerciseId equals FP.UnknownId, otherwise loads and overwrites
		/// the stored one. It then returns the saved object. Title, description and all ten step
		/// slots are always overwritten, so passing null or empty steps clears them.
		/// </summary>
		public static SCExercise AddUpdateSCExercise(IDataAccess dataAccess, int exerciseId, int userId, string title, string descrption, string step1,
            string step2, string step3, string step4, string step5, string step6, string step7, string step8, string step9, string step10,
			string[] videoTitles, string[] imageTitles, string[] videoUrls, string[] videoUrlNames)
		{
            bool isNew = (exerciseId == FP.UnknownId);
			DateTime now = DateTime.UtcNow;
            SCExercise exercise = new SCExercise();
            if(isNew)
            {
                // A new exercise takes its id from the auto-number sequence before any fields are
                // set, so the id is fixed before AddNew stores the row.
                exercise.ExerciseId = dataAccess.GetNextNumber(AutoNumberType.SCExercise, 1);
            }
			else
            {
                exercise = new SCExercise();
				SCExerciseOrm.Find(exercise, dataAccess.Orm, exerciseId, true);
			}
			exercise.Title = title;
			exercise.Description = descrption;
			exercise.SetStepByIndex(0, step1);
			exercise.SetStepByIndex(1, step2);
			exercise.SetStepByIndex(2, step3);
			exercise.SetStepByIndex(3, step4);
			exercise.SetStepByIndex(4, step5);
			exercise.SetStepByIndex(5, step6);
			exercise.SetStepByIndex(6, step7);
			exercise.SetStepByIndex(7, step8);
			exercise.SetStepByIndex(8, step9);
			exercise.SetStepByIndex(9, step10);
			// Every video slot up to SCExercise.VideoCount gets a name. Missing entries are filled
			// with a one-based label, for example "Video 3" for index 2. Extra array entries
			// beyond the count are ignored.
			for (int i = 0; i < SCExercise.VideoCount; i++)
			{
				string videoTitle;
				if (videoTitles.Length > i)
				{
					videoTitle = videoTitles[i];
				}
				else
				{
					videoTitle = "Video " + (i + 1);
				}
				exercise.SetVideoNameByIndex(i, videoTitle);
			}
			for (int i = 0; i < SCExercise.VideoUrlCount; i++)
			{
				string videoUrl;
				// A URL is kept only if it is a well-formed absolute URI. Relative or malformed
				// strings, and missing entries, store an empty string, which clears any earlier
				// value on update.
				if (videoUrls.Length > i && Uri.IsWellFormedUriString(videoUrls[i], UriKind.Absolute))
				{
					videoUrl = videoUrls[i];
				}
				else
				{
					videoUrl = "";
				}
				exercise.SetVideoUrlByIndex(i, videoUrl);
			}
			// URL names use the same slot count as the URLs. A missing name gets a one-based
			// default label even when its URL slot was stored empty.
			for(int i=0; i < SCExercise.VideoUrlCount; i++)
            {
				string videoUrlName;
				if (videoUrlNames.Length > i)
				{
					videoUrlName = videoUrlNames[i];
				}
				else
				{
					videoUrlName = "Video Url Name " + (i+1);
				}
				exercise.SetVideoUrlNameByIndex(i, videoUrlName);
			}
			// Unlike videos, image slots with no supplied title are left untouched, so an update
			// keeps whatever the loaded exercise already held.
			for (int i = 0; i < SCExercise.ImageCount; i++)
			{
				if (imageTitles.Length > i)
				{
					exercise.SetImageTextByIndex(i, imageTitles[i]);
				}
			}
            // Only a new exercise gets creation date and creator. An update changes only the
            // modified stamp and modifier, so the original creator and creation time persist.
            if (isNew)
			{
				exercise.DateCreatedUtc = now;
                exercise.DateModifiedUtc = now;
				exercise.Creator = userId;
                exercise.ModifiedBy = userId;
				SCExerciseOrm.AddNew(exercise, dataAccess.Orm);
            }
            else
            {
                exercise.DateModifiedUtc = now;
				exercise.ModifiedBy = userId;
				SCExerciseOrm.Update(exercise, dataAccess.Orm);
			}
			return exercise;
		}

		/// <summary>
		/// Keeps the exercises that match the tag filter, grouped by tag type. Within one type any
		/// selected tag is enough, and across types every type must match. Example: filters {A, B}
		/// of type 1 and {C} of type 2 keep an exercise tagged B and C but drop one tagged A only.
		/// An empty filter keeps every exercise.
		/// </summary>
		public static List<SCExercise> FilterExercisesByTagIds(IEnumerable<SCExerciseTag> filterByTags, IEnumerable<SCExercise> exercises, IEnumerable<SCExerciseToExerciseTag> exerciseTags)
		{
			// Inverts the link rows into exercise id to tag ids, so each exercise's tags are
			// looked up once instead of scanning all links per exercise.
			Dictionary<int, List<int>> exerciseIdToExerciseTagIds = new Dictionary<int, List<int>>();
			foreach (SCExerciseToExerciseTag et in exerciseTags)
			{
				List<int> tagIds;
				if (!exerciseIdToExerciseTagIds.TryGetValue(et.ExerciseId, out tagIds))
				{
					tagIds = new List<int>();
					exerciseIdToExerciseTagIds.Add(et.ExerciseId, tagIds);
				}
				tagIds.Add(et.ExerciseTagId);
			}
			// Groups the filter tags by their exercise type. Each group becomes one condition that
			// must be satisfied.
			Dictionary<int, List<int>> exerciseTypeIdToExerciseTagIds = new Dictionary<int, List<int>>();
			foreach (SCExerciseTag tag in filterByTags)
			{
				List<int> tagIds;
				if (!exerciseTypeIdToExerciseTagIds.TryGetValue(tag.ExerciseTypeId, out tagIds))
				{
					tagIds = new List<int>();
					exerciseTypeIdToExerciseTagIds.Add(tag.ExerciseTypeId, tagIds);
				}
				tagIds.Add(tag.ExerciseTagId);
			}
			List<SCExercise> retVal = new List<SCExercise>();
			foreach (SCExercise exercise in exercises)
			{
				List<int> tagIds;
				if (!exerciseIdToExerciseTagIds.TryGetValue(exercise.ExerciseId, out tagIds))
				{
					// An exercise with no tag links gets an empty list, so it is excluded whenever
					// any filter group exists.
					tagIds = new List<int>();
				}
				bool isExcluded = false;
				foreach (KeyValuePair<int, List<int>> kv in exerciseTypeIdToExerciseTagIds)
				{
					List<int> tagTypeTags = kv.Value;
					bool tagIdFound = false;
					foreach (int tagTypeTagId in tagTypeTags)
					{
						if (tagIds.Contains(tagTypeTagId))
						{
							tagIdFound = true;
							break;
						}
					}
					// One unmatched type group is enough to reject the exercise, so the remaining
					// groups are not checked.
					if (!tagIdFound)
					{
						isExcluded = true;
						break;
					}
				}
				if (!isExcluded)
				{
					retVal.Add(exercise);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Creates a program and returns its new id. When cloneFromProgramId is not FP.UnknownId,
		/// it also copies the source program's weeks, sessions and elements under fresh ids.
		/// </summary>
		public static int AddSCProgram(IDataAccess dataAccess, int userId, string name, string description, int regionId, int programTypeId, 
            int levelId, int cloneFromProgramId, bool cloneable, bool useStreams)
		{
            DateTime now = DateTime.UtcNow;

            SCProgram program = new SCProgram();
            program.ProgramId = dataAccess.GetNextNumber(AutoNumberType.SCProgram, 1);
            program.Name = name;
            program.Description	= description;
            program.DateCreated = now;
            program.DateUpdated = now;
            program.CreatedById = userId;
            program.UpdatedById	= userId;
            program.RegionId = regionId;
            program.ProgramType	= programTypeId;
            program.Cloneable = cloneable;
            program.UseStreams = useStreams;
            program.LevelId = levelId;

			// Cloning fills only blank or unknown values from the source program. Caller-supplied
			// name, description, region, type and level take precedence.
			if (cloneFromProgramId != FP.UnknownId)
			{
				//we need weeks, sessions and elements
				SCProgram fromProgram = new SCProgram();
				if (SCProgramOrm.Find(fromProgram, dataAccess.Orm, cloneFromProgramId, false))
				{
					if (string.IsNullOrEmpty(program.Name))
					{
						program.Name = fromProgram.Name;
					}
					if (string.IsNullOrEmpty(program.Description))
					{
						program.Description = fromProgram.Description;
					}
					if (program.RegionId == FP.UnknownId)
					{
						program.RegionId = fromProgram.RegionId;
					}
					if (program.ProgramType == FP.UnknownId)
					{
						program.ProgramType = fromProgram.ProgramType;
                    }
                    if (program.LevelId == FP.UnknownId)
                    {
                        program.LevelId = fromProgram.LevelId;
                    }
                    
				}
				// Weeks are read by source id even when the source program row was not found, so
				// children can still be copied in that case.
				SCWeek[] fromWeeks = dataAccess.GetSCWeeksForProgram(cloneFromProgramId);
                if (fromWeeks.Length > 0)
                {
					// All sessions and elements are loaded before any ids are reserved, so the
					// totals used for the reservations below are exact.
					SCSession[][] fromSessions = new SCSession[fromWeeks.Length][];
					int totalFromSessionCount = 0;
					SCSessionElement[][][] fromElements = new SCSessionElement[fromWeeks.Length][][];
					int totalFromElementCount = 0;
					for (int i = 0; i < fromWeeks.Length; i++)
					{
						SCSession[] ss = dataAccess.GetSCSessionsForWeek(fromWeeks[i].WeekId);
						fromSessions[i] = ss;
						totalFromSessionCount += ss.Length;
						fromElements[i] = new SCSessionElement[ss.Length][];
						for (int j = 0;j < ss.Length; j++)
						{
							SCSessionElement[] e = dataAccess.GetSCSessionElements(ss[j].SessionId);
							fromElements[i][j] = e;
							totalFromElementCount += e.Length;
						}
					}
					// The returned number is used as the first of a run of consecutive ids. Week i
					// gets weekNumber + i, and sessions and elements use running counters across
					// all weeks. Example: 2 weeks with 3 and 1 sessions reserve 4 session ids,
					// numbered sessionNumber to sessionNumber + 3.
					int weekNumber = dataAccess.GetNextNumber(AutoNumberType.SCWeek, fromWeeks.Length);
					int sessionNumber = 0;
					// Sequences are advanced only when there is something to number, so cloning
					// empty weeks reserves no session or element ids.
					if (totalFromSessionCount > 0)
					{
						sessionNumber = dataAccess.GetNextNumber(AutoNumberType.SCSession, totalFromSessionCount);
					}
					int elementNumber = 0;
					if (totalFromElementCount > 0)
					{
						elementNumber = dataAccess.GetNextNumber(AutoNumberType.SCSessionElement, totalFromElementCount);
					}
					List<SCWeek> newWeeks = new List<SCWeek>();
					List<SCSession> newSessions = new List<SCSession>();
					List<SCSessionElement> newElements = new List<SCSessionElement>();
					int sessionCount = 0;
					int elementCount = 0;
					for (int i = 0; i < fromWeeks.Length; i++)
					{
						SCWeek w = new SCWeek();
						// Each new week points at the new program's id, which was assigned before
						// cloning began.
						w.WeekId = weekNumber + i;
						w.Name = fromWeeks[i].Name;
						w.ProgramId = program.ProgramId;
						w.Description = fromWeeks[i].Description;
						w.DateCreated = now;
						w.DateUpdated = now;
						w.CreatedById = userId;
						w.UpdatedById = userId;
						newWeeks.Add(w);
						SCSession[] fromWeekSessions = fromSessions[i];
						for (int j = 0; j < fromWeekSessions.Length; j++)
						{
							SCSession s = new SCSession();
							// The post-increment keeps the session counter running across weeks
							// rather than restarting per week, so no two copied sessions share an
							// id.
							s.SessionId = sessionNumber + sessionCount++;
							s.Name = fromWeekSessions[j].Name;
							s.WeekId = w.WeekId;
							s.ProgramType = fromWeekSessions[j].ProgramType;
							s.Description = fromWeekSessions[j].Description;
							s.DayIntoWeek = fromWeekSessions[j].DayIntoWeek;
							s.DayIntoWeek1 = fromWeekSessions[j].DayIntoWeek1;
							s.DayIntoWeek2 = fromWeekSessions[j].DayIntoWeek2;
							s.DayIntoWeek3 = fromWeekSessions[j].DayIntoWeek3;
							s.DayIntoWeek4 = fromWeekSessions[j].DayIntoWeek4;
							s.DayIntoWeek5 = fromWeekSessions[j].DayIntoWeek5;
							s.DayIntoWeek6 = fromWeekSessions[j].DayIntoWeek6;
							s.DayIntoWeek7 = fromWeekSessions[j].DayIntoWeek7;
							s.CustomHeading = fromWeekSessions[j].CustomHeading;
							s.ColumnSortOrder = fromWeekSessions[j].ColumnSortOrder;
							s.Distance = fromWeekSessions[j].Distance;
							s.TimeOfDay = fromWeekSessions[j].TimeOfDay;
							s.DateCreated = now;
							s.DateUpdated = now;
							s.CreatedById = userId;
							s.UpdatedById = userId;
							s.TimeMinutes = fromWeekSessions[j].TimeMinutes;							
							// Cloneable and LevelId on copied sessions come from the method
							// arguments, not the source session, while the other session fields
							// are copied unchanged.
							s.Cloneable = cloneable;
							s.LevelId = levelId;
							s.PredictedRPE = fromWeekSessions[j].PredictedRPE;
							s.StreamIndex = fromWeekSessions[j].StreamIndex;
							s.AnyDayCount = fromWeekSessions[j].AnyDayCount;
							newSessions.Add(s);
							SCSessionElement[] fromSessionElements = fromElements[i][j];
							for (int k = 0; k < fromSessionElements.Length; k++)
							{
								SCSessionElement e = new SCSessionElement();
								e.SessionElementId = elementNumber + elementCount++;
								// Each copied element is linked to its newly numbered session, not
								// the source session. ExerciseLinkId is copied as-is, so copies
								// refer to the same exercises.
								e.SessionId = s.SessionId;
								e.Name = fromSessionElements[k].Name;
								e.Description = fromSessionElements[k].Description;
								e.ExerciseLinkId = fromSessionElements[k].ExerciseLinkId;
								e.Sets = fromSessionElements[k].Sets;
								e.Reps1 = fromSessionElements[k].Reps1;
								e.Reps2 = fromSessionElements[k].Reps2;
								e.Reps3 = fromSessionElements[k].Reps3;
								e.Reps4 = fromSessionElements[k].Reps4;
								e.Reps5 = fromSessionElements[k].Reps5;
								e.Time = fromSessionElements[k].Time;
								e.Time2 = fromSessionElements[k].Time2;
								e.Time3 = fromSessionElements[k].Time3;
								e.Time4 = fromSessionElements[k].Time4;
								e.Time5 = fromSessionElements[k].Time5;
								e.TimeText = fromSessionElements[k].TimeText;
								e.Time2Text = fromSessionElements[k].Time2Text;
								e.Time3Text = fromSessionElements[k].Time3Text;
								e.Time4Text = fromSessionElements[k].Time4Text;
								e.Time5Text = fromSessionElements[k].Time5Text;
								e.RecoveryTime = fromSessionElements[k].RecoveryTime;
								e.Tempo = fromSessionElements[k].Tempo;
								e.Intensity = fromSessionElements[k].Intensity;
								e.SuperSetText = fromSessionElements[k].SuperSetText;
								e.Reps1Text = fromSessionElements[k].Reps1Text;
								e.Reps2Text = fromSessionElements[k].Reps2Text;
								e.Reps3Text = fromSessionElements[k].Reps3Text;
								e.Reps4Text = fromSessionElements[k].Reps4Text;
								e.Reps5Text = fromSessionElements[k].Reps5Text;
								e.Load1 = fromSessionElements[k].Load1;
								e.Load2 = fromSessionElements[k].Load2;
								e.Load3 = fromSessionElements[k].Load3;
								e.Load4 = fromSessionElements[k].Load4;
								e.Load5 = fromSessionElements[k].Load5;
								e.Load1Text = fromSessionElements[k].Load1Text;
								e.Load2Text = fromSessionElements[k].Load2Text;
								e.Load3Text = fromSessionElements[k].Load3Text;
								e.Load4Text = fromSessionElements[k].Load4Text;
								e.Load5Text = fromSessionElements[k].Load5Text;
								e.Loading1 = fromSessionElements[k].Loading1;
								e.Loading2 = fromSessionElements[k].Loading2;
								e.Loading3 = fromSessionElements[k].Loading3;
								e.Loading4 = fromSessionElements[k].Loading4;
								e.Loading5 = fromSessionElements[k].Loading5;
								e.RecoveryTimeText = fromSessionElements[k].RecoveryTimeText;
								e.Distance = fromSessionElements[k].Distance;
								e.Distance2 = fromSessionElements[k].Distance2;
								e.Distance3 = fromSessionElements[k].Distance3;
								e.Distance4 = fromSessionElements[k].Distance4;
								e.Distance5 = fromSessionElements[k].Distance5;
								e.Url = fromSessionElements[k].Url;
								e.DistanceText = fromSessionElements[k].DistanceText;
								e.Distance2Text = fromSessionElements[k].Distance2Text;
								e.Distance3Text = fromSessionElements[k].Distance3Text;
								e.Distance4Text = fromSessionElements[k].Distance4Text;
								e.Distance5Text = fromSessionElements[k].Distance5Text;
								e.SortOrder = fromSessionElements[k].SortOrder;
								e.DateCreated = now;
								e.DateUpdated = now;
								e.CreatedById = userId;
								e.UpdatedById = userId;
								newElements.Add(e);
							}
						}
					}
					// Weeks, then sessions, then elements are bulk-inserted, parent before child,
					// and the program row itself is added last.
					SCWeekOrm.InsertAll(dataAccess.Orm, newWeeks);
					SCSessionOrm.InsertAll(dataAccess.Orm, newSessions);
					SCSessionElementOrm.InsertAll(dataAccess.Orm, newElements);
				}
			}
			SCProgramOrm.AddNew(program, dataAccess.Orm);
			return program.ProgramId;
		}


		/// <summary>
		/// Overwrites a program's editable fields and saves it, doing nothing when no program has
		/// that id. The cloneable flag is then pushed down to every session in every week of the
		/// program.
		/// </summary>
		public static void UpdateSCProgram(IDataAccess dataAccess, int userId, int scProgramId, string name, string description, int regionId, 
			int programTypeId, int levelId,
            bool cloneable, bool useStreams, string tag)
        {
			SCProgram program = new SCProgram();
			if (!SCProgramOrm.Find(program, dataAccess.Orm, scProgramId, false))
			{
				program = null;
			}
			if (program != null)
			{
				program.Name = name;
				program.Description = description;
				program.DateUpdated = DateTime.UtcNow;
				program.UpdatedById = userId;
				program.RegionId = regionId;
				program.Cloneable = cloneable;
				program.UseStreams = useStreams;
				program.ProgramType = programTypeId;
				program.LevelId = levelId;
				program.Tag = tag;
				SCProgramOrm.Update(program, dataAccess.Orm);
				// scProgramId is already an int, so the conversion returns it unchanged.
				SCWeek[] setWeeks = dataAccess.GetSCWeeksForProgram(Convert.ToInt32(scProgramId));
				foreach (SCWeek scWeek in setWeeks)
				{
					SCSession[] sessions = dataAccess.GetSCSessionsForWeek(scWeek.WeekId);
					foreach (SCSession s in sessions)
					{
						// Only sessions whose flag differs are written, which avoids an update for
						// sessions already in step.
						if (s.Cloneable != cloneable)
						{
							s.Cloneable = cloneable;
							SCSessionOrm.Update(s, dataAccess.Orm);
						}
					}
				}
			}
        }

		/// <summary>
		/// Computes a session's end time from its start. A start whose hour and minute are both
		/// zero is returned unchanged and timeMinutes is ignored, even when seconds are non-zero.
		/// Any other start has the minutes added, so 09:30 with 45 minutes gives 10:15, and a
		/// negative value moves the end earlier.
		/// </summary>
		public static DateTime GetPersonSessionEndDate(DateTime startDate, int timeMinutes)
        {
            DateTime endDate = FP.UnknownDate;
            if (startDate.Hour == 0 && startDate.Minute == 0)
            {
                endDate = startDate;
            }
            else
            {
                endDate = startDate.AddMinutes(timeMinutes);
            }
			return endDate;
		}

	}
}

/*
 * Builds copies of a stored session for a new date and entity, validates sessions, formats
 * validation messages, and picks which columns a session table shows and in what order.
 * CopyPersonSessions clones a source session with new ids from the supplied number cache. It also
 * clones the session's custom fields and exercises, and each exercise's fields that IsActualField
 * rejects; the caller supplies these in lookups keyed by the source ids. ValidatePersonSession
 * returns error strings, and the GetSCPersonSessionValidationErrorString overloads and
 * GetContextualPersonSessionErrors wrap those strings in readable summaries.
 * GetApplicableColumnsInOrder scans exercise fields to find populated columns, then orders them by
 * a stored '~' list followed by a fixed fallback order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;

namespace FenlaNor.AMS.SC
{
  public static partial class CommonSC
  {
    #region Copy Member Service Array

    public const int MaxSets = 5;

    const int _maxRecurrenceCount = 10000;

    /// <summary>
    /// The result holds one new session plus the cloned field, exercise and exercise-field rows;
    /// nothing is saved here. Numbers are drawn from nextNumberCache in a fixed order: one for the
    /// session, then one per exercise. The source session's Name must be non-null because it is
    /// trimmed.
    /// </summary>
    public static CopyPersonSessionsResult CopyPersonSessions(UserContextRoleMember userContextRoleMember, DateTime toDate,
      int entityId, SCPersonSessionEntityType entityType, INextNumberCache nextNumberCache, DateTime dtNowUtc,
      Dictionary<int, List<SCEntitySessionField>> entitySessionFieldList,
      Dictionary<int, SCType> types,
      Dictionary<int, List<SCEntitySessionExerciseField>> exerciseIdToExerciseFieldDictionary, Dictionary<int, List<SCEntitySessionExercise>> sessionElementDic,
      int newSessionGroupId, int batchId, SCPersonSession personSession)
    {

      var result = new CopyPersonSessionsResult();

      SCPersonSession newSession = new SCPersonSession();
      newSession.CalendarItemType = PersonScheduleItemType.Session;
      newSession.PersonSessionId = nextNumberCache.GetNextNumber(AutoNumberType.SCPersonSession);

      newSession.SessionGroupId = newSessionGroupId;
      newSession.BatchId = batchId;

      newSession.PersonId = entityId;
      newSession.EntityType = (int)entityType;

      newSession.DateSession = toDate;
      // The source's length is kept rather than its clock times: a source running 09:00 to 10:30
      // gives 90 minutes, so a toDate of 14:00 yields an end of 15:30.
      var diffTimeSpan = personSession.DateSessionEnd.Subtract(personSession.DateSession);
      newSession.DateSessionEnd = newSession.DateSession.Add(diffTimeSpan);

      newSession.PersonWeekId = personSession.PersonWeekId;
      newSession.SessionId = personSession.SessionId;
      newSession.DayIntoWeek = personSession.DayIntoWeek;
      newSession.Description = personSession.Description;
      newSession.Distance = personSession.Distance;
      newSession.Name = personSession.Name.Trim();
      newSession.TimeMinutes = personSession.TimeMinutes;
      newSession.WeekId = personSession.WeekId;
      newSession.ProgramType = personSession.ProgramType;
      newSession.CustomHeading = personSession.CustomHeading;
      // PredictedRPE is copied only when the source's ProgramType is found in types and that type
      // does not hide load; otherwise the new session keeps the value a fresh SCPersonSession
      // starts with.
      if (types.TryGetValue(personSession.ProgramType, out SCType type))
      {
        if (!type.HideLoad)
        {
          newSession.PredictedRPE = personSession.PredictedRPE;
        }
      }
      newSession.ColumnSortOrder = personSession.ColumnSortOrder;
      newSession.TagList = personSession.TagList;
      newSession.Location = personSession.Location;
      // This replaces the Session value assigned when the object was created, so the copy ends up
      // with the source's item type.
      newSession.CalendarItemType = personSession.CalendarItemType;
      newSession.TournamentLinkId = personSession.TournamentLinkId;
      newSession.LocationId = personSession.LocationId;
      newSession.SurfaceId = personSession.SurfaceId;
      newSession.PlannedBalls = personSession.PlannedBalls;
      newSession.ConsultationId = personSession.ConsultationId;

      // Creator and updater are the acting user, not the source's authors, and both timestamps use
      // the single dtNowUtc passed in, so all rows from one copy share a time.
      newSession.CreatedById = userContextRoleMember.PersonId;
      newSession.UpdatedById = userContextRoleMember.PersonId;
      newSession.DateCreated = dtNowUtc;
      newSession.DateUpdated = dtNowUtc;

      result.PersonSession = newSession;


      // Custom session fields are looked up by the source session id but re-pointed at the new
      // session id; each field's Id is carried over unchanged.
      if (entitySessionFieldList.TryGetValue(personSession.PersonSessionId, out List<SCEntitySessionField> fields))
      {
        foreach (SCEntitySessionField field in fields)
        {
          SCEntitySessionField newSessionField = new SCEntitySessionField()
          {
            PersonSessionId = newSession.PersonSessionId,
            Id = field.Id,
            StringValue = field.StringValue,
            IntegerValue = field.IntegerValue,
            FloatValue = field.FloatValue
          };
          result.EntitySessionFields.Add(newSessionField);
        }

      }

      // Each exercise gets a fresh EntitySessionExerciseId, while its name, exercise reference and
      // sort order are copied as they are.
      if (sessionElementDic.TryGetValue(personSession.PersonSessionId, out List<SCEntitySessionExercise> sessionElements))
      {
        for (int i = 0; i < sessionElements.Count; i++)
        {
          SCEntitySessionExercise sessionElement = new SCEntitySessionExercise();
          sessionElement.EntitySessionExerciseId = nextNumberCache.GetNextNumber(AutoNumberType.SCEntitySessionExercise);
          sessionElement.PersonSessionId = newSession.PersonSessionId;
          sessionElement.Name = sessionElements[i].Name;
          sessionElement.ExerciseId = sessionElements[i].ExerciseId;
          sessionElement.SortOrder = sessionElements[i].SortOrder;

          sessionElement.CreatedById = userContextRoleMember.PersonId;
          sessionElement.UpdatedById = userContextRoleMember.PersonId;
          sessionElement.DateCreated = dtNowUtc;
          sessionElement.DateUpdated = dtNowUtc;
          result.Exercises.Add(sessionElement);

          // Field lookup must use the source exercise's id, not the new one, because the
          // dictionary is keyed by the ids of the rows being copied.
          if (exerciseIdToExerciseFieldDictionary.TryGetValue(sessionElements[i].EntitySessionExerciseId, out List<SCEntitySessionExerciseField> exerciseFields))
          {
            foreach (SCEntitySessionExerciseField exerciseField in exerciseFields)
            {

              // Fields for which IsActualField returns true are skipped, so only the remaining
              // field values carry over to the copy.
              if (!IsActualField(exerciseField.ExerciseFieldId))
              {
                SCEntitySessionExerciseField newExerciseField = new SCEntitySessionExerciseField();
                newExerciseField.BooleanValue = exerciseField.BooleanValue;
                newExerciseField.EntitySessionExerciseId = sessionElement.EntitySessionExerciseId;
                // EntitySessionId is taken from the new exercise's PersonSessionId, which links
                // the field to the new session.
                newExerciseField.EntitySessionId = sessionElement.PersonSessionId;
                newExerciseField.ExerciseFieldId = exerciseField.ExerciseFieldId;
                newExerciseField.FloatValue = exerciseField.FloatValue;
                newExerciseField.IntegerValue = exerciseField.IntegerValue;
                newExerciseField.StringValue = exerciseField.StringValue;
                result.ExerciseFields.Add(newExerciseField);
              }
            }
          }
        }
      }
      return result;
    }

    #endregion

    #region Validation

    /// <summary>
    /// All checks run and every failure is collected rather than stopping at the first, so an empty
    /// list means the session passed. A null scType adds one error and skips the type-dependent
    /// checks, while the generic duration, title and date checks still run.
    /// </summary>
    public static IList<string> ValidatePersonSession(SCType scType, SiteParametersContext store, SCPersonSession personSession, IEnumerable<Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> allFields)
    {

      int locationID = personSession.LocationId;
      int surfaceId = personSession.SurfaceId;
      bool isComplete = personSession.IsComplete;
      int actualRPE = personSession.ActualRPE;
      int actualTimeMinutes = personSession.ActualTimeMinutes;
      int timeMinutes = personSession.TimeMinutes;
      bool isNotComplete = personSession.IsNotComplete;
      string name = personSession.Name;
      DateTime startDate = personSession.DateSession;
      DateTime endDate = personSession.DateSessionEnd;

      List<string> validationErrors = new List<string>();

      if (scType == null)
      {

        validationErrors.Add("Type must be selected");
      }
      else
      {


        // Location and surface are required only when the type declares them, and a value equal to
        // FP.UnknownId counts as not chosen. The location message uses the site's
        // CalendarLocationText, lower-cased.
        if (scType.HasLocationEntity && locationID == FP.UnknownId)
          validationErrors.Add("A " + store.CalendarLocationText.ToLower() + " was not selected");
        if (scType.HasSurface && surfaceId == FP.UnknownId)
          validationErrors.Add("Surface was not selected");
        if (scType.IsPredictedRPERequired && personSession.PredictedRPE == FP.UnknownId)
          validationErrors.Add("SCType '" + scType.Name + "' requires the predicted RPE to be set");
        // This complete-requires-duration check needs both the site parameter on and a type that
        // shows load; a complete session with zero actual minutes then fails.
        if (store.SessionIsCompleteRequiresActualDuration && !scType.HideLoad)
        {
          if (isComplete && actualTimeMinutes == 0)
            validationErrors.Add("Actual duration must be > 0 if complete");
        }
      }

      if (timeMinutes < 0)
        validationErrors.Add("Duration cannot be negative");
      if (isComplete && isNotComplete)
        validationErrors.Add("Cannot be both complete and not complete");
      if (String.IsNullOrEmpty(name))
        validationErrors.Add("Title cannot be empty");
      if (startDate == FP.UnknownDate)
        validationErrors.Add("Start date cannot be empty");
      if (endDate == FP.UnknownDate)
        validationErrors.Add("End date cannot be empty");
      // Two unknown dates compare equal, so both empty produce the two empty-date errors but not
      // this ordering error.
      if (endDate < startDate)
        validationErrors.Add("The end date entered occurrs before the start date");

      // These three flags only mark possible problems; each error below is reported only if at
      // least one exercise counts as complete. A complete session never trips isCompleteError, and
      // a type with HideLoad never trips the RPE or duration flags.
      bool isCompleteError = scType != null && scType.IsCompleteRequiredIfExerciseIsComplete && !isComplete;
      bool actualRpeError = scType != null && scType.ActualRPERequiredIfExerciseIsComplete && !scType.HideLoad && (actualRPE == 0 || actualRPE == FP.UnknownId);
      bool actualTimeMinError = scType != null && scType.ActualTimeMinutesRequiredIfExerciseIsComplete && !scType.HideLoad && actualTimeMinutes == 0;

      if (isCompleteError || actualRpeError || actualTimeMinError)
      {

        // With allFields null, none of the three exercise-dependent errors can be added, even when
        // their flags are set.
        if (allFields != null)
        {
          if (allFields.Any(
            fieldTypeToEntitySessionExerciseField =>
            {
              // Any stops at the first exercise judged complete by IsSessionElementComplete, so
              // one complete exercise is enough to report the flagged errors.
              return IsSessionElementComplete(fieldTypeToEntitySessionExerciseField, true);
            })
          )
          {
            if (isCompleteError)
              validationErrors.Add("'Is Complete' must be checked if an exercise is complete");

            if (actualRpeError)
              validationErrors.Add("Actual RPE must be set if an exercise is complete");

            if (actualTimeMinError)
              validationErrors.Add("Actual duration must be > 0 if an exercise is complete");

          }

        }



      }
      return validationErrors;
    }

    /// <summary>
    /// Gives a header naming the session, optionally followed by person and type, then one "- "
    /// line per non-empty error. For a session "Run" with a type "Easy" and no person, the header
    /// is Session Name: "Run", Type: Easy. The header ends with "\n" while errors are joined with
    /// Environment.NewLine.
    /// </summary>
    public static string GetSCPersonSessionValidationErrorString(SCPersonSession personSession, SCType scType, Person person, IEnumerable<string> errors)
    {

      string personSessionInfo = String.Empty;
      string sep = String.Empty;
      if (person != null)
      {
        personSessionInfo += sep;
        personSessionInfo += "Person: " + person.FirstName + " " + person.LastName;
        sep = ", ";
      }
      if (scType != null)
      {
        personSessionInfo += sep;
        personSessionInfo += "Type: " + scType.Name;
        sep = ", ";
      }
      // The leading ", " is added only when a person or type was present, so a session with
      // neither shows just its name.
      personSessionInfo = string.IsNullOrEmpty(personSessionInfo) ? String.Empty : ", " + personSessionInfo;
      string summaryString = "Session Name: \"" + personSession.Name + "\"" + personSessionInfo;

      string[] errorsArray = errors.Where(x => !String.IsNullOrEmpty(x)).Select(x => "- " + x).ToArray();
      string errorsString = String.Join(Environment.NewLine, errorsArray);

      return summaryString + ":\n" + errorsString;
    }


    /// <summary>
    /// Each non-empty argument adds a labelled part joined by ", ", in the order person, type,
    /// session name. With only a person "P" and errors e1 and e2 the output is "Person: P:\n- e1",
    /// a newline, then "- e2". When all three are empty there is no label line and errors get no "-
    /// " prefix, so they come back as bare lines.
    /// </summary>
    public static string GetSCPersonSessionValidationErrorString(string personSessionName, string scTypeName, string personName, IEnumerable<string> errors)
    {
      string summaryString = string.Empty;
      string sep = string.Empty;


      if (!String.IsNullOrEmpty(personName))
      {
        summaryString += sep;
        summaryString += "Person: " + personName;
        sep = ", ";
      }
      if (!String.IsNullOrEmpty(scTypeName))
      {
        summaryString += sep;
        summaryString += "Session Type: " + scTypeName;
        sep = ", ";
      }
      if (!String.IsNullOrEmpty(personSessionName))
      {
        summaryString += sep;
        summaryString += "Session name: " + personSessionName;
        sep = ", ";
      }
      string labelString = String.Empty;
      if (!string.IsNullOrEmpty(summaryString))
      {
        labelString = summaryString + ":\n";
      }

      string errorPrefix = labelString.Length > 0 ? "- " : string.Empty;

      string[] errorsArray = errors.Where(x => !String.IsNullOrEmpty(x)).Select(x => errorPrefix + x).ToArray();
      string errorsString = String.Join(Environment.NewLine, errorsArray);
      return labelString + errorsString;
    }



    /// <summary>
    /// Produces one message per session that has at least one error. Sessions with a null or empty
    /// error list are dropped.
    /// </summary>
    public static IEnumerable<string> GetContextualPersonSessionErrors(
      IEnumerable<Tuple<SCPersonSession, IList<string>>> errorsPerPersonSession,
      IList<Person> persons)
    {

      var errorsPersonSessionTuples = errorsPerPersonSession.Where(x => x.Item2 != null && x.Item2.Count > 0);

      IEnumerable<string> result = new List<string>();
      // Count() walks the filtered sequence once here, and Select below is lazy, so the messages
      // are built again each time the result is enumerated.
      if (errorsPersonSessionTuples.Count() > 0)
      {
        int? firstSessionPersonId = errorsPersonSessionTuples.First().Item1?.PersonId;
        // The same-person test runs over every input tuple, including those with no errors. So a
        // session without errors but for another person still turns on the names.
        bool containsDifferentPersons = !errorsPerPersonSession.All(x => x.Item1.PersonId == firstSessionPersonId);

        var personLookup = new Dictionary<int, Person>();
        // Names are looked up only when more than one person is involved; with a single person the
        // lookup stays empty and messages carry no person label. ToDictionary throws if persons
        // holds the same PersonId twice.
        if (containsDifferentPersons)
        {
          personLookup = persons.ToDictionary(x => x.PersonId);
        }

        result = errorsPersonSessionTuples.Select((x, ii) =>
        {
          string errorString = String.Empty;
          string personString = String.Empty;

          if (x.Item1 != null && personLookup.TryGetValue(x.Item1.PersonId, out Person person))
          {
            personString = person.FirstName + " " + person.LastName;
          }
          // Only the person name is passed, so each message is either a "Person: name:" header
          // with "- " errors or, with no name, the bare error lines.
          errorString = GetSCPersonSessionValidationErrorString(null, null, personString, x.Item2);
          return errorString;

        });
      }
      return result;
    }

    #endregion

    #region SessionTable

    /// <summary>
    /// Rounds to the closest multiple of toNearest, which must be non-zero: 7.3 to the nearest 2.5
    /// gives 7.3/2.5 = 2.92, rounded to 3, so 7.5. Math.Round rounds midpoints to even, so 6.25
    /// gives 2.5, rounded to 2, so 5.0.
    /// </summary>
    private static double Nearest(double value, double toNearest)
    {
      return Math.Round(value / toNearest) * toNearest;
    }

    /// <summary>
    /// This gets the applicable columns for a session.  The order of the returned list will dictate the order in which they appear in the Session table.  If you didn't call this method, you'd have to iterate all the fields in all the session elements and reverse engineer exactly which columns have data in them.  Just re-use this method and call it a day.  
    /// </summary>
    public static List<SessionColumnSortKey> GetApplicableColumnsInOrder(IList<SCEntitySessionExercise> exercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary, string sessionSortOrder)
    {
      // This restriction list leaves out ActualSets, ActualReps, ActualWeight and
      // ExerciseLibraryLink, so those columns never appear through this overload. The array's own
      // order has no effect, because the filter keeps the order already computed.
      return GetApplicableColumnsInOrder(exercises, fieldsDictionary, sessionSortOrder,
        new SessionColumnSortKey[] {
          SessionColumnSortKey.Exercise,
          SessionColumnSortKey.SuperSets,
          SessionColumnSortKey.Sets,
          SessionColumnSortKey.Reps,
          SessionColumnSortKey.Weight,
          SessionColumnSortKey.Distance,
          SessionColumnSortKey.Time,
          SessionColumnSortKey.CustomColumn,
          SessionColumnSortKey.Tempo,
          SessionColumnSortKey.RecoveryTime,
          SessionColumnSortKey.Url,
          SessionColumnSortKey.Description
        }
      );
    }

    /// <summary>
    /// This gets the applicable columns for a session.  The order of the returned list will dictate the order in which they appear in the Session table.  If you didn't call this method, you'd have to iterate all the fields in all the session elements and reverse engineer exactly which columns have data in them.  Just re-use this method and call it a day.  
    /// </summary>
    public static List<SessionColumnSortKey> GetApplicableColumnsInOrder(IList<SCEntitySessionExercise> exercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary, string sessionSortOrder, IList<SessionColumnSortKey> restrictKeys)
    {
      // First get the available set of columns.  This is the domain for the return columns.  
      List<SessionColumnSortKey> available = new List<SessionColumnSortKey>();
      // Exercise is always present, so even an empty exercise list yields at least that column
      // unless restrictKeys removes it.
      available.Add(SessionColumnSortKey.Exercise);

      foreach (SCEntitySessionExercise element in exercises)
      {
        // An exercise with no entry in fieldsDictionary is treated as having no fields and adds no
        // columns.
        if (!fieldsDictionary.TryGetValue(element.EntitySessionExerciseId, out var fieldDictionary))
        {
          fieldDictionary = new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>();
        }

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.SuperSetText) && !available.Contains(SessionColumnSortKey.SuperSets))
          available.Add(SessionColumnSortKey.SuperSets);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Sets) && !available.Contains(SessionColumnSortKey.Sets))
          available.Add(SessionColumnSortKey.Sets);

        // A column is available if any exercise has either the numeric first value or its text
        // variant; the same pattern applies to weight, distance, time and recovery time.
        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Reps1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Reps1Text))
          if (!available.Contains(SessionColumnSortKey.Reps))
            available.Add(SessionColumnSortKey.Reps);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Load1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Load1Text))
          if (!available.Contains(SessionColumnSortKey.Weight))
            available.Add(SessionColumnSortKey.Weight);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Distance1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Distance1Text))
          if (!available.Contains(SessionColumnSortKey.Distance))
            available.Add(SessionColumnSortKey.Distance);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Time1) || fieldDictionary.ContainsKey(SCExerciseFieldType.Time1Text))
          if (!available.Contains(SessionColumnSortKey.Time))
            available.Add(SessionColumnSortKey.Time);

        // Intensity fields surface as the CustomColumn key.
        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Intensity) && !available.Contains(SessionColumnSortKey.CustomColumn))
          available.Add(SessionColumnSortKey.CustomColumn);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Tempo) && !available.Contains(SessionColumnSortKey.Tempo))
          available.Add(SessionColumnSortKey.Tempo);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.RecoveryTime) || fieldDictionary.ContainsKey(SCExerciseFieldType.RecoveryTimeText))
          if (!available.Contains(SessionColumnSortKey.RecoveryTime))
            available.Add(SessionColumnSortKey.RecoveryTime);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Url) && !available.Contains(SessionColumnSortKey.Url))
          available.Add(SessionColumnSortKey.Url);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.ActualSets) && !available.Contains(SessionColumnSortKey.ActualSets))
          available.Add(SessionColumnSortKey.ActualSets);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.ActualReps1) && !available.Contains(SessionColumnSortKey.ActualReps))
          available.Add(SessionColumnSortKey.ActualReps);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.ActualLoad1) && !available.Contains(SessionColumnSortKey.ActualWeight))
          available.Add(SessionColumnSortKey.ActualWeight);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.ExerciseLinkId) && !available.Contains(SessionColumnSortKey.ExerciseLibraryLink))
          available.Add(SessionColumnSortKey.ExerciseLibraryLink);

        if (fieldDictionary.ContainsKey(SCExerciseFieldType.Description) && !available.Contains(SessionColumnSortKey.Description))
          available.Add(SessionColumnSortKey.Description);

      }

      // Now order the elements using any sorting that already existed.  In addition to that sort, we ALSO
      // order them by their "relative" apperance order in the entire domain.  
      List<SessionColumnSortKey> ordered = new List<CommonSC.SessionColumnSortKey>();

      // Fallback order for columns the stored sort order does not mention; SuperSets and
      // ExerciseLibraryLink come ahead of Exercise.
      SessionColumnSortKey[] overallSort = new SessionColumnSortKey[]
      {
        SessionColumnSortKey.SuperSets,
        SessionColumnSortKey.ExerciseLibraryLink,
        SessionColumnSortKey.Exercise,
        SessionColumnSortKey.Sets,
        SessionColumnSortKey.Reps,
        SessionColumnSortKey.Weight,
        SessionColumnSortKey.Distance,
        SessionColumnSortKey.Time,
        SessionColumnSortKey.CustomColumn,
        SessionColumnSortKey.Tempo,
        SessionColumnSortKey.RecoveryTime,
        SessionColumnSortKey.Url,
        SessionColumnSortKey.ActualSets,
        SessionColumnSortKey.ActualReps,
        SessionColumnSortKey.ActualWeight,
        SessionColumnSortKey.Description
      };

      // The stored order is a '~'-separated list of integer enum values; a non-numeric entry makes
      // int.Parse throw. Keys that are not available are dropped. For example, a stored order of
      // Weight then Sets with Exercise, Sets and Weight available gives Weight, Sets, and then the
      // loop below adds Exercise.
      if (!string.IsNullOrEmpty(sessionSortOrder))
      {
        string[] sortValues = sessionSortOrder.Split('~');
        for (int i = 0; i < sortValues.Length; i++)
        {
          SessionColumnSortKey key = (SessionColumnSortKey)int.Parse(sortValues[i]);
          if (available.Contains(key))
            ordered.Add(key);
        }
      }

      // Every available column not placed by the stored order is appended in overallSort sequence,
      // so every available column in overallSort is returned once.
      for (int i = 0; i < overallSort.Length; i++)
      {
        if (!ordered.Contains(overallSort[i]) && available.Contains(overallSort[i]))
          ordered.Add(overallSort[i]);
      }

      // Filtering keeps the computed order; a null restrictKeys returns every available column.
      if (restrictKeys != null)
      {
        // Filter our list to eliminate categories not present in 'restrictKeys'
        ordered = ordered.Where(x => restrictKeys.Contains(x)).ToList();
      }

      return ordered;
    }

    #endregion
  }
}

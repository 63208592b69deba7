/*
 * Turns the values held in a session element's record into per-exercise field rows, and back into
 * a lookup keyed by field type. AddFields walks the GetFieldTypes list and skips every type that
 * IsActualField flags. For each remaining type it finds the record slot with
 * GetSessionElementFieldIndex, reads it with the typed getter that GetDataType selects, and passes
 * the value to AddField. AddField keeps a row only when the value differs from the type's default,
 * and builds it through a GetExerciseField overload. GetFieldDictionary keys such rows by field
 * type, which is the form SessionExerciseField and IsSessionElementComplete take as input.
 */
using System;using System.Collections.Generic;using System.Linq;using DalneTor.Metadata;using FenlaNor.AMS.Metadata;
namespace FenlaNor.AMS.SC {
  public static partial class CommonSC {
    /// <summary>
    /// Exposes a dictionary of stored field rows through IExerciseField, so callers can read values
    /// by field type without knowing where the rows came from.
    /// </summary>
    public sealed class SessionExerciseField : IExerciseField {
      /* fields */private Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> _dictionary;
      /* methods */public SessionExerciseField(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> sourceFields) {
        // Keeps the caller's dictionary itself, not a copy, so later adds or removes on that
        // dictionary show up in what GetDouble reads.
        _dictionary = sourceFields;
      }
      /// <summary>
      /// Returns the double for one field type by passing the held dictionary and the type on to
      /// GetDoubleValue.
      /// </summary>
      public double GetDouble(SCExerciseFieldType fieldType) {
        return GetDoubleValue(_dictionary, fieldType);
      }
    }
    public sealed partial class SCSessionElementExerciseField : IExerciseField {
      /* fields */private SCSessionElement _element;
    }
    /// <summary>
    /// Holds the rows produced when person sessions are copied: the person session itself plus its
    /// session fields, exercises and exercise fields.
    /// </summary>
    public class CopyPersonSessionsResult {
      /* fields */public SCPersonSession PersonSession { get; set; }
      /// <summary>
      /// Starts as an empty list, so callers can add to it at once; it is a public field, not a
      /// property, so it can only be replaced by direct assignment.
      /// </summary>
      public List<SCEntitySessionField> EntitySessionFields = new List<SCEntitySessionField>();
      /// <summary>
      /// Starts empty in the same way as EntitySessionFields, and is also a plain public field.
      /// </summary>
      public List<SCEntitySessionExercise> Exercises = new List<SCEntitySessionExercise>();
      /// <summary>
      /// Unlike the two lists above, this one is an auto-property with a public setter, so a caller
      /// can swap in another list; it still starts empty.
      /// </summary>
      public List<SCEntitySessionExerciseField> ExerciseFields { get; set; } = new List<SCEntitySessionExerciseField>();
      /// <summary>
      /// Leaves the person session null; all three lists are already set by their initializers
      /// before this body runs.
      /// </summary>
      public CopyPersonSessionsResult() { }
    }
    /// <summary>
    /// Pairs a person session with the error messages found while checking it; the setters are
    /// internal, so only this assembly can change them after construction.
    /// </summary>
    public sealed class PersonSessionValidationResult {
      public SCPersonSession PersonSession { get; internal set; }
      /// <summary>
      /// Defaults to an empty list, so code that enumerates Errors works even when no error list
      /// was supplied.
      /// </summary>
      public IEnumerable<string> Errors { get; internal set; } = new List<string>();
      /// <summary>
      /// Either argument may be null; a null person session is stored as given.
      /// </summary>
      public PersonSessionValidationResult(SCPersonSession personSession, IEnumerable<string> errors) {
        PersonSession = personSession;
        // A null errors argument keeps the empty default list instead of storing null; any
        // non-null sequence, even an empty one, replaces it.
        if (errors != null) Errors = errors;
      }
    }
    /// <summary>
    /// Gives the default text for a field type, the value that AddField compares a string reading
    /// against before it stores a row.
    /// </summary>
    public static string GetDefaultStringValue(SCExerciseFieldType fieldType) {
      // Every accepted type gets this same empty string; the switch below only decides whether the
      // type is accepted at all.
      string str = string.Empty;
      switch (fieldType) {
        // These types also yield the empty string, even though many of them hold sums, times or
        // loads.
        case SCExerciseFieldType.FactRBHSum: case SCExerciseFieldType.FactWorkTimePerRecurrence: case SCExerciseFieldType.FactWorkTimeOnWay: case SCExerciseFieldType.FactLBHSum: case SCExerciseFieldType.FactWaitingTimeOnWay: case SCExerciseFieldType.PlanRBHSum: case SCExerciseFieldType.PlanWorkTimePerRecurrence: case SCExerciseFieldType.PlanWorkTimeOnWay: case SCExerciseFieldType.PlanLBHSum: case SCExerciseFieldType.PlanWaitingTimeOnWay: case SCExerciseFieldType.MaxRecurrenceCount: case SCExerciseFieldType.ClimbingRoutCategory: case SCExerciseFieldType.ClimbingRoutDifficulty: case SCExerciseFieldType.CompleteExercise: case SCExerciseFieldType.CommonInfo: case SCExerciseFieldType.SportType: case SCExerciseFieldType.InstalmentFactLoadTotalWork: case SCExerciseFieldType.InstalmentFactLoadX1: case SCExerciseFieldType.InstalmentFactLoadX2: case SCExerciseFieldType.InstalmentFactLoadX3: case SCExerciseFieldType.InstalmentFactLoadReps: case SCExerciseFieldType.InstalmentPlanLoadTotalWork: case SCExerciseFieldType.InstalmentPlanLoadX1: case SCExerciseFieldType.InstalmentPlanLoadX2: case SCExerciseFieldType.InstalmentPlanLoadX3: case SCExerciseFieldType.InstalmentPlanLoadReps: case SCExerciseFieldType.InstalmentManualLoadTotalWork: case SCExerciseFieldType.InstalmentManualLoadX1: case SCExerciseFieldType.InstalmentManualLoadX2: case SCExerciseFieldType.InstalmentManualLoadX3: case SCExerciseFieldType.InstalmentManualLoadReps: case SCExerciseFieldType.InstalmentTrainingLoadTotalWork: case SCExerciseFieldType.InstalmentTrainingLoadX1: case SCExerciseFieldType.InstalmentTrainingLoadX2: case SCExerciseFieldType.InstalmentTrainingLoadX3: case SCExerciseFieldType.InstalmentTrainingLoadReps:
        // The text kinds of GetDataType, read through GetStringValue.
        case SCExerciseFieldType.Description: case SCExerciseFieldType.RecoveryTimeText: case SCExerciseFieldType.Tempo: case SCExerciseFieldType.Intensity: case SCExerciseFieldType.SuperSetText: case SCExerciseFieldType.Reps1Text: case SCExerciseFieldType.Reps2Text: case SCExerciseFieldType.Reps3Text: case SCExerciseFieldType.Reps4Text: case SCExerciseFieldType.Reps5Text: case SCExerciseFieldType.Load1Text: case SCExerciseFieldType.Load2Text: case SCExerciseFieldType.Load3Text: case SCExerciseFieldType.Load4Text: case SCExerciseFieldType.Load5Text: case SCExerciseFieldType.Time1Text: case SCExerciseFieldType.Time2Text: case SCExerciseFieldType.Time3Text: case SCExerciseFieldType.Time4Text: case SCExerciseFieldType.Time5Text: case SCExerciseFieldType.Distance1Text: case SCExerciseFieldType.Distance2Text: case SCExerciseFieldType.Distance3Text: case SCExerciseFieldType.Distance4Text: case SCExerciseFieldType.Distance5Text: case SCExerciseFieldType.Url: case SCExerciseFieldType.ActualLoad1Text: case SCExerciseFieldType.ActualLoad2Text: case SCExerciseFieldType.ActualLoad3Text: case SCExerciseFieldType.ActualLoad4Text: case SCExerciseFieldType.ActualLoad5Text: case SCExerciseFieldType.ActualReps1Text: case SCExerciseFieldType.ActualReps2Text: case SCExerciseFieldType.ActualReps3Text: case SCExerciseFieldType.ActualReps4Text: case SCExerciseFieldType.ActualReps5Text: break;
        // Any type not listed above throws, for example Height or Angle; so a new string-typed
        // field needs a case here before AddFields can store it.
        default: throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
      }
      // For example, Description and FactRBHSum both return string.Empty.
      return str;
    }

    /// <summary>
    /// Builds a new list on every call, so a caller may change its copy freely; the order of the
    /// entries fixes the order in which AddFields appends rows.
    /// </summary>
    public static IList<SCExerciseFieldType> GetFieldTypes() => new List<SCExerciseFieldType> {
      SCExerciseFieldType.MaxRecurrenceCount, SCExerciseFieldType.FactRBHSum, SCExerciseFieldType.FactWorkTimePerRecurrence, SCExerciseFieldType.FactWorkTimeOnWay, SCExerciseFieldType.FactLBHSum, SCExerciseFieldType.FactWaitingTimeOnWay, SCExerciseFieldType.InstalmentFactLoadTotalWork, SCExerciseFieldType.InstalmentFactLoadX1, SCExerciseFieldType.InstalmentFactLoadX2, SCExerciseFieldType.InstalmentFactLoadX3, SCExerciseFieldType.InstalmentFactLoadReps, SCExerciseFieldType.PlanRBHSum, SCExerciseFieldType.PlanWorkTimePerRecurrence, SCExerciseFieldType.PlanWorkTimeOnWay, SCExerciseFieldType.PlanLBHSum, SCExerciseFieldType.PlanWaitingTimeOnWay, SCExerciseFieldType.InstalmentPlanLoadTotalWork, SCExerciseFieldType.InstalmentPlanLoadX1, SCExerciseFieldType.InstalmentPlanLoadX2, SCExerciseFieldType.InstalmentPlanLoadX3, SCExerciseFieldType.InstalmentPlanLoadReps, SCExerciseFieldType.InstalmentManualLoadTotalWork, SCExerciseFieldType.InstalmentManualLoadX1, SCExerciseFieldType.InstalmentManualLoadX2, SCExerciseFieldType.InstalmentManualLoadX3, SCExerciseFieldType.InstalmentManualLoadReps, SCExerciseFieldType.InstalmentTrainingLoadTotalWork, SCExerciseFieldType.InstalmentTrainingLoadX1, SCExerciseFieldType.InstalmentTrainingLoadX2, SCExerciseFieldType.InstalmentTrainingLoadX3, SCExerciseFieldType.InstalmentTrainingLoadReps, SCExerciseFieldType.CompleteExercise, SCExerciseFieldType.CommonInfo, SCExerciseFieldType.SportType, SCExerciseFieldType.Height, SCExerciseFieldType.ClimbingWay, SCExerciseFieldType.SkiTourSession, SCExerciseFieldType.ExerciseFieldIndex, SCExerciseFieldType.ClimbingRoutCategory, SCExerciseFieldType.ClimbingRoutDifficulty,
      SCExerciseFieldType.InstalmentManualSpeedTotal, SCExerciseFieldType.InstalmentManualSpeedX1, SCExerciseFieldType.InstalmentManualSpeedX2, SCExerciseFieldType.InstalmentManualSpeedX3, SCExerciseFieldType.InstalmentManualSpeedReps, SCExerciseFieldType.InstalmentPlanSpeedTotal, SCExerciseFieldType.InstalmentPlanSpeedX1, SCExerciseFieldType.InstalmentPlanSpeedX2, SCExerciseFieldType.InstalmentPlanSpeedX3, SCExerciseFieldType.InstalmentPlanSpeedReps, SCExerciseFieldType.Angle, SCExerciseFieldType.InstalmentFactSpeedTotal, SCExerciseFieldType.InstalmentFactSpeedX1, SCExerciseFieldType.InstalmentFactSpeedX2, SCExerciseFieldType.InstalmentFactSpeedX3, SCExerciseFieldType.InstalmentFactSpeedReps, SCExerciseFieldType.InstalmentPlanDistanceTotal, SCExerciseFieldType.InstalmentPlanDistanceX1, SCExerciseFieldType.InstalmentPlanDistanceX2, SCExerciseFieldType.InstalmentPlanDistanceX3, SCExerciseFieldType.InstalmentPlanDistanceReps, SCExerciseFieldType.InstalmentFactDistanceTotal, SCExerciseFieldType.InstalmentFactDistanceX1, SCExerciseFieldType.InstalmentFactDistanceX2, SCExerciseFieldType.InstalmentFactDistanceX3, SCExerciseFieldType.InstalmentFactDistanceReps, SCExerciseFieldType.InstalmentPlanTimeTotal, SCExerciseFieldType.InstalmentPlanTimeX1, SCExerciseFieldType.InstalmentPlanTimeX2, SCExerciseFieldType.InstalmentPlanTimeX3, SCExerciseFieldType.InstalmentPlanTimeReps, SCExerciseFieldType.InstalmentTrainingSpeedTotal, SCExerciseFieldType.InstalmentTrainingSpeedX1, SCExerciseFieldType.InstalmentTrainingSpeedX2, SCExerciseFieldType.InstalmentTrainingSpeedX3, SCExerciseFieldType.InstalmentTrainingSpeedReps
    };
    #region Session Element
    /// <summary>
    /// Appends to fields one row for each non-actual type in GetFieldTypes whose value in the
    /// element's record differs from that type's default; the rows carry the given exercise id and
    /// session id.
    /// </summary>
    private static void AddFields(List<SCEntitySessionExerciseField> fields, SCSessionElement element, int exerciseId, int entitySessionId) {
      // The loop covers only the types that GetFieldTypes returns; types that
      // GetSessionElementFieldIndex also maps, such as the Set loading values, are never read
      // here.
      foreach (SCExerciseFieldType fieldType2 in GetFieldTypes()) {
        // This check must come before the index lookup, because actual types such as Angle and
        // Height have no case in GetSessionElementFieldIndex, which would throw for them.
        if (!IsActualField(fieldType2)) {
          // The data type picks both the typed getter on RecordData and the matching default and
          // AddField overload below.
          FieldType type = GetDataType(fieldType2);
          // The enum value is cast to int and used as the position of the value inside
          // element.RecordData.
          SCSessionElementFieldIndex index = GetSessionElementFieldIndex(fieldType2);
          // Each case ends with continue, which goes on to the next field type; only the default
          // case leaves the loop, by throwing.
          switch (type) {
            case FieldType.Boolean:
              // A Boolean reading equal to GetDefaultBooleanValue for this type adds no row.
              AddField(exerciseId, entitySessionId, element.RecordData.GetBoolean((int)index), fieldType2, GetDefaultBooleanValue(fieldType2), fields);
              continue;
            case FieldType.Double:
              // A Double reading is stored only when it differs from GetDefaultDoubleValue, so an
              // unchanged value leaves no row behind.
              AddField(exerciseId, entitySessionId, element.RecordData.GetDouble((int)index), fieldType2, GetDefaultDoubleValue(fieldType2), fields);
              continue;
            case FieldType.Int32:
              // An Int32 reading is compared with GetDefaultIntegerValue in the same way.
              AddField(exerciseId, entitySessionId, element.RecordData.GetInt32((int)index), fieldType2, GetDefaultIntegerValue(fieldType2), fields);
              continue;
            case FieldType.String:
              // String readings use GetDefaultStringValue, which throws for any type it does not
              // list, so a string-typed field that is missing there stops the whole loop.
              AddField(exerciseId, entitySessionId, element.RecordData.GetString((int)index), fieldType2, GetDefaultStringValue(fieldType2), fields);
              continue;
            // A data type outside the four handled kinds throws; rows already added to fields for
            // earlier types stay in the list.
            default: throw new ArgumentOutOfRangeException("dataType", "Unexpected DataType=" + type.ToString());
          }
        }
      }
    }
    /// <summary>
    /// Maps an exercise field type to its slot in the session element record. Every non-actual type
    /// in GetFieldTypes has a case here, plus the Set loading values.
    /// </summary>
    public static SCSessionElementFieldIndex GetSessionElementFieldIndex(SCExerciseFieldType fieldType) {
      SCSessionElementFieldIndex index;
      // Each case maps to the slot of the same name, for example InstalmentPlanTimeX2 maps to
      // fldInstalmentPlanTimeX2.
      switch (fieldType) {
        case SCExerciseFieldType.MaxRecurrenceCount: index = SCSessionElementFieldIndex.fldMaxRecurrenceCount; break;
        case SCExerciseFieldType.SkiTourSession: index = SCSessionElementFieldIndex.fldSkiTourSession; break;
        case SCExerciseFieldType.ClimbingRoutCategory: index = SCSessionElementFieldIndex.fldClimbingRoutCategory; break;
        case SCExerciseFieldType.ClimbingRoutDifficulty: index = SCSessionElementFieldIndex.fldClimbingRoutDifficulty; break;
        case SCExerciseFieldType.ClimbingWay: index = SCSessionElementFieldIndex.fldClimbingWay; break;
        case SCExerciseFieldType.SportType: index = SCSessionElementFieldIndex.fldSportType; break;
        case SCExerciseFieldType.FactRBHSum: index = SCSessionElementFieldIndex.fldFactRBHSum; break;
        case SCExerciseFieldType.PlanRBHSum: index = SCSessionElementFieldIndex.fldPlanRBHSum; break;
        case SCExerciseFieldType.FactLBHSum: index = SCSessionElementFieldIndex.fldFactLBHSum; break;
        case SCExerciseFieldType.PlanLBHSum: index = SCSessionElementFieldIndex.fldPlanLBHSum; break;
        case SCExerciseFieldType.ExerciseFieldIndex: index = SCSessionElementFieldIndex.fldExerciseFieldIndex; break;
        case SCExerciseFieldType.CompleteExercise: index = SCSessionElementFieldIndex.fldCompleteExercise; break;
        case SCExerciseFieldType.CommonInfo: index = SCSessionElementFieldIndex.fldCommonInfo; break;
        case SCExerciseFieldType.FactWorkTimePerRecurrence: index = SCSessionElementFieldIndex.fldFactWorkTimePerRecurrence; break;
        case SCExerciseFieldType.FactWorkTimeOnWay: index = SCSessionElementFieldIndex.fldFactWorkTimeOnWay; break;
        case SCExerciseFieldType.FactWaitingTimeOnWay: index = SCSessionElementFieldIndex.fldFactWaitingTimeOnWay; break;
        case SCExerciseFieldType.PlanWorkTimePerRecurrence: index = SCSessionElementFieldIndex.fldPlanWorkTimePerRecurrence; break;
        case SCExerciseFieldType.PlanWorkTimeOnWay: index = SCSessionElementFieldIndex.fldPlanWorkTimeOnWay; break;
        case SCExerciseFieldType.PlanWaitingTimeOnWay: index = SCSessionElementFieldIndex.fldPlanWaitingTimeOnWay; break;
        case SCExerciseFieldType.InstalmentFactLoadTotalWork: index = SCSessionElementFieldIndex.fldInstalmentFactLoadTotalWork; break;
        case SCExerciseFieldType.InstalmentFactLoadX1: index = SCSessionElementFieldIndex.fldInstalmentFactLoadX1; break;
        case SCExerciseFieldType.InstalmentFactLoadX2: index = SCSessionElementFieldIndex.fldInstalmentFactLoadX2; break;
        case SCExerciseFieldType.InstalmentFactLoadX3: index = SCSessionElementFieldIndex.fldInstalmentFactLoadX3; break;
        case SCExerciseFieldType.InstalmentFactLoadReps: index = SCSessionElementFieldIndex.fldInstalmentFactLoadReps; break;
        case SCExerciseFieldType.InstalmentPlanLoadTotalWork: index = SCSessionElementFieldIndex.fldInstalmentPlanLoadTotalWork; break;
        case SCExerciseFieldType.InstalmentPlanLoadX1: index = SCSessionElementFieldIndex.fldInstalmentPlanLoadX1; break;
        case SCExerciseFieldType.InstalmentPlanLoadX2: index = SCSessionElementFieldIndex.fldInstalmentPlanLoadX2; break;
        case SCExerciseFieldType.InstalmentPlanLoadX3: index = SCSessionElementFieldIndex.fldInstalmentPlanLoadX3; break;
        case SCExerciseFieldType.InstalmentPlanLoadReps: index = SCSessionElementFieldIndex.fldInstalmentPlanLoadReps; break;
        case SCExerciseFieldType.InstalmentPlanSpeedTotal: index = SCSessionElementFieldIndex.fldInstalmentPlanSpeedTotal; break;
        case SCExerciseFieldType.InstalmentPlanSpeedX1: index = SCSessionElementFieldIndex.fldInstalmentPlanSpeedX1; break;
        case SCExerciseFieldType.InstalmentPlanSpeedX2: index = SCSessionElementFieldIndex.fldInstalmentPlanSpeedX2; break;
        case SCExerciseFieldType.InstalmentPlanSpeedX3: index = SCSessionElementFieldIndex.fldInstalmentPlanSpeedX3; break;
        case SCExerciseFieldType.InstalmentPlanSpeedReps: index = SCSessionElementFieldIndex.fldInstalmentPlanSpeedReps; break;
        case SCExerciseFieldType.InstalmentFactSpeedTotal: index = SCSessionElementFieldIndex.fldInstalmentFactSpeedTotal; break;
        case SCExerciseFieldType.InstalmentFactSpeedX1: index = SCSessionElementFieldIndex.fldInstalmentFactSpeedX1; break;
        case SCExerciseFieldType.InstalmentFactSpeedX2: index = SCSessionElementFieldIndex.fldInstalmentFactSpeedX2; break;
        case SCExerciseFieldType.InstalmentFactSpeedX3: index = SCSessionElementFieldIndex.fldInstalmentFactSpeedX3; break;
        case SCExerciseFieldType.InstalmentFactSpeedReps: index = SCSessionElementFieldIndex.fldInstalmentFactSpeedReps; break;
        case SCExerciseFieldType.InstalmentPlanDistanceTotal: index = SCSessionElementFieldIndex.fldInstalmentPlanDistanceTotal; break;
        case SCExerciseFieldType.InstalmentPlanDistanceX1: index = SCSessionElementFieldIndex.fldInstalmentPlanDistanceX1; break;
        case SCExerciseFieldType.InstalmentPlanDistanceX2: index = SCSessionElementFieldIndex.fldInstalmentPlanDistanceX2; break;
        case SCExerciseFieldType.InstalmentPlanDistanceX3: index = SCSessionElementFieldIndex.fldInstalmentPlanDistanceX3; break;
        case SCExerciseFieldType.InstalmentPlanDistanceReps: index = SCSessionElementFieldIndex.fldInstalmentPlanDistanceReps; break;
        case SCExerciseFieldType.InstalmentFactDistanceTotal: index = SCSessionElementFieldIndex.fldInstalmentFactDistanceTotal; break;
        case SCExerciseFieldType.InstalmentFactDistanceX1: index = SCSessionElementFieldIndex.fldInstalmentFactDistanceX1; break;
        case SCExerciseFieldType.InstalmentFactDistanceX2: index = SCSessionElementFieldIndex.fldInstalmentFactDistanceX2; break;
        case SCExerciseFieldType.InstalmentFactDistanceX3: index = SCSessionElementFieldIndex.fldInstalmentFactDistanceX3; break;
        case SCExerciseFieldType.InstalmentFactDistanceReps: index = SCSessionElementFieldIndex.fldInstalmentFactDistanceReps; break;
        case SCExerciseFieldType.InstalmentPlanTimeTotal: index = SCSessionElementFieldIndex.fldInstalmentPlanTimeTotal; break;
        case SCExerciseFieldType.InstalmentPlanTimeX1: index = SCSessionElementFieldIndex.fldInstalmentPlanTimeX1; break;
        case SCExerciseFieldType.InstalmentPlanTimeX2: index = SCSessionElementFieldIndex.fldInstalmentPlanTimeX2; break;
        case SCExerciseFieldType.InstalmentPlanTimeX3: index = SCSessionElementFieldIndex.fldInstalmentPlanTimeX3; break;
        case SCExerciseFieldType.InstalmentPlanTimeReps: index = SCSessionElementFieldIndex.fldInstalmentPlanTimeReps; break;
        // The 1RM loading template values that ApplyLoadingValues reads from the element.
        case SCExerciseFieldType.Set1555555: index = SCSessionElementFieldIndex.fldSet1555555; break;
        case SCExerciseFieldType.Set2555555: index = SCSessionElementFieldIndex.fldSet2555555; break;
        case SCExerciseFieldType.Set3555555: index = SCSessionElementFieldIndex.fldSet3555555; break;
        case SCExerciseFieldType.Set4555555: index = SCSessionElementFieldIndex.fldSet4555555; break;
        case SCExerciseFieldType.Set5555555: index = SCSessionElementFieldIndex.fldSet5555555; break;
        case SCExerciseFieldType.Set1LoadingWeight: index = SCSessionElementFieldIndex.fldSet1LoadingWeight; break;
        case SCExerciseFieldType.Set2LoadingWeight: index = SCSessionElementFieldIndex.fldSet2LoadingWeight; break;
        case SCExerciseFieldType.Set3LoadingWeight: index = SCSessionElementFieldIndex.fldSet3LoadingWeight; break;
        case SCExerciseFieldType.Set4LoadingWeight: index = SCSessionElementFieldIndex.fldSet4LoadingWeight; break;
        case SCExerciseFieldType.Set5LoadingWeight: index = SCSessionElementFieldIndex.fldSet5LoadingWeight; break;
        case SCExerciseFieldType.Set1LoadingWeightLIAmount: index = SCSessionElementFieldIndex.fldSet1LoadingWeightLIAmount; break;
        case SCExerciseFieldType.Set2LoadingWeightLIAmount: index = SCSessionElementFieldIndex.fldSet2LoadingWeightLIAmount; break;
        case SCExerciseFieldType.Set3LoadingWeightLIAmount: index = SCSessionElementFieldIndex.fldSet3LoadingWeightLIAmount; break;
        case SCExerciseFieldType.Set4LoadingWeightLIAmount: index = SCSessionElementFieldIndex.fldSet4LoadingWeightLIAmount; break;
        case SCExerciseFieldType.Set5LoadingWeightLIAmount: index = SCSessionElementFieldIndex.fldSet5LoadingWeightLIAmount; break;
        // Actual types and any unmapped type throw here; callers such as AddFields filter with
        // IsActualField first so they never reach this case.
        default: throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType=" + fieldType.ToString());
      }
      // The result is only reached through a matching case, because the default case throws, so
      // the variable is always assigned.
      return index;
    }
    #endregion

    /// <summary>
    /// Marks the field types that AddFields leaves out of the rows it builds from a session
    /// element.
    /// </summary>
    public static bool IsActualField(SCExerciseFieldType fieldType) {
      bool flag1 = false;
      switch (fieldType) {
        // These are Angle, Height and the five-field groups for manual speed, manual load,
        // training speed and training load.
        case SCExerciseFieldType.Angle: case SCExerciseFieldType.Height: case SCExerciseFieldType.InstalmentManualSpeedTotal: case SCExerciseFieldType.InstalmentManualSpeedX1: case SCExerciseFieldType.InstalmentManualSpeedX2: case SCExerciseFieldType.InstalmentManualSpeedX3: case SCExerciseFieldType.InstalmentManualSpeedReps: case SCExerciseFieldType.InstalmentManualLoadTotalWork: case SCExerciseFieldType.InstalmentManualLoadX1: case SCExerciseFieldType.InstalmentManualLoadX2: case SCExerciseFieldType.InstalmentManualLoadX3: case SCExerciseFieldType.InstalmentManualLoadReps: case SCExerciseFieldType.InstalmentTrainingSpeedTotal: case SCExerciseFieldType.InstalmentTrainingSpeedX1: case SCExerciseFieldType.InstalmentTrainingSpeedX2: case SCExerciseFieldType.InstalmentTrainingSpeedX3: case SCExerciseFieldType.InstalmentTrainingSpeedReps: case SCExerciseFieldType.InstalmentTrainingLoadTotalWork: case SCExerciseFieldType.InstalmentTrainingLoadX1: case SCExerciseFieldType.InstalmentTrainingLoadX2: case SCExerciseFieldType.InstalmentTrainingLoadX3: case SCExerciseFieldType.InstalmentTrainingLoadReps: flag1 = true; break;
        // Any other value, including one outside the listed cases, gives false; unlike the other
        // switches in this class, this one never throws.
        default: flag1 = false; break;
      }
      return flag1;
    }
    /// <summary>
    /// Builds a row for a text value: it sets only StringValue, and leaves the other value
    /// properties as a new row has them.
    /// </summary>
    private static SCEntitySessionExerciseField GetExerciseField(int exerciseId, int entitySessionId, SCExerciseFieldType type, string value) {
      return new SCEntitySessionExerciseField { EntitySessionExerciseId = exerciseId, EntitySessionId = entitySessionId, ExerciseFieldId = type, StringValue = value };
    }
    /// <summary>
    /// Boolean variant that sets only BooleanValue; the AddField overloads reach each variant
    /// through overload resolution on the type of the value.
    /// </summary>
    private static SCEntitySessionExerciseField GetExerciseField(int exerciseId, int entitySessionId, SCExerciseFieldType type, bool value) {
      return new SCEntitySessionExerciseField { EntitySessionExerciseId = exerciseId, EntitySessionId = entitySessionId, ExerciseFieldId = type, BooleanValue = value };
    }
    /// <summary>
    /// Integer variant that sets only IntegerValue.
    /// </summary>
    private static SCEntitySessionExerciseField GetExerciseField(int exerciseId, int entitySessionId, SCExerciseFieldType type, int value) {
      return new SCEntitySessionExerciseField { EntitySessionExerciseId = exerciseId, EntitySessionId = entitySessionId, ExerciseFieldId = type, IntegerValue = value };
    }
    /// <summary>
    /// Double variant that sets only FloatValue.
    /// </summary>
    private static SCEntitySessionExerciseField GetExerciseField(int exerciseId, int entitySessionId, SCExerciseFieldType type, double value) {
      return new SCEntitySessionExerciseField { EntitySessionExerciseId = exerciseId, EntitySessionId = entitySessionId, ExerciseFieldId = type, FloatValue = value };
    }
    /// <summary>
    /// An element counts as complete when GetActualSets reports at least one set; with
    /// useCompleteFlag, GetIsComplete can also mark it complete.
    /// </summary>
    public static bool IsSessionElementComplete(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool useCompleteFlag) {
      // For example, 2 actual sets give true whatever the flag says.
      bool flag = GetActualSets(fields) > 0;
      // GetIsComplete is called only when useCompleteFlag is true, so with 0 sets and the flag off
      // the result stays false even if a completion value is stored.
      if (useCompleteFlag) flag |= GetIsComplete(fields);
      return flag;
    }
    /// <summary>
    /// Appends a row only when the value differs from its default, so a missing row stands for the
    /// default value. For example, 0.0 against a default of 0.0 adds nothing, while 2.5 adds one
    /// row.
    /// </summary>
    public static void AddField(int exerciseId, int entitySessionId, double value, SCExerciseFieldType type, double defaultValue, IList<SCEntitySessionExerciseField> fields) {
      // With the double != operator, a NaN value never equals anything, itself included, so NaN
      // always adds a row.
      if (value != defaultValue) {
        SCEntitySessionExerciseField field2 = GetExerciseField(exerciseId, entitySessionId, type, value);
        fields.Add(field2);
      }
    }
    /// <summary>
    /// Text variant of the default check; with GetDefaultStringValue supplying string.Empty, an
    /// empty reading adds nothing.
    /// </summary>
    public static void AddField(int exerciseId, int entitySessionId, string value, SCExerciseFieldType type, string defaultValue, IList<SCEntitySessionExerciseField> fields) {
      // String != compares contents, so "" against "" is equal and skipped, but a null reading
      // differs from "" and adds a row whose StringValue is null.
      if (value != defaultValue) {
        SCEntitySessionExerciseField field2 = GetExerciseField(exerciseId, entitySessionId, type, value);
        fields.Add(field2);
      }
    }
    /// <summary>
    /// Boolean variant; a reading equal to the default is skipped, the opposite value adds a row.
    /// </summary>
    public static void AddField(int exerciseId, int entitySessionId, bool value, SCExerciseFieldType type, bool defaultValue, IList<SCEntitySessionExerciseField> fields) {
      if (value != defaultValue) {
        SCEntitySessionExerciseField field2 = GetExerciseField(exerciseId, entitySessionId, type, value);
        fields.Add(field2);
      }
    }
    /// <summary>
    /// Integer variant; for example, 3 against a default of 0 adds a row with IntegerValue 3.
    /// </summary>
    public static void AddField(int exerciseId, int entitySessionId, int value, SCExerciseFieldType type, int defaultValue, IList<SCEntitySessionExerciseField> fields) {
      if (value != defaultValue) {
        SCEntitySessionExerciseField field2 = GetExerciseField(exerciseId, entitySessionId, type, value);
        fields.Add(field2);
      }
    }

    /// <summary>
    /// Keys the rows by ExerciseFieldId for lookup by field type. LINQ's ToDictionary throws if two
    /// rows share a field type, and throws on a null sequence.
    /// </summary>
    internal static Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> GetFieldDictionary(IEnumerable<SCEntitySessionExerciseField> fieldsForEntitySession) => fieldsForEntitySession.ToDictionary(x => x.ExerciseFieldId);
  }
}

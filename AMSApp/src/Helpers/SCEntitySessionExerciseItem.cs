/*
 * Wraps one exercise entry of a person's session for data binding. Most read-only properties
 * format text by passing a column sort key to SCHelper.GetExerciseText, and the setters write back
 * through CommonSC setters into both Element and the Fields dictionary. Element and Fields must be
 * set before any of these members are used, since their getters and setters dereference them.
 * Setting Exercise rewrites the linked exercise id in the field and in Element.ExerciseId, then
 * notifies ExerciseLink. Only Name and Exercise raise change notifications.
 */
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace AMSApp.Helpers
{
  public class SCEntitySessionExerciseItem : INotifyPropertyChanged
  {
    private SiteParametersContext _store;

    public SCPersonSession PersonSession { get; set; }
    public SCEntitySessionExercise Element { get; set; }
    public Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> Fields { get; set; }
    private SCExerciseItem _exercise;
    /// <summary>
    /// The setter rewrites the link even when the value is unchanged. A null exercise stores
    /// FP.UnknownId in the ExerciseLinkId field and in Element.ExerciseId; otherwise both get the
    /// linked exercise's ExerciseId. It notifies ExerciseLink, not Exercise.
    /// </summary>
    public SCExerciseItem Exercise
    {
      get { return _exercise; }
      set
      {
        if (value != _exercise)
        {
          _exercise = value;
        }
        if (_exercise == null)
        {
          CommonSC.SetIntegerValue(Element, Fields, FP.UnknownId, SCExerciseFieldType.ExerciseLinkId);
          Element.ExerciseId = FP.UnknownId;

        }
        else
        {
          CommonSC.SetIntegerValue(Element, Fields, _exercise.Exercise.ExerciseId, SCExerciseFieldType.ExerciseLinkId);
          Element.ExerciseId = _exercise.Exercise.ExerciseId;
        }
        OnPropertyChanged(nameof(ExerciseLink));
      }
    }
    public SCType Type { get; set; }

    /// <summary>
    /// The exercise is assigned to the backing field, bypassing the Exercise setter, so
    /// construction neither rewrites Element or Fields nor raises an event.
    /// </summary>
    public SCEntitySessionExerciseItem(SCPersonSession personSession,
                                       SCEntitySessionExercise element,
                                       Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
                                       SiteParametersContext store,
                                       SCExerciseItem exercise,
                                       SCType scType)
    {
      Type = scType;
      _exercise = exercise;
      _store = store;
      Fields = fields;
      PersonSession = personSession;
      Element = element;
    }

    /// <summary>
    /// Comes from the owning session, so it can only change through PersonSession.
    /// </summary>
    public DateTime Date
    {
      get { return PersonSession.DateSession; }
    }

    public string Name
    {
      get { return Element.Name; }
      set
      {
        Element.Name = value;
        OnPropertyChanged(nameof(Name));
      }
    }

    /// <summary>
    /// Reads through GetSuperSetText but writes the SuperSetText field, and raises no notification.
    /// </summary>
    public string SuperSet
    {
      get { return CommonSC.GetSuperSetText(Fields); }
      set { CommonSC.SetStringValue(Element, Fields, value, SCExerciseFieldType.SuperSetText); }
    }

    public int Sets
    {
      get { return CommonSC.GetSets(Fields); }
    }

    /// <summary>
    /// The getter reads by the CustomColumn sort key, while the setter writes the Intensity field
    /// type.
    /// </summary>
    public string CustomColumn
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.CustomColumn, null); }
      set { CommonSC.SetStringValue(Element, Fields, value, SCExerciseFieldType.Intensity); }
    }

    public string RecoveryTime
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.RecoveryTime, null); }
      set { SetRecoveryTimeByText(Element, Fields, value); }
    }

    public static void SetRecoveryTimeText(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value)
    {
      CommonSC.SetStringValue(element, fields, value, SCExerciseFieldType.RecoveryTimeText);
    }
    public static void SetRecoveryTime(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int value)
    {
      CommonSC.SetIntegerValue(element, fields, value, SCExerciseFieldType.RecoveryTime);
    }
    /// <summary>
    /// Text that parses as an invariant integer is stored as the number and the text is cleared:
    /// "90" gives RecoveryTime 90 and text "". Otherwise TryParse leaves timeValue at 0, so "1:30"
    /// gives RecoveryTime 0 and keeps "1:30" as text.
    /// </summary>
    public static void SetRecoveryTimeByText(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, string value)
    {
      int timeValue;
      if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out timeValue))
      {
        value = string.Empty;
      }

      SetRecoveryTime(element, fields, timeValue);
      SetRecoveryTimeText(element, fields, value);
    }
    public string Reps
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Reps, null); }
    }

    public string Load
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Weight, null); }
    }

    public string Tempo
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Tempo, null); }
      set { CommonSC.SetStringValue(Element, Fields, value, SCExerciseFieldType.Tempo); }
    }

    public string Distance
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Distance, null); }
    }

    /// <summary>
    /// Empty when no exercise is linked or its Text is null.
    /// </summary>
    public string ExerciseLink
    {
      get { return _exercise?.Text ?? string.Empty; }
    }

    public string Time
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Time, null); }
    }

    public string Url
    {
      get { return CommonSC.GetUrl(Fields); }
      set { CommonSC.SetUrl(Element, Fields, value); }
    }

    /// <summary>
    /// Replaces each line feed with the platform newline, so "a\nb" becomes "a\r\nb" on Windows.
    /// </summary>
    public string DescriptionWithNewlines
    {
      get { return CommonSC.GetDescription(Fields).Replace("\n", Environment.NewLine); }
    }
    public string Description
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.Description, null); }
      set { CommonSC.SetStringValue(Element, Fields, value, SCExerciseFieldType.Description); }
    }

    public string ActualReps
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.ActualReps, null); }
    }

    public string ActualWeight
    {
      get { return SCHelper.GetExerciseText(Element, Fields, CommonSC.SessionColumnSortKey.ActualWeight, null); }
    }

    /// <summary>
    /// Uses ExerciseHelper.GetActualText rather than SCHelper, unlike the other Actual columns.
    /// </summary>
    public string ActualSets
    {
      get { return ExerciseHelper.GetActualText(CommonSC.SessionColumnSortKey.ActualSets, Fields); }
    }


    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The handler is copied to a local before invoking. CallerMemberName fills the name when the
    /// caller omits it.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}

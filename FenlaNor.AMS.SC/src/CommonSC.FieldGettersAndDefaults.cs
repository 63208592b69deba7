/*
 * Gives typed access to a per-exercise field dictionary keyed by SCExerciseFieldType, and holds
 * the tables that say how each field kind is stored and what its starting value is. Each Get*
 * reader passes the caller's dictionary and one fixed kind to a typed helper of CommonSC
 * (GetStringValue, GetIntegerValue, GetDoubleValue or GetBooleanValue), so the helper chosen must
 * match the kind's entry in GetDataType. GetDataType assigns every listed kind to exactly one of
 * String, Int32, Boolean or Double. The GetDefault*Value methods each answer only for kinds of
 * their own type and throw ArgumentOutOfRangeException for the rest. Everything here is static and
 * holds no state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.SC
{
    public static partial class CommonSC
    {
        /// <summary>
        /// Reads the Time1Text entry as a string by handing the dictionary and this fixed kind to
        /// GetStringValue; GetDataType files Time1Text under String, so this reader matches the
        /// kind's declared storage type.
        /// </summary>
        public static string GetTime1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Time1Text);
        }

        /// <summary>
        /// ExerciseLinkId is read as an integer, in line with its Int32 entry in GetDataType; its
        /// default from GetDefaultIntegerValue is FP.UnknownId rather than the 0 that the other
        /// integer kinds there get.
        /// </summary>
        public static int GetExerciseLinkId(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ExerciseLinkId);
        }
        /// <summary>
        /// Time5 down to Time1 are read as doubles and sit in the Doubles group of GetDataType; the
        /// five readers differ only in the key they pass to GetDoubleValue, so a further slot would
        /// need its own enum kind, a case in GetDataType and GetDefaultDoubleValue, and a reader
        /// like these.
        /// </summary>
        public static double GetTime5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Time5);
        }
        public static double GetTime4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Time4);
        }
        public static double GetTime3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Time3);
        }
        public static double GetTime2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Time2);
        }
        /// <summary>
        /// Time1 and Time1Text are two separate keys in the dictionary, so a value stored under one
        /// is never returned by the reader of the other.
        /// </summary>
        public static double GetTime1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Time1);
        }

        /// <summary>
        /// Loading5 down to Loading1 are double kinds whose default in GetDefaultDoubleValue is 0d;
        /// the slot number in the method name is the only thing that tells the five readers apart.
        /// </summary>
        public static double GetLoading5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Loading5);
        }
        public static double GetLoading4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Loading4);
        }
        public static double GetLoading3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Loading3);
        }
        public static double GetLoading2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Loading2);
        }
        public static double GetLoading1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Loading1);
        }

        /// <summary>
        /// IsComplete is one of only two Boolean kinds in GetDataType, and GetDefaultBooleanValue
        /// gives it false; the reader goes through GetBooleanValue to match that type.
        /// </summary>
        public static bool GetIsComplete(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetBooleanValue(fields, SCExerciseFieldType.IsComplete);
        }

        /// <summary>
        /// The Distance slots are doubles like the Time and Loading slots and share their 0d
        /// default; each reader looks up exactly one slot.
        /// </summary>
        public static double GetDistance5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Distance5);
        }
        public static double GetDistance4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Distance4);
        }
        public static double GetDistance3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Distance3);
        }
        public static double GetDistance2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Distance2);
        }
        public static double GetDistance1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.Distance1);
        }

        /// <summary>
        /// RecoveryTime is stored as Int32 and has a text twin, RecoveryTimeText, read by the next
        /// method as a string; the two are separate keys, so a caller who wants both makes two
        /// lookups.
        /// </summary>
        public static int GetRecoveryTime(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.RecoveryTime);
        }

        public static string GetRecoveryTimeText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.RecoveryTimeText);
        }

        /// <summary>
        /// Reps5Text down to Reps1Text are String kinds and are separate keys from the integer
        /// Reps1 to Reps5 read below, so a rep count and its text can hold different values.
        /// </summary>
        public static string GetReps5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Reps5Text);
        }
        public static string GetReps4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Reps4Text);
        }
        public static string GetReps3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Reps3Text);
        }
        public static string GetReps2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Reps2Text);
        }
        public static string GetReps1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Reps1Text);
        }

        /// <summary>
        /// The Reps slots are Int32 kinds; GetDefaultIntegerValue returns 0 for each of them.
        /// </summary>
        public static int GetReps5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Reps5);
        }
        public static int GetReps4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Reps4);
        }
        public static int GetReps3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Reps3);
        }
        public static int GetReps2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Reps2);
        }
        public static int GetReps1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Reps1);
        }

        /// <summary>
        /// Url and Description below are plain String kinds read through GetStringValue, with no
        /// parsing of their content here.
        /// </summary>
        public static string GetUrl(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Url);
        }

        public static string GetDescription(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Description);
        }

        /// <summary>
        /// ActualLoad5 down to ActualLoad1 are doubles defaulting to 0d; their text counterparts
        /// ActualLoad1Text to ActualLoad5Text are separate String keys read further down.
        /// </summary>
        public static double GetActualLoad5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad5);
        }
        public static double GetActualLoad4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad4);
        }
        public static double GetActualLoad3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad3);
        }
        public static double GetActualLoad2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad2);
        }
        public static double GetActualLoad1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetDoubleValue(fields, SCExerciseFieldType.ActualLoad1);
        }

        /// <summary>
        /// SuperSetText, Tempo and Intensity are all read as strings, matching their entries in the
        /// String group of GetDataType.
        /// </summary>
        public static string GetSuperSetText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.SuperSetText);
        }

        public static string GetTempo(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Tempo);
        }

        public static string GetIntensity(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.Intensity);
        }

        /// <summary>
        /// ActualSets and Sets are separate Int32 keys, and each has 0 as its default in
        /// GetDefaultIntegerValue.
        /// </summary>
        public static int GetActualSets(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualSets);
        }
        public static int GetSets(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.Sets);
        }

        /// <summary>
        /// ActualReps5 down to ActualReps1 are Int32 kinds with a default of 0, kept apart from the
        /// ActualReps*Text string keys below.
        /// </summary>
        public static int GetActualReps5(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualReps5);
        }
        public static int GetActualReps4(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualReps4);
        }
        public static int GetActualReps3(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualReps3);
        }
        public static int GetActualReps2(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualReps2);
        }
        public static int GetActualReps1(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetIntegerValue(fields, SCExerciseFieldType.ActualReps1);
        }

        /// <summary>
        /// The ActualReps*Text readers return strings and never consult the integer ActualReps
        /// slots of the same number.
        /// </summary>
        public static string GetActualReps1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualReps1Text);
        }
        public static string GetActualReps2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualReps2Text);
        }
        public static string GetActualReps3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualReps3Text);
        }
        public static string GetActualReps4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualReps4Text);
        }
        public static string GetActualReps5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualReps5Text);
        }

        /// <summary>
        /// The ActualLoad*Text readers return strings and are independent of the double ActualLoad
        /// slots of the same number.
        /// </summary>
        public static string GetActualLoad1Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualLoad1Text);
        }
        public static string GetActualLoad2Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualLoad2Text);
        }
        public static string GetActualLoad3Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualLoad3Text);
        }
        public static string GetActualLoad4Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualLoad4Text);
        }
        public static string GetActualLoad5Text(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            return GetStringValue(fields, SCExerciseFieldType.ActualLoad5Text);
        }

        /// <summary>
        /// Looks up key and returns its stored value, or defaultValue when the key is absent.
        /// Example: with a dictionary holding {Sets: 3} and defaultValue 0, key Sets gives 3 and
        /// key Reps1 gives 0. A key that is present but holds null or zero returns that stored
        /// value, not defaultValue. A null key makes Dictionary.TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static T GetValue<T,K>(Dictionary<K, T> dictionary, K key, T defaultValue)
        {
            T value;
            // TryGetValue does the presence check and the read in one lookup; on a miss it leaves
            // value at default(T), which is replaced by defaultValue in the return.
            if (!dictionary.TryGetValue(key, out value))
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Builds a new list on every call and lets AddFields fill it from the session element,
        /// passing element, exerciseId and entitySessionId through unchanged; the caller owns the
        /// returned list, and its contents and count are whatever AddFields adds.
        /// </summary>
        public static IList<SCEntitySessionExerciseField> ToFields(SCSessionElement element, int exerciseId, int entitySessionId)
        {
            var fields = new List<SCEntitySessionExerciseField>();
            AddFields(fields, element, exerciseId, entitySessionId);
            return fields;
        }

        /// <summary>
        /// Maps a field kind to the storage type its value uses. Example: Reps3 gives Int32,
        /// Reps3Text gives String, Angle gives Double and SkiTourSession gives Boolean. Unknown and
        /// any kind missing from every group throw ArgumentOutOfRangeException, so callers that
        /// store or read values by type must not pass them here.
        /// </summary>
        public static FieldType GetDataType(SCExerciseFieldType fieldType)
        {
            // Cases are stacked so that each group ends in a single return; C# rejects a duplicate
            // case label, so a kind can never appear in two groups and always has exactly one
            // type.
            switch (fieldType)
            {
                #region Text
                // This group holds more than the *Text kinds: MaxRecurrenceCount, the RBH and LBH
                // sums, the work and waiting times and every Instalment Load kind are also stored
                // as strings, so go by this table and not by the name when reading them.
                case SCExerciseFieldType.Description:
                case SCExerciseFieldType.RecoveryTimeText:
                case SCExerciseFieldType.Tempo:
                case SCExerciseFieldType.Intensity:
                case SCExerciseFieldType.SuperSetText:
                case SCExerciseFieldType.Reps1Text:
                case SCExerciseFieldType.Reps2Text:
                case SCExerciseFieldType.Reps3Text:
                case SCExerciseFieldType.Reps4Text:
                case SCExerciseFieldType.Reps5Text:
                case SCExerciseFieldType.Load1Text:
                case SCExerciseFieldType.Load2Text:
                case SCExerciseFieldType.Load3Text:
                case SCExerciseFieldType.Load4Text:
                case SCExerciseFieldType.Load5Text:
                case SCExerciseFieldType.Time1Text:
                case SCExerciseFieldType.Time2Text:
                case SCExerciseFieldType.Time3Text:
                case SCExerciseFieldType.Time4Text:
                case SCExerciseFieldType.Time5Text:
                case SCExerciseFieldType.Distance1Text:
                case SCExerciseFieldType.Distance2Text:
                case SCExerciseFieldType.Distance3Text:
                case SCExerciseFieldType.Distance4Text:
                case SCExerciseFieldType.Distance5Text:
                case SCExerciseFieldType.Url:
                case SCExerciseFieldType.ActualLoad1Text:
                case SCExerciseFieldType.ActualLoad2Text:
                case SCExerciseFieldType.ActualLoad3Text:
                case SCExerciseFieldType.ActualLoad4Text:
                case SCExerciseFieldType.ActualLoad5Text:
                case SCExerciseFieldType.ActualReps1Text:
                case SCExerciseFieldType.ActualReps2Text:
                case SCExerciseFieldType.ActualReps3Text:
                case SCExerciseFieldType.ActualReps4Text:
                case SCExerciseFieldType.ActualReps5Text:
                case SCExerciseFieldType.MaxRecurrenceCount:
                case SCExerciseFieldType.ClimbingRoutCategory:
                case SCExerciseFieldType.ClimbingRoutDifficulty:
                case SCExerciseFieldType.SportType:
                case SCExerciseFieldType.FactRBHSum:
                case SCExerciseFieldType.PlanRBHSum:
                case SCExerciseFieldType.FactLBHSum:
                case SCExerciseFieldType.PlanLBHSum:
                case SCExerciseFieldType.CompleteExercise:
                case SCExerciseFieldType.CommonInfo:
                case SCExerciseFieldType.FactWorkTimePerRecurrence:
                case SCExerciseFieldType.FactWorkTimeOnWay:
                case SCExerciseFieldType.FactWaitingTimeOnWay:
                case SCExerciseFieldType.PlanWorkTimePerRecurrence:
                case SCExerciseFieldType.PlanWorkTimeOnWay:
                case SCExerciseFieldType.PlanWaitingTimeOnWay:
                // The Instalment Load kinds are strings while the Instalment Speed, Distance and
                // Time kinds further down are doubles, so the measure in the name decides the
                // type.
                case SCExerciseFieldType.InstalmentFactLoadTotalWork:
                case SCExerciseFieldType.InstalmentFactLoadX1:
                case SCExerciseFieldType.InstalmentFactLoadX2:
                case SCExerciseFieldType.InstalmentFactLoadX3:
                case SCExerciseFieldType.InstalmentFactLoadReps:
                case SCExerciseFieldType.InstalmentPlanLoadTotalWork:
                case SCExerciseFieldType.InstalmentPlanLoadX1:
                case SCExerciseFieldType.InstalmentPlanLoadX2:
                case SCExerciseFieldType.InstalmentPlanLoadX3:
                case SCExerciseFieldType.InstalmentPlanLoadReps:
                case SCExerciseFieldType.InstalmentManualLoadTotalWork:
                case SCExerciseFieldType.InstalmentManualLoadX1:
                case SCExerciseFieldType.InstalmentManualLoadX2:
                case SCExerciseFieldType.InstalmentManualLoadX3:
                case SCExerciseFieldType.InstalmentManualLoadReps:
                case SCExerciseFieldType.InstalmentTrainingLoadTotalWork:
                case SCExerciseFieldType.InstalmentTrainingLoadX1:
                case SCExerciseFieldType.InstalmentTrainingLoadX2:
                case SCExerciseFieldType.InstalmentTrainingLoadX3:
                case SCExerciseFieldType.InstalmentTrainingLoadReps:
                    return FieldType.String;
                #endregion

                #region Integers
                // Every kind in this group has a case in GetDefaultIntegerValue, which is where
                // its starting value comes from.
                case SCExerciseFieldType.ActualSets:
                case SCExerciseFieldType.ExerciseLinkId:
                case SCExerciseFieldType.RecoveryTime:
                case SCExerciseFieldType.Reps1:
                case SCExerciseFieldType.Reps2:
                case SCExerciseFieldType.Reps3:
                case SCExerciseFieldType.Reps4:
                case SCExerciseFieldType.Reps5:
                case SCExerciseFieldType.Sets:
                case SCExerciseFieldType.ActualReps1:
                case SCExerciseFieldType.ActualReps2:
                case SCExerciseFieldType.ActualReps3:
                case SCExerciseFieldType.ActualReps4:
                case SCExerciseFieldType.ActualReps5:
                case SCExerciseFieldType.ClimbingWay:
                case SCExerciseFieldType.ExerciseFieldIndex:
                    return FieldType.Int32;
                #endregion

                #region Booleans
                // Exactly two kinds are Boolean, the same two that GetDefaultBooleanValue answers
                // for.
                case SCExerciseFieldType.IsComplete:
                case SCExerciseFieldType.SkiTourSession:
                    return FieldType.Boolean;
                #endregion

                #region Doubles
                // Load1 to Load5 and Loading1 to Loading5 are distinct double kinds; only the
                // Loading slots have readers among the methods above.
                case SCExerciseFieldType.Load1:
                case SCExerciseFieldType.Load2:
                case SCExerciseFieldType.Load3:
                case SCExerciseFieldType.Load4:
                case SCExerciseFieldType.Load5:
                case SCExerciseFieldType.Loading1:
                case SCExerciseFieldType.Loading2:
                case SCExerciseFieldType.Loading3:
                case SCExerciseFieldType.Loading4:
                case SCExerciseFieldType.Loading5:
                case SCExerciseFieldType.Time1:
                case SCExerciseFieldType.Time2:
                case SCExerciseFieldType.Time3:
                case SCExerciseFieldType.Time4:
                case SCExerciseFieldType.Time5:
                case SCExerciseFieldType.Distance1:
                case SCExerciseFieldType.Distance2:
                case SCExerciseFieldType.Distance3:
                case SCExerciseFieldType.Distance4:
                case SCExerciseFieldType.Distance5:
                case SCExerciseFieldType.ActualLoad1:
                case SCExerciseFieldType.ActualLoad2:
                case SCExerciseFieldType.ActualLoad3:
                case SCExerciseFieldType.ActualLoad4:
                case SCExerciseFieldType.ActualLoad5:
                case SCExerciseFieldType.InstalmentPlanSpeedTotal:
                case SCExerciseFieldType.InstalmentPlanSpeedX1:
                case SCExerciseFieldType.InstalmentPlanSpeedX2:
                case SCExerciseFieldType.InstalmentPlanSpeedX3:
                case SCExerciseFieldType.InstalmentPlanSpeedReps:
                case SCExerciseFieldType.InstalmentFactSpeedTotal:
                case SCExerciseFieldType.InstalmentFactSpeedX1:
                case SCExerciseFieldType.InstalmentFactSpeedX2:
                case SCExerciseFieldType.InstalmentFactSpeedX3:
                case SCExerciseFieldType.InstalmentFactSpeedReps:
                case SCExerciseFieldType.InstalmentPlanDistanceTotal:
                case SCExerciseFieldType.InstalmentPlanDistanceX1:
                case SCExerciseFieldType.InstalmentPlanDistanceX2:
                case SCExerciseFieldType.InstalmentPlanDistanceX3:
                case SCExerciseFieldType.InstalmentPlanDistanceReps:
                case SCExerciseFieldType.InstalmentFactDistanceTotal:
                case SCExerciseFieldType.InstalmentFactDistanceX1:
                case SCExerciseFieldType.InstalmentFactDistanceX2:
                case SCExerciseFieldType.InstalmentFactDistanceX3:
                case SCExerciseFieldType.InstalmentFactDistanceReps:
                case SCExerciseFieldType.InstalmentPlanTimeTotal:
                case SCExerciseFieldType.InstalmentPlanTimeX1:
                case SCExerciseFieldType.InstalmentPlanTimeX2:
                case SCExerciseFieldType.InstalmentPlanTimeX3:
                case SCExerciseFieldType.InstalmentPlanTimeReps:
                case SCExerciseFieldType.Angle:
                case SCExerciseFieldType.Height:
                case SCExerciseFieldType.InstalmentManualSpeedTotal:
                case SCExerciseFieldType.InstalmentManualSpeedX1:
                case SCExerciseFieldType.InstalmentManualSpeedX2:
                case SCExerciseFieldType.InstalmentManualSpeedX3:
                case SCExerciseFieldType.InstalmentManualSpeedReps:
                case SCExerciseFieldType.InstalmentTrainingSpeedTotal:
                case SCExerciseFieldType.InstalmentTrainingSpeedX1:
                case SCExerciseFieldType.InstalmentTrainingSpeedX2:
                case SCExerciseFieldType.InstalmentTrainingSpeedX3:
                case SCExerciseFieldType.InstalmentTrainingSpeedReps:
                // The per-set kinds come in fives, Set1 to Set5, for each suffix, and every one of
                // them is a double with a 0d default in GetDefaultDoubleValue.
                case SCExerciseFieldType.Set1555555:
                case SCExerciseFieldType.Set2555555:
                case SCExerciseFieldType.Set3555555:
                case SCExerciseFieldType.Set4555555:
                case SCExerciseFieldType.Set5555555:
                case SCExerciseFieldType.Set1LoadingWeight:
                case SCExerciseFieldType.Set2LoadingWeight:
                case SCExerciseFieldType.Set3LoadingWeight:
                case SCExerciseFieldType.Set4LoadingWeight:
                case SCExerciseFieldType.Set5LoadingWeight:
                case SCExerciseFieldType.Set1LoadingWeight1RM:
                case SCExerciseFieldType.Set2LoadingWeight1RM:
                case SCExerciseFieldType.Set3LoadingWeight1RM:
                case SCExerciseFieldType.Set4LoadingWeight1RM:
                case SCExerciseFieldType.Set5LoadingWeight1RM:
                case SCExerciseFieldType.Set1LoadingWeightLIAmount:
                case SCExerciseFieldType.Set2LoadingWeightLIAmount:
                case SCExerciseFieldType.Set3LoadingWeightLIAmount:
                case SCExerciseFieldType.Set4LoadingWeightLIAmount:
                case SCExerciseFieldType.Set5LoadingWeightLIAmount:
                case SCExerciseFieldType.Set1LoadingWeightLIPercent:
                case SCExerciseFieldType.Set2LoadingWeightLIPercent:
                case SCExerciseFieldType.Set3LoadingWeightLIPercent:
                case SCExerciseFieldType.Set4LoadingWeightLIPercent:
                case SCExerciseFieldType.Set5LoadingWeightLIPercent:
                case SCExerciseFieldType.Set1LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set2LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set3LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set4LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set5LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set1LoadingWeightLIValue:
                case SCExerciseFieldType.Set2LoadingWeightLIValue:
                case SCExerciseFieldType.Set3LoadingWeightLIValue:
                case SCExerciseFieldType.Set4LoadingWeightLIValue:
                case SCExerciseFieldType.Set5LoadingWeightLIValue:
                    return FieldType.Double;
                #endregion

                // Unknown gets its own message, so a thrown error tells an explicit Unknown apart
                // from a kind that is simply not placed in any group.
                case SCExerciseFieldType.Unknown:
                    throw new ArgumentOutOfRangeException("fieldType", "Unknown SCExerciseFieldType =" + fieldType.ToString());

                // Any kind added to SCExerciseFieldType but not placed in a group lands here and
                // throws, so a new kind has to be added to one group before its type can be asked
                // for.
                default:
                    throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
            }
        }
        
        /// <summary>
        /// Returns FP.UnknownId for ExerciseLinkId and 0 for the counter kinds listed below; every
        /// other kind ends in ArgumentOutOfRangeException. Example: Reps2 gives 0, ExerciseLinkId
        /// gives FP.UnknownId, and Description throws.
        /// </summary>
        public static int GetDefaultIntegerValue(SCExerciseFieldType fieldType)
        {
            switch (fieldType)
            {
                #region Integers
                case SCExerciseFieldType.ExerciseLinkId:
                    return FP.UnknownId;
                case SCExerciseFieldType.Sets:
                case SCExerciseFieldType.RecoveryTime:
                case SCExerciseFieldType.Tempo:
                case SCExerciseFieldType.ActualSets:
                case SCExerciseFieldType.Reps1:
                case SCExerciseFieldType.Reps2:
                case SCExerciseFieldType.Reps3:
                case SCExerciseFieldType.Reps4:
                case SCExerciseFieldType.Reps5:
                case SCExerciseFieldType.ActualReps1:
                case SCExerciseFieldType.ActualReps2:
                case SCExerciseFieldType.ActualReps3:
                case SCExerciseFieldType.ActualReps4:
                case SCExerciseFieldType.ActualReps5:
                case SCExerciseFieldType.ClimbingWay:
                case SCExerciseFieldType.ExerciseFieldIndex:
                    return 0;
                #endregion

                #region Texts and Booleans
                case SCExerciseFieldType.Intensity:
                case SCExerciseFieldType.SuperSetText:
                case SCExerciseFieldType.IsComplete:
                    break;
                #endregion

                default:
                    throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
            }
            throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
        }

        /// <summary>
        /// Gives the default for each double kind: 0 for every load, loading, time, distance,
        /// actual load, instalment, angle, height and set loading slot. Non-double kinds throw, so this must be kept in step with the Doubles
        /// group in GetDataType.
        /// </summary>
        public static double GetDefaultDoubleValue(SCExerciseFieldType fieldType)
        {
            // Every listed kind gets the same 0d, so the switch acts as a membership test for
            // double kinds. Example: Set3LoadingWeight returns 0d, while IsComplete falls to the
            // default branch and throws.
            switch (fieldType)
            {
                #region Doubles
                case SCExerciseFieldType.Load1:
                case SCExerciseFieldType.Load2:
                case SCExerciseFieldType.Load3:
                case SCExerciseFieldType.Load4:
                case SCExerciseFieldType.Load5:
                case SCExerciseFieldType.Time1:
                case SCExerciseFieldType.Time2:
                case SCExerciseFieldType.Time3:
                case SCExerciseFieldType.Time4:
                case SCExerciseFieldType.Time5:
                case SCExerciseFieldType.Loading1:
                case SCExerciseFieldType.Loading2:
                case SCExerciseFieldType.Loading3:
                case SCExerciseFieldType.Loading4:
                case SCExerciseFieldType.Loading5:
                case SCExerciseFieldType.Distance1:
                case SCExerciseFieldType.Distance2:
                case SCExerciseFieldType.Distance3:
                case SCExerciseFieldType.Distance4:
                case SCExerciseFieldType.Distance5:
                case SCExerciseFieldType.ActualLoad1:
                case SCExerciseFieldType.ActualLoad2:
                case SCExerciseFieldType.ActualLoad3:
                case SCExerciseFieldType.ActualLoad4:
                case SCExerciseFieldType.ActualLoad5:
                case SCExerciseFieldType.InstalmentPlanSpeedTotal:
                case SCExerciseFieldType.InstalmentPlanSpeedX1:
                case SCExerciseFieldType.InstalmentPlanSpeedX2:
                case SCExerciseFieldType.InstalmentPlanSpeedX3:
                case SCExerciseFieldType.InstalmentPlanSpeedReps:
                case SCExerciseFieldType.InstalmentFactSpeedTotal:
                case SCExerciseFieldType.InstalmentFactSpeedX1:
                case SCExerciseFieldType.InstalmentFactSpeedX2:
                case SCExerciseFieldType.InstalmentFactSpeedX3:
                case SCExerciseFieldType.InstalmentFactSpeedReps:
                case SCExerciseFieldType.InstalmentPlanDistanceTotal:
                case SCExerciseFieldType.InstalmentPlanDistanceX1:
                case SCExerciseFieldType.InstalmentPlanDistanceX2:
                case SCExerciseFieldType.InstalmentPlanDistanceX3:
                case SCExerciseFieldType.InstalmentPlanDistanceReps:
                case SCExerciseFieldType.InstalmentFactDistanceTotal:
                case SCExerciseFieldType.InstalmentFactDistanceX1:
                case SCExerciseFieldType.InstalmentFactDistanceX2:
                case SCExerciseFieldType.InstalmentFactDistanceX3:
                case SCExerciseFieldType.InstalmentFactDistanceReps:
                case SCExerciseFieldType.InstalmentPlanTimeTotal:
                case SCExerciseFieldType.InstalmentPlanTimeX1:
                case SCExerciseFieldType.InstalmentPlanTimeX2:
                case SCExerciseFieldType.InstalmentPlanTimeX3:
                case SCExerciseFieldType.InstalmentPlanTimeReps:
                case SCExerciseFieldType.Angle:
                case SCExerciseFieldType.Height:
                case SCExerciseFieldType.InstalmentManualSpeedTotal:
                case SCExerciseFieldType.InstalmentManualSpeedX1:
                case SCExerciseFieldType.InstalmentManualSpeedX2:
                case SCExerciseFieldType.InstalmentManualSpeedX3:
                case SCExerciseFieldType.InstalmentManualSpeedReps:
                case SCExerciseFieldType.InstalmentTrainingSpeedTotal:
                case SCExerciseFieldType.InstalmentTrainingSpeedX1:
                case SCExerciseFieldType.InstalmentTrainingSpeedX2:
                case SCExerciseFieldType.InstalmentTrainingSpeedX3:
                case SCExerciseFieldType.InstalmentTrainingSpeedReps:
                case SCExerciseFieldType.Set1555555:
                case SCExerciseFieldType.Set2555555:
                case SCExerciseFieldType.Set3555555:
                case SCExerciseFieldType.Set4555555:
                case SCExerciseFieldType.Set5555555:
                case SCExerciseFieldType.Set1LoadingWeight:
                case SCExerciseFieldType.Set2LoadingWeight:
                case SCExerciseFieldType.Set3LoadingWeight:
                case SCExerciseFieldType.Set4LoadingWeight:
                case SCExerciseFieldType.Set5LoadingWeight:
                case SCExerciseFieldType.Set1LoadingWeight1RM:
                case SCExerciseFieldType.Set2LoadingWeight1RM:
                case SCExerciseFieldType.Set3LoadingWeight1RM:
                case SCExerciseFieldType.Set4LoadingWeight1RM:
                case SCExerciseFieldType.Set5LoadingWeight1RM:
                case SCExerciseFieldType.Set1LoadingWeightLIAmount:
                case SCExerciseFieldType.Set2LoadingWeightLIAmount:
                case SCExerciseFieldType.Set3LoadingWeightLIAmount:
                case SCExerciseFieldType.Set4LoadingWeightLIAmount:
                case SCExerciseFieldType.Set5LoadingWeightLIAmount:
                case SCExerciseFieldType.Set1LoadingWeightLIPercent:
                case SCExerciseFieldType.Set2LoadingWeightLIPercent:
                case SCExerciseFieldType.Set3LoadingWeightLIPercent:
                case SCExerciseFieldType.Set4LoadingWeightLIPercent:
                case SCExerciseFieldType.Set5LoadingWeightLIPercent:
                case SCExerciseFieldType.Set1LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set2LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set3LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set4LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set5LoadingWeightLITeligibility:
                case SCExerciseFieldType.Set1LoadingWeightLIValue:
                case SCExerciseFieldType.Set2LoadingWeightLIValue:
                case SCExerciseFieldType.Set3LoadingWeightLIValue:
                case SCExerciseFieldType.Set4LoadingWeightLIValue:
                case SCExerciseFieldType.Set5LoadingWeightLIValue:
                    return 0d;
                #endregion

                // The message carries fieldType.ToString(), which gives the member name, or the
                // bare number for a value with no named member of the enum.
                default:
                    throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
            }
        }

        /// <summary>
        /// Only IsComplete and SkiTourSession have a boolean default, which is false. Every other kind
        /// throws.
        /// </summary>
        public static bool GetDefaultBooleanValue(SCExerciseFieldType fieldType)
        {
            // The two kinds here are the same two that GetDataType places in its Boolean group, so
            // every Boolean kind has a default.
            switch (fieldType)
            {
                #region Texts and Booleans
                case SCExerciseFieldType.IsComplete:
                case SCExerciseFieldType.SkiTourSession:
                    return false;
                #endregion

                // Kinds of other types throw here even when they have a default of their own type;
                // Sets, for example, throws here but gets 0 from GetDefaultIntegerValue.
                default:
                    throw new ArgumentOutOfRangeException("fieldType", "Unexpected SCExerciseFieldType =" + fieldType.ToString());
            }
        }
    }
}

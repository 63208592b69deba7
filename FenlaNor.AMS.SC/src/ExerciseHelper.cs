/*
 * Builds display strings for exercise columns from a dictionary of session exercise fields keyed
 * by field type. For up to five set slots, a value and its free text are read through CommonSC
 * getters. Each slot becomes text that prefers the free text over a positive number. GetTextBySets
 * then merges the slots into one string, based on the set count. GetActualText picks the actual
 * sets, reps or load text by sort key.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;
using System.Globalization;

namespace FenlaNor.AMS.SC
{
    public static class ExerciseHelper
    {
        /// <summary>
        /// The sort keys that GetActualText handles; any other key gives an empty string there.
        /// </summary>
        public readonly static IList<CommonSC.SessionColumnSortKey> ActualKeys = new CommonSC.SessionColumnSortKey[] {
            CommonSC.SessionColumnSortKey.ActualSets,
            CommonSC.SessionColumnSortKey.ActualReps,
            CommonSC.SessionColumnSortKey.ActualWeight
        };

        /// <summary>
        /// Free text wins whenever it is non-empty; otherwise a positive count is formatted with
        /// the current UI culture. For example (8, null) gives "8" and (0, "") gives "".
        /// </summary>
        public static String GetRepsTextHelper(int repsValue, String repsText)
        {
            String text = "";
            if (String.IsNullOrEmpty(repsText))
            {
                if (repsValue > 0)
                {
                    text = repsValue.ToString(CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                text = repsText;
            }
            return text;
        }

        public static String GetActualLoadText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            // Each of the five slots pairs the actual load value with its actual text; the slots
            // are merged by the actual set count, not the planned one.
            String actualLoadText1 = GetLoadText(CommonSC.GetActualLoad1(fields), CommonSC.GetActualLoad1Text(fields));
            String actualLoadText2 = GetLoadText(CommonSC.GetActualLoad2(fields), CommonSC.GetActualLoad2Text(fields));
            String actualLoadText3 = GetLoadText(CommonSC.GetActualLoad3(fields), CommonSC.GetActualLoad3Text(fields));
            String actualLoadText4 = GetLoadText(CommonSC.GetActualLoad4(fields), CommonSC.GetActualLoad4Text(fields));
            String actualLoadText5 = GetLoadText(CommonSC.GetActualLoad5(fields), CommonSC.GetActualLoad5Text(fields));
            var loadText = GetTextBySets(CommonSC.GetActualSets(fields), actualLoadText1, actualLoadText2, actualLoadText3, actualLoadText4, actualLoadText5);
            return loadText;
        }

        public static String GetActualRepsText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            // Same shape as GetActualLoadText, but for the reps of each set slot, merged by the
            // actual set count.
            String actualRepsText1 = GetRepsTextHelper(CommonSC.GetActualReps1(fields), CommonSC.GetActualReps1Text(fields));
            String actualRepsText2 = GetRepsTextHelper(CommonSC.GetActualReps2(fields), CommonSC.GetActualReps2Text(fields));
            String actualRepsText3 = GetRepsTextHelper(CommonSC.GetActualReps3(fields), CommonSC.GetActualReps3Text(fields));
            String actualRepsText4 = GetRepsTextHelper(CommonSC.GetActualReps4(fields), CommonSC.GetActualReps4Text(fields));
            String actualRepsText5 = GetRepsTextHelper(CommonSC.GetActualReps5(fields), CommonSC.GetActualReps5Text(fields));
            var repsText = GetTextBySets(CommonSC.GetActualSets(fields), actualRepsText1, actualRepsText2, actualRepsText3, actualRepsText4, actualRepsText5);
            return repsText;
        }

        /// <summary>
        /// Zero or negative counts produce an empty string rather than "0".
        /// </summary>
        public static String GetSetsText(int sets)
        {
            String text = String.Empty;
            if (sets > 0)
            {
                text = sets.ToString(CultureInfo.CurrentUICulture);
            }
            return text;
        }

        /// <summary>
        /// Same rule as the two-argument overload, but the store's WeightUnitText is appended to a
        /// formatted number, so a unit of "kg" turns 50 into "50kg". Free text is returned without
        /// the unit.
        /// </summary>
        public static String GetLoadText(SiteParametersContext store, double intValue, String textValue)
        {
            String text = String.Empty;
            if (String.IsNullOrEmpty(textValue))
            {
                if (intValue > 0d)
                {
                    text = intValue.ToString(System.Globalization.CultureInfo.CurrentUICulture) + store.WeightUnitText;
                }
            }
            else
            {
                text = textValue;
            }
            return text;
        }

        /// <summary>
        /// Free text wins; otherwise only positive values are shown, formatted with the current UI
        /// culture. So 62.5 is "62.5" or "62,5" depending on that culture's decimal separator.
        /// </summary>
        public static String GetLoadText(double intValue, String textValue)
        {
            String text = String.Empty;
            if (String.IsNullOrEmpty(textValue))
            {
                if (intValue > 0d)
                {
                    text = intValue.ToString(CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                text = textValue;
            }
            return text;
        }

        /// <summary>
        /// The set count decides how many slots are read. For 2 to 5 sets, identical slots collapse
        /// to the first text; otherwise they are joined with commas and no spaces. With 3 sets,
        /// "10","10","8" gives "10,10,8" and "10","10","10" gives "10". Any other count, including
        /// 0, 1 or above 5, returns slot 1 alone.
        /// </summary>
        public static String GetTextBySets(int sets, String rawRepsText1, String rawRepsText2, String rawRepsText3, String rawRepsText4, String rawRepsText5)
        {
            String text = String.Empty;
            // An empty first slot gives an empty result even when later slots hold text.
            if (!String.IsNullOrEmpty(rawRepsText1))
            {
                if (sets == 2)
                {
                    // String.Equals compares ordinally and is case-sensitive, so "Max" and "max"
                    // count as different and both get listed.
                    if (String.Equals(rawRepsText1, rawRepsText2))
                    {
                        text += rawRepsText1;
                    }
                    else
                    {
                        text += string.Format("{0},{1}", rawRepsText1, rawRepsText2);
                    }
                }
                else if (sets == 3)
                {
                    if (String.Equals(rawRepsText1, rawRepsText2) && String.Equals(rawRepsText1, rawRepsText3))
                    {
                        text += rawRepsText1;
                    }
                    else
                    {
                        text += string.Format("{0},{1},{2}", rawRepsText1, rawRepsText2, rawRepsText3);
                    }
                }
                else if (sets == 4)
                {
                    if (String.Equals(rawRepsText1, rawRepsText2) && String.Equals(rawRepsText1, rawRepsText3)
                        && String.Equals(rawRepsText1, rawRepsText4))
                    {
                        text += rawRepsText1;
                    }
                    else
                    {
                        text += string.Format("{0},{1},{2},{3}", rawRepsText1, rawRepsText2, rawRepsText3, rawRepsText4);
                    }
                }
                else if (sets == 5)
                {
                    if (String.Equals(rawRepsText1, rawRepsText2) && String.Equals(rawRepsText1, rawRepsText3)
                        && String.Equals(rawRepsText1, rawRepsText4) && String.Equals(rawRepsText1, rawRepsText5))
                    {
                        text += rawRepsText1;
                    }
                    else
                    {
                        text += string.Format("{0},{1},{2},{3},{4}", rawRepsText1, rawRepsText2, rawRepsText3, rawRepsText4, rawRepsText5);
                    }
                }
                else
                {
                    // Covers counts other than 2 to 5, so for 7 sets only the first slot's text is
                    // shown.
                    text += rawRepsText1;
                }
            }
            return text;
        }

        /// <summary>
        /// Planned counterpart of GetActualLoadText: uses the planned load fields and the planned
        /// set count from CommonSC.GetSets.
        /// </summary>
        public static String GetLoadText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            var loadText1 = GetLoadText(CommonSC.GetLoad1(fields), CommonSC.GetLoad1Text(fields));
            var loadText2 = GetLoadText(CommonSC.GetLoad2(fields), CommonSC.GetLoad2Text(fields));
            var loadText3 = GetLoadText(CommonSC.GetLoad3(fields), CommonSC.GetLoad3Text(fields));
            var loadText4 = GetLoadText(CommonSC.GetLoad4(fields), CommonSC.GetLoad4Text(fields));
            var loadText5 = GetLoadText(CommonSC.GetLoad5(fields), CommonSC.GetLoad5Text(fields));

            var text = GetTextBySets(CommonSC.GetSets(fields), loadText1, loadText2, loadText3, loadText4, loadText5);
            return text;
        }

        /// <summary>
        /// Only the keys in ActualKeys match a case; every other key falls through the switch and
        /// the initial empty string is returned.
        /// </summary>
        public static String GetActualText(CommonSC.SessionColumnSortKey sortKey, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            String text = "";
            switch (sortKey)
            {
                case CommonSC.SessionColumnSortKey.ActualReps:
                    {
                        text = ExerciseHelper.GetActualRepsText(fields);
                        break;
                    }
                case CommonSC.SessionColumnSortKey.ActualSets:
                    {
                        // Unlike reps and load, the actual sets are shown as a single number
                        // through GetSetsText, with no per-slot merging.
                        text = ExerciseHelper.GetSetsText(CommonSC.GetActualSets(fields));
                        break;
                    }
                case CommonSC.SessionColumnSortKey.ActualWeight:
                    {
                        text = ExerciseHelper.GetActualLoadText(fields);
                        break;
                    }
            }
            return text;
        }
    }
}

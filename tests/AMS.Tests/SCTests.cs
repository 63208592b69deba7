/*
 * Tests of the CommonSC helpers that turn a session element's record into exercise fields, choose
 * the columns shown for a list of exercises, and read numbered slot values from fields keyed by
 * their type. Each test builds its inputs in memory, with no store, and uses F to make a field
 * holding only the values its case reads.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using Xunit;
using Key = FenlaNor.AMS.SC.CommonSC.SessionColumnSortKey;
using Ix = FenlaNor.AMS.Metadata.SCSessionElementFieldIndex;

namespace AMS.Tests
{
    public class SCTests
    {
        /// <summary>
        /// Values left out stay 0 or null, so a field carries only the value the test then reads
        /// back or checks for.
        /// </summary>
        static SCEntitySessionExerciseField F(SCExerciseFieldType t, int i = 0, double d = 0, string s = null) =>
            new SCEntitySessionExerciseField { ExerciseFieldId = t, IntegerValue = i, FloatValue = d, StringValue = s };

        [Fact]
        public void ToFields_CopiesOnlyElementValuesThatDifferFromDefault_WithTheirType()
        {
            var element = new SCSessionElement();
            // Three columns are set, each of a different type; every other column keeps its
            // default, so exactly three fields must come out.
            element.RecordData.SetString((int)Ix.fldMaxRecurrenceCount, "3");
            element.RecordData.SetBoolean((int)Ix.fldSkiTourSession, true);
            element.RecordData.SetDouble((int)Ix.fldInstalmentPlanSpeedX1, 2.5);

            // 7 and 9 are the exercise and session ids stamped on every field; ToDictionary throws
            // on a repeated key, so this also checks that each field type comes out once.
            var fields = CommonSC.ToFields(element, 7, 9).ToDictionary(f => f.ExerciseFieldId);

            Assert.Equal(3, fields.Count);
            Assert.Equal("3", fields[SCExerciseFieldType.MaxRecurrenceCount].StringValue);
            Assert.True(fields[SCExerciseFieldType.SkiTourSession].BooleanValue);
            Assert.Equal(2.5, fields[SCExerciseFieldType.InstalmentPlanSpeedX1].FloatValue);
            Assert.All(fields.Values, f => { Assert.Equal(7, f.EntitySessionExerciseId); Assert.Equal(9, f.EntitySessionId); });
            // The element adapter reads a set's 1RM template value from the element's own column.
            element.RecordData.SetDouble((int)Ix.fldSet2555555, 80);
            Assert.Equal(80, new CommonSC.SCSessionElementExerciseField(element).GetDouble(SCExerciseFieldType.Set2555555));
        }

        [Fact]
        public void ApplicableColumns_FollowTheFieldsPresent_SavedOrderFirst()
        {
            var exercise = new SCEntitySessionExercise { EntitySessionExerciseId = 5 };
            var fields = new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>
            {
                [5] = new[] { F(SCExerciseFieldType.Reps1Text, s: "8-10"), F(SCExerciseFieldType.Load1, d: 60), F(SCExerciseFieldType.Sets, 3) }
                    .ToDictionary(f => f.ExerciseFieldId)
            };

            // The saved order is Weight's key as text, so Weight leads; the other columns follow
            // it, chosen from the fields present: Sets and Reps1Text here.
            var columns = CommonSC.GetApplicableColumnsInOrder(new List<SCEntitySessionExercise> { exercise }, fields, ((int)Key.Weight).ToString(), null);

            Assert.Equal(new[] { Key.Weight, Key.Exercise, Key.Sets, Key.Reps }, columns);
        }

        [Fact]
        public void NumberedSlotReads_UseTheSlotAndFallBackOutsideOneToFive()
        {
            var fields = new[] { F(SCExerciseFieldType.Reps3, 12), F(SCExerciseFieldType.ActualLoad2Text, s: "55kg"), F(SCExerciseFieldType.Distance5Text, s: "5km") }
                .ToDictionary(f => f.ExerciseFieldId);

            Assert.Equal(12, CommonSC.GetReps(fields, 3));
            // Slot 6 is outside one to five, so the read falls back to 0 instead of reading a
            // slot.
            Assert.Equal(0, CommonSC.GetReps(fields, 6));
            Assert.Equal("55kg", CommonSC.GetActualLoadText(fields, 2));
            Assert.Equal("5km", CommonSC.GetDistanceText(fields, 5));
            // No Load1Text field exists, so the text read gives the empty string, not null.
            Assert.Equal(string.Empty, CommonSC.GetLoadText(fields, 1));
        }
    }
}

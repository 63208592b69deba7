/*
 * Builds lookups from an assessment's TestId to its fields keyed by layout field name; both
 * GetFieldDictionary overloads hand each assessment to AddToFieldDictionary.
 */
namespace FenlaNor.AMS.AMSData
{
    using System;
    using System.Collections.Generic;

    using FenlaNor.AMS.Metadata;

    public static class FormulaAssessmentHelper
    {
        public static Dictionary<int, Dictionary<string, AssessmentField>> GetFieldDictionary(IList<LayoutField> layoutFields, Assessment assessment, IList<AssessmentField> assessmentFields)
        {
            var assessmentIndices = new Dictionary<int, Dictionary<string, AssessmentField>>();

            // A null assessment yields an empty dictionary, not null.
            if (assessment != null)
            {
                AddToFieldDictionary(assessmentIndices, layoutFields, assessment.TestId, assessmentFields);
            }

            return assessmentIndices;
        }

        public static Dictionary<int, Dictionary<string, AssessmentField>> GetFieldDictionary(IList<LayoutField> layoutFields, IList<Assessment> assessments, IList<AssessmentField>[] fields)
        {
            var assessmentIndices = new Dictionary<int, Dictionary<string, AssessmentField>>();

            // fields must line up with assessments by index; null assessments are skipped, and a
            // repeated TestId replaces the earlier entry.
            for (var i = 0; i < assessments.Count; i++)
            {
                var testInfo = assessments[i];
                if (testInfo != null)
                {
                    var afields = fields[i];
                    AddToFieldDictionary(assessmentIndices, layoutFields, testInfo.TestId, afields);
                }
            }

            return assessmentIndices;
        }

        public static void AddToFieldDictionary(Dictionary<int, Dictionary<string, AssessmentField>> fieldDictionary, IList<LayoutField> layoutFields, int assessmentId, IList<AssessmentField> assessmentFields)
        {
            // Keys compare case-insensitively, so names differing only in case collide and the
            // later field wins.
            var d = new Dictionary<string, AssessmentField>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < layoutFields.Count; i++)
            {
                var lField = layoutFields[i];

                // Indexed by layout position, so assessmentFields needs at least
                // layoutFields.Count entries; null entries are omitted.
                var afield = assessmentFields[i];

                if (afield != null)
                {
                    d[lField.Name] = afield;
                }
            }

            // Replaces any existing entry for this id rather than merging.
            fieldDictionary[assessmentId] = d;
        }
    }

}

/*
 * Builds case-insensitive dictionaries that map layout field names to person ids, role values,
 * dates and loaded entities for assessment layouts. It also fills caller-owned game-analysis
 * dictionaries with matches, clubs and formatted match descriptions. On the person side, the
 * per-assessment methods fill a PersonContext and pass it to the name-to-id builders. Those
 * builders add fixed names through AddField and IncludeField, then append person-picker layout
 * fields found by the layout-field walkers, which GetLayoutFieldsForEntity filters by entity type,
 * control type and the referenced-name set. On the match side, LoadEntityDictionaryMatchesAndClubs
 * queries matches, optional player lists and clubs, then builds descriptions through
 * LoadMatchIdToDescriptionAMS and FormatMatchDescriptionAMS. Everything is static and holds no
 * state between calls.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FenlaNor.AMS.AMSData
{
    public static class CommonAMSData
    {
        /// <summary>
        /// Carries the person ids that the fixed field names resolve to, one PersonContext per
        /// assessment.
        /// </summary>
        public class PersonContext
        {
            /// <summary>
            /// Every id starts at FP.UnknownId, so an id the caller leaves unset fails the value
            /// test in IncludeField unless includeUnknown is true.
            /// </summary>
            public int PersonId { get; set; } = FP.UnknownId;
            public int CreatorId { get; set; } = FP.UnknownId;
            public int AlertPersonId { get; set; } = FP.UnknownId;
            public int UserId { get; set; } = FP.UnknownId;
            public int ModifierId { get; set; } = FP.UnknownId;
        }

        /// <summary>
        /// Fixed keys written into the name-keyed dictionaries. Those dictionaries compare keys
        /// with OrdinalIgnoreCase, so a layout field spelled "athlete" collides with Athlete.
        /// </summary>
        public static class FieldNames
        {
            public const string Date = "Date";
            public const string DateCreated = "DateCreated";
            public const string DateUpdated = "DateUpdated";
            public const string TimeCreated = "TimeCreated";
            public const string TimeUpdated = "TimeUpdated";
            public const string Athlete = "Athlete";
            public const string Person = "Person";
            public const string User = "User";
            public const string AlertPerson = "AlertPerson";
            public const string Creator = "Creator";
            public const string Modifier = "Modifier";
            public const string CurrentRole = "CurrentRole";
            /// <summary>
            /// A dotted path: the RoleType value that belongs under the CurrentRole root.
            /// </summary>
            public const string CurrentRole_RoleType = "CurrentRole.RoleType";
        }

        /// <summary>
        /// Truncates to the whole hour and keeps Kind, so 14:37:52.5 becomes 14:00:00.000.
        /// Milliseconds are dropped along with minutes and seconds.
        /// </summary>
        public static DateTime RemoveMinutesAndSeconds(DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind);
        }

        /// <summary>
        /// Flattens the person ids that every assessment references into one list, without removing
        /// duplicates. The same id appears once per assessment and field that holds it.
        /// </summary>
        internal static List<int> GetReferencedPersonEntityIds(IList<LayoutContext> assessments, int userId, int alertPersonId, IList<LayoutField> layoutFields, Dictionary<int, ILayoutValues> testFields, bool includeIfUnknown, bool includeAlertPerson, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var results = new List<int>();
            foreach (LayoutContext assessment in assessments)
            {
                // When no values are stored under this EntityId, values stays null. The
                // layout-values builder then leaves every referenced picker field at FP.UnknownId,
                // so that id can appear in the results even when includeIfUnknown is false.
                testFields.TryGetValue(assessment.EntityId, out ILayoutValues values);
                var entityIds = GetNameToPersonIdDictionaryFromLayoutValues(new PersonContext { PersonId = assessment.PersonId, CreatorId = assessment.CreatorId, UserId = userId, AlertPersonId = alertPersonId, ModifierId = assessment.ModifierId }, layoutFields, values, includeIfUnknown, includeAlertPerson, referencedFieldNamesIncludingRoots);
                results.AddRange(entityIds.Values);
            }
            return results;
        }

        /// <summary>
        /// Works the same way as the LayoutContext overload, but looks up assessment fields by
        /// TestId and takes the person ids from Assessment properties.
        /// </summary>
        internal static List<int> GetReferencedPersonEntityIds(IList<Assessment> assessments, int userId, int alertPersonId, IList<LayoutField> layoutFields, Dictionary<int, Dictionary<string, AssessmentField>> testFields, bool includeIfUnknown, bool includeAlertPerson, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var results = new List<int>();
            foreach (Assessment assessment in assessments)
            {
                // A missing TestId gets an empty case-insensitive dictionary instead of null. Its
                // picker fields still come back seeded with FP.UnknownId.
                if (!testFields.TryGetValue(assessment.TestId, out Dictionary<string, AssessmentField> values))
                {
                    values = new Dictionary<string, AssessmentField>(StringComparer.OrdinalIgnoreCase);
                }
                var entityIds = GetNameToPersonIdDictionary(new PersonContext { PersonId = assessment.AthleteId_NotRequired, CreatorId = assessment.CreatorId, UserId = userId, AlertPersonId = alertPersonId, ModifierId = assessment.ModifiedById }, layoutFields, values, includeIfUnknown, includeAlertPerson, referencedFieldNamesIncludingRoots);
                results.AddRange(entityIds.Values);
            }
            return results;
        }

        /// <summary>
        /// Builds the name-to-person-id map for one record. It adds the fixed names first, then the
        /// person-picker layout fields read by position from values.
        /// </summary>
        internal static Dictionary<string, int> GetNameToPersonIdDictionaryFromLayoutValues(PersonContext personContext, IList<LayoutField> layoutFields, ILayoutValues values, bool includeIfUnknown, bool includeAlertPerson, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Athlete and Person both resolve to PersonId, so either name finds the same person.
            AddField(personContext.PersonId, FieldNames.Athlete, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.PersonId, FieldNames.Person, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.UserId, FieldNames.User, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.CreatorId, FieldNames.Creator, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.ModifierId, FieldNames.Modifier, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            // AlertPerson is added only on request, even when includeIfUnknown is true.
            if (includeAlertPerson)
            {
                AddField(personContext.AlertPersonId, FieldNames.AlertPerson, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            }
            foreach (KeyValuePair<string, int> kvp in GetLayoutFieldNameToValueDictionaryFromLayoutValues(layoutFields, values, EntityType.Person, FPControlType.PersonPicker, referencedFieldNamesIncludingRoots))
            {
                // Add, unlike the indexer used for fixed names, throws on a key that is already
                // present. A picker field whose name matches an added fixed name, ignoring case,
                // therefore throws instead of overwriting it.
                result.Add(kvp.Key, kvp.Value);
            }
            return result;
        }

        /// <summary>
        /// Mirrors GetNameToPersonIdDictionaryFromLayoutValues, but reads picker values from
        /// assessment fields matched by layout field name instead of by position.
        /// </summary>
        internal static Dictionary<string, int> GetNameToPersonIdDictionary(PersonContext personContext, IList<LayoutField> layoutFields, Dictionary<string, AssessmentField> testFields, bool includeIfUnknown, bool includeAlertPerson, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            AddField(personContext.PersonId, FieldNames.Athlete, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.PersonId, FieldNames.Person, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.UserId, FieldNames.User, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.CreatorId, FieldNames.Creator, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(personContext.ModifierId, FieldNames.Modifier, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            if (includeAlertPerson)
            {
                AddField(personContext.AlertPersonId, FieldNames.AlertPerson, includeIfUnknown, referencedFieldNamesIncludingRoots, result);
            }
            foreach (KeyValuePair<string, int> kvp in GetLayoutFieldNameToValueDictionary(layoutFields, testFields, EntityType.Person, FPControlType.PersonPicker, referencedFieldNamesIncludingRoots))
            {
                result.Add(kvp.Key, kvp.Value);
            }
            return result;
        }

        /// <summary>
        /// Exposes the current role's id and its RoleType, cast to int, under CurrentRole and
        /// CurrentRole.RoleType, subject to the same include rule as the person ids.
        /// </summary>
        internal static Dictionary<string, int> GetLayoutFieldNameToIntegerDictionary(Role role, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            AddField(role.RoleId, FieldNames.CurrentRole, includeUnknown, referencedFieldNamesIncludingRoots, result);
            AddField((int)role.RoleType, FieldNames.CurrentRole_RoleType, includeUnknown, referencedFieldNamesIncludingRoots, result);
            return result;
        }

        /// <summary>
        /// Date is stored as passed. DateCreated and DateUpdated are converted from UTC using
        /// timezoneOffsetMinutes.
        /// </summary>
        internal static Dictionary<string, DateTime> GetLayoutFieldNameToDateDictionary(DateTime testDate, DateTime createdUTC, DateTime updatedUTC, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots, int timezoneOffsetMinutes)
        {
            var result = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
            AddField(testDate, FieldNames.Date, includeUnknown, referencedFieldNamesIncludingRoots, result);
            // FP.UnknownDate is passed through unconverted, so the unknown-date check in the
            // DateTime AddField still recognises it.
            AddField(createdUTC == FP.UnknownDate ? FP.UnknownDate : CommonAMSHelpers.ConvertUtcToCentral(createdUTC, timezoneOffsetMinutes), FieldNames.DateCreated, includeUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(updatedUTC == FP.UnknownDate ? FP.UnknownDate : CommonAMSHelpers.ConvertUtcToCentral(updatedUTC, timezoneOffsetMinutes), FieldNames.DateUpdated, includeUnknown, referencedFieldNamesIncludingRoots, result);
            return result;
        }

        /// <summary>
        /// Writes with the indexer, so a repeated name overwrites the earlier value instead of
        /// throwing.
        /// </summary>
        private static void AddField(int value, string fieldName, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots, Dictionary<string, int> result)
        {
            if (IncludeField(value, fieldName, includeUnknown, referencedFieldNamesIncludingRoots))
            {
                result[fieldName] = value;
            }
        }

        /// <summary>
        /// includeUnknown overrides both tests. Otherwise the value must differ from FP.UnknownId
        /// and the name must be referenced. For example, PersonId 42 under Athlete is kept only if
        /// the set holds "Athlete". FP.UnknownId is kept only when includeUnknown is true, and then
        /// the name need not be referenced at all.
        /// </summary>
        private static bool IncludeField(int value, string fieldName, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            return includeUnknown || (value != FP.UnknownId && IsFieldNameReferenced(referencedFieldNamesIncludingRoots, fieldName));
        }

        /// <summary>
        /// The match follows the set's own comparer, so case sensitivity depends on how the caller
        /// built referencedFieldNamesIncludingRoots.
        /// </summary>
        internal static bool IsFieldNameReferenced(HashSet<string> referencedFieldNamesIncludingRoots, string fieldName)
        {
            return referencedFieldNamesIncludingRoots.Contains(fieldName);
        }

        /// <summary>
        /// Applies the same rule as IncludeField, with FP.UnknownDate in place of FP.UnknownId.
        /// </summary>
        private static void AddField(DateTime date, string fieldName, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots, Dictionary<string, DateTime> result)
        {
            if (includeUnknown || (date != FP.UnknownDate && IsFieldNameReferenced(referencedFieldNamesIncludingRoots, fieldName)))
            {
                result[fieldName] = date;
            }
        }

        /// <summary>
        /// Unlike the date dictionary, this applies no conversion, so the caller must already pass
        /// local times.
        /// </summary>
        internal static Dictionary<string, DateTime> GetLayoutFieldNameToTimeDictionary(DateTime createdLocal, DateTime updatedLocal, bool includeUnknown, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var result = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

            AddField(createdLocal, FieldNames.TimeCreated, includeUnknown, referencedFieldNamesIncludingRoots, result);
            AddField(updatedLocal, FieldNames.TimeUpdated, includeUnknown, referencedFieldNamesIncludingRoots, result);

            return result;
        }

        /// <summary>
        /// Resolves each field name's person id to a loaded Person. It fetches all ids in one call,
        /// restricted to the field indexes derived from the first SportOrm.FindAll result.
        /// </summary>
        public static Dictionary<string, Person> GetLayoutFieldNameToPersonDictionary(IDataAccess dataAccess, Dictionary<string, int> nameToPersonIdDictionary)
        {
            var result = new Dictionary<string, Person>(StringComparer.OrdinalIgnoreCase);
            var personFieldIndexes = SportOrm.FindAll(dataAccess.Orm, null, null, null, -1)[0];
            var personFieldItems = CommonAMSHelpers.GetPersonFieldItems(personFieldIndexes, new Dictionary<int, CodeTypeDictionaryItem>());
            // ToDictionary throws if the call returns two rows with the same PersonId. Repeated
            // ids in the input list are passed on as they are.
            Dictionary<int, Person> personDictionary = (dataAccess.GetPersonsByPersonIds(personFieldItems.Select(x => x.FieldIndex).ToArray(), nameToPersonIdDictionary.Values.ToList())).ToDictionary(x => x.PersonId, x => x);
            foreach (KeyValuePair<string, int> kvp in nameToPersonIdDictionary)
            {
                // An id the call does not return, including FP.UnknownId, maps to a new empty
                // Person, so every input name gets a non-null value. Names that share an id share
                // one Person instance.
                if (!personDictionary.TryGetValue(kvp.Value, out Person person))
                {
                    person = new Person();
                }
                result[kvp.Key] = person;
            }
            return result;
        }

        /// <summary>
        /// Returns a single entry, keyed 15, that holds every code of that code type.
        /// </summary>
        public static Dictionary<int, IList<Code>> GetAssessmentFormulaCodeTypeToCodesDictionary(IDataAccess dataAccess)
        {
            var result = new Dictionary<int, IList<Code>>();
            result[15] = dataAccess.FindCodesByCodeTypeIds(null, new int[] { 15 });
            return result;
        }

        /// <summary>
        /// Groups the codes of the requested code types as code type id, then code id, then code.
        /// </summary>
        public static Dictionary<int, Dictionary<int, Code>> GetAssessmentFormulaCodeTypeToCodesDictionary(IDataAccess dataAccess, IList<int> codeTypeIds)
        {
            var result = new Dictionary<int, Dictionary<int, Code>>();
            var codes = dataAccess.FindCodesByCodeTypeIds(null, codeTypeIds);
            // Every requested id gets an empty inner dictionary first, so types with no codes are
            // still present and the indexing below finds its key.
            foreach (int codeTypeId in codeTypeIds)
            {
                result[codeTypeId] = new Dictionary<int, Code>();
            }
            foreach (Code code in codes)
            {
                // A repeated CodeId within one type overwrites the earlier code.
                result[code.CodeTypeId][code.CodeId] = code;
            }
            return result;
        }

        /// <summary>
        /// Replaces each name's id with its entity, or with default(T) when valueDictionary is null
        /// or lacks the id. Every input name therefore appears in the result.
        /// </summary>
        public static Dictionary<string, T> GetLayoutFieldNameToEntityDictionary<T>(Dictionary<string, int> layoutFieldNameToValueDictionary, Dictionary<int, T> valueDictionary)
        {
            var result = new Dictionary<string, T>(layoutFieldNameToValueDictionary.Count, StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in layoutFieldNameToValueDictionary)
            {
                T item = valueDictionary == null ? default : valueDictionary.TryGetValue(kvp.Value, out item) ? item : default;
                // Add throws if the input holds two names that differ only in case, since the
                // result ignores case.
                result.Add(kvp.Key, item);
            }
            return result;
        }

        /// <summary>
        /// Generic-key form of the method above, with the same null and missing-key handling.
        /// </summary>
        public static Dictionary<string, T> GetLayoutFieldNameToEntityDictionary<T, K>(Dictionary<string, K> layoutFieldNameToValueDictionary, Dictionary<K, T> valueDictionary)
        {
            var result = new Dictionary<string, T>(layoutFieldNameToValueDictionary.Count, StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in layoutFieldNameToValueDictionary)
            {
                T item = valueDictionary == null ? default : valueDictionary.TryGetValue(kvp.Value, out item) ? item : default;
                result.Add(kvp.Key, item);
            }
            return result;
        }

        internal static Dictionary<string, int> GetLayoutFieldNameToValueDictionary(IList<LayoutField> layoutFields, Dictionary<string, AssessmentField> assessmentFields, EntityType entityType, FPControlType controlType, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            // Identity projection, so the map holds the raw integer of each referenced field.
            return GetLayoutFieldNameToValueDictionary<int>(layoutFields, assessmentFields, entityType, controlType, referencedFieldNamesIncludingRoots, (int value, LayoutField layoutField) => { return value; });
        }

        /// <summary>
        /// Returns one entry per referenced layout field of the given entity and control type. It
        /// reads values from assessment fields keyed by layout field name.
        /// </summary>
        internal static Dictionary<string, TResult> GetLayoutFieldNameToValueDictionary<TResult>(IList<LayoutField> layoutFields, Dictionary<string, AssessmentField> assessmentFields, EntityType entityType, FPControlType controlType, HashSet<string> referencedFieldNamesIncludingRoots, Func<int, LayoutField, TResult> func)
        {
            var result = new Dictionary<string, TResult>(StringComparer.OrdinalIgnoreCase);
            if (layoutFields != null)
            {
                var referencedLayoutFields = GetLayoutFieldsForEntity(layoutFields, entityType, controlType, referencedFieldNamesIncludingRoots);
                // Seeds every referenced field with func(FP.UnknownId, field) before any lookup,
                // so fields with no stored value, a null entry or a null assessmentFields still
                // appear.
                foreach (var layoutField in referencedLayoutFields)
                {
                    result[layoutField.Name] = func(FP.UnknownId, layoutField);
                }
                if (assessmentFields != null)
                {
                    foreach (var layoutField in referencedLayoutFields)
                    {
                        if (assessmentFields.TryGetValue(layoutField.Name, out AssessmentField assessmentField))
                        {
                            if (assessmentField != null)
                            {
                                int value;
                                // Injury code pickers keep their id as a prefix of the string
                                // value instead of in IntegerValue.
                                if (layoutField.ControlType == FPControlType.InjuryCodePicker)
                                {
                                    value = GetEntityIdFromAssessmentField_InjuryCodePicker(assessmentField);
                                }
                                else
                                {
                                    value = assessmentField.IntegerValue;
                                }
                                // Overwrites the seeded entry. If two layout fields share a name,
                                // ignoring case, the later field's value wins.
                                result[layoutField.Name] = func(value, layoutField);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Identity projection over positional layout values.
        /// </summary>
        internal static Dictionary<string, int> GetLayoutFieldNameToValueDictionaryFromLayoutValues(IList<LayoutField> layoutFields, ILayoutValues layoutValues, EntityType entityType, FPControlType controlType, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            return GetLayoutFieldNameToValueDictionaryFromLayoutValues<int>(layoutFields, layoutValues, entityType, controlType, referencedFieldNamesIncludingRoots, (int value, LayoutField layoutField) => { return value; });
        }

        /// <summary>
        /// Does the same as the assessment-field version, but layoutValues is read by the field's
        /// position in layoutFields. The two must keep the same order.
        /// </summary>
        internal static Dictionary<string, TResult> GetLayoutFieldNameToValueDictionaryFromLayoutValues<TResult>(IList<LayoutField> layoutFields, ILayoutValues layoutValues, EntityType entityType, FPControlType controlType, HashSet<string> referencedFieldNamesIncludingRoots, Func<int, LayoutField, TResult> func)
        {
            var result = new Dictionary<string, TResult>(StringComparer.OrdinalIgnoreCase);
            if (layoutFields != null)
            {
                var referencedLayoutFields = GetLayoutFieldsForEntity(layoutFields, entityType, controlType, referencedFieldNamesIncludingRoots);
                foreach (var layoutField in referencedLayoutFields)
                {
                    result[layoutField.Name] = func(FP.UnknownId, layoutField);
                }
                if (layoutValues != null)
                {
                    // Walks the full layoutFields list instead of the filtered one, because
                    // fieldIndex must be the position in layoutFields for GetFieldIsPresent and
                    // GetInt32Value.
                    for (int fieldIndex = 0; fieldIndex < layoutFields.Count; fieldIndex++)
                    {
                        var layoutField = layoutFields[fieldIndex];
                        // A field that is not present keeps its FP.UnknownId seed.
                        if (referencedLayoutFields.Contains(layoutField) && layoutValues.GetFieldIsPresent(fieldIndex))
                        {
                            result[layoutField.Name] = func(layoutValues.GetInt32Value(fieldIndex), layoutField);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects ids from every row for each referenced field. Duplicates are removed within a
        /// field but not across fields. For example, field 0 with rows 5, 5, 7 and field 2 with row
        /// 7 give 5, 7, 7.
        /// </summary>
        internal static IList<int> GetReferencedEntityIds(IList<LayoutField> layoutFields, EntityType entityType, FPControlType controlType, IList<ILayoutValues> layoutValuess, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var results = new List<int>();
            if (layoutFields != null)
            {
                // A HashSet makes the per-index membership test constant time.
                HashSet<LayoutField> referencedLayoutFields = new HashSet<LayoutField>(GetLayoutFieldsForEntity(layoutFields, entityType, controlType, referencedFieldNamesIncludingRoots));
                if (layoutValuess != null)
                {
                    for (int fieldIndex = 0; fieldIndex < layoutFields.Count; fieldIndex++)
                    {
                        var layoutField = layoutFields[fieldIndex];
                        if (referencedLayoutFields.Contains(layoutField))
                        {
                            // ToList runs the query inside this iteration, so the lambdas read the
                            // current fieldIndex.
                            var items = layoutValuess.Where(x => x.GetFieldIsPresent(fieldIndex)).Select(x => x.GetInt32Value(fieldIndex)).ToList();
                            results.AddRange(items.Distinct());
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Matches assessment fields to layout fields by FieldId, not by name, and removes
        /// duplicate values within each field only.
        /// </summary>
        internal static IList<int> GetReferencedEntityIds(IList<LayoutField> layoutFields, EntityType entityType, FPControlType controlType, IList<AssessmentField> testFields, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            var results = new List<int>();
            if (layoutFields != null)
            {
                var referencedLayoutFields = GetLayoutFieldsForEntity(layoutFields, entityType, controlType, referencedFieldNamesIncludingRoots);
                if (testFields != null)
                {
                    foreach (var layoutField in referencedLayoutFields)
                    {
                        // Null entries are skipped. Several assessment fields with the same Id all
                        // contribute values.
                        var items = testFields.Where(x => x != null && x.Id == layoutField.FieldId);
                        IEnumerable<int> values;
                        if (layoutField.ControlType == FPControlType.InjuryCodePicker)
                        {
                            values = items.Select(x => GetEntityIdFromAssessmentField_InjuryCodePicker(x));
                        }
                        else
                        {
                            values = items.Select(x => x.IntegerValue);
                        }
                        results.AddRange(values.Distinct());
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// FPControlType.Unknown acts as a wildcard and accepts any control type. Entity type and a
        /// referenced name are always required.
        /// </summary>
        private static List<LayoutField> GetLayoutFieldsForEntity(IList<LayoutField> layoutFields, EntityType entityType, FPControlType controlType, HashSet<string> referencedFieldNamesIncludingRoots)
        {
            return layoutFields.Where(x => x.EntityType == entityType && (controlType == FPControlType.Unknown || x.ControlType == controlType) && IsFieldNameReferenced(referencedFieldNamesIncludingRoots, x.Name)).ToList();
        }

        /// <summary>
        /// Reads the integer before the first '~'. For example, "42~Ankle" gives 42, while a null
        /// or empty value, or one with no '~', gives FP.UnknownId.
        /// </summary>
        private static int GetEntityIdFromAssessmentField_InjuryCodePicker(AssessmentField assessmentField)
        {
            var result = FP.UnknownId;
            string value = assessmentField.StringValue;
            if (!string.IsNullOrEmpty(value))
            {
                int tildePos = value.IndexOf('~');
                if (tildePos >= 0)
                {
                    // int.Parse throws FormatException when the prefix is not a number, including
                    // an empty prefix such as "~Ankle".
                    result = int.Parse(value.Substring(0, tildePos), CultureInfo.InvariantCulture);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads matches, optional per-team player lists and clubs, then fills the caller's
        /// dictionaries. Existing entries for the same ids are replaced, and other entries are
        /// kept.
        /// </summary>
        public static void LoadEntityDictionaryMatchesAndClubs(IGADataAccess dataAccess, Dictionary<int, GameAnalysisClubDictionaryItem> clubDictionary, Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary, bool isCricket, ICollection<int> matchIds, bool loadMatchPlayerIds, ICollection<int> clubIds)
        {
            IList<Match> matches = new List<Match>();
            Dictionary<int, Dictionary<int, HashSet<int>>> matchIdToClubIdToPlayerIds = null;
            // An empty matchIds skips the match query completely, while null is passed through to
            // it.
            if (matchIds == null || matchIds.Count > 0)
            {
                var matchFieldIndexes = new List<MatchFieldIndex>
                {
                    MatchFieldIndex.fldMatch,
                    MatchFieldIndex.fldSeason,
                    MatchFieldIndex.fldPool,
                    MatchFieldIndex.fldVenue,
                    MatchFieldIndex.fldBallType,
                    MatchFieldIndex.fldCurator,
                    MatchFieldIndex.fldSeries,
                    MatchFieldIndex.fldRound,
                    MatchFieldIndex.fldVideoOfficial,
                    MatchFieldIndex.fldVideoOfficial2,
                };
                matchFieldIndexes.AddRange(MatchMetadata.GetAllOfficialFieldIndexes());
                // Cricket needs end date, length and classification as well. Other sports read
                // only the start date.
                if (isCricket)
                {
                    matchFieldIndexes.Add(MatchFieldIndex.fldDateStart);
                    matchFieldIndexes.Add(MatchFieldIndex.fldDateEnd);
                    matchFieldIndexes.Add(MatchFieldIndex.fldMatchLength);
                    matchFieldIndexes.Add(MatchFieldIndex.fldClassification);
                }
                else
                {
                    matchFieldIndexes.Add(MatchFieldIndex.fldDateStart);
                }
                matches = dataAccess.GetMatchesByMatchIds(matchFieldIndexes.ToArray(), matchIds, null);
                if (loadMatchPlayerIds)
                {
                    ICollection<int> lookupMatchIds = null;
                    // Restricts the player query to the loaded match ids only when the caller
                    // named matches and fewer than 500 were loaded. Otherwise null is passed.
                    if (matchIds != null && matches.Count < 500)
                    {
                        lookupMatchIds = matches.Select(match => match.MatchId).ToList();
                    }
                    var matchPlayers = dataAccess.GetMatchPlayers(new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, lookupMatchIds);
                    // Nests match id, then club id, then player ids. The HashSet drops a player
                    // listed twice for the same match and club.
                    matchIdToClubIdToPlayerIds = new Dictionary<int, Dictionary<int, HashSet<int>>>(matches.Count);
                    foreach (MatchPlayer matchPlayer in matchPlayers)
                    {
                        if (!matchIdToClubIdToPlayerIds.TryGetValue(matchPlayer.MatchId, out Dictionary<int, HashSet<int>> clubIdToPlayerIds))
                        {
                            clubIdToPlayerIds = new Dictionary<int, HashSet<int>>();
                            matchIdToClubIdToPlayerIds.Add(matchPlayer.MatchId, clubIdToPlayerIds);
                        }
                        if (!clubIdToPlayerIds.TryGetValue(matchPlayer.ClubId, out HashSet<int> playerIds))
                        {
                            playerIds = new HashSet<int>();
                            clubIdToPlayerIds.Add(matchPlayer.ClubId, playerIds);
                        }
                        playerIds.Add(matchPlayer.PlayerId);
                    }
                }
            }
            var clubs = (IList<Club>)new List<Club>();
            Dictionary<int, string> clubIdToName = null;
            // Skipped only when both clubIds and matchIds are non-null and empty. In that case
            // matches is also empty, so the later description step never reads the null
            // clubIdToName.
            if (clubIds == null || clubIds.Count > 0 || matchIds == null || matchIds.Count > 0)
            {
                ICollection<int> lookupClubIds = null;
                if (clubIds != null)
                {
                    // Adds both team ids of every loaded match, so descriptions can name teams the
                    // caller did not ask for.
                    lookupClubIds = new HashSet<int>(clubIds);
                    foreach (Match match in matches)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            lookupClubIds.Add(match.GetTeamId(i));
                        }
                    }
                    // A set of 500 or more ids is replaced by null in the query.
                    if (lookupClubIds.Count >= 500)
                    {
                        lookupClubIds = null;
                    }
                }
                var clubArray = dataAccess.GetClubsByClubIds(new ClubFieldIndex[] { ClubFieldIndex.fldClub, ClubFieldIndex.fldName }, lookupClubIds);
                clubIdToName = new Dictionary<int, string>(clubArray.Length);
                foreach (Club club in clubArray)
                {
                    // Add throws if the call returns the same ClubId twice.
                    clubIdToName.Add(club.ClubId, club.Name);
                }
                // clubDictionary receives only the requested clubs, or every returned club when
                // clubIds is null. Teams added just for descriptions go into clubIdToName only.
                if (clubIds == null || clubIds.Count > 0)
                {
                    clubs = clubArray;
                    if (clubIds != null)
                    {
                        clubs = clubs.Where(c => clubIds.Contains(c.ClubId)).ToList();
                    }
                }
            }
            foreach (Club club in clubs)
            {
                clubDictionary[club.ClubId] = new GameAnalysisClubDictionaryItem(club.ClubId, club.Name);
            }
            var matchIdToDescriptionAMS = LoadMatchIdToDescriptionAMS(matches, isCricket, clubIdToName);
            foreach (GameAnalysisMatchDictionaryItem match in LoadEntityDictionaryMatchItems(matches, matchIdToDescriptionAMS, matchIdToClubIdToPlayerIds, isCricket))
            {
                matchDictionary[match.Id] = match;
            }
        }

        /// <summary>
        /// Builds one dictionary item for each match that has a description.
        /// </summary>
        private static IList<GameAnalysisMatchDictionaryItem> LoadEntityDictionaryMatchItems(ICollection<Match> matches, Dictionary<int, string> matchIdToDescriptionAMS, Dictionary<int, Dictionary<int, HashSet<int>>> matchIdToClubIdToPlayerIds, bool isCricket)
        {
            var result = new List<GameAnalysisMatchDictionaryItem>();
            // A shared one-element array holding FP.UnknownId. Every team without loaded players
            // refers to this same instance.
            var placeholderArray = new int[] { FP.UnknownId };
            foreach (Match match in matches)
            {
                if (matchIdToDescriptionAMS.TryGetValue(match.MatchId, out var description))
                {
                    // Non-cricket matches use the match date for both start and end.
                    var dateStart = isCricket ? match.DateStart_Cricket : match.GetMatchDate(false);
                    var dateEnd = isCricket ? match.DateEnd_Cricket : dateStart;
                    var clubIdToPlayerIds = matchIdToClubIdToPlayerIds == null ? null : matchIdToClubIdToPlayerIds.TryGetValue(match.MatchId, out var item) ? item : null;
                    var teamIds = new int[2];
                    var coachIds = new int[2];
                    var playerIdss = new int[2][];
                    for (int i = 0; i < 2; i++)
                    {
                        teamIds[i] = match.GetTeamId(i);
                        coachIds[i] = match.GetCoachId(i);
                        playerIdss[i] = placeholderArray;
                        // Players are looked up under the team's club id, as grouped by ClubId
                        // earlier.
                        if (clubIdToPlayerIds != null && clubIdToPlayerIds.TryGetValue(teamIds[i], out var playerIds))
                        {
                            playerIdss[i] = playerIds.ToArray();
                        }
                    }
                    // Reads official slots 0 through 5.
                    var officialIds = new int[] { match.GetOfficialIdByIndex(0), match.GetOfficialIdByIndex(1), match.GetOfficialIdByIndex(2), match.GetOfficialIdByIndex(3), match.GetOfficialIdByIndex(4), match.GetOfficialIdByIndex(5) };
                    var videoOfficialIds = new int[] { match.VideoOfficialId, match.VideoOfficial2Id };
                    // Reads the fldOfficialReplacement1 and fldOfficialReplacement2 record values
                    // as the pair passed in the confiscationTypeIds position.
                    var confiscationTypeIds = new int[] { match.RecordData.GetInt32((int)MatchFieldIndex.fldOfficialReplacement1), match.RecordData.GetInt32((int)MatchFieldIndex.fldOfficialReplacement2) };
                    result.Add(new GameAnalysisMatchDictionaryItem(match.MatchId, description, dateStart, dateEnd, match.SeasonId, match.SeriesId, match.PoolId, match.RoundId, match.VenueId, (int)match.MatchLengthCricket, match.BallTypeId, teamIds, coachIds, playerIdss, officialIds, videoOfficialIds, confiscationTypeIds, match.CuratorId, match.CoderId, match.ReviewerId));
                }
            }
            return result;
        }

        /// <summary>
        /// Queries matches and team names, then formats a description for each match. An empty id
        /// collection returns an empty map without querying.
        /// </summary>
        public static Dictionary<int, string> LoadMatchIdToDescriptionAMS(IGADataAccess dataAccess, ICollection<int> matchIds, bool isCricket)
        {
            if (matchIds.Count == 0)
            {
                return new Dictionary<int, string>();
            }
            var columns = new List<MatchFieldIndex> { MatchFieldIndex.fldMatch, MatchFieldIndex.fldSeries, MatchFieldIndex.fldRound };
            if (isCricket)
            {
                columns.Add(MatchFieldIndex.fldDateStart);
                columns.Add(MatchFieldIndex.fldDateEnd);
            }
            else
            {
                columns.Add(MatchFieldIndex.fldDateStart);
            }
            ICollection<int> lookupMatchIds = null;
            // Passes the ids only when there are fewer than 500. Otherwise null goes to the match
            // query.
            if (matchIds != null && matchIds.Count < 500)
            {
                lookupMatchIds = matchIds;
            }
            var matches = dataAccess.GetMatchesByMatchIds(columns.ToArray(), lookupMatchIds, null);

            var clubIdToName = LoadClubIdToName(dataAccess, matches);

            return LoadMatchIdToDescriptionAMS(matches, isCricket, clubIdToName);
        }

        /// <summary>
        /// Loads names for both teams of every given match.
        /// </summary>
        public static Dictionary<int, string> LoadClubIdToName(IGADataAccess dataAccess, ICollection<Match> matches)
        {
            HashSet<int> lookupClubIds = new HashSet<int>();
            foreach (Match match in matches)
            {
                for (int i = 0; i < 2; i++)
                {
                    lookupClubIds.Add(match.GetTeamId(i));
                }
            }

            ICollection<int> lookupClubIds2 = null;
            // Uses a lower threshold than the other loaders: with 200 or more distinct team ids,
            // null is passed to the club query.
            if (lookupClubIds.Count < 200)
            {
                lookupClubIds2 = lookupClubIds;
            }
            var clubs = dataAccess.GetClubsByClubIds(new ClubFieldIndex[] { ClubFieldIndex.fldClub, ClubFieldIndex.fldName }, lookupClubIds2);

            var clubIdToName = new Dictionary<int, string>(clubs.Length);
            foreach (Club club in clubs)
            {
                clubIdToName.Add(club.ClubId, club.Name);
            }

            return clubIdToName;
        }

        /// <summary>
        /// Formats a description for every match. clubIdToName must be non-null whenever matches is
        /// not empty.
        /// </summary>
        public static Dictionary<int, string> LoadMatchIdToDescriptionAMS(ICollection<Match> matches, bool isCricket, Dictionary<int, string> clubIdToName)
        {
            var matchIdToDescriptionAMS = new Dictionary<int, string>(matches.Count);
            foreach (Match match in matches)
            {
                var club_A_B_Name = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    // A team id missing from clubIdToName is shown as "Unknown".
                    if (!clubIdToName.TryGetValue(match.GetTeamId(i), out club_A_B_Name[i]))
                    {
                        club_A_B_Name[i] = "Unknown";
                    }
                }

                var description = CommonAMSData.FormatMatchDescriptionAMS(match, club_A_B_Name[0], club_A_B_Name[1], isCricket);

                // Add throws if matches holds the same MatchId twice.
                matchIdToDescriptionAMS.Add(match.MatchId, description);
            }

            return matchIdToDescriptionAMS;
        }

        /// <summary>
        /// Passes the cricket start and end dates and the match date. The other overload picks
        /// which of them to use from isCricket.
        /// </summary>
        public static string FormatMatchDescriptionAMS(Match match, string clubAName, string clubBName, bool isCricket)
        {
            return FormatMatchDescriptionAMS(match.MatchId, clubAName, clubBName, isCricket, match.DateStart_Cricket, match.DateEnd_Cricket, match.GetMatchDate(false));
        }

        /// <summary>
        /// Formats the description with the invariant culture, so month names and AM/PM markers do
        /// not depend on the server's locale.
        /// </summary>
        public static string FormatMatchDescriptionAMS(int matchId, string clubAName, string clubBName, bool isCricket, DateTime dateStart_Cricket, DateTime dateEnd_Cricket, DateTime matchDate)
        {
            if (isCricket)
            {
                var format = "{0}: {1} vs {2} {3:dd-MMM-yyyy}";
                DateTime start = dateStart_Cricket;
                DateTime end = dateEnd_Cricket;
                // Only the calendar day is compared, so a cricket match that starts and ends on
                // the same day shows one dd-MMM-yyyy date, and any other shows two. The end date
                // is always passed but is printed only in the second case.
                if (start.Date != end.Date)
                {
                    format += " {4:dd-MMM-yyyy}";
                }
                return string.Format(CultureInfo.InvariantCulture, format, matchId, clubAName, clubBName, start, end);
            }
            else
            {
                // Item 3 is used twice, once for the dd-MMM-yyyy date and once for a 12-hour time
                // such as 7:30 PM.
                return string.Format(CultureInfo.InvariantCulture, "{0}: {1} vs {2} {3:dd-MMM-yyyy} {3:h:mm tt}", matchId, clubAName, clubBName, matchDate);
            }
        }

        /// <summary>
        /// Leaves out the match id. The date comes from GetMatchDate(isCricket), and the time uses
        /// the 12-hour h:mm tt pattern for every sport.
        /// </summary>
        public static string FormatMatchDescriptionShortAMS(Match match, string clubAName, string clubBName, bool isCricket)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} vs {1} {2:dd-MMM-yyyy} {2:h:mm tt}", clubAName, clubBName, match.GetMatchDate(isCricket));
        }
    }
}

/*
 * Builds the values a formula reads for a set of records. Each factory turns the caller's field
 * names into a case-insensitive set that also holds every dotted prefix. It then loads the
 * id-to-entity maps once for all records, reusing an EntityDictionary cache where one is given and
 * querying data access otherwise. Each layout context, assessment, blank template or person then
 * gets its own FieldValueDictionary from field name to resolved entity, stored in Values under
 * that record's id. The code type map is stored on the result before the per-record loop, because
 * the code lookups read it from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>Exposes values that are used when evaluating formulae.</summary>
    public sealed class FormulaValuesDictionary
    {
        /// <summary>
        /// Compared with Sport.SportId to set the isCricket flag, which is passed only to the match
        /// loader.
        /// </summary>
        private const int CricketSportId = 5;
        /// <summary>
        /// Used in several ways below. A roleId equal to it skips the role query in the first
        /// CreateForAssessment. Match length and ball type ids equal to it are not looked up. It
        /// also fills the person, creator, modifier or alert person ids where no record supplies
        /// them, and keys the blank template's entry.
        /// </summary>
        private const int UnknownId = 28;
        /// <summary>
        /// GA code type ids passed to GetGACodes. Each call fetches every code of that type, not
        /// only the ids collected from matches.
        /// </summary>
        private const int MatchLengthGACodeType = 3;
        private const int MatchBallTypeGACodeType = 16;

        /// <summary>An instance of entity values.</summary>
        public sealed class FieldValueDictionary
        {
            /// <summary>The dictionary of field code values to group values.</summary>
            public Dictionary<string, Group> GroupDictionary { get; set; }

            /// <summary>The dictionary of field code values to person values.</summary>
            public Dictionary<string, Person> PersonDictionary { get; set; }

            /// <summary>The dictionary of field code values to injury code values.</summary>
            public Dictionary<string, InjuryCode> InjuryCodeDictionary { get; set; }

            /// <summary>The dictionary of field code values to match values.</summary>
            public Dictionary<string, GameAnalysisMatchDictionaryItem> MatchDictionary { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchSeasonIdToName { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchSeriesIdToName { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchVenueIdToName { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchClubIdToName { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchLengthIdToDescription { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> MatchBallTypeIdToDescription { get; set; }

            /// <summary>For internal use only.</summary>
            internal Dictionary<int, string> OfficialIdToName { get; set; }

            /// <summary>The dictionary of field code values to tournament values.</summary>
            public Dictionary<string, Tournament> TournamentDictionary { get; set; }

            /// <summary>The dictionary of field code values to medical event values.</summary>
            public Dictionary<string, MedicalEvent> MedicalEventDictionary { get; set; }

            /// <summary>The dictionary of field code values to date values.</summary>
            public Dictionary<string, DateTime> DateDictionary { get; set; }

            /// <summary>The dictionary of field code values to integer values.</summary>
            public Dictionary<string, int> IntegerDictionary { get; set; }

            /// <summary>The dictionary of field code values to code values.</summary>
            public Dictionary<string, Code> CodeDictionary { get; set; }

            /// <summary>The dictionary of field code values to time values.</summary>
            public Dictionary<string, DateTime> TimeDictionary { get; set; }

            /// <summary>The dictionary of field code values to SCType values.</summary>
            public Dictionary<string, SCType> SCTypeDictionary { get; set; }

            /// <summary>Initializes a new instance of the FieldValueDictionary class.</summary>
            public FieldValueDictionary()
            {
                // Every per-field map compares field names ignoring case, matching the
                // case-insensitive set of referenced names. Factories that fill only some maps, as
                // CreateForPerson does, leave the rest as these empty dictionaries.
                MedicalEventDictionary = new Dictionary<string, MedicalEvent>(StringComparer.OrdinalIgnoreCase);
                SCTypeDictionary = new Dictionary<string, SCType>(StringComparer.OrdinalIgnoreCase);
                CodeDictionary = new Dictionary<string, Code>(StringComparer.OrdinalIgnoreCase);
                GroupDictionary = new Dictionary<string, Group>(StringComparer.OrdinalIgnoreCase);
                PersonDictionary = new Dictionary<string, Person>(StringComparer.OrdinalIgnoreCase);
                InjuryCodeDictionary = new Dictionary<string, InjuryCode>(StringComparer.OrdinalIgnoreCase);
                MatchDictionary = new Dictionary<string, GameAnalysisMatchDictionaryItem>(StringComparer.OrdinalIgnoreCase);
                // The seven internal id-to-name maps start null rather than empty, and only the
                // factories assign them. So an instance made with this constructor alone, or by
                // CreateForPerson, carries null for all seven.
                MatchSeasonIdToName = null;
                MatchSeriesIdToName = null;
                MatchVenueIdToName = null;
                MatchClubIdToName = null;
                MatchLengthIdToDescription = null;
                MatchBallTypeIdToDescription = null;
                OfficialIdToName = null;
                TournamentDictionary = new Dictionary<string, Tournament>(StringComparer.OrdinalIgnoreCase);
                DateDictionary = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
                IntegerDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                TimeDictionary = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>For internal use only.</summary>
        internal Sport Sport { get; set; }

        /// <summary>For internal use only.</summary>
        internal bool IncludeAllFields { get; set; }

        /// <summary>The dictionary of code type ID to code type values.</summary>
        internal Dictionary<int, CodeTypeDictionaryItem> CodeTypeDictionary { get; set; }

        /// <summary>The set of referenced field names, including their entity roots.</summary>
        internal HashSet<string> ReferencedFieldNamesIncludingRoots { get; set; }

        /// <summary>The dictionary of entity ID to field name dictionary.</summary>
        public Dictionary<int, FieldValueDictionary> Values { get; set; }

        /// <summary>Initializes a new instance of the FormulaValuesDictionary class.</summary>
        public FormulaValuesDictionary()
        {
            // Values is keyed by whatever record id the factory chooses: layout context EntityId,
            // assessment TestId, UnknownId for the blank template, or athleteId.
            Values = new Dictionary<int, FieldValueDictionary>();
            CodeTypeDictionary = new Dictionary<int, CodeTypeDictionaryItem>();
            // Each factory replaces this empty default with the set it builds from the caller's
            // names.
            ReferencedFieldNamesIncludingRoots = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns the given names plus every prefix that ends just before a dot, so a reference to
        /// a nested field also marks its parent entities as referenced. Take "Athlete.Group.Name":
        /// the first dot is at 7, which adds "Athlete". The search resumes at 8, finds the dot at
        /// 13 and adds "Athlete.Group". From 14 no dot is found and the loop stops. Names without a
        /// dot add nothing.
        /// </summary>
        private static HashSet<string> GetReferencedFieldNamesIncludingRoots(IList<string> referencedFieldNames)
        {
            // Seeding the set with the full names means each prefix added below merges into the
            // same case-insensitive set, so repeated or differently cased names collapse to one
            // entry.
            HashSet<string> result = new HashSet<string>(referencedFieldNames, StringComparer.OrdinalIgnoreCase);
            foreach (string name in referencedFieldNames)
            {
                // Each pass searches from just past the previous dot. The condition, the body and
                // the step all call IndexOf with the same startIndex, so they all see the same dot
                // before startIndex moves on.
                for (int startIndex = 0; name.IndexOf('.', startIndex) > -1; startIndex = name.IndexOf('.', startIndex) + 1)
                    result.Add(name.Substring(0, name.IndexOf('.', startIndex)));
            }
            return result;
        }

        /// <summary>For internal use only.  Avoid using in factory code.</summary>
        public static FormulaValuesDictionary CreateForLayoutValues(IDataAccess dataAccess, IGADataAccess gaDataAccess,
            IList<LayoutContext> layoutContexts, Dictionary<int, ILayoutValues> valuess, int userId, int alertPersonId,
            Sport sport, IList<LayoutField> allLayoutFields, bool includeAllFields, EntityDictionary entityDictionary,
            IList<string> referencedFieldNames, int roleId, int timezoneOffsetMinutes)
        {
            // Builds one FieldValueDictionary per layout context that has values. Every entity
            // lookup is loaded up front across all contexts at once. Each record's maps are then
            // assembled from these shared id maps, with no query per record.
            HashSet<string> referencedFieldNamesIncludingRoots = GetReferencedFieldNamesIncludingRoots(referencedFieldNames);

            // A null sport counts as not cricket. The flag only affects how matches are loaded.
            bool isCricket = sport is not null && sport.SportId == CricketSportId;

            FormulaValuesDictionary result = new FormulaValuesDictionary();
            // Must be assigned before the loop below, because GetCodeDictionary reads
            // result.CodeTypeDictionary to resolve code-typed fields.
            result.CodeTypeDictionary = LoadCodeTypeDictionary(entityDictionary, dataAccess, sport);
            result.Sport = sport;
            result.ReferencedFieldNamesIncludingRoots = referencedFieldNamesIncludingRoots;
            result.IncludeAllFields = includeAllFields;
            // Person ids are gathered across every context and its values, together with the user
            // and alert person ids passed in. They are loaded in one deduplicated query, so each
            // record later resolves its person fields from this shared map.
            Dictionary<int, Person> personDictionary = LoadPersonDictionary(dataAccess, CommonAMSData.GetReferencedPersonEntityIds(
                layoutContexts, userId, alertPersonId, allLayoutFields, valuess, includeAllFields, true, referencedFieldNamesIncludingRoots));
            // Each load collects the ids held by fields of one entity type and control type,
            // across all values, then maps id to entity. The loop below uses the same entity and
            // control pairs, so every id it looks up was collected here.
            Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary = LoadMatchDictionary(entityDictionary, gaDataAccess, isCricket,
                CommonAMSData.GetReferencedEntityIds(allLayoutFields,EntityType.GameAnalysisMatch, FPControlType.MatchPicker,valuess.Values.ToList(), referencedFieldNamesIncludingRoots ));
            Dictionary<int, Tournament> tournamentDictionary = LoadTournamentDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.Tournament, FPControlType.DropDownList, valuess.Values.ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, MedicalEvent> medicalEventDictionary = LoadMedicalEventDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.MedicalEvent, FPControlType.DropDownList, valuess.Values.ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, SCType> scTypeDictionary = LoadSCTypeDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.SCType, FPControlType.DropDownList, valuess.Values.ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, Group> groupDictionary = LoadGroupDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.Group, FPControlType.DropDownList, valuess.Values.ToList(), referencedFieldNamesIncludingRoots));
            // Injury codes are collected through BodyAreaPicker fields and matches through
            // MatchPicker fields. The other entity types use DropDownList.
            Dictionary<int, InjuryCode> injuryCodeDictionary = LoadInjuryCodeDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.InjuryCode, FPControlType.BodyAreaPicker, valuess.Values.ToList(), referencedFieldNamesIncludingRoots));
            // The role is read once and shared by every record, and here only the integer map uses
            // it. This overload queries it for any roleId, while the first CreateForAssessment
            // skips the query for UnknownId.
            Role role = new Role();
            RoleOrm.Find(role, dataAccess.Orm, roleId, false);
            Dictionary<int, string> matchSeasonIdToName, matchSeriesIdToName, matchVenueIdToName, matchClubIdToName, matchLengthIdToDescription, matchBallTypeIdToDescription, officialIdToName;
            // Turns the season, series, venue, team, length, ball type and official ids of the
            // loaded matches into name maps. The same seven instances are handed to every record
            // built below, so a change to one is seen by all.
            LoadDerivedMatchDictionaries(matchDictionary, entityDictionary, gaDataAccess, out matchSeasonIdToName, out matchSeriesIdToName, out matchVenueIdToName, out matchClubIdToName, out matchLengthIdToDescription, out matchBallTypeIdToDescription, out officialIdToName);

            foreach (LayoutContext layoutContext in layoutContexts)
            {
                ILayoutValues values;
                // A context with no entry in valuess gets no FieldValueDictionary at all, so
                // Values can hold fewer keys than there are contexts.
                if (valuess.TryGetValue(layoutContext.EntityId, out values) == false)
                    continue;

                // Supplies the ids that person fields of this context resolve against. The
                // context's own person, creator and modifier come from the context, and the user
                // and alert person are the shared ids.
                CommonAMSData.PersonContext personContext = new CommonAMSData.PersonContext
                {
                    PersonId = layoutContext.PersonId,
                    CreatorId = layoutContext.CreatorId,
                    UserId = userId,
                    AlertPersonId = alertPersonId,
                    ModifierId = layoutContext.ModifierId
                };

                // Each entity map is built in two steps. First the values are turned into field
                // name to id, for fields of one entity type and control type. Then each id is
                // replaced by the entity from the shared map loaded above, using the helper's
                // handling of ids missing from that map.
                FieldValueDictionary fieldValueDictionary = new FieldValueDictionary
                {
                    GroupDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.Group, FPControlType.DropDownList, referencedFieldNamesIncludingRoots), groupDictionary),
                    InjuryCodeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.InjuryCode, FPControlType.BodyAreaPicker, referencedFieldNamesIncludingRoots), injuryCodeDictionary),
                    MatchDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.GameAnalysisMatch, FPControlType.MatchPicker, referencedFieldNamesIncludingRoots), matchDictionary),
                    MatchSeasonIdToName = matchSeasonIdToName,
                    MatchSeriesIdToName = matchSeriesIdToName,
                    MatchVenueIdToName = matchVenueIdToName,
                    MatchClubIdToName = matchClubIdToName,
                    MatchLengthIdToDescription = matchLengthIdToDescription,
                    MatchBallTypeIdToDescription = matchBallTypeIdToDescription,
                    OfficialIdToName = officialIdToName,
                    CodeDictionary = GetCodeDictionary(allLayoutFields, referencedFieldNamesIncludingRoots, result, values),  // Code lookups
                    SCTypeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.SCType, FPControlType.DropDownList, referencedFieldNamesIncludingRoots), scTypeDictionary),
                    TournamentDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.Tournament, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                        tournamentDictionary),
                    MedicalEventDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.MedicalEvent, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                        medicalEventDictionary),

                    DateDictionary = CommonAMSData.GetLayoutFieldNameToDateDictionary(layoutContext.Date, layoutContext.DateCreatedUTC, layoutContext.DateModifiedUTC, includeAllFields,
                        referencedFieldNamesIncludingRoots, timezoneOffsetMinutes),

                    IntegerDictionary = CommonAMSData.GetLayoutFieldNameToIntegerDictionary(role, includeAllFields, referencedFieldNamesIncludingRoots),

                    TimeDictionary = CommonAMSData.GetLayoutFieldNameToTimeDictionary(layoutContext.DateCreatedUTC,
                        layoutContext.DateModifiedUTC, includeAllFields, referencedFieldNamesIncludingRoots),

                    PersonDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(CommonAMSData.GetNameToPersonIdDictionaryFromLayoutValues(
                        personContext, allLayoutFields, values, true, includeAllFields, referencedFieldNamesIncludingRoots), personDictionary)
                };
                // Dictionary.Add throws ArgumentException if two contexts share an EntityId.
                result.Values.Add(layoutContext.EntityId, fieldValueDictionary);
            }

            return result;
        }

        /// <summary>
        /// Resolves code-typed fields for one record. A field's value is paired with the field's
        /// EntityId as its code type id. So value 12 on a field whose EntityId is 40 is looked up
        /// under the key (12, 40). The map of every code of every loaded code type is rebuilt on
        /// each call, so once per record.
        /// </summary>
        private static Dictionary<string, Code> GetCodeDictionary(IList<LayoutField> allLayoutFields, HashSet<string> referencedFieldNamesIncludingRoots, FormulaValuesDictionary result, ILayoutValues values)
        {
            Dictionary<string, Tuple<int, int>> layoutFieldNameToCode = CommonAMSData.GetLayoutFieldNameToValueDictionaryFromLayoutValues(allLayoutFields, values, EntityType.CodeType, FPControlType.DropDownList, referencedFieldNamesIncludingRoots,
            (value, layoutField) => new Tuple<int, int>(value, layoutField.EntityId));
            // Flattens all code types into one map keyed by (CodeId, CodeTypeId). ToDictionary
            // throws if two codes share both ids.
            Dictionary<Tuple<int, int>, Code> codeIdAndCodeTypeIdToCode = result.CodeTypeDictionary.SelectMany(x => x.Value.Codes.Select(y => y)).ToDictionary(x => new Tuple<int, int>(x.CodeId, x.CodeTypeId), x => x);
            Dictionary<string, Code> result2 = CommonAMSData.GetLayoutFieldNameToEntityDictionary(layoutFieldNameToCode, codeIdAndCodeTypeIdToCode);
            return result2;
        }

        /// <summary>
        /// Same resolution as GetCodeDictionary, but the values come from one assessment's field
        /// map. The blank-template overload passes null for that map.
        /// </summary>
        private static Dictionary<string, Code> GetCodeDictionaryFromAssessmentFields(IList<LayoutField> allLayoutFields, HashSet<string> referencedFieldNamesIncludingRoots, FormulaValuesDictionary result, Dictionary<string, AssessmentField> assessmentFields)
        {
            Dictionary<string, Tuple<int, int>> layoutFieldNameToCode = CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.CodeType, FPControlType.DropDownList, referencedFieldNamesIncludingRoots,
                (value, layoutField) => new Tuple<int, int>(value, layoutField.EntityId));
            Dictionary<Tuple<int, int>, Code> codeIdAndCodeTypeIdToCode = result.CodeTypeDictionary.SelectMany(x => x.Value.Codes.Select(y => y)).ToDictionary(x => new Tuple<int, int>(x.CodeId, x.CodeTypeId), x => x);
            Dictionary<string, Code> result2 = CommonAMSData.GetLayoutFieldNameToEntityDictionary(layoutFieldNameToCode, codeIdAndCodeTypeIdToCode);
            return result2;
        }

        /// <summary>For internal use only.  Avoid using in factory code.</summary>
        public static FormulaValuesDictionary CreateForAssessment(IDataAccess dataAccess, IGADataAccess gaDataAccess,
            IList<Assessment> assessments, int userId, int alertPersonId,
            Sport sport, IList<LayoutField> allLayoutFields,
            Dictionary<int, Dictionary<string, AssessmentField>> assessmentIdToFieldNameToAssessmentFieldDictionary,
            bool includeAllFields, EntityDictionary entityDictionary,
            IList<string> referencedFieldNames, int roleId, int timezoneOffsetMinutes)
        {
            // Builds one FieldValueDictionary per assessment, keyed by TestId. It follows the same
            // order as CreateForLayoutValues: shared maps first, then per-record resolution. Field
            // values come from the per-assessment field maps rather than ILayoutValues.
            HashSet<string> referencedFieldNamesIncludingRoots = GetReferencedFieldNamesIncludingRoots(referencedFieldNames);

            bool isCricket = sport is not null && sport.SportId == CricketSportId;

            FormulaValuesDictionary result = new FormulaValuesDictionary();
            result.CodeTypeDictionary = LoadCodeTypeDictionary(entityDictionary, dataAccess, sport);
            result.Sport = sport;
            result.ReferencedFieldNamesIncludingRoots = referencedFieldNamesIncludingRoots;
            result.IncludeAllFields = includeAllFields;
            // Persons are gathered across all assessments and their fields, then loaded in one
            // query.
            Dictionary<int, Person> personDictionary = LoadPersonDictionary(dataAccess,
                CommonAMSData.GetReferencedPersonEntityIds(assessments, userId, alertPersonId, allLayoutFields, assessmentIdToFieldNameToAssessmentFieldDictionary, includeAllFields, true,
                referencedFieldNamesIncludingRoots));
            // Each load flattens the fields of every assessment into one list before collecting
            // ids. The flattening is redone for each entity type.
            Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary = LoadMatchDictionary(entityDictionary, gaDataAccess, isCricket,
                CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.GameAnalysisMatch, FPControlType.MatchPicker, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots ));
            Dictionary<int, Tournament> tournamentDictionary = LoadTournamentDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.Tournament, FPControlType.DropDownList, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, MedicalEvent> medicalEventDictionary = LoadMedicalEventDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.MedicalEvent, FPControlType.DropDownList, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, SCType> scTypeDictionary = LoadSCTypeDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.SCType, FPControlType.DropDownList, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, Group> groupDictionary = LoadGroupDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.Group, FPControlType.DropDownList, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots));
            Dictionary<int, InjuryCode> injuryCodeDictionary = LoadInjuryCodeDictionary(entityDictionary, dataAccess, CommonAMSData.GetReferencedEntityIds(allLayoutFields, EntityType.InjuryCode, FPControlType.BodyAreaPicker, assessmentIdToFieldNameToAssessmentFieldDictionary.Values.SelectMany(x => x.Values).ToList(), referencedFieldNamesIncludingRoots));
            Role role = new Role();
            // When roleId equals UnknownId, role stays a new, unfilled Role. Otherwise only its
            // role and role type fields are read.
            if (roleId != UnknownId)
                RoleOrm.Find(role, dataAccess.Orm, roleId, false, new[] { RoleFieldIndex.fldRole, RoleFieldIndex.fldRoleType });
            Dictionary<int, string> matchSeasonIdToName, matchSeriesIdToName, matchVenueIdToName, matchClubIdToName, matchLengthIdToDescription, matchBallTypeIdToDescription, officialIdToName;
            LoadDerivedMatchDictionaries(matchDictionary, entityDictionary, gaDataAccess, out matchSeasonIdToName, out matchSeriesIdToName, out matchVenueIdToName, out matchClubIdToName, out matchLengthIdToDescription, out matchBallTypeIdToDescription, out officialIdToName);

            foreach (Assessment assessment in assessments)
            {
                Dictionary<string, AssessmentField> assessmentFields;
                // An assessment with no field map still gets an entry, built from an empty
                // case-insensitive map, so its date, time, integer and person context values are
                // still produced. CreateForLayoutValues instead skips such records.
                if (assessmentIdToFieldNameToAssessmentFieldDictionary.TryGetValue(assessment.TestId, out assessmentFields) == false)
                    assessmentFields = new Dictionary<string, AssessmentField>(StringComparer.OrdinalIgnoreCase);

                // The subject person is AthleteId_NotRequired, and the modifier comes from
                // ModifiedById.
                CommonAMSData.PersonContext personContext = new CommonAMSData.PersonContext
                {
                    PersonId = assessment.AthleteId_NotRequired,
                    CreatorId = assessment.CreatorId,
                    UserId = userId,
                    AlertPersonId = alertPersonId,
                    ModifierId = assessment.ModifiedById
                };

                // Same per-field maps as in CreateForLayoutValues, but the date map takes TestDate
                // as the record's own date.
                FieldValueDictionary fieldValueDictionary = new FieldValueDictionary
                {
                    GroupDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.Group, FPControlType.DropDownList, referencedFieldNamesIncludingRoots), groupDictionary),
                    InjuryCodeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.InjuryCode, FPControlType.BodyAreaPicker, referencedFieldNamesIncludingRoots), injuryCodeDictionary),
                    MatchDictionary =
                        CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.GameAnalysisMatch, FPControlType.MatchPicker, referencedFieldNamesIncludingRoots), matchDictionary),
                    MatchSeasonIdToName = matchSeasonIdToName,
                    MatchSeriesIdToName = matchSeriesIdToName,
                    MatchVenueIdToName = matchVenueIdToName,
                    MatchClubIdToName = matchClubIdToName,
                    MatchLengthIdToDescription = matchLengthIdToDescription,
                    MatchBallTypeIdToDescription = matchBallTypeIdToDescription,
                    OfficialIdToName = officialIdToName,
                    CodeDictionary = GetCodeDictionaryFromAssessmentFields(allLayoutFields, referencedFieldNamesIncludingRoots, result, assessmentFields),  // Code lookups
                    IntegerDictionary = CommonAMSData.GetLayoutFieldNameToIntegerDictionary(role, includeAllFields, referencedFieldNamesIncludingRoots),
                    SCTypeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.SCType, FPControlType.DropDownList, referencedFieldNamesIncludingRoots), scTypeDictionary),
                    TournamentDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.Tournament, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                        tournamentDictionary),
                    MedicalEventDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                        CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, assessmentFields, EntityType.MedicalEvent, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                        medicalEventDictionary),

                    DateDictionary = CommonAMSData.GetLayoutFieldNameToDateDictionary(assessment.TestDate, assessment.DateCreatedUTC,
                        assessment.DateModifiedUTC, includeAllFields, referencedFieldNamesIncludingRoots, timezoneOffsetMinutes),

                    TimeDictionary = CommonAMSData.GetLayoutFieldNameToTimeDictionary(assessment.DateCreatedUTC,
                        assessment.DateModifiedUTC, includeAllFields, referencedFieldNamesIncludingRoots),

                    PersonDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(CommonAMSData.GetNameToPersonIdDictionary(
                        personContext, allLayoutFields, assessmentFields, true, includeAllFields, referencedFieldNamesIncludingRoots), personDictionary)
                };
                // Add throws ArgumentException if two assessments share a TestId.
                result.Values.Add(assessment.TestId, fieldValueDictionary);
            }

            return result;
        }

        /// <summary>For internal use only.  Avoid using in factory code.</summary>
        public static FormulaValuesDictionary CreateForAssessment(IDataAccess dataAccess,
            IGADataAccess gaDataAccess, int userId, int alertPersonId, Sport sport, IList<LayoutField> allLayoutFields,
            EntityDictionary entityDictionary, IList<string> referencedFieldNames,
            bool includeAlertPerson, int roleId, int timezoneOffsetMinutes)
        {
            // Builds a single record with no stored values, for evaluating formulas without an
            // assessment. IncludeAllFields is set to true regardless of any caller choice. The
            // person map uses includeAlertPerson in the position where the other factories pass
            // includeAllFields.
            HashSet<string> referencedFieldNamesIncludingRoots = GetReferencedFieldNamesIncludingRoots(referencedFieldNames);
            FormulaValuesDictionary result = new FormulaValuesDictionary();
            result.CodeTypeDictionary = LoadCodeTypeDictionary(entityDictionary, dataAccess, sport);
            result.Sport = sport;
            result.ReferencedFieldNamesIncludingRoots = referencedFieldNamesIncludingRoots;
            result.IncludeAllFields = true;
            Role role = new Role();
            RoleOrm.Find(role, dataAccess.Orm, roleId, false);
            // With a null match map, LoadDerivedMatchDictionaries collects no ids, makes no data
            // access calls and returns seven empty maps.
            Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary = null;
            Dictionary<int, string> matchSeasonIdToName, matchSeriesIdToName, matchVenueIdToName, matchClubIdToName, matchLengthIdToDescription, matchBallTypeIdToDescription, officialIdToName;
            LoadDerivedMatchDictionaries(matchDictionary, entityDictionary, gaDataAccess, out matchSeasonIdToName, out matchSeriesIdToName, out matchVenueIdToName, out matchClubIdToName, out matchLengthIdToDescription, out matchBallTypeIdToDescription, out officialIdToName);

            // One id fills the person, creator and modifier, and also keys the single entry in
            // Values.
            const int anonymousOrElementLessPersonId = UnknownId;
            CommonAMSData.PersonContext personContext = new CommonAMSData.PersonContext
            {
                PersonId = anonymousOrElementLessPersonId,
                CreatorId = anonymousOrElementLessPersonId,
                UserId = userId,
                AlertPersonId = alertPersonId,
                ModifierId = anonymousOrElementLessPersonId
            };

            // Field values and id maps are null for every entity type. The null-as casts give each
            // generic helper call a type to infer from a null argument. Dates and times are built
            // from FP.UnknownDate.
            FieldValueDictionary fieldValueDictionary = new FieldValueDictionary
            {
                GroupDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.Group, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                    null as Dictionary<int, Group>),
                InjuryCodeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.InjuryCode, FPControlType.BodyAreaPicker, referencedFieldNamesIncludingRoots),
                    null as Dictionary<int, InjuryCode>),
                MatchDictionary =
                    CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.GameAnalysisMatch, FPControlType.MatchPicker, referencedFieldNamesIncludingRoots), matchDictionary),
                MatchSeasonIdToName = matchSeasonIdToName,
                MatchSeriesIdToName = matchSeriesIdToName,
                MatchVenueIdToName = matchVenueIdToName,
                MatchClubIdToName = matchClubIdToName,
                MatchLengthIdToDescription = matchLengthIdToDescription,
                MatchBallTypeIdToDescription = matchBallTypeIdToDescription,
                OfficialIdToName = officialIdToName,
                CodeDictionary = GetCodeDictionaryFromAssessmentFields(allLayoutFields, referencedFieldNamesIncludingRoots, result, null),  // Code lookups
                IntegerDictionary = CommonAMSData.GetLayoutFieldNameToIntegerDictionary(role, result.IncludeAllFields, referencedFieldNamesIncludingRoots),
                SCTypeDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.SCType, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                    null as Dictionary<int, SCType>),
                TournamentDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.Tournament, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                    null as Dictionary<int, Tournament>),
                MedicalEventDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(
                    CommonAMSData.GetLayoutFieldNameToValueDictionary(allLayoutFields, null, EntityType.MedicalEvent, FPControlType.DropDownList, referencedFieldNamesIncludingRoots),
                    null as Dictionary<int, MedicalEvent>),

                DateDictionary = CommonAMSData.GetLayoutFieldNameToDateDictionary(FP.UnknownDate, FP.UnknownDate, FP.UnknownDate,
                        result.IncludeAllFields, referencedFieldNamesIncludingRoots, timezoneOffsetMinutes),

                TimeDictionary = CommonAMSData.GetLayoutFieldNameToTimeDictionary(FP.UnknownDate, FP.UnknownDate,
                        result.IncludeAllFields, referencedFieldNamesIncludingRoots),

                PersonDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(CommonAMSData.GetNameToPersonIdDictionary(
                    personContext, allLayoutFields, null, true, includeAlertPerson, referencedFieldNamesIncludingRoots), null as Dictionary<int, Person>)
            };

            // Callers find this record under UnknownId.
            result.Values.Add(anonymousOrElementLessPersonId, fieldValueDictionary);
            return result;
        }

        /// <summary>
        /// Starts from the cached code types in the entity dictionary, when one is given. It then
        /// adds any person code types for the sport that the cache lacks, loading their code types
        /// and codes from data access. A queued code type that data access does not return is left
        /// out of the result.
        /// </summary>
        private static Dictionary<int, CodeTypeDictionaryItem> LoadCodeTypeDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, Sport sport)
        {
            Dictionary<int, CodeTypeDictionaryItem> result = [];

            // The cache entries are copied into a new dictionary, so adding to result does not
            // change entityDictionary.CodeTypeDictionary.
            if (entityDictionary is not null) 
                foreach (KeyValuePair<int, CodeTypeDictionaryItem> item in entityDictionary.CodeTypeDictionary)
                    result.Add(item.Key, item.Value);

            List<int> personCodeTypeIds = CommonAMSHelpers.GetPersonCodeTypeIds(sport);
            HashSet<int> codeTypeIdsToLoad = [];
            // Only person code type ids missing from result are queued. If all are already cached,
            // no query runs.
            foreach (int personCodeTypeId in personCodeTypeIds) 
                if (result.TryGetValue(personCodeTypeId, out CodeTypeDictionaryItem _) == false)
                    codeTypeIdsToLoad.Add(personCodeTypeId);

            if (codeTypeIdsToLoad.Count > 0)
            {
                CodeType[] codeTypes = dataAccess.GetCodeTypesByCodeTypeIds(null, personCodeTypeIds);
                Code[] codes = dataAccess.FindCodesByCodeTypeIds(null, personCodeTypeIds);
                // Groups the fetched codes by code type, then by code id. The indexer lets a later
                // row with the same code id replace an earlier one.
                Dictionary<int, Dictionary<int, Code>> codeTypeIdToCodes = [];
                foreach(Code row in codes)
                {
                    if (codeTypeIdToCodes.TryGetValue(row.CodeTypeId, out Dictionary<int, Code> codeIdToCode) == false)
                    {
                        codeIdToCode = [];
                        codeTypeIdToCodes.Add(row.CodeTypeId, codeIdToCode);
                    }

                    codeIdToCode[row.CodeId] = row;
                }

                // Only queued ids are written, so code types taken from the cache are kept as they
                // were.
                foreach (int codeTypeId in codeTypeIdsToLoad)
                {
                    // A queued id with no matching CodeType row is skipped. One with a CodeType
                    // but no codes gets an empty code map.
                    CodeType codeType = codeTypes.FirstOrDefault(ct => ct.CodeTypeId == codeTypeId);
                    if (codeType is not null)
                    {
                        if (codeTypeIdToCodes.TryGetValue(codeTypeId, out Dictionary<int, Code> codeIdToCode) == false)
                            codeIdToCode = [];

                        result[codeTypeId] = new(codeTypeId, codeType.ValueType, codeIdToCode, codeType.HasColors);
                    }
                }
            }

            return result;
        }

        private static Dictionary<int, Person> LoadPersonDictionary(IDataAccess dataAccess, IList<int> referencedPersonIds)
        {
            // Duplicate ids are removed before the query, and an empty list makes no query.
            // Persons not returned are simply absent, and the indexer keeps the last row for a
            // repeated PersonId.
            Dictionary<int, Person> personDictionary = [];
            HashSet<int> referencedPersonIds2 = new HashSet<int>(referencedPersonIds);
            if (referencedPersonIds2.Count > 0)
            {
                PersonFieldIndex[] personFieldIndicess = null;
                IList<Person> persons = dataAccess.GetPersonsByPersonIds(personFieldIndicess, referencedPersonIds2);
                foreach (Person person in persons)
                    personDictionary[person.PersonId] = person;
            }
            return personDictionary;
        }

        private static Dictionary<int, GameAnalysisMatchDictionaryItem> LoadMatchDictionary(EntityDictionary entityDictionary, IGADataAccess dataAccess,
            bool isCricket, IList<int> referencedMatchIds)
        {
            // With an entity dictionary, cached matches are copied in and only the misses are
            // queued. Without one, every referenced id is loaded. For ids {4, 9} with only 4
            // cached, 4 comes from the cache and only 9 is passed to the loader.
            Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary = new Dictionary<int, GameAnalysisMatchDictionaryItem>(referencedMatchIds.Count);

            ICollection<int> matchIdsToLoad = null;
            if (entityDictionary is not null)
            {
                matchIdsToLoad = new HashSet<int>();
                foreach (int matchId in referencedMatchIds)
                {
                    GameAnalysisMatchDictionaryItem matchDictionaryItem;
                    if (entityDictionary.GameAnalysisMatchDictionary.TryGetValue(matchId, out matchDictionaryItem))
                        matchDictionary[matchId] = matchDictionaryItem;
                    else
                        matchIdsToLoad.Add(matchId);
                }
            }
            // Null here means no entity dictionary was given, so nothing was taken from a cache.
            if (matchIdsToLoad is null)
                matchIdsToLoad = new HashSet<int>(referencedMatchIds);

            // No load runs when every referenced match was cached or none was referenced.
            if (matchIdsToLoad.Count > 0)
            {
                Dictionary<int, GameAnalysisClubDictionaryItem> clubDictionaryToLoad = [];
                int[] fixtureIds = [];
                // matchDictionary is a reference passed to the loader and returned below. The club
                // map and the empty fixture array are locals that are not read after the call.
                CommonAMSData.LoadEntityDictionaryMatchesAndClubs(dataAccess, clubDictionaryToLoad, matchDictionary, isCricket, matchIdsToLoad, true, fixtureIds);
            }

            return matchDictionary;
        }

        private static Dictionary<int, SCType> LoadSCTypeDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, IList<int> scTypeIds)
        {
            // Queries data access for the given ids and keys the rows by TypeId. ToDictionary
            // throws if two rows share a TypeId.
            return dataAccess.GetSCTypesByIds(scTypeIds).ToDictionary(x => x.TypeId);
        }

        private static Dictionary<int, Tournament> LoadTournamentDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, IList<int> referencedTournamentIds)
        {
            // Rows are keyed by TournamentId. A repeated id makes ToDictionary throw, and
            // tournaments not returned are absent.
            return dataAccess.GetTournamentsByTournamentIds(null, referencedTournamentIds).ToDictionary(x => x.TournamentId);
        }

        private static Dictionary<int, MedicalEvent> LoadMedicalEventDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, IList<int> referencedMedicalEventIds)
        {
            // Rows are keyed by MedicalEventId. A repeated id makes ToDictionary throw, and events
            // not returned are absent.
            return dataAccess.GetMedicalEvents(referencedMedicalEventIds).ToDictionary(x => x.MedicalEventId);
        }

        private static Dictionary<int, Group> LoadGroupDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, IList<int> referencedGroupIds)
        {
            // Groups found in the entity dictionary cache are copied in and the misses are queued.
            // Without an entity dictionary, every referenced id counts as a miss.
            Dictionary<int, Group> groupDictionary = new Dictionary<int, Group>(referencedGroupIds.Count);

            ICollection<int> groupIdsToLoad = null;
            if (entityDictionary is not null)
            {
                groupIdsToLoad = new HashSet<int>();
                foreach (int groupId in referencedGroupIds)
                {
                    Group group;
                    if (entityDictionary.GroupDictionary.TryGetValue(groupId, out group))
                        groupDictionary[groupId] = group;
                    else
                        groupIdsToLoad.Add(groupId);
                }
            }
            if (groupIdsToLoad is null)
                groupIdsToLoad = new HashSet<int>(referencedGroupIds);

            // The query runs only when some referenced id was not found in the cache. Returned
            // groups are stored by GroupId.
            if (groupIdsToLoad.Count > 0)
            {
                GroupFieldIndex[] groupFieldIndicess = null;
                foreach (Group group in dataAccess.GetGroupsByGroupIds(groupFieldIndicess, referencedGroupIds))
                    groupDictionary[group.GroupId] = group;
            }
            return groupDictionary;
        }

        private static Dictionary<int, InjuryCode> LoadInjuryCodeDictionary(EntityDictionary entityDictionary, IDataAccess dataAccess, IList<int> referencedInjuryCodeIds)
        {
            // Cached entries hold an InjuryCodeDictionaryItem, and its InjuryCode is what is
            // stored here.
            Dictionary<int, InjuryCode> injuryCodeDictionary = new Dictionary<int, InjuryCode>(referencedInjuryCodeIds.Count);

            ICollection<int> injuryCodeIdsToLoad = null;
            if (entityDictionary is not null)
            {
                injuryCodeIdsToLoad = new HashSet<int>();
                foreach (int injuryCodeId in referencedInjuryCodeIds)
                {
                    InjuryCodeDictionaryItem injuryCodeDictionaryItem;
                    if (entityDictionary.InjuryCodeDictionary.TryGetValue(injuryCodeId, out injuryCodeDictionaryItem))
                        injuryCodeDictionary[injuryCodeId] = injuryCodeDictionaryItem.InjuryCode;
                    else
                        injuryCodeIdsToLoad.Add(injuryCodeId);
                }
            }
            if (injuryCodeIdsToLoad is null)
                injuryCodeIdsToLoad = new HashSet<int>(referencedInjuryCodeIds);

            // Any miss loads every injury code through InjuryCodeOrm.FindAll and stores all of
            // them. So the result can hold injury codes that were never referenced.
            if (injuryCodeIdsToLoad.Count > 0)
            {
                foreach (InjuryCode injuryCode in InjuryCodeOrm.FindAll(dataAccess.Orm, null, null, null, -1))
                    injuryCodeDictionary[injuryCode.InjuryCodeId] = injuryCode;
            }
            return injuryCodeDictionary;
        }

        private static void LoadDerivedMatchDictionaries(
            Dictionary<int, GameAnalysisMatchDictionaryItem> matchDictionary, EntityDictionary entityDictionary, IGADataAccess dataAccess,
            out Dictionary<int, string> matchSeasonIdToName, out Dictionary<int, string> matchSeriesIdToName, out Dictionary<int, string> matchVenueIdToName, out Dictionary<int, string> matchClubIdToName,
            out Dictionary<int, string> matchLengthIdToDescription, out Dictionary<int, string> matchBallTypeIdToDescription, out Dictionary<int, string> officialIdToName)
        {
            // Collects the ids of seasons, series, venues, teams, match lengths, ball types and
            // officials across every match. Each set then becomes an id-to-name map with at most
            // one query per set. An empty set makes no query and yields an empty map. All seven
            // out parameters are assigned on every path, including a null match map.
            HashSet<int> matchSeasonIdsToLookUp = [],
                         matchSeriesIdsToLookUp = [],
                         matchVenueIdsToLookUp = [],
                         matchTeamIdsToLookUp = [],
                         matchLengthIdsToLookUp = [],
                         matchBallTypeIdsToLookUp = [],
                         officialIdsToLookUp = [];
            // A null match map, as the blank-template factory passes, leaves every set empty.
            if (matchDictionary != null)
            {
                foreach (GameAnalysisMatchDictionaryItem item in matchDictionary.Values)
                {
                    matchSeasonIdsToLookUp.Add(item.SeasonId);
                    matchSeriesIdsToLookUp.Add(item.SeriesId);
                    matchVenueIdsToLookUp.Add(item.VenueId);
                    matchTeamIdsToLookUp.UnionWith(item.TeamIds);
                    // Match length and ball type ids are kept only when above zero and not
                    // UnknownId. Season, series, venue, team and official ids are added as they
                    // are.
                    if (item.MatchLengthId > 0 && item.MatchLengthId != UnknownId)
                        matchLengthIdsToLookUp.Add(item.MatchLengthId);
                    if (item.BallTypeId > 0 && item.BallTypeId != UnknownId)
                        matchBallTypeIdsToLookUp.Add(item.BallTypeId);
                    officialIdsToLookUp.UnionWith(item.GetAllOfficialIds());
                }
            }

            Season[] matchSeasons;
            // Season, series and venue queries request only the id and name fields.
            if (matchSeasonIdsToLookUp.Count > 0)
                matchSeasons = dataAccess.GetSeasonsBySeasonIds([SeasonFieldIndex.fldSeason, SeasonFieldIndex.fldName], matchSeasonIdsToLookUp);
            else
                matchSeasons = [];
            // Dictionary.Add throws if a query returns the same id twice.
            matchSeasonIdToName = [];
            foreach (Season season in matchSeasons)
                matchSeasonIdToName.Add(season.SeasonId, season.Name);

            Series[] matchSeriess;
            if (matchSeriesIdsToLookUp.Count > 0)
                matchSeriess = dataAccess.GetSeriessBySeriesIds([SeriesFieldIndex.fldSeries, SeriesFieldIndex.fldName], matchSeriesIdsToLookUp);
            else
                matchSeriess = [];
            matchSeriesIdToName = [];
            foreach (Series series in matchSeriess)
                matchSeriesIdToName.Add(series.SeriesId, series.Name);

            Venue[] matchVenues;
            if (matchVenueIdsToLookUp.Count > 0)
                matchVenues = dataAccess.GetVenuesByVenueIds([VenueFieldIndex.fldVenue, VenueFieldIndex.fldName], matchVenueIdsToLookUp);
            else
                matchVenues = [];
            matchVenueIdToName = [];
            foreach (Venue venue in matchVenues)
                matchVenueIdToName.Add(venue.VenueId, venue.Name);

            GACode[] matchLengthGACodes;
            // These rows are fetched by GA code type, not by the collected ids, so the map holds
            // every code of that type. The id set only decides whether the query runs.
            if (matchLengthIdsToLookUp.Count > 0)
                matchLengthGACodes = dataAccess.GetGACodes([GACodeFieldIndex.fldCode, GACodeFieldIndex.fldDescription], MatchLengthGACodeType, false, null);
            else
                matchLengthGACodes = [];
            matchLengthIdToDescription = [];
            foreach (GACode matchLength in matchLengthGACodes)
                matchLengthIdToDescription.Add(matchLength.CodeId, matchLength.Description);

            GACode[] matchBallTypeGACodes;
            if (matchBallTypeIdsToLookUp.Count > 0)
                matchBallTypeGACodes = dataAccess.GetGACodes([GACodeFieldIndex.fldCode, GACodeFieldIndex.fldDescription], MatchBallTypeGACodeType, false, null);
            else
                matchBallTypeGACodes = [];
            matchBallTypeIdToDescription = [];
            foreach (GACode matchBallType in matchBallTypeGACodes)
                matchBallTypeIdToDescription.Add(matchBallType.CodeId, matchBallType.Description);

            Official[] officials;
            if (officialIdsToLookUp.Count > 0)
                officials = dataAccess.GetOfficials([OfficialFieldIndex.fldOfficial, OfficialFieldIndex.fldOtherNames, OfficialFieldIndex.fldSurname], officialIdsToLookUp, true, null);
            else
                officials = [];
            officialIdToName = [];
            foreach (Official official in officials)
            {
                // NameFormat is assigned on each official before FullName is read, so the stored
                // name is read with that format already set.
                official.NameFormat = PlayerNameFormat.FirstNameLastName;
                officialIdToName.Add(official.OfficialId, official.FullName);
            }

            // Team ids are resolved like the entity loaders: cached club descriptions first, then
            // a query for the misses only. Without an entity dictionary, every team id is queried.
            matchClubIdToName = [];
            ICollection<int> clubIdsToLoad = null;
            if (entityDictionary is not null)
            {
                clubIdsToLoad = new HashSet<int>();
                foreach (int clubId in matchTeamIdsToLookUp)
                {
                    GameAnalysisClubDictionaryItem clubDictionaryItem;
                    if (entityDictionary.GameAnalysisClubDictionary.TryGetValue(clubId, out clubDictionaryItem))
                        matchClubIdToName[clubId] = clubDictionaryItem.Description;
                    else
                        clubIdsToLoad.Add(clubId);
                }
            }
            if (clubIdsToLoad is null)
                clubIdsToLoad = new HashSet<int>(matchTeamIdsToLookUp);

            if (clubIdsToLoad.Count > 0)
            {
                // Loaded clubs are only the cache misses, so Add meets an existing key only if the
                // query returns an id twice.
                foreach (Club club in dataAccess.GetClubsByClubIds([ClubFieldIndex.fldClub, ClubFieldIndex.fldName], clubIdsToLoad))
                    matchClubIdToName.Add(club.ClubId, club.Name);
            }
        }

        /// <summary>
        /// Builds a single record for one athlete, keyed by athleteId, that holds only person
        /// fields. Every other per-field map keeps its constructor default: empty for the entity,
        /// code, date, integer and time maps, and null for the id-to-name maps. The entity
        /// dictionary is used only for code types.
        /// </summary>
        public static FormulaValuesDictionary CreateForPerson(IDataAccess dataAccess,
            int athleteId, int userId, Sport sport, IList<LayoutField> allLayoutFields, bool includeAllFields, EntityDictionary entityDictionary,
            IList<string> referencedFieldNames)
        {
            HashSet<string> referencedFieldNamesIncludingRoots = GetReferencedFieldNamesIncludingRoots(referencedFieldNames);
            FormulaValuesDictionary result = new FormulaValuesDictionary();
            result.CodeTypeDictionary = LoadCodeTypeDictionary(entityDictionary, dataAccess, sport);
            // The athlete and user are fetched directly, without the entity dictionary or
            // LoadPersonDictionary. ToDictionary throws if the query returns the same PersonId
            // twice.
            Dictionary<int, Person> personDictionary = dataAccess.GetPersonsByPersonIds(null, new int[] { athleteId, userId }).ToDictionary(x => x.PersonId);

            result.Sport = sport;
            result.ReferencedFieldNamesIncludingRoots = referencedFieldNamesIncludingRoots;
            result.IncludeAllFields = includeAllFields;
            // Only the athlete and the user are real ids here. The creator, modifier and alert
            // person are UnknownId.
            CommonAMSData.PersonContext personContext = new CommonAMSData.PersonContext
            {
                PersonId = athleteId,
                CreatorId = UnknownId,
                UserId = userId,
                AlertPersonId = UnknownId,
                ModifierId = UnknownId
            };

            // The fourth argument to GetNameToPersonIdDictionary is false here, while the other
            // factories pass true.
            FieldValueDictionary fieldValueDictionary = new FieldValueDictionary
            {
                PersonDictionary = CommonAMSData.GetLayoutFieldNameToEntityDictionary(CommonAMSData.GetNameToPersonIdDictionary(
                    personContext, allLayoutFields, null, false, includeAllFields, referencedFieldNamesIncludingRoots), personDictionary)
            };

            result.Values.Add(athleteId, fieldValueDictionary);
            return result;
        }
    }
}

/*
 * Turns dotted report field keys into typed values for exercise, program, week, session,
 * session-element and type records, and builds the lists of bindable fields for each of those
 * levels. Each ResolveValue method gets a key already split into a first token and a remainder. An
 * empty remainder selects a direct field, and a non-empty remainder under a child token is split
 * again with SplitField and passed to the person, type or code resolver. The GetDataBindingItems
 * methods copy a static list and append child groups under prefixes such as "Creator.", which must
 * match the tokens the resolvers accept. Program, week, session and element records are fetched
 * from the StoreLevel by index on each call, and in these methods a key that matches nothing
 * returns None with a null value.
 */
namespace FenlaNor.AMS.ReportEngine
{
    #region Imports

    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Layouts;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using System;
    using System.Collections.Generic;

    #endregion

    public sealed partial class ReportResolver : IReportResolver
    {
        #region SCExercise-level

        /// <summary>
        /// Resolves one report field of an exercise. Every field here is a leaf, so a non-empty
        /// remainder always yields None. Flags come back as Int32 1 or 0, not as bool.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCExercise(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            out ReportBenchmarkInfo benchmarkInfo,
            SCExercise scExercise)
        {
            // Exercise fields never carry benchmark data, but the out parameter must be assigned
            // on every path.
            benchmarkInfo = null;

            // A remainder here means the key asks for a sub-field of a leaf, so the switch is
            // skipped and control drops to the None return. For example, "Title" alone gives the
            // String title, but "Title" with remainder "X" gives None.
            if (string.IsNullOrEmpty(keyFieldRemainder) == true)
            {
                // A C# string switch compares whole tokens exactly and case-sensitively, so
                // "title" or "Title " matches no case. The returned type tells the caller how to
                // read the boxed object in value.
                switch (keyFieldToken0)
                {
                    // Creator comes back as a plain Int32 with no person lookup. Unlike the
                    // program, week and session levels, this level has no "Creator." child path,
                    // because a remainder is refused above.
                    case "Creator":
                        value = scExercise.Creator;
                        return ReportResolverValueType.Int32;
                    // Both date fields are passed through as DateTime values with no time-zone
                    // conversion at this point.
                    case "DateCreatedUtc":
                        value = scExercise.DateCreatedUtc;
                        return ReportResolverValueType.DateTime;
                    case "DateModifiedUtc":
                        value = scExercise.DateModifiedUtc;
                        return ReportResolverValueType.DateTime;
                    case "Description":
                        value = scExercise.Description;
                        return ReportResolverValueType.String;
                    case "ExerciseId":
                        value = scExercise.ExerciseId;
                        return ReportResolverValueType.Int32;
                    case "HasColumnSettings":
                        // The ternary boxes an int, not a bool, which matches the Int32 type
                        // returned beside it. For example, a true HasColumnSettings gives the
                        // boxed int 1.
                        value = scExercise.HasColumnSettings ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ImageId0":
                        // ImageId and ImageTextId names use the same zero-based number they pass
                        // as the index. For example, "ImageId3" reads index 3.
                        value = scExercise.GetImageIdByIndex(0);
                        return ReportResolverValueType.Int32;
                    case "ImageId1":
                        value = scExercise.GetImageIdByIndex(1);
                        return ReportResolverValueType.Int32;
                    case "ImageId2":
                        value = scExercise.GetImageIdByIndex(2);
                        return ReportResolverValueType.Int32;
                    case "ImageId3":
                        value = scExercise.GetImageIdByIndex(3);
                        return ReportResolverValueType.Int32;
                    case "ImageId4":
                        value = scExercise.GetImageIdByIndex(4);
                        return ReportResolverValueType.Int32;
                    case "ImageId5":
                        value = scExercise.GetImageIdByIndex(5);
                        return ReportResolverValueType.Int32;
                    case "ImageId6":
                        value = scExercise.GetImageIdByIndex(6);
                        return ReportResolverValueType.Int32;
                    case "ImageId7":
                        value = scExercise.GetImageIdByIndex(7);
                        return ReportResolverValueType.Int32;
                    case "ImageId8":
                        value = scExercise.GetImageIdByIndex(8);
                        return ReportResolverValueType.Int32;
                    case "ImageId9":
                        value = scExercise.GetImageIdByIndex(9);
                        return ReportResolverValueType.Int32;
                    // ImageMaxHeight and ImageMaxWidth are single values on the exercise, not per
                    // numbered image slot.
                    case "ImageMaxHeight":
                        value = scExercise.ImageMaxHeight;
                        return ReportResolverValueType.Int32;
                    case "ImageMaxWidth":
                        value = scExercise.ImageMaxWidth;
                        return ReportResolverValueType.Int32;
                    case "ImageTextId0":
                        value = scExercise.GetImageTextByIndex(0);
                        return ReportResolverValueType.String;
                    case "ImageTextId1":
                        value = scExercise.GetImageTextByIndex(1);
                        return ReportResolverValueType.String;
                    case "ImageTextId2":
                        value = scExercise.GetImageTextByIndex(2);
                        return ReportResolverValueType.String;
                    case "ImageTextId3":
                        value = scExercise.GetImageTextByIndex(3);
                        return ReportResolverValueType.String;
                    case "ImageTextId4":
                        value = scExercise.GetImageTextByIndex(4);
                        return ReportResolverValueType.String;
                    case "ImageTextId5":
                        value = scExercise.GetImageTextByIndex(5);
                        return ReportResolverValueType.String;
                    case "ImageTextId6":
                        value = scExercise.GetImageTextByIndex(6);
                        return ReportResolverValueType.String;
                    case "ImageTextId7":
                        value = scExercise.GetImageTextByIndex(7);
                        return ReportResolverValueType.String;
                    case "ImageTextId8":
                        value = scExercise.GetImageTextByIndex(8);
                        return ReportResolverValueType.String;
                    case "ImageTextId9":
                        value = scExercise.GetImageTextByIndex(9);
                        return ReportResolverValueType.String;
                    // ItemDate is returned as a DateTime, the same as the two audit dates above.
                    case "ItemDate":
                        value = scExercise.ItemDate;
                        return ReportResolverValueType.DateTime;
                    // The key is "ModifiedById" but the property read is ModifiedBy. Renaming the
                    // key would stop existing layouts that use it from resolving.
                    case "ModifiedById":
                        value = scExercise.ModifiedBy;
                        return ReportResolverValueType.Int32;
                    case "ShowCustomColumn":
                        value = scExercise.ShowCustomColumn ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowDistance":
                        value = scExercise.ShowDistance ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowExerciseDetails":
                        value = scExercise.ShowExerciseDetails ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowLoad":
                        value = scExercise.ShowLoad ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowReps":
                        value = scExercise.ShowReps ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowSets":
                        value = scExercise.ShowSets ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowSuperSets":
                        // The key "ShowSuperSets" is plural while the property read is
                        // ShowSuperSet, so layouts must use the plural key.
                        value = scExercise.ShowSuperSet ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowTempo":
                        value = scExercise.ShowTempo ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowTime":
                        value = scExercise.ShowTime ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "ShowUrl":
                        value = scExercise.ShowUrl ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    // Case order has no effect on matching because every label is distinct, so
                    // ShowDescription can sit after ShowUrl.
                    case "ShowDescription":
                        value = scExercise.ShowDescription ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "Step0":
                        // Step names also pass their own digit as a zero-based index, 0 to 9.
                        value = scExercise.GetStepByIndex(0);
                        return ReportResolverValueType.Int32;
                    case "Step1":
                        value = scExercise.GetStepByIndex(1);
                        return ReportResolverValueType.Int32;
                    case "Step2":
                        value = scExercise.GetStepByIndex(2);
                        return ReportResolverValueType.Int32;
                    case "Step3":
                        value = scExercise.GetStepByIndex(3);
                        return ReportResolverValueType.Int32;
                    case "Step4":
                        value = scExercise.GetStepByIndex(4);
                        return ReportResolverValueType.Int32;
                    case "Step5":
                        value = scExercise.GetStepByIndex(5);
                        return ReportResolverValueType.Int32;
                    case "Step6":
                        value = scExercise.GetStepByIndex(6);
                        return ReportResolverValueType.Int32;
                    case "Step7":
                        value = scExercise.GetStepByIndex(7);
                        return ReportResolverValueType.Int32;
                    case "Step8":
                        value = scExercise.GetStepByIndex(8);
                        return ReportResolverValueType.Int32;
                    case "Step9":
                        value = scExercise.GetStepByIndex(9);
                        return ReportResolverValueType.Int32;
                    // Step headings come back as String and step values as Int32, with the same
                    // digit as the index. For example, "Step3Heading" and "Step3" both read slot
                    // 3.
                    case "Step0Heading":
                        value = scExercise.GetStepHeadingByIndex(0);
                        return ReportResolverValueType.String;
                    case "Step1Heading":
                        value = scExercise.GetStepHeadingByIndex(1);
                        return ReportResolverValueType.String;
                    case "Step2Heading":
                        value = scExercise.GetStepHeadingByIndex(2);
                        return ReportResolverValueType.String;
                    case "Step3Heading":
                        value = scExercise.GetStepHeadingByIndex(3);
                        return ReportResolverValueType.String;
                    case "Step4Heading":
                        value = scExercise.GetStepHeadingByIndex(4);
                        return ReportResolverValueType.String;
                    case "Step5Heading":
                        value = scExercise.GetStepHeadingByIndex(5);
                        return ReportResolverValueType.String;
                    case "Step6Heading":
                        value = scExercise.GetStepHeadingByIndex(6);
                        return ReportResolverValueType.String;
                    case "Step7Heading":
                        value = scExercise.GetStepHeadingByIndex(7);
                        return ReportResolverValueType.String;
                    case "Step8Heading":
                        value = scExercise.GetStepHeadingByIndex(8);
                        return ReportResolverValueType.String;
                    case "Step9Heading":
                        value = scExercise.GetStepHeadingByIndex(9);
                        return ReportResolverValueType.String;
                    case "SummaryImageId":
                        // SummaryImageId and ThumbnailId are single ids that stand apart from the
                        // ten numbered image slots.
                        value = scExercise.SummaryImageId;
                        return ReportResolverValueType.Int32;
                    case "ThumbnailId":
                        value = scExercise.ThumbnailId;
                        return ReportResolverValueType.Int32;
                    case "Title":
                        value = scExercise.Title;
                        return ReportResolverValueType.String;
                    case "VideoId1":
                        // Video fields are numbered from 1 but read zero-based slots, so
                        // "VideoId1" reads index 0 and "VideoId4" reads index 3. The VideoName,
                        // VideoUrl and VideoUrlName groups follow the same rule.
                        value = scExercise.GetVideoIdByIndex(0);
                        return ReportResolverValueType.Int32;
                    case "VideoId2":
                        value = scExercise.GetVideoIdByIndex(1);
                        return ReportResolverValueType.Int32;
                    case "VideoId3":
                        value = scExercise.GetVideoIdByIndex(2);
                        return ReportResolverValueType.Int32;
                    case "VideoId4":
                        value = scExercise.GetVideoIdByIndex(3);
                        return ReportResolverValueType.Int32;
                    case "VideoName1":
                        value = scExercise.GetVideoNameByIndex(0);
                        return ReportResolverValueType.String;
                    case "VideoName2":
                        value = scExercise.GetVideoNameByIndex(1);
                        return ReportResolverValueType.String;
                    case "VideoName3":
                        value = scExercise.GetVideoNameByIndex(2);
                        return ReportResolverValueType.String;
                    case "VideoName4":
                        value = scExercise.GetVideoNameByIndex(3);
                        return ReportResolverValueType.String;
                    case "VideoUrl1":
                        value = scExercise.GetVideoUrlByIndex(0);
                        return ReportResolverValueType.String;
                    case "VideoUrl2":
                        value = scExercise.GetVideoUrlByIndex(1);
                        return ReportResolverValueType.String;
                    case "VideoUrl3":
                        value = scExercise.GetVideoUrlByIndex(2);
                        return ReportResolverValueType.String;
                    case "VideoUrl4":
                        value = scExercise.GetVideoUrlByIndex(3);
                        return ReportResolverValueType.String;
                    case "VideoUrlName1":
                        value = scExercise.GetVideoUrlNameByIndex(0);
                        return ReportResolverValueType.String;
                    case "VideoUrlName2":
                        value = scExercise.GetVideoUrlNameByIndex(1);
                        return ReportResolverValueType.String;
                    case "VideoUrlName3":
                        value = scExercise.GetVideoUrlNameByIndex(2);
                        return ReportResolverValueType.String;
                    case "VideoUrlName4":
                        value = scExercise.GetVideoUrlNameByIndex(3);
                        return ReportResolverValueType.String;
                }
            }

            // An unknown token, or any token with a remainder, resolves to None rather than
            // throwing.
            value = null;
            // The out parameter must be set on every exit. Null is paired with None so callers can
            // test the type before reading value.
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Returns a fresh array on each call, so callers can append to or change the result
        /// without touching the shared static list.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_SCExercise()
        {
            // The list only serves to produce a new array, and the static source list is left
            // unchanged by anything the caller does to the result.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCExercise);
            return bindingItems.ToArray();
        }

        #endregion

        #region SCProgram-level

        /// <summary>
        /// Builds the program field list. Child groups are added under a dotted key prefix and a
        /// display-label prefix, and each group is tied to a ReportBindingReference on the
        /// SCProgram breakdown. The person list is built once and reused for both Creator and
        /// Modifier.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_SCProgram(SiteParametersContext siteParams, Sport sport)
        {
            // Child groups are appended after the program's direct fields, in the order of the
            // calls below. That order is the order of the returned array.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCProgram);
            // The person list is fetched once and passed to both the Creator and Modifier groups.
            // Both groups therefore list the same person fields and differ only in key and label
            // prefix.
            ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);

            // Program type fields come from the SCType list, so "ProgramType.X" resolves through
            // ResolveValue_AllSCTypes.
            AppendChildDataBindingItems(bindingItems, GetDataBindingItems_SCType(), "ProgramType.", "Program Type ", new ReportBindingReference(ReportBreakdownType.SCProgram, 8));
            // The CreatorId item goes directly before the Creator group, and ModifierId directly
            // before the Modifier group, so each id sits next to its child fields in the array.
            bindingItems.Add(_dataBindingItem_SCProgram_CreatorId);
            // The Creator and Modifier prefixes must match the tokens handled in the else branch
            // of ResolveValue_SCProgram, or the fields will list but resolve to None.
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCProgram, 3));
            bindingItems.Add(_dataBindingItem_SCProgram_ModifierId);
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCProgram, 4));

            // The result is a new array each call, so the static program list never grows from
            // these appends.
            return bindingItems.ToArray();
        }

        /// <summary>
        /// Resolves a program field. When there is no remainder, the token is a direct field. When
        /// there is a remainder, the token names a child object (Creator, Modifier or ProgramType)
        /// and the remainder is resolved against that child.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCProgram(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            out ReportBenchmarkInfo benchmarkInfo,
            StoreLevel storeLevel,
            int scProgramIndex)
        {
            // Only the person path below can set benchmarkInfo to something other than null,
            // because it passes the out parameter straight through to ResolveValue_Person.
            benchmarkInfo = null;

            // The program is looked up by its position in the store level, not by its id.
            Metadata.SCProgram scProgram = storeLevel.GetSCProgramByIndex(scProgramIndex);

            // An empty remainder selects a direct field. "ProgramType" alone gives the raw type id
            // as Int32, while "ProgramType.X" takes the else branch and resolves X against that
            // type.
            if (string.IsNullOrEmpty(keyFieldRemainder) == true)
            {
                switch (keyFieldToken0)
                {
                    // The key is "SCProgramId" but the value comes from the ProgramId property.
                    case "SCProgramId":
                        value = scProgram.ProgramId;
                        return ReportResolverValueType.Int32;
                    case "Name":
                        value = scProgram.Name;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = scProgram.Description;
                        return ReportResolverValueType.String;
                    // This is the same id that ResolveValue_AllSCTypes receives further down for
                    // keys under "ProgramType.".
                    case "ProgramType":
                        value = scProgram.ProgramType;
                        return ReportResolverValueType.Int32;
                }
            }
            else
            {
                // foundPerson keeps a recognised person token apart from any other token. The
                // ProgramType test below runs only when the token is neither Creator nor Modifier.
                bool foundPerson = false;
                // -1 is only a placeholder. It is always replaced before use, because foundPerson
                // is set in the same case that sets the id.
                int personId = -1;

                // Creator maps to CreatedById and Modifier maps to UpdatedById. Only these two
                // tokens start a person lookup.
                switch (keyFieldToken0)
                {
                    case "Creator":
                        foundPerson = true;
                        personId = scProgram.CreatedById;
                        break;
                    case "Modifier":
                        foundPerson = true;
                        personId = scProgram.UpdatedById;
                        break;
                }

                // From here on the method returns on every path, either None for a missing person
                // or whatever the person resolver gives.
                if (foundPerson == true)
                {
                    // These three outs are filled by the store lookup and passed on together, so
                    // the person resolver sees the injury data that belongs to the same person.
                    Person person;
                    InjurySummaryData personInjurySummaryData;
                    InjuryStatusData personInjuryStatusData;

                    // The person may not be in the underlying store, for example a deleted user.
                    // In that case the field resolves to None rather than failing.
                    if (storeLevel.Person_FindInUnderlyingStore(personId, out person, out personInjurySummaryData, out personInjuryStatusData) == false)
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    // For "Creator.X" the split gives token "X" and an empty remainder, so X must
                    // be a direct person field.
                    string fieldToken;
                    string fieldRemainder;
                    // Splits off the next dotted segment, so "Creator.A.B" becomes the token "A"
                    // with the remainder "B" for the person resolver.
                    SplitField(keyFieldRemainder, null, out fieldToken, out fieldRemainder);

                    // Person fields are evaluated over the report's own date range. The trailing
                    // nulls leave every optional person context unset.
                    return ResolveValue_Person(
                            fieldToken, fieldRemainder, out value, out benchmarkInfo,
                            storeLevel,
                            person, personInjurySummaryData, personInjuryStatusData,
                            storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo,
                            null, null, null, null, null, null, null, null, null);
                }
                else if (string.Equals(keyFieldToken0, "ProgramType", StringComparison.Ordinal) == true)
                {
                    // ResolveValue_AllSCTypes has no benchmark output, so the null set here is
                    // what the caller receives for every ProgramType child key.
                    benchmarkInfo = null; // Not currently used.
                    // ProgramType holds a type id, not an index, so the lookup goes through the
                    // id-based resolver.
                    return ResolveValue_AllSCTypes(keyFieldRemainder, out value, storeLevel, scProgram.ProgramType);
                }
            }

            // Reached for an unknown direct token such as "Cost", or for a remainder under a token
            // other than Creator, Modifier or ProgramType, such as "Name.X".
            value = null;
            return ReportResolverValueType.None;
        }

        #endregion

        #region SCWeek-level

        /// <summary>
        /// Builds the week field list. Weeks have no type child, only Creator and Modifier person
        /// groups tied to the SCWeek breakdown.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_SCWeek(SiteParametersContext siteParams, Sport sport)
        {
            // Weeks start from their own static list and then get only the person groups. There is
            // no type or code group at this level.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCWeek);
            // A single person list is shared by the Creator and Modifier groups, as at the program
            // level.
            ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);

            // Each id item is placed before its matching person group, which keeps the id and its
            // child fields together in the array.
            bindingItems.Add(_dataBindingItem_SCWeek_CreatorId);
            // The Creator and Modifier prefixes must match the tokens handled in
            // ResolveValue_SCWeek.
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCWeek, 3));
            bindingItems.Add(_dataBindingItem_SCWeek_ModifierId);
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCWeek, 4));

            // The result is a new array, so callers cannot change the static week list through it.
            return bindingItems.ToArray();
        }

        /// <summary>
        /// Resolves a week field. The week is found by index. Direct fields need an empty
        /// remainder, and Creator or Modifier with a remainder resolve through the person resolver.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCWeek(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            out ReportBenchmarkInfo benchmarkInfo,
            StoreLevel storeLevel,
            int scWeekIndex)
        {
            // No path in this method sets benchmarkInfo except the person resolver call, which
            // writes straight into the out parameter.
            benchmarkInfo = null;

            // The week is looked up by index again on each call, because this method keeps nothing
            // between field keys.
            Metadata.SCWeek scWeek = storeLevel.GetSCWeekByIndex(scWeekIndex);

            // An empty remainder means a direct week field, and a remainder means a child path.
            if (string.IsNullOrEmpty(keyFieldRemainder) == true)
            {
                switch (keyFieldToken0)
                {
                    // The key is "SCWeekId" but the value comes from the WeekId property.
                    case "SCWeekId":
                        value = scWeek.WeekId;
                        return ReportResolverValueType.Int32;
                    case "Name":
                        value = scWeek.Name;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = scWeek.Description;
                        return ReportResolverValueType.String;
                    // A week exposes its parent program only as an Int32 id. There is no
                    // "Program." child path from a week to the program's fields.
                    case "SCProgramId":
                        value = scWeek.ProgramId;
                        return ReportResolverValueType.Int32;
                }
            }
            else
            {
                // Unlike the program and session levels, the else branch has no ProgramType case.
                // A remainder under any token except Creator or Modifier ends at None.
                bool foundPerson = false;
                int personId = -1;

                // Creator reads CreatedById and Modifier reads UpdatedById, the same mapping the
                // program and session levels use.
                switch (keyFieldToken0)
                {
                    case "Creator":
                        foundPerson = true;
                        personId = scWeek.CreatedById;
                        break;
                    case "Modifier":
                        foundPerson = true;
                        personId = scWeek.UpdatedById;
                        break;
                }

                // A recognised person token returns from inside this block, so the None return
                // below handles only unmatched tokens.
                if (foundPerson == true)
                {
                    Person person;
                    InjurySummaryData personInjurySummaryData;
                    InjuryStatusData personInjuryStatusData;

                    // A creator or modifier who cannot be found gives None, not an exception.
                    if (storeLevel.Person_FindInUnderlyingStore(personId, out person, out personInjurySummaryData, out personInjuryStatusData) == false)
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    string fieldToken;
                    string fieldRemainder;
                    // For "Modifier.X.Y", this gives token "X" and remainder "Y", and the person
                    // resolver handles the split-off "Y".
                    SplitField(keyFieldRemainder, null, out fieldToken, out fieldRemainder);

                    // The person resolver gets the environment's date range and null for every
                    // optional context, the same arguments the program and session levels pass.
                    return ResolveValue_Person(
                            fieldToken, fieldRemainder, out value, out benchmarkInfo,
                            storeLevel,
                            person, personInjurySummaryData, personInjuryStatusData,
                            storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo,
                            null, null, null, null, null, null, null, null, null);
                }
            }

            // Reached for any unknown direct token, and for any remainder under a token other than
            // Creator or Modifier.
            value = null;
            return ReportResolverValueType.None;
        }

        #endregion

        #region SCSession-level

        /// <summary>
        /// Builds the session field list. Session type fields reuse the SCType list under
        /// "ProgramType.", and predicted RPE fields reuse the code list under "PredictedRPE.".
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_SCSession(SiteParametersContext siteParams, Sport sport)
        {
            // Sessions have the most child groups: type, predicted RPE code, and the two person
            // groups.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCSession);
            // The person list is built once and reused for Creator and Modifier.
            ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);

            // The label prefix here is "Session Type " but the key prefix stays "ProgramType.",
            // because ResolveValue_SCSession matches the token "ProgramType" for session types
            // too.
            AppendChildDataBindingItems(bindingItems, GetDataBindingItems_SCType(), "ProgramType.", "Session Type ", new ReportBindingReference(ReportBreakdownType.SCSession, 24));
            // This prefix must match the "PredictedRPE" token handled at the end of
            // ResolveValue_SCSession.
            AppendChildDataBindingItems(bindingItems, GetDataBindingItems_Code(), "PredictedRPE.", "Predicted RPE ", new ReportBindingReference(ReportBreakdownType.SCSession, 22));
            // CreatorId sits directly before the Creator group so each id stays next to its child
            // fields.
            bindingItems.Add(_dataBindingItem_SCSession_CreatorId);
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCSession, 3));
            // ModifierId is placed the same way before the Modifier group.
            bindingItems.Add(_dataBindingItem_SCSession_ModifierId);
            AppendChildDataBindingItems(bindingItems, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCSession, 4));

            // The result is a new array, so the static session list is never changed by these
            // appends.
            return bindingItems.ToArray();
        }

        /// <summary>
        /// Resolves a session field. Direct fields are tried first. Then Creator, Modifier and
        /// ProgramType children are tried when there is a remainder. Last, the code-backed
        /// PredictedRPE field is tried whether or not there is a remainder.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCSession(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            out ReportBenchmarkInfo benchmarkInfo,
            StoreLevel storeLevel,
            int scSessionIndex)
        {
            // benchmarkInfo stays null unless the person or code resolver overwrites it through
            // the out parameter.
            benchmarkInfo = null;

            // The session is looked up by index on each call. The PlannedLoad case looks it up a
            // second time through its recursive call with the same index.
            Metadata.SCSession scSession = storeLevel.GetSCSessionByIndex(scSessionIndex);

            // With no remainder, direct fields are matched first. A token such as "PredictedRPE"
            // that has no case here falls past the if/else to the code lookup at the end.
            if (string.IsNullOrEmpty(keyFieldRemainder) == true)
            {
                switch (keyFieldToken0)
                {
                    // This key is "SCSession", with no "Id" suffix, unlike "SCProgramId" and
                    // "SCWeekId". It returns the SessionId property.
                    case "SCSession":
                        value = scSession.SessionId;
                        return ReportResolverValueType.Int32;
                    case "Name":
                        value = scSession.Name;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = scSession.Description;
                        return ReportResolverValueType.String;
                    case "CustomHeading":
                        value = scSession.CustomHeading;
                        return ReportResolverValueType.String;
                    // TimeMinutes is also the duration that PlannedLoad multiplies by.
                    case "TimeMinutes":
                        value = scSession.TimeMinutes;
                        return ReportResolverValueType.Int32;
                    // At session level Distance is an Int32, while session elements report their
                    // distances as Double.
                    case "Distance":
                        value = scSession.Distance;
                        return ReportResolverValueType.Int32;
                    // TimeOfDay is returned as a DateTime, not as a duration or a number of
                    // minutes.
                    case "TimeOfDay":
                        value = scSession.TimeOfDay;
                        return ReportResolverValueType.DateTime;
                    // The seven DayIntoWeek flags are independent, so more than one can be 1 for
                    // the same session. For example, a session on days 1 and 3 gives 1 for
                    // DayIntoWeek1 and DayIntoWeek3 and 0 for the rest.
                    case "DayIntoWeek1":
                        value = scSession.DayIntoWeek1 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek2":
                        value = scSession.DayIntoWeek2 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek3":
                        value = scSession.DayIntoWeek3 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek4":
                        value = scSession.DayIntoWeek4 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek5":
                        value = scSession.DayIntoWeek5 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek6":
                        value = scSession.DayIntoWeek6 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "DayIntoWeek7":
                        value = scSession.DayIntoWeek7 ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    // Planned load is the session duration multiplied by the predicted RPE value.
                    // For example, 60 minutes at an RPE value of 7.0 gives 420.0.
                    case "PlannedLoad":
                        // The inner call cannot recurse again, because "PredictedRPE" has no
                        // direct case and ends in the code lookup.
                        object value2;
                        // calcBenchmarkInfo is never read. PlannedLoad returns with the null
                        // benchmarkInfo set at the top of the method.
                        ReportBenchmarkInfo calcBenchmarkInfo;
                        // This re-enters this method with an empty remainder. "PredictedRPE"
                        // matches no direct case, so control falls through to the code lookup at
                        // the end, which supplies the RPE code's default field.
                        ReportResolverValueType valueType2 = ResolveValue_SCSession("PredictedRPE", string.Empty, out value2, out calcBenchmarkInfo, storeLevel, scSessionIndex);

                        // If the RPE code is missing or not numeric, the planned load is None
                        // rather than a partial value. This check also guards the cast below.
                        if (valueType2 != ReportResolverValueType.Double)
                        {
                            // For example, a session whose RPE code lookup gives None or a String
                            // has no planned load, even if TimeMinutes is set.
                            value = null;
                            return ReportResolverValueType.None;
                        }

                        // The minutes come from the session already fetched here, so they match
                        // the session the inner call read the RPE from.
                        int minutes = scSession.TimeMinutes;

                        // The multiplication is done in double, so a large minute count cannot
                        // overflow Int32 here.
                        value = minutes * (double)(value2);
                        // The cast on value2 is an unbox, so it works only because valueType2 was
                        // checked to be Double above. For example, 45 minutes at 6.5 gives 292.5,
                        // and 0 minutes gives 0.0 even with a valid RPE.
                        return ReportResolverValueType.Double;
                    // Without a remainder, ProgramType gives the session's raw type id. The same
                    // id drives the "ProgramType.X" path below.
                    case "ProgramType":
                        value = scSession.ProgramType;
                        return ReportResolverValueType.Int32;
                }
            }
            else
            {
                // As at the other levels, foundPerson decides between the person path and the
                // ProgramType test.
                bool foundPerson = false;
                int personId = -1;

                // Creator reads CreatedById and Modifier reads UpdatedById.
                switch (keyFieldToken0)
                {
                    case "Creator":
                        foundPerson = true;
                        personId = scSession.CreatedById;
                        break;
                    case "Modifier":
                        foundPerson = true;
                        personId = scSession.UpdatedById;
                        break;
                }

                // Both outcomes below return, so a recognised person token never reaches the code
                // lookup at the end.
                if (foundPerson == true)
                {
                    Person person;
                    InjurySummaryData personInjurySummaryData;
                    InjuryStatusData personInjuryStatusData;

                    // A missing person returns None straight away, so no person fields resolve for
                    // that creator or modifier.
                    if (storeLevel.Person_FindInUnderlyingStore(personId, out person, out personInjurySummaryData, out personInjuryStatusData) == false)
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }

                    string fieldToken;
                    string fieldRemainder;
                    // The next dotted segment becomes the person field token, and the rest stays
                    // as its remainder.
                    SplitField(keyFieldRemainder, null, out fieldToken, out fieldRemainder);

                    // The person resolver gets the environment's date range and null for every
                    // optional context argument.
                    return ResolveValue_Person(
                            fieldToken, fieldRemainder, out value, out benchmarkInfo,
                            storeLevel,
                            person, personInjurySummaryData, personInjuryStatusData,
                            storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo,
                            null, null, null, null, null, null, null, null, null);
                }
                else if (string.Equals(keyFieldToken0, "ProgramType", StringComparison.Ordinal) == true)
                {
                    // ResolveValue_AllSCTypes has no benchmark output, so the null set here is
                    // what session type keys return.
                    benchmarkInfo = null; // Not currently used.
                    // The whole remainder goes to the type resolver unsplit. For example,
                    // "ProgramType.A.B" hands over "A.B".
                    return ResolveValue_AllSCTypes(keyFieldRemainder, out value, storeLevel, scSession.ProgramType);
                }
            }

            // SCSessionTypes is used only as a "no code field matched" marker. Any token that maps
            // to a code field must set codeType to something else.
            FPCodeTypeId codeType = FPCodeTypeId.Unknown;
            // intensity is read only when a code type has been chosen below, so its starting 0
            // never reaches the code resolver.
            int intensity = 0;

            // Both branches above fall through to here when nothing matched, so a bare
            // "PredictedRPE" and "PredictedRPE.X" both reach the code lookup.
            switch (keyFieldToken0)
            {
                // PredictedRPE is the only code-backed token. Adding another one needs a case here
                // and a matching prefix in GetDataBindingItems_SCSession.
                case "PredictedRPE":
                    // The code type chosen here is SandCPlannedRPECodes, and its int value is the
                    // first argument passed to ResolveValue_Code.
                    codeType = FPCodeTypeId.SandCPlannedRPECodes;
                    // The session's stored PredictedRPE number is the code value that is looked up
                    // within that code type.
                    intensity = scSession.PredictedRPE;
                    break;
            }

            // Any other token leaves codeType at Unknown and drops to the None return.
            if (codeType != FPCodeTypeId.Unknown)
            {
                // For example, "PredictedRPE.X.Y" splits into code field token "X" and remainder
                // "Y". A bare "PredictedRPE" gets the "Value" field.
                string codeFieldToken;
                string codeFieldRemainder;
                // When the remainder is empty, the code field token falls back to "Value".
                SplitField(keyFieldRemainder, "Value", out codeFieldToken, out codeFieldRemainder);

                // The session's stored PredictedRPE number is passed as the code value within the
                // RatedPerceivedExertion code type.
                return ResolveValue_Code((int)(codeType), intensity, codeFieldToken, codeFieldRemainder, out value, out benchmarkInfo, storeLevel, false);
            }

            // Reached for tokens that no direct, child or code case matched, such as "Name.X".
            value = null;
            return ReportResolverValueType.None;
        }

        #endregion

        #region SCSessionElement-level

        /// <summary>
        /// Session elements have no child groups, so this returns a copy of the static list only.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_SCSessionElement(SiteParametersContext siteParams, Sport sport)
        {
            // Session elements get no person, type or code groups, so only the static list is
            // copied.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCSessionElement);
            return bindingItems.ToArray();
        }

        /// <summary>
        /// Resolves a session element field found by index. Every field is a leaf, so any remainder
        /// gives None.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCSessionElement(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            out ReportBenchmarkInfo benchmarkInfo,
            StoreLevel storeLevel,
            int scSessionElementIndex)
        {
            // No path in this method produces benchmark data, so benchmarkInfo is null on every
            // return.
            benchmarkInfo = null;

            // The element is fetched again by index for each field key. The local's name is used
            // as it stands.
            Metadata.SCSessionElement sccSessionElement = storeLevel.GetSCSessionElementByIndex(scSessionElementIndex);

            // A remainder always gives None here, for example "Name.X".
            if (string.IsNullOrEmpty(keyFieldRemainder) == true)
            {
                switch (keyFieldToken0)
                {
                    // The key "SCSessionElement" has no "Id" suffix and returns SessionElementId.
                    case "SCSessionElement":
                        value = sccSessionElement.SessionElementId;
                        return ReportResolverValueType.Int32;
                    // SessionId links the element to its session as a plain Int32, with no child
                    // path to the session's fields.
                    case "SessionId":
                        value = sccSessionElement.SessionId;
                        return ReportResolverValueType.Int32;
                    // Description and Name are Strings read directly, with no code lookup.
                    case "Description":
                        value = sccSessionElement.Description;
                        return ReportResolverValueType.String;
                    case "Distance1":
                        // "Distance1" and "Time1" read the unnumbered Distance and Time
                        // properties. The numbered names start at 2.
                        value = sccSessionElement.Distance;
                        return ReportResolverValueType.Double;
                    // Each numbered distance has a Double key and a parallel "Text" String key.
                    // The two read separate properties, and neither is formatted from the other
                    // here.
                    case "Distance1Text":
                        value = sccSessionElement.DistanceText;
                        return ReportResolverValueType.String;
                    case "Distance2":
                        value = sccSessionElement.Distance2;
                        return ReportResolverValueType.Double;
                    case "Distance2Text":
                        value = sccSessionElement.Distance2Text;
                        return ReportResolverValueType.String;
                    case "Distance3":
                        value = sccSessionElement.Distance3;
                        return ReportResolverValueType.Double;
                    case "Distance3Text":
                        value = sccSessionElement.Distance3Text;
                        return ReportResolverValueType.String;
                    case "Distance4":
                        value = sccSessionElement.Distance4;
                        return ReportResolverValueType.Double;
                    case "Distance4Text":
                        value = sccSessionElement.Distance4Text;
                        return ReportResolverValueType.String;
                    case "Distance5":
                        value = sccSessionElement.Distance5;
                        return ReportResolverValueType.Double;
                    case "Distance5Text":
                        value = sccSessionElement.Distance5Text;
                        return ReportResolverValueType.String;
                    // Intensity is a String at element level, unlike the session's PredictedRPE,
                    // which goes through a code lookup.
                    case "Intensity":
                        value = sccSessionElement.Intensity;
                        return ReportResolverValueType.String;
                    // Load values follow the Double-plus-"Text" pairing, with slots 1 to 5 named
                    // directly and no unnumbered property.
                    case "Load1":
                        value = sccSessionElement.Load1;
                        return ReportResolverValueType.Double;
                    case "Load1Text":
                        value = sccSessionElement.Load1Text;
                        return ReportResolverValueType.String;
                    case "Load2":
                        value = sccSessionElement.Load2;
                        return ReportResolverValueType.Double;
                    case "Load2Text":
                        value = sccSessionElement.Load2Text;
                        return ReportResolverValueType.String;
                    case "Load3":
                        value = sccSessionElement.Load3;
                        return ReportResolverValueType.Double;
                    case "Load3Text":
                        value = sccSessionElement.Load3Text;
                        return ReportResolverValueType.String;
                    case "Load4":
                        value = sccSessionElement.Load4;
                        return ReportResolverValueType.Double;
                    case "Load4Text":
                        value = sccSessionElement.Load4Text;
                        return ReportResolverValueType.String;
                    case "Load5":
                        value = sccSessionElement.Load5;
                        return ReportResolverValueType.Double;
                    case "Load5Text":
                        value = sccSessionElement.Load5Text;
                        return ReportResolverValueType.String;
                    // Loading1 to Loading5 are Double and have no "Text" counterparts, unlike
                    // Load.
                    case "Loading1":
                        value = sccSessionElement.Loading1;
                        return ReportResolverValueType.Double;
                    case "Loading2":
                        value = sccSessionElement.Loading2;
                        return ReportResolverValueType.Double;
                    case "Loading3":
                        value = sccSessionElement.Loading3;
                        return ReportResolverValueType.Double;
                    case "Loading4":
                        value = sccSessionElement.Loading4;
                        return ReportResolverValueType.Double;
                    case "Loading5":
                        value = sccSessionElement.Loading5;
                        return ReportResolverValueType.Double;
                    case "Name":
                        value = sccSessionElement.Name;
                        return ReportResolverValueType.String;
                    // RecoveryTime is an Int32, while the Time slots are Double. Both have a
                    // String "Text" partner.
                    case "RecoveryTime":
                        value = sccSessionElement.RecoveryTime;
                        return ReportResolverValueType.Int32;
                    case "RecoveryTimeText":
                        value = sccSessionElement.RecoveryTimeText;
                        return ReportResolverValueType.String;
                    // Reps values are Int32, unlike the Double distance, load and time values, and
                    // each has a String "Text" partner.
                    case "Reps1":
                        value = sccSessionElement.Reps1;
                        return ReportResolverValueType.Int32;
                    case "Reps1Text":
                        value = sccSessionElement.Reps1Text;
                        return ReportResolverValueType.String;
                    case "Reps2":
                        value = sccSessionElement.Reps2;
                        return ReportResolverValueType.Int32;
                    case "Reps2Text":
                        value = sccSessionElement.Reps2Text;
                        return ReportResolverValueType.String;
                    case "Reps3":
                        value = sccSessionElement.Reps3;
                        return ReportResolverValueType.Int32;
                    case "Reps3Text":
                        value = sccSessionElement.Reps3Text;
                        return ReportResolverValueType.String;
                    case "Reps4":
                        value = sccSessionElement.Reps4;
                        return ReportResolverValueType.Int32;
                    case "Reps4Text":
                        value = sccSessionElement.Reps4Text;
                        return ReportResolverValueType.String;
                    case "Reps5":
                        value = sccSessionElement.Reps5;
                        return ReportResolverValueType.Int32;
                    case "Reps5Text":
                        value = sccSessionElement.Reps5Text;
                        return ReportResolverValueType.String;
                    // Sets is a single Int32, while reps are split across five slots.
                    case "Sets":
                        value = sccSessionElement.Sets;
                        return ReportResolverValueType.Int32;
                    // SortOrder is returned as stored. No ordering is applied in this method.
                    case "SortOrder":
                        value = sccSessionElement.SortOrder;
                        return ReportResolverValueType.Int32;
                    // SuperSetText and Tempo are Strings with no numeric partner.
                    case "SuperSetText":
                        value = sccSessionElement.SuperSetText;
                        return ReportResolverValueType.String;
                    case "Tempo":
                        value = sccSessionElement.Tempo;
                        return ReportResolverValueType.String;
                    case "Time1":
                        value = sccSessionElement.Time;
                        return ReportResolverValueType.Double;
                    case "Time1Text":
                        value = sccSessionElement.TimeText;
                        return ReportResolverValueType.String;
                    // Time2 to Time5 read numbered properties, while "Time1" reads the unnumbered
                    // Time property.
                    case "Time2":
                        value = sccSessionElement.Time2;
                        return ReportResolverValueType.Double;
                    case "Time2Text":
                        value = sccSessionElement.Time2Text;
                        return ReportResolverValueType.String;
                    case "Time3":
                        value = sccSessionElement.Time3;
                        return ReportResolverValueType.Double;
                    case "Time3Text":
                        value = sccSessionElement.Time3Text;
                        return ReportResolverValueType.String;
                    case "Time4":
                        value = sccSessionElement.Time4;
                        return ReportResolverValueType.Double;
                    case "Time4Text":
                        value = sccSessionElement.Time4Text;
                        return ReportResolverValueType.String;
                    case "Time5":
                        value = sccSessionElement.Time5;
                        return ReportResolverValueType.Double;
                    case "Time5Text":
                        value = sccSessionElement.Time5Text;
                        return ReportResolverValueType.String;
                }
            }

            // Reached for an unknown token or any token with a remainder.
            value = null;
            return ReportResolverValueType.None;
        }

        #endregion

        #region SCType-level

        /// <summary>
        /// Public so that other levels can embed type fields under their own prefix. It returns a
        /// copy, so callers may append to the result.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_SCType()
        {
            // The static type list stays unchanged when a caller appends to the returned array,
            // which the program and session builders do under their own prefixes.
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_SCType);
            return bindingItems.ToArray();
        }

        /// <summary>
        /// Looks up a type by id across all types, where ResolveValue_SCType below uses an index.
        /// An unknown id gives None. The whole key is treated as one leaf token.
        /// </summary>
        private static ReportResolverValueType ResolveValue_AllSCTypes(string keyField, out object value, ReportResolver.StoreLevel storeLevel, int scTypeId)
        {
            // The lookup is by type id, such as a program's or session's ProgramType value, and it
            // returns null when nothing has that id.
            SCType scType = storeLevel.FindAllSCType(scTypeId);

            // The remainder passed on is empty, so a key such as "A.B" reaches the SCType overload
            // as a single token.
            if (scType != null)
                return ResolveValue_SCType(keyField, string.Empty, out value, scType);

            // An unknown type id gives None with a null value, the same pair the other resolvers
            // use for no match.
            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Resolves a type field for a type found by its position in the store level.
        /// </summary>
        private static ReportResolverValueType ResolveValue_SCType(
            string keyFieldToken0, string keyFieldRemainder, out object value,
            ReportResolver.StoreLevel storeLevel, int index)
        {
            // The type is picked by its position in the store level, not by id.
            SCType scType = storeLevel.GetSCTypeByIndex(index);
            // The token and remainder are passed through unchanged, unlike
            // ResolveValue_AllSCTypes, which passes an empty remainder. Both end in the same
            // SCType overload, so types reached either way resolve the same keys.
            return ResolveValue_SCType(keyFieldToken0, keyFieldRemainder, out value, scType);
        }

        #endregion
    }
}

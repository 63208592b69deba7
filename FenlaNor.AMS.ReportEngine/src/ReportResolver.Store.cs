/*
 * Loads assessment and medical event records into the store's cached arrays and returns the store
 * indexes of the records that pass a breakdown condition. It either queries a data source or
 * filters what is already cached. Both loaders follow the same path: fetch records, skip those
 * whose ids are already cached, append the rest to the parallel per-record arrays and id-to-index
 * maps, then gather the person, stored file and match ids the new records reference and load those
 * through the store's other loaders. A last pass evaluates the condition over the candidate
 * indexes, unless the data source reports that its results already satisfy it. For medical events,
 * a flag set from the data source's reply lets later calls skip the source and filter the cache
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Utilities;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Store

        private sealed partial class Store
        {
            // Methods

            private int[] LoadAssessmentsFromDataSource(IReportResolverDataSource dataSource, ReportResolverAssessmentPersonJoinField[] personJoinFieldIds, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, ReportBreakdownType breakdownType, ref Assessment[] assessments, ref AssessmentFieldPersonLite[][] assessmentFieldPersons, ref Dictionary<int, int> assessmentIdToIndex_LoadOnDemand, ref int[] assessment_LayoutIndexes, ref object[][] assessmentFieldValues, bool loadClubImages, bool loadSeriesImages, bool loadStatsSummaryCricket, bool loadSummarySecs, bool loadPersonProfileData, bool loadThumbnailImages)
            {
                // Only the Assessment breakdown is handled; any other type is rejected before
                // anything is fetched or merged into the ref arrays.
                if (breakdownType != ReportBreakdownType.Assessment)
                {
                    throw new ArgumentOutOfRangeException("breakdownType", "Unexpected breakdown type = "+breakdownType);
                }

                int[] layoutIndexes;

                // A null restriction means every cached layout. The list 0.._layouts.Length-1 is
                // built so the rest of the method treats both cases alike; with three layouts this
                // yields {0, 1, 2}.
                if (restrictToLayoutIndexes == null)
                {
                    layoutIndexes = new int[_layouts.Length];

                    for (int i = 0; i < _layouts.Length; i++)
                    {
                        layoutIndexes[i] = i;
                    }
                }
                else
                {
                    layoutIndexes = restrictToLayoutIndexes;
                }

                // These arrays are parallel to layoutIndexes: position i describes store layout
                // layoutIndexes[i]. The data source sees only these local arrays, so any layout
                // index it returns later is a position in them, not a store index, and is
                // translated back further down.
                int[] layoutIds = new int[layoutIndexes.Length];
                ReportLayoutAccessFlags[] layoutAccessFlags = new ReportLayoutAccessFlags[layoutIndexes.Length];
                int[][] fieldIdsByLayout = new int[layoutIndexes.Length][];
                bool[][] fieldAccessAllowedByLayout = new bool[layoutIndexes.Length][];
                FPValueType[][] fieldTypeToStoreByLayout = new FPValueType[layoutIndexes.Length][];
                for (int i = 0; i < layoutIndexes.Length; i++)
                {
                    layoutIds[i] = _layouts[layoutIndexes[i]].LayoutId;
                    layoutAccessFlags[i] = _layoutAccessFlags[layoutIndexes[i]];

                    int fieldCount = _layoutFields[layoutIndexes[i]].Length;
                    fieldIdsByLayout[i] = new int[fieldCount];
                    fieldAccessAllowedByLayout[i] = new bool[fieldCount];
                    fieldTypeToStoreByLayout[i] = new FPValueType[fieldCount];

                    for (int j = 0; j < fieldCount; j++)
                    {
                        LayoutField field = _layoutFields[layoutIndexes[i]][j];

                        fieldIdsByLayout[i][j] = field.FieldId;

                        // A field counts as accessible only when the AccessAllowed bit is set in
                        // that field's store flags; other bits in the flags do not affect the
                        // result.
                        fieldAccessAllowedByLayout[i][j] = ((_layoutFieldDetails[layoutIndexes[i]][j].Flags & LayoutFieldStoreFlags.AccessAllowed) == LayoutFieldStoreFlags.AccessAllowed);

                        fieldTypeToStoreByLayout[i][j] = GetLayoutFieldValueTypeOnAssessment(field);
                    }
                }

                // Add in limits
                int[] personIndexesLoadedPreviously = null;
                // Person restrictions arrive as store person indexes but the data source is given
                // person ids, so each index is resolved through GetPersonByIndex. A null
                // restriction stays null and is passed on as null.
                if (restrictToPersonIndexes != null)
                {
                    personIndexesLoadedPreviously = new int[restrictToPersonIndexes.Length];

                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                    {
                        personIndexesLoadedPreviously[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                    }
                }

                // The number of records cached before this call marks where newly appended records
                // start; the nested-entity pass below works only from this position onward.
                int assessmentsAlreadyLoaded = assessments.Length;

                // Load new records only first
                Assessment[] newAssessments;
                AssessmentFieldPerson[][] newBundlesFieldPersons;
                bool alwaysIncludeItemsInCondition;
                // The data source returns header records and their field-person bundles as
                // parallel arrays. It also returns a flag saying whether its results already
                // satisfy the condition, which decides whether the filtering pass at the end runs.
                dataSource.LoadAssessments(condition, environmentNameTable, LayoutType.Assessment, layoutIds, layoutAccessFlags, fieldIdsByLayout, fieldAccessAllowedByLayout, fieldTypeToStoreByLayout, personJoinFieldIds, personIndexesLoadedPreviously, out newAssessments, out newBundlesFieldPersons, out alwaysIncludeItemsInCondition);

                // newRecordAdded is parallel to newAssessments and marks which returned records
                // are not yet cached. It lets the child values, which are fetched only for those
                // records, be matched back to positions in newAssessments.
                bool[] newRecordAdded = new bool[newAssessments.Length];

                Assessment[] assessmentsToLoad;
                AssessmentFieldPerson[][] bundlesFieldPersonsToLoad;

                if (newAssessments.Length > 0)
                {
                    // With an empty cache every returned record is new, so the whole batch is
                    // loaded and the id-to-index map is dropped; a later merge rebuilds it from
                    // the assessments array.
                    if (assessmentsAlreadyLoaded == 0)
                    {
                        assessmentIdToIndex_LoadOnDemand = null;
                        _assessmentIndexes_LoadOnDemand = null;
                        assessmentsToLoad = newAssessments;
                        bundlesFieldPersonsToLoad = newBundlesFieldPersons;
                        for (int i = 0; i < newAssessments.Length; i++)
                        {
                            newRecordAdded[i] = true;
                        }
                    }
                    else
                    {
                        // The map is built lazily from the current array, mapping each cached
                        // TestId to its position; it is reused across calls through the ref
                        // argument.
                        if (assessmentIdToIndex_LoadOnDemand == null)
                        {
                            assessmentIdToIndex_LoadOnDemand = LoadAssessmentIdToIndex(assessments);
                        }
                        _assessmentIndexes_LoadOnDemand = null;
                        int newAssessmentsReallyNew = 0;
                        Assessment[] tempNewAssessments = new Assessment[newAssessments.Length];
                        AssessmentFieldPerson[][] tempNewBundlesFieldPersons = new AssessmentFieldPerson[newAssessments.Length][];
                        // Records whose TestId is already cached are skipped, and the rest are
                        // compacted to the front of the temporary arrays in their original order.
                        // For example, returned ids {7, 9, 12} with 9 cached give
                        // tempNewAssessments {7, 12} and newRecordAdded {true, false, true}.
                        for (int i = 0; i < newAssessments.Length; i++)
                        {
                            int assessmentId = newAssessments[i].TestId;
                            int testIndex;
                            if (!assessmentIdToIndex_LoadOnDemand.TryGetValue(assessmentId, out testIndex))
                            {
                                newRecordAdded[i] = true;

                                tempNewAssessments[newAssessmentsReallyNew] = newAssessments[i];
                                tempNewBundlesFieldPersons[newAssessmentsReallyNew] = newBundlesFieldPersons[i];

                                newAssessmentsReallyNew++;
                            }
                        }

                        // Trimming to the real count matters because the child-value load below
                        // receives these arrays and returns one entry per record in them.
                        Array.Resize(ref tempNewAssessments, newAssessmentsReallyNew);
                        Array.Resize(ref tempNewBundlesFieldPersons, newAssessmentsReallyNew);

                        assessmentsToLoad = tempNewAssessments;
                        bundlesFieldPersonsToLoad = tempNewBundlesFieldPersons;
                    }
                }
                else
                {
                    // With nothing returned, empty arrays are still passed, so the child-value
                    // call runs on an empty set rather than on null.
                    assessmentsToLoad = new Assessment[0];
                    bundlesFieldPersonsToLoad = new AssessmentFieldPerson[0][];
                }

                // Now load the child tables into a side table and merge when complete
                int[] newAssessments_LayoutIndexes;
                object[][] newAssessments_FieldValues;
                // Child values are loaded only for assessmentsToLoad. They come back as one layout
                // position (into the local layout arrays, or negative) and one value row per
                // loaded record, in the same order.
                dataSource.LoadAssessmentChildValues(condition, environmentNameTable, LayoutType.Assessment, layoutIds, layoutAccessFlags, fieldIdsByLayout, fieldAccessAllowedByLayout, fieldTypeToStoreByLayout, personJoinFieldIds, personIndexesLoadedPreviously, assessmentsToLoad, bundlesFieldPersonsToLoad, out newAssessments_LayoutIndexes, out newAssessments_FieldValues);

                // Process each record and add it to the main cache

                // First transpose the layoutIndexes and field values into the full set of loaded layouts
                int[] newAssessments_FullLayoutIndexes = new int[newAssessments.Length];

                // And copy over the field values
                object[][] newAssessments_FullFieldValues = new object[newAssessments.Length][];

                // layoutDataIndex walks the child-value results while i walks newAssessments, and
                // it advances only on records flagged as new, which keeps the two in step. In the
                // example, record 7 takes child row 0, record 9 is skipped and keeps layout 0 with
                // null values, and record 12 takes child row 1.
                int layoutDataIndex = 0;
                for (int i = 0; i < newAssessments.Length; i++)
                {
                    if (newRecordAdded[i])
                    {
                        int actualLayoutIndex = newAssessments_LayoutIndexes[layoutDataIndex];
                        object[] actualFieldValues = newAssessments_FieldValues[layoutDataIndex];
                        layoutDataIndex++;

                        // A negative layout position has no entry in layoutIndexes, so it is
                        // stored as -1. Other positions are translated to store layout indexes;
                        // position 1 with layoutIndexes {4, 6} becomes 6.
                        if (actualLayoutIndex >= 0)
                        {
                            newAssessments_FullLayoutIndexes[i] = layoutIndexes[actualLayoutIndex];
                        }
                        else
                        {
                            newAssessments_FullLayoutIndexes[i] = -1;
                        }

                        newAssessments_FullFieldValues[i] = actualFieldValues;
                    }
                }

                int[] newValidRecordIndexes = new int[newAssessments.Length];

                int newValidRecordCount = 0;
                if (newAssessments.Length > 0)
                {
                    // On a first load the new arrays replace the ref arguments outright, and each
                    // record's store index is its own position in the batch.
                    if (assessmentsAlreadyLoaded == 0)
                    {
                        // Assign the entire list
                        assessments = newAssessments;
                        assessmentFieldPersons = new AssessmentFieldPersonLite[newAssessments.Length][];
                        assessment_LayoutIndexes = newAssessments_FullLayoutIndexes;
                        assessmentFieldValues = newAssessments_FullFieldValues;

                        for (int i = 0; i < newAssessments.Length; i++)
                        {
                            // Only Id and PersonId are kept from each field-person bundle; the
                            // cache holds this lighter copy.
                            assessmentFieldPersons[i] = Utilities.ArrayConvertAll(newBundlesFieldPersons[i], (item) =>
                            {
                                AssessmentFieldPersonLite newItem = new AssessmentFieldPersonLite();
                                newItem.Id = item.Id;
                                newItem.PersonId = item.PersonId;
                                return newItem;
                            });

                            newValidRecordIndexes[newValidRecordCount] = i;
                            newValidRecordCount++;
                        }
                    }
                    else
                    {
                        // The arrays are first grown to hold the whole batch, the size needed when
                        // no id is cached, and are trimmed to the real count after the loop.
                        Array.Resize(ref assessments, assessmentsAlreadyLoaded + newAssessments.Length);
                        Array.Resize(ref assessmentFieldPersons, assessmentsAlreadyLoaded + newAssessments.Length);
                        Array.Resize(ref assessment_LayoutIndexes, assessmentsAlreadyLoaded + newAssessments.Length);
                        Array.Resize(ref assessmentFieldValues, assessmentsAlreadyLoaded + newAssessments.Length);

                        int nextTestIndex = assessmentsAlreadyLoaded;

                        // Each returned record gets a store index: cached ids keep their existing
                        // index, and new ids take the next free slot after the old records. With 5
                        // cached records and ids {7, 9, 12} where 9 is at index 2, the indexes are
                        // 5, 2, 6 and the arrays end with length 7.
                        for (int i = 0; i < newAssessments.Length; i++)
                        {
                            int assessmentId = newAssessments[i].TestId;
                            int testIndex;
                            if (!assessmentIdToIndex_LoadOnDemand.TryGetValue(assessmentId, out testIndex))
                            {
                                testIndex = nextTestIndex;
                                nextTestIndex++;

                                assessments[testIndex] = newAssessments[i];
                                assessmentFieldPersons[testIndex] = Utilities.ArrayConvertAll(newBundlesFieldPersons[i], (item) =>
                                {
                                    AssessmentFieldPersonLite newItem = new AssessmentFieldPersonLite();
                                    newItem.Id = item.Id;
                                    newItem.PersonId = item.PersonId;
                                    return newItem;
                                });
                                assessment_LayoutIndexes[testIndex] = newAssessments_FullLayoutIndexes[i];
                                assessmentFieldValues[testIndex] = newAssessments_FullFieldValues[i];

                                // The first pass above only read the map, so new ids enter it
                                // here, as they are appended, which lets later merges find them.
                                assessmentIdToIndex_LoadOnDemand.Add(assessmentId, testIndex);
                            }

                            // Cached and new records are both recorded, so the result covers every
                            // record the data source returned, not only the appended ones. Every
                            // iteration adds one entry, so newValidRecordCount ends equal to
                            // newAssessments.Length.
                            newValidRecordIndexes[newValidRecordCount] = testIndex;
                            newValidRecordCount++;
                        }

                        Array.Resize(ref assessments, nextTestIndex);
                        Array.Resize(ref assessmentFieldPersons, nextTestIndex);
                        Array.Resize(ref assessment_LayoutIndexes, nextTestIndex);
                        Array.Resize(ref assessmentFieldValues, nextTestIndex);
                    }
                }

                // Now deal with loaded nested record processing
                if (assessments.Length > assessmentsAlreadyLoaded)
                {
                    // Only records appended by this call are scanned, starting at the old count.
                    // The three sets collect ids to load after the scan. The person set is handed
                    // to the layout-field scan and is also filled by the related-people step, so
                    // both steps share it.
                    HashSet<int> loadedPersonIds = new HashSet<int>();

                    HashSet<int> loadedStoredFileIds = new HashSet<int>();
                    HashSet<int> loadedMatchIds = new HashSet<int>();

                    for (int assessmentIndex = assessmentsAlreadyLoaded; assessmentIndex < assessments.Length; assessmentIndex++)
                    {
                        // Nested entities
                        if (assessmentFieldValues[assessmentIndex] != null)
                        {
                            int layoutIndex = assessment_LayoutIndexes[assessmentIndex];
                            // Records without a resolved layout are skipped, since their value
                            // rows cannot be matched to layout fields.
                            if (layoutIndex >= 0)
                            {
                                for (int i = 0; i < _layoutFields[layoutIndex].Length; i++)
                                {
                                    LayoutFieldStoreFlags storeFlags = _layoutFieldDetails[layoutIndex][i].Flags;
                                    // Only fields flagged as using matches, stored files or person
                                    // entities are examined, and only when they hold a value.
                                    // Those values are cast to int, so such fields must hold boxed
                                    // integers.
                                    if ((storeFlags & (LayoutFieldStoreFlags.UsesMatches | LayoutFieldStoreFlags.UsesStoredFiles | LayoutFieldStoreFlags.UsesPersonEntities)) != 0 && assessmentFieldValues[assessmentIndex][i] != null)
                                    {
                                        UpdateEntityIdsReferencedByLayoutField(storeFlags, (int)assessmentFieldValues[assessmentIndex][i], loadedPersonIds, loadedStoredFileIds, loadedMatchIds);
                                    }
                                }
                            }
                        }

                        // Related people
                        HashSet<int> assessmentRelatedPersonIds = new HashSet<int>();
                        // A per-record set removes duplicates among the bundle persons, the
                        // creator and the modifier before the store lookups.
                        foreach (AssessmentFieldPersonLite bundle in assessmentFieldPersons[assessmentIndex])
                        {
                            assessmentRelatedPersonIds.Add(bundle.PersonId);
                        }
                        assessmentRelatedPersonIds.Add(assessments[assessmentIndex].CreatorId);
                        assessmentRelatedPersonIds.Add(assessments[assessmentIndex].ModifiedById);

                        foreach (int personId in assessmentRelatedPersonIds)
                        {
                            // An id is queued only when it is known, not yet queued and not
                            // already in the store, so people cached earlier are not fetched
                            // again.
                            if (personId != FP.UnknownId && !loadedPersonIds.Contains(personId) && FindPersonIndex(personId) < 0)
                            {
                                loadedPersonIds.Add(personId);
                            }
                        }
                    }

                    // All queued people are fetched in one call through an id condition rather
                    // than one call per person.
                    if (loadedPersonIds.Count > 0)
                    {
                        ReportBreakdownConditionParsed personIdCondition = BuildPersonIdCondition(loadedPersonIds, environmentNameTable);

                        LoadPersonsFromDataSource(dataSource, personIdCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
                    }

                    if (loadedStoredFileIds.Count > 0)
                    {
                        // Stored file ids are always recorded as referenced; their files are
                        // loaded here only when thumbnails are requested.
                        _referencedStoredFileIds.UnionWith(loadedStoredFileIds);

                        if (loadThumbnailImages)
                        {
                            LoadStoredFilesForThumbnails(loadedStoredFileIds);
                        }
                    }

                    if (loadedMatchIds.Count > 0)
                    {
                        // The match ids are copied into an array in the set's enumeration order
                        // and loaded in one call.
                        int[] loadedMatchIdsArray = new int[loadedMatchIds.Count];
                        loadedMatchIds.CopyTo(loadedMatchIdsArray);
                        LoadMatchesFromDataSource(dataSource, loadedMatchIdsArray, null, null, null, environmentNameTable, true, loadClubImages, loadSeriesImages, loadStatsSummaryCricket, loadSummarySecs, loadPersonProfileData);
                    }
                }

                // The result holds store indexes of returned records. When no filtering is needed
                // it is the full list, which already has exactly one entry per returned record and
                // needs no trimming.
                int[] validRecordIndexes;

                // Second filtering based on assessment data sources
                if (condition == null || alwaysIncludeItemsInCondition)
                {
                    validRecordIndexes = newValidRecordIndexes;
                }
                else
                {
                    Array.Resize(ref newValidRecordIndexes, newValidRecordCount);

                    // The name table is built over the subset newValidRecordIndexes, so ItemIndex
                    // below is the position j within that subset, while the result takes the store
                    // index from the subset.
                    StoreLevelNameTable breakdownContext = StoreLevelNameTable.CreateForStore(breakdownType, this, newValidRecordIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    validRecordIndexes = new int[newValidRecordCount];
                    int count = 0;

                    for (int j = 0; j < newValidRecordCount; j++)
                    {
                        int overallIndex = newValidRecordIndexes[j];

                        breakdownContext.ItemIndex = j;
                        if (condition.IsMatch(breakdownContext))
                        {
                            validRecordIndexes[count] = overallIndex;
                            count++;
                        }
                    }
                    // Records failing the condition are left out of this call's result but stay in
                    // the cache.
                    Array.Resize(ref validRecordIndexes, count);
                }

                return validRecordIndexes;
            }

            /// <summary>
            /// Picks the typed value of an assessment field that matches the requested value type
            /// and returns it boxed. Any type other than Double, String and Date gets the integer
            /// value, the same as Integer.
            /// </summary>
            private static object GetAssessmentFieldValueToStore(FPValueType valueType, AssessmentField assessmentField)
            {
                switch (valueType)
                {
                    case FPValueType.Integer:
                        return assessmentField.IntegerValue;
                    case FPValueType.Double:
                        return assessmentField.FloatValue;
                    case FPValueType.String:
                        return assessmentField.StringValue;
                    case FPValueType.Date:
                        return assessmentField.DateTimeValue;
                    default:
                        return assessmentField.IntegerValue;
                }
            }

            /// <summary>
            /// Builds a TestId-to-position map for an assessment array. Dictionary.Add throws if
            /// two records share a TestId, and an empty array gives an empty map.
            /// </summary>
            private static Dictionary<int, int> LoadAssessmentIdToIndex(Assessment[] assessments)
            {
                Dictionary<int, int> assessmentIdToIndex = new Dictionary<int, int>(assessments.Length);

                for (int i = 0; i < assessments.Length; i++)
                {
                    assessmentIdToIndex.Add(assessments[i].TestId, i);
                }

                return assessmentIdToIndex;
            }

            /// <summary>
            /// Filters cached medical events without calling any data source and returns the store
            /// indexes that pass the person, layout and condition checks, in visiting order. It
            /// reads only the store's existing arrays and maps, so the events must already be
            /// loaded.
            /// </summary>
            public int[] LoadMedicalEventsFromExisting(int[] personFieldIndexes, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, int[] restrictToMedicalEventIndexes)
            {
                HashSet<int> restrictPersonIds = null;
                // The person restriction applies only when person field indexes are given and none
                // of them is negative; if any is negative the restriction is skipped entirely
                // rather than applied to the remaining fields.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    bool allPersonFieldIndexesAllowed = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                    {
                        if (personFieldIndexes[i] < 0)
                        {
                            allPersonFieldIndexesAllowed = false;
                            break;
                        }
                    }

                    if (allPersonFieldIndexesAllowed)
                    {
                        restrictPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        {
                            restrictPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                        }
                    }
                }

                // Need every level name possible for complex query
                StoreLevelNameTable fullyLoadedMedicalEventsBreakdownContextForRefinement = null;

                int[] medicalEventIndexesFromKeys = null;
                // A condition keyed on medical event ids is turned straight into store indexes, so
                // it need not be evaluated item by item. Ids not in the cache are dropped:
                // TryGetValue writes into the next slot even on a miss, but count does not
                // advance, so that slot is overwritten or trimmed away.
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.MedicalEvent && condition.Ids.Length > 0)
                    {
                        medicalEventIndexesFromKeys = new int[condition.Ids.Length];
                        int count = 0;
                        foreach (int medicalEventId in condition.Ids)
                        {
                            if (_medicalEventIdToIndex.TryGetValue(medicalEventId, out medicalEventIndexesFromKeys[count]))
                            {
                                count++;
                            }
                        }
                        // If no id was found, the key list is discarded and the general evaluation
                        // path below is used instead.
                        if (count > 0)
                        {
                            Array.Resize(ref medicalEventIndexesFromKeys, count);
                        }
                        else
                        {
                            medicalEventIndexesFromKeys = null;
                        }
                    }

                    // The level-name table is needed only when the condition could not be reduced
                    // to keys. It is created with no index list, and ItemIndex is later set to the
                    // store index itself.
                    if(medicalEventIndexesFromKeys == null)
                    {
                        fullyLoadedMedicalEventsBreakdownContextForRefinement = StoreLevelNameTable.CreateForStore(ReportBreakdownType.MedicalEvent, this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }

                // The key-derived indexes are combined with the caller's restriction; when the
                // combined list is not null it drives the loop below instead of a scan over every
                // cached event.
                restrictToMedicalEventIndexes = CombineIndexArrays(restrictToMedicalEventIndexes, medicalEventIndexesFromKeys);

                int totalCount;
                // totalCount is the number of candidates: every cached event when there is no
                // index list, otherwise the length of that list.
                if (restrictToMedicalEventIndexes == null)
                {
                    totalCount = _medicalEvents.Length;
                }
                else
                {
                    totalCount = restrictToMedicalEventIndexes.Length;
                }

                int[] result = null;
                int resultSize = 0;

                for (int storeIndex = 0; storeIndex < totalCount; storeIndex++)
                {
                    int medicalEventIndex;
                    if (restrictToMedicalEventIndexes == null)
                    {
                        medicalEventIndex = storeIndex;
                    }
                    else
                    {
                        medicalEventIndex = restrictToMedicalEventIndexes[storeIndex];
                    }

                    bool meetsCriteria = true;

                    // With a person restriction, an event passes if any of the listed person
                    // fields in its record data holds one of the restricted person ids.
                    if (meetsCriteria && restrictPersonIds != null)
                    {
                        DalneTor.Metadata.RecordData medicalEventRecordData = _medicalEvents[medicalEventIndex].RecordData;
                        meetsCriteria = false;
                        for (int i = 0; i < personFieldIndexes.Length; i++)
                        {
                            if (restrictPersonIds.Contains(medicalEventRecordData.GetInt32(personFieldIndexes[i])))
                            {
                                meetsCriteria = true;
                                break;
                            }
                        }
                    }

                    // The layout check is a linear search over the restricted layouts for each
                    // candidate event.
                    if (meetsCriteria && restrictToLayoutIndexes != null)
                    {
                        if (Array.IndexOf(restrictToLayoutIndexes, MedicalEvent_LayoutIndexes[medicalEventIndex]) < 0)
                        {
                            // Not in the right documentation type
                            meetsCriteria = false;
                        }
                    }

                    // The full condition is evaluated only when it was not reduced to keys; when
                    // keys were used, membership in the key list alone decides the match.
                    if (meetsCriteria && fullyLoadedMedicalEventsBreakdownContextForRefinement != null)
                    {
                        fullyLoadedMedicalEventsBreakdownContextForRefinement.ItemIndex = medicalEventIndex;
                        if (!condition.IsMatch(fullyLoadedMedicalEventsBreakdownContextForRefinement))
                        {
                            meetsCriteria = false;
                        }
                    }

                    if (meetsCriteria)
                    {
                        // The result array starts at the smaller of 16 and totalCount and doubles
                        // when full. For example, 40 matches grow it from 16 to 32 to 64 before it
                        // is trimmed to 40.
                        if (result == null)
                        {
                            result = new int[Math.Min(16, totalCount)];
                        }
                        else if (result.Length <= resultSize)
                        {
                            Array.Resize(ref result, resultSize * 2);
                        }

                        result[resultSize] = medicalEventIndex;

                        resultSize++;
                    }
                }
                // When nothing matched, result is still null here; Array.Resize on a null array
                // creates a new one, so an empty array is returned rather than null.
                Array.Resize(ref result, resultSize);

                return result;
            }

            /// <summary>
            /// Wraps the given ids in a MedicalEvent key condition and parses it against the
            /// environment name table.
            /// </summary>
            private static ReportBreakdownConditionParsed BuildMedicalEventIdCondition(ICollection<int> medicalEventIds, EnvironmentNameTable environmentNameTable)
            {
                ReportBreakdownConditionParsed community = ParseIdCondition(ReportBreakdown.CreateKeyCondition(ReportBreakdownType.MedicalEvent, medicalEventIds), environmentNameTable);
                return community;
            }

            /// <summary>
            /// Loads medical events that match the restrictions into the store's medical event
            /// arrays and returns their store indexes. Appended events get layout indexes and
            /// injury status data. Their referenced people, stored files, matches and missing
            /// layouts are loaded before the condition filter runs.
            /// </summary>
            public int[] LoadMedicalEventsFromDataSource(IReportResolverDataSource dataSource, bool isChildDataSource, int[] personFieldIndexes, int[] restrictToPersonIndexes, int[] restrictToLayoutIndexes, ReportBreakdownConditionParsed condition, EnvironmentNameTable environmentNameTable, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent, bool loadClubImages, bool loadSeriesImages, bool loadStatsSummaryCricket, bool loadSummarySecs, bool loadPersonProfileData)
            {

                // The flag is set only at the end of a data-source load, when the source reports
                // that no further records are possible; from then on only the cache is filtered.
                if (_allMedicalEventsLoaded)
                {
                    // No need to load new medical events, filter existing list
                    return LoadMedicalEventsFromExisting(personFieldIndexes, restrictToPersonIndexes, restrictToLayoutIndexes, condition, null);
                }
                else
                {
                    int[] layoutIds = null;
                    int[][] fieldIds = null;
                    ReportLayoutAccessFlags[] layoutAccessFlags = null;
                    // Without a layout restriction, the layout arrays stay null and are passed as
                    // null. With one, they are parallel to restrictToLayoutIndexes and hold each
                    // layout's id, access flags and field ids.
                    if (restrictToLayoutIndexes != null)
                    {
                        layoutIds = new int[restrictToLayoutIndexes.Length];
                        layoutAccessFlags = new ReportLayoutAccessFlags[restrictToLayoutIndexes.Length];
                        fieldIds = new int[restrictToLayoutIndexes.Length][];
                        for (int i = 0; i < restrictToLayoutIndexes.Length; i++)
                        {
                            layoutIds[i] = _layouts[restrictToLayoutIndexes[i]].LayoutId;
                            layoutAccessFlags[i] = _layoutAccessFlags[restrictToLayoutIndexes[i]];
                            int fieldCount = _layoutFields[restrictToLayoutIndexes[i]].Length;
                            fieldIds[i] = new int[fieldCount];
                            for (int j = 0; j < fieldCount; j++)
                            {
                                LayoutField field = _layoutFields[restrictToLayoutIndexes[i]][j];
                                fieldIds[i][j] = field.FieldId;
                            }
                        }
                    }

                    int[] personIndexesLoadedPreviously = null;
                    // As in the assessment loader, store person indexes are turned into person ids
                    // for the data source.
                    if (restrictToPersonIndexes != null)
                    {
                        personIndexesLoadedPreviously = new int[restrictToPersonIndexes.Length];

                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        {
                            personIndexesLoadedPreviously[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                        }
                    }

                    bool moreRecordsPossible;
                    bool alwaysIncludeItemsInCondition;
                    MedicalEvent[] newMedicalEvent;
                    MedicalEventField[][] newMedicalEventFields;

                    // moreRecordsPossible decides whether future calls may skip the data source;
                    // alwaysIncludeItemsInCondition decides whether the condition filter at the
                    // end runs.
                    dataSource.LoadMedicalEvents(condition, environmentNameTable, layoutIds, layoutAccessFlags, fieldIds, personFieldIndexes, personIndexesLoadedPreviously, isChildDataSource, out moreRecordsPossible, out alwaysIncludeItemsInCondition, out newMedicalEvent, out newMedicalEventFields);

                    // The old length marks where appended events start; each post-processing step
                    // below runs from this position to the end.
                    int medicalEvents_oldLength = _medicalEvents.Length;

                    int[] validIndexes;

                    if (newMedicalEvent.Length > 0)
                    {
                        // The arrays are grown for the whole batch and trimmed after the loop to
                        // the number actually appended.
                        Array.Resize(ref _medicalEvents, medicalEvents_oldLength + newMedicalEvent.Length);
                        Array.Resize(ref _medicalEventFields, medicalEvents_oldLength + newMedicalEvent.Length);

                        int newLength = medicalEvents_oldLength;

                        validIndexes = new int[newMedicalEvent.Length];

                        int validCount = 0;

                        // The id map is updated as each event is appended, so a repeated id in the
                        // same batch resolves to the first copy's index instead of being appended
                        // twice.
                        for (int i = 0; i < newMedicalEvent.Length; i++)
                        {

                            int medicalEventId = newMedicalEvent[i].MedicalEventId;

                            int medicalEventIndex = FindMedicalEventIndex(medicalEventId);

                            if (medicalEventIndex < 0)
                            {
                                _medicalEvents[newLength] = newMedicalEvent[i];

                                _medicalEventFields[newLength] = newMedicalEventFields[i];

                                medicalEventIndex = newLength;

                                newLength++;
                                _medicalEventIdToIndex.Add(medicalEventId, medicalEventIndex);

                                // Each appended event gets a map from layout field id to that
                                // field's position in its field array. Null entries are skipped,
                                // and a repeated layout field id keeps the last position.
                                _medicalEventIdToFieldIdToIndex.Add(medicalEventId, new Dictionary<int, int>());
                                for (int j = 0; j < newMedicalEventFields[i].Length; j++)
                                {
                                    MedicalEventField mef = newMedicalEventFields[i][j];
                                    if (mef != null)
                                    {
                                        _medicalEventIdToFieldIdToIndex[medicalEventId][mef.LayoutFieldId] = j;
                                    }
                                }
                            }

                            // Cached and new events alike are returned, so validIndexes has one
                            // entry per returned event. With 10 cached events and ids {3, 8} where
                            // 3 is at index 4, validIndexes is {4, 10}.
                            validIndexes[validCount] = medicalEventIndex;

                            validCount++;
                        }

                        Array.Resize(ref _medicalEvents, newLength);
                        Array.Resize(ref _medicalEventFields, newLength);
                    }
                    else
                    {
                        validIndexes = new int[0];
                    }

                    // Post-processing runs only when events were actually appended; the parallel
                    // layout-index and injury-status arrays are grown to the new length first.
                    if (_medicalEvents.Length > medicalEvents_oldLength)
                    {
                        Array.Resize(ref MedicalEvent_LayoutIndexes, _medicalEvents.Length);
                        Array.Resize(ref _medicalEventInjuryStatusData, _medicalEvents.Length);

                        HashSet<int> unloadedLayoutIds = new HashSet<int>();
                        HashSet<int> loadedPersonIds = new HashSet<int>();

                        HashSet<int> loadedStoredFileIds = new HashSet<int>();
                        HashSet<int> loadedMatchIds = new HashSet<int>();

                        for (int medicalEventsIndex = medicalEvents_oldLength; medicalEventsIndex < _medicalEvents.Length; medicalEventsIndex++)
                        {
                            int layoutId = _medicalEvents[medicalEventsIndex].Layout;
                            int layoutIndex = FindLayoutIndex(layoutId);
                            // A layout not yet in the store is queued for loading, and the event
                            // holds a negative index until the pass after the layout load.
                            if (layoutIndex < 0)
                            {
                                unloadedLayoutIds.Add(layoutId);
                            }

                            MedicalEvent_LayoutIndexes[medicalEventsIndex] = layoutIndex;

                            // Events whose layout is loaded and whose access flags are not exactly
                            // Existence are read through a layout-values wrapper, so
                            // entity-referencing fields can be read as int values by field
                            // position.
                            if (layoutIndex >= 0 && _layoutAccessFlags[layoutIndex] != ReportLayoutAccessFlags.Existence)
                            {
                                Consultation consultation = new Consultation();
                                ILayoutValues consultationValues = new ConsultationLayoutValues(_layoutFields[layoutIndex], consultation, _medicalEvents[medicalEventsIndex], new ConsultationField[_layoutFields[layoutIndex].Length], new MedicalEventField[_layoutFields[layoutIndex].Length]);

                                for (int i = 0; i < _layoutFields[layoutIndex].Length; i++)
                                {
                                    LayoutFieldStoreFlags storeFlags = _layoutFieldDetails[layoutIndex][i].Flags;
                                    if ((storeFlags & (LayoutFieldStoreFlags.UsesMatches | LayoutFieldStoreFlags.UsesStoredFiles | LayoutFieldStoreFlags.UsesPersonEntities)) != 0)
                                    {
                                        UpdateEntityIdsReferencedByLayoutField(storeFlags, consultationValues.GetInt32Value(i), loadedPersonIds, loadedStoredFileIds, loadedMatchIds);
                                    }
                                }
                            }
                            else
                            {
                                // Clear the record data to save memory. We need to retain the person, last modified person, and player
                                // info
                                MedicalEvent fixedEvent = new MedicalEvent();
                                fixedEvent.CreatorId = _medicalEvents[medicalEventsIndex].CreatorId;
                                fixedEvent.DateLastUpdated = _medicalEvents[medicalEventsIndex].DateLastUpdated;
                                fixedEvent.DateCreated = _medicalEvents[medicalEventsIndex].DateCreated;
                                fixedEvent.InjuryCodeId = _medicalEvents[medicalEventsIndex].InjuryCodeId;
                                fixedEvent.InjuryDateTime = _medicalEvents[medicalEventsIndex].InjuryDateTime;
                                fixedEvent.LastUpdatorId = _medicalEvents[medicalEventsIndex].LastUpdatorId;
                                fixedEvent.Layout = _medicalEvents[medicalEventsIndex].Layout;
                                fixedEvent.MedicalEventId = _medicalEvents[medicalEventsIndex].MedicalEventId;
                                fixedEvent.PersonId = _medicalEvents[medicalEventsIndex].PersonId;
                                // This branch also runs for events whose layout was not loaded
                                // yet, so their record data is replaced before that layout is
                                // fetched and they are not scanned for entity fields.
                                _medicalEvents[medicalEventsIndex] = fixedEvent;
                            }

                            // The subject, creator and last updater of each event are queued under
                            // the same rules as in the assessment path.
                            int[] sourcePersonIdsRaw = new int[] { _medicalEvents[medicalEventsIndex].PersonId, _medicalEvents[medicalEventsIndex].CreatorId, _medicalEvents[medicalEventsIndex].LastUpdatorId };
                            foreach (int personId in sourcePersonIdsRaw)
                            {
                                if (personId != FP.UnknownId && !loadedPersonIds.Contains(personId) && FindPersonIndex(personId) < 0)
                                {
                                    loadedPersonIds.Add(personId);
                                }
                            }
                        }

                        // This count equals the number of appended events, since this block runs
                        // only when the array grew.
                        int newMedicalEvents_Count = _medicalEvents.Length - medicalEvents_oldLength;

                        if (newMedicalEvents_Count > 0)
                        {
                            // When injury status is requested, injury codes are loaded first
                            // because their values are passed to the data source. The returned
                            // array is copied only into the appended slots, starting at the old
                            // length, so it must hold at least newMedicalEvents_Count entries.
                            if (loadInjuryStatusDataByMedicalEvent)
                            {
                                LoadInjuryCodes(dataSource);

                                int[] medicalEventIds = new int[newMedicalEvents_Count];
                                int[] personIds = new int[newMedicalEvents_Count];
                                for (int i = 0; i < newMedicalEvents_Count; i++)
                                {
                                    medicalEventIds[i] = _medicalEvents[medicalEvents_oldLength + i].MedicalEventId;
                                    personIds[i] = _medicalEvents[medicalEvents_oldLength + i].PersonId;
                                }

                                Array.Copy(dataSource.LoadInjuryStatusDataByMedicalEvent(medicalEventIds, personIds, _environment.SiteParameters, new List<InjuryCode>(InjuryCodes.Values).ToArray()), 0, _medicalEventInjuryStatusData, medicalEvents_oldLength, newMedicalEvents_Count);
                            }
                            else
                            {
                                // Otherwise each appended event gets a fresh InjuryStatusData for
                                // its person, so none of the new slots is left null.
                                for (int i = medicalEvents_oldLength; i < _medicalEvents.Length; i++)
                                {
                                    _medicalEventInjuryStatusData[i] = new InjuryStatusData(_medicalEvents[i].PersonId);
                                }
                            }
                        }

                        if (loadedPersonIds.Count > 0)
                        {
                            ReportBreakdownConditionParsed personIdCondition = BuildPersonIdCondition(loadedPersonIds, environmentNameTable);

                            LoadPersonsFromDataSource(dataSource, personIdCondition, environmentNameTable, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false, loadPersonProfileData);
                        }

                        if (loadedStoredFileIds.Count > 0)
                        {
                            // Stored file ids are recorded as referenced; this path loads no
                            // thumbnails.
                            _referencedStoredFileIds.UnionWith(loadedStoredFileIds);
                        }

                        if (loadedMatchIds.Count > 0)
                        {
                            int[] loadedMatchIdsArray = new int[loadedMatchIds.Count];
                            loadedMatchIds.CopyTo(loadedMatchIdsArray);
                            LoadMatchesFromDataSource(dataSource, loadedMatchIdsArray, null, null, null, environmentNameTable, true, loadClubImages, loadSeriesImages, loadStatsSummaryCricket, loadSummarySecs, loadPersonProfileData);
                        }

                        // Layouts are loaded after the entity scan; events whose layout was
                        // missing therefore had no entity fields scanned.
                        if (unloadedLayoutIds.Count > 0)
                        {
                            ReportBreakdownConditionParsed layoutIdCondition = BuildLayoutIdCondition(unloadedLayoutIds, environmentNameTable);
                            LoadLayoutsFromDataSource(dataSource, layoutIdCondition, environmentNameTable, loadClubImages, loadSeriesImages);
                        }

                        // After the missing layouts are loaded, events still without a layout
                        // index are looked up again; an id the data source did not supply stays
                        // negative.
                        for (int medicalEventsIndex = medicalEvents_oldLength; medicalEventsIndex < _medicalEvents.Length; medicalEventsIndex++)
                        {
                            if (MedicalEvent_LayoutIndexes[medicalEventsIndex] < 0)
                            {
                                int layoutId = _medicalEvents[medicalEventsIndex].Layout;
                                int layoutIndex = FindLayoutIndex(layoutId);
                                MedicalEvent_LayoutIndexes[medicalEventsIndex] = layoutIndex;
                            }
                        }
                    }

                    // The condition runs only when the data source did not already guarantee it.
                    // The name table is built over validIndexes, so ItemIndex is the position i
                    // within it and the result takes the store index from validIndexes[i].
                    if (!alwaysIncludeItemsInCondition && condition != null)
                    {
                        Array.Resize(ref validIndexes, validIndexes.Length);

                        StoreLevelNameTable breakdownContext = StoreLevelNameTable.CreateForStore(ReportBreakdownType.MedicalEvent, this, validIndexes, StoreLevelNameTableCacheMode.WithinItem);

                        int[] filteredValidRecordIndexes = new int[validIndexes.Length];

                        int count = 0;
                        for (int i = 0; i < validIndexes.Length; i++)
                        {
                            int medicalEventIndex = validIndexes[i];

                            breakdownContext.ItemIndex = i;
                            if (condition.IsMatch(breakdownContext))
                            {
                                filteredValidRecordIndexes[count] = medicalEventIndex;
                                count++;
                            }
                        }
                        Array.Resize(ref filteredValidRecordIndexes, count);
                        validIndexes = filteredValidRecordIndexes;
                    }

                    // Set after filtering; once true, later calls take the cache-only path at the
                    // top of this method.
                    _allMedicalEventsLoaded = !moreRecordsPossible;

                    return validIndexes;
                }
            }

            /// <summary>
            /// Returns the store index for a medical event id, or -1 when the event is not cached.
            /// </summary>
            private int FindMedicalEventIndex(int medicalEventId)
            {
                int medicalEventIndex;
                if (_medicalEventIdToIndex.TryGetValue(medicalEventId, out medicalEventIndex))
                {
                    return medicalEventIndex;
                }
                else
                {
                    return -1;
                }
            }

            /// <summary>
            /// Returns a field's position within a cached event's field array, or -1 when either
            /// the event or the layout field id is unknown; the inner map is filled when the event
            /// is appended.
            /// </summary>
            private int FindMedicalEventFieldIndex(int medicalEventId, int medicalEventFieldId)
            {
                int medicalEventFieldIndex;
                Dictionary<int, int> fieldIdToIndexForMedicalEvent;
                if (_medicalEventIdToFieldIdToIndex.TryGetValue(medicalEventId, out fieldIdToIndexForMedicalEvent) && fieldIdToIndexForMedicalEvent.TryGetValue(medicalEventFieldId, out medicalEventFieldIndex))
                {
                    return medicalEventFieldIndex;
                }
                else
                {
                    return -1;
                }
            }
        }

        #endregion
    }
}

/*
 * Selects and loads three kinds of store records: consultations, audits and person schedule items,
 * each with a pair of methods. The FromExisting methods only choose among records already in the
 * store arrays. They filter by person fields and by a condition's id list or its general test, and
 * consultations also by layout and medical event. The FromDataSource methods turn the given store
 * indexes into ids and ask the data source for records. They append the ones not yet stored while
 * keeping each id-to-index dictionary in step, load the persons and other records the new rows
 * refer to, and re-check the condition unless the data source reported loadedAllLoadableRecords.
 * Every method returns an array of store indexes, never null, so callers can resolve the results
 * against the same store arrays.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Store
        {
            #region Load

            /// <summary>
            /// Picks consultations already held in the store and returns their store indexes in
            /// search order. A candidate must pass every active filter: a person field holding one
            /// of the restricted persons, a layout index among restrictToLayoutIndexes, a medical
            /// event index among restrictToMedicalEventIndexes, and the condition. A null
            /// restriction argument switches that filter off. When nothing matches, the result is
            /// an empty array rather than null.
            /// </summary>
            public int[] LoadConsultationsFromExisting(
                    int[] personFieldIndexes, int[] restrictToPersonIndexes,
                    int[] restrictToLayoutIndexes, int[] restrictToMedicalEventIndexes,
                    ReportBreakdownConditionParsed condition,
                    int[] restrictToConsultationIndexes)
            {
                #region Collect Person Ids To Restrict To If Any

                // Stays null, meaning no person filtering, unless person indexes are given along
                // with at least one person field index.
                HashSet<int> restrictToPersonIds = null;
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length != 0)
                {
                    // Only if every person field index is valid.
                    bool allFieldsValid = true;
                    // One negative field index, for example {3, -1}, turns off the person filter
                    // for the whole call rather than skipping only that field.
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                    {
                        if (personFieldIndexes[i] < 0)
                        {
                            allFieldsValid = false;
                            break;
                        }
                    }

                    if (allFieldsValid)
                    {
                        // An empty restrictToPersonIndexes gives an empty set, so the pre-filter
                        // below rejects every consultation and the method returns an empty array.
                        restrictToPersonIds = new HashSet<int>();

                        // Person indexes are turned into PersonId values because the filter below
                        // compares them with the int values read from the consultation's person
                        // fields.
                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                #endregion

                #region Preprocess Condition

                // conditionIndexes holds store indexes taken from the condition's id list, and
                // conditionReportLevelValues is set instead when the condition must be tested item
                // by item. At most one of them ends up non-null, and both stay null when there is
                // no condition.
                int[] conditionIndexes = null;
                StoreLevelNameTable conditionReportLevelValues = null;
                if (condition != null)
                {
                    // Load only stats of selected ids?
                    if (condition.IdType == ReportBreakdownType.Consultation
                            && condition.Ids.Length > 0)
                    {
                        // Sized for every listed id, then trimmed to the ids actually found.
                        // Example: Ids {7, 9, 12} with only 7 and 12 stored gives a two-entry
                        // array holding their store indexes.
                        conditionIndexes = new int[condition.Ids.Length];

                        int conditionIndexCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            // TryGetValue writes into the next free slot even on a miss. Because
                            // the count only advances on a hit, a miss's write is overwritten by
                            // the next id or cut off by the trim.
                            if (_consultationIdToIndex.TryGetValue(id,
                                    out conditionIndexes[conditionIndexCount]))
                            {
                                conditionIndexCount++;
                            }
                        }
                        // When none of the listed ids is stored, the id list is dropped and the
                        // condition is tested on each candidate instead.
                        if (conditionIndexCount > 0)
                            Array.Resize<int>(ref conditionIndexes, conditionIndexCount);
                        else
                            conditionIndexes = null;
                    }

                    // If there were no consultations found in the specified list of ids, evaluate the
                    // condition values for individual consultations.
                    if (conditionIndexes == null)
                    {
                        // Created with no index list, so ItemIndex is set to a store index
                        // directly in the loop below.
                        conditionReportLevelValues = StoreLevelNameTable.CreateForStore(
                                ReportBreakdownType.Consultation,
                                this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }
                #endregion

                #region Get List Of Matches

                // The caller's restriction and the condition's indexes pass through
                // CombineIndexArrays. A null result makes the loop below walk every stored
                // consultation from index 0.
                restrictToConsultationIndexes = CombineIndexArrays(restrictToConsultationIndexes, conditionIndexes);

                int searchItemCount;
                if (restrictToConsultationIndexes == null)
                    searchItemCount = _consultations.Length;
                else
                    searchItemCount = restrictToConsultationIndexes.Length;

                // matchIndexes is created on the first match and grown by doubling. matchCount is
                // the number of filled slots.
                int[] matchIndexes = null;
                int matchCount = 0;
                for (int index = 0; index < searchItemCount; index++)
                {
                    int consultationIndex;
                    if (restrictToConsultationIndexes == null)
                        consultationIndex = index;
                    else
                        consultationIndex = restrictToConsultationIndexes[index];

                    // After this, a filter only ever clears match, except the person filter, which
                    // clears it first and sets it again when a field hits.
                    bool match = true; // Assume a match until tests fail.

                    // Pre-filter by person ids.
                    if (match && restrictToPersonIds != null)
                    {
                        // A consultation passes if any one of the person fields holds a restricted
                        // person id. Fields are tried in order, and the first hit ends the search.
                        RecordData consultationValues = _consultations[consultationIndex].RecordData;

                        match = false;

                        for (int f = 0; f < personFieldIndexes.Length; f++)
                        {
                            if (restrictToPersonIds.Contains(
                                    consultationValues.GetInt32(personFieldIndexes[f])))
                            {
                                match = true;
                                break;
                            }
                        }
                    }

                    // Pre-filter by layout ids.
                    if (match && restrictToLayoutIndexes != null
                            && Array.IndexOf<int>(restrictToLayoutIndexes,
                                    Consultation_LayoutIndexes[consultationIndex]) < 0)
                    {
                        // Array.IndexOf scans the restriction linearly for each consultation. A
                        // consultation whose stored layout index is negative is rejected unless
                        // that same value appears in the list.
                        match = false;
                    }

                    // Pre-filter by medical event ids.
                    if (match && restrictToMedicalEventIndexes != null
                            && Array.IndexOf<int>(restrictToMedicalEventIndexes,
                                    Consultation_MedicalEventIndexes[consultationIndex]) < 0)
                    {
                        // Same test as for layouts, against the consultation's stored medical
                        // event index.
                        match = false;
                    }

                    // Apply one of the general conditions (rather than specific ids).
                    if (match && conditionReportLevelValues != null)
                    {
                        // The one table is reused for every candidate. ItemIndex points it at this
                        // consultation before the condition reads its values.
                        conditionReportLevelValues.ItemIndex = consultationIndex;
                        if (!condition.IsMatch(conditionReportLevelValues))
                            match = false;
                    }

                    if (match)
                    {
                        if (matchIndexes == null)
                        {
                            // The first allocation holds up to 16 entries, fewer when fewer items
                            // are searched. With 5 candidates it has 5 slots, which cannot
                            // overflow because each candidate adds at most one match.
                            matchIndexes = new int[Math.Min(16, searchItemCount)];
                        }
                        else if (matchIndexes.Length <= matchCount)
                        {
                            // Reached when every slot is used. Doubling keeps the number of
                            // resizes small. Example: the 17th match finds 16 slots filled and
                            // grows the array to 32.
                            Array.Resize<int>(ref matchIndexes, 2 * matchCount);
                        }

                        matchIndexes[matchCount] = consultationIndex;
                        matchCount++;
                    }
                }
                // Trims to the match count. If nothing matched, matchIndexes is still null, and
                // Array.Resize on a null array creates a new empty one, so callers get a
                // zero-length array.
                Array.Resize<int>(ref matchIndexes, matchCount);

                return matchIndexes;

                #endregion
            }

            /// <summary>
            /// Fetches consultations from the data source, adds the new ones to the store and
            /// returns a store index for each record the data source returned, filtered by the
            /// condition where needed. A consultation already stored under the same id is not
            /// replaced; its existing index is returned. New consultations also pull in the
            /// persons, matches, layouts and medical events they refer to. They get their entries
            /// in the parallel index arrays that LoadConsultationsFromExisting reads.
            /// </summary>
            public int[] LoadConsultationsFromDataSource(
                                IReportResolverDataSource dataSource, bool isChildDataSource,
                                int[] personFieldIndexes,
                                int[] restrictToPersonIndexes,
                                int[] restrictToLayoutIndexes,
                                int[] restrictToMedicalEventIndexes,
                                ReportBreakdownConditionParsed condition,
                                EnvironmentNameTable environmentNameTable,
                                bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent,
                                bool loadClubImages, bool loadSeriesImages,
                                bool loadStatsSummaryCricket, bool loadSummarySecs,
                                bool loadPersonProfileData)
            {
                #region Data Source: Get Restriction Ids

                // The data source works with ids, so each restriction given as store indexes is
                // converted here. The three layout arrays run in parallel: entry i holds the id,
                // the access flags and the field ids of the i-th restricted layout.
                int[] layoutIds = null;
                int[][] layoutFieldIds = null;
                ReportLayoutAccessFlags[] layoutAccessFlags = null;
                if (restrictToLayoutIndexes != null)
                {
                    layoutIds = new int[restrictToLayoutIndexes.Length];
                    layoutAccessFlags = new ReportLayoutAccessFlags[restrictToLayoutIndexes.Length];
                    layoutFieldIds = new int[restrictToLayoutIndexes.Length][];
                    for (int i = 0; i < restrictToLayoutIndexes.Length; i++)
                    {
                        layoutIds[i] = _layouts[restrictToLayoutIndexes[i]].LayoutId;
                        layoutAccessFlags[i] = _layoutAccessFlags[restrictToLayoutIndexes[i]];
                        int fieldIndexCount = _layoutFields[restrictToLayoutIndexes[i]].Length;
                        layoutFieldIds[i] = new int[fieldIndexCount];
                        for (int f = 0; f < fieldIndexCount; f++)
                        {
                            LayoutField layoutField = _layoutFields[restrictToLayoutIndexes[i]][f];
                            layoutFieldIds[i][f] = layoutField.FieldId;
                        }
                    }
                }

                // personIds stays null when there is no person restriction, and that null is
                // passed on to the data source.
                int[] personIds = null;
                if (restrictToPersonIndexes != null)
                {
                    personIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        personIds[i] = this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                // Medical event restrictions are converted in the same way, to MedicalEventId
                // values.
                int[] medicalEventIds = null;
                if (restrictToMedicalEventIndexes != null)
                {
                    medicalEventIds = new int[restrictToMedicalEventIndexes.Length];
                    for (int i = 0; i < restrictToMedicalEventIndexes.Length; i++)
                        medicalEventIds[i] = this.GetMedicalEventByIndex(restrictToMedicalEventIndexes[i]).MedicalEventId;
                }
                #endregion

                #region Data Source: Load Consultations

                // The store count before loading. Every consultation at this index or above is new
                // in this call, which the linked-data section below relies on.
                int consultationCount = _consultations.Length;

                bool childDataSource = isChildDataSource;

                bool loadedForSearch, loadedAllLoadableRecords;
                FenlaNor.AMS.Metadata.Consultation[] loadedConsultations;
                ConsultationField[][] loadedConsultationFields;
                // loadedConsultationFields[i] is stored alongside loadedConsultations[i].
                // loadedAllLoadableRecords decides below whether the condition is applied again
                // here, and loadedForSearch is not read in this method.
                dataSource.LoadConsultations(condition, environmentNameTable, layoutIds, layoutAccessFlags, layoutFieldIds, personFieldIndexes,
                        personIds, medicalEventIds, childDataSource,
                        out loadedForSearch, out loadedAllLoadableRecords,
                        out loadedConsultations, out loadedConsultationFields);

                // One slot per returned record, so the result keeps the data source's order. It
                // lists the same store index twice if one id came back twice.
                int[] resultConsultationIndexes = new int[loadedConsultations.Length];
                int resultConsultationIndexCount = 0;
                if (loadedConsultations.Length > 0)
                {
                    // Both store arrays grow to the worst case, in which every record is new, and
                    // are trimmed to the real count after the loop.
                    Array.Resize<FenlaNor.AMS.Metadata.Consultation>(ref _consultations, consultationCount + loadedConsultations.Length);
                    Array.Resize<ConsultationField[]>(ref _consultationFields, consultationCount + loadedConsultations.Length);

                    int nextConsultationIndex = consultationCount;
                    for (int i = 0; i < loadedConsultations.Length; i++)
                    {
                        int consultationId = loadedConsultations[i].ConsultationId;
                        // A record already in the store keeps its current row, including one added
                        // earlier in this loop. The loaded copy and its fields are dropped.
                        int consultationIndex = this.FindConsultationIndex(consultationId);
                        if (consultationIndex < 0)
                        {
                            _consultations[nextConsultationIndex] = loadedConsultations[i];
                            _consultationFields[nextConsultationIndex] = loadedConsultationFields[i];
                            consultationIndex = nextConsultationIndex;
                            nextConsultationIndex++;

                            // The dictionary must stay in step with _consultations, because
                            // FindConsultationIndex and the id-list lookup in
                            // LoadConsultationsFromExisting find rows through it.
                            _consultationIdToIndex.Add(consultationId, consultationIndex);
                        }

                        resultConsultationIndexes[resultConsultationIndexCount] = consultationIndex;
                        resultConsultationIndexCount++;
                    }

                    // Trims the tail left unused by records that were already stored. Example: 10
                    // stored and 4 loaded, one of them known, gives length 14 before this and 13
                    // after.
                    Array.Resize<FenlaNor.AMS.Metadata.Consultation>(ref _consultations, nextConsultationIndex);
                    Array.Resize<ConsultationField[]>(ref _consultationFields, nextConsultationIndex);
                }
                #endregion

                #region Load Additional Linked Things

                // Runs only if at least one new consultation was appended. With none, the parallel
                // index arrays keep their old length.
                if (_consultations.Length > consultationCount)
                {
                    // Resize our more expensive arrays.  We leave these unresized if no records were found.
                    Array.Resize<int>(ref this.Consultation_MedicalEventIndexes, _consultations.Length);
                    Array.Resize<int[]>(ref this.ConsultationLayoutField_MedicalEventFieldIndexes, _consultations.Length);
                    Array.Resize<int>(ref this.Consultation_LayoutIndexes, _consultations.Length);

                    // These sets collect ids found while scanning the new rows. Each kind is then
                    // fetched in one call after the loop rather than once per consultation.
                    HashSet<int> missingLayoutIds = new HashSet<int>();
                    HashSet<int> missingMedicalEventIds = new HashSet<int>();
                    HashSet<int> missingPersonIds = new HashSet<int>();
                    HashSet<int> referencedStoredFileIds = new HashSet<int>();
                    HashSet<int> referencedMatchIds = new HashSet<int>();

                    for (int i = consultationCount; i < _consultations.Length; i++)
                    {
                        #region Lookup Layout Index

                        // A layout not in the store leaves a negative index here. Its id is
                        // queued, and the index is looked up again once missing layouts have been
                        // loaded.
                        int consultationLayoutId = _consultations[i].LayoutId;
                        int consultationLayoutIndex = this.FindLayoutIndex(consultationLayoutId);
                        if (consultationLayoutIndex < 0)
                            missingLayoutIds.Add(consultationLayoutId);
                        Consultation_LayoutIndexes[i] = consultationLayoutIndex;

                        #endregion

                        #region Clear Field Values If No Layout Access Allowed

                        // Field values are only read when the layout is stored and its access
                        // flags are anything other than Existence alone.
                        if (consultationLayoutIndex >= 0
                                && _layoutAccessFlags[consultationLayoutIndex] != ReportLayoutAccessFlags.Existence)
                        {
                            // The layout values are built over a new, empty MedicalEvent and an
                            // event field array of the layout's length with nothing filled in.
                            // Only the consultation and its own fields carry data into it.
                            MedicalEvent consultationEvent = new MedicalEvent();

                            FenlaNor.AMS.Layouts.ILayoutValues consultationValues
                                    = new FenlaNor.AMS.Layouts.ConsultationLayoutValues(
                                            _layoutFields[consultationLayoutIndex],
                                            _consultations[i],
                                            consultationEvent,
                                            _consultationFields[i],
                                            new FenlaNor.AMS.Metadata.MedicalEventField[_layoutFields[consultationLayoutIndex].Length]);

                            // Only fields whose store flags mark them as using matches, stored
                            // files or person entities are read. Each such int value goes to
                            // UpdateEntityIdsReferencedByLayoutField together with the three id
                            // sets passed to it.
                            for (int f = 0; f < _layoutFields[consultationLayoutIndex].Length; f++)
                            {
                                LayoutFieldStoreFlags layoutFieldFlags = _layoutFieldDetails[consultationLayoutIndex][f].Flags;

                                if ((layoutFieldFlags & LayoutFieldStoreFlags.UsesMatches) != 0
                                        || (layoutFieldFlags & LayoutFieldStoreFlags.UsesStoredFiles) != 0
                                        || (layoutFieldFlags & LayoutFieldStoreFlags.UsesPersonEntities) != 0)
                                {
                                    this.UpdateEntityIdsReferencedByLayoutField(
                                            layoutFieldFlags, consultationValues.GetInt32Value(f),
                                            missingPersonIds, referencedStoredFileIds, referencedMatchIds);
                                }
                            }
                        }
                        else
                        {
                            // Without layout access, or while the layout is not yet stored, the
                            // row is replaced by a new Consultation that copies only the
                            // properties listed. Any member not listed keeps its default value,
                            // and _consultationFields[i] is left as it was.
                            FenlaNor.AMS.Metadata.Consultation cons = new FenlaNor.AMS.Metadata.Consultation()
                            {
                                PersonId = _consultations[i].PersonId,
                                ConsultationId = _consultations[i].ConsultationId,
                                MedicalEventId = _consultations[i].MedicalEventId,
                                LayoutId = _consultations[i].LayoutId,
                                MedicalType = _consultations[i].MedicalType,
                                IsDraft = _consultations[i].IsDraft,
                                DateConsulted = _consultations[i].DateConsulted,
                                DateCreated = _consultations[i].DateCreated,
                                DateUpdated = _consultations[i].DateUpdated,
                                Consultant = _consultations[i].Consultant,
                                CreatedBy = _consultations[i].CreatedBy,
                                UpdatedBy = _consultations[i].UpdatedBy,
                                Site = _consultations[i].Site,
                                SecurityLevel = _consultations[i].SecurityLevel,
                                ConsultationType = _consultations[i].ConsultationType,
                                GroupId = _consultations[i].GroupId,
                                InjuryCodeId = _consultations[i].InjuryCodeId,
                                InjuryStatus = _consultations[i].InjuryStatus
                            };
                            _consultations[i] = cons;
                        }
                        #endregion

                        #region Lookup Medical Event Index

                        // As with the layout, a negative index is kept for now and the event id is
                        // queued for loading.
                        int consultationEventId = _consultations[i].MedicalEventId;
                        int consultationEventIndex = this.FindMedicalEventIndex(consultationEventId);
                        if (consultationEventIndex < 0)
                            missingMedicalEventIds.Add(consultationEventId);
                        Consultation_MedicalEventIndexes[i] = consultationEventIndex;

                        #endregion

                        #region Lookup Medical Event Field Index

                        // This slot starts null for a new consultation. Array.Resize creates it
                        // with one entry per layout field, aligned with _layoutFields of that
                        // layout, or empty while the layout is not yet in the store.
                        int layoutFieldCount = consultationLayoutIndex >= 0 ? _layoutFields[consultationLayoutIndex].Length : 0;
                        Array.Resize<int>(ref ConsultationLayoutField_MedicalEventFieldIndexes[i],
                                layoutFieldCount);
                        for (int f = 0; f < layoutFieldCount; f++)
                        {
                            // An event field index found here can be negative while the event
                            // itself is not yet stored. The second pass below retries those
                            // entries.
                            int eventFieldIndex = this.FindMedicalEventFieldIndex(consultationEventId, _layoutFields[consultationLayoutIndex][f].FieldId);
                            ConsultationLayoutField_MedicalEventFieldIndexes[i][f] = eventFieldIndex;
                        }
                        #endregion

                        #region Lookup Person Ids

                        // The consultation's person, creator, updater and consultant are all
                        // checked, so that each one not yet in the store is loaded below.
                        int[] eventPersonIds = new int[] {
                            _consultations[i].PersonId,
                            _consultations[i].CreatedBy,
                            _consultations[i].UpdatedBy,
                            _consultations[i].Consultant,
                        };

                        foreach (int personId in eventPersonIds)
                        {
                            // Ids equal to FP.UnknownId are neither looked up nor loaded, and an
                            // id already queued is not looked up again.
                            if (personId == FP.UnknownId)
                                continue;
                            if (missingPersonIds.Contains(personId))
                                continue;
                            int personIndex = this.FindPersonIndex(personId);
                            if (personIndex < 0)
                                missingPersonIds.Add(personId);
                        }
                        #endregion
                    }

                    // Get the missing persons.
                    if (missingPersonIds.Count > 0)
                    {
                        // Persons are fetched with one condition built from the collected ids. The
                        // same set was also passed to UpdateEntityIdsReferencedByLayoutField
                        // above.
                        ReportBreakdownConditionParsed personIdCondition = BuildPersonIdCondition(missingPersonIds, environmentNameTable);
                        this.LoadPersonsFromDataSource(
                                    dataSource, personIdCondition, environmentNameTable,
                                    loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false,
                                    loadPersonProfileData);
                    }

                    // Remember the referenced stored files.
                    if (referencedStoredFileIds.Count > 0)
                    {
                        // Stored files are not loaded here. Their ids are only added to the
                        // store-wide set.
                        _referencedStoredFileIds.UnionWith(referencedStoredFileIds);
                    }

                    // Get the missing matches.
                    if (referencedMatchIds.Count > 0)
                    {
                        // The collected match ids are copied into an array for
                        // LoadMatchesFromDataSource. The null arguments leave its other
                        // restrictions unset.
                        int[] matchIds = new int[referencedMatchIds.Count];
                        referencedMatchIds.CopyTo(matchIds, 0);

                        LoadMatchesFromDataSource(
                                dataSource,
                                matchIds, null, null, null,
                                environmentNameTable,
                                true, loadClubImages, loadSeriesImages,
                                loadStatsSummaryCricket, loadSummarySecs,
                                loadPersonProfileData);
                    }

                    // Reload any missing layouts.
                    if (missingLayoutIds.Count > 0)
                    {
                        // Layouts are loaded after persons and matches. Consultations whose layout
                        // was missing during the scan above were already reduced to their header
                        // copy, and none of their layout fields was read.
                        ReportBreakdownConditionParsed layoutIdCondition = BuildLayoutIdCondition(missingLayoutIds, environmentNameTable);
                        this.LoadLayoutsFromDataSource(
                                    dataSource, layoutIdCondition, environmentNameTable,
                                    loadClubImages, loadSeriesImages);
                    }

                    // Reload any missing medical events.
                    if (missingMedicalEventIds.Count > 0)
                    {
                        ReportBreakdownConditionParsed medicalEventIdCondition
                                = BuildMedicalEventIdCondition(missingMedicalEventIds, environmentNameTable);

                        // Missing events are loaded with an id condition, and the caller's layout
                        // restriction is passed through unchanged.
                        this.LoadMedicalEventsFromDataSource(dataSource,
                                isChildDataSource, new int[] { 1 },
                                null /*restrictToEventTypeIds*/,
                                restrictToLayoutIndexes /*restrictToLayoutIndexes*/,
                                medicalEventIdCondition,
                                environmentNameTable,
                                loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent,
                                loadClubImages, loadSeriesImages, loadStatsSummaryCricket, loadSummarySecs,
                                loadPersonProfileData);
                    }

                    // Now lookup the event and layout details in the Consultation_ indexes we missed earlier.
                    for (int i = consultationCount; i < _consultations.Length; i++)
                    {
                        // Second pass over the new rows. Indexes left negative in the first pass
                        // are looked up again now that missing layouts and events have been
                        // loaded; any still negative stay as they are.
                        if (Consultation_LayoutIndexes[i] < 0)
                        {
                            int consultationLayoutId = _consultations[i].LayoutId;
                            int consultationLayoutIndex = this.FindLayoutIndex(consultationLayoutId);
                            Consultation_LayoutIndexes[i] = consultationLayoutIndex;
                        }

                        if (Consultation_MedicalEventIndexes[i] < 0)
                        {
                            int consultationMedicalEventId = _consultations[i].MedicalEventId;
                            int consultationMedicalEventIndex = this.FindMedicalEventIndex(consultationMedicalEventId);
                            Consultation_MedicalEventIndexes[i] = consultationMedicalEventIndex;
                        }

                        // A consultation whose layout is still not stored gets no field mapping
                        // and keeps its zero-length array.
                        if (Consultation_LayoutIndexes[i] < 0)
                            continue;
                        // A length mismatch means the array was sized while the layout was
                        // missing. It is rebuilt as all -1 so the loop below fills every field.
                        // Example: a layout loaded late with 5 fields turns a 0-length array into
                        // five -1 entries, each then looked up.
                        if (ConsultationLayoutField_MedicalEventFieldIndexes[i].Length != _layoutFields[Consultation_LayoutIndexes[i]].Length)
                            ConsultationLayoutField_MedicalEventFieldIndexes[i] = Enumerable.Repeat(-1, _layoutFields[Consultation_LayoutIndexes[i]].Length).ToArray();

                        for (int f = 0; f < _layoutFields[Consultation_LayoutIndexes[i]].Length; f++)
                        {
                            // Only entries that are still negative are retried, so mappings found
                            // in the first pass are kept.
                            if (ConsultationLayoutField_MedicalEventFieldIndexes[i][f] < 0)
                            {
                                int eventFieldIndex = this.FindMedicalEventFieldIndex(_consultations[i].MedicalEventId, _layoutFields[Consultation_LayoutIndexes[i]][f].FieldId);
                                ConsultationLayoutField_MedicalEventFieldIndexes[i][f] = eventFieldIndex;
                            }
                        }
                    }
                }
                #endregion

                #region Post Filter By Condition If Data Source Had To Gather Everything To Be Able To Load Some To Return

                int[] resultMatchIndexes;
                // With no condition, or when the data source reported loadedAllLoadableRecords,
                // the returned indexes are used as they are. Otherwise each record is tested
                // against the condition here.
                if (condition == null || loadedAllLoadableRecords)
                {
                    resultMatchIndexes = resultConsultationIndexes;
                }
                else
                {
                    // resultConsultationIndexCount always equals the number of loaded records,
                    // since every loaded record added one entry. This resize therefore keeps the
                    // length, and the table below is built over exactly this array.
                    Array.Resize<int>(ref resultConsultationIndexes, resultConsultationIndexCount);

                    // Unlike the existing-data path, this table is given the index array.
                    // ItemIndex is then set to the position i within that array rather than to a
                    // store index.
                    StoreLevelNameTable reportValues = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Consultation, this,
                            resultConsultationIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    resultMatchIndexes = new int[resultConsultationIndexCount];
                    int finalIndexCount = 0;

                    for (int i = 0; i < resultConsultationIndexCount; i++)
                    {
                        int matchIndex = resultConsultationIndexes[i];

                        #region Apply General Condition

                        reportValues.ItemIndex = i;
                        if (condition.IsMatch(reportValues))
                        { 
                            // Passing records keep the data source's order, and the array is
                            // trimmed to finalIndexCount afterwards.
                            resultMatchIndexes[finalIndexCount] = matchIndex;
                            finalIndexCount++;
                        }
                        #endregion
                    }

                    Array.Resize<int>(ref resultMatchIndexes, finalIndexCount);
                }
                #endregion

                return resultMatchIndexes;
            }

            /// <summary>
            /// Returns the store index recorded for the id, or -1 when the dictionary has no entry.
            /// </summary>
            private int FindConsultationIndex(int consultationId)
            {
                int index;
                if (_consultationIdToIndex.TryGetValue(consultationId, out index))
                    return index;
                return -1;
            }
            #endregion

            #region Load - Audit

            /// <summary>
            /// Applies the same selection as for consultations over _audits, but with only the
            /// person filter and the condition. The id-list lookup goes through
            /// _auditIdToIndex_LoadOnDemand, which is built from _audits when it is null.
            /// </summary>
            public int[] LoadAuditsFromExisting(
                    int[] personFieldIndexes, int[] restrictToPersonIndexes,
                    ReportBreakdownConditionParsed condition,
                    int[] restrictToAuditIndexes)
            {
                #region Collect Person Ids To Restrict To If Any

                // The person filter follows the same rules as for consultations. Any negative
                // field index disables it, and an empty person list rejects every audit.
                HashSet<int> restrictToPersonIds = null;
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length != 0)
                {
                    // Only if every person field index is valid.
                    bool allFieldsValid = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                    {
                        if (personFieldIndexes[i] < 0)
                        {
                            allFieldsValid = false;
                            break;
                        }
                    }

                    if (allFieldsValid)
                    {
                        restrictToPersonIds = new HashSet<int>();

                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                #endregion

                #region Preprocess Condition

                int[] conditionIndexes = null;
                StoreLevelNameTable conditionReportLevelValues = null;
                if (condition != null)
                {
                    // Load only stats of selected ids?
                    if (condition.IdType == ReportBreakdownType.Audit
                            && condition.Ids.Length > 0)
                    {
                        // The audit id dictionary is built on demand. LoadAuditsFromDataSource
                        // sets it to null after loading into an empty store, so it is recreated
                        // from the current _audits before any id lookup.
                        if (_auditIdToIndex_LoadOnDemand == null)
                            _auditIdToIndex_LoadOnDemand = LoadAuditIdToIndex(_audits);

                        conditionIndexes = new int[condition.Ids.Length];

                        int conditionIndexCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            // As with consultations, a miss writes into the next slot but does not
                            // advance the count.
                            if (_auditIdToIndex_LoadOnDemand.TryGetValue(id,
                                    out conditionIndexes[conditionIndexCount]))
                            {
                                conditionIndexCount++;
                            }
                        }
                        if (conditionIndexCount > 0)
                            Array.Resize<int>(ref conditionIndexes, conditionIndexCount);
                        else
                            conditionIndexes = null;
                    }

                    // If there were no audits found in the specified list of ids, evaluate the
                    // condition values for individual audits.
                    if (conditionIndexes == null)
                    {
                        // Used when the condition is not an audit id list, or when none of its ids
                        // is stored.
                        conditionReportLevelValues = StoreLevelNameTable.CreateForStore(
                                ReportBreakdownType.Audit,
                                this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }
                #endregion

                #region Get List Of Matches

                // A null combined array means every stored audit is searched.
                restrictToAuditIndexes = CombineIndexArrays(restrictToAuditIndexes, conditionIndexes);

                int searchItemCount;
                if (restrictToAuditIndexes == null)
                    searchItemCount = _audits.Length;
                else
                    searchItemCount = restrictToAuditIndexes.Length;

                int[] matchIndexes = null;
                int matchCount = 0;
                for (int index = 0; index < searchItemCount; index++)
                {
                    int auditIndex;
                    if (restrictToAuditIndexes == null)
                        auditIndex = index;
                    else
                        auditIndex = restrictToAuditIndexes[index];

                    bool match = true; // Assume a match until tests fail.

                    // Pre-filter by person ids.
                    if (match && restrictToPersonIds != null)
                    {
                        // An audit passes if any person field in its RecordData holds a restricted
                        // person id.
                        RecordData auditValues = _audits[auditIndex].RecordData;

                        match = false;

                        for (int f = 0; f < personFieldIndexes.Length; f++)
                        {
                            if (restrictToPersonIds.Contains(
                                    auditValues.GetInt32(personFieldIndexes[f])))
                            {
                                match = true;
                                break;
                            }
                        }
                    }

                    // Apply one of the general conditions (rather than specific ids).
                    if (match && conditionReportLevelValues != null)
                    {
                        // ItemIndex is the audit's store index, because the table was created
                        // without an index list.
                        conditionReportLevelValues.ItemIndex = auditIndex;
                        if (!condition.IsMatch(conditionReportLevelValues))
                            match = false;
                    }

                    if (match)
                    {
                        if (matchIndexes == null)
                        {
                            // The array is created lazily and doubled as for consultations: at
                            // most 16 slots at first, then twice matchCount when full.
                            matchIndexes = new int[Math.Min(16, searchItemCount)];
                        }
                        else if (matchIndexes.Length <= matchCount)
                        {
                            Array.Resize<int>(ref matchIndexes, 2 * matchCount);
                        }

                        matchIndexes[matchCount] = auditIndex;
                        matchCount++;
                    }
                }
                // Zero matches give an empty array rather than null.
                Array.Resize<int>(ref matchIndexes, matchCount);

                return matchIndexes;

                #endregion
            }

            /// <summary>
            /// Loads audits from the data source and returns a store index for each audit returned.
            /// Only the person restriction is converted and passed on. An empty store takes the
            /// loaded array as it is, while a non-empty store merges by AuditId through the
            /// on-demand dictionary. Afterwards only the persons the new audits refer to are
            /// loaded.
            /// </summary>
            public int[] LoadAuditsFromDataSource(
                                IReportResolverDataSource dataSource, 
                                int[] personFieldIndexes,
                                int[] restrictToPersonIndexes,
                                ReportBreakdownConditionParsed condition,
                                EnvironmentNameTable environmentNameTable,
                                bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson,
                                bool loadPersonProfileData)
            {
                #region Data Source: Get Restriction Ids

                // Person indexes become PersonId values for the data source, and this stays null
                // without a person restriction.
                int[] personIds = null;
                if (restrictToPersonIndexes != null)
                {
                    personIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        personIds[i] = this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }
                #endregion

                #region Data Source: Load Audits

                // Audits at this index or above are new in this call.
                int auditCount = _audits.Length;

                bool loadedForSearch, loadedAllLoadableRecords;
                // Audits come back without separate field arrays. loadedAllLoadableRecords again
                // decides whether the condition is re-checked below.
                Audit[] loadedAudits = dataSource.LoadAudits(condition, environmentNameTable, personFieldIndexes,
                        personIds, out loadedForSearch, out loadedAllLoadableRecords);

                int[] resultAuditIndexes = new int[loadedAudits.Length];
                int resultAuditIndexCount = 0;

                if (loadedAudits.Length > 0)
                {
                    // With an empty store, no id can already be present, so the loaded array
                    // becomes _audits and the result indexes are simply 0 to n-1.
                    if (auditCount == 0)
                    {
                        // Don't load on demand, because we have a full list of matches.
                        _auditIdToIndex_LoadOnDemand = null;

                        // The store now holds the same array instance the data source returned.
                        _audits = loadedAudits;

                        for (int i = 0; i < loadedAudits.Length; i++)
                        {
                            resultAuditIndexes[resultAuditIndexCount] = i;
                            resultAuditIndexCount++;
                        }
                    }
                    else
                    {
                        // Merging needs the id dictionary, so it is built from the audits stored
                        // so far if an earlier load left it null.
                        if (_auditIdToIndex_LoadOnDemand == null)
                            _auditIdToIndex_LoadOnDemand = LoadAuditIdToIndex(_audits);

                        Array.Resize<Audit>(ref _audits, auditCount + loadedAudits.Length);

                        int nextAuditIndex = auditCount;
                        for (int i = 0; i < loadedAudits.Length; i++)
                        {
                            int auditId = loadedAudits[i].AuditId;
                            int auditIndex;
                            // An AuditId already stored keeps its row. Only unknown ids are
                            // appended and added to the dictionary, which keeps it in step with
                            // _audits.
                            if (!_auditIdToIndex_LoadOnDemand.TryGetValue(auditId, out auditIndex))
                            {
                                _audits[nextAuditIndex] = loadedAudits[i];
                                auditIndex = nextAuditIndex;
                                nextAuditIndex++;

                                _auditIdToIndex_LoadOnDemand.Add(auditId, auditIndex);
                            }

                            resultAuditIndexes[resultAuditIndexCount] = auditIndex;
                            resultAuditIndexCount++;
                        }

                        // Trims slots left unused by audits that were already stored.
                        Array.Resize<Audit>(ref _audits, nextAuditIndex);
                    }
                }
                #endregion

                #region Load Additional Linked Things

                // Also true after the empty-store branch, since auditCount was 0 then.
                if (_audits.Length > auditCount)
                {
                    HashSet<int> missingPersonIds = new HashSet<int>();

                    for (int i = auditCount; i < _audits.Length; i++)
                    {
                        #region Lookup Person Ids

                        // Only the audit's PersonId is checked for a missing person.
                        int[] eventPersonIds = new int[] {
                            _audits[i].PersonId,
                        };

                        foreach (int personId in eventPersonIds)
                        {
                            if (personId == FP.UnknownId)
                                continue;
                            if (missingPersonIds.Contains(personId))
                                continue;
                            int personIndex = this.FindPersonIndex(personId);
                            if (personIndex < 0)
                                missingPersonIds.Add(personId);
                        }
                        #endregion
                    }

                    // Get the missing persons.
                    if (missingPersonIds.Count > 0)
                    {
                        // Missing persons are fetched with one id-based condition and the same
                        // person flags as for consultations.
                        ReportBreakdownConditionParsed personIdCondition = BuildPersonIdCondition(missingPersonIds, environmentNameTable);
                        this.LoadPersonsFromDataSource(
                                    dataSource, personIdCondition, environmentNameTable,
                                    loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false,
                                    loadPersonProfileData);
                    }
                }
                #endregion

                #region Post Filter By Condition If Data Source Had To Gather Everything To Be Able To Load Some To Return

                int[] resultIndexes;
                // Without a condition, or when the data source reported loadedAllLoadableRecords,
                // the loaded indexes are returned unfiltered.
                if (condition == null || loadedAllLoadableRecords)
                {
                    resultIndexes = resultAuditIndexes;
                }
                else
                {
                    Array.Resize<int>(ref resultAuditIndexes, resultAuditIndexCount);

                    StoreLevelNameTable reportValues = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Audit, this,
                            resultAuditIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[resultAuditIndexCount];
                    int finalIndexCount = 0;

                    for (int i = 0; i < resultAuditIndexCount; i++)
                    {
                        int auditIndex = resultAuditIndexes[i];

                        #region Apply General Condition

                        // ItemIndex is the position within resultAuditIndexes, the array the table
                        // was built over.
                        reportValues.ItemIndex = i;
                        if (condition.IsMatch(reportValues))
                        {
                            resultIndexes[finalIndexCount] = auditIndex;
                            finalIndexCount++;
                        }
                        #endregion
                    }

                    Array.Resize<int>(ref resultIndexes, finalIndexCount);
                }
                #endregion

                return resultIndexes;
            }

            /// <summary>
            /// Maps each AuditId to its position in the array, with capacity set to the array
            /// length. Dictionary.Add throws ArgumentException if two audits share an id, so ids
            /// must be unique within the array.
            /// </summary>
            private static Dictionary<int, int> LoadAuditIdToIndex(Audit[] audits)
            {
                Dictionary<int, int> index = new Dictionary<int, int>(audits.Length);
                for (int i = 0; i < audits.Length; i++)
                    index.Add(audits[i].AuditId, i);
                return index;
            }
            #endregion

            #region Load Person Schedule Items

            /// <summary>
            /// Selects stored person schedule items by person fields and condition, as for audits.
            /// The condition's id list is looked up directly in _scheduleItemIdToIndex, with no
            /// on-demand build.
            /// </summary>
            public int[] LoadScheduleItemsFromExisting(
                                int[] personFieldIndexes,
                                int[] restrictToPersonIndexes,
                                ReportBreakdownConditionParsed condition,
                                int[] restrictToScheduleItemIndexes)
            {
                #region Collect Person Ids To Restrict To If Any

                HashSet<int> restrictToPersonIds = null;
                // Any negative person field index disables the person filter, and an empty person
                // list rejects every item.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length != 0)
                {
                    // Only if every person field index is valid.
                    bool allFieldsValid = true;
                    for (int i = 0; i < personFieldIndexes.Length; i++)
                    {
                        if (personFieldIndexes[i] < 0)
                        {
                            allFieldsValid = false;
                            break;
                        }
                    }

                    if (allFieldsValid)
                    {
                        restrictToPersonIds = new HashSet<int>();

                        for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                            restrictToPersonIds.Add(this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                #endregion

                #region Preprocess Condition

                int[] conditionIndexes = null;
                StoreLevelNameTable conditionReportLevelValues = null;
                if (condition != null)
                {
                    // Load only stats of selected ids?
                    if (condition.IdType == ReportBreakdownType.ScheduleItem
                            && condition.Ids.Length > 0)
                    {
                        // Ids not held in _scheduleItemIdToIndex are skipped. If none remain, the
                        // condition is tested per item.
                        conditionIndexes = new int[condition.Ids.Length];

                        int conditionIndexCount = 0;
                        foreach (int id in condition.Ids)
                        {
                            if (_scheduleItemIdToIndex.TryGetValue(id,
                                    out conditionIndexes[conditionIndexCount]))
                            {
                                conditionIndexCount++;
                            }
                        }
                        if (conditionIndexCount > 0)
                            Array.Resize<int>(ref conditionIndexes, conditionIndexCount);
                        else
                            conditionIndexes = null;
                    }

                    // If there were no schedule items found in the specified list of ids, evaluate the
                    // condition values for individual schedule items.
                    if (conditionIndexes == null)
                    {
                        conditionReportLevelValues = StoreLevelNameTable.CreateForStore(
                                ReportBreakdownType.ScheduleItem,
                                this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }
                #endregion

                #region Get List Of Matches

                // A null combined array means every stored schedule item is searched.
                restrictToScheduleItemIndexes = CombineIndexArrays(restrictToScheduleItemIndexes, conditionIndexes);

                int searchItemCount;
                if (restrictToScheduleItemIndexes == null)
                    searchItemCount = _scheduleItems.Length;
                else
                    searchItemCount = restrictToScheduleItemIndexes.Length;

                int[] matchIndexes = null;
                int matchCount = 0;
                for (int index = 0; index < searchItemCount; index++)
                {
                    int scheduleItemIndex;
                    if (restrictToScheduleItemIndexes == null)
                        scheduleItemIndex = index;
                    else
                        scheduleItemIndex = restrictToScheduleItemIndexes[index];

                    bool match = true; // Assume a match until tests fail.

                    // Pre-filter by person ids.
                    if (match && restrictToPersonIds != null)
                    {
                        // Person fields are read from the item's RecordData, as for the other
                        // record kinds.
                        RecordData scheduleItemValues = _scheduleItems[scheduleItemIndex].RecordData;

                        match = false;

                        for (int f = 0; f < personFieldIndexes.Length; f++)
                        {
                            if (restrictToPersonIds.Contains(
                                    scheduleItemValues.GetInt32(personFieldIndexes[f])))
                            {
                                match = true;
                                break;
                            }
                        }
                    }

                    // Apply one of the general conditions (rather than specific ids).
                    if (match && conditionReportLevelValues != null)
                    {
                        // ItemIndex is the item's store index, because the table has no index
                        // list.
                        conditionReportLevelValues.ItemIndex = scheduleItemIndex;
                        if (!condition.IsMatch(conditionReportLevelValues))
                            match = false;
                    }

                    if (match)
                    {
                        if (matchIndexes == null)
                        {
                            // Lazy first allocation of at most 16 slots, doubled to twice
                            // matchCount when full.
                            matchIndexes = new int[Math.Min(16, searchItemCount)];
                        }
                        else if (matchIndexes.Length <= matchCount)
                        {
                            Array.Resize<int>(ref matchIndexes, 2 * matchCount);
                        }

                        matchIndexes[matchCount] = scheduleItemIndex;
                        matchCount++;
                    }
                }
                // Returns an empty array, not null, when nothing matched.
                Array.Resize<int>(ref matchIndexes, matchCount);

                return matchIndexes;

                #endregion

            }

            /// <summary>
            /// Loads schedule items from the data source, appends those whose PersonScheduleItemId
            /// is not yet stored, and returns a store index for each item returned. When at least
            /// one item is new, every tournament and tournament type is loaded and missing persons
            /// are fetched.
            /// </summary>
            public int[] LoadScheduleItemsFromDataSource(
                                IReportResolverDataSource dataSource,
                                int[] personFieldIndexes,
                                int[] restrictToPersonIndexes,
                                ReportBreakdownConditionParsed condition,
                                EnvironmentNameTable environmentNameTable,
                                bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson,
                                bool loadPersonProfileData)
            {
                #region Data Source: Get Restriction Ids

                int[] personIds = null;
                if (restrictToPersonIndexes != null)
                {
                    personIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        personIds[i] = this.GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }
                #endregion

                #region Data Source: Load Schedule Items

                // Items at this index or above are new in this call.
                int scheduleItemCount = _scheduleItems.Length;

                bool loadedForSearch, loadedAllLoadableRecords;
                // loadedAllLoadableRecords again decides whether the condition is re-checked after
                // loading.
                PersonScheduleItem[] loadedScheduleItems = dataSource.LoadPersonScheduleItems(condition, environmentNameTable, personFieldIndexes,
                        personIds, out loadedForSearch, out loadedAllLoadableRecords);

                int[] resultScheduleItemIndexes = new int[loadedScheduleItems.Length];
                int resultScheduleItemIndexCount = 0;
                if (loadedScheduleItems.Length > 0)
                {
                    // Grown to the worst case and trimmed after the loop. An item already stored
                    // reuses its index instead of taking a new row.
                    Array.Resize<PersonScheduleItem>(ref _scheduleItems, scheduleItemCount + loadedScheduleItems.Length);

                    int nextScheduleItemIndex = scheduleItemCount;
                    for (int i = 0; i < loadedScheduleItems.Length; i++)
                    {
                        int scheduleItemId = loadedScheduleItems[i].PersonScheduleItemId;
                        int scheduleItemIndex;
                        // Unknown ids are appended and registered so that _scheduleItemIdToIndex
                        // stays in step with _scheduleItems.
                        if (!_scheduleItemIdToIndex.TryGetValue(scheduleItemId, out scheduleItemIndex))
                        {
                            _scheduleItems[nextScheduleItemIndex] = loadedScheduleItems[i];
                            scheduleItemIndex = nextScheduleItemIndex;
                            nextScheduleItemIndex++;

                            _scheduleItemIdToIndex.Add(scheduleItemId, scheduleItemIndex);
                        }

                        resultScheduleItemIndexes[resultScheduleItemIndexCount] = scheduleItemIndex;
                        resultScheduleItemIndexCount++;
                    }

                    Array.Resize<PersonScheduleItem>(ref _scheduleItems, nextScheduleItemIndex);
                }
                #endregion

                #region Load Additional Linked Things

                // Tournaments and tournament types are loaded in full whenever at least one new
                // item was added, whatever the items contain.
                if (_scheduleItems.Length > scheduleItemCount)
                {
                    // Load all possible tournaments because of heterogenous access rights
                    LoadAllTournamentsFromDataSource(dataSource, environmentNameTable);

                    // Load all tournament types as well.
                    LoadAllTournamentTypesFromDataSource(dataSource, environmentNameTable);

                    // Check whether we need to load the people
                    HashSet<int> missingPersonIds = new HashSet<int>();

                    for (int i = scheduleItemCount; i < _scheduleItems.Length; i++)
                    {
                        #region Lookup Person Ids

                        // Three person references per item are checked: the person, the creator
                        // and the modifier.
                        int[] eventPersonIds = new int[] {
                            _scheduleItems[i].PersonId,
                            _scheduleItems[i].CreatedById,
                            _scheduleItems[i].ModifiedById
                        };

                        foreach (int personId in eventPersonIds)
                        {
                            if (personId == FP.UnknownId)
                                continue;
                            if (missingPersonIds.Contains(personId))
                                continue;
                            int personIndex = this.FindPersonIndex(personId);
                            if (personIndex < 0)
                                missingPersonIds.Add(personId);
                        }
                        #endregion
                    }

                    // Get the missing persons.
                    if (missingPersonIds.Count > 0)
                    {
                        // Missing persons are fetched with one id-based condition.
                        ReportBreakdownConditionParsed personIdCondition = BuildPersonIdCondition(missingPersonIds, environmentNameTable);
                        this.LoadPersonsFromDataSource(
                                    dataSource, personIdCondition, environmentNameTable,
                                    loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, false,
                                    loadPersonProfileData);
                    }
                }
                #endregion

                #region Post Filter By Condition If Data Source Had To Gather Everything To Be Able To Load Some To Return

                int[] resultScheduleItemIndexes2;
                // Without a condition, or when the data source reported loadedAllLoadableRecords,
                // the loaded indexes are returned unfiltered.
                if (condition == null || loadedAllLoadableRecords)
                {
                    resultScheduleItemIndexes2 = resultScheduleItemIndexes;
                }
                else
                {
                    Array.Resize<int>(ref resultScheduleItemIndexes, resultScheduleItemIndexCount);

                    StoreLevelNameTable reportValues = StoreLevelNameTable.CreateForStore(ReportBreakdownType.ScheduleItem, this,
                            resultScheduleItemIndexes, StoreLevelNameTableCacheMode.WithinItem);

                    resultScheduleItemIndexes2 = new int[resultScheduleItemIndexCount];
                    int finalIndexCount = 0;

                    for (int i = 0; i < resultScheduleItemIndexCount; i++)
                    {
                        int scheduleItemIndex = resultScheduleItemIndexes[i];

                        #region Apply General Condition

                        // ItemIndex is the position within resultScheduleItemIndexes, the array
                        // the table was built over.
                        reportValues.ItemIndex = i;
                        if (condition.IsMatch(reportValues))
                        {
                            resultScheduleItemIndexes2[finalIndexCount] = scheduleItemIndex;
                            finalIndexCount++;
                        }
                        #endregion
                    }

                    // Trims to the items that passed the condition, keeping the data source's
                    // order.
                    Array.Resize<int>(ref resultScheduleItemIndexes2, finalIndexCount);
                }
                #endregion

                return resultScheduleItemIndexes2;
            }
            #endregion
        }
    }
}

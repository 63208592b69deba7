/*
 * Loads stored files, regions, app activities and seasons into the store's cached arrays, and
 * filters already-loaded matches, regions, app activities, seasons and series. Each method returns
 * positions in the matching store array, never raw ids. The data-source loaders append only items
 * whose id is not already cached, using id-to-index dictionaries to spot duplicates. The
 * "FromExisting" filters narrow an optional restriction array with id shortcuts and a parsed
 * condition. Conditions are tested through a StoreLevelNameTable, whose ItemIndex is moved from
 * item to item. Stored-file loading can also build FolderNode chains from parent folders, loading
 * the people, groups and regions those folders name.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Layouts;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Store
        {
            /// <summary>
            /// Asks the data source for stored files, merges them into _storedFiles without
            /// duplicating ids, and can resolve their folder paths. It returns the store positions
            /// of the loaded files, filtered by the condition unless the data source reports it
            /// already applied the whole filter. The restriction arrives as person store indexes
            /// and is converted to person ids, because the data source works with ids.
            /// </summary>
            public int[] LoadStoredFilesFromDataSource(IReportResolverDataSource dataSource, int[] personFieldIndexes, int[] restrictToPersonIndexes, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable, bool loadStoredFileParentFolders)
            {
                // Stays null when no person restriction is given, which is passed on unchanged to
                // mean no restriction.
                int[] restrictToPersonIds = null;
                if (restrictToPersonIndexes != null)
                {
                    restrictToPersonIds = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                        restrictToPersonIds[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                // Positions from existingLength onward are the files added by this call; the
                // folder-node loop below uses this boundary to touch only new files.
                int existingLength = _storedFiles.Length;

                bool isComplete, isFullyFiltered;
                Dictionary<int, FenlaNor.AMS.Metadata.PersonFolder> personFolderDictionary;
                // isFullyFiltered decides below whether the condition still has to be tested
                // locally, and personFolderDictionary feeds folder resolution.
                FenlaNor.AMS.Metadata.StoredFile[] storedFiles = dataSource.LoadStoredFiles(condition, environmentNameTable, personFieldIndexes, restrictToPersonIds, loadStoredFileParentFolders, out isComplete, out isFullyFiltered, out personFolderDictionary);

                // One slot per returned file, in data-source order; a slot can hold the position
                // of a file that was already cached.
                int[] indexes = new int[storedFiles.Length];

                int n = 0;

                if (storedFiles.Length > 0)
                {
                    // With an empty store the incoming array becomes the store array itself, so
                    // each file's position equals its batch position and no dictionary lookup is
                    // needed.
                    if (existingLength == 0)
                    {
                        // The lazy id map is cleared because the array it described has been
                        // replaced; the next append or lookup rebuilds it from the new array.
                        _storedFileIdToIndex_LoadOnDemand = null;
                        _storedFiles = storedFiles;
                        for (int i = 0; i < storedFiles.Length; i++)
                        {
                            indexes[n] = i;
                            n++;
                        }
                    }
                    else
                    {
                        // Built from the existing array on first need, so every cached id is known
                        // before merging.
                        if (_storedFileIdToIndex_LoadOnDemand == null)
                            _storedFileIdToIndex_LoadOnDemand = LoadStoredFileIdToIndex(_storedFiles);

                        // Grows to the worst case where every incoming file is new, then trims
                        // below. For example, 10 cached plus 4 incoming gives 14 slots; if one is
                        // a duplicate, idNext ends at 13 and the array is cut to 13.
                        Array.Resize(ref _storedFiles, existingLength + storedFiles.Length);

                        int idNext = existingLength;

                        for (int i = 0; i < storedFiles.Length; i++)
                        {
                            int storedFileId = storedFiles[i].StoredFileId;
                            int index;
                            // An id already cached reuses its old position, so a file is stored
                            // once however many loads return it; new ids take the next free slot
                            // and are registered so a repeat inside the same batch also resolves
                            // to it.
                            if (!_storedFileIdToIndex_LoadOnDemand.TryGetValue(storedFileId, out index))
                            {
                                _storedFiles[idNext] = storedFiles[i];
                                index = idNext;
                                idNext++;
                                _storedFileIdToIndex_LoadOnDemand.Add(storedFileId, index);
                            }
                            indexes[n] = index;
                            n++;
                        }

                        // Drops the spare slots left by duplicates so _storedFiles.Length is again
                        // the count of real files.
                        Array.Resize(ref _storedFiles, idNext);
                    }
                }

                // Folder resolution runs only when this call added files and the caller asked for
                // parent folders; otherwise personFolderDictionary is not read.
                if (_storedFiles.Length > existingLength && loadStoredFileParentFolders)
                {
                    HashSet<int> personIdsToLoad = new HashSet<int>();
                    HashSet<int> groupIdsToLoad = new HashSet<int>();
                    HashSet<int> regionIdsToLoad = new HashSet<int>();
                    foreach (KeyValuePair<int, FenlaNor.AMS.Metadata.PersonFolder> kvp in personFolderDictionary)
                    {
                        FenlaNor.AMS.Metadata.PersonFolder personFolder = kvp.Value;
                        // Only top-level folders (no parent) that name a valid person, group or
                        // region matter here, since their display text comes from that entity's
                        // name.
                        if (personFolder.ParentFolderId == FP.UnknownId && personFolder.PersonOrGroupId > 0 && personFolder.PersonOrGroupId != FP.UnknownId)
                        {
                            switch (personFolder.FolderType)
                            {
                                case FPFolderType.PersonPublic:
                                case FPFolderType.PersonPrivate:
                                case FPFolderType.GroupMember:
                                    personIdsToLoad.Add(personFolder.PersonOrGroupId);
                                    break;
                                case FPFolderType.Group:
                                    groupIdsToLoad.Add(personFolder.PersonOrGroupId);
                                    break;
                                case FPFolderType.Region:
                                    regionIdsToLoad.Add(personFolder.PersonOrGroupId);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // People are loaded by id, while groups and regions are loaded as whole sets,
                    // and only when at least one root folder needs them.
                    LoadPersonEntities(dataSource, personIdsToLoad);
                    if (groupIdsToLoad.Count > 0)
                        LoadAllGroups(dataSource);
                    if (regionIdsToLoad.Count > 0)
                        LoadAllRegions(dataSource);
                    // Entities are loaded before this loop because GetStoredFileFolderNode reads
                    // PersonEntities, AllGroups and regions when naming root folders; each new
                    // file is keyed by its StoredFileId.
                    for (int i = existingLength; i < _storedFiles.Length; i++)
                        _storedFileFolderNodes[_storedFiles[i].StoredFileId] = GetStoredFileFolderNode(_storedFiles[i].Folder, personFolderDictionary);
                }

                // With no condition, or when the data source says it applied it completely, every
                // loaded position is returned untested.
                if (condition == null || isFullyFiltered)
                    return indexes;

                // n already equals the batch length, so this resize leaves the array as it is and
                // only fixes the size handed to the name table.
                Array.Resize(ref indexes, n);

                // The name table is built over the batch positions, so ItemIndex below is a
                // position in indexes, not a store position.
                ReportResolver.StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.StoredFile, this, indexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._storedFiles.Length into account for return values of GetItem
                int[] matchIndexes = new int[n];
                int matchN = 0;
                for (int i = 0; i < n; i++)
                {
                    int index = indexes[i];
                    nameTable.ItemIndex = i;
                    // Files are tested one by one; a passing file contributes its store position,
                    // keeping batch order.
                    if (condition.IsMatch(nameTable))
                    {
                        matchIndexes[matchN] = index;
                        matchN++;
                    }
                }
                // Trims to the number of files that passed; an empty array means the condition
                // rejected all of them.
                Array.Resize(ref matchIndexes, matchN);
                return matchIndexes;
            }


            /// <summary>
            /// Returns the FolderNode for a folder id, from the prepared folder cache or else built
            /// from the data-source folder map by walking parents recursively. A path such as group
            /// root, then a named subfolder, yields a subfolder node whose parent is the group-name
            /// node, whose parent in turn is a "Group" type node. Ids of zero or below and
            /// FP.UnknownId mean the file has no folder.
            /// </summary>
            private FolderNode GetStoredFileFolderNode(int folderId, Dictionary<int, FenlaNor.AMS.Metadata.PersonFolder> personFolderDictionary)
            {
                //_storedFileFolderNodes should already be populated with all types in FPFolderType.Store and FPFolderType.FileTransfer and _storedFileAllFolderNodes should already be populated up to folder type of FPFolderType.PersonStats
                if (folderId <= 0 || folderId == FP.UnknownId)
                    return null; //none


                FolderNode folderNode;
                // Folders already known to the store win over the data-source map.
                if (_storedFileAllFolderNodes.TryGetValue(folderId, out folderNode))
                    return folderNode;

                // Without a map there is nothing to build from, so unknown folders get no node.
                if (personFolderDictionary == null)
                    return null;

                FenlaNor.AMS.Metadata.PersonFolder personFolder;
                if (!personFolderDictionary.TryGetValue(folderId, out personFolder))
                    return null;

                folderNode = new FolderNode();
                // A folder with no valid parent is a root; its text comes from the entity it
                // belongs to rather than its own Name.
                if (personFolder.ParentFolderId <= 0 || personFolder.ParentFolderId == FP.UnknownId)
                {
                    string textType = GetFolderTypeText(personFolder.FolderType);
                    FolderNode parentOfTop = null;
                    // For example, a Group root with id 3 gives the group's name if group 3 was
                    // loaded, else "Group 3"; a person root gives first and last name or "Person
                    // <id>".
                    string folderTypeText = GetTextForFolderWithNoParent(personFolder.FolderType, personFolder.PersonOrGroupId);
                    // Empty text happens only for other folder types with no valid entity id; the
                    // root then shows just its type text and has no parent.
                    if (string.IsNullOrEmpty(folderTypeText))
                    {
                        folderTypeText = textType;
                    }
                    else
                    {
                        // When an entity name exists, an extra top node carrying the type text
                        // ("Person", "Group", "Regional" or the enum name) is placed above it, so
                        // paths are grouped by folder type.
                        parentOfTop = new FolderNode();
                        parentOfTop.Text = textType;
                        parentOfTop.Parent = null;
                    }
                    folderNode.Text = folderTypeText;
                    folderNode.Parent = parentOfTop;
                }
                else
                {
                    folderNode.Text = personFolder.Name;
                    // Recurses up the parent chain; a parent missing from both the cache and the
                    // map ends the chain with a null parent.
                    folderNode.Parent = GetStoredFileFolderNode(personFolder.ParentFolderId, personFolderDictionary);
                }
                return folderNode;
            }

            /// <summary>
            /// Names the entity a root folder belongs to, falling back to a type word plus the id
            /// when the entity is not loaded, so a label is always produced except in the default
            /// case with no valid id.
            /// </summary>
            private string GetTextForFolderWithNoParent(FPFolderType folderType, int entityId)
            {
                switch (folderType)
                {
                    case FPFolderType.PersonPublic:
                    case FPFolderType.PersonPrivate:
                    case FPFolderType.GroupMember:
                        {
                            string personName;
                            Person person;
                            // PersonEntities holds only people loaded so far, which is why
                            // LoadStoredFilesFromDataSource loads root-folder people before
                            // building nodes.
                            if (PersonEntities.TryGetValue(entityId, out person))
                                personName = person.FirstName + " " + person.LastName;
                            else
                                personName = "Person " + entityId;
                            return personName;
                        }
                    case FPFolderType.Group:
                        {
                            string groupName;
                            Group group;
                            if (AllGroups.TryGetValue(entityId, out group))
                                groupName = group.Name;
                            else
                                groupName = "Group " + entityId;
                            return groupName;
                        }
                    case FPFolderType.Region:
                        {
                            string regionName;
                            // Unlike people and groups, regions are found through FindAllRegion,
                            // which yields null when the id is not known.
                            Region region = FindAllRegion(entityId);
                            if (region == null)
                                regionName = "Region " + entityId;
                            else
                                regionName = region.Text;
                            return regionName;
                        }
                    default:
                        {
                            // Null tells GetStoredFileFolderNode to use only the type text and add
                            // no parent node.
                            if (entityId <= 0 || entityId == FP.UnknownId)
                                return null; //none

                            // Uses the enum's name, so a type named Club with id 8 would read
                            // "Club 8".
                            return folderType + " " + entityId;
                        }
                }
            }

            /// <summary>
            /// Gives the label of the grouping node placed above a root folder; the three
            /// person-related folder types share "Person", and types without a case fall back to
            /// their enum name.
            /// </summary>
            private static string GetFolderTypeText(FenlaNor.AMS.Core.FPFolderType folderType)
            {
                switch (folderType)
                {
                    case FPFolderType.PersonPublic:
                    case FPFolderType.PersonPrivate:
                    case FPFolderType.GroupMember:
                        return "Person";
                    case FPFolderType.Group:
                        return "Group";
                    case FPFolderType.Region:
                        return "Regional";
                    default:
                        return folderType.ToString();
                }
            }

            /// <summary>
            /// Filters cached matches and returns their store positions, in the order of the
            /// restriction array or, with no restriction, in store order. A match must belong to
            /// one of the given series, involve one of the given people, and satisfy the condition
            /// unless id shortcuts already stood in for it. Series and person restrictions arrive
            /// as store indexes and are turned into ids first.
            /// </summary>
            public int[] LoadMatchesFromExisting(int[] restrictToPersonIndexes, int[] restrictToSeriesIndexes, ReportBreakdownConditionParsed condition, int[] restrictToMatchIndexes)
            {
                int[] restrictToPersonIds = null;
                int[] restrictToSeriesIds = null;

                // Series with an invalid id are dropped, so an index list that yields no valid ids
                // ends up as an empty array, and then no match passes the series test.
                if (restrictToSeriesIndexes != null)
                {
                    restrictToSeriesIds = new int[restrictToSeriesIndexes.Length];
                    int j = 0;
                    for (int i = 0; i < restrictToSeriesIndexes.Length; i++)
                    {
                        int seriesId = GetSeriesByIndex(restrictToSeriesIndexes[i]).SeriesId;
                        if (seriesId > 0 && seriesId != FP.UnknownId)
                        {
                            restrictToSeriesIds[j] = seriesId;
                            j++;
                        }
                    }
                    Array.Resize(ref restrictToSeriesIds, j);
                }
                if (restrictToPersonIndexes != null)
                {
                    restrictToPersonIds = new int[restrictToPersonIndexes.Length];
                    int j = 0;
                    for (int i = 0; i < restrictToPersonIndexes.Length; i++)
                    {
                        // People are matched through their game-analysis player id; people without
                        // one are dropped, so a restriction naming only such people excludes every
                        // match.
                        int ccId = GetPersonByIndex(restrictToPersonIndexes[i]).GameAnalysisPlayerId;
                        if (ccId > 0 && ccId != FP.UnknownId)
                        {
                            restrictToPersonIds[j] = ccId;
                            j++;
                        }
                    }
                    Array.Resize(ref restrictToPersonIds, j);
                }
                int[] matchIndexesFromIds = null;

                ReportResolver.StoreLevelNameTable nameTable = null;

                if (condition != null)
                {
                    // When ids resolve to cached matches, those positions replace the condition
                    // test entirely: nameTable stays null and IsMatch is never called for this
                    // call.
                    if (condition.IdType == ReportBreakdownType.Match && condition.Ids.Length > 0) //only bother to use ids if @EventId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        matchIndexesFromIds = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (this._matchIdToIndex.TryGetValue(id, out matchIndexesFromIds[j]))
                                j++;
                        if (j > 0)//rule what we got from conditions ids when have no matches - this is how you get the equivalent behaviour if not using indexes
                            Array.Resize(ref matchIndexesFromIds, j);
                        else
                            matchIndexesFromIds = null;//means will have to test the conditions instead later on
                    }
                    // The name table is built without an index list, so ItemIndex below is set to
                    // the store position of the match.
                    if (matchIndexesFromIds == null)
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Match, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._matches.Length into account for return values of GetItem
                }

                //combine indexes from ids and previous
                restrictToMatchIndexes = ReportResolver.CombineIndexArrays(restrictToMatchIndexes, matchIndexesFromIds);//combine index arrays double-checks new ones are present in old ones and removes them if not because if we already had array of empty, we're not going to bother checking contents with ids

                // With no restriction every cached match is a candidate; otherwise only the listed
                // positions are, each taken at face value as a store position.
                int oldLength;
                if (restrictToMatchIndexes == null)
                    oldLength = this._matches.Length;
                else
                    oldLength = restrictToMatchIndexes.Length;

                int[] newIndexes = null;
                int k = 0;

                for (int i = 0; i < oldLength; i++)
                {
                    int matchIndex;
                    // i counts candidates, while matchIndex is the store position that is tested
                    // and returned.
                    if (restrictToMatchIndexes == null)
                        matchIndex = i;
                    else
                        matchIndex = restrictToMatchIndexes[i];

                    bool include = true;

                    if (include)
                    {
                        // A series restriction excludes matches by default and lets in only those
                        // whose SeriesId is in the resolved id list.
                        if (restrictToSeriesIndexes != null)
                        {
                            include = false;
                            if (!include)
                            {
                                DalneTor.GameAnalysis.Metadata.Match match = this.GetMatchByIndex(matchIndex);
                                // Array.IndexOf is a linear scan over the series ids, repeated for
                                // each candidate match.
                                if (Array.IndexOf(restrictToSeriesIds, match.SeriesId) >= 0)
                                    include = true;
                            }
                        }

                        if (include && restrictToPersonIndexes != null)
                        {
                            include = false;
                            if (!include)
                            {
                                // The match is kept only if its player-id entry in _matchPlayerIds
                                // overlaps the restricted player ids; it is checked only when the
                                // series test passed.
                                if (this._matchPlayerIds[matchIndex].Overlaps(restrictToPersonIds))
                                {
                                    include = true;
                                }

                            }
                        }
                    }



                    if (include)
                    {
                        // The condition is tested last and only for matches that survived the
                        // restrictions.
                        if (nameTable != null)
                        {
                            nameTable.ItemIndex = matchIndex;

                            if (!condition.IsMatch(nameTable))
                                include = false;
                        }
                    }
                    if (include)
                    {
                        if (newIndexes == null)
                            newIndexes = new int[Math.Min(16, oldLength)];//start small, because the event breakdown will always be restricted to a match breakdown
                        else
                            if (newIndexes.Length <= k)
                            Array.Resize(ref newIndexes, 2 * k);
                        newIndexes[k] = matchIndex;
                        k++;
                    }
                }
                // If nothing passed, newIndexes is still null and Array.Resize creates an empty
                // array of length 0, so callers receive an empty array rather than null.
                Array.Resize(ref newIndexes, k);
                return newIndexes;
            }



            /// <summary>
            /// Builds an id-to-position map over the given stored files; Dictionary.Add throws on a
            /// repeated id, so the array must hold each StoredFileId once.
            /// </summary>
            private static Dictionary<int, int> LoadStoredFileIdToIndex(StoredFile[] storedFiles)
            {
                Dictionary<int, int> idToIndex = new Dictionary<int, int>(storedFiles.Length);
                for (int i = 0; i < storedFiles.Length; i++)
                {
                    idToIndex.Add(storedFiles[i].StoredFileId, i);
                }
                return idToIndex;
            }


            /// <summary>
            /// Filters cached regions by an optional restriction and the condition, returning store
            /// positions; it follows the same id-shortcut, combine and test steps as the match
            /// filter but has no extra restrictions.
            /// </summary>
            public int[] LoadRegionsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToRegionIndexes)
            {
                int[] regionIndexesFromIds = null;

                ReportResolver.StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.Region && condition.Ids.Length > 0) //only bother to use ids if @RegionId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        regionIndexesFromIds = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (this._regionIdToIndex.TryGetValue(id, out regionIndexesFromIds[j]))
                                j++;
                        if (j > 0)//rule what we got from conditions ids when have no matches - this is how you get the equivalent behaviour if not using indexes
                            Array.Resize(ref regionIndexesFromIds, j);
                        else
                            regionIndexesFromIds = null;//means will have to test the conditions instead later on
                    }
                    // The name table is built without an index list, so ItemIndex is set to the
                    // region's store position.
                    if (regionIndexesFromIds == null)
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Region, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._regions.Length into account for return values of GetItem
                }

                //combine indexes from ids and previous
                restrictToRegionIndexes = ReportResolver.CombineIndexArrays(restrictToRegionIndexes, regionIndexesFromIds);//combine index arrays double-checks new ones are present in old ones and removes them if not because if we already had array of empty, we're not going to bother checking contents with ids

                int oldLength;
                // A null restriction means every cached region is a candidate.
                if (restrictToRegionIndexes == null)
                    oldLength = this._regions.Length;
                else
                    oldLength = restrictToRegionIndexes.Length;

                int[] newIndexes = null;
                int k = 0;

                for (int i = 0; i < oldLength; i++)
                {
                    int regionIndex;
                    if (restrictToRegionIndexes == null)
                        regionIndex = i;
                    else
                        regionIndex = restrictToRegionIndexes[i];

                    bool include = true;

                    if (include)
                    {
                        if (nameTable != null)
                        {
                            // With id shortcuts in use nameTable is null and every candidate is
                            // kept.
                            nameTable.ItemIndex = regionIndex;

                            if (!condition.IsMatch(nameTable))
                                include = false;
                        }
                    }
                    if (include)
                    {
                        // Capacity starts at 16, or at the candidate count if smaller, and doubles
                        // when full.
                        if (newIndexes == null)
                            newIndexes = new int[Math.Min(16, oldLength)];//start small, because the event breakdown will always be restricted to a match breakdown
                        else
                            if (newIndexes.Length <= k)
                            Array.Resize(ref newIndexes, 2 * k);
                        newIndexes[k] = regionIndex;
                        k++;
                    }
                }
                // Turns a null result into an empty array when no region passed.
                Array.Resize(ref newIndexes, k);
                return newIndexes;
            }

            /// <summary>
            /// Loads regions from the data source and appends those with unseen ids to _regions,
            /// keeping _regionIdToIndex in step. Unlike stored files and app activities, this map
            /// is updated directly on every append rather than rebuilt lazily, so it must already
            /// cover every cached region.
            /// </summary>
            public int[] LoadRegionsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
            {

                int existingLength = _regions.Length;


                bool isComplete, isFullyFiltered;
                FenlaNor.AMS.Metadata.Region[] regions = dataSource.LoadRegions(condition, environmentNameTable, out isComplete, out isFullyFiltered);

                int[] indexes = new int[regions.Length];

                int n = 0;

                if (regions.Length > 0)
                {

                    // Grows to the worst case then trims. With 5 cached and 3 incoming, one
                    // already known as position 2, the new ones take 5 and 6, the result is [5, 2,
                    // 6] and the array ends at 7.
                    Array.Resize(ref _regions, existingLength + regions.Length);

                    int idNext = existingLength;

                    for (int i = 0; i < regions.Length; i++)
                    {
                        int regionId = regions[i].RegionId;
                        int index;
                        // A known id reuses its old position instead of adding a second copy.
                        if (!this._regionIdToIndex.TryGetValue(regionId, out index))
                        {
                            _regions[idNext] = regions[i];
                            index = idNext;
                            idNext++;
                            _regionIdToIndex.Add(regionId, index);
                        }
                        indexes[n] = index;
                        n++;
                    }

                    // Cuts off slots left unused by duplicates.
                    Array.Resize(ref _regions, idNext);
                }


                // No local filtering is needed when there is no condition or the data source
                // applied it completely.
                if (condition == null || isFullyFiltered)
                    return indexes;

                Array.Resize(ref indexes, n);

                // Built over the returned positions, so ItemIndex below is a position in indexes
                // and the name table maps it to the store region.
                ReportResolver.StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Region, this, indexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._regions.Length into account for return values of GetItem
                int[] matchIndexes = new int[n];
                int matchN = 0;
                for (int i = 0; i < n; i++)
                {
                    int index = indexes[i];
                    nameTable.ItemIndex = i;
                    // Passing regions keep their order from the data source.
                    if (condition.IsMatch(nameTable))
                    {
                        matchIndexes[matchN] = index;
                        matchN++;
                    }
                }
                // Trims to the regions that passed the condition.
                Array.Resize(ref matchIndexes, matchN);
                return matchIndexes;
            }



            /// <summary>
            /// Filters cached app activities by an optional restriction and the condition,
            /// returning store positions in restriction order or store order.
            /// </summary>
            public int[] LoadAppActivitiesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToAppActivityIndexes)
            {
                int[] AppActivityIndexesFromIds = null;

                ReportResolver.StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.AppActivity && condition.Ids.Length > 0) //only bother to use ids if @AppActivityId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        // The id map is built only when an id shortcut needs it; it is cleared
                        // whenever the data-source load replaces the whole array.
                        if (_appActivityIdToIndex_LoadOnDemand == null)
                            _appActivityIdToIndex_LoadOnDemand = LoadAppActivityIdToIndex(_appActivities);

                        AppActivityIndexesFromIds = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (this._appActivityIdToIndex_LoadOnDemand.TryGetValue(id, out AppActivityIndexesFromIds[j]))
                                j++;
                        if (j > 0)//rule what we got from conditions ids when have no matches - this is how you get the equivalent behaviour if not using indexes
                            Array.Resize(ref AppActivityIndexesFromIds, j);
                        else
                            AppActivityIndexesFromIds = null;//means will have to test the conditions instead later on
                    }
                    if (AppActivityIndexesFromIds == null)
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.AppActivity, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._AppActivities.Length into account for return values of GetItem
                }

                //combine indexes from ids and previous
                restrictToAppActivityIndexes = ReportResolver.CombineIndexArrays(restrictToAppActivityIndexes, AppActivityIndexesFromIds);//combine index arrays double-checks new ones are present in old ones and removes them if not because if we already had array of empty, we're not going to bother checking contents with ids

                int oldLength;
                // A null restriction means every cached app activity is a candidate.
                if (restrictToAppActivityIndexes == null)
                    oldLength = this._appActivities.Length;
                else
                    oldLength = restrictToAppActivityIndexes.Length;

                int[] newIndexes = null;
                int k = 0;

                for (int i = 0; i < oldLength; i++)
                {
                    int AppActivityIndex;
                    if (restrictToAppActivityIndexes == null)
                        AppActivityIndex = i;
                    else
                        AppActivityIndex = restrictToAppActivityIndexes[i];

                    bool include = true;

                    if (include)
                    {
                        if (nameTable != null)
                        {
                            // ItemIndex is the store position here, since the name table was built
                            // without an index list.
                            nameTable.ItemIndex = AppActivityIndex;

                            if (!condition.IsMatch(nameTable))
                                include = false;
                        }
                    }
                    if (include)
                    {
                        // Capacity starts at 16, or at the candidate count if smaller, and doubles
                        // when full.
                        if (newIndexes == null)
                            newIndexes = new int[Math.Min(16, oldLength)];//start small, because the event breakdown will always be restricted to a match breakdown
                        else
                            if (newIndexes.Length <= k)
                            Array.Resize(ref newIndexes, 2 * k);
                        newIndexes[k] = AppActivityIndex;
                        k++;
                    }
                }
                // Yields an empty array instead of null when no app activity passed.
                Array.Resize(ref newIndexes, k);
                return newIndexes;
            }

            /// <summary>
            /// Loads app activities from the data source and merges them into _appActivities by id,
            /// mirroring the stored-file loader without the folder step. The returned positions
            /// follow data-source order and are filtered by the condition unless the data source
            /// already applied it completely.
            /// </summary>
            public int[] LoadAppActivitiesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
            {

                int existingLength = _appActivities.Length;


                bool isComplete, isFullyFiltered;
                FenlaNor.AMS.Metadata.AppActivity[] AppActivities = dataSource.LoadAppActivities(condition, environmentNameTable, out isComplete, out isFullyFiltered);

                int[] indexes = new int[AppActivities.Length];

                int n = 0;

                if (AppActivities.Length > 0)
                {
                    // First load: the incoming array becomes the store array and positions equal
                    // batch positions.
                    if (existingLength == 0)
                    {
                        // The lazy map is cleared so it is rebuilt from the new array when next
                        // needed.
                        _appActivityIdToIndex_LoadOnDemand = null;
                        _appActivities = AppActivities;
                        for (int i = 0; i < AppActivities.Length; i++)
                        {
                            indexes[n] = i;
                            n++;
                        }
                    }
                    else
                    {
                        // Built from the existing array before merging so every cached id is
                        // known.
                        if (_appActivityIdToIndex_LoadOnDemand == null)
                            _appActivityIdToIndex_LoadOnDemand = LoadAppActivityIdToIndex(_appActivities);

                        // Worst-case growth, trimmed to idNext after the merge.
                        Array.Resize(ref _appActivities, existingLength + AppActivities.Length);

                        int idNext = existingLength;

                        for (int i = 0; i < AppActivities.Length; i++)
                        {
                            int AppActivityId = AppActivities[i].AppActivityId;
                            int index;
                            // A known id keeps its old position; a new one gets the next slot and
                            // is registered at once.
                            if (!_appActivityIdToIndex_LoadOnDemand.TryGetValue(AppActivityId, out index))
                            {
                                _appActivities[idNext] = AppActivities[i];
                                index = idNext;
                                idNext++;
                                _appActivityIdToIndex_LoadOnDemand.Add(AppActivityId, index);
                            }
                            indexes[n] = index;
                            n++;
                        }

                        Array.Resize(ref _appActivities, idNext);
                    }
                }


                // Positions are returned untested when there is no condition or it was fully
                // applied upstream.
                if (condition == null || isFullyFiltered)
                    return indexes;

                Array.Resize(ref indexes, n);

                // Built over the returned positions; ItemIndex is a position in indexes, not a
                // store position.
                ReportResolver.StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.AppActivity, this, indexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._AppActivities.Length into account for return values of GetItem
                int[] matchIndexes = new int[n];
                int matchN = 0;
                for (int i = 0; i < n; i++)
                {
                    int index = indexes[i];
                    nameTable.ItemIndex = i;
                    if (condition.IsMatch(nameTable))
                    {
                        matchIndexes[matchN] = index;
                        matchN++;
                    }
                }
                // Trims to the app activities that passed.
                Array.Resize(ref matchIndexes, matchN);
                return matchIndexes;
            }



            /// <summary>
            /// Builds the id-to-position map for app activities; Dictionary.Add throws on a
            /// repeated id, so ids in the array must be unique.
            /// </summary>
            private static Dictionary<int, int> LoadAppActivityIdToIndex(AppActivity[] AppActivities)
            {
                Dictionary<int, int> idToIndex = new Dictionary<int, int>(AppActivities.Length);
                for (int i = 0; i < AppActivities.Length; i++)
                {
                    idToIndex.Add(AppActivities[i].AppActivityId, i);
                }
                return idToIndex;
            }

            /// <summary>
            /// Filters cached seasons by an optional restriction and the condition, returning store
            /// positions; the steps match the region filter except that the result starts with room
            /// for 8.
            /// </summary>
            public int[] LoadSeasonsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSeasonIndexes)
            {
                int[] SeasonIndexesFromIds = null;

                ReportResolver.StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    if (condition.IdType == ReportBreakdownType.Season && condition.Ids.Length > 0) //only bother to use ids if @SeasonId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        SeasonIndexesFromIds = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (this._seasonIdToIndex.TryGetValue(id, out SeasonIndexesFromIds[j]))
                                j++;
                        if (j > 0)//rule what we got from conditions ids when have no matches - this is how you get the equivalent behaviour if not using indexes
                            Array.Resize(ref SeasonIndexesFromIds, j);
                        else
                            SeasonIndexesFromIds = null;//means will have to test the conditions instead later on
                    }
                    // ItemIndex is set to the season's store position below, since no index list
                    // is passed.
                    if (SeasonIndexesFromIds == null)
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Season, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._Seasons.Length into account for return values of GetItem
                }

                //combine indexes from ids and previous
                restrictToSeasonIndexes = ReportResolver.CombineIndexArrays(restrictToSeasonIndexes, SeasonIndexesFromIds);//combine index arrays double-checks new ones are present in old ones and removes them if not because if we already had array of empty, we're not going to bother checking contents with ids

                int oldLength;
                // A null restriction means every cached season is a candidate.
                if (restrictToSeasonIndexes == null)
                    oldLength = this._seasons.Length;
                else
                    oldLength = restrictToSeasonIndexes.Length;

                int[] newIndexes = null;
                int k = 0;

                for (int i = 0; i < oldLength; i++)
                {
                    int SeasonIndex;
                    if (restrictToSeasonIndexes == null)
                        SeasonIndex = i;
                    else
                        SeasonIndex = restrictToSeasonIndexes[i];

                    bool include = true;

                    if (include)
                    {
                        if (nameTable != null)
                        {
                            nameTable.ItemIndex = SeasonIndex;

                            if (!condition.IsMatch(nameTable))
                                include = false;
                        }
                    }
                    if (include)
                    {
                        // Capacity starts at 8, or at the candidate count if smaller, and doubles
                        // when full: the 9th kept season grows it to 16.
                        if (newIndexes == null)
                            newIndexes = new int[Math.Min(8, oldLength)];//start small, because the event breakdown will always be restricted to a match breakdown
                        else
                            if (newIndexes.Length <= k)
                            Array.Resize(ref newIndexes, 2 * k);
                        newIndexes[k] = SeasonIndex;
                        k++;
                    }
                }
                // Returns an empty array rather than null when no season passed.
                Array.Resize(ref newIndexes, k);
                return newIndexes;
            }

            /// <summary>
            /// Loads seasons through LoadSeasonsFromDataSourceById, then returns the positions of
            /// all cached seasons that satisfy the condition. The result covers every season in the
            /// store, not just the ones this call loaded.
            /// </summary>
            public int[] LoadSeasonsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
            {

                bool isComplete = false;//the datasource might consider that all Seasons have been loaded, but now we might want to filter to just a subset

                int[] seasonIdsToLoad = null;
                if (condition != null)
                {
                    //identify the ids if case just for loading as little as possible
                    if (condition.IdType == ReportBreakdownType.Season && condition.Ids.Length > 0) //only bother to use ids if @SeasonId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        // Only condition ids not already cached are requested, so repeat calls
                        // fetch nothing new.
                        seasonIdsToLoad = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (!this._seasonIdToIndex.ContainsKey(id))
                            {
                                seasonIdsToLoad[j] = id;
                                j++;
                            }
                        // An empty array here means every requested id is already cached.
                        Array.Resize(ref seasonIdsToLoad, j);
                    }
                }

                // Calls the loader with null when there is no id filter, or with the missing ids;
                // it is skipped only when all wanted seasons are already cached.
                if (seasonIdsToLoad == null || seasonIdsToLoad.Length > 0)//seasonIdsToLoad != null implies condition != null
                {
                    LoadSeasonsFromDataSourceById(dataSource, seasonIdsToLoad);
                }

                // Lists every cached season position, so seasonIndexes[i] equals i.
                int[] seasonIndexes = new int[this._seasons.Length];
                for (int i = 0; i < this._seasons.Length; i++)
                {
                    seasonIndexes[i] = i;
                }

                // isComplete is set only at its declaration, so any non-null condition is tested
                // below.
                if (condition == null || isComplete)
                    return seasonIndexes;

                ReportResolver.StoreLevelNameTable nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Season, this, seasonIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._Seasons.Length into account for return values of GetItem



                int[] indexes = new int[seasonIndexes.Length];
                int n = 0;

                for (int i = 0; i < seasonIndexes.Length; i++)
                {
                    int index = seasonIndexes[i];
                    bool include = true;

                    if (include)
                    {
                        // ItemIndex is a position in seasonIndexes, which here is also the store
                        // position.
                        nameTable.ItemIndex = i;
                        include = condition.IsMatch(nameTable);
                    }

                    if (include)
                    {
                        indexes[n] = index;
                        n++;
                    }
                }
                // Trims to the seasons that passed the condition.
                Array.Resize(ref indexes, n);
                return indexes;
            }

            /// <summary>
            /// Filters cached series by an optional restriction, by the series belonging to the
            /// given groups, and by the condition, returning store positions. Group membership is
            /// worked out from each group's ExternalId2 through ReportControl_Shared.GetSeriesIds.
            /// </summary>
            public int[] LoadSeriesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToSeriesIndexes, int[] restrictToGroupIndexes)
            {
                int[] restrictToSeriesIdsFromGroup = null;
                if (restrictToGroupIndexes != null)
                {
                    // Ids from all groups are collected into one list; a repeated id across groups
                    // is harmless for the lookup below.
                    List<int> seriesIdList = new List<int>();
                    foreach (int groupIndex in restrictToGroupIndexes)
                    {
                        IList<int> seriesIds = ReportControl_Shared.GetSeriesIds(GetGroupByIndex(groupIndex).ExternalId2);
                        seriesIdList.AddRange(seriesIds);
                    }
                    restrictToSeriesIdsFromGroup = seriesIdList.ToArray();
                }

                int[] SeriesIndexesFromIds = null;

                ReportResolver.StoreLevelNameTable nameTable = null;
                if (condition != null)
                {
                    // When ids resolve to cached series, those positions stand in for the
                    // condition and nameTable stays null.
                    if (condition.IdType == ReportBreakdownType.Series && condition.Ids.Length > 0) //only bother to use ids if @SeriesId is directly filtered on, rather than a child field. Remember LHS vs RHS of condition doesn't matter
                    {
                        SeriesIndexesFromIds = new int[condition.Ids.Length];
                        int j = 0;
                        foreach (int id in condition.Ids)
                            if (this._seriesIdToIndex.TryGetValue(id, out SeriesIndexesFromIds[j]))
                                j++;
                        if (j > 0)//rule what we got from conditions ids when have no matches - this is how you get the equivalent behaviour if not using indexes
                            Array.Resize(ref SeriesIndexesFromIds, j);
                        else
                            SeriesIndexesFromIds = null;//means will have to test the conditions instead later on
                    }
                    if (SeriesIndexesFromIds == null)
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Series, this, null, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);//takes this._Serieses.Length into account for return values of GetItem
                }

                //combine indexes from ids and previous
                restrictToSeriesIndexes = ReportResolver.CombineIndexArrays(restrictToSeriesIndexes, SeriesIndexesFromIds);//combine index arrays double-checks new ones are present in old ones and removes them if not because if we already had array of empty, we're not going to bother checking contents with ids

                int oldLength;
                // A null restriction means every cached series is a candidate.
                if (restrictToSeriesIndexes == null)
                    oldLength = this._series.Length;
                else
                    oldLength = restrictToSeriesIndexes.Length;

                int[] newIndexes = null;
                int k = 0;

                for (int i = 0; i < oldLength; i++)
                {
                    int SeriesIndex;
                    if (restrictToSeriesIndexes == null)
                        SeriesIndex = i;
                    else
                        SeriesIndex = restrictToSeriesIndexes[i];

                    bool include = true;

                    if (include)
                    {
                        // With a group restriction a series is excluded by default and admitted
                        // only if its SeriesId is among the groups' series ids; an empty id list
                        // admits none.
                        if (restrictToGroupIndexes != null)
                        {
                            include = false;
                            if (!include)
                            {
                                DalneTor.GameAnalysis.Metadata.Series series = this.GetSeriesByIndex(SeriesIndex);
                                // Linear scan of the collected series ids for each candidate.
                                if (Array.IndexOf(restrictToSeriesIdsFromGroup, series.SeriesId) >= 0)
                                    include = true;
                            }
                        }

                        // The condition can only clear include, so a series already rejected by
                        // the group test stays rejected whatever the result.
                        if (nameTable != null)
                        {
                            nameTable.ItemIndex = SeriesIndex;

                            if (!condition.IsMatch(nameTable))
                                include = false;
                        }
                    }
                    if (include)
                    {
                        // Capacity starts at 8, or at the candidate count if smaller, and doubles
                        // when full.
                        if (newIndexes == null)
                            newIndexes = new int[Math.Min(8, oldLength)];//start small, because the event breakdown will always be restricted to a match breakdown
                        else
                            if (newIndexes.Length <= k)
                            Array.Resize(ref newIndexes, 2 * k);
                        newIndexes[k] = SeriesIndex;
                        k++;
                    }
                }
                // Returns an empty array rather than null when no series passed.
                Array.Resize(ref newIndexes, k);
                return newIndexes;
            }
        }
    }
}

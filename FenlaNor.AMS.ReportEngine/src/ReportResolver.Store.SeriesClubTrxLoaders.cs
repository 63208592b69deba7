using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Reporting;


namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Store class

        private sealed partial class Store
        {
            /// <summary>
            /// Resolve Series entities from data source.
            /// This is done in following cases:
            ///  a) When Table Cache is not used
            ///  b) When reports need to support some columns, that are not supported in Table Cache
            /// </summary>
            /// <param name="dataSource">It will be used (if a series is not already loaded before)</param>
            /// <param name="condition">This find a list of series which match to groups (if group is restricted).
            /// Then it augment more series from database, which are need to execute condtion (in case of match ids).
            /// Then <see cref="ReportResolver.StoreLevelNameTable"/> is used and then it find all matching series filtered by condition.</param>
            /// <param name="environmentNameTable">Not used ?</param>
            /// <param name="loadSeriesImages">True => load images, false = don't load images</param>
            /// <param name="restrictToGroupIndexes">Restrict query on group indexes. If this parameter is provided, it will necessarily generate a round-trip to database.</param>
            /// <returns>returns array of index in Series list</returns>
            public int[] LoadSeriesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable, bool loadSeriesImages, int[] restrictToGroupIndexes)
            {
                // Never set to true here, so a non-null condition is always evaluated item by item
                // below.
                var isConditionTrue = false;

                // Calculate seriesIds to load from condition

                int[] seriesIdsFromCondition = null;
                // Only ids not already in _seriesIdToIndex are collected, so series loaded by an
                // earlier call are not fetched again. If every id is already loaded, the array
                // ends up empty and no load is done.
                if ((condition != null) && (condition.IdType == ReportBreakdownType.Series) && (condition.Ids.Length != 0))
                {
                    seriesIdsFromCondition = new int[condition.Ids.Length];

                    var count = 0;
                    foreach (var seriesId in condition.Ids)
                    {
                        if (!_seriesIdToIndex.ContainsKey(seriesId))
                        {
                            seriesIdsFromCondition[count] = seriesId;
                            count++;
                        }
                    }

                    // Trims to the number of ids actually missing; for example, ids {4, 9, 12}
                    // with 9 already loaded give {4, 12}.
                    Array.Resize(ref seriesIdsFromCondition, count);
                }

                // Merge RestrictToGroupIndexes

                if (restrictToGroupIndexes != null)
                {
                    // Series ids come from the ExternalId2 of each restricted group and are put
                    // ahead of the ids taken from the condition. The merged array may hold
                    // duplicates and ids that are already loaded; the id check in
                    // LoadSeriesFromDataSourceById skips those.
                    var merged = new List<int>();

                    for (var p = 0; p < restrictToGroupIndexes.Length; p++)
                    {
                        var seriesIds = ReportControl_Shared.GetSeriesIds(GetGroupByIndex(restrictToGroupIndexes[p]).ExternalId2);
                        merged.AddRange(seriesIds);
                    }

                    // A null array means no restriction from the condition, so the group series
                    // alone become the ids to load.
                    if (seriesIdsFromCondition == null)
                    {
                        seriesIdsFromCondition = merged.ToArray();
                    }
                    else
                    {
                        merged.AddRange(seriesIdsFromCondition);
                        seriesIdsFromCondition = merged.ToArray();
                    }
                }

                /*
                 * when search parameter was restricted to series, then load only series (+ images) with specified ids
                 */
                if ((seriesIdsFromCondition == null) || (seriesIdsFromCondition.Length > 0))
                {
                    // A null array asks the data source for series without an id restriction. An
                    // empty array skips the round-trip, because every requested series is already
                    // in the store.
                    LoadSeriesFromDataSourceById(dataSource, seriesIdsFromCondition, loadSeriesImages);
                }

                // The result covers every series in the store, including ones loaded by earlier
                // calls, not only the ones just fetched.
                var seriesIndexes = new int[_series.Length];
                for (var p = 0; p < _series.Length; p++)
                {
                    seriesIndexes[p] = p;
                }

                int[] resultSeriesIndexes;
                if ((condition == null) || isConditionTrue)
                {
                    resultSeriesIndexes = seriesIndexes;
                }
                else
                {
                    // The name table is built over seriesIndexes, and ItemIndex is set to the
                    // position p in that array. Here p equals the series index, because
                    // seriesIndexes is the identity sequence 0..n-1.
                    var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Series, this, seriesIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);

                    // Sized for the worst case, where every series matches, and trimmed after the
                    // loop.
                    resultSeriesIndexes = new int[seriesIndexes.Length];

                    var count = 0;
                    for (var p = 0; p < seriesIndexes.Length; p++)
                    {
                        var seriesIndex = seriesIndexes[p];

                        var flag = true;
                        if (flag)
                        {
                            nameTable.ItemIndex = p;
                            flag = condition.IsMatch(nameTable);
                        }

                        if (flag)
                        {
                            resultSeriesIndexes[count] = seriesIndex;
                            count++;
                        }
                    }

                    Array.Resize(ref resultSeriesIndexes, count);
                }

                return resultSeriesIndexes;
            }

            // Internal method used to load series from DataSource.
            private void LoadSeriesFromDataSourceById(IReportResolverDataSource dataSource, int[] seriesIds, bool loadSeriesImages)
            {
                // Remember where the new entries start so that only those get their images
                // resolved.
                var oldSeriesCount = _series.Length;

                var loadFields = new SeriesFieldIndex[] { SeriesFieldIndex.fldSeries, SeriesFieldIndex.fldName };

                // Only SeriesId and Name are loaded. A condition that reads other series fields
                // cannot see them on entries added here.
                var newSeries = dataSource.LoadSeries(loadFields, seriesIds);
                if (newSeries.Length > 0)
                {
                    var count = _series.Length;

                    // Grow for the worst case first. Returned series whose id is already stored
                    // are skipped, and the array is then trimmed back to the slots actually
                    // filled.
                    Array.Resize(ref _series, count + newSeries.Length);

                    // add newly constructed series to list at the end
                    foreach (var serie in newSeries)
                    {
                        // The id-to-index map is the duplicate guard, both for series loaded
                        // earlier and for repeats within this batch.
                        if (!_seriesIdToIndex.ContainsKey(serie.SeriesId))
                        {
                            _series[count] = serie;
                            _seriesIdToIndex.Add(serie.SeriesId, count);
                            count++;
                        }
                    }

                    Array.Resize(ref _series, count);
                }

                if (loadSeriesImages)
                {
                    LoadSeriesImages(oldSeriesCount);
                }
            }

            /// <summary>
            /// seriesCount is the first index to inspect, so only series appended since that point
            /// are processed.
            /// </summary>
            private void LoadSeriesImages(int seriesCount)
            {
                // resolve seriesIds where SFD doesn't exist
                var emptySeriesIds = new HashSet<int>();

                // Series whose image stored file id is not known yet are collected into a set, so
                // each id is requested only once.
                for (var p = seriesCount; p < _series.Length; p++)
                {
                    var seriesId = _series[p].SeriesId;

                    // if image is not null, but FindAllSeriesImageStoredFileId is null, add it to list of emptySeriesIds
                    if ((seriesId != FP.UnknownId) && (!emptySeriesIds.Contains(seriesId)) && (FindAllSeriesImageStoredFileId(seriesId) == FP.UnknownId))
                    {
                        emptySeriesIds.Add(seriesId);
                    }
                }

                // fetch image storedFileIds for given seriesIds
                if (emptySeriesIds.Count > 0)
                {
                    // HashSet has no indexer, so the ids are copied into an array for the
                    // data-source call.
                    var emptyIds = new int[emptySeriesIds.Count];
                    emptySeriesIds.CopyTo(emptyIds, 0);

                    // Each returned stored file carries the owning series id in its Description.
                    // Entries whose Description does not parse as an invariant-culture integer are
                    // ignored.
                    var storedFiles = _dataSource.LoadGameAnalysisEntityStoredFiles(new StoredFileFieldIndex[] { StoredFileFieldIndex.fldFile, StoredFileFieldIndex.fldDescription }, FPFolderType.SeriesLogo, emptyIds);
                    foreach (var storedFile in storedFiles)
                    {
                        int intDescription;
                        if (int.TryParse(storedFile.Description, NumberStyles.Integer, CultureInfo.InvariantCulture, out intDescription))
                        {
                            // Indexer assignment lets a later file for the same series replace an
                            // earlier one instead of throwing.
                            _seriesIdToImageStoredFileId[intDescription] = storedFile.StoredFileId;
                            // The file id is also recorded in the shared set, so it can later be
                            // loaded for thumbnails.
                            _referencedStoredFileIds.Add(storedFile.StoredFileId);
                        }
                    }
                }
            }

            /// <summary>
            /// Resolve venue entities based on parameter filter
            /// </summary>
            /// <param name="condition">Condition to resolve</param>
            /// <param name="restrictToVenueIndexes">Indexes to restrict in Venues</param>
            /// <returns>Returns array of indexes in Venue list</returns>
            public int[] LoadVenuesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToVenueIndexes)
            {
                // first find Ids for venue in "Venues" in condition

                int[] venueIdsFromCondition = null;
                // The name table stays null when the condition names venue ids that resolve here,
                // so those venues are taken without a per-item IsMatch.
                StoreLevelNameTable nameTable = null;

                if (condition != null)
                {
                    // Each venue id is turned into its index in _venues. The out argument writes
                    // straight into the next free slot. A failed lookup writes a default value
                    // there, but the slot is overwritten because count does not advance.
                    if ((condition.IdType == ReportBreakdownType.Venue) && (condition.Ids.Length != 0))
                    {
                        venueIdsFromCondition = new int[condition.Ids.Length];

                        var count = 0;
                        foreach (var venueId in condition.Ids)
                        {
                            if (_venueIdToIndex.TryGetValue(venueId, out venueIdsFromCondition[count]))
                            {
                                count++;
                            }
                        }

                        // An id list that resolves to nothing is treated as no id restriction, and
                        // the loop falls back to evaluating the condition per venue.
                        if (count > 0)
                        {
                            Array.Resize(ref venueIdsFromCondition, count);
                        }
                        else
                        {
                            // nothing is resolved
                            venueIdsFromCondition = null;
                        }
                    }

                    // Reached only when the condition is not an id list for venues, or when its
                    // ids resolved to nothing. The venues are then filtered by evaluating the
                    // condition.
                    if (venueIdsFromCondition == null)
                    {
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Venue, this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }

                /*
                 * First find indexes from Store.Venues list
                 */
                restrictToVenueIndexes = ReportResolver.CombineIndexArrays(restrictToVenueIndexes, venueIdsFromCondition);

                int venueCount;
                if (restrictToVenueIndexes == null)
                {
                    // Null means no restriction, so every venue index is visited.
                    venueCount = _venues.Length;
                }
                else
                {
                    venueCount = restrictToVenueIndexes.Length;
                }

                int[] resultVenueIndexes = null;
                var resultCount = 0;

                // ownVenueIndex is an index into _venues, and nameTable.ItemIndex is set to it
                // directly, since this table was created without an index array.
                for (var venueLoopIndex = 0; venueLoopIndex < venueCount; venueLoopIndex++)
                {
                    int ownVenueIndex;
                    if (restrictToVenueIndexes == null)
                    {
                        ownVenueIndex = venueLoopIndex;
                    }
                    else
                    {
                        ownVenueIndex = restrictToVenueIndexes[venueLoopIndex];
                    }

                    var flag = true;

                    if (flag && (nameTable != null))
                    {
                        nameTable.ItemIndex = ownVenueIndex;
                        if (!condition.IsMatch(nameTable)) // this evaluate whether this venue meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        if (resultVenueIndexes == null)
                        {
                            // Starts with at most 16 slots and doubles when full. checked turns an
                            // int overflow of the doubled size into an exception rather than a
                            // negative length.
                            resultVenueIndexes = new int[Math.Min(16, venueCount)];
                        }
                        else if (resultVenueIndexes.Length <= resultCount)
                        {
                            Array.Resize(ref resultVenueIndexes, checked(2 * resultCount));
                        }

                        resultVenueIndexes[resultCount] = ownVenueIndex;

                        resultCount++;
                    }
                }

                // Resizing a null array creates a new one, so when nothing matches the method
                // returns an empty array, not null.
                Array.Resize(ref resultVenueIndexes, resultCount);

                return resultVenueIndexes;
            }

            /// <summary>
            /// Find venue and condition in the database.
            /// This is done in following cases:
            ///  a) When Table Cache is not used
            ///  b) When reports need to support some columns, that are not supported in Table Cache
            /// </summary>
            /// <param name="dataSource">It will be used (if a venues is not already loaded before)</param>
            /// <param name="condition">This find a list of venue which match to groups (if groups are restricted).
            /// Then it augment more venue from database, which are need to execute condtion (in case of match ids).
            /// Then <see cref="ReportResolver.StoreLevelNameTable"/> is used and then it find all matching venues filtered by condition.</param>
            /// <returns>Array of index in Venue list</returns>
            public int[] LoadVenuesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
            {
                // Never set to true here, so a non-null condition is always evaluated per venue.
                var isConditionTrue = false;

                int[] venueIdsFromCondition = null;
                if ((condition != null) && (condition.IdType == ReportBreakdownType.Venue) && (condition.Ids.Length != 0))
                {
                    venueIdsFromCondition = new int[condition.Ids.Length];

                    var count = 0;
                    foreach (var venueId in condition.Ids)
                    {
                        // Only venue ids not already indexed are requested. An empty result after
                        // trimming means every one is already loaded.
                        if (!_venueIdToIndex.ContainsKey(venueId))
                        {
                            venueIdsFromCondition[count] = venueId;
                            count++;
                        }
                    }

                    Array.Resize(ref venueIdsFromCondition, count);
                }

                /*
                 * when search parameter was restricted to venues, then load only venues with specified ids
                 */
                if ((venueIdsFromCondition == null) || (venueIdsFromCondition.Length > 0))
                {
                    // Returns immediately once all venues have been loaded by an earlier call with
                    // no id restriction.
                    LoadVenuesFromDataSourceById(dataSource, venueIdsFromCondition);
                }

                var venueIndexes = new int[_venues.Length];
                for (var p = 0; p < _venues.Length; p++)
                {
                    venueIndexes[p] = p;
                }

                int[] resultVenueIndexes;
                if ((condition == null) || isConditionTrue)
                {
                    resultVenueIndexes = venueIndexes;
                }
                else
                {
                    // ItemIndex below is the position p in venueIndexes. Because this array is the
                    // identity sequence, that position is also the venue index.
                    var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Venue, this, venueIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);

                    resultVenueIndexes = new int[venueIndexes.Length];

                    var count = 0;
                    for (var p = 0; p < venueIndexes.Length; p++)
                    {
                        var venueIndex = venueIndexes[p];

                        var flag = true;
                        if (flag)
                        {
                            nameTable.ItemIndex = p;
                            flag = condition.IsMatch(nameTable);
                        }

                        if (flag)
                        {
                            resultVenueIndexes[count] = venueIndex;
                            count++;
                        }
                    }

                    Array.Resize(ref resultVenueIndexes, count);
                }

                return resultVenueIndexes;
            }

            // Internal method used to load venues from DataSource.
            private void LoadVenuesFromDataSourceById(IReportResolverDataSource dataSource, int[] venueIds)
            {
                // Once an unrestricted load has been done, the store already holds every venue, so
                // no id request can add anything.
                if (_allVenuesLoaded)
                {
                    return;
                }

                // Only id, name and external id are loaded for venues.
                var loadFields = new VenueFieldIndex[] { VenueFieldIndex.fldVenue, VenueFieldIndex.fldName, VenueFieldIndex.fldExternalIds0 };

                var newVenues = dataSource.LoadVenues(loadFields, venueIds);
                if (newVenues.Length > 0)
                {
                    var count = _venues.Length;

                    // Grow to the worst case, skip venues whose id is already in the map, then
                    // trim to the slots actually filled.
                    Array.Resize(ref _venues, count + newVenues.Length);

                    // add newly constructed venues to list at the end
                    foreach (var venue in newVenues)
                    {
                        if (!_venueIdToIndex.ContainsKey(venue.VenueId))
                        {
                            _venues[count] = venue;
                            _venueIdToIndex.Add(venue.VenueId, count);
                            count++;
                        }
                    }

                    Array.Resize(ref _venues, count);
                }

                // Only a load with no id restriction marks the venue set as complete. An
                // id-restricted load leaves the flag false, so a later unrestricted call still
                // queries the data source.
                _allVenuesLoaded = venueIds == null;
            }

            /// <summary>
            /// Resolve entities from existing cache
            /// </summary>
            /// <param name="condition">Condition to restrict data</param>
            /// <param name="restrictToClubIndexes">Indexes to restrict in Clubs</param>
            /// <returns>returns array of index in Club list</returns>
            public int[] LoadClubsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToClubIndexes)
            {
                // first find Ids for club in "Clubs" in condition

                int[] clubIdsFromCondition = null;
                // The name table stays null when condition ids resolve to club indexes, so those
                // clubs are accepted without IsMatch.
                StoreLevelNameTable nameTable = null;

                if (condition != null)
                {
                    if ((condition.IdType == ReportBreakdownType.Club) && (condition.Ids.Length != 0))
                    {
                        clubIdsFromCondition = new int[condition.Ids.Length];

                        var count = 0;
                        foreach (var clubId in condition.Ids)
                        {
                            // A failed TryGetValue writes into the current slot, but the slot is
                            // reused because count does not advance.
                            if (_clubIdToIndex.TryGetValue(clubId, out clubIdsFromCondition[count]))
                            {
                                count++;
                            }
                        }

                        // If no id resolves, the condition is evaluated per club instead of
                        // yielding an empty result.
                        if (count > 0)
                        {
                            Array.Resize(ref clubIdsFromCondition, count);
                        }
                        else
                        {
                            // nothing is resolved
                            clubIdsFromCondition = null;
                        }
                    }

                    // Evaluating the condition per club is needed only when there is no resolved
                    // id list.
                    if (clubIdsFromCondition == null)
                    {
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Club, this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }

                /*
                 * First find indexes from Store.Clubs list
                 */
                restrictToClubIndexes = ReportResolver.CombineIndexArrays(restrictToClubIndexes, clubIdsFromCondition);

                int clubCount;
                if (restrictToClubIndexes == null)
                {
                    clubCount = _clubs.Length;
                }
                else
                {
                    clubCount = restrictToClubIndexes.Length;
                }

                int[] resultClubIndexes = null;
                var resultCount = 0;

                // ownClubIndex indexes _clubs directly, and the name table was created without an
                // index array.
                for (var clubLoopIndex = 0; clubLoopIndex < clubCount; clubLoopIndex++)
                {
                    int ownClubIndex;
                    if (restrictToClubIndexes == null)
                    {
                        ownClubIndex = clubLoopIndex;
                    }
                    else
                    {
                        ownClubIndex = restrictToClubIndexes[clubLoopIndex];
                    }

                    var flag = true;

                    if (flag && (nameTable != null))
                    {
                        nameTable.ItemIndex = ownClubIndex;
                        if (!condition.IsMatch(nameTable)) // this evaluate whether this club meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        if (resultClubIndexes == null)
                        {
                            // Starts with up to 16 slots and doubles on demand. checked guards
                            // against overflow of the new size.
                            resultClubIndexes = new int[Math.Min(16, clubCount)];
                        }
                        else if (resultClubIndexes.Length <= resultCount)
                        {
                            Array.Resize(ref resultClubIndexes, checked(2 * resultCount));
                        }

                        resultClubIndexes[resultCount] = ownClubIndex;

                        resultCount++;
                    }
                }

                // When no club matches, this returns a new empty array rather than null.
                Array.Resize(ref resultClubIndexes, resultCount);

                return resultClubIndexes;
            }

            /// <summary>
            /// Resolve entities from Data Source without any cache
            /// This is done in following cases:
            ///  a) When Table Cache is not used
            ///  b) When reports need to support some columns, that are not supported in Table Cache
            /// </summary>
            /// <param name="dataSource">It will be used (if a club is not already loaded before)</param>
            /// <param name="condition">This find a list of club which match to groups (if group is restricted).
            /// Then it augment more club from database, which are need to execute condtion (in case of match ids).
            /// Then <see cref="ReportResolver.StoreLevelNameTable"/> is used and then it find all matching clubs filtered by condition.</param>
            /// <returns>returns array of index in Club list</returns>
            public int[] LoadClubsFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable, bool loadClubImages)
            {
                // Never set to true here, so a non-null condition is always evaluated per club.
                var isConditionTrue = false;

                // Calculate clubIds to load from condition

                int[] clubIdsFromCondition = null;
                if ((condition != null) && (condition.IdType == ReportBreakdownType.Club) && (condition.Ids.Length != 0))
                {
                    clubIdsFromCondition = new int[condition.Ids.Length];

                    var count = 0;
                    foreach (var clubId in condition.Ids)
                    {
                        // Clubs already indexed are not requested again.
                        if (!_clubIdToIndex.ContainsKey(clubId))
                        {
                            clubIdsFromCondition[count] = clubId;
                            count++;
                        }
                    }

                    Array.Resize(ref clubIdsFromCondition, count);
                }

                /*
                 * when search parameter was restricted to clubs, then load only clubs (+ images) with specified ids
                 */
                if ((clubIdsFromCondition == null) || (clubIdsFromCondition.Length > 0))
                {
                    // LoadClubsFromDataSourceById is not in this part of the class. loadClubImages
                    // is passed on to it, and null ids mean no id restriction.
                    LoadClubsFromDataSourceById(dataSource, clubIdsFromCondition, loadClubImages);
                }

                var clubIndexes = new int[_clubs.Length];
                for (var p = 0; p < _clubs.Length; p++)
                {
                    clubIndexes[p] = p;
                }

                int[] resultClubIndexes;
                if ((condition == null) || isConditionTrue)
                {
                    resultClubIndexes = clubIndexes;
                }
                else
                {
                    // The table is built over clubIndexes, which is the identity sequence, so
                    // position p equals the club index.
                    var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Club, this, clubIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);

                    resultClubIndexes = new int[clubIndexes.Length];

                    var count = 0;
                    for (var p = 0; p < clubIndexes.Length; p++)
                    {
                        var clubIndex = clubIndexes[p];

                        var flag = true;
                        if (flag)
                        {
                            nameTable.ItemIndex = p;
                            flag = condition.IsMatch(nameTable);
                        }

                        if (flag)
                        {
                            resultClubIndexes[count] = clubIndex;
                            count++;
                        }
                    }

                    Array.Resize(ref resultClubIndexes, count);
                }

                return resultClubIndexes;
            }

            /// <summary>
            /// Only stored file ids not yet cached are requested, and a request is made only when
            /// at least one is new.
            /// </summary>
            private void LoadStoredFilesForThumbnails(HashSet<int> newStoredFileIds)
            {
                var newIds = newStoredFileIds
                    .Where((x) => !_storedFileIdToStoredFileForThumbnails.ContainsKey(x))
                    .ToArray();

                if (newIds.Length > 0)
                {
                    var storedFiles = _dataSource.LoadStoredFiles(newIds);
                    foreach (var storedFile in storedFiles)
                    {
                        // Keyed by StoredFileId; a repeated id overwrites the cached entry rather
                        // than throwing.
                        _storedFileIdToStoredFileForThumbnails[storedFile.StoredFileId] = storedFile;
                    }
                }
            }

            // Internal method used to load club images.
            private void LoadClubImages(int clubCount)
            {
                // resolve clubIds where SFD doesn't exist
                var emptyClubIds = new HashSet<int>();

                // Collect clubs whose image stored file id is unknown, without repeats.
                for (var p = clubCount; p < _clubs.Length; p++)
                {
                    var clubId = _clubs[p].ClubId;

                    // if image is not null, but FindAllClubImageStoredFileId is null, add it to list of emptyClubIds
                    if ((clubId != FP.UnknownId) && (!emptyClubIds.Contains(clubId)) && (FindAllClubImageStoredFileId(clubId) == FP.UnknownId))
                    {
                        emptyClubIds.Add(clubId);
                    }
                }

                // fetch image storedFileIds for given clubIds
                if (emptyClubIds.Count > 0)
                {
                    var emptyIds = new int[emptyClubIds.Count];
                    emptyClubIds.CopyTo(emptyIds, 0);

                    // The owning club id is carried in each stored file's Description.
                    // Descriptions that do not parse as an integer are skipped.
                    var storedFiles = _dataSource.LoadGameAnalysisEntityStoredFiles(new StoredFileFieldIndex[] { StoredFileFieldIndex.fldFile, StoredFileFieldIndex.fldDescription }, FPFolderType.Club, emptyIds);
                    foreach (var storedFile in storedFiles)
                    {
                        int intDescription;
                        if (int.TryParse(storedFile.Description, NumberStyles.Integer, CultureInfo.InvariantCulture, out intDescription))
                        {
                            // Indexer assignment lets a later file for the same club replace an
                            // earlier one.
                            _clubIdToImageStoredFileId[intDescription] = storedFile.StoredFileId;
                            _referencedStoredFileIds.Add(storedFile.StoredFileId);
                        }
                    }
                }
            }

            /// <summary>
            /// Resolve entities from existing cache
            /// </summary>
            /// <param name="condition">conditions to restrict data</param>
            /// <param name="restrictToPlayerIndexes">Indexes to restrict in Players</param>
            /// <returns>Returns array of index in Player list</returns>
            public int[] LoadPlayersFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToPlayerIndexes)
            {
                // first find Ids for player in "Players" in condition

                int[] playerIdsFromCondition = null;
                // The name table stays null when condition ids resolve to player indexes.
                StoreLevelNameTable nameTable = null;

                if (condition != null)
                {
                    if ((condition.IdType == ReportBreakdownType.Player) && (condition.Ids.Length != 0))
                    {
                        playerIdsFromCondition = new int[condition.Ids.Length];

                        var count = 0;
                        foreach (var playerId in condition.Ids)
                        {
                            // A failed TryGetValue writes into the current slot, which the next id
                            // reuses because count does not advance.
                            if (_playerIdToIndex.TryGetValue(playerId, out playerIdsFromCondition[count]))
                            {
                                count++;
                            }
                        }

                        // Ids that resolve to no player fall back to evaluating the condition per
                        // player.
                        if (count > 0)
                        {
                            Array.Resize(ref playerIdsFromCondition, count);
                        }
                        else
                        {
                            // nothing is resolved
                            playerIdsFromCondition = null;
                        }
                    }

                    if (playerIdsFromCondition == null)
                    {
                        nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Player, this, null, StoreLevelNameTableCacheMode.WithinItem);
                    }
                }

                /*
                 * First find indexes from Store.Players list
                 */
                restrictToPlayerIndexes = ReportResolver.CombineIndexArrays(restrictToPlayerIndexes, playerIdsFromCondition);

                int playerCount;
                if (restrictToPlayerIndexes == null)
                {
                    playerCount = _players.Length;
                }
                else
                {
                    playerCount = restrictToPlayerIndexes.Length;
                }

                int[] resultPlayerIndexes = null;
                var resultCount = 0;

                // ownPlayerIndex indexes _players directly and is used as the name table's
                // ItemIndex.
                for (var playerLoopIndex = 0; playerLoopIndex < playerCount; playerLoopIndex++)
                {
                    int ownPlayerIndex;
                    if (restrictToPlayerIndexes == null)
                    {
                        ownPlayerIndex = playerLoopIndex;
                    }
                    else
                    {
                        ownPlayerIndex = restrictToPlayerIndexes[playerLoopIndex];
                    }

                    var flag = true;

                    if (flag && (nameTable != null))
                    {
                        nameTable.ItemIndex = ownPlayerIndex;
                        if (!condition.IsMatch(nameTable)) // this evaluate whether this player meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        if (resultPlayerIndexes == null)
                        {
                            // Starts with up to 16 slots and doubles when full, with an overflow
                            // check.
                            resultPlayerIndexes = new int[Math.Min(16, playerCount)];
                        }
                        else if (resultPlayerIndexes.Length <= resultCount)
                        {
                            Array.Resize(ref resultPlayerIndexes, checked(2 * resultCount));
                        }

                        resultPlayerIndexes[resultCount] = ownPlayerIndex;

                        resultCount++;
                    }
                }

                // The result is an empty array, never null, when nothing matches.
                Array.Resize(ref resultPlayerIndexes, resultCount);

                return resultPlayerIndexes;
            }


            /// <summary>
            /// Resolve entities from Data Source without any cache
            /// This is done in following cases:
            ///  a) When Table Cache is not used
            ///  b) When reports need to support some columns, that are not supported in Table Cache
            /// </summary>
            /// <param name="dataSource">It will be used (if a player is not already loaded before)</param>
            /// <param name="condition">This find a list of player which match to groups (if group is restricted).
            /// Then it augment more player from database, which are need to execute condtion (in case of match ids).
            /// Then <see cref="ReportResolver.StoreLevelNameTable"/> is used and then it find all matching players filtered by condition.</param>
            /// <returns>Array of index in Player list</returns>
            public int[] LoadPlayersFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable)
            {
                // Never set to true here, so a non-null condition is always evaluated per player.
                var isConditionTrue = false;

                // Calculate playerIds to load from condition

                int[] playerIdsFromCondition = null;
                if ((condition != null) && (condition.IdType == ReportBreakdownType.Player) && (condition.Ids.Length != 0))
                {
                    playerIdsFromCondition = new int[condition.Ids.Length];

                    var count = 0;
                    foreach (var playerId in condition.Ids)
                    {
                        // Players already indexed are not requested again.
                        if (!_playerIdToIndex.ContainsKey(playerId))
                        {
                            playerIdsFromCondition[count] = playerId;
                            count++;
                        }
                    }

                    Array.Resize(ref playerIdsFromCondition, count);
                }

                /*
                 * when search parameter was restricted to players, then load only players with specified ids
                 */
                if ((playerIdsFromCondition == null) || (playerIdsFromCondition.Length > 0))
                {
                    // LoadPlayersFromDataSourceById is not in this part of the class. Null ids
                    // mean no id restriction.
                    LoadPlayersFromDataSourceById(dataSource, playerIdsFromCondition);
                }

                var playerIndexes = new int[_players.Length];
                for (var p = 0; p < _players.Length; p++)
                {
                    playerIndexes[p] = p;
                }

                int[] resultPlayerIndexes;
                if ((condition == null) || isConditionTrue)
                {
                    resultPlayerIndexes = playerIndexes;
                }
                else
                {
                    // ItemIndex is the position in playerIndexes, which equals the player index
                    // for this identity array.
                    var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.Player, this, playerIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);

                    resultPlayerIndexes = new int[playerIndexes.Length];

                    var count = 0;
                    for (var p = 0; p < playerIndexes.Length; p++)
                    {
                        var playerIndex = playerIndexes[p];

                        var flag = true;
                        if (flag)
                        {
                            nameTable.ItemIndex = p;
                            flag = condition.IsMatch(nameTable);
                        }

                        if (flag)
                        {
                            resultPlayerIndexes[count] = playerIndex;
                            count++;
                        }
                    }

                    Array.Resize(ref resultPlayerIndexes, count);
                }

                return resultPlayerIndexes;
            }

            /// <summary>
            /// This resolves Trx entities from existing entities. It follows filters as well.
            /// </summary>
            /// <param name="restrictToMatchIndexes">Restrict search in some specific matches.</param>
            /// <param name="condition">Condition to filter TrxXX entities</param>
            /// <param name="restrictToTrxIndexes">Restrict search in specific Trx entities</param>
            /// <returns>Array of indexes in _trxs</returns>
            public int[] LoadTrxsFromExisting(int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition, int[] restrictToTrxIndexes)
            {
                // convert match indexes to match ids.
                var restrictToMatchIds = GetMatchIdsForExisting(restrictToMatchIndexes);

                // This stays null, so the name table is created whenever a condition exists, and
                // CombineIndexArrays receives no extra indexes from the condition.
                int[] trxIndexesFromCondition = null;
                StoreLevelNameTable nameTable = null;
                if ((condition != null) && (trxIndexesFromCondition == null))
                {
                    nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.Trx, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                restrictToTrxIndexes = ReportResolver.CombineIndexArrays(restrictToTrxIndexes, trxIndexesFromCondition);

                int count;
                if (restrictToTrxIndexes == null)
                {
                    count = _trxs.Length;
                }
                else
                {
                    count = restrictToTrxIndexes.Length;
                }

                // The dynamic index may narrow restrictToTrxIndexes before the loop. The loop
                // still applies the condition to every remaining entry.
                if (_enableDynamicIndexes && (condition != null))
                {
                    // for smaller data set, this cost is not worth to create index for each request.
                    // create index, only if count is more than 2000 entities

                    if (count > 2000)
                    {
                        // The index object is created on the first large request and reused by
                        // later ones.
                        if (_trxIndexes_LoadOnDemand == null)
                        {
                            _trxIndexes_LoadOnDemand = new Indexes();
                        }

                        restrictToTrxIndexes = _trxIndexes_LoadOnDemand.GetFilteredItemIndexes(restrictToTrxIndexes, condition, nameTable);
                        // A null result keeps the previous count. That count is only correct when
                        // restrictToTrxIndexes was already null, meaning the full _trxs range.
                        if (restrictToTrxIndexes != null)
                        {
                            count = restrictToTrxIndexes.Length;
                        }
                    }
                }

                int[] resultTrxIndexes = null;

                var resultCount = 0;
                for (var ownLoopIndex = 0; ownLoopIndex < count; ownLoopIndex++)
                {
                    int ownTrxIndex;
                    if (restrictToTrxIndexes == null)
                    {
                        ownTrxIndex = ownLoopIndex;
                    }
                    else
                    {
                        ownTrxIndex = restrictToTrxIndexes[ownLoopIndex];
                    }

                    var flag = true;

                    // resolve Match entities from existing entities, considering filters
                    if (flag && (restrictToMatchIds != null))
                    {
                        // restrictToMatchIds is null when every match is selected, so this check
                        // is skipped in that case.
                        if (!restrictToMatchIds.Contains(_trxs[ownTrxIndex].MatchId)) // this evaluate whether this match meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag && (nameTable != null))
                    {
                        nameTable.ItemIndex = ownTrxIndex;
                        if (!condition.IsMatch(nameTable)) // this evaluate whether this trx meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        if (resultTrxIndexes == null)
                        {
                            // Starts with up to 32 slots, since event lists are larger than entity
                            // lists, and doubles with an overflow check.
                            resultTrxIndexes = new int[Math.Min(32, count)];
                        }
                        else if (resultTrxIndexes.Length <= resultCount)
                        {
                            Array.Resize(ref resultTrxIndexes, checked(2 * resultCount));
                        }

                        resultTrxIndexes[resultCount] = ownTrxIndex;

                        resultCount++;
                    }
                }

                // Returns an empty array when nothing matches.
                Array.Resize(ref resultTrxIndexes, resultCount);

                return resultTrxIndexes;
            }

            /// <summary>
            /// Returns null when restrictToMatchIndexes is null, or when it covers every match
            /// index from 0 to _matches.Length - 1. Null means the match filter is skipped.
            /// </summary>
            private HashSet<int> GetMatchIdsForExisting(int[] restrictToMatchIndexes)
            {
                HashSet<int> restrictToMatchIds = null;

                if (restrictToMatchIndexes != null)
                {
                    bool needToConvert = false;

                    // Optimization:
                    // as there are usually thousands of Trx entries loaded fully, it runs a condition "if restrictToMatchIndexes includes all indexes.".

                    // first check this cheap condition.
                    if (restrictToMatchIndexes.Length >= _matches.Length)
                    {
                        // this compare is 10+ times slow, than comparing array length.
                        var hs = new HashSet<int>(restrictToMatchIndexes);
                        // The set removes duplicates, so for example {0, 1, 1, 2} against three
                        // matches still counts as covering every match.
                        if (hs.Count == _matches.Length)
                        {
                            // needToConvert is true only when every index is covered, and then no
                            // id set is built.
                            needToConvert = true;
                            for (var p = 0; p < _matches.Length; p++)
                            {
                                if (!hs.Contains(p))
                                {
                                    needToConvert = false;
                                    break;
                                }
                            }
                        }
                    }

                    // if restrictToMatchIndexes includes some subset of condition, then only find MatchId in other array.
                    if (!needToConvert)
                    {
                        restrictToMatchIds = new HashSet<int>();
                        foreach (var matchIndex in restrictToMatchIndexes)
                        {
                            // Match indexes are turned into MatchIds, because trx entries refer to
                            // matches by id.
                            restrictToMatchIds.Add(GetMatchByIndex(matchIndex).MatchId);
                        }
                    }
                }
                return restrictToMatchIds;
            }

            private static Dictionary<Tuple<int, int, int>, int> LoadTrxIdToIndex(Trx[] trxs)
            {
                var trxIdToIndex = new Dictionary<Tuple<int, int, int>, int>(trxs.Length);
                for (var p = 0; p < trxs.Length; p++)
                {
                    var trx = trxs[p];
                    // A trx is identified by the combination of MatchId, CallNumber and Id. A
                    // duplicate combination makes Add throw.
                    var trxId = Tuple.Create(trx.MatchId, trx.CallNumber, trx.Id);
                    trxIdToIndex.Add(trxId, p);
                }

                return trxIdToIndex;
            }

            private static Dictionary<string, HashSet<int>> LoadTrxTrxTypeToIndexes(Trx[] trxs)
            {
                // Trx types are compared ordinally, so differences in case give separate groups.
                var trxTrxTypeToIndexes = new Dictionary<string, HashSet<int>>(StringComparer.Ordinal);
                for (var p = 0; p < trxs.Length; p++)
                {
                    var trxType = trxs[p].TrxType;
                    HashSet<int> indexes;
                    if (!trxTrxTypeToIndexes.TryGetValue(trxType, out indexes))
                    {
                        indexes = new HashSet<int>();
                        trxTrxTypeToIndexes.Add(trxType, indexes);
                    }

                    indexes.Add(p);
                }

                return trxTrxTypeToIndexes;
            }

            /// <summary>
            /// This method is very similar to LoadTrxsFromExisting.
            /// </summary>
            public int[] LoadTrxCricketsFromExisting(int[] restrictToMatchIndexes, ReportBreakdownConditionParsed condition, int[] restrictToTrxCricketIndexes)
            {
                // Unlike the trx variant, every given match index is converted to an id, even when
                // all matches are selected.
                HashSet<int> restrictToMatchIds = null;
                if (restrictToMatchIndexes != null)
                {
                    // resolve MatchIds for each matchIndex, as _trxCrickets includes only matchIds (not Match instance)
                    restrictToMatchIds = new HashSet<int>();
                    foreach (var matchIndex in restrictToMatchIndexes)
                    {
                        restrictToMatchIds.Add(GetMatchByIndex(matchIndex).MatchId);
                    }
                }

                // This stays null, so the name table is created whenever a condition exists.
                int[] trxCricketIndexesFromCondition = null;
                StoreLevelNameTable nameTable = null;
                if ((condition != null) && (trxCricketIndexesFromCondition == null))
                {
                    nameTable = StoreLevelNameTable.CreateForStore(ReportBreakdownType.TrxCricket, this, null, StoreLevelNameTableCacheMode.WithinItem);
                }

                restrictToTrxCricketIndexes = ReportResolver.CombineIndexArrays(restrictToTrxCricketIndexes, trxCricketIndexesFromCondition);

                int count;
                if (restrictToTrxCricketIndexes == null)
                {
                    count = _trxCrickets.Length;
                }
                else
                {
                    count = restrictToTrxCricketIndexes.Length;
                }

                int[] resultTrxCricketIndexes = null;

                var resultCount = 0;
                for (var ownLoopIndex = 0; ownLoopIndex < count; ownLoopIndex++)
                {
                    int ownTrxCricketIndex;
                    if (restrictToTrxCricketIndexes == null)
                    {
                        ownTrxCricketIndex = ownLoopIndex;
                    }
                    else
                    {
                        ownTrxCricketIndex = restrictToTrxCricketIndexes[ownLoopIndex];
                    }

                    var flag = true;

                    // resolve Match entities from existing entities, considering filters
                    if (flag && (restrictToMatchIds != null))
                    {
                        if (!restrictToMatchIds.Contains(_trxCrickets[ownTrxCricketIndex].MatchId)) // this evaluate whether this match meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag && (nameTable != null))
                    {
                        nameTable.ItemIndex = ownTrxCricketIndex;
                        if (!condition.IsMatch(nameTable)) // this evaluate whether this trx meets condition or not.
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        if (resultTrxCricketIndexes == null)
                        {
                            // Starts with up to 32 slots and doubles with an overflow check. There
                            // is no dynamic index step here.
                            resultTrxCricketIndexes = new int[Math.Min(32, count)];
                        }
                        else if (resultTrxCricketIndexes.Length <= resultCount)
                        {
                            Array.Resize(ref resultTrxCricketIndexes, checked(2 * resultCount));
                        }

                        resultTrxCricketIndexes[resultCount] = ownTrxCricketIndex;

                        resultCount++;
                    }
                }

                Array.Resize(ref resultTrxCricketIndexes, resultCount);

                return resultTrxCricketIndexes;
            }

            private static Dictionary<Tuple<int, int, int, int>, int> LoadTrxCricketIdToIndex(TrxCricket[] trxCrickets)
            {
                var trxCricketIdToIndex = new Dictionary<Tuple<int, int, int, int>, int>(trxCrickets.Length);
                for (var p = 0; p < trxCrickets.Length; p++)
                {
                    var trxCricket = trxCrickets[p];
                    // A cricket entry is identified by MatchId, TeamBattingId, InningId and Id. A
                    // repeated key makes Add throw.
                    var trxCricketId = Tuple.Create(trxCricket.MatchId, trxCricket.TeamBattingId, trxCricket.InningId, trxCricket.Id);
                    trxCricketIdToIndex.Add(trxCricketId, p);
                }

                return trxCricketIdToIndex;
            }

            /// <summary>
            /// Loading SCType entities from data source.
            /// </summary>
            public int[] LoadSCTypesFromDataSource(IReportResolverDataSource dataSource, ReportBreakdownConditionParsed condition, ReportResolver.EnvironmentNameTable environmentNameTable, bool loadSCTypeImages)
            {
                var oldSCTypesCount = _scTypes.Length;

                bool isSignOnly;
                bool isConditionTrue;

                // The data source gets the condition and reports through isConditionTrue whether
                // it already applied it in full. When it did, the filtering below is skipped.
                // isSignOnly is returned but not used here.
                var newEntities = dataSource.LoadSCTypes(_scTypeFieldIndexes, null, condition, environmentNameTable, out isSignOnly, out isConditionTrue);

                // Unlike the other entity loaders, the result holds only the indexes of the
                // entities returned by this call, including ones already stored.
                var scTypeIndexes = new int[newEntities.Length];

                var count = 0;
                if (newEntities.Length > 0)
                {
                    Array.Resize(ref _scTypes, oldSCTypesCount + newEntities.Length);

                    // add newly constructed entities to list at the end of previous entities
                    var index = oldSCTypesCount;
                    for (var p = 0; p < newEntities.Length; p++)
                    {
                        var scTypeId = newEntities[p].TypeId;

                        int outIndex;
                        // An existing id reuses its stored index, so scTypeIndexes can refer to
                        // older entries while _scTypes grows only by new ones.
                        if (!_scTypeIdToIndex.TryGetValue(scTypeId, out outIndex))
                        {
                            _scTypes[index] = newEntities[p];
                            outIndex = index;
                            index++;

                            _scTypeIdToIndex.Add(scTypeId, outIndex);
                        }

                        scTypeIndexes[count] = outIndex;
                        count++;
                    }

                    // Trimmed to the slots actually filled, since duplicates did not consume
                    // space.
                    Array.Resize(ref _scTypes, index);
                }

                // resolve image storedFileIds of newly added _scTypes
                if (_scTypes.Length > oldSCTypesCount)
                {
                    // referenced image storedFileIds
                    if (loadSCTypeImages)
                    {
                        for (var p = oldSCTypesCount; p < _scTypes.Length; p++)
                        {
                            var imageStoredFileId = _scTypes[p].Image;
                            // Image ids are taken directly from the entity, unlike series and
                            // clubs, which look them up through stored-file descriptions.
                            if (imageStoredFileId != FP.UnknownId)
                            {
                                _referencedStoredFileIds.Add(imageStoredFileId);
                            }
                        }
                    }
                }

                int[] resultIndexes;
                if ((condition == null) || isConditionTrue)
                {
                    resultIndexes = scTypeIndexes;
                }
                else
                {
                    // ItemIndex is the position p in scTypeIndexes, not the store index. This
                    // array is not an identity sequence, so the table maps each position to its
                    // index.
                    var nameTable = ReportResolver.StoreLevelNameTable.CreateForStore(ReportBreakdownType.SCType, this, scTypeIndexes, ReportResolver.StoreLevelNameTableCacheMode.WithinItem);

                    resultIndexes = new int[scTypeIndexes.Length];

                    count = 0;
                    for (var p = 0; p < scTypeIndexes.Length; p++)
                    {
                        var index = scTypeIndexes[p];

                        var flag = true;
                        if (flag)
                        {
                            nameTable.ItemIndex = p;
                            flag = condition.IsMatch(nameTable);
                        }

                        if (flag)
                        {
                            resultIndexes[count] = index;
                            count++;
                        }
                    }

                    Array.Resize(ref resultIndexes, count);
                }

                return resultIndexes;
            }
        }

        #endregion
    }
}

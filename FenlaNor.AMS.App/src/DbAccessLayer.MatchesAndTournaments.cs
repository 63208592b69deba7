using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        #region Public Data Accessors

        #region Venue

        /// <summary>
        /// Retrieves a set of venues by their venueIds.
	    /// </summary>
        /// <param name="venueIds">The venueIds.</param>
        /// <returns> An arry of 0..m <see cref="Venue"/>s.</returns>
        public Venue[] GetVenuesByVenueIds(ICollection<int> venueIds)
        {
            Predicate<Venue> matcher = null;
            if (venueIds != null)
            {
                // An empty collection means no ids are wanted, so it returns at once without
                // reading the table. This is different from null, which means every venue.
                if (venueIds.Count == 0)
                {
                    return new Venue[0];
                }

                // A caller's set is reused as it is, and any other collection is copied into a
                // HashSet. Either way, each Contains lookup per row is constant time instead of a
                // linear scan.
                ISet<int> venueIdsSet = venueIds as ISet<int>;
                if (venueIdsSet == null)
                    venueIdsSet = new HashSet<int>(venueIds);

                // With a null matcher, the store returns every row of the table.
                matcher = venue => venueIdsSet.Contains(venue.VenueId);
            }

            // Get the venues based on the given venue ids
            Venue[] venues = _db.GetItems<Venue>(
                                    (int)DbTable.Venue,
                                    Venue.Create,
                                    matcher);

            return venues;
        }

        /// <summary>
        /// Retrieves a set of venues by their venueIds.
	    /// </summary>
        /// <param name="venueIds">The venueIds.</param>
        /// <param name="activeOnly">true to only retrieve active records.</param>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the venues by.</param>
        /// <returns> An arry of 0..m <see cref="Venue"/>s.</returns>
        public Venue[] GetVenuesByVenueIds(ICollection<int> venueIds, bool activeOnly, IEnumerable<VenueFieldIndex> orderByFieldIndexes)
        {
            // Unlike the one-argument overload, an empty collection reaches the store and matches
            // no rows. Null matches every venue.
            HashSet<int> venueIdsHashSet = venueIds == null ? null : new HashSet<int>(venueIds);

            var venues = _db.GetItems<Venue>(
                                    (int)DbTable.Venue,
                                    Venue.Create,
                                    x =>
                                    ((venueIds == null || venueIdsHashSet.Contains(x.VenueId)) &&
                                     (!activeOnly || x.ActiveFlag)));

            // The records are sorted by their RecordData fields in the order given. Each enum
            // value is cast to its int field index.
            return OrderByHelper.OrderBy(venues, item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        #endregion

        #region Official

        /// <summary>
        /// Retrieves a set of officials by their officialIds.
	    /// </summary>
        /// <param name="officialIds">The officialIds.</param>
        /// <param name="activeOnly">true to only retrieve active records.</param>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the officials by.</param>
        /// <returns> An arry of 0..m <see cref="Official"/>s.</returns>
        public Official[] GetOfficials(ICollection<int> officialIds, bool activeOnly, IEnumerable<OfficialFieldIndex> orderByFieldIndexes)
        {
            // An empty collection matches no officials, while null matches every official.
            HashSet<int> officialIdsHashSet = officialIds == null ? null : new HashSet<int>(officialIds);

            var officials = _db.GetItems<Official>(
                                    (int)DbTable.Official,
                                    Official.Create,
                                    x => 
                                    ((officialIds == null || officialIdsHashSet.Contains(x.OfficialId)) &&
                                     (!activeOnly || x.ActiveFlag)));

            return OrderByHelper.OrderBy(officials, item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        #endregion

        #region ClubReportLayout

        /// <summary>
        /// Retrieves a set of records from the ReportLayoutAssessmentLayout table by their assessmentIds's.
	    /// </summary>
        /// <param name="assessmentLayoutIds">The assessmentLayoutIds.</param>
        /// <returns> An arry of 0..m <see cref="ReportLayoutAssessmentLayout"/>s.</returns>
        public ReportLayoutAssessmentLayout[] GetReportLayoutAssessmentLayoutByAssessmentIds(ICollection<int> assessmentLayoutIds)
        {
            Predicate<ReportLayoutAssessmentLayout> matcher = null;
            if (assessmentLayoutIds != null)
            {
                // An empty collection returns an empty array without reading the table. Null
                // returns every row.
                if (assessmentLayoutIds.Count == 0)
                {
                    return new ReportLayoutAssessmentLayout[0];
                }

                ISet<int> assessmentLayoutIdsSet = assessmentLayoutIds as ISet<int>;
                if (assessmentLayoutIdsSet == null)
                    assessmentLayoutIdsSet = new HashSet<int>(assessmentLayoutIds);

                matcher = x => assessmentLayoutIdsSet.Contains(x.AssessmentLayoutId);
            }

            // Get the records based on the given assessment layout ids
            ReportLayoutAssessmentLayout[] officials = _db.GetItems<ReportLayoutAssessmentLayout>(
                                    (int)DbTable.ReportLayoutAssessmentLayout,
                                    ReportLayoutAssessmentLayout.Create,
                                    matcher);

            return officials;
        }

        #endregion

        #region EventCricket

        /// <summary>
        /// Retrieves a set of eventCrickets by their event type.
	    /// </summary>
        /// <param name="eventType">The (wanted) eventCricket type. May be -1 to indicate all event types.</param>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the eventCrickets by.</param>
        /// <returns> An arry of 0..m <see cref="EventCricket"/>s.</returns>
        public EventCricket[] GetEventCrickets(EventCricketType eventType, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes)
        {
            var eventcrickets = _db.GetItems<EventCricket>(
                                            (int)DbTable.EventCricket,
                                            EventCricket.Create,
                                            x =>
                                            (x.EventType == eventType || (int)eventType == -1));

            return OrderByHelper.OrderBy(eventcrickets, item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        #endregion

        #region Match

        /// <summary>
        /// Retrieves a list of all available matches.
        /// </summary>
        /// <returns>A list of all availabale matches.</returns>
        public Match[] GetMatches()
        {
            // Null for both arguments means every match, in the store's own order.
            return GetMatches(null, null);
        }

        /// <summary>
        /// Retrieves a list of matches filtered by the value of 
        /// certain properties. 
        /// </summary>
        /// <param name="fieldIndexes">The fieldIndexes (not used).</param>
        /// <param name="callType">The matches call type.</param>
        /// <param name="clubId">The matches club id.</param>
        /// <param name="playerId">The matches teams player id.</param>
        /// <param name="officialId">The matches officialId.</param>
        /// <param name="gaPersonId">The matches gaPersonId.</param>
        /// <param name="seriesIds">The matches restricted to series or null.</param>
        /// <param name="restrictMatchIds">The matches restricted to be any of the given matchids or null.</param>
        /// <returns>An array of matches. Possibly empty.</returns>
        public Match[] GetMatches(MatchFieldIndex[] fieldIndexes, 
                                  string callType, 
                                  int clubId, 
                                  int playerId, 
                                  int officialId, 
                                  int gaPersonId,
                                  int[] seriesIds,
                                  int[] restrictMatchIds)
        {
            // Every match is loaded first and then narrowed in memory, one filter after another.
            // fieldIndexes is never read.
            Match[] matches = GetMatches();

            if (!string.IsNullOrEmpty(callType))
            {
                matches = matches.Where(x => x.CallType == callType).ToArray();
            }

            // A -1 anywhere in seriesIds turns the series filter off, so { -1, 5 } keeps every
            // series. A null array also keeps every series.
            if (seriesIds != null && !seriesIds.Contains(-1))
            {
                matches = matches.Where(x => seriesIds.Contains(x.SeriesId)).ToArray();
            }

            // A non-null but empty restrictMatchIds keeps no matches, while null keeps them all.
            if (restrictMatchIds != null)
            {
                matches = matches.Where(x => restrictMatchIds.Contains(x.MatchId)).ToArray();
            }
            
            // Ids of zero or below, and the value 28, skip the club filter and keep matches for
            // every club.
            if (clubId > 0 && clubId != FP.UnknownId)
            {
                matches = matches.Where(x => x.GetTeamIds().Contains(clubId)).ToArray();
            }
            
            // As with the club filter, a playerId of zero or below, or 28, leaves the player
            // filter off.
            if (playerId > 0 && playerId != FP.UnknownId)
            {
                // The player filter reads every match-player row and keeps the match ids for this
                // player. A match with no row for the player is dropped, even if that player is in
                // one of its teams.
                var matchIds = MatchPlayerOrm.FindAll(new DALOrm(this), null, null, null, -1).Where(x => x.PlayerId == playerId).Select(x => x.MatchId).ToList();

                matches = matches.Where(x => matchIds.Contains(x.MatchId)).ToArray();
            }
            
            // A gaPersonId of zero or below, or 28, turns the reviewer and citing commissioner
            // filter off.
            bool filterGaPerson = gaPersonId > 0 && gaPersonId != FP.UnknownId;
            
            bool filterOfficial = officialId > 0 && officialId != FP.UnknownId;
            
            // When both person filters are on, they are joined with OR, not AND. A match is kept
            // if the official officiated it or if the person is either reviewer or either citing
            // commissioner.
            if (filterOfficial && filterGaPerson)
            {
                matches = matches.Where(x => x.GetAllOfficialIds().Contains(officialId) || x.ReviewerId == gaPersonId || x.Reviewer2Id == gaPersonId || x.CitingCommissioner1Id == gaPersonId || x.CitingCommissioner2Id == gaPersonId).ToArray();
            }
            else if (filterOfficial)
            {
                matches = matches.Where(x => x.GetAllOfficialIds().Contains(officialId)).ToArray();
            }
            else if (filterGaPerson)
            {
                matches = matches.Where(x => x.ReviewerId == gaPersonId || x.Reviewer2Id == gaPersonId || x.CitingCommissioner1Id == gaPersonId || x.CitingCommissioner2Id == gaPersonId).ToArray();
            }

            return matches;
        }

        /// <summary>
        /// Returns the ids of the matches that pass all three filters. The filters are ANDed
        /// together, and each one is skipped when its argument means "any".
        /// </summary>
        public int[] GetMatchIdsWithAccess(ICollection<int> seriesIds, ICollection<int> matchIds, DateTime fromMatchDate)
        {
            Match[] matches = GetMatches();

            // A -1 anywhere in seriesIds turns the series filter off, and so does null.
            if (seriesIds != null && !seriesIds.Contains(-1))
            {
                matches = matches.Where(x => seriesIds.Contains(x.SeriesId)).ToArray();
            }

            // FP.UnknownDate means no lower date bound. Otherwise a match is kept when its date is
            // on or after fromMatchDate, with the bound inclusive.
            if (fromMatchDate != FP.UnknownDate)
            {
                matches = matches.Where(x => x.GetMatchDate(false) >= fromMatchDate).ToArray();
            }

            // An empty matchIds collection keeps no ids, while null keeps them all.
            if (matchIds != null)
            {
                matches = matches.Where(x => matchIds.Contains(x.MatchId)).ToArray();
            }

            return matches.Select(x => x.MatchId).ToArray();
        }

        /// <summary>
        /// Retrieves a set of matches by it's matchIds.
	    /// </summary>
        /// <param name="matchIds">The matchIs.</param>
        /// <returns> An arry of 0..m <see cref="Match"/>s.</returns>
        public Match[] GetMatches(ICollection<int> matchIds)
        {
            return GetMatches(matchIds, null);
        }

        /// <summary>
        /// Retrieves a list of matches.
        /// </summary>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the matches by.</param>
        /// <returns>A list of all availabale matches.</returns>
        public Match[] GetMatches(IEnumerable<MatchFieldIndex> orderByFieldIndexes)
        {
            return GetMatches(null, orderByFieldIndexes);
        }

        /// <summary>
        /// Retrieves a set of matches by it's matchIds.
	    /// </summary>
        /// <param name="matchIds">The matchIs.</param>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the matches by.</param>
        /// <returns> An arry of 0..m <see cref="Match"/>s.</returns>
        public Match[] GetMatches(ICollection<int> matchIds, IEnumerable<MatchFieldIndex> orderByFieldIndexes)
        {
            Predicate<Match> matcher = null;
            if (matchIds != null)
            {
                // An empty collection returns an empty array before the table is read. Null
                // returns every match.
                if (matchIds.Count == 0)
                {
                    return new Match[0];
                }

                // A caller's set is used directly, and any other collection is copied into a
                // HashSet so lookups are constant time.
                ISet<int> matchIdsSet = matchIds as ISet<int>;
                if (matchIdsSet == null)
                    matchIdsSet = new HashSet<int>(matchIds);

                matcher = match => matchIdsSet.Contains(match.MatchId);
            }

            // Get the matches based on given matchLIds
            var matches = _db.GetItems<Match>((int)DbTable.Match, Match.Create, matcher);

            return OrderByHelper.OrderBy(matches, item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        /// <summary>
        /// Finds a match by its matchId.
        /// </summary>
        /// <param name="matchId">The match's matchId.</param>
        /// <returns>A match or <code>null</code>.</returns>
        public Match FindMatch(int matchId)
        {
            // The store looks up the match by its primary key.
            return _db.FindItem<Match>(
                        (int)DbTable.Match,
                        Match.Create,
                        matchId);
        }

        #endregion

        #region TournamentTypes

        /// <summary>
        /// Retrieves a set of tournament types.
        /// </summary>
        /// <returns> An arry of 0..m <see cref="TournamentType"/>s.</returns>
        public TournamentType[] GetTournamentTypes()
        {
            return _db.GetItems<TournamentType>(
                                    (int)DbTable.TournamentType,
                                    TournamentType.Create,
                                    null);
        }

        /// <summary>
        /// Finds a TournamentType by it's tournamentTypeId
        /// </summary>
        public TournamentType FindTournamentType(int tournamentTypeId)
        {
            return _db.FindItem<TournamentType>(
                                    (int)DbTable.TournamentType,
                                    TournamentType.Create,
                                    tournamentTypeId);
        }

        #endregion

        #region Tournaments

        /// <summary>
        /// Retrieves a list of all tournaments
        /// </summary>
        /// <returns>A complete list of all tournaments</returns>
        public Tournament[] GetTournaments()
        {
            return _db.GetItems<Tournament>(
                                (int)DbTable.Tournament,
                                Tournament.Create,
                                null);
        }
        
        /// <summary>
        /// Retrieves a set of tournaments by their tournamentIds.
        /// </summary>
        /// <param name="tournamentIds">The tournamentIds.</param>
        /// <param name="orderByFieldIndexes">The fieldIndexes to sequentially order the tournaments by.</param>
        /// <returns> An arry of 0..m <see cref="Tournament"/>s.</returns>
        public Tournament[] GetTournaments(ICollection<int> tournamentIds, IEnumerable<TournamentFieldIndex> orderByFieldIndexes)
        {
            // The ids are filtered first, and only the matching tournaments are sorted.
            var tournaments = this.GetTournaments(tournamentIds);

            return OrderByHelper.OrderBy(tournaments, item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        /// <summary>
        /// Retrieves a set of tournaments by their tournamentIds.
        /// </summary>
        /// <param name="tournamentIds">The tournamentIds.</param>
        /// <returns> An arry of 0..m <see cref="Tournament"/>s.</returns>
        public Tournament[] GetTournaments(ICollection<int> tournamentIds)
        {
            return GetItemsByPrimaryKeyIds(
                                tournamentIds,
                                (int)DbTable.Tournament,
                                Tournament.Create,
                                x => x.TournamentId);
        }

        /// <summary>
        /// Retrieves a set of tournaments by their tournamentIds.
        /// </summary>
        /// <param name="fieldIndexes">The fields to restrict the query to.</param>
        /// <param name="genders">The genders to restrict the query to. (Null means any gender.)</param>
        /// <param name="tournamentIds">The tournamentIds.</param>
        /// <returns> An arry of 0..m <see cref="Tournament"/>s.</returns>
        public Tournament[] GetTournamentsByGendersTournamentIds(TournamentFieldIndex[] fieldIndexes, int[] genders, ICollection<int> tournamentIds)
        {
            var tournaments = GetItemsByPrimaryKeyIds(
                                tournamentIds,
                                (int)DbTable.Tournament,
                                Tournament.Create,
                                x => x.TournamentId);

            if (genders != null)
            {
                // The gender filter applies only when exactly one gender is given. With two or
                // more genders, or an unrecognized single value, every tournament is returned, as
                // if null had been passed.
                if (genders.Length == 1)
                {
                    switch (genders[0])
                    {
                        // Gender code 1 keeps only tournaments flagged for male players.
                        case 1: // Male only
                            tournaments = tournaments.Where(x => x.GenderMales).ToArray();
                            break;
                        // Gender code 2 keeps only tournaments flagged for female players.
                        case 2: // Female only
                            tournaments = tournaments.Where(x => x.GenderFemales).ToArray();
                            break;
                    }
                }
            }

            return tournaments;
        }
        
        /// <summary>
        /// Finds the exact <b>Tournamnet</b>
        /// for the given <b>tournmanentId</b>.
        /// </summary>
        /// <param name="tournamentId">The tournamentId to search for.</param>
        /// <returns>Returns the <b>Tournament</b> object for the given tournamentId  if found otherwise returns null.</returns>
        public Tournament FindTournament(int tournamentId)
        {
            return _db.FindItem<Tournament>(
                                    (int)DbTable.Tournament,
                                    Tournament.Create,
                                    tournamentId);
        }
        

        /// <summary>
        /// Gets a List of Tournaments based on the Given condition.
        /// </summary>
        /// <param name="matchString">The string to match with the name of the tournament.</param>
        /// <param name="tournamentTypeId">The Id of the tournament type.</param>
        /// <param name="startDate">The Start Date /Date to search for.</param>
        /// <param name="endDate">The End Date /Date to search for.</param>
        /// <returns>List of Tournaments based on the give condition.</returns>
        public Tournament[] GetTournamentList(String matchString,
                                              int tournamentTypeId,
                                              DateTime startDate,
                                              DateTime endDate)
        {
            // The results are sorted by start date after filtering. The default OrderBy is stable,
            // so tournaments with the same start date keep the order the store returned them in.
            return _db.GetItems<Tournament>(
                                        (int)DbTable.Tournament,
                                        Tournament.Create,
                                        item => ApplyTournamentCondition(matchString,
                                                                         tournamentTypeId,
                                                                         startDate,
                                                                         endDate,
                                                                         item))
                        .OrderBy(x => x.DateStart)
                        .ToArray();
        }

        /// <summary>
        /// Applies the Filter conditions to the Given Tournaments.
        /// </summary>
        /// <param name="matchString">The string to match with the name of the tournament.</param>  
        /// <param name="tournamentTypeId">The Id of the tournament type.</param>
        /// <param name="startDate">The Start Date /Date to search for.</param>
        /// <param name="endDate">The End Date /Date to search for.</param>
        /// <param name="tournament">The Tournament to search in.</param>
        /// <returns>Returns true if the tournament matches the condition</returns>
        private static bool ApplyTournamentCondition(String matchString,
                                                     int tournamentTypeId,                                                     
                                                     DateTime startDate,
                                                     DateTime endDate,
                                                     Tournament tournament)
        {
            // The conditions are ANDed. Any argument equal to its "unknown" value, or an empty
            // matchString, adds no condition.
            bool conditionMet = true;

            if (false == string.IsNullOrEmpty(matchString))
            {
                // The name test is ordinal and case-sensitive, so "cup" does not match "Cup".
                conditionMet = conditionMet && (tournament.Name.Contains(matchString));
            }

            if (startDate != FP.UnknownDate)
            {
                conditionMet = conditionMet && (tournament.DateStart >= startDate);
            }

            if (endDate != FP.UnknownDate)
            {
                // A tournament passes this test when its end date is on or before endDate, not
                // after it.
                conditionMet = conditionMet && (tournament.DateEnd <= endDate);
            }

            //TournamentTypeId check
            if (tournamentTypeId != FP.UnknownId)
            {
                // A tournament passes only when its type id is equal to tournamentTypeId. For
                // example, with tournamentTypeId 3, type 3 passes and type 7 does not.
                conditionMet = conditionMet && (tournament.TournamentTypeId == tournamentTypeId);
            }

            return conditionMet;
        }

        #endregion

        #region Regions

        /// <summary>
        /// Retrieves a set of regions.
        /// </summary>
        /// <returns> An arry of 0..m <see cref="Region"/>s.</returns>
        public Region[] GetRegions()
        {
            return _db.GetItems<Region>(
                            (int)DbTable.Region,
                            Region.Create,
                            null);
        }

        /// <summary>
        /// Gets the <b>Region</b>
        /// </summary>
        public Region GetRegion(int regionId)
        {
            return _db.FindItem<Region>(
                        (int)DbTable.Region,
                        Region.Create,
                        regionId);
        }

        #endregion

        #region Person

        /// <summary>
        /// Retrieves a set of persons set between a newPerson id's range.
        /// </summary>
        /// <returns>An array of 0..m persons.</returns>
        public Person[] GetPersonsWithinNewPersonIdRange()
        {
            // Only persons whose id is below _maxIDValue are kept. The bound is strict, so an id
            // equal to _maxIDValue is left out.
            return _db.GetItems<Person>((int)DbTable.Person
                                        , Person.Create
                                        , item => item.PersonId < _maxIDValue);
        }
        
        /// <summary>
        /// Returnss all the records from person Table that should be inserted or updated in the local device.
        /// </summary>
        public Person[] GetPersonsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            List<Person> persons = new List<Person>();
            // All persons are loaded, and each one is tested against the user and the last sync
            // date.
            var personList = GetPersons();

            foreach (var person in personList)
            {
                // Whether a person is included is decided only by IsForInsertUpdate. The person's
                // last update time and the id of whoever last updated it are passed along with the
                // user and sync date.
                if (IsForInsertUpdate(userId, person.PersonId, lastSyncDate, person.LastUpdated, person.LastUpdatorId))
                {
                    persons.Add(person);
                }
            }
            // The persons keep the order the store returned them in.
            return persons.ToArray();
        }

        /// <summary>
        /// Retrieves a list of persons.
        /// </summary>
        /// <returns>A array of 0..m persons.</returns>
        public Person[] GetPersons()
        {
            return _db.GetItems<Person>( (int)DbTable.Person, Person.Create, null);
        }
                
        #endregion
        #endregion
    }
}

/*
 * Declares a query contract that returns arrays of rows for playlists, stats summaries, cricket
 * events, matches, players, clubs, venues, officials, seasons, codes, series, rounds, Trx rows,
 * stat types and pitch items. It extends ISupportIOrm, so implementers expose an Orm, and
 * IDisposable, so callers should dispose it after use. Many queries take an array of field-index
 * values and a collection of int ids. Their overloads add an activeOnly flag and field indexes to
 * order by.
 */
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData
{
    public interface IGADataAccess : ISupportIOrm, IDisposable
    {
        #region Playlist

        /// <summary>
        /// Unlike the overload below, this takes no EventRefXml; both cap rows with maxRowCount and
        /// share the video and Trx parameters.
        /// </summary>
        PlaylistRow[] GetCricketPlaylistRowsFromSelection(int maxRowCount,
            TacticalVideoParams tacticalVideoParams, IPlaylistFromTrx playlistFromTrx);

        PlaylistRow[] GetPlaylistRowsFromSelection(EventRefXml eventRef, int maxRowCount,
            TacticalVideoParams tacticalVideoParams, IPlaylistFromTrx playlistFromTrx);

        #endregion

        #region GASTATS

        SummarySecs[] GetSummarySecs(SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds);

        /// <summary>
        /// Adds a collection of SummarySecsType values to the field indexes and match ids of the
        /// first overload.
        /// </summary>
        SummarySecs[] GetSummarySecs(SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds,
            ICollection<SummarySecsType> summarySecsTypes);

        #endregion

        #region EVENTSS

        EventCricket[] GetEventCrickets(EventCricketType eventType,
            IEnumerable<EventCricketFieldIndex> orderByFieldIndexes);

        #endregion

        #region MATCHES

        Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds);

        Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds,
            IEnumerable<MatchFieldIndex> orderByFieldIndexes);

        /// <summary>
        /// Takes one string call type, four single int ids and two int arrays, rather than a
        /// collection of match ids.
        /// </summary>
        Match[] GetMatches(MatchFieldIndex[] fieldIndexes, string callType,
            int clubId, int playerId, int officialId, int gaPersonId, int[] seriesIds, int[] restrictMatchIds);

        /// <summary>
        /// Returns match ids only, not Match rows, and takes a DateTime alongside the series and
        /// match id collections.
        /// </summary>
        int[] GetMatchIdsWithAccess(ICollection<int> seriesIds, ICollection<int> matchIds, DateTime fromMatchDate);

        #endregion

        #region MATCHVIDEOS

        MatchVideo[] GetMatchVideos(MatchVideoFieldIndex[] fieldIndexes, ICollection<int> matchIds);

        #endregion

        #region MATCHPLAYERS

        /// <summary>
        /// The parameter is named matchId but takes a collection of ints.
        /// </summary>
        MatchPlayer[] GetMatchPlayers(MatchPlayerFieldIndex[] fieldIndexes, ICollection<int> matchId);

        #endregion

        #region PLAYERS

        Player[] GetPlayers(PlayerFieldIndex[] fieldIndexes, ICollection<int> playerIds);

        #endregion

        #region STATSSUMMARYCRICKET

        /// <summary>
        /// Takes four arrays; the one-argument overload below takes match ids alone.
        /// </summary>
        StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds, int[] teamIds, int[] playerIds,
            StatsSummaryCricketType[] playerTypes);

        StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds);

        #endregion

        #region CLUBS

        Club[] GetClubsByClubIds(ClubFieldIndex[] fieldIndexes, ICollection<int> clubIds);

        #endregion

        #region VENUES

        Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds);

        Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds, bool activeOnly,
            IEnumerable<VenueFieldIndex> orderByFieldIndexes);

        #endregion

        #region OFFICIALS

        Official[] GetOfficials(OfficialFieldIndex[] fieldIndexes, ICollection<int> officialIds, bool activeOnly,
            IEnumerable<OfficialFieldIndex> orderByFieldIndexes);

        #endregion

        #region SEASON

        Season[] GetSeasonsBySeasonIds(SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds);

        Season[] GetSeasonsBySeasonIds(SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds,
            bool activeOnly,
            IEnumerable<SeasonFieldIndex> orderByFieldIndexes);

        #endregion

        #region GACODES

        /// <summary>
        /// The overload below is the same apart from having no codeIds collection.
        /// </summary>
        GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId, ICollection<int> codeIds,
            bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes);

        GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId,
            bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes);

        #endregion

        #region SERIESS

        /// <summary>
        /// The two-argument overload below drops the activeOnly flag and the ordering.
        /// </summary>
        Series[] GetSeriessBySeriesIds(SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds,
            bool activeOnly, IEnumerable<SeriesFieldIndex> orderByFieldIndexes);

        Series[] GetSeriessBySeriesIds(SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds);

        #endregion

        #region ROUNDS

        Round[] GetRoundsByRoundIds(RoundFieldIndex[] fieldIndexes, ICollection<int> roundIds);

        #endregion

        #region TRXS

        Trx[] GetTrxs(TrxFieldIndex[] fieldIndexes, ICollection<int> matchIds);

        #endregion

        #region STATTYPES

        /// <summary>
        /// Both stat type lookups return IList rather than an array, keyed either by a stat level
        /// id or by string stat type names.
        /// </summary>
        IList<StatType> GetStatTypes(StatTypeFieldIndex[] fieldIndexes, EventRefKnownStatLevelId statLevelId);

        IList<StatType> GetStatTypes(StatTypeFieldIndex[] fieldIndexes, ICollection<string> statTypes);

        #endregion

        #region PITCHITEMS

        PitchItem[] GetPitchItemsByPitchIds(PitchItemFieldIndex[] fieldIndexes, ICollection<int> pitchIds);

        #endregion
    }
}

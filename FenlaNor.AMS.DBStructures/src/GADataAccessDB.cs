/*
 * Loads game-analysis records such as matches, players, venues, officials, stat types,
 * transactions and playlist rows. Each request's ids and flags become a SQL condition built with a
 * SqlBuilder, which is handed to the matching Orm class's FindAll or to a DB helper. Every query
 * first resolves the database through GetGameAnalysisDB, which returns either the instance given
 * to the constructor or one created lazily from a factory and cached. Many id filters treat a null
 * collection as no restriction and an empty one as an immediate empty result. Conditions get an
 * AND prefix only after a first condition has been written. Dispose releases the database only
 * when this object created it through the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using DalneTor.Core;


namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Holds at most one DBDatabase at a time; which constructor ran decides whether this object
    /// owns it.
    /// </summary>
    public sealed class GADataAccessDB : IGADataAccess, ISupportIOrm, IDisposable
    {
        /// <summary>
        /// True only when built from a factory; it marks the database as owned here, so Dispose
        /// disposes it and GetGameAnalysisDB may create it again.
        /// </summary>
        private readonly bool _dbGAIsLocal;
        /// <summary>
        /// Factory that GetGameAnalysisDB calls whenever _dbGA is null and the database is owned;
        /// it stays unset for the borrowed-database constructor.
        /// </summary>
        private Func<DBDatabase> _getDBGA;
        /// <summary>
        /// Cached database; null before the factory's first call and again after Dispose.
        /// </summary>
        private DBDatabase _dbGA;

        /// <summary>
        /// Uses a database owned by the caller: it is never disposed here, and once Dispose clears
        /// it every query throws ObjectDisposedException.
        /// </summary>
        public GADataAccessDB(DBDatabase dbGA)
        {
            if (dbGA == null)
                throw new ArgumentNullException("dbGA");

            _dbGA = dbGA;
        }

        /// <summary>
        /// Defers opening the database until the first query, so constructing the object does no
        /// database work.
        /// </summary>
        public GADataAccessDB(Func<DBDatabase> getDBGA)
        {
            if (getDBGA == null)
                throw new ArgumentNullException("getDBGA");

            _dbGAIsLocal = true;
            _getDBGA = getDBGA;
        }

        /// <summary>
        /// Each read resolves the database through the lazy getter, so it can call the factory or
        /// throw ObjectDisposedException.
        /// </summary>
        public IOrm Orm { get { return GetGameAnalysisOrm(); } }

        private IOrm GetGameAnalysisOrm()
        {
            return GetGameAnalysisDB().Orm;
        }

        /// <summary>
        /// Every query passes through here. A factory-backed instance starts with _dbGA null, calls
        /// the factory once and caches the result, while a borrowed instance keeps _dbGA set until
        /// Dispose. Because Dispose nulls _dbGA, a factory-backed instance queried after Dispose
        /// calls the factory again instead of throwing.
        /// </summary>
        private DBDatabase GetGameAnalysisDB()
        {
            if (_dbGA == null)
            {
                if (_dbGAIsLocal)
                    _dbGA = _getDBGA();
                else
                    throw new ObjectDisposedException("GADataAccessDB");
            }
            return _dbGA;
        }
        
        public PlaylistRow[] GetCricketPlaylistRowsFromSelection(int maxRowCount, TacticalVideoParams tacticalVideoParams,
            IPlaylistFromTrx playlistFromTrx)
        {
            // The condition builder also returns the point-of-view stat level id through the out
            // variable, and the row query needs that id, so these two calls must stay in this
            // order.
            var whereClause = TrxCricketDB.BuildTrxCricketSqlConditionFromSelection(GetGameAnalysisDB(), tacticalVideoParams, out var pointofviewstatleveldid);
            return TrxCricketDB.GetCricketPlaylistRowsFromSelection(GetGameAnalysisDB(), pointofviewstatleveldid, maxRowCount, whereClause, playlistFromTrx);
        }

        /// <summary>
        /// Null venueIds selects every venue because the builder stays empty; an empty collection
        /// returns an empty array without touching the database.
        /// </summary>
        public Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds)
        {
            if (venueIds != null && venueIds.Count == 0)
                return new Venue[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (venueIds != null)
            {
                sb.AppendNameIn(VenueFieldIndex.fldVenue, venueIds);
            }

            return VenueOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        public Official[] GetOfficials(OfficialFieldIndex[] fieldIndexes, ICollection<int> officialIds, bool activeOnly, IEnumerable<OfficialFieldIndex> orderByFieldIndexes)
        {
            if (officialIds != null && officialIds.Count == 0)
                return new Official[0];

            IOrm db = GetGameAnalysisOrm();

            // lastOp is prepended to the id filter, so it reads " AND " only when the active
            // condition was already written. With activeOnly false and ids given, the IN list
            // stands alone; with neither, the condition is empty.
            string lastOp = String.Empty;
            SqlBuilder sb = db.CreateSqlBuilder();
            if (activeOnly)
            {
                sb.AppendNameEqualsValue(OfficialFieldIndex.fldActiveFlag, true);
                lastOp = " AND ";
            }

            if (officialIds != null)
            {
                sb.Append(lastOp).AppendNameIn(OfficialFieldIndex.fldOfficial.ToString(), officialIds);
            }

            return OfficialOrm.FindAll(db, fieldIndexes, sb.ToString(), orderByFieldIndexes, -1);
        }

        public MatchPlayer[] GetMatchPlayers(MatchPlayerFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            if (matchIds != null && matchIds.Count == 0)
                return new MatchPlayer[0];

            IOrm db = GetGameAnalysisOrm();

            // whereClause stays null rather than empty when matchIds is null, so FindAll receives
            // no condition at all.
            string whereClause = null;
            if (matchIds != null)
            {
                SqlBuilder sb = db.CreateSqlBuilder();
                sb.AppendNameIn(MatchPlayerFieldIndex.fldMatch, matchIds);
                whereClause = sb.ToString();
            }

            return MatchPlayerOrm.FindAll(db, fieldIndexes, whereClause, null, -1);
        }

        /// <summary>
        /// Same rules as GetMatchPlayers: null ids leave the condition null, and empty ids return
        /// an empty array without a query.
        /// </summary>
        public MatchVideo[] GetMatchVideos(MatchVideoFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            if (matchIds != null && matchIds.Count == 0)
                return new MatchVideo[0];

            IOrm db = GetGameAnalysisOrm();

            string whereClause = null;
            if (matchIds != null)
            {
                SqlBuilder sb = db.CreateSqlBuilder();
                sb.AppendNameIn(MatchVideoFieldIndex.fldMatch, matchIds);
                whereClause = sb.ToString();
            }

            return MatchVideoOrm.FindAll(db, fieldIndexes, whereClause, null, -1);
        }

        public Player[] GetPlayers(PlayerFieldIndex[] fieldIndexes, ICollection<int> playerIds)
        {
            if (playerIds != null && playerIds.Count == 0)
                return new Player[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (playerIds != null)
            {
                sb.AppendNameIn(PlayerFieldIndex.fldPlayer, playerIds);
            }

            return PlayerOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        /// <summary>
        /// Shorthand with no team, player or player-type filter; matchIds still follows the
        /// empty-returns-empty rule of the full overload.
        /// </summary>
        public StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds)
        {
            return GetStatsSummaryCrickets(matchIds, null, null, null);
        }

        public StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds, int[] teamIds, int[] playerIds, StatsSummaryCricketType[] playerTypes)
        {
            if (matchIds != null && matchIds.Length == 0)
                return new StatsSummaryCricket[0];

            IOrm db = GetGameAnalysisOrm();
            // StatsSummaryCricketDB produces the condition text from all four filter arrays, and
            // FindAll is given null field indexes.
            string sqlStatsSummary = StatsSummaryCricketDB.TacticalVideoCommon_GetSqlStatsSummaryCricket(db, matchIds, teamIds, playerIds, playerTypes);
            return StatsSummaryCricketOrm.FindAll(db, null, sqlStatsSummary);
        }

        public Club[] GetClubsByClubIds(ClubFieldIndex[] fieldIndexes, ICollection<int> clubIds)
        {
            if (clubIds != null && clubIds.Count == 0)
                return new Club[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (clubIds != null)
            {
                sb.AppendNameIn(ClubFieldIndex.fldClub, clubIds);
            }

            return ClubOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        public Season[] GetSeasonsBySeasonIds(SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds)
        {
            if (seasonIds != null && seasonIds.Count == 0)
                return new Season[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (seasonIds != null)
            {
                sb.AppendNameIn(SeasonFieldIndex.fldSeason, seasonIds);
            }

            return SeasonOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        public Series[] GetSeriessBySeriesIds(SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds)
        {
            if (seriesIds != null && seriesIds.Count == 0)
                return new Series[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (seriesIds != null)
            {
                sb.AppendNameIn(SeriesFieldIndex.fldSeries, seriesIds);
            }

            return SeriesOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        public Round[] GetRoundsByRoundIds(RoundFieldIndex[] fieldIndexes, ICollection<int> roundIds)
        {
            if (roundIds != null && roundIds.Count == 0)
                return new Round[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (roundIds != null)
            {
                sb.AppendNameIn(RoundFieldIndex.fldRound, roundIds);
            }

            return RoundOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        /// <summary>
        /// Unlike the id lookups, an empty statTypes collection is not short-circuited and goes
        /// straight to AppendNameIn; null means all stat types.
        /// </summary>
        public IList<StatType> GetStatTypes(StatTypeFieldIndex[] fieldIndexes, ICollection<string> statTypes)
        {
            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (statTypes != null)
            {
                sb.AppendNameIn(StatTypeFieldIndex.fldStatType, statTypes);
            }

            return StatTypeOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        public SummarySecs[] GetSummarySecs(SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            // Delegates with no summary-type filter.
            return GetSummarySecs(fieldIndexes, matchIds, null);
        }

        /// <summary>
        /// Each filter that is present is written after lastOp, so the first has no prefix and the
        /// second gets " AND ". With both given, the match IN list, AND, then the type IN list are
        /// written; with only types, the type IN list stands alone; with both null, the condition
        /// is empty.
        /// </summary>
        public SummarySecs[] GetSummarySecs(SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds, ICollection<SummarySecsType> summarySecsTypes)
        {
            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            string lastOp = string.Empty;
            if (matchIds != null)
            {
                sb.Append(lastOp).AppendNameIn(SummarySecsFieldIndex.fldMatch, matchIds);
                lastOp = " AND ";
            }
            if (summarySecsTypes != null)
            {
                sb.Append(lastOp).AppendNameIn(SummarySecsFieldIndex.fldSummaryType, summarySecsTypes);
                lastOp = " AND ";
            }

            return SummarySecsOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        /// <summary>
        /// Always limited to active stat types. BallInPlayBrief adds the STCY/ENCY types;
        /// PossessionCycles accepts SummaryLevel of 100 or more, or ENCY; BallInPlayExpanded
        /// accepts SummaryLevel of 100 or more but excludes ENCY. Any other level gets only the
        /// active filter.
        /// </summary>
        public IList<StatType> GetStatTypes(StatTypeFieldIndex[] fieldIndexes, EventRefKnownStatLevelId statLevelId)
        {
            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            // The active filter is written first with no prefix, so every case below begins its
            // addition with AND.
            sb.AppendNameEqualsValue(StatTypeFieldIndex.fldActiveFlag, true);

            switch (statLevelId)
            {
                case EventRefKnownStatLevelId.BallInPlayBrief:
                    sb.Append(" AND ").AppendNameIn(StatTypeFieldIndex.fldStatType, new string[] { "STCY", "ENCY" });
                    break;
                case EventRefKnownStatLevelId.PossessionCycles:
                    // The parentheses keep the OR inside this group, so the active condition
                    // still applies to both sides.
                    sb.Append(" AND (");
                    sb.AppendNameOpValue(StatTypeFieldIndex.fldSummaryLevel, ">=", 100);
                    sb.Append(" OR ");
                    sb.AppendNameEqualsValue(StatTypeFieldIndex.fldStatType, "ENCY");
                    sb.Append(")");
                    break;
                case EventRefKnownStatLevelId.BallInPlayExpanded:
                    sb.Append(" AND ").AppendNameOpValue(StatTypeFieldIndex.fldSummaryLevel, ">=", 100);
                    sb.Append(" AND ").AppendNameNotEqualsValue(StatTypeFieldIndex.fldStatType, "ENCY");
                    break;
            }

            // The order-by argument is a one-element array holding StatTypeFieldIndex's default
            // (zero) value.
            return StatTypeOrm.FindAll(db, fieldIndexes, sb.ToString(), new StatTypeFieldIndex[1]);
        }

        /// <summary>
        /// Uses the same shape as GetOfficials: the active condition first, then the id IN list
        /// joined by lastOp. Unlike the two-argument overload, an empty venueIds is not
        /// short-circuited here.
        /// </summary>
        public Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds, bool activeOnly, IEnumerable<VenueFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();

            SqlBuilder sb = db.CreateSqlBuilder();

            string lastOp = string.Empty;
            if (activeOnly)
            {
                sb.AppendNameEqualsValue(VenueFieldIndex.fldActiveFlag, true);
                lastOp = " AND ";
            }

            if (venueIds != null)
            {
                sb.Append(lastOp).AppendNameIn(VenueFieldIndex.fldVenue, venueIds);
            }

            return VenueOrm.FindAll(db.Orm, fieldIndexes, sb.ToString(), orderByFieldIndexes);
        }

        /// <summary>
        /// Mirrors the four-argument venue lookup for seasons, including passing an empty seasonIds
        /// on to AppendNameIn.
        /// </summary>
        public Season[] GetSeasonsBySeasonIds(SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds, bool activeOnly, IEnumerable<SeasonFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();

            SqlBuilder sb = db.CreateSqlBuilder();
            string lastOp = string.Empty;
            if (activeOnly)
            {
                sb.AppendNameEqualsValue(SeasonFieldIndex.fldActiveFlag, true);
                lastOp = " AND ";
            }

            if (seasonIds != null)
            {
                sb.Append(lastOp).AppendNameIn(SeasonFieldIndex.fldSeason, seasonIds);
            }

            return SeasonOrm.FindAll(db.Orm, fieldIndexes, sb.ToString(), orderByFieldIndexes);
        }

        /// <summary>
        /// The filter always requires CodeType; IsActive = true is required only when activeOnly
        /// is set. Clauses are joined with AppendAnd before each later part, and the id list, when
        /// given, sits between them. A null codeIds means no id restriction, and an empty
        /// collection is passed on as it is.
        /// </summary>
        public GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId, ICollection<int> codeIds, bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();

            SqlBuilder sb = db.CreateSqlBuilder();
            sb.AppendNameEqualsValue(GACodeFieldIndex.fldCodeType, codeTypeId);
            if (codeIds != null)
            {
                sb.AppendAnd();
                sb.AppendNameIn(GACodeFieldIndex.fldCode, codeIds);
            }

            if (activeOnly)
            {
                sb.AppendAnd();
                sb.AppendNameEqualsValue(GACodeFieldIndex.fldActive, true);
            }

            // GetGameAnalysisOrm resolves the same cached database as db, so the condition and the
            // query use one database.
            return GACodeOrm.FindAll(GetGameAnalysisOrm(), fieldIndexes, sb.ToString(), orderByFieldIndexes);
        }

        /// <summary>
        /// Convenience overload with no id restriction.
        /// </summary>
        public GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId, bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes)
        {
            return GetGACodes(fieldIndexes, codeTypeId, null, activeOnly, orderByFieldIndexes);
        }

        /// <summary>
        /// Uses the same active-then-ids pattern for series, with no early return on an empty
        /// collection.
        /// </summary>
        public Series[] GetSeriessBySeriesIds(SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds, bool activeOnly, IEnumerable<SeriesFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();

            SqlBuilder sb = db.CreateSqlBuilder();

            string lastOp = string.Empty;
            if (activeOnly)
            {
                sb.AppendNameEqualsValue(SeriesFieldIndex.fldActiveFlag, true);
                lastOp = " AND ";
            }

            if (seriesIds != null)
            {
                sb.Append(lastOp).AppendNameIn(SeriesFieldIndex.fldSeries, seriesIds);
            }

            return SeriesOrm.FindAll(db.Orm, fieldIndexes, sb.ToString(), orderByFieldIndexes);
        }

        public Match[] GetMatches(MatchFieldIndex[] fieldIndexes, string callType, int clubId, int playerId, int officialId, int gaPersonId, int[] seriesIds, int[] restrictMatchIds)
        {
            IOrm db = GetGameAnalysisOrm();

            // MatchDB builds the condition from the call type and ids. The date argument is fixed
            // to FP.UnknownDate and the last flag to false, so callers of this method cannot set
            // them.
            string whereClause = MatchDB.GetMatchesSqlCondition(db, callType, clubId, playerId, officialId, gaPersonId,
                seriesIds, restrictMatchIds, FP.UnknownDate, false);
            return MatchOrm.FindAll(db, fieldIndexes, whereClause);
        }

        public Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds, IEnumerable<MatchFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();

            SqlBuilder sb = db.CreateSqlBuilder();

            // lastOp is never anything but empty here, since the id list is the only possible
            // condition. Null matchIds yields an empty condition, and an empty collection is
            // passed on to AppendNameIn.
            string lastOp = string.Empty;
            if (matchIds != null)
            {
                sb.Append(lastOp).AppendNameIn(MatchFieldIndex.fldMatch, matchIds);
            }
            return MatchOrm.FindAll(db.Orm, fieldIndexes, sb.ToString(), orderByFieldIndexes);
        }

        /// <summary>
        /// EventCricketType.None acts as "any type" and adds no condition.
        /// </summary>
        public EventCricket[] GetEventCrickets(EventCricketType eventType, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes)
        {
            DBDatabase db = GetGameAnalysisDB();
            SqlBuilder sb = db.CreateSqlBuilder();
            if (eventType != EventCricketType.None)
            {
                // The enum goes through EventCricket.EventTypeToString before the comparison, so
                // the column is matched against that string form.
                sb.AppendNameEqualsValue(EventCricketFieldIndex.fldEventType, EventCricket.EventTypeToString(eventType));
            }
            return EventCricketOrm.FindAll(db.Orm, null, sb.ToString(), orderByFieldIndexes);
        }

        /// <summary>
        /// For the BallInPlayBrief source level the first camera is left out of the playlist rows.
        /// </summary>
        public PlaylistRow[] GetPlaylistRowsFromSelection(EventRefXml eventRef, int maxRowCount, TacticalVideoParams tacticalVideoParams, IPlaylistFromTrx playlistFromTrx)
        {
            // The condition is built from the event reference and selection first, then handed
            // with the camera flag to the row query.
            string whereClause = TrxDB.BuildTrxSqlConditionFromSelection(GetGameAnalysisDB(),
                eventRef, tacticalVideoParams);
            bool excludeFirstCamera = (tacticalVideoParams.SourceLevel == (int)EventRefKnownStatLevelId.BallInPlayBrief);
            return TrxDB.GetPlaylistRowsFromSqlCondition(GetGameAnalysisDB(),
                maxRowCount, whereClause, excludeFirstCamera, playlistFromTrx);
        }



        /// <summary>
        /// Null matchIds loads transactions for all matches; an empty collection returns no rows
        /// without a query.
        /// </summary>
        public Trx[] GetTrxs(TrxFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            if (matchIds != null && matchIds.Count == 0)
                return new Trx[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (matchIds != null)
            {
                sb.AppendNameIn(TrxFieldIndex.fldMatch, matchIds);
            }

            return TrxOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        /// <summary>
        /// Unlike the three-argument overload, this one returns early on an empty collection and
        /// applies no ordering.
        /// </summary>
        public Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            if (matchIds != null && matchIds.Count == 0)
                return new Match[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (matchIds != null)
            {
                sb.AppendNameIn(MatchFieldIndex.fldMatch, matchIds);
            }

            return MatchOrm.FindAll(db, fieldIndexes, sb.ToString());
        }

        /// <summary>
        /// Same rules as the other id lookups: null pitchIds means every pitch item, and empty
        /// means none without a query.
        /// </summary>
        public PitchItem[] GetPitchItemsByPitchIds(PitchItemFieldIndex[] fieldIndexes, ICollection<int> pitchIds)
        {
            if (pitchIds != null && pitchIds.Count == 0)
                return new PitchItem[0];

            IOrm db = GetGameAnalysisOrm();

            SqlBuilder sb = db.CreateSqlBuilder();
            if (pitchIds != null)
            {
                sb.AppendNameIn(PitchItemFieldIndex.fldPitch, pitchIds);
            }

            return PitchItemOrm.FindAll(db, fieldIndexes, sb.ToString());
        }



        /// <summary>
        /// Only a factory-created database is disposed; a borrowed one is just released. A second
        /// call finds _dbGA null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dbGA != null)
            {
                if (_dbGAIsLocal)
                    _dbGA.Dispose();
                _dbGA = null;
            }
        }

        /// <summary>
        /// Goes through the Orm property, so it follows the same lazy-open and disposed rules as
        /// the other queries.
        /// </summary>
        public int[] GetMatchIdsWithAccess(System.Collections.Generic.ICollection<int> seriesIds, System.Collections.Generic.ICollection<int> matchIds, System.DateTime fromMatchDate)
        {
            return MatchDB.GetMatchIdsWithAccess(Orm, seriesIds, matchIds, fromMatchDate);
        }
    }
}

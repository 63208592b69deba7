/*
 * Reads club, season, series, round, player, match, cricket statistics and conversation layout
 * records from the shared _db store, and reads and writes conversation records there. Each call
 * passes _db a fixed number that selects the record kind, plus that type's Create factory. Filters
 * are in-memory predicates; id collections are turned into hash sets once so that each record test
 * is a lookup. In several methods a null id collection means no filter, while an empty one matches
 * nothing. Conversation reads and writes all pass 64, and two methods narrow results with the
 * comma-separated VisibleConversationSubEntityIds site setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        public Club FindClub(int clubId)
        {
            return _db.FindItem(15, Club.Create, clubId);
        }

        /// <summary>
        /// The id set is built once, outside the predicate. A null seasonIds skips the id test,
        /// while an empty collection gives an empty set that matches no season. When activeOnly is
        /// true, seasons without ActiveFlag are dropped. The result is then sorted by the given
        /// field indexes, each cast to its int position in RecordData.
        /// </summary>
        public Season[] GetSeasonsBySeasonIds(ICollection<int> seasonIds, bool activeOnly, IEnumerable<SeasonFieldIndex> orderByFieldIndexes)
        {
            HashSet<int> idSet = seasonIds == null ? null : new HashSet<int>(seasonIds);
            return _db.GetItems(54, Season.Create,
                x => (seasonIds == null || idSet.Contains(x.SeasonId)) && (!activeOnly || x.ActiveFlag))
                .OrderBy(item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex)
                .ToArray();
        }
        public Season[] GetSeasonsBySeasonIds(ICollection<int> seasonIds, IEnumerable<SeasonFieldIndex> orderByFieldIndexes)
        {
            return GetSeasonsBySeasonIds(seasonIds, false, orderByFieldIndexes);
        }
        public Season[] GetSeasonsBySeasonIds(ICollection<int> seasonIds)
        {
            return GetSeasonsBySeasonIds(seasonIds, false, null);
        }
        public Season[] GetSeasons()
        {
            // Passes a null filter, where the overload below always passes a predicate, even when
            // activeOnly is false.
            return _db.GetItems(54, Season.Create, null);
        }
        public Season[] GetSeasons(bool activeOnly)
        {
            return _db.GetItems(54, Season.Create, x => !activeOnly || x.ActiveFlag);
        }

        public MatchPlayer[] GetMatchPlayers(ICollection<int> matchIds)
        {
            return GetItemsByPrimaryKeyPrefixIds(matchIds, 60, MatchPlayer.Create,
                matchPlayer => matchPlayer.MatchId);
        }
        public MatchVideo[] GetMatchVideos(ICollection<int> matchIds)
        {
            return GetItemsByPrimaryKeyPrefixIds(matchIds, 63, MatchVideo.Create,
                matchVideo => matchVideo.MatchId);
        }

        /// <summary>
        /// Each null array turns off its own test, so passing all four as null returns every row.
        /// teamIds is matched against ClubId. A row matches playerIds if either PlayerId or
        /// PartnerId is in the set, so partnership rows are found from either batsman. For example,
        /// playerIds {7} matches a row with PlayerId 3 and PartnerId 7.
        /// </summary>
        public StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds, int[] teamIds, int[] playerIds, StatsSummaryCricketType[] playerTypes)
        {
            HashSet<int> matchIdsSet = matchIds == null ? null : new HashSet<int>(matchIds);
            HashSet<int> teamIdsSet = teamIds == null ? null : new HashSet<int>(teamIds);
            HashSet<int> playerIdsSet = playerIds == null ? null : new HashSet<int>(playerIds);
            HashSet<StatsSummaryCricketType> playerTypesSet = playerTypes == null ? null : new HashSet<StatsSummaryCricketType>(playerTypes);
            return _db.GetItems(62, StatsSummaryCricket.Create,
                x => (matchIdsSet == null || matchIdsSet.Contains(x.MatchId))
                    && (teamIdsSet == null || teamIdsSet.Contains(x.ClubId))
                    && (playerIdsSet == null || playerIdsSet.Contains(x.PlayerId) || playerIdsSet.Contains(x.PartnerId))
                    && (playerTypesSet == null || playerTypesSet.Contains(x.Type)));
        }

        public static IList<int> GetPlayerIdsForBowlerStyle(int opponentBowlerStyleId, StatsSummaryCricketType playerType, IList<Player> allPlayers)
        {
            PlayerFieldIndex styleFieldName;

            // -1 is checked before the switch, so it returns null for any player type without
            // throwing. Null is also what GetStatsSummaryCrickets reads as no player filter. When
            // no player matches, the result is an empty list rather than null.
            if (opponentBowlerStyleId == -1) return null;


            // Only Batting is supported. For a batting row, the opponent is a bowler, so players
            // are compared on their bowler style field. Both partnership types and any other type
            // throw.
            switch (playerType)
            {
                case StatsSummaryCricketType.Batting:
                    {
                        styleFieldName = PlayerFieldIndex.fldBowlerStyle;
                        break;
                    }
                case StatsSummaryCricketType.PartnershipBatsman1:
                case StatsSummaryCricketType.PartnershipBatsman2:
                    {
                        throw new InvalidOperationException("Opponenent Bowler Style makes no sense for player type = " + playerType.ToString());
                    }
                default:
                    {
                        throw new InvalidOperationException("Unexpected player type = " + playerType.ToString());
                    }
            }

            return allPlayers.Where(x =>
                x.RecordData.GetInt32((int)styleFieldName) == opponentBowlerStyleId)
                .Select(z => z.PlayerId).ToList();
        }
        public static IList<int> GetPlayerIdsForHandCondition(int opponentHandId, StatsSummaryCricketType playerType, IList<Player> allPlayers)
        {
            PlayerFieldIndex handFieldName;

            // Same -1 rule as the bowler style method: null means no hand condition, not an empty
            // match.
            if (opponentHandId == -1) return null;


            // The field depends on who faces the player. Batting rows compare bowler hand.
            // Partnership rows compare batter hand, because the other side of a partnership is a
            // batter.
            switch (playerType)
            {
                case StatsSummaryCricketType.Batting:
                    {
                        handFieldName = PlayerFieldIndex.fldBowlerHand;
                        break;
                    }
                case StatsSummaryCricketType.PartnershipBatsman1:
                case StatsSummaryCricketType.PartnershipBatsman2:
                    {
                        handFieldName = PlayerFieldIndex.fldBatterHand;
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException("Unexpected player type = " + playerType.ToString());
                    }
            }

            return allPlayers.Where(x =>
                x.RecordData.GetInt32((int)handFieldName) == opponentHandId)
                .Select(z => z.PlayerId).ToList();
        }

        public Player[] GetPlayers()
        {
            return GetPlayers(null);
        }
        public Player[] GetPlayers(ICollection<int> playerIds)
        {
            return GetItemsByPrimaryKeyIds(playerIds, 61, Player.Create, item => item.PlayerId);
        }

        public Series[] GetSeriess()
        {
            return _db.GetItems(56, Series.Create, null);
        }
        public Series[] GetSeriess(bool activeOnly)
        {
            // When activeOnly is false, no predicate is passed, so every series is returned.
            return _db.GetItems(56, Series.Create, activeOnly ? x => x.ActiveFlag : null);
        }
        public Series[] GetSeriessBySeriesIds(ICollection<int> seriesIds)
        {
            return GetItemsByPrimaryKeyIds(seriesIds, 56, Series.Create, item => item.SeriesId);
        }

        /// <summary>
        /// The active filter runs in memory after the id lookup, and ordering comes last. The
        /// ordering therefore only affects the series that remain.
        /// </summary>
        public Series[] GetSeriessBySeriesIds(ICollection<int> seriesIds, bool activeOnly, IEnumerable<SeriesFieldIndex> orderByFieldIndexes)
        {
            var seriesIdsSummary = GetItemsByPrimaryKeyIds(seriesIds, 56, Series.Create, item => item.SeriesId);
            if (activeOnly)
            {
                seriesIdsSummary = seriesIdsSummary.Where(s => s.ActiveFlag).ToArray();
            }
            return seriesIdsSummary
                .OrderBy(item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex)
                .ToArray();
        }

        public Round[] GetRounds()
        {
            return GetRoundsByRoundIds(null);
        }

        public Round[] GetRoundsByRoundIds(ICollection<int> roundIds)
        {
            Predicate<Round> filter;
            if (roundIds == null) filter = null;
            else
            {
                // An id collection that is already an ISet<int> is used as it is; any other
                // collection is copied into a HashSet so that Contains is a set lookup.
                ISet<int> roundIdsSet = roundIds as ISet<int> ?? new HashSet<int>(roundIds);
                filter = round => roundIdsSet.Contains(round.RoundId);
            }

            return _db.GetItems(57, Round.Create, filter);
        }

        public ConversationLayout[] GetConversationLayouts()
        {
            return _db.GetItems(75, ConversationLayout.Create, null);
        }

        public ConversationLayout[] GetConversationLayouts(SiteParametersContext store)
        { 
            // The setting is parsed with Convert.ToInt32, which uses the current culture. Empty
            // entries are removed, so a setting such as ",," yields no ids, and an empty id list
            // returns every layout. The ids are compared with the layout's own Id.
            List<int> conversationIds = store.VisibleConversationSubEntityIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToInt32(x)).ToList();
            return _db.GetItems(75, ConversationLayout.Create, x => (conversationIds.Count == 0) || (conversationIds.Contains(x.Id)));
        }

        public Conversation FindConversation(int id)
        {
            return _db.FindItem(64, Conversation.Create, id);
        }

        public Conversation[] GetConversations(ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds)
        {
            // conversationLayoutIds is compared with SubEntityId, and matchIds with EntityId. A
            // null list skips its test. Both are IList lookups, so each check is linear in the
            // list's length.
            return _db.GetItems(64, Conversation.Create, x => (conversationLayoutIds == null || conversationLayoutIds.Contains(x.SubEntityId)) &&
                                                                                  (matchIds == null || matchIds.Contains(x.EntityId)));
        }
        public Conversation[] GetConversations()
        {
            return _db.GetItems(64, Conversation.Create, null);
        }

        public Conversation[] FindAllByConversationIds(SiteParametersContext store, ConversationFieldIndex[] fieldIndexes,
            ICollection<int> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes)
        {
            // Loads every conversation first and then narrows the array in memory, once for each
            // filter that is given.
            Conversation[] result = GetConversations();
            if (conversationIds != null)
            {
                result = result.Where(x => conversationIds.Contains(x.Id)).ToArray();
            }

            if (conversationEntityTypes != null)
            {
                // EntityType is stored as an int and is cast to the enum so it can be compared
                // with the requested types.
                result = result.Where(x => conversationEntityTypes.Contains((ConversationEntityType)x.EntityType)).ToArray();
            }

            // The visibility filter runs last and narrows whatever the id and entity-type filters
            // left. It is skipped only when the setting is null or empty. Empty entries from a
            // setting such as "3,,5" are dropped by the split before parsing.
            string ids = store.VisibleConversationSubEntityIds;
            if (!string.IsNullOrEmpty(ids))
            {
                string[] tokens = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // A token that is not an integer, such as "3,a", makes Int32.Parse throw a
                // FormatException, so the whole call fails. Unlike GetConversationLayouts, these
                // ids are matched against each conversation's SubEntityId.
                var visibleConversationSubEntityIds = tokens.Select(token => Int32.Parse(token, CultureInfo.InvariantCulture)).ToArray();
                result = result.Where(x => visibleConversationSubEntityIds.Contains(x.SubEntityId)).ToArray();
            }
            return result;
        }
        public Conversation[] GetConversations(ConversationEntityType entityType)
        {
            return _db.GetItems(64, Conversation.Create, x => x.EntityType == (int)entityType);
        }

        public Conversation[] GetConversations(int entityId, int entityType)
        {
            return _db.GetItems(64, Conversation.Create, x => x.EntityId == entityId && x.EntityType == entityType);
        }

        public Conversation[] GetConversations(int entityId, IList<int> entityTypes)
        {
            return _db.GetItems(64, Conversation.Create, x => x.EntityId == entityId && entityTypes.Contains(x.EntityType));
        }

        /// <summary>
        /// Scans every conversation and keeps those that IsForInsertUpdate accepts. For each one it
        /// passes the user, the conversation's id, the last sync time, and the conversation's UTC
        /// modified date and modifier. The kept conversations stay in the order that
        /// GetConversations returned them.
        /// </summary>
        public Conversation[] GetConversationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            List<Conversation> conversations = new List<Conversation>();
            foreach (Conversation conversation in GetConversations())
            {
                if (IsForInsertUpdate(userId, conversation.Id, lastSyncDate, conversation.DateModifiedUtc, conversation.ModifiedBy))
                {
                    conversations.Add(conversation);

                }
            }
            return conversations.ToArray();
        }

        public Conversation[] GetConversationsByConversationIds(IList<int> conversationIds)
        {
            // conversationIds must not be null: the HashSet constructor throws
            // ArgumentNullException, and unlike the other lookups here, null does not mean all.
            HashSet<int> conversationIdsHashSet = new HashSet<int>(conversationIds);
            return _db.GetItems(64, Conversation.Create, x => conversationIdsHashSet.Contains(x.Id));
        }

        public void AddConversation(Conversation value)
        {
            // Only the record's RecordData is stored, under the same number 64 that every
            // conversation read uses.
            _db.AddItem(64, value.RecordData);
        }

        public void UpdateConversation(Conversation value)
        {
            _db.UpdateItem(64, value.RecordData, null);
        }

        public void DeleteConversation(int id)
        {
            // Deletes by id alone, so the caller does not need to load the conversation first.
            _db.DeleteItem(64, id);
        }
    }
}

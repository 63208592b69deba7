/*
 * Caches database lookups for cricket playlist rows and builds event-description text from ball
 * records. Every TryGet method goes through Lookup, which calls that method's loader on the first
 * request for a key and stores the result, null included, in that method's dictionary. A later
 * call for the same key therefore never reads the database again, and nothing is ever removed, so
 * the caches grow for the life of the instance. Prepare fills the match cache from the records
 * before the rows are built. Event text comes from the Events_Cricket definitions:
 * GetEventsDescription walks one event type's definitions, EventIsSet picks the record fields to
 * test, and ValueHasMask does the bit test.
 */
namespace DalneTor.Playlist.Cricket
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using GameAnalysis.Metadata;
    using Metadata;
    using Utilities;

    /// <summary>
    /// Looks up the entities that cricket playlist rows name (matches, venues, clubs, officials,
    /// players, coders, reviewers, codes, match players and match videos) by key. Each key is read
    /// from the database once and kept, found or not, so a lookup returns null for a missing
    /// entity. Event descriptions come from the event definitions given at construction.
    /// </summary>
    public sealed class PlaylistFromTrxCricketEntityCache : IPlaylistFromTrxEntityCache
    {
        /// <summary>
        /// Every loader reads through this ORM; it is the only path to the database.
        /// </summary>
        private readonly IOrm _orm;
        /// <summary>
        /// Built once from the events given at construction; it supplies the per-type event lists
        /// and their record field indexes.
        /// </summary>
        private readonly Events_Cricket _events;

        /// <summary>
        /// Each cache maps a key to the loaded entity or name, or to null when Find reported no
        /// row, so misses are remembered as well as hits.
        /// </summary>
        private readonly Dictionary<int, Match> _matches = new Dictionary<int, Match>();
        private readonly Dictionary<int, Venue> _venues = new Dictionary<int, Venue>();
        private readonly Dictionary<int, string> _clubNames = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _officialNames = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _personNames = new Dictionary<int, string>();
        private readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();
        /// <summary>
        /// Tuple keys compare item by item, so two Tuple.Create calls with the same ids reach the
        /// same entry; here the key is the code type cast to int, then the code id.
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, string> _codeDescriptions = new Dictionary<Tuple<int, int>, string>();
        /// <summary>
        /// Key order is match, club, player, the same order MatchPlayer.Find receives them.
        /// </summary>
        private readonly Dictionary<Tuple<int, int, int>, MatchPlayer> _matchPlayers = new Dictionary<Tuple<int, int, int>, MatchPlayer>();
        /// <summary>
        /// Key order is match, video sequence number, angle, as passed to MatchVideo.Find.
        /// </summary>
        private readonly Dictionary<Tuple<int, int, int>, MatchVideo> _matchVideos = new Dictionary<Tuple<int, int, int>, MatchVideo>();

        public PlaylistFromTrxCricketEntityCache(IOrm ormGA, IEnumerable<EventCricket> events)
        {
            _orm = ormGA ?? throw new ArgumentNullException(nameof(ormGA));
            // The null check runs inside the argument, so it throws before Events_Cricket is
            // built.
            _events = new Events_Cricket(events ?? throw new ArgumentNullException(nameof(events)));
        }

        /// <summary>
        /// Reads the match of every record up front, so the rows are then built from the cache.
        /// </summary>
        public void Prepare(IList<RecordData> trxRecordData, IProgressLevel progressLevel)
        {
            // progressLevel may be null, and then no progress is reported at all.
            if (progressLevel != null)
            {
                progressLevel.Value = 0;
                progressLevel.Maximum = trxRecordData.Count;
                progressLevel.Text = "Loading Matches...";
            }

            // Records with a match id of 0 or less are skipped, and repeated ids cost one read
            // only: 500 ball records from 2 matches make 2 Find calls.
            for (var i = 0; i < trxRecordData.Count; i++)
            {
                var matchId = new TrxCricket(trxRecordData[i]).MatchId;
                if (matchId > 0)
                {
                    TryGetMatchById(matchId);
                }
            }
        }

        public Match TryGetMatchById(int matchId)
        {
            // A fresh Match is built for each load and kept only when Find succeeds.
            return Lookup(_matches, matchId, id => { var match = new Match(); return match.Find(_orm, id, false) ? match : null; });
        }

        public string TryGetVenueNameById(int venueId)
        {
            // Name and time zone share the one Venue cache, so asking for both costs a single
            // read; the null-conditional gives null for an unknown venue.
            return TryGetVenueById(venueId)?.Name;
        }

        public string TryGetVenueIanaTimeZoneNameById(int venueId)
        {
            return TryGetVenueById(venueId)?.IanaTimeZoneName;
        }

        public string TryGetClubNameById(int clubId)
        {
            return Lookup(_clubNames, clubId, id => { var club = new Club(); return club.Find(_orm, id, false) ? club.Name : null; });
        }

        public string TryGetOfficialNameById(int officialId)
        {
            return Lookup(_officialNames, officialId, id => { var official = new Official(); return official.Find(_orm, id, false) ? official.FullName : null; });
        }

        /// <summary>
        /// Coders and reviewers are both game-analysis persons.
        /// </summary>
        public string TryGetCoderNameById(int coderId)
        {
            return TryGetPersonNameById(coderId);
        }

        public string TryGetReviewerNameById(int reviewerId)
        {
            return TryGetPersonNameById(reviewerId);
        }

        public string TryGetCodeDescriptionById(GACodeTypeKnownId codeTypeId, int codeId)
        {
            // The enum is cast to int so that the key is a plain pair of ints.
            return Lookup(_codeDescriptions, Tuple.Create((int)codeTypeId, codeId), key => { var code = new GACode(); return code.Find(_orm, key.Item1, key.Item2, false) ? code.Description : null; });
        }

        public Player TryGetPlayerById(int playerId)
        {
            return Lookup(_players, playerId, id => { var player = new Player(); return player.Find(_orm, id, false) ? player : null; });
        }

        public MatchPlayer TryGetMatchPlayerByIds(int matchId, int clubId, int playerId)
        {
            return Lookup(_matchPlayers, Tuple.Create(matchId, clubId, playerId), key => { var matchPlayer = new MatchPlayer(); return matchPlayer.Find(_orm, key.Item1, key.Item2, key.Item3, false) ? matchPlayer : null; });
        }

        public MatchVideo TryGetMatchVideoByIds(int matchId, int videoSeqNo, int angle)
        {
            return Lookup(_matchVideos, Tuple.Create(matchId, videoSeqNo, angle), key => { var matchVideo = new MatchVideo(); return matchVideo.Find(_orm, key.Item1, key.Item2, key.Item3, false) ? matchVideo : null; });
        }

        public string GetStrikerEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Striker, trxRecordData, useDescription);
        }

        public string GetMatchEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Match, trxRecordData, useDescription);
        }

        public string GetBowlerEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Bowler, trxRecordData, useDescription);
        }

        public string GetThrowEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Throw, trxRecordData, useDescription);
        }

        public string GetFielderEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Fielder, trxRecordData, useDescription);
        }

        public string GetKeeperEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Keeper, trxRecordData, useDescription);
        }

        public string GetInjuryEventsDescription(RecordData trxRecordData, bool useDescription)
        {
            return GetEventsDescription(EventCricketType.Injury, trxRecordData, useDescription);
        }

        private Venue TryGetVenueById(int venueId)
        {
            return Lookup(_venues, venueId, id => { var venue = new Venue(); return venue.Find(_orm, id, false) ? venue : null; });
        }

        private string TryGetPersonNameById(int gaPersonId)
        {
            return Lookup(_personNames, gaPersonId, id => { var person = new GAPerson(); return person.Find(_orm, id, false) ? person.FullName : null; });
        }

        /// <summary>
        /// The loader runs only on a miss. If the loader throws, Add is never reached, so the key
        /// stays absent and the next call tries the database again.
        /// </summary>
        private static TValue Lookup<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key, Func<TKey, TValue> load)
        {
            if (!cache.TryGetValue(key, out var value))
            {
                value = load(key);
                cache.Add(key, value);
            }
            return value;
        }

        /// <summary>
        /// Lists the events of the type that the ball record holds, in the events' sort order and
        /// comma separated: their descriptions, or their abbreviations when useDescription is false.
        /// </summary>
        private string GetEventsDescription(EventCricketType eventType, RecordData trxRecordData, bool useDescription)
        {
            // Set events are joined with ", ", so two set events A and B give "A, B", and none set
            // gives an empty string.
            var sb = new StringBuilder();
            var events = _events.EventsByType(eventType);
            // The position in the type's list is passed on because the record field index is
            // looked up by that position.
            for (var index = 0; index < events.Length; index++)
            {
                if (EventIsSet(eventType, index, events[index], trxRecordData))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(useDescription ? events[index].Description : events[index].Abbreviation);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A fielder event counts when any fielder slot's event mask holds it. Other events are
        /// read from their own ball-record field: a mask of 0 means the field is a plain flag.
        /// </summary>
        private bool EventIsSet(EventCricketType eventType, int index, EventCricket eventCricket, RecordData trxRecordData)
        {
            // Every fielder slot is tested and the first hit returns, so an event held by several
            // slots is still listed once.
            if (Events_Cricket.EventTypeIsPerFielder(eventType))
            {
                foreach (var fieldIndex in TrxCricketMetadata.FielderEventMaskFieldIndexes)
                {
                    if (ValueHasMask(trxRecordData.GetValue((int)fieldIndex), eventCricket.DBFieldInt32Mask))
                    {
                        return true;
                    }
                }
                return false;
            }

            // A negative field index means the event has no record field, and the event counts as
            // not set.
            var trxFieldIndex = _events.EventTrxFieldIndexByIndex(eventType, index);
            return trxFieldIndex >= 0 && ValueHasMask(trxRecordData.GetValue(trxFieldIndex), eventCricket.DBFieldInt32Mask);
        }

        private static bool ValueHasMask(object value, int mask)
        {
            // A null value converts to 0 here, which counts as not set.
            var number = Convert.ToInt64(value);
            // A mask of 0 means any nonzero value counts, so 3 is set. Otherwise every mask bit
            // must be present: with mask 6, the value 4 gives 4 & 6 = 4, which is not set, and 14
            // gives 14 & 6 = 6, which is set.
            return mask == 0 ? number != 0 : (number & mask) == mask;
        }
    }
}

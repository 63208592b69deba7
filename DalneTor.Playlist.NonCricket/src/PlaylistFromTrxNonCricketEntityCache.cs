namespace DalneTor.Playlist.NonCricket
{
    using System;
    using System.Collections.Generic;

    using GameAnalysis.Metadata;
    using Metadata;
    using Utilities;

    /// <summary>
    /// Looks up the entities that non-cricket playlist rows name (matches and their videos, stat
    /// types, clubs, players, positions, officials, free reasons, qualifiers and their values,
    /// match players, venues, coders and reviewers) by key. Each key is read from the database
    /// once and kept, found or not, so a lookup returns null (or 0 for numbers) for a missing
    /// entity. Zones come from the zones given at construction.
    /// </summary>
    public sealed class PlaylistFromTrxNonCricketEntityCache : IPlaylistFromTrxNonCricketEntityCache
    {
        private readonly IOrm _orm;
        private readonly IList<PlaylistColumn> _playlistColumns;
        private readonly Dictionary<int, Zone> _zones = new Dictionary<int, Zone>();

        private readonly Dictionary<int, Match> _matches = new Dictionary<int, Match>();
        private readonly Dictionary<int, IList<MatchVideo>> _matchVideos = new Dictionary<int, IList<MatchVideo>>();
        private readonly Dictionary<string, StatType> _statTypes = new Dictionary<string, StatType>();
        private readonly Dictionary<int, string> _clubNames = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _playerNames = new Dictionary<int, string>();
        private readonly Dictionary<int, Position> _positions = new Dictionary<int, Position>();
        private readonly Dictionary<int, string> _officialNames = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _freeReasonDescriptions = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _qualifierDescriptions = new Dictionary<int, string>();
        private readonly Dictionary<Tuple<int, int>, string> _qualifierValueDescriptions = new Dictionary<Tuple<int, int>, string>();
        private readonly Dictionary<int, Dictionary<int, int>> _jumperNumbersByMatch = new Dictionary<int, Dictionary<int, int>>();
        private readonly Dictionary<int, string> _venueNames = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _personNames = new Dictionary<int, string>();

        public PlaylistFromTrxNonCricketEntityCache(IOrm ormGA, IList<PlaylistColumn> playlistColumns, Zone[] allZones)
        {
            _orm = ormGA ?? throw new ArgumentNullException(nameof(ormGA));
            _playlistColumns = playlistColumns ?? throw new ArgumentNullException(nameof(playlistColumns));
            foreach (var zone in allZones ?? throw new ArgumentNullException(nameof(allZones)))
            {
                _zones[zone.ZoneId] = zone;
            }
        }

        /// <summary>
        /// Reads the match and match videos of every record up front, and the match players too
        /// when the jumper number column is shown, so the rows are then built from the cache.
        /// </summary>
        public void Prepare(IList<RecordData> trxRecordData, IProgressLevel progressLevel)
        {
            if (progressLevel != null)
            {
                progressLevel.Value = 0;
                progressLevel.Maximum = trxRecordData.Count;
                progressLevel.Text = "Loading Matches...";
            }

            var loadJumperNumbers = _playlistColumns[(int)PlaylistColumnId.JumperNo].Supported;
            for (var i = 0; i < trxRecordData.Count; i++)
            {
                var matchId = new Trx(trxRecordData[i]).MatchId;
                if (matchId > 0)
                {
                    TryGetMatchById(matchId);
                    TryGetMatchVideosById(matchId);
                    if (loadJumperNumbers)
                    {
                        GetJumperNumbersByMatchId(matchId);
                    }
                }
            }
        }

        public Match TryGetMatchById(int matchId)
        {
            return Lookup(_matches, matchId, id => { var match = new Match(); return match.Find(_orm, id, false) ? match : null; });
        }

        public IList<MatchVideo> TryGetMatchVideosById(int matchId)
        {
            return Lookup(_matchVideos, matchId, id =>
            {
                var sqlBuilder = _orm.CreateSqlBuilder();
                sqlBuilder.AppendNameEqualsValue(MatchVideoFieldIndex.fldMatch, id);
                return MatchVideoOrm.FindAll(_orm, null, sqlBuilder.ToString(), null, -1);
            });
        }

        public StatType TryGetStatTypeByCode(string statTypeCode)
        {
            return Lookup(_statTypes, statTypeCode, code => { var statType = new StatType(); return statType.Find(_orm, code, false) ? statType : null; });
        }

        public string TryGetClubNameById(int clubId)
        {
            return Lookup(_clubNames, clubId, id => { var club = new Club(); return club.Find(_orm, id, false) ? club.Name : null; });
        }

        public string TryGetPlayerNameById(int playerId)
        {
            return Lookup(_playerNames, playerId, id => { var player = new Player(); return player.Find(_orm, id, false) ? player.FullName : null; });
        }

        public Position TryGetPositionById(int positionId)
        {
            return Lookup(_positions, positionId, id => { var position = new Position(); return position.Find(_orm, id, false) ? position : null; });
        }

        public string TryGetOfficialNameById(int officialId)
        {
            return Lookup(_officialNames, officialId, id => { var official = new Official(); return official.Find(_orm, id, false) ? official.FullName : null; });
        }

        public Zone TryGetZoneById(int zoneId)
        {
            return _zones.TryGetValue(zoneId, out var zone) ? zone : null;
        }

        /// <summary>
        /// The zone's section and channel descriptions, as the zone description column shows
        /// them; empty for an unknown zone.
        /// </summary>
        public string GetZoneDescriptionById(int zoneId)
        {
            var zone = TryGetZoneById(zoneId);
            return zone == null ? string.Empty : zone.SectionDescription + " " + zone.ChannelDescription;
        }

        public string TryGetFreeReasonDescriptionById(int freeReasonId)
        {
            return Lookup(_freeReasonDescriptions, freeReasonId, id => { var freeReason = new FreeReason(); return freeReason.Find(_orm, id, false) ? freeReason.Description : null; });
        }

        public string TryGetQualifierDescriptionById(int qualifierId)
        {
            return Lookup(_qualifierDescriptions, qualifierId, id => { var qualifier = new Qualifier(); return qualifier.Find(_orm, id, false) ? qualifier.Description : null; });
        }

        public string TryGetQualifierValueDescriptionByIds(int qualifierId, int qualifierValueId)
        {
            return Lookup(_qualifierValueDescriptions, Tuple.Create(qualifierId, qualifierValueId), key => { var qualifierValue = new QualifierValue(); return qualifierValue.Find(_orm, key.Item1, key.Item2, false) ? qualifierValue.Description : null; });
        }

        /// <summary>
        /// The jumper the player wore in the match, from the match's players; 0 when the player
        /// is not listed for the match.
        /// </summary>
        public int TryGetMatchPlayerJumperNumber(int matchId, int playerId)
        {
            return GetJumperNumbersByMatchId(matchId).TryGetValue(playerId, out var jumper) ? jumper : 0;
        }

        /// <summary>
        /// The long number (2 to 9) on which the stat type keeps the qualifier; 0 when the stat
        /// type is unknown or has no such qualifier.
        /// </summary>
        public int TryGetLongNumberByStatTypeCodeQualifierId(string statTypeCode, int qualifierId)
        {
            var statType = TryGetStatTypeByCode(statTypeCode);
            if (statType != null)
            {
                for (var longNumber = PlaylistFromTrxNonCricket.QualifierLongNumberMin; longNumber <= PlaylistFromTrxNonCricket.QualifierLongNumberMax; longNumber++)
                {
                    if (statType.GetQualifier(longNumber) == qualifierId)
                    {
                        return longNumber;
                    }
                }
            }
            return 0;
        }

        public string TryGetVenueNameById(int venueId)
        {
            return Lookup(_venueNames, venueId, id => { var venue = new Venue(); return venue.Find(_orm, id, false) ? venue.Name : null; });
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

        /// <summary>
        /// Pitch X runs from -1 to 1 over the 120 m from one dead-ball line to the other, with the
        /// goal lines 10 m in from each end (at 0 m and 100 m). The distance out is how far the
        /// point lies from the nearer goal line, in metres.
        /// </summary>
        public double PitchX2DistanceOut(double pitchX)
        {
            var xm = 60.0 * (1.0 + pitchX) - 10.0;
            return Math.Min(Math.Abs(xm), Math.Abs(100.0 - xm));
        }

        private Dictionary<int, int> GetJumperNumbersByMatchId(int matchId)
        {
            return Lookup(_jumperNumbersByMatch, matchId, id =>
            {
                var sqlBuilder = _orm.CreateSqlBuilder();
                sqlBuilder.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, id);
                var jumperNumbers = new Dictionary<int, int>();
                foreach (var matchPlayer in MatchPlayerOrm.FindAll(_orm, null, sqlBuilder.ToString(), null, -1))
                {
                    jumperNumbers[matchPlayer.PlayerId] = matchPlayer.Jumper;
                }
                return jumperNumbers;
            });
        }

        private string TryGetPersonNameById(int gaPersonId)
        {
            return Lookup(_personNames, gaPersonId, id => { var person = new GAPerson(); return person.Find(_orm, id, false) ? person.FullName : null; });
        }

        private static TValue Lookup<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key, Func<TKey, TValue> load)
        {
            if (!cache.TryGetValue(key, out var value))
            {
                value = load(key);
                cache.Add(key, value);
            }
            return value;
        }
    }
}

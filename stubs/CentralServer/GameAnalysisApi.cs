// Stand-in for the central server: game analysis, as GameAnalysisServiceClient (001) calls it. Playlists
// are made from the store's events (tblTrx, tblTrxCricket) by the playlist parts (026
// PlaylistFromSelectionGeneric over 023/024, written by 022 PlaylistIO), cricket selections through 012's
// SQL fragments, video paths from tblMatchVideo and the stored (encoded) files, and the scoreboard from
// the match's deliveries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DalneTor.Data;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Cricket.Core.DB;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DBStructures;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CentralServer
{
    public static class GameAnalysisApi
    {
        private const string Base = "/api/GameAnalysis";

        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapPost(Base + "/GetPlaylistBySelection", (HttpRequest request, TacticalVideoParams body) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    var ga = new GaContext(db, user);
                    IList<RecordData> events = ga.IsCricket ? SelectCricket(ga, body) : SelectNonCricket(ga, body);
                    return Results.Json(ga.Playlist(events, body.IncludeAddOnClips), Program.Json);
                }));

            app.MapPost(Base + "/GetPlaylistFromReportLayoutControlSourceValues", (HttpRequest request, GetPlaylistFromReportLayoutControlSourceValuesParams body) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    ReportLayout layout = ReportLayoutOrm.FindAll(db.Orm).FirstOrDefault(x => x.ReportLayoutId == body.ReportLayoutId && x.IsActive);
                    if (layout == null || FindControl(ReportDefinition.GetReportDefinition(layout), body) == null)
                        return Results.NotFound();
                    var ga = new GaContext(db, user);
                    return Results.Json(ga.Playlist(SourceValues(ga, body), false), Program.Json);
                }));

            app.MapPost(Base + "/GetPlaylist", (HttpRequest request, List<VideoUrlRequestItem> body) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    var videos = new VideoPaths(db, user, ReportApi.SiteUrl(request));
                    return Results.Json(new VideoUrlResponseItem { Angles = body.Select(videos.Angles).ToList() }, Program.Json);
                }));

            app.MapGet(Base + "/GetScoreboardLines", (HttpRequest request, int matchid) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out _);
                    if (denied != null)
                        return denied;
                    Match match = MatchOrm.FindAll(db.Orm).FirstOrDefault(x => x.MatchId == matchid);
                    return match == null ? Results.NotFound() : Results.Json(Scoreboard(db.Orm, match), Program.Json);
                }));
        }

        /// <summary>The user's game analysis setting: the region's product, call type, site parameters and event reference.</summary>
        private sealed class GaContext
        {
            public readonly DBDatabase Db;
            public readonly IOrm Orm;
            public readonly ProductParams Product;
            public readonly SiteParametersContext Site;
            public readonly string CallType;
            public readonly EventRefLevelCache EventRefs;

            public GaContext(DBDatabase db, UserContextRoleMember user)
            {
                Db = db;
                Orm = db.Orm;
                RegionManager.LoadCacheFromDb(Orm);
                RegionCache regions = RegionManager.GetCache(Orm);
                Product = regions.FindProductParams(user.RegionId, false) ?? ProductParams.InitProductParams(ProductNumber.Football);
                Site = ReportApi.SiteParameters(Orm, user.RegionId, user.RoleId);
                regions.FindGameAnalysisCallType(user.RegionId, out string callType, out int callLevel, false);
                CallType = callType;
                if (!string.IsNullOrEmpty(Site.EventRefXML))
                    EventRefs = new EventRefLevelCache(Product.ProductNumber, string.IsNullOrEmpty(callType) ? null : callType, (CallLevel)(callLevel < 0 ? 32 : callLevel), new GADataAccessDB(db), Site.EventRefXML);
            }

            public bool IsCricket => Product.ProductNumber == ProductNumber.Cricket;

            /// <summary>The playlist file (022 PlaylistIO) of the events' rows, as the app opens it.</summary>
            public byte[] Playlist(IList<RecordData> events, bool includeAddOnClips)
            {
                PlaylistColumn[] columns = PlaylistColumns.LoadPlaylistColumns(Product, 0, false, "Metres", "m", false, false, false, false, false, false, new string[0], false);
                IPlaylistFromTrx fromTrx = PlaylistFromSelectionGeneric.CreatePlaylistFromTrx(Orm, Product, columns, Site.TacticalVideoDefaultPlaylistNotesFormat,
                    EventRefs?.GetStatTypeCodeToDescriptionTemplate() ?? new Dictionary<string, string>(), includeAddOnClips);
                PlaylistRow[] rows = fromTrx.CreateRowsFromTrx(true, events, null);
                using (var writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    PlaylistIO.SavePlaylist(writer, Product.ProductNumber, Product.DisplayName, "AMS", typeof(GameAnalysisApi).Assembly.GetName().Version, CallType ?? string.Empty, rows);
                    return Encoding.UTF8.GetBytes(writer.ToString());
                }
            }
        }

        #region Selection

        private static bool Any<T>(ICollection<T> values) => values != null && values.Count > 0;

        /// <summary>The matches chosen: by id, else all; narrowed by season, series, round and club.</summary>
        private static HashSet<int> SelectedMatches(IOrm orm, TacticalVideoParams p)
        {
            IEnumerable<Match> matches = MatchOrm.FindAll(orm);
            if (Any(p.MatchIds))
                matches = matches.Where(m => p.MatchIds.Contains(m.MatchId));
            if (Any(p.Seasons))
                matches = matches.Where(m => p.Seasons.Contains(m.SeasonId));
            if (Any(p.Series))
                matches = matches.Where(m => p.Series.Contains(m.SeriesId));
            if (Any(p.Rounds))
                matches = matches.Where(m => p.Rounds.Contains(m.RoundId));
            if (Any(p.ClubsMatchFilter))
                matches = matches.Where(m => m.GetTeamIds().Any(p.ClubsMatchFilter.Contains));
            return new HashSet<int>(matches.Select(m => m.MatchId));
        }

        /// <summary>
        /// The events of the chosen matches that pass every filter the app sent (an empty filter is
        /// "all"). Source events are stat type codes, or the keys of the chosen event reference level.
        /// </summary>
        private static IList<RecordData> SelectNonCricket(GaContext ga, TacticalVideoParams p)
        {
            HashSet<int> matchIds = SelectedMatches(ga.Orm, p);
            IEnumerable<Trx> trxs = TrxOrm.FindAll(ga.Orm).Where(t => matchIds.Contains(t.MatchId));
            if (Any(p.ClubIds))
                trxs = trxs.Where(t => p.ClubIds.Contains(t.ClubId));
            if (p.Players != null && p.Players.Length == 2 && p.Players[1].Length > 0)
            {
                var players = new HashSet<(int, int)>(p.Players[0].Zip(p.Players[1], (club, player) => (club, player)));
                trxs = trxs.Where(t => players.Contains((t.ClubId, t.PlayerId)));
            }
            if (Any(p.Periods))
                trxs = trxs.Where(t => p.Periods.Contains(t.PeriodId));
            if (Any(p.FiveMinPeriods))
                trxs = trxs.Where(t => p.FiveMinPeriods.Contains(t.Millisecs / 300000 + 1));
            if (Any(p.Possessions))
                trxs = trxs.Where(t => p.Possessions.Contains(t.Possession));
            if (Any(p.Phases))
                trxs = trxs.Where(t => p.Phases.Contains(t.Tackle));
            if (Any(p.Zones))
                trxs = trxs.Where(t => p.Zones.Contains(t.ZoneId));
            if (Any(p.OfficialsForTrx))
                trxs = trxs.Where(t => p.OfficialsForTrx.Contains(t.OfficialId));
            if (Any(p.SourceEvents))
            {
                IEventRefLevel level = ga.EventRefs?.GetEventRefLevel(p.SourceLevel, false);
                if (level != null)
                {
                    Predicate<RecordData> isEvent = level.CreatePredicate(p.SourceEvents);
                    trxs = trxs.Where(t => isEvent(t.RecordData));
                }
                else
                {
                    trxs = trxs.Where(t => p.SourceEvents.Contains(t.TrxType));
                }
            }
            return trxs.OrderBy(t => t.MatchId).ThenBy(t => t.PeriodId).ThenBy(t => t.Millisecs).Select(t => t.RecordData).ToList();
        }

        /// <summary>The deliveries that 012's selection SQL picks for the app's cricket filters.</summary>
        private static IList<RecordData> SelectCricket(GaContext ga, TacticalVideoParams p)
        {
            var sql = new CricketPlaylistSqlGenerationParams
            {
                MatchIds = SelectedMatches(ga.Orm, p).ToArray(),
                TeamBattingIds = p.TeamBattingIds, TeamBowlingIds = p.TeamBowlingIds, InningIds = p.InningIds,
                StrikerIds = p.BatterIds, BatterOutIds = p.BatterOutIds, BowlerIds = p.BowlerIds, HowOutIds = p.HowOutCodes,
                RunIds = p.Runs, ExtraIds = p.Extras, BowlerStyleIds = p.BowlerStyleIds, BowlerHandIds = p.BowlerHandIds, StrikerHandIds = p.StrikerHandIds,
                StrikerEventIds = p.StrikerEvents, BowlerEventIds = p.BowlerEvents, FielderEventIds = p.FielderEvents, InjuryEventIds = p.InjuryEvents,
                OverNumbers = p.OverIds, BallNumbers = p.BallIds,
            };
            if (p.OverHi > 0)
            {
                sql.OverLo = p.OverLo;
                sql.OverHi = p.OverHi;
            }
            var events = new Events_Cricket(PlaylistFromSelectionGeneric.GetEvents(ga.Orm, null, EventCricketType.None));
            string trxCondition = SelectEventsSqlHelper.GetSqlTrxFragment(ga.Db, sql, events, string.Empty, string.Empty, string.Empty, string.Empty);
            return SelectEventsSqlHelper.GetSqlMatchFragments(ga.Db, sql.MatchIds, sql.WithinInningBallCountLimit)
                .SelectMany(matchCondition => TrxCricketOrm.FindAll(ga.Orm, null, matchCondition + " AND " + trxCondition,
                    new[] { TrxCricketFieldIndex.fldMatch, TrxCricketFieldIndex.fldDateTimeStart, TrxCricketFieldIndex.fldInning, TrxCricketFieldIndex.fldId }))
                .Select(t => t.RecordData).ToList();
        }

        private static ReportControl FindControl(ReportDefinition definition, GetPlaylistFromReportLayoutControlSourceValuesParams p)
        {
            ReportCanvas canvas = !string.IsNullOrEmpty(p.CanvasName) ? definition.GetCanvasByName(p.CanvasName) : definition.GetCanvasByType(p.CanvasType);
            return canvas == null ? null : ReportCanvasAdapter.GetAllControls(canvas.Controls).FirstOrDefault(c => string.Equals(c.Name, p.ControlName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The events behind a report control's value: the app sends, per source row, the match (with
        /// its call number) and the event, or for cricket the batting team and innings.
        /// </summary>
        private static IList<RecordData> SourceValues(GaContext ga, GetPlaylistFromReportLayoutControlSourceValuesParams p)
        {
            int[] matchIds = p.MatchIds ?? new int[0];
            if (ga.IsCricket)
            {
                var keys = new HashSet<(int, int, int, int)>(matchIds.Select((m, i) => (m, At(p.TeamBattingIds, i), At(p.InningIds, i), At(p.TrxIds, i))));
                return TrxCricketOrm.FindAll(ga.Orm).Where(t => keys.Contains((t.MatchId, t.TeamBattingId, t.InningId, t.Id))
                        || (p.TrxIds == null && keys.Contains((t.MatchId, t.TeamBattingId, t.InningId, 0))))
                    .OrderBy(t => t.MatchId).ThenBy(t => t.DateTimeStart).ThenBy(t => t.InningId).ThenBy(t => t.Id).Select(t => t.RecordData).ToList();
            }
            var rows = new HashSet<(int, int, int)>(matchIds.Select((m, i) => (m, At(p.CallNumbers, i), At(p.TrxIds, i))));
            return TrxOrm.FindAll(ga.Orm).Where(t => rows.Contains((t.MatchId, t.CallNumber, t.Id)))
                .OrderBy(t => t.MatchId).ThenBy(t => t.PeriodId).ThenBy(t => t.Millisecs).Select(t => t.RecordData).ToList();
        }

        private static int At(int[] values, int index) => values != null && index < values.Length ? values[index] : 0;

        #endregion

        #region Scoreboard

        /// <summary>
        /// A cricket match's scorecard, one innings per batting team and innings in the order they were
        /// played: batters (runs, balls, fours, sixes) with how they were out, then bowlers (overs,
        /// maidens, runs, wickets), each name linking to that player's deliveries in the innings.
        /// Other sports have no innings.
        /// </summary>
        private static List<ScoreboardInnings> Scoreboard(IOrm orm, Match match)
        {
            var result = new List<ScoreboardInnings>();
            TrxCricket[] balls = TrxCricketOrm.FindAll(orm).Where(t => t.MatchId == match.MatchId).OrderBy(t => t.Id).ToArray();
            Dictionary<int, string> players = PlayerOrm.FindAll(orm).ToDictionary(p => p.PlayerId, p => (p.OtherNames + " " + p.Surname).Trim());
            Dictionary<int, string> clubs = ClubOrm.FindAll(orm).ToDictionary(c => c.ClubId, c => c.Name);
            string Name(int playerId) => players.TryGetValue(playerId, out string name) ? name : playerId.ToString(CultureInfo.InvariantCulture);

            foreach (IGrouping<(int, int), TrxCricket> innings in balls.GroupBy(t => (t.TeamBattingId, t.InningId)))
            {
                (int team, int inning) = innings.Key;
                var batting = new List<ScoreboardLine> { Line(null, null, "R", "B", "4s", "6s") };
                batting[0].IsBold = true;
                foreach (IGrouping<int, TrxCricket> batter in innings.GroupBy(t => t.StrikerId))
                {
                    TrxCricket out_ = innings.FirstOrDefault(t => t.BatterOutId == batter.Key && t.HowOutId != TrxCricketHowOutId.NotOut);
                    string howOut = out_ == null ? "not out" : HowOutText(out_, Name);
                    batting.Add(Line(Name(batter.Key), howOut,
                        batter.Sum(t => t.BatRunCount).ToString(CultureInfo.InvariantCulture),
                        batter.Count(t => t.WideRunCount == 0).ToString(CultureInfo.InvariantCulture),
                        batter.Count(t => t.IsBoundary() && t.BatRunCount == 4).ToString(CultureInfo.InvariantCulture),
                        batter.Count(t => t.IsBoundary() && t.BatRunCount == 6).ToString(CultureInfo.InvariantCulture)));
                    batting[batting.Count - 1].BatterBowler.LinkParams = new MatchScoreCardLinkParams(match.MatchId, team, 0, inning, batter.Key, 0, 0, CricketPlaylistSqlHowOutId.Ignore, null, null);
                }
                int extras = innings.Sum(t => t.NoBallRunCount + t.WideRunCount + t.ByeRunCount + t.LegByeRunCount + t.PenaltyRunCount);
                int total = innings.Sum(t => t.BatRunCount + t.OverthrowRunCount) + extras;
                int wickets = innings.Count(t => t.HowOutId != TrxCricketHowOutId.NotOut && t.HowOutId != TrxCricketHowOutId.RetiredHurt);
                batting.Add(Line("Extras", null, extras.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty, string.Empty));
                batting.Add(Line("Total", null, total.ToString(CultureInfo.InvariantCulture) + "/" + wickets.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty, string.Empty));
                batting[batting.Count - 1].IsBold = true;

                var bowling = new List<ScoreboardLine> { Line(null, null, "O", "M", "R", "W") };
                bowling[0].IsBold = true;
                foreach (IGrouping<int, TrxCricket> bowler in innings.GroupBy(t => t.BowlerId))
                {
                    int fair = bowler.Count(t => t.WideRunCount == 0 && t.NoBallRunCount == 0);
                    int maidens = bowler.GroupBy(t => t.Over).Count(o => o.Count(t => t.WideRunCount == 0 && t.NoBallRunCount == 0) == 6 && o.All(t => t.BatRunCount + t.WideRunCount + t.NoBallRunCount == 0));
                    bowling.Add(Line(Name(bowler.Key), null,
                        (fair / 6).ToString(CultureInfo.InvariantCulture) + (fair % 6 == 0 ? string.Empty : "." + (fair % 6).ToString(CultureInfo.InvariantCulture)),
                        maidens.ToString(CultureInfo.InvariantCulture),
                        bowler.Sum(t => t.BatRunCount + t.WideRunCount + t.NoBallRunCount).ToString(CultureInfo.InvariantCulture),
                        bowler.Count(t => IsBowlersWicket(t.HowOutId)).ToString(CultureInfo.InvariantCulture)));
                    bowling[bowling.Count - 1].BatterBowler.LinkParams = new MatchScoreCardLinkParams(match.MatchId, team, 0, inning, 0, 0, bowler.Key, CricketPlaylistSqlHowOutId.Ignore, null, null);
                }
                result.Add(new ScoreboardInnings
                {
                    Title = (clubs.TryGetValue(team, out string club) ? club : team.ToString(CultureInfo.InvariantCulture)) + " innings " + inning.ToString(CultureInfo.InvariantCulture),
                    Batting = batting,
                    Bowling = bowling
                });
            }
            return result;
        }

        private static ScoreboardLine Line(string name, string howOut, params string[] values)
        {
            var line = new ScoreboardLine
            {
                BatterBowler = new ScoreboardLineElement(name ?? string.Empty),
                HowOut = new ScoreboardLineElement(howOut ?? string.Empty)
            };
            line.DataFields.AddRange(values.Select(v => new ScoreboardLineElement(v)));
            return line;
        }

        private static bool IsBowlersWicket(TrxCricketHowOutId howOut)
        {
            switch (howOut)
            {
                case TrxCricketHowOutId.Bowled:
                case TrxCricketHowOutId.Caught:
                case TrxCricketHowOutId.Lbw:
                case TrxCricketHowOutId.HitWicket:
                case TrxCricketHowOutId.Stumped:
                    return true;
            }
            return false;
        }

        private static string HowOutText(TrxCricket ball, Func<int, string> name)
        {
            switch (ball.HowOutId)
            {
                case TrxCricketHowOutId.Bowled: return "b " + name(ball.BowlerId);
                case TrxCricketHowOutId.Caught: return "c " + name(ball.GetFielderIdByIndex(0)) + " b " + name(ball.BowlerId);
                case TrxCricketHowOutId.Lbw: return "lbw b " + name(ball.BowlerId);
                case TrxCricketHowOutId.Stumped: return "st " + name(ball.WicketKeeperId) + " b " + name(ball.BowlerId);
                case TrxCricketHowOutId.HitWicket: return "hit wicket b " + name(ball.BowlerId);
                case TrxCricketHowOutId.RunOut: return "run out (" + name(ball.GetFielderIdByIndex(0)) + ")";
            }
            return ball.HowOutId.ToString();
        }

        #endregion
    }

    /// <summary>
    /// Streaming paths of a video file: one per quality level (tblVideoQualityLevel), whose encoded
    /// file is the file's name with the level's suffix, on the site's streaming server where one is
    /// set, else the stored file of that name on this server.
    /// </summary>
    public sealed class VideoPaths
    {
        private readonly DBDatabase _db;
        private readonly string _siteUrl;
        private readonly string _streamingUrl;
        private readonly VideoQualityLevel[] _levels;
        private readonly ILookup<string, StoredFile> _files;

        public VideoPaths(DBDatabase db, UserContextRoleMember user, string siteUrl)
        {
            _db = db;
            _siteUrl = siteUrl;
            RegionManager.LoadCacheFromDb(db.Orm);
            _streamingUrl = ReportApi.SiteParameters(db.Orm, user.RegionId, user.RoleId).StreamingVideoUrl1;
            _levels = VideoQualityLevelOrm.FindAll(db.Orm).OrderBy(x => x.SortOrder).ToArray();
            _files = StoredFileOrm.FindAll(db.Orm).ToLookup(x => x.FileName, StringComparer.OrdinalIgnoreCase);
        }

        public StreamingPath[] For(string fileName)
        {
            var paths = new List<StreamingPath>();
            if (string.IsNullOrEmpty(fileName))
                return paths.ToArray();
            foreach (VideoQualityLevel level in _levels)
            {
                string encoded = Path.GetFileNameWithoutExtension(fileName) + level.VideoFileNameSuffix + Path.GetExtension(fileName);
                string url = null;
                if (!string.IsNullOrEmpty(_streamingUrl))
                    url = _streamingUrl.TrimEnd('/') + "/" + Uri.EscapeDataString(encoded);
                else
                {
                    StoredFile file = _files[encoded].FirstOrDefault(f => Store.One(_db, Store.FileContent, ("FileId", f.StoredFileId)) != null);
                    if (file != null)
                        url = _siteUrl + "/api/StoredFile/Stream?fileId=" + file.StoredFileId.ToString(CultureInfo.InvariantCulture);
                }
                if (url != null)
                    paths.Add(new StreamingPath { VideoQualityLevelId = level.VideoQualityLevelId, Name = level.Name, Url = url });
            }
            return paths.ToArray();
        }

        /// <summary>
        /// The camera angles of a playlist row: the match's videos of that period (all angles for "=",
        /// else the one named), or the row's own file.
        /// </summary>
        public List<VideoAngle> Angles(VideoUrlRequestItem item)
        {
            IEnumerable<MatchVideo> videos = MatchVideoOrm.FindAll(_db.Orm, null, null, null, -1).Where(v => v.MatchId == item.MatchId && v.VideoSeqNo == item.PeriodId && v.Exists);
            if (!string.IsNullOrEmpty(item.CameraAngle) && item.CameraAngle != "=")
            {
                int angle = PlaylistUtilities.GetAngleIndexFromCameraAngle(item.CameraAngle, 10) + 1;
                videos = videos.Where(v => v.Angle == angle);
            }
            List<VideoAngle> angles = videos.OrderBy(v => v.Angle).Select(v => new VideoAngle
            {
                Angle = AngleText(v.Angle),
                FileName = v.Filename,
                VideoOffsetSecs = v.Offset / 1000.0,
                StreamingPaths = For(v.Filename)
            }).ToList();
            if (angles.Count == 0 && !string.IsNullOrEmpty(item.FileName))
                angles.Add(new VideoAngle { Angle = item.CameraAngle, FileName = item.FileName, StreamingPaths = For(item.FileName) });
            return angles;
        }

        /// <summary>A match video's angle (1 the main one) as a playlist names it: "=" the main angle, "A", "B", ... the others.</summary>
        private static string AngleText(int angle) =>
            angle <= 1 ? PlaylistConstants.CameraAngleCharMain.ToString() : ((char)(PlaylistConstants.CameraAngleCharAdditionalBase + angle - 2)).ToString();
    }
}

/*
 * Sends JSON requests to the game analysis endpoints of a site and decodes the JSON replies. Each
 * URL is the caller's authParams.Data.SiteUrl with one of the path constants appended. The caller
 * supplies the HttpClient, and nothing here disposes it. Failure handling differs between methods:
 * the two byte[] methods throw on a non-success status, the playlist calls return null, and
 * GetScoreboardLines returns null on any error. The richer GetPlaylist maps the server's per-row
 * video angles back onto the caller's rows by position and decides whether each row has any
 * playable video.
 */
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.ReportEngine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace AMSApp.DataAccess
{
  public static class GameAnalysisServiceClient
  {
    /// <summary>
    /// Newtonsoft reads a byte[] from a base64 JSON string, so the reply body is expected to be one
    /// JSON string rather than raw bytes.
    /// </summary>
    public static async Task<byte[]> GetPlaylistFromReportLayoutControlSourceValues(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, GetPlaylistFromReportLayoutControlSourceValuesParams value)
    {
      StringContent httpContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
      using (HttpResponseMessage response = await client.PostAsync(authParams.Data.SiteUrl + GameAnalysisServiceClient.ApiGameAnalysisGetPlaylistFromReportLayoutControlSourceValues, httpContent))
      {
        if (response.IsSuccessStatusCode)
          return JsonConvert.DeserializeObject<byte[]>(await response.Content.ReadAsStringAsync());
        // A non-success reply becomes a plain Exception whose message is only the status name, for
        // example "NotFound".
        throw new Exception(response.StatusCode.ToString());
      }
    }

    public static async Task<GameAnalysisServiceClient.GetPlaylistResponse> GetPlaylist(
      BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams,
      HttpClient client,
      IList<PlaylistRow> playlistRows,
      IList<string> availableLocalVideoFileNames,
      IList<MatchVideo> matchVideos)
    {
      // The same request items are passed to GetStreamingInfo at the end, so the streaming info is
      // built from the exact list that was posted.
      IList<VideoUrlRequestItem> requestItems = FileHelper.GetVideoRequestItems(playlistRows);
      StringContent httpContent = new StringContent(JsonConvert.SerializeObject(requestItems), Encoding.UTF8, "application/json");
      using (HttpResponseMessage response = await client.PostAsync(authParams.Data.SiteUrl + GameAnalysisServiceClient.ApiGameAnalysisGetPlaylist, httpContent))
      {
        // This overload returns null on a failed status instead of throwing, so callers must check
        // for null.
        if (!response.IsSuccessStatusCode)
          return null;
        string s = await response.Content.ReadAsStringAsync();
        VideoUrlResponseItem result = JsonConvert.DeserializeObject<VideoUrlResponseItem>(s);
        // The Select overload supplies the row index y. Row y is paired with result.Angles[y], and
        // rows past the end of Angles get empty streaming and offset maps.
        List<IPlaylistRow> list = playlistRows.Select<PlaylistRow, AppPlaylistRow>((x, y) =>
        {
          Dictionary<string, IList<FileHelper.VideoStreamingPath>> streamingPaths = new Dictionary<string, IList<FileHelper.VideoStreamingPath>>();
          Dictionary<string, double> dictionary = new Dictionary<string, double>();
          if (y < result.Angles.Count)
          {
            List<VideoAngle> angle = result.Angles[y];
            for (int index = 0; index < angle.Count; ++index)
            {
              VideoAngle videoAngle = angle[index];
              // An angle's key comes from its position in the row's angle list, so the server's
              // angle order decides which key each angle gets.
              string angleTextByIndex = FileHelper.GetAngleTextByIndex(index);
              // An angle without streaming paths gets no streaming entry, but its offset is still
              // stored under the same key.
              if (videoAngle.StreamingPaths != null)
                streamingPaths[angleTextByIndex] = videoAngle.StreamingPaths.Select<StreamingPath, FileHelper.VideoStreamingPath>(z => new FileHelper.VideoStreamingPath(z)).ToList<FileHelper.VideoStreamingPath>();
              dictionary[angleTextByIndex] = videoAngle.VideoOffsetSecs;
            }
          }
          // A video belongs to the row only if both MatchId and VideoSeqNo match. For example, a
          // row with match 7 and sequence 2 ignores videos of match 7 with sequence 1.
          List<MatchVideo> rowVideos = matchVideos.Where<MatchVideo>(z => z.MatchId == x.GetInt32(PlaylistColumnId.MatchId) && z.VideoSeqNo == x.GetInt32(PlaylistColumnId.VideoSeqNo)).ToList<MatchVideo>();
          string filename = AppPlaylistRow.GetFilename(x.GetString(PlaylistColumnId.CanvasConfigs), x, rowVideos);
          // The flag combines the local file names, the angle streaming paths and the row's
          // videos, and it is what AppPlaylistRow.Create receives for the row.
          bool flag = PlaylistRowHelper.HasAnyVideo(availableLocalVideoFileNames, filename, streamingPaths, rowVideos);
          return AppPlaylistRow.Create(x, flag);
        }).ToList<IPlaylistRow>();
        // Rows stay in the order of playlistRows, because Select keeps the source order.
        return new GameAnalysisServiceClient.GetPlaylistResponse()
        {
          Rows = list,
          StreamingInfo = AMSApp.ViewModels.PersonNotificationsViewModel.GetStreamingInfo(result, requestItems)
        };
      }
    }

    /// <summary>
    /// Returns the raw server reply without the row mapping. It yields null when the status is not
    /// a success.
    /// </summary>
    public static async Task<VideoUrlResponseItem> GetPlaylist(
      BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams,
      HttpClient client,
      IList<VideoUrlRequestItem> value)
    {
      StringContent httpContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
      using (HttpResponseMessage response = await client.PostAsync(authParams.Data.SiteUrl + GameAnalysisServiceClient.ApiGameAnalysisGetPlaylist, httpContent))
      {
        if (response.IsSuccessStatusCode)
        {
          string str = await response.Content.ReadAsStringAsync();
          return JsonConvert.DeserializeObject<VideoUrlResponseItem>(str);
        }
      }
      return null;
    }

    /// <summary>
    /// This follows the same pattern as GetPlaylistFromReportLayoutControlSourceValues, but posts
    /// TacticalVideoParams to the selection endpoint and throws on failure in the same way.
    /// </summary>
    public static async Task<byte[]> GetPlaylistBySelection(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, TacticalVideoParams value)
    {
      StringContent httpContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
      using (HttpResponseMessage response = await client.PostAsync(authParams.Data.SiteUrl + GameAnalysisServiceClient.ApiGameAnalysisGetPlaylistBySelection, httpContent))
      {
        if (response.IsSuccessStatusCode)
          return JsonConvert.DeserializeObject<byte[]>(await response.Content.ReadAsStringAsync());
        throw new Exception(response.StatusCode.ToString());
      }
    }

    /// <summary>
    /// Sends a GET with the match id in the query. It yields null both on a non-success status and
    /// on any exception, including network and JSON errors, so callers cannot tell these cases
    /// apart.
    /// </summary>
    public static async Task<List<ScoreboardInnings>> GetScoreboardLines(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, int matchId)
    {
      List<ScoreboardInnings> scoreboardLines;
      try
      {
        string str = authParams.Data.SiteUrl + "/api/GameAnalysis/GetScoreboardLines?matchid=" + matchId.ToString();
        using (HttpResponseMessage response = await client.GetAsync(str))
        {
          if (response.IsSuccessStatusCode)
          {
            string s = await response.Content.ReadAsStringAsync();
            scoreboardLines = JsonConvert.DeserializeObject<List<ScoreboardInnings>>(s);
          }
          else
            scoreboardLines = null;
        }
      }
      catch (Exception)
      {
        scoreboardLines = null;
      }
      return scoreboardLines;
    }

    /// <summary>
    /// The path constants are appended directly to SiteUrl, which is why each one starts with a
    /// slash.
    /// </summary>
    public const string ApiGameAnalysisGetMatchInfo = "/api/GameAnalysis/GetMatchInfo";
    public const string ApiGameAnalysisGetPlaylist = "/api/GameAnalysis/GetPlaylist";
    public const string ApiGameAnalysisGetPlaylistBySelection = "/api/GameAnalysis/GetPlaylistBySelection";
    public const string ApiGameAnalysisGetPlaylistFromReportLayoutControlSourceValues = "/api/GameAnalysis/GetPlaylistFromReportLayoutControlSourceValues";
    private const string _apiGameAnalysisGetScoreboardLines = "/api/GameAnalysis/GetScoreboardLines";

    /// <summary>
    /// This is the JSON body for the report layout playlist request. The server receives it exactly
    /// as the properties stand.
    /// </summary>
    public class GetPlaylistFromReportLayoutControlSourceValuesParams
    {
      public int ReportLayoutId { get; set; }

      public ReportCanvasType CanvasType { get; set; }

      public string ControlName { get; set; }

      public string CanvasName { get; set; }

      public int[] MatchIds { get; set; }

      public int[] CallNumbers { get; set; }

      public int[] TeamBattingIds { get; set; }

      public int[] InningIds { get; set; }

      public int[] TrxIds { get; set; }

      /// <summary>
      /// Defaults are set so an unfilled request carries sentinel values for the id and the canvas
      /// type, and empty strings instead of null for the names. The id arrays stay null unless the
      /// caller sets them.
      /// </summary>
      public GetPlaylistFromReportLayoutControlSourceValuesParams()
      {
        this.ReportLayoutId = FP.UnknownId;
        this.CanvasType = (ReportCanvasType)(-1);
        this.CanvasName = string.Empty;
        this.ControlName = string.Empty;
      }
    }

    /// <summary>
    /// The initializers mean a new response never has null Rows or StreamingInfo, even before
    /// GetPlaylist fills them.
    /// </summary>
    public class GetPlaylistResponse
    {
      public IList<IPlaylistRow> Rows { get; set; } = new List<IPlaylistRow>();

            public FileHelper.StreamingInfoSource StreamingInfo { get; set; } = new FileHelper.StreamingInfoSource();
        }
  }
}

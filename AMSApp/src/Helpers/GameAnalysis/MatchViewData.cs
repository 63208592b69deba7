/*
 * Builds the data shown on a match view page and turns its rows into video playlists.
 * GetMatchViewDetailsByMatch evaluates every summary and detail row expression of a parsed
 * MatchViewXml for the home team, the away team and both, and tags each value with link parameters
 * (block, row and team index) that point back into that XML. GetStatsDictionary evaluates the
 * match view without player data or trxs, then follows those link parameters through
 * GetTrxSqlConditionFromMatchView to filter the match's trxs by row title and team. It turns the
 * selected trxs into playlist rows, passing them through FilterPlaylistRowsForBallInPlay when the
 * row's expression contains a contact-type node. LoadMatchViewXml and
 * GetMatchTimelineRowTitleToTeamIndexes parse the two configuration strings GetStatsDictionary
 * takes as input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.MatchView;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using DalneTor.Playlist.NonCricket;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace AMSApp.Helpers.GameAnalysis {
	/// <summary>
	/// Holds information for a particular type of match view page (summary or detail) for a match that has been loaded into the view model.
	/// </summary>
	public class MatchViewData {
		/// <summary>
		/// Flags handed to PlaylistFromTrxNonCricket in GetStatsDictionary; they are constants, so
		/// every playlist built here uses the same settings.
		/// </summary>
		private const bool _useGameClock = false;
		private const bool _usesTackles = true;
		private const bool _usesPossessions = true;
		private const bool _usesZones = true;
		private const bool _supportsDistanceOut = false;
		/// <summary>
		/// Five-element array whose entries are all null; it is passed as the extra literals to
		/// every PlaylistFromTrxNonCricket built here.
		/// </summary>
		private static readonly string[] _matchExtraLiterals = new string[5];

		/// <summary>
		/// Passed as the operator text to GetMatchViewExpressionTrxs for each team evaluation when
		/// trxs are requested.
		/// </summary>
		private const string bitwiseAndOperator = "&";

		/// <summary>
		/// Gets or sets the match identifier.
		/// </summary>
		/// <value>The match identifier.</value>
		public int MatchId { get; set; }
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title { get; set; }
		/// <summary>
		/// Gets or sets the score.
		/// </summary>
		/// <value>The score.</value>
		public string Score { get; set; }
		/// <summary>
		/// Gets or sets the date time of the match.
		/// </summary>
		/// <value>The match date time.</value>
		public string MatchDateTime { get; set; }
		/// <summary>
		/// Gets or sets the referee text.
		/// </summary>
		/// <value>The referee text.</value>
		public string RefereeText { get; set; }
		/// <summary>
		/// Gets or sets the long name for team A.
		/// </summary>
		/// <value>The long name for team A.</value>
		public string TeamALong { get; set; }
		/// <summary>
		/// Gets or sets the long name for team B.
		/// </summary>
		/// <value>The long name for team B.</value>
		public string TeamBLong { get; set; }
		/// <summary>
		/// Gets or sets the short name for team A.
		/// </summary>
		/// <value>The short name for team A.</value>
		public string TeamAShort { get; set; }
		/// <summary>
		/// Gets or sets the short name for team B.
		/// </summary>
		/// <value>The short name for team B.</value>
		public string TeamBShort { get; set; }
		/// <summary>
		/// Gets or sets the summary data.
		/// </summary>
		/// <value>the summary data.</value>
		public IList<MatchViewSummaryData> SummaryData { get; set; }
		/// <summary>
		/// Gets or sets the detail data.
		/// </summary>
		/// <value>The detail data.</value>
		public IList<MatchViewDetailData> DetailData { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MatchViewData"/> class.
		/// </summary>
		public MatchViewData()
		{
			// Every string starts empty and both lists start empty, so a default instance holds no
			// null strings or lists.
			MatchId = FP.UnknownId;
			Title = string.Empty;
			Score = string.Empty;
			MatchDateTime = string.Empty;
			RefereeText = string.Empty;
			TeamALong = string.Empty;
			TeamBLong = string.Empty;
			TeamAShort = string.Empty;
			TeamBShort = string.Empty;
			SummaryData = new List<MatchViewSummaryData>();
			DetailData = new List<MatchViewDetailData>();
		}

		/// <summary>
		/// Returns row title, then team index, then playlist rows for the match. Only rows that
		/// appear both in rowTitleToMatchTeamIndexes and in a summary block are included, since
		/// detail blocks are never searched. If matchViewXml is null, the result is empty. Team
		/// indexes come from the configuration map, not from the link parameters, and are passed on
		/// as the team slot for GetTrxSqlConditionFromMatchView.
		/// </summary>
		public static Dictionary<string, Dictionary<int, List<PlaylistRow>>> GetStatsDictionary(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContext userContext, SiteParametersContext store, MatchViewXml matchViewXml, ProductParams productParams, int matchId, Dictionary<string, int[]> rowTitleToMatchTeamIndexes)
		{
			string callType;
			int callLevel;
			// The region's call type and level choose the event reference XML, whose stat type
			// description template is later passed into the playlist builder.
			RegionManager.GetCache(dataAccess.Orm).FindGameAnalysisCallType(userContext.Region, out callType, out callLevel, true);
			EventRefXml eventRef = PlayersEventsViewModel.LoadEventRef(callType, (CallLevel)callLevel, store.EventRefXML);

			Dictionary<string, Dictionary<int, Tuple<bool, IList<Trx>>>> rowTitleToTeamIndexToTrxList = new Dictionary<string, Dictionary<int, Tuple<bool, IList<Trx>>>>();

			var allColumns = TacticalVideoCommon.AllPlaylistColumns(productParams);
			var zones = ZoneOrm.FindAll(gaDataAccess.Orm, null, null, null, -1);
			// The entity cache is shared with playlistFromTrx below, so it must be prepared before
			// CreateRowsFromTrx runs in the return statement.
			PlaylistFromTrxNonCricketEntityCache playlistEntityCache = new PlaylistFromTrxNonCricketEntityCache(gaDataAccess.Orm, allColumns, zones);
			PlaylistFromSelectionGeneric.StatTypeCache statTypeCache = new PlaylistFromSelectionGeneric.StatTypeCache(gaDataAccess.Orm);
			PlaylistFromTrxNonCricket playlistFromTrx = new PlaylistFromTrxNonCricket(
				playlistEntityCache, allColumns, false, _matchExtraLiterals, _usesTackles, _usesPossessions, _usesZones, _supportsDistanceOut,
				productParams.ProductNumber, productParams.PeriodChar, store.TacticalVideoDefaultPlaylistNotesFormat, eventRef.GetStatTypeCodeToDescriptionTemplate(),
				statTypeCache.LoadColors
			);

			if (matchViewXml != null) {
				Match match = new Match();
				// Find fills the empty Match in place; its team ids give the team slots that team
				// indexes select from.
				MatchOrm.Find(match, gaDataAccess.Orm, matchId, false);
				int[] matchTeamIds = match.GetTeamIds();
				// Only the summary rows' titles and link parameters are needed here, so player
				// data and trxs are not loaded.
				var matchViewLibDataByRow = GetMatchViewDetailsByMatch(gaDataAccess, matchViewXml, match, productParams, false, false);
				var matchIdToVideoList = gaDataAccess.GetMatchVideos(null, new int[] { matchId }).GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());

				// All trxs of the match are fetched once and then filtered in memory for each row
				// and team.
				Trx[] trxs = gaDataAccess.GetTrxs(null, new int[] { matchId });

				for (int i = 0; i < matchViewLibDataByRow.SummaryData.Count; i++) {
					MatchViewSummaryData summaryData = matchViewLibDataByRow.SummaryData[i];

					for (int j = 0; j < summaryData.Rows.Count; j++) {
						string rowTitle = summaryData.Rows[j].Title;
						int[] teamIndexes;

						// only process if we are interested in this and it has been loaded in
						if (rowTitleToMatchTeamIndexes.TryGetValue(rowTitle, out teamIndexes)) {
							// If the same title occurs in more than one summary block, the entry
							// from the later block replaces the earlier one.
							rowTitleToTeamIndexToTrxList[rowTitle] = new Dictionary<int, Tuple<bool, IList<Trx>>>();

							foreach (int teamIndex in teamIndexes) {
								bool ballInPlay;
								// The XML row index comes from the link parameters, not from j,
								// because GetMatchViewDetailsByMatch skips rows without an
								// expression, so j can lag behind the XML index.
								var fnIfTrxPassesFilters = GetTrxSqlConditionFromMatchView(matchViewXml, gaDataAccess, matchId, matchTeamIds, "Summary", i, summaryData.Rows[j].TeamALinkParams.RowIndex, teamIndex, null, out ballInPlay);

								rowTitleToTeamIndexToTrxList[rowTitle][teamIndex] = new Tuple<bool, IList<Trx>>(ballInPlay,
									trxs.Where(x => fnIfTrxPassesFilters(x.RecordData)).ToList());
							}
						}
					}
				}

				// Every selected record from all rows and teams is handed to the entity cache in a
				// single call, before any playlist row is built.
				playlistEntityCache.Prepare(rowTitleToTeamIndexToTrxList.SelectMany(x => x.Value.SelectMany(y => y.Value.Item2)).Select(z => z.RecordData).ToList(), null);
			}
			// When the row's expression involves contact type (Item1), the built rows are reduced
			// to paired spans; otherwise all built rows are kept.
			return rowTitleToTeamIndexToTrxList.ToDictionary(x => x.Key, x => x.Value.ToDictionary(y => y.Key, y => y.Value.Item1
				? FilterPlaylistRowsForBallInPlay(playlistFromTrx.CreateRowsFromTrx(true, y.Value.Item2.Select(q => q.RecordData).ToList(), null)).ToList()
				: playlistFromTrx.CreateRowsFromTrx(true, y.Value.Item2.Select(q => q.RecordData).ToList(), null).ToList()
			));
		}

		/// <summary>
		/// Walks the rows in order. A row whose ModDisplay is "STCY" is kept and opens a span. Rows
		/// inside the span are dropped until a row whose ModDisplay is "ENCY" closes it. The
		/// closing row is not kept, but it extends the kept row to end at its own mark plus
		/// lead-out. Rows outside a span that are not "STCY" are dropped. An unclosed "STCY" at the
		/// end is kept unchanged. The kept rows are the same objects as in the input, so they are
		/// modified in place.
		/// </summary>
		public static DalneTor.Playlist.PlaylistRow[] FilterPlaylistRowsForBallInPlay(IList<PlaylistRow> preFilteredPlaylistRows)
		{
			List<PlaylistRow> filteredPlaylistRows = new List<PlaylistRow>();
			bool stopCurrentlyOpen = false;
			foreach(var row in preFilteredPlaylistRows) {
				if (stopCurrentlyOpen) {
					if (row.GetString(PlaylistColumnId.ModDisplay) == "ENCY") {
						var startRow = filteredPlaylistRows[filteredPlaylistRows.Count - 1];
						stopCurrentlyOpen = false;

						// Example: the kept row has Mark 100, LeadIn 5 and Start 130, and the
						// closing row has Mark 140 and LeadOut 4. Then start2 = 144, mark1 = 95
						// and clipStart1 = 30 (the distance from mark to video position).
						double start2 = row.GetDouble(PlaylistColumnId.Mark) + row.GetDouble(PlaylistColumnId.LeadOut);
						double mark1 = startRow.GetDouble(PlaylistColumnId.Mark) - startRow.GetDouble(PlaylistColumnId.LeadIn);
						double clipStart1 = startRow.GetDouble(PlaylistColumnId.Start) - startRow.GetDouble(PlaylistColumnId.Mark);
						// Continuing the example: Mark becomes 119.5, with LeadOut and LeadIn both
						// 24.5. Start becomes 149.5, End 174 and ClipStart 125, so the clip covers
						// marks 95 to 144 shifted by 30.
						startRow.SetDouble(PlaylistColumnId.Mark, (mark1 + start2) / 2.0);
						startRow.SetDouble(PlaylistColumnId.LeadOut, start2 - startRow.GetDouble(PlaylistColumnId.Mark));
						startRow.SetDouble(PlaylistColumnId.LeadIn, startRow.GetDouble(PlaylistColumnId.Mark) - mark1);
						startRow.SetDouble(PlaylistColumnId.Start, clipStart1 + startRow.GetDouble(PlaylistColumnId.Mark));
						startRow.SetDouble(PlaylistColumnId.End, clipStart1 + startRow.GetDouble(PlaylistColumnId.Mark) + startRow.GetDouble(PlaylistColumnId.LeadOut));
						startRow.SetDouble(PlaylistColumnId.ClipStart, clipStart1 + startRow.GetDouble(PlaylistColumnId.Mark) - startRow.GetDouble(PlaylistColumnId.LeadIn));
						// DurationString is formatted from the new End value, which was set in the
						// previous step.
						startRow.SetString(PlaylistColumnId.DurationString, DalneTor.Video.DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(startRow.GetDouble(PlaylistColumnId.End)), false));
					}
				} else {
					if (row.GetString(PlaylistColumnId.ModDisplay) == "STCY") {
						stopCurrentlyOpen = true;
						filteredPlaylistRows.Add(row);
					}
				}
			}
			return filteredPlaylistRows.ToArray();
		}

		/// <summary>
		/// Builds one playlist row directly from a trx, without the playlist builder, using the
		/// match's videos to pick the file and offset. A trx type missing from
		/// statTypeCodeToStatType gets a placeholder StatType whose code and description are the
		/// trx type.
		/// </summary>
		public static PlaylistRow GetPlaylistRow(Trx trx, Dictionary<string, StatType> statTypeCodeToStatType, Dictionary<int, List<MatchVideo>> matchIdToMatchVideos, char periodChar)
		{
			PlaylistRow playlistRow = new PlaylistRow(new PlaylistRowStoreArray());
			string trxType = trx.TrxType;
			int millisecs = trx.Millisecs;
			int matchId = trx.MatchId;
			int periodId = trx.PeriodId;
			StatType statType;
			if (!statTypeCodeToStatType.TryGetValue(trxType, out statType)) {
				statType = new StatType { Code = trxType, Description = trxType };
			}
			// Offsets are indexed by angle minus one (0 to 5) and video sequence number (0 to 6).
			// Column 0 starts at 0 seconds and the other columns start at 10 seconds until a match
			// video overrides them.
			double[,] offsets = new double[6, 7];
			for (int p = 0; p < 6; p++) {
				offsets[p, 0] = 0;
				for (int i = 1; i <= 6; i++) {
					offsets[p, i] = 10;
				}
			}

			string[] videoFilenames = new string[7];
			for (int p = 0; p <= 6; p++) {
				videoFilenames[p] = "";
			}
			List<MatchVideo> matchVideos;
			// Every video must have an Angle from 1 to 6 and a VideoSeqNo from 0 to 6 for these
			// indexes to stay in range. Only angle 1 supplies filenames, and offsets are converted
			// from milliseconds to seconds.
			if (matchIdToMatchVideos.TryGetValue(matchId, out matchVideos)) {
				foreach (MatchVideo matchVideo in matchVideos) {
					if (matchVideo.Angle == 1) {
						videoFilenames[matchVideo.VideoSeqNo] = matchVideo.Filename;
					}
					offsets[matchVideo.Angle - 1, matchVideo.VideoSeqNo] = matchVideo.Offset / 1000.0;
				}
			}

			string videoFilename;
			double offset;
			// Only periods 1 to 6 look up angle 1's file and offset. Any other period gets no file
			// and a zero offset, so it falls back to the default filename.
			if (periodId > 0 && periodId <= 6) {
				videoFilename = videoFilenames[periodId];
				offset = offsets[0, periodId];
			} else {
				videoFilename = "";
				offset = 0;
			}
			var effectiveVideoFilename = string.IsNullOrEmpty(videoFilename) ? PlaylistGeneric.GetDefaultVideoFilename(matchId, periodChar, periodId) : videoFilename;

			double leadInSecs = statType.LeadInMillisecs / 1000.0;
			double leadOutSecs = statType.LeadOutMillisecs / 1000.0;
			double markSecs = (millisecs / 1000.0);
			// Example: a trx at 65000 ms with a 12000 ms offset and lead-in/lead-out of 3000 and
			// 2000 ms gives mark 65, clip point 77, clip start 74 and clip end 79 seconds.
			double clipStartSecs = markSecs + offset;
			double clipStartSecs_withLeadIn = clipStartSecs - leadInSecs;
			double clipStartSecs_plusLeadOut = clipStartSecs + leadOutSecs;
			playlistRow.SetRowMarkPoints(markSecs, leadInSecs, leadOutSecs, clipStartSecs_withLeadIn, clipStartSecs, clipStartSecs_plusLeadOut);
			playlistRow.SetInt32(PlaylistColumnId.Period, trx.PeriodId);
			playlistRow.SetDouble(PlaylistColumnId.Offset, offset);
			playlistRow.SetInt32(PlaylistColumnId.MatchId, trx.MatchId);
			playlistRow.SetString(PlaylistColumnId.VideoFile, effectiveVideoFilename);
			// The trx's CallNumber is stored in the OpponentTrxId column.
			playlistRow.SetInt32(PlaylistColumnId.OpponentTrxId, trx.CallNumber);
			playlistRow.SetInt32(PlaylistColumnId.TrxId, trx.Id);
			
			return playlistRow;
		}

		/// <summary>
		/// Returns null when matchViewXML is null or empty. Otherwise it parses the XML, building
		/// row expressions with a factory chosen by product number and call type.
		/// </summary>
		internal static MatchViewXml LoadMatchViewXml(IGADataAccess dal, ProductParams productParams, string matchViewXML, string callType,
			EventRefLevelCache eventRefLevelCache)
		{
			MatchViewXml matchViewXml = null;
			if (! string.IsNullOrEmpty(matchViewXML)) {
				using (var stringReader = new System.IO.StringReader(matchViewXML)) {
					using (var reader = System.Xml.XmlReader.Create(stringReader)) {
						// A newly created reader sits before the first node, so Read and
						// MoveToContent move it onto the root element that LoadFromXml expects.
						if (reader.NodeType == System.Xml.XmlNodeType.None) {
							reader.Read();
							reader.MoveToContent();
						}
						IMatchViewExpressionFactory mvxDetailExpressionFactory = MatchViewFactory.CreateExpressionFactory(productParams.ProductNumber, callType, dal, eventRefLevelCache);

						matchViewXml = MatchViewXml.LoadFromXml(reader, mvxDetailExpressionFactory, "", productParams.ProductNumber, callType, "", false);
					}
				}
			}
			return matchViewXml;
		}

		/// <summary>
		/// Parses entries separated by commas, each a row title optionally followed by team indexes
		/// separated by pipes, as in "Goals|a|b". Titles are not trimmed, so a space after a comma
		/// becomes part of the title. When a title repeats, the first entry wins. A null or empty
		/// input gives an empty map.
		/// </summary>
		internal static Dictionary<string, int[]> GetMatchTimelineRowTitleToTeamIndexes(string storeMatchTimelineViewRows)
		{
			if (string.IsNullOrEmpty(storeMatchTimelineViewRows)) {
				return new Dictionary<string, int[]>();
			}
			Dictionary<string, int[]> rowTitleToTeamIndex = new Dictionary<string, int[]>();
			foreach (string currentRawFormat in storeMatchTimelineViewRows.Split(',')) {
				int indexOfFirstPipe = currentRawFormat.IndexOf('|');
				string rowTitle;
				var teamsAsStrings = new string[0];

				if (indexOfFirstPipe >= 0) {
					rowTitle = currentRawFormat.Substring(0, indexOfFirstPipe);
					teamsAsStrings = currentRawFormat.Substring(indexOfFirstPipe + 1).Split('|');
				} else {
					rowTitle = currentRawFormat;
				}
				// convert the team indexes from strings to ints first, and only accept if it's a valid team index, and non-repetitive
				var teamIndexesAsInts = new int[teamsAsStrings.Length];
				int teamIndexesCount = 0;
				foreach (string teamAsString in teamsAsStrings) {
					int teamIndex;
					// Array.IndexOf searches only the filled slots. Without that limit, the
					// zero-initialized tail could make a valid index equal to zero look like a
					// duplicate.
					if (int.TryParse(teamAsString, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out teamIndex)
						&& (teamIndex >= (int)(TeamSelect.Both) && teamIndex <= (int)(TeamSelect.Away))
						&& (Array.IndexOf(teamIndexesAsInts, teamIndex, 0, teamIndexesCount) < 0)
					) {
						teamIndexesAsInts[teamIndexesCount] = teamIndex;
						++teamIndexesCount;
					}
				}
				// default to home and away teams if there was no list specified
				if (teamIndexesCount > 0) {
					Array.Resize(ref teamIndexesAsInts, teamIndexesCount);
				} else {
					teamIndexesAsInts = new int[] { (int)(TeamSelect.Home), (int)(TeamSelect.Away) };
				}
				if (! rowTitleToTeamIndex.ContainsKey(rowTitle)) {
					rowTitleToTeamIndex.Add(rowTitle, teamIndexesAsInts);
				}
			}
			return rowTitleToTeamIndex;
		}

		// given a match view row, retrieve the corresponding trx select condition to compute it from
		internal static Predicate<RecordData> GetTrxSqlConditionFromMatchView(
			MatchViewXml matchViewXml, 
			IGADataAccess gADataAccess, 
			int matchId, 
			int[] matchTeamIds,
			string matchViewType,
			int blockIndex,
			int blockSectionIndex,
			int blockSectionTeamIndex,
			int[] playerIds,
			out bool isBallInPlay
		)
		{
			Predicate<RecordData> selectCondition = x => false;
			isBallInPlay = false;
			MatchViewBlockXml blockXml;

			switch (matchViewType) {
				case "Summary": 
					blockXml = matchViewXml.SummaryBlocks[blockIndex]; break;
				case "Detail": 
					blockXml = matchViewXml.DetailBlocks[blockIndex]; break;
				default: 
					blockXml = null; break;
			}

			if (blockXml != null) {
				int[] matchIds = new int[] { matchId };
			
				GARowStateNonCricket rowStateStats = new GARowStateNonCricket() { MatchIds = matchIds };
				// A negative team slot leaves TeamId unset, so the predicate does not filter by
				// team. A non-negative slot must index matchTeamIds, so it must be 0 or 1.
				if (blockSectionTeamIndex >= 0) {
					rowStateStats.TeamId = matchTeamIds[blockSectionTeamIndex];
				}
				// A null or empty playerIds leaves the player filter unset.
				if ((playerIds != null) && playerIds.Length > 0) {
					rowStateStats.PlayerIds = playerIds;
				}

				Expression expression = blockXml.Rows[blockSectionIndex].Expression;
				if (expression != null) {
					selectCondition = expression.EvaluatePredicate(rowStateStats);
					isBallInPlay = ExpressionIsBallInPlay(expression);
				}
			}
			return selectCondition;
		}

		/// <summary>
		/// Depth-first search that returns true as soon as any node is a non-cricket specific node
		/// of type ContactType. The search stops at the first match.
		/// </summary>
		public static bool ExpressionIsBallInPlay(Expression expression)
		{
			if (expression.NodeType == ExpressionNodeType.Specific) {
				var specific = expression.Specific as GAExpressionNonCricket;
				if (specific != null && specific.NodeType == GAExpressionNonCricketNodeType.ContactType) {
					return true;
				}
			}
			if (expression.Children != null) {
				foreach(var childExp in expression.Children) {
					if (ExpressionIsBallInPlay(childExp)) {
						return true;
					}
				}
			}
			return false;
		}

		private static Trx[] GetMatchViewExpressionTrxs(Expression expression, IGAExpressionEvaluatorNonCricket stats, GARowStateNonCricket rowStateStatsNew, string sqlBitwiseAndOperator)
		{
			return null;
		}

		/// <summary>
		/// Resolves team names and codes, title, score and date, then evaluates each row expression
		/// of every summary and detail block three times: home, away and both. Rows with no
		/// expression are skipped, so the position of a row in Rows can differ from its XML row
		/// index. A null matchViewXml gives empty summary and detail lists.
		/// </summary>
		public static MatchViewData GetMatchViewDetailsByMatch(IGADataAccess gaDataAccess, MatchViewXml matchViewXml, Match match, ProductParams productParams, 
			bool loadPlayerData, bool loadTrxs)
		{
			int[] matchTeamIds = new int[2];
			for (int i = 0; i < 2; ++i) {
				matchTeamIds[i] = match.GetTeamId(i);
			}

			string[] teamNamesAtMatch = new string[2];
			string[] teamCodesAtMatch = new string[2];
			// Teams whose club is not found keep the names "Unknown" and "????".
			Club[] profileClubs = gaDataAccess.GetClubsByClubIds(null, matchTeamIds);
			for (int i = 0; i < 2; ++i) {
				teamNamesAtMatch[i] = "Unknown";
				teamCodesAtMatch[i] = "????";
				for (int k = 0; k < profileClubs.Length; ++k) {
					if (profileClubs[k].ClubId == matchTeamIds[i]) {
						teamNamesAtMatch[i] = profileClubs[k].Name;
						teamCodesAtMatch[i] = profileClubs[k].Code;
						break;
					}
				}
			}

			// Cricket uses its own start date; other sports take the date from GetMatchDate.
			var isCricket = FenlaNor.AMS.AMSData.MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());

			DateTime matchDate;
			if (isCricket)
				matchDate = match.DateStart_Cricket;
			else
				matchDate = match.GetMatchDate(false);

			string matchTitle = CommonAMSData.FormatMatchDescriptionAMS(match, teamNamesAtMatch[0], teamNamesAtMatch[1], isCricket);
			String matchScore = Convert.ToString(match.GetScores()[0]) + " - " + Convert.ToString(match.GetScores()[1]);
			string refereeText = "";
			
			var gaExpressionNonCricketDataAccess = new GAExpressionNonCricketDataAccess();
			var matchIds = gaExpressionNonCricketDataAccess.LoadMatches(gaDataAccess, new int[] { match.MatchId }, 0);
			// One row state is reused for every evaluation, so TeamId must be set immediately
			// before each Evaluate call. A TeamId of -1 selects both teams.
			GARowStateNonCricket rowStateStatsNew = new GARowStateNonCricket() { Stats = gaExpressionNonCricketDataAccess, MatchIds = matchIds};

			List<MatchViewSummaryData> summaryData = new List<MatchViewSummaryData>();
			List<MatchViewDetailData> detailData = new List<MatchViewDetailData>();
			if (matchViewXml != null) {
				ExpressionEnvironment environment = new ExpressionEnvironment(1);

				for (int i = 0; i < matchViewXml.SummaryBlocks.Length; ++i) {
					MatchViewBlockXml block = matchViewXml.SummaryBlocks[i];
					MatchViewSummaryData summaryDataRow = new MatchViewSummaryData { Title = block.Title };
					for (int j = 0; j < block.Rows.Length; ++j) {
						MatchViewRowXml row = block.Rows[j];
						Expression expression = row.Expression;
						if (expression != null) {
							MatchViewSummaryDataRow summaryDataRowRow = new MatchViewSummaryDataRow { Title = row.Text };
							bool success;

							rowStateStatsNew.TeamId = matchTeamIds[0];
							var teamAValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] teamATrxs = new Trx[0];
							if (loadTrxs) {
								teamATrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							rowStateStatsNew.TeamId = matchTeamIds[1];
							var teamBValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] teamBTrxs = new Trx[0];
							if (loadTrxs) {
								teamBTrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							rowStateStatsNew.TeamId = -1;
							var bothTeamsValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] bothTeamsTrxs = new Trx[0];

							if (loadTrxs) {
								bothTeamsTrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							// An empty format string is used when the row has none.
							string formatString = "";
							if (!string.IsNullOrEmpty(row.FormatString)) {
								formatString = row.FormatString;
							}

							summaryDataRowRow.TeamAValue = teamAValue.ToString(formatString);
							summaryDataRowRow.TeamBValue = teamBValue.ToString(formatString);
							summaryDataRowRow.BothTeamsValue = bothTeamsValue.ToString(formatString);
							// The link parameters record block, XML row and team selection so
							// GetTrxSqlConditionFromMatchView can rebuild the same filter later.
							summaryDataRowRow.TeamALinkParams = new MatchViewLinkParams {Type = "Summary", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Home), MatchId = match.MatchId, Trxs = teamATrxs };
							summaryDataRowRow.TeamBLinkParams = new MatchViewLinkParams {Type = "Summary", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Away), MatchId = match.MatchId, Trxs = teamBTrxs };
							summaryDataRowRow.BothTeamsLinkParams = new MatchViewLinkParams {Type = "Summary", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Both), MatchId = match.MatchId, Trxs = bothTeamsTrxs };
							summaryDataRow.Rows.Add(summaryDataRowRow);
						}
					}
					summaryData.Add(summaryDataRow);
				}

				for (int i = 0; i < matchViewXml.DetailBlocks.Length; ++i) {
					MatchViewBlockXml block = matchViewXml.DetailBlocks[i];
					MatchViewDetailData detailDataRow = new MatchViewDetailData { Title = block.Title };
					for (int j = 0; j < block.Rows.Length; ++j) {
						MatchViewRowXml row = block.Rows[j];
						Expression expression = row.Expression;
						if (expression != null) {
							MatchViewDetailDataRow detailRow = new MatchViewDetailDataRow { 
								Title = row.Text
								, BiggerIsBetter = row.BiggerIsBetter
								, MaxValue = row.MaximumValue
							};
							bool success;
							rowStateStatsNew.TeamId = matchTeamIds[0];
							var teamAValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] teamATrxs = new Trx[0];
							if (loadTrxs) {
								teamATrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							rowStateStatsNew.TeamId = matchTeamIds[1];
							var teamBValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] teamBTrxs = new Trx[0];
							if (loadTrxs) {
								teamBTrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							rowStateStatsNew.TeamId = -1;
							var bothTeamsValue = expression.Evaluate(environment, rowStateStatsNew, out success);
							Trx[] bothTeamsTrxs = new Trx[0];

							if (loadTrxs) {
								bothTeamsTrxs = GetMatchViewExpressionTrxs(expression, gaExpressionNonCricketDataAccess, rowStateStatsNew, bitwiseAndOperator);
							}

							string formatString = "";
							if (!string.IsNullOrEmpty(row.FormatString)) {
								formatString = row.FormatString;
							}

							// Detail rows keep both the raw values, for comparisons with
							// BiggerIsBetter and MaxValue, and the formatted text.
							detailRow.TeamAValue = teamAValue;
							detailRow.TeamBValue = teamBValue;
							detailRow.BothTeamsValue = bothTeamsValue;
							detailRow.TeamAText = teamAValue.ToString(formatString);
							detailRow.TeamBText = teamBValue.ToString(formatString);
							detailRow.BothTeamsText = bothTeamsValue.ToString(formatString);
							detailRow.TeamALinkParams = new MatchViewLinkParams { Type = "Detail", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Home), MatchId = match.MatchId, Trxs = teamATrxs };
							detailRow.TeamBLinkParams = new MatchViewLinkParams { Type = "Detail", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Away), MatchId = match.MatchId, Trxs = teamBTrxs };
							detailRow.BothTeamsLinkParams = new MatchViewLinkParams { Type = "Detail", BlockIndex = i, RowIndex = j, TeamIndex = (int)(TeamSelect.Both), MatchId = match.MatchId, Trxs = bothTeamsTrxs };
							detailDataRow.Rows.Add(detailRow);
						}
					}
					detailData.Add(detailDataRow);
				}
			}

			MatchViewData matchViewLibDataByRow = new MatchViewData {
				MatchId = match.MatchId,
				Title = matchTitle,
				Score = matchScore,
				MatchDateTime = matchDate.ToString("ddd MMM d yyy, h:mmtt"),
				RefereeText = refereeText,
				TeamALong = teamNamesAtMatch[0],
				TeamBLong = teamNamesAtMatch[1],
				TeamAShort = teamCodesAtMatch[0],
				TeamBShort = teamCodesAtMatch[1],
				SummaryData = summaryData,
				DetailData = detailData
			};

			// Load the player details if called for
			if (loadPlayerData) {
				var allMatchPlayers = gaDataAccess.GetMatchPlayers(null, new int[] { match.MatchId });
				// Players are split by comparing their club id with each team slot, so a player
				// whose club matches neither team is skipped.
				List<MatchPlayer> homeMatchPlayers = allMatchPlayers.Where(x => x.ClubId == matchTeamIds[0]).ToList();
				List<MatchPlayer> awayMatchPlayers = allMatchPlayers.Where(x => x.ClubId == matchTeamIds[1]).ToList();
				// go through all the possibilities of summary items
				List<List<string>> homePlayerStatsValues = new List<List<string>>();
				List<List<string>> awayPlayerStatsValues = new List<List<string>>();
				if (matchViewXml != null) {
					ExpressionEnvironment environment = new ExpressionEnvironment(1);
					bool success;

					for (int i = 0; i < matchViewXml.SummaryBlocks.Length; ++i) {
						MatchViewBlockXml block = matchViewXml.SummaryBlocks[i];
						for (int j = 0; j < block.Rows.Length; ++j) {
							MatchViewRowXml row = block.Rows[j];
							Expression expression = row.Expression;
							if (expression != null) {
								string formatString = "";
								if (!string.IsNullOrEmpty(row.FormatString)) {
									formatString = row.FormatString;
								}

								List<string> homePlayerRowStatsValues = new List<string>();
								for (int k = 0; k < homeMatchPlayers.Count; ++k) {
									// Each player is evaluated on its own by setting TeamId and a
									// single-entry PlayerIds on the shared row state, which keeps
									// the last player's ids afterwards.
									rowStateStatsNew.TeamId = matchTeamIds[0];
									rowStateStatsNew.PlayerIds = new int[] { homeMatchPlayers[k].PlayerId };
									var teamAValue = expression.Evaluate(environment, rowStateStatsNew, out success);
									homePlayerRowStatsValues.Add(teamAValue.ToString(formatString));
								}
								homePlayerStatsValues.Add(homePlayerRowStatsValues);

								List<string> awayPlayerRowStatsValues = new List<string>();
								for (int k = 0; k < awayMatchPlayers.Count; ++k) {
									rowStateStatsNew.TeamId = matchTeamIds[1];
									rowStateStatsNew.PlayerIds = new int[] { awayMatchPlayers[k].PlayerId };
									var teamBValue = expression.Evaluate(environment, rowStateStatsNew, out success);
									awayPlayerRowStatsValues.Add(teamBValue.ToString(formatString));
								}
								awayPlayerStatsValues.Add(awayPlayerRowStatsValues);
							}
						}
					}
				}
			}
			return matchViewLibDataByRow;
		}

		/// <summary>
		/// Static helpers for playlist values: player score text and default video filenames.
		/// </summary>
		public static class PlaylistGeneric {
			public const double DefaultWhistleOffset = 10.0;

			/// <summary>
			/// Only tennis is handled; any other product throws ArgumentOutOfRangeException.
			/// </summary>
			public static string PlayerScoreFromTrx(ProductNumber product, int playerScore)
			{
				if (product == ProductNumber.Tennis) {
					return TrxScoreToString_Tennis.PlayerScoreToString(playerScore);
				}
				throw new ArgumentOutOfRangeException("product", "Unexpected product number = " + product.ToString());
			}

			/// <summary>
			/// Pads the match id to at least six digits, then appends the period character and the
			/// period id, using the invariant culture. For example, match 1234, 'H' and period 2
			/// give "001234H2", while a seven-digit id is not cut.
			/// </summary>
			public static string GetDefaultVideoFilename(int matchId, char periodChar, int periodId)
			{
				IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;
				return string.Concat(matchId.ToString(new string('0', 6), formatProvider), periodChar.ToString(), periodId.ToString(formatProvider));
			}
		}
	}
}

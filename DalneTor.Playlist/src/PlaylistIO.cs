/*
 * Reads and writes playlists kept as INI-style text: a [General] header, a [Cols] list of column
 * keys and custom names, and [Rows] of '~'-separated values. Every long value is split into
 * numbered chunk keys and passed through a security transform. Loading checks the version string,
 * then product, call type, mode, source id and column count, and decodes column positions and
 * rows. It then fills in video file names, period and camera offsets, video-existence flags and
 * mark points using three lookup delegates supplied by the caller. Saving writes only the columns
 * that carry data, in the V2 mode with the V1.08 version string, and further writers export chosen
 * columns as XML, CSV or tab-separated text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.Playlist
{
    /// <summary>
    /// Holds no instance state; the load and save paths share only _storageChunkLength and
    /// _offsetOverrideColumnsUpToV108, plus the chunk, '~' and column-position conventions that
    /// each side must mirror for a saved file to load again.
    /// </summary>
    public static class PlaylistIO
    {
        /// <summary>
        /// Short overload for callers that do not need the source id or the custom column names; it
        /// forwards to the full overload and discards those two outputs, so it also returns null
        /// with errorMessage set when the version is not recognized.
        /// </summary>
        public static PlaylistRow[] LoadPlaylist(TextReader reader,
                                                 ProductNumber expectedProductNumber,
                                                 string expectedProductName,
                                                 IList<string> expectedCallTypes,
                                                 char periodChar,
                                                 double offsetDefault,
                                                 PlaylistFindMatchIds findMatchIds,
                                                 PlaylistFindMatchVideos findMatchVideos,
                                                 PlaylistFindTrxCrickets findTrxCrickets,
                                                 IProgressLevel progressLevel,
                                                 out string playlistCallType,
                                                 out DateTime playlistDateTimeCreated,
                                                 out string errorMessage)
        {
            return PlaylistIO.LoadPlaylist(reader,
                                           expectedProductNumber,
                                           expectedProductName,
                                           expectedCallTypes,
                                           periodChar,
                                           offsetDefault,
                                           findMatchIds,
                                           findMatchVideos,
                                           findTrxCrickets,
                                           progressLevel,
                                           out playlistCallType,
                                           out playlistDateTimeCreated,
                                           out PlaylistSourceId sourceId,
                                           out string[] customColumnNames,
                                           out errorMessage);
        }

        /// <summary>
        /// Builds a fresh array of 352 empty strings indexed by column id ordinal, which is the
        /// shape that ReadCustomColumnNames_V107_108 fills and SavePlaylist reads back by the same
        /// ordinal. Entries start as "" rather than null, so any slot can be read without a null
        /// test, and each call returns a new array that the caller may change freely.
        /// </summary>
        public static string[] InitializeCustomColumnNames()
        {
            const int minimumLength = 352;
            const string emptyName = "";

            string[] customColumnNames = new string[minimumLength];
            for (int index = 0; index < customColumnNames.Length; index++)
            {
                customColumnNames[index] = emptyName;
            }
            return customColumnNames;
        }

        /// <summary>
        /// Full load entry point: reads the whole reader into an IniFile and dispatches on
        /// General.Version, where all three accepted strings share one parser. Any other version,
        /// including a missing one, yields null and a user-facing errorMessage. Problems the parser
        /// does not turn into messages, such as a malformed DateCreated or a null delegate, come
        /// out as exceptions instead.
        /// </summary>
        public static PlaylistRow[] LoadPlaylist(TextReader reader,
                                                 ProductNumber expectedProductNumber,
                                                 string expectedProductName,
                                                 IList<string> expectedCallTypes,
                                                 char periodChar,
                                                 double offsetDefault,
                                                 PlaylistFindMatchIds findMatchIds,
                                                 PlaylistFindMatchVideos findMatchVideos,
                                                 PlaylistFindTrxCrickets findTrxCrickets,
                                                 IProgressLevel progressLevel,
                                                 out string playlistCallType,
                                                 out DateTime playlistDateTimeCreated,
                                                 out PlaylistSourceId sourceId,
                                                 out string[] customColumnNames,
                                                 out string errorMessage)
        {

            // Every out parameter gets a default first, because the unknown-version path below
            // returns without going through the parser that would otherwise assign them.
            playlistCallType = "";
            playlistDateTimeCreated = FP.UnknownDate;

            sourceId = PlaylistSourceId.Unknown;
            customColumnNames = PlaylistIO.InitializeCustomColumnNames();


            // The reader is consumed here in one pass; nothing later reads from it again, so all
            // further lookups work on the in-memory IniFile.
            IniFile iniFile = new IniFile();
            iniFile.Load(reader);

            string fileVersion = iniFile.ReadValue("General", "Version", "");
            // The comparison is ordinal and case-insensitive, so a difference in letter case is
            // accepted, but extra spaces or any other variation of the text are not.
            if (string.Equals(fileVersion, "DalneTor EDL V1.07", StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileVersion, "DalneTor Playlist V1.07", StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileVersion, "DalneTor Playlist V1.08", StringComparison.OrdinalIgnoreCase))
            {
                return PlaylistIO.LoadPlaylist_V107_108(iniFile,
                                                        expectedProductNumber,
                                                        expectedProductName,
                                                        expectedCallTypes,
                                                        periodChar,
                                                        offsetDefault,
                                                        findMatchIds,
                                                        findMatchVideos,
                                                        findTrxCrickets,
                                                        progressLevel,
                                                        out playlistCallType,
                                                        out playlistDateTimeCreated,
                                                        out sourceId,
                                                        out customColumnNames,
                                                        out errorMessage);
            }

            // The message is built in parts: a reason that separates an absent version from an
            // unrecognized one, then the expected product name, then advice lines separated by
            // newlines.
            errorMessage = "This playlist could not be loaded because it ";
            if (string.IsNullOrEmpty(fileVersion))
            {
                errorMessage += "does not contain a file version.";
            }
            else
            {
                errorMessage += "contains an unrecognized file version = " + fileVersion;
            }
            errorMessage += "\n" + expectedProductName + " requires a recognized file version to correctly load playlists.";
            errorMessage += "\n\nThis could be caused by corruption when transferred by e-mail, by a storage device failure,"
                          + "\nor by a problem when originally saving the playlist."
                          + "\nTry re-saving the original playlist and opening it again.";

            return null;
        }


        /// <summary>
        /// Parses the shared 1.07/1.08 layout in a fixed order. First come the delegate checks,
        /// then product, call type, date, mode, source id and column count from [General] and
        /// [Cols]. Then, under one decoder, it reads column positions, custom names, the row count
        /// and the rows, and finally enriches the rows from the three delegates. Each failing step
        /// returns null with its own errorMessage and no later step runs. A cancel through
        /// progressLevel stops row reading and returns the rows read so far, with no error.
        /// </summary>
        static PlaylistRow[] LoadPlaylist_V107_108(IniFile iniFile,
                                                   ProductNumber expectedProductNumber,
                                                   string expectedProductName,
                                                   IList<string> expectedCallTypes,
                                                   char periodChar,
                                                   double offsetDefault,
                                                   PlaylistFindMatchIds findMatchIds,
                                                   PlaylistFindMatchVideos findMatchVideos,
                                                   PlaylistFindTrxCrickets findTrxCrickets,
                                                   IProgressLevel progressLevel,
                                                   out string callType,
                                                   out DateTime dateTimeCreated,
                                                   out PlaylistSourceId sourceId,
                                                   out string[] customColumnNames,
                                                   out string errorMessage)
        {

            // Defaults for the out values, so that every early return below leaves them assigned.
            callType = "";
            dateTimeCreated = FP.UnknownDate;
            errorMessage = "";

            bool isOk = true;

            sourceId = PlaylistSourceId.Unknown;
            customColumnNames = PlaylistIO.InitializeCustomColumnNames();

            // Invariant culture keeps number and date parsing independent of the user's regional
            // settings; it matches the invariant formatting SavePlaylist uses when writing.
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;
            PlaylistColumnInvariant[] columns = PlaylistColumns.Invariant;

            // A null delegate throws ArgumentNullException here. The delegates are only called
            // after every row has been read, so checking them first avoids reading a whole file
            // before failing.
            if (!PlaylistIO.ValidLoadPlaylistParams_V107_108(findMatchIds,
                                                             findMatchVideos,
                                                             findTrxCrickets))
            {
                return null;
            }

            // The product is checked before the call type, so a playlist from another product
            // reports the product mismatch even when its call type differs as well.
            if (!PlaylistIO.ValidProduct_V107_108(iniFile,
                                                  expectedProductNumber,
                                                  expectedProductName,
                                                  formatProvider,
                                                  out errorMessage))
            {
                return null;
            }

            if (!PlaylistIO.ValidCallType_V107_108(iniFile,
                                                   expectedCallTypes,
                                                   formatProvider,
                                                   out errorMessage))
            {
                return null;
            }

            // CallType was already validated and is read again only for the caller. DateCreated
            // stays FP.UnknownDate when absent or empty; a present value has already been parsed
            // once in ValidCallType_V107_108, so this parse cannot fail where that one passed.
            callType = iniFile.ReadValue("General", "CallType", "");
            string dateCreatedText = iniFile.ReadValue("General", "DateCreated", null);
            if (!string.IsNullOrEmpty(dateCreatedText))
            {
                dateTimeCreated = DateTime.Parse(dateCreatedText, formatProvider);
            }

            PlaylistSecurityVersion securityVersion;
            // Mode picks the decoder: a missing Mode gives V1, and any value other than 1 or 2
            // fails with a message.
            if (!PlaylistIO.ReadSecurityVersion_V107_108(iniFile,
                                                          formatProvider,
                                                          out securityVersion,
                                                          out errorMessage))
            {
                return null;
            }

            // An unparsable SourceId is not an error and leaves sourceId as Unknown; only a
            // negative number fails.
            if (!PlaylistIO.ReadSourceId_V107_108(iniFile,
                                                  formatProvider,
                                                  out sourceId,
                                                  out errorMessage))
            {
                return null;
            }

            int colCount;
            // colCount is the number of '~'-separated entries expected in Cols.Names and in every
            // Rows.Text_N, and both readers reject any other count.
            if (!PlaylistIO.ReadColCount_V107_108(iniFile,
                                                  formatProvider,
                                                  out colCount,
                                                  out errorMessage))
            {
                return null;
            }

            string errorString = "";

            PlaylistRow[] rows = null;
            int rowCountRead = 0;
            int rowCount;

            // One decoder instance serves Cols.Names, Cols.CustomColumnNames and every row; it is
            // disposed when this block ends, before the enrichment phase, which works only on
            // plain values.
            using (IPlaylistSecurityTransform decoder = PlaylistSecurity.CreateDecoder(securityVersion))
            {
            
                //
                // Read Cols.Names = {ColumnId}~... in Cols.Index order (no logical significance)
                //
                int[] columnIndexes;
                // columnIndexes maps each column id ordinal to its position among a row's values,
                // or -1 when the file lacks that column; both ReadCustomColumnNames_V107_108 and
                // ReadRow_V107_108 index through it.
                if (!PlaylistIO.ReadColumnIndexes_V107_108(iniFile,
                                                           columns,
                                                           colCount,
                                                           decoder,
                                                           out columnIndexes,
                                                           out errorMessage))
                {
                    return null;
                }

                //
                // Read Cols.CustomColumnNames
                //
                if (!PlaylistIO.ReadCustomColumnNames_V107_108(iniFile,
                                                               decoder,
                                                               columnIndexes,
                                                               out customColumnNames,
                                                               out errorMessage))
                {
                    return null;
                }

                //
                // Read Rows.Count
                //
                if (!PlaylistIO.ReadRowCount_V107_108(iniFile,
                                                      formatProvider,
                                                      out rowCount,
                                                      out errorMessage))
                {
                    return null;
                }

                // The progress range is set only when there is something to read, so an empty
                // playlist leaves progressLevel's range as the caller left it.
                if (progressLevel != null
                    && rowCount > 0)
                {
                    progressLevel.Value = 0;
                    progressLevel.Maximum = rowCount;
                }

                var rowList = new List<PlaylistRow>();
                // Row keys are 1-based (Text_1 to Text_{rowCount}), matching the rowIndex + 1
                // naming in SavePlaylist.
                for (int rowNumber = 1; rowNumber <= rowCount; rowNumber++)
                {
                    // Progress is reported and cancellation polled only on every 20th row, so
                    // other rows cost just a modulo test. Example: with 45 rows, Value becomes 19
                    // at row 20 and 39 at row 40. A cancel seen at row 40 stops before that row is
                    // read, leaving 39 rows.
                    if (progressLevel != null
                        && (rowNumber % 20) == 0)
                    {
                        progressLevel.Value = rowNumber - 1;
                        if (progressLevel.Cancelled)
                        {
                            break;
                        }
                    }

                    //
                    // Read Rows.Text_{N} = ~{vn}~{vn}~{vn}...~
                    //
                    PlaylistRow row;
                    // A single bad or missing row aborts the whole load with null, and the rows
                    // already read are dropped with it.
                    if (!PlaylistIO.ReadRow_V107_108(iniFile,
                                                     decoder,
                                                     expectedProductNumber,
                                                     columnIndexes,
                                                     colCount,
                                                     rowNumber,
                                                     offsetDefault,
                                                     out row,
                                                     out errorMessage))
                    {
                        return null;
                    }

                    rowList.Add(row);
                    ++rowCountRead;
                }

                // After a cancel, this array holds only the rows read before it.
                rows = rowList.ToArray();

                // On both completion and cancellation, the bar is pushed to its Maximum.
                if (progressLevel != null)
                {
                    progressLevel.Value = progressLevel.Maximum;
                }
                progressLevel = null;
            }

            //
            // The playlist now contains just plain values (not encrypted)
            //
            Array.Resize(ref rows, rowCountRead);

            // prepare video file information
            if (rows.Length > 0)
            {
                // Collects the distinct positive match ids. Rows whose Match is zero or negative
                // take no part in the video lookup, but their mark points are still recomputed
                // further down.
                var matchIds = new HashSet<int>();
                foreach (var row in rows)
                {
                    int matchId = row.GetInt32(PlaylistColumnId.Match);
                    if (matchId > 0)
                    {
                        matchIds.Add(matchId);
                    }
                }

                // The caller decides which match ids to look up, and only the ids it returns get
                // map entries, so rows of other matches receive no file name, offset or trx data.
                // A null result throws rather than being treated as empty.
                var matchIdsToKeep = findMatchIds(matchIds);
                if (matchIdsToKeep == null)
                {
                    throw new InvalidOperationException("findMatchIds returned null");
                }

                // Each kept id gets an empty list even when no video is later found for it. The
                // row lookup below therefore still succeeds, and such rows get default file names
                // and offsetDefault offsets.
                var matchVideosMap = new Dictionary<int, List<PlaylistMatchVideo>>(matchIdsToKeep.Count);

                Dictionary<int, List<PlaylistTrxCricket>> trxCricketsMap = null;
                // Trx cricket data is gathered only for ProductNumber.CricketTraining; for other
                // products trxCricketsMap stays null and every branch that uses it is skipped.
                if (expectedProductNumber == ProductNumber.CricketTraining)
                {
                    trxCricketsMap = new Dictionary<int, List<PlaylistTrxCricket>>(matchIdsToKeep.Count);
                }

                // When no ids are kept, neither findMatchVideos nor findTrxCrickets is called.
                if (matchIdsToKeep.Count > 0)
                {
                    foreach (var matchId in matchIdsToKeep)
                    {
                        if (!matchVideosMap.ContainsKey(matchId))
                        {
                            matchVideosMap.Add(matchId, new List<PlaylistMatchVideo>());
                        }

                        if (trxCricketsMap != null
                            && !trxCricketsMap.ContainsKey(matchId))
                        {
                            trxCricketsMap.Add(matchId, new List<PlaylistTrxCricket>());
                        }
                    }

                    // Video records for ids outside the map are ignored. Within one match, records
                    // with the same VideoSeqNo and Angle keep only the first one returned.
                    var matchVideos = findMatchVideos(matchIdsToKeep);
                    if (matchVideos == null)
                    {
                        throw new InvalidOperationException("findMatchVideos returned null");
                    }

                    foreach (var matchVideo in matchVideos)
                    {
                        List<PlaylistMatchVideo> matchVideos2;
                        if (matchVideosMap.TryGetValue(matchVideo.MatchId, out matchVideos2))
                        {
                            bool isMatched = false;
                            foreach (var matchVideo2 in matchVideos2)
                            {
                                if (matchVideo2.VideoSeqNo == matchVideo.VideoSeqNo
                                    && matchVideo2.Angle == matchVideo.Angle)
                                {
                                    isMatched = true;
                                    break;
                                }
                            }

                            if (!isMatched)
                            {
                                matchVideos2.Add(matchVideo);
                            }
                        }
                    }

                    if (trxCricketsMap != null)
                    {
                        // Trx records are filtered the same way: ids outside the map are dropped,
                        // and duplicates by TeamBattingId, InningId and TrxId keep only the first.
                        var trxCrickets = findTrxCrickets(matchIdsToKeep);
                        if (trxCrickets == null)
                        {
                            throw new InvalidOperationException("findTrxCrickets returned null");
                        }

                        foreach (var trxCricket in trxCrickets)
                        {
                            List<PlaylistTrxCricket> trxCricketList;
                            if (trxCricketsMap.TryGetValue(trxCricket.MatchId, out trxCricketList))
                            {
                                bool isMatched = false;
                                foreach (var trxCricket2 in trxCricketList)
                                {
                                    if (trxCricket2.TeamBattingId == trxCricket.TeamBattingId
                                        && trxCricket2.InningId == trxCricket.InningId
                                        && trxCricket2.TrxId == trxCricket.TrxId)
                                    {
                                        isMatched = true;
                                        break;
                                    }
                                }

                                if (!isMatched)
                                {
                                    trxCricketList.Add(trxCricket);
                                }
                            }
                        }
                    }
                }

                // apply video file information to playlist

                int matchId0 = -1;
                // matchId0 remembers the match whose tables are loaded, so the tables are rebuilt
                // only when a row's Match differs from the previous positive one. A run of rows
                // from the same match shares one build, and foundMatchVideos carries over with it.
                bool foundMatchVideos = false;
                const int periodCountMax = 6;
                const int angleCountMax = 6;
                // The tables are indexed by zero-based period and angle: fileNameList holds the
                // angle-1 file name per period, and offsetList holds the offset in seconds per
                // period and angle. Video records with a period or angle above 6 are never looked
                // at.
                string[] fileNameList = new string[periodCountMax];
                double[,] offsetList = new double[periodCountMax, angleCountMax];

                foreach (var row in rows)
                {
                    int matchId = row.GetInt32(PlaylistColumnId.Match);

                    if (matchId > 0)
                    {
                        if (matchId0 != matchId)
                        {
                            matchId0 = matchId;
                            List<PlaylistMatchVideo> matchVideos;
                            foundMatchVideos = matchVideosMap.TryGetValue(matchId, out matchVideos);

                            // default to playlist file name
                            for (int period0 = 0; period0 < periodCountMax; ++period0)
                            {
                                // Every slot is reset to "" and offsetDefault, so values from the
                                // previous match cannot leak into this one.
                                fileNameList[period0] = "";
                                for (int angle0 = 0; angle0 < angleCountMax; ++angle0)
                                {
                                    offsetList[period0, angle0] = offsetDefault;
                                }
                            }

                            if (foundMatchVideos)
                            {
                                for (int period0 = 0; period0 < periodCountMax; ++period0)
                                {
                                    for (int angle0 = 0; angle0 < angleCountMax; ++angle0)
                                    {
                                        // Each of the 36 slots scans the match's list for the
                                        // first record with VideoSeqNo equal to period0 + 1 and
                                        // Angle equal to angle0 + 1.
                                        PlaylistMatchVideo matchVideoMatch = null;
                                        foreach (var matchVideo in matchVideos)
                                        {
                                            if (matchVideo.MatchId == matchId
                                                && matchVideo.VideoSeqNo == period0 + 1
                                                && matchVideo.Angle == angle0 + 1)
                                            {
                                                matchVideoMatch = matchVideo;
                                                break;
                                            }
                                        }

                                        if (matchVideoMatch != null)
                                        {
                                            // Only angle 1 supplies the period's file name, while
                                            // every angle supplies an offset. Offsets arrive in
                                            // milliseconds and are stored in seconds; for example,
                                            // OffsetMilliseconds 2500 gives 2.5.
                                            if (angle0 == 0)
                                            {
                                                fileNameList[period0] = matchVideoMatch.FileName;
                                            }
                                            offsetList[period0, angle0] = matchVideoMatch.OffsetMilliseconds / 1000d;
                                        }
                                    }
                                }
                            }
                        }

                        if (foundMatchVideos)
                        {
                            // Period is 1-based. A row whose Period is outside 1–6 gets no
                            // FileName or PeriodOffset update here, but its per-angle offset
                            // columns below are still written.
                            int period = row.GetInt32(PlaylistColumnId.Period);

                            // update name/format
                            for (int period0 = 0; period0 < periodCountMax; ++period0)
                            {
                                if (period0 + 1 == period)
                                {
                                    var fileName = fileNameList[period0];
                                    // Falls back when the period has no angle-1 file. Example: for
                                    // match 42, period 2 and periodChar '-', a non-cricket row
                                    // gets "000042-2", while a CricketTraining row gets "".
                                    if(string.IsNullOrEmpty(fileName))
                                    {
                                        // support absence of periods
                                        if (expectedProductNumber == ProductNumber.CricketTraining)
                                        {
                                            fileName = "";
                                        }
                                        else 
                                        {

                                            fileName = PlaylistIO.GetDefaultVideoFileName(matchId,
                                                                                            periodChar,
                                                                                            period);
                                        }
                                    }
                                    // PeriodOffset takes the angle-1 offset, which stays
                                    // offsetDefault when there is no angle-1 record for that
                                    // period.
                                    row.SetString(PlaylistColumnId.FileName, fileName);
                                    row.SetDouble(PlaylistColumnId.PeriodOffset, offsetList[period0, 0]);
                                }

                                // Writes every period's angle offsets, not just the row's own
                                // period. The column comes from
                                // PeriodCameraAngleToPlaylistColumnId, which receives the period
                                // 1-based and the angle 0-based; slots it maps to no column are
                                // skipped.
                                for (int angle0 = 0; angle0 < angleCountMax; ++angle0)
                                {
                                    PlaylistColumnId columnId;
                                    if (PlaylistUtilities.PeriodCameraAngleToPlaylistColumnId(period0 + 1,
                                                                                                angle0,
                                                                                                out columnId))
                                    {
                                        row.SetDouble(columnId, offsetList[period0, angle0]);
                                    }
                                }
                            }
                        }

                        List<PlaylistTrxCricket> trxCrickets;
                        if (trxCricketsMap != null
                            && trxCricketsMap.TryGetValue(matchId, out trxCrickets))
                        {
                            // The trx record must match the row on batting team, innings and the
                            // row's Id column, all three at once.
                            int teamBattingId = row.GetInt32(PlaylistColumnId.TeamBattingId);
                            int inningId = row.GetInt32(PlaylistColumnId.Innings);
                            int trxId = row.GetInt32(PlaylistColumnId.Id);

                            PlaylistTrxCricket trxCricketMatch = null;
                            foreach (var trxCricket in trxCrickets)
                            {
                                if (trxCricket.TeamBattingId == teamBattingId
                                    && trxCricket.InningId == inningId
                                    && trxCricket.TrxId == trxId)
                                {
                                    trxCricketMatch = trxCricket;
                                    break;
                                }
                            }

                            if (trxCricketMatch != null)
                            {
                                int vid = 0;
                                // vid is a camera number taken from the last character before the
                                // file extension. Example: "000042-2B.mp4" gives 'B', which is 2.
                                // If the final path segment has no dot, the last character of the
                                // whole name is used, so "clips.v1\match7c" gives 'C', which is 3.
                                // A non-letter leaves vid at 0.
                                string videoFileName = row.GetString(PlaylistColumnId.FileName);
                                if (videoFileName != null)
                                {
                                    int fileNameExtensionIndex = videoFileName.Length - 1;

                                    int lastDotIndex = videoFileName.LastIndexOf('.');
                                    if (lastDotIndex >= 0
                                        && videoFileName.IndexOfAny(new[] { ':', '/', '\\' }, lastDotIndex + 1) < 0)
                                    {
                                        fileNameExtensionIndex = lastDotIndex - 1;
                                    }

                                    if (fileNameExtensionIndex >= 0)
                                    {
                                        char fileNameCamera = char.ToUpperInvariant(videoFileName[fileNameExtensionIndex]);
                                        if (char.IsLetter(fileNameCamera))
                                        {
                                            // Letter-to-camera mapping: 'A' gives 1, and each
                                            // later letter gives the next camera number.
                                            // Example: 'A' - 'A' + 1 = 1, 'B' gives 2, 'C' gives
                                            // 3.
                                            vid = (fileNameCamera - 'A') + 1;
                                        }
                                    }
                                }

                                // These defaults come from the trx record and are kept unchanged
                                // whenever vid is outside 1–5.
                                bool videoExists = trxCricketMatch.VideoExists;
                                int videoExistsMask = trxCricketMatch.VideoExistsMask;

                                if (vid >= 1 && vid <= 5)
                                {
                                    byte videoAngleCount = trxCricketMatch.VideoClipCount;
                                    if (videoAngleCount == byte.MaxValue)
                                    {
                                        // old search procedure only tested camera A...
                                        videoAngleCount = 1;
                                    }

                                    // At most the clip count. Example: with 1 clip and
                                    // vid 1, videoExists becomes true.
                                    videoExists = vid <= videoAngleCount;
                                }

                                // VideoExistsMask is written only when the record's mask is
                                // non-negative, so a negative mask leaves the row's loaded value
                                // in place; VideoAngleCount is always copied from the record.
                                row.SetBoolean(PlaylistColumnId.VideoExists, videoExists);
                                if (videoExistsMask >= 0)
                                {
                                    // have bitmask with additional camera angles
                                    row.SetInt32(PlaylistColumnId.VideoExistsMask, videoExistsMask);
                                }
                                row.SetInt32(PlaylistColumnId.VideoAngleCount, trxCricketMatch.VideoAngleCount);
                            }
                        }
                    }

                    // now update mark points

                    double periodOffset = row.GetDouble(PlaylistColumnId.PeriodOffset);
                    // Mark points are recomputed for every row, including rows with no Match or no
                    // video data, using whatever PeriodOffset the row now holds.
                    double markRaw = row.GetDouble(PlaylistColumnId.MarkRaw);
                    double leadIn = row.GetDouble(PlaylistColumnId.LeadIn);
                    double leadOut = row.GetDouble(PlaylistColumnId.LeadOut);
                    double mark = row.GetDouble(PlaylistColumnId.Mark);
                    double markIn = row.GetDouble(PlaylistColumnId.MarkIn);
                    double markOut = row.GetDouble(PlaylistColumnId.MarkOut);
                    
                    // This branch runs only when the stored values are exactly 0, 7 and 10, and it
                    // then derives them from the absolute mark points. Example: Mark 100, MarkIn
                    // 93, MarkOut 110 and PeriodOffset 20 give MarkRaw 80, LeadIn 7 and LeadOut
                    // 10.
                    if (markRaw == 0d
                        && leadIn == 7d
                        && leadOut == 10d)
                    {
                        // fix for playlist prior to g3server change to v1.07
                        // no MarkRaw/LeadIn/LeadOut values
                        // MarkIn/LeadIn-based...
                        markRaw = Math.Max(0d, mark - periodOffset);
                        leadIn = Math.Max(0d, mark - markIn);
                        leadOut = Math.Max(0d, markOut - mark);
                    }

                    // ... MarkRaw + PeriodOffset-based
                    double leadInDelta = mark - markIn;
                    // Mark is rebuilt as MarkRaw plus the current PeriodOffset, and MarkIn and
                    // MarkOut keep their earlier distances from Mark, not LeadIn and LeadOut.
                    // Example: MarkRaw 80, PeriodOffset 25, old Mark 100, MarkIn 93 and MarkOut
                    // 110 give Mark 105, MarkIn 98 and MarkOut 115. MarkIn is clamped at 0;
                    // MarkOut is not clamped.
                    double leadOutDelta = markOut - mark;
                    mark = markRaw + periodOffset;
                    markIn = Math.Max(0d, mark - leadInDelta);
                    markOut = mark + leadOutDelta;

                    // LeadIn and LeadOut are stored as read or derived above; the shift by
                    // PeriodOffset changes only the three absolute mark points.
                    row.SetRowMarkPoints(markRaw,
                                         leadIn,
                                         leadOut,
                                         markIn,
                                         mark,
                                         markOut);
                }
            }

            
            if (!isOk)
            {
                errorMessage = "The format of the specified playlist is invalid";
                if (!string.IsNullOrEmpty(errorString))
                {
                    errorMessage += ":\n" + errorString;
                }

                if (rowCountRead > 0)
                {
                    errorMessage += Environment.NewLine + Environment.NewLine + rowCountRead.ToString();
                    if (rowCount > 0)
                    {
                        errorMessage += string.Format(" of {0}", rowCount);
                    }
                    errorMessage += " rows were retrieved";
                    if (rowCountRead < rowCount)
                    {
                        errorMessage += ", but the remainder of the playlist was lost";
                    }
                    errorMessage += ".";
                }

                errorMessage += "\n\nThis could be caused by corruption of the storage device, or by a problem"
                              + " when originally saving the playlist.";

                errorMessage += "\nTry copying the playlist file to a different storage device and opening it"
                              + " from there, or re-saving the original playlist.";

            }

            // A playlist with zero rows returns an empty array, not null, so null always means the
            // load failed.
            return rows;
        }

        /// <summary>
        /// Reads Rows.Text_{rowNumber}, joined from its chunks and decoded, and splits it on '~'
        /// into exactly colCount values that LoadValuesFrom places into a new row through
        /// columnIndexes. It fails on a chunk or decode error (whose message is passed through), an
        /// absent or empty value, or a different value count. Example: with colCount 4, "a~b~c~d"
        /// passes, "a~b~c" fails, and "~~~" passes as four empty values.
        /// </summary>
        private static bool ReadRow_V107_108(IniFile iniFile,
                                             IPlaylistSecurityTransform decoder,
                                             ProductNumber expectedProductNumber,
                                             int[] columnIndexes,
                                             int colCount,
                                             int rowNumber,
                                             double offsetDefault,
                                             out PlaylistRow row,
                                             out string errorMessage)
        {

            errorMessage = string.Empty;

            row = new PlaylistRow(new PlaylistRowStoreArray());

            string rowKey = string.Format("Text_{0}" , rowNumber);
            string text0;

            string row0 = PlaylistIO.ReadLineInChunks(iniFile,
                                                      "Rows",
                                                      rowKey,
                                                      decoder,
                                                      out text0);
            // On error ReadLineInChunks returns null text and puts the message in text0, so the
            // message must be checked before row0 is used.
            if (!string.IsNullOrEmpty(text0))
            {
                errorMessage = text0;
                return false;
            }
            else if (row0.Length > 0)
            {
                string[] values = row0.Split(new char[] { '~' });
                if (values.Length == colCount)
                {
                    // For products other than CricketTraining, the offset columns are set to
                    // offsetDefault before the file's values are loaded. The loop visits every
                    // invariant column ordinal and tests whether it is in
                    // _offsetOverrideColumnsUpToV108.
                    if (expectedProductNumber != ProductNumber.CricketTraining)
                    {
                        for (int columnIndex = 0; columnIndex < PlaylistColumns.Invariant.Length; ++columnIndex)
                        {
                            var columnId = (PlaylistColumnId)columnIndex;
                            if (Array.IndexOf(PlaylistIO._offsetOverrideColumnsUpToV108, columnId) >= 0)
                            {
                                row.SetDouble(columnId, offsetDefault);
                            }
                        }
                    }
                    row.LoadValuesFrom(values, columnIndexes);
                    return true;
                }
                errorMessage = "Invalid Rows." + rowKey + " value (column count mismatch)";
                return false;
            }
            errorMessage = "Missing Rows." + rowKey + " value";
            return false;
        }

        /// <summary>
        /// Rows.Count must parse with NumberStyles.Integer, which allows surrounding white space
        /// and a leading sign. A missing or unparsable value fails, as does a negative one.
        /// </summary>
        private static bool ReadRowCount_V107_108(IniFile iniFile,
                                                  IFormatProvider formatProvider,
                                                  out int rowCount,
                                                  out string errorMessage)
        {
            errorMessage = string.Empty;

            string rowCountText = iniFile.ReadValue("Rows", "Count", "");
            if (!int.TryParse(rowCountText, NumberStyles.Integer, formatProvider, out rowCount))
            {
                errorMessage = "Invalid Rows.Count value (not parsable) = " + rowCountText;
                return false;
            }
            else if (rowCount < 0)
            {
                errorMessage = string.Format("Invalid Rows.Count value (negative) = {0}" , rowCount);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the column-id-to-position map. The decoded Cols.Names must split into exactly
        /// colCount names, and an empty list counts as zero names, which is valid only when
        /// colCount is 0. Names match a column Key case-insensitively. Names with no matching key
        /// are ignored, and column ids that are not named keep -1. Example: with three names whose
        /// second matches some column's Key, that column id maps to 1.
        /// </summary>
        private static bool ReadColumnIndexes_V107_108(IniFile iniFile,
                                                       PlaylistColumnInvariant[] columns,
                                                       int colCount,
                                                       IPlaylistSecurityTransform decoder,
                                                       out int[] columnIndexes,
                                                       out string errorMessage)
        {

            columnIndexes = new int[PlaylistColumns.Invariant.Length];

            string colNames0 = PlaylistIO.ReadLineInChunks(iniFile,
                                                           "Cols",
                                                           "Names",
                                                           decoder,
                                                           out errorMessage);
            // On a chunk or decode error this returns with columnIndexes still all zeros, and the
            // caller returns null without using it.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return false;
            }

            string[] colNames = (colNames0.Length > 0)
                                ? colNames0.Split(new char[] { '~' })
                                : new string[0];

            if (colNames.Length == colCount)
            {
                for (int columnIndex = 0; columnIndex < PlaylistColumns.Invariant.Length; ++columnIndex)
                {
                    // Every entry is reset to -1 before filling, so an absent column is distinct
                    // from a column at position 0.
                    columnIndexes[columnIndex] = -1;
                }

                for (int columnIndex = 0; columnIndex < colCount; ++columnIndex)
                {
                    string columnName = colNames[columnIndex];

                    for (int column2Index = 0; column2Index < PlaylistColumns.Invariant.Length; ++column2Index)
                    {
                        if (string.Equals(columns[column2Index].Key, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            // The first occurrence of a key wins. A repeated MediaIn, MediaMark or
                            // MediaOut is renamed with a "Display" prefix, and the rename goes
                            // into columnName and colNames, so the inner loop keeps searching for
                            // that new name.
                            // Any other repeat is ignored.
                            if (columnIndexes[column2Index] < 0)
                            {
                                columnIndexes[column2Index] = columnIndex;
                                break;
                            }
                            else
                            {
                                if (string.Equals(columnName, "MediaIn", StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(columnName, "MediaMark", StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(columnName, "MediaOut", StringComparison.OrdinalIgnoreCase))
                                {
                                    columnName = "Display"+columnName;
                                    colNames[columnIndex] = columnName;
                                }
                                else
                                {
                                    // column id exists 
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                errorMessage = string.Format("Invalid Cols.Names value (column count mismatch: expected {0}, found {1})",
                                             colCount,
                                             colNames.Length);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Custom names use the same positions as Cols.Names: for each column id with a position,
        /// the name at that position goes into that column id's slot. Example: if columnIndexes[k]
        /// is 2, customColumnNames[k] becomes the third name. An absent or empty CustomColumnNames
        /// leaves every slot "" and still succeeds.
        /// </summary>
        private static bool ReadCustomColumnNames_V107_108(IniFile iniFile,
                                                           IPlaylistSecurityTransform decoder,
                                                           int[] columnIndexes,
                                                           out string[] customColumnNames,
                                                           out string errorMessage)
        {

            customColumnNames = PlaylistIO.InitializeCustomColumnNames();

            string colNames0 = PlaylistIO.ReadLineInChunks(iniFile,
                                                           "Cols",
                                                           "CustomColumnNames",
                                                           decoder,
                                                           out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return false;
            }
            
            if (colNames0.Length <= 0)
            {
                return true;
            }

            string[] colNames = colNames0.Split(new char[] { '~' });

            for (int columnIndex = 0; columnIndex < PlaylistColumns.Invariant.Length; ++columnIndex)
            {
                int columnId = columnIndexes[columnIndex];
                if (columnId >= 0)
                {
                    customColumnNames[columnIndex] = colNames[columnId];
                }
            }

            return true;
        }

        /// <summary>
        /// SourceId rules: missing or unparsable gives Unknown with success, and negative fails. 0
        /// gives Standard, and any positive number is cast unchanged. Example: "0" gives Standard,
        /// and "3" gives (PlaylistSourceId)3.
        /// </summary>
        private static bool ReadSourceId_V107_108(IniFile iniFile,
                                                  IFormatProvider formatProvider,
                                                  out PlaylistSourceId sourceId,
                                                  out string errorMessage)
        {
            errorMessage = string.Empty;

            sourceId = PlaylistSourceId.Unknown;
            string sourceIdText = iniFile.ReadValue("General", "SourceId", "");
            int sourceId0;
            if (!int.TryParse(sourceIdText, NumberStyles.Integer, formatProvider, out sourceId0))
            {
                return true;
            }
            else if (sourceId0 < 0)
            {
                errorMessage = string.Format("Invalid General.SourceId value (negative) = {0}", sourceId0);
                return false;
            }
            sourceId = (PlaylistSourceId)((sourceId0 != 0) ? sourceId0 : (int)PlaylistSourceId.Standard);

            return true;
        }

        /// <summary>
        /// Cols.Count follows the same rules as Rows.Count: it must parse with NumberStyles.Integer
        /// and must not be negative, and zero is accepted.
        /// </summary>
        private static bool ReadColCount_V107_108(IniFile iniFile,
                                                  IFormatProvider formatProvider,
                                                  out int colCount,
                                                  out string errorMessage)
        {
            errorMessage = string.Empty;

            string colCountText = iniFile.ReadValue("Cols", "Count", "");
            if (!int.TryParse(colCountText, NumberStyles.Integer, formatProvider, out colCount))
            {
                errorMessage = "Invalid Cols.Count value (not parsable) = " + colCountText;
                return false;
            }
            else if (colCount < 0)
            {
                errorMessage = string.Format("Invalid Cols.Count value (negative) = {0}", colCount);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An absent or empty Mode keeps V1. "1" or "2" is cast to PlaylistSecurityVersion, and
        /// anything else, such as "3" or "x", fails with a message quoting the text.
        /// </summary>
        private static bool ReadSecurityVersion_V107_108(IniFile iniFile,
                                                         IFormatProvider formatProvider,
                                                         out PlaylistSecurityVersion securityVersion,
                                                         out string errorMessage)
        {
            securityVersion = PlaylistSecurityVersion.V1;
            errorMessage = string.Empty;

            string modeText = iniFile.ReadValue("General", "Mode", "");
            if (!string.IsNullOrEmpty(modeText))
            {
                int mode;
                if (int.TryParse(modeText, NumberStyles.Integer, formatProvider, out mode)
                    && mode >= 1
                    && mode <= 2)
                {
                    securityVersion = (PlaylistSecurityVersion)mode;
                }
                else
                {
                    errorMessage = "This playlist was created using an unknown mode = " + modeText;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A present DateCreated is parsed and the result dropped, so a malformed date throws
        /// FormatException out of LoadPlaylist here, before the call type is looked at. The call
        /// type check is skipped when expectedCallTypes is empty, when its first entry is "*", or
        /// when the file's CallType is empty. Otherwise the file's value must equal one entry
        /// case-insensitively; for example, "b" passes against ["A","B"]. The failure message lists
        /// every expected type.
        /// </summary>
        private static bool ValidCallType_V107_108(IniFile iniFile,
                                                   IList<string> expectedCallTypes,
                                                   IFormatProvider formatProvider,
                                                   out string errorMessage)
        {

            errorMessage = string.Empty;

            // test date syntax
            string dateCreatedText = iniFile.ReadValue("General", "DateCreated", null);
            if (!string.IsNullOrEmpty(dateCreatedText))
            {
                DateTime.Parse(dateCreatedText, formatProvider);
            }

            string actualCallType = iniFile.ReadValue("General", "CallType", "");
            if (expectedCallTypes.Count != 0
                && expectedCallTypes[0] != "*"
                && !string.IsNullOrEmpty(actualCallType))
            {
                bool foundMatch = false;
                foreach (string expectedCallType in expectedCallTypes)
                {
                    if (string.Equals(actualCallType, expectedCallType, StringComparison.OrdinalIgnoreCase))
                    {
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    errorMessage = "This " + actualCallType + " playlist is not compatible with "
                                 + string.Join(", ", expectedCallTypes);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A parsable numeric General.Product takes priority: it must equal expectedProductNumber,
        /// and ProductName only feeds the message, becoming "unknown product N" when blank. Only
        /// when Product is missing or unparsable is ProductName compared with expectedProductName,
        /// case-insensitively. Example: an absent Product with an empty ProductName fails unless
        /// expectedProductName is also empty.
        /// </summary>
        private static bool ValidProduct_V107_108(IniFile iniFile,
                                                  ProductNumber expectedProductNumber,
                                                  string expectedProductName,
                                                  IFormatProvider formatProvider,
                                                  out string errorMessage)
        {

            errorMessage = string.Empty;

            string productName = iniFile.ReadValue("General", "ProductName", "");
            int productNumber;
            if (int.TryParse(iniFile.ReadValue("General", "Product", ""),
                             NumberStyles.Integer,
                             formatProvider,
                             out productNumber))
            {
                if (productNumber != (int)expectedProductNumber)
                {
                    if (string.IsNullOrEmpty(productName))
                    {
                        productName = string.Format("unknown product {0}" , productNumber);
                    }
                    errorMessage = "This playlist was created in " + productName
                                 + ", and is not compatible with " + expectedProductName;
                    return false;
                }
            }
            else if (!string.Equals(productName, expectedProductName, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(productName))
                {
                    productName = "an unknown product";
                }
                errorMessage = "This " + productName + " playlist is not compatible with " + expectedProductName;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delegates are checked in order, and the first null one throws ArgumentNullException
        /// naming it; when all are present this returns true.
        /// </summary>
        private static bool ValidLoadPlaylistParams_V107_108(PlaylistFindMatchIds findMatchIds,
                                                             PlaylistFindMatchVideos findMatchVideos,
                                                             PlaylistFindTrxCrickets findTrxCrickets)
        {
            if (findMatchIds == null)
            {
                throw new ArgumentNullException("findMatchIds");
            }
            else if (findMatchVideos == null)
            {
                throw new ArgumentNullException("findMatchVideos");
            }
            else if (findTrxCrickets == null)
            {
                throw new ArgumentNullException("findTrxCrickets");
            }
            return true;
        }

        /// <summary>
        /// Reads baseKeyName_1, _2 and so on until the first missing or empty key, strips the '~'
        /// at each end of every chunk, concatenates the insides and runs the result through
        /// decoder.Transform. It returns null with errorString set on a 201st non-empty chunk, a
        /// chunk shorter than 2 characters, a missing start or end '~', or a Transform exception.
        /// On success errorString is null, and the result is "" when there are no chunks; an empty
        /// string is never transformed.
        /// </summary>
        private static string ReadLineInChunks(IniFile iniFile,
                                               string sectionName,
                                               string baseKeyName,
                                               IPlaylistSecurityTransform decoder,
                                               out string errorString)
        {
            var formatProvider = CultureInfo.InvariantCulture;

            // read chunked line from INI file

            var builder = new System.Text.StringBuilder(256);

            int chunkNumber = 1;
            while (true)
            {
                string keyName = string.Format(formatProvider, "{0}_{1}", baseKeyName, chunkNumber);
                string chunkLine = iniFile.ReadValue(sectionName, keyName, "");
                // A gap ends the sequence: if _2 is absent, _3 and any later keys are never read.
                if (chunkLine.Length == 0)
                {
                    break;
                }
                else if (chunkNumber > 200)
                {
                    errorString = string.Format("Invalid {0}.{1} value (too many chunks)", sectionName, baseKeyName);
                    return null;
                }
                else if (chunkLine.Length < 2)
                {
                    errorString = string.Format("Invalid {0}.{1} value (too short)", sectionName, keyName);
                    return null;
                }
                else
                {
                    if (chunkLine[0] != '~')
                    {
                        errorString = string.Format("Invalid {0}.{1} value (missing start delimiter)", sectionName, keyName);
                        return null;
                    }
                    else if (chunkLine[chunkLine.Length - 1] != '~')
                    {
                        errorString = string.Format("Invalid {0}.{1} value (missing end delimiter)", sectionName, keyName);
                        return null;
                    }

                    // Example: chunks "~abc~" and "~de~" join to "abcde"; "~~" adds nothing but is
                    // still valid.
                    builder.Append(chunkLine, 1, chunkLine.Length - 2);
                }

                ++chunkNumber;
            }

            string line = builder.ToString();

            // decode the playlist

            if (line.Length > 0)
            {
                // Transform exceptions of any type become an error string naming the exception
                // type and message, so a corrupt value reports a readable error instead of
                // throwing.
                try
                {
                    line = decoder.Transform(line);
                }
                catch (Exception error)
                {
                    errorString = string.Format("Invalid {0}.{1} value ({2}: {3})",
                                                sectionName,
                                                baseKeyName,
                                                error.GetType().Name,
                                                error.Message);
                    return null;
                }
            }

            errorString = null;
            return line;
        }

        /// <summary>
        /// This is the most characters per chunk that WriteLineInChunks writes, not counting the
        /// two '~' delimiters. With the reader's cap of 200 chunks, one key can hold at most 40,000
        /// encoded characters.
        /// </summary>
        const int _storageChunkLength = 200;

        /// <summary>
        /// Lists 37 column ids: PeriodOffset plus the H1–H6 offsets of VideoFile and of VideoFileA
        /// through VideoFileE. For products other than CricketTraining, these are preset to
        /// offsetDefault on load and always written on save.
        /// </summary>
        static readonly PlaylistColumnId[] _offsetOverrideColumnsUpToV108 = {
             PlaylistColumnId.PeriodOffset,
             // CricketV4 V107, V108
             PlaylistColumnId.VideoFileOffsetH1,
             PlaylistColumnId.VideoFileOffsetH2,
             PlaylistColumnId.VideoFileOffsetH3,
             PlaylistColumnId.VideoFileOffsetH4,
             PlaylistColumnId.VideoFileOffsetH5,
             PlaylistColumnId.VideoFileOffsetH6,
             PlaylistColumnId.VideoFileAOffsetH1,
             PlaylistColumnId.VideoFileAOffsetH2,
             PlaylistColumnId.VideoFileAOffsetH3,
             PlaylistColumnId.VideoFileAOffsetH4,
             PlaylistColumnId.VideoFileAOffsetH5,
             PlaylistColumnId.VideoFileAOffsetH6,
             PlaylistColumnId.VideoFileBOffsetH1,
             PlaylistColumnId.VideoFileBOffsetH2,
             PlaylistColumnId.VideoFileBOffsetH3,
             PlaylistColumnId.VideoFileBOffsetH4,
             PlaylistColumnId.VideoFileBOffsetH5,
             PlaylistColumnId.VideoFileBOffsetH6,
             PlaylistColumnId.VideoFileCOffsetH1,
             PlaylistColumnId.VideoFileCOffsetH2,
             PlaylistColumnId.VideoFileCOffsetH3,
             PlaylistColumnId.VideoFileCOffsetH4,
             PlaylistColumnId.VideoFileCOffsetH5,
             PlaylistColumnId.VideoFileCOffsetH6,
             PlaylistColumnId.VideoFileDOffsetH1,
             PlaylistColumnId.VideoFileDOffsetH2,
             PlaylistColumnId.VideoFileDOffsetH3,
             PlaylistColumnId.VideoFileDOffsetH4,
             PlaylistColumnId.VideoFileDOffsetH5,
             PlaylistColumnId.VideoFileDOffsetH6,
             PlaylistColumnId.VideoFileEOffsetH1,
             PlaylistColumnId.VideoFileEOffsetH2,
             PlaylistColumnId.VideoFileEOffsetH3,
             PlaylistColumnId.VideoFileEOffsetH4,
             PlaylistColumnId.VideoFileEOffsetH5,
             PlaylistColumnId.VideoFileEOffsetH6,
        };

        /// <summary>
        /// Short overload that saves with PlaylistSourceId.Standard and no custom names, so every
        /// CustomColumnNames entry is written empty.
        /// </summary>
        public static void SavePlaylist(TextWriter writer,
                                        ProductNumber productNumber,
                                        string productName,
                                        string applicationShortName,
                                        Version applicationVersion,
                                        string callType,
                                        PlaylistRow[] rows)
        {
            PlaylistIO.SavePlaylist(writer,
                                    productNumber,
                                    productName,
                                    applicationShortName,
                                    applicationVersion,
                                    callType,
                                    PlaylistSourceId.Standard,
                                    null, // no custom column names
                                    rows);
        }

        /// <summary>
        /// Writes the playlist as INI text. It first selects columns: for products other than
        /// CricketTraining, the 37 offset columns are always included. Any other column is included
        /// only if at least one row's raw value differs, by ordinal comparison, from its
        /// DefaultValueRaw, so an all-default column is dropped. Selected columns keep column id
        /// order. [General], [Cols] and [Rows] follow, with names, custom names and each row
        /// encoded by a V2 encoder and chunked.
        /// </summary>
        public static void SavePlaylist(TextWriter writer,
                                        ProductNumber productNumber,
                                        string productName,
                                        string applicationShortName,
                                        Version applicationVersion,
                                        string callType,
                                        PlaylistSourceId sourceId,
                                        string[] customColumnNames,
                                        PlaylistRow[] rows)
        {

            PlaylistColumnInvariant[] columns = PlaylistColumns.Invariant;

            var columnIds = new PlaylistColumnId[columns.Length];
            var columnKeys = new string[columns.Length];
            var customColumnNames0 = new string[columns.Length];

            int columnIdCount = 0;
            for (int columnIdOrd = 0; columnIdOrd < columns.Length; ++columnIdOrd)
            {
                var columnId = (PlaylistColumnId)columnIdOrd;
                bool addColumn = false;

                if (productNumber != ProductNumber.CricketTraining
                    && Array.IndexOf(PlaylistIO._offsetOverrideColumnsUpToV108, columnId) >= 0)
                {
                    addColumn = true;
                }
                else
                {
                    string defaultValue = columns[columnIdOrd].DefaultValueRaw;

                    for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
                    {
                        if (!string.Equals(rows[rowIndex].GetRawValue(columnId),
                                           defaultValue,
                                           StringComparison.Ordinal))
                        {
                            addColumn = true;
                            break;
                        }
                    }
                }

                if (addColumn)
                {
                    columnIds[columnIdCount] = columnId;
                    columnKeys[columnIdCount] = columns[columnIdOrd].Key;
                    // A custom name is taken from customColumnNames at the column's ordinal; a
                    // null array, a shorter array or a null entry gives "". This is the same
                    // indexing that ReadCustomColumnNames_V107_108 produces on load.
                    if (customColumnNames != null
                        && columnIdOrd < customColumnNames.Length
                        && customColumnNames[columnIdOrd] != null)
                    {
                        customColumnNames0[columnIdCount] = customColumnNames[columnIdOrd];
                    }
                    else
                    {
                        customColumnNames0[columnIdCount] = string.Empty;
                    }
                    ++columnIdCount;
                }
            }

            // The arrays were sized for every column and are trimmed to the selected count, which
            // JoinColumnNames and the row loop also rely on.
            Array.Resize(ref columnIds, columnIdCount);
            Array.Resize(ref columnKeys, columnIdCount);
            Array.Resize(ref customColumnNames0, columnIdCount);

            var formatProvider = CultureInfo.InvariantCulture;

            using (IPlaylistSecurityTransform encoder = PlaylistSecurity.CreateEncoder(PlaylistSecurityVersion.V2))
            {
                
                writer.WriteLine("[General]");
                // This version string is one LoadPlaylist accepts. Mode is the numeric value of
                // V2, which ReadSecurityVersion_V107_108 casts back to select the matching
                // decoder.
                writer.WriteLine("Version=DalneTor Playlist V1.08");
                writer.WriteLine("Product=" + ((int)productNumber).ToString(formatProvider));
                writer.WriteLine("ProductName=" + productName);
                writer.WriteLine("AppName=" + applicationShortName);
                // Example: Version 3.4.5 is written as "V3.04.005".
                writer.WriteLine("AppVersion=V" + applicationVersion.Major.ToString(formatProvider)
                               + "." + applicationVersion.Minor.ToString("00", formatProvider)
                               + "." + applicationVersion.Build.ToString("000", formatProvider));
                writer.WriteLine("Mode=" + ((int)PlaylistSecurityVersion.V2).ToString(formatProvider));
                writer.WriteLine("CallType=" + callType);
                // The date is local time in yyyy/MM/dd HH:mm:ss with the invariant culture, which
                // DateTime.Parse with the invariant culture reads back on load.
                writer.WriteLine("DateCreated=" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", formatProvider));
                writer.WriteLine("SourceId=" + ((int)sourceId).ToString(formatProvider));

                writer.WriteLine("[Cols]");
                // Count is the number of selected columns, and Names, CustomColumnNames and every
                // Text_N line have exactly that many entries.
                writer.WriteLine("Count=" + columnIdCount.ToString(formatProvider));

                // Names and CustomColumnNames are written in the same column order, which is what
                // lets the loader index custom names by a column's position in Names.
                PlaylistIO.WriteLineInChunks(writer,
                                             "Names",
                                             encoder,
                                             PlaylistIO.JoinColumnNames(columnKeys, columnIdCount));

                PlaylistIO.WriteLineInChunks(writer,
                                             "CustomColumnNames",
                                             encoder,
                                             PlaylistIO.JoinColumnNames(customColumnNames0, columnIdCount));

                writer.WriteLine("[Rows]");
                // Rows.Count covers every row, and each row becomes Text_1 to Text_N in array
                // order.
                writer.WriteLine("Count=" + rows.Length.ToString(formatProvider));
                for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
                {
                    var rowLine = new System.Text.StringBuilder();
                    string rowSep = "";
                    for (int columnIdIndex = 0; columnIdIndex < columnIdCount; ++columnIdIndex)
                    {
                        var value = rows[rowIndex].GetRawValue(columnIds[columnIdIndex]);

                        // Example: a value "a~b" is saved as "ab", so the row still splits into
                        // exactly Count values on load.
                        if (value.IndexOf('~') >= 0)
                        {
                            // tilda is delimiter
                            value = value.Replace("~", "");
                        }

                        rowLine.Append(rowSep).Append(value);
                        rowSep = "~";
                    }

                    string rowKeyName = string.Format("Text_{0}", rowIndex + 1);
                    PlaylistIO.WriteLineInChunks(writer, rowKeyName, encoder, rowLine.ToString());
                }
            }

        }

        /// <summary>
        /// Joins the first columnIdCount names with '~', cutting each name at its first '~' so it
        /// cannot become two entries on load; for example, "Shot~Type" becomes "Shot". Entries must
        /// not be null, since IndexOf is called on each one.
        /// </summary>
        static string JoinColumnNames(string[] columnNames,
                                      int columnIdCount)
        {
            var listBuilder = new System.Text.StringBuilder();
            string listSep = "";
            for (int columnIdIndex = 0; columnIdIndex < columnIdCount; ++columnIdIndex)
            {
                string columnName = columnNames[columnIdIndex];

                // no "~" within column name
                int tagIndex = columnName.IndexOf('~');
                int columnNameLength = (tagIndex < 0) ? columnName.Length : tagIndex;

                listBuilder.Append(listSep).Append(columnName, 0, columnNameLength);
                listSep = "~";
            }
            return listBuilder.ToString();
        }

        /// <summary>
        /// Encodes the whole line once, then writes it as baseKeyName_1=~…~, _2 and so on, in
        /// pieces of up to 200 characters. Example: 450 encoded characters give three keys of 200,
        /// 200 and 50. An empty encoded line writes no keys, which ReadLineInChunks reads back as
        /// "". Keys land in whichever section header the caller wrote last.
        /// </summary>
        static void WriteLineInChunks(TextWriter writer,
                                      string baseKeyName,
                                      IPlaylistSecurityTransform encoder,
                                      string line)
        {
            // encode the playlist

            line = encoder.Transform(line);

            int chunkNumber = 1;
            for (int index = 0; index < line.Length; index += PlaylistIO._storageChunkLength)
            {
                int chunkLength = Math.Min(line.Length - index, PlaylistIO._storageChunkLength);
                string nextLine = string.Format("{0}_{1}=~{2}~",
                                                baseKeyName,
                                                chunkNumber,
                                                line.Substring(index, chunkLength));

                writer.WriteLine(nextLine);
                ++chunkNumber;
            }
        }

        /// <summary>
        /// Pads the match id to six digits. Example: match 42, periodChar '-' and period 2 give
        /// "000042-2"; ids above 999999 print in full.
        /// </summary>
        private static string GetDefaultVideoFileName(int matchId, char periodChar, int periodId)
        {
            var formatProvider = CultureInfo.InvariantCulture;

            return matchId.ToString(new string('0', 6), formatProvider) + periodChar.ToString() + periodId.ToString(formatProvider);
        }

        /// <summary>
        /// Category name i goes into the slot of AdditionalDescriptionColumnIds[i]; names beyond
        /// the shorter of the two lengths are ignored, and every other slot stays "". In the loop
        /// header, index holds the count and index0 is the position.
        /// </summary>
        public static string[] ConvertCategoryNamesToCustomColumnNames(string[] categoryNames)
        {
            var customColumnNames = PlaylistIO.InitializeCustomColumnNames();
            for (int index = Math.Min(categoryNames.Length, PlaylistColumns.AdditionalDescriptionColumnIds.Length),
                         index0 = 0; index0 < index; ++index0)
            {
                int customColumnNameIndex = (int)PlaylistColumns.AdditionalDescriptionColumnIds[index0];
                customColumnNames[customColumnNameIndex] = categoryNames[index0];
            }
            return customColumnNames;
        }

        /// <summary>
        /// Inverse of ConvertCategoryNamesToCustomColumnNames: category i is read from the slot of
        /// AdditionalDescriptionColumnIds[i].
        /// </summary>
        public static string[] ConvertCustomColumnNamesToCategoryNames(string[] customColumnNames)
        {
            int categoryNameCount = Math.Min(customColumnNames.Length, PlaylistColumns.AdditionalDescriptionColumnIds.Length);
            var categoryNames = new string[categoryNameCount];
            for (int index0 = 0; index0 < categoryNameCount; ++index0)
            {
                int customColumnNameIndex = (int)PlaylistColumns.AdditionalDescriptionColumnIds[index0];
                categoryNames[index0] = customColumnNames[customColumnNameIndex];
            }
            return categoryNames;
        }

        /// <summary>
        /// Writes an XML document: a root element, a General element of header attributes, and a
        /// Rows element with one Row per playlist row. Each Row holds one attribute per requested
        /// column id, in columnIds order. Attribute names are column Keys with spaces replaced by
        /// underscores, such as "Lead In" to "Lead_In", and values are the raw strings. Unlike
        /// SavePlaylist, nothing is encoded or chunked.
        /// </summary>
        public static void SavePlaylistAsXml(System.Xml.XmlWriter writer,
                                             ProductNumber productNumber,
                                             string productName,
                                             string applicationShortName,
                                             Version applicationVersion,
                                             string licenceeName,
                                             int licenceNumber,
                                             string callType,
                                             PlaylistColumnId[] columnIds,
                                             PlaylistRow[] rows)
        {

            PlaylistColumnInvariant[] columns = PlaylistColumns.Invariant;

            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            writer.WriteStartDocument();

            writer.WriteStartElement("DalneTorPlaylist");

            writer.WriteStartElement("General");
            writer.WriteAttributeString("Company", "DalneTor Pty Ltd");
            writer.WriteAttributeString("Url", "https://www.dalnetor.example");
            writer.WriteAttributeString("Product", productName);
            writer.WriteAttributeString("Application", applicationShortName);
            // Same version layout as the INI header but without the leading V; for example, 3.4.5
            // gives "3.04.005".
            writer.WriteAttributeString("ApplicationVersion",
                                        applicationVersion.Major.ToString(formatProvider) + "."
                                        + applicationVersion.Minor.ToString("00", formatProvider) + "."
                                        + applicationVersion.Build.ToString("000", formatProvider));
            writer.WriteAttributeString("CallType", callType);
            writer.WriteAttributeString("Licencee", licenceeName);
            writer.WriteAttributeString("LicenceNumber", licenceNumber.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Rows");
            for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
            {
                writer.WriteStartElement("Row");
                foreach (var columnId in columnIds)
                {
                    writer.WriteAttributeString(PlaylistIO.TemperString(columns[(int)columnId].Key, " ", "_"),
                                                rows[rowIndex].GetRawValue(columnId));
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes CSV: a header of column Keys, then one line per row, with fields in columnIds
        /// order joined by commas and no trailing comma. Every field is enclosed in double quotes
        /// with embedded quotes doubled; for example, He said "go" becomes "He said ""go""".
        /// </summary>
        public static void SavePlaylistAsCsv(TextWriter writer,
                                             PlaylistColumnId[] columnIds,
                                             PlaylistRow[] rows)
        {

            PlaylistColumnInvariant[] columns = PlaylistColumns.Invariant;

            var outLine = new System.Text.StringBuilder();

            // Column aliases
            string outIn = string.Empty;
            foreach (var columnId in columnIds)
            {
                outLine.Append(outIn)
                    .Append(PlaylistIO.EncloseString(PlaylistIO.TemperString(columns[(int)columnId].Key, "\"", "\"\""), '\"'));
                outIn = ",";
            }
            writer.WriteLine(outLine);

            // Data
            for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
            {
                // The builder is reused across rows, so it is cleared here along with the
                // separator before each row.
                outLine.Length = 0;
                outIn = string.Empty;
                foreach (var columnId in columnIds)
                {
                    outLine.Append(outIn)
                        .Append(PlaylistIO.EncloseString(PlaylistIO.TemperString(rows[rowIndex].GetRawValue(columnId), "\"", "\"\""),
                                                            '\"'));
                    outIn = ",";
                }
                writer.WriteLine(outLine);
            }

        }

        /// <summary>
        /// Adds enclosingChar on both sides without escaping anything itself, so any escaping must
        /// already be applied, as TemperString does for CSV.
        /// </summary>
        private static string EncloseString(string sourceText, char enclosingChar)
        {
            return string.Format("{0}{1}{2}", enclosingChar, sourceText, enclosingChar);
        }

        /// <summary>
        /// Replaces every occurrence of inChars with outChars using ordinal comparison.
        /// </summary>
        private static string TemperString(string sourceText, string inChars, string outChars)
        {
            return sourceText.Replace(inChars, outChars);
        }

        /// <summary>
        /// Writes tab-separated text: a header of column Keys, then one line per row of raw values
        /// in columnIds order, with tabs between fields and no quoting or escaping.
        /// </summary>
        public static void SavePlaylistAsTabDelimited(TextWriter writer,
                                                      PlaylistColumnId[] columnIds,
                                                      PlaylistRow[] rows)
        {

            PlaylistColumnInvariant[] columns = PlaylistColumns.Invariant;

            var outLine = new System.Text.StringBuilder();

            // Column aliases
            var outIn = string.Empty;
            foreach (var columnId in columnIds)
            {
                outLine.Append(outIn).Append(columns[(int)columnId].Key);
                outIn = "\t";
            }
            writer.WriteLine(outLine);

            // Data
            for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
            {
                outLine.Length = 0;
                outIn = string.Empty;
                foreach (var columnId in columnIds)
                {
                    outLine.Append(outIn).Append(rows[rowIndex].GetRawValue(columnId));
                    outIn = "\t";
                }
                writer.WriteLine(outLine);
            }

        }
    }
}

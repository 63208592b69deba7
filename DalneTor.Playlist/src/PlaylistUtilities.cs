/*
 * Collects static helpers for playlist rows: mapping a period and camera-angle index to a
 * video-offset column, turning a camera-angle string into such an index, merging overlapping mark
 * ranges of adjacent rows for display, building a case-insensitive lookup from column key to
 * PlaylistColumnId, and expanding $key:format$ placeholders in notes text.
 * GetAngleIndexFromCameraAngle yields the index that PeriodCameraAngleToPlaylistColumnId takes,
 * and LoadPlaylistColumnKeyToId produces the dictionary that ReplaceColumnKeysInNotesTemplate
 * needs. The file ends with interfaces for building rows from TRX record data, preparing an entity
 * cache for it, and overriding per-record lead-in and lead-out times.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Video;

namespace DalneTor.Playlist
{
    public static class PlaylistUtilities
    {
        /// <summary>
        /// Periods 0 and 1 share the H1 columns; angle index 0 selects the VideoFileOffset column
        /// and 1 to 5 the A to E columns. On failure columnId still gets a value (the period's base
        /// column for an unknown angle, VideoFileOffsetH1 for an unknown period), so callers must
        /// check the result. Example: period 3, angle 2 gives VideoFileBOffsetH3 and true; period
        /// 2, angle 7 gives VideoFileOffsetH2 and false.
        /// </summary>
        public static bool PeriodCameraAngleToPlaylistColumnId(int periodId, int cameraAngleIndex, out PlaylistColumnId columnId)
        {
            switch (periodId)
            {
                case 0: // - no restart -
                case 1: // 1H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH1; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH1; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH1; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH1; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH1; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH1; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH1;
                            return false;
                    }
                    break;
                case 2: // 2H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH2; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH2; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH2; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH2; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH2; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH2; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH2;
                            return false;
                    }
                    break;
                case 3: // 3H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH3; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH3; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH3; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH3; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH3; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH3; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH3;
                            return false;
                    }
                    break;
                case 4: // 4H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH4; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH4; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH4; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH4; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH4; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH4; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH4;
                            return false;
                    }
                    break;
                case 5: // 5H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH5; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH5; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH5; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH5; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH5; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH5; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH5;
                            return false;
                    }
                    break;
                case 6: // 6H
                    switch (cameraAngleIndex)
                    {
                        case 0: columnId = PlaylistColumnId.VideoFileOffsetH6; break;
                        case 1: columnId = PlaylistColumnId.VideoFileAOffsetH6; break;
                        case 2: columnId = PlaylistColumnId.VideoFileBOffsetH6; break;
                        case 3: columnId = PlaylistColumnId.VideoFileCOffsetH6; break;
                        case 4: columnId = PlaylistColumnId.VideoFileDOffsetH6; break;
                        case 5: columnId = PlaylistColumnId.VideoFileEOffsetH6; break;
                        case 6: // additional camera angles (unsupported)
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        default:
                            columnId = PlaylistColumnId.VideoFileOffsetH6;
                            return false;
                    }
                    break;
                // Negative periods and periods above 6 land here.
                default: // unsupported period
                    columnId = PlaylistColumnId.VideoFileOffsetH1;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Only the first character counts: '=' gives 0, a character at or after 'A' gives its
        /// distance from 'A' plus one if that distance is below maxAdditionalAngleCount, and null,
        /// empty, "-" or anything else gives -1. Example: "C" with a limit of 5 gives 3; with a
        /// limit of 2 it gives -1.
        /// </summary>
        public static int GetAngleIndexFromCameraAngle(string playlistCameraAngle, int maxAdditionalAngleCount)
        {
            if ((string.IsNullOrEmpty(playlistCameraAngle) == false) && (playlistCameraAngle != '-'.ToString()))
            {
                char c = playlistCameraAngle[0];
                if (c == '=') // V360/equirectangular
                {
                    return 0; // master angle (*)
                }
                // Characters before 'A' give a negative value and fall through to -1; lowercase
                // letters lie 32 or more above 'A', so they pass only with a large limit.
                int letter = c - 'A';
                if (letter >= 0 && letter < maxAdditionalAngleCount)
                {
                    return letter + 1; // additional angle (A **)
                }
            }
            return -1; // ignored angle (- null)
        }

        /// <summary>
        /// Copies file name, period, MarkIn and MarkOut of every row into parallel arrays,
        /// optionally merges overlapping ranges in those arrays, then writes only DisplayMarkIn and
        /// DisplayMarkOut; the rows' MarkIn and MarkOut are left unchanged. Returns true when a
        /// range was widened or a display value was set to "-".
        /// </summary>
        public static bool CollapsePlaylistRows(IList<PlaylistColumn> columns, IList<PlaylistRow> rows, bool doCollapse)
        {
            bool someAreCollapsed = false;
            int count = rows.Count;
            // This guard matters: the private overload reads element 0 without checking the
            // length, so an empty list returns false and touches nothing.
            if (count > 0)
            {
                // When columns[17] is not Supported, every row is treated as period 1, so only
                // file name and time overlap decide merging.
                bool supportsNFL_2019 = columns[17].Supported;
                string[] fileNames = new string[count];
                int[] periodIds = new int[count];
                double[] markIns = new double[count];
                double[] markOuts = new double[count];
                for (int index = 0; index < count; index++)
                {
                    PlaylistRow row = rows[index];
                    fileNames[index] = row.GetString(PlaylistColumnId.FileName);
                    if (supportsNFL_2019)
                    {
                        periodIds[index] = row.GetInt32(PlaylistColumnId.Period);
                    }
                    else
                    {
                        periodIds[index] = 1;
                    }
                    markIns[index] = row.GetDouble(PlaylistColumnId.MarkIn);
                    markOuts[index] = row.GetDouble(PlaylistColumnId.MarkOut);
                }
                if (doCollapse)
                {
                    CollapsePlaylistRows(fileNames, periodIds, markIns, markOuts, out someAreCollapsed);
                }
                for (int index = 0; index < count; index++)
                {
                    if (doCollapse)
                    {
                        // In collapse mode a row's start shows "-" when the previous row has the
                        // same file, period and merged MarkIn, and its end shows "-" when the next
                        // row shares the merged MarkOut; any other display value is left as it
                        // was. Example: merged ranges [0,20] and [0,20] on one file give the
                        // second row a "-" start and the first row a "-" end.
                        if ((index > 0) && (fileNames[index] == fileNames[index - 1]) && (periodIds[index] == periodIds[index - 1]) && (markIns[index] == markIns[index - 1]))
                        { // collapsed MarkIn
                            rows[index].SetString(PlaylistColumnId.DisplayMarkIn, "-");
                            someAreCollapsed = true;
                        }
                        if ((index < (count - 1)) && (fileNames[index] == fileNames[index + 1]) && (periodIds[index] == periodIds[index + 1]) && (markOuts[index] == markOuts[index + 1]))
                        { // collapsed MarkOut
                            rows[index].SetString(PlaylistColumnId.DisplayMarkOut, "-");
                            someAreCollapsed = true;
                        }
                    }
                    else
                    {
                        PlaylistRow row = rows[index];
                        // Without collapsing, both times are formatted from the stored seconds;
                        // MarkIn is clamped at zero, MarkOut is not.
                        row.SetString(PlaylistColumnId.DisplayMarkIn, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(Math.Max(0, markIns[index])), false));
                        row.SetString(PlaylistColumnId.DisplayMarkOut, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(markOuts[index]), false));
                    }
                }
            }
            return someAreCollapsed;
        }

        /// <summary>
        /// Merges ranges in place: each pass walks adjacent rows keeping a running span for a run
        /// with the same file and period whose ranges overlap or touch, widens it to include each
        /// row and writes it back into that row. The forward pass spreads the union to later rows,
        /// the backward pass to earlier ones, and rounds repeat until nothing changes, since
        /// widening can create overlaps with rows already passed. A row of another file or period
        /// breaks a run.
        /// </summary>
        private static void CollapsePlaylistRows(string[] fileNames, int[] periodIds, double[] markIns, double[] markOuts, out bool someAreCollapsed)
        {
            someAreCollapsed = false;
            bool isCollapsed;
            // Example for one file: [0,10], [20,30], [5,25]. Forward keeps [0,10], resets at
            // [20,30], then writes [5,30] into the third row; backward writes [5,30] into the
            // second and [0,30] into the first; the next round gives all three [0,30], and a third
            // round changes nothing.
            do
            {
                isCollapsed = false;

                // forward pass
                int index = 0;
                string fileName = fileNames[index];
                int periodId = periodIds[index];
                double leftX = markIns[index];
                double rightX = markOuts[index];
                for (index++; index < markIns.Length; index++)
                {
                    double markIn = markIns[index];
                    double markOut = markOuts[index];
                    // The strict < and > tests treat ranges sharing an endpoint as overlapping, so
                    // [0,10] and [10,20] merge into [0,20].
                    if ((rightX < markIn) || (leftX > markOut) || (fileName != fileNames[index]) || (periodId != periodIds[index]))
                    {
                        fileName = fileNames[index];
                        periodId = periodIds[index];
                        leftX = markIn;
                        rightX = markOut;
                    }
                    else if ((leftX != markIn) || (rightX != markOut))
                    {
                        leftX = Math.Min(leftX, markIn);
                        rightX = Math.Max(rightX, markOut);
                        markIns[index] = leftX;
                        markOuts[index] = rightX;
                        isCollapsed = true;
                        someAreCollapsed = true;
                    }
                }

                // backward pass
                index = unchecked(markIns.Length - 1);
                fileName = fileNames[index];
                periodId = periodIds[index];
                leftX = markIns[index];
                rightX = markOuts[index];
                for (index--; index >= 0; index--)
                {
                    double markIn = markIns[index];
                    double markOut = markOuts[index];
                    if ((rightX < markIn) || (leftX > markOut) || (fileName != fileNames[index]) || (periodId != periodIds[index]))
                    {
                        fileName = fileNames[index];
                        periodId = periodIds[index];
                        leftX = markIn;
                        rightX = markOut;
                    }
                    else if ((leftX != markIn) || (rightX != markOut))
                    {
                        leftX = Math.Min(leftX, markIn);
                        rightX = Math.Max(rightX, markOut);
                        markIns[index] = leftX;
                        markOuts[index] = rightX;
                        isCollapsed = true;
                        someAreCollapsed = true;
                    }
                }
            }
            while (isCollapsed);
        }

        /// <summary>
        /// Position in playlistColumns is taken as the column id, so the list must be ordered by
        /// PlaylistColumnId and hold exactly Count entries, or ArgumentException is thrown. Keys
        /// compare ignoring case, so two keys differing only in case make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, PlaylistColumnId> LoadPlaylistColumnKeyToId(IList<PlaylistColumn> playlistColumns)
        {
            if (playlistColumns == null)
            {
                throw new ArgumentNullException("playlistColumns");
            }
            if (playlistColumns.Count != (int)PlaylistColumnId.Count)
            {
                string message = string.Format("Invalid {0} count = {1} (expected {2}.{3} = {4})", "playlistColumns", playlistColumns.Count, "PlaylistColumnId", "Count", (int)PlaylistColumnId.Count);
                throw new ArgumentException(message, "playlistColumns");
            }

            Dictionary<string, PlaylistColumnId> playlistColumnKeyToId = new Dictionary<string, PlaylistColumnId>((int)PlaylistColumnId.Count, StringComparer.OrdinalIgnoreCase);
            for (int index = 0; index < (int)PlaylistColumnId.Count; index++)
            {
                playlistColumnKeyToId.Add(playlistColumns[index].Invariant.Key, (PlaylistColumnId)index);
            }
            return playlistColumnKeyToId;
        }

        /// <summary>
        /// Replaces each $key$ or $key:format$ span with the row's value for the column the key
        /// maps to. The format applies to Int32, Double and DateTime values in the current culture;
        /// Boolean values ignore it and go through AlvoTix.CToYN, other types insert the raw
        /// string. Unknown keys and unsupported columns become empty text; a lone '$' ends scanning
        /// and stays. Example: "$Key:0.0$" for a supported Double column holding 12.34 becomes
        /// "12.3".
        /// </summary>
        public static string ReplaceColumnKeysInNotesTemplate(string notes, Dictionary<string, PlaylistColumnId> playlistColumnKeyToId, IList<PlaylistColumn> playlistColumns, PlaylistRow row)
        {
            int searchIndex = 0;
            while (true)
            {
                int startIndex = notes.IndexOf('$', searchIndex);
                if (startIndex < 0)
                    break;
                int endIndex = notes.IndexOf('$', unchecked(startIndex + 1));
                if (endIndex < 0)
                    break;
                int keyLength = endIndex - startIndex - 1;
                int formatLength = 0;
                // Searches backwards from just before the closing '$' over the span's characters
                // only, so the last colon splits key and format: "$a:b:c$" gives key "a:b" and
                // format "c".
                int formatIndex = notes.LastIndexOf(':', unchecked(endIndex - 1), keyLength);
                if (formatIndex >= 0)
                {
                    keyLength = formatIndex - startIndex - 1;
                    formatLength = endIndex - formatIndex - 1;
                }
                string key = notes.Substring(unchecked(startIndex + 1), keyLength);
                // With no colon formatIndex is -1, so this takes an empty string from position 0
                // and the default format applies.
                string format = notes.Substring(unchecked(formatIndex + 1), formatLength);

                string value = string.Empty;
                PlaylistColumnId columnId;
                if (playlistColumnKeyToId.TryGetValue(key, out columnId))
                {
                    PlaylistColumn column = playlistColumns[(int)columnId];
                    if (column.Supported)
                    {
                        switch (column.Invariant.ValueType)
                        {
                            case PlaylistValueType.Int32:
                                value = row.GetInt32(columnId).ToString(format);
                                break;
                            case PlaylistValueType.Double:
                                value = row.GetDouble(columnId).ToString(format);
                                break;
                            case PlaylistValueType.Boolean:
                                value = AlvoTix.CToYN(row.GetBoolean(columnId)).ToString();
                                break;
                            case PlaylistValueType.DateTime:
                                value = row.GetDateTime(columnId).ToString(format);
                                break;
                            default:
                                value = row.GetRawValue(columnId);
                                break;
                        }
                        if (value == null)
                        {
                            value = string.Empty;
                        }
                    }
                }

                // The whole span including both '$' signs is replaced, even when value is empty.
                notes = notes.Substring(0, startIndex) + value + notes.Substring(unchecked(endIndex + 1));
                // Scanning resumes after the inserted text, so '$' inside a value is never taken
                // as a placeholder. Example: "a $k$ b" with value "xyz" restarts at index 5, the
                // space before "b".
                searchIndex = unchecked(startIndex + value.Length);
            }
            return notes;
        }
    }

    /// <summary>
    /// Implementations return playlist rows built from the given TRX record data.
    /// </summary>
    public interface IPlaylistFromTrx
    {
        PlaylistRow[] CreateRowsFromTrx(bool licenceeCanViewXYData, IList<RecordData> trxRecordData, IProgressLevel progressLevel);
    }

    public interface IPlaylistFromTrxEntityCache
    {
        /// <summary>
        /// Takes the same kind of record list as CreateRowsFromTrx, so an implementation can
        /// prepare cached entities for those records.
        /// </summary>
        void Prepare(IList<RecordData> trxRecordData, IProgressLevel progressLevel);
    }

    public interface IPlaylistFromTrxOverride
    {
        /// <summary>
        /// Lead-in and lead-out seconds are passed by reference, so an implementation can change
        /// them for one record in place.
        /// </summary>
        void OverrideLeadInOut(RecordData trxRecordData, ref double leadInSecs, ref double leadOutSecs);
    }
}

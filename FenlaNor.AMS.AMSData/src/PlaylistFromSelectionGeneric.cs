/*
 * Builds playlist generators from game-analysis data and offers helpers for filtering and
 * labelling playlist rows. CreatePlaylistFromTrx picks the cricket or non-cricket generator by
 * product number, after loading either all cricket events or all zones plus per-stat-type colours
 * from the database. ExpressionIsBallInPlay lets a caller detect possession-seconds expressions.
 * FilterPlaylistRowsForBallInPlay then reduces the rows to "STCY" rows stretched to their matching
 * "ENCY" row. The remaining helpers query cricket events and map camera angle indexes to letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.Playlist;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist.Cricket;
using DalneTor.Playlist.NonCricket;
using DalneTor.Metadata;
using DalneTor.GameAnalysis;
using DalneTor.Video;

namespace FenlaNor.AMS.AMSData
{
    public static class PlaylistFromSelectionGeneric
    {
        private const bool _useGameClock = false;
        private const bool _usesTackles = true;
        private const bool _usesPossessions = true;
        private const bool _usesZones = true;
        private const bool _supportsDistanceOut = false;

        /// <summary>
        /// Loads every stat type once at construction with its code and playlist colours, keyed by
        /// code. Dictionary.Add throws ArgumentException if two stat types share a code.
        /// </summary>
        public sealed class StatTypeCache
        {
            private struct PlaylistColors
            {
                public readonly int ForeColorArgb;
                public readonly int BackColorArgb;
                public PlaylistColors(int foreColorArgb, int backColorArgb)
                {
                    this.ForeColorArgb = foreColorArgb;
                    this.BackColorArgb = backColorArgb;
                }
            }

            private readonly Dictionary<string, PlaylistColors> _statTypeDictionary;
            public StatTypeCache(IOrm ormGA)
            {
                StatType[] statTypes = DalneTor.GameAnalysis.Metadata.StatTypeOrm.FindAll(ormGA, new StatTypeFieldIndex[]
                {
                    StatTypeFieldIndex.fldStatType, StatTypeFieldIndex.fldPlaylistForeColorArgb, StatTypeFieldIndex.fldPlaylistBackColorArgb
                }, null, null, -1);

                _statTypeDictionary = new Dictionary<string, PlaylistColors>(statTypes.Length);
                foreach (StatType statType in statTypes)
                {
                    _statTypeDictionary.Add(statType.Code, new PlaylistColors(statType.PlaylistForeColorArgb, statType.PlaylistBackColorArgb));
                }
            }
            /// <summary>
            /// Passed as a delegate to the non-cricket playlist; a Trx whose type has no entry gets
            /// 0 for both colours.
            /// </summary>
            public void LoadColors(Trx trx, out int foreColorArgb, out int backColorArgb)
            {
                if (_statTypeDictionary.TryGetValue(trx.TrxType, out PlaylistColors value))
                {
                    foreColorArgb = value.ForeColorArgb;
                    backColorArgb = value.BackColorArgb;
                    return;
                }
                foreColorArgb = 0;
                backColorArgb = 0;
            }
        }
        /// <summary>
        /// Five null entries handed to the non-cricket playlist as its match-extra literals;
        /// nothing in this class fills them.
        /// </summary>
        private static readonly string[] _matchExtraLiterals = new string[5];

        public static IPlaylistFromTrx CreatePlaylistFromTrx(
            IOrm ormGA,
            ProductParams productParams,
            IList<PlaylistColumn> playlistColumns,
            string notesTemplate,
            Dictionary<string, string> statTypeCodeToDescriptionTemplate, // can be null
            bool includeAddOnClips
            )
        {
            if (productParams.ProductNumber == ProductNumber.Cricket)
            {
                // For cricket, all event types are loaded, ordered by type and then by sort order.
                PlaylistFromTrxCricketEntityCache entityCache = new PlaylistFromTrxCricketEntityCache(ormGA, GetEvents(ormGA, null, EventCricketType.None));
                PlaylistFromTrxCricket playlist = new PlaylistFromTrxCricket(entityCache,
                    playlistColumns, true, includeAddOnClips, notesTemplate);
                return playlist;
            }
            else
            {
                // The non-cricket playlist needs every zone and the stat-type colour cache before
                // it is built; the colour lookup is handed over as statTypeCache.LoadColors.
                Zone[] allZones = LoadAllZones(ormGA);
                var entityCache = new PlaylistFromTrxNonCricketEntityCache(ormGA, playlistColumns, allZones);
                StatTypeCache statTypeCache = new StatTypeCache(ormGA);

                PlaylistFromTrxNonCricket playlist = new PlaylistFromTrxNonCricket(entityCache,
                     playlistColumns, false /*_useGameClock*/, _matchExtraLiterals,
                    true /*_usesPossessions*/, true /*_usesZones*/, true, false /*_supportsDistanceOut*/,
                    productParams.ProductNumber, productParams.PeriodChar, notesTemplate,
                    statTypeCodeToDescriptionTemplate,
                     statTypeCache.LoadColors
                    );
                return playlist;
            }
        }

        /// <summary>
        /// Depth-first search that returns true as soon as any node, the root included, is a
        /// specific non-cricket node of type ValuePossessionSecs. A null Children list ends that
        /// branch.
        /// </summary>
        public static bool ExpressionIsBallInPlay(Expression expression)
        {
            if (expression.NodeType == ExpressionNodeType.Specific)
            {
                GAExpressionNonCricket specific = expression.Specific as GAExpressionNonCricket;
                if (specific != null && specific.NodeType == GAExpressionNonCricketNodeType.ValuePossessionSecs)
                {
                    return true;
                }
            }
            if (expression.Children != null)
            {
                foreach (Expression child in expression.Children)
                {
                    if (ExpressionIsBallInPlay(child))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps only rows whose NonStdFour is "STCY". After one is kept, each following row is
        /// dropped until an "ENCY" row, which is also dropped but is used to stretch the kept row.
        /// Rows outside such a pair, and a second "STCY" before the "ENCY", are dropped too. A
        /// final "STCY" with no "ENCY" after it stays unchanged. Kept rows are the input objects,
        /// changed in place.
        /// </summary>
        public static PlaylistRow[] FilterPlaylistRowsForBallInPlay(PlaylistRow[] preFilteredPlaylistRows)
        {
            var finalPlaylistRows = new List<PlaylistRow>();
            bool mightDelete = false;
            foreach (PlaylistRow platRow in preFilteredPlaylistRows)
            {
                if (mightDelete)
                {
                    if (platRow.GetString(PlaylistColumnId.NonStdFour) == "ENCY")
                    {
                        PlaylistRow prior = finalPlaylistRows[finalPlaylistRows.Count - 1];
                        mightDelete = false;

                        // e3 is where the end row finishes, s1 is where the prior row starts, and
                        // trxStart converts offsets back to absolute time.
                        double e3 = platRow.GetDouble(PlaylistColumnId.StartX) + platRow.GetDouble(PlaylistColumnId.StartWidth);
                        double s1 = prior.GetDouble(PlaylistColumnId.StartX) - prior.GetDouble(PlaylistColumnId.StartDur);
                        double trxStart = prior.GetDouble(PlaylistColumnId.TimeIn) - prior.GetDouble(PlaylistColumnId.StartX);

                        // StartX moves to the midpoint of s1 and e3, and width and duration are
                        // recomputed so the span still runs from s1 to e3. Example: prior StartX
                        // 10, StartDur 4 and TimeIn 110 with end StartX 20 and StartWidth 2 give
                        // s1 6, e3 22 and trxStart 100. The results are StartX 14, StartWidth 8,
                        // StartDur 8, TimeIn 114, TimeOut 106 and DelTimeOutSec 122.
                        prior.SetDouble(PlaylistColumnId.StartX, (s1 + e3) / 2);
                        prior.SetDouble(PlaylistColumnId.StartWidth, e3 - prior.GetDouble(PlaylistColumnId.StartX));
                        prior.SetDouble(PlaylistColumnId.StartDur, prior.GetDouble(PlaylistColumnId.StartX) - s1);

                        prior.SetDouble(PlaylistColumnId.TimeIn, trxStart + prior.GetDouble(PlaylistColumnId.StartX));
                        prior.SetDouble(PlaylistColumnId.TimeOut, trxStart + prior.GetDouble(PlaylistColumnId.StartX) - prior.GetDouble(PlaylistColumnId.StartDur));
                        prior.SetDouble(PlaylistColumnId.DelTimeOutSec, trxStart + prior.GetDouble(PlaylistColumnId.StartX) + prior.GetDouble(PlaylistColumnId.StartWidth));

                        // The text form of DelTimeOutSec is refreshed to match, without frames.
                        prior.SetString(PlaylistColumnId.DelTimeOut, DXTimeFormatter.FormatTime(TimeSpan.FromSeconds(prior.GetDouble(PlaylistColumnId.DelTimeOutSec)), useFrames: false));
                    }
                }
                else if (platRow.GetString(PlaylistColumnId.NonStdFour) == "STCY")
                {
                    mightDelete = true;
                    finalPlaylistRows.Add(platRow);
                }
            }

            PlaylistRow[] finalArray = finalPlaylistRows.ToArray();
            return finalArray;
        }

        private static Zone[] LoadAllZones(IOrm ormGA)
        {
            return DalneTor.GameAnalysis.Metadata.ZoneOrm.FindAll(ormGA, null, null, null, -1);
        }

        /// <summary>
        /// Passing None loads every event type, ordered by type; any other type adds a filter on
        /// that type. Events are always ordered by sort order.
        /// </summary>
        public static EventCricket[] GetEvents(IOrm ormGA,EventCricketFieldIndex[] fieldIndexes, EventCricketType eventType)
        {
            SqlBuilder sqlBuilder = ormGA.CreateSqlBuilder();

            List<EventCricketFieldIndex> orderByFieldIndexes = new List<EventCricketFieldIndex>();
            if (eventType == EventCricketType.None)
            {
                orderByFieldIndexes.Add(EventCricketFieldIndex.fldEventType);
            }
            else
            {
                // A specific type becomes an equality filter on the type field, so ordering by
                // type is only added when all types are loaded.
                sqlBuilder.AppendNameEqualsValue(EventCricketFieldIndex.fldEventType, EventCricket.EventTypeToString(eventType));
            }
            orderByFieldIndexes.Add(EventCricketFieldIndex.fldSortOrder);

            return EventCricketOrm.FindAll(ormGA ,fieldIndexes, sqlBuilder.ToString(), orderByFieldIndexes, -1);
        }

        #region MATCH EXTRA CONSTANTS

        private static string[] _cameraAngleTexts = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };

        /// <summary>
        /// Index 1 maps to "A" through 10 to "J"; zero or a negative index gives "-", and anything
        /// above 10 throws IndexOutOfRangeException.
        /// </summary>
        public static string GetAngleTextByIndex(int angleIndex)
        {
            if (angleIndex <= 0)
                return "-";
            return _cameraAngleTexts[angleIndex - 1];
        }
        /// <summary>
        /// Inverse of GetAngleTextByIndex: "C" gives 3, and unknown text, including "-", gives 0
        /// because IndexOf returns -1. Matching is case-sensitive.
        /// </summary>
        public static int GetAngleIndexByText(string text)
        {
            return Array.IndexOf(_cameraAngleTexts, text) + 1;
        }

        #endregion

    }
}

/*
 * Evaluates game-analysis expression nodes in memory over transaction rows and activity-cycle
 * summary rows fetched for a set of matches. LoadMatches fetches both row sets and caches them in
 * instance fields, optionally dropping matches with too few transaction rows, and it must run
 * before any evaluation. Evaluate then picks a cached set by node type and filters it with the
 * caller's predicate. It either counts the rows or sums one integer field and divides by a
 * per-node-type divisor from GetDividend. GetMatchingRows does the same selection and filtering
 * but returns the matching records instead of a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using DalneTor.Metadata;

namespace AMSApp.Helpers.GameAnalysis
{
    internal sealed class GAExpressionNonCricketDataAccess : IGAExpressionEvaluatorNonCricket
    {
        /// <summary>
        /// Trx rows for the kept matches; null until LoadMatches runs, and read by the CountAction,
        /// SumField and Dividend node types.
        /// </summary>
        private IList<Trx> _trxDataTable;
        /// <summary>
        /// Summary rows already narrowed to activity cycles with positive PeriodId and ClubId; null
        /// until LoadMatches runs, and read only by CountMinute1000.
        /// </summary>
        private IList<SummarySecs> _summarySecsDataTable;

        public bool EvaluateAsSqlCondition => false;

        public GAExpressionNonCricketDataAccess()
        {
        }

        /// <summary>
        /// Returns the matchIds whose Trx row count is not less than minimumTrxCount
        /// </summary>
        public int[] LoadMatches(IGADataAccess gaDataAccess, int[] matchIds, int minimumTrxCount)
        {
            // Cached as a mutable list because pruning below removes rows in place.
            _trxDataTable = gaDataAccess.GetTrxs(null, matchIds).ToList<Trx>();
            
            int[] matchIdsResult;
            
            // If non-zero minimum Trx row count is specified then filter out matchIds with # rows less than minimum
            if (minimumTrxCount > 0)
            {
                // Get Trx row count by matchIds
                int[] countTrxPerMatchIds = new int[matchIds.Length];

                // Each row's match is found with a linear Array.IndexOf, so a duplicated id in
                // matchIds is counted only at its first position and the later copy keeps a count
                // of zero.
                int trxCount = _trxDataTable.Count;

                for (int i = 0; i < trxCount; i++)
                {
                    int matchId = _trxDataTable[i].MatchId;
                    
                    // Rows whose MatchId is not in matchIds are skipped here and are not counted
                    // for any match.
                    int matchIdIndex = Array.IndexOf(matchIds, matchId);
                    if (matchIdIndex >= 0)
                    {
                        countTrxPerMatchIds[matchIdIndex]++;
                    }
                }

                // Find matches with Trx row count no less than minimum Trx count
                matchIdsResult = new int[matchIds.Length];

                // j is both the write position and the number of kept matches. For example,
                // matchIds [5, 8], minimum 3 and rows for matches 5, 5, 5, 8 give counts [3, 1],
                // so the result is [5] and j is 1.
                int j = 0;
                for (int i = 0; i < matchIds.Length; i++)
                {
                    if (countTrxPerMatchIds[i] >= minimumTrxCount)
                    {
                        matchIdsResult[j] = matchIds[i];
                        j++;
                    }
                }
                // Trims the unused tail left when some matches fall below the minimum.
                Array.Resize(ref matchIdsResult, j);

                // Delete extra matches from _trxDataTable
                if (j < matchIds.Length)
                {
                    // Walks backwards so RemoveAt does not shift rows that are still to be
                    // visited; this removes every row whose match was dropped.
                    for (int i = (trxCount - 1); i >= 0; i--)
                    {
                        int matchId = _trxDataTable[i].MatchId;
                        if (Array.IndexOf(matchIdsResult, matchId) < 0)
                        {
                            _trxDataTable.RemoveAt(i);
                        }
                    }
                }
            }
            else
            {
                // With no minimum, the caller's own array instance is returned and no Trx rows are
                // removed.
                matchIdsResult = matchIds;
            }

            // Summary rows are loaded only for the kept matches. Only ball-in-play (activity cycle) rows with a
            // positive PeriodId and ClubId are used.
            _summarySecsDataTable = gaDataAccess.GetSummarySecs(null, matchIdsResult).Where(x => x.PeriodId > 0 && x.ClubId > 0 && x.SummaryType == SummarySecsType.ActivityCycle).ToList<SummarySecs>();
            // Both caches now cover the same match set, so later evaluations stay consistent with
            // the returned ids.
            return matchIdsResult;
        }

        /// <summary>
        /// Picks the cached row set for the node type, applies the predicate, then either counts
        /// the matching rows or sums one field and divides the total by GetDividend.
        /// </summary>
        public double Evaluate(GAExpressionNonCricketNodeType nodeType, IList<string> statTypeCodes, Predicate<RecordData> sqlCondition)
        {
            IList<RecordData> recordDataList = null;
            Predicate<RecordData> useSqlCondition = null;
            switch (nodeType)
            {
                case GAExpressionNonCricketNodeType.CountAction:
                case GAExpressionNonCricketNodeType.SumField:
                case GAExpressionNonCricketNodeType.Dividend:
                    recordDataList = _trxDataTable.Select(x => x.RecordData).ToList();
                    useSqlCondition = sqlCondition;
                    if (useSqlCondition == null)
                    {
                        // A missing predicate means every transaction row is kept.
                        useSqlCondition = x => true;
                    }
                    break;
                case GAExpressionNonCricketNodeType.CountMinute1000:
                    recordDataList = _summarySecsDataTable.Select(x => x.RecordData).ToList();
                    // Summary rows count only when the field at index 3 equals 1. This filter
                    // applies whether or not the caller passes a predicate.
                    Predicate<RecordData> secPredicate = x => x.GetInt32(3) == 1;
                    if (sqlCondition == null)
                    {
                        useSqlCondition = secPredicate;
                    }
                    else
                    {
                        // Calls go through the separately held secPredicate, so the combined
                        // lambda never calls itself.
                        useSqlCondition = (x => secPredicate(x) && sqlCondition(x));
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
            }

            // Filtering runs before aggregation, so an empty match gives a count of 0 or a sum of
            // 0.
            List<RecordData> list = recordDataList.Where(x => useSqlCondition(x)).ToList();

            double result;
            // CountAction is the only non-throwing type without a divisor, so it returns the plain
            // row count; any other value throws here.
            if (SupportsDividend(nodeType))
            {
                int valueFieldIndex;
                switch (nodeType)
                {
                    case GAExpressionNonCricketNodeType.CountAction:
                    case GAExpressionNonCricketNodeType.SumField:
                    case GAExpressionNonCricketNodeType.Dividend:
                        valueFieldIndex = GetFieldIndex(nodeType);
                        break;
                    case GAExpressionNonCricketNodeType.CountMinute1000:
                        // CountMinute1000 sums the field at index 7 here rather than the index
                        // GetFieldIndex returns for that type.
                        valueFieldIndex = 7;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
                }

                double dividend = GetDividend(nodeType);

                double sum = 0;
                foreach (RecordData recordData in list)
                {
                    sum += recordData.GetInt32(valueFieldIndex);
                }

                // For example, Dividend rows whose field 10 sums to 250 give 2.5, and
                // CountMinute1000 rows whose field 7 sums to 4500 give 4.5.
                result = sum / dividend;
            }
            else
            {
                result = list.Count;
            }
            return result;
        }

        /// <summary>
        /// Returns the scale applied to a summed field: 1 leaves a SumField total unchanged, and
        /// 100 and 1000 scale the total down. CountAction throws because it never sums.
        /// </summary>
        public static double GetDividend(GAExpressionNonCricketNodeType nodeType)
        {
            double result;
            switch (nodeType)
            {
                case GAExpressionNonCricketNodeType.SumField:
                    result = 1f;
                    break;
                case GAExpressionNonCricketNodeType.Dividend:
                    result = 100f;
                    break;
                case GAExpressionNonCricketNodeType.CountMinute1000:
                    result = 1000f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());

            }
            return result;
        }

        /// <summary>
        /// Tells Evaluate whether a node type sums a field and divides it (true) or only counts
        /// rows (false). Unknown types throw rather than default.
        /// </summary>
        public static bool SupportsDividend(GAExpressionNonCricketNodeType nodeType)
        {
            bool result = false;
            switch (nodeType)
            {
                case GAExpressionNonCricketNodeType.CountAction:
                    result = false;
                    break;
                case GAExpressionNonCricketNodeType.SumField:
                case GAExpressionNonCricketNodeType.Dividend:
                case GAExpressionNonCricketNodeType.CountMinute1000:
                    result = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
            }
            return result;
        }


        /// <summary>
        /// Maps a summing node type to the record field it adds up. SumField and Dividend share
        /// index 10, and CountAction throws because it has no value field.
        /// </summary>
        public static int GetFieldIndex(GAExpressionNonCricketNodeType nodeType)
        {
            int result;
            switch (nodeType)
            {
                case GAExpressionNonCricketNodeType.SumField:
                    result = 10;
                    break;
                case GAExpressionNonCricketNodeType.Dividend:
                    result = 10;
                    break;
                case GAExpressionNonCricketNodeType.CountMinute1000:
                    result = 28;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
            }
            return result;
        }

        public double Evaluate(GAExpressionNonCricketNodeType nodeType, IList<string> statTypeCodes, string sqlCondition)
        {
            return 0;
        }

        public RecordData[] EvaluateRecords(GAExpressionNonCricketNodeType nodeType, IList<string> statTypeCodes, Predicate<RecordData> predicate)
        {
            return GetMatchingRows(nodeType, statTypeCodes, predicate);
        }

        /// <summary>
        /// Applies the same row selection and predicate rules as Evaluate but returns the matching
        /// records unaggregated, in cached order.
        /// </summary>
        RecordData[] GetMatchingRows(GAExpressionNonCricketNodeType nodeType, IList<string> statTypeCodes, Predicate<RecordData> predicate)
        {
            List<RecordData> recordDataList = null;
            Predicate<RecordData> useSqlCondition = predicate;
            switch (nodeType)
            {
                case GAExpressionNonCricketNodeType.CountAction:
                case GAExpressionNonCricketNodeType.SumField:
                case GAExpressionNonCricketNodeType.Dividend:
                    recordDataList = _trxDataTable.Select(x => x.RecordData).ToList();
                    if (useSqlCondition == null)
                    {
                        useSqlCondition = x => true;
                    }
                    break;
                case GAExpressionNonCricketNodeType.CountMinute1000:
                    recordDataList = _summarySecsDataTable.Select(x => x.RecordData).ToList();
                    useSqlCondition = x => x.GetInt32(3) == 1;
                    if (predicate != null)
                    {
                        // Copying the current predicate into temp1 means the new lambda calls the
                        // index-3 filter rather than reading useSqlCondition, which would point
                        // back to itself after reassignment.
                        Predicate<RecordData> temp1 = useSqlCondition;
                        useSqlCondition = x => temp1(x) && predicate(x);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
            }

            RecordData[] result = recordDataList.Where(x => useSqlCondition(x)).ToArray();

            return result;
        }

        public RecordData[] EvaluateRecords(GAExpressionNonCricketNodeType nodeType, IList<string> statTypeCodes, string sqlCondition)
        {
            throw new NotSupportedException();
        }
    }
}

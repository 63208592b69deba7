/*
 * Builds filters over transaction rows: an SQL condition on match, call number and transaction
 * type, an SQL condition over selected time buckets, and an in-memory predicate over the same
 * buckets. It also provides a helper that hands out unused ids. The two bucket methods share one
 * algorithm: sort the bucket numbers, group them into contiguous runs, and turn each run into a
 * millisecond range whose lower or upper limit is dropped at the first or last possible bucket.
 * The SQL form passes its limits through Security.SecureMillisecs; the predicate compares the
 * field values directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    public static class TrxHelper
    {
        /// <summary>
        /// The condition always filters on matchId and trxTypes, and on the main call number only
        /// when asked. The builder is returned so callers can append more.
        /// </summary>
        public static SqlBuilder CreateSqlBuilder(DBDatabase db, int matchId, bool restrictToMainCallNumber,
            ICollection<string> trxTypes)
        {
            var sqlBuilder = db.CreateSqlBuilder();
            sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
            if (restrictToMainCallNumber)
                sqlBuilder.AppendAndNameEqualsValue(TrxFieldIndex.fldCallNumber, MatchCallNumber.MainCall);
            sqlBuilder.AppendAndNameIn(TrxFieldIndex.fldTrxType, trxTypes);

            return sqlBuilder;
        }

        /// <summary>
        /// Steps from initialId by idDelta until it finds a value missing from usedIds, so
        /// initialId itself is never returned. The result is added to usedIds so repeated calls
        /// yield distinct ids. Example: initialId 100, idDelta -1 and usedIds {99, 98} give 97. An
        /// overflow throws OverflowException.
        /// </summary>
        public static int GetNextUnusedId(int initialId, int idDelta, HashSet<int> usedIds)
        {
            var newId = initialId;
            var searching = true;
            while (searching)
            {
                newId = checked(newId + idDelta);
                searching = usedIds.Contains(newId);
            }

            usedIds.Add(newId);
            return newId;
        }

        public static string MakeSecsInPeriodSqlCondition(int standardSecsInTrxMinuteInterval, int[] secsInPeriod,
            bool useGameClock, int maxTrxMinuteIntervalPtr, int secsPerBucket)
        {
            if (secsPerBucket <= 0)
                throw new ArgumentOutOfRangeException("secsPerBucket", "Secs per bucket must be positive");

            if (secsInPeriod == null || secsInPeriod.Length == 0)
                return string.Empty;

            // Sorting reorders the caller's array in place. Example: {7, 3, 1, 2} becomes {1, 2,
            // 3, 7}, which the loop splits into runs 1-3 and 7-7.
            Array.Sort(secsInPeriod);
            var start = new int[secsInPeriod.Length];
            var end = new int[secsInPeriod.Length];
            var contiguousCount = 0;
            var firstSec = 0;
            for (var i = 0; i < secsInPeriod.Length; i = checked(i + 1))
            {
                if (checked(i == secsInPeriod.Length - 1 || secsInPeriod[i + 1] != secsInPeriod[i] + 1))
                {
                    // End of series of contiguous Secs in a Period, so record it
                    start[contiguousCount] = secsInPeriod[firstSec];
                    end[contiguousCount] = secsInPeriod[i];
                    contiguousCount = checked(contiguousCount + 1);
                    firstSec = checked(i + 1);
                }
            }

            // The highest bucket number that can occur; the integer division applies first.
            // Example: 60 seconds per interval, 5-second buckets and a pointer of 3 give 12 * 4 =
            // 48.
            var maxSecs =
                checked((standardSecsInTrxMinuteInterval / secsPerBucket) * (maxTrxMinuteIntervalPtr + 1));
            var result = new StringBuilder();
            var secsMillisecs = checked(secsPerBucket * 1000);
            var millisecsFieldIndex = useGameClock
                ? TrxFieldIndex.fldGameMilliSecs.ToString()
                : TrxFieldIndex.fldMilliSecs.ToString();
            var orStr = string.Empty;
            for (var i = 0; i < contiguousCount; i = checked(i + 1))
            {
                // A run starting at bucket 1 needs no lower limit, and one reaching maxSecs needs
                // no upper limit. A run meeting both produces no clause at all, and if every run
                // does, the empty string is returned.
                var hasLoBound = start[i] > 1;
                var hasHiBound = end[i] < maxSecs;
                if (hasLoBound || hasHiBound)
                {
                    result.Append(orStr);
                    if (hasLoBound && hasHiBound) result.Append('(');
                    if (hasLoBound)
                    {
                        // Bucket n spans (n-1) to n bucket lengths. Example: 5-second buckets and
                        // a run of 3-4 give >= 10000 and < 20001 before the SecureMillisecs
                        // conversion.
                        var localMillisecs = checked(secsMillisecs * (start[i] - 1));
                        var serverMillisecs =
                            Security.SecureMillisecs(SecureMillisecsMode.V1, 0, 0, 0, localMillisecs);
                        result.Append(millisecsFieldIndex).Append(">=").Append(serverMillisecs);
                    }

                    if (hasLoBound && hasHiBound) result.Append(" AND ");
                    if (hasHiBound)
                    {
                        var localMillisecs = checked(secsMillisecs * end[i] + 1);
                        var serverMillisecs =
                            Security.SecureMillisecs(SecureMillisecsMode.V1, 0, 0, 0, localMillisecs);
                        result.Append(millisecsFieldIndex).Append('<').Append(serverMillisecs);
                    }

                    if (hasLoBound && hasHiBound) result.Append(')');
                    // Runs are joined by OR and two-sided runs are parenthesised, but the whole
                    // string is not, so a caller combining it with AND needs its own parentheses.
                    orStr = " OR ";
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns true at the first child that matches, and false for an empty collection.
        /// </summary>
        private static bool AnyPredicate<RecordData>(ICollection<Predicate<RecordData>> children, RecordData data)
        {
            foreach (var child in children)
                if (child(data))
                    return true;

            // Default
            return false;
        }

        /// <summary>
        /// Returns null when there are no children, the single child itself when there is one, and
        /// otherwise a closure over the list.
        /// </summary>
        private static Predicate<RecordData> CreateAnyPredicate(IList<Predicate<RecordData>> children)
        {
            if (children.Count == 0)
                return null;
            if (children.Count == 1)
                return children[0];

            return data => AnyPredicate(children, data);
        }

        /// <summary>
        /// Builds the same runs and limits as MakeSecsInPeriodSqlCondition but returns a predicate
        /// over RecordData. Null or empty input, or runs that need no limits, give null.
        /// </summary>
        public static Predicate<RecordData> CreateSecsInPeriodPredicate(int standardSecsInTrxMinuteInterval,
            int[] secsInPeriod, bool useGameClock, int MaxTrxMinuteIntervalPtr, int secsPerBucket)
        {
            if (secsPerBucket <= 0)
                throw new ArgumentOutOfRangeException("secsPerBucket", "Secs per bucket must be positive");

            if (secsInPeriod == null || secsInPeriod.Length == 0)
                return null;

            Array.Sort(secsInPeriod);
            var start = new int[secsInPeriod.Length];
            var end = new int[secsInPeriod.Length];
            var contiguousCount = 0;
            var firstSec = 0;
            for (var i = 0; i < secsInPeriod.Length; i = checked(i + 1))
            {
                if (checked(i == secsInPeriod.Length - 1 || secsInPeriod[i + 1] != secsInPeriod[i] + 1))
                {
                    // End of series of contiguous Secs in a Period, so record it
                    start[contiguousCount] = secsInPeriod[firstSec];
                    end[contiguousCount] = secsInPeriod[i];
                    contiguousCount = checked(contiguousCount + 1);
                    firstSec = checked(i + 1);
                }
            }

            var maxSecs =
                checked((standardSecsInTrxMinuteInterval / secsPerBucket) * (MaxTrxMinuteIntervalPtr + 1));
            var children = new List<Predicate<RecordData>>();
            var millisecsFieldIndex = useGameClock
                ? TrxFieldIndex.fldGameMilliSecs
                : TrxFieldIndex.fldMilliSecs;
            var secsMillisecs = checked(secsPerBucket * 1000);
            for (var i = 0; i < contiguousCount; i = checked(i + 1))
            {
                var hasLoBound = start[i] > 1;
                // These locals are declared inside the loop, so each lambda captures its own run's
                // limits. Here the upper limit is inclusive, for example 20001 for a run ending at
                // bucket 4 with 5-second buckets.
                int clearMillisecsLo = 0;
                if (hasLoBound)
                    clearMillisecsLo = checked(secsMillisecs * (start[i] - 1));

                var hasHiBound = end[i] < maxSecs;
                int clearMillisecsHi = 0;
                if (hasHiBound)
                    clearMillisecsHi = checked(secsMillisecs * end[i] + 1);

                if (hasLoBound)
                {
                    if (hasHiBound)
                        children.Add(data =>
                        {
                            // The field index enum is cast to the column position that GetInt32
                            // reads.
                            var clearMillisecs = data.GetInt32((int)millisecsFieldIndex);
                            return clearMillisecs >= clearMillisecsLo && clearMillisecs <= clearMillisecsHi;
                        });
                    else
                        children.Add(data => data.GetInt32((Int32)millisecsFieldIndex) >= clearMillisecsLo);
                }
                else if (hasHiBound)
                    children.Add(data => data.GetInt32((int)millisecsFieldIndex) <= clearMillisecsHi);
            }

            return CreateAnyPredicate(children);
        }
    }
}

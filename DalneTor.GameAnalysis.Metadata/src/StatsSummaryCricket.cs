/*
 * Gives typed access to one statistics record kept in an untyped RecordData, with no state of its
 * own beyond that record. Each named property reads or writes an Int32 field at a fixed position,
 * and two pairs of indexed methods turn a run count or a striker position into a field position
 * through lookup arrays on the metadata class. An instance starts either from a new record built
 * from the metadata or from an existing record that must first pass validation. The RecordData
 * property hands that same record to IOrm calls, so values set here are what gets stored.
 */
using DalneTor.Metadata;
using System;
using System.Linq.Expressions;

namespace DalneTor.GameAnalysis.Metadata
{
    using S = StatsSummaryCricketMetadata;

    /// <summary>
    /// Wrapper class for a StatsSummaryCricket record.
    /// </summary>
    public sealed class StatsSummaryCricket
    {
        /// <summary>
        /// The only state. Every property goes straight to this record and caches nothing, so a
        /// change made to the record elsewhere shows up at once in the getters.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Creates an empty StatsSummaryCricket record.
        /// </summary>
        public StatsSummaryCricket()
        {
            // The record takes its field layout from S.Invariant, so the positions used by the
            // properties below are positions in that layout.
            _data = new RecordData(S.Invariant);
        }

        /// <summary>
        /// Wraps the validated record data in a StatsSummaryCricket object.
        /// </summary>
        public StatsSummaryCricket(RecordData data)
        {
            // Validation runs before the field is assigned, so if the check throws, no wrapper is
            // created around a record of the wrong shape.
            Utilities.ValidateRecordData(data, S.Invariant);
            // Keeps the record that was passed in, without calling Clone, so the caller and this
            // wrapper work on the same record; use Clone() to get one that is separate.
            _data = data;
        }

        /// <summary>
        /// Wraps a RecordData object in a StatsSummaryCricket object.
        /// </summary>
        public static StatsSummaryCricket Create(RecordData data)
        {
            // Goes through the validating constructor, so Clone() and any caller that converts raw
            // records get the same check.
            return new StatsSummaryCricket(data);
        }

        /// <summary>
        /// The data for this StatsSummaryCricket that can be passed into DalneTor.Metadata.IOrm methods.
        /// </summary>
        public RecordData RecordData { get { return _data; } }
        /// <summary>
        /// Creates a copy of this StatsSummaryCricket.
        /// </summary>
        public StatsSummaryCricket Clone() { return Create(_data.Clone()); }

        public int MatchId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }
        public int ClubId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }
        public int PlayerId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }
        public int PartnerId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
        public int Inning
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }
        public int Spell
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }
        public int OpponentId
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }
        public int PowerPlay
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
        /// <summary>
        /// Only the integer is stored. The cast does not check whether the enum defines that value,
        /// so any stored number comes back as a StatsSummaryCricketType.
        /// </summary>
        public StatsSummaryCricketType Type
        {
            get { return (StatsSummaryCricketType)_data.GetInt32(8); }
            set { _data.SetInt32(8, (int)value); }
        }
        public int Runs
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }
        public int Balls
        {
            get { return _data.GetInt32(10); }
            set { _data.SetInt32(10, value); }
        }
        public int BallsWK
        {
            get { return _data.GetInt32(11); }
            set { _data.SetInt32(11, value); }
        }
        /// <param name="runCount">A value within [0, 7].</param>
        public int GetBallsByRunCount(int runCount)
        {
            // runCount is used as the array index with no offset. For example, runCount 3 reads
            // the field whose position is element 3 of BallsByRunCountFieldIndexes. An index
            // outside the array fails before any field is read.
            return _data.GetInt32(unchecked((int)S.BallsByRunCountFieldIndexes[runCount]));
        }
        /// <inheritdoc cref="GetBallsByRunCount(int)"/>
        /// <param name="value">The field value to set.</param>
        public void SetBallsByRunCount(int runCount, int value)
        {
            // Uses the same lookup as the getter, so a runCount passed to the getter and to this
            // setter addresses the same field.
            _data.SetInt32(unchecked((int)S.BallsByRunCountFieldIndexes[runCount]), value);
        }
        /// <param name="strikerPosition">The one-based striker position.</param>
        public int GetWicketsByStrikerPosition(int strikerPosition)
        {
            // The position is one-based, so striker position 1 reads element 0. A position of 0
            // becomes index -1, which is outside the array. The checked subtraction throws
            // OverflowException for int.MinValue instead of wrapping around to int.MaxValue.
            return _data.GetInt32(unchecked((int)S.WicketsByStrikerPositionFieldIndexes[checked(strikerPosition - 1)]));
        }
        /// <inheritdoc cref="GetWicketsByStrikerPosition(int)"/>
        /// <param name="value">The field value to set.</param>
        public void SetWicketsByStrikerPosition(int strikerPosition, int value)
        {
            // Uses the same one-based lookup as the getter, so the same striker position always
            // addresses the same field.
            _data.SetInt32(unchecked((int)S.WicketsByStrikerPositionFieldIndexes[checked(strikerPosition - 1)]), value);
        }
        /// <summary>
        /// Positions 12 to 19 and 34 to 44 are not named by any property in this class. Fields
        /// there can be reached only through the indexed methods, if their arrays point to them.
        /// </summary>
        public int Wickets
        {
            get { return _data.GetInt32(20); }
            set { _data.SetInt32(20, value); }
        }
        public int Overs
        {
            get { return _data.GetInt32(21); }
            set { _data.SetInt32(21, value); }
        }
        public int BallsInOver
        {
            get { return _data.GetInt32(22); }
            set { _data.SetInt32(22, value); }
        }
        public int FairBallsInOver
        {
            get { return _data.GetInt32(23); }
            set { _data.SetInt32(23, value); }
        }
        public int NoBallBalls
        {
            get { return _data.GetInt32(24); }
            set { _data.SetInt32(24, value); }
        }
        public int WideBalls
        {
            get { return _data.GetInt32(25); }
            set { _data.SetInt32(25, value); }
        }
        public int ByeBalls
        {
            get { return _data.GetInt32(26); }
            set { _data.SetInt32(26, value); }
        }
        public int LegByeBalls
        {
            get { return _data.GetInt32(27); }
            set { _data.SetInt32(27, value); }
        }
        public int PenaltyBalls
        {
            get { return _data.GetInt32(28); }
            set { _data.SetInt32(28, value); }
        }
        public int NoBallRuns
        {
            get { return _data.GetInt32(29); }
            set { _data.SetInt32(29, value); }
        }
        public int WideRuns
        {
            get { return _data.GetInt32(30); }
            set { _data.SetInt32(30, value); }
        }
        public int ByeRuns
        {
            get { return _data.GetInt32(31); }
            set { _data.SetInt32(31, value); }
        }
        public int LegByeRuns
        {
            get { return _data.GetInt32(32); }
            set { _data.SetInt32(32, value); }
        }
        public int PenaltyRuns
        {
            get { return _data.GetInt32(33); }
            set { _data.SetInt32(33, value); }
        }
        /// <summary>
        /// Each position here must match the field order in the metadata layout. If the positions
        /// get out of step, the property reads or writes the wrong column without raising an error.
        /// </summary>
        public int MaidenOvers
        {
            get { return _data.GetInt32(45); }
            set { _data.SetInt32(45, value); }
        }
        public int WicketsCaught
        {
            get { return _data.GetInt32(46); }
            set { _data.SetInt32(46, value); }
        }
        /// <summary>
        /// Position 50 comes after the fields at 47 to 49, which are declared below it. The
        /// declaration order does not follow the field order, so check the number itself when
        /// editing.
        /// </summary>
        public int WicketsRunOut
        {
            get { return _data.GetInt32(50); }
            set { _data.SetInt32(50, value); }
        }
        public int WicketsBowled
        {
            get { return _data.GetInt32(47); }
            set { _data.SetInt32(47, value); }
        }
        public int WicketsLBW
        {
            get { return _data.GetInt32(48); }
            set { _data.SetInt32(48, value); }
        }
        public int WicketsStumped
        {
            get { return _data.GetInt32(49); }
            set { _data.SetInt32(49, value); }
        }
        public int WicketsOther
        {
            get { return _data.GetInt32(51); }
            set { _data.SetInt32(51, value); }
        }
        public int DroppedCatches
        {
            get { return _data.GetInt32(52); }
            set { _data.SetInt32(52, value); }
        }
        public int MissedRunouts
        {
            get { return _data.GetInt32(53); }
            set { _data.SetInt32(53, value); }
        }
        public int MissedStumpings
        {
            get { return _data.GetInt32(54); }
            set { _data.SetInt32(54, value); }
        }
        /// <summary>
        /// The earliest and latest pairs each store an over and a ball within that over as two
        /// separate fields, and nothing here checks that they agree with each other.
        /// </summary>
        public int EarliestOver
        {
            get { return _data.GetInt32(55); }
            set { _data.SetInt32(55, value); }
        }
        public int EarliestBallInOver
        {
            get { return _data.GetInt32(56); }
            set { _data.SetInt32(56, value); }
        }
        public int LatestOver
        {
            get { return _data.GetInt32(57); }
            set { _data.SetInt32(57, value); }
        }
        public int LatestBallInOver
        {
            get { return _data.GetInt32(58); }
            set { _data.SetInt32(58, value); }
        }
    }
}

/*
 * Wraps one metadata-described record for a cricket delivery and exposes its fields as typed
 * properties. Each accessor turns a TrxCricketFieldIndex member into an int, calls the matching
 * typed getter or setter on the held RecordData, and casts to or from the exposed type, narrowing
 * with checked in places. Repeated fielder and location fields are reached by slot number through
 * index arrays on TrxCricketMetadata, which SetLocations and GetLocations use to move whole lists.
 * Other methods derive answers from several fields, and static helpers turn codes into text or
 * compare two records over chosen fields. The record is the only state and may be shared with its
 * supplier.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;


namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// The class is sealed and holds no state besides the record, so every property is a thin view
    /// onto RecordData. Two TrxCricket objects built on the same RecordData therefore read and
    /// write the same values.
    /// </summary>
    public sealed class TrxCricket
    {
        /// <summary>
        /// Assigned once in a constructor and never replaced, so RecordData always returns the same
        /// object for the life of this instance. Every accessor below goes through this one field.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// This is the exact international value in kilometres per mile.
        /// </summary>
        public const double KilometresPerMile = 1.609344;

        public TrxCricket()
        {
            // The record is built here from the Invariant metadata itself, so it needs none of the
            // validation the other constructor runs on supplied data. Its starting field values
            // are whatever a new RecordData holds.
            _data = new RecordData( TrxCricketMetadata.Invariant );
        }

        /// <summary>
        /// If ValidateRecordData throws, construction fails and no wrapper exists around the
        /// rejected data.
        /// </summary>
        public TrxCricket( RecordData data )
        {
            // The data passed in is validated against the Invariant metadata and then stored
            // without copying, so changes made through this object show up in the caller's
            // RecordData.
            Utilities.ValidateRecordData( data, TrxCricketMetadata.Invariant );
            _data = data;
        }

        /// <summary>
        /// Behaves exactly like the constructor that takes data, validation included. Clone goes
        /// through here, so a cloned record is validated the same way as one supplied by a caller.
        /// </summary>
        public static TrxCricket Create( RecordData data )
        {
            TrxCricket self = new TrxCricket( data );
            return self;
        }

        /// <summary>
        /// Returns the live record, not a copy. Writes made straight to it skip this class's
        /// conversions, such as the millisecond stripping on DateTimeStart and the checked
        /// narrowing on some setters. Compare reads both records through this property.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        public TrxCricket Clone()
        {
            // The clone wraps a clone of the data, so the new record does not share storage with
            // this one.
            TrxCricket self = Create( _data.Clone() );
            return self;
        }

        #region Properties

        // 0
        public int MatchId
        {
            // Each simple property follows this pattern: the getter casts its field index to int
            // and calls the typed getter that matches the field's storage type, and the setter
            // writes the same slot. When a field's storage type changes, both accessors must
            // change together, or reads and writes will use different types.
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldMatch ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldMatch, value ); }
        }

        // 1
        public int TeamBattingId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldTeamBatting ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldTeamBatting, value ); }
        }

        // 2
        public int InningId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldInning ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldInning, value ); }
        }

        // 3
        public int Id
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldId ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldId, value ); }
        }

        // 4
        public TrxCricketTypeId TrxTypeId
        {
            // Stored as a byte. The setter's cast is unchecked, so only the low 8 bits of the enum
            // value are written, and the getter casts any stored byte back without checking that
            // it names a defined member. The Laterality properties below narrow with checked
            // instead.
            get { return (TrxCricketTypeId) _data.GetByte( (int) TrxCricketFieldIndex.fldTrxTypeId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldTrxTypeId, (byte) value ); }
        }

        // 5
        public DateTime DateTimeStart
        {
            // Milliseconds are dropped both when the value is stored and when it is read. This
            // keeps a value that was stored with milliseconds through another path consistent with
            // values set here.
            get { return StripMilliseconds(_data.GetDateTime( (int) TrxCricketFieldIndex.fldDateTimeStart )); }
            set { _data.SetDateTime( (int) TrxCricketFieldIndex.fldDateTimeStart, StripMilliseconds(value)); }
        }

        /// <summary>
        /// The Kind is copied so that a UTC or local value keeps its meaning. When the value is
        /// already whole seconds it is returned unchanged, so no new DateTime is created.
        /// </summary>
        private static DateTime StripMilliseconds(DateTime value)
        {
            // For example, 10:15:30.250 becomes 10:15:30.000. Only the Millisecond component is
            // tested, so a value with Millisecond 0 but leftover sub-millisecond ticks is returned
            // as it is.
            return value.Millisecond == 0
                       ? value
                       : new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, 0, value.Kind);
        }

        // 85
        public int TeamBowlingId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldTeamBowling ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldTeamBowling, value ); }
        }

        // 82
        public DateTime MatchDate
        {
            // Unlike DateTimeStart, this value is stored and read exactly as given, milliseconds
            // included.
            get { return _data.GetDateTime( (int) TrxCricketFieldIndex.fldMatchDate ); }
            set { _data.SetDateTime( (int) TrxCricketFieldIndex.fldMatchDate, value ); }
        }


        // 101
        public double BallSpeed
        {
            // Stored as a double and passed through with no rounding or unit conversion on either
            // side.
            get { return _data.GetDouble( (int) TrxCricketFieldIndex.fldBallSpeed ); }
            set { _data.SetDouble( (int) TrxCricketFieldIndex.fldBallSpeed, value ); }
        }

        // 6
        public byte Day
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldDayId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldDayId, value ); }
        }


        // 7
        public byte SessionNo
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldSessionNo ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldSessionNo, value ); }
        }

        // 83
        public int PitchConditionId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldPitchCondition ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldPitchCondition, value ); }
        }

        // 84
        public int OutfieldConditionId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldOutfieldCondition ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldOutfieldCondition, value ); }
        }


        // 8
        public short Over
        {
            // The record stores an int. checked makes a stored value outside the short range throw
            // on read instead of being truncated silently.
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldOver ) ); }
            // A short always widens to int without loss, so any value set here reads back
            // unchanged. Only a value written to the record by some other path can make the
            // checked getter throw.
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldOver, value ); }
        }

        // 9
        public byte BallInOver
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldBallInOver ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldBallInOver, value ); }
        }

        // 10
        public byte FairBallInOver
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldFairBallInOver ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldFairBallInOver, value ); }
        }

        // 11
        public TrxCricketEndId EndId
        {
            // EndIsNorth reads and writes this same byte field, so setting either property changes
            // what the other one returns.
            get { return (TrxCricketEndId) _data.GetByte( (int) TrxCricketFieldIndex.fldEndId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldEndId, (byte) value ); }
        }

        // 11
        public bool EndIsNorth
        {
            // Any EndId other than North reads as false. Setting false always writes South.
            get { return EndId == TrxCricketEndId.North; }
            set { EndId = ( value ? TrxCricketEndId.North : TrxCricketEndId.South ); }
        }


        // 12
        public int BowlerId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldBowler ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldBowler, value ); }
        }

        // 13
        public Laterality BowlerHand
        {
            // The getter casts any stored byte to Laterality without checking that it is defined.
            // Only the setter range-checks.
            get { return (Laterality) _data.GetByte( (int) TrxCricketFieldIndex.fldBowlerHandId ); }
            // checked makes an enum value outside 0..255 throw here instead of being stored
            // truncated.
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldBowlerHandId, checked( (byte) value ) ); }
        }

        // 14
        public BowlingStyle BowlerStyle
        {
            get { return (BowlingStyle) _data.GetByte( (int) TrxCricketFieldIndex.fldBowlerStyleId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldBowlerStyleId, checked( (byte) value ) ); }
        }

        // 15
        public TrxCricketOverRoundId OverRoundId
        {
            // IsOverTheWicket shares this byte. OverRoundIdImported is a separate field, and
            // neither property here reads or changes it.
            get { return (TrxCricketOverRoundId) _data.GetByte( (int) TrxCricketFieldIndex.fldOverRoundId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldOverRoundId, (byte) value ); }
        }

        // 15
        public bool IsOverTheWicket
        {
            // Any value other than Over reads as false. Setting false always writes Round.
            get { return OverRoundId == TrxCricketOverRoundId.Over; }
            set { OverRoundId = ( value ? TrxCricketOverRoundId.Over : TrxCricketOverRoundId.Round ); }
        }

        // 16
        public byte SpellId
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldSpellId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldSpellId, value ); }
        }


        // 17
        public int StrikerId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldStriker ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldStriker, value ); }
        }

        // 18
        public Laterality StrikerHand
        {
            get { return (Laterality) _data.GetByte( (int) TrxCricketFieldIndex.fldStrikerHandId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldStrikerHandId, checked( (byte) value ) ); }
        }

        // 19
        public int NonStrikerId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldNonStriker ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldNonStriker, value ); }
        }

        // 20
        public Laterality NonStrikerHand
        {
            get { return (Laterality) _data.GetByte( (int) TrxCricketFieldIndex.fldNonStrikerHandId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldNonStrikerHandId, checked( (byte) value ) ); }
        }


        public int WicketKeeperId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldWicketKeeper ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldWicketKeeper, value ); }
        }


        public bool OverIsComplete
        {
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldOverIsComplete ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldOverIsComplete, value ); }
        }

        /// <summary>
        /// Stored as Int32 but exposed as short. The checked narrowing throws OverflowException on
        /// read if something else stored a value outside -32768..32767. GetHorizontalXDescription
        /// takes this short and maps it to a band of text.
        /// </summary>
        public short HorizontalX
        {
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldHorizontalX ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldHorizontalX, value ); }
        }

        public short HorizontalY
        {
            // Same int-backed short pattern as HorizontalX. GetHorizontalYDescription turns this
            // value into a length band.
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldHorizontalY ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldHorizontalY, value ); }
        }

        // 107
        public short VerticalXAtBatter
        {
            // Reads fldVerticalX. The at-stumps and coded variants below are stored directly as
            // Int16, so they need no narrowing check and cannot throw on read.
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldVerticalX ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldVerticalX, value ); }
        }

        // 108
        public short VerticalYAtBatter
        {
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldVerticalY ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldVerticalY, value ); }
        }

        // 204
        public short HorizontalYAtBatter
        {
            // Unlike HorizontalY, this field is stored as Int16, so reads and writes pass through
            // with no conversion.
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldHorizontalYAtBatter ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldHorizontalYAtBatter, value ); }
        }

        // 109
        public short VerticalXAtStumps
        {
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldVerticalXAtStumps ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldVerticalXAtStumps, value ); }
        }

        // 110
        public short VerticalYAtStumps
        {
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldVerticalYAtStumps ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldVerticalYAtStumps, value ); }
        }

        // 124
        public short HorizontalXCoded
        {
            // Kept as a field of its own. Nothing in this class copies or converts between the
            // coded coordinates and the plain ones.
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldHorizontalXCoded ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldHorizontalXCoded, value ); }
        }

        // 125
        public short HorizontalYCoded
        {
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldHorizontalYCoded ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldHorizontalYCoded, value ); }
        }

        //126
        public short VerticalXAtBatterCoded
        {
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldVerticalXAtBatterCoded ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldVerticalXAtBatterCoded, value ); }
        }

        //127
        public short VerticalYAtBatterCoded
        {
            get { return _data.GetInt16( (int) TrxCricketFieldIndex.fldVerticalYAtBatterCoded ); }
            set { _data.SetInt16( (int) TrxCricketFieldIndex.fldVerticalYAtBatterCoded, value ); }
        }

        // 137
        public byte DeliveryLine
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldDeliveryLineId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldDeliveryLineId, value ); }
        }

        // 138
        public byte DeliveryLength
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldDeliveryLengthId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldDeliveryLengthId, value ); }
        }


        // 22
        public int BatterOutId
        {
            // Independent of HowOutId. GetDismissingFielderIndex and IsFalseShot read only
            // HowOutId, so setting this ID alone does not change their results.
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldBatterOut ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldBatterOut, value ); }
        }

        // 23
        public int BatterMissedId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldBatterMissed ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldBatterMissed, value ); }
        }

        // 24
        public TrxCricketHowOutId HowOutId
        {
            // HowOutId drives the switch in GetDismissingFielderIndex and the first test in
            // IsFalseShot. The setter's cast is unchecked, like the other byte enums.
            get { return (TrxCricketHowOutId) _data.GetByte( (int) TrxCricketFieldIndex.fldHowOutId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldHowOutId, (byte) value ); }
        }

        // 25: DEPRECATED
        public short HitToAngle_Deprecated
        {
            // Uses the same int-backed short pattern as HitToAngle2. GetHitToAngleOctant is static
            // and takes its angle as an argument, so callers may pass either angle to it.
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldHitToAngle ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldHitToAngle, value ); }
        }

        // 26: DEPRECATED
        public byte HitToLength_Deprecated
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldHitToLength ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldHitToLength, value ); }
        }


        // 27
        public short HitToAngle2
        {
            // A stored value outside the short range throws OverflowException here on read, as
            // with the other checked getters.
            get { return checked( (short) _data.GetInt32( (int) TrxCricketFieldIndex.fldHitToAngle2 ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldHitToAngle2, value ); }
        }

        // 28
        public byte HitToLength2
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldHitToLength2 ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldHitToLength2, value ); }
        }


        // 29
        public byte BatRunCount
        {
            // Both dot-ball checks read this field. As a byte it cannot hold a count above 255.
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldBatRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldBatRunCount, value ); }
        }

        // 30
        public byte OverthrowRunCount
        {
            // Neither dot-ball check reads overthrow runs, so overthrows alone leave a ball
            // counted as a dot.
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldOverthrowRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldOverthrowRunCount, value ); }
        }


        // 31
        public byte NoBallRunCount
        {
            // Counted in both dot-ball checks: any no-ball runs stop the ball from being a dot for
            // the batter as well as for the bowler.
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldNoBallRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldNoBallRunCount, value ); }
        }

        // 32
        public byte WideRunCount
        {
            // Read only by IsDotBall_Bowler. Wide runs do not affect the batter's dot-ball result.
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldWideRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldWideRunCount, value ); }
        }


        // 33
        public byte ByeRunCount
        {
            // Bye, leg-bye and penalty runs are not read by either dot-ball check or by
            // IsBoundary.
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldByeRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldByeRunCount, value ); }
        }

        // 34
        public byte LegByeRunCount
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldLegByeRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldLegByeRunCount, value ); }
        }

        // 35
        public byte PenaltyRunCount
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldPenaltyRunCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldPenaltyRunCount, value ); }
        }


        // 36
        public TrxCricketBoundaryTypeId BoundaryTypeId
        {
            // IsBoundary treats any value other than None as a boundary, including a byte with no
            // named member.
            get { return (TrxCricketBoundaryTypeId) _data.GetByte( (int) TrxCricketFieldIndex.fldBoundaryTypeId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldBoundaryTypeId, (byte) value ); }
        }

        // 37
        public bool TakenByWK
        {
            // GetHitToAngleOctant takes this flag as a parameter rather than reading the property,
            // so callers must pass it in themselves.
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldTakenByWK ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldTakenByWK, value ); }
        }

        // 96
        public byte PowerPlay
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldPowerPlayId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldPowerPlayId, value ); }
        }

        // 97
        public byte PowerPlayOutfieldMaxFielderCount
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldPowerPlayOutfieldMaxFielderCount ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldPowerPlayOutfieldMaxFielderCount, value ); }
        }

        // 95
        public TrxCricketShotQualityId ShotQuality
        {
            get { return (TrxCricketShotQualityId) _data.GetByte( (int) TrxCricketFieldIndex.fldShotQualityId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldShotQualityId, (byte) value ); }
        }

        /// <summary>
        /// Returns the first matching index, or -1 when no fielder slot holds the ID. Passing 0
        /// matches the first unused slot if empty slots store 0.
        /// </summary>
        public int GetFielderIndexByFielderId( int fielderId )
        {
            // The slot count comes from the length of FielderIdFieldIndexes, so the search grows
            // with that array without any change here.
            for( int i = 0; i < TrxCricketMetadata.FielderIdFieldIndexes.Length; ++i )
            {
                // Slots are scanned in order, so with repeated IDs the lowest slot wins. For
                // example, slot IDs 0, 12, 7, 12 and a search for 12 give 1.
                if( GetFielderIdByIndex( i ) == fielderId ) return i;
            }

            return -1;
        }

        public void SetFielderIdByIndex( int index, int value )
        {
            // index selects an entry of FielderIdFieldIndexes. An index outside that array throws
            // IndexOutOfRangeException before anything is written to the record.
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderIdFieldIndexes[ index ];
            _data.SetInt32( checked( (int) recordFieldIndex ), value );
        }

        public int GetFielderIdByIndex( int index )
        {
            // Mirrors the setter: the same array lookup with the same bounds behaviour, then an
            // Int32 read.
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderIdFieldIndexes[ index ];
            return ( _data.GetInt32( checked( (int) recordFieldIndex ) ) );
        }

        /// <summary>
        /// Returns -1 only for NotOut. For Caught or RunOut it returns the first of fielders 0 to 4
        /// whose event mask holds the matching flag. Every other dismissal type, and a catch or run
        /// out with no flagged fielder, returns 0.
        /// </summary>
        public int GetDismissingFielderIndex()
        {
            // Every switch branch that falls through assigns this variable, as C# definite
            // assignment requires before the test after the switch.
            TrxCricketFielderEventMaskValues eventValue;

            // HowOutId is read once. For example, Bowled reaches the default branch with None,
            // skips the search and returns 0, the same as a catch with no flagged fielder.
            switch( this.HowOutId )
            {
                case TrxCricketHowOutId.NotOut:
                    return -1;

                    case TrxCricketHowOutId.Caught:
                    eventValue = TrxCricketFielderEventMaskValues.Catch;
                    break;

                    case TrxCricketHowOutId.RunOut:
                    eventValue = TrxCricketFielderEventMaskValues.Runout;
                    break;

                default:
                    eventValue = TrxCricketFielderEventMaskValues.None;
                    break;
            }

            if( eventValue != TrxCricketFielderEventMaskValues.None )
            {
                // Only fielders 0 to 4 are searched, whatever the length of
                // FielderEventMaskFieldIndexes. The first match wins: if fielders 2 and 3 both
                // carry Runout on a run out, the result is 2.
                for( int fielderIndex = 0; fielderIndex < 5; ++fielderIndex )
                {
                    // The test requires every bit of eventValue to be set, not just any of them.
                    // Here eventValue is a single flag, so it works the same as a non-zero test.
                    if( ( this.GetFielderEventMaskByIndex( fielderIndex ) & eventValue ) == eventValue )
                    {
                        return fielderIndex;
                    }
                }
            }

            // Fielder who took catch/runout not flagged, assume fielder 0.
            return 0;
        }


        public void SetFielderEventMaskByIndex( int index, TrxCricketFielderEventMaskValues value )
        {
            // The whole flag set for the fielder is replaced by one Int32 write. To add a single
            // flag, read it with GetFielderEventMaskByIndex, OR the flag in and write the result
            // back.
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventMaskFieldIndexes[ index ];
            _data.SetInt32( checked( (int) recordFieldIndex ), (int) value );
        }

        public TrxCricketFielderEventMaskValues GetFielderEventMaskByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventMaskFieldIndexes[ index ];
            // The stored Int32 is cast to the flags enum unchecked, so bits with no named flag are
            // kept and still take part in the AND tests of GetDismissingFielderIndex and
            // IsFalseShot.
            return (TrxCricketFielderEventMaskValues) ( _data.GetInt32( checked( (int) recordFieldIndex ) ) );
        }

        public void SetFielderEventGradeByIndex( int index, byte value )
        {
            // Each per-fielder pair below looks up its own metadata array, so the valid slot range
            // for each pair is the length of that array.
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventGradeFieldIndexes[ index ];
            _data.SetByte( checked( (int) recordFieldIndex ), value );
        }

        public byte GetFielderEventGradeByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventGradeFieldIndexes[ index ];
            return ( _data.GetByte( checked( (int) recordFieldIndex ) ) );
        }

        public void SetFielderEventInFieldByIndex( int index, TrxCricketYesNoUnknownId value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventInFieldFieldIndexes[ index ];
            // Unchecked cast: only the low 8 bits of the enum value are stored.
            _data.SetByte( checked( (int) recordFieldIndex ), (byte) value );
        }

        public TrxCricketYesNoUnknownId GetFielderEventInFieldByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderEventInFieldFieldIndexes[ index ];
            return (TrxCricketYesNoUnknownId) ( _data.GetByte( checked( (int) recordFieldIndex ) ) );
        }


        public void SetFielderPositionByIndex( int index, TrxCricketFielderLocationId value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderPositionFieldIndexes[ index ];
            // Same unchecked narrowing of the enum to a byte as the other per-fielder enum
            // setters.
            _data.SetByte( checked( (int) recordFieldIndex ), (byte) value );
        }

        public TrxCricketFielderLocationId GetFielderPositionByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderPositionFieldIndexes[ index ];
            return (TrxCricketFielderLocationId) ( _data.GetByte( checked( (int) recordFieldIndex ) ) );
        }


        public void SetFielderRunsSavedByIndex( int index, short value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderRunsSavedFieldIndexes[ index ];
            // Stored as Int16, so negative values are kept as they are.
            _data.SetInt16( checked( (int) recordFieldIndex ), value );
        }

        public short GetFielderRunsSavedByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.FielderRunsSavedFieldIndexes[ index ];
            return ( _data.GetInt16( checked( (int) recordFieldIndex ) ) );
        }


        // 68
        public bool SwapEnds
        {
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldSwapEnds ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldSwapEnds, value ); }
        }

        // 91
        public TrxCricketYesNoUnknownId ForcedId
        {
            get { return (TrxCricketYesNoUnknownId) _data.GetByte( (int) TrxCricketFieldIndex.fldForcedId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldForcedId, (byte) value ); }
        }

        // 98
        public TrxCricketYesNoUnknownId EventInFieldId
        {
            get { return (TrxCricketYesNoUnknownId) _data.GetByte( (int) TrxCricketFieldIndex.fldEventInFieldId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldEventInFieldId, (byte) value ); }
        }

        // 99
        public byte EventGradeId
        {
            get { return _data.GetByte( (int) TrxCricketFieldIndex.fldEventGradeId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldEventGradeId, value ); }
        }

        // 100
        public TrxCricketFielderLocationId EventPosition
        {
            get { return (TrxCricketFielderLocationId) _data.GetByte( (int) TrxCricketFieldIndex.fldEventPosition ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldEventPosition, (byte) value ); }
        }


        // 92
        public int Special
        {
            // A bit mask. GetSpecialMaskList lists only its low 16 bits.
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldSpecial ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldSpecial, value ); }
        }

        public string GetSpecialMaskList()
        {
            // Special is read once per call, so the list reflects the value at the moment of the
            // call.
            return FormatSpecialMaskList( this.Special );
        }

        // 1+SpecialMask.ToString() for each bit, comma seperated
        private static string FormatSpecialMaskList( int specialMask )
        {
            // Each set bit in 0..15 is written as its position plus one. For example, 0x0005 (bits
            // 0 and 2) gives "1, 3", and 0 gives an empty string. A mask with only bit 20 set also
            // gives an empty string, because the loop stops after 16 bits.
            StringBuilder builder = new StringBuilder();
            // Starting with an empty separator keeps a comma out of the front of the list. Each
            // item appended after the first is preceded by ", ".
            string separator = "";

            int bit = 0x00000001;
            for( int i = 0; i < 16; ++i )
            {
                if( ( specialMask & bit ) == bit )
                {
                    builder.Append( separator ).Append( i + 1 );
                    separator = ", ";
                }
                // After the last pass bit is 0x10000, so the shift never reaches the sign bit of
                // the int.
                bit <<= 1;
            }

            return builder.ToString();
        }

        // 93
        public TrxCricketStrokeId StrokeId
        {
            // GetStrokeDescription turns this value into display text, giving "-" for IDs it has
            // no case for.
            get { return (TrxCricketStrokeId) _data.GetByte( (int) TrxCricketFieldIndex.fldStrokeId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldStrokeId, (byte) value ); }
        }

        // 94
        public TrxCricketFootworkId FootworkId
        {
            get { return (TrxCricketFootworkId) _data.GetByte( (int) TrxCricketFieldIndex.fldFootworkId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldFootworkId, (byte) value ); }
        }


        // 102
        public TrxCricketBallMovementId BallMovementId
        {
            // The value is stored as a short but read back as a byte. A stored value outside
            // 0..255 throws OverflowException here.
            get { return ( TrxCricketBallMovementId ) checked( ( byte ) _data.GetInt16( ( int ) TrxCricketFieldIndex.fldBallMovementId ) ); }
            // The enum goes to byte first, so only the low 8 bits are kept before widening to
            // short. This matches the byte range the getter accepts.
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldBallMovementId, ( byte ) value ); }
        }




        // 69
        public bool StrikerAtTop
        {
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldStrikerAtTop ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldStrikerAtTop, value ); }
        }

        // 70
        public bool FielderRequired
        {
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldFielderRequired ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldFielderRequired, value ); }
        }


        // 71
        public TrxCricketAdjustmentTypeId AdjustmentTypeId
        {
            // The type and the Adjustment and PreAdjustment values are separate fields. Nothing in
            // this class reads them together or checks that they agree.
            get { return (TrxCricketAdjustmentTypeId) _data.GetByte( (int) TrxCricketFieldIndex.fldAdjustmentTypeId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldAdjustmentTypeId, (byte) value ); }
        }

        // 72
        public int AdjustmentValue1
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldAdjustmentValue1 ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldAdjustmentValue1, value ); }
        }

        // 73
        public int AdjustmentValue2
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldAdjustmentValue2 ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldAdjustmentValue2, value ); }
        }

        // 87
        public int PreAdjustmentValue1
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldPreAdjustmentValue1 ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldPreAdjustmentValue1, value ); }
        }

        // 88
        public int PreAdjustmentValue2
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldPreAdjustmentValue2 ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldPreAdjustmentValue2, value ); }
        }

        // 74
        public int TargetRuns
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldTargetRuns ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldTargetRuns, value ); }
        }

        // 75
        public int MaxOvers
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldMaxOvers ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldMaxOvers, value ); }
        }

        // 76
        public int OverWhenTodayMayEnd
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldOverWhenTodayMayEnd ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldOverWhenTodayMayEnd, value ); }
        }

        // 77
        public int OverWhenNewBallAvailable
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldOverWhenNewBallAvailable ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldOverWhenNewBallAvailable, value ); }
        }

        // 78
        public int NoteId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldNoteId ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldNoteId, value ); }
        }

        // 79
        public EventCricketType EventType
        {
            // Stored as a string. EventCricket converts in both directions, so a value reads back
            // equal only if EventTypeFromString inverts the text that EventTypeToString produced.
            get { return EventCricket.EventTypeFromString( _data.GetString( (int) TrxCricketFieldIndex.fldEventType ) ); }
            set { _data.SetString( (int) TrxCricketFieldIndex.fldEventType, EventCricket.EventTypeToString( value ) ); }
        }

        // 80
        public int EventId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldEvent ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldEvent, value ); }
        }

        // 81
        public bool VideoExists
        {
            // A single flag kept apart from VideoExistsMask. SetVideoExistsByClipAndAngle changes
            // only the mask and leaves this flag as it is.
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldVideoExists ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldVideoExists, value ); }
        }

        public void SetVideoExistsByClipAndAngle( int clipIndex, int angleIndex, bool value )
        {
            // The setter reads the whole mask, changes one bit and writes the mask back, so the
            // other clip/angle bits are kept. This is not atomic when two callers share one
            // instance.
            int bit = ( 1 << GetVideoExistsMaskBitIndexByClipAndAngle( clipIndex, angleIndex ) );

            // The bit index is checked before the mask is read, so an out-of-range clip or angle
            // throws ArgumentOutOfRangeException with the record unchanged. For example, clip 1
            // with angle 4 gives bit index 14 and a bit of 0x4000: true ORs it in, false ANDs with
            // ~0x4000.
            int existsMask = this.VideoExistsMask;
            if( value ) existsMask |= bit;
            else existsMask &= ~bit;

            this.VideoExistsMask = existsMask;
        }

        public bool GetVideoExistsByClipAndAngle( int clipIndex, int angleIndex )
        {
            // Uses the same mapping as the setter and tests only that one bit, so other clip or
            // angle bits, and bits 30 and 31, never affect the result.
            int bit = ( 1 << GetVideoExistsMaskBitIndexByClipAndAngle( clipIndex, angleIndex ) );
            return ( this.VideoExistsMask & bit ) != 0;
        }

        /// <summary>
        /// Clip 0..2 and angle 0..9 map to bits 0..29 as clip*10 + angle. For example, clip 2 with
        /// angle 3 gives bit 23. Both ranges are checked here, so 1 &lt;&lt; index can never reach
        /// the sign bit or wrap around.
        /// </summary>
        public static int GetVideoExistsMaskBitIndexByClipAndAngle( int clipIndex, int angleIndex )
        {
            // Clips are limited to 0..2 here, whatever VideoClipCount holds.
            if( clipIndex < 0 || clipIndex >= 3 )
            {
                string message = "Invalid clip index = " + clipIndex.ToString();
                throw new ArgumentOutOfRangeException( "clipIndex", message );
            }

            // Angles are limited to 0..9 here, independent of VideoAngleCount.
            if( angleIndex < 0 || angleIndex >= 10 )
            {
                string message = "Invalid angle index = " + angleIndex.ToString();
                throw new ArgumentOutOfRangeException( "angleIndex", message );
            }

            // The result lies in 0..29. For example, clip 0 with angle 9 gives 9, and clip 1 with
            // angle 0 gives 10.
            return ( clipIndex * 10 + angleIndex );
        }


        // 122
        public int VideoExistsMask
        {
            // Setting this directly replaces all clip and angle bits at once. It may also set bits
            // 30 and 31, which the per-clip accessors never touch.
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldVideoExistsMask ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldVideoExistsMask, value ); }
        }

        // 103
        public int VideoSeqNo
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldVideoSeqNo ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldVideoSeqNo, value ); }
        }

        // 104
        public int VideoMarkInMilliseconds
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldVideoMarkIn ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldVideoMarkIn, value ); }
        }

        // 89
        public bool KeeperUp
        {
            // A boolean that is separate from KeeperUpImported, which holds a yes, no or unknown
            // byte. Nothing here copies one into the other.
            get { return _data.GetBoolean( (int) TrxCricketFieldIndex.fldKeeperUp ); }
            set { _data.SetBoolean( (int) TrxCricketFieldIndex.fldKeeperUp, value ); }
        }

        // 90
        public int OfficialId
        {
            get { return _data.GetInt32( (int) TrxCricketFieldIndex.fldOfficial ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldOfficial, value ); }
        }


        // 111
        public TrxCricketStrikerMovementId StrikerMovementId
        {
            // GetStrikerMovementDescription maps this value to text, giving "Unknown" for any ID
            // without a case.
            get { return (TrxCricketStrikerMovementId) _data.GetByte( (int) TrxCricketFieldIndex.fldStrikerMovementId ); }
            set { _data.SetByte( (int) TrxCricketFieldIndex.fldStrikerMovementId, (byte) value ); }
        }

        // 112
        public TrxCricketEventMask1Values EventMask1
        {
            // Flag enums like this one are stored whole as an Int32 through an unchecked cast, so
            // bits with no named flag survive a round trip.
            get { return (TrxCricketEventMask1Values) ( _data.GetInt32( (int) TrxCricketFieldIndex.fldEventMask1 ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldEventMask1, (int) value ); }
        }

        // 113
        public TrxCricketStrikerEventMask1Values StrikerEventMask1
        {
            // IsFalseShot tests a fixed group of flags in this mask. Flags outside that group do
            // not make a ball a false shot.
            get { return (TrxCricketStrikerEventMask1Values) ( _data.GetInt32( (int) TrxCricketFieldIndex.fldStrikerEventMask1 ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldStrikerEventMask1, (int) value ); }
        }

        // 114
        public TrxCricketStrikerEventMask2Values StrikerEventMask2
        {
            get { return (TrxCricketStrikerEventMask2Values) ( _data.GetInt32( (int) TrxCricketFieldIndex.fldStrikerEventMask2 ) ); }
            set { _data.SetInt32( (int) TrxCricketFieldIndex.fldStrikerEventMask2, (int) value ); }
        }


        /// <summary>
        /// Certain dismissal types are checked first. Then the striker event flags, and last a
        /// dropped catch or missed stumping by any of fielders 0 to 4.
        /// </summary>
        public bool IsFalseShot()
        {
            // A Caught, Bowled, Lbw or Stumped dismissal returns true at once, without reading any
            // flags. Other dismissals, RunOut among them, fall through to the flag tests.
            switch( this.HowOutId )
            {
                case TrxCricketHowOutId.Caught:
                case TrxCricketHowOutId.Bowled:
                case TrxCricketHowOutId.Lbw:
                case TrxCricketHowOutId.Stumped:
                return true;
            }


            // Any one of these striker event flags is enough to count the ball as a false shot,
            // whatever the dismissal and the runs scored.
            if( ( this.StrikerEventMask1 & ( TrxCricketStrikerEventMask1Values.InsideEdge |
                                             TrxCricketStrikerEventMask1Values.OutsideEdge |
                                             TrxCricketStrikerEventMask1Values.PlayAndMiss |
                                             TrxCricketStrikerEventMask1Values.OtherContactError |
                                             TrxCricketStrikerEventMask1Values.Opportunity |
                                             TrxCricketStrikerEventMask1Values.HitOnPads |
                                             TrxCricketStrikerEventMask1Values.HitOnHead |
                                             TrxCricketStrikerEventMask1Values.HitOnBody ) ) != 0 )
            {
                return true;
            }

            // Only fielders 0 to 4 are read, the same range GetDismissingFielderIndex searches.
            // For example, with NotOut and no striker flags, a DroppedCatch on fielder 3 returns
            // true.
            for( int i = 0; i < 5; ++i )
            {
                TrxCricketFielderEventMaskValues maskValue = GetFielderEventMaskByIndex( i );

                if( ( maskValue & ( TrxCricketFielderEventMaskValues.DroppedCatch |
                                    TrxCricketFielderEventMaskValues.MissedStumping ) ) != 0 )
                {
                    return true;
                }
            }

            // Reached only when no dismissal, striker flag or fielder flag matched, so a ball with
            // no data recorded is not a false shot.
            return false;
        }

        public bool IsBoundary()
        {
            // Reads a single field. The run counts are not consulted, so a boundary type set with
            // zero runs still counts as a boundary.
            return ( this.BoundaryTypeId != TrxCricketBoundaryTypeId.None ) ;
        }

        //=(BatRunCount="0" or BatRunCount=""),(NBRunCount="0" or NBRunCount="")
        public bool IsDotBall_Batter()
        {
            // No-ball runs count against the batter here. Wides, byes, leg byes, overthrows and
            // penalties are not considered.
            return ( this.BatRunCount == 0 && this.NoBallRunCount == 0);
        }

        //=(BatRunCount="0" or BatRunCount=""),(NBRunCount="0" or NBRunCount=""),(WideRunCount="0" or WideRunCount="")
        public bool IsDotBall_Bowler()
        {
            // Unlike the batter check, wides also stop the ball from being a dot for the bowler.
            return ( this.BatRunCount == 0 && this.NoBallRunCount == 0 && this.WideRunCount == 0);
        }


        // 115
        public TrxCricketBowlerEventMask1Values BowlerEventMask1
        {
            get { return ( TrxCricketBowlerEventMask1Values ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldBowlerEventMask1 ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldBowlerEventMask1, ( int ) value ); }
        }

        // 116
        public TrxCricketBowlerEventMask2Values BowlerEventMask2
        {
            get { return ( TrxCricketBowlerEventMask2Values ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldBowlerEventMask2 ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldBowlerEventMask2, ( int ) value ); }
        }


        // 117
        public TrxCricketMatchEventMask1Values MatchEventMask1
        {
            get { return ( TrxCricketMatchEventMask1Values ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldMatchEventMask1 ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldMatchEventMask1, ( int ) value ); }
        }

        // 118
        public TrxCricketMatchEventMask2Values MatchEventMask2
        {
            get { return ( TrxCricketMatchEventMask2Values ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldMatchEventMask2 ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldMatchEventMask2, ( int ) value ); }
        }

        // 119
        public TrxCricketInjuryEventMaskValues InjuryEventMask
        {
            get { return ( TrxCricketInjuryEventMaskValues ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldInjuryEventMask ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldInjuryEventMask, ( int ) value ); }
        }

        // 120
        public byte VideoClipCount
        {
            // The clip and angle counts are stored apart from VideoExistsMask. The mask accessors
            // check clip against 3 and angle against 10, not against these counts.
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldVideoClipCount ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldVideoClipCount, value ); }
        }

        // 121
        public byte VideoAngleCount
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldVideoAngleCount ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldVideoAngleCount, value ); }
        }

        // 123
        public int BallRevolutions
        {
            get { return ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldBallRevolutions ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldBallRevolutions, value ); }
        }

        // 128
        public byte TemperatureId
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldTemperatureId ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldTemperatureId, value ); }
        }

        // 129
        public byte HumidityId
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldHumidityId ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldHumidityId, value ); }
        }

        // 130
        public byte WindConditionId
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldWindConditionId ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldWindConditionId, value ); }
        }

        // 131
        public byte CloudCoverId
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldCloudCoverId ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldCloudCoverId, value ); }
        }

        // 132
        public byte CloudColorId
        {
            get { return ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldCloudColorId ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldCloudColorId, value ); }
        }

        // 133
        public DateTime ExternalDateTimeLocal0
        {
            // Stored and read exactly as given. No milliseconds are stripped and DateTime.Kind is
            // not changed.
            get { return _data.GetDateTime( ( int ) TrxCricketFieldIndex.fldExternalDateTimeLocal0 ); }
            set { _data.SetDateTime( ( int ) TrxCricketFieldIndex.fldExternalDateTimeLocal0, value ); }
        }

        // 134
        public DateTime VideoDateTimeStartUtc
        {
            // Passed through as given. The offset lives in VideoDateTimeOffsetMinutes, and this
            // class does not apply it to this value.
            get { return _data.GetDateTime( ( int ) TrxCricketFieldIndex.fldVideoDateTimeStartUtc ); }
            set { _data.SetDateTime( ( int ) TrxCricketFieldIndex.fldVideoDateTimeStartUtc, value ); }
        }

        // 135
        public short VideoDateTimeOffsetMinutes
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldVideoDateTimeOffsetMinutes ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldVideoDateTimeOffsetMinutes, value ); }
        }

        // 136
        public int VideoDurationMilliseconds
        {
            get { return _data.GetInt32( ( int ) TrxCricketFieldIndex.fldVideoDurationMilliseconds ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldVideoDurationMilliseconds, value ); }
        }


        // 139
        public short ReleaseX
        {
            // These release fields are stored as Int16, so they pass through with no narrowing
            // check. Their range is -32768..32767.
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldReleaseX ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldReleaseX, value ); }
        }

        // 140
        public short ReleaseY
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldReleaseY ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldReleaseY, value ); }
        }

        // 141
        public short ReleaseZ
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldReleaseZ ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldReleaseZ, value ); }
        }

        // 142
        public short ReleaseSpeedKmhX100
        {
            // An Int16 field, so the largest storable value is 32767 and values above it cannot be
            // set.
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldReleaseSpeedKmhX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldReleaseSpeedKmhX100, value ); }
        }

        // 143
        public short ReleaseAngleDegreesX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldReleaseAngleDegreesX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldReleaseAngleDegreesX100, value ); }
        }

        // 144
        // Tracker: START
        public short MovementInAirAngleDegreesX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldMovementInAirAngleDegreesX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldMovementInAirAngleDegreesX100, value ); }
        }

        // 145
        public short MovementOffPitchAngleDegreesX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldMovementOffPitchAngleDegreesX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldMovementOffPitchAngleDegreesX100, value ); }
        }

        /// <summary>
        /// -18000 marks a missing angle: if either input holds it, the result is also -18000.
        /// Otherwise the result is |drop| minus bounce, in hundredths of a degree. For example, a
        /// drop of -1250 and a bounce of 900 give 1250 - 900 = 350. checked makes a result outside
        /// the short range throw instead of wrapping.
        /// </summary>
        public short BounceDeltaAngleDegreesX100()
        {
            // The value is worked out from the two stored angles on every call and is never
            // written back to the record.
            if( this.BounceAngleDegreesX100 == -18000 || this.DropAngleDegreesX100 == -18000 )
            {
                return -18000;
            }

            // Math.Abs on a short widens it to int, so even -32768 is handled without overflow;
            // only the final narrowing back to short can throw.
            return checked( ( short ) ( Math.Abs( this.DropAngleDegreesX100 ) - this.BounceAngleDegreesX100 ) );
        }


        // 146
        public short DropAngleDegreesX100
        {
            // BounceDeltaAngleDegreesX100 reads this value and treats -18000 as missing. Only its
            // absolute value is used there.
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldDropAngleDegreesX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldDropAngleDegreesX100, value ); }
        }

        // 147
        public short DropSpeedKmhX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldDropSpeedKmhX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldDropSpeedKmhX100, value ); }
        }

        // 148
        public short BounceSpeedKmhX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldBounceSpeedKmhX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldBounceSpeedKmhX100, value ); }
        }

        // 149
        public short BounceAngleDegreesX100
        {
            // BounceDeltaAngleDegreesX100 subtracts this value from the absolute drop angle, with
            // -18000 again marking a missing value.
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldBounceAngleDegreesX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldBounceAngleDegreesX100, value ); }
        }

        // 150
        public short HitToX
        {
            // Stored as Int16. No code here derives these from HitToAngle2 and HitToLength2, or
            // the other way round.
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldHitToX ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldHitToX, value ); }
        }

        // 151
        public short HitToY
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldHitToY ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldHitToY, value ); }
        }

        // 152
        public short StumpSpeedKmhX100
        {
            get { return _data.GetInt16( ( int ) TrxCricketFieldIndex.fldStumpSpeedKmhX100 ); }
            set { _data.SetInt16( ( int ) TrxCricketFieldIndex.fldStumpSpeedKmhX100, value ); }
        }

        // 153
        public TrxCricketStrokeIntentId StrokeIntentId
        {
            // GetStrokeIntentDescription maps this value to text and returns an empty string for
            // an ID without a case.
            get { return ( TrxCricketStrokeIntentId ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldStrokeIntent ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldStrokeIntent, ( byte ) value ); }
        }


        /// <summary>
        /// The loop bound comes from LocationIdFieldIndexes, but the comparison reads fielder IDs
        /// through LocationFielderIdFieldIndexes. Returns -1 when no slot holds the ID. Searching
        /// for 0 matches the first empty slot.
        /// </summary>
        public int GetLocationIndexByFielderId( int fielderId )
        {
            for( int i = 0; i < TrxCricketMetadata.LocationIdFieldIndexes.Length; ++i )
            {
                // The first match wins. After SetLocations with entries for fielders 5 and 9,
                // searching for 9 gives 1.
                if( this.GetLocationFielderIdByIndex( i ) == fielderId ) return i;
            }

            return -1;
        }

        public void SetLocationFielderIdByIndex( int index, int value )
        {
            // The four location setters each write through their own metadata array, so one slot
            // is spread over four record fields. SetLocations writes all four for every slot.
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationFielderIdFieldIndexes[ index ];
            _data.SetInt32( checked( (int) recordFieldIndex ), value );
        }

        public int GetLocationFielderIdByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationFielderIdFieldIndexes[ index ];
            return ( _data.GetInt32( checked( ( int ) recordFieldIndex ) ) );
        }

        public void SetLocationAngleByIndex( int index, short value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationAngleFieldIndexes[ index ];
            _data.SetInt16( checked((int) recordFieldIndex ), value );
        }

        public short GetLocationAngleByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationAngleFieldIndexes[ index ];
            return ( _data.GetInt16( checked( ( int ) recordFieldIndex ) ) );
        }

        public void SetLocationLengthByIndex( int index, byte value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationLengthFieldIndexes[ index ];
            _data.SetByte( checked( (int) recordFieldIndex ), value );
        }

        public byte GetLocationLengthByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationLengthFieldIndexes[ index ];
            return ( _data.GetByte( checked( (int) recordFieldIndex ) ) );
        }

        public void SetLocationIdByIndex( int index, TrxCricketFielderLocationId value )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationIdFieldIndexes[ index ];
            // Unchecked narrowing: only the low 8 bits of the enum value are stored.
            _data.SetByte( checked( (int) recordFieldIndex ), (byte) value );
        }

        public TrxCricketFielderLocationId GetLocationIdByIndex( int index )
        {
            TrxCricketFieldIndex recordFieldIndex = TrxCricketMetadata.LocationIdFieldIndexes[ index ];
            return ( (TrxCricketFielderLocationId) ( _data.GetByte( checked( (int) recordFieldIndex ) ) ) );
        }


        // 198
        public TrxCricketUpdateFlags UpdateFlags
        {
            // Stored whole as an Int32, like the other flag sets. Changing one flag means reading,
            // modifying and writing back.
            get { return ( TrxCricketUpdateFlags ) ( _data.GetInt32( ( int ) TrxCricketFieldIndex.fldUpdateFlags ) ); }
            set { _data.SetInt32( ( int ) TrxCricketFieldIndex.fldUpdateFlags, ( int ) value ); }
        }

        // 199
        public Laterality StrikerHandImported
        {
            // The Imported properties are separate fields from StrikerHand, BowlerHand,
            // OverRoundId and KeeperUp. Nothing in this class copies values between them.
            get { return ( Laterality ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldStrikerHandIdImported ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldStrikerHandIdImported, checked( (byte) value ) ); }
        }

        // 200
        public Laterality BowlerHandImported
        {
            get { return ( Laterality ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldBowlerHandIdImported ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldBowlerHandIdImported, checked( ( byte ) value ) ); }
        }

        // 201
        public TrxCricketOverRoundId OverRoundIdImported
        {
            get { return ( TrxCricketOverRoundId ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldOverRoundIdImported ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldOverRoundIdImported, ( byte ) value ); }
        }

        // 202
        public TrxCricketYesNoUnknownId KeeperUpImported
        {
            get { return ( TrxCricketYesNoUnknownId ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldKeeperUpIdImported ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldKeeperUpIdImported, ( byte ) value ); }
        }

        // 203
        public TrxCricketYesNoUnknownId BehindBowlersArmImported
        {
            get { return ( TrxCricketYesNoUnknownId ) ( _data.GetByte( ( int ) TrxCricketFieldIndex.fldBehindBowlersArmImported ) ); }
            set { _data.SetByte( ( int ) TrxCricketFieldIndex.fldBehindBowlersArmImported, ( byte ) value ); }
        }



        public void SetLocations( IList<TrxCricketLocation> locations )
        {
            // The null check comes first, so a null list throws ArgumentNullException before any
            // element is read.
            if( locations == null ) throw new ArgumentNullException( "locations" );

            // Holds positions in the input list, not fielder IDs. Only the first count entries are
            // meaningful, and its size of 11 matches both the limit check and the write loop.
            int[] usedIndexes = new int[ 11 ];
            int count = 0;

            // Validation runs over the whole list before any slot is written. A null element, a
            // duplicate or an overflow throws while the record is still unchanged.
            for( int i = 0; i < locations.Count; ++i )
            {
                TrxCricketLocation location = locations[i];
                // The message names the element, for example "locations[3] was null". Elements are
                // checked in list order, so a null element may be reported before a later
                // duplicate or overflow.
                if( location == null ) throw new ArgumentException( string.Format( "{0}[{1}] was null", "locations", i ), "locations" );

                // Entries with a fielder ID of zero or less are skipped entirely: they use no slot
                // and are never checked for duplicates, so any number of them may be passed.
                if( location.FielderId > 0 )
                {
                    // Only positive-ID entries count against the limit of 11. The check runs
                    // before the slot is used, so the twelfth valid entry throws and nothing has
                    // been written to the record yet.
                    if( count >= 11 ) throw new ArgumentException( string.Format( "More than {0} values", 11 ), "locations" );

                    // HACK: Reserved fielder ID 28 may appear more than once.
                    if (location.FielderId != FP.UnknownId && Array.FindIndex<int>(usedIndexes, 0, count, (validLocationIndex) => locations[validLocationIndex].FielderId == location.FielderId) >= 0)
                    {
                        // FindIndex searches only the first count entries of usedIndexes, mapping
                        // each back into the list to compare fielder IDs. For example, with IDs 4,
                        // 7, 4 the third entry finds position 0 and throws "Duplicate fielder =
                        // 4", unless its ID is the one exempted above.
                        throw new ArgumentException(string.Format("Duplicate fielder = {0}", location.FielderId), "locations");
                    }

                    // The input position is stored rather than the location itself, so the write
                    // loop reads the entry again from the same list.
                    usedIndexes[count] = i;

                    ++count;
                }
            }

            // All 11 slots are always rewritten. Accepted entries fill the slots in input order,
            // and the remaining slots are reset to fielder 0, angle 0, length 0 and Unknown.
            // Calling this with an empty list therefore clears every stored location.
            for( int locationIndex = 0; locationIndex < 11; ++locationIndex )
            {
                // Both branches below assign all four values before the slot is written.
                int fielderId;
                short angle;
                byte length;
                TrxCricketFielderLocationId locationId;

                if( locationIndex < count )
                {
                    // For example, input IDs 0, 5, 9 give used positions 1 and 2. Slot 0 takes
                    // fielder 5, slot 1 takes fielder 9, and slots 2 to 10 are cleared.
                    TrxCricketLocation location = locations[ usedIndexes[ locationIndex ] ];

                    fielderId = location.FielderId;
                    // The location's Angle2 and Length2 go into the slot's angle and length
                    // fields.
                    angle = location.Angle2;
                    length = location.Length2;
                    locationId = location.LocationId;
                }
                else
                {
                    fielderId = 0;
                    angle = 0;
                    length = 0;
                    locationId = TrxCricketFielderLocationId.Unknown;
                }

                // Each slot is written field by field. The padded slots store fielder 0, which
                // GetLocations skips.
                SetLocationFielderIdByIndex( locationIndex, fielderId );
                SetLocationAngleByIndex( locationIndex, angle );
                SetLocationLengthByIndex( locationIndex, length );
                SetLocationIdByIndex( locationIndex, locationId );
            }
        }

        /// <summary>
        /// Only slots with a positive fielder ID are returned, in slot order. This drops the
        /// cleared slots that SetLocations pads with 0, so a set followed by a get returns the
        /// accepted entries in their input order.
        /// </summary>
        public IList<TrxCricketLocation> GetLocations()
        {
            // A new list of new TrxCricketLocation objects is built on each call. Editing them
            // does not change the record until they are passed to SetLocations.
            List<TrxCricketLocation> result = new List<TrxCricketLocation>();

            for( int i = 0; i < 11; ++i )
            {
                int fielderId = this.GetLocationFielderIdByIndex( i );
                // Negative IDs are skipped as well as 0, matching the rule SetLocations uses to
                // accept entries.
                if( fielderId > 0 )
                {
                    TrxCricketLocation location = new TrxCricketLocation();

                    location.FielderId = fielderId;
                    location.Angle2 = this.GetLocationAngleByIndex( i );
                    location.Length2 = this.GetLocationLengthByIndex( i );
                    location.LocationId = this.GetLocationIdByIndex( i );

                    result.Add( location );
                }
            }

            return result;
        }


        #endregion Properties

        // 25
        // Octant of zone in hitting direction referenced to striker
        //
        // note: GetHitToAngleOctant returns zero when null = TWK parameter is True
        //       this replicates VBA coding to set Octant query to empty string when TWK = True
        //
        // Q: Confirm that TWK parameter value determines value of Octant; check why null returns 0 (and non-null data OK)?
        // A: Yes - only return non-zero when TWK = False
        public static byte GetHitToAngleOctant( bool takenByWK, short hitToAngle )
        {
            // When takenByWK is true the result is always 0, whatever the angle. Angles outside
            // -180..180 also return 0, because no band matches them. Each band is open at the
            // lower end and closed at the upper end, except the last, which includes -180. So 45
            // falls in 4, 0 falls in 5 and -135 falls in 8.
            if( !takenByWK )
            {
                // More examples: 180 and 136 return 1, 135 returns 2, -44 returns 5, and 181
                // returns 0.
                if( hitToAngle > 135 && hitToAngle <= 180 ) return 1;
                if( hitToAngle > 90 && hitToAngle <= 135 ) return 2;
                if( hitToAngle > 45 && hitToAngle <= 90 ) return 3;
                if( hitToAngle > 0 && hitToAngle <= 45 ) return 4;
                if( hitToAngle > -45 && hitToAngle <= 0 ) return 5;
                if( hitToAngle > -90 && hitToAngle <= -45 ) return 6;
                if( hitToAngle > -135 && hitToAngle <= -90 ) return 7;
                if( hitToAngle >= -180 && hitToAngle <= -135 ) return 8;
            }

            return 0;
        }

        /// <summary>
        /// Any value outside 1..8, including the 0 that GetHitToAngleOctant returns, gives "Unknown
        /// Octant n".
        /// </summary>
        public static string GetHitToAngleOctantDescription( byte octant ) 
        {
            // Intended for the result of GetHitToAngleOctant. For example, 3 gives "Octant forward
            // of Point" and 0 gives "Unknown Octant 0".
            switch( octant )
            {
                case 1:
                    return "Octant of 3rd Man";

                case 2:
                    return "Octant behind Point";

                case 3:
                    return "Octant forward of Point";

                case 4:
                    return "Octant of Mid Off";

                case 5:
                    return "Octant of Mid On";

                case 6:
                    return "Octant fwd of Square Leg";

                case 7:
                    return "Octant behind Square Leg";

                case 8:
                    return "Octant of Fine Leg";
            }

            return string.Format( "Unknown Octant {0}", octant );
        }


        public static string GetStrikerMovementDescription( TrxCricketStrikerMovementId strikerMovementId )
        {
            // Any ID without a case, including a value outside the enum, returns "Unknown".
            switch( strikerMovementId )
            {
                case TrxCricketStrikerMovementId.FullStepBackward:
                    return "Full step backward";

                case TrxCricketStrikerMovementId.SmallStepBackward:
                    return "Small step backward";

                case TrxCricketStrikerMovementId.NoMovement:
                    return "No movement";

                case TrxCricketStrikerMovementId.CaughtOnCrease:
                    return "Caught on crease";

                case TrxCricketStrikerMovementId.SmallStepForward:
                    return "Small step forward";

                case TrxCricketStrikerMovementId.FullStepForward:
                    return "Full step forward";

                case TrxCricketStrikerMovementId.TwoPlusStepsForward:
                    return "Two+ steps forward";

                case TrxCricketStrikerMovementId.Ducked:
                    return "Ducks";

                case TrxCricketStrikerMovementId.SwayedAway:
                    return "Sways away";

                case TrxCricketStrikerMovementId.MovesInFront:
                    return "Moves in front";

                case TrxCricketStrikerMovementId.BacksAway:
                    return "Backs away";
            }

            return "Unknown";
        }

        /// <summary>
        /// Each call returns a new array, so a caller may change it without affecting later calls.
        /// </summary>
        public static int[] GetMaxOutfielderIds()
        {
            // Each value is cast to int. The array starts with Unknown followed by Two to Five, in
            // that order.
            return new int[]
            {
                (int) TrxCricketOutfieldMaximumId.Unknown,
                (int) TrxCricketOutfieldMaximumId.Two,
                (int) TrxCricketOutfieldMaximumId.Three,
                (int) TrxCricketOutfieldMaximumId.Four,
                (int) TrxCricketOutfieldMaximumId.Five,
            };
        }


        public static TrxCricketBallMovementId[] GetBallMovementIds()
        {
            // A new array of 24 IDs is returned on each call. Every one of them has a case in
            // GetBallMovementDescription, so none of them maps to an empty string.
            return new TrxCricketBallMovementId[]
            {
                TrxCricketBallMovementId.Unknown,
                TrxCricketBallMovementId.NoMovement,
                TrxCricketBallMovementId.SeamIn,
                TrxCricketBallMovementId.SeamAway,
                TrxCricketBallMovementId.ReverseSwinger,
                TrxCricketBallMovementId.SlowerBall,
                TrxCricketBallMovementId.InSwinger,
                TrxCricketBallMovementId.AwaySwinger,
                TrxCricketBallMovementId.OffCutter,
                TrxCricketBallMovementId.LegCutter,
                TrxCricketBallMovementId.OffBreak,
                TrxCricketBallMovementId.Googly,
                TrxCricketBallMovementId.ArmBall,
                TrxCricketBallMovementId.TopSpinner,
                TrxCricketBallMovementId.LeftArmUnorthodox,
                TrxCricketBallMovementId.LegSpinner,
                TrxCricketBallMovementId.LeftArmOrthodox,
                TrxCricketBallMovementId.QuickerBall,
                TrxCricketBallMovementId.Doosra,
                TrxCricketBallMovementId.Slider,
                TrxCricketBallMovementId.Flipper,
                TrxCricketBallMovementId.CarromBall,
                TrxCricketBallMovementId.ReverseInSwinger,
                TrxCricketBallMovementId.ReverseOutSwinger,
            };
        }


        public static string GetBallMovementDescription( TrxCricketBallMovementId ballMovementId )
        {
            // Each listed ID returns a fixed short label. For example, ReverseSwinger gives "Rev.
            // swing".
            switch( ballMovementId )
            {
                case TrxCricketBallMovementId.Unknown:
                    return "Unknown";

                case TrxCricketBallMovementId.NoMovement:
                    return "No movement";

                case TrxCricketBallMovementId.SeamIn:
                    return "Seam in";

                case TrxCricketBallMovementId.SeamAway:
                    return "Seam away";

                case TrxCricketBallMovementId.ReverseSwinger:
                    return "Rev. swing";

                case TrxCricketBallMovementId.SlowerBall:
                    return "Slower ball";

                case TrxCricketBallMovementId.InSwinger:
                    return "Inswing";

                case TrxCricketBallMovementId.AwaySwinger:
                    return "Outswing";

                case TrxCricketBallMovementId.OffCutter:
                    return "Offcutter";

                case TrxCricketBallMovementId.LegCutter:
                    return "Legcutter";

                case TrxCricketBallMovementId.OffBreak:
                    return "Offbreak";

                case TrxCricketBallMovementId.Googly:
                    return "Googly";

                case TrxCricketBallMovementId.ArmBall:
                    return "Arm ball";

                case TrxCricketBallMovementId.TopSpinner:
                    return "Topspin";

                case TrxCricketBallMovementId.LeftArmUnorthodox:
                    return "Left unorthodox";

                case TrxCricketBallMovementId.LegSpinner:
                    return "Legbreak";

                case TrxCricketBallMovementId.LeftArmOrthodox:
                    return "Left orthodox";

                case TrxCricketBallMovementId.QuickerBall:
                    return "Quicker ball";

                case TrxCricketBallMovementId.Doosra:
                    return "Doosra";

                case TrxCricketBallMovementId.Slider:
                    return "Slider";

                case TrxCricketBallMovementId.Flipper:
                    return "Flipper";

                case TrxCricketBallMovementId.CarromBall:
                    return "Carrom";

                case TrxCricketBallMovementId.ReverseInSwinger:
                    return "Rev. inswing";

                case TrxCricketBallMovementId.ReverseOutSwinger:
                    return "Rev. outswing";
            }

            // An ID with no matching case gives an empty string here, while some other description
            // methods give "Unknown" or "-".
            return "";
        }


        public static string GetStrokeIntentDescription( TrxCricketStrokeIntentId strokeIntentId )
        {
            // The five listed IDs have labels. Any other value returns an empty string.
            switch( strokeIntentId )
            {
                case TrxCricketStrokeIntentId.Unknown:
                    return "Unknown";

                case TrxCricketStrokeIntentId.NoShot:
                    return "No shot";

                case TrxCricketStrokeIntentId.Attacked:
                    return "Attacks";

                case TrxCricketStrokeIntentId.Defended:
                    return "Defends";

                case TrxCricketStrokeIntentId.Neutral:
                    return "Neutral";
            }

            return "";
        }



        public static TrxCricketStrokeId[] GetStrokeIds()
        {
            // A new array of 32 IDs is returned on each call. Each one has a case in
            // GetStrokeDescription, so "-" comes only from IDs outside this list.
            return new TrxCricketStrokeId[]{TrxCricketStrokeId.Unknown,
                      TrxCricketStrokeId.Leave,
                      TrxCricketStrokeId.Lofted,
                      TrxCricketStrokeId.BackDefence,
                      TrxCricketStrokeId.FrontDefence,
                      TrxCricketStrokeId.Advance,
                      TrxCricketStrokeId.CutOrDab,
                      TrxCricketStrokeId.Drive,
                      TrxCricketStrokeId.Pull,
                      TrxCricketStrokeId.Sweep,
                      TrxCricketStrokeId.Glance,
                      TrxCricketStrokeId.DownLeg,
                      TrxCricketStrokeId.Slog,
                      TrxCricketStrokeId.SlogAttempt,
                      TrxCricketStrokeId.NoShot,
                      TrxCricketStrokeId.SlogSweep,
                      TrxCricketStrokeId.Hook,
                      TrxCricketStrokeId.Ramp,
                      TrxCricketStrokeId.ReverseSweep,
                      TrxCricketStrokeId.Worked,
                      TrxCricketStrokeId.Pushed,
                      TrxCricketStrokeId.Flick,
                      TrxCricketStrokeId.Steer,
                      TrxCricketStrokeId.LateCut,
                      TrxCricketStrokeId.Fended,
                      TrxCricketStrokeId.Dropped,
                      TrxCricketStrokeId.Scoop,
                      TrxCricketStrokeId.SwitchHit,
                      TrxCricketStrokeId.Padded,
                      TrxCricketStrokeId.Strong,
                      TrxCricketStrokeId.Neutral,
                      TrxCricketStrokeId.ReverseScoop
            };
        }

        public static string GetStrokeDescription( TrxCricketStrokeId strokeId )
        {
            // Each ID in GetStrokeIds maps to a fixed label here. Any other value returns "-".
            switch( strokeId )
            {
                case TrxCricketStrokeId.Unknown:
                    return "Unknown";

                case TrxCricketStrokeId.Leave:
                    return "Leave";

                case TrxCricketStrokeId.Lofted:
                    return "Lofted";

                case TrxCricketStrokeId.BackDefence:
                    return "Back Defence";

                case TrxCricketStrokeId.FrontDefence:
                    return "Front Defence";

                case TrxCricketStrokeId.Advance:
                    return "Advance";

                case TrxCricketStrokeId.CutOrDab:
                    return "Cut or Dab";

                case TrxCricketStrokeId.Drive:
                    return "Drive";

                case TrxCricketStrokeId.Pull:
                    return "Pull";

                case TrxCricketStrokeId.Sweep:
                    return "Sweep";

                case TrxCricketStrokeId.Glance:
                    return "Glance";

                case TrxCricketStrokeId.DownLeg:
                    return "Down Leg";

                case TrxCricketStrokeId.Slog:
                    return "Slog";

                case TrxCricketStrokeId.SlogAttempt:
                    return "Slog Attempt";

                case TrxCricketStrokeId.NoShot:
                    return "No Shot";

                case TrxCricketStrokeId.SlogSweep:
                    return "Slog Sweep";

                case TrxCricketStrokeId.Hook:
                    return "Hook";

                case TrxCricketStrokeId.Ramp:
                    return "Ramp";

                case TrxCricketStrokeId.ReverseSweep:
                    return "Reverse Sweep";

                case TrxCricketStrokeId.Worked:
                    return "Worked";

                case TrxCricketStrokeId.Pushed:
                    return "Pushed";

                case TrxCricketStrokeId.Flick:
                    return "Flick";

                case TrxCricketStrokeId.Steer:
                    return "Steer";

                case TrxCricketStrokeId.LateCut:
                    return "LateCut";

                case TrxCricketStrokeId.Fended:
                    return "Fended";

                case TrxCricketStrokeId.Dropped:
                    return "Dropped";

                case TrxCricketStrokeId.Scoop:
                    return "Scoop";

                case TrxCricketStrokeId.SwitchHit:
                    return "Switch Hit";

                case TrxCricketStrokeId.Padded:
                    return "Padded";

                case TrxCricketStrokeId.Strong:
                    return "Strong";

                case TrxCricketStrokeId.Neutral:
                    return "Neutral";

                case TrxCricketStrokeId.ReverseScoop:
                    return "Reverse Scoop";
            }

            return "-";
        }


        /// <summary>
        /// Bands on horizontal X are half-open and rise from leg to off. For example, -55 falls in
        /// "Middle Stump" and 170 falls in "Off Stump". 2000 and above, like unmatched values
        /// elsewhere, gives an empty string.
        /// </summary>
        public static string GetHorizontalXDescription( short horizontalX )
        {
            // Each test assumes the earlier ones failed, so a band runs from the previous bound up
            // to but not including its own. For example, -1461 gives "Wide of Leg" while -1460
            // gives "Outside Leg".
            if( horizontalX < -1460 )
            {
                return "Wide of Leg";
            }
            else if( horizontalX < -400 )
            {
                return "Outside Leg";
            }
            else if( horizontalX < -55 )
            {
                return "Leg Stump";
            }
            else if( horizontalX < 170 )
            {
                return "Middle Stump";
            }
            else if( horizontalX < 720 )
            {
                return "Off Stump";
            }
            else if( horizontalX < 1315 )
            {
                return "Outside Off";
            }
            // Not chained with else, but every earlier branch returns, so this is reached only for
            // 1315 and above. For example, 1315 gives "Wide of Off".
            if( horizontalX < 2000 )
            {
                return "Wide of Off";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Bands are half-open and rise with horizontal Y. For example, 5000 gives "Good length".
        /// Values of 20000 and above give an empty string. Every value below 610, including
        /// negatives, gives "Full Toss".
        /// </summary>
        public static string GetHorizontalYDescription( short horizontalY )
        {
            // Examples at the bounds: 610 gives "Yorker", 10059 gives "Short of a Length" and
            // 10060 gives "Very Short".
            if( horizontalY < 610 )
            {
                return "Full Toss";
            }
            else if( horizontalY < 2000 )
            {
                return "Yorker";
            }
            else if( horizontalY < 5000 )
            {
                return "Half Volley";
            }
            else if( horizontalY < 8000 )
            {
                return "Good length";
            }
            else if( horizontalY < 10060 )
            {
                return "Short of a Length";
            }
            else if( horizontalY < 20000 )
            {
                return "Very Short";
            }
            else
            {
                return "";
            }
        }




        /// <summary>
        /// When includedFieldIndexes is null, every field index from 0 to 204 is compared. The
        /// exclusions are then removed. If nothing is left, the result is 0, meaning equal, and the
        /// records are never read.
        /// </summary>
        public static int Compare(
            TrxCricket trx1,
            TrxCricket trx2,
            IEnumerable<TrxCricketFieldIndex> includedFieldIndexes,
            IEnumerable<TrxCricketFieldIndex> excludedFieldIndexes )
        {
            HashSet<TrxCricketFieldIndex> indexes;

            // A null include list means all fields. An empty list is not null, so it selects
            // nothing and the method returns 0.
            if( includedFieldIndexes == null )
            {
                indexes = new HashSet<TrxCricketFieldIndex>();

                // Uses a fixed count of 205. Each int from 0 to 204 is cast to
                // TrxCricketFieldIndex, whether or not it is a named member.
                for( int i = 0; i < 205; ++i )
                {
                    indexes.Add( ( TrxCricketFieldIndex ) i );
                }
            }
            else
            {
                // The set is copied, so duplicate entries in the list passed in collapse, and
                // removing the exclusions never changes the caller's collection.
                indexes = new HashSet<TrxCricketFieldIndex>( includedFieldIndexes );
            }

            if( excludedFieldIndexes != null )
            {
                // Exclusions that are not in the set are ignored. A null exclusion list removes
                // nothing.
                indexes.ExceptWith( excludedFieldIndexes );
            }

            // The field set is converted to ints through TrxCricketOrm.CastFieldIndexToInt, and a
            // new RecordDataComparer is built on every call. Its Compare result on the two records
            // is returned as it is.
            if( indexes.Count == 0 ) return 0;

            // Neither trx1 nor trx2 is checked for null here, and each is used only through its
            // RecordData.
            return new RecordDataComparer( TrxCricketMetadata.Invariant, Utilities.ConvertAll<TrxCricketFieldIndex, int>( indexes, TrxCricketOrm.CastFieldIndexToInt ) ).Compare( trx1.RecordData, trx2.RecordData );
        }
    }
}

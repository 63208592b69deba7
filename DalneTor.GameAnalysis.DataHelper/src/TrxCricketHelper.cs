/*
 * Classifies cricket delivery data, such as pitch, line, height and stroke, into yes/no/unknown
 * answers and named bins, and checks and summarises the fielder-event slots of a transaction. All
 * measurements are whole millimetres held in shorts or ints, and the bin tables are read-only
 * static arrays shared by every call. The database helpers use the caller's DBDatabase to build
 * SQL through SqlBuilder and load rows through the ORM classes. Most of them return changed
 * TrxCricket objects or SQL text and leave saving to the caller.
 * TryUpdateAndClearLastWrittenByReceiver is the only method here that writes to the database.
 */
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis.DataHelper
{
    /// <summary>
    /// Stateless static helpers. The only shared data is the three read-only bin tables, so
    /// concurrent calls do not interfere with each other.
    /// </summary>
    public static class TrxCricketHelper
    {
        /// <summary>
        /// Stump height in millimetres. IsHittingStumps and both top-of-stump checks measure
        /// vertical positions against it.
        /// </summary>
        public const int StumpHeightMm = 711;
        /// <summary>
        /// Stump width in millimetres. It is halved for the stump-hit test and divided by three for
        /// InnerOffStumpMm.
        /// </summary>
        public const int StumpWidthMm = 229;
        /// <summary>
        /// Ball diameter in millimetres. IsHittingStumps uses half of it (36.45) to widen the stump
        /// target by the ball's radius.
        /// </summary>
        public const double BallDiameterMm = 72.9;
        /// <summary>
        /// Pitch-length threshold for IsABouncer. A pitch Y at or beyond this value counts as a
        /// bouncer.
        /// </summary>
        public const int BouncerPitchYMm = 10000;
        /// <summary>
        /// Channel width added to StumpWidthMm to give the outer limit in IsInTheChannel, so the
        /// test is ballX &lt;= 629.
        /// </summary>
        public const int ChannelWidthMm = 400;
        /// <summary>
        /// Also used halved by integer division (1220 / 2 = 610) as the boundary between the "full"
        /// and "0-2m" length bins.
        /// </summary>
        public const int BattingCreaseDepthmms = 1220;
        /// <summary>
        /// Computed on each read as 229 / 3.0 ≈ 76.33. Because it is a double, IsInTheChannel
        /// compares a whole-millimetre X against a fractional edge: 76 is outside the channel and
        /// 77 is inside.
        /// </summary>
        public static double InnerOffStumpMm => StumpWidthMm / 3.0;

        /// <summary>
        /// Each tuple is (key, exclusive lower bound, inclusive upper bound, bin). Apart from
        /// "all", the bins tile the integer line without gaps or overlap, from Full (up to 610) to
        /// BeyondHalfway (above 10060). GetKnownBallLength skips the "all" row.
        /// </summary>
        private static readonly Tuple<string, int, int, TrxCricketKnownBallLength>[] _knownBallLengths = new Tuple<string, int, int, TrxCricketKnownBallLength>[]
        {
            Tuple.Create("all", int.MinValue, int.MaxValue, TrxCricketKnownBallLength.AllCombined),
            Tuple.Create("beyondhalfway", 10060, int.MaxValue, TrxCricketKnownBallLength.BeyondHalfway),
            Tuple.Create("9m-halfway", 9000, 10060, TrxCricketKnownBallLength.From9mToHalfway),
            Tuple.Create("8-9m", 8000, 9000, TrxCricketKnownBallLength.From8mTo9m),
            Tuple.Create("7-8m", 7000, 8000, TrxCricketKnownBallLength.From7mTto8m),
            Tuple.Create("6-7m", 6000, 7000, TrxCricketKnownBallLength.From6mTo7m),
            Tuple.Create("5-6m", 5000, 6000, TrxCricketKnownBallLength.From5mTo6m),
            Tuple.Create("4-5m", 4000, 5000, TrxCricketKnownBallLength.From4mTo5m),
            Tuple.Create("3-4m", 3000, 4000, TrxCricketKnownBallLength.From3mTo4m),
            Tuple.Create("2-3m", 2000, 3000, TrxCricketKnownBallLength.From2mTo3m),
            Tuple.Create("0-2m", BattingCreaseDepthmms / 2, 2000, TrxCricketKnownBallLength.From0mTo2m),
            Tuple.Create("full", int.MinValue, BattingCreaseDepthmms / 2, TrxCricketKnownBallLength.Full)
        };

        /// <summary>
        /// Same tuple layout, with signed widths in mm: negative values fall in the leg-side bins
        /// and positive values in the good and off-side bins. The non-"all" rows cover only (-1515,
        /// 1515], so wider values get the fallback in GetKnownBallLinesOrWidth.
        /// </summary>
        private static readonly Tuple<string, int, int, TrxCricketKnownBallLinesOrWidth>[] KnownBallLinesOrWidths = new Tuple<string, int, int, TrxCricketKnownBallLinesOrWidth>[]
        {
            Tuple.Create("all", int.MinValue, int.MaxValue, TrxCricketKnownBallLinesOrWidth.AllCombined),
            Tuple.Create("veryVeryWideLegSide", -1515, -1315, TrxCricketKnownBallLinesOrWidth.VeryVeryWideLegSide),
            Tuple.Create("veryWideLegSide", -1315, -800, TrxCricketKnownBallLinesOrWidth.VeryWideLegSide),
            Tuple.Create("wideLegSide", -800, -400, TrxCricketKnownBallLinesOrWidth.WideLegSide),
            Tuple.Create("legSide", -400, 0, TrxCricketKnownBallLinesOrWidth.LegSide),
            Tuple.Create("good", 0, 400, TrxCricketKnownBallLinesOrWidth.Good),
            Tuple.Create("wideOffSide", 400, 800, TrxCricketKnownBallLinesOrWidth.WideOffSide),
            Tuple.Create("veryWideOffSide", 800, 1315, TrxCricketKnownBallLinesOrWidth.VeryWideOffSide),
            Tuple.Create("veryVeryWideOffSide", 1315, 1515, TrxCricketKnownBallLinesOrWidth.VeryVeryWideOffSide),
        };

        /// <summary>
        /// Same tuple layout for ball height in mm. The non-"all" rows cover only (0, 2500], so
        /// zero, negative or higher values get the fallback in GetKnownBallHeight.
        /// </summary>
        private static readonly Tuple<string, int, int, TrxCricketKnownBallHeight>[] _knownBallHeights = new Tuple<string, int, int, TrxCricketKnownBallHeight>[]
        {
            Tuple.Create("all", int.MinValue, int.MaxValue, TrxCricketKnownBallHeight.AllCombined),
            Tuple.Create("0-0.25m", 0, 250, TrxCricketKnownBallHeight.Height_0_00m_to_0_25m),
            Tuple.Create("0.25-0.5m", 250, 500, TrxCricketKnownBallHeight.Height_0_25m_to_0_50m),
            Tuple.Create("0.5-0.75m", 500, 750, TrxCricketKnownBallHeight.Height_0_50m_to_0_75m),
            Tuple.Create("0.75-1m", 750, 1000, TrxCricketKnownBallHeight.Height_0_75m_to_1_00m),
            Tuple.Create("1-1.25m", 1000, 1250, TrxCricketKnownBallHeight.Height_1_00m_to_1_25m),
            Tuple.Create("1.25-1.5m", 1250, 1500, TrxCricketKnownBallHeight.Height_1_25m_to_1_50m),
            Tuple.Create("1.5-1.75m", 1500, 1750, TrxCricketKnownBallHeight.Height_1_50m_to_1_75m),
            Tuple.Create("1.75m+", 1750, 2500, TrxCricketKnownBallHeight.Height_1_75m_Plus),
        };

        /// <summary>
        /// Returns Unknown when PitchImpactValidator rejects the pitch point. Otherwise ballY alone
        /// decides the answer, because ballX is used only for validation.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsABouncer(short ballX, short ballY)
        {
            if (!PitchImpactValidator.GetTrxHorizontalXYIsValid(ballX, ballY))
                return TrxCricketYesNoUnknownId.Unknown;

            // Inclusive threshold: ballY 10000 gives Yes and 9999 gives No.
            if (ballY >= BouncerPitchYMm)
                return TrxCricketYesNoUnknownId.Yes;
            else
                return TrxCricketYesNoUnknownId.No;
        }

        /// <summary>
        /// Full means pitching before 1220 mm, which is a different threshold from the 610 mm used
        /// for the "full" bin in _knownBallLengths.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsAFullPitch(short ballX, short ballY)
        {
            if (!PitchImpactValidator.GetTrxHorizontalXYIsValid(ballX, ballY))
                return TrxCricketYesNoUnknownId.Unknown;

            // Strictly less than: ballY 1219 gives Yes and 1220 gives No.
            if (ballY < BattingCreaseDepthmms)
                return TrxCricketYesNoUnknownId.Yes;
            else
                return TrxCricketYesNoUnknownId.No;
        }

        /// <summary>
        /// Only ballX decides the answer once the point is valid. The channel is the half-open band
        /// (76.33, 629] mm.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsInTheChannel(short ballX, short ballY)
        {
            if (!PitchImpactValidator.GetTrxHorizontalXYIsValid(ballX, ballY))
                return TrxCricketYesNoUnknownId.Unknown;

            // Outer edge is 400 + 229 = 629, so X 629 gives Yes and 630 gives No. Any negative X
            // also lands in the next branch and gives No.
            if (ballX > ChannelWidthMm + StumpWidthMm)
                return TrxCricketYesNoUnknownId.No;
            else if (ballX <= InnerOffStumpMm)
                return TrxCricketYesNoUnknownId.No;
            else
                return TrxCricketYesNoUnknownId.Yes;
        }

        /// <summary>
        /// Unlike the pitch tests, this does not call PitchImpactValidator. The only unknown case
        /// is a non-positive Y, which is treated as a height.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsHittingStumps(short ballX, short ballY)
        {
            if (ballY <= 0)
                return TrxCricketYesNoUnknownId.Unknown;

            // The target is widened by the ball's radius on each side and at the top, so a ball
            // whose centre is just outside a stump still touches it.
            const double halfBallDiameter = BallDiameterMm / 2.0;
            const double halfStumpWidth = StumpWidthMm / 2.0;
            const double halfStumpWidthPlusHalfBallWidth = halfStumpWidth + halfBallDiameter;
            // Half width is 114.5 + 36.45 = 150.95, so |X| up to 150 can hit and X of 151 or -151
            // misses.
            if (Math.Abs(ballX) > halfStumpWidthPlusHalfBallWidth)
                return TrxCricketYesNoUnknownId.No;

            const double stumpHeightPlusHalfBallDiameter = StumpHeightMm + halfBallDiameter;
            // Height limit is 711 + 36.45 = 747.45, so Y 747 gives Yes and Y 748 gives No.
            if (ballY > stumpHeightPlusHalfBallDiameter)
                return TrxCricketYesNoUnknownId.No;
            else
                return TrxCricketYesNoUnknownId.Yes;
        }

        /// <summary>
        /// A NaN speed also gives false, because every comparison with NaN is false.
        /// </summary>
        public static bool IsValidBallSpeed(double speed)
        {
            return speed > 0;
        }

        /// <summary>
        /// Only the value -20000 is rejected. Every other short, including zero and negatives,
        /// counts as valid.
        /// </summary>
        public static bool IsValidHorizontalY(short horizontalY)
        {
            return horizontalY != -20000;
        }

        /// <summary>
        /// Every X value is accepted. The parameter is not examined.
        /// </summary>
        public static bool IsValidHorizontalX(short horizontalX)
        {
            return true;
        }

        /// <summary>
        /// The angle is in hundredths of a degree, so the accepted range is -90.00 to +90.00
        /// degrees, inclusive at both ends.
        /// </summary>
        public static bool IsValidMovementInAirDegreesX100(short movementInAirAngleDeegreesX100)
        {
            return movementInAirAngleDeegreesX100 >= -9000 && movementInAirAngleDeegreesX100 <= 9000;
        }

        /// <summary>
        /// Same inclusive range as the in-air angle: -9000 to 9000 hundredths of a degree.
        /// </summary>
        public static bool IsValidMovementOffPitchDegreesX100(short movementOffPitchAngleDeegreesX100)
        {
            return movementOffPitchAngleDeegreesX100 >= -9000 && movementOffPitchAngleDeegreesX100 <= 9000;
        }

        /// <summary>
        /// Yes when the height at the stumps lies in a band centred on stump height. Unknown is
        /// decided by IsValidVerticalXYAtStumps, which looks only at Y.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsAtTopOfStumpHeight(short verticalXAtStumps, short verticalYAtStumps)
        {
            if (!IsValidVerticalXYAtStumps(verticalXAtStumps, verticalYAtStumps))
                return TrxCricketYesNoUnknownId.Unknown;

            // Tolerance in mm added on top of the ball's radius on each side of the stump top.
            const double paddingMm = 5;
            // Same value as BallDiameterMm / 2, written out as a literal here.
            const double halfBallDiameterMm = 36.45;
            // The band is 711 ± 41.45, so 669.55 to 752.45. Integer heights 670 to 752 give Yes,
            // and 669 or 753 give No.
            double top = StumpHeightMm + paddingMm + halfBallDiameterMm;
            double bottom = StumpHeightMm - paddingMm - halfBallDiameterMm;
            if (verticalYAtStumps > top)
                return TrxCricketYesNoUnknownId.No;
            else if (verticalYAtStumps < bottom)
                return TrxCricketYesNoUnknownId.No;
            return TrxCricketYesNoUnknownId.Yes;
        }

        /// <summary>
        /// The X argument is accepted but ignored. Only a positive Y makes the point valid.
        /// </summary>
        public static bool IsValidVerticalXYAtStumps(short verticalXAtStumps, short verticalYAtStumps)
        {
            return verticalYAtStumps > 0;
        }

        /// <summary>
        /// Shares its upper edge with IsAtTopOfStumpHeight, but it validates with ballY &lt;= 0
        /// instead of calling IsValidVerticalXYAtStumps.
        /// </summary>
        public static TrxCricketYesNoUnknownId IsAboveTopOfStumpHeight(short ballX, short ballY)
        {
            if (ballY <= 0)
                return TrxCricketYesNoUnknownId.Unknown;

            const double paddingMm = 5;
            const double halfBallDiameterMm = 36.45;
            double top = StumpHeightMm + paddingMm + halfBallDiameterMm;
            // The top is 752.45, so Y 752 gives No and 753 gives Yes. The two methods therefore
            // never both return Yes for the same height.
            if (ballY <= top)
                return TrxCricketYesNoUnknownId.No;
            else
                return TrxCricketYesNoUnknownId.Yes;
        }

        /// <summary>
        /// Maps the stroke recorded on the transaction to a foot. Unknown and None are different
        /// results: Unknown comes back only for SwitchHit and Upper, and None for every stroke not
        /// listed, including TrxCricketStrokeId.Unknown.
        /// </summary>
        public static TrxCricketFrontOrBackFootId FrontOrBackFoot(TrxCricket trx)
        {
            switch (trx.StrokeId)
            {
                case TrxCricketStrokeId.BackCut:
                case TrxCricketStrokeId.BackDriveOnOff:
                case TrxCricketStrokeId.Bunt:
                case TrxCricketStrokeId.CutOff:
                case TrxCricketStrokeId.CutOn:
                case TrxCricketStrokeId.Forward:
                case TrxCricketStrokeId.ForwardCut:
                case TrxCricketStrokeId.ForwardDriveOnOff:
                case TrxCricketStrokeId.HookCut:
                case TrxCricketStrokeId.LateCut:
                case TrxCricketStrokeId.Leave:
                case TrxCricketStrokeId.PullOff:
                case TrxCricketStrokeId.PullOn:
                case TrxCricketStrokeId.Sweep:
                    // Every stroke in this group maps to FrontFoot.
                    return TrxCricketFrontOrBackFootId.FrontFoot;

                case TrxCricketStrokeId.Flick:
                case TrxCricketStrokeId.Ignored:
                case TrxCricketStrokeId.Lofted:
                case TrxCricketStrokeId.NO_OFF:
                case TrxCricketStrokeId.NO_ON:
                case TrxCricketStrokeId.NO_OUT:
                case TrxCricketStrokeId.NO_THI:
                case TrxCricketStrokeId.SpoonOff:
                case TrxCricketStrokeId.SpoonOn:
                case TrxCricketStrokeId.SpoonOut:
                case TrxCricketStrokeId.SpoonThi:
                    // Every stroke in this group maps to BackFoot.
                    return TrxCricketFrontOrBackFootId.BackFoot;

                case TrxCricketStrokeId.SwitchHit:
                case TrxCricketStrokeId.Upper:
                    return TrxCricketFrontOrBackFootId.Unknown;

                default:
                    // None is returned for any stroke id not named in one of the groups above.
                    return TrxCricketFrontOrBackFootId.None;
            }
        }

        /// <summary>
        /// Counts only the five dismissal kinds credited to the bowler, so RunOut and any other
        /// HowOutId give false. IsWicket can still report those as out.
        /// </summary>
        public static bool IsWicketForBowler(TrxCricket trx)
        {
            switch (trx.HowOutId)
            {
                case TrxCricketHowOutId.Bowled:
                case TrxCricketHowOutId.Lbw:
                case TrxCricketHowOutId.Caught:
                case TrxCricketHowOutId.Stumped:
                case TrxCricketHowOutId.HitWicket:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Balls per wicket, e.g. 120 balls and 4 wickets give 30.0. The double cast keeps
        /// fractions, so 10 balls and 4 wickets give 2.5, not 2. Zero wickets gives NaN instead of
        /// throwing.
        /// </summary>
        public static double BowlerStrikeRate(int balls, int wickets)
        {
            if (wickets == 0)
                return double.NaN;
            else
                return (balls / (double)wickets);
        }

        /// <summary>
        /// Three-way classification of a fielding position. Any id not listed in a case, for
        /// example a newly added location, throws ArgumentOutOfRangeException, so callers must
        /// either cover every id or catch the exception.
        /// </summary>
        public static TrxCricketYesNoUnknownId FielderLocationIsInField(TrxCricketFielderLocationId fielderLocationId)
        {
            switch (fielderLocationId)
            {
                case TrxCricketFielderLocationId.Unknown:
                    return TrxCricketYesNoUnknownId.Unknown;

                case TrxCricketFielderLocationId.BackwardPoint:
                case TrxCricketFielderLocationId.Bowler:
                case TrxCricketFielderLocationId.Cover:
                case TrxCricketFielderLocationId.Cow_Corner_Circle:
                case TrxCricketFielderLocationId.ExtraCover:
                case TrxCricketFielderLocationId.Extra_Mid_Off:
                case TrxCricketFielderLocationId.Extra_Mid_On:
                case TrxCricketFielderLocationId.Fine_Slip:
                case TrxCricketFielderLocationId.FlySlip:
                case TrxCricketFielderLocationId.ForwardPoint:
                case TrxCricketFielderLocationId.Gully:
                case TrxCricketFielderLocationId.LegGully:
                case TrxCricketFielderLocationId.LegSlip:
                case TrxCricketFielderLocationId.MidOff:
                case TrxCricketFielderLocationId.MidOn:
                case TrxCricketFielderLocationId.MidWicket:
                case TrxCricketFielderLocationId.Mid_Wicket_Circle:
                case TrxCricketFielderLocationId.Point:
                case TrxCricketFielderLocationId.ShortExtraCover:
                case TrxCricketFielderLocationId.ShortFineLeg:
                case TrxCricketFielderLocationId.Short_Forward_Point:
                case TrxCricketFielderLocationId.ShortLeg:
                case TrxCricketFielderLocationId.Short_Ltd_Cover:
                case TrxCricketFielderLocationId.Short_Ltd_Extra_Cover:
                case TrxCricketFielderLocationId.Short_Ltd_Fine_Leg:
                case TrxCricketFielderLocationId.Short_Ltd_Forward_Point:
                case TrxCricketFielderLocationId.Short_Ltd_Mid_Wicket:
                case TrxCricketFielderLocationId.Short_Ltd_Off_Cover:
                case TrxCricketFielderLocationId.Short_Ltd_Off_Drive:
                case TrxCricketFielderLocationId.Short_Ltd_On_Drive:
                case TrxCricketFielderLocationId.Short_Ltd_Point:
                case TrxCricketFielderLocationId.Short_Ltd_Square_Leg:
                case TrxCricketFielderLocationId.ShortMidWicket:
                case TrxCricketFielderLocationId.Short_Off_Cover:
                case TrxCricketFielderLocationId.Short_Off_Drive:
                case TrxCricketFielderLocationId.Short_On_Drive:
                case TrxCricketFielderLocationId.Short_Point:
                case TrxCricketFielderLocationId.Short_Square_Leg:
                case TrxCricketFielderLocationId.Slip1:
                case TrxCricketFielderLocationId.SquareLeg:
                case TrxCricketFielderLocationId.Third_Man_Circle:
                case TrxCricketFielderLocationId.WicketKeeper:
                case TrxCricketFielderLocationId.Far_Keeper:
                case TrxCricketFielderLocationId.Keeper_Offside:
                case TrxCricketFielderLocationId.Far_Keeper_Offside:
                case TrxCricketFielderLocationId.Keeper_Legside:
                case TrxCricketFielderLocationId.Far_Keeper_Legside:
                case TrxCricketFielderLocationId.New_Wkt_Keeper:
                case TrxCricketFielderLocationId.New_Keeper_Offside:
                case TrxCricketFielderLocationId.New_Keeper_Legside:
                case TrxCricketFielderLocationId.New_Far_Keeper:
                case TrxCricketFielderLocationId.New_Far_Keeper_Offside:
                case TrxCricketFielderLocationId.New_Far_Keeper_Legside:
                case TrxCricketFielderLocationId.Innings_Keeper_1_Legside:
                case TrxCricketFielderLocationId.Innings_Keeper_2_Legside:
                case TrxCricketFielderLocationId.Innings_Keeper_1_Offside:
                case TrxCricketFielderLocationId.Innings_Keeper_2_Offside:
                    // Every position in this group, including all the keeper variants, is reported
                    // as in the field.
                    return TrxCricketYesNoUnknownId.Yes;

                case TrxCricketFielderLocationId.Cow:
                case TrxCricketFielderLocationId.CowCorner:
                case TrxCricketFielderLocationId.Cow_Corner_Boundary:
                case TrxCricketFielderLocationId.DeepBackwardPoint:
                case TrxCricketFielderLocationId.DeepFineLeg:
                case TrxCricketFielderLocationId.Deep_Forward_Point:
                case TrxCricketFielderLocationId.Deep_Mid_Off:
                case TrxCricketFielderLocationId.Deep_Mid_On:
                case TrxCricketFielderLocationId.DeepMidWicket:
                case TrxCricketFielderLocationId.DeepSquareLeg:
                case TrxCricketFielderLocationId.DeepThirdMan:
                case TrxCricketFielderLocationId.FineLeg:
                case TrxCricketFielderLocationId.LongOff:
                case TrxCricketFielderLocationId.LongOn:
                case TrxCricketFielderLocationId.LongStop:
                case TrxCricketFielderLocationId.Mid_Wicket_Boundary:
                case TrxCricketFielderLocationId.Semi_Deep_Backward_Point:
                case TrxCricketFielderLocationId.Semi_Deep_Fine_Leg:
                case TrxCricketFielderLocationId.Semi_Deep_Forward_Point:
                case TrxCricketFielderLocationId.Semi_Deep_Mid_Off:
                case TrxCricketFielderLocationId.Semi_Deep_Mid_On:
                case TrxCricketFielderLocationId.Semi_Deep_Midwicket:
                case TrxCricketFielderLocationId.Semi_Deep_Square_Leg:
                case TrxCricketFielderLocationId.ThirdMan:
                case TrxCricketFielderLocationId.Third_Man_Boundary:
                    // Every position in this group, the deep and boundary positions, is reported
                    // as not in the field.
                    return TrxCricketYesNoUnknownId.No;

                default:
                    throw new ArgumentOutOfRangeException($"Unrecognized fielding position Id = {fielderLocationId}");
            }
        }

        /// <summary>
        /// True when the stroke implies that this striker event's checkbox must be ticked. The
        /// stroke groups are the same ones StrokeIdToStrikerEvents uses to pick its "set" array, so
        /// the two methods agree.
        /// </summary>
        public static bool StrokeIdForcesChecked(TrxCricketStrokeId strokeId, EventCricket cricketEvent)
        {
            // Only Striker events are affected. Any other event type gives false, whatever the
            // stroke.
            if (cricketEvent.EventType != EventCricketType.Striker)
                return false;

            switch (strokeId)
            {
                case TrxCricketStrokeId.Bunt:
                case TrxCricketStrokeId.Leave:
                    // For example, a Leave stroke with the Bunt event gives true, and a Leave
                    // stroke with the SweepShot event gives false.
                    return cricketEvent.EventId == (int)StrikerEventId.Bunt;

                case TrxCricketStrokeId.Sweep:
                case TrxCricketStrokeId.HookCut:
                case TrxCricketStrokeId.UH_OH:
                    return cricketEvent.EventId == (int)StrikerEventId.SweepShot;

                case TrxCricketStrokeId.Forward:
                case TrxCricketStrokeId.LateCut:
                    return cricketEvent.EventId == (int)StrikerEventId.LateCut;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the Bunt, LateCut and SweepShot striker events whenever any known stroke is
        /// set, whichever stroke it is. Those three checkboxes are then driven by the stroke, not
        /// by the user.
        /// </summary>
        public static bool StrokeIdForcesDisabled(TrxCricketStrokeId strokeId, EventCricket cricketEvent)
        {
            if (cricketEvent.EventType != EventCricketType.Striker)
                return false;

            // With no stroke recorded, the three checkboxes stay editable.
            if (strokeId == TrxCricketStrokeId.Unknown)
                return false;

            switch ((StrikerEventId)cricketEvent.EventId)
            {
                case StrikerEventId.Bunt:
                case StrikerEventId.LateCut:
                case StrikerEventId.SweepShot:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Outputs which of the three stroke-linked striker events to tick and which to untick. In
        /// every branch the two arrays are disjoint, and together they name exactly Bunt, SweepShot
        /// and LateCut. Fresh arrays are created on every call, so callers may change them.
        /// </summary>
        public static void StrokeIdToStrikerEvents(TrxCricketStrokeId strokeId,
                                                   out StrikerEventId[] strikerEventIdsToSet,
                                                   out StrikerEventId[] strikerEventIdsToClear)
        {
            switch (strokeId)
            {
                case TrxCricketStrokeId.Bunt:
                case TrxCricketStrokeId.Leave:
                    strikerEventIdsToSet = new StrikerEventId[] { StrikerEventId.Bunt };
                    strikerEventIdsToClear = new StrikerEventId[] { StrikerEventId.SweepShot, StrikerEventId.LateCut };
                    break;
                case TrxCricketStrokeId.Sweep:
                case TrxCricketStrokeId.HookCut:
                case TrxCricketStrokeId.UH_OH:
                    strikerEventIdsToSet = new StrikerEventId[] { StrikerEventId.SweepShot };
                    strikerEventIdsToClear = new StrikerEventId[] { StrikerEventId.Bunt, StrikerEventId.LateCut };
                    break;
                case TrxCricketStrokeId.Forward:
                case TrxCricketStrokeId.LateCut:
                    strikerEventIdsToSet = new StrikerEventId[] { StrikerEventId.LateCut };
                    strikerEventIdsToClear = new StrikerEventId[] { StrikerEventId.Bunt, StrikerEventId.SweepShot };
                    break;
                default:
                    // For strokes outside the three groups nothing is set and all three linked
                    // events are cleared.
                    strikerEventIdsToSet = new StrikerEventId[0];
                    strikerEventIdsToClear = new StrikerEventId[] { StrikerEventId.Bunt, StrikerEventId.SweepShot, StrikerEventId.LateCut };
                    break;
            }
        }

        /// <summary>
        /// Hides the checkbox for the listed striker event ids. Only EventId is compared and
        /// EventType is not checked here, unlike the two StrokeIdForces methods.
        /// </summary>
        public static bool IsStrikerCheckBoxVisible(EventCricket cricketEvent)
        {
            switch (cricketEvent.EventId)
            {
                case (int)StrikerEventId.Complaint_Against_Fielding_Team:
                case (int)StrikerEventId.BallRolledToWicketKeeper:
                case (int)StrikerEventId.BallRolledToBowler:
                case (int)StrikerEventId.BallRolledToSquareLeg:
                case (int)StrikerEventId.BallRolledToBackOfBat:
                case (int)StrikerEventId.BallRolledToHitWickets:
                case (int)StrikerEventId.ContactDelayed:
                case (int)StrikerEventId.Unfair_Contact:
                case (int)StrikerEventId.Mediacal_Issue_Bat:
                case (int)StrikerEventId.Mediacal_Issue_Body:
                case (int)StrikerEventId.Mediacal_Issue_Cipla:
                case (int)StrikerEventId.Mediacal_Issue_Grill:
                case (int)StrikerEventId.Mediacal_Issue_Other:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Scans the bins with the rule lower &lt; value &lt;= upper and returns the first match.
        /// The bins do not overlap, so table order does not change the result. Examples: 610 gives
        /// Full, 611 gives From0mTo2m, 10060 gives From9mToHalfway, and 10061 gives BeyondHalfway.
        /// </summary>
        public static TrxCricketKnownBallLength GetKnownBallLength(int ballLength)
        {
            foreach (var kbl in _knownBallLengths.Where(kbl => kbl.Item4 != TrxCricketKnownBallLength.AllCombined))
            {
                if (ballLength > kbl.Item2 && ballLength <= kbl.Item3)
                    return kbl.Item4;
            }
            // Full's lower bound is int.MinValue, and the bound is exclusive, so int.MinValue is
            // the only input that reaches this fallback.
            return TrxCricketKnownBallLength.From4mTo5m;
        }

        /// <summary>
        /// Bins the raw length first and then looks up the label, so it gives the same text the
        /// enum overload gives for that bin.
        /// </summary>
        public static string GetKnownBallLengthText(int ballLength)
        {
            return GetKnownBallLengthText(GetKnownBallLength(ballLength));
        }

        /// <summary>
        /// Display labels for the length bins. Any undefined enum value gives "Unknown".
        /// </summary>
        public static string GetKnownBallLengthText(TrxCricketKnownBallLength knownBallLength)
        {
            switch (knownBallLength)
            {
                case TrxCricketKnownBallLength.AllCombined: return "All";
                case TrxCricketKnownBallLength.BeyondHalfway: return "Beyond Halfway";
                case TrxCricketKnownBallLength.From9mToHalfway: return "9m-Halfway";
                case TrxCricketKnownBallLength.From8mTo9m: return "8m-9m";
                case TrxCricketKnownBallLength.From7mTto8m: return "7m-8m";
                case TrxCricketKnownBallLength.From6mTo7m: return "6m-7m";
                case TrxCricketKnownBallLength.From5mTo6m: return "5m-6m";
                case TrxCricketKnownBallLength.From4mTo5m: return "4m-5m";
                case TrxCricketKnownBallLength.From3mTo4m: return "3m-4m";
                case TrxCricketKnownBallLength.From2mTo3m: return "2m-3m";
                case TrxCricketKnownBallLength.From0mTo2m: return "0m-2m";
                case TrxCricketKnownBallLength.Full: return "Full";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Same half-open scan as the length bins. Examples: -400 gives WideLegSide, 0 gives
        /// LegSide, 1 gives Good, 400 gives Good, and 401 gives WideOffSide.
        /// </summary>
        public static TrxCricketKnownBallLinesOrWidth GetKnownBallLinesOrWidth(int BallLinesOrWidth)
        {
            foreach (var kbl in KnownBallLinesOrWidths.Where(kbl => kbl.Item4 != TrxCricketKnownBallLinesOrWidth.AllCombined))
            {
                if (BallLinesOrWidth > kbl.Item2 && BallLinesOrWidth <= kbl.Item3)
                    return kbl.Item4;
            }
            // Reached for widths at or below -1515 or above 1515. Those extreme values are
            // reported as Good.
            return TrxCricketKnownBallLinesOrWidth.Good;
        }

        /// <summary>
        /// Combines the binning and the label lookup. Values outside ±1515 are therefore labelled
        /// "Good", not "Unknown".
        /// </summary>
        public static string GetKnownBallLinesOrWidthText(int BallLinesOrWidth)
        {
            return GetKnownBallLinesOrWidthText(GetKnownBallLinesOrWidth(BallLinesOrWidth));
        }

        /// <summary>
        /// Display labels for the line bins. Any undefined enum value gives "Unknown".
        /// </summary>
        public static string GetKnownBallLinesOrWidthText(TrxCricketKnownBallLinesOrWidth knownBallLinesOrWidth)
        {
            switch (knownBallLinesOrWidth)
            {
                case TrxCricketKnownBallLinesOrWidth.AllCombined: return "All";
                case TrxCricketKnownBallLinesOrWidth.VeryVeryWideLegSide: return "VV Wide Legside";
                case TrxCricketKnownBallLinesOrWidth.VeryWideLegSide: return "V Wide Legside";
                case TrxCricketKnownBallLinesOrWidth.WideLegSide: return "Wide Legside";
                case TrxCricketKnownBallLinesOrWidth.LegSide: return "Legside";
                case TrxCricketKnownBallLinesOrWidth.Good: return "Good";
                case TrxCricketKnownBallLinesOrWidth.WideOffSide: return "Wide Offside";
                case TrxCricketKnownBallLinesOrWidth.VeryWideOffSide: return "V Wide Offside";
                case TrxCricketKnownBallLinesOrWidth.VeryVeryWideOffSide: return "VV Wide Offside";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Same half-open scan over heights. Examples: 1 and 250 give 0-0.25m, 251 gives 0.25-0.5m,
        /// and 2500 gives 1.75m+.
        /// </summary>
        public static TrxCricketKnownBallHeight GetKnownBallHeight(int ballHeight)
        {
            foreach (var kbl in _knownBallHeights.Where(kbl => kbl.Item4 != TrxCricketKnownBallHeight.AllCombined))
            {
                if (ballHeight > kbl.Item2 && ballHeight <= kbl.Item3)
                    return kbl.Item4;
            }
            // Reached for heights of zero or below and for heights above 2500. All of those are
            // reported in the 1-1.25m bin.
            return TrxCricketKnownBallHeight.Height_1_00m_to_1_25m;
        }

        /// <summary>
        /// A raw height outside (0, 2500] is labelled "1-1.25m" because of the fallback above.
        /// </summary>
        public static string GetKnownBallHeightText(int ballHeight)
        {
            return GetKnownBallHeightText(GetKnownBallHeight(ballHeight));
        }

        /// <summary>
        /// Display labels for the height bins. Any undefined enum value gives "Unknown".
        /// </summary>
        public static string GetKnownBallHeightText(TrxCricketKnownBallHeight knownBallHeight)
        {
            switch (knownBallHeight)
            {
                case TrxCricketKnownBallHeight.AllCombined: return "All";
                case TrxCricketKnownBallHeight.Height_0_00m_to_0_25m: return "0-0.25m";
                case TrxCricketKnownBallHeight.Height_0_25m_to_0_50m: return "0.25-0.5m";
                case TrxCricketKnownBallHeight.Height_0_50m_to_0_75m: return "0.5-0.75m";
                case TrxCricketKnownBallHeight.Height_0_75m_to_1_00m: return "0.75-1m";
                case TrxCricketKnownBallHeight.Height_1_00m_to_1_25m: return "1-1.25m";
                case TrxCricketKnownBallHeight.Height_1_25m_to_1_50m: return "1.25-1.5m";
                case TrxCricketKnownBallHeight.Height_1_50m_to_1_75m: return "1.5-1.75m";
                case TrxCricketKnownBallHeight.Height_1_75m_Plus: return "1.75m+";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Compares only the RecordData of the two transactions. The list contents and their format
        /// come from RecordDataHelper.
        /// </summary>
        public static List<string> GetDifferences(TrxCricket trx1, TrxCricket trx2)
        {
            return RecordDataHelper.GetDifferences(trx1.RecordData, trx2.RecordData);
        }

        /// <summary>
        /// True when the mask has at least one of the listed flags set, so Touched alone gives true
        /// and a mask of None gives false.
        /// </summary>
        public static bool IsSubstantiveFieldingEvent(TrxCricketFielderEventMaskValues mask)
        {
            return (mask & (TrxCricketFielderEventMaskValues.Catch |
                TrxCricketFielderEventMaskValues.Catch |
                TrxCricketFielderEventMaskValues.Catch |
                TrxCricketFielderEventMaskValues.Runout |
                TrxCricketFielderEventMaskValues.ThrowHit |
                TrxCricketFielderEventMaskValues.Touched |
                TrxCricketFielderEventMaskValues.Partnership_Runs_Purple |
                TrxCricketFielderEventMaskValues.Partnership_Runs_Pink)) != TrxCricketFielderEventMaskValues.None;
        }

        /// <summary>
        /// Penalty runs also make a ball unfair here, whereas RecalculateFairBallInOverForOver
        /// looks only at no-ball and wide runs.
        /// </summary>
        public static bool IsFairBall(TrxCricket trx)
        {
            return (trx.NoBallRunCount == 0 && trx.WideRunCount == 0 && trx.PenaltyRunCount == 0);
        }

        /// <summary>
        /// Which HowOutIds count as out is decided by CricketCore, so the answer can differ from
        /// IsWicketForBowler, for example for run outs.
        /// </summary>
        public static bool IsWicket(TrxCricket trx)
        {
            return CricketCore.HowOutIdMeansOut(trx.HowOutId);
        }

        /// <summary>
        /// Penalty runs are excluded. The checked block throws OverflowException if the int sum
        /// overflows.
        /// </summary>
        public static int BowlerRunsConceded(TrxCricket trx)
        {
            return checked(trx.BatRunCount + trx.NoBallRunCount + trx.WideRunCount);
        }

        /// <summary>
        /// Copies grade, in-field flag and position from one of the five fielder slots into the
        /// transaction's summary Event fields. The slot is chosen by the dismissal type, and the
        /// method reports whether any summary field changed. The transaction is changed only in
        /// memory.
        /// </summary>
        public static bool UpdateSummaryFielderEvents(TrxCricket trx)
        {
            bool updated = false;
            switch (trx.HowOutId)
            {
                case TrxCricketHowOutId.Caught:
                case TrxCricketHowOutId.RunOut:
                    {
                        bool found = false;
                        byte grade = 0;
                        TrxCricketYesNoUnknownId inField = TrxCricketYesNoUnknownId.Unknown;
                        TrxCricketFielderLocationId position = TrxCricketFielderLocationId.Unknown;
                        var caughtMask = TrxCricketFielderEventMaskValues.Catch;
                        var runOutMask = TrxCricketFielderEventMaskValues.Runout;

                        // Fielder slots are indexed 0 to 4. The first slot that qualifies wins.
                        for (int index = 0; index < 5; ++index)
                        {
                            var fielderEventMask = trx.GetFielderEventMaskByIndex(index);
                            // A Catch slot and a Runout slot both qualify, whether HowOutId is
                            // Caught or RunOut, so the first slot holding either flag is used.
                            if ((fielderEventMask & caughtMask) == caughtMask)
                            {
                                found = true;
                            }
                            else if ((fielderEventMask & runOutMask) == runOutMask)
                            {
                                found = true;
                            }
                            if (found)
                            {
                                grade = trx.GetFielderEventGradeByIndex(index);
                                inField = trx.GetFielderEventInFieldByIndex(index);
                                position = trx.GetFielderPositionByIndex(index);
                                break;
                            }
                        }

                        // When no slot has either flag, the summary fields keep their previous
                        // values and updated stays false.
                        if (found)
                        {
                            if (trx.EventGradeId != grade)
                            {
                                updated = true;
                                trx.EventGradeId = grade;
                            }
                            if (trx.EventInFieldId != inField)
                            {
                                updated = true;
                                trx.EventInFieldId = inField;
                            }
                            if (trx.EventPosition != position)
                            {
                                updated = true;
                                trx.EventPosition = position;
                            }
                        }
                        break;
                    }

                case TrxCricketHowOutId.Stumped:
                    {
                        // Stays 0 when the wicket keeper is in none of the slots, so the summary
                        // grade is then reset to 0.
                        byte grade = 0;
                        for (int index = 0; index < 5; ++index)
                        {
                            if (trx.GetFielderIdByIndex(index) == trx.WicketKeeperId)
                            {
                                grade = trx.GetFielderEventGradeByIndex(index);
                                break;
                            }
                        }

                        if (trx.EventGradeId != grade)
                        {
                            updated = true;
                            trx.EventGradeId = grade;
                        }

                        // A stumping always records the event as in the field at the WicketKeeper
                        // position, whatever the slots hold.
                        if (trx.EventInFieldId != TrxCricketYesNoUnknownId.Yes)
                            trx.EventInFieldId = TrxCricketYesNoUnknownId.Yes;

                        if (trx.EventPosition != TrxCricketFielderLocationId.WicketKeeper)
                            trx.EventPosition = TrxCricketFielderLocationId.WicketKeeper;

                        break;
                    }

                default:
                    {
                        // For any other HowOutId, the first slot with both a positive fielder id
                        // and a positive grade supplies the summary values. Slots without a grade
                        // are skipped.
                        for (int index = 0; index < 5; ++index)
                        {
                            var fielderId = trx.GetFielderIdByIndex(index);
                            var grade = trx.GetFielderEventGradeByIndex(index);
                            if (fielderId > 0 && grade > 0)
                            {
                                if (trx.EventGradeId != grade)
                                {
                                    updated = true;
                                    trx.EventGradeId = grade;
                                }
                                var inField = trx.GetFielderEventInFieldByIndex(index);
                                if (trx.EventInFieldId != inField)
                                {
                                    updated = true;
                                    trx.EventInFieldId = inField;
                                }
                                var position = trx.GetFielderPositionByIndex(index);
                                if (trx.EventPosition != position)
                                {
                                    updated = true;
                                    trx.EventPosition = position;
                                }
                                break;
                            }
                        }

                        // Fallback when no slot set the in-field flag. The flag is derived from
                        // HitToLength2, e.g. 40 gives Yes and 60 gives No, and a value of 0 or
                        // less leaves it Unknown.
                        if (trx.EventInFieldId == TrxCricketYesNoUnknownId.Unknown && trx.HitToLength2 > 0)
                        {
                            var inField = CalculateFieldPositionIsInfield(trx.HitToLength2) ? TrxCricketYesNoUnknownId.Yes : TrxCricketYesNoUnknownId.No;
                            if (trx.EventInFieldId != inField)
                            {
                                updated = true;
                                trx.EventInFieldId = inField;
                            }
                        }
                        break;
                    }
            }
            return updated;
        }

        /// <summary>
        /// Runs two phases and returns false with a message if either fails. The first phase checks
        /// the Catch and Runout slot counts against the dismissal type. The second phase, run only
        /// if the first passes, rejects a real fielder id that appears in more than one slot.
        /// fieldersDict is used only to name that fielder.
        /// </summary>
        public static bool FielderEventsAreValid(TrxCricket trx, Dictionary<int, Player> fieldersDict, out string message)
        {
            bool isValid = true;
            message = string.Empty;
            if (isValid)
            {
                // Both counts are taken before the switch because several branches need both. Only
                // slots holding the full flag are counted.
                var caughtFielderCount = GetFielderEventCount(trx, TrxCricketFielderEventMaskValues.Catch);
                var runOutFielderCount = GetFielderEventCount(trx, TrxCricketFielderEventMaskValues.Runout);
                switch (trx.HowOutId)
                {
                    case TrxCricketHowOutId.Caught:
                        // Exactly one Catch slot is valid. A count of zero and a count of two or
                        // more each have their own message.
                        switch (caughtFielderCount)
                        {
                            case 0:
                                isValid = false;
                                message = "No fielders found with a Catch event";
                                break;
                            default:
                                if (caughtFielderCount > 1)
                                {
                                    isValid = false;
                                    message = $"{caughtFielderCount} fielders found with a Catch event";
                                }
                                break;
                        }
                        break;

                    case TrxCricketHowOutId.RunOut:
                        switch (runOutFielderCount)
                        {
                            case 0:
                                isValid = false;
                                message = "No fielders found with a Run Out event";
                                break;
                            default:
                                if (runOutFielderCount > 1)
                                {
                                    isValid = false;
                                    message = $"{runOutFielderCount} fielders found with a Run Out event";
                                }
                                break;
                        }
                        break;

                    case TrxCricketHowOutId.Stumped:
                        // The keeper has to be present in a slot by id. Unlike
                        // UpdateSummaryFielderEvents, no event flag is needed.
                        bool keeperFound = false;
                        for (int index = 0; index < 5; ++index)
                        {
                            if (trx.GetFielderIdByIndex(index) == trx.WicketKeeperId)
                            {
                                keeperFound = true;
                                break;
                            }
                        }
                        if (!keeperFound)
                        {
                            isValid = false;
                            message = "Please add the Keeper to a fielding event";
                        }
                        // These checks run in sequence and each overwrites message, so when
                        // several fail, the last failing check's text is what the caller sees.
                        if (caughtFielderCount > 0)
                        {
                            isValid = false;
                            message = "There is a Caught fielder event but the batter is Stumped";
                        }
                        if (runOutFielderCount > 0)
                        {
                            isValid = false;
                            message = "There is a Run Out fielder event but the batter is Stumped";
                        }
                        break;

                    // Every other HowOutId, including Bowled and Lbw, must have no Catch or Runout
                    // slot. The message wording calls this case Not Out.
                    default:
                        if (caughtFielderCount > 0)
                        {
                            isValid = false;
                            message = "There is a Caught fielder event but the batter is Not Out";
                        }
                        if (runOutFielderCount > 0)
                        {
                            isValid = false;
                            message = "There is a Run Out fielder event but the batter is Not Out";
                        }
                        break;
                }
            }
            if (isValid)
            {
                // Holds the fielder ids seen so far. The check runs before the add, so the second
                // and later appearances of an id are flagged.
                var hs = new HashSet<int>();
                for (int index = 0; index < 5; ++index)
                {
                    var fielderId = trx.GetFielderIdByIndex(index);
                    switch (fielderId)
                    {
                        // None and Other are placeholders that may repeat, so they are never
                        // reported as duplicates.
                        case (int)SpecialFielderId.None:
                        case (int)SpecialFielderId.Other:
                            // may appear more than once
                            break;

                        default:
                            if (hs.Contains(fielderId))
                            {
                                isValid = false;
                                string reference = "Unknown";
                                // A duplicate id missing from fieldersDict is reported as
                                // "Unknown" and does not throw.
                                if (fieldersDict.TryGetValue(fielderId, out Player player))
                                    reference = player.Surname + ", " + player.OtherNames;
                                message = "Fielder " + reference + " appears twice in the fielding events";
                            }
                            break;
                    }
                    hs.Add(fielderId);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Counts the slots whose mask contains every bit of the given value. Passing None
        /// therefore counts all 5 slots, because (mask &amp; 0) == 0 is always true.
        /// </summary>
        public static int GetFielderEventCount(TrxCricket trx, TrxCricketFielderEventMaskValues fielderEventMaskValues)
        {
            int count = 0;
            for (int index = 0; index < 5; ++index)
            {
                if ((trx.GetFielderEventMaskByIndex(index) & fielderEventMaskValues) == fielderEventMaskValues)
                {
                    count = checked(count + 1);
                }
            }
            return count;
        }

        /// <summary>
        /// The threshold is inclusive: 50 gives true and 51 gives false. No unit conversion is
        /// applied to the value.
        /// </summary>
        public static bool CalculateFieldPositionIsInfield(int hitToLength2)
        {
            return hitToLength2 <= 50;
        }

        /// <summary>
        /// Finds the single match that the player took part in whose time window covers the
        /// requested UTC range. For that match it returns an SQL WHERE clause selecting deliveries
        /// between the two instants, converted to venue-local time and widened by the tolerances.
        /// It returns an empty string when zero or several matches qualify.
        /// </summary>
        public static string GetPlayerDateTimeUtcSql(DBDatabase db, int playerId, bool restrictToFieldingTeam,
                                                     DateTime dateTimeFromUtc, DateTime dateTimeToUtc,
                                                     int toleranceBeforeMillisecs, int toleranceAfterMillisecs,
                                                     bool useExternalDateTimeLocal0)
        {
            SqlBuilder sb;
            sb = db.CreateSqlBuilder();
            // The date filter is padded by a day on each side, so matches whose local dates differ
            // from the UTC dates are still loaded. A start on day D with a UTC range on day D
            // passes because D >= D-1.
            sb.AppendNameOpValue(MatchFieldIndex.fldDateStart, ">=", dateTimeFromUtc.Date.AddDays(-1D));
            sb.AppendAndNameOpValue(MatchFieldIndex.fldDateEnd, "<=", dateTimeToUtc.Date.AddDays(1D));
            var matches = MatchOrm.FindAll(db.Orm, null, sb.ToString(), null, -1).ToDictionary(m => m.MatchId, m => m);

            sb = db.CreateSqlBuilder();
            sb.AppendNameIn(VenueFieldIndex.fldVenue, new HashSet<int>(matches.Values.Select(m => m.VenueId)));
            // Only the venue id and IANA zone name columns are loaded, which is all the offset
            // calculation needs.
            var venues = VenueOrm.FindAll(db.Orm, new VenueFieldIndex[] { VenueFieldIndex.fldVenue, VenueFieldIndex.fldIanaTimeZoneName }, sb.ToString(), null, -1).ToDictionary(v => v.VenueId, v => v);

            sb = db.CreateSqlBuilder();
            sb.AppendNameIn(MatchPlayerFieldIndex.fldMatch, new HashSet<int>(matches.Keys));
            sb.AppendAndNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, playerId);
            // Only the match and club columns are loaded. ClubId is later used to find which team
            // the player was in.
            var matchPlayers = MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub }, sb.ToString(), null, -1);

            var matchesFound = new List<Match>();
            // Check Match has the Player
            // Calulcate and check the utcOffset is valid for the Match
            var utcOffset = TimeSpan.Zero;
            foreach (var match in matches.Values.Where(m => matchPlayers.Any(mp => mp.MatchId == m.MatchId)))
            {
                // ignore it if we dont know the venue
                if (venues.TryGetValue(match.VenueId, out Venue venue))
                {
                    // The match start is treated as local venue time and converted to UTC by
                    // subtracting the zone's offset on that date. For example, 10:00 local at
                    // +05:30 becomes 04:30 UTC before the tolerance is applied.
                    utcOffset = IanaTimeZones.FindSystemTimeZoneByName(venue.IanaTimeZoneName).GetUtcOffset(match.DateStart_Cricket);
                    // The offset is taken again at the end date, so a multi-day match that crosses
                    // a daylight-saving change uses the right offset for its upper bound.
                    var lastBall = IanaTimeZones.FindSystemTimeZoneByName(venue.IanaTimeZoneName).GetUtcOffset(match.DateEnd_Cricket);
                    var matchMinDateTimeUtc = match.DateStart_Cricket.Add(-utcOffset).AddMilliseconds(-toleranceBeforeMillisecs);
                    // The upper bound is the end date's local midnight, plus one day and 59
                    // seconds, shifted to UTC, plus the tolerance. This allows for deliveries that run late into
                    // the final day.
                    var matchMaxDateTimeUtc = match.DateEnd_Cricket.Date.AddSeconds((24 * 3600) + 59).Add(-lastBall).AddMilliseconds(toleranceAfterMillisecs);
                    // The whole requested range must lie inside the match window. A range that
                    // only overlaps the window does not select the match.
                    if (matchMinDateTimeUtc <= dateTimeFromUtc && matchMaxDateTimeUtc >= dateTimeToUtc)
                    {
                        matchesFound.Add(match);
                    }
                }
            }

            // A unique match is required. With none or several, the caller gets an empty string
            // and cannot tell which case occurred.
            if (matchesFound.Count() == 1)
            {
                // Chooses which stored timestamp column is filtered. Both are compared against
                // venue-local times below.
                var trxCricketFieldIndex = useExternalDateTimeLocal0 ? TrxCricketFieldIndex.fldExternalDateTimeLocal0 : TrxCricketFieldIndex.fldDateTimeStart;
                var match = matchesFound[0];
                // GetTeamIndex gives 0 or 1 for the player's club, and ^ 1 flips it to the other
                // team. With the player fielding, that other team is the batting team used in the
                // filter.
                var teamBattingId = match.GetTeamId(match.GetTeamIndex(matchPlayers.First(mp => mp.MatchId == match.MatchId).ClubId, true) ^ 1);
                sb = db.CreateSqlBuilder();
                sb.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, match.MatchId);
                if (restrictToFieldingTeam)
                    sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTeamBatting, teamBattingId);
                sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTrxTypeId, TrxCricketTypeId.Delivery);
                // Stored delivery times are compared in local time, so the UTC bounds are shifted
                // by adding utcOffset and then widened by the tolerances.
                sb.AppendAndNameOpValue(trxCricketFieldIndex, ">=", dateTimeFromUtc.Add(utcOffset).AddMilliseconds(-toleranceBeforeMillisecs));
                sb.AppendAndNameOpValue(trxCricketFieldIndex, "<=", dateTimeToUtc.Add(utcOffset).AddMilliseconds(toleranceAfterMillisecs));
                // Only SQL text is returned. The query is not run here.
                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads every fielder-location code on each call and returns those whose inclusive length
        /// range and angle range contain the inputs. Ordinals 1 and 2 hold the angle bounds and
        /// ordinals 3 and 4 hold the length bounds.
        /// </summary>
        public static TrxCricketFielderLocation[] GetLocationsFromAngleAndLength(DBDatabase db, short angle, int length)
        {
            var locations = new List<TrxCricketFielderLocation>();
            var sb = db.CreateSqlBuilder();
            sb.AppendNameEqualsValue(GACodeFieldIndex.fldCodeType, GACodeTypeKnownId.Cricket_FielderLocation);
            var gaCodes = GACodeOrm.FindAll(db.Orm, null, sb.ToString(), null, -1);
            foreach (var gaCode in gaCodes)
            {
                var lengthLo = gaCode.GetIntegerByOrdinal(3);
                var lengthHi = gaCode.GetIntegerByOrdinal(4);
                if (length >= lengthLo && length <= lengthHi)
                {
                    var angleLo = gaCode.GetIntegerByOrdinal(1);
                    var angleHi = gaCode.GetIntegerByOrdinal(2);
                    int[] angleLos;
                    int[] angleHis;
                    // two cases
                    if (angleLo < angleHi)
                    {
                        angleLos = new int[] { angleLo };
                        angleHis = new int[] { angleHi };
                    }
                    else
                    {
                        angleLos = new int[] { angleLo, -180 };
                        angleHis = new int[] { 180, angleHi };
                    }
                    if (angleLos.Length != angleHis.Length)
                    {
                        throw new ApplicationException($"Mismatch between angleLos[{angleLos.Length}] vs angleHis[{angleHis.Length}]");
                    }
                    for (int index = 0; index < angleLos.Length; ++index)
                    {
                        if (angle >= angleLos[index] && angle <= angleHis[index])
                        {
                            var location = new TrxCricketFielderLocation()
                            {
                                LocationId = (TrxCricketFielderLocationId)checked((byte)gaCode.CodeId),
                                Description = gaCode.Description,
                                SortOrder = gaCode.SortOrder
                            };
                            locations.Add(location);
                        }
                    }
                }
            }
            return locations.ToArray();
        }

        /// <summary>
        /// Loads one over's deliveries sorted by BallInOver and renumbers FairBallInOver as a
        /// running count of balls without no-ball or wide runs. It returns only the rows whose
        /// value changed. Nothing is saved here.
        /// </summary>
        public static IList<TrxCricket> RecalculateFairBallInOverForOver(DBDatabase db, int matchId, int teamBattingId, int inningId, int over)
        {
            var sb = db.CreateSqlBuilder();
            sb.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
            sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTeamBatting, teamBattingId);
            sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldInning, inningId);
            sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldOver, over);
            sb.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTrxTypeId, TrxCricketTypeId.Delivery);
            var trxs = TrxCricketOrm.FindAll(db.Orm, null, sb.ToString(), new TrxCricketFieldIndex[] { TrxCricketFieldIndex.fldBallInOver }, -1);
            int expectedBallInOver = 1;
            byte fairBallInOver = 0;
            var updates = new List<TrxCricket>();
            foreach (var trx in trxs)
            {
                // The ball numbers must run 1, 2, 3 with no gap or duplicate. Otherwise an empty
                // array is returned and the caller gets no updates for the over.
                if (trx.BallInOver != expectedBallInOver)
                {
                    return new TrxCricket[0];
                }
                ++expectedBallInOver;
                // Penalty runs do not stop a ball counting here. For example, fair, wide, fair
                // gives FairBallInOver values 1, 1, 2.
                if (trx.NoBallRunCount == 0 && trx.WideRunCount == 0)
                    fairBallInOver = checked((byte)(fairBallInOver + 1));
                if (trx.FairBallInOver != fairBallInOver)
                {
                    trx.FairBallInOver = fairBallInOver;
                    updates.Add(trx);
                }
            }
            return updates;
        }

        /// <summary>
        /// Saves the transaction only when it differs from originalTrx in some field outside
        /// TrxCricketMetadata.FieldIndexesExcludedFromReceiverCompare. Before saving, it clears the
        /// LastWrittenByReceiver flag. The return value is the ORM Update result, or false when
        /// nothing differed.
        /// </summary>
        public static bool TryUpdateAndClearLastWrittenByReceiver(DBDatabase db, TrxCricket originalTrx, TrxCricket trx)
        {
            bool updated = false;
            if (TrxCricket.Compare(trx, originalTrx, null, TrxCricketMetadata.FieldIndexesExcludedFromReceiverCompare) != 0)
            {
                // Clears only that one bit and leaves the other UpdateFlags bits as they were.
                trx.UpdateFlags &= ~(TrxCricketUpdateFlags.LastWrittenByReceiver);
                updated = TrxCricketOrm.Update(trx, db.Orm);
            }
            return updated;
        }

        /// <summary>
        /// Fills in a missing video start time from a nearby delivery that has both times. The
        /// neighbour's gap between its delivery start and its video start is applied to this
        /// delivery. Only deliveries are considered, in match, batting team, innings, over and ball
        /// order.
        /// </summary>
        public static List<TrxCricket> SetVideoDateTimeFieldsByEstimate(IEnumerable<TrxCricket> trxs)
        {
            var updates = new List<TrxCricket>();
            var trxsOrdered = trxs.Where(t => t.TrxTypeId == TrxCricketTypeId.Delivery).OrderBy(t => t.MatchId).
                                                                                     ThenBy(t => t.TeamBattingId).
                                                                                     ThenBy(t => t.InningId).
                                                                                     ThenBy(t => t.Over).
                                                                                     ThenBy(t => t.BallInOver).ToList();
            for (int index = 0; index < trxsOrdered.Count; ++index)
            {
                var trx = trxsOrdered[index];
                // Rows that already have a video time, or that have no DateTimeStart to shift
                // from, are left unchanged.
                if (DateTimeIsDefault(trx.VideoDateTimeStartUtc) && !DateTimeIsDefault(trx.DateTimeStart))
                {
                    var closeTrx = GetTrxCricketForEstimate(trxsOrdered, index);
                    if (closeTrx != null)
                    {
                        // Example: the neighbour starts at 10:00:05 with its video at 10:00:00, so
                        // the gap is 5 s. A delivery starting at 10:03:07 then gets 10:03:02. Rows
                        // are changed in place, so a row estimated earlier can serve as the
                        // neighbour for later rows.
                        var ticks = checked(closeTrx.DateTimeStart.Ticks - closeTrx.VideoDateTimeStartUtc.Ticks);
                        trx.VideoDateTimeStartUtc = new DateTime(checked(trx.DateTimeStart.Ticks - ticks));
                        trx.VideoDateTimeOffsetMinutes = closeTrx.VideoDateTimeOffsetMinutes;
                        updates.Add(trx);
                    }
                }
            }
            return updates;
        }

        /// <summary>
        /// Searches backward first, then forward, and never leaves the base row's match, batting
        /// team and innings. The nearest earlier valid row is preferred even if a later one is
        /// closer.
        /// </summary>
        private static TrxCricket GetTrxCricketForEstimate(IList<TrxCricket> trxs, int baseIndex)
        {
            var matchId = trxs[baseIndex].MatchId;
            var teamBattingId = trxs[baseIndex].TeamBattingId;
            var inningId = trxs[baseIndex].InningId;
            // With baseIndex 0 the backward loop does not run. The first row from another innings
            // stops that direction of the search.
            for (int index = checked(baseIndex - 1); index >= 0; index = checked(index - 1))
            {
                var trx = trxs[index];
                if (trx.MatchId != matchId || trx.TeamBattingId != teamBattingId || trx.InningId != inningId)
                    break;
                if (TrxCricketIsValidForEstimatingVideoDateTimeStartUtc(trx))
                {
                    return trx;
                }
            }

            for (int index = checked(baseIndex + 1); index < trxs.Count; index = checked(index + 1))
            {
                var trx = trxs[index];
                if (trx.MatchId != matchId || trx.TeamBattingId != teamBattingId || trx.InningId != inningId)
                    break;
                if (TrxCricketIsValidForEstimatingVideoDateTimeStartUtc(trx))
                {
                    return trx;
                }
            }
            return null;
        }

        /// <summary>
        /// Valid as a reference only when both its delivery start and its video start are set.
        /// </summary>
        private static bool TrxCricketIsValidForEstimatingVideoDateTimeStartUtc(TrxCricket trx)
        {
            return !DateTimeIsDefault(trx.DateTimeStart) &&
                   !DateTimeIsDefault(trx.VideoDateTimeStartUtc);
        }

        /// <summary>
        /// A DateTime counts as unset when it equals either of two fixed sentinel values. Note that
        /// default(DateTime) is not one of them.
        /// </summary>
        private static bool DateTimeIsDefault(DateTime dateTime)
        {
            return dateTime == FP.UnknownDate || dateTime == new DateTime(2000, 1, 1);
        }
    }
}

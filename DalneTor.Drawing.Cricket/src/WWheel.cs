/*
 * Draws a cricket wagon wheel by wrapping one Field object, which is built in the constructor from
 * a zone mapping, a pixel rectangle, batting hand and striker end. Background, zone map,
 * highlight, zone lookup and the polar/Cartesian conversions go straight to that Field. WWheel
 * itself draws each ball as a line from the striker with an optional run and dismissal label, and
 * each fielder as a small cross with an optional name. ZoneMapValue adds up per-zone counters from
 * TrxCricket transactions and formats one chosen counter as a count, a percentage of a total or a
 * rate per 100 balls. ZoneMapDisplayValueAggregator supplies the maximum and total used to scale
 * those values.
 */
using System;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.Drawing.Cricket
{
    public sealed class WWheel
    {
        /// <summary>
        /// Holds all the geometry. The hand and striker end given to the constructor stay fixed in
        /// it, though several methods also take a striker end for each call.
        /// </summary>
        readonly Field _field;
        /// <summary>
        /// True gives the batter view, where DrawBall draws lines only for balls with bat runs and
        /// leaves extras out of the label. False gives the bowler view, which also draws unscored
        /// balls not taken by the keeper and lists each kind of extra.
        /// </summary>
        readonly bool _isBatter;

        /// <summary>
        /// The Field is created once here, and nothing later replaces it.
        /// </summary>
        public WWheel(FieldZoneMapping fieldZoneMapping, float locationX, float locationY, float sizeWidth, float sizeHeight, bool isLeftHand, bool strikerAtTop, bool isBatter)
        {
            _isBatter = isBatter;
            _field = new Field(fieldZoneMapping, locationX, locationY, sizeWidth, sizeHeight, isLeftHand, strikerAtTop);
        }

        public void DrawBackground(IDrawCanvas canvas, int callerContext, string title, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, bool drawCrossHairs)
        {
            _field.DrawBackground(canvas, callerContext, title, fontName, fontSize, fontBold, fontItalic, fontUnderline, drawCrossHairs);
        }

        public void DrawZoneMap(IDrawCanvas canvas, int callerContext, ZoneMapValue[] zoneMapValues, string[] hyperlinkValues, ZoneMapValueType zoneMapValueType, ZoneMapDisplayOptionId zoneMapDisplayOptionId, bool showHeat, bool suppressZeroes)
        {
            _field.DrawZoneMap(canvas, callerContext, zoneMapValues, hyperlinkValues, zoneMapValueType, zoneMapDisplayOptionId, showHeat, suppressZeroes);
        }

        /// <summary>
        /// Lengths arrive as percentages and become pixels as length/100 × OvalRadius/1.15. For
        /// example, with OvalRadius 230 a length of 50 gives 0.5 × 200 = 100 px. Only lengths[0]
        /// and lengths[1] are read, so a shorter array throws. Convert.ToInt32 rounds halves to
        /// even. Angles pass through unchanged.
        /// </summary>
        public void DrawFielderLocationMap(IDrawCanvas canvas, int callerContext, bool strikerAtTop, bool strikerIsLeftHanded, byte[] lengths, short[] angles, int lineColorArgb, bool doFill, int fillColorArgb)
        {
            //Scale the lengths by converting them into actual pixel lengths
            var lengths2 = new Int32[] { Convert.ToInt32((lengths[0] / 100.0) * (_field.OvalRadius / 1.15f)), Convert.ToInt32((lengths[1] / 100.0) * (_field.OvalRadius / 1.15f)) };
            _field.DrawFielderLocationMap(canvas, callerContext, strikerAtTop, strikerIsLeftHanded, lengths2, angles, lineColorArgb, doFill, fillColorArgb);
        }

        public int GetZoneCount()
        {
            return _field.GetZoneCount();
        }

        public void DrawBall(IDrawCanvas canvas, int callerContext, int batRunCount, int byeRunCount, int legByeRunCount, int noBallRunCount, int wideRunCount, int penaltyRunCount, bool takenByWK, string howOut, byte length2, short angle2, bool insideEdge, bool outsideEdge, bool opportunity, string alpha, bool currentStrikerAtTop, int lineColorArgb, int lineThickness, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, int textColor, string hyperlink, bool showText)
        {
            // The line starts at the field's centre column on the striker's row. The end point
            // comes from length2/angle2 with Laterality.Unknown, so no batting hand is applied
            // here.
            double x0 = _field.CentreX, y0 = _field.StrikerY, x1, y1;

            //convert polar measurements from DB (angle and length off the metreline and then translate the length to a X,Y co-od. system in pixels
            _field.ConvertPolarToCartesian2(length2, angle2, Laterality.Unknown, currentStrikerAtTop, out x1, out y1);

            // Draws a line when the batter scored, or in bowler view whenever the keeper did not
            // take the ball. In batter view, a ball with 0 bat runs and 2 byes gets no line. In
            // bowler view, an untouched dot ball gets a dotted one.
            if (batRunCount > 0 || (!_isBatter && !takenByWK))
            {//Beehive - should display if the ball got to the boundary or if bowler
                // All extras are summed into one number, and DrawLine uses it only to choose the
                // dash pattern.
                DrawLine(canvas, callerContext, batRunCount, byeRunCount + legByeRunCount + noBallRunCount + wideRunCount + penaltyRunCount, currentStrikerAtTop, lineColorArgb, lineThickness, x0, y0, x1, y1);
            }

            //if it's selected show the run number as well
            if (showText == true)
            {
                // The separator becomes a comma only once bat runs or an extra has been written,
                // so the first item never has a leading comma.
                string display = "", seperator = "";

                if (batRunCount > 0)
                {
                    display += batRunCount.ToString();
                    seperator = ",";
                }

                // Dismissal letters are added with no separator, so 4 runs caught gives "4C". Any
                // howOut other than these three codes adds nothing.
                switch (howOut)
                {
                    case "C": display += "C"; break;
                    case "S": display += "S"; break;
                    case "RO": display += "R"; break;
                }

                // In bowler view each non-zero extra is appended with its suffix. Bat runs 2 and
                // one no-ball give "2,1nb", and a lone wide gives "1w".
                if (_isBatter == false)
                {
                    foreach (Tuple<int, string> tup in new[] { Tuple.Create(byeRunCount, "b"), Tuple.Create(legByeRunCount, "lb"), Tuple.Create(noBallRunCount, "nb"), Tuple.Create(wideRunCount, "w"), Tuple.Create(penaltyRunCount, "p") })
                    {
                        if (tup.Item1 > 0)
                        {
                            display += seperator + tup.Item1.ToString() + tup.Item2;
                            seperator = ",";
                        }
                    }
                }

                // Both edge flags produce a single "e". The separator is not updated here, so "c"
                // uses the value it had before: no runs with an edge and a chance gives "ec",
                // while 1 run gives "1,e,c".
                if (insideEdge == true || outsideEdge == true)
                {
                    display += seperator + "e";
                }

                if (opportunity == true)
                {
                    display += seperator + "c";
                }

                // Angles strictly between -20 and 20 put the text at the top centre of its box,
                // and angles beyond ±160 put it at the bottom centre. Everything else stays
                // centred.
                var position = DrawCanvasTextAlignment.MiddleCenter;

                switch (angle2)
                {
                    case var @case when -20 < @case && @case < 20:
                        position = DrawCanvasTextAlignment.TopCenter;
                        break;
                    case var case1 when case1 < -160 || angle2 > 160:
                        position = DrawCanvasTextAlignment.BottomCenter;
                        break;
                }

                //C - [3] Text
                const int ovalSegments = 24;
                // The text box is a square with half-side OvalRadius/24, centred on the ball's end
                // point. With OvalRadius 240 that is a 20 × 20 box.
                double textX1 = x1 - _field.OvalRadius / ovalSegments, textY1 = y1 - _field.OvalRadius / ovalSegments, textX2 = x1 + _field.OvalRadius / ovalSegments, textY2 = y1 + _field.OvalRadius / ovalSegments;
                if (display.Length > 0)
                {
                    canvas.DrawText(callerContext, textX1, textY1, textX2, textY2, textColor, display, fontName, fontSize, fontBold, fontItalic, fontUnderline, position, hyperlink, DrawCanvasClipMode.NoClip, false);

                    // After the run text is drawn, the box moves right by its own width so the
                    // alpha text sits beside it. When there is no run text, alpha uses the
                    // original box.
                    textX1 = textX2;
                    textX2 = textX1 + (2.0f * (_field.OvalRadius / ovalSegments));
                }

                //if showing alphas then add them to the description
                if (!String.IsNullOrEmpty(alpha))
                {
                    // Alpha is always top-left aligned and shares the ball's hyperlink.
                    canvas.DrawText(callerContext, textX1, textY1, textX2, textY2, textColor, alpha, fontName, fontSize, fontBold, fontItalic, fontUnderline, DrawCanvasTextAlignment.TopLeft, hyperlink, DrawCanvasClipMode.NoClip, false);
                }

            }
        }

        /// <summary>
        /// Returns true for angles from 0 to 90 and from -180 to -90, both ends included. For
        /// example, 45 and -100 give true, while 120, -45 and anything outside ±180 give false.
        /// </summary>
        public bool InUpperHalfOfWheel(short angle2)
        {
            if (angle2 >= 0 && angle2 <= 90)
            {
                return true;
            }
            if (angle2 >= -180 && angle2 <= -90)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A length of 0 draws nothing. Otherwise the fielder's point is found with
        /// Laterality.Unknown, just as for balls.
        /// </summary>
        public void DrawFielder(IDrawCanvas canvas, int callerContext, byte length, short angle, bool currentStrikerAtTop, string fielderName, bool showText, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, int textColor)
        {
            //convert polar measurements from DB (angle and length off the metreline and then translate the length to a X,Y co-od. system in pixels
            _field.ConvertPolarToCartesian2(length, angle, Laterality.Unknown, currentStrikerAtTop, out var x0, out var y0);

            if (length > 0)
            {
                //draw fielding cross
                canvas.DrawEllipse(callerContext, x0 - 4, y0 - 4, x0 + 4, y0 + 4, -16777216, 1, DrawCanvasDashStyle.Solid, true, -1, null);
                canvas.DrawLine(callerContext, x0 - 6, y0, x0 - 4, y0, -16777216, 1, DrawCanvasDashStyle.Solid);
                canvas.DrawLine(callerContext, x0 + 4, y0, x0 + 6, y0, -16777216, 1, DrawCanvasDashStyle.Solid);
                canvas.DrawLine(callerContext, x0, y0 - 6, x0, y0 - 4, -16777216, 1, DrawCanvasDashStyle.Solid);
                canvas.DrawLine(callerContext, x0, y0 + 4, x0, y0 + 6, -16777216, 1, DrawCanvasDashStyle.Solid);

                //scaling up the segment length for having space around the cross and the size of the text
                var segmentScale = _field.OvalRadius / 24;

                //if show names is selected display them
                if (showText == true && !String.IsNullOrEmpty(fielderName))
                {
                    // The name box is 12 units wide and 4 units tall, centred vertically on the
                    // fielder.
                    var segmentLength = 12;
                    var textY0 = y0 - 2 * segmentScale;
                    var textY1 = y0 + 2 * segmentScale;

                    DrawCanvasTextAlignment textAlignment;
                    double textX1;
                    double textX2;
                    // With angle ≤ 0, an inner fielder (length ≤ 50) gets the name ending one unit
                    // to the left of the cross, and an outer fielder gets it starting one unit to
                    // the right. Angles above 0 mirror this, so angle 30 and length 40 puts the
                    // name on the right.
                    if (angle <= 0)
                    {
                        //if it's in the inner zone, display it inside the wheel.
                        if (length <= 50)
                        {
                            textAlignment = DrawCanvasTextAlignment.MiddleRight;
                            textX2 = x0 - segmentScale;
                            textX1 = textX2 - segmentLength * segmentScale;
                        }
                        //else do the same but outside the wheel
                        else
                        {
                            textAlignment = DrawCanvasTextAlignment.MiddleLeft;
                            textX1 = x0 + segmentScale;
                            textX2 = textX1 + segmentLength * segmentScale;
                        }
                    }
                    else if (length <= 50)
                    {
                        textAlignment = DrawCanvasTextAlignment.MiddleLeft;
                        textX1 = x0 + segmentScale;
                        textX2 = textX1 + segmentLength * segmentScale;
                    }
                    else
                    {
                        textAlignment = DrawCanvasTextAlignment.MiddleRight;
                        textX2 = x0 - segmentScale;
                        textX1 = textX2 - segmentLength * segmentScale;
                    }

                    if (!String.IsNullOrEmpty(fielderName))
                    {
                        canvas.DrawText(callerContext, textX1, textY0, textX2, textY1, textColor, fielderName, fontName, fontSize, fontBold, fontItalic, fontUnderline, textAlignment, String.Empty, DrawCanvasClipMode.NoClip, false);
                    }
                }
            }
        }

        /// <summary>
        /// Any extras make the line dashed, even when bat runs were scored, so 4 runs plus a
        /// no-ball is dashed. Without extras, 0 bat runs gives a dotted line and any bat runs give
        /// a solid one.
        /// </summary>
        void DrawLine(IDrawCanvas canvas, int callerContext, int batRunCount, int extras, bool currentStrikerAtTop, int lineColorArgb, int lineThickness, double x0, double y0, double x1, double y1)
        {
            DrawCanvasDashStyle pattern;
            if (extras > 0)
            {
                pattern = DrawCanvasDashStyle.Dash;
            }
            else if (batRunCount == 0)
            {
                pattern = DrawCanvasDashStyle.Dot;
            }
            else
            {
                pattern = DrawCanvasDashStyle.Solid;
            }
            canvas.DrawLine(callerContext, x0, y0, x1, y1, lineColorArgb, lineThickness, pattern);
        }

        /// <summary>
        /// Takes a canvas point and returns a hit angle and length through Field's _Deprecated
        /// calculation.
        /// </summary>
        public void GetHitToAngleLength_Deprecated(float fieldedAtX, float fieldedAtY, bool strikerHandIsLeft, out short hitToAngle_deprecated, out byte hitToLength_deprecated)
        {
            _field.GetHitToAngleLength_Deprecated(fieldedAtX, fieldedAtY, strikerHandIsLeft, out hitToAngle_deprecated, out hitToLength_deprecated);
        }

        /// <summary>
        /// Same as the method above, but uses Field's "2" calculation, which matches the
        /// length2/angle2 values that DrawBall and DrawFielder consume.
        /// </summary>
        public void GetHitToAngleLength2(float fieldedAtX, float fieldedAtY, bool strikerHandIsLeft, out short hitToAngle2, out byte hitToLength2)
        {
            _field.GetHitToAngleLength2(fieldedAtX, fieldedAtY, strikerHandIsLeft, out hitToAngle2, out hitToLength2);
        }

        public void ConvertPolarCartesian_Deprecated(byte length, short angle, Laterality strikerHandId, bool strikerAtTop, out double x, out double y)
        {
            _field.ConvertPolarToCartesian_deprecated(length, angle, strikerHandId, strikerAtTop, out x, out y);
        }

        /// <summary>
        /// Unlike DrawBall and DrawFielder, this passes the caller's batting hand through to Field.
        /// </summary>
        public void ConvertPolarCartesian2(byte length, short angle, Laterality strikerHandId, bool strikerAtTop, out double x, out double y)
        {
            _field.ConvertPolarToCartesian2(length, angle, strikerHandId, strikerAtTop, out x, out y);
        }

        public void DrawHighlight(IDrawCanvas canvas, int callerContext, int length, int startAngle, int endAngle, int colorArgb, bool currentStrikerAtTop)
        {
            _field.DrawHighlight(canvas, callerContext, length, startAngle, endAngle, colorArgb, currentStrikerAtTop);
        }

        /// <summary>
        /// Maps a hit length and angle to a zone index through Field; GetZoneCount gives how many
        /// zones the current mapping has.
        /// </summary>
        public int GetZoneFromHitLenAngle(byte hitToLen2, short hitToAngle2)
        {
            return _field.GetZoneFromHitLenAngle(hitToLen2, hitToAngle2);
        }
    }

    /// <summary>
    /// Returns the largest and the summed value of one counter across all zones. Both start at 0,
    /// so an empty array gives 0 and 0, and values 3, 0, 5 give a maximum of 5 and a total of 8. A
    /// type not listed here, None included, counts as 0, whereas ZoneMapValue.Value treats None as
    /// Balls.
    /// </summary>
    sealed class ZoneMapDisplayValueAggregator
    {
        public static void GetAggregateValues(ZoneMapValueType zoneMapValueType, ZoneMapValue[] zoneMapValues, out Int32 maximumValue, out Int32 totalValue)
        {
            maximumValue = 0;
            totalValue = 0;
            foreach (var z in zoneMapValues)
            {
                var val = 0;

                switch (zoneMapValueType)
                {
                    case ZoneMapValueType.Balls: val = z.Balls;
                        break;
                    case ZoneMapValueType.Wickets: val = z.Wickets;
                        break;
                    case ZoneMapValueType.BatScorePlusExtras: val = z.BatRunCount + z.NoBallRunCount + z.WideRunCount + z.ByeRunCount + z.LegByeRunCount + z.PenaltyRunCount;
                        break;
                    case ZoneMapValueType.DotBalls_Batter: val = z.DotBallsBatterCount;
                        break;
                    case ZoneMapValueType.DotBalls_Bowler: val = z.DotBallsBowlerCount;
                        break;
                    case ZoneMapValueType.ScoringShots: val = z.ScoringShotCount;
                        break;
                    case ZoneMapValueType.BatScore: val = z.BatRunCount;
                        break;
                    case ZoneMapValueType.Boundaries: val = z.BoundaryCount;
                        break;
                    case ZoneMapValueType.FalseShots: val = z.FalseShotCount;
                        break;
                }

                maximumValue = Math.Max(maximumValue, val);
                totalValue += val;
            }
        }
    }

    public sealed class ZoneMapValue
    {
        public Int32 Balls, BatRunCount, NoBallRunCount, ByeRunCount, LegByeRunCount, WideRunCount, PenaltyRunCount, DotBallsBatterCount, DotBallsBowlerCount, Wickets, ScoringShotCount, BoundaryCount, FalseShotCount;
        /// <summary>
        /// None returns Balls, and any value not listed returns 0.
        /// </summary>
        public Int32 Value(ZoneMapValueType zoneMapValueType)
        {
            switch (zoneMapValueType)
            {
                case ZoneMapValueType.Balls: return this.Balls;
                case ZoneMapValueType.Wickets: return this.Wickets;
                case ZoneMapValueType.BatScorePlusExtras: return this.BatRunCount + this.NoBallRunCount + this.ByeRunCount + this.LegByeRunCount + this.WideRunCount + this.PenaltyRunCount;
                case ZoneMapValueType.DotBalls_Batter: return this.DotBallsBatterCount;
                case ZoneMapValueType.DotBalls_Bowler: return this.DotBallsBowlerCount;
                case ZoneMapValueType.ScoringShots: return this.ScoringShotCount;
                case ZoneMapValueType.BatScore: return this.BatRunCount;
                case ZoneMapValueType.Boundaries: return this.BoundaryCount;
                case ZoneMapValueType.FalseShots: return this.FalseShotCount;
                case ZoneMapValueType.None: return this.Balls;
                default: return 0;
            }
        }
        /// <summary>
        /// Formats the counter picked by valueType in the requested display style. With
        /// suppressZeroes set, Count and Percentage show an empty string for zero values.
        /// </summary>
        public string ToString(ZoneMapValueType valueType, ZoneMapDisplayOptionId optionId, Int32 total, bool suppressZeroes)
        {
            var value = Value(valueType);
            switch (optionId)
            {
                case ZoneMapDisplayOptionId.Count:
                    {
                        return suppressZeroes && value == 0 ? "" : value.ToString();
                    }
                case ZoneMapDisplayOptionId.Percentage:
                    {
                        // A zero total returns an empty string before any division. Rounding uses
                        // Math.Round's default half-to-even rule, so 1 of 3 shows "33%" and 1 of 8
                        // (12.5) shows "12%".
                        if (total == 0)
                        {
                            return "";
                        }

                        return suppressZeroes && value == 0 ? "" : String.Format("{0}%", Math.Round((double)(100 * value) / total, 0));
                    }
                case ZoneMapDisplayOptionId.StrikeRate:
                    {
                        // The strike rate replaces the chosen value: most types use bat runs, the
                        // dot-ball types use their own dot counts, and BatScorePlusExtras uses
                        // runs including extras. None keeps Value(None), which is Balls.
                        switch (valueType)
                        {
                            case ZoneMapValueType.Balls:
                            case ZoneMapValueType.Wickets:
                            case ZoneMapValueType.ScoringShots:
                            case ZoneMapValueType.BatScore:
                            case ZoneMapValueType.FalseShots:
                            case ZoneMapValueType.Boundaries:
                                value = BatRunCount;
                                break;
                            case ZoneMapValueType.DotBalls_Bowler:
                                value = DotBallsBowlerCount;
                                break;
                            case ZoneMapValueType.DotBalls_Batter:
                                value = DotBallsBatterCount;
                                break;
                            case ZoneMapValueType.BatScorePlusExtras:
                                value = BatRunCount + NoBallRunCount + WideRunCount + ByeRunCount + LegByeRunCount + PenaltyRunCount;
                                break;
                        }
                        // With no balls the rate is empty. Otherwise it is 100 × value / Balls to
                        // one decimal, so 30 runs off 24 balls shows "125.0", and a zero value
                        // shows "0.0" directly.
                        if (Balls == 0)
                        {
                            return "";
                        }

                        return value == 0 ? "0.0" : Math.Round((double)(100 * value) / Balls, 1).ToString("##0.0");
                    }
                default:
                    throw new ArgumentException(string.Format("Unknown ZoneMapValueType={0}", valueType));
            }
        }

        /// <summary>
        /// Each transaction counts as one ball, including wides and no-balls. A wicket counts only
        /// when a batter out id is set and CricketCore says the how-out id means out. A scoring
        /// shot is any ball with bat runs.
        /// </summary>
        public void AddTrxValues(TrxCricket trx)
        {
            this.Balls += 1;

            this.BatRunCount += trx.BatRunCount;
            this.DotBallsBatterCount += trx.IsDotBall_Batter() == true ? 1 : 0;
            this.DotBallsBowlerCount += trx.IsDotBall_Bowler() == true ? 1 : 0;
            this.NoBallRunCount += trx.NoBallRunCount;
            this.ByeRunCount += trx.ByeRunCount;
            this.LegByeRunCount += trx.LegByeRunCount;
            this.WideRunCount += trx.WideRunCount;
            this.PenaltyRunCount += trx.PenaltyRunCount;
            this.Wickets += (trx.BatterOutId > 0 && CricketCore.HowOutIdMeansOut(trx.HowOutId)) ? 1 : 0;
            this.ScoringShotCount += (trx.BatRunCount > 0) ? 1 : 0;
            this.BoundaryCount += (trx.IsBoundary() == true) ? 1 : 0;
            this.FalseShotCount += (trx.IsFalseShot() == true) ? 1 : 0;
        }

        /// <summary>
        /// Sets all thirteen counters back to zero, so one instance can be reused for a new
        /// aggregation.
        /// </summary>
        public void Initialize()
        {
            this.Balls = 0;
            this.BatRunCount = 0;
            this.NoBallRunCount = 0;
            this.ByeRunCount = 0;
            this.LegByeRunCount = 0;
            this.WideRunCount = 0;
            this.PenaltyRunCount = 0;
            this.DotBallsBatterCount = 0;
            this.DotBallsBowlerCount = 0;
            this.Wickets = 0;
            this.ScoringShotCount = 0;
            this.FalseShotCount = 0;
            this.BoundaryCount = 0;
        }

        /// <summary>
        /// Labels for display. None and any unlisted type throw.
        /// </summary>
        public static string GetValueDescription(ZoneMapValueType valueType)
        {
            switch (valueType)
            {
                case ZoneMapValueType.Balls: return "Balls";
                case ZoneMapValueType.BatScorePlusExtras: return "Runs incl extras";
                case ZoneMapValueType.BatScore: return "Runs off bat";
                case ZoneMapValueType.Boundaries: return "Boundaries";
                case ZoneMapValueType.DotBalls_Batter: return "Dot balls (batter)";
                case ZoneMapValueType.DotBalls_Bowler: return "Dot balls (bowler)";
                case ZoneMapValueType.Wickets: return "Wickets";
                case ZoneMapValueType.ScoringShots: return "Scoring Shots";
                case ZoneMapValueType.FalseShots: return "False Shots";
                default: throw new InvalidOperationException("Missing Map Value Type: " + valueType);
            }
        }
    }

    /// <summary>
    /// Default has the same value as AtStriker, so both names parse to 100, and formatting 100 may
    /// print either name.
    /// </summary>
    public enum BeehiveLocationId
    {
        AtStriker = 100,
        AtStumps = 200,
        AtStrikerAsCoded = 300,
        AtStrikerAsImported = 500,
        Default = 100,
        None = 900,
    }

    /// <summary>
    /// Passed to the Field constructor to choose how the wheel is split into zones.
    /// </summary>
    public enum FieldZoneMapping
    {
        Quadrants = 4,
        Semiquadrants = 8,
        Octants = 80,
        Semioctants = 16
    }

    /// <summary>
    /// Default has the same value as Impact.
    /// </summary>
    public enum PitchImpactLocationId
    {
        Impact = 1,
        ImpactAsCoded = 3,
        ImpactAsImported = 5,
        Default = 1,
        None = 9,
    }

    /// <summary>
    /// ZoneMapValue.ToString handles only these three options and throws for anything else.
    /// </summary>
    public enum ZoneMapDisplayOptionId
    {
        Count = 100,
        Percentage = 200,
        StrikeRate = 300
    }

    /// <summary>
    /// None is the enum's default value. Value treats it as Balls, the aggregator as 0, and
    /// GetValueDescription throws for it.
    /// </summary>
    public enum ZoneMapValueType
    {
        None = 0,
        Balls = 1,
        Wickets = 2,
        BatScorePlusExtras = 3,
        ScoringShots = 4,
        BatScore = 5,
        FalseShots = 6,
        DotBalls_Batter = 7,
        DotBalls_Bowler = 8,
        Boundaries = 9,
    }
}

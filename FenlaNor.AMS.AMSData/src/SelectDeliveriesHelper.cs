/*
 * Builds the option lists used for delivery selection: cricket events filtered by type, and fixed
 * lists of runs, extras, dismissal types, bowling styles and batting hands, each pairing a display
 * text with an integer id. GetEvents picks either an id whitelist (Striker, Bowler) or a
 * description map (Injury), then copies each matching source event into a new CricketEvent. The
 * style and hand lists take their texts from BowlerStyleToString and LateralityToHandsString, so
 * those switches must keep covering every value the lists pass in.
 */
using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class SelectDeliveriesHelper
    {
        public static IList<CricketEvent> GetEvents(EventCricketType eventType,
            Dictionary<EventCricketType, IList<EventCricket>> eventTypeToEvents)
        {
            // A type missing from the dictionary yields an empty result rather than an exception.
            if (!eventTypeToEvents.TryGetValue(eventType, out var events))
            {
                events = new EventCricket[0];
            }

            // Both stay null for types without a case below: a null eventIds means no filtering,
            // and a null eventIdToDescription leaves descriptions unchanged.
            HashSet<int> eventIds = null;
            Dictionary<int, string> eventIdToDescription = null;

            switch (eventType)
            {
                case EventCricketType.Striker:
                    // Only Striker events whose EventId is in this set are kept; 72 and 73 are in
                    // the Bowler set too, so such events appear in both lists.
                    eventIds = new HashSet<int>
                    {
                        10,
                        12,
                        13,
                        17,
                        18,
                        14,
                        30,
                        50,
                        72,
                        73,
                        75
                    };
                    break;

                case EventCricketType.Bowler:
                    eventIds = new HashSet<int>
                    {
                        60,
                        73,
                        61,
                        62,
                        72,
                        74
                    };
                    break;

                case EventCricketType.Injury:
                    // Injury events are not filtered; those whose id is in this map get their
                    // description replaced with a role-and-body-part text.
                    eventIdToDescription = new Dictionary<int, string>
                    {
                        {(int) InjuryEventId.StrikerHead, "Striker: Head"},
                        {(int) InjuryEventId.StrikerOther, "Striker: Other"},
                        {(int) InjuryEventId.NonStrikerHead, "Non-Striker: Head"},
                        {(int) InjuryEventId.NonStrikerOther, "Non-Striker: Other"},
                        {(int) InjuryEventId.FielderHead, "Fielder: Head"},
                        {(int) InjuryEventId.FielderOther, "Fielder: Other"},
                        {(int) InjuryEventId.BowlerHead, "Bowler: Head"},
                        {(int) InjuryEventId.BowlerOther, "Bowler: Other"},
                        {(int) InjuryEventId.KeeperHead, "Keeper: Head"},
                        {(int) InjuryEventId.KeeperOther, "Keeper: Other"},
                        {(int) InjuryEventId.UmpireHead, "Umpire: Head"},
                        {(int) InjuryEventId.UmpireOther, "Umpire: Other"}
                    };
                    break;
            }

            var events2 = new List<CricketEvent>();

            foreach (var ev in events)
            {
                // Example: for Striker, an event with EventId 60 is skipped, while one with
                // EventId 10 is kept.
                if (eventIds != null && !eventIds.Contains(ev.EventId))
                {
                    continue;
                }

                if (eventIdToDescription != null && eventIdToDescription.TryGetValue(ev.EventId, out var description))
                {
                    // This writes onto the source event held in the caller's dictionary, so the
                    // new text stays there after the call, not just in the returned CricketEvent.
                    ev.Description = description;
                }

                // Only the id and the (possibly replaced) description are carried into the result.
                var cricketEvent = new CricketEvent
                {
                    CricketEventId = ev.EventId,
                    Description = ev.Description
                };

                events2.Add(cricketEvent);
            }

            return events2;
        }

        public static Run[] GetRunsListItems()
        {
            // The first two entries carry literal ids 1 and 2 rather than CricketRunId values; the
            // single-run entry follows them.
            var ans = new List<Run>
            {
                new Run("To WK", 1),
                new Run("0 to field", 2),
                new Run("1 run", (int) CricketRunId.Runs1)
            };

            foreach (var enm in new[]
            {
                CricketRunId.Runs2,
                CricketRunId.Runs3,
                CricketRunId.Runs4,
                CricketRunId.Runs5,
                CricketRunId.Runs6
            })
            {
                // The label shows the integer that CricketCore.ConvertRunValueToInt returns for
                // the enum, while the id is the enum's own integer value; the two need not be
                // equal.
                ans.Add(new Run(string.Format("{0} runs", CricketCore.ConvertRunValueToInt(enm)), (int) enm));
            }

            // The open-ended entry goes last, after the 2 to 6 run entries.
            ans.Add(new Run(">6 runs", (int) CricketRunId.Runs7Plus));

            return ans.ToArray();
        }

        public static Extra[] GetExtraListItems()
        {
            // Ids are CricketExtraId values, so a selected id can be cast back to that enum, which
            // is the type TacticalVideoParams.Extras holds.
            return new[]
            {
                new Extra("No balls", (int) CricketExtraId.NoBalls),
                new Extra("Wides", (int) CricketExtraId.Wides),
                new Extra("Leg byes", (int) CricketExtraId.LegByes),
                new Extra("Byes", (int) CricketExtraId.Byes),
                new Extra("Penalties", (int) CricketExtraId.PenaltyRuns)

            };
        }

        public static HowOut[] GetHowOutListItems()
        {
            // Apart from the first entry with literal id 1, every id is a
            // CricketPlaylistSqlHowOutId value, the enum behind TacticalVideoParams.HowOutCodes.
            return new[]
            {
                new HowOut("All Outs", 1),
                new HowOut("Caught", (int) CricketPlaylistSqlHowOutId.Caught),
                new HowOut("Caught & Bowled", (int) CricketPlaylistSqlHowOutId.CaughtAndBowled),
                new HowOut("Bowled", (int) CricketPlaylistSqlHowOutId.Bowled),
                new HowOut("LBW", (int) CricketPlaylistSqlHowOutId.Lbw),
                new HowOut("Stumped", (int) CricketPlaylistSqlHowOutId.Stumped),
                new HowOut("Hit Wicket", (int) CricketPlaylistSqlHowOutId.HitWicket),
                new HowOut("Run out", (int) CricketPlaylistSqlHowOutId.RunOut),
                new HowOut("Handled ball",(int) CricketPlaylistSqlHowOutId.HandledBall),
                new HowOut("Hit ball twice",(int) CricketPlaylistSqlHowOutId.HitBallTwice),
                new HowOut("Retired hurt",(int) CricketPlaylistSqlHowOutId.RetiredHurt),
                new HowOut("Retired",(int) CricketPlaylistSqlHowOutId.Retired),
                new HowOut("Timed out",(int) CricketPlaylistSqlHowOutId.TimedOut),
                new HowOut("Obstructed field",(int) CricketPlaylistSqlHowOutId.ObstructedField)
            };
        }

        public static string BowlerStyleToString(BowlingStyle bowlingStyle)
        {
            // Any BowlingStyle value not listed below reaches default and throws
            // ArgumentOutOfRangeException.
            switch (bowlingStyle)
            {
                case BowlingStyle.AllCombined:
                    return "All";
                case BowlingStyle.Fast:
                    return "Fast";
                case BowlingStyle.FastMedium:
                    return "Fast Medium";
                case BowlingStyle.Medium:
                    return "Medium";
                case BowlingStyle.OrthodoxSpin:
                    return "Orthodox Spin";
                case BowlingStyle.WristSpin:
                    return "Wrist Spin";
                case BowlingStyle.Unknown:
                    return "Unknown";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown bowling style");
            }
        }

        /// <summary>
        /// Only four styles are offered; FastMedium, AllCombined and Unknown have texts in
        /// BowlerStyleToString but are left out here.
        /// </summary>
        public static BowlerStyle[] GetBowlerStyleListItems()
        {
            return new[]
            {
                new BowlerStyle(BowlerStyleToString(BowlingStyle.Fast), (int) BowlingStyle.Fast),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.Medium), (int) BowlingStyle.Medium),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.OrthodoxSpin), (int) BowlingStyle.OrthodoxSpin),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.WristSpin), (int) BowlingStyle.WristSpin)
            };
        }

        public static string LateralityToHandsString(Laterality laterality)
        {
            // AllCombined reads as "Both Hands"; any value outside the four cases throws
            // ArgumentOutOfRangeException.
            switch (laterality)
            {
                case Laterality.AllCombined:
                    return "Both Hands";
                case Laterality.Right:
                    return "Right";
                case Laterality.Left:
                    return "Left";
                case Laterality.Unknown:
                    return "Unknown";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown laterality");
            }
        }

        public static LateralityHand[] GetLateralityHandListItems()
        {
            // Left comes before Right, and the combined and unknown values are not offered as
            // choices.
            return new[]
            {
                new LateralityHand(LateralityToHandsString(Laterality.Left), (int) Laterality.Left),
                new LateralityHand(LateralityToHandsString(Laterality.Right), (int) Laterality.Right)
            };
        }
    }
}

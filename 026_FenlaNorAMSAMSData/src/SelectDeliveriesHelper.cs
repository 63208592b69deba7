using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class SelectDeliveriesHelper
    {
        /// <summary>
        /// Builds the selectable events for one event type. A type missing from the map yields an
        /// empty list, not an error.
        /// </summary>
        public static IList<CricketEvent> GetEvents(EventCricketType eventType,
            Dictionary<EventCricketType, IList<EventCricket>> eventTypeToEvents)
        {
            if (!eventTypeToEvents.TryGetValue(eventType, out var events))
            {
                events = new EventCricket[0];
            }

            // A null set means no filtering: every event of the type is kept. A null map means
            // descriptions are left as stored.
            HashSet<int> eventIds = null;
            Dictionary<int, string> eventIdToDescription = null;

            switch (eventType)
            {
                // Only these event ids are offered for ATTACK. Ids of that type not listed here
                // are dropped.
                case EventCricketType.ATTACK:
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

                // Ids 72 and 73 also appear in the ATTACK set, so the two filters overlap.
                case EventCricketType.DISCIPLINE:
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

                // MEDIA keeps every event but replaces the description of the listed injury events
                // with a role and body-part label.
                case EventCricketType.MEDIA:
                    eventIdToDescription = new Dictionary<int, string>
                    {
                        {(int) CricketPlayerEvent.STRIKER_INJURY_EVENTS_HED, "Striker: Head"},
                        {(int) CricketPlayerEvent.STRIKER_INJURY_EVENTS_OTHER, "Striker: Other"},
                        {(int) CricketPlayerEvent.NON_STRIKER_INJURY_EVENTS_HED, "Non-Striker: Head"},
                        {(int) CricketPlayerEvent.NON_STRIKER_INJURY_EVENTS_OTHER, "Non-Striker: Other"},
                        {(int) CricketPlayerEvent.FIELDER_INJURY_EVENTS_HED, "Fielder: Head"},
                        {(int) CricketPlayerEvent.FIELDER_INJURY_EVENTS_OTHER, "Fielder: Other"},
                        {(int) CricketPlayerEvent.BOWLER_INJURY_EVENTS_HED, "Bowler: Head"},
                        {(int) CricketPlayerEvent.BOWLER_INJURY_EVENTS_OTHER, "Bowler: Other"},
                        {(int) CricketPlayerEvent.KEEPER_INJURY_EVENTS_HED, "Keeper: Head"},
                        {(int) CricketPlayerEvent.KEEPER_INJURY_EVENTS_OTHER, "Keeper: Other"},
                        {(int) CricketPlayerEvent.UMPIRE_EVENTS_HED, "Umpire: Head"},
                        {(int) CricketPlayerEvent.UMPIRE_EVENTS_OTHER, "Umpire: Other"}
                    };
                    break;
            }

            var events2 = new List<CricketEvent>();

            foreach (var ev in events)
            {
                if (eventIds != null && !eventIds.Contains(ev.EventId))
                {
                    continue;
                }

                // This writes into the shared EventCricket instance, so the relabelled description
                // persists in the caller's dictionary, not only in the returned item.
                if (eventIdToDescription != null && eventIdToDescription.TryGetValue(ev.EventId, out var description))
                {
                    ev.Description = description;
                }

                var cricketEvent = new CricketEvent
                {
                    CricketEventId = ev.EventId,
                    Description = ev.Description
                };

                events2.Add(cricketEvent);
            }

            return events2;
        }

        /// <summary>
        /// Run filter items in display order. The first two use literal ids 1 and 2 rather than
        /// CricketRunId values, so they must stay distinct from the enum ids that follow.
        /// </summary>
        public static Run[] GetRunsListItems()
        {
            var ans = new List<Run>
            {
                new Run("To WK", 1),
                new Run("0 to field", 2),
                new Run("1 run", (int) CricketRunId.ONE)
            };

            foreach (var enm in new[]
            {
                CricketRunId.TWO,
                CricketRunId.THREE,
                CricketRunId.FOUR,
                CricketRunId.FIVE,
                CricketRunId.SIX
            })
            {
                // The label takes its number from CricketCore.ConvertRunValueToInt, and the id is
                // the enum value, so label and id can differ.
                ans.Add(new Run(string.Format("{0} runs", CricketCore.ConvertRunValueToInt(enm)), (int) enm));
            }

            ans.Add(new Run(">6 runs", (int) CricketRunId.MORE_THAN_6));

            return ans.ToArray();
        }

        public static Extra[] GetExtraListItems()
        {
            return new[]
            {
                new Extra("No balls", (int) CricketExtraId.NO_BALLS),
                new Extra("Wides", (int) CricketExtraId.WIDES),
                new Extra("Leg byes", (int) CricketExtraId.LEG_BYES),
                new Extra("Byes", (int) CricketExtraId.BYES),
                new Extra("Penalties", (int) CricketExtraId.PENALTIES)

            };
        }

        /// <summary>
        /// "All Outs" uses the literal id 1 as a catch-all entry. Any CricketPlaylistSqlHowOutId
        /// member equal to 1 would clash with it.
        /// </summary>
        public static HowOut[] GetHowOutListItems()
        {
            return new[]
            {
                new HowOut("All Outs", 1),
                new HowOut("Caught", (int) CricketPlaylistSqlHowOutId.CAUGHT),
                new HowOut("Caught & Bowled", (int) CricketPlaylistSqlHowOutId.CAUGHT_AND_BOWLED),
                new HowOut("Bowled", (int) CricketPlaylistSqlHowOutId.BOWLED),
                new HowOut("LBW", (int) CricketPlaylistSqlHowOutId.LEG_BEFORE_WICKET),
                new HowOut("Stumped", (int) CricketPlaylistSqlHowOutId.STUMPED),
                new HowOut("Hit Wicket", (int) CricketPlaylistSqlHowOutId.HIT_WICKET),
                new HowOut("Run out", (int) CricketPlaylistSqlHowOutId.RUNOUT),
                new HowOut("Handled ball",(int) CricketPlaylistSqlHowOutId.HANDLED_THE_BALL),
                new HowOut("Hit ball twice",(int) CricketPlaylistSqlHowOutId.HIT_THE_BALL_TWICE),
                new HowOut("Retired hurt",(int) CricketPlaylistSqlHowOutId.RETIRED_HURT),
                new HowOut("Retired",(int) CricketPlaylistSqlHowOutId.RETIRED),
                new HowOut("Timed out",(int) CricketPlaylistSqlHowOutId.TIMED_OUT),
                new HowOut("Obstructed field",(int) CricketPlaylistSqlHowOutId.OBSTRUCTED_THE_FIELD)
            };
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any BowlingStyle not listed, so new enum members
        /// need a case here.
        /// </summary>
        public static string BowlerStyleToString(BowlingStyle bowlingStyle)
        {
            switch (bowlingStyle)
            {
                case BowlingStyle.ALL:
                    return "All";
                case BowlingStyle.FAST_BOWLING:
                    return "Fast";
                case BowlingStyle.FAST_MEDIUM:
                    return "Fast Medium";
                case BowlingStyle.MEDIUM:
                    return "Medium";
                case BowlingStyle.ORTHODOX_SPIN:
                    return "Orthodox Spin";
                case BowlingStyle.WRIST_SPIN:
                    return "Wrist Spin";
                case BowlingStyle.UNKNOWN:
                    return "Unknown";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown bowling style");
            }
        }

        /// <summary>
        /// Only four styles are offered. FAST_MEDIUM, ALL and UNKNOWN have labels but are not
        /// selectable.
        /// </summary>
        public static BowlerStyle[] GetBowlerStyleListItems()
        {
            return new[]
            {
                new BowlerStyle(BowlerStyleToString(BowlingStyle.FAST_BOWLING), (int) BowlingStyle.FAST_BOWLING),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.MEDIUM), (int) BowlingStyle.MEDIUM),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.ORTHODOX_SPIN), (int) BowlingStyle.ORTHODOX_SPIN),
                new BowlerStyle(BowlerStyleToString(BowlingStyle.WRIST_SPIN), (int) BowlingStyle.WRIST_SPIN)
            };
        }

        /// <summary>
        /// ALL maps to "Both Hands", and any other value throws.
        /// </summary>
        public static string LateralityToHandsString(Laterality laterality)
        {
            switch (laterality)
            {
                case Laterality.ALL:
                    return "Both Hands";
                case Laterality.RIGHT:
                    return "Right";
                case Laterality.LEFT:
                    return "Left";
                case Laterality.UNKNOWN:
                    return "Unknown";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown laterality");
            }
        }

        /// <summary>
        /// Offers only Left and Right. ALL and UNKNOWN are not list items.
        /// </summary>
        public static LateralityHand[] GetLateralityHandListItems()
        {
            return new[]
            {
                new LateralityHand(LateralityToHandsString(Laterality.LEFT), (int) Laterality.LEFT),
                new LateralityHand(LateralityToHandsString(Laterality.RIGHT), (int) Laterality.RIGHT)
            };
        }
    }
}

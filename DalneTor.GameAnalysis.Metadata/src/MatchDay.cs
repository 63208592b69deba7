/*
 * Describes one day of a match: its UTC start and end times and a UTC offset in minutes, from
 * which the local start and end times are computed on each read.
 */
using System;

using DalneTor.Utilities;
using System.Xml.Serialization;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class MatchDay
    {
        public int MatchId { get; set; }

        public NoteTypeKnownId NoteTypeId
        {
            // Fixed for every instance, and MatchDayOrm writes it into each note key.
            get { return NoteTypeKnownId.MatchDatesByDay; }
        }
        public int DayNumber { get; set; }

        public int UtcOffsetMinutes { get; set; }
        public DateTime DateTimeStartUtc { get; set; }
        public DateTime DateTimeEndUtc { get; set; }

        public DateTime DateTimeStartLocal
        {
            get
            {
                // For example, an offset of 120 turns a 10:00 UTC start into 12:00 local, and an
                // offset of -90 moves it 1.5 hours earlier.
                return DateTimeStartUtc.AddMinutes(UtcOffsetMinutes);
            }
        }
        public DateTime DateTimeEndLocal
        {
            get
            {
                return DateTimeEndUtc.AddMinutes(UtcOffsetMinutes);
            }
        }
    }
}

using System;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Database implementation of an abstract notation of a break during a match.
	/// </summary>
	public sealed class MatchBreak
	{
		public int MatchId { get; set; }
		/// <summary>
		/// This is fixed for the type and has no setter, so every MatchBreak reports itself as a
		/// match-break note.
		/// </summary>
		public NoteTypeKnownId NoteTypeId { get { return NoteTypeKnownId.MatchBreak; } }

		/// <summary>
		/// Note id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Event id for the beginning of the break.
		/// (This is where the "time" and "side" for the match-break is determined)
		/// </summary>
		public MatchEventId MatchEventStartId { get; set; }

		/// <summary>
		/// Event id for the end of the break.
		/// (If null, then equals to MatchEventStartId)
		/// (Actual length of break is determined from end time to start time)
		/// </summary>
		public MatchEventId MatchEventEndId { get; set; }

		/// <summary>
		/// UTC offset for this match in minutes.
		/// </summary>
		public int UtcOffsetMinutes { get; set; }

		/// <summary>
		/// Date+time, in UTC, when break begins.
		/// </summary>
		public DateTime DateTimeStartUtc { get; set; }

		/// <summary>
		/// [Computed from DateTimeStartUtc and UtcOffsetMinutes]
		/// Date+time, in local time, when break begins.
		/// </summary>
		public DateTime DateTimeStartLocal { get { return DateTimeStartUtc.AddMinutes(UtcOffsetMinutes); } }

		/// <summary>
		/// Date+time, in UTC, when break ends.
		/// </summary>
		public DateTime DateTimeEndUtc { get; set; }

		/// <summary>
		/// [Computed from DateTimeEndUtc and UtcOffsetMinutes]
		/// Date+time, in local time, when break ends.
		/// </summary>
		public DateTime DateTimeEndLocal { get { return DateTimeEndUtc.AddMinutes(UtcOffsetMinutes); } }
	}
}

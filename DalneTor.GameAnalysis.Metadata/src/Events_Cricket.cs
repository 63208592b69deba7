/*
 * Groups cricket event definitions by event type, sorts each group by SortOrder, and records for
 * each event the position of its database field among the TRX cricket metadata fields. The
 * constructor does all of this once through Load. After that, every lookup is a plain read from
 * two parallel jagged arrays, indexed first by the type's integer value and then by the event's
 * position in its sorted group.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class Events_Cricket
	{
		private const int EventCricketTypeMax = 8;
		private const int TrxFieldCount = 205;
		private const string NotSupportedDBFieldName = "-";

		/// <summary>
		/// Only the Fielder type counts as per-fielder; every other value, including undefined
		/// ones, returns false.
		/// </summary>
		public static bool EventTypeIsPerFielder(EventCricketType value)
		{
			switch (value)
			{
				case EventCricketType.Fielder:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Only Match events have masks, and each is a single bit, from bit 19 (524288) to bit 24
		/// (16777216). Any other type or id throws.
		/// </summary>
		public static int GetEventMask(EventCricketType eventType, int eventId)
		{
			switch (eventType)
			{
				case EventCricketType.Match:
					switch (eventId)
					{
						case 710: return 2097152;
						case 711: return 4194304;
						case 700: return 524288;
						case 701: return 1048576;
						case 712: return 8388608;
						case 713: return 16777216;
						default: throw new ArgumentOutOfRangeException(string.Format("EventType = {0} not supported", eventType));
					}

				default:
					throw new ArgumentOutOfRangeException(string.Format("EventType = {0} not supported", eventType));
			}
		}

		/// <summary>
		/// Holds one sorted array per event type, indexed by the type's integer value; a type with
		/// no events holds an empty array rather than null.
		/// </summary>
		private readonly EventCricket[][] _events = new EventCricket[EventCricketTypeMax][];
		/// <summary>
		/// Runs parallel to _events: entry [t][i] is the metadata field position for _events[t][i],
		/// or -1 when that event has none.
		/// </summary>
		private readonly int[][] _eventTrxFieldIndexes = new int[EventCricketTypeMax][];

		public Events_Cricket(IEnumerable<EventCricket> allEvents)
		{
			Load(allEvents);
		}
		
		public int CountByType(EventCricketType eventType)
		{
			return _events[(int)eventType].Length;
		}

		/// <summary>
		/// Returns the stored array itself, so any change a caller makes to it is seen by every
		/// later lookup.
		/// </summary>
		public EventCricket[] EventsByType(EventCricketType eventType)
		{
			return _events[(int)eventType];
		}

		public EventCricket EventByIndex(EventCricketType eventType, int index)
		{
			return _events[(int)eventType][index];
		}

		public EventCricket EventById(EventCricketType eventType, int id)
		{
			var index = FindIndex(eventType, id);
			if (index < 0) throw new InvalidOperationException("Event id not found = " + eventType.ToString() + "/" + id.ToString());
			return EventByIndex(eventType, index);
		}

		public int EventTrxFieldIndexByIndex(EventCricketType eventType, int index)
		{
			return _eventTrxFieldIndexes[(int)eventType][index];
		}

		/// <summary>
		/// Scans linearly in SortOrder order; with duplicate ids the first one wins, and -1 means
		/// no match.
		/// </summary>
		public int FindIndex(EventCricketType eventType, int id)
		{
			var events = _events[(int)eventType];
			for (var index = 0; index < events.Length; ++index)
			{
				if (id == events[index].EventId) return index;
			}

			return -1;
		}

        private void Load(IEnumerable<EventCricket> allEvents)
		{
			for (var index = 0; index < EventCricketTypeMax; ++index)
			{
				_events[index] = new EventCricket[0];
			}

			LoadEventsFromList(allEvents);

			// Runs after LoadEventsFromList because each index array is sized from the final,
			// sorted event arrays.
			for (var index0 = 0; index0 < EventCricketTypeMax; ++index0)
			{
				var events = _events[index0];
				_eventTrxFieldIndexes[index0] = new int[events.Length];
				for (var index1 = 0; index1 < events.Length; ++index1)
				{
					_eventTrxFieldIndexes[index0][index1] = FindTrxFieldIndex(events[index1].DBFieldName);
				}
			}
		}

		private static int FindTrxFieldIndex(string dbFieldName)
		{
			const int trxFieldMax = TrxFieldCount;
			// The '-' marker skips the scan, and both it and a name matching none of the first 205
			// fields give -1. Names compare ordinally ignoring case, so a name that differs from a
			// field name only in letter case still matches.
			if (dbFieldName != NotSupportedDBFieldName)
			{
				var invariantFields = TrxCricketMetadata.Invariant.Fields;

				for (var trxIndex = 0; trxIndex < trxFieldMax; ++trxIndex)
				{
					if (string.Equals(dbFieldName, invariantFields[trxIndex].Name, StringComparison.OrdinalIgnoreCase)) return trxIndex;
				}
			}

			return -1;
		}

        private void LoadEventsFromList(IEnumerable<EventCricket> allEvents)
        {
            List<EventCricket>[] eventLists = new List<EventCricket>[EventCricketTypeMax];
            for (var i = 0; i < EventCricketTypeMax; i++)
            {
                eventLists[i] = new List<EventCricket>();
            }

            foreach (var evt in allEvents)
            {
                var eventTypeIndex = (int)evt.EventType;
                // Events whose type falls outside 0..7 are dropped instead of causing an
                // exception.
                if (eventTypeIndex >= 0 && eventTypeIndex < EventCricketTypeMax)
                {
                    eventLists[eventTypeIndex].Add(evt);
                }
            }
            for (var i = 0; i < EventCricketTypeMax; i++)
            {
                eventLists[i].Sort((event1, event2) => event1.SortOrder - event2.SortOrder);
                _events[i] = eventLists[i].ToArray(); 
            }
        }
	}
}

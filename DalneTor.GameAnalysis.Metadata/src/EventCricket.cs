using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// EventCricket record type (proxy to untyped RecordData): one event definition, keyed by
    /// event type and event id.
    /// </summary>
    public sealed class EventCricket
    {
        private readonly RecordData _data;

        /// <summary>
        /// Initializes new instance (with no record data reference) that should be added to ORM.
        /// </summary>
        public EventCricket()
        {
            _data = new RecordData(EventCricketMetadata.Invariant);
        }

        /// <summary>
        /// Initializes new instance with exising record data reference for use in a query.
        /// </summary>
        public EventCricket(RecordData data)
        {
            Utilities.ValidateRecordData(data, EventCricketMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Creates new instance with exising record data reference for use in a query.
        /// </summary>
        public static EventCricket Create(RecordData data)
        {
            return new EventCricket(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Makes a clone of this instance (also with a cloned record data reference).
        /// </summary>
        public EventCricket Clone()
        {
            return Create(_data.Clone());
        }

        public EventCricketType EventType
        {
            get { return EventTypeFromString(_data.GetString((int)EventCricketFieldIndex.fldEventType)); }
            set { _data.SetString((int)EventCricketFieldIndex.fldEventType, EventTypeToString(value)); }
        }

        public int EventId
        {
            get { return _data.GetInt32((int)EventCricketFieldIndex.fldEventId); }
            set { _data.SetInt32((int)EventCricketFieldIndex.fldEventId, value); }
        }

        public string Description
        {
            get { return _data.GetString((int)EventCricketFieldIndex.fldDescription); }
            set { _data.SetString((int)EventCricketFieldIndex.fldDescription, value); }
        }

        public string Abbreviation
        {
            get { return _data.GetString((int)EventCricketFieldIndex.fldAbbreviation); }
            set { _data.SetString((int)EventCricketFieldIndex.fldAbbreviation, value); }
        }

        /// <summary>
        /// Name of the ball-record (tblTrxCricket) field that holds this event; "-" for none.
        /// </summary>
        public string DBFieldName
        {
            get { return _data.GetString((int)EventCricketFieldIndex.fldDBFieldName); }
            set { _data.SetString((int)EventCricketFieldIndex.fldDBFieldName, value); }
        }

        /// <summary>
        /// Bit of the event within DBFieldName; 0 when that field is a plain boolean.
        /// </summary>
        public int DBFieldInt32Mask
        {
            get { return _data.GetInt32((int)EventCricketFieldIndex.fldDBFieldInt32Mask); }
            set { _data.SetInt32((int)EventCricketFieldIndex.fldDBFieldInt32Mask, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32((int)EventCricketFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)EventCricketFieldIndex.fldSortOrder, value); }
        }

        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)EventCricketFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)EventCricketFieldIndex.fldActiveFlag, value); }
        }

        public EventCricketFlags Flags
        {
            get { return (EventCricketFlags)_data.GetInt32((int)EventCricketFieldIndex.fldFlags); }
            set { _data.SetInt32((int)EventCricketFieldIndex.fldFlags, (int)value); }
        }

        /// <summary>
        /// The stored one-character code of an event type: the first letter of its name, and a
        /// blank for None. Values other than those listed throw ArgumentOutOfRangeException.
        /// </summary>
        public static string EventTypeToString(EventCricketType value)
        {
            switch (value)
            {
                case EventCricketType.None: return " ";
                case EventCricketType.Match: return "M";
                case EventCricketType.Bowler: return "B";
                case EventCricketType.Striker: return "S";
                case EventCricketType.Fielder: return "F";
                case EventCricketType.Out: return "O";
                case EventCricketType.Keeper: return "K";
                case EventCricketType.Throw: return "T";
                case EventCricketType.Injury: return "I";
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected event type = " + value.ToString()));
            }
        }

        /// <summary>
        /// Reverse of EventTypeToString; a blank or empty code is None, an unknown code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static EventCricketType EventTypeFromString(string value)
        {
            switch ((value ?? string.Empty).Trim())
            {
                case "": return EventCricketType.None;
                case "M": return EventCricketType.Match;
                case "B": return EventCricketType.Bowler;
                case "S": return EventCricketType.Striker;
                case "F": return EventCricketType.Fielder;
                case "O": return EventCricketType.Out;
                case "K": return EventCricketType.Keeper;
                case "T": return EventCricketType.Throw;
                case "I": return EventCricketType.Injury;
                default: throw (new ArgumentOutOfRangeException("value", "Unexpected event type = " + value));
            }
        }
    }
}

/*
 * Holds event-reference XML and parses it only when first needed. It then keeps every stat level
 * it resolves, keyed by id, so each id is resolved once per instance. Both public methods call
 * ParseEventRef first, so either may be called first.
 */
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData
{
    public sealed class EventRefLevelCache
    {
        private readonly string _callType;
        private readonly CallLevel _callLevelMask;
        private readonly IGADataAccess _dataAccess;
        private string _eventRefXml;
        private EventRefXml _eventRef;
        /// <summary>
        /// Holds every result returned by EventRefHelper, whatever its value, so a later request
        /// for the same id never goes back to the helper.
        /// </summary>
        private Dictionary<int, IEventRefLevel> _levels = new Dictionary<int, IEventRefLevel>();

        public EventRefLevelCache(ProductNumber productNumber, string callType, CallLevel callLevelMask, IGADataAccess dataAccess, string eventRefXml)
        {
            _callType = callType;
            _callLevelMask = callLevelMask;
            _dataAccess = dataAccess;
            _eventRefXml = eventRefXml;
        }

        public IEventRefLevel GetEventRefLevel(int statLevelId, bool mustBeFound)
        {
            this.ParseEventRef();
            IEventRefLevel eventRefLevel;
            // A hit returns the stored level. On the first request the mustBeFound value of that
            // call decides the result, and later calls with a different flag still get the stored
            // one.
            if (!_levels.TryGetValue(statLevelId, out eventRefLevel))
            {
                eventRefLevel = EventRefHelper.GetEventRefLevel(_dataAccess, statLevelId, _eventRef, mustBeFound);
                _levels.Add(statLevelId, eventRefLevel);
            }
            return eventRefLevel;
        }

        public Dictionary<string, string> GetStatTypeCodeToDescriptionTemplate()
        {
            this.ParseEventRef();
            return _eventRef.GetStatTypeCodeToDescriptionTemplate();
        }

        /// <summary>
        /// Parsing happens only while _eventRef is null. The XML string is cleared afterwards, so
        /// it is kept no longer than needed once parsed.
        /// </summary>
        private void ParseEventRef()
        {
            if (_eventRef == null)
                _eventRef = EventRefHelper.LoadEventRef(_callType, _callLevelMask, _eventRefXml, null);
            _eventRefXml = null;
        }
    }
}

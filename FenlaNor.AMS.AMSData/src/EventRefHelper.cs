/*
 * Turns event-reference XML into an EventRefXml and resolves stat levels by id. Ids 96 to 99 get
 * an EventRefLevel_StatType built from the stat types that the data access returns for that id.
 * Any other id is looked up in the parsed XML.
 */
using System.Collections.Generic;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using System.Xml;
using System.IO;
using FenlaNor.AMS.AMSData;

namespace FenlaNor.AMS.AMSData
{
    public static class EventRefHelper
    {
        private static void LoadStatTypes(EventRefKnownStatLevelId statLevelId, IGADataAccess dataAccess, out string[] statTypeCodes, out string[] statTypeDescriptions)
        {
            // When dataAccess is null an empty list is used, so both output arrays come back empty
            // rather than null. Only the code and description fields are requested.
            IList<StatType> statTypeList = dataAccess == null ? (IList<StatType>)new StatType[0] : dataAccess.GetStatTypes(new StatTypeFieldIndex[2]
            {
                StatTypeFieldIndex.fldStatType,
                StatTypeFieldIndex.fldDescription
            }, statLevelId);
            // The two arrays are parallel: the same index holds one stat type's code and its
            // description.
            statTypeCodes = new string[statTypeList.Count];
            statTypeDescriptions = new string[statTypeList.Count];
            for (int index = 0; index < statTypeList.Count; ++index)
            {
                StatType statType = statTypeList[index];
                statTypeCodes[index] = statType.Code;
                statTypeDescriptions[index] = statType.Description;
            }
        }

        /// <summary>
        /// The string and XML readers are both disposed before the parsed object is returned. The
        /// call level mask and platform list are passed straight to LoadFromXml.
        /// </summary>
        public static EventRefXml LoadEventRef(string callType, CallLevel callLevelMask, string eventRefXml, IList<EventRefPlatform> platforms)
        {
            EventRefXml eventRefXml1 = new EventRefXml(callType);
            using (StringReader input = new StringReader(eventRefXml))
            {
                using (XmlReader reader = XmlReader.Create(input))
                    eventRefXml1.LoadFromXml(reader, callLevelMask, platforms, false);
            }
            return eventRefXml1;
        }

        public static IEventRefLevel GetEventRefLevel(IGADataAccess dataAccess, int statLevelId, EventRefXml eventRef, bool mustBeFound)
        {
            switch (statLevelId)
            {
                // These four ids are served from the stat-type table, not from eventRef, so
                // eventRef is not read on this path.
                case 96:
                case 97:
                case 98:
                case 99:
                    string[] statTypeCodes;
                    string[] statTypeDescriptions;
                    LoadStatTypes((EventRefKnownStatLevelId)statLevelId, dataAccess, out statTypeCodes, out statTypeDescriptions);
                    return new EventRefLevel_StatType(statLevelId, statTypeCodes, statTypeDescriptions);
                default:
                    // Any other id goes to the parsed XML, and mustBeFound is passed through
                    // unchanged.
                    return eventRef.FindStatLevel(statLevelId, mustBeFound);
            }
        }
    }
}

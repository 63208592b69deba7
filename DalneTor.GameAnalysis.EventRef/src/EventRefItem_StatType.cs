/*
 * Represents one stat type code as a selectable event reference item. Its key is the code itself,
 * its display text is supplied at construction, and its colours and bold flag are fixed values. It
 * can be turned into an EventRefNode that holds only its own code.
 */
namespace DalneTor.GameAnalysis.EventRef
{
    using System.Collections.Generic;

    using DalneTor.Metadata;

    internal sealed class EventRefItem_StatType : IEventRefItem
    {
        private readonly string _statType;
        private readonly string _text;

        public EventRefItem_StatType(string statType, string text)
        {
            _statType = statType;
            _text = text;
        }

        public string Key { get { return _statType; } }

        public string Text { get { return _text; } }

        public int ForeColorArgb { get { return 0x000000C0; } }

        public int BackColorArgb { get { return 0x00FFFFFF; } }

        public bool FontBold { get { return false; } }

        public bool CheckRequirements(EventRefRequirements requirements, EventRefFilters supportedFilters)
        {
            // The requirements argument is not consulted; the item is usable exactly when the
            // caller's supported filters include the StatType flag.
            if ((supportedFilters & EventRefFilters.StatType) != EventRefFilters.StatType)
            {
                return false;
            }
            return true;
        }

        public ICollection<string> GetStatTypeCodes()
        {
            return new string[] { _statType };
        }

        public EventRefNode GetNode()
        {
            EventRefNode node = new EventRefNode();
            node.StatTypeCodesInternal.Add(_statType);
            return node;
        }
    }
}

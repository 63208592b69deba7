/*
 * Holds one node of a tree of stat groups read from a statGroup XML element. Each group is either
 * a branch with nested groups or a leaf with exactly one EventRefFilter, and LoadFromXml rejects a
 * group with neither or both. LoadFromXml must run before the other members, since it sets the id,
 * text, display attributes and children. SaveToXml writes the same shape back, leaving out
 * attributes that hold their defaults. Queries recurse down the tree: conditions combine children
 * with OR, requirement checks need every child to pass, item lists and node values gather leaves
 * in child order, and the find methods search in pre-order.
 */
namespace DalneTor.GameAnalysis.EventRef
{
    using System;

    internal sealed class EventRefStatGroup : IEventRefItem
    {
        /// <summary>
        /// The load check, SaveToXml and the nested-group case of the child loop all use this
        /// element name.
        /// </summary>
        public const string ElementName = "statGroup";

        /// <summary>
        /// LoadFromXml reads these attribute names and SaveToXml writes them, so both sides must
        /// use the same names for a saved group to load back.
        /// </summary>
        private const string _attributeId = "id";
        private const string _attributeText = "text";
        private const string _attributeLegacyId = "legacyId";
        private const string _attributeForeColorArgb = "foreColorArgb";
        private const string _attributeBackColorArgb = "backColorArgb";
        private const string _attributeFontBold = "fontBold";

        private int _id;
        /// <summary>
        /// Zero means no legacy id; a loaded value is always positive, and SaveToXml writes only
        /// positive ones.
        /// </summary>
        private int _legacyId;
        private string _text;
        /// <summary>
        /// These defaults must match the locals in LoadFromXml and the comparisons in SaveToXml,
        /// since saving omits a colour equal to them and loading falls back to them.
        /// </summary>
        private int _foreColorArgb = 0x000000C0;
        private int _backColorArgb = 0x00FFFFFF;
        private bool _fontBold;
        /// <summary>
        /// After a successful load exactly one of _filter and _statGroups is non-null; the query
        /// methods branch on _filter being null and then walk _statGroups.
        /// </summary>
        private EventRefFilter _filter;
        private EventRefStatGroup[] _statGroups;

        /// <summary>
        /// Leaves every field at its default value; LoadFromXml must be called before the group is
        /// used.
        /// </summary>
        internal EventRefStatGroup()
        {
        }

        public int Id { get { return _id; } }

        /// <summary>
        /// The key is the id in invariant decimal form, so id 42 gives "42".
        /// </summary>
        public string Key { get { return _id.ToString(System.Globalization.CultureInfo.InvariantCulture); } }

        public string Text { get { return _text; } }

        public int ForeColorArgb { get { return _foreColorArgb; } }

        public int BackColorArgb { get { return _backColorArgb; } }

        public bool FontBold { get { return _fontBold; } }

        public int LegacyId { get { return _legacyId; } }

        /// <summary>
        /// Reads the element at the reader's current position, which must be a statGroup start
        /// element, then reads its children, and leaves the reader just past its end. allowDebug
        /// turns unknown attributes and child elements into errors instead of ignoring them.
        /// findBaseFilterByName is only passed down to nested filters and groups.
        /// </summary>
        internal void LoadFromXml(
            System.Xml.XmlReader reader,
            bool allowDebug,
            Func<string, EventRefFilter> findBaseFilterByName)
        {
            if (reader.NodeType != System.Xml.XmlNodeType.Element ||
                reader.Name != EventRefStatGroup.ElementName)
            {
                throw new InvalidOperationException(String.Format(
                    "Unexpected node = {0}/{1}", reader.NodeType, reader.Name));
            }

            System.IFormatProvider format =
                System.Globalization.CultureInfo.InvariantCulture;
            // Initialize local storage.
            int id = 0;
            string text = null;
            // Attributes are parsed into locals and copied to fields only after the required
            // checks, so any attribute error is raised before a field changes.
            int foreColorArgb = 0x000000C0;
            int backColorArgb = 0x00FFFFFF;
            bool fontBold = false;
            int legacyId = 0;

            // Load and parse this element's attributes.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    string attributeName = reader.Name;
                    string attributeText = reader.Value;

                    switch (attributeName)
                    {
                        case EventRefStatGroup._attributeId:
                            {
                                // Id must parse as an invariant integer and be positive; "0" or
                                // "-3" fail just as non-numeric text does.
                                if (!Int32.TryParse(
                                        attributeText,
                                        System.Globalization.NumberStyles.Integer,
                                        format,
                                        out id) ||
                                    id <= 0)
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        case EventRefStatGroup._attributeText:
                            {
                                // Text value should be non-empty.
                                text = attributeText;
                                if (String.IsNullOrEmpty(text))
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        case EventRefStatGroup._attributeForeColorArgb:
                            {
                                // Colours are read as hex digits with no prefix, matching the "X"
                                // format that SaveToXml writes; for example "FF0000" parses to
                                // 0xFF0000.
                                if (!Int32.TryParse(
                                        attributeText,
                                        System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        out foreColorArgb))
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        case EventRefStatGroup._attributeBackColorArgb:
                            {
                                if (!Int32.TryParse(
                                        attributeText,
                                        System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        out backColorArgb))
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        case EventRefStatGroup._attributeFontBold:
                            {
                                // bool.TryParse accepts "true" and "false" in any letter case, so
                                // the "True" that SaveToXml writes reads back.
                                if (!bool.TryParse(attributeText, out fontBold))
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        case EventRefStatGroup._attributeLegacyId:
                            {
                                // As with id, a legacy id that is present must be positive;
                                // leaving the attribute out keeps 0.
                                if (!Int32.TryParse(
                                        attributeText,
                                        System.Globalization.NumberStyles.Integer,
                                        format,
                                        out legacyId) ||
                                    legacyId <= 0)
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Unexpected {0} = {1}", attributeName, attributeText));
                                }
                                break;
                            }

                        default:
                            {
                                string message =
                                    "Unexpected attribute = " + attributeName +
                                    " on element = " + EventRefStatGroup.ElementName;

                                // Without allowDebug, an unknown attribute is ignored.
                                if (allowDebug)
                                {
                                    throw new InvalidOperationException(message);
                                }
                                break;
                            }
                    }
                }
                while (reader.MoveToNextAttribute());

                // Return the Reader to play nicely with IXmlSerializable.
                reader.MoveToElement();
            }

            // Check for required attributes.
            if (id <= 0)
            {
                // A missing id attribute leaves the local at 0 and is caught here; an explicit
                // non-positive id has already failed in the loop.
                throw new InvalidOperationException("Missing id");
            }

            // A missing text attribute leaves null here; an explicit empty one has already failed
            // in the loop.
            if (String.IsNullOrEmpty(text))
            {
                throw new InvalidOperationException("Missing text");
            }

            // Copy values to fields.
            _id = id;
            _text = text;
            _foreColorArgb = foreColorArgb;
            _backColorArgb = backColorArgb;
            _fontBold = fontBold;
            _legacyId = legacyId;

            // Default filter and child state.
            _filter = null;
            // Cleared so that a reused instance does not keep children or a filter from an earlier
            // load.
            _statGroups = null;

            // If this is an empty node then skip this and fall through to the end.
            int statGroupsCount = 0;

            // A self-closing element has no children, so control goes straight to the final Read
            // and then to the empty-group error below.
            if (!reader.IsEmptyElement)
            {
                // Move to the first child.
                reader.Read();

                // Request processing of child elements, or exit this loop on EndElement.
                while (reader.NodeType != System.Xml.XmlNodeType.None &&
                        reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    // Text, whitespace, comments and other non-element nodes are passed over one
                    // Read at a time.
                    if (reader.NodeType != System.Xml.XmlNodeType.Element)
                    {
                        // Unexpected node/element will be skipped unconditionally.
                        reader.Read();
                        continue;
                    }

                    // The schema for this XML should contain a choice between one or more
                    // nested stat groups or a single filter element.
                    switch (reader.Name)
                    {
                        case EventRefStatGroup.ElementName:
                            {
                                if (_statGroups == null)
                                {
                                    // Most groups will have a single child.
                                    _statGroups = new EventRefStatGroup[2];
                                }

                                // Capacity starts at two and doubles when full: a third child
                                // finds length 2 with count 2 and grows the array to 4. The spare
                                // slots are trimmed after the loop.
                                if (_statGroups.Length <= statGroupsCount)
                                {
                                    System.Array.Resize(ref _statGroups, 2 * statGroupsCount);
                                }

                                // Create, load, and save the new child element.
                                _statGroups[statGroupsCount] = new EventRefStatGroup();
                                // The loop does not advance the reader after this call, so it
                                // relies on the nested load ending just past the child's end tag,
                                // as this method itself does.
                                _statGroups[statGroupsCount].LoadFromXml(
                                    reader, allowDebug, findBaseFilterByName);
                                statGroupsCount++;
                                continue;
                            }

                        case "filter":
                            {
                                // A second filter element is always an error, whatever allowDebug
                                // says.
                                if (_filter != null)
                                {
                                    throw new InvalidOperationException(
                                        "Duplicate child element = " + reader.Name);
                                }

                                // Schema only permits a single filter.
                                _filter = new EventRefFilter();
                                // As with nested groups, the loop continues without reading, so it
                                // relies on the filter load having moved past its element.
                                _filter.LoadFromXml(
                                    reader, allowDebug, findBaseFilterByName);
                                continue;
                            }

                        default:
                            {
                                string message = "Unexpected child element = " + reader.Name;

                                if (allowDebug)
                                {
                                    throw new InvalidOperationException(message);
                                }

                                // Skip moves past the whole unknown element, including its
                                // children, so the loop resumes at its next sibling.
                                reader.Skip();
                                break;
                            }
                    }
                }
            }

            // Move past the end of this element.
            reader.Read();

            // Post-process nested content, if any, and verify this tree not otherwise
            // over-ambitious.
            if (statGroupsCount > 0)
            {
                // Having both kinds of child is rejected here, even though the loop accepted each
                // kind on its own.
                if (_filter != null)
                {
                    throw new InvalidOperationException(String.Format(
                        "Stat group with both child groups and filter = {0} ({1})", id, text));
                }

                // Trims the doubled array to the exact child count, so later loops over
                // _statGroups see no null slots.
                System.Array.Resize(ref _statGroups, statGroupsCount);
            }
            else if (_filter == null)
            {
                // A group with neither children nor a filter, including a self-closing one, is
                // invalid.
                throw new InvalidOperationException(String.Format(
                    "Empty stat group = {0} ({1})", id, text));
            }
            else
            {
                _statGroups = null;
            }
        }

        /// <summary>
        /// Writes a statGroup element that LoadFromXml can read back. Id and text are always
        /// written, the colours only when they differ from the defaults, bold only when true, and
        /// the legacy id only when positive. The filter or each nested group follows in order.
        /// </summary>
        public void SaveToXml(System.Xml.XmlWriter writer)
        {
            System.IFormatProvider format =
                System.Globalization.CultureInfo.InvariantCulture;

            writer.WriteStartElement(EventRefStatGroup.ElementName);

            writer.WriteAttributeString(EventRefStatGroup._attributeId, _id.ToString(format));
            writer.WriteAttributeString(EventRefStatGroup._attributeText, _text);
            if (_foreColorArgb != 0x000000C0)
            {
                writer.WriteAttributeString(
                    EventRefStatGroup._attributeForeColorArgb,
                    _foreColorArgb.ToString("X"));
            }
            if (_backColorArgb != 0x00FFFFFF)
            {
                writer.WriteAttributeString(
                    EventRefStatGroup._attributeBackColorArgb,
                    _backColorArgb.ToString("X"));
            }
            if (_fontBold)
            {
                writer.WriteAttributeString(
                    EventRefStatGroup._attributeFontBold, _fontBold.ToString());
            }
            if (_legacyId > 0)
            {
                writer.WriteAttributeString(
                    EventRefStatGroup._attributeLegacyId,
                    _legacyId.ToString(format));
            }

            if (_filter != null)
            {
                _filter.SaveToXml(writer);
            }
            if (_statGroups != null)
            {
                for (int index = 0; index < _statGroups.Length; ++index)
                {
                    _statGroups[index].SaveToXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// A leaf hands the work to its filter, and a branch ORs the conditions of its children,
        /// recursing until each path reaches a filter. This relies on a loaded group, where a null
        /// filter means _statGroups is set.
        /// </summary>
        public T BuildCondition<T>(IEventRefConditionBuilder<T> builder)
        {
            // If we only have a filter then pass off the work now.
            if (_filter == null)
            {
                // Each child group has either a single filter or else is a branch in
                // the tree.  Wade down the tree branch-by-branch until we've generated a
                // conditional that is simultaneously both loose enough to be inclusive of
                // all nodes and restrictive enough to avoid doing any extra work.
                T[] orClauses = new T[_statGroups.Length];
                for (int index = 0; index < _statGroups.Length; ++index)
                {
                    orClauses[index] = _statGroups[index].BuildCondition(builder);
                }

                return builder.BuildOr(orClauses);
            }

            return _filter.BuildCondition(builder);
        }

        /// <summary>
        /// Returns a flat array in pre-order. A leaf gives just itself. A branch gives itself
        /// followed by all items from its children in order, or nothing if its children gave none.
        /// </summary>
        public System.Collections.Generic.IList<IEventRefItem> GetItems()
        {
            System.Collections.Generic.List<IEventRefItem> result =
                new System.Collections.Generic.List<IEventRefItem>();

            if (_filter == null)
            {
                // Collect the child results.
                foreach (EventRefStatGroup statGroup in _statGroups)
                {
                    result.AddRange(statGroup.GetItems());
                }

                // Only allow this to be added if there'll be items under it.
                if (result.Count > 0)
                {
                    result.Insert(0, this);
                }
            }
            else
            {
                result.Add(this);
            }

            return result.ToArray();
        }

        /// <summary>
        /// A branch passes only when every descendant leaf's filter passes, and it stops at the
        /// first failure; a leaf leaves the check to its filter.
        /// </summary>
        public bool CheckRequirements(
            EventRefRequirements requirements, EventRefFilters supportedFilters)
        {
            if (_filter == null)
            {
                foreach (EventRefStatGroup child in _statGroups)
                {
                    if (!child.CheckRequirements(requirements, supportedFilters))
                    {
                        return false;
                    }
                }

                // All filters passed.
                return true;
            }

            return _filter.CheckRequirements(requirements, supportedFilters);
        }

        /// <summary>
        /// Searches depth-first in pre-order, checking a group before its children, and returns the
        /// first match or null.
        /// </summary>
        public EventRefStatGroup FindStatGroup(Predicate<EventRefStatGroup> matchPredicate)
        {
            // Check self.
            if (matchPredicate(this))
            {
                return this;
            }

            // Check children.
            if (_statGroups != null)
            {
                foreach (EventRefStatGroup child in _statGroups)
                {
                    EventRefStatGroup result = child.FindStatGroup(matchPredicate);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns every match, in the same pre-order as FindStatGroup, in a new list; an empty
        /// list means there was no match.
        /// </summary>
        public System.Collections.Generic.IList<EventRefStatGroup> FindStatGroups(
            Predicate<EventRefStatGroup> matchPredicate)
        {
            // Initalize the array to be appended into.
            System.Collections.Generic.List<EventRefStatGroup> result =
                new System.Collections.Generic.List<EventRefStatGroup>();

            FindStatGroupsInternal(result, matchPredicate);
            return result;
        }

        internal void FindStatGroupsInternal(
            System.Collections.Generic.IList<EventRefStatGroup> appendToList,
            Predicate<EventRefStatGroup> matchPredicate)
        {
            // Check self.
            if (matchPredicate(this))
            {
                appendToList.Add(this);
            }

            // Check children.
            if (_statGroups != null)
            {
                foreach (EventRefStatGroup child in _statGroups)
                {
                    child.FindStatGroupsInternal(appendToList, matchPredicate);
                }
            }
        }

        /// <summary>
        /// Builds a fresh node from the whole subtree and returns its code list, so the codes come
        /// from every leaf filter in child order.
        /// </summary>
        public System.Collections.Generic.ICollection<string> GetStatTypeCodes()
        {
            // Re-use the existing code path for converting a possibly-filtered composite.
            return GetNode().StatTypeCodes;
        }

        /// <summary>
        /// Each call returns a new node, so callers may change it without affecting the group.
        /// </summary>
        public EventRefNode GetNode()
        {
            // No parameters for the default.
            EventRefNode result = new EventRefNode();
            AddValuesToNode(result);
            return result;
        }

        /// <summary>
        /// Feeds one shared node from each leaf filter in turn, so how values from several leaves
        /// combine depends on how each filter merges into that node.
        /// </summary>
        internal void AddValuesToNode(EventRefNode node)
        {
            if (_filter == null)
            {
                foreach (EventRefStatGroup child in _statGroups)
                {
                    child.AddValuesToNode(node);
                }
                return;
            }

            _filter.AddValuesToNode(node);
        }
    }
}

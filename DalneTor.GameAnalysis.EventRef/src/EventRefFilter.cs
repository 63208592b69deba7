using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace DalneTor.GameAnalysis.EventRef
{
    /// <summary>
    /// A node defining a set of filters for selecting game events.
    /// </summary>
    /// <remarks>
    /// <para><strong>Parsing:</strong></para>
    /// <para>The node includes a type that defines what values can or must help be filtered. Depending on the its
    /// type, it also includes (some combination, some instantiations of) one or more lists of string values and
    /// lists of integers values. E.g. if the filter checks stat type codes then it includes a list of stat type
    /// codes. If the filter checks time ranges, it includes one or more time ranges. If the filter checks a set of
    /// criteria connected by a (boolean) function then it includes a function and a list of child filters.</para>
    /// <para><strong>Merging:</strong></para>
    /// <para>There are various ways to merge/summarise/simplify filters. Some of them cannot be performed with the
    /// filter itself (e.g. it is only possible to be sure that all events for a specific list of players or outcomes
    /// are included when the entire tree is known).</para>
    /// <para>An "or" function filter that uses only one type of field filter, and includes just one
    /// instance of each value, can be represented with a single field filter. So any list of ORed filters
    /// (which are all of the same field type) can be merged into one.</para>
    /// </remarks>
    internal sealed class EventRefFilter
    {
        /// <summary>
        /// Name of the XML element that represents this type of definition.
        /// </summary>
        public const string ElementName = "filter";

        /// <summary>
        /// Name of the XML attribute that identifies the type of this filter.
        /// </summary>
        private const string _attributeType = "type";

        /// <summary>
        /// Name of the XML attribute that identifies the specific filter involved.
        /// </summary>
        private const string _attributeValue = "value";

        /// <summary>
        /// Type indicating a filter that checks that all/some child conditions are matched.
        /// </summary>
        private const string _typeFunction = "function";

        /// <summary>
        /// Type indicating a filter that checks stat type codes.
        /// </summary>
        private const string _typeStatTypeCode = "statTypeCode";

        /// <summary>
        /// Type indicating a filter that checks free reason IDs.
        /// </summary>
        private const string _typeFreeReason = "freeReason";

        /// <summary>
        /// Type indicating a filter that checks a lower limit on estimated displacement in centimetres.
        /// </summary>
        private const string _typeDistanceCmsLo = "distanceCmsLo";

        /// <summary>
        /// Type indicating a filter that checks an upper limit on estimated displacement in centimetres.
        /// </summary>
        private const string _typeDistanceCmsHi = "distanceCmsHi";

        /// <summary>
        /// Type indicating a filter that checks continuity bits set.
        /// </summary>
        private const string _typeContinuityBitsSet = "continuityBitsSet";

        /// <summary>
        /// Type indicating a filter that checks tackles.
        /// </summary>
        private const string _typeTackle = "tackle";

        /// <summary>
        /// Type indicating a filter that checks possessions.
        /// </summary>
        private const string _typePossession = "possession";

        /// <summary>
        /// Type indicating a filter that checks elapsed milliseconds.
        /// </summary>
        private const string _typeElapsedMillisecsLo = "elapsedMillisecsLo";

        /// <summary>
        /// Type indicating a filter that checks elapsed milliseconds.
        /// </summary>
        private const string _typeElapsedMillisecsHi = "elapsedMillisecsHi";

        /// <summary>
        /// Type indicating a filter that checks long2 values.
        /// </summary>
        private const string _typeLong2 = "long2";

        /// <summary>
        /// Type indicating a filter that checks long3 values.
        /// </summary>
        private const string _typeLong3 = "long3";

        /// <summary>
        /// Type indicating a filter that checks long4 values.
        /// </summary>
        private const string _typeLong4 = "long4";

        /// <summary>
        /// Type indicating a filter that checks long5 values.
        /// </summary>
        private const string _typeLong5 = "long5";

        /// <summary>
        /// Type indicating a filter that checks long6 values.
        /// </summary>
        private const string _typeLong6 = "long6";

        /// <summary>
        /// Type indicating a filter that checks long7 values.
        /// </summary>
        private const string _typeLong7 = "long7";

        /// <summary>
        /// Type indicating a filter that checks long8 values.
        /// </summary>
        private const string _typeLong8 = "long8";

        /// <summary>
        /// Type indicating a filter that checks long9 values.
        /// </summary>
        private const string _typeLong9 = "long9";

        /// <summary>
        /// Type indicating a filter that checks a lower limit on speed in metres per second.
        /// </summary>
        private const string _typeSpeedLo = "speedLo";

        /// <summary>
        /// Type indicating a filter that checks an upper limit on speed in metres per second.
        /// </summary>
        private const string _typeSpeedHi = "speedHi";

        /// <summary>
        /// Type indicating a filter that checks a lower limit on acceleration in metres per second squared.
        /// </summary>
        private const string _typeAccelerationLo = "accelerationLo";

        /// <summary>
        /// Type indicating a filter that checks an upper limit on acceleration in metres per second squared.
        /// </summary>
        private const string _typeAccelerationHi = "accelerationHi";

        /// <summary>
        /// Type indicating a filter that checks a lower limit on heart rate in beats per minute.
        /// </summary>
        private const string _typeHeartRateLo = "heartRateLo";

        /// <summary>
        /// Type indicating a filter that checks an upper limit on heart rate in beats per minute.
        /// </summary>
        private const string _typeHeartRateHi = "heartRateHi";

        /// <summary>
        /// Type indicating a filter that checks a lower limit on impact in G-force units.
        /// </summary>
        private const string _typeImpactLo = "impactLo";

        /// <summary>
        /// Type indicating a filter that checks an upper limit on impact in G-force units.
        /// </summary>
        private const string _typeImpactHi = "impactHi";

        /// <summary>
        /// Type indicating a filter named after a base node.
        /// </summary>
        private const string _typeReference = "reference";

        /// <summary>
        /// Name of a filter function that represent a logical AND between criteria.
        /// </summary>
        private const string _functionAnd = "and";

        /// <summary>
        /// Name of a filter function that represent a logical OR between criteria.
        /// </summary>
        private const string _functionOr = "or";

        /// <summary>
        /// Name of a filter function that represent a logical NOT of a criteria.
        /// </summary>
        private const string _functionNot = "not";

        /// <summary>
        /// These shared empty collections keep the public lists non-null for types that have no
        /// values or children.
        /// </summary>
        private static readonly ReadOnlyCollection<string> _stringValuesEmpty = new ReadOnlyCollection<string>(new string[0]);
        private static readonly ReadOnlyCollection<int> _valuesEmpty = new ReadOnlyCollection<int>(new int[0]);
        private static readonly ReadOnlyCollection<EventRefFilter> _childFiltersEmpty = new ReadOnlyCollection<EventRefFilter>(new EventRefFilter[0]);

        /// <summary>
        /// Type of the filter.
        /// </summary>
        private EventRefFilterType _type;

        /// <summary>
        /// List of string values (e.g. stat types) (if any) (never null).
        /// </summary>
        private ReadOnlyCollection<string> _stringValues = _stringValuesEmpty;

        /// <summary>
        /// List of integer values (e.g. free reason IDs) (if any).
        /// </summary>
        private ReadOnlyCollection<int> _values = _valuesEmpty;

        /// <summary>
        /// List of child values (if there are any child events) (never null).
        /// </summary>
        private ReadOnlyCollection<EventRefFilter> _childFilters = _childFiltersEmpty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRefFilter"/> class.
        /// </summary>
        public EventRefFilter()
        {
        }

        /// <summary>
        /// Gets the type of this filter. See the documentation for the various possible types.
        /// </summary>
        /// <value>
        /// One of the documented filter types.
        /// </value>
        public EventRefFilterType Type { get { return _type; } }

        /// <summary>
        /// Gets a list of string values that are associated with this filter, if any. Otherwise, the list will be empty.
        /// </summary>
        /// <value>A non-null list of values.</value>
        public IList<string> StringValues { get { return _stringValues; } }

        /// <summary>
        /// Gets a list of integer values that are associated with this filter, if any. Otherwise, the list will be empty.
        /// </summary>
        /// <value>A non-null list of values.</value>
        public IList<int> IntegerValues { get { return _values; } }

        /// <summary>
        /// Gets a list of filters that are children of this filter, if any. Otherwise, the list will be empty.
        /// </summary>
        /// <value>A non-null list of filters.</value>
        public IList<EventRefFilter> Filters { get { return _childFilters; } }

        /// <summary>
        /// Populates this definition in response to an XML element.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        /// <param name="allowDebug">True to ignore unexpected but presumably non-dangerous data (that might be
        /// present for debugging or experimental purposes); false to generate an exception on unexpected data.</param>
        /// <param name="findBaseFilterByName">A callback that finds a base filter by category and name, if any.</param>
        /// <exception cref="System.InvalidOperationException">Thrown for unexpected data, like unexpected attributes
        /// and child elements. If the parameter allowDebug is set to true then ignorable data will not cause an
        /// exception, and unexpected elements/attributes will be skipped instead.</exception>
        public void LoadFromXml(XmlReader reader, bool allowDebug, Func<string, EventRefFilter> findBaseFilterByName)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException(String.Format("Unexpected node = {0}/{1}", reader.NodeType.ToString(), reader.Name));
            // The invariant culture makes numbers like "1.5" and "3,4" parse the same on every
            // machine. Here the comma always separates list items and never acts as a decimal
            // mark.
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            //
            // handle any attributes
            //
            string sType = null, sValue = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    string localName = reader.Name;
                    switch (localName)
                    {
                        case _attributeType:
                            sType = reader.Value;
                            break;
                        case _attributeValue:
                            sValue = reader.Value;
                            break;
                        default:
                            string unexpected = "Unexpected attribute = " + localName + " on element = " + ElementName;
                            if (!allowDebug)
                                throw new InvalidOperationException(unexpected);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                // This returns the reader from the attributes to the element. IsEmptyElement below
                // is only meaningful when the reader is positioned on the element.
                reader.MoveToElement();
            }

            //
            // check/convert the basic data
            //
            if (String.IsNullOrEmpty(sType))
                throw new InvalidOperationException(String.Format("Missing/invalid {0}", _attributeType));
            // A value attribute is required for every type. For a function it holds the function
            // name, and for a reference it holds the base filter name.
            if (String.IsNullOrEmpty(sValue))
                throw new InvalidOperationException(String.Format("Missing/invalid {0}", _attributeValue));
            EventRefFilterType type = ParseType(sType);
            string[] stringValues = null;
            int[] values = null;
            int valuesExpected = 0, valuesExpectedMax = 0;
            switch (type)
            {
                case EventRefFilterType.Function:
                    EventRefFilterFunction function = ParseFunction(sValue);
                    switch (function)
                    {
                        case EventRefFilterFunction.And:
                            // "And" and "or" need at least two children and have no upper limit.
                            // "Not" needs exactly one.
                            valuesExpected = 2;
                            valuesExpectedMax = -1;
                            break;
                        case EventRefFilterFunction.Or:
                            valuesExpected = 2;
                            valuesExpectedMax = -1;
                            break;
                        case EventRefFilterFunction.Not:
                            valuesExpected = valuesExpectedMax = 1;
                            break;
                        default:
                            throw new InvalidOperationException(String.Format("Unexpected function = {0}", sValue));
                    }
                    // The function is kept as the first integer value. Saving, node building and
                    // condition building all read it back from index 0.
                    values = new int[] { (int)function };
                    break;
                case EventRefFilterType.StatTypeCode:
                    // Each comma-separated code must be valid and appear only once in this
                    // attribute. An empty item, as in "AB,,CD", fails validation.
                    stringValues = sValue.Split(',');
                    for (int index = 0; index < stringValues.Length; ++index)
                    {
                        string code = stringValues[index];
                        if (!IsValidStatTypeCode(code))
                            throw new InvalidOperationException(String.Format("Invalid {0} = {1}", _typeStatTypeCode, code));
                        for (int before = 0; before < index; ++before)
                        {
                            // The comparison ignores case, although valid codes contain only
                            // uppercase letters and digits.
                            if (String.Equals(code, stringValues[before], StringComparison.OrdinalIgnoreCase))
                                throw new InvalidOperationException(String.Format("Duplicate {0} = {1}", _typeStatTypeCode, code));
                        }
                    }
                    break;
                case EventRefFilterType.FreeReason:
                case EventRefFilterType.ContinuityBitsSet:
                case EventRefFilterType.Tackle:
                case EventRefFilterType.Possession:
                case EventRefFilterType.Long2:
                case EventRefFilterType.Long3:
                case EventRefFilterType.Long4:
                case EventRefFilterType.Long5:
                case EventRefFilterType.Long6:
                case EventRefFilterType.Long7:
                case EventRefFilterType.Long8:
                case EventRefFilterType.Long9:
                    {
                        string[] listValues = sValue.Split(',');
                        values = new int[listValues.Length];
                        for (int index = 0; index < listValues.Length; ++index)
                            values[index] = Int32.Parse(listValues[index], formatProvider);
                    }
                    for (int index = 0; index < values.Length; ++index)
                    {
                        for (int before = 0; before < index; ++before)
                        {
                            // Duplicates are checked only within this attribute. The pairwise loop
                            // costs O(n²), which is acceptable for short lists.
                            if (values[index] == values[before])
                                throw new InvalidOperationException(String.Format("Duplicate {0} = {1}", sType, values[index]));
                        }
                    }
                    break;
                case EventRefFilterType.DistanceCmsLo:
                case EventRefFilterType.DistanceCmsHi:
                case EventRefFilterType.ElapsedMillisecsLo:
                case EventRefFilterType.ElapsedMillisecsHi:
                case EventRefFilterType.HeartRateLo:
                case EventRefFilterType.HeartRateHi:
                    // Range types take exactly one integer value and no list.
                    values = new int[] { Int32.Parse(sValue, formatProvider) };
                    break;
                case EventRefFilterType.SpeedLo:
                case EventRefFilterType.SpeedHi:
                    // Speed is stored as an integer in hundredths of a metre per second, so "2.5"
                    // becomes 250. The cast truncates toward zero, so "2.509" also becomes 250.
                    // The checked cast throws OverflowException for values beyond the int range,
                    // roughly above 21474836.47.
                    values = new int[] { checked((int)(100 * Decimal.Parse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, formatProvider))) };
                    break;
                case EventRefFilterType.AccelerationLo:
                case EventRefFilterType.AccelerationHi:
                case EventRefFilterType.ImpactLo:
                case EventRefFilterType.ImpactHi:
                    // Acceleration and impact are stored as integers in millionths of the unit, so
                    // "1.5" becomes 1500000. This limits the accepted magnitude to about 2147.48.
                    // Larger values overflow, and the checked cast throws OverflowException
                    // instead of wrapping.
                    values = new int[] { checked((int)(1000000 * Decimal.Parse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, formatProvider))) };
                    break;
                case EventRefFilterType.Reference:
                    stringValues = new string[] { sValue };
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Unexpected type = {0}", type.ToString()));
            }

            //
            // search sub-filters
            //
            EventRefFilter[] baseChildFilters = null;
            int baseChildFilterCount = 0;
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                bool readingChildren = true;
                while (readingChildren)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            {
                                readingChildren = false;
                                break;
                            }
                        case XmlNodeType.Element:
                            {
                                string localName = reader.Name;
                                switch (localName)
                                {
                                    case ElementName:
                                        {
                                            // The buffer starts at 2 and doubles when full (2, 4,
                                            // 8, ...). It is trimmed to the exact count when
                                            // stored.
                                            if (baseChildFilters == null)
                                                baseChildFilters = new EventRefFilter[2];
                                            else if (baseChildFilters.Length <= baseChildFilterCount)
                                                Array.Resize(ref baseChildFilters, 2 * baseChildFilterCount);
                                            baseChildFilters[baseChildFilterCount] = new EventRefFilter();
                                            // The recursive load always finishes past the child's
                                            // own end. For that reason the loop does not call Read
                                            // after it.
                                            baseChildFilters[baseChildFilterCount].LoadFromXml(reader, allowDebug, findBaseFilterByName);
                                            ++baseChildFilterCount;
                                        }
                                        break;
                                    default:
                                        {
                                            string unexpected = String.Format("Unexpected child element = {0}", localName);
                                            if (!allowDebug)
                                                throw new InvalidOperationException(unexpected);
                                        }
                                        // Skip moves past the whole unexpected subtree, so its
                                        // contents are never parsed as filters.
                                        reader.Skip();
                                        break;
                                }
                                break;
                            }
                        default:
                            {
                                reader.Read();
                                break;
                            }
                    }
                }
            }
            // This consumes the end tag, or the empty element itself when it has no children. It
            // leaves the reader on the node after this filter, which the parent's child loop
            // relies on to continue.
            reader.Read();

            //
            // check that sub-filters are consistent with the current one
            //
            if (valuesExpected >= 0 && baseChildFilterCount < valuesExpected || valuesExpectedMax >= 0 && baseChildFilterCount > valuesExpectedMax)
                throw new InvalidOperationException(String.Format("Unexpected child node count = {0} for type = {1}", baseChildFilterCount, type));

            //
            // try to simplify/merge/summarise where possible
            //
            if (type == EventRefFilterType.Function && values[0] == (int)EventRefFilterFunction.Or && baseChildFilterCount > 0)
            {
                //
                // or(x,x)=x
                //
                // if a function node has children that all of the same filter type (of a type which can be included multiple times)
                // then we can move them to the node and delete the function node
                //
                EventRefFilterType firstChildType = baseChildFilters[0].Type;
                bool combineAllSameType;
                switch (firstChildType)
                {
                    case EventRefFilterType.StatTypeCode:
                    case EventRefFilterType.FreeReason:
                    case EventRefFilterType.ContinuityBitsSet:
                    case EventRefFilterType.Tackle:
                    case EventRefFilterType.Possession:
                    case EventRefFilterType.Long2:
                    case EventRefFilterType.Long3:
                    case EventRefFilterType.Long4:
                    case EventRefFilterType.Long5:
                    case EventRefFilterType.Long6:
                    case EventRefFilterType.Long7:
                    case EventRefFilterType.Long8:
                    case EventRefFilterType.Long9:
                        combineAllSameType = true;
                        break;
                    default:
                        combineAllSameType = false;
                        break;
                }
                if (combineAllSameType)
                {
                    int totalLength = 0;
                    for (int index = 0; index < baseChildFilterCount; ++index)
                    {
                        // A single child of a different type cancels the collapse, and the
                        // function node is kept with its children.
                        if (baseChildFilters[index].Type != firstChildType)
                        {
                            combineAllSameType = false;
                            break;
                        }
                        if (firstChildType == EventRefFilterType.StatTypeCode)
                            totalLength += baseChildFilters[index].StringValues.Count;
                        else
                            totalLength += baseChildFilters[index].IntegerValues.Count;
                    }
                    if (combineAllSameType)
                    {
                        type = firstChildType;
                        stringValues = null;
                        values = null;
                        if (firstChildType == EventRefFilterType.StatTypeCode)
                        {
                            string[] combined = new string[totalLength];
                            totalLength = 0;
                            for (int index = 0; index < baseChildFilterCount; ++index)
                            {
                                IList<string> childList = baseChildFilters[index].StringValues;
                                childList.CopyTo(combined, totalLength);
                                totalLength += childList.Count;
                            }
                            stringValues = combined;
                        }
                        else
                        {
                            int[] combined = new int[totalLength];
                            totalLength = 0;
                            for (int index = 0; index < baseChildFilterCount; ++index)
                            {
                                IList<int> childList = baseChildFilters[index].IntegerValues;
                                childList.CopyTo(combined, totalLength);
                                totalLength += childList.Count;
                            }
                            values = combined;
                        }
                        // With the count at zero, no children are stored. The node is then saved
                        // and evaluated as a plain field filter, not a function.
                        baseChildFilterCount = 0;
                    }
                }
            }

            //
            // references (and the base filters referenced) are just filters that are separate in order to be shareable
            //
            if (type == EventRefFilterType.Reference)
            {
                EventRefFilter baseFilter = null;
                if (findBaseFilterByName != null)
                    baseFilter = findBaseFilterByName(stringValues[0]);
                if (baseFilter == null)
                    throw new InvalidOperationException(String.Format("Base filter not found by name = {0}", sValue));
                baseChildFilters = new EventRefFilter[] { baseFilter };
                baseChildFilterCount = 1;
            }

            //
            // store
            //
            _type = type;
            // A null array means the type carries no such values, so the shared empty list is
            // stored.
            if (stringValues == null)
                _stringValues = _stringValuesEmpty;
            else
                _stringValues = new ReadOnlyCollection<string>(stringValues);
            if (values == null)
                _values = _valuesEmpty;
            else
                _values = new ReadOnlyCollection<int>(values);
            if (baseChildFilterCount == 0)
            {
                _childFilters = _childFiltersEmpty;
            }
            else
            {
                // The buffer may be larger than the count, so it is trimmed to the exact count.
                // The read-only wrapper then exposes only the real children.
                Array.Resize(ref baseChildFilters, baseChildFilterCount);
                _childFilters = new ReadOnlyCollection<EventRefFilter>(baseChildFilters);
            }
        }

        /// <summary>
        /// Indicates whether a value is a valid stat type code.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True if it is valid; false if not.</returns>
        public static bool IsValidStatTypeCode(string value)
        {
            // stats are identified by a two to four character code (documented at PASS.s)
            //  capital letters ('A' to 'Z')
            //  capital letters or digits ('0' to '9') that follow capital letters
            if (value == null)
                return false;
            // Codes must be two to four characters long. Every character must be a digit or an
            // uppercase letter.
            if (value.Length < 2 || value.Length > 4)
                return false;
            for (int index = 0; index < value.Length; ++index)
            {
                char ch = value[index];
                if (!char.IsDigit(ch))
                {
                    // char.IsLetter and char.IsUpper accept uppercase letters outside 'A' to 'Z'
                    // as well.
                    if (!char.IsLetter(ch) || !char.IsUpper(ch))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the data in this object to an XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(_attributeType, TypeToString(_type));
            writer.WriteAttributeString(_attributeValue, ValueToString());
            // A reference writes only its name. The shared base filter is not written inline, and
            // it is resolved again by name on the next load.
            if (_type != EventRefFilterType.Reference)
            {
                foreach (EventRefFilter child in _childFilters)
                    child.SaveToXml(writer);
            }
            writer.WriteEndElement();
        }

        private static EventRefFilterType ParseType(string value)
        {
            switch (value)
            {
                case _typeFunction:
                    return EventRefFilterType.Function;
                case _typeStatTypeCode:
                    return EventRefFilterType.StatTypeCode;
                case _typeFreeReason:
                    return EventRefFilterType.FreeReason;
                case _typeDistanceCmsLo:
                    return EventRefFilterType.DistanceCmsLo;
                case _typeDistanceCmsHi:
                    return EventRefFilterType.DistanceCmsHi;
                case _typeContinuityBitsSet:
                    return EventRefFilterType.ContinuityBitsSet;
                case _typeTackle:
                    return EventRefFilterType.Tackle;
                case _typePossession:
                    return EventRefFilterType.Possession;
                case _typeElapsedMillisecsLo:
                    return EventRefFilterType.ElapsedMillisecsLo;
                case _typeElapsedMillisecsHi:
                    return EventRefFilterType.ElapsedMillisecsHi;
                case _typeLong2:
                    return EventRefFilterType.Long2;
                case _typeLong3:
                    return EventRefFilterType.Long3;
                case _typeLong4:
                    return EventRefFilterType.Long4;
                case _typeLong5:
                    return EventRefFilterType.Long5;
                case _typeLong6:
                    return EventRefFilterType.Long6;
                case _typeLong7:
                    return EventRefFilterType.Long7;
                case _typeLong8:
                    return EventRefFilterType.Long8;
                case _typeLong9:
                    return EventRefFilterType.Long9;
                case _typeSpeedLo:
                    return EventRefFilterType.SpeedLo;
                case _typeSpeedHi:
                    return EventRefFilterType.SpeedHi;
                case _typeAccelerationLo:
                    return EventRefFilterType.AccelerationLo;
                case _typeAccelerationHi:
                    return EventRefFilterType.AccelerationHi;
                case _typeHeartRateLo:
                    return EventRefFilterType.HeartRateLo;
                case _typeHeartRateHi:
                    return EventRefFilterType.HeartRateHi;
                case _typeImpactLo:
                    return EventRefFilterType.ImpactLo;
                case _typeImpactHi:
                    return EventRefFilterType.ImpactHi;
                case _typeReference:
                    return EventRefFilterType.Reference;
                default:
                    {
                        string unexpected = string.Format("Unexpected type = {0}", value);
                        // The parameter name reported is the value attribute, even when the type
                        // string is invalid.
                        throw new ArgumentOutOfRangeException(_attributeValue, unexpected);
                    }
            }
        }

        private static string TypeToString(EventRefFilterType value)
        {
            switch (value)
            {
                case EventRefFilterType.Function:
                    return _typeFunction;
                case EventRefFilterType.StatTypeCode:
                    return _typeStatTypeCode;
                case EventRefFilterType.FreeReason:
                    return _typeFreeReason;
                case EventRefFilterType.DistanceCmsLo:
                    return _typeDistanceCmsLo;
                case EventRefFilterType.DistanceCmsHi:
                    return _typeDistanceCmsHi;
                case EventRefFilterType.ContinuityBitsSet:
                    return _typeContinuityBitsSet;
                case EventRefFilterType.Tackle:
                    return _typeTackle;
                case EventRefFilterType.Possession:
                    return _typePossession;
                case EventRefFilterType.ElapsedMillisecsLo:
                    return _typeElapsedMillisecsLo;
                case EventRefFilterType.ElapsedMillisecsHi:
                    return _typeElapsedMillisecsHi;
                case EventRefFilterType.Long2:
                    return _typeLong2;
                case EventRefFilterType.Long3:
                    return _typeLong3;
                case EventRefFilterType.Long4:
                    return _typeLong4;
                case EventRefFilterType.Long5:
                    return _typeLong5;
                case EventRefFilterType.Long6:
                    return _typeLong6;
                case EventRefFilterType.Long7:
                    return _typeLong7;
                case EventRefFilterType.Long8:
                    return _typeLong8;
                case EventRefFilterType.Long9:
                    return _typeLong9;
                case EventRefFilterType.SpeedLo:
                    return _typeSpeedLo;
                case EventRefFilterType.SpeedHi:
                    return _typeSpeedHi;
                case EventRefFilterType.AccelerationLo:
                    return _typeAccelerationLo;
                case EventRefFilterType.AccelerationHi:
                    return _typeAccelerationHi;
                case EventRefFilterType.HeartRateLo:
                    return _typeHeartRateLo;
                case EventRefFilterType.HeartRateHi:
                    return _typeHeartRateHi;
                case EventRefFilterType.ImpactLo:
                    return _typeImpactLo;
                case EventRefFilterType.ImpactHi:
                    return _typeImpactHi;
                case EventRefFilterType.Reference:
                    return _typeReference;
                default:
                    {
                        string unexpected = string.Format("Unexpected type = {0}", value);
                        throw new ArgumentOutOfRangeException(_attributeValue, unexpected);
                    }
            }
        }

        private string ValueToString()
        {
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;
            string result;
            switch (_type)
            {
                case EventRefFilterType.Function:
                    result = FunctionToString((EventRefFilterFunction)_values[0]);
                    break;
                case EventRefFilterType.StatTypeCode:
                    // Codes are joined with commas to match the split done in LoadFromXml.
                    result = string.Join(",", _stringValues);
                    break;
                case EventRefFilterType.FreeReason:
                case EventRefFilterType.ContinuityBitsSet:
                case EventRefFilterType.Tackle:
                case EventRefFilterType.Possession:
                case EventRefFilterType.Long2:
                case EventRefFilterType.Long3:
                case EventRefFilterType.Long4:
                case EventRefFilterType.Long5:
                case EventRefFilterType.Long6:
                case EventRefFilterType.Long7:
                case EventRefFilterType.Long8:
                case EventRefFilterType.Long9:
                    {
                        string[] list = new string[_values.Count];
                        for (int index = 0; index < list.Length; ++index)
                            list[index] = _values[index].ToString(formatProvider);
                        result = string.Join(",", list);
                        break;
                    }
                case EventRefFilterType.DistanceCmsLo:
                case EventRefFilterType.DistanceCmsHi:
                case EventRefFilterType.ElapsedMillisecsLo:
                case EventRefFilterType.ElapsedMillisecsHi:
                case EventRefFilterType.HeartRateLo:
                case EventRefFilterType.HeartRateHi:
                    result = _values[0].ToString(formatProvider);
                    break;
                case EventRefFilterType.SpeedLo:
                case EventRefFilterType.SpeedHi:
                    // Saving divides by the same scale used in loading, so 250 is written as
                    // "2.5". Digits truncated during loading are not restored.
                    result = (_values[0] / 100.0).ToString(formatProvider);
                    break;
                case EventRefFilterType.AccelerationLo:
                case EventRefFilterType.AccelerationHi:
                case EventRefFilterType.ImpactLo:
                case EventRefFilterType.ImpactHi:
                    // For example, 1500000 is written as "1.5".
                    result = (_values[0] / 1000000.0).ToString(formatProvider);
                    break;
                case EventRefFilterType.Reference:
                    result = _stringValues[0];
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Unexpected type = {0}", _type));
            }
            return result;
        }

        private static EventRefFilterFunction ParseFunction(string value)
        {
            switch (value)
            {
                case _functionAnd:
                    return EventRefFilterFunction.And;
                case _functionOr:
                    return EventRefFilterFunction.Or;
                case _functionNot:
                    return EventRefFilterFunction.Not;
                default:
                    {
                        string unexpected = String.Format("Unexpected function = {0}", value);
                        throw new ArgumentOutOfRangeException(_attributeValue, unexpected);
                    }
            }
        }

        private static string FunctionToString(EventRefFilterFunction value)
        {
            switch (value)
            {
                case EventRefFilterFunction.And:
                    return _functionAnd;
                case EventRefFilterFunction.Or:
                    return _functionOr;
                case EventRefFilterFunction.Not:
                    return _functionNot;
                default:
                    {
                        string unexpected = String.Format("Unexpected function = {0}", value);
                        throw new ArgumentOutOfRangeException(_attributeValue, unexpected);
                    }
            }
        }

        /// <summary>
        /// Gets a list of the stat type codes that are implied met by this value. It is known that any requested stats not listed here are not met.
        /// </summary>
        /// <returns>A non-null list of codes (all codes known or any code unknown).</returns>
        public IList<string> GetStatTypeCodes()
        {
            // The node is built fresh on each call, so repeated calls return equal but separate
            // lists.
            return GetNode().StatTypeCodes;
        }

        /// <summary>
        /// Gets an event reference node that includes the values specified in this filter.
        /// </summary>
        /// <returns>The node.</returns>
        public EventRefNode GetNode()
        {
            EventRefNode node = new EventRefNode();
            AddValuesToNode(node);
            return node;
        }

        /// <summary>
        /// Adds the filter values to an existing event reference node.
        /// </summary>
        /// <param name="node">The node to add to.</param>
        internal void AddValuesToNode(EventRefNode node)
        {
            switch (_type)
            {
                // "And" and "or" children both add into the same node. The node therefore records
                // which values occur, not how they are combined.
                case EventRefFilterType.Function:
                    EventRefFilterFunction ef = (EventRefFilterFunction)_values[0];
                    // A node cannot represent "not", so a filter containing one cannot be turned
                    // into a node.
                    if (ef != EventRefFilterFunction.And && ef != EventRefFilterFunction.Or)
                        throw new InvalidOperationException(string.Format("Unsupported function = {0}", _values[0]));
                    foreach (EventRefFilter child in _childFilters)
                        child.AddValuesToNode(node);
                    break;
                case EventRefFilterType.StatTypeCode:
                    // List types return directly and the recursive cases break. Both paths leave
                    // the switch with the node updated.
                    EventRefNode.MergeList(node.StatTypeCodesInternal, _stringValues);
                    return;
                case EventRefFilterType.FreeReason:
                    EventRefNode.MergeList(node.FreeReasonIdsInternal, _values);
                    return;
                case EventRefFilterType.ContinuityBitsSet:
                    EventRefNode.MergeList(node.ContinuityBitsInternal, _values);
                    return;
                case EventRefFilterType.Tackle:
                    EventRefNode.MergeList(node.TacklesInternal, _values);
                    return;
                case EventRefFilterType.Possession:
                    EventRefNode.MergeList(node.PossessionsInternal, _values);
                    return;
                case EventRefFilterType.ElapsedMillisecsLo:
                    EventRefNode.MergeLo(ref node.ElapsedMillisecsLoInternal, _values[0]);
                    return;
                case EventRefFilterType.ElapsedMillisecsHi:
                    EventRefNode.MergeHi(ref node.ElapsedMillisecsHiInternal, _values[0]);
                    return;
                case EventRefFilterType.Long2:
                    EventRefNode.MergeList(node.LongValuesInternal[0], _values);
                    return;
                case EventRefFilterType.Long3:
                    EventRefNode.MergeList(node.LongValuesInternal[1], _values);
                    return;
                case EventRefFilterType.Long4:
                    EventRefNode.MergeList(node.LongValuesInternal[2], _values);
                    return;
                case EventRefFilterType.Long5:
                    EventRefNode.MergeList(node.LongValuesInternal[3], _values);
                    return;
                case EventRefFilterType.Long6:
                    EventRefNode.MergeList(node.LongValuesInternal[4], _values);
                    return;
                case EventRefFilterType.Long7:
                    EventRefNode.MergeList(node.LongValuesInternal[5], _values);
                    return;
                case EventRefFilterType.Long8:
                    EventRefNode.MergeList(node.LongValuesInternal[6], _values);
                    return;
                case EventRefFilterType.Long9:
                    EventRefNode.MergeList(node.LongValuesInternal[7], _values);
                    return;
                case EventRefFilterType.DistanceCmsLo:
                    EventRefNode.MergeLo(ref node.DistanceCmsLoInternal, _values[0]);
                    return;
                case EventRefFilterType.DistanceCmsHi:
                    EventRefNode.MergeHi(ref node.DistanceCmsHiInternal, _values[0]);
                    return;
                case EventRefFilterType.HeartRateLo:
                    EventRefNode.MergeLo(ref node.HeartRateLoInternal, _values[0]);
                    return;
                case EventRefFilterType.HeartRateHi:
                    EventRefNode.MergeHi(ref node.HeartRateHiInternal, _values[0]);
                    return;
                case EventRefFilterType.SpeedLo:
                    EventRefNode.MergeLo(ref node.SpeedLoInternal, _values[0]);
                    return;
                case EventRefFilterType.SpeedHi:
                    EventRefNode.MergeHi(ref node.SpeedHiInternal, _values[0]);
                    return;
                case EventRefFilterType.AccelerationLo:
                    EventRefNode.MergeLo(ref node.AccelerationLoInternal, _values[0]);
                    return;
                case EventRefFilterType.AccelerationHi:
                    EventRefNode.MergeHi(ref node.AccelerationHiInternal, _values[0]);
                    return;
                case EventRefFilterType.ImpactLo:
                    EventRefNode.MergeLo(ref node.ImpactLoInternal, _values[0]);
                    return;
                case EventRefFilterType.ImpactHi:
                    EventRefNode.MergeHi(ref node.ImpactHiInternal, _values[0]);
                    return;
                case EventRefFilterType.Reference:
                    foreach (EventRefFilter child in _childFilters)
                        child.AddValuesToNode(node);
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Unexpected type = {0}", _type));
            }
        }

        /// <summary>
        /// Determines whether this filter includes only data supported by the specified filters enumeration.
        /// </summary>
        /// <param name="requirements">Describes the type of query that will use these filters, which can restrict the filters in various ways.</param>
        /// <param name="supportedFilters">The supported filters.</param>
        /// <returns>True if it is supported; false if not.</returns>
        public bool CheckRequirements(EventRefRequirements requirements, EventRefFilters supportedFilters)
        {
            switch (_type)
            {
                case EventRefFilterType.Function:
                    if ((requirements & EventRefRequirements.SimpleListOnly) == EventRefRequirements.SimpleListOnly)
                    {
                        if (_values[0] != (int)EventRefFilterFunction.And)
                            return false;
                    }
                    // A node can hold only an "and" or an "or" of simple field lists, so "not" is
                    // rejected here.
                    if ((requirements & EventRefRequirements.NodeOnly) == EventRefRequirements.NodeOnly)
                    {
                        bool defaultChildFilterValue;
                        EventRefFilterFunction function = (EventRefFilterFunction)_values[0];
                        switch (function)
                        {
                            case EventRefFilterFunction.And:
                                defaultChildFilterValue = false;
                                break;
                            case EventRefFilterFunction.Or:
                                defaultChildFilterValue = true;
                                break;
                            case EventRefFilterFunction.Not:
                                return false;
                            default:
                                return false;
                        }
                        for (int childIndex = 0; childIndex < _childFilters.Count; ++childIndex)
                        {
                            EventRefFilter childFilter = _childFilters[childIndex];
                            if (childFilter.Type == EventRefFilterType.Function)
                            {
                                if (childFilter._values[0] != _values[0])
                                    return false;
                            }
                            else
                            {
                                for (int anotherIndex = childIndex + 1; anotherIndex < _childFilters.Count; ++anotherIndex)
                                {
                                    EventRefFilterType anotherType = _childFilters[anotherIndex].Type;
                                    if (anotherType != EventRefFilterType.Function)
                                    {
                                        // For "and", two field children of the same type make the
                                        // node unusable. For "or", two field children of different
                                        // types make it unusable. Nested function children are
                                        // accepted only when they use the same function as this
                                        // node.
                                        if ((childFilter.Type == anotherType) != defaultChildFilterValue)
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                    foreach (EventRefFilter child in _childFilters)
                    {
                        if (!child.CheckRequirements(requirements, supportedFilters))
                            return false;
                    }
                    break;
                case EventRefFilterType.StatTypeCode:
                    if ((supportedFilters & EventRefFilters.StatType) != EventRefFilters.StatType)
                        return false;
                    break;
                case EventRefFilterType.FreeReason:
                    if ((supportedFilters & EventRefFilters.FreeReason) != EventRefFilters.FreeReason)
                        return false;
                    break;
                case EventRefFilterType.ContinuityBitsSet:
                    if ((supportedFilters & EventRefFilters.ContinuityBit) != EventRefFilters.ContinuityBit)
                        return false;
                    break;
                case EventRefFilterType.Tackle:
                    if ((supportedFilters & EventRefFilters.Tackle) != EventRefFilters.Tackle)
                        return false;
                    break;
                case EventRefFilterType.Possession:
                    if ((supportedFilters & EventRefFilters.Possession) != EventRefFilters.Possession)
                        return false;
                    break;
                case EventRefFilterType.ElapsedMillisecsLo:
                case EventRefFilterType.ElapsedMillisecsHi:
                    if ((supportedFilters & EventRefFilters.ElapsedMillisecs) != EventRefFilters.ElapsedMillisecs)
                        return false;
                    break;
                case EventRefFilterType.Long2:
                    if ((supportedFilters & EventRefFilters.Long2) != EventRefFilters.Long2)
                        return false;
                    break;
                case EventRefFilterType.Long3:
                    if ((supportedFilters & EventRefFilters.Long3) != EventRefFilters.Long3)
                        return false;
                    break;
                case EventRefFilterType.Long4:
                    if ((supportedFilters & EventRefFilters.Long4) != EventRefFilters.Long4)
                        return false;
                    break;
                case EventRefFilterType.Long5:
                    if ((supportedFilters & EventRefFilters.Long5) != EventRefFilters.Long5)
                        return false;
                    break;
                case EventRefFilterType.Long6:
                    if ((supportedFilters & EventRefFilters.Long6) != EventRefFilters.Long6)
                        return false;
                    break;
                case EventRefFilterType.Long7:
                    if ((supportedFilters & EventRefFilters.Long7) != EventRefFilters.Long7)
                        return false;
                    break;
                case EventRefFilterType.Long8:
                    if ((supportedFilters & EventRefFilters.Long8) != EventRefFilters.Long8)
                        return false;
                    break;
                case EventRefFilterType.Long9:
                    if ((supportedFilters & EventRefFilters.Long9) != EventRefFilters.Long9)
                        return false;
                    break;
                case EventRefFilterType.DistanceCmsLo:
                case EventRefFilterType.DistanceCmsHi:
                    if ((supportedFilters & EventRefFilters.DistanceCms) != EventRefFilters.DistanceCms)
                        return false;
                    break;
                case EventRefFilterType.HeartRateLo:
                case EventRefFilterType.HeartRateHi:
                    if ((supportedFilters & EventRefFilters.HeartRate) != EventRefFilters.HeartRate)
                        return false;
                    break;
                case EventRefFilterType.SpeedLo:
                case EventRefFilterType.SpeedHi:
                    if ((supportedFilters & EventRefFilters.Speed) != EventRefFilters.Speed)
                        return false;
                    break;
                case EventRefFilterType.AccelerationLo:
                case EventRefFilterType.AccelerationHi:
                    if ((supportedFilters & EventRefFilters.Acceleration) != EventRefFilters.Acceleration)
                        return false;
                    break;
                case EventRefFilterType.ImpactLo:
                case EventRefFilterType.ImpactHi:
                    if ((supportedFilters & EventRefFilters.Impact) != EventRefFilters.Impact)
                        return false;
                    break;
                case EventRefFilterType.Reference:
                    foreach (EventRefFilter child in _childFilters)
                    {
                        if (!child.CheckRequirements(requirements, supportedFilters))
                            return false;
                    }
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Unexpected type = {0}", _type));
            }
            return true;
        }

        public T BuildCondition<T>(IEventRefConditionBuilder<T> builder)
        {
            switch (_type)
            {
                case EventRefFilterType.Function:
                    // Children are built first, in stored order, and then combined by the
                    // function.
                    T[] childConditions = new T[_childFilters.Count];
                    for (int childIndex = 0; childIndex < _childFilters.Count; ++childIndex)
                        childConditions[childIndex] = _childFilters[childIndex].BuildCondition(builder);
                    EventRefFilterFunction function = (EventRefFilterFunction)_values[0];
                    switch (function)
                    {
                        case EventRefFilterFunction.And:
                            return builder.BuildAnd(childConditions);
                        case EventRefFilterFunction.Or:
                            return builder.BuildOr(childConditions);
                        case EventRefFilterFunction.Not:
                            // A loaded "not" always has exactly one child, so index 0 is present.
                            return builder.BuildNot(childConditions[0]);
                        default:
                            throw new InvalidOperationException(String.Format("Unexpected function = {0}", function));
                    }
                case EventRefFilterType.StatTypeCode:
                    return builder.BuildFieldIn(EventRefConditionField.StatTypeCode, _stringValues);
                case EventRefFilterType.FreeReason:
                    return builder.BuildFieldIn(EventRefConditionField.FreeReason, _values);
                case EventRefFilterType.DistanceCmsLo:
                    return builder.BuildFieldLo(EventRefConditionField.DistanceCms, _values[0]);
                case EventRefFilterType.DistanceCmsHi:
                    return builder.BuildFieldHi(EventRefConditionField.DistanceCms, _values[0]);
                case EventRefFilterType.ContinuityBitsSet:
                    {
                        int mask = 0;
                        foreach (int bitOffset in _values)
                        {
                            // Each integer value is a bit offset, and the offsets are ORed into a
                            // single mask. For offsets {0, 3} the mask is 1 | 8 = 9, and the
                            // condition matches an event with any of those bits set. An offset of
                            // 32 or more wraps, because C# masks int shift counts to five bits.
                            mask |= 1 << bitOffset;
                        }
                        return builder.BuildFieldHasAnyBitSetInMask(EventRefConditionField.ContinuityBit, mask);
                    }
                case EventRefFilterType.Tackle:
                    return builder.BuildFieldIn(EventRefConditionField.Tackle, _values);
                case EventRefFilterType.Possession:
                    return builder.BuildFieldIn(EventRefConditionField.Possession, _values);
                case EventRefFilterType.ElapsedMillisecsLo:
                    // Elapsed milliseconds are mapped onto the Long1 condition field.
                    return builder.BuildFieldLo(EventRefConditionField.Long1, _values[0]);
                case EventRefFilterType.ElapsedMillisecsHi:
                    return builder.BuildFieldHi(EventRefConditionField.Long1, _values[0]);
                case EventRefFilterType.Long2:
                    return builder.BuildFieldIn(EventRefConditionField.Long2, _values);
                case EventRefFilterType.Long3:
                    return builder.BuildFieldIn(EventRefConditionField.Long3, _values);
                case EventRefFilterType.Long4:
                    return builder.BuildFieldIn(EventRefConditionField.Long4, _values);
                case EventRefFilterType.Long5:
                    return builder.BuildFieldIn(EventRefConditionField.Long5, _values);
                case EventRefFilterType.Long6:
                    return builder.BuildFieldIn(EventRefConditionField.Long6, _values);
                case EventRefFilterType.Long7:
                    return builder.BuildFieldIn(EventRefConditionField.Long7, _values);
                case EventRefFilterType.Long8:
                    return builder.BuildFieldIn(EventRefConditionField.Long8, _values);
                case EventRefFilterType.Long9:
                    return builder.BuildFieldIn(EventRefConditionField.Long9, _values);
                case EventRefFilterType.SpeedLo:
                    return builder.BuildFieldLo(EventRefConditionField.Speed, _values[0]);
                case EventRefFilterType.SpeedHi:
                    return builder.BuildFieldHi(EventRefConditionField.Speed, _values[0]);
                case EventRefFilterType.AccelerationLo:
                    return builder.BuildFieldLo(EventRefConditionField.Acceleration, _values[0]);
                case EventRefFilterType.AccelerationHi:
                    return builder.BuildFieldHi(EventRefConditionField.Acceleration, _values[0]);
                case EventRefFilterType.HeartRateLo:
                    return builder.BuildFieldLo(EventRefConditionField.HeartRate, _values[0]);
                case EventRefFilterType.HeartRateHi:
                    return builder.BuildFieldHi(EventRefConditionField.HeartRate, _values[0]);
                case EventRefFilterType.ImpactLo:
                    return builder.BuildFieldLo(EventRefConditionField.Impact, _values[0]);
                case EventRefFilterType.ImpactHi:
                    return builder.BuildFieldHi(EventRefConditionField.Impact, _values[0]);
                case EventRefFilterType.Reference:
                    // A loaded reference always has exactly one child, the resolved base filter.
                    return _childFilters[0].BuildCondition<T>(builder);
                default:
                    throw new InvalidOperationException(String.Format("Unexpected type = {0}", _type));
            }
        }
    }
}

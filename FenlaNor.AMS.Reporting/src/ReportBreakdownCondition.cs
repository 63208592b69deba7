/*
 * Holds one filter condition as a tree: leaf comparisons carry a field and a list of values, and
 * AND/OR/NOT nodes carry child conditions instead. Conditions are read from and written to XML
 * elements with type, field and comma-joined values attributes, plus nested "condition" children.
 * Both directions use ValidateFieldAndValues to keep comparisons and logical nodes apart. The
 * field is stored split into a breakdown type and a name by ParseField, and FieldToString rejoins
 * them. CombineConditions ANDs two trees and, where it can, intersects Equals value lists on the
 * same field instead of adding another conjunct; Clone copies the whole tree deeply.
 */
using System;
using System.Collections.Generic;
using System.Xml;

// ReSharper disable once CheckNamespace
namespace FenlaNor.AMS.Reporting
{
    public sealed class ReportBreakdownCondition
    {
        public const string DefaultElementName = "condition";

        private const string _attributeType = "type";
        private const string _attributeField = "field";
        private const string _attributeValues = "values";

        private const string _childCondition = "condition";

        public readonly ReportBreakdownConditionType Type;

        /// <summary>
        /// None_ when the field had no recognized "item." prefix; _fieldName then holds the whole
        /// field text, otherwise only the part after the dot.
        /// </summary>
        private ReportBreakdownType _fieldType = ReportBreakdownType.None_;
        private string _fieldName;

        /// <summary>
        /// Null for logical nodes built by CreateFromChildConditions, and for elements read without
        /// a values attribute.
        /// </summary>
        public string[] Values;
        /// <summary>
        /// Starts as the shared empty array. The XML constructor compares against it by reference
        /// to detect its first child. Array.Resize always allocates a new array, so appending never
        /// alters the shared instance.
        /// </summary>
        public ReportBreakdownCondition[] ChildConditions = _childConditionsEmpty;

        private static readonly ReportBreakdownCondition[] _childConditionsEmpty = new ReportBreakdownCondition[0];

        /// <summary>
        /// Maps each item name to its breakdown type, for enum values from Group up to but not
        /// including 48, using ordinal (case-sensitive) keys; Dictionary.Add throws if two types
        /// report the same item name.
        /// </summary>
        private static Dictionary<string, ReportBreakdownType> LoadItemNameToBreakdownType()
        {
            var result = new Dictionary<string, ReportBreakdownType>(48, StringComparer.Ordinal);
            for (var type = ReportBreakdownType.Group; (int)type < 48; ++type)
            {
                result.Add(ReportBreakdown.GetItemNameFromBreakdownType(type), type);
            }
            return result;
        }

        public static ReportBreakdownCondition CreateByType(ReportBreakdownConditionType type)
        {
            return new ReportBreakdownCondition(type);
        }

        public static ReportBreakdownCondition CreateCopy(ReportBreakdownCondition from)
        {
            var to = new ReportBreakdownCondition(from.Type);
            CloneMembers(from, to);
            return to;
        }

        public static ReportBreakdownCondition CreateFromXml(XmlReader reader, string elementName)
        {
            return new ReportBreakdownCondition(reader, elementName);
        }

        /// <summary>
        /// Splits an "item.name" field string into type and name with ParseField, then delegates to
        /// the overload below.
        /// </summary>
        public static ReportBreakdownCondition CreateFromValues(
            ReportBreakdownConditionType type,
            string field,
            string[] values)
        {
            ReportBreakdownType fieldType;
            string fieldName;
            ParseField(field, out fieldType, out fieldName);
            return CreateFromValues(type, fieldType, fieldName, values);
        }

        /// <summary>
        /// No validation happens here. A bad type/field/values combination only surfaces when
        /// ValidateFieldAndValues runs in WriteXml.
        /// </summary>
        public static ReportBreakdownCondition CreateFromValues(
            ReportBreakdownConditionType type,
            ReportBreakdownType fieldType,
            string fieldName,
            string[] values)
        {
            var result = CreateByType(type);
            result._fieldType = fieldType;
            result._fieldName = fieldName;
            result.Values = values;
            result.ChildConditions = _childConditionsEmpty;
            return result;
        }

        public static ReportBreakdownCondition CreateFromChildConditions(
            ReportBreakdownConditionType type,
            ReportBreakdownCondition[] childConditions)
        {
            var result = CreateByType(type);
            // Assigning null through the Field setter resets both _fieldType to None_ and
            // _fieldName to null.
            result.Field = null;
            result.Values = null;
            result.ChildConditions = childConditions;
            return result;
        }

        /// <summary>
        /// Neither input is copied. The result can be one of the inputs itself, or a new node whose
        /// children are the inputs' own objects. A null on either side returns the other side
        /// unchanged.
        /// </summary>
        public static ReportBreakdownCondition CombineConditions(
            ReportBreakdownCondition existingCondition,
            ReportBreakdownCondition additionalCondition)
        {
            if (additionalCondition == null)
            {
                return existingCondition;
            }
            else if (existingCondition == null)
            {
                return additionalCondition;
            }

            // An Equals on the new side is merged into the existing tree. Failing that, an Equals
            // on the existing side is tried the other way round. The merge function intersects
            // values, so either order gives the same value set.
            if (additionalCondition.Type == ReportBreakdownConditionType.Equals)
            {
                // Never merge up, i.e. make "FILTER age = 15 AND age = 16" when merging the new age=16 condition
                // into original age=15 condition. On the other hand, always merge down if possible
                // (it reduces the amount of SQL conjugates).
                var mergedCondition = CreateMergedEqualsCondition(existingCondition, additionalCondition);
                if (mergedCondition != null)
                {
                    return mergedCondition;
                }
            }
            else if (existingCondition.Type == ReportBreakdownConditionType.Equals)
            {
                // Merge the additional condition with the existing EQUALS condition
                var mergedCondition = CreateMergedEqualsCondition(additionalCondition, existingCondition);
                if (mergedCondition != null)
                {
                    return mergedCondition;
                }
            }

            // Flattens AND nodes by one level instead of nesting them. Example: existing AND(a, b)
            // plus additional c gives AND(a, b, c). Existing a plus additional AND(b, c) gives
            // AND(a, b, c).
            var childConditions = new List<ReportBreakdownCondition>();

            if (existingCondition.Type == ReportBreakdownConditionType.And)
            {
                childConditions.AddRange(existingCondition.ChildConditions);
            }
            else
            {
                childConditions.Add(existingCondition);
            }

            if (additionalCondition.Type == ReportBreakdownConditionType.And)
            {
                childConditions.AddRange(additionalCondition.ChildConditions);
            }
            else
            {
                childConditions.Add(additionalCondition);
            }

            return CreateFromChildConditions(ReportBreakdownConditionType.And, childConditions.ToArray());
        }

        // EQUALS condition is tricky especially when it contains multiple values because their
        // disjunction becomes mixed with the conjunction of HAVING mask SQL generation.
        private static ReportBreakdownCondition CreateMergedEqualsCondition(
            ReportBreakdownCondition searchCondition,
            ReportBreakdownCondition equalsCondition)
        {
            // Returns null when no mergeable Equals leaf is found. Only an Equals leaf, or an AND
            // node searched recursively, can match; OR and NOT subtrees are never searched, and a
            // top-level comparison other than Equals falls through to null.
            switch (searchCondition.Type)
            {
                case ReportBreakdownConditionType.Equals:
                    // Fields are compared case-insensitively on their joined "item.name" form, but
                    // values are matched with Array.IndexOf, which uses ordinal string equality.
                    if (string.Equals(
                        searchCondition.Field,
                        equalsCondition.Field,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        // Keeps the values of searchCondition that also appear in equalsCondition,
                        // in searchCondition's order. Example: {a, b, c} and {b, c, d} give {b,
                        // c}. Disjoint lists give an empty array, which ValidateFieldAndValues
                        // rejects for Equals when written.
                        var mergedValues = new string[searchCondition.Values.Length];
                        var mergedValuesLength = 0;
                        for (var i = 0; i < searchCondition.Values.Length; ++i)
                        {
                            var value = searchCondition.Values[i];
                            if (Array.IndexOf(equalsCondition.Values, value) >= 0)
                            {
                                mergedValues[mergedValuesLength++] = value;
                            }
                        }
                        Array.Resize(ref mergedValues, mergedValuesLength);
                        return CreateFromValues(ReportBreakdownConditionType.Equals, searchCondition.Field, mergedValues);
                    }
                    break;
                case ReportBreakdownConditionType.And:
                    ReportBreakdownCondition mergedCondition = null;
                    int mergedIndex;
                    // Stops at the first child that merges, so at most one leaf is rewritten even
                    // if several children match the same field.
                    for (mergedIndex = 0; mergedIndex < searchCondition.ChildConditions.Length; ++mergedIndex)
                    {
                        mergedCondition = CreateMergedEqualsCondition(
                            searchCondition.ChildConditions[mergedIndex],
                            equalsCondition);
                        if (mergedCondition != null)
                        {
                            break;
                        }
                    }
                    if (mergedCondition != null)
                    {
                        var mergedChildCondition =
                            new ReportBreakdownCondition[searchCondition.ChildConditions.Length];
                        // Copies the array, not the children. All children other than the replaced
                        // one are shared with searchCondition.
                        Array.Copy(
                            searchCondition.ChildConditions,
                            mergedChildCondition,
                            searchCondition.ChildConditions.Length);
                        mergedChildCondition[mergedIndex] = mergedCondition;
                        return CreateFromChildConditions(ReportBreakdownConditionType.And, mergedChildCondition);
                    }
                    break;
            }
            return null;
        }

        private ReportBreakdownCondition(ReportBreakdownConditionType newType)
        {
            Type = newType;
        }

        /// <summary>
        /// Requires the reader to be positioned on a start element with the given name. It consumes
        /// the whole element including its children and leaves the reader on the node after it.
        /// Unknown attributes are ignored.
        /// </summary>
        private ReportBreakdownCondition(XmlReader reader, string elementName)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != elementName)
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            }

            string readField = null;
            var readType = ReportBreakdownConditionType.None_;
            string readValues = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeType:
                            // Type_Parse throws on unknown text, so readType is None_ only before
                            // the first type attribute.
                            if (readType != ReportBreakdownConditionType.None_)
                            {
                                throw new InvalidOperationException("Duplicate type attribute");
                            }
                            readType = Type_Parse(reader.Value);
                            break;
                        case _attributeField:
                            if (readField != null)
                            {
                                throw new InvalidOperationException("Duplicate field attribute");
                            }
                            readField = reader.Value;
                            break;
                        case _attributeValues:
                            if (readValues != null)
                            {
                                throw new InvalidOperationException("Duplicate values attribute");
                            }
                            readValues = reader.Value;
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                // Returns from the attributes to the element so that IsEmptyElement and Read below
                // act on the element itself.
                reader.MoveToElement();
            }

            if (readType == ReportBreakdownConditionType.None_)
            {
                throw new InvalidOperationException("Missing/invalid type attribute = " + readType.ToString());
            }

            string[] readValuesSplit = null;
            // Splits on commas only when no '(' or '[' appears before the first comma. "1,2,3"
            // gives three values, "f(1,2)" stays one value, and "a,(b" gives "a" and "(b". An
            // absent or empty attribute leaves values null.
            if (!string.IsNullOrEmpty(readValues))
            {
                var commaIndex = readValues.IndexOf(',');
                if (commaIndex >= 0 && readValues.IndexOfAny(new char[] { '(', '[' }, 0, commaIndex) < 0)
                {
                    readValuesSplit = readValues.Split(',');
                }
                if (readValuesSplit == null)
                {
                    readValuesSplit = new string[] { readValues };
                }
            }

            // Checked before any field is assigned, so a bad element throws without the reader
            // moving past its start tag.
            ValidateFieldAndValues(readType, readField, readValuesSplit);
            Type = readType;
            Field = readField;
            Values = readValuesSplit;

            ChildConditions = _childConditionsEmpty;
            var childConditionCount = 0;
            if (!reader.IsEmptyElement)
            {
                // Steps inside the element. Each child "condition" is parsed recursively, which
                // consumes it. Every other node is skipped, and the loop ends at this element's
                // end tag or at end of input.
                reader.Read();
                var isEndReached = false;
                while (!isEndReached)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            isEndReached = true;
                            break;
                        case XmlNodeType.Element:
                            if (reader.Name == _childCondition)
                            {
                                if (ChildConditions == _childConditionsEmpty)
                                {
                                    // Capacity grows as 1, 2, 4, 8 as children arrive and is
                                    // trimmed to the exact count after the loop.
                                    ChildConditions = new ReportBreakdownCondition[1];
                                }
                                else if (ChildConditions.Length <= childConditionCount)
                                {
                                    Array.Resize(ref ChildConditions, childConditionCount * 2);
                                }
                                ChildConditions[childConditionCount++] = CreateFromXml(reader, _childCondition);
                            }
                            else
                            {
                                reader.Skip();
                            }
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
            }
            // Moves past the end tag, or past the start tag itself when the element was empty.
            reader.Read();

            if (childConditionCount > 0)
            {
                Array.Resize(ref ChildConditions, childConditionCount);
            }

            // Sanity check.
            var mustHaveChildNodes = false;
            // Logical nodes need at least one child and comparisons need none. NOT is not limited
            // to one child here, unlike in AppendChildren.
            switch (Type)
            {
                case ReportBreakdownConditionType.And:
                case ReportBreakdownConditionType.Or:
                case ReportBreakdownConditionType.Not:
                    mustHaveChildNodes = true;
                    break;
            }
            if (mustHaveChildNodes == (ChildConditions.Length == 0))
            {
                throw new InvalidOperationException(
                    string.Format("Invalid child node count = {0} for condition type = {1}",
                        ChildConditions.Length, Type.ToString()));
            }
        }

        /// <summary>
        /// Comparison types need a non-empty field and at least one value. AND/OR/NOT need an empty
        /// field and no values. Any other type, including None_, throws.
        /// </summary>
        private static void ValidateFieldAndValues(
            ReportBreakdownConditionType type,
            string field,
            string[] values)
        {
            bool mustHaveFieldValues;
            switch (type)
            {
                case ReportBreakdownConditionType.Equals:
                case ReportBreakdownConditionType.NotEquals:
                case ReportBreakdownConditionType.LessThan:
                case ReportBreakdownConditionType.LessThanOrEqualTo:
                case ReportBreakdownConditionType.GreaterThan:
                case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                    mustHaveFieldValues = true;
                    break;
                case ReportBreakdownConditionType.And:
                case ReportBreakdownConditionType.Or:
                case ReportBreakdownConditionType.Not:
                    mustHaveFieldValues = false;
                    break;
                default:
                    throw new InvalidOperationException("Unexpected condition type = " + type.ToString());
            }

            bool isFieldEmpty = string.IsNullOrEmpty(field);
            bool areValuesEmpty = (values == null || values.Length == 0);
            if (mustHaveFieldValues == isFieldEmpty)
            {
                throw new InvalidOperationException("Field mismatch for condition type = " + type.ToString());
            }
            if (mustHaveFieldValues == areValuesEmpty)
            {
                throw new InvalidOperationException("Values mismatch for condition type = " + type.ToString());
            }
        }

        /// <summary>
        /// Matches exactly and case-sensitively, as the inverse of Type_ToString. "AND" or "=="
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        internal static ReportBreakdownConditionType Type_Parse(string value)
        {
            switch (value)
            {
                case "=":
                    return ReportBreakdownConditionType.Equals;
                case "<>":
                    return ReportBreakdownConditionType.NotEquals;
                case "<":
                    return ReportBreakdownConditionType.LessThan;
                case "<=":
                    return ReportBreakdownConditionType.LessThanOrEqualTo;
                case ">":
                    return ReportBreakdownConditionType.GreaterThan;
                case ">=":
                    return ReportBreakdownConditionType.GreaterThanOrEqualTo;
                case "and":
                    return ReportBreakdownConditionType.And;
                case "or":
                    return ReportBreakdownConditionType.Or;
                case "not":
                    return ReportBreakdownConditionType.Not;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        internal static string Type_ToString(ReportBreakdownConditionType value)
        {
            switch (value)
            {
                case ReportBreakdownConditionType.Equals:
                    return "=";
                case ReportBreakdownConditionType.NotEquals:
                    return "<>";
                case ReportBreakdownConditionType.LessThan:
                    return "<";
                case ReportBreakdownConditionType.LessThanOrEqualTo:
                    return "<=";
                case ReportBreakdownConditionType.GreaterThan:
                    return ">";
                case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                    return ">=";
                case ReportBreakdownConditionType.And:
                    return "and";
                case ReportBreakdownConditionType.Or:
                    return "or";
                case ReportBreakdownConditionType.Not:
                    return "not";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }

        /// <summary>
        /// The getter rebuilds the joined text on each call, and the setter re-parses it. Assigning
        /// and reading back returns the same text when the prefix is a recognized item name.
        /// </summary>
        public string Field
        {
            get
            {
                return FieldToString(_fieldType, _fieldName);
            }
            set
            {
                ParseField(value, out _fieldType, out _fieldName);
            }
        }

        /// <summary>
        /// Example: "abc.def" whose prefix "abc" is not a known item name gives type None_ and name
        /// "abc.def". A leading dot such as ".x" is never treated as a separator because the index
        /// must be above 0. Null gives None_ and null.
        /// </summary>
        internal static void ParseField(string field, out ReportBreakdownType fieldType, out string fieldName)
        {
            fieldType = ReportBreakdownType.None_;
            fieldName = field;

            if (field != null)
            {
                var typeSeparatorIndex = field.IndexOf('.');

                // If type separator was not found, field name is simply a regular breakdown column identifier.
                if (typeSeparatorIndex > 0)
                {
                    fieldType = ReportBreakdown.TryParseItemName(field.Substring(0, typeSeparatorIndex));

                    // TryParseItemName() returns the default value when it receives invalid item name. Let's check
                    // the value for validity, and don't modify fieldName when the value is default.
                    if (fieldType != ReportBreakdownType.None_)
                    {
                        fieldName = field.Substring(typeSeparatorIndex + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Types numbered 0 through 47 are written as "itemName.fieldName". Any other value returns
        /// the name alone.
        /// </summary>
        internal static string FieldToString(ReportBreakdownType fieldType, string fieldName)
        {
            if ((int)fieldType > -1 && (int)fieldType < 48)
            {
                return
                    ReportBreakdown.GetItemNameFromBreakdownType(fieldType) +
                    "." +
                    fieldName;
            }
            else
            {
                return fieldName;
            }
        }

        public ReportBreakdownType RawFieldType
        {
            get { return _fieldType; }
        }

        public string RawFieldName
        {
            get { return _fieldName; }
        }

        /// <summary>
        /// Validation runs after the start tag and type attribute have been written, so a failure
        /// leaves the writer inside an unfinished element.
        /// </summary>
        public void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString(_attributeType, Type_ToString(Type));

            var field = Field;
            ValidateFieldAndValues(Type, field, Values);
            if (!string.IsNullOrEmpty(field))
            {
                writer.WriteAttributeString(_attributeField, field);
            }
            if (Values != null && Values.Length != 0)
            {
                // Values are joined with bare commas. A value that itself contains a comma is
                // split apart again on reading unless '(' or '[' comes before the first comma.
                var valuesBuilder = new System.Text.StringBuilder();
                var valueOrComma = "";
                for (var i = 0; i < Values.Length; ++i)
                {
                    valuesBuilder.Append(valueOrComma).Append(Values[i]);
                    valueOrComma = ",";
                }
                writer.WriteAttributeString(_attributeValues, valuesBuilder.ToString());
            }
            for (var i = 0; i < ChildConditions.Length; ++i)
            {
                // Children always use the "condition" element name, whatever elementName this node
                // was written with, because the reader only recognizes that name for children.
                ChildConditions[i].WriteXml(writer, _childCondition);
            }
            writer.WriteEndElement();
        }


        public void AppendChild(ReportBreakdownCondition childCondition)
        {
            AppendChildren(new ReportBreakdownCondition[] { childCondition });
        }

        /// <summary>
        /// AND and OR accept any number of children, NOT at most one in total, and comparison types
        /// none. Null entries in the array are appended without checks.
        /// </summary>
        public void AppendChildren(ReportBreakdownCondition[] newChildConditions)
        {
            if (newChildConditions == null)
            {
                throw new ArgumentNullException("newChildConditions");
            }

            switch (Type)
            {
                case ReportBreakdownConditionType.And:
                case ReportBreakdownConditionType.Or:
                    // No limits for AND/OR currently.
                    break;
                case ReportBreakdownConditionType.Not:
                    if (ChildConditions.Length + newChildConditions.Length > 1)
                    {
                        throw new InvalidOperationException("Attempt to add more than one child to NOT condition");
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unexpected type (cannot have child conditions) = "
                        + Type.ToString());
            }

            int oldChildConditionCount = ChildConditions.Length;
            // Resizing replaces the array, so a ChildConditions reference taken earlier still sees
            // the old contents.
            Array.Resize(ref ChildConditions, oldChildConditionCount + newChildConditions.Length);
            Array.Copy(newChildConditions, 0, ChildConditions, oldChildConditionCount, newChildConditions.Length);
        }

        /// <summary>
        /// A null newValues throws NullReferenceException at newValues.Length. Works on any
        /// condition type, with no validation.
        /// </summary>
        public void AppendValues(string[] newValues)
        {
            int oldValueCount;
            if (Values == null)
            {
                oldValueCount = 0;
            }
            else
            {
                oldValueCount = Values.Length;
            }

            // Grows to the largest possible size first. Each new value is then kept only if it is
            // absent from the existing values and from those already appended, and the array is
            // trimmed at the end. Example: {a, b} plus {b, c, c} gives {a, b, c}.
            Array.Resize(ref Values, oldValueCount + newValues.Length);
            for (int i = 0; i < newValues.Length; ++i)
            {
                if (Array.IndexOf(Values, newValues[i], 0, oldValueCount) < 0)
                {
                    Values[oldValueCount] = newValues[i];
                    ++oldValueCount;
                }
            }

            Array.Resize(ref Values, oldValueCount);
        }

        public ReportBreakdownCondition Clone()
        {
            return CreateCopy(this);
        }

        /// <summary>
        /// Type is readonly, so it is set through the constructor in CreateCopy, and only the other
        /// members are copied here. Value strings are shared, the arrays themselves are new, and
        /// children are cloned recursively.
        /// </summary>
        private static void CloneMembers(ReportBreakdownCondition from, ReportBreakdownCondition to)
        {
            to._fieldType = from._fieldType;
            to._fieldName = from._fieldName;
            to.Values = CloneValues(from.Values);
            to.ChildConditions = CloneChildConditions(from.ChildConditions);
        }

        private static string[] CloneValues(string[] from)
        {
            if (from == null)
            {
                return null;
            }
            var to = new string[from.Length];
            Array.Copy(from, to, from.Length);
            return to;
        }

        private static ReportBreakdownCondition[] CloneChildConditions(ReportBreakdownCondition[] from)
        {
            if (from == null)
            {
                return null;
            }
            var to = new ReportBreakdownCondition[from.Length];
            for (var i = 0; i < from.Length; ++i)
            {
                // Null child entries stay null instead of throwing.
                to[i] = from[i] == null ? null : from[i].Clone();
            }
            return to;
        }
    }
}

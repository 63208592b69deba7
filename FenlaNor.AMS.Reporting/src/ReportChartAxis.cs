/*
 * Models one chart axis and moves it to and from an "axis" XML element, with deep copying through
 * Clone and CreateCopy. CreateDefault gives an axis whose type and visibility follow from its
 * target, while CreateFromXml reads attributes first and then child elements for title, label,
 * minimum, maximum and any number of range items. WriteXml writes an attribute only when its value
 * differs from the default the XML constructor starts from, so absent attributes read back as
 * those defaults. The string conversion helpers come in matched pairs, and unknown text or enum
 * values throw ArgumentOutOfRangeException.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting
{
    // Defines an axis
    public sealed class ReportChartAxis
    {
        /// <summary>
        /// Tag name that CreateFromXml requires the reader to be positioned on and that WriteXml
        /// emits; the private constants below are the attribute and child names used in both
        /// directions.
        /// </summary>
        public const string ElementName = "axis";
        private const string _attributeTarget = "target";
        private const string _attributeType = "type";
        private const string _attributeVisible = "visible";
        private const string _attributeReverse = "reverse";
        private const string _attributeShowMinorTicks = "showMinorTicks";
        private const string _attributeMajorTickTimeInterval = "majorTickTimeInterval";
        private const string _attributeMajorTickInterval = "majorTickInterval";
        private const string _attributeMinorTickCount = "minorTickCount";
        private const string _attributeArgumentScaleType = "argumentScaleType";
        private const string _attributeGridOffset = "gridOffset";
        private const string _childTitle = "title";
        private const string _childLabel = "label";
        private const string _childMinimum = "minimum";
        private const string _childMaximum = "maximum";
        private const string _childReportChartAxisRangeItems = "rangeItem";

        /// <summary>
        /// None_ marks an unset target or type: the XML constructor throws if either is still None_
        /// after the attributes are read.
        /// </summary>
        public ReportChartAxisTarget Target = ReportChartAxisTarget.None_;
        public ReportChartAxisType Type = ReportChartAxisType.None_;

        public bool Visible = true;
        public ReportChartTitle Title;

        public ReportChartLabel Label;

        public ReportExpression Minimum;
        public ReportExpression Maximum;

        public bool Reverse = false;

        public bool ShowMinorTicks = true;
        /// <summary>
        /// 0 means no fixed major interval; WriteXml writes it only when it is greater than zero.
        /// </summary>
        public double MajorTickInterval = 0;
        public ReportChartAxisTickTimeInterval MajorTickTimeInterval = ReportChartAxisTickTimeInterval.Unset;
        /// <summary>
        /// -1 is the default. WriteXml writes only positive counts, so both -1 and 0 read back as
        /// -1.
        /// </summary>
        public int MinorTickCount = -1;

        public ReportChartSeriesArgumentScaleType ArgumentScaleType = ReportChartSeriesArgumentScaleType.Unspecified;
        /// <summary>
        /// After an XML read this holds exactly the items found, in document order, and is an empty
        /// array when there are none; null entries are skipped by WriteXml.
        /// </summary>
        public ReportChartAxisRangeItem[]? AxisRangeItems = null;
        /// <summary>
        /// WriteXml writes this only when it is greater than zero, so a zero or negative offset
        /// reads back as 0.
        /// </summary>
        public int GridOffset = 0;
        
        public static ReportChartAxis CreateDefault(ReportChartAxisTarget target)
        {
            return new ReportChartAxis(target);
        }

        public static ReportChartAxis CreateFromXml(XmlReader reader)
        {
            return new ReportChartAxis(reader);
        }

        /// <summary>
        /// Deep copy: nested objects and range items are cloned, not shared with the source.
        /// </summary>
        public ReportChartAxis Clone()
        {
            return CreateCopy(this);
        }
        public static ReportChartAxis CreateCopy(ReportChartAxis from)
        {
            // Starting from the default axis gives the new object a fresh Title and Label;
            // CloneMembers then overwrites every field, so those defaults do not survive.
            var to = CreateDefault(from.Target);
            CloneMembers(from, to);
            return to;
        }

        private static void CloneMembers(ReportChartAxis from, ReportChartAxis to)
        {
            // Assigns clones for reference members, or null where the source is null; the
            // value-type settings are assigned directly after that.
            to.AxisRangeItems = CloneReportChartAxisRangeItems(from.AxisRangeItems);
            to.Label = from.Label == null ? null : from.Label.Clone();
            to.Maximum = from.Maximum == null ? null : from.Maximum.Clone();
            to.Minimum = from.Minimum == null ? null : from.Minimum.Clone();
            to.Title = from.Title == null ? null : from.Title.Clone();
            to.ArgumentScaleType = from.ArgumentScaleType;
            to.MajorTickInterval = from.MajorTickInterval;
            to.MajorTickTimeInterval = from.MajorTickTimeInterval;
            to.MinorTickCount = from.MinorTickCount;
            to.Reverse = from.Reverse;
            to.ShowMinorTicks = from.ShowMinorTicks;
            to.Target = from.Target;
            to.Type = from.Type;
            to.Visible = from.Visible;
            to.GridOffset = from.GridOffset;
        }

        /// <summary>
        /// Returns null for null input, and otherwise a same-length array where each non-null item
        /// is cloned and null slots stay null.
        /// </summary>
        private static ReportChartAxisRangeItem[]? CloneReportChartAxisRangeItems(ReportChartAxisRangeItem[]? from)
        {
            if (from == null)
                return null;
            var to = new ReportChartAxisRangeItem[from.Length];
            for (int i = 0; i < from.Length; i++)
            {
                to[i] = (from[i] == null ? null! : from[i].Clone());
            }
            return to;
        }

        /// <summary>
        /// An X axis becomes a Category axis and every other target a Value axis. Only X2 starts
        /// hidden, so a default Y2 axis is visible. Title and Label get default objects, Minimum
        /// and Maximum stay null, and the range item list starts empty.
        /// </summary>
        private ReportChartAxis(ReportChartAxisTarget target)
        {
            Target = target;
            if (target == ReportChartAxisTarget.X)
                Type = ReportChartAxisType.Category;
            else
                Type = ReportChartAxisType.Value;

            if (target == ReportChartAxisTarget.X2)
                Visible = false;

            Title = ReportChartTitle.CreateDefault("");
            Label = ReportChartLabel.CreateDefault();
            AxisRangeItems = new ReportChartAxisRangeItem[0];
        }

        /// <summary>
        /// Reads one axis element, and on return the reader is past that element. All attributes
        /// are read first, then the reader goes back to the element so it can check IsEmptyElement
        /// and read the children.
        /// </summary>
        private ReportChartAxis(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

            // Invariant culture keeps number parsing independent of the machine locale, matching
            // the invariant formatting used in WriteXml.
            var ic = CultureInfo.InvariantCulture;
            // Attribute values go into locals and are copied to fields only after target and type
            // have been checked, so a missing attribute throws before any of those fields is set.
            var target = ReportChartAxisTarget.None_;
            var type = ReportChartAxisType.None_;
            var visible = true;
            var reverse = false;
            var showMinorTicks = true;
            var minorTickCount = -1;
            var majorTickTimeInterval = ReportChartAxisTickTimeInterval.Unset;
            var majorTickInterval = 0d;
            ArgumentScaleType = ReportChartSeriesArgumentScaleType.Unspecified;
            var axisRangeItemCount = 0;
            GridOffset = 0;
            AxisRangeItems = null;
            // Unknown attributes fall to the default case and are ignored. A malformed number or
            // an unknown enum word throws from the parser, which aborts the whole read.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeTarget:
                            target = ParseTarget(reader.Value);
                            break;
                        case _attributeType:
                            type = ParseType(reader.Value);
                            break;
                        case _attributeGridOffset:
                            GridOffset = int.Parse(reader.Value, ic);
                            break;
                        case _attributeVisible:
                            visible = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeReverse:
                            reverse = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeShowMinorTicks:
                            showMinorTicks = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeMinorTickCount:
                            minorTickCount = int.Parse(reader.Value, ic);
                            break;
                        case _attributeMajorTickInterval:
                            majorTickInterval = double.Parse(reader.Value, ic);
                            break;
                        case _attributeMajorTickTimeInterval:
                            majorTickTimeInterval = ParseTimeInterval(reader.Value);
                            break;
                        case _attributeArgumentScaleType:
                            ArgumentScaleType = ReportChartSeries.ParseArgumentScaleType(reader.Value);
                            break;
                        default:
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                // Moves the reader from the last attribute back to the element node;
                // IsEmptyElement and Read below depend on being positioned there.
                reader.MoveToElement();
            }
            if (target == ReportChartAxisTarget.None_)
                throw new InvalidOperationException("Missing/invalid target");
            if (type == ReportChartAxisType.None_)
                throw new InvalidOperationException("Missing/invalid type");
            Target = target;
            Type = type;
            Visible = visible;
            ShowMinorTicks = showMinorTicks;
            MajorTickInterval = majorTickInterval;
            MajorTickTimeInterval = majorTickTimeInterval;
            MinorTickCount = minorTickCount;
            Reverse = reverse;
            // Nested objects are cleared to null so that a second occurrence of the same child
            // element can be detected and rejected as a duplicate.
            Title = null!;
            Label = null!;
            Minimum = null!;
            Maximum = null!;
            // An element written as <axis/> has no children and no separate end tag, so the child
            // loop is skipped entirely.
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // Each child reader such as ReportChartTitle.CreateFromXml leaves the reader past
                // its element, so the loop sees the next sibling without a manual Read. Unknown
                // elements and non-element nodes such as whitespace or comments are passed over
                // with Skip. The loop ends on this element's end tag, or on None at the end of
                // input.
                while (true)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto ReadDone;
                        case XmlNodeType.Element:
                            {
                                var name = reader.Name;
                                switch (name)
                                {
                                    case _childTitle:
                                        if (Title != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        Title = ReportChartTitle.CreateFromXml(reader);
                                        break;
                                    case _childLabel:
                                        if (Label != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        Label = ReportChartLabel.CreateFromXml(reader);
                                        break;
                                    case _childMinimum:
                                        if (Minimum != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        Minimum = ReportExpression.CreateFromXml(reader, _childMinimum);
                                        break;
                                    case _childMaximum:
                                        if (Maximum != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        Maximum = ReportExpression.CreateFromXml(reader, _childMaximum);
                                        break;
                                    case _childReportChartAxisRangeItems:
                                        ReadChildXml(reader, ref AxisRangeItems, ref axisRangeItemCount, ReportChartAxisRangeItem.CreateFromXml);
                                        break;
                                    default:
                                        reader.Skip();
                                        break;
                                }
                            }
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
            ReadDone:
                ;
            }
            // Moves past the end tag, or past the self-closing element, so the caller continues
            // with the next node.
            reader.Read();

            // Trims the working array to the number of items actually read. Array.Resize on a null
            // array allocates a new one, so with no range items the result is an empty array
            // rather than null.
            Array.Resize(ref AxisRangeItems, axisRangeItemCount);

            // Title and Label are always non-null after a read, while Minimum and Maximum remain
            // null when their elements are absent.
            if (Title == null)
                Title = ReportChartTitle.CreateDefault("");
            if (Label == null)
                Label = ReportChartLabel.CreateDefault();
            
        }

        /// <summary>
        /// Matches the static CreateFromXml factories, such as
        /// ReportChartAxisRangeItem.CreateFromXml, so ReadChildXml can parse any repeated child
        /// type.
        /// </summary>
        private delegate T ChildXmlReader<T>(XmlReader reader);
        /// <summary>
        /// Appends one parsed child at index childCount and grows the array by doubling. From null
        /// the capacity goes to 1, then 2, then 4: for a third item, childCount is 2 and Length is
        /// 2, so the array is resized to 4. The caller trims the spare capacity when reading is
        /// finished.
        /// </summary>
        private static void ReadChildXml<T>(XmlReader reader, ref T[]? children, ref int childCount, ChildXmlReader<T> childReader)
        {
            if (children == null)
            {
                children = new T[1];
            }
            else
            {
                if (children.Length <= childCount)
                {
                    Array.Resize(ref children, 2 * childCount);
                }
            }
            children![childCount] = childReader(reader);
            childCount++;
        }

        /// <summary>
        /// Inverse of TargetToString. Matching is exact and case-sensitive, so "X" throws.
        /// </summary>
        internal static ReportChartAxisTarget ParseTarget(string value)
        {
            switch (value)
            {
                case "x":
                    return ReportChartAxisTarget.X;
                case "y":
                    return ReportChartAxisTarget.Y;
                case "y2":
                    return ReportChartAxisTarget.Y2;
                case "x2":
                    return ReportChartAxisTarget.X2;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        internal static string TargetToString(ReportChartAxisTarget value)
        {
            switch (value)
            {
                case ReportChartAxisTarget.X:
                    return "x";
                case ReportChartAxisTarget.Y:
                    return "y";
                case ReportChartAxisTarget.Y2:
                    return "y2";
                case ReportChartAxisTarget.X2:
                    return "x2";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }

        /// <summary>
        /// Accepts "unset" explicitly, even though WriteXml omits the attribute for Unset; both
        /// paths give Unset on read.
        /// </summary>
        private static ReportChartAxisTickTimeInterval ParseTimeInterval(string value)
        {
            switch (value)
            {
                case "day":
                    return ReportChartAxisTickTimeInterval.Day;
                case "hour":
                    return ReportChartAxisTickTimeInterval.Hour;
                case "millisecond":
                    return ReportChartAxisTickTimeInterval.Millisecond;
                case "minute":
                    return ReportChartAxisTickTimeInterval.Minute;
                case "month":
                    return ReportChartAxisTickTimeInterval.Month;
                case "quarter":
                    return ReportChartAxisTickTimeInterval.Quarter;
                case "second":
                    return ReportChartAxisTickTimeInterval.Second;
                case "unset":
                    return ReportChartAxisTickTimeInterval.Unset;
                case "week":
                    return ReportChartAxisTickTimeInterval.Week;
                case "year":
                    return ReportChartAxisTickTimeInterval.Year;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string TimeIntervalToString(ReportChartAxisTickTimeInterval value)
        {
            switch (value)
            {
                case ReportChartAxisTickTimeInterval.Unset:
                    return "unset";
                case ReportChartAxisTickTimeInterval.Year:
                    return "year";
                case ReportChartAxisTickTimeInterval.Quarter:
                    return "quarter";
                case ReportChartAxisTickTimeInterval.Month:
                    return "month";
                case ReportChartAxisTickTimeInterval.Week:
                    return "week";
                case ReportChartAxisTickTimeInterval.Day:
                    return "day";
                case ReportChartAxisTickTimeInterval.Hour:
                    return "hour";
                case ReportChartAxisTickTimeInterval.Minute:
                    return "minute";
                case ReportChartAxisTickTimeInterval.Second:
                    return "second";
                case ReportChartAxisTickTimeInterval.Millisecond:
                    return "millisecond";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }

        /// <summary>
        /// Only "value" and "category" are accepted, and any other text throws.
        /// </summary>
        private static ReportChartAxisType ParseType(string value)
        {
            switch (value)
            {
                case "value":
                    return ReportChartAxisType.Value;
                case "category":
                    return ReportChartAxisType.Category;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string TypeToString(ReportChartAxisType value)
        {
            switch (value)
            {
                case ReportChartAxisType.Category:
                    return "category";
                case ReportChartAxisType.Value:
                    return "value";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }

        /// <summary>
        /// Target and type are always written, since the XML constructor requires them; a None_
        /// target or type throws from its ToString helper. The other attributes are written only
        /// when they differ from the reader's defaults. Child elements are written in order title,
        /// label, minimum, maximum and then each non-null range item, and the reader accepts them
        /// in any order.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var ic = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(_attributeTarget, TargetToString(Target));
            writer.WriteAttributeString(_attributeType, TypeToString(Type));
            // Visible and ShowMinorTicks default to true, so only false is written; Reverse
            // defaults to false, so only true is written.
            if (!Visible)
                writer.WriteAttributeString(_attributeVisible, ReportUtils.BooleanToAttributeString(Visible));
            if (Reverse)
                writer.WriteAttributeString(_attributeReverse, ReportUtils.BooleanToAttributeString(Reverse));
            if (!ShowMinorTicks)
                writer.WriteAttributeString(_attributeShowMinorTicks, ReportUtils.BooleanToAttributeString(ShowMinorTicks));
            if (MajorTickTimeInterval != ReportChartAxisTickTimeInterval.Unset)
                writer.WriteAttributeString(_attributeMajorTickTimeInterval, TimeIntervalToString(MajorTickTimeInterval));
            if (MajorTickInterval > 0d)
                writer.WriteAttributeString(_attributeMajorTickInterval, MajorTickInterval.ToString(ic));
            if (MinorTickCount > 0)
                writer.WriteAttributeString(_attributeMinorTickCount, MinorTickCount.ToString(ic));
            if (GridOffset > 0)
                writer.WriteAttributeString(_attributeGridOffset, GridOffset.ToString(ic));
            if (ArgumentScaleType != ReportChartSeriesArgumentScaleType.Unspecified)
                writer.WriteAttributeString(_attributeArgumentScaleType, ReportChartSeries.ArgumentScaleTypeToString(ArgumentScaleType));

            if (Title != null)
                Title.WriteXml(writer);
            if (Label != null)
                Label.WriteXml(writer);
            if (Minimum != null)
                Minimum.WriteXml(writer, _childMinimum);
            if (Maximum != null)
                Maximum.WriteXml(writer, _childMaximum);
            if (AxisRangeItems != null)
            {
                for (int i = 0; i < AxisRangeItems.Length; i++)
                {
                    if (AxisRangeItems[i] != null)
                        AxisRangeItems[i].WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}

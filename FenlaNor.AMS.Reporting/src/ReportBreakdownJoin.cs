/*
 * Describes one join from a breakdown to a target breakdown type. It holds optional date-from and
 * date-to texts, a free-text condition expression, a null flag and an optional structured join
 * condition. CreateFromXml reads a "join" element and normalizes older forms. The deprecated
 * localField/targetField attributes become an Equals leaf, a leaf with no fields is dropped, and
 * dates missing from the element are taken from what the child condition returns. Public members
 * only read the state, which changes solely through CloneMembers when CreateCopy fills a new
 * instance.
 */
using System;
using System.Xml;

// ReSharper disable once CheckNamespace
namespace FenlaNor.AMS.Reporting
{
    public sealed class ReportBreakdownJoin
    {
        public const string ElementName = "join";

        private const string _attributeTargetType = "targetType";
        private const string _attributeDateFrom = "dateFrom";
        private const string _attributeDateTo = "dateTo";
        private const string _attributeCondition = "condition";
        private const string _attributeIsNull = "null";
        /// <summary>
        /// Only read, never written by WriteXml. They are turned into an Equals condition when no
        /// condition child is present.
        /// </summary>
        private const string _attributeLocalField_Deprecated = "localField";
        private const string _attributeTargetField_Deprecated = "targetField";

        private const string _childJoinCondition = "condition";

        private ReportBreakdownType _targetType;
        private string _dateFrom;
        private string _dateTo;
        private string _conditionExpression;
        private bool _isNull;
        private ReportBreakdownJoinCondition _condition;

        /// <summary>
        /// Only the target type is checked. Dates, the expression and the condition may be null or
        /// empty.
        /// </summary>
        public static ReportBreakdownJoin CreateFromValues(
            ReportBreakdownType targetType,
            string dateFrom,
            string dateTo,
            string conditionExpression,
            bool isNull,
            ReportBreakdownJoinCondition condition)
        {
            if (targetType == ReportBreakdownType.None_)
            {
                throw new ArgumentOutOfRangeException(_attributeTargetType,
                    "Unexpected target type = " + targetType.ToString());
            }
            return new ReportBreakdownJoin(targetType, dateFrom, dateTo, conditionExpression, isNull, condition);
        }

        private ReportBreakdownJoin(
            ReportBreakdownType targetType,
            string dateFrom,
            string dateTo,
            string conditionExpression,
            bool isNull,
            ReportBreakdownJoinCondition condition)
        {
            _targetType = targetType;
            _dateFrom = dateFrom;
            _dateTo = dateTo;
            _conditionExpression = conditionExpression;
            _isNull = isNull;
            _condition = condition;
        }

        public static ReportBreakdownJoin CreateCopy(ReportBreakdownJoin from)
        {
            // The private constructor skips the None_ check. These placeholder values are all
            // overwritten by CloneMembers.
            var to = new ReportBreakdownJoin(ReportBreakdownType.None_, "", "", "", false, null);
            CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// Same reader contract as the condition reader. It must start on a "join" start element
        /// and ends on the node after the element. Unknown attributes and unknown child elements
        /// are skipped.
        /// </summary>
        public static ReportBreakdownJoin CreateFromXml(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, ElementName))
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString()
                    + "/" + reader.Name);
            }

            var readTargetType = ReportBreakdownType.None_;
            var readIsNull = false;
            string readDateFrom = null;
            string readDateTo = null;
            string readConditionExpression = null;
            string readLocalField = null;
            string readTargetField = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeTargetType:
                            if (readTargetType != ReportBreakdownType.None_)
                            {
                                throw new InvalidOperationException("Duplicate targetType attribute");
                            }
                            readTargetType = ReportBreakdown.Type_Parse(reader.Value);
                            break;
                        case _attributeLocalField_Deprecated:
                            if (!string.IsNullOrEmpty(readLocalField))
                            {
                                throw new InvalidOperationException("Duplicate localField attribute");
                            }
                            readLocalField = reader.Value;
                            break;
                        case _attributeTargetField_Deprecated:
                            if (!string.IsNullOrEmpty(readTargetField))
                            {
                                throw new InvalidOperationException("Duplicate targetField attribute");
                            }
                            readTargetField = reader.Value;
                            break;
                        case _attributeDateFrom:
                            if (!string.IsNullOrEmpty(readDateFrom))
                            {
                                throw new InvalidOperationException("Duplicate dateFrom attribute");
                            }
                            readDateFrom = reader.Value;
                            break;
                        case _attributeDateTo:
                            if (!string.IsNullOrEmpty(readDateTo))
                            {
                                throw new InvalidOperationException("Duplicate dateTo attribute");
                            }
                            readDateTo = reader.Value;
                            break;
                        case _attributeCondition:
                            if (!string.IsNullOrEmpty(readConditionExpression))
                            {
                                throw new InvalidOperationException("Duplicate condition attribute");
                            }
                            readConditionExpression = reader.Value;
                            break;
                        case _attributeIsNull:
                            if (readIsNull)
                            {
                                throw new InvalidOperationException("Duplicate null attribute");
                            }
                            readIsNull = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Both a missing attribute and a value parsed to None_ end up here.
            if (readTargetType == ReportBreakdownType.None_)
            {
                throw new InvalidOperationException("Missing/invalid targetType = " + readTargetType.ToString());
            }

            ReportBreakdownJoinCondition readRoot = null;
            string readRootTargetType = null;
            string readRootTargetField = null;

            if (!reader.IsEmptyElement)
            {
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
                            if (reader.Name == _childJoinCondition)
                            {
                                // At most one condition child is accepted per join; a second one
                                // throws.
                                if (readRoot != null)
                                {
                                    throw new InvalidOperationException("Duplicate condition child");
                                }
                                // The child condition also returns its deprecated dateFrom and
                                // dateTo attribute texts, which are used below as fallback dates.
                                readRoot = ReportBreakdownJoinCondition.CreateFromXml(reader,
                                    out readRootTargetType,
                                    out readRootTargetField);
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
            reader.Read();

            // When a condition child exists, the deprecated attributes are ignored. Otherwise
            // either deprecated field alone is enough to build the Equals leaf; the other side is
            // then null.
            if (readRoot == null)
            {
                if (!string.IsNullOrEmpty(readLocalField) || !string.IsNullOrEmpty(readTargetField))
                {
                    readRoot = ReportBreakdownJoinCondition.CreateLeaf(
                        ReportBreakdownConditionType.Equals,
                        readLocalField,
                        readTargetField);
                }
            }
            else if (readRoot.ChildConditions == null || readRoot.ChildConditions.Length == 0)
            {
                // A childless condition with neither field set carries no join information, so it
                // is dropped and Condition becomes null.
                if (string.IsNullOrEmpty(readRoot.LocalField) && string.IsNullOrEmpty(readRoot.TargetField))
                {
                    readRoot = null;
                }
            }

            // The join's own dateFrom/dateTo attributes take precedence. The child's texts are
            // used only when the join's own attribute is missing or empty.
            if (string.IsNullOrEmpty(readDateFrom) && !string.IsNullOrEmpty(readRootTargetType))
            {
                readDateFrom = readRootTargetType;
            }
            if (string.IsNullOrEmpty(readDateTo) && !string.IsNullOrEmpty(readRootTargetField))
            {
                readDateTo = readRootTargetField;
            }

            return new ReportBreakdownJoin(readTargetType, readDateFrom, readDateTo,
                readConditionExpression, readIsNull, readRoot);
        }

        public ReportBreakdownType TargetType
        {
            get { return _targetType; }
        }

        public string DateFrom
        {
            get { return _dateFrom; }
        }

        public string DateTo
        {
            get { return _dateTo; }
        }

        public string ConditionExpression
        {
            get { return _conditionExpression; }
        }

        public bool IsNull
        {
            get { return _isNull; }
        }

        public ReportBreakdownJoinCondition Condition
        {
            get { return _condition; }
        }

        /// <summary>
        /// Optional attributes are written only when non-empty, and the null flag only when true.
        /// The condition writes its own element. Reading this output back therefore never needs the
        /// deprecated fallbacks.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(_attributeTargetType,
                ReportBreakdown.Type_ToString(_targetType));
            if (!string.IsNullOrEmpty(_dateFrom))
            {
                writer.WriteAttributeString(_attributeDateFrom, _dateFrom);
            }
            if (!string.IsNullOrEmpty(_dateTo))
            {
                writer.WriteAttributeString(_attributeDateTo, _dateTo);
            }
            if (!string.IsNullOrEmpty(_conditionExpression))
            {
                writer.WriteAttributeString(_attributeCondition, _conditionExpression);
            }
            if (_isNull)
            {
                writer.WriteAttributeString(_attributeIsNull,
                    ReportUtils.BooleanToAttributeString(_isNull));
            }
            if (_condition != null)
            {
                _condition.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        public ReportBreakdownJoin Clone()
        {
            return CreateCopy(this);
        }

        /// <summary>
        /// Strings are shared because they are immutable. The condition is cloned so the copy does
        /// not share a condition object with the original.
        /// </summary>
        private static void CloneMembers(ReportBreakdownJoin from, ReportBreakdownJoin to)
        {
            to._targetType = from._targetType;
            to._dateFrom = from._dateFrom;
            to._dateTo = from._dateTo;
            to._conditionExpression = from._conditionExpression;
            to._isNull = from._isNull;
            to._condition = from._condition == null ? null : from._condition.Clone();
        }
    }
}

/*
 * Models one breakdown level of a report definition and converts it to and from a "breakdown" XML
 * element. CreateFromXml runs a private constructor that reads the attributes, then the child
 * elements, and then falls back to the deprecated attribute forms when the matching children are
 * absent. WriteXml emits the same attributes, leaving out those at their default values, and then
 * the children. Static tables map each ReportBreakdownType to its XML name, item name, key fields
 * and date fields, and a dictionary built when the type initializes reverses the item-name map.
 * The date helpers turn date bounds into condition values and back, so callers can find or strip
 * the min and max date conditions in a breakdown's condition tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting
{
    public sealed class ReportBreakdown
    {
        #region --Fields--

        /// <summary>
        /// Shared zero-length arrays let each array field start non-null without a new allocation
        /// per instance. Handing the same instance to many objects is harmless because a
        /// zero-length array has no elements to change.
        /// </summary>
        private static readonly ReportSortExpression[] _sortExpressionsEmpty = new ReportSortExpression[0];
        private static readonly ReportBreakdownJoin[] _joinsEmpty = new ReportBreakdownJoin[0];
        private static readonly ReportBreakdownSelection[] _selectionsEmpty = new ReportBreakdownSelection[0];
        private static readonly ReportBreakdownLimitField[] _limitFieldsEmpty = new ReportBreakdownLimitField[0];
        private static readonly string[] _eventRefItemKeysEmpty = new string[0];
        private static readonly string[] _rowEventRefItemKeysEmpty = new string[0];

        /// <summary>
        /// Stays None_ until the XML constructor or a caller sets it. WriteXml passes it to
        /// Type_ToString, whose default case throws, so a breakdown from CreateDefault must get a
        /// real type before it is written.
        /// </summary>
        public ReportBreakdownType Type = ReportBreakdownType.None_;
        /// <summary>
        /// Defaults to true. WriteXml emits groupBy only when false, and the reader leaves the
        /// field untouched when the attribute is absent, so the default survives a round trip.
        /// </summary>
        public bool GroupBy = true;
        /// <summary>
        /// The field starts true for CreateDefault objects, but the XML constructor resets it to
        /// false before reading attributes. WriteXml emits the attribute only when it is true, so
        /// an omitted attribute reads back as false either way.
        /// </summary>
        public bool MustExistForParent = true;
        /// <summary>
        /// Holds the sort expressions in document order. The reader fills it from sortExpression
        /// children, or from the deprecated attribute pair when there are no such children.
        /// </summary>
        public ReportSortExpression[] SortExpressions = _sortExpressionsEmpty;
        /// <summary>
        /// Paired with AggregateOffset; both are parsed from and written back to one
        /// aggregateFunction attribute string, for example "last2NonNull" gives NthFromEndNonNull
        /// with offset 1.
        /// </summary>
        public ReportAggregateFunction AggregateFunction = ReportAggregateFunction.None_;
        public int AggregateOffset = 0; // For first/last operator, this is the 0-based offset
        public bool PageBreakBefore = false; // Has PageBreak="before"
        public bool HeaderRepeatEveryPage = true; // Repeats on each new page within a page-break block.
        public HeaderGroupUnion HeaderGroupUnion = HeaderGroupUnion.WithFirstDetail;
        public bool FooterRepeatEveryPage = true;
        public FooterGroupUnion FooterGroupUnion = FooterGroupUnion.WithLastDetail;
        /// <summary>
        /// Written only when false, because true is the default the reader keeps when the attribute
        /// is absent.
        /// </summary>
        public bool IsSubset = true;
        /// <summary>
        /// Serialized as one attribute with the keys joined by '~'. It is written only together
        /// with a positive EventRefLevelId, so keys without a level are dropped on write.
        /// </summary>
        public string[] EventRefItemKeys = _eventRefItemKeysEmpty;
        public string[] RowEventRefItemKeys = _rowEventRefItemKeysEmpty;
        /// <summary>
        /// Reverse of GetItemNameFromBreakdownType, built once when the type initializes. Lookups
        /// are ordinal and case-sensitive, so "Stat Type" matches only with that exact spacing and
        /// case.
        /// </summary>
        private static readonly Dictionary<string, ReportBreakdownType> _itemNameToBreakdownType = LoadItemNameToBreakdownType();
        /// <summary>
        /// The raw text of the condition attribute. It is kept apart from the Condition object,
        /// which comes from the condition child element; the two are read and written
        /// independently.
        /// </summary>
        public string ConditionFormula;
        public string RowConditionFormula;
        public int EventRefLevelId;
        public int RowEventRefLevelId;
        public string FieldDateFrom;
        public string FieldDateTo;
        public ReportLimitStyle LimitStyle;
        /// <summary>
        /// -1 marks "not set": WriteXml emits limitMaxCount only for values of zero or more, so -1
        /// and any other negative value are dropped on write.
        /// </summary>
        public int LimitMaxCount = -1;
        public ReportBreakdownCondition Condition; // Usually a Where/Key condition
        public ReportBreakdownCondition RowCondition;
        /// <summary>
        /// Each join must have a distinct TargetType; the XML reader throws on a second join with
        /// the same target.
        /// </summary>
        public ReportBreakdownJoin[] Joins = _joinsEmpty;
        public ReportBreakdownSelection[] Selections = _selectionsEmpty;
        public ReportBreakdownLimitField[] LimitFields = _limitFieldsEmpty;

        /// <summary>
        /// Returned directly for breakdown types with no date fields, so callers of
        /// GetDateFieldsFromBreakdownType may receive this shared instance.
        /// </summary>
        private static readonly string[] _emptyStringArray = new string[0];
        /// <summary>
        /// Date field names without the item-name prefix. GetDateFieldsFromBreakdownType returns
        /// these same shared arrays when includeItemName is false, so callers must not write into
        /// them.
        /// </summary>
        private static readonly string[] _dateFieldsAssessment = new string[] { "Date", "DateCreated", "DateModified" };
        private static readonly string[] _dateFieldsConsultation = new string[] { "Date", "DateCreated", "DateModified" };
        private static readonly string[] _dateFieldsMedicalEvent = new string[] { "Date", "DateCreated", "DateModified" };
        private static readonly string[] _dateFieldsAudit = new string[] { "Date" };
        private static readonly string[] _dateFieldsScheduleItem = new string[] { "DateStart", "DateEnd" };
        private static readonly string[] _dateFieldsSCPersonSession = new string[] { "Date", "DateEnd" };
        private static readonly string[] _dateFieldsSCExercise = new string[] { "ItemDate", "DateCreatedUtc", "DateModifiedUtc" };
        private static readonly string[] _dateFieldsDay = new string[] { "Date" };
        private static readonly string[] _dateFieldsStoredFile = new string[] { "Date", "DateUploadedUTC", "DateModifiedUTC" };
        private static readonly string[] _dateFieldsMatch = new string[] { "Date" };
        private static readonly string[] _dateFieldsAppActivity = new string[] { "DateTimeUpdatedUtc", "DateTimeCreatedUtc" };
        private static readonly string[] _dateFieldsTournament = new string[] { "DateStart", "DateEnd" };
        private static readonly string[] _dateFieldsConversation = new string[] { "DateCreatedUtc", "DateModifiedUtc" };
        private static readonly string[] _dateFieldsConversationThread = new string[] { "DateCreatedUtc", "DateModifiedUtc" };
        private static readonly string[] _dateFieldsConversationThreadComment = new string[] { "DateCreatedUtc", "DateModifiedUtc" };
        private static readonly string[] _dateFieldsSCPersonProgram = new string[] { "DateStart", "DateEnd" };
        private static readonly string[] _dateFieldsSCPersonWeek = new string[] { "DateStart", "DateEnd" };
        private static readonly string[] _dateFieldsYear = new string[] { "DateStart", "DateEnd" };
        private static readonly string[] _dateFieldsWeek = new string[] { "DateStart", "DateEnd" };
        /// <summary>
        /// Parallel to _environmentDateStyles: the name at index i is the text form of the style at
        /// index i, and both the parser and DateExpressionToString depend on that pairing.
        /// </summary>
        private static readonly string[] _environmentDateNames = new string[]
        {
            "Environment.Date.ReportFrom",
            "Environment.Date.ReportTo",
            "Environment.Date.Now"
        };
        /// <summary>
        /// Index-aligned with _environmentDateNames; DateExpressionToString finds a style's index
        /// here and uses it to pick the matching name.
        /// </summary>
        private static readonly ReportDateStyle[] _environmentDateStyles = new ReportDateStyle[]
        {
            ReportDateStyle.DaysBeforeDateFrom,
            ReportDateStyle.DaysBeforeDateTo,
            ReportDateStyle.DaysBeforeDateNow
        };

        #endregion

        #region --Element/Attribute/Child Names--

        /// <summary>
        /// The element name the XML constructor requires and WriteXml emits.
        /// </summary>
        public const string ElementName = "breakdown";
        private const string _attributeType = "type";
        private const string _attributeGroupBy = "groupBy";
        private const string _attributeMustExistForParent = "mustExistForParent";
        private const string _attributeAggregateFunction = "aggregateFunction";
        /// <summary>
        /// Read when present, but the children named by the _child constants take precedence.
        /// WriteXml emits sortExpression and sortAscending only under a time check.
        /// </summary>
        private const string _attributeSortExpression_Deprecated = "sortExpression";
        private const string _attributeSortAscending_Deprecated = "sortAscending";
        private const string _attributePageBreak = "pageBreak";
        private const string _attributeHeaderRepeatEveryPage = "headerRepeatEveryPage";
        private const string _attributeFooterRepeatEveryPage = "footerRepeatEveryPage";
        private const string _attributeIsSubset = "isSubset";
        private const string _attributeCondition = "condition";
        private const string _attributeRowCondition = "rowCondition";
        private const string _attributeEventRefLevel = "eventRefLevel";
        private const string _attributeEventRefItemKeys = "eventRefItemKeys";
        private const string _attributeRowEventRefLevel = "rowEventRefLevel";
        private const string _attributeRowEventRefItemKeys = "rowEventRefItemKeys";
        private const string _attributeFieldDateFrom = "fieldDateFrom";
        private const string _attributeFieldDateTo = "fieldDateTo";
        private const string _attributeLimitStyle = "limitStyle";
        private const string _attributeLimitField_Deprecated = "limitField";
        private const string _attributeLimitMaxCount = "limitMaxCount";
        private const string _attributeHeaderGroupUnion = "headerGroupUnion";
        private const string _attributeFooterGroupUnion = "footerGroupUnion";

        private const string _attributeSelect_Deprecated = "select";
        private const string _attributeWhere_Deprecated = "where";

        /// <summary>
        /// Shares its text with the deprecated attribute; there is no clash because attributes and
        /// child elements are matched in separate switches.
        /// </summary>
        private const string _childSortExpression = "sortExpression";
        private const string _childCondition = "condition";
        private const string _childRowCondition = "rowCondition";
        private const string _childJoin = "join";
        private const string _childSelection = "selection";
        private const string _childLimitField = "limitField";

        /// <summary>
        /// Joins and splits the eventRefItemKeys and rowEventRefItemKeys lists; for example "a~b~c"
        /// reads back as three keys.
        /// </summary>
        private const char _eventRefItemKeySep = '~';

        #endregion

        #region --Properties--

        /// <summary>
        /// Single-field view over LimitFields, kept for callers that predate the array. The getter
        /// returns the first entry's Field, or null when the array is null, empty or begins with
        /// null; the setter replaces the whole array.
        /// </summary>
        [Obsolete("Please use LimitFields instead")]
        public string LimitField
        {
            get
            {
                if (LimitFields != null && LimitFields.Length > 0 && LimitFields[0] != null)
                {
                    return LimitFields[0].Field;
                }

                return null;
            }
            set
            {
                // Null or empty clears every limit field, not just the first, because the array is
                // replaced by the shared empty one.
                if (string.IsNullOrEmpty(value))
                {
                    LimitFields = _limitFieldsEmpty;
                }
                else
                {
                    // Any other value replaces all existing limit fields with a single new one, so
                    // setting this property drops entries beyond the first.
                    LimitFields = new ReportBreakdownLimitField[]
                    {
                        ReportBreakdownLimitField.CreateFromValues(value)
                    };
                }
            }
        }

        #endregion

        #region --Create--

        /// <summary>
        /// Private so that instances come only through CreateDefault, CreateCopy, Clone or
        /// CreateFromXml.
        /// </summary>
        private ReportBreakdown()
        {
        }

        /// <summary>
        /// Returns a breakdown holding only the field initializers: Type None_, GroupBy true,
        /// MustExistForParent true, empty arrays and LimitMaxCount -1.
        /// </summary>
        public static ReportBreakdown CreateDefault()
        {
            var obj = new ReportBreakdown();

            return obj;
        }

        /// <summary>
        /// Builds a fresh instance and fills it through CloneMembers, which runs the child arrays
        /// and conditions through their own copy methods.
        /// </summary>
        public static ReportBreakdown CreateCopy(ReportBreakdown from)
        {
            var to = new ReportBreakdown();

            CloneMembers(from, to);

            return to;
        }

        /// <summary>
        /// The reader must be positioned on a breakdown start element. It returns with the reader
        /// moved past that element, including its end tag when it has children.
        /// </summary>
        public static ReportBreakdown CreateFromXml(XmlReader reader)
        {
            var obj = new ReportBreakdown(reader);

            return obj;
        }

        /// <summary>
        /// Reads in three phases: attributes into fields or deprecated locals, then child elements
        /// into growable temporary arrays, then a post-pass that trims the arrays and applies
        /// deprecated fallbacks only where no child supplied the value.
        /// </summary>
        private ReportBreakdown(XmlReader reader)
        {
            #region --Element Node--

            // Fails fast before touching attributes, so a reader positioned on the wrong node
            // never produces a partly filled object.
            if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, ElementName))
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
            }

            #endregion

            #region --Attributes--

            // Kept local until every attribute has been read so that a missing type can be
            // rejected in one place afterwards.
            var breakdownType = ReportBreakdownType.None_;

            // Deprecated attribute values are held in locals because they are applied only after
            // the children show whether a preferred child form exists.
            string[] deprecatedWhere = null;

            string deprecatedSortExpressionString = null;
            bool deprecatedSortAscending = true;

            MustExistForParent = false; // Default to false, since old report definitions may not have this attribute

            // Reset explicitly so that every instance from XML starts from the same baseline
            // whatever the field initializers say.
            FieldDateFrom = null;
            FieldDateTo = null;
            LimitStyle = ReportLimitStyle.None;
            string deprecatedLimitField = null;
            LimitMaxCount = -1;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    // There is no default case, so attributes not listed here, including the
                    // deprecated select attribute, are ignored without error.
                    switch (reader.Name) // Should be quite quick since atoms are used by XmlReader on XmlName
                    {
                        case _attributeType:
                            // A second type attribute is rejected by checking whether the local
                            // has already left None_.
                            if (breakdownType != ReportBreakdownType.None_)
                            {
                                throw new InvalidOperationException("Duplicate type attribute");
                            }
                            breakdownType = Type_Parse(reader.Value);
                            break;

                        case _attributeGroupBy:
                            GroupBy = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeMustExistForParent:
                            MustExistForParent = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeWhere_Deprecated: // Child is preferred
                            if (deprecatedWhere != null)
                            {
                                throw new InvalidOperationException("Duplicate where attribute");
                            }
                            // Splits the deprecated where list on commas into key values, for
                            // example "3,7" gives two values. It is only applied after the
                            // children are read, and only when no condition child exists.
                            deprecatedWhere = reader.Value.Split(',');
                            break;

                        case _attributeSortExpression_Deprecated: // Child is preferred
                            // An earlier empty value does not count as set, so it may be followed
                            // by another sortExpression attribute without error.
                            if (!string.IsNullOrEmpty(deprecatedSortExpressionString))
                            {
                                throw new InvalidOperationException("Duplicate sortExpression attribute");
                            }
                            deprecatedSortExpressionString = reader.Value;
                            break;

                        case _attributeSortAscending_Deprecated: // Child is preferred
                            if (!deprecatedSortAscending) // Check for duplicate
                            {
                                throw new InvalidOperationException("Duplicate sortAscending attribute");
                            }
                            deprecatedSortAscending = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeAggregateFunction:
                            // Duplicate detection relies on the field still holding its initial
                            // None_ value when the first aggregateFunction is met.
                            if (AggregateFunction != ReportAggregateFunction.None_)
                            {
                                throw new InvalidOperationException("Duplicate aggregateFunction attribute");
                            }
                            // The parser writes the offset straight into the AggregateOffset field
                            // through the out parameter, so the function and its offset are set
                            // together.
                            AggregateFunction = AggregateFunction_Parse(reader.Value, out AggregateOffset);
                            break;

                        case _attributeHeaderGroupUnion:
                            HeaderGroupUnion = HeaderGroupUnion_Parse(reader.Value);
                            break;

                        case _attributeFooterGroupUnion:
                            FooterGroupUnion = FooterGroupUnion_Parse(reader.Value);
                            break;

                        case _attributePageBreak:
                            // PageBreak_Parse accepts only "none" and "before"; any other value
                            // throws.
                            PageBreakBefore = PageBreak_Parse(reader.Value);
                            break;

                        case _attributeHeaderRepeatEveryPage:
                            HeaderRepeatEveryPage = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeFooterRepeatEveryPage:
                            FooterRepeatEveryPage = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeIsSubset:
                            IsSubset = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeCondition:
                            if (ConditionFormula != null)
                            {
                                throw new InvalidOperationException("Duplicate condition attribute");
                            }
                            ConditionFormula = reader.Value;
                            break;

                        case _attributeRowCondition:
                            if (RowConditionFormula != null)
                            {
                                throw new InvalidOperationException("Duplicate rowCondition attribute");
                            }
                            RowConditionFormula = reader.Value;
                            break;

                        case _attributeEventRefLevel:
                            // Duplicate detection treats a level of zero or below as unset, so a
                            // first value of 0 would allow a second eventRefLevel. int.Parse
                            // throws on text that is not an integer.
                            if (EventRefLevelId > 0)
                            {
                                throw new InvalidOperationException("Duplicate eventRefLevel attribute");
                            }
                            EventRefLevelId = int.Parse(reader.Value, CultureInfo.InvariantCulture);
                            break;

                        case _attributeEventRefItemKeys:
                            if (EventRefItemKeys != null && EventRefItemKeys.Length > 0)
                            {
                                throw new InvalidOperationException("Duplicate eventRefItemKeys attribute");
                            }
                            // Each '~'-separated segment becomes one key, and empty segments are
                            // kept as empty strings.
                            EventRefItemKeys = reader.Value.Split(_eventRefItemKeySep);
                            break;

                        case _attributeRowEventRefLevel:
                            if (RowEventRefLevelId > 0)
                            {
                                throw new InvalidOperationException("Duplicate rowEventRefLevel attribute");
                            }
                            RowEventRefLevelId = int.Parse(reader.Value, CultureInfo.InvariantCulture);
                            break;

                        case _attributeRowEventRefItemKeys:
                            if (RowEventRefItemKeys != null && RowEventRefItemKeys.Length > 0)
                            {
                                throw new InvalidOperationException("Duplicate rowEventRefItemKeys attribute");
                            }
                            RowEventRefItemKeys = reader.Value.Split(_eventRefItemKeySep);
                            break;

                        case _attributeFieldDateFrom:
                            // There is no duplicate check here, so if the attribute repeats, the
                            // last value read wins.
                            FieldDateFrom = reader.Value;
                            break;

                        case _attributeFieldDateTo:
                            FieldDateTo = reader.Value;
                            break;

                        case _attributeLimitStyle:
                            LimitStyle = LimitStyle_Parse(reader.Value);
                            break;

                        case _attributeLimitField_Deprecated:
                            // Held until the children are read; it becomes a limit field only when
                            // no limitField child is present.
                            deprecatedLimitField = reader.Value;
                            break;

                        case _attributeLimitMaxCount:
                            // Any integer is accepted; negative values read back but WriteXml will
                            // not emit them again.
                            LimitMaxCount = int.Parse(reader.Value, CultureInfo.InvariantCulture);
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                // Returns the reader from the last attribute to the element node so that
                // IsEmptyElement and the following Read act on the breakdown element.
                reader.MoveToElement(); // Back to the element
            }

            // Rejects a breakdown without a type attribute; unknown type names have already thrown
            // inside Type_Parse.
            if (breakdownType == ReportBreakdownType.None_)
            {
                throw new InvalidOperationException("Missing/invalid type = " + breakdownType.ToString());
            }
            Type = breakdownType;

            #endregion

            #region --Children--

            // Each child list uses an array plus a count, grown by doubling and trimmed once at
            // the end.
            ReportSortExpression[] arraySortExpressions = null;
            int arraySortExpressionCount = 0;
            Condition = null;
            RowCondition = null;

            ReportBreakdownJoin[] tempJoins = null;
            int tempJoinCount = 0;

            ReportBreakdownSelection[] tempSelections = null;
            int tempSelectionCount = 0;

            ReportBreakdownLimitField[] arrayLimitFields = null;
            int arrayLimitFieldCount = 0;

            // An empty element has no children to walk; control falls through to childEnd, whose
            // Read then moves past the element itself.
            if (!reader.IsEmptyElement)
            {
                // Steps from the start tag to its first child node before the loop begins.
                reader.Read();
                while (true)
                {
                    // The end tag of the breakdown (or end of input) ends the loop. None is
                    // included so that a truncated document cannot spin forever.
                    switch (reader.NodeType) // Hey, even this case shouldn't happen...
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto childEnd;
                    }

                    // Text, whitespace, comments and other non-element nodes are skipped, because
                    // only element children carry data.
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        reader.Skip();
                        continue;
                    }

                    string childName = reader.Name;
                    ReportSortExpression childSortExpression;
                    ReportBreakdownJoin childJoin;
                    ReportBreakdownSelection childSelection;
                    ReportBreakdownLimitField childLimitField;

                    // Each child factory receives the reader on the child's start tag. This loop
                    // only moves forward through those calls or Skip, so each factory has to leave
                    // the reader past its element for the loop to progress.
                    switch (childName)
                    {
                        case _childSortExpression:
                            childSortExpression = ReportSortExpression.CreateFromXml(reader);

                            // Growth goes 1, 2, 4, 8…; for example three sortExpression children
                            // grow the array 1→2→4, and it is trimmed to length 3 after the loop.
                            if (arraySortExpressions == null)
                            {
                                arraySortExpressions = new ReportSortExpression[1];
                            }
                            else
                            {
                                if (arraySortExpressions.Length <= arraySortExpressionCount) // Could be greater than
                                {
                                    Array.Resize(ref arraySortExpressions, 2 * arraySortExpressionCount);
                                }
                            }

                            arraySortExpressions[arraySortExpressionCount] = childSortExpression;
                            arraySortExpressionCount++;

                            break;

                        case _childCondition:
                            // At most one condition child is allowed; this is a separate value
                            // from the condition attribute held in ConditionFormula.
                            if (Condition != null)
                            {
                                throw new InvalidOperationException("Duplicate condition child");
                            }
                            // The element name is passed in because the same condition type is
                            // read under both "condition" and "rowCondition".
                            Condition = ReportBreakdownCondition.CreateFromXml(reader, _childCondition);
                            break;

                        case _childRowCondition:
                            if (RowCondition != null)
                            {
                                throw new InvalidOperationException("Duplicate rowCondition child");
                            }
                            RowCondition = ReportBreakdownCondition.CreateFromXml(reader, _childRowCondition);
                            break;

                        case _childJoin:
                            childJoin = ReportBreakdownJoin.CreateFromXml(reader);
                            if (tempJoins == null)
                            {
                                tempJoins = new ReportBreakdownJoin[1];
                            }
                            else
                            {
                                if (tempJoins.Length <= tempJoinCount) // Could be greater than
                                {
                                    Array.Resize(ref tempJoins, 2 * tempJoinCount);
                                }
                            }
                            // Looks only at the joins collected so far (the first tempJoinCount
                            // slots), so two joins aimed at the same target type make the whole
                            // breakdown fail to load.
                            if (FindJoinByType(tempJoins, tempJoinCount, childJoin.TargetType) != null)
                            {
                                throw new InvalidOperationException("Duplicate join on " + Type_ToString(childJoin.TargetType));
                            }
                            tempJoins[tempJoinCount] = childJoin;
                            tempJoinCount++;
                            break;

                        case _childSelection:
                            childSelection = ReportBreakdownSelection.CreateFromXml(reader);
                            if (tempSelections == null)
                            {
                                tempSelections = new ReportBreakdownSelection[1];
                            }
                            else
                            {
                                if (tempSelections.Length <= tempSelectionCount) // Could be greater than
                                {
                                    Array.Resize(ref tempSelections, 2 * tempSelectionCount);
                                }
                            }
                            tempSelections[tempSelectionCount] = childSelection;
                            tempSelectionCount++;
                            break;

                        case _childLimitField:
                            // Limit fields are collected like sort expressions; collecting any at
                            // all discards the deprecated limitField attribute later.
                            childLimitField = ReportBreakdownLimitField.CreateFromXml(reader);
                            if (arrayLimitFields == null)
                            {
                                arrayLimitFields = new ReportBreakdownLimitField[1];
                            }
                            else
                            {
                                if (arrayLimitFields.Length <= arrayLimitFieldCount) // Could be greater than
                                {
                                    Array.Resize(ref arrayLimitFields, 2 * arrayLimitFieldCount);
                                }
                            }
                            arrayLimitFields[arrayLimitFieldCount] = childLimitField;
                            arrayLimitFieldCount++;
                            break;

                        // Unknown child elements are skipped whole, including their subtrees, so
                        // newer elements do not stop older readers.
                        default:
                            reader.Skip();
                            break;
                    }
                }
            }
            // Reached from the loop on the breakdown end tag, or directly for an empty element;
            // this Read leaves the reader just past the breakdown in both cases.
            childEnd:
            reader.Read(); // Move past child end

            // Sort children override the deprecated attribute pair completely; the attribute form
            // is used only when no child was found.
            if (arraySortExpressionCount > 0)
            {
                Array.Resize(ref arraySortExpressions, arraySortExpressionCount);
                SortExpressions = arraySortExpressions;
            }
            else
            {
                if (string.IsNullOrEmpty(deprecatedSortExpressionString))
                {
                    SortExpressions = _sortExpressionsEmpty;
                }
                else
                {
                    // Builds a single sort expression from the deprecated pair; sortAscending
                    // defaults to true when only sortExpression was given.
                    SortExpressions = new ReportSortExpression[]
                    {
                        ReportSortExpression.CreateFromValues(deprecatedSortExpressionString, deprecatedSortAscending)
                    };
                }
            }

            // Trims the doubled buffer to the exact count, for example five joins in a capacity-8
            // array become a length-5 array.
            if (tempJoinCount > 0)
            {
                Array.Resize(ref tempJoins, tempJoinCount);
                Joins = tempJoins;
            }
            else
            {
                Joins = _joinsEmpty;
            }

            if (tempSelectionCount > 0)
            {
                Array.Resize(ref tempSelections, tempSelectionCount);
                Selections = tempSelections;
            }
            else
            {
                Selections = _selectionsEmpty;
            }

            // A limitField child wins over the deprecated attribute, just as for sort expressions.
            if (arrayLimitFieldCount > 0)
            {
                Array.Resize(ref arrayLimitFields, arrayLimitFieldCount);
                LimitFields = arrayLimitFields;
            }
            else
            {
                if (string.IsNullOrEmpty(deprecatedLimitField))
                {
                    LimitFields = _limitFieldsEmpty;
                }
                else
                {
                    LimitFields = new ReportBreakdownLimitField[]
                    {
                        ReportBreakdownLimitField.CreateFromValues(deprecatedLimitField)
                    };
                    // The deprecated attribute implies per-distinct-value limiting when no
                    // limitStyle was given; an explicit limitStyle is kept unchanged.
                    if (LimitStyle == ReportLimitStyle.None)
                    {
                        LimitStyle = ReportLimitStyle.TopNPerDistinctValue;
                    }
                }
            }

            #endregion

            #region --Post-Action--

            // The deprecated where list becomes an Equals key condition only when no condition
            // child was read, so the child form always wins. CreateKeyCondition throws for types
            // whose key has more than one field, such as Trx.
            if (Condition == null && (deprecatedWhere != null && deprecatedWhere.Length > 0))
            {
                Condition = CreateKeyCondition(Type, deprecatedWhere);
            }

            #endregion
        }

        #endregion

        #region --Parsing--

        /// <summary>
        /// Matching is exact and case-sensitive; anything other than "none" or "withLastDetail"
        /// throws.
        /// </summary>
        internal static FooterGroupUnion FooterGroupUnion_Parse(string value)
        {
            switch (value)
            {
                case "none":
                    return FooterGroupUnion.None;

                case "withLastDetail":
                    return FooterGroupUnion.WithLastDetail;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Accepts exactly "none", "wholePage" and "withFirstDetail", case-sensitive; the inverse
        /// is HeaderGroupUnion_ToString.
        /// </summary>
        internal static HeaderGroupUnion HeaderGroupUnion_Parse(string value)
        {
            switch (value)
            {
                case "none":
                    return HeaderGroupUnion.None;

                case "wholePage":
                    return HeaderGroupUnion.WholePage;

                case "withFirstDetail":
                    return HeaderGroupUnion.WithFirstDetail;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Maps the XML type name to the enum. Several names differ from their enum members, for
        /// example "assessmentLayout" gives Layout and "scPersonSessionElement" gives
        /// SCEntitySessionExercise, so this switch and Type_ToString must be changed together to
        /// keep round trips stable.
        /// </summary>
        internal static ReportBreakdownType Type_Parse(string value)
        {
            switch (value)
            {
                case "group":
                    return ReportBreakdownType.Group;

                case "person":
                    return ReportBreakdownType.Person;

                case "assessmentLayout":
                    return ReportBreakdownType.Layout;

                case "assessment":
                    return ReportBreakdownType.Assessment;

                case "consultation":
                    return ReportBreakdownType.Consultation;

                case "medicalEvent":
                    return ReportBreakdownType.MedicalEvent;

                case "audit":
                    return ReportBreakdownType.Audit;

                case "scheduleItem":
                    return ReportBreakdownType.ScheduleItem;

                case "medicalEventCategory":
                    return ReportBreakdownType.MedicalEventCategory1;

                case "medicalEventSubcategory":
                    return ReportBreakdownType.MedicalEventCategory2;

                case "medicalEventCategory3":
                    return ReportBreakdownType.MedicalEventCategory3;

                case "scPersonSession":
                    return ReportBreakdownType.SCPersonSession;

                case "day":
                    return ReportBreakdownType.Day;

                case "role":
                    return ReportBreakdownType.Role;

                case "roleMembership":
                    return ReportBreakdownType.RoleMembership;

                case "storedFile":
                    return ReportBreakdownType.StoredFile;

                case "match":
                    return ReportBreakdownType.Match;

                case "scPersonSessionElement":
                    return ReportBreakdownType.SCEntitySessionExercise;

                case "scSession":
                    return ReportBreakdownType.SCSession;

                case "scSessionElement":
                    return ReportBreakdownType.SCSessionElement;

                case "region":
                    return ReportBreakdownType.Region;

                case "appActivity":
                    return ReportBreakdownType.AppActivity;

                case "season":
                    return ReportBreakdownType.Season;

                case "series":
                    return ReportBreakdownType.Series;

                case "venue":
                    return ReportBreakdownType.Venue;

                case "club":
                    return ReportBreakdownType.Club;

                case "trx":
                    return ReportBreakdownType.Trx;

                case "statType":
                    return ReportBreakdownType.StatType;

                case "qualifierValue":
                    return ReportBreakdownType.QualifierValue;

                case "trxCricket":
                    return ReportBreakdownType.TrxCricket;

                case "tournamentType":
                    return ReportBreakdownType.TournamentType;

                case "tournament":
                    return ReportBreakdownType.Tournament;

                case "conversation":
                    return ReportBreakdownType.Conversation;

                case "conversationThread":
                    return ReportBreakdownType.ConversationThread;

                case "conversationThreadRole":
                    return ReportBreakdownType.ConversationThreadRole;

                case "conversationThreadComment":
                    return ReportBreakdownType.ConversationThreadComment;

                case "conversationLayout":
                    return ReportBreakdownType.ConversationLayout;

                case "scProgram":
                    return ReportBreakdownType.SCProgram;

                case "scWeek":
                    return ReportBreakdownType.SCWeek;

                case "scPersonProgram":
                    return ReportBreakdownType.SCPersonProgram;

                case "scPersonWeek":
                    return ReportBreakdownType.SCPersonWeek;

                case "player":
                    return ReportBreakdownType.Player;

                case "codeType":
                    return ReportBreakdownType.CodeType;

                case "code":
                    return ReportBreakdownType.Code;

                case "year":
                    return ReportBreakdownType.Year;

                case "scType":
                    return ReportBreakdownType.SCType;

                case "scExercise":
                    return ReportBreakdownType.SCExercise;

                case "week":
                    return ReportBreakdownType.Week;

                default:
                    throw new ArgumentOutOfRangeException(nameof(value), "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Inverse of Type_Parse. Its default case throws, which covers None_ and any value without
        /// a case here.
        /// </summary>
        internal static string Type_ToString(ReportBreakdownType value)
        {
            switch (value)
            {
                case ReportBreakdownType.Group:
                    return "group";

                case ReportBreakdownType.Person:
                    return "person";

                case ReportBreakdownType.Layout:
                    return "assessmentLayout";

                case ReportBreakdownType.Assessment:
                    return "assessment";

                case ReportBreakdownType.Consultation:
                    return "consultation";

                case ReportBreakdownType.MedicalEvent:
                    return "medicalEvent";

                case ReportBreakdownType.Audit:
                    return "audit";

                case ReportBreakdownType.ScheduleItem:
                    return "scheduleItem";

                case ReportBreakdownType.MedicalEventCategory1:
                    return "medicalEventCategory";

                case ReportBreakdownType.MedicalEventCategory2:
                    return "medicalEventSubcategory";

                case ReportBreakdownType.MedicalEventCategory3:
                    return "medicalEventCategory3";

                case ReportBreakdownType.SCPersonSession:
                    return "scPersonSession";

                case ReportBreakdownType.Day:
                    return "day";

                case ReportBreakdownType.Role:
                    return "role";

                case ReportBreakdownType.RoleMembership:
                    return "roleMembership";

                case ReportBreakdownType.StoredFile:
                    return "storedFile";

                case ReportBreakdownType.Match:
                    return "match";

                case ReportBreakdownType.SCEntitySessionExercise:
                    return "scPersonSessionElement";

                case ReportBreakdownType.SCSession:
                    return "scSession";

                case ReportBreakdownType.SCSessionElement:
                    return "scSessionElement";

                case ReportBreakdownType.Region:
                    return "region";

                case ReportBreakdownType.AppActivity:
                    return "appActivity";

                case ReportBreakdownType.Season:
                    return "season";

                case ReportBreakdownType.Series:
                    return "series";

                case ReportBreakdownType.Venue:
                    return "venue";

                case ReportBreakdownType.Club:
                    return "club";

                case ReportBreakdownType.StatType:
                    return "statType";

                case ReportBreakdownType.QualifierValue:
                    return "qualifierValue";

                case ReportBreakdownType.Trx:
                    return "trx";

                case ReportBreakdownType.TrxCricket:
                    return "trxCricket";

                case ReportBreakdownType.TournamentType:
                    return "tournamentType";

                case ReportBreakdownType.Tournament:
                    return "tournament";

                case ReportBreakdownType.Conversation:
                    return "conversation";

                case ReportBreakdownType.ConversationThread:
                    return "conversationThread";

                case ReportBreakdownType.ConversationThreadRole:
                    return "conversationThreadRole";

                case ReportBreakdownType.ConversationThreadComment:
                    return "conversationThreadComment";

                case ReportBreakdownType.ConversationLayout:
                    return "conversationLayout";

                case ReportBreakdownType.SCProgram:
                    return "scProgram";

                case ReportBreakdownType.SCWeek:
                    return "scWeek";

                case ReportBreakdownType.SCPersonProgram:
                    return "scPersonProgram";

                case ReportBreakdownType.SCPersonWeek:
                    return "scPersonWeek";

                case ReportBreakdownType.Player:
                    return "player";

                case ReportBreakdownType.CodeType:
                    return "codeType";

                case ReportBreakdownType.Code:
                    return "code";

                case ReportBreakdownType.Year:
                    return "year";

                case ReportBreakdownType.SCType:
                    return "scType";

                case ReportBreakdownType.SCExercise:
                    return "scExercise";

                case ReportBreakdownType.Week:
                    return "week";

                default:
                    throw new ArgumentOutOfRangeException(nameof(value), "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Maps aggregateFunction text to a function plus offset. Fixed names return offset 0.
        /// "first"/"last" take an optional 1-based position stored 0-based, and an optional
        /// "NonNull" suffix. "percentile" needs a number kept as is, and gets no NonNull form.
        /// </summary>
        public static ReportAggregateFunction AggregateFunction_Parse(string value, out int offset)
        {
            offset = 0;

            switch (value)
            {
                case "count":
                    return ReportAggregateFunction.Count;

                case "countdistinct":
                    return ReportAggregateFunction.CountDistinct;

                case "countnonzero":
                    return ReportAggregateFunction.CountNonZero;

                case "min":
                    return ReportAggregateFunction.Min;

                case "max":
                    return ReportAggregateFunction.Max;

                case "sum":
                    return ReportAggregateFunction.Sum;

                case "mean":
                    return ReportAggregateFunction.Mean;

                case "median":
                    return ReportAggregateFunction.Median;

                case "mode":
                    return ReportAggregateFunction.Mode;

                case "stdev":
                    return ReportAggregateFunction.StDev;

                default:
                    ReportAggregateFunction basicOp, withNonNullOp;
                    int numberStart;
                    bool subtractOneFromParsed;

                    // Matching is ordinal and case-sensitive, so "First2" falls through to the
                    // final throw.
                    if (value.StartsWith("first", StringComparison.Ordinal))
                    {
                        basicOp = ReportAggregateFunction.NthFromStart;
                        withNonNullOp = ReportAggregateFunction.NthFromStartNonNull;
                        numberStart = "first".Length;
                        subtractOneFromParsed = true;
                    }
                    else if (value.StartsWith("last", StringComparison.Ordinal))
                    {
                        basicOp = ReportAggregateFunction.NthFromEnd;
                        withNonNullOp = ReportAggregateFunction.NthFromEndNonNull;
                        numberStart = "last".Length;
                        subtractOneFromParsed = true;
                    }
                    else if (value.StartsWith("percentile", StringComparison.Ordinal))
                    {
                        // Percentile has no NonNull variant, so its None_ marker stops the suffix
                        // check below from stripping "NonNull"; "percentile50NonNull" then fails
                        // the number parse and throws.
                        basicOp = ReportAggregateFunction.Percentile;
                        withNonNullOp = ReportAggregateFunction.None_;
                        numberStart = "percentile".Length;
                        subtractOneFromParsed = false;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                    }

                    // The number sits between the prefix and any suffix, for example
                    // "last12NonNull" leaves 12 − 7 = 5 characters, and with the suffix removed
                    // that is "12".
                    int numberLength = value.Length - numberStart;
                    var resultOp = basicOp;
                    if (withNonNullOp != ReportAggregateFunction.None_ && value.EndsWith("NonNull", StringComparison.Ordinal))
                    {
                        resultOp = withNonNullOp;
                        numberLength -= "NonNull".Length;
                    }

                    // A bare "first" or "last" (optionally with NonNull) means position 1, so the
                    // offset stays 0. A bare "percentile" has no default and throws.
                    if (numberLength == 0)
                    {
                        if (!subtractOneFromParsed)
                        {
                            throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                        }
                    }
                    else
                    {
                        // Positions must be positive integers, so "first0" and "first-1" throw.
                        // Because TryParse assigns the out parameter, a failed parse sets offset
                        // back to 0 before the throw.
                        if (!int.TryParse(value.Substring(numberStart, numberLength), NumberStyles.Integer, CultureInfo.InvariantCulture, out offset) || offset <= 0)
                        {
                            throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                        }
                        // Turns the 1-based position into the 0-based offset, for example "first3"
                        // stores 2.
                        if (subtractOneFromParsed)
                        {
                            offset--;
                        }
                    }

                    return resultOp;
            }
        }

        /// <summary>
        /// Inverse of AggregateFunction_Parse. first/last add 1 back to the stored offset, so
        /// offset 0 is written as "first1", which parses back to offset 0.
        /// </summary>
        public static string AggregateFunction_ToString(ReportAggregateFunction value, int offset)
        {
            switch (value)
            {
                case ReportAggregateFunction.Count:
                    return "count";

                case ReportAggregateFunction.CountDistinct:
                    return "countdistinct";

                case ReportAggregateFunction.CountNonZero:
                    return "countnonzero";

                case ReportAggregateFunction.Min:
                    return "min";

                case ReportAggregateFunction.Max:
                    return "max";

                case ReportAggregateFunction.Sum:
                    return "sum";

                case ReportAggregateFunction.Mean:
                    return "mean";

                case ReportAggregateFunction.Median:
                    return "median";

                case ReportAggregateFunction.Mode:
                    return "mode";

                case ReportAggregateFunction.StDev:
                    return "stdev";

                case ReportAggregateFunction.NthFromStart:
                    return "first" + (offset + 1).ToString(CultureInfo.InvariantCulture);

                case ReportAggregateFunction.NthFromStartNonNull:
                    return "first" + (offset + 1).ToString(CultureInfo.InvariantCulture) + "NonNull";

                case ReportAggregateFunction.NthFromEnd:
                    return "last" + (offset + 1).ToString(CultureInfo.InvariantCulture);

                case ReportAggregateFunction.NthFromEndNonNull:
                    return "last" + (offset + 1).ToString(CultureInfo.InvariantCulture) + "NonNull";

                case ReportAggregateFunction.Percentile:
                    // Percentile offsets are stored as written, so offset 90 becomes
                    // "percentile90".
                    return "percentile" + offset.ToString(CultureInfo.InvariantCulture);

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Exact, case-sensitive names; any other value throws.
        /// </summary>
        private static ReportLimitStyle LimitStyle_Parse(string value)
        {
            switch (value)
            {
                case "none":
                    return ReportLimitStyle.None;

                case "topN":
                    return ReportLimitStyle.TopN;

                case "topNDistinct":
                    return ReportLimitStyle.TopNDistinct;

                case "topNPerDistinctValue":
                    return ReportLimitStyle.TopNPerDistinctValue;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string LimitStyle_ToString(ReportLimitStyle value)
        {
            switch (value)
            {
                case ReportLimitStyle.None:
                    return "none";

                case ReportLimitStyle.TopN:
                    return "topN";

                case ReportLimitStyle.TopNDistinct:
                    return "topNDistinct";

                case ReportLimitStyle.TopNPerDistinctValue:
                    return "topNPerDistinctValue";

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string HeaderGroupUnion_ToString(HeaderGroupUnion value)
        {
            switch (value)
            {
                case HeaderGroupUnion.None:
                    return "none";

                case HeaderGroupUnion.WholePage:
                    return "wholePage";

                case HeaderGroupUnion.WithFirstDetail:
                    return "withFirstDetail";

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string FooterGroupUnion_ToString(FooterGroupUnion value)
        {
            switch (value)
            {
                case FooterGroupUnion.None:
                    return "none";

                case FooterGroupUnion.WithLastDetail:
                    return "withLastDetail";

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Only "none" and "before" are accepted; any other text throws instead of defaulting.
        /// </summary>
        private static bool PageBreak_Parse(string value)
        {
            switch (value)
            {
                case "none":
                    return false;

                case "before":
                    return true;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string PageBreak_ToString(bool pageBreakBefore)
        {
            return pageBreakBefore ? "before" : "none";
        }

        #endregion

        #region --XML--

        /// <summary>
        /// Writes one breakdown element. Attributes still at their defaults are left out, and the
        /// values the reader assumes for absent attributes match those defaults. Children follow in
        /// a fixed order: sort expressions, condition, row condition, joins, selections, limit
        /// fields.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            #region --Element Start--

            writer.WriteStartElement(ElementName);

            #endregion

            #region --Attributes--

            // Always written, because the reader throws when type is missing; Type_ToString throws
            // while Type is None_.
            writer.WriteAttributeString(_attributeType, Type_ToString(Type));

            if (!GroupBy)
            {
                writer.WriteAttributeString(_attributeGroupBy, ReportUtils.BooleanToAttributeString(GroupBy));
            }

            // Written only when true, since the reader treats an absent attribute as false.
            if (MustExistForParent)
            {
                writer.WriteAttributeString(_attributeMustExistForParent, ReportUtils.BooleanToAttributeString(MustExistForParent));
            }

            // Writes the first sort expression a second time as the deprecated attribute pair, but
            // only while the current UTC time is before a fixed cutoff; after it only the children
            // below carry the sort. The reader lets children override the attributes, so output
            // from either side of the cutoff reads back the same.
            if (SortExpressions != null && SortExpressions.Length > 0 && DateTime.UtcNow < new DateTime(2019, 03, 1)) // To stay backwards compatible for a while
            {
                var firstSortExpression = SortExpressions[0];
                writer.WriteAttributeString(_attributeSortExpression_Deprecated, firstSortExpression.Expression);
                if (!firstSortExpression.Ascending)
                {
                    writer.WriteAttributeString(_attributeSortAscending_Deprecated, ReportUtils.BooleanToAttributeString(firstSortExpression.Ascending));
                }
            }

            // None_ is the "no aggregate" state and is left out. The other functions go through
            // AggregateFunction_ToString, which also encodes the offset.
            if (AggregateFunction != ReportAggregateFunction.None_)
            {
                writer.WriteAttributeString(_attributeAggregateFunction, AggregateFunction_ToString(AggregateFunction, AggregateOffset));
            }

            if (HeaderGroupUnion != HeaderGroupUnion.WithFirstDetail)
            {
                writer.WriteAttributeString(_attributeHeaderGroupUnion, HeaderGroupUnion_ToString(HeaderGroupUnion)); // Default: omit
            }

            if (FooterGroupUnion != FooterGroupUnion.WithLastDetail)
            {
                writer.WriteAttributeString(_attributeFooterGroupUnion, FooterGroupUnion_ToString(FooterGroupUnion)); // Default: omit
            }

            if (PageBreakBefore)
            {
                writer.WriteAttributeString(_attributePageBreak, PageBreak_ToString(PageBreakBefore)); // Default: omit
            }

            if (!HeaderRepeatEveryPage)
            {
                writer.WriteAttributeString(_attributeHeaderRepeatEveryPage, ReportUtils.BooleanToAttributeString(HeaderRepeatEveryPage)); // Default: omit
            }

            if (!FooterRepeatEveryPage)
            {
                writer.WriteAttributeString(_attributeFooterRepeatEveryPage, ReportUtils.BooleanToAttributeString(FooterRepeatEveryPage)); // Default: omit
            }

            if (!IsSubset)
            {
                writer.WriteAttributeString(_attributeIsSubset, ReportUtils.BooleanToAttributeString(IsSubset));
            }

            if (!string.IsNullOrEmpty(ConditionFormula))
            {
                writer.WriteAttributeString(_attributeCondition, ConditionFormula);
            }

            if (!string.IsNullOrEmpty(RowConditionFormula))
            {
                writer.WriteAttributeString(_attributeRowCondition, RowConditionFormula);
            }

            // Level and keys are written as a pair, and only when both are set; a level without
            // keys, or keys with level 0, is dropped.
            if (EventRefLevelId > 0 && EventRefItemKeys != null && EventRefItemKeys.Length > 0)
            {
                writer.WriteAttributeString(_attributeEventRefLevel, EventRefLevelId.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString(_attributeEventRefItemKeys, string.Join(_eventRefItemKeySep.ToString(), EventRefItemKeys));
            }

            if (RowEventRefLevelId > 0 && RowEventRefItemKeys != null && RowEventRefItemKeys.Length > 0)
            {
                writer.WriteAttributeString(_attributeRowEventRefLevel, RowEventRefLevelId.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString(_attributeRowEventRefItemKeys, string.Join(_eventRefItemKeySep.ToString(), RowEventRefItemKeys));
            }

            if (!string.IsNullOrEmpty(FieldDateFrom))
            {
                writer.WriteAttributeString(_attributeFieldDateFrom, FieldDateFrom);
            }

            if (!string.IsNullOrEmpty(FieldDateTo))
            {
                writer.WriteAttributeString(_attributeFieldDateTo, FieldDateTo);
            }

            // None is the reader's baseline, so only other styles are written.
            if (LimitStyle != ReportLimitStyle.None)
            {
                writer.WriteAttributeString(_attributeLimitStyle, LimitStyle_ToString(LimitStyle));
            }

            // Zero is a real limit and is written; only negative values, including the -1 default,
            // are left out.
            if (LimitMaxCount >= 0)
            {
                writer.WriteAttributeString(_attributeLimitMaxCount, LimitMaxCount.ToString(CultureInfo.InvariantCulture));
            }

            #endregion

            #region --Children--

            // Null entries are skipped here and in the loops below, so a sparse array writes only
            // its non-null items.
            if (SortExpressions != null)
            {
                for (int i = 0; i < SortExpressions.Length; i++)
                {
                    if (SortExpressions[i] != null)
                    {
                        SortExpressions[i].WriteXml(writer);
                    }
                }
            }

            if (Condition != null)
            {
                Condition.WriteXml(writer, _childCondition);
            }

            if (RowCondition != null)
            {
                RowCondition.WriteXml(writer, _childRowCondition);
            }

            if (Joins != null)
            {
                for (int i = 0; i < Joins.Length; i++)
                {
                    if (Joins[i] != null)
                    {
                        Joins[i].WriteXml(writer);
                    }
                }
            }

            if (Selections != null)
            {
                for (int i = 0; i < Selections.Length; i++)
                {
                    if (Selections[i] != null)
                    {
                        Selections[i].WriteXml(writer);
                    }
                }
            }

            if (LimitFields != null)
            {
                for (int i = 0; i < LimitFields.Length; i++)
                {
                    if (LimitFields[i] != null)
                    {
                        LimitFields[i].WriteXml(writer);
                    }
                }
            }

            #endregion

            #region --Element End--

            writer.WriteEndElement();

            #endregion
        }

        #endregion

        #region --Condition Helpers--

        /// <summary>
        /// Converts integer keys to invariant-culture strings in enumeration order and delegates to
        /// the string overload. Values.Count sizes the array, so the collection must not change
        /// while this runs.
        /// </summary>
        public static ReportBreakdownCondition CreateKeyCondition(ReportBreakdownType breakdownType, ICollection<int> values)
        {
            var ci = CultureInfo.InvariantCulture;

            var valueStrings = new string[values.Count];
            int index = 0;
            foreach (var value in values)
            {
                valueStrings[index] = value.ToString(ci);
                index++;
            }

            return CreateKeyCondition(breakdownType, valueStrings);
        }

        /// <summary>
        /// Builds an Equals condition on the breakdown type's single key field, for example Person
        /// with values "4","9" tests the field "Person" against both values.
        /// </summary>
        public static ReportBreakdownCondition CreateKeyCondition(ReportBreakdownType breakdownType, string[] values)
        {
            // Asks for unprefixed key names. Trx (three fields), TrxCricket (four) and
            // ConversationThreadRole (two) fail the single-field check below and throw.
            var keyFields = GetKeyFieldsFromBreakdownType(breakdownType, false);
            if (keyFields.Length != 1)
            {
                throw new ArgumentException("Cannot create multi-part key condition for breakdown type = " + breakdownType, "breakdownType");
            }

            string field = keyFields[0];
            var condition = ReportBreakdownCondition.CreateFromValues(ReportBreakdownConditionType.Equals, breakdownType, field, values);
            return condition;
        }

        /// <summary>
        /// Builds the min and max date conditions separately. It returns null when neither side
        /// produces a value, the one side when only one does, and an And of both otherwise.
        /// </summary>
        public static ReportBreakdownCondition CreateDateCondition(string dateFromField, string dateToField, ReportDateStyle dateMinStyle, string dateMinKey, object dateMinValue, ReportDateStyle dateMaxStyle, string dateMaxKey, object dateMaxValue)
        {
            var conditionDateMin = CreateDateMinCondition(dateFromField, dateMinStyle, dateMinKey, dateMinValue);
            var conditionDateMax = CreateDateMaxCondition(dateToField, dateMaxStyle, dateMaxKey, dateMaxValue);
            if (conditionDateMin == null)
            {
                return conditionDateMax; // Right could be null too
            }
            if (conditionDateMax == null)
            {
                return conditionDateMin;
            }
            return ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.And, new ReportBreakdownCondition[]
            {
                conditionDateMin,
                conditionDateMax
            });
        }

		/// <summary>
		/// Lower-bound wrapper; the operator chosen depends on the date style, see the private
		/// overload.
		/// </summary>
		public static ReportBreakdownCondition CreateDateMinCondition(string dateField, ReportDateStyle dateMinStyle, string dateMinKey, object dateMinValue)
        {
            return CreateDateCondition(dateField, true, dateMinStyle, dateMinKey, dateMinValue);
		}

		public static ReportBreakdownCondition CreateDateMaxCondition(string dateField, ReportDateStyle dateMaxStyle, string dateMaxKey, object dateMaxValue)
		{
			return CreateDateCondition(dateField, false, dateMaxStyle, dateMaxKey, dateMaxValue);
		}

		/// <summary>
		/// Returns null when the style has no text form in DateExpressionToString, which drops that
		/// bound instead of throwing.
		/// </summary>
		private static ReportBreakdownCondition CreateDateCondition(string dateField, bool isMin, ReportDateStyle dateStyle, string dateBindingKey, object dateValue)
		{
			var strDate = DateExpressionToString(dateStyle, dateBindingKey, dateValue);
			ReportBreakdownCondition condition = null;
			if (strDate != null)
			{
                ReportBreakdownConditionType conditionType;
                // For row-binding and report-from/to styles the lower bound is strict
                // (GreaterThan). The Now, Literal and Formula styles get an inclusive
                // GreaterThanOrEqualTo. The upper bound is LessThanOrEqualTo in every case.
                switch (dateStyle)
                {
                    case ReportDateStyle.DaysBeforeRowBinding:
					case ReportDateStyle.DaysBeforeDateFrom:
					case ReportDateStyle.DaysBeforeDateTo:
						conditionType = isMin ? ReportBreakdownConditionType.GreaterThan : ReportBreakdownConditionType.LessThanOrEqualTo;
                        break;

                    default:
						conditionType = isMin ? ReportBreakdownConditionType.GreaterThanOrEqualTo : ReportBreakdownConditionType.LessThanOrEqualTo;
                        break;
                }
				condition = ReportBreakdownCondition.CreateFromValues(conditionType, dateField, new string[] { strDate });
			}

			return condition;
		}

		/// <summary>
		/// Replaces Condition with the result of combining it with the new condition, so repeated
		/// calls build up a single condition.
		/// </summary>
		public void AppendCondition(ReportBreakdownCondition newCondition)
        {
            Condition = ReportBreakdownCondition.CombineConditions(Condition, newCondition);
        }

        /// <summary>
        /// Same as AppendCondition but on RowCondition, which is kept and written separately from
        /// Condition.
        /// </summary>
        public void AppendRowCondition(ReportBreakdownCondition newCondition)
        {
            RowCondition = ReportBreakdownCondition.CombineConditions(RowCondition, newCondition);
        }

        /// <summary>
        /// Gives the item name used as a field-name prefix and as the TryParseItemName key. These
        /// differ from the XML names in case, and two contain a space ("Stat Type", "Qualifier
        /// Value").
        /// </summary>
        public static string GetItemNameFromBreakdownType(ReportBreakdownType value)
        {
            switch (value)
            {
                case ReportBreakdownType.Group:
                    return "Group";

                case ReportBreakdownType.Person:
                    return "Person";

                case ReportBreakdownType.Layout:
                    return "AssessmentLayout";

                case ReportBreakdownType.Assessment:
                    return "Assessment";

                case ReportBreakdownType.Consultation:
                    return "Consultation";

                case ReportBreakdownType.MedicalEvent:
                    return "MedicalEvent";

                case ReportBreakdownType.Audit:
                    return "Audit";

                case ReportBreakdownType.ScheduleItem:
                    return "ScheduleItem";

                case ReportBreakdownType.MedicalEventCategory1:
                    return "MedicalEventCategory";

                case ReportBreakdownType.MedicalEventCategory2:
                    return "MedicalEventSubcategory";

                case ReportBreakdownType.MedicalEventCategory3:
                    return "MedicalEventCategory3";

                case ReportBreakdownType.SCPersonSession:
                    return "SCPersonSession";

                case ReportBreakdownType.SCEntitySessionExercise:
                    return "SCPersonSessionElement";

                case ReportBreakdownType.SCSession:
                    return "SCSession";

                case ReportBreakdownType.SCSessionElement:
                    return "SCSessionElement";

                case ReportBreakdownType.Day:
                    return "Day";

                case ReportBreakdownType.Role:
                    return "Role";

                case ReportBreakdownType.RoleMembership:
                    return "RoleMembership";

                case ReportBreakdownType.StoredFile:
                    return "StoredFile";

                case ReportBreakdownType.Match:
                    return "Match";

                case ReportBreakdownType.Region:
                    return "Region";

                case ReportBreakdownType.AppActivity:
                    return "AppActivity";

                case ReportBreakdownType.Season:
                    return "Season";

                case ReportBreakdownType.Series:
                    return "Series";

                case ReportBreakdownType.Venue:
                    return "Venue";

                case ReportBreakdownType.StatType:
                    return "Stat Type";

                case ReportBreakdownType.QualifierValue:
                    return "Qualifier Value";

                case ReportBreakdownType.Club:
                    return "Club";

                case ReportBreakdownType.Trx:
                    return "Trx";

                case ReportBreakdownType.TrxCricket:
                    return "TrxCricket";

                case ReportBreakdownType.TournamentType:
                    return "TournamentType";

                case ReportBreakdownType.Tournament:
                    return "Tournament";

                case ReportBreakdownType.Conversation:
                    return "Conversation";

                case ReportBreakdownType.ConversationThread:
                    return "ConversationThread";

                case ReportBreakdownType.ConversationThreadRole:
                    return "ConversationThreadRole";

                case ReportBreakdownType.ConversationThreadComment:
                    return "ConversationThreadComment";

                case ReportBreakdownType.ConversationLayout:
                    return "ConversationLayout";

                case ReportBreakdownType.SCProgram:
                    return "SCProgram";

                case ReportBreakdownType.SCWeek:
                    return "SCWeek";

                case ReportBreakdownType.SCPersonProgram:
                    return "SCPersonProgram";

                case ReportBreakdownType.SCPersonWeek:
                    return "SCPersonWeek";

                case ReportBreakdownType.Player:
                    return "Player";

                case ReportBreakdownType.CodeType:
                    return "CodeType";

                case ReportBreakdownType.Code:
                    return "Code";

                case ReportBreakdownType.Year:
                    return "Year";

                case ReportBreakdownType.SCType:
                    return "SCType";

                case ReportBreakdownType.Week:
                    return "Week";

                case ReportBreakdownType.SCExercise:
                    return "SCExercise";

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }
        }

        /// <summary>
        /// Reverse lookup through the prebuilt dictionary. It returns None_ for names it does not
        /// know, and compares case-sensitively: "person" does not match "Person".
        /// </summary>
        public static ReportBreakdownType TryParseItemName(string value)
        {
            if (_itemNameToBreakdownType.TryGetValue(value, out var breakdownType))
            {
                return breakdownType;
            }

            return ReportBreakdownType.None_;
        }

        /// <summary>
        /// Called from a static field initializer. GetItemNameFromBreakdownType throws for values
        /// without a case, and Dictionary.Add throws on a repeated name, so either failure would
        /// stop the type from initializing.
        /// </summary>
        private static Dictionary<string, ReportBreakdownType> LoadItemNameToBreakdownType()
        {
            var result = new Dictionary<string, ReportBreakdownType>(48, StringComparer.Ordinal);

            // Steps through enum values by integer from Group up to the fixed bound; every value
            // in that range must have an item name.
            for (ReportBreakdownType i = ReportBreakdownType.Group; (int) i < 48; i++)
            {
                result.Add(GetItemNameFromBreakdownType(i), i);
            }

            return result;
        }

        /// <summary>
        /// Public form that always prefixes the item name, for example Trx gives "Trx.MatchId",
        /// "Trx.CallNumber", "Trx.TrxId".
        /// </summary>
        public static string[] GetKeyFieldsFromBreakdownType(ReportBreakdownType value)
        {
            return GetKeyFieldsFromBreakdownType(value, true);
        }

        /// <summary>
        /// A new array is built on each call. The result has more than one entry for composite
        /// keys, which CreateKeyCondition rejects.
        /// </summary>
        private static string[] GetKeyFieldsFromBreakdownType(ReportBreakdownType value, bool includeItemName)
        {
            string[] result;

            switch (value)
            {
                case ReportBreakdownType.Group:
                    result = new string[] { "Group" };
                    break;

                case ReportBreakdownType.Person:
                    result = new string[] { "Person" };
                    break;

                case ReportBreakdownType.Layout:
                    result = new string[] { "AssessmentLayout" };
                    break;

                case ReportBreakdownType.Assessment:
                    result = new string[] { "Assessment" };
                    break;

                case ReportBreakdownType.Consultation:
                    result = new string[] { "Consultation" };
                    break;

                case ReportBreakdownType.MedicalEvent:
                    result = new string[] { "MedicalEvent" };
                    break;

                case ReportBreakdownType.Audit:
                    result = new string[] { "Audit" };
                    break;

                case ReportBreakdownType.ScheduleItem:
                    result = new string[] { "ScheduleItem" };
                    break;

                // The three medical event category levels all use the field "Code"; after
                // prefixing they differ only by item name, for example
                // "MedicalEventSubcategory.Code".
                case ReportBreakdownType.MedicalEventCategory1:
                    result = new string[] { "Code" };
                    break;

                case ReportBreakdownType.MedicalEventCategory2:
                    result = new string[] { "Code" };
                    break;

                case ReportBreakdownType.MedicalEventCategory3:
                    result = new string[] { "Code" };
                    break;

                case ReportBreakdownType.SCPersonSession:
                    result = new string[] { "SCPersonSession" };
                    break;

                case ReportBreakdownType.SCEntitySessionExercise:
                    result = new string[] { "SCPersonSessionElement" };
                    break;

                case ReportBreakdownType.SCSession:
                    result = new string[] { "SCSession" };
                    break;

                case ReportBreakdownType.SCSessionElement:
                    result = new string[] { "SCSessionElement" };
                    break;

                case ReportBreakdownType.Day:
                    result = new string[] { "Day" };
                    break;

                case ReportBreakdownType.Role:
                    result = new string[] { "Role" };
                    break;

                case ReportBreakdownType.RoleMembership:
                    result = new string[] { "RoleMembership" };
                    break;

                case ReportBreakdownType.StoredFile:
                    result = new string[] { "StoredFile" };
                    break;

                case ReportBreakdownType.Match:
                    result = new string[] { "Match" };
                    break;

                case ReportBreakdownType.Region:
                    result = new string[] { "Region" };
                    break;

                case ReportBreakdownType.AppActivity:
                    result = new string[] { "AppActivity" };
                    break;

                case ReportBreakdownType.Season:
                    result = new string[] { "Season" };
                    break;

                case ReportBreakdownType.Series:
                    result = new string[] { "Series" };
                    break;

                case ReportBreakdownType.Venue:
                    result = new string[] { "Venue" };
                    break;

                case ReportBreakdownType.StatType:
                    result = new string[] { "Code" };
                    break;

                case ReportBreakdownType.QualifierValue:
                    result = new string[] { "QualifierValue" };
                    break;

                case ReportBreakdownType.Club:
                    result = new string[] { "Club" };
                    break;

                case ReportBreakdownType.Trx:
                    result = new string[] { "MatchId", "CallNumber", "TrxId" };
                    break;

                case ReportBreakdownType.TrxCricket:
                    result = new string[] { "MatchId", "TeamBattingId", "InningId", "TrxId" };
                    break;

                case ReportBreakdownType.TournamentType:
                    result = new string[] { "TournamentTypeId" };
                    break;

                case ReportBreakdownType.Tournament:
                    result = new string[] { "TournamentId" };
                    break;

                case ReportBreakdownType.Conversation:
                    result = new string[] { "ConversationId" };
                    break;

                case ReportBreakdownType.ConversationThread:
                    result = new string[] { "ConversationThreadId" };
                    break;

                case ReportBreakdownType.ConversationThreadRole:
                    result = new string[] { "ThreadId", "RoleTypeId" };
                    break;

                case ReportBreakdownType.ConversationThreadComment:
                    result = new string[] { "ConversationThreadCommentId" };
                    break;

                case ReportBreakdownType.ConversationLayout:
                    result = new string[] { "ConversationLayoutId" };
                    break;

                case ReportBreakdownType.SCProgram:
                    result = new string[] { "SCProgramId" };
                    break;

                case ReportBreakdownType.SCWeek:
                    result = new string[] { "SCWeekId" };
                    break;

                case ReportBreakdownType.SCPersonProgram:
                    result = new string[] { "SCPersonProgramId" };
                    break;

                case ReportBreakdownType.SCExercise:
                    result = new string[] { "ExerciseId" };
                    break;

                case ReportBreakdownType.SCPersonWeek:
                    result = new string[] { "SCPersonWeekId" };
                    break;

                case ReportBreakdownType.SCType:
                    result = new string[] { "SCType" };
                    break;

                case ReportBreakdownType.Player:
                    result = new string[] { "PlayerId" };
                    break;

                case ReportBreakdownType.CodeType:
                    result = new string[] { "CodeTypeId" };
                    break;

                case ReportBreakdownType.Code:
                    result = new string[] { "Code" };
                    break;

                case ReportBreakdownType.Year:
                    result = new string[] { "Year" };
                    break;

                case ReportBreakdownType.Week:
                    result = new string[] { "Week" };
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }

            // With the prefix, each name becomes "<ItemName>.<field>"; without it the bare names
            // are returned.
            return includeItemName ? PrependItemNameToFieldNames(value, result) : result;
        }

        /// <summary>
        /// Prefixed form used by the date-condition helpers, for example Assessment gives
        /// "Assessment.Date", "Assessment.DateCreated", "Assessment.DateModified".
        /// </summary>
        public static string[] GetDateFieldsFromBreakdownType(ReportBreakdownType value)
        {
            return GetDateFieldsFromBreakdownType(value, true);
        }

        /// <summary>
        /// Types without date fields return the shared empty array straight away. The others pick a
        /// shared static array, which is handed back uncopied when includeItemName is false.
        /// </summary>
        public static string[] GetDateFieldsFromBreakdownType(ReportBreakdownType value, bool includeItemName)
        {
            string[] result;

            switch (value)
            {
                case ReportBreakdownType.Group:
                case ReportBreakdownType.Person:
                case ReportBreakdownType.Layout:
                    return _emptyStringArray;

                case ReportBreakdownType.Assessment:
                    result = _dateFieldsAssessment;
                    break;

                case ReportBreakdownType.Consultation:
                    result = _dateFieldsConsultation;
                    break;

                case ReportBreakdownType.MedicalEvent:
                    result = _dateFieldsMedicalEvent;
                    break;

                case ReportBreakdownType.Audit:
                    result = _dateFieldsAudit;
                    break;

                case ReportBreakdownType.ScheduleItem:
                    result = _dateFieldsScheduleItem;
                    break;

                case ReportBreakdownType.MedicalEventCategory1:
                case ReportBreakdownType.MedicalEventCategory2:
                case ReportBreakdownType.MedicalEventCategory3:
                    return _emptyStringArray;

                case ReportBreakdownType.SCPersonSession:
                    result = _dateFieldsSCPersonSession;
                    break;

                case ReportBreakdownType.SCExercise:
                    result = _dateFieldsSCExercise;
                    break;

                case ReportBreakdownType.SCEntitySessionExercise:
                case ReportBreakdownType.SCSession:
                case ReportBreakdownType.SCSessionElement:
                case ReportBreakdownType.SCType:
                    return _emptyStringArray;

                case ReportBreakdownType.Day:
                    result = _dateFieldsDay;
                    break;

                case ReportBreakdownType.Role:
                    return _emptyStringArray;

                case ReportBreakdownType.RoleMembership:
                    return _emptyStringArray;

                case ReportBreakdownType.StoredFile:
                    result = _dateFieldsStoredFile;
                    break;

                case ReportBreakdownType.Match:
                    result = _dateFieldsMatch;
                    break;

                case ReportBreakdownType.Region:
                    return _emptyStringArray;

                case ReportBreakdownType.AppActivity:
                    result = _dateFieldsAppActivity;
                    break;

                case ReportBreakdownType.Season:
                case ReportBreakdownType.Series:
                case ReportBreakdownType.Venue:
                case ReportBreakdownType.Club:
                case ReportBreakdownType.Trx:
                case ReportBreakdownType.TrxCricket:
                case ReportBreakdownType.TournamentType:
                case ReportBreakdownType.StatType:
                case ReportBreakdownType.QualifierValue:
                    return _emptyStringArray;

                case ReportBreakdownType.Tournament:
                    result = _dateFieldsTournament;
                    break;

                case ReportBreakdownType.Conversation:
                    result = _dateFieldsConversation;
                    break;

                case ReportBreakdownType.ConversationThread:
                    result = _dateFieldsConversationThread;
                    break;

                // Assigned rather than returned, so this case goes through the prefixing step
                // below, which returns an empty input unchanged.
                case ReportBreakdownType.ConversationThreadRole:
                    result = _emptyStringArray;
                    break;

                case ReportBreakdownType.ConversationThreadComment:
                    result = _dateFieldsConversationThreadComment;
                    break;

                case ReportBreakdownType.ConversationLayout:
                    return _emptyStringArray;

                case ReportBreakdownType.SCProgram:
                case ReportBreakdownType.SCWeek:
                    return _emptyStringArray;

                case ReportBreakdownType.SCPersonProgram:
                    result = _dateFieldsSCPersonProgram;
                    break;

                case ReportBreakdownType.SCPersonWeek:
                    result = _dateFieldsSCPersonWeek;
                    break;

                case ReportBreakdownType.Player:
                case ReportBreakdownType.CodeType:
                case ReportBreakdownType.Code:
                    return _emptyStringArray;

                case ReportBreakdownType.Year:
                    result = _dateFieldsYear;
                    break;

                case ReportBreakdownType.Week:
                    result = _dateFieldsWeek;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }

            // Prefixing always builds a new array, so only the unprefixed path exposes the shared
            // static arrays.
            return includeItemName ? PrependItemNameToFieldNames(value, result) : result;
        }

        /// <summary>
        /// Classifies each type for dynamic breakdown insertion: Assessment, Audit and
        /// SCPersonSession are the false cases, the other listed types are true, and unlisted
        /// values throw.
        /// </summary>
        public static bool GetBreakdownTypeSupportsDynamicallyInsertingBreakdown(ReportBreakdownType value)
        {
            switch (value)
            {
                #region --Supported By All Subquery Generation Types--

                case ReportBreakdownType.Group:
                case ReportBreakdownType.Person:
                case ReportBreakdownType.Layout:
                case ReportBreakdownType.Consultation:
                case ReportBreakdownType.MedicalEvent:
                case ReportBreakdownType.ScheduleItem:
                case ReportBreakdownType.MedicalEventCategory1:
                case ReportBreakdownType.MedicalEventCategory2:
                case ReportBreakdownType.MedicalEventCategory3:
                case ReportBreakdownType.Day:
                case ReportBreakdownType.Role:
                case ReportBreakdownType.RoleMembership:
                case ReportBreakdownType.StoredFile:
                case ReportBreakdownType.Match:
                case ReportBreakdownType.SCEntitySessionExercise:
                case ReportBreakdownType.SCSession:
                case ReportBreakdownType.SCSessionElement:
                case ReportBreakdownType.Region:
                case ReportBreakdownType.AppActivity:
                case ReportBreakdownType.Season:
                case ReportBreakdownType.Series:
                case ReportBreakdownType.Venue:
                case ReportBreakdownType.Club:
                case ReportBreakdownType.Trx:
                case ReportBreakdownType.TrxCricket:
                case ReportBreakdownType.TournamentType:
                case ReportBreakdownType.Tournament:
                case ReportBreakdownType.Conversation:
                case ReportBreakdownType.ConversationThread:
                case ReportBreakdownType.ConversationThreadComment:
                case ReportBreakdownType.ConversationLayout:
                case ReportBreakdownType.SCProgram:
                case ReportBreakdownType.SCWeek:
                case ReportBreakdownType.SCPersonProgram:
                case ReportBreakdownType.SCPersonWeek:
                case ReportBreakdownType.Player:
                case ReportBreakdownType.CodeType:
                case ReportBreakdownType.Code:
                case ReportBreakdownType.Year:
                case ReportBreakdownType.SCType:
                case ReportBreakdownType.Week:
                case ReportBreakdownType.SCExercise:
                case ReportBreakdownType.StatType:
                case ReportBreakdownType.QualifierValue:
                case ReportBreakdownType.ConversationThreadRole:
                    return true;
                #endregion

                #region --Not Supported By All Subquery Generation Types--

                case ReportBreakdownType.Assessment:
                case ReportBreakdownType.Audit:
                case ReportBreakdownType.SCPersonSession:
                    return false;
                #endregion

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }
        }

        /// <summary>
        /// Only Group and Person return true. Every other listed type returns false, and unlisted
        /// values throw.
        /// </summary>
        public static bool GetBreakdownTypeHasFieldDates(ReportBreakdownType value)
        {
            switch (value)
            {
                case ReportBreakdownType.Group:
                case ReportBreakdownType.Person:
                    return true;

                case ReportBreakdownType.Layout:
                case ReportBreakdownType.Assessment:
                case ReportBreakdownType.Consultation:
                case ReportBreakdownType.MedicalEvent:
                case ReportBreakdownType.Audit:
                case ReportBreakdownType.ScheduleItem:
                case ReportBreakdownType.MedicalEventCategory1:
                case ReportBreakdownType.MedicalEventCategory2:
                case ReportBreakdownType.MedicalEventCategory3:
                case ReportBreakdownType.SCPersonSession:
                case ReportBreakdownType.SCExercise:
                case ReportBreakdownType.SCEntitySessionExercise:
                case ReportBreakdownType.SCSession:
                case ReportBreakdownType.Day:
                case ReportBreakdownType.Role:
                case ReportBreakdownType.RoleMembership:
                case ReportBreakdownType.StoredFile:
                case ReportBreakdownType.Match:
                case ReportBreakdownType.Region:
                case ReportBreakdownType.AppActivity:
                case ReportBreakdownType.Season:
                case ReportBreakdownType.Series:
                case ReportBreakdownType.Venue:
                case ReportBreakdownType.Club:
                case ReportBreakdownType.Trx:
                case ReportBreakdownType.TrxCricket:
                case ReportBreakdownType.TournamentType:
                case ReportBreakdownType.Tournament:
                case ReportBreakdownType.Conversation:
                case ReportBreakdownType.ConversationThread:
                case ReportBreakdownType.ConversationThreadComment:
                case ReportBreakdownType.ConversationLayout:
                case ReportBreakdownType.SCProgram:
                case ReportBreakdownType.SCWeek:
                case ReportBreakdownType.SCPersonProgram:
                case ReportBreakdownType.SCPersonWeek:
                case ReportBreakdownType.Player:
                case ReportBreakdownType.CodeType:
                case ReportBreakdownType.Code:
                case ReportBreakdownType.Year:
                case ReportBreakdownType.SCType:
                case ReportBreakdownType.Week:
                case ReportBreakdownType.StatType:
                case ReportBreakdownType.QualifierValue:
                case ReportBreakdownType.SCSessionElement:
                case ReportBreakdownType.ConversationThreadRole:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }
        }
        
        /// <summary>
        /// True only for Assessment, Consultation and MedicalEvent; the other listed types return
        /// false and unlisted values throw.
        /// </summary>
        public static bool GetBreakdownTypeHasParentLayout(ReportBreakdownType value)
        {
            switch (value)
            {
                case ReportBreakdownType.Group:
                case ReportBreakdownType.Person:
                case ReportBreakdownType.Layout:
                    return false;

                case ReportBreakdownType.Assessment:
                case ReportBreakdownType.Consultation:
                case ReportBreakdownType.MedicalEvent:
                    return true;

                case ReportBreakdownType.Audit:
                case ReportBreakdownType.ScheduleItem:
                case ReportBreakdownType.MedicalEventCategory1:
                case ReportBreakdownType.MedicalEventCategory2:
                case ReportBreakdownType.MedicalEventCategory3:
                case ReportBreakdownType.SCPersonSession:
                case ReportBreakdownType.SCExercise:
                case ReportBreakdownType.SCEntitySessionExercise:
                case ReportBreakdownType.SCSession:
                case ReportBreakdownType.Day:
                case ReportBreakdownType.Role:
                case ReportBreakdownType.RoleMembership:
                case ReportBreakdownType.StoredFile:
                case ReportBreakdownType.Match:
                case ReportBreakdownType.Region:
                case ReportBreakdownType.AppActivity:
                case ReportBreakdownType.Season:
                case ReportBreakdownType.Series:
                case ReportBreakdownType.Venue:
                case ReportBreakdownType.Club:
                case ReportBreakdownType.Trx:
                case ReportBreakdownType.TrxCricket:
                case ReportBreakdownType.TournamentType:
                case ReportBreakdownType.Tournament:
                case ReportBreakdownType.Conversation:
                case ReportBreakdownType.ConversationThread:
                case ReportBreakdownType.ConversationThreadComment:
                case ReportBreakdownType.ConversationLayout:
                case ReportBreakdownType.SCProgram:
                case ReportBreakdownType.SCWeek:
                case ReportBreakdownType.SCPersonProgram:
                case ReportBreakdownType.SCPersonWeek:
                case ReportBreakdownType.Player:
                case ReportBreakdownType.CodeType:
                case ReportBreakdownType.Code:
                case ReportBreakdownType.Year:
                case ReportBreakdownType.SCType:
                case ReportBreakdownType.Week:
                case ReportBreakdownType.StatType:
                case ReportBreakdownType.QualifierValue:
                case ReportBreakdownType.SCSessionElement:
                case ReportBreakdownType.ConversationThreadRole:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected breakdown type = " + value);
            }
        }

		/// <summary>
		/// Strips the date-bound conditions from the breakdown's Condition. When the private pass
		/// reports that nothing should remain, Condition is set to null; otherwise And nodes may
		/// have been pruned in place. Types without date fields are left untouched.
		/// </summary>
		public static void RemoveBreakdownDateConditions(ReportBreakdown breakdown, IExpressionFunctions externalFunctions)
        {
            var dateFields = GetDateFieldsFromBreakdownType(breakdown.Type);
			if (dateFields.Length > 0)
			{
                if (RemoveBreakdownDateConditions(breakdown.Condition, dateFields, externalFunctions))
				{
					breakdown.Condition = null;
				}
			}
        }

        /// <summary>
        /// Returns true when the whole condition should be dropped: it is null, it is a date-bound
        /// leaf on one of dateFields, or it is an And whose children would all be dropped. Other
        /// non-And conditions are kept.
        /// </summary>
        private static bool RemoveBreakdownDateConditions(ReportBreakdownCondition condition, string[] dateFields, IExpressionFunctions externalFunctions)
        {
            if (condition == null)
            {
                return true;
            }

            // A field match alone is not enough; the first value must also parse as a date
            // expression and the operator must be a less-than or greater-than form. An Equals on a
            // date field is kept.
            if (GetConditionFieldIsDateField(condition.Field, dateFields) && GetBreakdownDateConditionValues(condition, externalFunctions
                , out _, out _, out _, out _))
            {
                return true;
            }

            // Only And nodes are pruned. Other compound types are kept whole, since removing a
            // branch would change what they mean.
            if (condition.Type == ReportBreakdownConditionType.And)
            {
                var childConditions = condition.ChildConditions;
                if (childConditions == null)
                {
                    return true;
                }

                // Kept children are packed at the front; for example removing the first of three
                // leaves two, and the array is trimmed to length 2.
                var newChildConditions = new ReportBreakdownCondition[childConditions.Length];
                int childConditionsRetained = 0;
                for (int i = 0; i < childConditions.Length; i++)
                {
                    var childCondition = childConditions[i];
                    if (!RemoveBreakdownDateConditions(childCondition, dateFields, externalFunctions))
                    {
                        newChildConditions[childConditionsRetained] = childCondition;
                        childConditionsRetained++;
                    }
                }
                if (childConditionsRetained == 0)
                {
                    return true;
                }
                // Rewrites ChildConditions on the existing object, so any other holder of the same
                // condition instance sees the pruned tree too. When nothing was removed, the
                // original array is kept.
                if (childConditionsRetained < childConditions.Length)
                {
                    Array.Resize(ref newChildConditions, childConditionsRetained);
                    condition.ChildConditions = newChildConditions;
                }
            }

            // A non-date leaf, or an And with at least one kept child, survives.
            return false;
        }

        /// <summary>
        /// Finds the date-bound conditions in the breakdown's Condition without changing it. All
        /// four outputs stay null when the type has no date fields or no matching condition is
        /// found.
        /// </summary>
        public static void GetBreakdownDateConditions(ReportBreakdown breakdown, IExpressionFunctions externalFunctions, out string dateFromField, out string dateToField, out ReportBreakdownCondition dateMinCondition, out ReportBreakdownCondition dateMaxCondition)
        {
            dateFromField = null;
            dateToField = null;
            dateMinCondition = null;
            dateMaxCondition = null;

            var dateFields = GetDateFieldsFromBreakdownType(breakdown.Type);
            if (dateFields.Length > 0)
            {
                GetBreakdownDateConditions(breakdown.Condition, dateFields, externalFunctions, ref dateFromField, ref dateToField, ref dateMinCondition, ref dateMaxCondition);
            }
        }

        /// <summary>
        /// Comparison ignores case, and a null or empty field never matches.
        /// </summary>
        private static bool GetConditionFieldIsDateField(string conditionField, string[] dateFields)
        {
            if (!string.IsNullOrEmpty(conditionField))
            {
                foreach (var dateField in dateFields)
                {
                    if (string.Equals(conditionField, dateField, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Visits the node before its children. When several bounds on the same side are found, the
        /// last one visited overwrites the earlier ones, so with two lower bounds under one And the
        /// second is returned.
        /// </summary>
        private static void GetBreakdownDateConditions(ReportBreakdownCondition condition, string[] dateFields, IExpressionFunctions externalFunctions, ref string dateFromField, ref string dateToField, ref ReportBreakdownCondition dateMinCondition, ref ReportBreakdownCondition dateMaxCondition)
        {
            if (condition != null)
            {
                // isMin sends a GreaterThan/GreaterThanOrEqualTo bound to the "from" outputs and a
                // LessThan/LessThanOrEqualTo bound to the "to" outputs.
                if (GetConditionFieldIsDateField(condition.Field, dateFields) && GetBreakdownDateConditionValues(condition, externalFunctions, 
                    out var isMin, out _, out _, out _))
                {
                    if (isMin)
                    {
                        dateFromField = condition.Field;
                        dateMinCondition = condition;
                    }
                    else
                    {
                        dateToField = condition.Field;
                        dateMaxCondition = condition;
                    }
                }

                // Only And nodes are searched, matching what RemoveBreakdownDateConditions prunes.
                if (condition.Type == ReportBreakdownConditionType.And)
                {
                    var childConditions = condition.ChildConditions;
                    if (childConditions != null)
                    {
                        for (int i = 0; i < childConditions.Length; i++)
                        {
                            GetBreakdownDateConditions(childConditions[i], dateFields, externalFunctions, ref dateFromField, ref dateToField, ref dateMinCondition, ref dateMaxCondition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the condition's first value. It succeeds when that value parses as a date
        /// expression of one of the six handled styles and the operator is a less-than form (isMin
        /// false) or a greater-than form (isMin true). Every style maps operators the same way.
        /// </summary>
        public static bool GetBreakdownDateConditionValues(ReportBreakdownCondition condition, IExpressionFunctions externalFunctions, out bool isMin, out ReportDateStyle dateStyle, out string dateBindingKey, out object dateValue)
        {
            // Condition must not be null; its Values is checked for null and empty, but the
            // condition itself is dereferenced directly.
            if (condition.Values != null && condition.Values.Length > 0 && TryParseDateExpression(condition.Values[0], externalFunctions, out dateStyle, out dateBindingKey, out dateValue))
            {
                switch (dateStyle)
                {
                    case ReportDateStyle.DaysBeforeDateFrom:
                        switch (condition.Type)
                        {
                            case ReportBreakdownConditionType.LessThan:
                            case ReportBreakdownConditionType.LessThanOrEqualTo:
                                isMin = false;
                                return true;

                            case ReportBreakdownConditionType.GreaterThan:
                            case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                                isMin = true;
                                return true;
                        }

                        break;

                    case ReportDateStyle.DaysBeforeDateTo:
						switch (condition.Type)
						{
							case ReportBreakdownConditionType.LessThan:
							case ReportBreakdownConditionType.LessThanOrEqualTo:
                                isMin = false;
                                return true;

							case ReportBreakdownConditionType.GreaterThan:
							case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                                isMin = true;
                                return true;
						}

						break;

					case ReportDateStyle.DaysBeforeDateNow:
						switch (condition.Type)
						{
							case ReportBreakdownConditionType.LessThan:
							case ReportBreakdownConditionType.LessThanOrEqualTo:
								isMin = false;
								return true;

							case ReportBreakdownConditionType.GreaterThan:
							case ReportBreakdownConditionType.GreaterThanOrEqualTo:
								isMin = true;
								return true;
						}

						break;

					case ReportDateStyle.DaysBeforeRowBinding:
						switch (condition.Type)
						{
							case ReportBreakdownConditionType.LessThan:
							case ReportBreakdownConditionType.LessThanOrEqualTo:
								isMin = false;
								return true;

							case ReportBreakdownConditionType.GreaterThan:
							case ReportBreakdownConditionType.GreaterThanOrEqualTo:
								isMin = true;
								return true;
						}

						break;

					case ReportDateStyle.Literal:
                        switch (condition.Type)
                        {
                            case ReportBreakdownConditionType.LessThan:
                            case ReportBreakdownConditionType.LessThanOrEqualTo:
                                isMin = false;
                                return true;

                            case ReportBreakdownConditionType.GreaterThan:
                            case ReportBreakdownConditionType.GreaterThanOrEqualTo:
                                isMin = true;
                                return true;
                        }

                        break;

                    case ReportDateStyle.Formula:
						switch (condition.Type)
						{
							case ReportBreakdownConditionType.LessThan:
							case ReportBreakdownConditionType.LessThanOrEqualTo:
								isMin = false;
								return true;

							case ReportBreakdownConditionType.GreaterThan:
							case ReportBreakdownConditionType.GreaterThanOrEqualTo:
								isMin = true;
								return true;
						}

						break;
				}
            }

            // Reached for Equals and other operators, or an unparsable value. The outputs filled
            // by TryParseDateExpression are reset, so a false result never carries a partial
            // style.
            isMin = false;
            dateStyle = ReportDateStyle.None;
            dateBindingKey = null;
            dateValue = null;
            return false;
        }

        /// <summary>
        /// Tries the forms in a fixed order: named or row-bound relative date, then formula, then
        /// literal date. A string accepted by Expression.TryParse is therefore always treated as a
        /// Formula, even if DateTime could also parse it.
        /// </summary>
        public static bool TryParseDateExpression(string value, IExpressionFunctions externalFunctions, out ReportDateStyle dateStyle, out string dateBindingKey, out object dateValue)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The day offset is boxed into dateValue as an int, which DateExpressionToString
                // later unboxes.
                if (TryParseNameRelativeDateExpression(value, out dateStyle, out dateBindingKey, out var addDayCount))
                {
                    dateValue = addDayCount;
                    return true;
                }

                // The formula text itself is stored as the value, so DateExpressionToString
                // returns it unchanged.
                if (Expression.TryParse(value, externalFunctions, out _, out _))
                {
                    dateStyle = ReportDateStyle.Formula;
                    dateBindingKey = null;
                    dateValue = value;
                    return true;
                }

                // Parsed with the invariant culture and stored as a DateTime;
                // DateExpressionToString writes it back in a fixed "yyyy/MM/dd HH:mm:ss" form.
                if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var absoluteDateTime))
                {
                    dateStyle = ReportDateStyle.Literal;
                    dateBindingKey = null;
                    dateValue = absoluteDateTime;
                    return true;
                }
            }

            dateStyle = ReportDateStyle.None;
            dateBindingKey = null;
            dateValue = null;
            return false;
        }

        /// <summary>
        /// Inverse of TryParseDateExpression. dateValue must be a boxed int for the relative
        /// styles, a string for Formula and a DateTime for Literal, or the casts throw. Other
        /// styles return null.
        /// </summary>
        public static string DateExpressionToString(ReportDateStyle dateStyle, string dateBindingKey, object dateValue)
        {
            // Looks up the three environment styles in the parallel arrays, for example
            // DaysBeforeDateTo with -7 gives "Environment.Date.ReportTo-7".
            int dateNameIndex = Array.IndexOf(_environmentDateStyles, dateStyle);
            if (dateNameIndex >= 0)
            {
                int addDayCount = (int) dateValue;
                char addDayCountSign;
                if (addDayCount < 0)
                {
                    addDayCountSign = '-';
                    addDayCount = 0 - addDayCount;
                }
                else
                {
                    addDayCountSign = '+';
                }

                // The sign is always written, including "+0", which matches the parser's need for
                // a sign after the name.
                return _environmentDateNames[dateNameIndex] + addDayCountSign + addDayCount.ToString(CultureInfo.InvariantCulture);
            }
            if (dateStyle == ReportDateStyle.Formula)
            {
                return (string) dateValue;
            }
            if (dateStyle == ReportDateStyle.Literal)
            {
                // The fixed format means the text no longer depends on the current culture, while
                // still being something DateTime.TryParse can read with the invariant culture.
                return ((DateTime) dateValue).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (dateStyle == ReportDateStyle.DaysBeforeRowBinding)
            {
                int addDayCount = (int) dateValue;
                char addDayCountSign;
                if (addDayCount < 0)
                {
                    addDayCountSign = '-';
                    addDayCount = 0 - addDayCount;
                }
                else
                {
                    addDayCountSign = '+';
                }

                // Wraps the binding key in braces with a signed day count, for example key
                // "Assessment.Date" and 3 give "{Assessment.Date}+3".
                return "{" + dateBindingKey + "}" + addDayCountSign + addDayCount.ToString(CultureInfo.InvariantCulture);
            }

            // Styles with no text form fall through to null, which CreateDateCondition treats as
            // "no bound".
            return null;
        }
        
        /// <summary>
        /// Callers must pass a non-empty string, since value[0] is read without a length check. A
        /// leading '{' means a row binding; anything else is matched against the environment date
        /// names.
        /// </summary>
        private static bool TryParseNameRelativeDateExpression(string value, out ReportDateStyle dateStyle, out string dateBindingKey, out int addDayCount)
        {
            const NumberStyles numberStyle = NumberStyles.Integer;
            const StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
            var ci = CultureInfo.InvariantCulture;

            // Splitting into source and offset is left to ReportUtils. The source is accepted only
            // when it matches, ignoring case, a prefixed date field name returned for one of the
            // type values the loop visits. The key keeps the caller's casing.
            if (value[0] == '{')
            {
                // Row Date Binding

                if (ReportUtils.SplitSourceOffsetValue(value, out var source, out _, out var sourceOffset))
                {
                    for (int iBreakdownType = 0; iBreakdownType < 48; iBreakdownType++)
                    {
                        var dateBindings = GetDateFieldsFromBreakdownType((ReportBreakdownType) iBreakdownType);
                        foreach (var dateBinding in dateBindings)
                        {
                            if (string.Equals(dateBinding, source, comparisonType))
                            {
                                dateStyle = ReportDateStyle.DaysBeforeRowBinding;
                                dateBindingKey = source;
                                addDayCount = sourceOffset;
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                // Relative Date
                int iDateStyle = 0;

                // Each name is tried as a case-insensitive prefix, for example
                // "environment.date.now-3" gives DaysBeforeDateNow with -3. A failed number parse
                // moves on to the next name instead of returning.
                for (iDateStyle = 0; iDateStyle < _environmentDateNames.Length; iDateStyle++)
                {
                    if (value.StartsWith(_environmentDateNames[iDateStyle], comparisonType))
                    {
                        var amountStartIndex = _environmentDateNames[iDateStyle].Length;
                        // Requires at least a sign and one more character after the name; a bare
                        // name such as "Environment.Date.Now" is not relative and falls through to
                        // the formula and literal parsing.
                        if (value.Length > amountStartIndex + 1)
                        {
                            bool isAmount = false;
                            bool amountIsPositive = false;
                            if (value[amountStartIndex] == '+')
                            {
                                isAmount = true;
                                amountIsPositive = true;
                            }
                            else if (value[amountStartIndex] == '-')
                            {
                                isAmount = true;
                                amountIsPositive = false;
                            }
                            if (isAmount)
                            {
                                amountStartIndex++;

                                // The number is parsed without its sign and then negated for '-'.
                                // A second sign, as in "+-2", is still accepted by
                                // NumberStyles.Integer and gives -2.
                                if (int.TryParse(value.Substring(amountStartIndex), numberStyle, ci, out addDayCount))
                                {
                                    if (!amountIsPositive)
                                    {
                                        addDayCount = 0 - addDayCount;
                                    }

                                    dateStyle = _environmentDateStyles[iDateStyle];
                                    dateBindingKey = null;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            dateStyle = ReportDateStyle.None;
            dateBindingKey = null;
            addDayCount = 0;
            return false;
        }

        /// <summary>
        /// Returns the first join whose TargetType matches, or null; the XML reader rejects
        /// duplicate targets, so at most one match exists for objects loaded from XML.
        /// </summary>
        public ReportBreakdownJoin FindJoinByType(ReportBreakdownType targetType)
        {
            if (Joins == null)
            {
                return null;
            }

            return FindJoinByType(Joins, Joins.Length, targetType);
        }

        /// <summary>
        /// Looks only at the first joinCount slots, which lets the XML reader search its partly
        /// filled buffer. Null entries are skipped.
        /// </summary>
        private static ReportBreakdownJoin FindJoinByType(ReportBreakdownJoin[] joins, int joinCount, ReportBreakdownType targetType)
        {
            for (int i = 0; i < joinCount; i++)
            {
                if (joins[i] != null && joins[i].TargetType == targetType)
                {
                    return joins[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Reuses one StringBuilder by cutting it back to the prefix length before each name, for
        /// example Tournament with "DateStart","DateEnd" gives
        /// "Tournament.DateStart","Tournament.DateEnd". An empty input is returned as the same
        /// instance.
        /// </summary>
        private static string[] PrependItemNameToFieldNames(ReportBreakdownType value, string[] fieldNames)
        {
            if (fieldNames.Length == 0)
            {
                return fieldNames;
            }

            var sb = new StringBuilder();
            sb.Append(GetItemNameFromBreakdownType(value)).Append('.');
            int itemNamePrefixLength = sb.Length;

            var result = new string[fieldNames.Length];
            for (int i = 0; i < fieldNames.Length; i++)
            {
                sb.Length = itemNamePrefixLength;
                sb.Append(fieldNames[i]);
                result[i] = sb.ToString();
            }

            return result;
        }

        #endregion

        #region --Clone--

        /// <summary>
        /// Same result as CreateCopy(this).
        /// </summary>
        public ReportBreakdown Clone()
        {
            return CreateCopy(this);
        }

        /// <summary>
        /// Copies every field one by one, so a new field must be added here or clones will lose it.
        /// Child arrays go through ReportUtils.CloneChildren with each child type's CreateCopy, and
        /// conditions through Clone. The key strings are passed through unchanged.
        /// </summary>
        private static void CloneMembers(ReportBreakdown from, ReportBreakdown to)
        {
            to.Type = from.Type;
            to.GroupBy = from.GroupBy;
            to.MustExistForParent = from.MustExistForParent;
            to.SortExpressions = ReportUtils.CloneChildren(from.SortExpressions, ReportSortExpression.CreateCopy);
            to.AggregateFunction = from.AggregateFunction;
            to.AggregateOffset = from.AggregateOffset;
            to.PageBreakBefore = from.PageBreakBefore;
            to.HeaderRepeatEveryPage = from.HeaderRepeatEveryPage;
            to.HeaderGroupUnion = from.HeaderGroupUnion;
            to.FooterRepeatEveryPage = from.FooterRepeatEveryPage;
            to.FooterGroupUnion = from.FooterGroupUnion;
            to.IsSubset = from.IsSubset;
            to.EventRefLevelId = from.EventRefLevelId;
            to.EventRefItemKeys = ReportUtils.CloneChildren(from.EventRefItemKeys, s => s);
            to.RowEventRefLevelId = from.RowEventRefLevelId;
            to.RowEventRefItemKeys = ReportUtils.CloneChildren(from.RowEventRefItemKeys, s => s);
            to.ConditionFormula = from.ConditionFormula;
            to.RowConditionFormula = from.RowConditionFormula;
            to.FieldDateFrom = from.FieldDateFrom;
            to.FieldDateTo = from.FieldDateTo;
            to.LimitStyle = from.LimitStyle;
            to.LimitMaxCount = from.LimitMaxCount;
            to.Condition = from.Condition == null ? null : from.Condition.Clone();
            to.RowCondition = from.RowCondition == null ? null : from.RowCondition.Clone();
            to.Joins = ReportUtils.CloneChildren(from.Joins, ReportBreakdownJoin.CreateCopy);
            to.Selections = ReportUtils.CloneChildren(from.Selections, ReportBreakdownSelection.CreateCopy);
            to.LimitFields = ReportUtils.CloneChildren(from.LimitFields, ReportBreakdownLimitField.CreateCopy);
        }

        #endregion
    }
}

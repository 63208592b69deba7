namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Reporting;
    using System;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// An object containing conditions (in addition to standard pivot links) for drilldowns.
    /// </summary>
    public class LinkCondition
    {
        private const string _elementName = "linkCondition";
        private const string _attributeTarget = "target";
        private const string _attributeConditionFormula = "conditionFormula";
        private const string _attributeRowConditionFormula = "rowConditionFormula";
        private const string _attributeLinkConditionMode = "conditionMode";
        private const string _attributeLinkRowConditionMode = "rowConditionMode";
        private const string _attributeMustExistForParent = "mustExistForParent";
        private const string _linkConditionModeDefault = "default";
        private const string _linkConditionModeFormula = "formula";
        private const string _linkConditionModeInherit = "inherit";
        private const string _linkConditionModeInheritFromCurrentDataSource = "inheritFromCurrentDataSource";
        private const string _linkConditionModeInheritFromSourceReportDataSourceAndCurrentDataSource = "inheritFromSourceReportDataSourceAndCurrentDataSource";
        private const string _mustExistForParentModeDefault = "default";
        private const string _mustExistForParentModeTrue = "true";
        private const string _mustExistForParentModeFalse = "false";

        /// <summary>
        /// Gets or sets the type of target for this condition.
        /// </summary>
        public ReportBreakdownType Target { get; set; }

        /// <summary>
        /// Gets or sets the formula that represents the condition to evaluate against the collection.
        /// </summary>
        public string ConditionFormula { get; set; }

        /// <summary>
        /// Gets or sets the formula that represents the condition to evaluate against an individual row.
        /// </summary>
        public string RowConditionFormula { get; set; }

        /// <summary>
        /// Gets or sets the mode with which an EvenRef condition should be generated for the <see cref="ConditionFormula"/>.
        /// </summary>
        public LinkConditionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the mode with which an EvenRef condition should be generated for the <see cref="RowConditionFormula"/>.
        /// </summary>
        public LinkConditionMode RowMode { get; set; }

        /// <summary>
        /// Gets or sets the mode with which existence of the relationship in the parent's collection is enforced for
        /// hierarchical drilldowns (like affinity or location hierarchy).
        /// </summary>
        /// <remarks>
        /// If <see cref="MustExistForParent"/> is set to False, the relationship between the child collection
        /// and the parent might not exist in the underlying data. This could have an affect on whether EventRefs 
        /// to conditions present in the parent are implicitly or explicitly applied on the child collection when 
        /// drilling downto hierarchical breakdowns (affinity/location).
        /// </remarks>
        public MustExistForParentMode MustExistForParent { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkCondition"/> class.
        /// </summary>
        public LinkCondition()
        {
            // These defaults match the ones the XML constructor uses for missing attributes, so a
            // default instance and an element with no attributes read the same.
            this.Mode = LinkConditionMode.Default;
            this.RowMode = LinkConditionMode.Default;
            this.Target = ReportBreakdownType.None_;
            this.ConditionFormula = string.Empty;
            this.RowConditionFormula = string.Empty;
            this.MustExistForParent = MustExistForParentMode.Default;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkCondition"/> class from an XML reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public LinkCondition(XmlReader reader)
        {
            // copy to locals to reduce fragility of compiled code
            var cultureInfo = CultureInfo.InvariantCulture;

            // The reader must be positioned on a linkCondition element; any other node throws
            // before anything is read.
            if (reader.NodeType != XmlNodeType.Element || reader.Name != LinkCondition._elementName)
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
            }

            // Each attribute missing from the element keeps the default set here.
            ReportBreakdownType target = ReportBreakdownType.None_;

            string conditionFormula = string.Empty;
            LinkConditionMode linkConditionMode = LinkConditionMode.Default;
            MustExistForParentMode mustExistForParent = MustExistForParentMode.Default;
            string rowConditionFormula = string.Empty;
            LinkConditionMode linkRowConditionMode = LinkConditionMode.Default;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    // Unknown attribute names are ignored, so extra attributes neither fail nor
                    // change the result; a repeated attribute takes its last value.
                    switch (reader.Name)
                    {
                        case LinkCondition._attributeTarget:
                        {
                            target = LinkCondition.ReportBreakdownType_Parse(reader.Value);
                            break;
                        }

                        case LinkCondition._attributeConditionFormula:
                        {
                            conditionFormula = reader.Value;
                            break;
                        }

                        case LinkCondition._attributeLinkConditionMode:
                        {
                            linkConditionMode = LinkCondition.LinkConditionMode_Parse(reader.Value);
                            break;
                        }

                        case LinkCondition._attributeMustExistForParent:
                        {
                            mustExistForParent = LinkCondition.MustExistForParent_Parse(reader.Value);
                            break;
                        }

                        case LinkCondition._attributeRowConditionFormula:
                        {
                            rowConditionFormula = reader.Value;
                            break;
                        }

                        case LinkCondition._attributeLinkRowConditionMode:
                        {
                            linkRowConditionMode = LinkCondition.LinkConditionMode_Parse(reader.Value);
                            break;
                        }
                    }
                }
                while (reader.MoveToNextAttribute());

                // The reader is moved back from the attributes to the element so that the Skip
                // below steps past the whole element.
                reader.MoveToElement();
            }

            this.Target = target;
            this.ConditionFormula = conditionFormula;
            this.Mode = linkConditionMode;
            this.RowConditionFormula = rowConditionFormula;
            this.RowMode = linkRowConditionMode;
            this.MustExistForParent = mustExistForParent;

            // Skip leaves the reader on the node after this element, including any content inside
            // it, which callers reading a list depend on.
            reader.Skip();
        }

        private static MustExistForParentMode MustExistForParent_Parse(string value)
        {
            MustExistForParentMode retVal;

            // Matching is exact and case-sensitive, so "True" or an empty value throws instead of
            // falling back to Default.
            switch (value)
            {
                case LinkCondition._mustExistForParentModeDefault:
                {
                    retVal = MustExistForParentMode.Default;
                    break;
                }

                case LinkCondition._mustExistForParentModeTrue:
                {
                    retVal = MustExistForParentMode.True;
                    break;
                }

                case LinkCondition._mustExistForParentModeFalse:
                {
                    retVal = MustExistForParentMode.False;
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                }
            }

            return retVal;
        }

        private static LinkConditionMode LinkConditionMode_Parse(string value)
        {
            LinkConditionMode retVal;

            switch (value)
            {
                case LinkCondition._linkConditionModeDefault:
                {
                    retVal = LinkConditionMode.Default;
                    break;
                }

                case LinkCondition._linkConditionModeFormula:
                {
                    retVal = LinkConditionMode.Formula;
                    break;
                }

                // The stored value "inherit" maps to InheritFromSourceReportDataSource, not to a
                // name matching the enum member, and must stay paired with the ToString method
                // below for XML to read back.
                case LinkCondition._linkConditionModeInherit:
                {
                    retVal = LinkConditionMode.InheritFromSourceReportDataSource;
                    break;
                }

                case LinkCondition._linkConditionModeInheritFromCurrentDataSource:
                {
                    retVal = LinkConditionMode.InheritFromCurrentDataSource;
                    break;
                }

                case LinkCondition._linkConditionModeInheritFromSourceReportDataSourceAndCurrentDataSource:
                {
                    retVal = LinkConditionMode.InheritFromSourceReportDataSourceAndCurrentDataSource;
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method and MustExistForParent_Parse must use the same strings so that written XML
        /// can be read back.
        /// </summary>
        private static string MustExistForParent_ToString(MustExistForParentMode value)
        {
            string retVal;

            switch (value)
            {
                case MustExistForParentMode.Default:
                {
                    retVal = LinkCondition._mustExistForParentModeDefault;
                    break;
                }

                case MustExistForParentMode.True:
                {
                    retVal = LinkCondition._mustExistForParentModeTrue;
                    break;
                }

                case MustExistForParentMode.False:
                {
                    retVal = LinkCondition._mustExistForParentModeFalse;
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Each mode must map to exactly the string LinkConditionMode_Parse accepts, or saved
        /// conditions will fail to load.
        /// </summary>
        private static string LinkConditionMode_ToString(LinkConditionMode value)
        {
            string retVal;

            switch (value)
            {
                case LinkConditionMode.Default:
                {
                    retVal = LinkCondition._linkConditionModeDefault;
                    break;
                }

                case LinkConditionMode.Formula:
                {
                    retVal = LinkCondition._linkConditionModeFormula;
                    break;
                }

                case LinkConditionMode.InheritFromSourceReportDataSource:
                {
                    retVal = LinkCondition._linkConditionModeInherit;
                    break;
                }

                case LinkConditionMode.InheritFromCurrentDataSource:
                {
                    retVal = LinkCondition._linkConditionModeInheritFromCurrentDataSource;
                    break;
                }

                case LinkConditionMode.InheritFromSourceReportDataSourceAndCurrentDataSource:
                {
                    retVal = LinkCondition._linkConditionModeInheritFromSourceReportDataSourceAndCurrentDataSource;
                    break;
                }

                default:
                {
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
                }
            }

            return retVal;
        }

        private static ReportBreakdownType ReportBreakdownType_Parse(string value)
        {
            // Values are tried as enum values 0 to 47 in order, so a breakdown type outside that
            // range can be written by WriteXml but never parsed back; the first type whose name
            // matches wins.
            for (int i = 0; i < 48; ++i)
            {
                string name = ReportBreakdown.GetItemNameFromBreakdownType((ReportBreakdownType)i);

                if (value == name)
                {
                    return (ReportBreakdownType)i;
                }
            }

            // A name that matches none of the scanned types, including an empty attribute, throws
            // instead of defaulting to Unknown.
            throw new ArgumentOutOfRangeException("value", "Unexpected breakdowntype = " + value);
        }

        /// <summary>
        /// Writes the XML representation of the specified condition to the specified XML writer.
        /// </summary>
        /// <param name="writer">The XML writer that is the target of the output.</param>
        public void WriteXml(XmlWriter writer)
        {
            // copy to locals to reduce fragility of compiled code
            var cultureInfo = CultureInfo.InvariantCulture;

            // Every attribute is always written, including defaults and empty formulas, so the
            // output does not depend on the reader's defaults.
            writer.WriteStartElement(LinkCondition._elementName);
            // The target name must be one that ReportBreakdownType_Parse can find again, or the
            // saved condition will not load.
            writer.WriteAttributeString(LinkCondition._attributeTarget, ReportBreakdown.GetItemNameFromBreakdownType(this.Target));
            writer.WriteAttributeString(LinkCondition._attributeConditionFormula, this.ConditionFormula);
            writer.WriteAttributeString(LinkCondition._attributeLinkConditionMode, LinkCondition.LinkConditionMode_ToString(this.Mode));
            writer.WriteAttributeString(LinkCondition._attributeMustExistForParent, LinkCondition.MustExistForParent_ToString(this.MustExistForParent));
            writer.WriteAttributeString(LinkCondition._attributeRowConditionFormula, this.RowConditionFormula);
            writer.WriteAttributeString(LinkCondition._attributeLinkRowConditionMode, LinkCondition.LinkConditionMode_ToString(this.RowMode));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Defines the possible modes in which an EvenRef condition can be generated for the <see cref="LinkCondition.ConditionFormula"/>.
        /// </summary>
        public enum LinkConditionMode
        {
            /// <summary>
            /// Default.
            /// </summary>
            Default = 0,

            /// <summary>
            /// EventRef condition needs to be generated according to the <see cref="LinkCondition.ConditionFormula"/>.
            /// </summary>
            Formula = 1,

            /// <summary>
            /// EventRef condition needs to be inherited from the source <see cref="ReportDataSource"/>.
            /// </summary>
            InheritFromSourceReportDataSource = 2,

            /// <summary>
            /// EventRef condition needs to be inherited from the current <see cref="ReportDataSource"/>.
            /// </summary>
            InheritFromCurrentDataSource = 3,

            /// <summary>
            /// EventRef condition needs to be inherited both from source and current <see cref="ReportDataSource"/>.
            /// </summary>
            InheritFromSourceReportDataSourceAndCurrentDataSource = 4
        }
    }
}

/*
 * Describes one summary entry as up to eight optional ReportExpression settings plus an optional
 * ReportGridCell, each stored as a named child of a wrapper element whose name the caller chooses.
 * The reading constructor accepts the children in any order, rejects a repeated child and skips
 * unknown ones. WriteXml emits only the non-null children, in a fixed order, so a read-then-write
 * cycle keeps every child it recognised. Summary uses this type for both totalItem and groupItem
 * elements, and Clone returns a copy with each child cloned.
 */
using System;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
    public class SummaryItem
    {
        #region Static Factory Methods

        /// <summary>
        /// elementName is the wrapper name the reader must be on, such as "totalItem" or
        /// "groupItem" when called from Summary. A reader with NodeType None is first advanced to
        /// its first content node.
        /// </summary>
        public static SummaryItem CreateFromXml(XmlReader reader, string elementName)
        {
            if (reader.NodeType == XmlNodeType.None)
            {
                reader.Read();
                reader.MoveToContent();
            }
            return new SummaryItem(reader, elementName);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every child null; CreateCopy starts from this and then fills the children in.
        /// </summary>
        public SummaryItem()
        {
        }

        private SummaryItem(XmlReader reader, string elementName)
        {
            // A mismatch of node type or name throws, so for example a groupItem element cannot be
            // read where a totalItem is expected.
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != elementName))
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
            }

            // Every child starts null, so each duplicate check below fires only on a second
            // occurrence inside this element.
            Column = null;
            SummaryType = null;
            ValueFormat = null;
            DisplayFormat = null;
            Alignment = null;
            SkipEmptyValues = null;
            Cell = null;
            Name = null;
            ShowInColumn = null;
            // An empty element such as <totalItem/> has no children to read; the final Read still
            // moves past it.
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                bool done = false;
                // Each child factory is called with the reader on the child's start tag and must
                // return with the reader past that child, since the loop itself advances only
                // through those calls and Skip.
                while (!done)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            done = true;
                            break;

                        case XmlNodeType.Element:
                            string name = reader.Name;
                            switch (name)
                            {
                                // The cell child is read by ReportGridCell; a second cell element
                                // throws InvalidOperationException naming it.
                                case _childCell:
                                    if (Cell != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    Cell = ReportGridCell.CreateFromXml(reader, _childCell);
                                    break;

                                // The remaining children are all ReportExpression values, each
                                // read under its own element name and each allowed at most once.
                                case _childColumn:
                                    if (Column != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    Column = ReportExpression.CreateFromXml(reader, _childColumn);
                                    break;

                                case _childName:
                                    if (Name != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    Name = ReportExpression.CreateFromXml(reader, _childName);
                                    break;

                                case _childShowInColumn:
                                    if (ShowInColumn != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    ShowInColumn = ReportExpression.CreateFromXml(reader, _childShowInColumn);
                                    break;

                                case _childSummaryType:
                                    if (SummaryType != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    SummaryType = ReportExpression.CreateFromXml(reader, _childSummaryType);
                                    break;

                                case _childValueFormat:
                                    if (ValueFormat != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    ValueFormat = ReportExpression.CreateFromXml(reader, _childValueFormat);
                                    break;

                                case _childDisplayFormat:
                                    if (DisplayFormat != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    DisplayFormat = ReportExpression.CreateFromXml(reader, _childDisplayFormat);
                                    break;

                                case _childAlignment:
                                    if (Alignment != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    Alignment = ReportExpression.CreateFromXml(reader, _childAlignment);
                                    break;

                                case _childSkipEmptyValues:
                                    if (SkipEmptyValues != null)
                                    {
                                        throw new InvalidOperationException("Duplicate " + name);
                                    }
                                    SkipEmptyValues = ReportExpression.CreateFromXml(reader, _childSkipEmptyValues);
                                    break;

                                // Unknown child elements are skipped whole, so such XML still
                                // loads, but those children are not kept and WriteXml does not
                                // emit them.
                                default:
                                    reader.Skip();
                                    break;
                            }
                            break;

                        // Non-element nodes such as whitespace or comments are skipped.
                        default:
                            reader.Skip();
                            break;
                    }
                }
            }

            // Consumes the end tag, or the empty element, so the reader rests on the node after
            // this item, as Summary's loop needs.
            reader.Read();
        }

        #endregion

        #region Members

        #region Strings

        private const string _childColumn = "column";
        private const string _childSummaryType = "summaryType";
        private const string _childValueFormat = "valueFormat";
        private const string _childDisplayFormat = "displayFormat";
        private const string _childAlignment = "alignment";
        private const string _childSkipEmptyValues = "skipEmptyValues";
        private const string _childName = "name";
        private const string _childShowInColumn = "showInColumn";
        private const string _childCell = "cell";

        #endregion

        #region Children

        public ReportExpression Column { get; set; }

        public ReportExpression SummaryType { get; set; }

        public ReportExpression ValueFormat { get; set; }

        public ReportExpression DisplayFormat { get; set; }

        public ReportExpression Alignment { get; set; }

        public ReportExpression SkipEmptyValues { get; set; }

        public ReportExpression Name { get; set; }

        public ReportExpression ShowInColumn { get; set; }

        public ReportGridCell Cell { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// elementName must match what the reading side will pass to CreateFromXml, since this same
        /// class is written as totalItem or as groupItem.
        /// </summary>
        public void WriteXml(
            XmlWriter   writer,
            string      elementName)
        {
            writer.WriteStartElement(elementName);

            // Children are written in a fixed order, from column through cell, although reading
            // accepts any order; null children are omitted and read back as null.
            if (Column != null)
            {
                Column.WriteXml(writer, _childColumn);
            }

            if (SummaryType != null)
            {
                SummaryType.WriteXml(writer, _childSummaryType);
            }

            if (ValueFormat != null)
            {
                ValueFormat.WriteXml(writer, _childValueFormat);
            }

            if (DisplayFormat != null)
            {
                DisplayFormat.WriteXml(writer, _childDisplayFormat);
            }

            if (Alignment != null)
            {
                Alignment.WriteXml(writer, _childAlignment);
            }

            if (SkipEmptyValues != null)
            {
                SkipEmptyValues.WriteXml(writer, _childSkipEmptyValues);
            }

            if (Name != null)
            {
                Name.WriteXml(writer, _childName);
            }

            if (ShowInColumn != null)
            {
                ShowInColumn.WriteXml(writer, _childShowInColumn);
            }

            if (Cell != null)
            {
                Cell.WriteXml(writer, _childCell);
            }

            writer.WriteEndElement();
        }

        #endregion

        #region Members

        public SummaryItem Clone()
        {
            return CreateCopy(this);
        }

        public static SummaryItem CreateCopy(SummaryItem from)
        {
            SummaryItem to = new SummaryItem();
            CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// Each non-null child is copied through its own Clone rather than shared by reference, and
        /// null children stay null; the source itself must not be null.
        /// </summary>
        private static void CloneMembers(SummaryItem from, SummaryItem to)
        {
            to.Column           = from.Column           == null ? null : from.Column.Clone();
            to.SummaryType      = from.SummaryType      == null ? null : from.SummaryType.Clone();
            to.ValueFormat      = from.ValueFormat      == null ? null : from.ValueFormat.Clone();
            to.DisplayFormat    = from.DisplayFormat    == null ? null : from.DisplayFormat.Clone();
            to.Alignment        = from.Alignment        == null ? null : from.Alignment.Clone();
            to.SkipEmptyValues  = from.SkipEmptyValues  == null ? null : from.SkipEmptyValues.Clone();
            to.Name             = from.Name             == null ? null : from.Name.Clone();
            to.ShowInColumn     = from.ShowInColumn     == null ? null : from.ShowInColumn.Clone();
            to.Cell             = from.Cell             == null ? null : from.Cell.Clone();
        }

        #endregion
    }
}

/*
 * Groups summary definitions into three ordered lists (total items, group items and custom-summary
 * items) that are read from and written to a summary XML element. The reading constructor sends
 * each child element by name to SummaryItem or CalculateCustomSummaryItem, which consume their own
 * elements, and skips anything else. WriteXml writes the lists back in a fixed order, and Clone
 * builds a deep copy by cloning each list entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// Summary calculations
    /// </summary>
    public class Summary
    {
        public const string ElementName = "summary";

        private const string _childTotalItems = "totalItem";
        private const string _childGroupItems = "groupItem";
        private const string _childCalculateCustomSummaryItems = "calculateCustomSummaryItem";

        #region Static Factory Methods

        /// <summary>
        /// Accepts a reader that has not been read yet (NodeType None) by advancing it to the first
        /// content node. Otherwise the reader must already be on the summary element.
        /// </summary>
        public static Summary CreateFromXml(XmlReader reader)
        {
            if (reader.NodeType == XmlNodeType.None)
            {
                reader.Read();
                reader.MoveToContent();
            }
            return new Summary(reader);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with three empty lists, so items can be added at once.
        /// </summary>
        public Summary()
        {
            TotalItems = new List<SummaryItem>();
            GroupItems = new List<SummaryItem>();
            CalculateCustomSummaryItems = new List<CalculateCustomSummaryItem>();
        }

        private Summary(XmlReader reader)
        {
            // A reader on any other node or element name throws before anything is consumed.
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != ElementName))
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
            }

            // The lists start empty, so a summary with no children of one kind yields an empty
            // list for it, never null.
            TotalItems = new List<SummaryItem>();
            GroupItems = new List<SummaryItem>();
            CalculateCustomSummaryItems = new List<CalculateCustomSummaryItem>();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                bool done = false;
                while (!done)
                {
                    // Inside this loop only Skip and the child factories advance the reader, so
                    // each factory must leave the reader past its own element or the loop would
                    // revisit it. NodeType None, the end of input, also stops the loop.
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            done = true;
                            break;

                        case XmlNodeType.Element:
                            switch (reader.Name)
                            {
                                case _childTotalItems:
                                    // The same SummaryItem type serves totals and groups, so the
                                    // element name is passed in for it to check.
                                    TotalItems.Add(SummaryItem.CreateFromXml(reader, _childTotalItems));
                                    break;

                                case _childGroupItems:
                                    GroupItems.Add(SummaryItem.CreateFromXml(reader, _childGroupItems));
                                    break;

                                case _childCalculateCustomSummaryItems:
                                    CalculateCustomSummaryItems.Add(CalculateCustomSummaryItem.CreateFromXml(reader));
                                    break;

                                default:
                                    reader.Skip();
                                    break;
                            }
                            break;

                        // Text, whitespace and comments between the children are skipped.
                        default:
                            reader.Skip();
                            break;
                    }
                }
            }

            // Moves past the end tag, or past the element itself when it was empty, so the caller
            // resumes on the next node.
            reader.Read();
        }

        #endregion

        #region Members

        #region Collections

        public List<SummaryItem> TotalItems { get; set; } = new List<SummaryItem>();

        public List<SummaryItem> GroupItems { get; set; } = new List<SummaryItem>();

        public List<CalculateCustomSummaryItem> CalculateCustomSummaryItems { get; set; } = new List<CalculateCustomSummaryItem>();

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Writes totals, then groups, then custom items. A null list writes nothing and reads back
        /// as an empty list.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);

            if (TotalItems != null)
            {
                foreach (var childItem in TotalItems)
                {
                    childItem.WriteXml(writer, _childTotalItems);
                }
            }

            if (GroupItems != null)
            {
                foreach (var childItem in GroupItems)
                {
                    childItem.WriteXml(writer, _childGroupItems);
                }
            }

            if (CalculateCustomSummaryItems != null)
            {
                foreach (var childItem in CalculateCustomSummaryItems)
                {
                    childItem.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #endregion

        #region Members

        public Summary Clone()
        {
            return CreateCopy(this);
        }

        public static Summary CreateCopy(Summary from)
        {
            Summary to = new Summary();
            CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// Each list is rebuilt from the Clone of each entry, so the copy does not share the
        /// source's item objects; a null list stays null.
        /// </summary>
        private static void CloneMembers(Summary from, Summary to)
        {
            to.TotalItems = from.TotalItems == null ? null : from.TotalItems.Select(x => x.Clone()).ToList();
            to.GroupItems = from.GroupItems == null ? null : from.GroupItems.Select(x => x.Clone()).ToList();
            to.CalculateCustomSummaryItems = from.CalculateCustomSummaryItems == null ? null : from.CalculateCustomSummaryItems.Select(x => x.Clone()).ToList();
        }

        #endregion
    }
}

/*
 * Holds one titled block of rows and reads or writes it as either a summaryBlock or a detailBlock
 * element. The element name is not stored: the caller passes isSummaryBlock when saving, and on
 * loading the caller decides which list the result joins. LoadFromXml checks the reader's position
 * and the title, then hands each row child to MatchViewRowXml.LoadFromXml, which consumes that
 * row's subtree, and grows a local array as rows arrive. SaveToXml mirrors this by writing the
 * title and delegating each row to MatchViewRowXml.SaveToXml.
 */
using System;
using System.Xml;
using DalneTor.GameAnalysis.Expressions;

namespace DalneTor.GameAnalysis.MatchView
{
    /// <summary>
    /// File Format Documentation:
    /// Last Updated: 25-Mar-2020
    ///
    /// <blockType text="string">
    ///   <row> ... </row>
    ///   .. other rows ..
    /// </blockType>
    /// </summary>
    public sealed class MatchViewBlockXml
    {
#region Constants

        public const string ElementNameSummary = "summaryBlock";
        public const string ElementNameDetail = "detailBlock";

        private const string _attributeText = "text";

#endregion

#region Instance Variables

        private readonly string _title;
        private readonly MatchViewRowXml[] _rows;

#endregion

        #region Initialisation

        /// <summary>
        /// Stores the array reference as given, and Rows returns that same reference.
        /// </summary>
        private MatchViewBlockXml(string title, MatchViewRowXml[] rows)
        {
            _title = title;
            _rows = rows;
        }

        public static MatchViewBlockXml CreateEmpty()
        {
            return new MatchViewBlockXml("", new MatchViewRowXml[0]);
        }

        public static MatchViewBlockXml CreateFromParameters(string title, MatchViewRowXml[] rows)
        {
            return new MatchViewBlockXml(title, rows);
        }

#endregion

#region Public Properties

        public string Title
        {
            get { return _title; }
        }

        public MatchViewRowXml[] Rows
        {
            get { return _rows; }
        }

#endregion

#region Xml Load/Save

        public static MatchViewBlockXml LoadFromXml(XmlReader reader, IMatchViewExpressionFactory expressionFactory)
        {
            // The reader must be on the block's start element; either block name is accepted
            // because the caller routes the result.
            if (reader.NodeType != XmlNodeType.Element || (reader.Name != ElementNameSummary && reader.Name != ElementNameDetail))
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);

            string title = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.Name == _attributeText)
                        title = reader.Value;
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // A title is required, so an absent text attribute and text="" both throw.
            if (String.IsNullOrEmpty(title))
                throw new InvalidOperationException("Missing/invalid title");

            MatchViewRowXml[] rows = null;
            int rowsCount = 0;

            if (!reader.IsEmptyElement)
            {
                reader.Read();

                // Consumes children until the block's end tag or end of input: row elements are
                // parsed, other elements are skipped whole, and text, whitespace or comments are
                // stepped over one node at a time.
                while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == MatchViewRowXml.ElementName)
                        {
                            // Capacity starts at 1 and doubles when full: the 2nd row grows it to
                            // 2, the 3rd to 4 and the 5th to 8.
                            if (rows == null)
                                rows = new MatchViewRowXml[1];
                            else if (rows.Length <= rowsCount)
                                Array.Resize(ref rows, rowsCount * 2);

                            // The row loader leaves the reader on the node after the row, so the
                            // loop must not Read again here.
                            rows[rowsCount] = MatchViewRowXml.LoadFromXml(reader, expressionFactory);

                            rowsCount++;
                        }
                        else
                            reader.Skip();
                    }
                    else
                        reader.Read();
                }
            }

            // Moves past the end tag, or past the start tag itself when the element was empty, so
            // the caller resumes at the next sibling.
            reader.Read();

            // Trims spare capacity; with no rows, rows is still null and Array.Resize creates a
            // zero-length array, so loaded blocks never have null Rows.
            Array.Resize(ref rows, rowsCount);

            return new MatchViewBlockXml(title, rows);
        }

        public void SaveToXml(XmlWriter writer, bool isSummaryBlock)
        {
            string tagName = isSummaryBlock ? ElementNameSummary : ElementNameDetail;

            writer.WriteStartElement(tagName);
            writer.WriteAttributeString(_attributeText, _title);

            // Blocks built through CreateFromParameters may hold null rows; such a block is
            // written with just its title.
            if (_rows != null)
            {
                foreach (MatchViewRowXml row in _rows)
                    row.SaveToXml(writer);
            }

            writer.WriteEndElement();
        }

#endregion
    }
}

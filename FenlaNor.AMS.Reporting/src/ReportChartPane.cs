using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
  /// <summary>
  /// Describes a panel in a chart.
  /// </summary>
  public sealed class ReportChartPane
  {
    /// <summary>
    /// XML element name for this type.
    /// </summary>
    public const string ElementName = "pane";

    private const string _attributeName = "name";
    private const string _attributeHeight = "height";

    /// <summary>
    /// Creates a basic default pane object.
    /// </summary>
    /// <returns>A new ReportChartPane instance.</returns>
    public static ReportChartPane CreateDefault()
    {
      return new ReportChartPane();
    }

    /// <summary>
    /// Creates a new ReportChartPane object from the given read cursor.
    /// </summary>
    /// <param name="reader">XML reader to read from.</param>
    /// <returns>A new ReportChartPane instance.</returns>
    public static ReportChartPane CreateFromXml(XmlReader reader)
    {
      return new ReportChartPane(reader);
    }

    /// <summary>
    /// Name of the pane.
    /// </summary>
    public string Name = "";

    /// <summary>
    /// Height of the pane.
    /// </summary>
    public int Height = 0;

    // Default values.
    private ReportChartPane()
    {
      Name = "";
      Height = 0;
    }

    /// <summary>
    /// Returns a deep clone of the given object.
    /// </summary>
    /// <returns>A new ReportChartPane instance.</returns>
    public ReportChartPane Clone()
    {
      return CreateCopy(this);
    }

    /// <summary>
    /// Returns a deep clone of the given object.
    /// </summary>
    /// <param name="from">Reference instance to be cloned.</param>
    /// <returns>A new ReportChartPane instance.</returns>
    public static ReportChartPane CreateCopy(ReportChartPane from)
    {
      var res = new ReportChartPane();
      CloneMembers(from, res);
      return res;
    }

    /// <summary>
    /// Both members are a string and an int, so copying them is enough for a deep clone.
    /// </summary>
    private static void CloneMembers(
      ReportChartPane from,
      ReportChartPane to)
    {
      to.Name = from.Name;
      to.Height = from.Height;
    }

    /// <summary>
    /// Forms a new ReportChartPane object from an XML read cursor.
    /// </summary>
    /// <param name="reader">XML reader to read from.</param>
    private ReportChartPane(XmlReader reader)
    {
      // The reader must sit on the opening "pane" element; any other node, including an end tag or
      // whitespace, is rejected before anything is consumed.
      if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
      {
        throw new InvalidOperationException(
            "Invalid node = " + reader.NodeType + "/" + reader.Name);
      }

      var culture = CultureInfo.InvariantCulture;
      Name = "";
      Height = 0;

      // Attributes other than name and height are ignored, so newer files with extra attributes
      // still load.
      if (reader.MoveToFirstAttribute())
      {
        do
        {
          switch (reader.Name)
          {
            case _attributeName:
              Name = reader.Value;
              break;
            case _attributeHeight:
              // Parsed with the invariant culture so the file reads the same on every machine; a
              // non-numeric or out-of-range height throws and aborts the load.
              Height = int.Parse(reader.Value, culture);
              break;
          }
        }
        while (reader.MoveToNextAttribute());
        // Returns the cursor from the last attribute to the element so IsEmptyElement and Read
        // below see the element itself.
        reader.MoveToElement();
      }

      if (!reader.IsEmptyElement)
      {
        // Pane has no known children; every child node is skipped so the cursor ends at this
        // element's end tag.
        reader.Read();
        while (reader.NodeType != XmlNodeType.None
            && reader.NodeType != XmlNodeType.EndElement)
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            string elementName = reader.Name;
            switch (elementName)
            {
              default:
                reader.Skip();
                break;
            }
          }
          else
          {
            reader.Skip();
          }
        }
      }
      // Consumes either the end tag or the self-closing element, leaving the reader on the node
      // after this pane so a caller can keep looping over siblings.
      reader.Read();
      if (Name == null)
      {
        Name = "";
      }
    }

    /// <summary>
    /// Writes this instance to the given output cursor.
    /// </summary>
    /// <param name="writer">XmlWriter to write the XML data to.</param>
    public void WriteXml(XmlWriter writer)
    {
      var culture = CultureInfo.InvariantCulture;
      writer.WriteStartElement(ElementName);
      // An empty name and a non-positive height are omitted; reading them back yields the same
      // defaults of "" and 0, so the round trip is lossless except that a negative height comes
      // back as 0.
      if (!string.IsNullOrEmpty(Name))
      {
        writer.WriteAttributeString(_attributeName, Name);
      }
      if (Height > 0)
      {
        writer.WriteAttributeString(_attributeHeight, Height.ToString(culture));
      }
      writer.WriteEndElement();
    }
  }
}

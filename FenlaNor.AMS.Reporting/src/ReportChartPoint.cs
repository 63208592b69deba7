using FenlaNor.AMS.Expressions;
using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
  /// <summary>
  /// Describes a point within a ReportChartDataSet, positioning
  /// it within its data set, specifying its value, conditional formatting, etc.
  /// Up to four values per point are currently supported.
  /// </summary>
  public sealed class ReportChartPoint
  {
    /// <summary>
    /// XML element name for this type.
    /// </summary>
    public const string ElementName = "point";

    /// <summary>
    /// The maximum number of supported values that any point may bear.
    /// </summary>
    public const int ValueCountMax = 4;

    private const string _attributeCustomFilterType = "customFilterType";
    private const string _attributeCustomFilterKey = "customFilterKey";
    private const string _attributeCustomFilterValue = "customFilterValue";
    private const string _attributeLinkedControl = "linkedControl";
    private const string _attributeHasFillColor = "hasFillColor";
    private const string _attributeFillColor = "fillColor";
    private const string _attributeColorFormula = "colorFormula";
    private const string _attributeHasFillForeColor = "hasFillForeColor";
    private const string _attributeFillForeColor = "fillForeColor";
    private const string _attributeForeColorFormula = "foreColorFormula";
    private const string _attributeTemplateBreakdownType = "templateBreakdownType";
    private const string _attributeIsTemplate = "isTemplate";
    private const string _childArgument = "argument";
    private const string _childValueRoot = "value";
    private const string _childAnnotation = "annotation";
    private const string _childColor = "color";
    private const string _childForeColor = "foreColor";

    /// <summary>
    /// Expression to determine where the point should be positioned along
    /// the X axis for the chart type. Not used for pie/doughnut charts.
    /// Defaults to literal "Value".
    /// </summary>
    public ReportExpression Argument;

    /// <summary>
    /// Value of the point.
    /// </summary>
    public readonly ReportExpression[] Values;

    /// <summary>
    /// Text to provide next to the point. Literal empty by default.
    /// </summary>
    public ReportExpression Annotation;

    /// <summary>
    /// The fill color of the point.
    /// </summary>
    public ReportExpression Color;

    /// <summary>
    /// The foreground color of the point.
    /// </summary>
    public ReportExpression ForeColor;

    /// <summary>
    /// True if this chart point "is a template", i.e. if it is to "generate" child values
    /// derived from the 'Argument' given for each specified breakdown.
    /// </summary>
    public bool IsTemplate = false;

    /// <summary>
    /// Creates a ReportChartPoint instance with values set by default for new instances.
    /// </summary>
    /// <returns></returns>
    public static ReportChartPoint CreateDefault()
    {
      return new ReportChartPoint();
    }

    /// <summary>
    /// Returns a deep clone of the given object.
    /// </summary>
    /// <param name="from">Reference instance to be cloned.</param>
    /// <returns>A new ReportChartPoint instance.</returns>
    public static ReportChartPoint CreateCopy(ReportChartPoint from)
    {
      var res = new ReportChartPoint();
      CloneMembers(from, res);
      return res;
    }

    /// <summary>
    /// Creates a new ReportChartPoint object from a read cursor.
    /// </summary>
    /// <param name="reader">XML reader cursor.</param>
    /// <returns>A new ReportChartPoint instance.</returns>
    public static ReportChartPoint CreateFromXml(XmlReader reader)
    {
      return new ReportChartPoint(reader);
    }

    /// <summary>
    /// Performs a simple check if the given chart type may use the
    /// "custom fill color" feature.
    /// </summary>
    /// <param name="reportChartType">The type of report chart to check.</param>
    /// <returns>True, if the given report chart type supports the feature, false otherwise.</returns>
    public static bool SupportsFillColor(ReportChartType reportChartType)
    {
      // Custom fill colour applies only to pie and doughnut charts; every other type returns
      // false.
      bool res= false; // default to not supported

      // Only these two chart types are currently supported.
      if (reportChartType == ReportChartType.Doughnut2D
          || reportChartType == ReportChartType.Pie2D)
      {
        res = true;
      }

      return res;
    }

    /// <summary>
    /// Type of custom filter to attach to this point.
    /// </summary>
    public ReportBreakdownType CustomFilterType = ReportBreakdownType.None_;

    /// <summary>
    /// Key value of custom filter to attach to this point.
    /// </summary>
    public string CustomFilterKey = "";

    /// <summary>
    /// Displayed value of custom filter to attach to this point.
    /// </summary>
    public string CustomFilterValue = "";

    
    /// <summary>
    /// Breakdown type used when this template point is expanded.
    /// </summary>
    public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;

    /// <summary>
    /// If specified, chart Argument will be linked to the target control
    /// when drill-down is in effect.
    /// </summary>
    public string LinkedControl = "";

    // Default values.
    private ReportChartPoint()
    {
      this.Argument = ReportExpression.CreateLiteral("Value");
      // -1 marks "no colour set", the same marker the XML reader uses for a missing fillColor
      // attribute.
      this.Color = ReportExpression.CreateLiteral(-1);
      this.ForeColor = ReportExpression.CreateLiteral(-1);
      // Every slot is filled so Values never holds null on a point built with defaults; readers
      // and writers can index all four slots.
      this.Values = new ReportExpression[ValueCountMax];
      for (int i = 0; i < ValueCountMax; ++i)
      {
        this.Values[i] = ReportExpression.CreateLiteral(0.0);
      }
      this.Annotation = ReportExpression.CreateLiteral("");
      this.CustomFilterType = ReportBreakdownType.None_;
      this.CustomFilterKey = "";
      this.CustomFilterValue = "";
      this.LinkedControl = "";
      this.IsTemplate = false;
      this.TemplateBreakdownType = ReportBreakdownType.None_;
    }

    /// <summary>
    /// Forms a new ReportChartPoint object from the provided XmlReader.
    /// </summary>
    /// <param name="reader">XML reader cursor.</param>
    private ReportChartPoint(XmlReader reader)
    {
      if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
      {
        throw new InvalidOperationException(
            "Invalid node = " + reader.NodeType + "/" + reader.Name);
      }

      var culture = CultureInfo.InvariantCulture;

      // Deserialize attributes.
      this.CustomFilterType = ReportBreakdownType.None_;
      this.CustomFilterKey = "";
      this.CustomFilterValue = "";
      this.LinkedControl = "";
      this.TemplateBreakdownType = ReportBreakdownType.None_;
      this.IsTemplate = false;
      // Holds the legacy fillColor attribute; it only becomes the point's Color when hasFillColor
      // is true and no colorFormula is given.
      int color = -1; // no color set
      int foreColor = -1; // no color set
      string formulaString = string.Empty;
      string foreFormulaString = string.Empty;
      bool hasFormula = false;
      bool hasForeFormula = false;
      // Attribute order in the file does not matter: colour values and flags are gathered into
      // locals first and combined only after all children are read.
      if (reader.MoveToFirstAttribute())
      {
        do
        {
          switch (reader.Name)
          {
            case _attributeCustomFilterType:
              this.CustomFilterType = ReportBreakdown.Type_Parse(reader.Value);
              break;
            case _attributeCustomFilterKey:
              this.CustomFilterKey = reader.Value;
              break;
            case _attributeCustomFilterValue:
              this.CustomFilterValue = reader.Value;
              break;
            case _attributeLinkedControl:
              this.LinkedControl = reader.Value;
              break;
            
            case _attributeHasFillColor:
              hasFormula = ReportUtils.ParseAttributeBoolean(reader.Value);
              break;
            case _attributeHasFillForeColor:
              hasForeFormula = ReportUtils.ParseAttributeBoolean(reader.Value);
              break;
            case _attributeFillColor:
              color = int.Parse(reader.Value, culture);
              break;
            case _attributeFillForeColor:
              foreColor = int.Parse(reader.Value, culture);
              break;
            case _attributeColorFormula:
              formulaString = reader.Value;
              break;
            case _attributeForeColorFormula:
              foreFormulaString = reader.Value;
              break;
            case _attributeIsTemplate:
              this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
              break;
            case _attributeTemplateBreakdownType:
              this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
              break;
          }
        }
        while (reader.MoveToNextAttribute());
        reader.MoveToElement();
      }

      // Deserialize nodes.
      this.Argument = null;
      this.Values = new ReportExpression[ValueCountMax];
      this.Annotation = null;
      this.Color = null;
      this.ForeColor = null;
      if (!reader.IsEmptyElement)
      {
        reader.Read();
        // Element = "point"
        while (reader.NodeType != XmlNodeType.None
            && reader.NodeType != XmlNodeType.EndElement)
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            string elementName = reader.Name;
            switch (elementName)
            {
              // Single-instance children.
              case _childArgument:
                // Argument, colour, foreground colour and annotation may each appear once; a
                // second occurrence throws rather than silently overwriting the first.
                if (this.Argument != null)
                {
                  throw new InvalidOperationException("Duplicate " + elementName);
                }
                this.Argument = ReportExpression.CreateFromXml(reader, _childArgument);
                break;
              case _childColor:
                if (this.Color != null)
                {
                  throw new InvalidOperationException("Duplicate " + elementName);
                }
                this.Color = ReportExpression.CreateFromXml(reader, _childColor);
                break;
              case _childForeColor:
                if (this.ForeColor != null)
                {
                  throw new InvalidOperationException("Duplicate " + elementName);
                }
                this.ForeColor = ReportExpression.CreateFromXml(reader, _childForeColor);
                break;
              case _childAnnotation:
                if (this.Annotation != null)
                {
                  throw new InvalidOperationException("Duplicate " + elementName);
                }
                this.Annotation = ReportExpression.CreateFromXml(reader, _childAnnotation);
                break;
              default:
                // Multi-instance children.
                if (elementName.StartsWith(_childValueRoot, StringComparison.Ordinal))
                {
                  // Value, Value2..Value4.
                  int idx;
                  if (elementName.Length == _childValueRoot.Length)
                  {
                    idx = 1;
                  }
                  else
                  {
                    // If the suffix is not a number TryParse leaves idx at 0, which fails the
                    // range check and the element is skipped; "value7" is skipped the same way.
                    int.TryParse(
                      elementName.Substring(_childValueRoot.Length),
                      NumberStyles.Integer,
                      CultureInfo.InvariantCulture,
                      out idx);
                  }
                  if (idx >= 1 && idx <= ValueCountMax)
                  {
                    int pos = idx - 1;
                    if (this.Values[pos] != null)
                    {
                      throw new InvalidOperationException("Duplicate " + elementName);
                    }
                    this.Values[pos] = ReportExpression.CreateFromXml(reader, elementName);
                    break;
                  }
                  // Skip is needed here because, unlike CreateFromXml, nothing else advances the
                  // reader past an ignored element, and the loop would otherwise never move.
                  reader.Skip();
                  break;
                }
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
      // Consumes the end tag or self-closing element so the reader is left on the node after this
      // point.
      reader.Read();

      // Handle defaults.
      if (this.Argument == null)
      {
        this.Argument = ReportExpression.CreateLiteral("Value");
      }
      for (int ib = 0; ib < ValueCountMax; ++ib)
      {
        if (this.Values[ib] == null)
        {
          this.Values[ib] = ReportExpression.CreateLiteral(0.0);
        }
      }
      if (this.Annotation == null)
      {
        this.Annotation = ReportExpression.CreateLiteral("");
      }
      // A colour child element takes precedence over the legacy attributes. Without the
      // hasFillColor flag, Color stays null and the point has no fill colour, unlike a
      // default-built point which gets literal -1.
      if (this.Color == null)
      {
        if (hasFormula)
        {
          // A non-empty colorFormula wins over the numeric fillColor; with neither present the
          // literal is -1.
          if (string.IsNullOrEmpty(formulaString))
          {
            this.Color = ReportExpression.CreateLiteral(color);
          }
          else
          {
            this.Color = ReportExpression.CreateFormula(formulaString);
          }
        }
      }
      if (this.ForeColor == null)
      {
        if (hasForeFormula)
        {
          if (string.IsNullOrEmpty(foreFormulaString))
          {
            this.ForeColor = ReportExpression.CreateLiteral(foreColor);
          }
          else
          {
            this.ForeColor = ReportExpression.CreateFormula(foreFormulaString);
          }
        }
      }
    }

    /// <summary>
    /// Writes this instance as an XML node to the provided XmlWriter cursor.
    /// </summary>
    /// <param name="writer">XmlWriter to write the XML data to.</param>
    public void WriteXml(XmlWriter writer)
    {
      var culture = CultureInfo.InvariantCulture;
      writer.WriteStartElement(ElementName);
      // Attributes.
      if (this.CustomFilterType != ReportBreakdownType.None_)
      {
        writer.WriteAttributeString(
          _attributeCustomFilterType,
          ReportBreakdown.Type_ToString(this.CustomFilterType));
      }
      if (this.IsTemplate)
      {
        writer.WriteAttributeString(
          _attributeIsTemplate,
          ReportUtils.BooleanToAttributeString(this.IsTemplate));
        // The breakdown type is written only for template points, so it is lost on a round trip
        // when IsTemplate is false.
        if (this.TemplateBreakdownType != ReportBreakdownType.None_)
        {
          writer.WriteAttributeString(
            _attributeTemplateBreakdownType,
            ReportBreakdown.Type_ToString(this.TemplateBreakdownType));
        }
      }
      if (!string.IsNullOrEmpty(this.CustomFilterKey))
      {
        writer.WriteAttributeString(_attributeCustomFilterKey, this.CustomFilterKey);
      }
      if (!string.IsNullOrEmpty(this.LinkedControl))
      {
        writer.WriteAttributeString(_attributeLinkedControl, this.LinkedControl);
      }
      if (!string.IsNullOrEmpty(this.CustomFilterValue))
      {
        writer.WriteAttributeString(_attributeCustomFilterValue, this.CustomFilterValue);
      }

      // Child nodes.
      if (this.Color != null)
      {
        this.Color.WriteXml(writer, _childColor);
      }
      if (this.ForeColor != null)
      {
        this.ForeColor.WriteXml(writer, _childForeColor);
      }

      if (this.Argument != null)
      {
        this.Argument.WriteXml(writer, _childArgument);
      }
      for (int i = 0; i < ValueCountMax; ++i)
      {
        if (this.Values[i] != null)
        {
          // Zero literals are left out because the reader restores missing values as literal 0.0;
          // slot 0 is named "value" and later slots "value2" to "value4", matching the reader.
          if (this.Values[i].Type != ReportExpressionType.LiteralDouble
              || this.Values[i].LiteralDoubleValue != 0.0)
          {
            string name = _childValueRoot;
            if (i > 0)
            {
              name += (i + 1).ToString(CultureInfo.InvariantCulture);
            }
            this.Values[i].WriteXml(writer, name);
          }
        }
      }
      if (this.Annotation != null)
      {
        // Empty literal or formula annotations are left out since a missing annotation reads back
        // as an empty literal.
        if (this.Annotation.Type != ReportExpressionType.LiteralString
            || !string.IsNullOrEmpty(this.Annotation.LiteralStringValue))
        {
          if (this.Annotation.Type != ReportExpressionType.Formula
              || !string.IsNullOrEmpty(this.Annotation.FormulaString))
          {
            this.Annotation.WriteXml(writer, _childAnnotation);
          }
        }
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// Returns a deep clone of the given object.
    /// </summary>
    /// <returns>A new ReportChartPoint instance.</returns>
    public ReportChartPoint Clone()
    {
      return CreateCopy(this);
    }

    private static void CloneMembers(
      ReportChartPoint from,
      ReportChartPoint to)
    {
      // Expressions are cloned so edits to the copy's Argument, Values or Annotation do not touch
      // the source; to.Values was already allocated by the private constructor.
      to.Argument = from.Argument == null ? null : from.Argument.Clone();
      for (int i = 0; i < ValueCountMax; ++i)
      {
        to.Values[i] = from.Values[i] == null ? null : from.Values[i].Clone();
      }
      to.Annotation = from.Annotation == null ? null : from.Annotation.Clone();
      to.CustomFilterType = from.CustomFilterType;
      to.CustomFilterKey = from.CustomFilterKey;
      to.CustomFilterValue = from.CustomFilterValue;
      to.LinkedControl = from.LinkedControl;
      // Color and ForeColor are cloned as well, so the copy and the source do not share these
      // expression objects.
      to.Color = from.Color == null ? null : from.Color.Clone();
      to.ForeColor = from.ForeColor == null ? null : from.ForeColor.Clone();
      to.TemplateBreakdownType = from.TemplateBreakdownType;
      to.IsTemplate = from.IsTemplate;
    }
  }
}

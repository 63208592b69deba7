/*
 * Describes a chart strip driven by a benchmark set: the set's integer id, a name expression, and
 * the fill and hatch used to paint it. The class converts the strip to and from an
 * "overlayBenchmarkStrip" XML element. Fill mode and hatch style are parsed and written through
 * ReportChartOverlayStrip and ReportChartSeries, so this element shares their attribute words. The
 * XML constructor expects the reader on the element's start tag and leaves it on the node after
 * the element. Defaults differ by path: a default-built strip keeps the field initializer for
 * BenchmarkSet and the enums' default values, while parsing starts from 0, Solid and
 * BackwardDiagonal.
 */
using System;
using System.Globalization;
using System.Xml;
using DalneTor.Core;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// A strip spanning a range in a chart that represents a benchmark set of values
    /// </summary>
    public sealed class ReportChartOverlayBenchmarkStrip
    {
        /// <summary>The XML element name</summary>
        public const string ElementName = "overlayBenchmarkStrip";
        /// <summary>
        /// Omitted on write when the id is 0, which is also the value parsing assumes when the
        /// attribute is absent.
        /// </summary>
        const string _attributeBenchmarkSet = "benchmarkSet";
        const string _attributeFillMode = "fillMode";
        /// <summary>
        /// Written only when FillMode is Hatch, so with any other fill mode the hatch style is
        /// dropped and a reread restores BackwardDiagonal.
        /// </summary>
        const string _attributeHatchStyle = "hatchStyle";
        const string _childName = "name";

        #region Public Define
        /// <summary>
        /// The name of this benchmark strip
        /// </summary>
        public ReportExpression Name;         // expression that evaluates to a string

        /// <summary>
        /// The benchmark set to use to generate data for this strip 
        /// </summary>
        public int BenchmarkSet = FP.UnknownId;
        /// <summary>
        /// The fillMode
        /// </summary>
        public ReportChartOverlayStripFillMode FillMode;
        /// <summary>
        /// The hatchStyle
        /// </summary>
        public ReportChartSeriesHatchStyle HatchStyle;

        #endregion

        #region Factories
        /// <summary>
        /// Create a ReportChartOverlayBenchmarkStrip with reasonable defaults
        /// </summary>
        /// <returns>A new default object</returns>
        public static ReportChartOverlayBenchmarkStrip CreateDefault()
        {
            // Name starts as the literal "Name"; FillMode and HatchStyle are left at their enums'
            // default values.
            return new ReportChartOverlayBenchmarkStrip();
        }

        /// <summary>
        /// Create a ReportChartOverlayBenchmarkStrip from XmlReader positioned at start
        /// </summary>
        /// <param name="reader">The XmlReader source</param>
        /// <returns>A newly created ReportChartOverlayBenchmarkStrip</returns>
        public static ReportChartOverlayBenchmarkStrip CreateFromXml(
                XmlReader reader )
        {
            return new ReportChartOverlayBenchmarkStrip( reader );
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Copy this object
        /// </summary>
        /// <returns>A newly created copy</returns>
        public ReportChartOverlayBenchmarkStrip Clone()
        {
            return ReportChartOverlayBenchmarkStrip.CreateCopy(this);
        }

        /// <summary>
        /// Create a new object from an existing
        /// </summary>
        /// <param name="from">The existing object to clone</param>
        /// <returns>A newly created and cloned object</returns>
        public static ReportChartOverlayBenchmarkStrip CreateCopy(
            ReportChartOverlayBenchmarkStrip from)
        {
            ReportChartOverlayBenchmarkStrip to = new ReportChartOverlayBenchmarkStrip();

            CloneMembers(from, to);

            return to;
        }

        /// <summary>
        /// Copies Name by reference, so the copy and its source hold the same ReportExpression
        /// instance.
        /// </summary>
        static void CloneMembers (ReportChartOverlayBenchmarkStrip from, ReportChartOverlayBenchmarkStrip to)
        {
            to.BenchmarkSet = from.BenchmarkSet;
            to.Name = from.Name;
            to.FillMode = from.FillMode;
            to.HatchStyle = from.HatchStyle;
        }
        #endregion

        #region Construction

        /// <summary>
        /// Serves both CreateDefault and CreateCopy; for a copy, CloneMembers replaces the
        /// placeholder name.
        /// </summary>
        private ReportChartOverlayBenchmarkStrip( )
        {
            this.Name = ReportExpression.CreateLiteral("Name");
        }

        private ReportChartOverlayBenchmarkStrip(
                XmlReader reader )
        {
            // The reader must sit on this element's start tag; otherwise nothing is consumed and
            // InvalidOperationException reports the node type and name.
            if (reader.NodeType != XmlNodeType.Element ||
                reader.Name != ReportChartOverlayBenchmarkStrip.ElementName)
                throw new InvalidOperationException(
                    "Invalid node = " + reader.NodeType.ToString() + '/' + reader.Name);

            IFormatProvider culture = CultureInfo.InvariantCulture;

            // Defaults for absent attributes; BenchmarkSet 0 and FillMode Solid are exactly the
            // values WriteXml leaves out.
            this.BenchmarkSet = 0;
            this.FillMode = ReportChartOverlayStripFillMode.Solid;
            this.HatchStyle = ReportChartSeriesHatchStyle.BackwardDiagonal;

            // Unknown attributes are ignored. Malformed integers, or fill and hatch words the
            // shared parsers do not know, throw. MoveToElement returns from the last attribute so
            // the empty-element test and the final Read act on the element.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeBenchmarkSet:
                            this.BenchmarkSet = int.Parse(reader.Value, culture);
                            break;
                        case _attributeFillMode:
                            this.FillMode = ReportChartOverlayStrip.ParseFillMode(reader.Value);
                            break;
                        case _attributeHatchStyle:
                            this.HatchStyle = ReportChartSeries.ParseHatchStyle(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Null lets the loop detect a second name child; the empty-string fallback is applied
            // after the loop.
            this.Name = null;

            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // Progress depends on Skip for every node other than a name child, and on
                // ReportExpression.CreateFromXml moving past the name child. The parent's end tag
                // or end of input stops the loop.
                while (true)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto finished;

                        case XmlNodeType.Element:
                            string name = reader.Name;
                            if (name == _childName)
                            {
                                if (this.Name != null)
                                    throw new InvalidOperationException("Duplicate " + name);
                                this.Name = ReportExpression.CreateFromXml(reader, _childName);
                            }
                            else
                                reader.Skip();
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
                finished:;
            }
            // Consumes the end tag, or the element itself when it was empty.
            reader.Read();

            // A parsed strip without a name child gets an empty name, not the "Name" placeholder
            // of CreateDefault.
            if (this.Name == null)
                this.Name = ReportExpression.CreateLiteral("");	// empty name
        }
        #endregion

        #region Writing
        /// <summary>
        /// Write XML representation of ReportChartOverlayBenchmarkStrip
        /// </summary>
        /// <param name="writer">The XmlWriter destination</param>
        public void WriteXml(
                XmlWriter writer)
        {
            IFormatProvider culture = CultureInfo.InvariantCulture;

            writer.WriteStartElement(ReportChartOverlayBenchmarkStrip.ElementName);

            if (this.BenchmarkSet != 0)
                writer.WriteAttributeString(_attributeBenchmarkSet, this.BenchmarkSet.ToString(culture));

            if (this.FillMode != ReportChartOverlayStripFillMode.Solid)
                writer.WriteAttributeString(_attributeFillMode, ReportChartOverlayStrip.FillModeToString(this.FillMode));

            if (this.FillMode == ReportChartOverlayStripFillMode.Hatch)
                writer.WriteAttributeString(_attributeHatchStyle, ReportChartSeries.HatchStyleToString(this.HatchStyle));

            // Name is non-null after either constructor, so the child is written unless a caller
            // set it to null.
            if (this.Name != null)
                this.Name.WriteXml(writer, _childName);

            writer.WriteEndElement();
        }
        #endregion
    }
}

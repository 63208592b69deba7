/*
 * Reads report gauge definitions from XML, writes them back, and deep-copies them, keeping every
 * setting in public fields. ReportGauge owns a data source, value, minimum and maximum
 * expressions, and two arrays of overlay strips. Each strip type parses and writes its own child
 * element. Parsing reads attributes first, then child elements, fills defaults for whatever is
 * missing, and leaves the reader past the end of the element. Writing emits the same attribute and
 * child names the parser accepts. Cloning builds a fresh instance and copies every field, with
 * nested expressions and strips copied through their own Clone methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using DalneTor.Core;

namespace FenlaNor.AMS.Reporting
{
	/// <summary>
	/// In XML the gauge type is one of arc, linear or radial; Unspecified serves only as a marker
	/// during parsing and cannot be written.
	/// </summary>
	public sealed class ReportGauge
	{

		#region Members

		/// <summary>
		/// The XML constructor checks this element name and WriteXml emits it; the attribute and
		/// child names below are likewise shared by reading and writing.
		/// </summary>
		public const string ElementName = "gaugeDefinition";
		private const string _attributeType = "type";
		private const string _attributeVersion = "version";
		private const string _attributeId = "id";
		private const string _attributeStartAngle = "startAngle";
		private const string _attributeEndAngle = "endAngle";
		private const string _attributeApperance = "appearance";
		private const string _attributeIsLinearVertical = "isLinearVertical";
		private const string _attributeHasRoundedLineCap = "hasRoundedLineCap";
		private const string _attributeShowMajorTicks = "showMajorTicks";
		private const string _attributeShowMinorTicks = "showMinorTicks";
		private const string _attributeCustomMajorTicksEnabled = "customMajorTicksEnabled";
		private const string _attributeCustomMinorTicksEnabled = "customMinorTicksEnabled";
		private const string _attributeCustomMajorTickUnit = "customMajorTickUnit";
		private const string _attributeCustomMajorTickWidth = "customMajorTickWidth";
		private const string _attributeCustomMajorTickSize = "customMajorTickSize";
		private const string _attributeCustomMinorTickUnit = "customMinorTickUnit";
		private const string _attributeCustomMinorTickWidth = "customMinorTickWidth";
		private const string _attributeCustomMinorTickSize = "customMinorTickSize";
		private const string _attributeLineThickness = "lineThickness";
		private const string _attributeValueColor = "valueColor";
		private const string _attributeValue2Color = "value2Color";
		private const string _attributeValue3Color = "value3Color";
		private const string _attributePlaceholderColor = "placeholderColor";

		private const string _childDataSource = "dataSource";
		/// <summary>
		/// Strip children use the strip classes' own element names, so the child switch dispatches
		/// on the same names the strips write.
		/// </summary>
		private const string _childOverlayStrips = ReportGaugeOverlayStrip.ElementName;
		private const string _childOverlayBenchmarkStrips = ReportGaugeOverlayBenchmarkStrip.ElementName;

		private const string _childValue = "value";
		private const string _childValue2 = "value2";
		private const string _childValue3 = "value3";
		private const string _childMinimum = "minimum";
		private const string _childMaximum = "maximum";

		/// <summary>
		/// WriteXml writes only this version, and a standalone read accepts no other.
		/// </summary>
		private const int _versionLatest = 1;


		public int Id;
		public ReportGaugeType Type = ReportGaugeType.Unspecified;
		public bool IsLinearVertical;
		public ReportExpression Value; // default 3
		public ReportExpression Value2;
		public ReportExpression Value3;
		public double StartAngle;
		public double EndAngle;
		public ReportExpression Minimum; // default 1
		public ReportExpression Maximum; // default 5

		public bool HasRoundedLineCap;

		/// <summary>
		/// Kept as arrays; the XML constructor grows them through ReadChildXml and then trims them
		/// to the exact number of strips read.
		/// </summary>
		public ReportGaugeOverlayStrip[] OverlayStrips = new ReportGaugeOverlayStrip[0]; // set of fill ranges
		public ReportGaugeOverlayBenchmarkStrip[] OverlayBenchmarkStrips = new ReportGaugeOverlayBenchmarkStrip[0]; // set of fill ranges
		/// <summary>
		/// These initializers only affect gauges built by the non-XML constructors; the XML
		/// constructor sets every tick field from its own local defaults, which differ for size and
		/// unit.
		/// </summary>
		public bool ShowMajorTicks = true;
		public bool ShowMinorTicks = true;
		public bool CustomMajorTicksEnabled;
		public bool CustomMinorTicksEnabled;
		public double CustomMajorTickUnit;
		public double CustomMajorTickWidth = 0.5;
		public double CustomMajorTickSize;
		public double CustomMinorTickUnit;
		public double CustomMinorTickWidth = 0.5;
		public double CustomMinorTickSize;
		public double LineThickness = 15;

		/// <summary>
		/// Colors are stored as integers; WriteXml leaves out any that are 0, and the XML
		/// constructor fills absent ones from the default colors passed in.
		/// </summary>
		public int ValueColor;
		public int Value2Color;
		public int Value3Color;
		public int PlaceholderColor;
		public ReportDataSource DataSource;

		#endregion // Members

		#region Construction

		/// <summary>
		/// Both factories run the same private constructor: a vertical linear gauge from 1 to 5
		/// with value 3, angles 0 to 180, no strips, and all three pointer colors set to
		/// defaultPointerColor.
		/// </summary>
		public static ReportGauge CreateEmpty(int defaultPointerColor, int defaultBackgroundColor)
		{
			return new ReportGauge(true, defaultPointerColor, defaultBackgroundColor);
		}

		/// <summary>
		/// The parameterless constructor calls this with colors -1 and copies the result into
		/// itself.
		/// </summary>
		public static ReportGauge CreateDefault(int defaultPointerColor, int defaultBackgroundColor)
		{
			return new ReportGauge(false, defaultPointerColor, defaultBackgroundColor);
		}

		/// <summary>
		/// Accepts a reader that has not been read yet. NodeType None means nothing is loaded, so
		/// it reads once and skips to the first content node, which must then be the gauge element.
		/// A reader already on the element is passed straight through. defaultType applies when the
		/// type attribute is absent, and standalone turns on the version and id checks.
		/// </summary>
		public static ReportGauge CreateFromXml(XmlReader reader, ReportGaugeType defaultType, bool standalone, int defaultPointerColor, int defaultBackgroundColor)
		{
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
				reader.MoveToContent();
			}
			return new ReportGauge(reader, defaultType, standalone, defaultPointerColor, defaultBackgroundColor);
		}

		/// <summary>
		/// Copies a gauge from CreateDefault(-1, -1) into this instance, so the new gauge has that
		/// state, with cloned expressions and strip arrays.
		/// </summary>
		public ReportGauge()
		{
			CloneMembers(CreateDefault(-1, -1), this);
		}

		/// <summary>
		/// Sets the linear vertical defaults. Value2, Value3 and DataSource stay null, and tick and
		/// line settings keep their field initializers: width 0.5, size and unit 0, line thickness
		/// 15, both tick sets shown.
		/// </summary>
		private ReportGauge(bool empty, int defaultPointerColor, int defaultBackgroundColor)
		{
			Type = ReportGaugeType.Linear;
			IsLinearVertical = true;
			this.Minimum = ReportExpression.CreateLiteral(1.0);
			this.Maximum = ReportExpression.CreateLiteral(5.0);
			this.Value = ReportExpression.CreateLiteral(3.0);
			this.StartAngle = 0;
			this.EndAngle = 180;
			this.OverlayStrips = new ReportGaugeOverlayStrip[0];
			this.OverlayBenchmarkStrips = new ReportGaugeOverlayBenchmarkStrip[0];
			this.ValueColor = defaultPointerColor;
			this.Value2Color = defaultPointerColor;
			this.Value3Color = defaultPointerColor;
			this.PlaceholderColor = defaultBackgroundColor;
			return;
		}

		/// <summary>
		/// Parses a gaugeDefinition element at the reader's current position. Attributes go into
		/// locals first and are copied to fields only after the type and standalone checks pass.
		/// Children are read next, and the reader is left on the node after the element's end.
		/// </summary>
		private ReportGauge(XmlReader reader, ReportGaugeType defaultType, bool standalone, int defaultPointerColor, int defaultBackgroundColor)
		{
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ReportGauge.ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			CultureInfo ci = CultureInfo.InvariantCulture;

			// Type starts as Unspecified so the check after the attribute loop can tell whether a
			// type attribute was present.
			this.Type = ReportGaugeType.Unspecified;
			int version = 0;
			bool isLinearVertical = true;
			bool isRadialCircular = false;
			bool showMajorTicks = true;
			bool showMinorTicks = true;
			bool customMajorTicksEnabled = false;
			bool customMinorTicksEnabled = false;
			// Without tick attributes, a parsed gauge gets major size 7 and unit 1, and minor size
			// 5 and unit 0.5, not the 0 of the field initializers.
			double customMajorTickUnit = 1.0;
			double customMajorTickWidth = 0.5;
			double customMajorTickSize = 7.0;
			double customMinorTickUnit = 0.5;
			double customMinorTickWidth = 0.5;
			double customMinorTickSize = 5.0;
			double lineThickness = 15.0;

			// When the attributes are absent, the angles default to -45 and 225, a 270-degree
			// sweep, unlike the 0 to 180 set by the other constructor.
			this.StartAngle = -45.0;
			this.EndAngle = 225.0;
			this.ValueColor = defaultPointerColor;
			this.Value2Color = defaultPointerColor;
			this.Value3Color = defaultPointerColor;
			this.PlaceholderColor = defaultBackgroundColor;

			// Unknown attribute names fall through the switch and are ignored. Numbers parse with
			// the invariant culture, so the decimal separator is always '.', and a malformed
			// number makes Parse throw a FormatException.
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeVersion:
							version = int.Parse(reader.Value, ci);
							break;
						case _attributeIsLinearVertical:
							isLinearVertical = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeHasRoundedLineCap:
							// The hasRoundedLineCap attribute is collected in isRadialCircular and
							// later stored in HasRoundedLineCap.
							isRadialCircular = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeShowMajorTicks:
							showMajorTicks = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeShowMinorTicks:
							showMinorTicks = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeCustomMajorTicksEnabled:
							customMajorTicksEnabled = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeCustomMinorTicksEnabled:
							customMinorTicksEnabled = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeType:
							// ParseGaugeType throws for any string other than arc, linear or
							// radial, so a present but unknown type fails here instead of falling
							// back to defaultType.
							this.Type = ParseGaugeType(reader.Value);
							break;
						case _attributeId:
							this.Id = int.Parse(reader.Value, ci);
							break;
						case _attributeStartAngle:
							this.StartAngle = double.Parse(reader.Value, ci);
							break;
						case _attributeEndAngle:
							this.EndAngle = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMajorTickSize:
							customMajorTickSize = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMajorTickWidth:
							customMajorTickWidth = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMajorTickUnit:
							customMajorTickUnit = double.Parse(reader.Value, ci);
							break;
						case _attributeLineThickness:
							lineThickness = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMinorTickSize:
							customMinorTickSize = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMinorTickWidth:
							customMinorTickWidth = double.Parse(reader.Value, ci);
							break;
						case _attributeCustomMinorTickUnit:
							customMinorTickUnit = double.Parse(reader.Value, ci);
							break;
						case _attributeValueColor:
							this.ValueColor = int.Parse(reader.Value, ci);
							break;
						case _attributeValue2Color:
							this.Value2Color = int.Parse(reader.Value, ci);
							break;
						case _attributeValue3Color:
							this.Value3Color = int.Parse(reader.Value, ci);
							break;
						case _attributePlaceholderColor:
							this.PlaceholderColor = int.Parse(reader.Value, ci);
							break;
					}
				} while (reader.MoveToNextAttribute());
				// Moves the reader from the last attribute back to the element, so IsEmptyElement
				// and Read below act on the element itself.
				reader.MoveToElement();
			}
			// With no type attribute the caller's default applies; if that is also Unspecified,
			// the gauge has no type and parsing stops.
			if (this.Type == ReportGaugeType.Unspecified)
			{
				this.Type = defaultType;
				if (this.Type == ReportGaugeType.Unspecified)
					throw new InvalidOperationException("Missing/invalid type");
			}
			// Standalone gauges must carry version 1 and a positive id, which WriteXml emits when
			// standalone. Embedded gauges skip both checks, so Id stays 0 unless the attribute is
			// present.
			if (standalone)
			{
				if (version != _versionLatest)
					throw new InvalidOperationException(
						string.Format("Unexpected {0} = {1}", _attributeVersion, version));
				if (this.Id <= 0)
					throw new InvalidOperationException(
						string.Format("Missing/invalid {0} = {1}", _attributeId, this.Id));
			}
			this.IsLinearVertical = isLinearVertical;
			this.HasRoundedLineCap = isRadialCircular;
			this.ShowMajorTicks = showMajorTicks;
			this.ShowMinorTicks = showMinorTicks;
			this.CustomMajorTicksEnabled = customMajorTicksEnabled;
			this.CustomMinorTicksEnabled = customMinorTicksEnabled;
			this.CustomMajorTickSize = customMajorTickSize;
			this.CustomMajorTickWidth = customMajorTickWidth;
			this.CustomMajorTickUnit = customMajorTickUnit;
			this.CustomMinorTickSize = customMinorTickSize;
			this.CustomMinorTickWidth = customMinorTickWidth;
			this.CustomMinorTickUnit = customMinorTickUnit;
			this.LineThickness = lineThickness;

			// Reference members are cleared before the child loop, so a non-null value means that
			// child was already seen, which drives the duplicate checks. It also makes
			// ReadChildXml start each strip array fresh instead of from the initializer's empty
			// array.
			this.OverlayStrips = null;
			this.OverlayBenchmarkStrips = null;
			this.DataSource = null;
			this.Value = null;
			this.Value2 = null;
			this.Value3 = null;
			this.Minimum = null;
			this.Maximum = null;

			// These count the strips actually stored; the arrays may be longer, because
			// ReadChildXml doubles their capacity.
			int osCount = 0;
			int osbCount = 0;
			// A self-closing element has no children; the single Read after this block then moves
			// past it.
			if (!reader.IsEmptyElement)
			{
				// move into element
				reader.Read();

				// child element loop
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
				{
					// The data source, value, minimum and maximum cases do not move the reader
					// themselves. The loop relies on each called parser consuming its child
					// element, as the strip parsers shown here do with their final Read.
					if (reader.NodeType == XmlNodeType.Element)
					{
						string childName = reader.Name;
						switch (childName)
						{
							case _childDataSource:
								// A second dataSource, value, value2, value3, minimum or maximum
								// child throws instead of replacing the first.
								if (this.DataSource != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.DataSource = ReportDataSource.CreateFromXml(reader, false);
								break;
							case _childValue:
								if (this.Value != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Value = ReportExpression.CreateFromXml(reader, _childValue);
								break;
							case _childValue2:
								if (this.Value2 != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Value2 = ReportExpression.CreateFromXml(reader, _childValue2);
								break;
							case _childValue3:
								if (this.Value3 != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Value3 = ReportExpression.CreateFromXml(reader, _childValue3);
								break;
							case _childMinimum:
								if (this.Minimum != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Minimum = ReportExpression.CreateFromXml(reader, _childMinimum);
								break;
							case _childMaximum:
								if (this.Maximum != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Maximum = ReportExpression.CreateFromXml(reader, _childMaximum);
								break;
							case _childOverlayStrips:
								// Strip children may repeat and may be interleaved with other
								// children; each one is appended in document order.
								ReadChildXml(reader, ref this.OverlayStrips, ref osCount, ReportGaugeOverlayStrip.CreateFromXml);
								break;
							case _childOverlayBenchmarkStrips:
								ReadChildXml(reader, ref this.OverlayBenchmarkStrips, ref osbCount, ReportGaugeOverlayBenchmarkStrip.CreateFromXml);
								break;
							default:
								// ignore unknown/additional nodes for forward compat
								reader.Skip();
								break;
						}
					}
					else
					{
						// ignore unknown/additional nodes for forward compat
						reader.Skip();
					}
				}
			}
			// move out of element
			reader.Read();

			// Trims both arrays to the number of strips read. With no strips the array is still
			// null here, and Array.Resize then creates an empty array, so the fields are non-null
			// after parsing. For example, five strips grow the array to 1, 2, 4 and 8 slots, and
			// it is trimmed to 5.
			System.Array.Resize<ReportGaugeOverlayStrip>(ref this.OverlayStrips, osCount);
			System.Array.Resize<ReportGaugeOverlayBenchmarkStrip>(ref this.OverlayBenchmarkStrips, osbCount);

			// Missing value, minimum and maximum get the same literals 3, 1 and 5 as the default
			// constructor; Value2, Value3 and DataSource stay null when absent.
			if (this.Value == null)
				this.Value = ReportExpression.CreateLiteral(3.0);
			if (this.Minimum == null)
				this.Minimum = ReportExpression.CreateLiteral(1.0);
			if (this.Maximum == null)
				this.Maximum = ReportExpression.CreateLiteral(5.0);
		}

		/// <summary>
		/// The strip CreateFromXml factories share this signature, so ReadChildXml can append
		/// either strip type.
		/// </summary>
		private delegate T ChildXmlReader<T>(XmlReader reader);

		/// <summary>
		/// Appends one parsed child and grows the array as needed. On the first call children must
		/// be null, which the XML constructor ensures, and it becomes a one-element array. When the
		/// array is full (Length &lt;= childCount), it is resized to twice childCount; for example,
		/// it grows from 2 slots to 4 when the third strip arrives. Unused trailing slots stay
		/// default until the caller trims the array with childCount.
		/// </summary>
		private static void ReadChildXml<T>(XmlReader reader, ref T[] children, ref int childCount, ChildXmlReader<T> childReader)
		{
			if (children == null)
				children = new T[1];
			else if (children.Length <= childCount)
				System.Array.Resize<T>(ref children, 2 * childCount);
			children[childCount] = childReader(reader);
			childCount++;
		}

		#endregion // Construction

		#region Clone

		/// <summary>
		/// Returns a separate gauge built by CreateCopy.
		/// </summary>
		public ReportGauge Clone()
		{
			return ReportGauge.CreateCopy(this);
		}

		/// <summary>
		/// Starts from the empty gauge using the source's value and placeholder colors;
		/// CloneMembers then assigns every field, so nothing of that starting state survives.
		/// </summary>
		public static ReportGauge CreateCopy(ReportGauge from)
		{
			ReportGauge to = ReportGauge.CreateEmpty(from.ValueColor, from.PlaceholderColor);
			ReportGauge.CloneMembers(from, to);
			return to;
		}

		/// <summary>
		/// Copies value fields directly and gives reference fields new objects from their Clone
		/// methods instead of sharing the source's instances. Nulls, including null array entries,
		/// stay null.
		/// </summary>
		private static void CloneMembers(ReportGauge from, ReportGauge to)
		{
			to.EndAngle = from.EndAngle;
			to.StartAngle = from.StartAngle;
			to.CustomMajorTicksEnabled = from.CustomMajorTicksEnabled;
			to.CustomMajorTickSize = from.CustomMajorTickSize;
			to.CustomMajorTickUnit = from.CustomMajorTickUnit;
			to.CustomMajorTickWidth = from.CustomMajorTickWidth;
			to.CustomMinorTicksEnabled = from.CustomMinorTicksEnabled;
			to.CustomMinorTickSize = from.CustomMinorTickSize;
			to.CustomMinorTickUnit = from.CustomMinorTickUnit;
			to.CustomMinorTickWidth = from.CustomMinorTickWidth;
			to.HasRoundedLineCap = from.HasRoundedLineCap;
			to.Id = from.Id;
			to.IsLinearVertical = from.IsLinearVertical;
			to.LineThickness = from.LineThickness;
			to.PlaceholderColor = from.PlaceholderColor;
			to.ShowMajorTicks = from.ShowMajorTicks;
			to.ShowMinorTicks = from.ShowMinorTicks;
			to.Type = from.Type;
			to.ValueColor = from.ValueColor;
			to.Value2Color = from.Value2Color;
			to.Value3Color = from.Value3Color;

			to.DataSource = from.DataSource == null ? null : from.DataSource.Clone();
			to.Maximum = from.Maximum == null ? null : from.Maximum.Clone();
			to.Minimum = from.Minimum == null ? null : from.Minimum.Clone();
			to.Value = from.Value == null ? null : from.Value.Clone();
			to.Value2 = from.Value2 == null ? null : from.Value2.Clone();
			to.Value3 = from.Value3 == null ? null : from.Value3.Clone();
			to.OverlayBenchmarkStrips = CloneOverlayBenchmarkStrip(from.OverlayBenchmarkStrips);
			to.OverlayStrips = CloneOverlayStrips(from.OverlayStrips);
		}

		/// <summary>
		/// Builds a new array of the same length, so source and copy never share a strip array; a
		/// null array stays null.
		/// </summary>
		private static ReportGaugeOverlayStrip[] CloneOverlayStrips(ReportGaugeOverlayStrip[] from)
		{
			if (from == null)
			{
				return null;
			}

			ReportGaugeOverlayStrip[] to = new ReportGaugeOverlayStrip[from.Length];
			for (int index = 0; index < from.Length; index++)
			{
				to[index] = from[index] == null ? null : from[index].Clone();
			}
			return to;
		}

		/// <summary>
		/// Follows the same copying rule as CloneOverlayStrips, for benchmark strips.
		/// </summary>
		private static ReportGaugeOverlayBenchmarkStrip[] CloneOverlayBenchmarkStrip(ReportGaugeOverlayBenchmarkStrip[] from)
		{
			if (from == null)
			{
				return null;
			}

			ReportGaugeOverlayBenchmarkStrip[] to = new ReportGaugeOverlayBenchmarkStrip[from.Length];
			for (int index = 0; index < from.Length; index++)
			{
				to[index] = from[index] == null ? null : from[index].Clone();
			}
			return to;
		}

		#endregion // Clone

		#region ResolveDataSource

		/// <summary>
		/// Prepares the gauge's data source as a root. IndexInParent -1 marks it as having no
		/// parent, its Children are replaced by the resolved child list, and each child gets its
		/// position as IndexInParent. The stored instance itself is changed and returned, not a
		/// copy; the result is null when the gauge has no data source.
		/// </summary>
		public ReportDataSource ResolveDataSource()
		{
			if (this.DataSource == null)
				return null;
			this.DataSource.IndexInParent = -1;
			this.DataSource.Children = ResolveChildDataSources();
			for (int index = 0; index < this.DataSource.Children.Length; index++)
				this.DataSource.Children[index].IndexInParent = index;
			return this.DataSource;
		}

		/// <summary>
		/// Returns a new empty array on each call, so the data source resolves with no children and
		/// the index loop in ResolveDataSource does not run.
		/// </summary>
		private ReportDataSource[] ResolveChildDataSources()
		{
			return new ReportDataSource[0];
		}

		#endregion // ResolveDataSource

		#region GetReferences

		/// <summary>
		/// Appends the benchmark set ids that this gauge's benchmark strips refer to. Entries
		/// already in the list are kept, and each id is added at most once. Null strips and ids
		/// equal to FP.UnknownId are skipped. The caller must pass a non-null list. For example, a
		/// list [4] and strips with sets 4, 7 and 7 give [4, 7].
		/// </summary>
		public void GetReferences(List<int> benchmarkSetIds)
		{
			if (this.OverlayBenchmarkStrips != null)
				for (int index = 0; index < this.OverlayBenchmarkStrips.Length; index++)
				{
					if (this.OverlayBenchmarkStrips[index] != null)
					{
						int bmSetId = this.OverlayBenchmarkStrips[index].BenchmarkSet;
						if (bmSetId != FP.UnknownId && benchmarkSetIds.IndexOf(bmSetId) < 0)
							benchmarkSetIds.Add(bmSetId);
					}
				}
		}

		#endregion // GetReferences

		#region WriteXml

		/// <summary>
		/// Writes the gauge as one gaugeDefinition element, attributes first and then child
		/// elements, since XmlWriter accepts attributes only before content. With standalone true
		/// it adds the version and id that a standalone read requires.
		/// </summary>
		public void WriteXml(XmlWriter writer, bool standalone)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ReportGauge.ElementName);
			// GaugeTypeToString throws for Unspecified, so only a gauge with a concrete type can
			// be written.
			writer.WriteAttributeString(ReportGauge._attributeType, ReportGauge.GaugeTypeToString(this.Type));
			if (standalone)
			{
				writer.WriteAttributeString(ReportGauge._attributeVersion, ReportGauge._versionLatest.ToString(ci));
				writer.WriteAttributeString(ReportGauge._attributeId, this.Id.ToString(ci));
			}
			writer.WriteAttributeString(ReportGauge._attributeIsLinearVertical, ReportUtils.BooleanToAttributeString(this.IsLinearVertical));
			writer.WriteAttributeString(ReportGauge._attributeHasRoundedLineCap, ReportUtils.BooleanToAttributeString(this.HasRoundedLineCap));
			writer.WriteAttributeString(ReportGauge._attributeShowMajorTicks, ReportUtils.BooleanToAttributeString(this.ShowMajorTicks));
			writer.WriteAttributeString(ReportGauge._attributeShowMinorTicks, ReportUtils.BooleanToAttributeString(this.ShowMinorTicks));
			writer.WriteAttributeString(ReportGauge._attributeStartAngle, this.StartAngle.ToString(ci));
			writer.WriteAttributeString(ReportGauge._attributeEndAngle, this.EndAngle.ToString(ci));
			// Custom tick settings are written only when enabled. On read, absent values fall back
			// to the XML constructor's defaults, so disabled custom ticks come back as size 7,
			// width 0.5 and unit 1 for major ticks, and size 5, width 0.5 and unit 0.5 for minor
			// ticks, whatever was stored.
			if (this.CustomMajorTicksEnabled)
			{
				writer.WriteAttributeString(ReportGauge._attributeCustomMajorTicksEnabled, ReportUtils.BooleanToAttributeString(this.CustomMajorTicksEnabled));
				writer.WriteAttributeString(ReportGauge._attributeCustomMajorTickSize, this.CustomMajorTickSize.ToString(ci));
				writer.WriteAttributeString(ReportGauge._attributeCustomMajorTickWidth, this.CustomMajorTickWidth.ToString(ci));
				writer.WriteAttributeString(ReportGauge._attributeCustomMajorTickUnit, this.CustomMajorTickUnit.ToString(ci));
			}
			if (this.CustomMinorTicksEnabled)
			{
				writer.WriteAttributeString(ReportGauge._attributeCustomMinorTicksEnabled, ReportUtils.BooleanToAttributeString(this.CustomMinorTicksEnabled));
				writer.WriteAttributeString(ReportGauge._attributeCustomMinorTickSize, this.CustomMinorTickSize.ToString(ci));
				writer.WriteAttributeString(ReportGauge._attributeCustomMinorTickWidth, this.CustomMinorTickWidth.ToString(ci));
				writer.WriteAttributeString(ReportGauge._attributeCustomMinorTickUnit, this.CustomMinorTickUnit.ToString(ci));
			}
			writer.WriteAttributeString(ReportGauge._attributeLineThickness, this.LineThickness.ToString(ci));
			// A color of 0 is left out; reading it back then gives the default color passed to the
			// reader, not 0.
			if (this.ValueColor != 0)
				writer.WriteAttributeString(ReportGauge._attributeValueColor, this.ValueColor.ToString(ci));
			if (this.Value2Color != 0)
				writer.WriteAttributeString(ReportGauge._attributeValue2Color, this.Value2Color.ToString(ci));
			if (this.Value3Color != 0)
				writer.WriteAttributeString(ReportGauge._attributeValue3Color, this.Value3Color.ToString(ci));
			if (this.PlaceholderColor != 0)
				writer.WriteAttributeString(ReportGauge._attributePlaceholderColor, this.PlaceholderColor.ToString(ci));

			// The parser matches children by name, so this order is not required on read. The data
			// source is written with false, matching the false passed to
			// ReportDataSource.CreateFromXml.
			if (this.DataSource != null)
				this.DataSource.WriteXml(writer, false);
			if (this.Value != null)
				this.Value.WriteXml(writer, ReportGauge._childValue);
			if (this.Value2 != null)
				this.Value2.WriteXml(writer, ReportGauge._childValue2);
			if (this.Value3 != null)
				this.Value3.WriteXml(writer, ReportGauge._childValue3);
			if (this.Minimum != null)
				this.Minimum.WriteXml(writer, ReportGauge._childMinimum);
			if (this.Maximum != null)
				this.Maximum.WriteXml(writer, ReportGauge._childMaximum);
			// Null entries in the strip arrays are skipped, not written, so the array read back
			// can be shorter.
			if (this.OverlayStrips != null)
				for (int index = 0; index < this.OverlayStrips.Length; index++)
					if (this.OverlayStrips[index] != null)
						this.OverlayStrips[index].WriteXml(writer);
			if (this.OverlayBenchmarkStrips != null)
				for (int index = 0; index < this.OverlayBenchmarkStrips.Length; index++)
					if (this.OverlayBenchmarkStrips[index] != null)
						this.OverlayBenchmarkStrips[index].WriteXml(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Maps the three concrete types to the strings ParseGaugeType accepts.
		/// </summary>
		private static string GaugeTypeToString(ReportGaugeType value)
		{
			switch (value)
			{
				case ReportGaugeType.Arc:
					return "arc";
				case ReportGaugeType.Linear:
					return "linear";
				case ReportGaugeType.Radial:
					return "radial";
				default:
					throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value.ToString());
			}
		}

		/// <summary>
		/// Matching is case-sensitive, because a C# string switch compares by ordinal equality. Any
		/// other value, including null or empty, throws ArgumentOutOfRangeException.
		/// </summary>
		public static ReportGaugeType ParseGaugeType(string value)
		{
			switch (value)
			{
				case "arc":
					return ReportGaugeType.Arc;
				case "linear":
					return ReportGaugeType.Linear;
				case "radial":
					return ReportGaugeType.Radial;
				default:
					throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value);
			}
		}

		#endregion // WriteXml
	}


	/// <summary>
	/// A benchmark strip refers to a benchmark set by id and carries a name expression; it is read
	/// from and written to its own child element of the gauge.
	/// </summary>
	public sealed class ReportGaugeOverlayBenchmarkStrip
	{

		#region Members

		public const string ElementName = "overlayBenchmarkStrip";
		private const string _attributeBenchmarkSet = "benchmarkSet";

		private const string _childName = "name";

		/// <summary>
		/// This initializer applies to the public constructor. The XML constructor starts from 0
		/// instead, so a strip read without the attribute holds 0, which WriteXml also leaves out.
		/// </summary>
		public int BenchmarkSet = FP.UnknownId;
		public ReportExpression Name;

		#endregion // Members

		#region Construction

		public static ReportGaugeOverlayBenchmarkStrip CreateDefault()
		{
			return new ReportGaugeOverlayBenchmarkStrip();
		}

		public static ReportGaugeOverlayBenchmarkStrip CreateFromXml(XmlReader reader)
		{
			return new ReportGaugeOverlayBenchmarkStrip(reader);
		}

		/// <summary>
		/// Gives a new strip the literal name "Name"; CreateCopy also runs this constructor and
		/// then replaces Name.
		/// </summary>
		public ReportGaugeOverlayBenchmarkStrip()
		{
			this.Name = ReportExpression.CreateLiteral("Name");
		}

		#endregion // Construction

		#region Clone

		public ReportGaugeOverlayBenchmarkStrip Clone()
		{
			return ReportGaugeOverlayBenchmarkStrip.CreateCopy(this);
		}

		public static ReportGaugeOverlayBenchmarkStrip CreateCopy(ReportGaugeOverlayBenchmarkStrip from)
		{
			ReportGaugeOverlayBenchmarkStrip to = new ReportGaugeOverlayBenchmarkStrip();
			ReportGaugeOverlayBenchmarkStrip.CloneMembers(from, to);
			return to;
		}

		private static void CloneMembers(ReportGaugeOverlayBenchmarkStrip from, ReportGaugeOverlayBenchmarkStrip to)
		{
			to.BenchmarkSet = from.BenchmarkSet;
			// Clones the Name expression, so the clone does not share it with the source.
			to.Name = from.Name == null ? null : from.Name.Clone();
		}

		#endregion // Clone

		#region ReportGaugeOverlayBenchmarkStrip

		/// <summary>
		/// Reads one overlayBenchmarkStrip element, using only the benchmarkSet attribute and the
		/// name child and ignoring the rest. A missing name becomes an empty literal, and the
		/// reader is left after the element.
		/// </summary>
		private ReportGaugeOverlayBenchmarkStrip(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ReportGaugeOverlayBenchmarkStrip.ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			CultureInfo ci = CultureInfo.InvariantCulture;

			this.BenchmarkSet = 0;
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeBenchmarkSet:
							this.BenchmarkSet = int.Parse(reader.Value, ci);
							break;
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}

			// Cleared so the duplicate check can tell whether a name child has been seen.
			this.Name = null;
			if (!reader.IsEmptyElement)
			{
				// move into element
				reader.Read();

				// child element loop
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						string childName = reader.Name;
						switch (childName)
						{
							case _childName:
								if (this.Name != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Name = ReportExpression.CreateFromXml(reader, _childName);
								break;
							default:
								// ignore unknown/additional nodes for forward compat
								reader.Skip();
								break;
						}
					}
					else
					{
						// ignore unknown/additional nodes for forward compat
						reader.Skip();
					}
				}
			}
			// move out of element
			reader.Read();

			if (this.Name == null)
				this.Name = ReportExpression.CreateLiteral("");
		}

		#endregion // ReportGaugeOverlayBenchmarkStrip

		#region WriteXml

		/// <summary>
		/// A BenchmarkSet of 0 is left out, matching the 0 the XML constructor assumes when the
		/// attribute is missing.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ReportGaugeOverlayBenchmarkStrip.ElementName);
			if (this.BenchmarkSet != 0)
				writer.WriteAttributeString(ReportGaugeOverlayBenchmarkStrip._attributeBenchmarkSet, this.BenchmarkSet.ToString(ci));
			if (this.Name != null)
				this.Name.WriteXml(writer, ReportGaugeOverlayBenchmarkStrip._childName);
			writer.WriteEndElement();
		}

		#endregion // WriteXml

	}


	/// <summary>
	/// An overlay strip is a named value range with a color, all four held as expressions.
	/// </summary>
	public sealed class ReportGaugeOverlayStrip
	{
		#region Members

		public const string ElementName = "overlayStrip";

		private const string _attributeColor = "color";
		private const string _attributeColorFormula = "colorFormula";

		private const string _childName = "name";
		private const string _childValueMin = "valueMin";
		private const string _childValueMax = "valueMax";
		private const string _childColor = "color";

		public ReportExpression Color;
		public ReportExpression Name;
		public ReportExpression ValueMin;
		public ReportExpression ValueMax;

		#endregion // Members

		#region Construction

		/// <summary>
		/// Builds a strip covering 0 to 100, with the literal name "Name" and the given color as a
		/// literal.
		/// </summary>
		public static ReportGaugeOverlayStrip CreateDefault(int color)
		{
			return new ReportGaugeOverlayStrip(color);
		}

		public static ReportGaugeOverlayStrip CreateFromXml(XmlReader reader)
		{
			return new ReportGaugeOverlayStrip(reader);
		}

		private ReportGaugeOverlayStrip(int color)
		{
			this.Name = ReportExpression.CreateLiteral("Name");
			this.ValueMin = ReportExpression.CreateLiteral(0.0);
			this.ValueMax = ReportExpression.CreateLiteral(100.0);
			this.Color = ReportExpression.CreateLiteral(color);
		}

		/// <summary>
		/// Leaves every expression null; CreateCopy uses it and fills the expressions from the
		/// source.
		/// </summary>
		public ReportGaugeOverlayStrip()
		{
		}

		#endregion // Construction

		#region Clone

		public ReportGaugeOverlayStrip Clone()
		{
			return ReportGaugeOverlayStrip.CreateCopy(this);
		}

		public static ReportGaugeOverlayStrip CreateCopy(ReportGaugeOverlayStrip from)
		{
			ReportGaugeOverlayStrip to = new ReportGaugeOverlayStrip();
			CloneMembers(from, to);
			return to;
		}

		private static void CloneMembers(ReportGaugeOverlayStrip from, ReportGaugeOverlayStrip to)
		{
			// Clones the expressions, so the clone does not share them with the source.
			to.Color = from.Color == null ? null : from.Color.Clone();
			to.Name = from.Name == null ? null : from.Name.Clone();
			to.ValueMin = from.ValueMin == null ? null : from.ValueMin.Clone();
			to.ValueMax = from.ValueMax == null ? null : from.ValueMax.Clone();
		}

		#endregion // Clone

		#region ReportGaugeOverlayStrip

		/// <summary>
		/// Reads one overlayStrip element. The color comes from a color child or, when that child
		/// is absent, from the color and colorFormula attributes. The other children fall back to
		/// an empty name and the range 0 to 100.
		/// </summary>
		private ReportGaugeOverlayStrip(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ReportGaugeOverlayStrip.ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			CultureInfo ci = CultureInfo.InvariantCulture;

			// The attribute defaults are color 0 and no formula, so a strip with no color child
			// and no color attributes ends with the literal color 0.
			int color = 0;
			string colorFormula = "";
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeColor:
							color = int.Parse(reader.Value, ci);
							break;
						case _attributeColorFormula:
							colorFormula = reader.Value;
							break;
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}

			// Reset so duplicate children are detected; Color needs no reset, because this
			// constructor never assigns it before the loop.
			this.Name = null;
			this.ValueMin = null;
			this.ValueMax = null;
			if (!reader.IsEmptyElement)
			{
				// move into element
				reader.Read();

				// child element loop
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						string childName = reader.Name;
						switch (childName)
						{
							case _childName:
								if (this.Name != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Name = ReportExpression.CreateFromXml(reader, _childName);
								break;
							case _childValueMin:
								if (this.ValueMin != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.ValueMin = ReportExpression.CreateFromXml(reader, _childValueMin);
								break;
							case _childValueMax:
								if (this.ValueMax != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.ValueMax = ReportExpression.CreateFromXml(reader, _childValueMax);
								break;
							case _childColor:
								if (this.Color != null)
									throw new InvalidOperationException("Duplicate " + childName);
								this.Color = ReportExpression.CreateFromXml(reader, _childColor);
								break;
							default:
								// ignore unknown/additional nodes for forward compat
								reader.Skip();
								break;
						}
					}
					else
					{
						// ignore unknown/additional nodes for forward compat
						reader.Skip();
					}
				}
			}
			// move out of element
			reader.Read();

			if (this.Name == null)
				this.Name = ReportExpression.CreateLiteral("");
			if (this.ValueMin == null)
				this.ValueMin = ReportExpression.CreateLiteral(0.0);
			if (this.ValueMax == null)
				this.ValueMax = ReportExpression.CreateLiteral(100.0);
			// Any color attribute other than -1, including the default 0, becomes a literal. Only
			// color -1 lets a non-empty colorFormula become a formula, and -1 with no formula
			// gives the literal -1. For example, color="-1" with colorFormula="F" gives a formula
			// from "F", while color="255" with a formula gives the literal 255.
			if (this.Color == null)
			{
				if (color != -1)
					this.Color = ReportExpression.CreateLiteral(color);
				else if (!string.IsNullOrEmpty(colorFormula))
					this.Color = ReportExpression.CreateFormula(colorFormula);
				else this.Color = ReportExpression.CreateLiteral(-1);
			}
		}

		#endregion // ReportGaugeOverlayStrip

		#region WriteXml

		/// <summary>
		/// Writes only child elements and never the color or colorFormula attributes, so a strip
		/// read back gets its color from the color child.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(ReportGaugeOverlayStrip.ElementName);
			if (this.Name != null)
				this.Name.WriteXml(writer, ReportGaugeOverlayStrip._childName);
			if (this.ValueMin != null)
				this.ValueMin.WriteXml(writer, ReportGaugeOverlayStrip._childValueMin);
			if (this.ValueMax != null)
				this.ValueMax.WriteXml(writer, ReportGaugeOverlayStrip._childValueMax);
			if (this.Color != null)
				this.Color.WriteXml(writer, ReportGaugeOverlayStrip._childColor);
			writer.WriteEndElement();
		}

		#endregion // WriteXml

	}
}

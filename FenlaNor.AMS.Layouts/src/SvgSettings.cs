/*
 * Holds an SVG canvas's width, height, aspect mode and SvgElement children, and reads and writes
 * them as an "svgSettings" XML element. CreateFromXml puts a fresh reader on its root and hands it
 * to the private constructor, which parses attributes with invariant culture and passes each
 * "svgElement" child to SvgElement.CreateFromXml, skipping other nodes. WriteXml emits the same
 * shape but omits zero-valued attributes, which read back as the same defaults. Clone and
 * CreateCopy build a new instance and copy elements through SvgElement.CloneSvgElements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Layouts
{
	public sealed class SvgSettings
	{
		#region Serialization Constants
		public const string ElementName = "svgSettings";

		const string _attributeWidth = "width";
		const string _attributeHeight = "height";
		const string _attributeAspect = "aspect";

		const string _childSvgElement = "svgElement";
		#endregion Serialization Constants

		#region Properties

		public int Width { get; set; }
		public int Height { get; set; }
		public SvgAspect Aspect { get; set; }
		public SvgElement[] Elements { get; set; }
		#endregion

		public static SvgSettings CreateEmpty()
		{
			return new SvgSettings();
		}

		public static SvgSettings CreateFromXml(XmlReader reader)
		{
			// Begin the reading process
			if (reader.NodeType == XmlNodeType.None)
			{
				// An unstarted reader reports NodeType None; Read then MoveToContent skips the XML
				// declaration and whitespace so the constructor lands on the root element.
				reader.Read();       // Read till the root element
				reader.MoveToContent();
			}
			return new SvgSettings(reader);
		}
		public SvgSettings()
		{
			// Starts with an empty array rather than null, so a new instance can be iterated at
			// once.
			Elements = new SvgElement[0];
			Aspect = SvgAspect.Fill;
		}

		private SvgSettings(XmlReader reader)
		{
			// Throws unless the reader sits on a start element named svgSettings, e.g. an end tag
			// or another name fails.
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
			{
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			}

			IFormatProvider culture = CultureInfo.InvariantCulture;

			Height = 0;
			Width = 0;
			Aspect = SvgAspect.Fill;

			// read the attributes
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeWidth:
							// Non-numeric or out-of-range text makes int.Parse throw; unknown
							// attribute names fall through the switch and are ignored.
							Width = int.Parse(reader.Value, culture);
							break;

						case _attributeAspect:
							// The cast accepts any integer, so "5" yields an SvgAspect with no
							// named member.
							Aspect = (SvgAspect)int.Parse(reader.Value, culture);
							break;

						case _attributeHeight:
							Height = int.Parse(reader.Value, culture);
							break;
					}
				} while (reader.MoveToNextAttribute());

				// Returns from the attribute nodes to the element itself, so IsEmptyElement and
				// Read below act on svgSettings.
				reader.MoveToElement();
			}
			Elements = null;
			List<SvgElement> childElements = new List<SvgElement>();

			// read the children elements
			if (!reader.IsEmptyElement)
			{
				// Steps onto the first child node; whitespace, comments and text then reach the
				// default case and are skipped.
				reader.Read();

				bool endOfElement = false;

				while (!endOfElement)
				{
					switch (reader.NodeType)
					{
						// None means the reader has run out of input, which also ends the loop.
						case XmlNodeType.None:
						case XmlNodeType.EndElement:
							endOfElement = true;
							break;


						case XmlNodeType.Element:
							if (reader.Name == _childSvgElement)
							{
								// The loop relies on this call leaving the reader past the child
								// it read.
								childElements.Add(SvgElement.CreateFromXml(reader));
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

			// End the reading process
			reader.Read();

			// Keeps document order; an empty <svgSettings/> yields a zero-length array.
			Elements = childElements.ToArray();
		}

		delegate T ChildXmlReader<T>(XmlReader reader);

		static void ReadChildXml<T>(XmlReader reader, ref T[] children, ref int childCount, ChildXmlReader<T> childReader)
		{
			// Check the list size
			if (children == null)
			{
				// Initialize the list.
				children = new T[1];
			}
			else if (children.Length <= childCount)
			{
				// Expand the list.
				Array.Resize(ref children, checked(2 * childCount));
			}
			// Add the child.
			children[childCount] = childReader(reader);
			childCount++;
		}

		public void WriteXml(XmlWriter writer)
		{
			IFormatProvider culture = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);

			// Zero sizes are omitted and read back as 0, so they round-trip.
			if (Width != 0) writer.WriteAttributeString(_attributeWidth, Width.ToString(culture));
			if (Height != 0) writer.WriteAttributeString(_attributeHeight, Height.ToString(culture));
			// Fill is 0 and is not written; the reader defaults Aspect to Fill, and other values
			// are written as their integer to match the int.Parse on read.
			if (Aspect != 0) writer.WriteAttributeString(_attributeAspect, ((int)Aspect).ToString(culture));

			if (Elements != null)
			{
				for (int i = 0; i < Elements.Length; i++)
				{
					// Null entries are skipped, so a write then read compacts [a, null, b] into
					// [a, b].
					if (Elements[i] != null)
					{
						Elements[i].WriteXml(writer);
					}
				}
			}
			writer.WriteEndElement();
		}
		public SvgSettings Clone()
		{
			return CreateCopy(this);
		}

		/// <summary>
		/// Create a copy of an existing object.
		/// </summary>
		/// <param name="from">The object to copy</param>
		/// <returns>A copy of the object</returns>
		public static SvgSettings CreateCopy(SvgSettings from)
		{
			SvgSettings target = new SvgSettings();
			// A null from throws NullReferenceException at from.Elements.
			CloneMembers(from, target);
			return target;
		}

		/// <summary>
		/// Clone the members from one object to another.
		/// </summary>
		/// <param name="from">The object to copy from</param>
		/// <param name="to">The object to copy to</param>
		private static void CloneMembers(SvgSettings from, SvgSettings to)
		{
			to.Elements = SvgElement.CloneSvgElements(from.Elements);
			to.Height = from.Height;
			to.Aspect = from.Aspect;
			to.Width = from.Width;
		}
	}
}

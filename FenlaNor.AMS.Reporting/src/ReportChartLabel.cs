/*
 * Holds the text settings for a chart label (visibility, overlap hiding, angle, arrangement,
 * optional fore color and font) and converts them to and from a "label" XML element. The XML
 * constructor reads attributes, then at most one font child, and falls back to the shared
 * DefaultFont when no font element is present. WriteXml omits any value that equals its default,
 * including a font equivalent to DefaultFont, so an omitted setting reads back as that default.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting
{
	// describes the Label as used throughout charts
	public sealed class ReportChartLabel
	{
		public const string ElementName = "label";
		
		private const string _attributeVisible = "visible";
		private const string _attributeHideOverlapped = "hideOverlapped";
		private const string _attributeAngle = "angle";
        private const string _attributeArrangement = "arrangement";
        private const string _attributeHasForeColor = "hasForeColor";
        private const string _attributeForeColor = "foreColor";
		private const string _childFont = "font";

		/// <summary>
		/// Labels start hidden, so WriteXml writes this attribute only when it is true.
		/// </summary>
		public bool Visible = false;
		public bool HideOverlapped;
		/// <summary>
		/// Angle is written only when it differs from this value, and when the attribute is absent
		/// the field initializer supplies the same value.
		/// </summary>
		public const int DefaultAngle = 45;
		public int Angle = DefaultAngle;
        public ReportFontXml Font;
        public ReportChartLabelArrangement Arrangement = ReportChartLabelArrangement.Unspecified;
		public bool HasForeColor = false;
		/// <summary>
		/// -1 is the value used when no fore color is given; ForeColor is only written together
		/// with HasForeColor when the flag is true.
		/// </summary>
		public int ForeColor = -1;
        /// <summary>
        /// One shared instance used both as the fallback font after an XML read and as the
        /// reference WriteXml compares against to decide whether to omit the font element.
        /// </summary>
        public static readonly ReportFontXml DefaultFont = ReportFontXml.CreateDefault();

		public static ReportChartLabel CreateDefault()
		{
			return new ReportChartLabel();
		}

		public static ReportChartLabel CreateCopy(ReportChartLabel from)
        {
            var to = new ReportChartLabel();
            CloneMembers(from, to);
            return to;
        }

        public static ReportChartLabel CreateFromXml(XmlReader reader)
		{
			return new ReportChartLabel(reader);
		}

		private ReportChartLabel()
		{
			Font = ReportFontXml.CreateDefault();
			HasForeColor = false;
            ForeColor = -1;
		}

		/// <summary>
		/// Reads one label element and leaves the reader past it. Fields not set by an attribute
		/// keep their initializer values, such as Visible false and Angle 45, and an unknown
		/// arrangement word or a malformed number throws.
		/// </summary>
		private ReportChartLabel(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			var ic = CultureInfo.InvariantCulture;
			HasForeColor = false;
            ForeColor = -1;
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeVisible:
							Visible = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeHideOverlapped:
							HideOverlapped = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeAngle:
							Angle = int.Parse(reader.Value, ic);
							break;
						case _attributeArrangement:
							Arrangement = ParseArrangement(reader.Value);
							break;
                        case _attributeHasForeColor:
                            HasForeColor = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeForeColor:
                            ForeColor = int.Parse(reader.Value, ic);
                            break;
						default:
							break;
					}
				}
				while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
			// Cleared so that a second font child is detected as a duplicate; it is restored to
			// DefaultFont below if no font element is read.
			Font = null!;
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (true)
				{
					// ReportFontXml.CreateFromXml is expected to leave the reader past the font
					// element. Other elements and non-element nodes are skipped, and the loop
					// stops at this element's end tag or at the end of input.
					switch (reader.NodeType)
					{
						case XmlNodeType.None:
						case XmlNodeType.EndElement:
							goto ReadDone;
						case XmlNodeType.Element:
							{
								var name = reader.Name;
								switch (name)
								{
									case _childFont:
										if (Font != null)
											throw new InvalidOperationException("Duplicate " + name);
										Font = ReportFontXml.CreateFromXml(reader);
										break;
									default:
										reader.Skip();
										break;
								}
							}
							break;
						default:
							reader.Skip();
							break;
					}
				}
			ReadDone:
				;
			}
			// Moves past the end tag or the self-closing element.
			reader.Read();
			if (Font == null)
				Font = DefaultFont;
		}

		public void WriteXml(XmlWriter writer)
		{
			var ic = CultureInfo.InvariantCulture;
			writer.WriteStartElement(ElementName);
            // Auto is omitted like Unspecified, and ArrangementToString has no case for Auto, so a
            // label set to Auto reads back as Unspecified.
            if (Arrangement != ReportChartLabelArrangement.Unspecified && Arrangement != ReportChartLabelArrangement.Auto)
                writer.WriteAttributeString(_attributeArrangement, ArrangementToString(Arrangement));
            if (Visible)
				writer.WriteAttributeString(_attributeVisible, ReportUtils.BooleanToAttributeString(Visible));
            if (HideOverlapped)
                writer.WriteAttributeString(_attributeHideOverlapped, ReportUtils.BooleanToAttributeString(HideOverlapped));
            if (Angle != DefaultAngle)
				writer.WriteAttributeString(_attributeAngle, Angle.ToString(ic));
            if (HasForeColor)
            {
                writer.WriteAttributeString(_attributeHasForeColor, ReportUtils.BooleanToAttributeString(HasForeColor));
                writer.WriteAttributeString(_attributeForeColor, ForeColor.ToString(ic));
            }
            // A font equivalent to DefaultFont is not written, and the reader substitutes
            // DefaultFont when the element is absent.
            if (Font != null)
                if (!ReportFontXml.FontsAreEquivalent(Font, DefaultFont))
				    Font.WriteXml(writer);
			writer.WriteEndElement();
		}

        /// <summary>
        /// Accepts the eight explicit arrangement words; there is no word for Unspecified or Auto,
        /// so those can arise only from an omitted attribute or from code.
        /// </summary>
        private static ReportChartLabelArrangement ParseArrangement(string value)
        {
            switch (value)
            {
                case "normal":
                    return ReportChartLabelArrangement.Normal;
                case "normalStaggered":
                    return ReportChartLabelArrangement.NormalStaggered;
                case "angle30":
                    return ReportChartLabelArrangement.Angle30;
                case "angle30Staggered":
                    return ReportChartLabelArrangement.Angle30Staggered;
                case "angle60":
                    return ReportChartLabelArrangement.Angle60;
                case "angle60Staggered":
                    return ReportChartLabelArrangement.Angle60Staggered;
                case "angle90":
                    return ReportChartLabelArrangement.Angle90;
                case "angle90Staggered":
                    return ReportChartLabelArrangement.Angle90Staggered;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected arrangement = " + value);
            }
        }

        private static string ArrangementToString(ReportChartLabelArrangement value)
        {
            switch (value)
            {
                case ReportChartLabelArrangement.Normal:
                    return "normal";
                case ReportChartLabelArrangement.NormalStaggered:
                    return "normalStaggered";
                case ReportChartLabelArrangement.Angle30:
                    return "angle30";
                case ReportChartLabelArrangement.Angle30Staggered:
                    return "angle30Staggered";
                case ReportChartLabelArrangement.Angle60:
                    return "angle60";
                case ReportChartLabelArrangement.Angle60Staggered:
                    return "angle60Staggered";
                case ReportChartLabelArrangement.Angle90:
                    return "angle90";
                case ReportChartLabelArrangement.Angle90Staggered:
                    return "angle90Staggered";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected arrangement = " + value.ToString());
            }
        }

        public ReportChartLabel Clone()
        {
            return CreateCopy(this);
        }
        /// <summary>
        /// Copies every setting field by assignment, including Font, which is assigned rather than
        /// cloned.
        /// </summary>
        private static void CloneMembers(ReportChartLabel from, ReportChartLabel to)
        {
            to.Visible = from.Visible;
            to.HideOverlapped = from.HideOverlapped;
            to.Angle = from.Angle;
            to.Arrangement = from.Arrangement;
            to.Font = from.Font;
            to.HasForeColor = from.HasForeColor;
            to.ForeColor = from.ForeColor;
        }
    }
}

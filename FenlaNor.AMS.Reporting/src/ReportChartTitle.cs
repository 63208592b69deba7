/*
 * Holds a chart title's visibility, text expression and font, and moves them to and from a title
 * XML element. Reading fills a missing expression with an empty literal and a missing font with
 * DefaultFont. Writing leaves out those same values, and also a true visibility, so a default
 * title is written as a bare element and reads back the same. Copies clone the expression but
 * share the font, whose fields are all readonly.
 */
using System;
using System.Xml;

namespace FenlaNor.AMS.Reporting {
	/// <summary>
	/// Saved settings for a single chart title.
	/// </summary>
	public sealed class ReportChartTitle {
		public const string ElementName = "title";
		private const string _attributeVisible = "visible";
		private const string _childExpression = "expression";
		private const string _childFont = "font";

		public ReportExpression Expression;
		public ReportFontXml Font;

		public static ReportChartTitle CreateDefault(string literalText) {
			return new ReportChartTitle(literalText);
		}

		public static ReportChartTitle CreateFromXml(XmlReader reader) {
			return new ReportChartTitle(reader);
		}

		public static ReportChartTitle CreateCopy(ReportChartTitle from) {
			ReportChartTitle to = new ReportChartTitle();
			CloneMembers(from, to);
			return to;
		}

		/// <summary>
		/// Defaults to true, and only a false value is written, so an absent attribute reads back
		/// as visible.
		/// </summary>
		public bool Visible = true;

		private ReportChartTitle() {
		}

		private ReportChartTitle(string literalText) {
			Expression = ReportExpression.CreateLiteral(literalText);
			Font = DefaultFont;
		}

		/// <summary>
		/// Expects the reader on the title element and leaves it on the node after the element's
		/// end, so a parent's read loop can continue with the next sibling. Unknown children are
		/// skipped, and a second expression or font child throws.
		/// </summary>
		private ReportChartTitle(XmlReader reader) {
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			if (reader.MoveToFirstAttribute())
				do {
					switch (reader.Name) {
						case _attributeVisible: Visible = ReportUtils.ParseAttributeBoolean(reader.Value); break;
					}
				} while (reader.MoveToNextAttribute());
			reader.MoveToElement();
			Expression = null;
			Font = null;
			if (!reader.IsEmptyElement) {
				reader.Read();
				while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					switch (reader.NodeType) {
						case XmlNodeType.Element: {
								string name = reader.Name;
								switch (name) {
									case _childExpression:
										if (Expression != null) throw new InvalidOperationException("Duplicate " + name);
										Expression = ReportExpression.CreateFromXml(reader, _childExpression);
										break;
									case _childFont:
										if (Font != null) throw new InvalidOperationException("Duplicate " + name);
										Font = ReportFontXml.CreateFromXml(reader);
										break;
									default:
										reader.Skip();
										break;
								}
								break;
							}
						default:
							reader.Skip();
							break;
					}
				}
			}
			// Steps past the end tag, or past the element itself when it was empty.
			reader.Read();
			if (Expression == null) Expression = ReportExpression.CreateLiteral(string.Empty);
			if (Font == null) Font = DefaultFont;
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(ElementName);
			if (!Visible) writer.WriteAttributeString(_attributeVisible, ReportUtils.BooleanToAttributeString(Visible));
			// Skips an expression that is an empty literal string, formula, control reference or
			// data grid cell reference, because reading fills an absent expression with an empty
			// literal. Numeric, date and binding expressions are always written.
			if (Expression != null && (Expression.Type != ReportExpressionType.LiteralString || !string.IsNullOrEmpty(Expression.LiteralStringValue))
				&& (Expression.Type != ReportExpressionType.Formula || !string.IsNullOrEmpty(Expression.FormulaString))
				&& (Expression.Type != ReportExpressionType.ControlReference || !string.IsNullOrEmpty(Expression.ControlReferenceString))
				&& (Expression.Type != ReportExpressionType.DataGridCellReference || !string.IsNullOrEmpty(Expression.DataGridCellReferenceString))
				) Expression.WriteXml(writer, _childExpression);
			// Compares against the title default rather than ReportFontXml.Default, so a bold size
			// 10 font with the default name and italic setting is left out, while a plain size 8
			// font is written.
			if (Font != null && !ReportFontXml.FontsAreEquivalent(Font, DefaultFont)) Font.WriteXml(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Takes the name and italic setting of ReportFontXml.Default but uses size 10 and bold, so
		/// a title's default font differs from the plain font default.
		/// </summary>
		public static readonly ReportFontXml DefaultFont = ReportFontXml.CreateFromParams(ReportFontXml.Default.Name, 10, true, ReportFontXml.Default.Italic);

		public ReportChartTitle Clone() {
			return CreateCopy(this);
		}

		private static void CloneMembers(ReportChartTitle from, ReportChartTitle to) {
			to.Expression = from.Expression == null ? null : from.Expression.Clone();
			// Shared rather than copied; ReportFontXml exposes only readonly fields, so a change
			// to one title cannot alter the other through it.
			to.Font = from.Font;
			to.Visible = from.Visible;
		}
	}
}

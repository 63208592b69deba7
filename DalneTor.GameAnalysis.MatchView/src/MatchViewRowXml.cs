/*
 * Describes one row of a match view: a label plus how its value is obtained, either as a Stat
 * expression read from an expression child or as a custom value such as score or possession time.
 * It also carries display hints: whether larger is better, a maximum, a format string and
 * hyperlink stat types. LoadFromXml reads the attributes, validates the hyperlink list and reads
 * at most one expression. It then reconciles value type, expression and text before calling
 * CreateFromParameters, which supplies a factory expression for custom value types. SaveToXml
 * omits attributes that hold the loading defaults.
 */
using System;
using System.Globalization;
using System.Xml;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.MatchView
{
    /// <summary>
    /// None marks a row with no value and no text. Stat is never written as a customValue
    /// attribute; it is inferred from an expression child. Score and PossessionHHMMSS map to the
    /// strings handled in ParseCustomValue.
    /// </summary>
    public enum MatchViewValueType
    {
        None,
        Stat,
        Score,
        PossessionHHMMSS
    }

    /// <summary>
    /// File Format Documentation:
    /// Last Updated: 25-Mar-2020
    ///
    /// <row text="string" customValue="score?" biggerIsBetter="Y?" max="0?" format="">
    ///   <expression> ... </expression>
    /// </row>
    /// </summary>
    public sealed class MatchViewRowXml
    {
#region Constants

        public const string ElementName = "row";
        private const string _attributeText = "text";
        private const string _attributeCustomValue = "customValue";
        private const string _attributeBiggerIsBetter = "biggerIsBetter";
        private const string _attributeMax = "max";
        private const string _attributeFormat = "format";
        private const string _attributeHyperlink = "hyperlink";

        private const string _childExpression = "expression";

#endregion

#region Instance Variables

        private readonly string _text;
        private readonly MatchViewValueType _valueType;
        private readonly DalneTor.GameAnalysis.Expressions.Expression _expression;
        private readonly bool _biggerIsBetter;
        private readonly double _maximumValue;
        private readonly string _formatString;
        /// <summary>
        /// When the row comes from LoadFromXml, each entry has been trimmed and checked as 2 to 4
        /// upper-case letters or digits. The field is null when there was no hyperlink attribute.
        /// </summary>
        private readonly string[] _customHyperLinkStatTypes;

#endregion

        #region Initialisation

        public static MatchViewRowXml CreateEmpty()
        {
            // Uses the same defaults LoadFromXml starts from: empty text, no value, biggerIsBetter
            // true, a maximum of 0 and an empty format.
            return new MatchViewRowXml("", MatchViewValueType.None, null, true, 0, "", null);
        }

        /// <summary>
        /// For any value type other than None, a missing expression is supplied by the factory, so
        /// Score and PossessionHHMMSS rows normally carry a factory expression. A None row keeps a
        /// null expression.
        /// </summary>
        public static MatchViewRowXml CreateFromParameters(IMatchViewExpressionFactory expressionFactory, string text, MatchViewValueType valueType, DalneTor.GameAnalysis.Expressions.Expression expression, bool biggerIsBetter, double maximumValue, string formatString, string[] customHyperLinkStatTypes)
        {
            // expression will be null if customValue is in use
            if ((expression == null) && (valueType != MatchViewValueType.None))
                expression = expressionFactory.CreateExpressionByType(valueType);

            return new MatchViewRowXml(text, valueType, expression, biggerIsBetter, maximumValue, formatString, customHyperLinkStatTypes);
        }

        private MatchViewRowXml(string text, MatchViewValueType valueType, DalneTor.GameAnalysis.Expressions.Expression expression, bool biggerIsBetter, double maximumValue, string formatString, string[] customHyperLinkStatTypes)
        {
            _text = text;
            _valueType = valueType;
            _expression = expression;
            _biggerIsBetter = biggerIsBetter;
            _maximumValue = maximumValue;
            _formatString = formatString;
            _customHyperLinkStatTypes = customHyperLinkStatTypes;
        }

#endregion

#region Public Properties

        public string Text
        {
            get { return _text; }
        }

        public MatchViewValueType ValueType
        {
            get { return _valueType; }
        }

        /// <summary>
        /// If this is null, either expression is empty (and valueType is none) or
        /// valueType is something other than statistic (and expression is empty).
        /// </summary>
        public DalneTor.GameAnalysis.Expressions.Expression Expression
        {
            get { return _expression; }
        }

        public bool BiggerIsBetter
        {
            get { return _biggerIsBetter; }
        }

        public double MaximumValue
        {
            get { return _maximumValue; }
        }

        public string FormatString
        {
            get { return _formatString; }
        }

        public string[] CustomHyperLinkStatTypes
        {
            get { return _customHyperLinkStatTypes; }
        }

#endregion

#region Xml Load/Save

        public static MatchViewRowXml LoadFromXml(XmlReader reader, IMatchViewExpressionFactory expressionFactory)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);

            // These starting values are also what an absent attribute means, and SaveToXml relies
            // on that by leaving such attributes out.
            string text = "";
            MatchViewValueType valueType = MatchViewValueType.None;
            bool biggerIsBetter = true;
            double maximumValue = 0;
            string formatString = "";
            string[] customHyperLinkStatTypes = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    // Attribute names not listed in this switch are ignored.
                    switch (reader.Name)
                    {
                        case _attributeText:
                            text = reader.Value;
                            break;
                        case _attributeCustomValue:
                            valueType = ParseCustomValue(reader.Value);
                            break;
                        case _attributeBiggerIsBetter:
                            biggerIsBetter = AlvoTix.CToTF(reader.Value);
                            break;
                        case _attributeMax:
                            // Parsing uses the invariant culture, so "1.5" reads the same on every
                            // locale; a malformed value throws FormatException.
                            maximumValue = Double.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case _attributeFormat:
                            formatString = reader.Value;
                            break;
                        case _attributeHyperlink:
                            // Empty entries are kept, so "AB,,CD" yields an empty entry that fails
                            // the length check below.
                            customHyperLinkStatTypes = reader.Value.Split(',');
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            if (customHyperLinkStatTypes != null && customHyperLinkStatTypes.Length > 0)
            {
                for (int a = 0; a < customHyperLinkStatTypes.Length; a++)
                {
                    // Trimming lets "AB, CD" pass, and the trimmed value is stored back, so the
                    // saved list contains no spaces.
                    customHyperLinkStatTypes[a] = customHyperLinkStatTypes[a].Trim();

                    // Accepts 2 to 4 characters: "GL" or "SOT1" pass, while "G" or "SHOTS" throw.
                    if (customHyperLinkStatTypes[a].Length < 2 || customHyperLinkStatTypes[a].Length > 4)
                        throw new InvalidOperationException("Invalid stat type (invalid length) = " + customHyperLinkStatTypes[a] + " (" + customHyperLinkStatTypes[a].Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");

                    foreach (char c in customHyperLinkStatTypes[a])
                    {
                        // Each character must be an upper-case letter or a decimal digit, so "sot"
                        // or "S-T" throw.
                        if (!(Char.IsLetter(c) && Char.IsUpper(c)) && !Char.IsDigit(c))
                            throw new InvalidOperationException("Invalid stat type (invalid character) = " + customHyperLinkStatTypes[a]);
                    }

                    // Later entries have not been trimmed yet, so they are trimmed for the
                    // comparison; this catches "AB, AB" as a duplicate.
                    for (int b = (a + 1); b < customHyperLinkStatTypes.Length; b++)
                    {
                        if (customHyperLinkStatTypes[a] == customHyperLinkStatTypes[b].Trim())
                            throw new InvalidOperationException("Duplicate stat type = " + customHyperLinkStatTypes[a]);
                    }
                }
            }
                
            DalneTor.GameAnalysis.Expressions.Expression expression = null;

            // Only the first expression child is parsed; further expression children and any other
            // elements are skipped.
            if (!reader.IsEmptyElement)
            {
                reader.Read();

                while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == _childExpression)
                        {
                            if (expression == null)
                                expression = DalneTor.GameAnalysis.Expressions.Expression.CreateFromXml(reader, expressionFactory.ExpressionSpecificFactory, null);
                            else
                                reader.Skip();
                        }
                        else
                            reader.Skip();
                    }
                    else
                        reader.Read();
                }
            }

            // Steps past the row's end tag, or past the empty element itself, so the block loop
            // resumes at the next sibling.
            reader.Read();

            // A row without customValue becomes Stat when it has an expression, while a
            // customValue row must not also have one.
            if (valueType == MatchViewValueType.None)
            {
                if (expression != null)
                    valueType = MatchViewValueType.Stat;
            }
            else
            {
                if (expression != null)
                    throw new InvalidOperationException("Both custom value and expression found");
            }

            // Text and value must go together: text with no value, or a value with no text, both
            // throw. A row with neither is accepted.
            if (string.IsNullOrEmpty(text) != (valueType == MatchViewValueType.None))
            {
                throw new InvalidOperationException(string.IsNullOrEmpty(text) ? "No text specified for row with value" : "Text specified for row with no value");
            }

            // Goes through CreateFromParameters so that custom value types receive their
            // expression from the factory.
            return CreateFromParameters(expressionFactory, text, valueType, expression, biggerIsBetter, maximumValue, formatString, customHyperLinkStatTypes);
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Score" or an empty value throws
        /// ArgumentOutOfRangeException, which propagates out of LoadFromXml.
        /// </summary>
        private static MatchViewValueType ParseCustomValue(string value)
        {
            switch (value)
            {
                case "score":
                    return MatchViewValueType.Score;
                case "possession_hh_mm_ss":
                    return MatchViewValueType.PossessionHHMMSS;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected custom value = " + value);
            }
        }

        /// <summary>
        /// This is the inverse of ParseCustomValue; SaveToXml calls it only after filtering out
        /// None and Stat.
        /// </summary>
        private static string CustomValueToString(MatchViewValueType value)
        {
            switch (value)
            {
                case MatchViewValueType.Score:
                    return "score";
                case MatchViewValueType.PossessionHHMMSS:
                    return "possession_hh_mm_ss";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected custom value = " + value);
            }
        }

        public void SaveToXml(XmlWriter writer)
        {
            IFormatProvider ifp = System.Globalization.CultureInfo.InvariantCulture;

            writer.WriteStartElement(ElementName);
            
            // Text is always written, even when empty, and loading accepts empty text only on a
            // None row.
            writer.WriteAttributeString(_attributeText, _text);
            
            // Stat is not written as a customValue because loading re-infers it from the
            // expression child.
            if (_valueType != MatchViewValueType.None && _valueType != MatchViewValueType.Stat)
                writer.WriteAttributeString(_attributeCustomValue, CustomValueToString(_valueType));
            
            // Written only when false, since an absent attribute loads as true.
            if (!_biggerIsBetter)
                writer.WriteAttributeString(_attributeBiggerIsBetter, AlvoTix.CToYN(_biggerIsBetter).ToString());

            // Only a positive maximum is written; zero or a negative value loads back as 0.
            if (_maximumValue > 0)
                writer.WriteAttributeString(_attributeMax, _maximumValue.ToString(ifp));

            if (!String.IsNullOrEmpty(_formatString))
                writer.WriteAttributeString(_attributeFormat, _formatString);

            // Entries are joined with commas and no spaces; loading splits on commas and
            // re-validates each entry.
            if (_customHyperLinkStatTypes != null && _customHyperLinkStatTypes.Length > 0)
                writer.WriteAttributeString(_attributeHyperlink, string.Join(",", _customHyperLinkStatTypes));
                
            // Only Stat rows write their expression. The factory expression of a Score or
            // PossessionHHMMSS row is rebuilt by CreateFromParameters on load; writing it would
            // make loading throw "Both custom value and expression found".
            if (_valueType == MatchViewValueType.Stat && _expression != null)
                _expression.SaveToXml(writer);

            writer.WriteEndElement();
        }

#endregion
    }
}

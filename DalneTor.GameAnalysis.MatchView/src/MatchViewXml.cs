/*
 * Represents a whole match view: a display name plus ordered lists of summary and detail blocks,
 * loaded from and saved to a matchView element. LoadFromXml validates the header, then returns
 * null when the product number, call type or licencee list do not fit the caller's values, so
 * callers must treat null as "not applicable". For a view that fits, it skips the body
 * (headerOnly), parses it through LoadFromXmlClear, or, for secure mode 1, passes the inner
 * content through Security.ClearText and re-enters LoadFromXml. SaveToXml writes the same header
 * and, when secured, embeds an unsecured rendering of itself as text.
 */
using System;
using System.Text;
using System.Xml; 
using System.Globalization;
using System.Security;
using System.IO;
using DalneTor.GameAnalysis.Expressions;

namespace DalneTor.GameAnalysis.MatchView
{
    /// <summary>
    /// Supplies expressions to rows: CreateExpressionByType for custom value types, and
    /// ExpressionSpecificFactory for parsing expression children.
    /// </summary>
    public interface IMatchViewExpressionFactory
    {
        DalneTor.GameAnalysis.Expressions.Expression CreateExpressionByType(MatchViewValueType valueType);
        IExpressionSpecificFactory ExpressionSpecificFactory { get; }
    }
    
    /// <summary>
    /// File Format Documentation:
    /// Last Updated: 25-Mar-2020
    ///
    /// <matchView version="0+" secureMode="0?" id="0" productNumber="0" callType="string" text="string">
    ///   <summaryBlock text="string">
    ///     <row> ... </row>
    ///     .. other rows ..
    ///   </summaryBlock>
    ///   <detailBlock text="string">
    ///     <row> ... </row>
    ///     .. other rows ..
    ///   </detailBlock>
    ///   .. other blocks ..
    /// </matchView>
    /// </summary>
    public sealed class MatchViewXml
    {
#region Constants
        
        public const string ElementName = "matchView";
        
        private const string _attributeVersion = "version";
        private const string _attributeSecureMode = "secureMode";
        private const string _attributeIdDeprecated = "id";
        private const string _attributeProductNumber = "productNumber";
        private const string _attributeCallType = "callType";
        private const string _attributeText = "text";
        private const string _attributeLicencee = "licencee";

        private const string _attributeLicenceCreated_Deprecated = "licenceCreated";
        private const string _attributeDateCreated_Deprecated = "dateCreated";
        private const string _attributeLicenceUpdated_Deprecated = "licenceUpdated";
        private const string _attributeDateUpdated_Deprecated = "dateUpdated";

        private const string _elementNameSecurity = "security";

        /// <summary>
        /// Files with a higher version are rejected, and SaveToXml always writes this value.
        /// </summary>
        private const int _versionCurrent = 1;
        /// <summary>
        /// Every view built by CreateEmpty or CreateFromParameters gets this id. Loaded views keep
        /// the id from the file, or 0 when the attribute is absent.
        /// </summary>
        private const int _idDeprecatedNull = 101;

#endregion

#region Instance Variables

        /// <summary>
        /// Set from parentFileName when loading and used in the security mismatch message;
        /// CreateEmpty leaves it null.
        /// </summary>
        private readonly string _fileNameIfAny;
        private readonly int _idDeprecated;
        private readonly string _text;
        private readonly MatchViewBlockXml[] _summaryBlocks;
        private readonly MatchViewBlockXml[] _detailBlocks;

#endregion

        #region Initialisation

        public static MatchViewXml CreateEmpty()
        {
            // callType is set later
            // ProductNumber is set later
            return new MatchViewXml(null, _idDeprecatedNull, "", new MatchViewBlockXml[0], new MatchViewBlockXml[0]);
        }

        public static MatchViewXml CreateFromParameters(string fileNameIfAny, string text, MatchViewBlockXml[] summaryBlocks, MatchViewBlockXml[] detailBlocks)
        {
            return new MatchViewXml(fileNameIfAny, _idDeprecatedNull, text, summaryBlocks, detailBlocks);
        }

        private MatchViewXml(string fileNameIfAny, int idDeprecated, string text, MatchViewBlockXml[] summaryBlocks, MatchViewBlockXml[] detailBlocks)
        {
            _fileNameIfAny = fileNameIfAny;
            _idDeprecated = idDeprecated;
            _text = text;
            _summaryBlocks = summaryBlocks;
            _detailBlocks = detailBlocks;
        }

#endregion

#region Public Properties

        public string FileNameIfAny
        {
            get { return _fileNameIfAny; }
        }

        public int IdDeprecated
        {
            get { return _idDeprecated; }
        }

        /// <summary>
        /// Friendly name, to help the Operator distinguish between different match views.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        public MatchViewBlockXml[] SummaryBlocks
        {
            get { return _summaryBlocks; }
        }

        public MatchViewBlockXml[] DetailBlocks
        {
            get { return _detailBlocks; }
        }

#endregion

#region Xml Load/Save

        public static MatchViewXml LoadFromXml(XmlReader reader, IMatchViewExpressionFactory expressionFactory, string parentFileName, ProductNumber currentProductNumber, string currentCallType, string currentLicencee, bool headerOnly)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);

            // These zero and empty starting values make a missing attribute fail the checks below.
            // A missing secureMode leaves licenceStatus at 0, which selects the clear path.
            int version = 0;
            int productNumberValue = 0;
            string callType = null;
            int idDeprecated = 0;
            int licenceStatus = 0;
            string text = "";
            string licenceeList = "";

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    // Attribute names not listed here fall through and are ignored, just like the
                    // listed deprecated ones.
                    switch (reader.Name)
                    {
                        case _attributeVersion:
                            // A non-numeric value makes Int32.Parse throw FormatException rather
                            // than being treated as missing.
                            version = Int32.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case _attributeSecureMode:
                            licenceStatus = Int32.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case _attributeIdDeprecated:
                            idDeprecated = Int32.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case _attributeProductNumber:
                            productNumberValue = Int32.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case _attributeCallType:
                            callType = reader.Value;
                            break;
                        case _attributeText:
                            text = reader.Value;
                            break;
                        case _attributeLicencee:
                            licenceeList = reader.Value;
                            break;
                        case "xmlns:xsi":
                        case "xsi:noNamespaceSchemaLocation":
                        case _attributeLicenceCreated_Deprecated:
                        case _attributeDateCreated_Deprecated:
                        case _attributeLicenceUpdated_Deprecated:
                        case _attributeDateUpdated_Deprecated:
                            // Ignore deprecated/unused fields
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Validation runs before the filters below, so a malformed header throws even for a
            // view that would be filtered out.
            if (version <= 0)
                throw new InvalidOperationException("Missing/invalid version = " + version);

            if (version > _versionCurrent)
                throw new InvalidOperationException("Unexpected version = " + version + " (max supported = " + _versionCurrent + ")");

            if (productNumberValue <= 0)
                throw new InvalidOperationException("Missing/invalid product");

            if (String.IsNullOrEmpty(callType))
                throw new InvalidOperationException("Missing/invalid call type");

            if (String.IsNullOrEmpty(text))
                throw new InvalidOperationException("Missing/invalid text");
            
            // A well-formed view for another product or call type is not an error and yields null.
            // In that case the reader is left on the start element, so the caller must skip it.
            if (productNumberValue != (int)currentProductNumber)
                return null;

            // Call types match regardless of case, so "Live" matches "live".
            if (!String.Equals(callType, currentCallType, StringComparison.OrdinalIgnoreCase))
                return null;

            // An empty or absent licencee list makes the view available to every licencee.
            if (!String.IsNullOrEmpty(licenceeList))
            {
                // When the current licencee contains a fixed name in any case, the list is not
                // checked. Otherwise a null current licencee never matches, and the view is
                // filtered out.
                if (currentLicencee == null || currentLicencee.IndexOf("DalneTor", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    bool foundCompany = false;
                    // Entries are '~'-separated and compared without trimming but ignoring case,
                    // so "A~B" admits "b", while "A~ B" does not admit "B".
                    foreach (string company in licenceeList.Split('~'))
                    {
                        if (String.Equals(company, currentLicencee, StringComparison.OrdinalIgnoreCase))
                        {
                            foundCompany = true;
                            break;
                        }
                    }
                    if (!foundCompany)
                        return null;
                }
            }

            // This check comes before the secure mode switch. A header-only load skips the whole
            // element, body included, and returns empty block arrays without validating
            // secureMode.
            if (headerOnly)
            {
                reader.Skip();
                return new MatchViewXml(parentFileName, idDeprecated, text, new MatchViewBlockXml[0], new MatchViewBlockXml[0]);
            }

            switch (licenceStatus)
            {
                case 0:
                    return LoadFromXmlClear(reader, expressionFactory, parentFileName, idDeprecated, text, licenceeList);

                // The element's inner content goes through Security.ClearText and is parsed as a
                // standalone document. ReadInnerXml also moves the outer reader past the end tag,
                // matching where the clear path leaves it.
                case 1:
                    {
                        string decryptedText = Security.ClearText(SecureTextMode.V1, reader.ReadInnerXml());
                        using (XmlReader secureReader = XmlReader.Create(new StringReader(decryptedText)))
                        {
                            // A new reader starts before the first node; Read plus MoveToContent
                            // skips any XML declaration or whitespace, leaving the reader on the
                            // root element as the recursive call requires.
                            if (secureReader.NodeType == XmlNodeType.None)
                            {
                                secureReader.Read();
                                secureReader.MoveToContent();
                            }
                            // The recursive call re-applies every header check and filter to the
                            // inner document and returns that document's header values; the outer
                            // id and text are not used.
                            return LoadFromXml(secureReader, expressionFactory, parentFileName, currentProductNumber, currentCallType, currentLicencee, headerOnly);
                        }
                    }

                default:
                    // Any secureMode other than 0 or 1 throws.
                    throw new InvalidOperationException("Missing/invalid secure mode = " + licenceStatus);
            }
        }

        private static MatchViewXml LoadFromXmlClear(XmlReader reader, IMatchViewExpressionFactory expressionFactory, string parentFileName, int parentIdDeprecated, string parentText, string parentLicenceeList)
        {
            MatchViewBlockXml[] summaryBlocks = null;
            int summaryBlocksCount = 0;
            MatchViewBlockXml[] detailBlocks = null;
            int detailBlocksCount = 0;

            if (!reader.IsEmptyElement)
            {
                reader.Read();

                // Unlike blocks and rows, a matchView rejects unknown child elements instead of
                // skipping them.
                while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        MatchViewBlockXml block;
                        switch (reader.Name)
                        {
                            // Both block names share one load call. The break inside the if leaves
                            // the switch for summary blocks, and detail blocks fall through to the
                            // AddBlockToList call after the braces.
                            case MatchViewBlockXml.ElementNameSummary:
                            case MatchViewBlockXml.ElementNameDetail:
                                {
                                    string blockType = reader.Name;
                                    block = MatchViewBlockXml.LoadFromXml(reader, expressionFactory);
                                    if (blockType == MatchViewBlockXml.ElementNameSummary)
                                    {
                                        AddBlockToList(ref summaryBlocks, ref summaryBlocksCount, block);
                                        break;
                                    }
                                }
                                AddBlockToList(ref detailBlocks, ref detailBlocksCount, block);
                                break;

                            // The security child only cross-checks the licencee and adds nothing
                            // to the result.
                            case _elementNameSecurity:
                                LoadSecurityFromXml(reader, parentFileName, parentLicenceeList);
                                break;
                            
                            default:
                                throw new InvalidOperationException("Unexpected child node name = " + reader.Name);
                        }
                    }
                    else
                        reader.Read();
                }
            }

            reader.Read();

            // Array.Resize on a null array creates a zero-length one, so a body with no blocks of
            // a kind still yields an empty array rather than null.
            Array.Resize(ref summaryBlocks, summaryBlocksCount);
            Array.Resize(ref detailBlocks, detailBlocksCount);

            return new MatchViewXml(parentFileName, parentIdDeprecated, parentText, summaryBlocks, detailBlocks);
        }

        /// <summary>
        /// Appends with doubling capacity: the length goes 1, 2, 4, 8 as the 1st, 2nd, 3rd and 5th
        /// items arrive. Callers trim to count afterwards.
        /// </summary>
        private static void AddBlockToList(ref MatchViewBlockXml[] items, ref int count, MatchViewBlockXml item)
        {
            if (items == null)
                items = new MatchViewBlockXml[1];
            else if (items.Length <= count)
                Array.Resize(ref items, count * 2);

            items[count] = item;

            count++;
        }

        /// <summary>
        /// Throws when the security element names a licencee that differs from the header's
        /// licencee attribute as a whole, case-sensitive string; an empty or absent attribute
        /// passes.
        /// </summary>
        private static void LoadSecurityFromXml(XmlReader reader, string parentFileName, string parentLicenceeList)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementNameSecurity)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);

            string licencee = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.Name == _attributeLicencee)
                        licencee = reader.Value;
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            if (!String.IsNullOrEmpty(licencee) && licencee != parentLicenceeList)
                throw new InvalidOperationException("Security mismatch of " + parentLicenceeList + " v " + licencee + " on " + parentFileName);

            // Skip consumes the element and any content, so the body loop resumes at the next
            // sibling.
            reader.Skip();
        }

        /// <summary>
        /// The product number and call type come from the parameters because the object stores
        /// neither.
        /// </summary>
        public void SaveToXml(XmlWriter writer, ProductNumber currentProductNumber, string currentCallType, bool secured)
        {
            IFormatProvider ifp = System.Globalization.CultureInfo.InvariantCulture;
            int secureInt = (secured ? 1 : 0);
            
            writer.WriteStartElement(ElementName);
            // These two schema attributes are ignored on load.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "MatchView.xsd");
            // The header is always written in clear, so LoadFromXml can validate and filter a
            // secured view before touching its body.
            writer.WriteAttributeString(_attributeVersion, _versionCurrent.ToString(ifp));
            writer.WriteAttributeString(_attributeSecureMode, secureInt.ToString(ifp));
            writer.WriteAttributeString(_attributeIdDeprecated, _idDeprecated.ToString(ifp));
            writer.WriteAttributeString(_attributeProductNumber, ((int)currentProductNumber).ToString(ifp));
            writer.WriteAttributeString(_attributeCallType, currentCallType);
            writer.WriteAttributeString(_attributeText, _text);

            // The secured body is a complete unsecured matchView element from a recursive call
            // with secured=false. It is serialised as UTF-8 without a byte order mark, passed
            // through Security.SecureText and written as text. Loading with secureMode 1 parses
            // that inner document with the same header checks.
            if (secured)
            {
                MemoryStream ms = new MemoryStream();
                Encoding enc = new UTF8Encoding(false);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = enc;
                using (XmlWriter w = XmlWriter.Create(ms, settings))
                {
                    // Disposing the writer at the end of the using block flushes it into ms before
                    // ToArray reads the bytes.
                    SaveToXml(w, currentProductNumber, currentCallType, false);
                }
                byte[] result = ms.ToArray();
                writer.WriteString(Security.SecureText(SecureTextMode.V1, enc.GetString(result, 0, result.Length)));
            }
            else
            {
                // Summary blocks are written before detail blocks; because the element name
                // records the kind, loading separates them even when they are interleaved.
                if (_summaryBlocks != null)
                {
                    foreach (MatchViewBlockXml block in _summaryBlocks)
                        block.SaveToXml(writer, true);
                }

                if (_detailBlocks != null)
                {
                    foreach (MatchViewBlockXml block in _detailBlocks)
                        block.SaveToXml(writer, false);
                }
            }

            writer.WriteEndElement();
        }

#endregion
    }
}

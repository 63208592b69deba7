/*
 * Models a report layout definition and converts it to and from a reportDefinition XML element.
 * Page size, orientation, print and render margins, sort settings, watermark, background colour
 * and an export flag are plain fields, while the canvases share one array whose first six slots
 * are indexed by canvas type, with further canvases appended after them and found by name.
 * Instances come from CreateDefault, which adds only a detail canvas, or from CreateFromXml, which
 * requires version 1, a positive id, a display name and a detail canvas; GetReportDefinition picks
 * between the two by whether the layout carries definition text. WriteXml writes only attributes
 * that differ from their defaults, then the data source, parameters and canvases, and
 * ResolveDataSource hangs the data sources of all canvases under the root data source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed class ReportDefinition
    {
        /// <summary>
        /// Checked by the XML constructor against the current element name and written by WriteXml
        /// as the element that wraps the whole definition.
        /// </summary>
        public const string ElementName = "reportDefinition";
        // The default name of the detail canvas (ReportCanvas gives it when the XML names none).
        public const string ReportCanvasNameDetail = "Detail";


        //
        // Attribute & child names
        //
        private const string _attributeVersion = "version";
        private const string _attributeId = "id";
        private const string _attributeDisplayName = "displayName";
        private const string _attributeOrientation = "orientation";
        private const string _attributePaperKind = "paperKind";
        private const string _attributePrintMarginLeft = "marginLeft";
        private const string _attributePrintMarginTop = "marginTop";
        private const string _attributePrintMarginRight = "marginRight";
        private const string _attributePrintMarginBottom = "marginBottom";
        private const string _attributeRenderMarginLeft = "renderMarginLeft";
        private const string _attributeRenderMarginTop = "renderMarginTop";
        private const string _attributeRenderMarginRight = "renderMarginRight";
        private const string _attributeRenderMarginBottom = "renderMarginBottom";
        private const string _attributeSortByControlName = "sortByControlName";
        private const string _attributeSortByControlAscending = "sortByControlAscending";
        private const string _attributeWidth = "width";
        private const string _attributeWidthRender = "widthRender";
        private const string _attributeHeight = "height";
        private const string _attributeWatermarkFileId = "watermarkFileId";
        private const string _attributeBackgroundColor = "backgroundColor";
        private const string _attributeXlsxExportPageByPage = "xlsxExportPageByPage";
        private const string _childDataSource = "dataSource";
        private const string _childParameters = "parameters";
        private const string _childCanvas = "canvas";
        /// <summary>
        /// The only version the XML constructor accepts and the one WriteXml always writes.
        /// </summary>
        private const int _versionLatest = 1;
        /// <summary>
        /// Number of slots reserved for canvases addressed by type: a canvas whose type converts to
        /// 0 through 5 lives at that index, while higher types are stored after slot 5 and told
        /// apart by name.
        /// </summary>
        private const int _canvasTypeMax = 6;


        //
        // Defaults
        //
        public const ReportOrientation DefaultOrientation = ReportOrientation.Portrait;
        /// <summary>
        /// These defaults serve twice: fields start at these values, so an attribute absent from
        /// the XML keeps them, and WriteXml omits any attribute whose value still equals its
        /// default.
        /// </summary>
        public const ReportPaperKind DefaultPaperKind = ReportPaperKind.A4;
        public const int DefaultPrintMarginLeft = 50;
        public const int DefaultPrintMarginTop = 50;
        public const int DefaultPrintMarginRight = 50;
        public const int DefaultPrintMarginBottom = 50;
        public const int DefaultRenderMarginLeft = 0;
        public const int DefaultRenderMarginTop = 0;
        public const int DefaultRenderMarginRight = 0;
        public const int DefaultRenderMarginBottom = 0;
        /// <summary>
        /// Also the omission test for widthRender in WriteXml, since both widths start at 0.
        /// </summary>
        public const int DefaultWidth = 0;
        public const int DefaultHeight = 0;
        public const int DefaultBackgroundColor = 0;

        //
        // Members
        //
        private int _id;
        private string _displayName = string.Empty;
        private ReportOrientation _orientation = ReportOrientation.Portrait;
        private ReportPaperKind _paperKind = ReportPaperKind.A4;
        private int _printMarginLeft = DefaultPrintMarginLeft;
        private int _printMarginTop = DefaultPrintMarginTop;
        private int _printMarginRight = DefaultPrintMarginRight;
        private int _printMarginBottom = DefaultPrintMarginBottom;
        private int _renderMarginLeft = DefaultRenderMarginLeft;
        private int _renderMarginTop = DefaultRenderMarginTop;
        private int _renderMarginRight = DefaultRenderMarginRight;
        private int _renderMarginBottom = DefaultRenderMarginBottom;
        /// <summary>
        /// Ascending unless the XML says otherwise; WriteXml writes the flag only when it is false
        /// and a sort control name is set.
        /// </summary>
        private bool _sortByControlAscending = true;
        private string _sortByControlName;
        private int _width;
        private int _widthRender;
        private int _height;
        /// <summary>
        /// Starts at FP.UnknownId, and WriteXml writes the watermark attribute only when the value
        /// differs from it.
        /// </summary>
        private int _watermarkFileId = FP.UnknownId;
        private int _backgroundColor;
        /// <summary>
        /// Written only when true, matching this false start value that an absent attribute leaves
        /// in place.
        /// </summary>
        private bool _xlsxExportPageByPage = false;
        private ReportDataSource _dataSource;
        /// <summary>
        /// Six type-indexed slots, possibly followed by named canvases; any slot may be null.
        /// </summary>
        private ReportCanvas[] _reportCanvas = new ReportCanvas[_canvasTypeMax];

        //
        // Accessors
        //
        public int Id { get { return _id; } set { _id = value; } }
        public int BackgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }
        public ReportOrientation Orientation { get { return _orientation; } set { _orientation = value; } }
        public ReportPaperKind PaperKind { get { return _paperKind; } set { _paperKind = value; } }
        public int PrintMarginLeft { get { return _printMarginLeft; } set { _printMarginLeft = value; } }
        public int PrintMarginTop { get { return _printMarginTop; } set { _printMarginTop = value; } }
        public int PrintMarginRight { get { return _printMarginRight; } set { _printMarginRight = value; } }
        public int PrintMarginBottom { get { return _printMarginBottom; } set { _printMarginBottom = value; } }
        public int RenderMarginLeft { get { return _renderMarginLeft; } set { _renderMarginLeft = value; } }
        public int RenderMarginTop { get { return _renderMarginTop; } set { _renderMarginTop = value; } }
        public int RenderMarginRight { get { return _renderMarginRight; } set { _renderMarginRight = value; } }
        public int RenderMarginBottom { get { return _renderMarginBottom; } set { _renderMarginBottom = value; } }
        public string SortByControlName { get { return _sortByControlName; } set { _sortByControlName = value; } }
        public bool SortByControlAscending { get { return _sortByControlAscending; } set { _sortByControlAscending = value; } }
        public bool XlsxExportPageByPage { get { return _xlsxExportPageByPage; } set { _xlsxExportPageByPage = value; } }

        public int Width { get { return _width; } set { _width = value; } }
        public int WidthRender { get { return _widthRender; } set { _widthRender = value; } }
        public int Height { get { return _height; } set { _height = value; } }
        public int WatermarkFileId { get { return _watermarkFileId; } set { _watermarkFileId = value; } }
        /// <summary>
        /// Starts as an empty set rather than null, so WriteXml emits a parameters element even for
        /// a definition that read none.
        /// </summary>
        public ReportParameters Parameters { get; set; } = new ReportParameters();
        
        public ReportDataSource DataSource { get { return _dataSource; } set { _dataSource = value; } }

        /// <summary>
        /// Hands out the field itself, so writing into the returned array changes this definition,
        /// though SetCanvasByName may later swap in a larger array that an earlier caller still
        /// holding the old one will not see; the length is never below six.
        /// </summary>
        public ReportCanvas[] Canvases
        {
            get { return _reportCanvas; } // Note: May contain empty/null entries.
        }

        /// <summary>
        /// Only the upper bound is checked, so types 0 through 5 return their slot, which may be
        /// null, and types of 6 or above throw ArgumentOutOfRangeException and have to be looked up
        /// with GetCanvasByName.
        /// </summary>
        public ReportCanvas GetCanvasByType(ReportCanvasType type)
        {
            if ((int)type >= _canvasTypeMax)
                throw new ArgumentOutOfRangeException("type", "Canvas of type = " + type.ToString() + " is not a default type");
            return _reportCanvas[(int)type];
        }

        /// <summary>
        /// Stores the canvas without comparing its own Type to the slot, and a null value clears
        /// the slot, including the detail slot that the XML constructor insists on.
        /// </summary>
        public void SetCanvasByType(ReportCanvasType type, ReportCanvas value)
        {
            if ((int)type >= _canvasTypeMax)
                throw new ArgumentOutOfRangeException("type", "Canvas of type = " + type.ToString() + " is not a default type");
            _reportCanvas[(int)type] = value;
        }

        /// <summary>
        /// Scans every slot in order, type-indexed ones included, comparing names ordinally while
        /// ignoring case, so "detail" finds a canvas named "Detail"; the first match wins and null
        /// comes back when nothing matches.
        /// </summary>
        public ReportCanvas GetCanvasByName(string name)
        {
            for (int i = 0; i < _reportCanvas.Length; i++)
            {
                if (_reportCanvas[i] != null && string.Equals(_reportCanvas[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return _reportCanvas[i];
            }
            return null;
        }

        /// <summary>
        /// Replaces the first canvas whose name matches regardless of case, which may sit in a
        /// type-indexed slot; otherwise the array grows by one and the canvas goes last, e.g. from
        /// length 6 to 7 with the canvas at index 6. Null slots are never reused.
        /// </summary>
        public void SetCanvasByName(string name, ReportCanvas canvas)
        {
            for (int i = 0; i < _reportCanvas.Length; i++)
            {
                if (_reportCanvas[i] != null && string.Equals(_reportCanvas[i].Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    _reportCanvas[i] = canvas;
                    return;
                }
            }
            Array.Resize(ref _reportCanvas, _reportCanvas.Length + 1);
            _reportCanvas[_reportCanvas.Length - 1] = canvas;
        }

        //
        // Construction
        //
        private ReportDefinition()
        {
            // Create a default detail canvas.
            SetCanvasByType(ReportCanvasType.Detail, ReportCanvas.CreateDefault(ReportCanvasType.Detail));
        }

        /// <summary>
        /// The result has id 0 and an empty display name, which WriteXml will write but the XML
        /// constructor rejects, so GetReportDefinition fills both from the layout.
        /// </summary>
        public static ReportDefinition CreateDefault()
        {
            return new ReportDefinition();
        }

        /// <summary>
        /// Expects the reader on the reportDefinition start element and leaves it on the node after
        /// that element, so an enclosing parser can keep reading. Unknown attributes are ignored,
        /// and the checks run only after every attribute has been read, so attribute order does not
        /// matter.
        /// </summary>
        private ReportDefinition(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ReportDefinition.ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            IFormatProvider ic = CultureInfo.InvariantCulture;
            // Stays 0 when no version attribute exists, which the version check then rejects.
            int version = 0;

            // Attributes
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeVersion:
                            // Int32.Parse with the invariant culture accepts a signed value such
                            // as "-3" but throws FormatException for text like "7px" or "12.5" and
                            // OverflowException beyond the int range.
                            version = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeId:
                            _id = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeBackgroundColor:
                            _backgroundColor = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeDisplayName:
                            _displayName = reader.Value;
                            break;
                        case _attributeOrientation:
                            // Orientation and paper kind must use the exact lower-case spellings,
                            // or the parse helpers throw.
                            _orientation = ParseOrientation(reader.Value);
                            break;
                        case _attributePaperKind:
                            _paperKind = ParseReportPaperKind(reader.Value);
                            break;
                        case _attributePrintMarginLeft:
                            _printMarginLeft = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributePrintMarginTop:
                            _printMarginTop = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributePrintMarginRight:
                            _printMarginRight = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributePrintMarginBottom:
                            _printMarginBottom = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeRenderMarginLeft:
                            _renderMarginLeft = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeRenderMarginTop:
                            _renderMarginTop = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeRenderMarginRight:
                            _renderMarginRight = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeRenderMarginBottom:
                            _renderMarginBottom = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeSortByControlName:
                            _sortByControlName = reader.Value;
                            break;
                        case _attributeWidth:
                            _width = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeWidthRender:
                            _widthRender = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeHeight:
                            _height = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeWatermarkFileId:
                            _watermarkFileId = Int32.Parse(reader.Value, ic);
                            break;
                        case _attributeSortByControlAscending:
                            _sortByControlAscending = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeXlsxExportPageByPage:
                            _xlsxExportPageByPage = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                // Returns from the last attribute to the element node, so the IsEmptyElement test
                // and the child loop below start from the element.
                reader.MoveToElement();
            }

            // Validation
            if (version != _versionLatest)
                throw new InvalidOperationException("Unexpected version = " + version.ToString());
            // An id of 0, which is also the value when the attribute is absent, or any negative id
            // fails here.
            if (_id <= 0)
                throw new InvalidOperationException("Missing/invalid id = " + _id.ToString());
            // An absent displayName leaves the field at its empty start value and fails this
            // check.
            if (string.IsNullOrEmpty(_displayName))
                throw new InvalidOperationException("Missing/invalid displayName = " + _displayName);

            // Child elements
            _dataSource = null;
            // A fresh array of six empty slots: unlike the private default constructor, this path
            // adds no detail canvas, so the XML must supply one or the check after the loop
            // throws.
            _reportCanvas = new ReportCanvas[_canvasTypeMax];
            // A self-closing element has no children, so it goes straight to the final Read and
            // then fails the detail canvas check.
            if (!reader.IsEmptyElement)
            {
                // Read enters the first child. Each pass must move the reader forward: child
                // elements are handed to their parsers or skipped whole, and any other node such
                // as whitespace or a comment is stepped over with a single Read.
                for (reader.Read(); ; )
                {
                    // Ends at the closing tag of reportDefinition, or at end of input.
                    if (reader.NodeType == XmlNodeType.None || reader.NodeType == XmlNodeType.EndElement)
                        break;

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case ReportDefinition._childDataSource:
                                // A second dataSource element throws instead of replacing the
                                // first.
                                if (_dataSource != null)
                                    throw new InvalidOperationException("Duplicate dataSource");
                                _dataSource = ReportDataSource.CreateFromXml(reader, false);
                                break;
                            case ReportDefinition._childParameters:
                                // Unlike the data source, a repeated parameters element replaces
                                // the earlier one without complaint.
                                Parameters = new ReportParameters(reader);
                                break;
                            case ReportDefinition._childCanvas:
                                ReportCanvas canvas = ReportCanvas.CreateFromXml(reader);
                                // Types below six take their own slot, and a second canvas of the
                                // same type throws.
                                if ((int)canvas.Type < _canvasTypeMax)
                                {
                                    if (_reportCanvas[(int)canvas.Type] != null)
                                        throw new InvalidOperationException("Duplicate canvas by type = " + canvas.Type.ToString());
                                    _reportCanvas[(int)canvas.Type] = canvas;
                                }
                                else
                                {
                                    // Walks the named area from slot 6 to the first empty slot,
                                    // rejecting a name already there regardless of case, then
                                    // stores the canvas at that slot, growing the array when none
                                    // is free. Example: with named canvases at 6 and 7 in an array
                                    // of length 8, i ends at 8, the array grows to 9 and the new
                                    // canvas lands at index 8. Names of type-indexed canvases are
                                    // not compared here.
                                    int i = _canvasTypeMax;
                                    for (; i < _reportCanvas.Length; i++)
                                    {
                                        if (_reportCanvas[i] == null)
                                            break;
                                        if (string.Equals(_reportCanvas[i].Name, canvas.Name, StringComparison.OrdinalIgnoreCase))
                                            throw new InvalidOperationException("Duplicate canvas by name = " + canvas.Name);
                                    }
                                    if (i >= _reportCanvas.Length)
                                        Array.Resize(ref _reportCanvas, i + 1);
                                    _reportCanvas[i] = canvas;
                                }
                                break;
                            default:
                                // Unrecognised child elements are skipped with their whole
                                // subtree, so they do not stop parsing.
                                reader.Skip();
                                break;
                        }
                    }
                    else
                        reader.Read();
                }
            }
            // Moves past the closing tag, or past the self-closing element, leaving the reader on
            // the following node.
            reader.Read();
            // Checked last so that the detail canvas may appear anywhere among the children.
            if (_reportCanvas[(int)ReportCanvasType.Detail] == null)
                throw new InvalidOperationException("Missing detail canvas");
        }

        /// <summary>
        /// A reader that has read nothing yet reports NodeType None, so it is advanced to the first
        /// content node, passing over the XML declaration, comments and whitespace; a reader
        /// already on a node must be on the reportDefinition element itself.
        /// </summary>
        public static ReportDefinition CreateFromXml(XmlReader reader)
        {
            if (reader.NodeType == XmlNodeType.None)
            {
                reader.Read();
                reader.MoveToContent();
            }
            return new ReportDefinition(reader);
        }

        /// <summary>
        /// Case-sensitive: "landscape" parses but "Landscape" throws ArgumentOutOfRangeException.
        /// </summary>
        private ReportOrientation ParseOrientation(string value)
        {
            switch (value)
            {
                case "portrait":
                    return ReportOrientation.Portrait;
                case "landscape":
                    return ReportOrientation.Landscape;
            }
            throw new ArgumentOutOfRangeException("value", "Invalid orientation = " + value);
        }

        /// <summary>
        /// Inverse of ParseOrientation; WriteXml calls it only when the orientation is not
        /// Portrait.
        /// </summary>
        public static string Orientation_ToString(ReportOrientation value)
        {
            switch (value)
            {
                case ReportOrientation.Portrait:
                    return "portrait";
                case ReportOrientation.Landscape:
                    return "landscape";
            }
            throw new ArgumentOutOfRangeException("value", "Invalid orientation = " + value.ToString());
        }

        /// <summary>
        /// Accepts only the fourteen lower-case names listed; any other spelling, including a
        /// different case, throws ArgumentOutOfRangeException.
        /// </summary>
        private ReportPaperKind ParseReportPaperKind(string value)
        {
            switch (value)
            {
                case "a2":
                    return ReportPaperKind.A2;
                case "a3":
                    return ReportPaperKind.A3;
                case "a4":
                    return ReportPaperKind.A4;
                case "a5":
                    return ReportPaperKind.A5;
                case "b4":
                    return ReportPaperKind.B4;
                case "b5":
                    return ReportPaperKind.B5;
                case "statement":
                    return ReportPaperKind.Statement;
                case "executive":
                    return ReportPaperKind.Executive;
                case "letter":
                    return ReportPaperKind.Letter;
                case "note":
                    return ReportPaperKind.Note;
                case "folio":
                    return ReportPaperKind.Folio;
                case "legal":
                    return ReportPaperKind.Legal;
                case "tabloid":
                    return ReportPaperKind.Tabloid;
                case "ledger":
                    return ReportPaperKind.Ledger;
            }
            throw new ArgumentOutOfRangeException("value", "Invalid orientation = " + value);
        }

        /// <summary>
        /// Inverse of ParseReportPaperKind; WriteXml calls it only when the paper kind is not A4,
        /// so a kind outside the fourteen listed fails when the definition is written.
        /// </summary>
        public static string ReportPaperKind_ToString(ReportPaperKind value)
        {
            switch (value)
            {
                case ReportPaperKind.A2:
                    return "a2";
                case ReportPaperKind.A3:
                    return "a3";
                case ReportPaperKind.A4:
                    return "a4";
                case ReportPaperKind.A5:
                    return "a5";
                case ReportPaperKind.B4:
                    return "b4";
                case ReportPaperKind.B5:
                    return "b5";
                case ReportPaperKind.Statement:
                    return "statement";
                case ReportPaperKind.Executive:
                    return "executive";
                case ReportPaperKind.Letter:
                    return "letter";
                case ReportPaperKind.Note:
                    return "note";
                case ReportPaperKind.Folio:
                    return "folio";
                case ReportPaperKind.Legal:
                    return "legal";
                case ReportPaperKind.Tabloid:
                    return "tabloid";
                case ReportPaperKind.Ledger:
                    return "ledger";
            }
            throw new ArgumentOutOfRangeException("value", "Invalid ReportPaperKind = " + value.ToString());
        }

        /// <summary>
        /// DataSource must already be set, as it is used directly. Its Children are replaced on
        /// each call by a fresh flat array of every data source the canvases return, in slot order;
        /// each child's IndexInParent is its position there and the root gets -1. Example: a canvas
        /// in slot 0 returning two sources and one in slot 6 returning one give children indexed 0,
        /// 1 and 2.
        /// </summary>
        public ReportDataSource ResolveDataSource()
        {
            DataSource.IndexInParent = -1;
            DataSource.Children = ResolveChildDataSources();
            for (int i = 0; i < DataSource.Children.Length; i++)
            {
                DataSource.Children[i].IndexInParent = i;
            }
            return DataSource;
        }

        /// <summary>
        /// A null or empty Definition yields a default definition carrying the layout's id and
        /// name; otherwise the text is parsed as a whole document, so malformed XML or a failed
        /// check surfaces as an exception from here.
        /// </summary>
        public static ReportDefinition GetReportDefinition(ReportLayout layout)
        {
            ReportDefinition reportDefinition;
            // no Layout.Definition
            if (string.IsNullOrEmpty(layout.Definition))
            {
                reportDefinition = CreateDefault();
                reportDefinition.Id = layout.ReportLayoutId;
                reportDefinition.DisplayName = layout.Name;
                reportDefinition.Orientation = ReportOrientation.Portrait;
            } 
            else
            {
                // The new reader starts before the first node, which CreateFromXml handles by
                // moving to the root element; the using block disposes the reader once parsing
                // ends.
                using (XmlReader reader = XmlReader.Create(new StringReader(layout.Definition)))
                {
                    reportDefinition = ReportDefinition.CreateFromXml(reader);
                }
            }
            return reportDefinition;
        }

        // in first pass gets ReportDataSorces from Each Canvas and adds them to
        // an array. This array then is returned to ResolveDataSource where
        // child-parent resolution is done
        private ReportDataSource[] ResolveChildDataSources()
        {
            // Starts empty and grows by each canvas's contribution in slot order, passing over
            // null slots and empty results, so a report whose canvases yield nothing returns a
            // zero-length array rather than null.
            ReportDataSource[] ret = new ReportDataSource[0];
            foreach (ReportCanvas canvas in _reportCanvas)
            {
                if (canvas != null)
                {
                    ReportDataSource[] tmp = canvas.ResolveDataSources();
                    if (tmp.Length > 0)
                    {
                        int prevLen = ret.Length;
                        Array.Resize(ref ret, prevLen + tmp.Length);
                        Array.Copy(tmp, 0, ret, prevLen, tmp.Length);
                    }
                }
            }
            return ret;
        }

        //
        // Write the definition as XML.
        //
        public void WriteXml(XmlWriter writer)
        {
            // Writes one element at the writer's current position; version, id and display name
            // are always written, and numbers use the invariant culture so the parser reads them
            // back.
            IFormatProvider ic = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ReportDefinition.ElementName);

            writer.WriteAttributeString(ReportDefinition._attributeVersion, ReportDefinition._versionLatest.ToString(ic));
            writer.WriteAttributeString(ReportDefinition._attributeId, _id.ToString(ic));
            writer.WriteAttributeString(ReportDefinition._attributeDisplayName, _displayName);
            if (_width != DefaultWidth)
                writer.WriteAttributeString(ReportDefinition._attributeWidth, _width.ToString(ic));
            // widthRender is compared against the width default, both being 0.
            if (_widthRender != DefaultWidth)
                writer.WriteAttributeString(ReportDefinition._attributeWidthRender, _widthRender.ToString(ic));
            if (_height != DefaultHeight)
                writer.WriteAttributeString(ReportDefinition._attributeHeight, _height.ToString(ic));
            if (_orientation != DefaultOrientation)
                writer.WriteAttributeString(ReportDefinition._attributeOrientation, Orientation_ToString(_orientation));
            if (_paperKind != DefaultPaperKind)
                writer.WriteAttributeString(ReportDefinition._attributePaperKind, ReportPaperKind_ToString(_paperKind));
            if (_printMarginLeft != DefaultPrintMarginLeft)
                writer.WriteAttributeString(ReportDefinition._attributePrintMarginLeft, _printMarginLeft.ToString(ic));
            if (_printMarginTop != DefaultPrintMarginTop)
                writer.WriteAttributeString(ReportDefinition._attributePrintMarginTop, _printMarginTop.ToString(ic));
            if (_printMarginRight != DefaultPrintMarginRight)
                writer.WriteAttributeString(ReportDefinition._attributePrintMarginRight, _printMarginRight.ToString(ic));
            if (_printMarginBottom != DefaultPrintMarginBottom)
                writer.WriteAttributeString(ReportDefinition._attributePrintMarginBottom, _printMarginBottom.ToString(ic));

            if (_renderMarginLeft != DefaultRenderMarginLeft)
                writer.WriteAttributeString(ReportDefinition._attributeRenderMarginLeft, _renderMarginLeft.ToString(ic));
            if (_renderMarginTop != DefaultRenderMarginTop)
                writer.WriteAttributeString(ReportDefinition._attributeRenderMarginTop, _renderMarginTop.ToString(ic));
            if (_renderMarginRight != DefaultRenderMarginRight)
                writer.WriteAttributeString(ReportDefinition._attributeRenderMarginRight, _renderMarginRight.ToString(ic));
            if (_renderMarginBottom != DefaultRenderMarginBottom)
                writer.WriteAttributeString(ReportDefinition._attributeRenderMarginBottom, _renderMarginBottom.ToString(ic));

            // The ascending flag is written only alongside a sort control name and only when
            // false, since reading treats its absence as true.
            if (!string.IsNullOrEmpty(_sortByControlName))
            {
                writer.WriteAttributeString(ReportDefinition._attributeSortByControlName, _sortByControlName);
                if (!_sortByControlAscending)
                    writer.WriteAttributeString(ReportDefinition._attributeSortByControlAscending, ReportUtils.BooleanToAttributeString(_sortByControlAscending));
            }
            if (_watermarkFileId != FP.UnknownId)
                writer.WriteAttributeString(ReportDefinition._attributeWatermarkFileId, _watermarkFileId.ToString(ic));
            if (_backgroundColor != DefaultBackgroundColor)
                writer.WriteAttributeString(ReportDefinition._attributeBackgroundColor, _backgroundColor.ToString(ic));
            if (_xlsxExportPageByPage)
                writer.WriteAttributeString(ReportDefinition._attributeXlsxExportPageByPage, ReportUtils.BooleanToAttributeString(_xlsxExportPageByPage));

            // Children go out as data source, parameters, canvases; the parser accepts these
            // children in any order.
            if (_dataSource != null)
                _dataSource.WriteXml(writer, false);

            if (Parameters != null)
                Parameters.WriteXml(writer);

            // Canvases go out in slot order, type-indexed first and named ones after, so reading
            // back puts each type in its slot and keeps the named canvases in the same relative
            // order.
            for (int i = 0; i < _reportCanvas.Length; i++)
            {
                if (_reportCanvas[i] != null)
                    _reportCanvas[i].WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        //
        // Get references
        //
        public void GetReferences(List<int> benchmarkSetIds)
        {
            // Each canvas adds its references to the caller's list; null slots are passed over by
            // the null-conditional call.
            foreach (ReportCanvas canvas in Canvases)
            {
                canvas?.GetReferences(benchmarkSetIds);
            }
        }

        //
        // xlsx export helpers
        //
        public static string GetGroupHeaderOrFooterCanvasName(bool isHeader, ReportBreakdownType breakdownType)
        {
            // Builds "GroupHeader_" or "GroupFooter_" followed by the item name that
            // ReportBreakdown returns for the breakdown type.
            string canvasName = ((isHeader) ? "GroupHeader" : "GroupFooter") + "_" + ReportBreakdown.GetItemNameFromBreakdownType(breakdownType);
            return canvasName;
        }
    }

}
